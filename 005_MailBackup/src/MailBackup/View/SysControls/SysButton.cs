using System.Windows.Forms;

namespace MailBackup.View.SysControls
{
    /// <summary>
    /// A Button subclass that adds no behaviour, like SysPictureBox.
    /// </summary>
    internal class SysButton : Button
    {
        public SysButton()
        {

        }
    }
}
