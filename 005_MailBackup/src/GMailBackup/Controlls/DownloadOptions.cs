/*
 * Collects the backup choices from this control's check boxes, radio buttons, folder box and date
 * pickers, checks them, and writes them into public fields of the hosting FrmMain before calling
 * its LoadMultiUserProgressDetails. Options_CheckedChanged keeps each dependent input usable only
 * while its parent option is on, and Browse fills the destination box. Start checks, in order, the
 * categories, the destination, the date range and the delete confirmation. A failed check shows an
 * alert and returns before the main form is touched, while exceptions from the folder creation
 * onward are only logged.
 */
using System;
using System.IO;
using System.Windows.Forms;
using DataSourceCommon;
using GMailBackup.Common;
using log4net;
using PrinoVex.Gadgets;

namespace GMailBackup.Controlls
{
    /// <summary>
    /// What to back up for the chosen users: categories, mail format, destination, date range and
    /// delete after download. Start hands them to the main form's public fields and starts the
    /// progress control (FrmMain.LoadMultiUserProgressDetails).
    /// </summary>
    public partial class DownloadOptions : UserControl
    {
        private const string CLASSNAME = "DownloadOptions";
        private static readonly ILog m_objLogManager = LogManager.GetLogger(CLASSNAME);

        public DownloadOptions()
        {
            InitializeComponent();
        }

        private void Options_CheckedChanged(object sender, EventArgs e)
        {
            chkRevisions.Enabled = chkDocuments.Checked;
            dtpFrom.Enabled = dtpTo.Enabled = chkDateFilter.Checked;
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog objDialog = new FolderBrowserDialog())
            {
                if (objDialog.ShowDialog(this) == DialogResult.OK)
                    txtDestination.Text = objDialog.SelectedPath;
            }
        }

        private void btnStart_Click(object sender, EventArgs e)
        {
            try
            {
                string strDestination = txtDestination.Text.Trim();
                if (!(chkEmails.Checked || chkContacts.Checked || chkCalendar.Checked || chkDocuments.Checked))
                {
                    Util.ShowAlert(Constants.CAPTION, "Select at least one category.");
                    return;
                }
                // The path was trimmed first, so a destination of only spaces counts as empty
                // here.
                if (strDestination == "")
                {
                    Util.ShowAlert(Constants.CAPTION, Constants.ENTER_MANDATORY_FEILDS_MSG);
                    return;
                }
                // Only the date parts are compared, so From and To on the same day pass and give a
                // one-day range.
                if (chkDateFilter.Checked && dtpTo.Value.Date < dtpFrom.Value.Date)
                {
                    Util.ShowAlert(Constants.CAPTION, Constants.TODATEGREATERTHANFROMDATE);
                    return;
                }
                // The confirmation is asked only when deleting; answering No returns before the
                // folder is created or any field is set.
                if (chkDelete.Checked && Util.ShowAlert(Constants.COMPANY_NAME, Constants.PRODUCTNAME, "The mails saved will be deleted from the server. Continue?", Choice.YESNO, IconType.QUESTION) == DialogResult.No)
                    return;
                // Does nothing for an existing folder and creates missing parents; an invalid path
                // throws into the catch, so nothing is handed to the main form.
                Directory.CreateDirectory(strDestination);
                FrmMain objMain = (FrmMain)FindForm();
                objMain.Emails = chkEmails.Checked;
                objMain.Contacts = chkContacts.Checked;
                objMain.Calendar = chkCalendar.Checked;
                objMain.Documents = chkDocuments.Checked;
                objMain.Revisions = chkDocuments.Checked && chkRevisions.Checked;
                // PST wins over MBOX, and EML is used when neither of those is checked.
                objMain.EMLFormat = rbtnPST.Checked ? OUTPUT_MAILSTORE_TYPE.PST : rbtnMBOX.Checked ? OUTPUT_MAILSTORE_TYPE.MBOX : OUTPUT_MAILSTORE_TYPE.EML;
                objMain.DestinationFolder = strDestination;
                // Without a range the start stays after the end, which the download reads as all
                // mails; the To day is included (the search's BEFORE leaves its own day out).
                objMain.m_dtDownLoadStartDateTime = chkDateFilter.Checked ? dtpFrom.Value.Date : DateTime.Now.AddYears(10);
                // Adding one day makes the end the next midnight: From and To on the same day give
                // a window from that day's midnight to the following one.
                objMain.m_dtDownLoadEndDatetime = chkDateFilter.Checked ? dtpTo.Value.Date.AddDays(1) : DateTime.Now;
                objMain.m_bDeleteAfterDownLoad = chkDelete.Checked;
                // Called last, so the progress screen reads fields that are already set.
                objMain.LoadMultiUserProgressDetails();
            }
            catch (Exception ex)
            {
                m_objLogManager.Error(CLASSNAME + ":btnStart_Click--->" + ex.Message + "-" + ex.StackTrace + "\n");
            }
        }
    }
}
