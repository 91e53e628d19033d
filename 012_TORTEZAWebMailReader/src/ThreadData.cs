using System.Collections.Generic;
using TORTEZA.MailExaminerCommon;
using TORTEZA.SysMessagingItems;

namespace TORTEZA.WebMailReader
{
    /// <summary>
    /// What EmailEngine2.iterateMailIDList downloads: one folder and the UIDs to fetch from it.
    /// </summary>
    internal class ThreadData
    {
        /// <summary>The reply holder the folder's SELECT is sent with.</summary>
        public ReceiveResponseParams _Params;
        public FolderID folderId;
        /// <summary>The folder's IMAP name as it goes into SELECT (quoted).</summary>
        public string folderName;
        /// <summary>The folder's path from the mailbox root, its parts joined by '\'.</summary>
        public string folderPath;
        /// <summary>Where the downloaded .eml files are written.</summary>
        public string destinationPath;
        public DownloadParams downLoadParams;
        /// <summary>UID to fetch, with its EmailEngine2.Flags name ("Read" or "Unread").</summary>
        public Dictionary<string, string> mailIDDictionary;
        /// <summary>A resumed run: mails downloaded before are not fetched again.</summary>
        public bool ResumeDownload;
    }
}
