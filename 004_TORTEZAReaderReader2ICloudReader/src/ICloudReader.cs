using System;
using System.Collections;
using TORTEZA.MailExaminerCommon;
using TORTEZA.SysMessagingItems;

namespace TORTEZA.Reader.Reader2.ICloudReader
{
    #region Delegates
    /// <summary>
    /// Raised once for each folder the reader finds while scanning; the argument is a Folder.
    /// </summary>
    public delegate void FolderFound(object p_objFolder);

    /// <summary>
    /// Raised once for each mail the reader has downloaded; the argument is a Mail.
    /// </summary>
    public delegate void MailFound(object p_objMail);

    /// <summary>
    /// Raised when the reader has finished the items of one folder.
    /// </summary>
    public delegate void FolderItemsCompletion(ClsFolderCompletion p_ClsFolderCompletion);

    /// <summary>
    /// Raised while the reader works with the connection state: 1 while offline, 0 once back.
    /// </summary>
    public delegate void SetLastErrorCode(int p_iErrorCode);
    #endregion

    /// <summary>
    /// The methods and events that every cloud reader plug-in must contain. A reader is made by
    /// its ICloudReaderFactoryExtended from a CreateCloudParams.
    /// </summary>
    public interface ICloudReader
    {
        event FolderFound eGetFolder;
        event MailFound eGetMail;
        event FolderItemsCompletion eFolderItemsCompletion;
        event SetLastErrorCode eveSetLastErrorCode;

        /// <summary>
        /// Identifies this reader; folder rows of a backup are stored under it.
        /// </summary>
        Guid m_ReaderGuid { get; }

        Guid GetReaderGuid();

        /// <summary>
        /// Logs in and lists the folders of the mailbox, raising eGetFolder for each.
        /// </summary>
        void Scan(DownloadParams p_objDownloadParams);

        /// <summary>
        /// Downloads the mails of one folder, raising eGetMail for each and
        /// eFolderItemsCompletion at the end. Returns when the folder is done or stopped.
        /// </summary>
        void GetFolderItems(CloudGetParams p_objGetParams, FolderID p_objFolderID);

        /// <summary>
        /// The code of the last operation (an ErrorCode_Messages value) and its message.
        /// </summary>
        int GetLastErrorCode(out string p_strErrorMessage);

        /// <summary>
        /// Clears the stop state, so a stopped or paused reader can download again.
        /// </summary>
        void Reset();

        void StopProcess();

        void LOGOUT();

        /// <summary>
        /// Writes the reader's state to a file, from which a reader can be created again.
        /// </summary>
        void Serialize(string p_strFilePath);

        /// <summary>
        /// The number of mails already counted against the demo limit.
        /// </summary>
        void SetDemoDownloadCount(int p_iCount);

        /// <summary>
        /// The mails that could not be downloaded, as Mail objects.
        /// </summary>
        ArrayList GetSkippedMailList();

        /// <summary>
        /// Deletes from the server the mails downloaded with IsDeleteTheServerMails set.
        /// </summary>
        void DeleteServerMails();
    }

    /// <summary>
    /// Codes that GetLastErrorCode returns. The host retries a folder on 0, 1 and 3, ends its
    /// retry on 2, reports a failed login on 4 and treats 5 as a stop.
    /// </summary>
    public enum ErrorCode_Messages
    {
        /// <summary>No result yet: the folder did not run to its end.</summary>
        NO_ERROR = 0,
        NETWORK_NOT_AVAILABLE = 1,
        TASK_COMPLETED = 2,
        DEMO_COMPLETED = 2,
        CONNECTION_STATE_ERROR = 3,
        LOGIN_FAILED = 4,
        StopProcessExplicit = 5,
        MAIL_DOWNLOAD_LIMIT_EXCEEDED = 6,
        ERR_NO_FREE_SPACE = 7
    }
}
