using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Calbedor.Net.Classes;
using Calbedor.Net.Forms;
using FastColoredTextBoxNS;
using Xunit;
using Link = Calbedor.Net.Classes.Exchange.Exchange;
using ModbusMaster = Calbedor.Net.Classes.Modbus;

namespace Calbedor.Net.Tests
{
    /// <summary>The controller exchange jobs (D, E2, H5), each over Modbus TCP and over Modbus RTU on the simulator's pty.</summary>
    [Collection("App")]
    public class ExchangeTests : IClassFixture<SimulatorFixture>, IDisposable
    {
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
        private readonly AppFixture app;
        private readonly SimulatorFixture sim;
        private readonly string settings = File.ReadAllText(SettingsReader.FilePath);
        private readonly Controllers key = MainForm.ControllerKey;

        public ExchangeTests(AppFixture app, SimulatorFixture sim)
        {
            this.app = app;
            this.sim = sim;
        }

        private static T Field<T>(object owner, string name) => (T)owner.GetType().GetField(name, Any).GetValue(owner);

        private T Get<T>(string name) => (T)typeof(MainForm).GetField(name, Any).GetValue(app.Main);

        private void Click(string item) => app.Ui(() => Get<ToolStripItem>(item).PerformClick());

        private string Status => app.Ui(() => Get<ToolStripStatusLabel>("ProgramStatusLabel").Text);

        private bool StatusIs(string text, int seconds = 20) => app.WaitFor(() => Get<ToolStripStatusLabel>("ProgramStatusLabel").Text == text, seconds);

        private Link Exchange => app.Main.Exchange_Inst;

        /// <summary>Points the settings at the simulator through the settings window's own path (Save_settings) and waits for the link.</summary>
        private void Connect(bool tcp)
        {
            app.Ui(() => app.Main.Save_settings(new CONSettings
            {
                Controller_Key = (int)Controllers.ETXX, TCP_ON = tcp, PortName = sim.PcPort, Baudrate = 57600, NetAddress = 1,
                IP_Address = SimulatorFixture.Ip, Exchange_period_reg = 250, Unisend_Modbus = true,
            }));
            Assert.True(app.WaitFor(() => tcp ? Link.client_status[0] : Exchange.SerialPort.IsOpen));
        }

        public void Dispose()
        {
            app.Ui(() => app.Main.buttonReleasePort_Click(null, null));
            Assert.True(app.WaitFor(() => !Link.Thread_Run && !(Exchange.SerialPort?.IsOpen ?? false)));
            File.WriteAllText(SettingsReader.FilePath, settings);
            SettingsReader.Load();
            MainForm.ControllerKey = key;
            app.Answer = DialogResult.No;
        }

        /// <summary>Reads count words from register start on, in the simulator (through the program's Modbus master).</summary>
        private ushort[] Read(ushort start, int count)
        {
            ushort[] all = new ushort[count];
            for (int i = 0; i < count; i += 100)
            {
                Assert.Equal(1, ModbusMaster.GetRegister(Exchange.SerialPort, 1, out ushort[] words, (ushort)(start + i), Math.Min(100, count - i)));
                words.CopyTo(all, i);
            }
            return all;
        }

        private void Write(ushort start, params ushort[] words) =>
            Assert.Equal(1, ModbusMaster.SetRegister(Exchange.SerialPort, 1, ref words, 0, start, (ushort)words.Length, true));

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

        [Theory]
        [InlineData(true, false)]
        [InlineData(false, true)]
        public void WriteSwitchPageAndEraseProgram(bool tcp, bool alwaysWriteText)
        {
            Connect(tcp);
            if (alwaysWriteText)
                Click("записыватьТекстToolStripMenuItem");
            Assert.Equal(alwaysWriteText, SettingsReader.Settings.AlwaysWriteText);
            Click("TStripButton_Compile");
            Assert.True(StatusIs("Программа успешно откомпилирована"), Status);

            Click("TStripButton_WriteProgram");
            Console.WriteLine("DBG enabled after click " + app.Ui(() => Get<ToolStripItem>("TStripButton_WriteProgram").Enabled));
            // the last progress report ("Запись УПАК 100.00%") can come after "Запись успешно завершена."
            string[] done = alwaysWriteText ? new[] { "Программа запущена" } : new[] { "Запись успешно завершена.", "Запись УПАК 100.00%" };
            Assert.True(app.WaitFor(() => Get<ToolStripItem>("TStripButton_WriteProgram").Enabled && done.Contains(Status), 60), Status);
            Assert.True(app.WaitFor(() => !tcp || Link.client_status[0]));
            int words = MainForm.Compiler.UploadBufferOffset / 2;
            byte[] image = new byte[words * 2];
            Buffer.BlockCopy(Read(10000, words), 0, image, 0, image.Length);
            Assert.Equal(MainForm.Compiler.UploadBuffer.Take(image.Length), image);
            if (alwaysWriteText)
            {
                Assert.Equal(1, Exchange.LoadProgram_ETXX(out byte[] text));
                Assert.Equal(app.Main.ProjectHandler.byte_to_send, text.Take(app.Main.ProjectHandler.byte_to_send.Length));
                Click("записыватьТекстToolStripMenuItem");
            }

            int page = Exchange.GetIValue_ET13(9).Item1;
            Console.WriteLine("DBG page " + Exchange.GetIValue_ET13(9));
            Click("TStripButton_WriteProgramSR");
            Assert.True(StatusIs("Страница памяти изменена на " + (1 - page), 40), Status);

            app.Answer = DialogResult.Yes;
            Click("TStripButton_CleanProg");
            Assert.True(StatusIs("Программа стерта"), Status + string.Join("|", app.Messages));
            Assert.True(app.WaitFor(() => !tcp || Link.client_status[0]));
            Assert.All(Read(10000, words), w => Assert.Equal(0, w));
        }
    }
}
