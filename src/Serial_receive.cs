/*
 * Downloads 16-byte sensor records from a device over a serial port and lets the user save them.
 * The port list comes from a WMI query. Open builds the SerialPort, attaches DataReceivedHandler
 * and enables the READ, CLEAR and time-set commands, so it must come before them.
 * DataReceivedHandler gathers bytes on the port's event thread and posts each full record to
 * DecodeRecord on the UI thread. DecodeRecord appends a Record to Data and to the terminal. Save
 * writes Data as CSV or display text, and the terminal clear empties both.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO.Ports;
using System.Management;

namespace Serial_receive
{
    public partial class Serial_receive : Form
    {
        /// <summary>
        /// Receive buffer for one 16-byte device record. DataReceivedHandler fills it, dataCount
        /// bytes so far, and hands a copy of each full record to DecodeRecord.
        /// </summary>
        byte[] dataIN;
        int dataCount;

        /// <summary>
        /// Holds the records decoded since the last READ or clear. It is touched only on the UI
        /// thread, because DecodeRecord is posted there.
        /// </summary>
        List<Record> Data;
        /// <summary>
        /// Null until Open is first clicked; each Open builds a new instance.
        /// </summary>
        SerialPort sp;
        public Serial_receive()
        {
            InitializeComponent();
            Data = new List<Record>();
            dataIN = new byte[16];
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            close_sp.Enabled = false;
           
            // Each Win32_SerialPort object gives a display name and a DeviceId such as COM3, which
            // becomes the item's Value.
            var searcher = new ManagementObjectSearcher("Select * from Win32_SerialPort");
            var ports = searcher.Get();
            int bestPortIndex = 0;
            int counter = 0;
            foreach (ManagementObject  port in ports)
            {
                sp_ports.Items.Add(new ComboboxItem(port["Name"].ToString(), port["DeviceId"].ToString()));

                // The last port whose name contains USB wins, and with none the first stays
                // selected; names "COM1", "USB A", "USB B" select index 2.
                if (port["Name"].ToString().Contains("USB"))
                {
                    bestPortIndex = counter;
                }

                counter++;
            }
            // An empty list leaves SelectedIndex alone, since setting 0 on an empty combo box
            // would throw.
            if (sp_ports.Items.Count > 0)
                sp_ports.SelectedIndex = bestPortIndex;
        }
        private void Refresh_btn_Click(object sender, EventArgs e)
        {
            var searcher = new ManagementObjectSearcher("Select * from Win32_SerialPort");
            var ports = searcher.Get();
            // Clearing first keeps ports from being listed twice after repeated refreshes.
            sp_ports.Items.Clear();
            int bestPortIndex = 0;
            int counter = 0;
            foreach (ManagementObject port in ports)
            {
                sp_ports.Items.Add(new ComboboxItem(port["Name"].ToString(), port["DeviceId"].ToString()));

                if (port["Name"].ToString().Contains("USB"))
                {
                    bestPortIndex = counter;
                }

                counter++;
            }
            if (sp_ports.Items.Count > 0)
                sp_ports.SelectedIndex = bestPortIndex;
        }

        private void Read_btn_Click(object sender, EventArgs e)
        {
            // Old records are dropped before the request, so the terminal and Data show only this
            // download.
            Data.Clear();
            richTextBox1.Clear();
            try

            {
                if (sp.IsOpen)
                {
                    // WriteLine ends the command with the port's NewLine string, a line feed by
                    // default.
                    sp.WriteLine("READ");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Message", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            save_data.Enabled = true;
            Clear_terminal_btn.Enabled = true;
        }

        private void DataReceivedHandler(
                    object sender,
                    SerialDataReceivedEventArgs e)
        {
            SerialPort sp = (SerialPort)sender;
            // A record can arrive over several events, and one event can bring several records.
            while (sp.BytesToRead > 0)
            {
                // Only the bytes missing from the current record are requested: with 10 already
                // held at most 6 are read, so a record never takes bytes of the next one.
                dataCount += sp.Read(dataIN, dataCount, dataIN.Length - dataCount);
                if (dataCount == dataIN.Length)
                {
                    // The next record starts at offset 0; the posted copy is a clone because
                    // dataIN is refilled at once, before DecodeRecord runs.
                    dataCount = 0;
                    // Decoding touches richTextBox1, so it is marshalled to the UI thread. BeginInvoke
                    // does not wait for it, so closing the port on the UI thread cannot deadlock here.
                    this.BeginInvoke(new EventHandler(DecodeRecord), dataIN.Clone(), EventArgs.Empty);
                }
            }
        }
        private void DecodeRecord(object s, EventArgs a)
        {
            // s is the record that DataReceivedHandler hands on.
            byte[] dataIN = (byte[])s;
            // Only a 16-byte array is decoded; any other length is ignored.
            if (dataIN.Length == 16)
            {
                // BCD decode: the high nibble gives the tens and the low nibble the units. For
                // example, 0x23 becomes 2*10+3 = 23, and the year becomes 2023. An invalid date,
                // as in a corrupted record, makes the DateTime constructor throw; that record is
                // reported and left out.
                int year = ((dataIN[0] & 0xF0) >> 4) * 10 + (dataIN[0] & 0x0F) + 2000;
                int month = ((dataIN[1] & 0xF0) >> 4) * 10 + (dataIN[1] & 0x0F);
                int day = ((dataIN[2] & 0xF0) >> 4) * 10 + (dataIN[2] & 0x0F);
                int hours = ((dataIN[3] & 0xF0) >> 4) * 10 + (dataIN[3] & 0x0F);
                int minutes = ((dataIN[4] & 0xF0) >> 4) * 10 + (dataIN[4] & 0x0F);
                int seconds = ((dataIN[5] & 0xF0) >> 4) * 10 + (dataIN[5] & 0x0F);

                DateTime Timestamp;
                try
                {
                    Timestamp = new DateTime(year, month, day, hours, minutes, seconds);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Message", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }
                string Identificator = "";
                
                // Bytes 6 to 10 become ten uppercase hex digits, two per byte with leading zeros
                // kept, so 0x0A gives "0A".
                for (int i = 6; i < 11; i++)
                {
                    Identificator += string.Format("{0:X2}", dataIN[i]);
                }

                // Big-endian 16-bit value in hundredths of a degree, offset by 4000: 0x1A0A =
                // 6666, minus 4000 is 2666, giving 26.66°C.
                double Temp = (dataIN[11] << 8) + dataIN[12] - 4000;
                Temp /= 100.0;
                // Big-endian hundredths of a percent: 0x1388 = 5000 gives 50.00%.
                double Humidity = (dataIN[13] << 8) + dataIN[14];
                Humidity /= 100.0;

                Record newRecord = new Record(Timestamp, Identificator, Temp, Humidity);
                Data.Add(newRecord);
                richTextBox1.AppendText(newRecord.ToString());
            }
            
        }

        private void Open_sp_btn_Click(object sender, EventArgs e)
        {       
            try
            {
                // With nothing selected the as-cast yields null and reading Value throws, which
                // the catch below reports.
                sp = new SerialPort((sp_ports.SelectedItem as ComboboxItem).Value, 9600, Parity.None, 8, StopBits.One);
                sp.DataReceived += new
                    SerialDataReceivedEventHandler(DataReceivedHandler);
                // A part record left from an earlier port is not joined to this port's data.
                dataCount = 0;
                sp.Open();
                // The buttons change only once the port is open.
                open_sp.Enabled = false;
                close_sp.Enabled = true;
                read_data_btn.Enabled = true;
                Clear_data_pic_btn.Enabled = true;
                Set_time_btn.Enabled = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Message", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        private void Close_sp_btn_Click(object sender, EventArgs e)
        {
            // Buttons are reset before closing, so the form returns to its closed state even if
            // Close throws; save_data is left alone, so received records can still be saved.
            open_sp.Enabled = true;
            close_sp.Enabled = false;
            read_data_btn.Enabled = false;
            Clear_data_pic_btn.Enabled = false;
            Clear_terminal_btn.Enabled = false;
            Set_time_btn.Enabled = false;

            try
            {
                if (sp.IsOpen)
                {
                    sp.Close();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Message", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        private void Serial_receive_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // sp is null if no port was ever opened.
                if (sp != null && sp.IsOpen)
                {
                    sp.Close();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Message", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        private void Save_data_btn_Click(object sender, EventArgs e)
        {
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            sfd.RestoreDirectory = true;
            sfd.CheckPathExists = true;
            sfd.FileName = "data.csv";
            sfd.DefaultExt = "csv";
            sfd.Filter = "TEXT files (*.txt) | *.txt | CSV file (*.csv) | *.csv";
            sfd.FilterIndex = 2;

            DialogResult result = sfd.ShowDialog();
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                try
                {
                    System.IO.Stream fileStream = sfd.OpenFile();
                    System.IO.StreamWriter sw = new System.IO.StreamWriter(fileStream);
                    // With no records the chosen file is still created, empty.
                    int n = Data.Count;
                    if (n > 0)
                    {
                        // After the dialog, FilterIndex holds the filter the user picked; 2 means
                        // CSV, and any other index gets display lines.
                        if (sfd.FilterIndex == 2)
                        {
                            for (int i = 0; i < n; i++)
                            {
                                sw.WriteLine((Data[i]).ToCSV());
                            }
                        }
                        else
                        {
                            for (int i = 0; i < n; i++)
                            {
                                // ToString already ends with a newline, so WriteLine leaves a
                                // blank line after each record.
                                sw.WriteLine((Data[i]).ToString());
                            }
                        }

                    }
                    sw.Close();
                    fileStream.Close();
                }
                catch (Exception ex2)
                {
                    MessageBox.Show(ex2.Message, "Message", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
        }

        private void Clear_terminal_btn_Click(object sender, EventArgs e)
        {
            // Save stays disabled until the next READ enables it again.
            save_data.Enabled = false;
            Data.Clear();
            richTextBox1.Clear();
        }

        private void Clear_data_pic_btn_Click(object sender, EventArgs e)
        {
            // The CLEAR command is sent only after the user answers Yes.
            DialogResult dialog = MessageBox.Show("You are about to clear all data from device. This action is unrevesable. Are you sure?", "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
            if(dialog == DialogResult.Yes)
                sp.WriteLine("CLEAR");
        }

        private void Set_time_btn_Click(object sender, EventArgs e)
        {
            DateTime now = DateTime.Now;
            // Layout: seven ASCII bytes SETRTCC, then BCD year, day, month, hour, weekday, second
            // and minute, then a line feed, 15 bytes in all.
            byte[] time = new byte[15];

            int year =      now.Year - 2000;
            int month =     now.Month;
            int day =       now.Day;
            // DayOfWeek gives 0 for Sunday up to 6 for Saturday.
            int weekDay =   (int)now.DayOfWeek;
            int hour =      now.Hour;
            int minute =    now.Minute;
            int second = now.Second;

            time[0] = (byte)('S');
            time[1] = (byte)('E');
            time[2] = (byte)('T');
            time[3] = (byte)('R');
            time[4] = (byte)('T');
            time[5] = (byte)('C');
            time[6] = (byte)('C');
            // BCD encode with units in the low nibble and tens in the high, so minute 47 gives 7 +
            // (4<<4) = 0x47, and year 2024 becomes 24, or 0x24.
            time[7] = (byte)((year % 10) + (((year / 10) % 10) << 4));
            time[8] = (byte)((day % 10) + (((day / 10) % 10) << 4));
            time[9] = (byte)((month % 10) + (((month / 10) % 10) << 4));
            time[10] = (byte)((hour % 10) + (((hour / 10) % 10) << 4));
            time[11] = (byte)((weekDay % 10) + (((weekDay / 10) % 10) << 4));
            time[12] = (byte)((second % 10) + (((second / 10) % 10) << 4));
            time[13] = (byte)((minute % 10) + (((minute / 10) % 10) << 4));
            time[14] = (byte)'\n';

            // Write sends the raw bytes with no added newline, which is why time[14] carries one.
            if (sp.IsOpen)
            {
                sp.Write(time, 0, time.Length);
            }
        }
        
    }
}
