// Stands in for Folder of the maker's TORTEZA.SysMessagingItems library: a folder a reader
// found, as the options tree lists it and the writers create it.
using System;

namespace TORTEZA.SysMessagingItems
{
    public enum FolderType
    {
        FOLDER_GENERIC,
        Contact,
        /// <summary>A mail folder: the same kind as FOLDER_GENERIC.</summary>
        EMAIL = FOLDER_GENERIC
    }

    /// <summary>A mailbox a reader found: its id and name.</summary>
    [Serializable]
    public class Mailbox
    {
        public MailboxID m_objMailboxID;
        public string m_strMailboxName;

        public Mailbox(MailboxID p_objMailboxID, string p_strMailboxName)
        {
            m_objMailboxID = p_objMailboxID;
            m_strMailboxName = p_strMailboxName;
        }
    }

    [Serializable]
    public class Folder
    {
        public FolderID m_objFolderID;
        public string m_parentFolderID;
        public string m_strFolderName;
        /// <summary>Path of the folder from the mailbox root, its parts joined by '\'.</summary>
        public string m_folderPath;
        public string m_strMailboxName;
        public FolderType m_FolderType;
        public int FolderItemCount;
    }
}
