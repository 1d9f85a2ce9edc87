/*
 * Drives the program's connection settings dialogs and its controller setup window through the
 * menus, then checks both the saved settings file and the live exchange state. Each test instance
 * keeps the settings file text and the controller key from its construction. Dispose closes the
 * link, writes the file back, reloads it and sets the exchange timer to the restored period. A
 * test that opens a modal dialog posts the menu click with BeginInvoke and polls
 * Application.OpenForms until the dialog appears. It then fills in and confirms the dialog on the
 * UI thread through app.Ui.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Calbedor.Net.Classes;
using Calbedor.Net.Classes.Exchange;
using Calbedor.Net.Forms;
using Xunit;

namespace Calbedor.Net.Tests
{
    [Collection("App")]
    public class ConnectionSettingsTests : IClassFixture<SimulatorFixture>, IDisposable
    {
        private readonly AppFixture app;
        private readonly SimulatorFixture sim;
        /// <summary>
        /// Read each time xUnit builds the class for a test, so Dispose restores the file exactly
        /// as it was before that test.
        /// </summary>
        private readonly string settings = File.ReadAllText(SettingsReader.FilePath);
        /// <summary>
        /// The key in force at construction; Dispose puts it back, since confirming the dialog
        /// changes it.
        /// </summary>
        private readonly Controllers controller = MainForm.ControllerKey;

        public ConnectionSettingsTests(AppFixture app, SimulatorFixture sim)
        {
            this.app = app;
            this.sim = sim;
        }

        public void Dispose()
        {
            Release();
            File.WriteAllText(SettingsReader.FilePath, settings);
            SettingsReader.Load();
            MainForm.ControllerKey = controller;
            // The period reloaded from the restored file is also pushed into the running timer,
            // because a test may have changed the interval the exchange runs at.
            app.Ui(() => app.Main.Exchange_Inst.WorkTimer.Interval = SettingsReader.Settings.Exchange_period_reg);
        }

        private void Release()
        {
            app.Ui(() => app.Main.Exchange_Inst.Close_ETXX());
            // Waits until the exchange thread has stopped, so the next Init or test does not race
            // a link that is still closing.
            Assert.True(app.WaitFor(() => !Exchange.Thread_Run));
        }

        /// <summary>Runs the menu item's handler, which shows the settings dialog modally, and returns the dialog.</summary>
        private CONSettings Dialog(string item)
        {
            // BeginInvoke rather than app.Ui: the handler does not return while the dialog is
            // modal, so a blocking call would hang the test thread.
            app.Main.BeginInvoke((Action)(() => DeviceTests.Item(app.Main, item).PerformClick()));
            CONSettings dialog = null;
            // The CONSettings held in m_setup is skipped and only a visible one counts, so the
            // match is the dialog this click opened; the lambda stores it while polling.
            Assert.True(app.WaitFor(() => (dialog = Application.OpenForms.OfType<CONSettings>().FirstOrDefault(f => f != app.Main.m_setup && f.Visible)) != null));
            return dialog;
        }

        /// <summary>
        /// Uses DeviceTests' lookup, which searches every nested control, not only the direct
        /// children.
        /// </summary>
        private static T Ctl<T>(Form form, string name) where T : Control => DeviceTests.Ctl<T>(form, name);

        [Fact]
        public void ExchangeSettingsAreSavedAndUsedToConnect()
        {
            // Starts unlinked, so the connected check after OK can only pass through a link that
            // the dialog itself made.
            Release();
            // ET02 and a period of 100 are set in memory only; the dialog is then expected to show
            // 250 and to keep the TCP box disabled.
            SettingsReader.Settings.Controllerkey = (int)Controllers.ET02;
            SettingsReader.Settings.Exchange_period_reg = 100;
            CONSettings dialog = Dialog("toolStripExhangeSetup");
            app.Ui(() =>
            {
                Assert.Equal(250, Ctl<NumericUpDown>(dialog, "nUD_Exchange_period_reg").Value);
                Assert.False(Ctl<CheckBox>(dialog, "chb_TCP_ON").Enabled);
                // Index 2 is the entry that the later assertions read back as ETXX.
                dialog.ControllersComboBox.SelectedIndex = 2;
                Ctl<CheckBox>(dialog, "chb_TCP_ON").Checked = true;
                // The simulator's dotted address is split into four parts, one for each of the
                // text boxes tbB1 to tbB4.
                string[] ip = SimulatorFixture.Ip.Split('.');
                for (int i = 0; i < 4; i++)
                    Ctl<TextBox>(dialog, "tbB" + (i + 1)).Text = ip[i];
                Ctl<NumericUpDown>(dialog, "nUD_Exchange_period_reg").Value = 300;
                Ctl<Button>(dialog, "bt_OK").PerformClick();
            });
            // Confirming must both hide the dialog and bring up the TCP link, client_status[0], at
            // the new address.
            Assert.True(app.WaitFor(() => !dialog.Visible && Exchange.client_status[0]), "connected over TCP with the new settings");
            // Reloading from disk shows the values were written to the file and not only kept in
            // memory.
            SettingsReader.Load();
            Assert.True(SettingsReader.Settings.EnableTCP);
            Assert.Equal(SimulatorFixture.Ip, SettingsReader.Settings.AddressIP);
            Assert.Equal(300, SettingsReader.Settings.Exchange_period_reg);
            Assert.Equal((int)Controllers.ETXX, SettingsReader.Settings.Controllerkey);
            Assert.Equal(Controllers.ETXX, MainForm.ControllerKey);
        }

        [Fact]
        public void DockedSettingsAreSavedAndReconnectOverTheSerialPort()
        {
            Release();
            app.Ui(() =>
            {
                // A CONSettings built in code and never shown feeds Save_settings directly,
                // bypassing the dialog; using disposes the form afterwards.
                using var setup = new CONSettings
                {
                    PortName = sim.PcPort, Baudrate = 57600, NetAddress = 1, IP_Address = SettingsReader.Settings.AddressIP,
                    Controller_Key = (int)Controllers.ETXX, Exchange_period_reg = 300,
                };
                app.Main.Save_settings(setup);
            });
            SettingsReader.Load();
            Assert.Equal(sim.PcPort, SettingsReader.Settings.COMPort);
            // Save_settings is expected to turn TCP off, set the timer to the given 300 and open
            // the serial port under the given name.
            Assert.False(SettingsReader.Settings.EnableTCP);
            Assert.Equal(300, app.Main.Exchange_Inst.WorkTimer.Interval);
            Assert.Equal(sim.PcPort, app.Main.Exchange_Inst.SerialPort.PortName);
            Assert.True(app.Main.Exchange_Inst.SerialPort.IsOpen);
        }

        [Fact]
        public void ComPortSettingsAreSavedAndThePortOpened()
        {
            // Set beforehand so the dialog preselects the simulator's port, which the first
            // assertion checks.
            SettingsReader.Settings.COMPort = sim.PcPort;
            CONSettings dialog = Dialog("настройкаCOMПортаToolStripMenuItem");
            app.Ui(() =>
            {
                Assert.Equal(sim.PcPort, Ctl<ComboBox>(dialog, "cbPorts").SelectedItem);
                Ctl<ComboBox>(dialog, "cbSpeed").SelectedItem = "9600";
                Ctl<NumericUpDown>(dialog, "nUD_Addr").Value = 2;
                Ctl<Button>(dialog, "bt_OK").PerformClick();
            });
            // Only the dialog closing is awaited; by then the exchange must already have reopened
            // the port at 9600 with address 2.
            Assert.True(app.WaitFor(() => !dialog.Visible));
            SettingsReader.Load();
            Assert.Equal(sim.PcPort, SettingsReader.Settings.COMPort);
            Assert.Equal(9600, SettingsReader.Settings.COMBaudRate);
            Assert.Equal(2, SettingsReader.Settings.COMAddress);
            Exchange exchange = app.Main.Exchange_Inst;
            Assert.Equal(sim.PcPort, exchange.SerialPort.PortName);
            Assert.Equal(9600, exchange.SerialPort.BaudRate);
            Assert.Equal(2, exchange.NetAddress);
            Assert.True(exchange.SerialPort.IsOpen);
        }

        [Fact]
        public void ControllerSystemMenuShowsAndEditsTheProjectSettings()
        {
            var setting = app.Main.m_CSetting;
            // The window is private, so reflection reads m_csetup; it is the same instance the
            // toolbar button shows, as the Visible check confirms.
            var form = (ControllerSettings)typeof(MainForm).GetField("m_csetup", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(app.Main);
            // The project values and the unsaved flag are kept here and put back in finally,
            // because showing and editing the window writes into the shared project settings.
            byte period = setting.Main_Period, address = setting.Controller_Address, interrupts = setting.interupts_en;
            bool notSaved = app.Main.TextNotSaved;
            try
            {
                setting.Main_Period = 250;
                setting.Controller_Address = 3;
                setting.interupts_en = 5;
                app.Ui(() => DeviceTests.Item(app.Main, "TSButton_ControllerSetup").PerformClick());
                app.Ui(() =>
                {
                    Assert.True(form.Visible);
                    // A stored Main_Period of 250 is expected to show as 5.
                    Assert.Equal(5, form.nUP_Main_Period.Value);
                    Assert.Equal(3, form.nUD_Addr.Value);
                    // interupts_en 5 is binary 0101: bit 0 maps to CH_1A, bit 1 to CH_1B, bit 2 to
                    // CH_2A and bit 3 to CH_2B.
                    Assert.Equal(new[] { true, false, true, false }, new[] { form.CH_1A, form.CH_1B, form.CH_2A, form.CH_2B }.Select(c => c.Checked));
                    form.nUD_Addr.Value = 7;
                    form.CH_1B.Checked = true;
                });
                // Edits write through at once, with no OK: ticking CH_1B sets bit 1, so 0101
                // becomes 0111, which is 7. Main_Period now holds the 5 the window showed.
                Assert.Equal(5, setting.Main_Period);
                Assert.Equal(7, setting.Controller_Address);
                Assert.Equal(7, setting.interupts_en);
            }
            finally
            {
                setting.Main_Period = period;
                setting.Controller_Address = address;
                setting.interupts_en = interrupts;
                app.Ui(() => { form.Close(); app.Main.TextNotSaved = notSaved; });
            }
        }
    }
}
