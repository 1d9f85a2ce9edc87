using Calbedor.Net.Forms;
using WeifenLuo.WinFormsUI.Docking;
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
            Assert.True(app.Ui(() => app.Main.CalbedorCodeTextBox.FindForm() is CalbedorDoc doc && doc.DockPanel == app.Main.Main_DockPanel && doc.DockState == DockState.Document));
            Assert.True(app.Ui(() => app.Main.LogicCodeTextBox.FindForm() is LogicDoc doc && !doc.IsHidden));
            Assert.Contains("void main()", app.Ui(() => app.Main.LogicCodeTextBox.Text));
            Assert.True(app.Ui(() => app.Main.browser.DockState == DockState.DockLeft));
        }
    }
}
