using Xunit;

namespace Calbedor.Net.Tests
{
    [Collection("App")]
    public class StartTests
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
        }
    }
}
