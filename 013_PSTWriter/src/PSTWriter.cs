using System;
using TORTEZA.SysMessagingItems;
using TORTEZA.Writer;
using TORTEZA.Writer.SysWriterCommon;

namespace PSTWriter
{
    /// <summary>
    /// What every PST writer shares: the IWriter events and settings, the creation parameters
    /// and the log. A derived class writes the folders and items into the store.
    /// </summary>
    public abstract class PSTWriter : IWriter
    {
        #region Members
        protected Logger.ExceptionLogger m_objLogFile;
        protected CreateWriterParams m_objCreateWriterParams;
        #endregion

        public event ExportSuccess OnExportSuccess;
        public event ExportFailure OnExportFailure;
        public event ExportFileNameChanged onExportFileNameChanged;

        public bool DiskFullContinue { get; set; }

        protected PSTWriter(CreateWriterParams p_objCreateWriterParams)
        {
            m_objCreateWriterParams = p_objCreateWriterParams;
            m_objLogFile = new Logger.ExceptionLogger(GetType().Name);
        }

        public abstract void AddFolder(Folder p_objFolder);

        public abstract bool AddItem(Folder p_objFolder, CreateParams p_objCreateParams);

        public abstract void Release();

        /// <summary>
        /// The folder path of an item, its parts joined by '\': the mail's own path, else the
        /// folder's path or name, else p_strDefault.
        /// </summary>
        protected static string GetFolderPath(GenericMessageItem p_objItem, Folder p_objFolder, string p_strDefault)
        {
            Mail objMail = p_objItem as Mail;
            if (objMail != null && !string.IsNullOrEmpty(objMail.m_strFolderPath))
                return objMail.m_strFolderPath;
            if (p_objFolder != null && !string.IsNullOrEmpty(p_objFolder.m_folderPath))
                return p_objFolder.m_folderPath;
            if (p_objFolder != null && !string.IsNullOrEmpty(p_objFolder.m_strFolderName))
                return p_objFolder.m_strFolderName;
            return p_strDefault;
        }

        /// <summary>Tells the host that an item was not written.</summary>
        protected void RaiseExportFailure(GenericMessageItem p_objItem, string p_strFolderPath)
        {
            try
            {
                if (OnExportFailure == null)
                    return;
                ItemInfo objItemInfo = new ItemInfo();
                objItemInfo.Type = ItemType.MAIL;
                objItemInfo.Subject = p_objItem == null ? string.Empty : p_objItem.Subject;
                objItemInfo.FolderPath = p_strFolderPath ?? string.Empty;
                Mail objMail = p_objItem as Mail;
                if (objMail != null && objMail.m_objMailID != null)
                {
                    objItemInfo.ExportedEntryID = objMail.m_objMailID.GetUniqueID();
                    if (objMail.m_objMailID.m_objFolderID != null && objMail.m_objMailID.m_objFolderID.m_objMailboxId != null)
                        objItemInfo.ReaderID = objMail.m_objMailID.m_objFolderID.m_objMailboxId.m_strReaderID;
                }
                OnExportFailure(objItemInfo);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("PSTWriter", "RaiseExportFailure", ex);
            }
        }
    }
}
