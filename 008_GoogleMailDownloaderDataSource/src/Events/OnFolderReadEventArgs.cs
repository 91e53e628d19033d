/*
 * Event arguments whose values are all set once by the constructor and exposed through private
 * setters, so handlers can read them but not change them. OnEmptyFolderReadEventArgs adds nothing
 * of its own and hands all eight values to its base, so only its type tells an empty folder apart.
 * OnUserCompletionEventArgs carries just the user name and the destination store path.
 */
using System;

namespace GoogleMailDownloaderDataSource.Events
{
    /// <summary>A mailbox folder being read (or, for OnEmptyFolderReadEventArgs, found empty).</summary>
    public class OnFolderReadEventArgs : EventArgs
    {
        public OnFolderReadEventArgs(string userName, string IMAPhostName, string folderName, string folderPath, int folderCount, int subFolderCount, string message, int percentage)
        {
            UserName = userName;
            // The parameter has the same name as the property, so this. is needed here; without it
            // the parameter would be assigned to itself and the property would stay null.
            this.IMAPhostName = IMAPhostName;
            FolderName = folderName;
            FolderPath = folderPath;
            FolderCount = folderCount;
            SubFolderCount = subFolderCount;
            Message = message;
            Percentage = percentage;
        }

        public string UserName { get; private set; }
        public string IMAPhostName { get; private set; }
        public string FolderName { get; private set; }
        public string FolderPath { get; private set; }
        public int FolderCount { get; private set; }
        public int SubFolderCount { get; private set; }
        public string Message { get; private set; }
        public int Percentage { get; private set; }
    }

    /// <summary>
    /// Because it derives from OnFolderReadEventArgs, an instance can be passed anywhere the base
    /// type is expected.
    /// </summary>
    public class OnEmptyFolderReadEventArgs : OnFolderReadEventArgs
    {
        public OnEmptyFolderReadEventArgs(string userName, string IMAPhostName, string folderName, string folderPath, int folderCount, int subFolderCount, string message, int percentage)
            : base(userName, IMAPhostName, folderName, folderPath, folderCount, subFolderCount, message, percentage)
        {
        }
    }

    /// <summary>Everything of one user is downloaded into ENTRY_DESTINATION_STORE_PATH.</summary>
    public class OnUserCompletionEventArgs : EventArgs
    {
        public OnUserCompletionEventArgs(string p_strUserName, string p_strDestinationStorePath)
        {
            ENTRY_BELONG_USER_NAME = p_strUserName;
            ENTRY_DESTINATION_STORE_PATH = p_strDestinationStorePath;
        }

        public string ENTRY_BELONG_USER_NAME { get; private set; }
        public string ENTRY_DESTINATION_STORE_PATH { get; private set; }
    }
}
