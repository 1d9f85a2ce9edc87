/*
 * Runs each device window of the program against a simulated controller on address 1 with five
 * modules on its bus, and checks the registers on both sides. DeviceSimulator is the shared class
 * fixture: it starts the simulator with the module list and links the program over TCP, or for one
 * case over Modbus RTU on the pty. On disposal it closes the link and restores the settings file.
 * Every test opens its window from the menu and drives controls on the UI thread through app.Ui.
 * It then verifies the result by reading or writing simulator registers with Read and Write, which
 * use the program's own exchange port. Log lines and control values are polled with app.WaitFor
 * rather than read once.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Windows.Forms;
using Calbedor.Net.Classes;
using Calbedor.Net.Classes.Exchange;
using Xunit;

namespace Calbedor.Net.Tests
{
    /// <summary>The controller (address 1) with ET-14 (5), ET-14BR (6), ET-14SE (7), ET-14TC (8) and ET-81M (9) on its bus.</summary>
    public class DeviceSimulator : SimulatorFixture, IDisposable
    {
        /// <summary>
        /// Captured when the fixture is built, before Connect changes any settings, and written
        /// back on disposal.
        /// </summary>
        private readonly string settings = File.ReadAllText(SettingsReader.FilePath);

        public DeviceSimulator() : base("--module et14:5 --module et14br:6 --module et14se:7 --module et14tc:8 --module et81m:9") { }

        /// <summary>Connects the program over TCP, as the settings window does.</summary>
        public void Connect(AppFixture app)
        {
            // Returns early when already linked over TCP; after UseSerial, EnableTCP is false, so
            // the link is rebuilt.
            if (SettingsReader.Settings.EnableTCP && Exchange.client_status[0])
                return;
            app.Ui(() =>
            {
                SettingsReader.Settings.EnableTCP = true;
                SettingsReader.Settings.AddressIP = Ip;
                SettingsReader.Settings.Controllerkey = (int)Controllers.ETXX;
                // Init_ETXX gets the pty port, address 1 and the simulator's IP; the link comes up
                // afterwards, so client_status[0] is polled below.
                app.Main.Exchange_Inst.Init_ETXX(new SerialPort(PcPort), 1, Ip, true);
            });
            Assert.True(app.WaitFor(() => Exchange.client_status[0]), "no TCP link to the simulator");
        }

        /// <summary>Switches the program to Modbus RTU on the pty (the next Connect returns to TCP).</summary>
        public void UseSerial(AppFixture app)
        {
            // The TCP link is closed first and its thread awaited, so Init does not start while
            // the old exchange still runs.
            app.Ui(() => app.Main.Exchange_Inst.Close_ETXX());
            Assert.True(app.WaitFor(() => !Exchange.Thread_Run));
            app.Ui(() =>
            {
                SettingsReader.Settings.EnableTCP = false;
                // Modbus RTU on the pty at 57600 baud, talking to address 1.
                app.Main.Exchange_Inst.Init(new SerialPort(PcPort, 57600), 1);
            });
            Assert.True(app.Main.Exchange_Inst.SerialPort.IsOpen);
        }

        void IDisposable.Dispose()
        {
            // Runs Close_ETXX on the UI thread, then polls up to 50 times at 100 ms, about 5 s,
            // for the exchange thread to stop; it does not fail if the thread is still running.
            Program.MainForm.Invoke((Action)(() => Program.MainForm.Exchange_Inst.Close_ETXX()));
            for (int i = 0; i < 50 && Exchange.Thread_Run; i++)
                System.Threading.Thread.Sleep(100);
            File.WriteAllText(SettingsReader.FilePath, settings);
            SettingsReader.Load();
            // Dispose() binds to the public Dispose of the class hierarchy, not to this explicit
            // interface implementation, so the call does not recurse.
            Dispose();
        }
    }

    [Collection("App")]
    public class DeviceTests : IClassFixture<DeviceSimulator>
    {
        private readonly AppFixture app;
        private readonly DeviceSimulator sim;

        public DeviceTests(AppFixture app, DeviceSimulator sim)
        {
            this.app = app;
            this.sim = sim;
            // xUnit builds a DeviceTests for each test, so every test starts linked over TCP,
            // including one that follows a test that switched to serial or dropped the link.
            sim.Connect(app);
        }

        /// <summary>
        /// Depth-first walk: each child comes before its own descendants, and the root itself is
        /// left out.
        /// </summary>
        internal static IEnumerable<Control> All(Control c) => c.Controls.Cast<Control>().SelectMany(x => All(x).Prepend(x));

        /// <summary>
        /// First throws when no control of that type and name exists, so the test fails at the
        /// lookup.
        /// </summary>
        internal static T Ctl<T>(Control form, string name) where T : Control => All(form).OfType<T>().First(c => c.Name == name);

        private void Click(Control form, string button) => app.Ui(() => Ctl<Button>(form, button).PerformClick());

        /// <summary>
        /// Flattens menus the same way, listing each drop-down item before its sub-items.
        /// </summary>
        private static IEnumerable<ToolStripItem> Items(ToolStripItemCollection items) =>
            items.Cast<ToolStripItem>().SelectMany(i => i is ToolStripDropDownItem d ? Items(d.DropDownItems).Prepend(i) : new[] { i });

        /// <summary>
        /// Searches every ToolStrip on the main form, which includes the menu bar, since MenuStrip
        /// derives from ToolStrip.
        /// </summary>
        internal static ToolStripItem Item(MainForm main, string name) => All(main).OfType<ToolStrip>().SelectMany(t => Items(t.Items)).First(i => i.Name == name);

        /// <summary>Opens a window from its menu item or toolbar button and sets the module address in it.</summary>
        private Form Open(string item, byte address = 0)
        {
            // Comparing OpenForms before and after the click, on the UI thread, finds the window
            // that was opened; Single fails unless exactly one new form appeared.
            Form form = app.Ui(() =>
            {
                var before = Application.OpenForms.Cast<Form>().ToList();
                Item(app.Main, item).PerformClick();
                return Application.OpenForms.Cast<Form>().Except(before).Single();
            });
            // Address 0 leaves nUD_Address as the window set it; the front panel is opened this
            // way.
            if (address != 0)
                app.Ui(() => Ctl<NumericUpDown>(form, "nUD_Address").Value = address);
            return form;
        }

        /// <summary>
        /// Polls until any log item, compared through ToString, contains the text.
        /// </summary>
        private bool Logged(Control form, string text) =>
            app.WaitFor(() => Ctl<ListBox>(form, "Log_Window").Items.Cast<object>().Any(i => i.ToString().Contains(text)));

        private static ushort[] Read(byte device, ushort reg, int count)
        {
            // The test fails unless GetRegister returns 1; the words come back through data.
            Assert.Equal(1, Classes.Modbus.GetRegister(Program.MainForm.Exchange_Inst.SerialPort, device, out ushort[] data, reg, count));
            return data;
        }

        /// <summary>
        /// Writes all the given words, from offset 0, starting at reg, and fails the test unless
        /// SetRegister returns 1.
        /// </summary>
        private static void Write(byte device, ushort reg, params ushort[] data) =>
            Assert.Equal(1, Classes.Modbus.SetRegister(Program.MainForm.Exchange_Inst.SerialPort, device, ref data, 0, reg, (ushort)data.Length, true));

        private static float ReadFloat(byte device, ushort reg)
        {
            ushort[] w = Read(device, reg, 2);
            // << binds tighter than |, so w[0] gives the low 16 bits and w[1] the high ones; the
            // resulting int's bytes are then read as a float.
            return BitConverter.ToSingle(BitConverter.GetBytes(w[0] | w[1] << 16), 0);
        }

        /// <summary>
        /// The inverse of ReadFloat, low word first: 1.0f has the bits 0x3F800000 and gives {
        /// 0x0000, 0x3F80 }.
        /// </summary>
        private static ushort[] Words(float f) { int b = BitConverter.ToInt32(BitConverter.GetBytes(f), 0); return new[] { (ushort)b, (ushort)(b >> 16) }; }

        private void Close(Form form) => app.Ui(() => form.Close());

        /// <summary>
        /// The menu item and bus address of each of the three weighing modules, matching the
        /// simulator's module list.
        /// </summary>
        public static IEnumerable<object[]> Weighing => new[]
        {
            new object[] { "eT14ToolStripMenuItem", (byte)5 },
            new object[] { "eT14BRToolStripMenuItem", (byte)6 },
            new object[] { "eT14SEToolStripMenuItem", (byte)7 },
        };

        [Theory, MemberData(nameof(Weighing))]
        public void WeighingModuleFilterIsWrittenAndReadBack(string item, byte address)
        {
            Form form = Open(item, address);
            try
            {
                app.Ui(() =>
                {
                    Ctl<NumericUpDown>(form, "Window_Size").Value = 8;
                    // Every channel box except CH1 is cleared, so only CH1 stays selected for the
                    // save.
                    foreach (CheckBox channel in All(form).OfType<CheckBox>().Where(c => c.Name.StartsWith("CH") && c.Name != "CH1"))
                        channel.Checked = false; // ET-14BR waits 100 ms after each register
                });
                Click(form, "Bt_Save_Filter");
                Assert.True(Logged(form, "Настройки каналов отправлены"));
                // The write is checked on the simulator side; then a value written there directly
                // must appear in the window's log after a load.
                Assert.Equal(8, Read(address, 1240, 1)[0]);
                Write(address, 1240, 9);
                Click(form, "bt_Load_Filter");
                Assert.True(Logged(form, "Размер окна - 9"));
            }
            finally
            {
                Close(form);
            }
        }

        [Theory, MemberData(nameof(Weighing))]
        public void WeighingModuleAdcSettingsAndUartSpeedAreWrittenAndReadBack(string item, byte address)
        {
            Form form = Open(item, address);
            // Only ET14_SE uses register 3000 and only ET14BR has ADC_SEL_CB, so both are set and
            // expected conditionally.
            bool se = form is Forms.ET14_SE;
            try
            {
                app.Ui(() =>
                {
                    Ctl<ComboBox>(form, "CH_Number_1").SelectedIndex = 0;
                    Ctl<ComboBox>(form, "KU_1").SelectedIndex = 2;
                    Ctl<ComboBox>(form, "Freq_1").SelectedIndex = 2;
                    Ctl<ComboBox>(form, "cbSpeed").SelectedIndex = 1;
                    if (form is Forms.ET14BR)
                        Ctl<ComboBox>(form, "ADC_SEL_CB").SelectedIndex = 3;
                    if (se)
                        Ctl<NumericUpDown>(form, "Max_Count_1").Value = 20;
                });
                Click(form, "WriteSettings_1");
                Assert.True(Logged(form, "Настройки АЦП отправлены"));
                // Indices 0, 2 and 2 of CH_Number_1, KU_1 and Freq_1 arrive as 1, 2 and 2 in the
                // three registers from 1207.
                Assert.Equal(new ushort[] { 1, 2, 2 }, Read(address, 1207, 3));
                // Register 1205 holds the ADC_SEL_CB index 3 on ET14BR and stays 0 on the others,
                // just as 3000 stays 0 without the SE count.
                Assert.Equal(form is Forms.ET14BR ? 3 : 0, Read(address, 1205, 1)[0]);
                Assert.Equal(se ? 20 : 0, Read(address, 3000, 1)[0]);
                Click(form, "Speed_Write");
                Assert.True(Logged(form, "Настройки Uart отправлены"));
                // Speed index 1 is stored as 9600 in 1202, with 0 in 1203.
                Assert.Equal(new ushort[] { 9600, 0 }, Read(address, 1202, 2));

                // Each value is then changed on the simulator and read back: 1209, the third
                // register of the 1207 group, set to 1 must select Freq_1 index 1, while 3000 and
                // 3001 feed Max_Count_1 and Min_Count_1.
                Write(address, 1209, 1);
                Write(address, 1202, 19200, 0);
                Write(address, 3000, 25, 4);
                Click(form, "ReadSettings_1");
                Click(form, "Speed_Read");
                // Both read buttons are clicked before the wait, so the condition covers both
                // reads whatever order they finish in.
                Assert.True(app.WaitFor(() => Ctl<ComboBox>(form, "Freq_1").SelectedIndex == 1 && Ctl<ComboBox>(form, "cbSpeed").Text == "19200"));
                if (se)
                    Assert.True(app.WaitFor(() => Ctl<NumericUpDown>(form, "Max_Count_1").Value == 25 && Ctl<NumericUpDown>(form, "Min_Count_1").Value == 4));
            }
            finally
            {
                Close(form);
            }
        }

        [Theory, MemberData(nameof(Weighing))]
        public void WeighingModuleShowsLiveAdcCodeAndWeight(string item, byte address)
        {
            // Registers are seeded before the window opens; with these values it must show ADC
            // code 1000 and weight 100.
            Write(address, 1265, 1000);
            Write(address, 1380, 0);
            Write(address, 1320, Words(6553.5f));
            Form form = Open(item, address);
            try
            {
                Click(form, "ADC_Run_1");
                Assert.True(app.WaitFor(() => Ctl<TextBox>(form, "ADC_1").Text == "1000" && Ctl<TextBox>(form, "VES_1").Text == "100"));
                Click(form, "ADC_Stop_1");
            }
            finally
            {
                Close(form);
            }
        }

        [Theory, MemberData(nameof(Weighing))]
        public void WeighingModuleCalibratesAutomaticallyAndByHand(string item, byte address)
        {
            // The zero step reads 100 from 1265, and the test raises it to 1100 before the load
            // step, so the two points differ by 1000 for the 50 entered.
            Write(address, 1265, 100);
            Form form = Open(item, address);
            try
            {
                app.Ui(() => Ctl<TextBox>(form, "Ves_G").Text = "50");
                Click(form, "Bt_Calib");
                Assert.True(app.WaitFor(() => Ctl<Button>(form, "bt_Continue").Visible), "zero calibration");
                Write(address, 1265, 1100);
                Click(form, "bt_Continue");
                Assert.True(Logged(form, "Калибровка окончена"));
                // The float at 1000 must come out as 50 to three decimal places.
                Assert.Equal(50, ReadFloat(address, 1000), 3);

                // Manual calibration: Ves_Izm must show 2200; sending 50 must then leave 25 in
                // 1380 and 2150 as the float at 1000.
                app.Ui(() => Ctl<TextBox>(form, "Diapazon").Text = "131070");
                Click(form, "BT_MCalib");
                Assert.True(app.WaitFor(() => Ctl<TextBox>(form, "Ves_Izm").Text == "2200"));
                app.Ui(() => Ctl<TextBox>(form, "Ves_Zad").Text = "50");
                Click(form, "Send_Ves");
                Assert.True(Logged(form, "Вес 0 отправлен"));
                Assert.Equal(25, Read(address, 1380, 1)[0]);
                Assert.Equal(2150, ReadFloat(address, 1000), 3);
            }
            finally
            {
                Close(form);
            }
        }

        [Fact]
        public void ThermocoupleModuleFilterIsWrittenAndReadBack()
        {
            Form form = Open("TSM_ЕТ14TC", 8);
            try
            {
                app.Ui(() => Ctl<NumericUpDown>(form, "Window_Size").Value = 8);
                Click(form, "Bt_Save_Filter");
                Assert.True(Logged(form, "Настройки фильтра отправлены"));
                Assert.Equal(8, Read(8, 1240, 1)[0]);
                // Only 1252 is changed on the simulator, so the loaded log line must show the
                // earlier window size 8 together with the 4.
                Write(8, 1252, 4);
                Click(form, "bt_Load_Filter");
                Assert.True(Logged(form, "Канал - 0 Размер окна - 8 N верных - 4"));
            }
            finally
            {
                Close(form);
            }
        }

        [Fact]
        public void ThermocoupleTypeIsWrittenAndReadBack()
        {
            Form form = Open("TSM_ЕТ14TC", 8);
            try
            {
                app.Ui(() => Ctl<ComboBox>(form, "Term_Type").SelectedIndex = 3);
                Click(form, "BT_Write_Type");
                Assert.True(Logged(form, "Тип термопар отправлен"));
                // Index 3 writes 4 to all twelve registers from 2400, one for each channel.
                Assert.All(Read(8, 2400, 12), t => Assert.Equal(4, t));
                // Channel 1 set to 7 must read back as K, while channel 0 keeps 4, which reads as
                // J.
                Write(8, 2401, 7);
                Click(form, "BT_Read_Type");
                Assert.True(Logged(form, "Канал - 1 Тип Термопары - K"));
                Assert.True(Logged(form, "Канал - 0 Тип Термопары - J"));
            }
            finally
            {
                Close(form);
            }
        }

        [Fact]
        public void ThermocoupleModuleShowsLiveTemperaturesAndMillivolts()
        {
            // Type 7 on channel 0 and the value 4.125 at 2350 are set before the window opens.
            Write(8, 2400, 7);
            Write(8, 2350, Words(4.125f));
            Form form = Open("TSM_ЕТ14TC", 8);
            try
            {
                Click(form, "bt_Run");
                Assert.True(Logged(form, "U1=4.125 "));
                // The temperature is whatever the simulator put in 2300, compared through the
                // default float formatting.
                Assert.True(Logged(form, "T1=" + ReadFloat(8, 2300) + " "));
                Click(form, "bt_Stop");
            }
            finally
            {
                Close(form);
            }
        }

        [Theory, InlineData(false), InlineData(true)]
        public void ThermocoupleModuleCalibratesByTwoPoints(bool serial)
        {
            // The serial case switches to RTU; the next test's constructor returns the link to
            // TCP.
            if (serial)
                sim.UseSerial(app);
            Write(8, 2400, 7);
            // The first calibration point is taken at an input of 9 and the second at 19.
            Write(8, 2350, Words(9));
            Form form = Open("TSM_ЕТ14TC", 8);
            try
            {
                app.Ui(() => { Ctl<TextBox>(form, "Point_0").Text = "10"; Ctl<TextBox>(form, "Point_1").Text = "20"; });
                Click(form, "Bt_Calib");
                Assert.True(app.WaitFor(() => Ctl<Button>(form, "bt_Continue").Visible), "first point");
                Write(8, 2350, Words(19));
                Click(form, "bt_Continue");
                Assert.True(Logged(form, "Калибровка Этап 2 окончена"));
                Assert.True(app.WaitFor(() => Ctl<ProgressBar>(form, "Progress").Value == 100));
                // gain (20 - 10) / (19 - 9) = 1, offset 10 - 9 = 1: type K (41 uV/°C) over the cold junction of 22 °C
                Assert.Equal(22 + 20 * 1000 / 41f, ReadFloat(8, 2300), 2);
            }
            finally
            {
                Close(form);
            }
        }

        [Fact]
        public void ModuleWindowDoesNothingWithoutLink()
        {
            // Written while still linked, so the later read shows whether the window's save
            // reached the device.
            Write(5, 1240, 3);
            app.Ui(() => app.Main.Exchange_Inst.Close_ETXX());
            Assert.True(app.WaitFor(() => !Exchange.Thread_Run));
            Form form = Open("eT14ToolStripMenuItem", 5);
            try
            {
                app.Ui(() => Ctl<NumericUpDown>(form, "Window_Size").Value = 11);
                Click(form, "Bt_Save_Filter");
                // Without a link the button stays enabled and nothing is logged.
                Assert.True(app.Ui(() => Ctl<Button>(form, "Bt_Save_Filter").Enabled && Ctl<ListBox>(form, "Log_Window").Items.Count == 0));
            }
            finally
            {
                Close(form);
            }
            sim.Connect(app);
            // Still 3 after reconnecting, so the 11 was never sent.
            Assert.Equal(3, Read(5, 1240, 1)[0]);
        }

        [Fact]
        public void RemoteFrontPanelShowsTheLcdAndSendsKeys()
        {
            // Code page 1251 encodes each char in one byte, giving 32 bytes for two 16-char LCD
            // lines.
            byte[] lcd = System.Text.Encoding.GetEncoding(1251).GetBytes("ВЕС 12.5 кг     СТАБИЛЬНО       ");
            ushort[] words = new ushort[16];
            // Packs the 32 bytes into 16 words, two bytes per word in host byte order.
            Buffer.BlockCopy(lcd, 0, words, 0, 32);
            Write(1, 5100, words);
            Form form = Open("TS_BT_ET_XX_Control");
            try
            {
                Assert.True(app.WaitFor(() => Ctl<TextBox>(form, "LCD_0").Text == "ВЕС 12.5 кг     " && Ctl<TextBox>(form, "LCD_1").Text == "СТАБИЛЬНО       "));
                Click(form, "UP_BT");
                // Pressing UP_BT must leave 2 in register 5150 of the controller.
                Assert.True(app.WaitFor(() => Read(1, 5150, 1)[0] == 2));
            }
            finally
            {
                Close(form);
            }
        }

        [Fact]
        public void Et81mInputsAreReadAndOutputsWritten()
        {
            // 0x0005 sets bits 0 and 2, so the first three input boxes read true, false, true and
            // the log shows 0005.
            Write(9, 1220, 0x0005);
            Form form = Open("eT81MToolStripMenuItem", 9);
            try
            {
                Click(form, "Bt_Read");
                Assert.True(Logged(form, "Адрес 9: входы 0005, выходы 0000"));
                Assert.Equal(new[] { true, false, true }, app.Ui(() => Ctl<GroupBox>(form, "gbInputs").Controls.Cast<CheckBox>().Take(3).Select(c => c.Checked).ToArray()));
                // Ticking the second output box sets bit 1, which is logged as 0002 and read back
                // as 2 from 1100.
                app.Ui(() => Ctl<GroupBox>(form, "gbOutputs").Controls.Cast<CheckBox>().ElementAt(1).Checked = true);
                Click(form, "Bt_Write");
                Assert.True(Logged(form, "выходы 0002 записаны"));
                Assert.Equal(2, Read(9, 1100, 1)[0]);
            }
            finally
            {
                Close(form);
            }
        }
    }
}
