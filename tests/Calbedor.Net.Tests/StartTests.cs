/*
 * Checks what the shared main window held right after start-up, from the values app recorded then,
 * and that closing the window stops the controller exchange. The class fixture starts the
 * controller simulator. The closing test cancels the close with its own FormClosing handler, so
 * the window stays for the other test classes.
 */
using System.IO.Ports;
using System.Windows.Forms;
using Calbedor.Net.Classes.Exchange;
using Xunit;

namespace Calbedor.Net.Tests
{
    [Collection("App")]
    public class StartTests : IClassFixture<SimulatorFixture>
    {
        private readonly AppFixture app;

        public StartTests(AppFixture app) => this.app = app;

        [Fact]
        public void MainWindowStartsWithItsStandardDockWindows()
        {
            Assert.True(app.Ui(() => app.Main.Visible));
            Assert.Equal("Document", app.StartLayout["CalbedorDoc"]);
            Assert.Equal("Document", app.StartLayout["LogicDoc"]);
            Assert.Equal("DockLeft", app.StartLayout["ProjectBrowser"]);
            Assert.Contains("void main()", app.StartLogicText);
            Assert.False(app.StartUnsaved, "the start template is no edit: closing asks nothing");
        }

        [Fact]
        public void ProgramStartsAsTheSavedController()
        {
            Assert.Equal(Controllers.ET13, app.StartController);
        }

        [Fact]
        public void ClosingStopsTheExchange()
        {
            // The exchange is started with a serial port on a path no pty links to and the
            // simulator's TCP address.
            app.Ui(() => app.Main.Exchange_Inst.Init_ETXX(new SerialPort("/tmp/calbedor-no-port"), 1, SimulatorFixture.Ip, true));
            // Waits until the exchange reports its first client connected.
            Assert.True(app.WaitFor(() => Exchange.client_status[0]));
            // a real close, answered No at the unsaved-data prompt; the form is kept for the other tests
            FormClosingEventHandler keep = (s, e) => e.Cancel = true;
            // Added after the program's handler, so it cancels the close only after the program
            // has run its closing steps.
            app.Main.FormClosing += keep;
            try
            {
                app.Ui(() =>
                {
                    // Unsaved text makes the close ask its prompt before it stops the exchange.
                    app.Main.TextNotSaved = true;
                    app.Main.Close();
                });
            }
            finally
            {
                // Removed in finally, so a failed close does not leave the window unable to close.
                app.Main.FormClosing -= keep;
            }
            Assert.True(app.WaitFor(() => !Exchange.Thread_Run, 5), "the TCP link still runs");
        }
    }
}
