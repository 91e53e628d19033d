/*
 * Builds the main window as the program's start does and checks its title, the IMAP host read from
 * settings, a Home tool-strip item and the login view it opens on.
 */
using System.Linq;
using System.Windows.Forms;
using MailBackup;
using MailBackup.Common;
using MailBackup.View;
using Xunit;

namespace UnitTests
{
    public class MailBackupStartTests
    {
        [Fact]
        public void MainWindow_ReadsSettingsAndStrings_AndOpensOnTheLoginView()
        {
            // As Program.Main does it, short of Application.Run.
            using (SysfrmMainView l_Main = new SysfrmMainView())
            {
                Assert.Equal("PrinoVex Gmail Backup", l_Main.Text);
                Assert.Equal("localhost", AppSettings.ImapServerName);
                ToolStrip l_Strip = l_Main.Controls.OfType<ToolStrip>().Single();
                Assert.Contains(l_Strip.Items.Cast<ToolStripItem>(), i => i.Text == "Home");
                // SelectMany looks one level below the window's own controls, so the login view
                // must sit inside a direct child container.
                Assert.Single(l_Main.Controls.Cast<Control>().SelectMany(c => c.Controls.OfType<SysFrmLoginInfo>()));
            }
        }
    }
}
