namespace MSGWriter
{
    using System;
    using System.IO;
    using TORTEZA.SysMessagingItems;
    using TORTEZA.Writer;
    using TORTEZA.Writer.SysWriterCommon;

    /// <summary>
    /// Writes each item it is given as one .msg file, &lt;DestinationFolderPath&gt;\&lt;cleaned
    /// name&gt;.msg: a mail from its .eml file (MailToMSGConverter), an appointment as a page of its
    /// properties (CalendarToMSGConverter). Files already in the destination are kept in both
    /// modes (CREATE, APPEND): a name already taken gets "name(1).msg" and so on. AddItem's result
    /// is the success report; a failure is also raised as OnExportFailure.
    /// </summary>
    public class MSGWriterExecution : IWriter
    {
        #region Private Member(s)
        private string m_strDestinationPath;
        private MailToMSGConverter m_objMailConverter;
        private CalendarToMSGConverter m_objCalendarConverter;
        /// <summary>Set once the destination was found full; with DiskFullContinue off, later items are not tried.</summary>
        private bool m_blnDriveFull;
        #endregion

        public event ExportSuccess OnExportSuccess;
        public event ExportFailure OnExportFailure;
        public event ExportFileNameChanged onExportFileNameChanged;

        public bool DiskFullContinue { get; set; }

        public MSGWriterExecution(CreateWriterParams p_objCreateParam)
        {
            try
            {
                m_strDestinationPath = p_objCreateParam.p_strPath;
                Directory.CreateDirectory(m_strDestinationPath);
                m_objMailConverter = new MailToMSGConverter();
                m_objMailConverter.eDriveFullInfo += OnDriveFull;
                m_objMailConverter.eOnLongPathToExport += OnFileNameChanged;
                m_objCalendarConverter = new CalendarToMSGConverter();
                m_objCalendarConverter.eDriveFullInfo += OnDriveFull;
                m_objCalendarConverter.eOnLongPathToExport += OnFileNameChanged;
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error("MSGWriterExecution->MSGWriterExecution :: ", ex);
            }
        }

        /// <summary>
        /// The host creates each item's DestinationFolderPath (and AddItem makes sure of it): a
        /// folder needs nothing written.
        /// </summary>
        public void AddFolder(Folder p_objFolder)
        {
        }

        public bool AddItem(Folder p_objFolder, CreateParams p_objCreateParams)
        {
            bool blnSuccess = false;
            string strSavedFilePath = null;
            GenericMessageItem objItem = p_objCreateParams == null ? null : p_objCreateParams.objGenericMsgItem;
            try
            {
                if (objItem != null && (DiskFullContinue || !m_blnDriveFull))
                {
                    if (!string.IsNullOrEmpty(p_objCreateParams.DestinationFolderPath))
                        Directory.CreateDirectory(p_objCreateParams.DestinationFolderPath);
                    switch (objItem.m_objIPMClassType)
                    {
                        case IPMClassType.eMail:
                            blnSuccess = m_objMailConverter.SaveMail(p_objCreateParams, out strSavedFilePath, true);
                            break;
                        case IPMClassType.enIPMClassCalender:
                            if (string.IsNullOrEmpty(p_objCreateParams.TempStorageFolderPath))
                                p_objCreateParams.TempStorageFolderPath = Path.GetTempPath();
                            blnSuccess = m_objCalendarConverter.SaveCalendar(p_objCreateParams, out strSavedFilePath, true);
                            break;
                        default:
                            MessageClass.ObjLogger.Error("MSGWriterExecution->AddItem :: " + MessageClass.ErrMsg_ItemTypeNotSupported + objItem.m_objIPMClassType);
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error("MSGWriterExecution->AddItem :: ", ex);
            }
            if (!blnSuccess && OnExportFailure != null)
            {
                Mail objMail = objItem as Mail;
                ItemInfo objItemInfo = new ItemInfo();
                objItemInfo.Type = ItemType.MAIL;
                objItemInfo.Subject = objItem == null ? null : objItem.Subject;
                objItemInfo.FolderPath = objMail != null ? objMail.FolderPath : p_objCreateParams == null ? null : p_objCreateParams.DestinationFolderPath;
                objItemInfo.ExportedEntryID = objMail != null && objMail.m_objMailID != null ? objMail.m_objMailID.GetUniqueID() : objItem == null ? null : objItem.EntryID;
                OnExportFailure(objItemInfo);
            }
            return blnSuccess;
        }

        /// <summary>
        /// Each .msg file is complete once written: nothing stays open.
        /// </summary>
        public void Release()
        {
        }

        private void OnDriveFull()
        {
            m_blnDriveFull = true;
            MailToMSGConverter.m_ExportFaildDueToDriveFullError = true;
            MessageClass.ObjLogger.Error("MSGWriterExecution->OnDriveFull :: " + MessageClass.ErrMsg_DriveFull + MailToMSGConverter.m_CreateParam_DestPath);
        }

        private void OnFileNameChanged(ExportFileInfo p_objExportFileInfo)
        {
            if (onExportFileNameChanged != null)
                onExportFileNameChanged(p_objExportFileInfo);
        }
    }
}
