using DataSourceCommon;

namespace DataSource
{
    /// <summary>Raised when the items of a folder are all read.</summary>
    public delegate void FolderItemsCompletion(ClsFolderCompletion p_objFolderCompletion);
    public delegate void FileFound(ClsFile p_objFile);
    public delegate void FolderFound(ClsFolder p_objFolder);
    public delegate void UpdatePercentage(int p_iPercentage);

    /// <summary>
    /// A source of mail and files that a backup reads: its IMAP connection, folders and mails.
    /// </summary>
    public interface IDataSource
    {
        event FolderItemsCompletion eFolderItemsCompletion;
        event FileFound eGetFile;
        event FolderFound eGetFolder;
        event UpdatePercentage eGetPercentage;

        /// <summary>Makes the source's IMAP client with the port and SSL of the credentials.</summary>
        bool CreateImapClient(ClsSourceCredentials p_objClassSourceCredentials);
        bool ConnectToImapServer(ClsSourceCredentials p_objSourceCredentials);
        /// <summary>The mailboxes under p_strFolderPath (all of them for null).</summary>
        Chilkat.Mailboxes getAllFolders(Chilkat.Imap p_objImap, string p_strFolderPath);
        bool StartDownladingMails(ClsGMailDownLoadInfo p_objClsGMailDownloadInfo);
    }

    /// <summary>
    /// Makes a data source for one account; the host finds the factory of a source by this base.
    /// </summary>
    public abstract class IDataSourceFactory
    {
        public abstract IDataSource CreateInstance(string p_strDestFolderPath, ClsSourceCredentials p_objClsSourceCredentials);
    }
}
