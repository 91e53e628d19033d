// Stands in for the maker's PrinoVex.Gadgets library: the licence check (never a full version),
// its alert box (over MessageBox) and Decrypt, which hands back the text it is given.
using System.Windows.Forms;

namespace PrinoVex.Gadgets
{
    public enum Choice { OK, YESNO, OKCANCEL }

    public enum IconType { INFORMATION, WARNING, ERROR, QUESTION }

    public static class Util
    {
        /// <summary>
        /// Licence check: this build holds no licence, so it always answers false (demo version).
        /// </summary>
        public static bool IsFullVersion()
        {
            return false;
        }

        public static DialogResult ShowAlert(string p_strCaption, string p_strMessage)
        {
            return ShowAlert(p_strCaption, null, p_strMessage, Choice.OK, IconType.INFORMATION);
        }

        public static DialogResult ShowAlert(string p_strCompany, string p_strProduct, string p_strMessage, Choice p_Choice, IconType p_IconType)
        {
            string l_strCaption = string.IsNullOrEmpty(p_strProduct) ? p_strCompany : p_strProduct;
            MessageBoxButtons l_Buttons = p_Choice == Choice.YESNO ? MessageBoxButtons.YesNo
                : p_Choice == Choice.OKCANCEL ? MessageBoxButtons.OKCancel : MessageBoxButtons.OK;
            MessageBoxIcon l_Icon = p_IconType == IconType.WARNING ? MessageBoxIcon.Warning
                : p_IconType == IconType.ERROR ? MessageBoxIcon.Error
                : p_IconType == IconType.QUESTION ? MessageBoxIcon.Question : MessageBoxIcon.Information;
            return MessageBox.Show(p_strMessage, l_strCaption, l_Buttons, l_Icon);
        }

        /// <summary>
        /// The settings that ship are plain text, so no decoding is done.
        /// </summary>
        public static string Decrypt(string p_strText, bool p_bUseHashing)
        {
            return p_strText;
        }
    }
}
