using TORTEZA.SysMessagingItems;

namespace TORTEZA.WebMailReader
{
    /// <summary>
    /// A mail that EmailEngine2 downloaded and handed on, with its .eml file.
    /// </summary>
    internal class MailEntry
    {
        public string EmlFileName;
        public bool IsproperDownloaded;
        public string Mail_Uid;
    }

    /// <summary>
    /// A mail that was read but not downloaded properly; the reader lists it as skipped.
    /// </summary>
    internal class ImproperMailInfo
    {
        public string EMLPath;
        public string Subject;
        public string UID;
        public string FolderName;
        public FolderID FolderId;
        public string FolderPath;
        public bool Unread;
    }
}
