/*
 * Reacts to the two option combo boxes on the backup options control. Choosing an entry in the
 * format combo checks the matching radio button, enables or disables the item-type buttons and the
 * naming-convention controls, and writes the static ICS, VCF and Naming_Convention values on the
 * Common class. Indices 5 and 6 narrow the selection flags in the view's DTO to contacts only or
 * calendar only, while 0 to 4 turn all four item buttons back on. The naming combo copies its
 * index into Common.Naming_Convention. Because these values are static, each format change
 * overwrites what an earlier change or the naming combo left there.
 */
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using MailBackup.Common;
using System;
using System.Windows.Forms;

namespace MailBackup.View
{
    public partial class SysFrmBackupOption : UserControl
    {
        /// <summary>
        /// Index 0 checks rbtnPst, 1 checks rbtnPdf, 2 checks rbtnMbox, 3 checks rbtnEML and 4
        /// checks rbtnMsg, and each of these turns on all four item buttons and hides both note
        /// labels. Index -1 (no selection) changes nothing, and any index above 6 matches no branch
        /// and also changes nothing.
        /// </summary>
        private void cmbSelect_EmailFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbSelect_EmailFormat.SelectedIndex == 0)
            {
                rbtnPst.Checked = true;
                // Index 0 is the only branch that shows this check box and index 1 the only one
                // that shows the attachment check box; neither hides the other's, so only indices
                // 5 and 6 hide them again.
                checkBox_outlookmust.Visible = true;
                btnContacts.Enabled = true;
                btnMails.Enabled = true;
                btnCalendar.Enabled = true;
                btnDocument.Enabled = true;
                lblNoteContactselect.Visible = false;
                lblNoteCalendarSelect.Visible = false;
                // The naming controls are disabled for indices 0 and 2, and Naming_Convention is
                // set to -1 below. Indices 1, 3 and 4 enable them but leave Naming_Convention as
                // it is. For example, after picking naming entry 4, switching to index 2 and then
                // to index 3 leaves -1 until the naming combo's index changes again.
                lbl_NamingConvention.Enabled = false;
                cmb_NamingConvention.Enabled = false;
                Common.Common.ICS = false;
                MailBackup.Common.Common.VCF = false;
                MailBackup.Common.Common.Naming_Convention = -1;
            }
            else if (cmbSelect_EmailFormat.SelectedIndex == 1)
            {
                // Unlike indices 0 and 2, this branch does not reset Naming_Convention, so any
                // value already chosen in the naming combo stays in effect.
                rbtnPdf.Checked = true;
                checkBox1_SaveAttachmentOnDisk.Visible = true;
                btnContacts.Enabled = true;
                btnMails.Enabled = true;
                btnCalendar.Enabled = true;
                btnDocument.Enabled = true;
                lblNoteContactselect.Visible = false;
                lblNoteCalendarSelect.Visible = false;
                lbl_NamingConvention.Enabled = true;
                cmb_NamingConvention.Enabled = true;
                Common.Common.ICS = false;
                MailBackup.Common.Common.VCF = false;
            }
            else if (cmbSelect_EmailFormat.SelectedIndex == 2)
            {
                rbtnMbox.Checked = true;
                btnContacts.Enabled = true;
                btnMails.Enabled = true;
                btnCalendar.Enabled = true;
                btnDocument.Enabled = true;
                lbl_NamingConvention.Enabled = false;
                cmb_NamingConvention.Enabled = false;
                lblNoteContactselect.Visible = false;
                lblNoteCalendarSelect.Visible = false;
                MailBackup.Common.Common.ICS = false;
                MailBackup.Common.Common.VCF = false;
                MailBackup.Common.Common.Naming_Convention = -1;
            }
            else if (cmbSelect_EmailFormat.SelectedIndex == 3)
            {
                rbtnEML.Checked = true;
                btnContacts.Enabled = true;
                btnMails.Enabled = true;
                btnCalendar.Enabled = true;
                btnDocument.Enabled = true;
                lbl_NamingConvention.Enabled = true;
                cmb_NamingConvention.Enabled = true;
                MailBackup.Common.Common.ICS = false;
                MailBackup.Common.Common.VCF = false;
                lblNoteContactselect.Visible = false;
                lblNoteCalendarSelect.Visible = false;
            }
            else if (cmbSelect_EmailFormat.SelectedIndex == 4)
            {
                rbtnMsg.Checked = true;
                btnContacts.Enabled = true;
                btnMails.Enabled = true;
                btnCalendar.Enabled = true;
                btnDocument.Enabled = true;
                lblNoteContactselect.Visible = false;
                lblNoteCalendarSelect.Visible = false;
                lbl_NamingConvention.Enabled = true;
                cmb_NamingConvention.Enabled = true;
                MailBackup.Common.Common.ICS = false;
                MailBackup.Common.Common.VCF = false;
            }
            else if (cmbSelect_EmailFormat.SelectedIndex == 5)
            {
                // Both paths leave the DTO with contacts true and email, calendar and document
                // false. If that was already the state it is kept, otherwise the flags are
                // overwritten. Every format radio button is unchecked either way, so no mail
                // format stays selected.
                if (m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bisEmailSelect == false && m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bisCalendarSelect == false && m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bisDocSelect == false && m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bisContactSelect == true)
                {
                    rbtnPdf.Checked = false;
                    rbtnPst.Checked = false;
                    rbtnMsg.Checked = false;
                    rbtnMbox.Checked = false;
                    rbtnEML.Checked = false;

                }
                else
                {
                    m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bisEmailSelect = false;
                    m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bisCalendarSelect = false;
                    m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bisDocSelect = false;
                    m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bisContactSelect = true;
                    rbtnPdf.Checked = false;
                    rbtnPst.Checked = false;
                    rbtnMsg.Checked = false;
                    rbtnMbox.Checked = false;
                    rbtnEML.Checked = false;
                }
                // All four item buttons end up disabled, btnContacts included, so the contact-only
                // choice made above cannot be changed from this control while index 5 is selected.
                checkBox1_SaveAttachmentOnDisk.Visible = false;
                checkBox_outlookmust.Visible = false;
                btnCalendar.Enabled = false;
                btnMails.Enabled = false;
                btnDocument.Enabled = false;
                if (btnContacts.Enabled == true)
                {
                    btnContacts.Enabled = false;
                }

                lblNoteContactselect.Visible = true;
                lblNoteCalendarSelect.Visible = false;
                lbl_NamingConvention.Enabled = false;
                cmb_NamingConvention.Enabled = false;
                MailBackup.Common.Common.ICS = false;
                // VCF is set to true only in this branch, and ICS only in the index 6 branch.
                // Every other branch sets both to false, so at most one of them is true after a
                // change.
                MailBackup.Common.Common.VCF = true;
                lbl_OutlookMust.Visible = false;
                MailBackup.Common.Common.Naming_Convention = -1;
            }
            else if (cmbSelect_EmailFormat.SelectedIndex == 6)
            {
                // If only the calendar is already selected, the user's choice is kept. Any other
                // combination is reset, and calendar is set to true again further down.
                if (m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bisEmailSelect == false && m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bisContactSelect == false && m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bisDocSelect == false && m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bisCalendarSelect == true)
                {
                    rbtnPdf.Checked = false;
                    rbtnPst.Checked = false;
                    rbtnMsg.Checked = false;
                    rbtnMbox.Checked = false;
                    rbtnEML.Checked = false;
                }
                else
                {
                    rbtnPdf.Checked = false;
                    rbtnPst.Checked = false;
                    rbtnMsg.Checked = false;
                    rbtnMbox.Checked = false;
                    rbtnEML.Checked = false;
                    m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bisEmailSelect = false;
                    m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bisContactSelect = false;
                    m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bisDocSelect = false;
                    m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bisCalendarSelect = false;
                }
                // The calendar button is disabled along with the other three item buttons below,
                // so the calendar-only choice is fixed while index 6 is selected.
                if (btnCalendar.Enabled == true)
                {
                    btnCalendar.Enabled = false;
                }
                m_ObjViewDTO.m_ObjSysFrmBackupOptionDTO.m_bisCalendarSelect = true;
                checkBox1_SaveAttachmentOnDisk.Visible = false;
                checkBox_outlookmust.Visible = false;
                btnContacts.Enabled = false;
                btnMails.Enabled = false;
                btnDocument.Enabled = false;
                // IsAspose is cleared only in this branch. No other branch in this method sets it
                // back, so it stays false after switching to another format.
                Common.Constants.IsAspose = false;
                lbl_NamingConvention.Enabled = false;
                cmb_NamingConvention.Enabled = false;
                MailBackup.Common.Common.ICS = true;
                MailBackup.Common.Common.VCF = false;
                lbl_OutlookMust.Visible = false;
                lblNoteContactselect.Visible = false;
                lblNoteCalendarSelect.Visible = true;
                MailBackup.Common.Common.Naming_Convention = -1;

            }
            else if (cmbSelect_EmailFormat.SelectedIndex == -1)
            {

            }
        }

        /// <summary>
        /// Empty click handler; clicking the label has no effect.
        /// </summary>
        private void lbl_OutlookMust_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Copies the selected index straight into Naming_Convention, for example index 7 stores 7.
        /// Only indices 0 through 15 are handled, so a selection of -1 or above 15 leaves the
        /// previous value in place.
        /// </summary>
        private void cmb_NamingConvention_SelectedIndexChanged(object sender, EventArgs e)
        {

            if (cmb_NamingConvention.SelectedIndex == 0)
            {
                MailBackup.Common.Common.Naming_Convention = 0;
            }
            else if (cmb_NamingConvention.SelectedIndex == 1)
            {
                MailBackup.Common.Common.Naming_Convention = 1;
            }
            else if (cmb_NamingConvention.SelectedIndex == 2)
            {
                MailBackup.Common.Common.Naming_Convention = 2;
            }
            else if (cmb_NamingConvention.SelectedIndex == 3)
            {
                MailBackup.Common.Common.Naming_Convention = 3;
            }
            else if (cmb_NamingConvention.SelectedIndex == 4)
            {
                MailBackup.Common.Common.Naming_Convention = 4;
            }
            else if (cmb_NamingConvention.SelectedIndex == 5)
            {
                MailBackup.Common.Common.Naming_Convention = 5;
            }
            else if (cmb_NamingConvention.SelectedIndex == 6)
            {
                MailBackup.Common.Common.Naming_Convention = 6;
            }
            else if (cmb_NamingConvention.SelectedIndex == 7)
            {
                MailBackup.Common.Common.Naming_Convention = 7;
            }
            else if (cmb_NamingConvention.SelectedIndex == 8)
            {
                MailBackup.Common.Common.Naming_Convention = 8;
            }
            else if (cmb_NamingConvention.SelectedIndex == 9)
            {
                MailBackup.Common.Common.Naming_Convention = 9;
            }
            else if (cmb_NamingConvention.SelectedIndex == 10)
            {
                MailBackup.Common.Common.Naming_Convention = 10;
            }
            else if (cmb_NamingConvention.SelectedIndex == 11)
            {
                MailBackup.Common.Common.Naming_Convention = 11;
            }
            else if (cmb_NamingConvention.SelectedIndex == 12)
            {
                MailBackup.Common.Common.Naming_Convention = 12;
            }

            else if (cmb_NamingConvention.SelectedIndex == 13)
            {
                MailBackup.Common.Common.Naming_Convention = 13;
            }
            else if (cmb_NamingConvention.SelectedIndex == 14)
            {
                MailBackup.Common.Common.Naming_Convention = 14;
            }
            else if (cmb_NamingConvention.SelectedIndex == 15)
            {
                MailBackup.Common.Common.Naming_Convention = 15;
                // AutoIncrement is reset to 0 only when index 15 is picked. The other indices
                // leave whatever value it already holds.
                MailBackup.Common.Common.AutoIncrement = 0;
            }

            return;
    }

    /// <summary>
    /// Empty click handler; clicking the calendar note label has no effect.
    /// </summary>
    private void lblNoteCalendarSelect_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Empty paint handler; the table is painted by its default behaviour only.
        /// </summary>
        private void tableMain_Paint(object sender, PaintEventArgs e)
        {

        }

        /// <summary>
        /// The components container is disposed only on an explicit dispose (disposing true) and
        /// only if it was created. When disposing is false, only the base class's cleanup runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
