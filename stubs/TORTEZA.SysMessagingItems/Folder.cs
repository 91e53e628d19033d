// Stands in for Folder of the maker's TORTEZA.SysMessagingItems library: a folder a reader
// found, as the options tree lists it and the writers create it.
using System;

namespace TORTEZA.SysMessagingItems
{
    public enum FolderType
    {
        FOLDER_GENERIC,
        Contact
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
