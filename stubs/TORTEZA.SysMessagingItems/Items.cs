// Stands in for the message items of the maker's TORTEZA.SysMessagingItems library: what a
// reader fills from a mail, contact or calendar entry and a writer reads back.
using System;
using System.Collections;

namespace TORTEZA.SysMessagingItems
{
    public enum IPMClassType
    {
        eMail,
        Mcontact,
        enIPMClassCalender,
        /// <summary>The same kind as eMail; both names are used for a mail.</summary>
        EMAIL = eMail
    }

    [Serializable]
    public class Attachment
    {
        public string FileName;
        public string DisplayName;
        public byte[] AsArray;
        /// <summary>The file name's extension with its dot, e.g. ".pdf".</summary>
        public string Extension;
        public long FileSize;
    }

    /// <summary>
    /// What every item has.
    /// </summary>
    [Serializable]
    public class GenericMessageItem
    {
        public IPMClassType m_objIPMClassType;
        public string EntryID;
        public string Subject;
        public string Body;
        public DateTime CreationTime;
        public DateTime LastModificationTime;
        /// <summary>Attachment objects; null when there are none.</summary>
        public ArrayList Attachments;
    }

    /// <summary>
    /// A mail. The reader saves the whole message as an .eml file (m_strEMLFilePath) and fills
    /// the header fields from it.
    /// </summary>
    [Serializable]
    public class Mail : GenericMessageItem
    {
        public MailID m_objMailID;
        public string m_strEMLFilePath;
        /// <summary>Path of the mail's folder, its parts joined by '\'.</summary>
        public string m_strFolderPath;
        public string SenderName;
        public string SenderEmailAddress;
        public string To;
        public string CC;
        public string BCC;
        public string HTMLBody;
        public DateTime SentOn;
        public DateTime ReceivedDateTime;
        public bool UnRead;
        /// <summary>MD5 of the message, when the reader was asked to work it out.</summary>
        public string MD5;

        /// <summary>The same value as m_strFolderPath.</summary>
        public string FolderPath
        {
            get { return m_strFolderPath; }
            set { m_strFolderPath = value; }
        }
    }
}
