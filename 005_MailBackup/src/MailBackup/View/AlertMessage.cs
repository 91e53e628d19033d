/*
 * Builds the application's message dialog from an AlertParams value given to SetFeilds, which must
 * be called before the form is shown. The icon type picks a system icon. The choice decides which
 * of the two buttons appear and what DialogResult each returns. The link appears only when a
 * target is given. The caller reads DialogResult after a button, Enter or Esc closes the form.
 */
using MailBackup.Common;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MailBackup.View
{
    /// <summary>
    /// Modal message box of Mail Backup: an icon, the message, an optional link and the buttons
    /// of the chosen Messages.Choice; DialogResult tells which button closed it.
    /// </summary>
    public partial class AlertMessage : Form
    {
        /// <summary>
        /// Target opened by the link, kept apart from the link's display text.
        /// </summary>
        private string m_strBrowseLink = string.Empty;

        public AlertMessage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Fills the dialog from the alert parameters.
        /// </summary>
        internal void SetFeilds(Messages.AlertParams p_AlertParams)
        {
            try
            {
                lblMessage.Text = p_AlertParams.Message;
                // Falls back to the company name when the product name is null or empty.
                this.Text = string.IsNullOrEmpty(p_AlertParams.ProductName) ? p_AlertParams.CompanyName : p_AlertParams.ProductName;

                switch (p_AlertParams.ObjIconType)
                {
                    case Messages.IconType.ERROR: picIcon.Image = SystemIcons.Error.ToBitmap(); break;
                    case Messages.IconType.WARNING: picIcon.Image = SystemIcons.Warning.ToBitmap(); break;
                    case Messages.IconType.QUESTION: picIcon.Image = SystemIcons.Question.ToBitmap(); break;
                    // Any other icon type, including an unknown one, shows the information icon.
                    default: picIcon.Image = SystemIcons.Information.ToBitmap(); break;
                }

                // OK or Yes on the left, Cancel or No on the right.
                switch (p_AlertParams.ChoiceButton)
                {
                    case Messages.Choice.YESNO:
                        SetButton(btnFirst, "Yes", DialogResult.Yes);
                        SetButton(btnSecond, "No", DialogResult.No);
                        break;
                    case Messages.Choice.OKCANCEL:
                        SetButton(btnFirst, "OK", DialogResult.OK);
                        SetButton(btnSecond, "Cancel", DialogResult.Cancel);
                        break;
                    // Any other choice leaves one OK button on the right, so Enter and Esc both
                    // return OK.
                    default:
                        btnFirst.Visible = false;
                        SetButton(btnSecond, "OK", DialogResult.OK);
                        break;
                }
                this.AcceptButton = btnFirst.Visible ? btnFirst : btnSecond;
                // Esc always presses the right button, which returns No, Cancel or OK.
                this.CancelButton = btnSecond;

                m_strBrowseLink = p_AlertParams.BrowseLink;
                lnkBrowse.Visible = !string.IsNullOrEmpty(p_AlertParams.BrowseLink);
                // Without separate link text, the target itself is shown.
                lnkBrowse.Text = string.IsNullOrEmpty(p_AlertParams.BrowseLinkText) ? p_AlertParams.BrowseLink : p_AlertParams.BrowseLinkText;
            }
            catch (Exception ex)
            {
                // The error is logged, and the dialog keeps whatever was filled before the
                // failure.
                MessageConst.m_ExceptionLogger.LogError("AlertMessage", "SetFeilds", ex);
            }
        }

        private void SetButton(Button p_Button, string p_strText, DialogResult p_Result)
        {
            p_Button.Text = p_strText;
            p_Button.DialogResult = p_Result;
            // Made visible again so that a second call on the same instance undoes an earlier
            // one-button hide.
            p_Button.Visible = true;
        }

        private void lnkBrowse_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            UtilityFunctions.OpenLink(m_strBrowseLink);
        }
    }
}
