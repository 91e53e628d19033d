using Redemption;
using System;
using System.IO;
using TORTEZA.SysMessagingItems;
using TORTEZA.Writer;
using TORTEZA.Writer.SysWriterCommon;

namespace PSTWriter
{
    /// <summary>
    /// Writes folders, mails, contacts and calendar items into one PST store through Redemption's
    /// RDO objects. The store is opened when the writer is made (a new one in CREATE mode, the
    /// existing one in APPEND mode); each item is in the file once saved, and Release saves the
    /// store whole and closes it (the host does not call Release for PST).
    /// </summary>
    public partial class RedemptionWriter
    {
        #region Members
        private RDOSession m_objSession;
        private RDOPstStore m_objStore;
        /// <summary>Mails come from the writer thread while contacts come from the reader's.</summary>
        private readonly object m_objLock = new object();
        #endregion

        public RedemptionWriter(CreateWriterParams p_objCreateWriterParams)
            : base(p_objCreateWriterParams)
        {
            try
            {
                string strPstPath = p_objCreateWriterParams.p_strPath;
                string strDirectory = Path.GetDirectoryName(strPstPath);
                if (!string.IsNullOrEmpty(strDirectory) && !Directory.Exists(strDirectory))
                    Directory.CreateDirectory(strDirectory);
                if (p_objCreateWriterParams.objMode == Mode.CREATE && File.Exists(strPstPath))
                    File.Delete(strPstPath);
                m_objSession = new RDOSession();
                m_objStore = m_objSession.LogonPstStore(strPstPath);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("RedemptionWriter", "RedemptionWriter", ex);
            }
        }

        #region IWriter
        public override void AddFolder(Folder p_objFolder)
        {
            try
            {
                string strClass = p_objFolder.m_FolderType == FolderType.Contact ? "IPM.Contact" : "IPM.Note";
                lock (m_objLock)
                    GetFolder(GetFolderPath(null, p_objFolder, string.Empty), strClass);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("RedemptionWriter", "AddFolder", ex);
            }
        }

        /// <summary>
        /// Writes a mail with its fields and attachments, or imports a contact's .vcf or a calendar
        /// item's .ics; false (and OnExportFailure) when the item was not written.
        /// </summary>
        public override bool AddItem(Folder p_objFolder, CreateParams p_objCreateParams)
        {
            GenericMessageItem objItem = p_objCreateParams == null ? null : p_objCreateParams.objGenericMsgItem;
            string strFolderPath = string.Empty;
            lock (m_objLock)
            try
            {
                if (objItem is ContactItem)
                {
                    strFolderPath = GetFolderPath(objItem, p_objFolder, "Contacts");
                    ImportItem(strFolderPath, "IPM.Contact", ((ContactItem)objItem).VCardPath, rdoSaveAsType.olVCard);
                }
                else if (objItem is AppointmentItem)
                {
                    strFolderPath = GetFolderPath(objItem, p_objFolder, "Calendar");
                    ImportItem(strFolderPath, "IPM.Appointment", ((AppointmentItem)objItem).ICSPath, rdoSaveAsType.olICal);
                }
                else
                {
                    Mail objMail = (Mail)objItem;
                    strFolderPath = GetFolderPath(objMail, p_objFolder, "Inbox");
                    RDOMail objRDOMail = GetFolder(strFolderPath, "IPM.Note").Items.Add("IPM.Note");
                    objRDOMail.Subject = objMail.Subject;
                    objRDOMail.SenderName = objMail.SenderName;
                    objRDOMail.SenderEmailAddress = objMail.SenderEmailAddress;
                    objRDOMail.To = objMail.To;
                    objRDOMail.CC = objMail.CC;
                    objRDOMail.BCC = objMail.BCC;
                    objRDOMail.Body = objMail.Body;
                    objRDOMail.HTMLBody = objMail.HTMLBody;
                    objRDOMail.SentOn = objMail.SentOn;
                    objRDOMail.ReceivedTime = objMail.ReceivedDateTime;
                    objRDOMail.UnRead = objMail.UnRead;
                    AddAttachments(objRDOMail, objMail);
                    objRDOMail.Save();
                }
                return true;
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("RedemptionWriter", "AddItem", ex);
                RaiseExportFailure(objItem, strFolderPath);
            }
            return false;
        }

        public override void Release()
        {
            try
            {
                if (m_objStore != null)
                    m_objStore.Save();
                if (m_objSession != null)
                    m_objSession.Logoff();
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("RedemptionWriter", "Release", ex);
            }
            finally
            {
                m_objStore = null;
                m_objSession = null;
            }
        }
        #endregion

        #region Helpers
        /// <summary>
        /// The folder at p_strFolderPath (parts joined by '\', matched by name ignoring case),
        /// made where missing; the last part, when empty, takes p_strMessageClass as its item class.
        /// </summary>
        private RDOFolder GetFolder(string p_strFolderPath, string p_strMessageClass)
        {
            RDOFolder objFolder = m_objStore.IPMRootFolder;
            string[] arrNames = p_strFolderPath.Split(new[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);
            for (int iName = 0; iName < arrNames.Length; iName++)
            {
                RDOFolder objSubFolder = null;
                for (int iFolder = 1; iFolder <= objFolder.Folders.Count && objSubFolder == null; iFolder++)
                {
                    if (string.Equals(objFolder.Folders[iFolder].Name, arrNames[iName], StringComparison.OrdinalIgnoreCase))
                        objSubFolder = objFolder.Folders[iFolder];
                }
                objFolder = objSubFolder ?? objFolder.Folders.Add(arrNames[iName], iName == arrNames.Length - 1 ? p_strMessageClass : "IPM.Note");
            }
            if (objFolder != m_objStore.IPMRootFolder && objFolder.Items.Count == 0)
                objFolder.DefaultMessageClass = p_strMessageClass;
            return objFolder;
        }

        /// <summary>Makes an item of p_strMessageClass from a .vcf or .ics file.</summary>
        private void ImportItem(string p_strFolderPath, string p_strMessageClass, string p_strFilePath, rdoSaveAsType p_Type)
        {
            RDOMail objRDOItem = GetFolder(p_strFolderPath, p_strMessageClass).Items.Add(p_strMessageClass);
            objRDOItem.Import(p_strFilePath, p_Type);
            objRDOItem.Save();
        }

        /// <summary>Each attachment goes through a temp file, which is removed once added.</summary>
        private void AddAttachments(RDOMail p_objRDOMail, Mail p_objMail)
        {
            if (p_objMail.Attachments == null)
                return;
            foreach (object objAttachment in p_objMail.Attachments)
            {
                Attachment attach = objAttachment as Attachment;
                if (attach == null)
                    continue;
                string strTempPath = SaveAttachToFile(string.Empty, attach);
                if (!File.Exists(strTempPath))
                {
                    m_objLogFile.LogError("RedemptionWriter", "AddAttachments", "Attachment not saved: " + attach.FileName);
                    continue;
                }
                try
                {
                    RDOAttachment objRDOAttachment = p_objRDOMail.Attachments.Add(strTempPath);
                    if (!string.IsNullOrEmpty(attach.DisplayName))
                        objRDOAttachment.DisplayName = attach.DisplayName;
                }
                finally
                {
                    File.Delete(strTempPath);
                }
            }
        }
        #endregion
    }
}
