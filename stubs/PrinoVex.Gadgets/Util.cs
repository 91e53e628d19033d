// Stands in for the maker's PrinoVex.Gadgets library: the licence check (never a full version),
// its alert box (over MessageBox), its About box and Decrypt, which hands back the text it is given.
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
        /// The About box: company, product and version, and a link that opens the product's page.
        /// </summary>
        public static void ShowAboutUs(string p_strCompany, string p_strProduct, string p_strVersion, string p_strLink)
        {
            using (Form l_Form = new Form { Text = "About " + p_strProduct, FormBorderStyle = FormBorderStyle.FixedDialog, MaximizeBox = false, MinimizeBox = false, StartPosition = FormStartPosition.CenterParent, ClientSize = new System.Drawing.Size(420, 150) })
            {
                LinkLabel l_Link = new LinkLabel { Text = p_strLink, Location = new System.Drawing.Point(20, 75), AutoSize = true };
                l_Link.LinkClicked += (s, e) => OpenLink(p_strLink);
                Button l_Ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new System.Drawing.Point(320, 110) };
                l_Form.Controls.AddRange(new Control[] { new Label { Text = p_strProduct + " " + p_strVersion, Location = new System.Drawing.Point(20, 20), AutoSize = true },
                    new Label { Text = "(c) " + p_strCompany, Location = new System.Drawing.Point(20, 45), AutoSize = true }, l_Link, l_Ok });
                l_Form.AcceptButton = l_Ok;
                l_Form.ShowDialog();
            }
        }

        private static void OpenLink(string p_strLink)
        {
            try { System.Diagnostics.Process.Start(p_strLink); }
            // Under Mono the address goes to the desktop opener.
            catch (System.ComponentModel.Win32Exception) { System.Diagnostics.Process.Start("xdg-open", "\"" + p_strLink + "\""); }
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
