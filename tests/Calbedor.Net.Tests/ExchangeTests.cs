using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Calbedor.Net.Classes;
using Calbedor.Net.Forms;
using Xunit;
using Link = Calbedor.Net.Classes.Exchange.Exchange;

namespace Calbedor.Net.Tests
{
    /// <summary>The controller exchange jobs (D, E2, H5), each over Modbus TCP and over Modbus RTU on the simulator's pty.</summary>
    [Collection("App")]
    public class ExchangeTests : IClassFixture<SimulatorFixture>, IDisposable
    {
        private readonly AppFixture app;
        private readonly SimulatorFixture sim;
        private readonly string settings = File.ReadAllText(SettingsReader.FilePath);
        private readonly Controllers key = MainForm.ControllerKey;

        public ExchangeTests(AppFixture app, SimulatorFixture sim)
        {
            this.app = app;
            this.sim = sim;
        }

        private T Get<T>(string name) => (T)typeof(MainForm).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(app.Main);

        private void Click(string button) => app.Ui(() => Get<ToolStripItem>(button).PerformClick());

        private string Status => app.Ui(() => Get<ToolStripStatusLabel>("ProgramStatusLabel").Text);

        private bool StatusIs(string text, int seconds = 20) => app.WaitFor(() => Get<ToolStripStatusLabel>("ProgramStatusLabel").Text == text, seconds);

        /// <summary>Points the settings at the simulator through the settings window's own path (Save_settings) and waits for the link.</summary>
        private void Connect(bool tcp)
        {
            app.Ui(() => app.Main.Save_settings(new CONSettings
            {
                Controller_Key = (int)Controllers.ETXX, TCP_ON = tcp, PortName = sim.PcPort, Baudrate = 57600, NetAddress = 1,
                IP_Address = SimulatorFixture.Ip, Exchange_period_reg = 250, Unisend_Modbus = true,
            }));
            Assert.True(app.WaitFor(() => tcp ? Link.client_status[0] : app.Main.Exchange_Inst.SerialPort.IsOpen));
        }

        private void Release()
        {
            app.Ui(() => app.Main.buttonReleasePort_Click(null, null));
            Assert.True(app.WaitFor(() => !Link.Thread_Run && !(app.Main.Exchange_Inst.SerialPort?.IsOpen ?? false)));
        }

        public void Dispose()
        {
            Release();
            File.WriteAllText(SettingsReader.FilePath, settings);
            SettingsReader.Load();
            MainForm.ControllerKey = key;
            app.Messages.Clear();
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ConnectCheckAndRelease(bool tcp)
        {
            Connect(tcp);
            Label label = Get<Label>(tcp ? "L_NetworkStatus" : "labelPortState");
            string open = tcp ? "Соединение установлено IP - адрес " + SimulatorFixture.Ip : sim.PcPort + " успешно открыт на скорости 57600";
            Assert.True(app.WaitFor(() => label.Text == open), app.Ui(() => label.Text));
            Click("TStripButton_CheckController");
            Assert.True(StatusIs("Успешно!"), Status);

            Click("TStripButton_ReleasePort");
            Assert.True(app.WaitFor(() => label.Text == (tcp ? "Нет соединения IP - адрес " + SimulatorFixture.Ip : "COM-порт закрыт")), app.Ui(() => label.Text));
            Click("TStripButton_CheckController");
            Assert.True(StatusIs("Ошибка проверки!"), Status);
        }

        /// <summary>Reads count words from the simulator from register start on (through the program's Modbus master).</summary>
        private byte[] ReadBytes(ushort start, int count)
        {
            byte[] bytes = new byte[count * 2];
            for (int i = 0; i < count; i += 100)
            {
                Assert.Equal(1, Classes.Modbus.GetRegister(app.Main.Exchange_Inst.SerialPort, 1, out ushort[] words, (ushort)(start + i), Math.Min(100, count - i)));
                Buffer.BlockCopy(words, 0, bytes, i * 2, words.Length * 2);
            }
            return bytes;
        }

        private void Compile()
        {
            Click("TStripButton_Compile");
            Assert.True(StatusIs("Программа успешно откомпилирована"), Status);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void WriteProgram(bool tcp)
        {
            Connect(tcp);
            Compile();
            Click("TStripButton_WriteProgram");
            Assert.True(app.WaitFor(() => Status == "Запись успешно завершена." && Get<ToolStripItem>("TStripButton_WriteProgram").Enabled, 60), Status);
            int size = MainForm.Compiler.UploadBufferOffset / 2 * 2;
            Assert.Equal(MainForm.Compiler.UploadBuffer.Take(size), ReadBytes(10000, size / 2));
        }
    }
}
