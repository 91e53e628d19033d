/*
 * Declares delegate types nested in SysFrmBackupOption: a float percentage callback, a callback
 * taking a button point by reference so the callee can change the caller's point, and a
 * parameterless start handler.
 */
using MailBackup.Common;
using MailBackup.Controller.Helpers;
using MailBackup.View.SysControls;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using static MailBackup.Common.Constants;

namespace MailBackup.View
{
    public partial class SysFrmBackupOption : UserControl
    {
        internal delegate void UpdatePerc(float p_fPerc);

        internal delegate void AddSelectAllFolder(ref Point p_BtnPoint);

        public delegate void StartBtnClick();
    }
}
