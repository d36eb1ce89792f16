/*
 * Holds the entry point and two small data types for the serial download form. A Record keeps one
 * decoded reading and formats it either as a semicolon-separated CSV line or as a tab-separated
 * display line. A ComboboxItem pairs a port's display name with the device id used to open it.
 */
using System;
using System.Windows.Forms;

namespace Serial_receive
{
    public class Record
    {
        public DateTime Timestamp { get; set; }
        public string Identificator { get; set; }

        public double Temp { get; set; }
        public double Humidity { get; set; }

        /// <summary>
        /// Placeholder values that no real reading has: the Unix epoch, absolute zero in °C, and a
        /// humidity of -1.
        /// </summary>
        public Record()
        {
            Timestamp = new DateTime(1970, 1, 1, 0, 0, 0);
            Identificator = null;
            Temp = -273.15;
            Humidity = -1;
        }

        public Record(DateTime timestamp, string iden, double temp, double hum)
        {
            Timestamp = timestamp;
            Identificator = iden;
            Temp = temp;
            Humidity = hum;
        }

        public string ToCSV()
        {
            string time = String.Format("{0:yyyy-MM-dd HH:mm:ss}", Timestamp);
            // N2 follows the current culture, so 26.656 becomes "26.66" or "26,66", with group
            // separators above 999.
            string temp = String.Format("{0:N2}", Temp);
            string hum = String.Format("{0:N2}", Humidity);

            return time + ";" + Identificator + ";" + temp + ";" + hum;
        }
        public override string ToString()
        {
            string time = String.Format("{0:HH:mm:ss\tdd. MM. yyyy }", Timestamp);
            string temp = String.Format("{0:N2}°C", Temp);
            string hum = String.Format("{0:N2}%", Humidity);

            // The line ends with a newline, so appended lines stack one record per row in the
            // terminal.
            return time + "\t" + Identificator + "\t" + temp + "\t" + hum + Environment.NewLine;
        }
    }
    public class ComboboxItem
    {
        public string Text { get; set; }
        public string Value { get; set; }

        public ComboboxItem(string text, string value)
        {
            Text = text;
            Value = value;
        }

        /// <summary>
        /// The combo box shows Text, while Value keeps the device id that Open passes to
        /// SerialPort.
        /// </summary>
        public override string ToString()
        {
            return Text;
        }
    }
    static class Program
    {
        /// <summary>
        /// Hlavný vstupný bod aplikácie.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Serial_receive());
        }
    }
}
