/*
 * Each mail goes through one writer object. The constructor opens or creates the mbox file,
 * AddItem is called once per mail and returns whether it was appended, and Release saves the file
 * and drops the writer. A failed mail is reported through OnExportFailure rather than thrown. The
 * temporary EML file exists only within one AddItem call.
 */
using System;
using System.IO;
using Logger;
using MBoxLibrary;
using MimeKit;
using TORTEZA.SysMessagingItems;
using TORTEZA.Writer;
using TORTEZA.Writer.SysWriterCommon;

namespace TORTEZA.MboxWriter
{
    /// <summary>
    /// Writes every mail it is given into one mbox file (CreateWriterParams.p_strPath) through
    /// MBoxLibrary: each mail is made into an EML file, appended, and the EML file removed.
    /// </summary>
    public class MboxWriterExecution : IWriter
    {
        #region Private Member(s)
        /// <summary>
        /// This is null when the constructor failed or after Release; AddItem then ends in its
        /// catch and reports the mail as failed.
        /// </summary>
        private MBoxWriter m_objMBoxWriter;
        private static ExceptionLogger m_objLogFile = new ExceptionLogger("MboxWriterExecution");
        #endregion

        public event ExportSuccess OnExportSuccess;
        public event ExportFailure OnExportFailure;
        public event ExportFileNameChanged onExportFileNameChanged;

        public bool DiskFullContinue { get; set; }

        public MboxWriterExecution(CreateWriterParams p_objCreateParam)
        {
            try
            {
                // The folder of the mbox path is made first, so that a new file can be created in
                // it.
                Directory.CreateDirectory(Path.GetDirectoryName(p_objCreateParam.p_strPath));
                // APPEND keeps the existing mails; every other mode creates the file anew.
                m_objMBoxWriter = new MBoxWriter(p_objCreateParam.p_strPath, p_objCreateParam.objMode == Mode.APPEND ? MBoxMode.Append : MBoxMode.Create);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("MboxWriterExecution", "MboxWriterExecution", ex);
            }
        }

        /// <summary>
        /// An mbox file has no folders: a folder needs nothing written.
        /// </summary>
        public void AddFolder(Folder p_objFolder)
        {
        }

        public bool AddItem(Folder p_objFolder, CreateParams p_objCreateParams)
        {
            Mail objMail = p_objCreateParams.objGenericMsgItem as Mail;
            // A fresh GUID name in the temp folder keeps repeated or concurrent calls from sharing
            // one EML file.
            string strEmlPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".eml");
            // This starts as an error, so an item that is not a Mail ends as a failure without
            // anything being written.
            string strError = "Not a mail";
            try
            {
                if (objMail != null)
                {
                    CreateMimeMessage(objMail).WriteTo(strEmlPath);
                    // The library returns its error text; null or empty means the mail was
                    // appended.
                    strError = m_objMBoxWriter.AddMailFromPath(strEmlPath);
                }
            }
            catch (Exception ex)
            {
                strError = ex.Message;
                m_objLogFile.LogError("MboxWriterExecution", "AddItem", ex);
            }
            finally
            {
                // This runs on success and on failure; deleting an EML path that was never written
                // does not throw.
                File.Delete(strEmlPath);
            }
            if (string.IsNullOrEmpty(strError))
                return true;
            if (OnExportFailure != null)
            {
                ItemInfo objItemInfo = new ItemInfo();
                objItemInfo.Type = ItemType.MAIL;
                objItemInfo.Subject = p_objCreateParams.objGenericMsgItem.Subject;
                // For an item that is not a Mail, the folder and entry id stay null.
                objItemInfo.FolderPath = objMail == null ? null : objMail.FolderPath;
                objItemInfo.ExportedEntryID = objMail == null || objMail.m_objMailID == null ? null : objMail.m_objMailID.GetUniqueID();
                OnExportFailure(objItemInfo);
            }
            return false;
        }

        public void Release()
        {
            // Saving and then clearing the writer means a second Release does nothing.
            if (m_objMBoxWriter != null)
                m_objMBoxWriter.SaveMBox();
            m_objMBoxWriter = null;
        }

        /// <summary>
        /// The mail as a MIME message: its addresses, date, text and HTML bodies and attachments.
        /// </summary>
        private static MimeMessage CreateMimeMessage(Mail p_objMail)
        {
            MimeMessage objMessage = new MimeMessage();
            // A missing sender name or address becomes an empty string instead of null.
            objMessage.From.Add(new MailboxAddress(p_objMail.SenderName ?? string.Empty, p_objMail.SenderEmailAddress ?? string.Empty));
            AddAddresses(objMessage.To, p_objMail.To);
            AddAddresses(objMessage.Cc, p_objMail.CC);
            AddAddresses(objMessage.Bcc, p_objMail.BCC);
            objMessage.Subject = p_objMail.Subject ?? string.Empty;
            objMessage.Date = p_objMail.SentOn;
            BodyBuilder objBody = new BodyBuilder();
            objBody.TextBody = p_objMail.Body;
            objBody.HtmlBody = p_objMail.HTMLBody;
            if (p_objMail.Attachments != null)
                foreach (Attachment objAttachment in p_objMail.Attachments)
                    objBody.Attachments.Add(objAttachment.FileName ?? objAttachment.DisplayName ?? "attachment", objAttachment.AsArray);
            objMessage.Body = objBody.ToMessageBody();
            return objMessage;
        }

        private static void AddAddresses(InternetAddressList p_objList, string p_strAddresses)
        {
            InternetAddressList objParsed;
            // A blank or unparsable list is skipped, leaving that header empty, rather than
            // failing the mail.
            if (!string.IsNullOrWhiteSpace(p_strAddresses) && InternetAddressList.TryParse(p_strAddresses, out objParsed))
                p_objList.AddRange(objParsed);
        }
    }
}
