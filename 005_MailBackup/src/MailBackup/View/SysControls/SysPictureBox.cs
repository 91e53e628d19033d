/*
 * PictureBox subclass that adds no members or behaviour beyond the base control.
 */
using System.Windows.Forms;

namespace MailBackup.View.SysControls
{
    internal class SysPictureBox : PictureBox
    {
        public SysPictureBox()
        {

        }
    }
}
