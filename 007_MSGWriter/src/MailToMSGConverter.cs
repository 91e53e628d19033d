namespace MSGWriter
{
    using System;
    using System.IO;
    using TORTEZA.SysMessagingItems;
    using TORTEZA.Writer;

    /// <summary>
    /// Converts a mail into an MSG file: the reader's .eml file of the mail (Mail.m_strEMLFilePath)
    /// becomes &lt;DestinationFolderPath&gt;\&lt;cleaned name&gt;.msg; a name already taken gets the
    /// next free "name(n).msg".
    /// </summary>
    internal class MailToMSGConverter
    {
        /// <summary>
        /// Set when the destination had too little space for the current item (by the writer, on
        /// eDriveFullInfo); the converters clear it after each item.
        /// </summary>
        internal static bool m_ExportFaildDueToDriveFullError;

        /// <summary>Destination folder of the item being converted, for the drive-full report.</summary>
        internal static string m_CreateParam_DestPath;

        public delegate void ExportDriveFullInfo();

        public event ExportDriveFullInfo eDriveFullInfo;

        public event ExportFileNameChanged eOnLongPathToExport;

        /// <summary>
        /// Object of MessagingHelper->Methods class.
        /// </summary>
        private Methods m_objMethods;

        public MailToMSGConverter()
        {
            m_objMethods = new Methods();
            m_objMethods.eDriveFullInfo += new Methods.ExportDriveFullInfo(objMethods_eDriveFullInfo);
        }

        private void objMethods_eDriveFullInfo()
        {
            if (eDriveFullInfo != null)
                eDriveFullInfo();
        }

        /// <summary>
        /// Converts the mail of ObjParams into its .msg file; with p_DiskFullInfo the destination's
        /// free space is checked first. SavedFilePath is the path written. A path too long is
        /// shortened (see Methods.GetShortFilePathIfExceedsLongPath) and reported by
        /// eOnLongPathToExport. In case of error, it logs the details and returns false.
        /// </summary>
        internal bool SaveMail(CreateParams ObjParams, out string SavedFilePath, bool p_DiskFullInfo)
        {
            bool isSuccess = false;
            bool isShortened = false;
            SavedFilePath = null;
            try
            {
                Mail objMail = ObjParams.objGenericMsgItem as Mail;
                m_CreateParam_DestPath = ObjParams.DestinationFolderPath;
                if (objMail == null || !m_objMethods.ValidateParameters(ObjParams.DestinationFolderPath, ObjParams.DestinationFileNameWithoutExtension, objMail) || !File.Exists(objMail.m_strEMLFilePath))
                {
                    MessageClass.ObjLogger.Error("MailToMSGConverter->SaveMail :: " + MessageClass.ErrMsg_InvalidMail + ObjParams.DestinationFileNameWithoutExtension);
                    return isSuccess;
                }

                string strAskedPath = ObjParams.DestinationFolderPath.TrimEnd(new char[] { '\\' }) + "\\" + m_objMethods.RemoveInvalidCharsFromFileName(ObjParams.DestinationFileNameWithoutExtension) + MessageClass.FileExtension;
                string strMsgPath = m_objMethods.GetShortFilePathIfExceedsLongPath(ObjParams.ShortFolderPath, strAskedPath, false, out isShortened);
                isSuccess = m_objMethods.ConvertEmlToMSG(objMail.m_strEMLFilePath, ref strMsgPath, p_DiskFullInfo);
                if (isSuccess)
                    SavedFilePath = strMsgPath;
                if (isSuccess && isShortened && eOnLongPathToExport != null)
                {
                    ExportFileInfo objFileInfo = new ExportFileInfo();
                    objFileInfo.OriginalFileName = strAskedPath;
                    objFileInfo.ChangedFileName = strMsgPath;
                    eOnLongPathToExport(objFileInfo);
                }
            }
            catch (Exception ex)
            {
                MessageClass.ObjLogger.Error("MailToMSGConverter->SaveMail :: ", ex);
            }
            finally
            {
                m_ExportFaildDueToDriveFullError = false;
            }
            return isSuccess;
        }
    }
}
