using System.Windows.Forms;
using Xunit;

namespace WinICD.Tests
{
    public class WinICDTests
    {
        [Fact]
        public void MainWindowHasItsMenus()
        {
            using (frmWinICD form = new frmWinICD()) {
                Assert.Equal("WinICD", form.Text);
                Assert.Equal("ファイル(&F)", form.Menu.MenuItems[0].Text);
                Assert.Equal("ヘルプ(&H)", form.Menu.MenuItems[1].Text);
            }
        }
    }
}
