/*
 * Drives the Serial_receive window end to end. The constructor starts a Python script that plays
 * the logger on a serial port and waits for it to print its port name. Only then does it show the
 * form. Tests act on controls by name, click buttons and pump the message loop with
 * Application.DoEvents. They then assert on control states and on lines the script prints to
 * standard output, which arrive through a blocking queue. Dialogs are answered by a timer armed
 * before the click that opens them, and private members are reached through reflection.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Serial_receive.Tests
{
    /// <summary>
    /// Each job through the form as Program builds it, shown under Xvfb, against the logger
    /// stand-in (stubs/pic_logger.py) on a pseudo-terminal.
    /// </summary>
    public class FormTests : IDisposable
    {
        /// <summary>
        /// The port name the script is told to create and the form is expected to preselect; the
        /// constructor asserts that the script echoes it before anything else.
        /// </summary>
        const string LoggerPort = "/dev/ttyUSB9";
        /// <summary>
        /// One record per line, with fields separated by semicolons; the save test expects exactly
        /// these lines back in the CSV, and the read tests expect three records decoded from them.
        /// </summary>
        const string Readings = "2026-12-01 08:00:00;0A1B2C3D4E;21.37;45.20\n"
                              + "2026-12-01 09:05:30;0A1B2C3D4E;-3.05;80.00\n"
                              + "2026-12-01 10:00:00;FF00000001;22.10;43.75\n";

        readonly string readingsFile = Path.GetTempFileName();
        /// <summary>
        /// Filled from the process's output-reading thread and drained by LoggerSays on the test
        /// thread, so each printed line is consumed once and in order.
        /// </summary>
        readonly BlockingCollection<string> loggerSays = new BlockingCollection<string>();
        readonly Process logger;
        readonly Serial_receive form;

        public FormTests()
        {
            // Makes culture-dependent formatting on this thread use '.' as the decimal point, so
            // numbers such as 21.37 match the expected strings on any machine.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            File.WriteAllText(readingsFile, Readings);
            // The path is relative to the test binary's folder, four levels up; -u makes Python's
            // output unbuffered, so each line reaches the handler as soon as it is printed.
            string script = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/pic_logger.py");
            logger = Process.Start(new ProcessStartInfo("python3", "-u \"" + script + "\" " + readingsFile + " " + LoggerPort)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            });
            // A null Data marks the end of the stream and is dropped, so the queue holds only real
            // lines.
            logger.OutputDataReceived += (s, e) => { if (e.Data != null) loggerSays.Add(e.Data); };
            logger.BeginOutputReadLine();
            // The script's first line is the port it opened; waiting for it ensures the port
            // exists before the form lists ports.
            Assert.Equal(LoggerPort, LoggerSays());

            form = new Serial_receive();
            form.Show();
            // Lets the form handle its show and load messages before any test touches it.
            Application.DoEvents();
        }

        public void Dispose()
        {
            // Closing the form first releases the port before the script is ended.
            form.Close();
            // SIGTERM, so that the logger removes its link.
            Process.Start("kill", logger.Id.ToString()).WaitForExit();
            // Waits for the script to exit, so the next test's script can create the same port
            // name again.
            logger.WaitForExit();
            File.Delete(readingsFile);
        }

        string LoggerSays()
        {
            string line;
            // Five seconds without a line fails the test instead of blocking forever.
            Assert.True(loggerSays.TryTake(out line, 5000), "the logger said nothing");
            return line;
        }

        T Find<T>(string name) where T : Control
        {
            // Searches nested containers too; Single fails if the name is missing or repeated.
            return (T)form.Controls.Find(name, true).Single();
        }

        void Click(string name)
        {
            Find<Button>(name).PerformClick();
            // Pumps messages so that UI updates made by the click handler are visible to the
            // asserts.
            Application.DoEvents();
        }

        SerialPort Port
        {
            // Reads the form's private field on every access, so after a close and reopen it
            // yields whatever instance the form holds now.
            get { return (SerialPort)typeof(Serial_receive).GetField("sp", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form); }
        }

        void OpenLoggerPort()
        {
            ComboBox ports = Find<ComboBox>("sp_ports");
            // Selects by the item's Value rather than its display text, since the text can carry
            // more than the port name.
            ports.SelectedItem = ports.Items.Cast<ComboboxItem>().Single(item => item.Value == LoggerPort);
            Click("open_sp");
        }

        /// <summary>
        /// Mono's SerialPort never raises DataReceived, so the test does that part of the host:
        /// once the logger's records have all arrived, it raises the event once, from a worker
        /// thread as SerialPort does, and the handler must not wait for the UI thread.
        /// </summary>
        void ReadRecords(int count)
        {
            Click("read_data_btn");
            Assert.Equal("READ: sent " + count + " readings", LoggerSays());
            SerialPort port = Port;
            Stopwatch waited = Stopwatch.StartNew();
            // Each record is taken as 16 bytes, so three records need 48 bytes buffered; after
            // five seconds the loop gives up and the handler runs with whatever has arrived.
            while (port.BytesToRead < 16 * count && waited.ElapsedMilliseconds < 5000)
                Thread.Sleep(20);
            // The protected raiser is looked up by reflection because the event cannot be raised
            // from outside SerialPort.
            MethodInfo raise = typeof(SerialPort).GetMethod("OnDataReceived", BindingFlags.NonPublic | BindingFlags.Instance,
                null, new[] { typeof(SerialDataReceivedEventArgs) }, null);
            // Passes null as the event args. The test thread is blocked in Wait, so a handler that
            // Invokes back to the UI thread deadlocks and the five-second limit fails the test.
            Assert.True(Task.Run(() => raise.Invoke(port, new object[] { null })).Wait(5000), "the handler waits for the UI thread");
            // Runs anything the handler posted to the UI thread, so the text box is filled before
            // the asserts.
            Application.DoEvents();
        }

        /// <summary>
        /// Acts on the next dialog that the form opens, as a person would, from a WinForms timer
        /// that ticks inside the dialog's own message loop.
        /// </summary>
        void WhenDialogOpens(Action<Form> act)
        {
            // Must be armed before the click that opens the dialog, because that click returns
            // only once the dialog has closed.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                // Any visible form other than the main window counts as the dialog, so only one
                // dialog at a time can be handled.
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != form && f.Visible);
                // Stops polling once the form is disposed, so a dialog that never opens does not
                // leave the timer running into later tests.
                if (form.IsDisposed)
                    timer.Stop();
                else if (dialog != null)
                {
                    timer.Stop();
                    act(dialog);
                }
            };
            timer.Start();
        }

        static Button ButtonOf(Form dialog, string text)
        {
            // Matches by caption, such as OK, Yes, No or Save; Single fails if there is none or
            // more than one.
            return dialog.Controls.OfType<Button>().Single(b => b.Text == text);
        }

        [Fact]
        public void Start_ShowsTheWindowWithOnlyOpenEnabled()
        {
            Assert.Equal("Wi-Reader 1.0 Data Download", form.Text);
            Assert.True(Find<Button>("open_sp").Enabled);
            // Every action that needs an open port or received data starts disabled.
            foreach (string name in new[] { "close_sp", "read_data_btn", "save_data", "Clear_terminal_btn", "Clear_data_pic_btn", "Set_time_btn" })
                Assert.False(Find<Button>(name).Enabled, name);
        }

        [Fact]
        public void PortList_ListsEveryPortWithTheUsbOneSelected_AndRefreshDoesNotDuplicate()
        {
            ComboBox ports = Find<ComboBox>("sp_ports");
            string[] expected = SerialPort.GetPortNames().Distinct().ToArray();
            // At least two ports are needed so that the selection check means something: the form
            // must pick the logger's port, not merely the only one.
            Assert.True(expected.Length >= 2);
            // Items come in the same order as GetPortNames, with duplicates removed.
            Assert.Equal(expected, ports.Items.Cast<ComboboxItem>().Select(item => item.Value));
            Assert.Equal(LoggerPort, ((ComboboxItem)ports.SelectedItem).Value);
            Assert.Contains("USB", ports.Text);

            // Refreshing must rebuild the list rather than append to it, and must keep the logger
            // port selected.
            Click("Refresh_btn");
            Assert.Equal(expected, ports.Items.Cast<ComboboxItem>().Select(item => item.Value));
            Assert.Equal(LoggerPort, ((ComboboxItem)ports.SelectedItem).Value);
        }

        [Fact]
        public void OpenClose_OpensTheSelectedPort_AndClosingTheFormClosesIt()
        {
            // With nothing selected, opening shows a message box; the timer answers OK, and the
            // buttons must stay as they were.
            Find<ComboBox>("sp_ports").SelectedIndex = -1;
            WhenDialogOpens(dialog => ButtonOf(dialog, "OK").PerformClick());
            Click("open_sp");
            Assert.True(Find<Button>("open_sp").Enabled);
            foreach (string name in new[] { "close_sp", "read_data_btn", "Clear_data_pic_btn", "Set_time_btn" })
                Assert.False(Find<Button>(name).Enabled, name);

            OpenLoggerPort();
            Assert.True(Port.IsOpen);
            Assert.False(Find<Button>("open_sp").Enabled);
            foreach (string name in new[] { "close_sp", "read_data_btn", "Clear_data_pic_btn", "Set_time_btn" })
                Assert.True(Find<Button>(name).Enabled, name);
            // A command reaching the script proves that the opened port is really the one it
            // serves.
            Click("read_data_btn");
            Assert.Equal("READ: sent 3 readings", LoggerSays());

            Click("close_sp");
            Assert.False(Port.IsOpen);
            Assert.True(Find<Button>("open_sp").Enabled);
            foreach (string name in new[] { "close_sp", "read_data_btn", "Clear_data_pic_btn", "Clear_terminal_btn", "Set_time_btn" })
                Assert.False(Find<Button>(name).Enabled, name);

            OpenLoggerPort();
            // Kept in a local so that the assert after Close checks the instance that was open,
            // not whatever the field holds afterwards.
            SerialPort reopened = Port;
            Assert.True(reopened.IsOpen);
            form.Close();
            Assert.False(reopened.IsOpen);
        }

        [Fact]
        public void Read_DecodesEachRecordIntoTheTextBox()
        {
            OpenLoggerPort();
            ReadRecords(3);
            // Each row holds the time, the date as day, month and year, the ID, the temperature
            // with °C and the humidity with %, separated by tabs and ended by a newline.
            Assert.Equal("08:00:00\t01. 12. 2026 \t0A1B2C3D4E\t21.37°C\t45.20%\n"
                       + "09:05:30\t01. 12. 2026 \t0A1B2C3D4E\t-3.05°C\t80.00%\n"
                       + "10:00:00\t01. 12. 2026 \tFF00000001\t22.10°C\t43.75%\n",
                         Find<RichTextBox>("richTextBox1").Text);
            // Save becomes available only once records have been shown.
            Assert.True(Find<Button>("save_data").Enabled);

            // A corrupted record (month 13) is reported and left out.
            WhenDialogOpens(dialog => ButtonOf(dialog, "OK").PerformClick());
            // DecodeRecord is called directly on the UI thread with a 16-byte array, the size
            // ReadRecords waits for per record.
            typeof(Serial_receive).GetMethod("DecodeRecord", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form,
                new object[] { new byte[] { 0x26, 0x13, 0x01, 0x08, 0, 0, 1, 2, 3, 4, 5, 0x10, 0x68, 0x13, 0x88, 0 }, EventArgs.Empty });
            // There are still three non-empty lines, so the bad record added nothing.
            Assert.Equal(3, Find<RichTextBox>("richTextBox1").Lines.Count(line => line != ""));
        }

        [Fact]
        public void Save_WritesCsvByDefault_AndTheTextFormWithTheTxtEntry()
        {
            OpenLoggerPort();
            ReadRecords(3);
            string text = Find<RichTextBox>("richTextBox1").Text;
            // The extensions are appended so that each path names the file type the matching save
            // expects.
            string csv = Path.GetTempFileName() + ".csv", txt = Path.GetTempFileName() + ".txt";
            try
            {
                // With no type chosen, the dialog's default filter applies, and the output matches
                // the input readings byte for byte.
                SaveAs(csv, null);
                Assert.Equal("2026-12-01 08:00:00;0A1B2C3D4E;21.37;45.20\n"
                           + "2026-12-01 09:05:30;0A1B2C3D4E;-3.05;80.00\n"
                           + "2026-12-01 10:00:00;FF00000001;22.10;43.75\n", File.ReadAllText(csv));

                SaveAs(txt, "TEXT files");
                // The text form doubles every newline of the text box's contents.
                Assert.Equal(text.Replace("\n", "\n\n"), File.ReadAllText(txt));
            }
            finally
            {
                File.Delete(csv);
                File.Delete(txt);
            }
        }

        void SaveAs(string path, string fileType)
        {
            WhenDialogOpens(dialog =>
            {
                // The exact-type filter skips ComboBox subclasses in the dialog; of the plain
                // ones, the filter box has items and the file-name box has none.
                ComboBox[] boxes = dialog.Controls.OfType<ComboBox>().Where(c => c.GetType() == typeof(ComboBox)).ToArray();
                ComboBox types = boxes.Single(c => c.Items.Count > 0), name = boxes.Single(c => c.Items.Count == 0);
                if (fileType != null)
                    types.SelectedItem = types.Items.Cast<object>().Single(item => item.ToString().StartsWith(fileType));
                name.Text = path;
                ButtonOf(dialog, "Save").PerformClick();
            });
            // Opens the save dialog that the timer armed above then fills in.
            Click("save_data");
        }

        [Fact]
        public void ClearTerminal_EmptiesTextBoxAndRecords()
        {
            OpenLoggerPort();
            ReadRecords(3);
            Click("Clear_terminal_btn");
            Assert.Equal("", Find<RichTextBox>("richTextBox1").Text);
            // Reads the private Data list to check that the records were dropped, not only the
            // text.
            Assert.Empty((List<Record>)typeof(Serial_receive).GetField("Data", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form));
            Assert.False(Find<Button>("save_data").Enabled);
        }

        [Fact]
        public void ClearPic_SendsClearOnlyWhenAnsweredYes()
        {
            OpenLoggerPort();
            // Answering No must send nothing, so the next line the script prints comes from the
            // read and still reports all three.
            WhenDialogOpens(dialog => ButtonOf(dialog, "No").PerformClick());
            Click("Clear_data_pic_btn");
            Click("read_data_btn");
            Assert.Equal("READ: sent 3 readings", LoggerSays());

            WhenDialogOpens(dialog => ButtonOf(dialog, "Yes").PerformClick());
            Click("Clear_data_pic_btn");
            Assert.Equal("CLEAR: memory erased", LoggerSays());
            Click("read_data_btn");
            // After a Yes, the script's memory holds no readings.
            Assert.Equal("READ: sent 0 readings", LoggerSays());
        }

        [Fact]
        public void SetTime_SendsTheClockOfTheClick()
        {
            OpenLoggerPort();
            // Taken before the click; the three-second window covers the gap between this and the
            // moment the form reads the clock.
            DateTime clicked = DateTime.Now;
            Click("Set_time_btn");
            // Splits the script's line on its two fixed phrases, leaving the clock in said[1] and
            // the weekday in said[2].
            string[] said = LoggerSays().Split(new[] { "SETRTCC: clock set to ", ", weekday " }, StringSplitOptions.None);
            DateTime clock = DateTime.ParseExact(said[1], "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            Assert.InRange((clock - clicked).TotalSeconds, -3, 3);
            // The weekday is sent as the DayOfWeek number, where Sunday is 0.
            Assert.Equal(((int)clicked.DayOfWeek).ToString(), said[2]);
        }
    }
}
