// Stands in for Methods of the maker's TORTEZA.MessagingHelper library: the file and conversion
// helpers of the MSG writer. An .msg file is made from an .eml file by MsgKit; the temporary .eml
// file of an item without one (an appointment) is written by MimeKit.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using log4net;
using MimeKit;
using TORTEZA.SysMessagingItems;

namespace TORTEZA.MessagingHelper
{
    public partial class Methods
    {
        public delegate void ExportDriveFullInfo();

        /// <summary>Raised when the destination has too little free space for an item.</summary>
        public event ExportDriveFullInfo eDriveFullInfo;

        /// <summary>Folder under the temporary storage folder that holds the temporary .eml files.</summary>
        public const string TempEmlFolderName = "TempEml";

        /// <summary>Free space left over on the destination after an item is written.</summary>
        private const long MINIMUM_FREE_SPACE = 1024 * 1024;

        /// <summary>Longest destination file path written; a longer one is shortened.</summary>
        private const int ALLOWED_PATH_LENGTH = 242;

        private static readonly char[] m_arrInvalidFileNameChars = "\\/:*?\"<>|".ToCharArray().Concat(Path.GetInvalidFileNameChars()).ToArray();

        private static readonly ILog m_objLogger = LogManager.GetLogger(typeof(Methods));

        #region Files and folders

        /// <summary>The program's folder, without a trailing separator.</summary>
        public string getApplicationPath()
        {
            return AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/');
        }

        /// <summary>True when the destination folder, the file name and the item are all given.</summary>
        public bool ValidateParameters(string p_strDestinationFolderPath, string p_strFileNameWithoutExtension, GenericMessageItem p_objItem)
        {
            return !string.IsNullOrWhiteSpace(p_strDestinationFolderPath) && !string.IsNullOrWhiteSpace(p_strFileNameWithoutExtension) && p_objItem != null;
        }

        /// <summary>As the 3-argument form, and the temporary storage folder is given too.</summary>
        public bool ValidateParameters(string p_strDestinationFolderPath, string p_strFileNameWithoutExtension, GenericMessageItem p_objItem, string p_strTempStorageFolderPath)
        {
            return ValidateParameters(p_strDestinationFolderPath, p_strFileNameWithoutExtension, p_objItem) && !string.IsNullOrWhiteSpace(p_strTempStorageFolderPath);
        }

        /// <summary>
        /// Drops the characters Windows does not allow in a file name (\ / : * ? " &lt; &gt; | and
        /// control characters) and trailing dots and blanks; "no subject" when nothing is left.
        /// </summary>
        public string RemoveInvalidCharsFromFileName(string p_strFileName)
        {
            string strName = new string((p_strFileName ?? string.Empty).Where(c => !char.IsControl(c) && Array.IndexOf(m_arrInvalidFileNameChars, c) < 0).ToArray()).Trim().TrimEnd('.', ' ');
            return strName.Length == 0 ? "no subject" : strName;
        }

        /// <summary>Creates (if needed) and returns &lt;temporary storage folder&gt;\TempEml.</summary>
        public string CreateFolderForTempStoringEmlFiles(string p_strTempStorageFolderPath, out bool p_blnIsCreated)
        {
            string strFolderPath = p_strTempStorageFolderPath.TrimEnd('\\', '/') + "\\" + TempEmlFolderName;
            p_blnIsCreated = false;
            try
            {
                Directory.CreateDirectory(strFolderPath);
                p_blnIsCreated = true;
            }
            catch (Exception ex)
            {
                m_objLogger.Error("Methods->CreateFolderForTempStoringEmlFiles :: ", ex);
            }
            return strFolderPath;
        }

        public void DeleteFile(string p_strFilePath)
        {
            try
            {
                if (!string.IsNullOrEmpty(p_strFilePath) && File.Exists(p_strFilePath))
                    File.Delete(p_strFilePath);
            }
            catch (Exception ex)
            {
                m_objLogger.Error("Methods->DeleteFile :: ", ex);
            }
        }

        /// <summary>
        /// True when the destination folder's drive has room for p_lngSize bytes and a margin;
        /// otherwise raises eDriveFullInfo and returns false. A drive that can't be read counts as
        /// having room.
        /// </summary>
        public bool checkIfMinimumSpaceAvailableAtDestination(string p_strDestinationFolderPath, long p_lngSize)
        {
            try
            {
                DriveInfo objDrive = new DriveInfo(Path.GetFullPath(p_strDestinationFolderPath));
                if (objDrive.AvailableFreeSpace >= Math.Max(p_lngSize, 0) + MINIMUM_FREE_SPACE)
                    return true;
            }
            catch (Exception ex)
            {
                m_objLogger.Error("Methods->checkIfMinimumSpaceAvailableAtDestination :: ", ex);
                return true;
            }
            if (eDriveFullInfo != null)
                eDriveFullInfo();
            return false;
        }

        /// <summary>
        /// Returns p_strFilePath while it is at most 242 characters long. A longer path is
        /// shortened: the file goes into &lt;p_strShortFolderPath&gt;\CDTPL (or stays in its own folder
        /// when p_blnKeepFolder is set or no short folder is given) and its name is cut to fit;
        /// p_blnIsChanged tells whether that happened.
        /// </summary>
        public string GetShortFilePathIfExceedsLongPath(string p_strShortFolderPath, string p_strFilePath, bool p_blnKeepFolder, out bool p_blnIsChanged)
        {
            p_blnIsChanged = false;
            try
            {
                if (string.IsNullOrEmpty(p_strFilePath) || p_strFilePath.Length <= ALLOWED_PATH_LENGTH)
                    return p_strFilePath;
                int intSeparator = p_strFilePath.LastIndexOfAny(new char[] { '\\', '/' });
                string strFolder = p_strFilePath.Substring(0, intSeparator);
                string strName = p_strFilePath.Substring(intSeparator + 1);
                string strExtension = Path.GetExtension(strName);
                strName = strName.Substring(0, strName.Length - strExtension.Length);
                if (!p_blnKeepFolder && !string.IsNullOrEmpty(p_strShortFolderPath))
                {
                    strFolder = p_strShortFolderPath.TrimEnd('\\', '/') + "\\CDTPL";
                    Directory.CreateDirectory(strFolder);
                }
                int intRoom = ALLOWED_PATH_LENGTH - strFolder.Length - 1 - strExtension.Length;
                if (intRoom < 1)
                    return p_strFilePath;
                p_blnIsChanged = true;
                return strFolder + "\\" + strName.Substring(0, Math.Min(strName.Length, intRoom)).TrimEnd('.', ' ') + strExtension;
            }
            catch (Exception ex)
            {
                m_objLogger.Error("Methods->GetShortFilePathIfExceedsLongPath :: ", ex);
            }
            return p_strFilePath;
        }

        /// <summary>The path itself when free, else the first free "name(1).ext", "name(2).ext"...</summary>
        private static string GetNewFileSequence(string p_strFilePath)
        {
            string strExtension = Path.GetExtension(p_strFilePath);
            string strStem = p_strFilePath.Substring(0, p_strFilePath.Length - strExtension.Length);
            string strPath = p_strFilePath;
            for (int intSeq = 1; File.Exists(strPath) || Directory.Exists(strPath); intSeq++)
                strPath = strStem + "(" + intSeq + ")" + strExtension;
            return strPath;
        }

        #endregion

        #region EML and MSG

        /// <summary>
        /// Writes &lt;p_strTempEmlFolderPath&gt;\&lt;p_strFileNameWithoutExtension&gt;.eml: an HTML mail
        /// with p_strHtmlBody as body, the file name as subject and, when p_blnAddAttachments is
        /// set, the item's attachments (TORTEZA.SysMessagingItems.Attachment). An error is thrown
        /// to the caller, which may try again without the attachments.
        /// </summary>
        public string CreateTemporaryEmlFileWithHtmlBody(string p_strHtmlBody, ArrayList p_arrAttachments, string p_strTempStorageFolderPath, string p_strTempEmlFolderPath, string p_strFileNameWithoutExtension, out bool p_blnIsCreated, bool p_blnAddAttachments = true)
        {
            p_blnIsCreated = false;
            string strEmlPath = p_strTempEmlFolderPath.TrimEnd('\\', '/') + "\\" + p_strFileNameWithoutExtension + ".eml";
            MimeMessage objMessage = new MimeMessage();
            objMessage.Subject = p_strFileNameWithoutExtension;
            objMessage.Date = DateTimeOffset.Now;
            BodyBuilder objBuilder = new BodyBuilder();
            objBuilder.HtmlBody = p_strHtmlBody;
            if (p_blnAddAttachments && p_arrAttachments != null)
            {
                foreach (Attachment objAttachment in p_arrAttachments.OfType<Attachment>().Where(a => a.AsArray != null))
                    objBuilder.Attachments.Add(objAttachment.FileName ?? objAttachment.DisplayName ?? "attachment", objAttachment.AsArray);
            }
            objMessage.Body = objBuilder.ToMessageBody();
            objMessage.WriteTo(strEmlPath);
            p_blnIsCreated = true;
            return strEmlPath;
        }

        /// <summary>
        /// Converts the .eml file into the .msg file p_strMsgFilePath. An existing file is kept: the
        /// new one gets the next free "name(n).msg", and p_strMsgFilePath is set to the path written.
        /// With p_blnCheckDiskSpace the destination's free space is checked first (see
        /// checkIfMinimumSpaceAvailableAtDestination). True when the .msg file was written.
        /// </summary>
        public bool ConvertEmlToMSG(string p_strEmlFilePath, ref string p_strMsgFilePath, bool p_blnCheckDiskSpace)
        {
            string strMsgFilePath = null;
            try
            {
                string strFolder = p_strMsgFilePath.Substring(0, p_strMsgFilePath.LastIndexOfAny(new char[] { '\\', '/' }));
                if (p_blnCheckDiskSpace && !checkIfMinimumSpaceAvailableAtDestination(strFolder, new FileInfo(p_strEmlFilePath).Length))
                    return false;
                strMsgFilePath = GetNewFileSequence(p_strMsgFilePath);
                MsgKit.Converter.ConvertEmlToMsg(p_strEmlFilePath, strMsgFilePath);
                p_strMsgFilePath = strMsgFilePath;
                return File.Exists(strMsgFilePath);
            }
            catch (Exception ex)
            {
                m_objLogger.Error("Methods->ConvertEmlToMSG :: " + p_strEmlFilePath, ex);
                // The name was free before, so what is there now is a partly written file.
                DeleteFile(strMsgFilePath);
            }
            return false;
        }

        /// <summary>
        /// Looks for mails attached to the .eml file (message/rfc822 parts). When there are some and
        /// p_strMsgFilePath is given, this method writes the .msg file itself (as ConvertEmlToMSG)
        /// and returns whether it was written; otherwise it returns false and leaves the conversion
        /// to the caller.
        /// </summary>
        public bool CheckEmbededAttachment(string p_strEmlFilePath, string p_strTempStorageFolderPath, string p_strMsgFilePath, bool p_blnCheckDiskSpace)
        {
            try
            {
                if (string.IsNullOrEmpty(p_strMsgFilePath))
                    return false;
                MimeMessage objMessage = MimeMessage.Load(p_strEmlFilePath);
                if (!objMessage.BodyParts.OfType<MessagePart>().Any())
                    return false;
                return ConvertEmlToMSG(p_strEmlFilePath, ref p_strMsgFilePath, p_blnCheckDiskSpace);
            }
            catch (Exception ex)
            {
                m_objLogger.Error("Methods->CheckEmbededAttachment :: " + p_strEmlFilePath, ex);
            }
            return false;
        }

        #endregion
    }
}
