using GoogleMailDownloaderDataSource.Events;

namespace GoogleMailDownloaderDataSource
{
    #region Delegates
    public delegate void OnLoginSuccessEventHandler(object sender, OnLoginSuccessEventArgs ee);
    public delegate void OnLoginFailureEventHandler(object sender, OnLoginFailureEventArgs ee);
    public delegate void ConnectionSuccessEventHandler(object sender, ConnectionSuccessEventArgs ee);
    public delegate void ConnectionFailureEventHandler(object sender, ConnectionFailureEventArgs ee);
    public delegate void OnFolderReadEventHandler(object sender, OnFolderReadEventArgs ee);
    public delegate void OnMailReadEventHandler(object sender, OnMailReadEventArgs ee);
    public delegate void OnProgressEventHandler(object sender, OnProgressEventArgs ee);
    public delegate void OnEmptyFolderReadEventHandler(object sender, OnEmptyFolderReadEventArgs ee);
    public delegate void OnMailboxReadEventHandler(object sender, OnMailboxReadEventArgs ee);
    /// <summary>Carries the running count of one kind of item found for a user.</summary>
    public delegate void OnEntryFoundEventHandler(object sender, OnEntryFoundEventArgs ee);
    /// <summary>Raised when everything of one user is downloaded.</summary>
    public delegate void OnUserDownloadingCompltion(object sender, OnUserCompletionEventArgs ee);
    #endregion

    /// <summary>
    /// The Gmail data source as its host drives it: the events it raises while it logs in and
    /// downloads, and the per-user download run on a pool thread.
    /// </summary>
    public interface IGMailDownloaderDataSource
    {
        event OnLoginSuccessEventHandler OnLoginSuccessEvent;
        event OnLoginFailureEventHandler OnLoginFailureEvent;
        event ConnectionSuccessEventHandler ConnectionSuccessEvent;
        event ConnectionFailureEventHandler ConnectionFailureEvent;
        event OnFolderReadEventHandler OnFolderReadEvent;
        event OnMailReadEventHandler OnMailReadEvent;
        event OnProgressEventHandler OnProgressEvent;
        event OnEmptyFolderReadEventHandler OnEmptyFolderReadEvent;
        event OnMailboxReadEventHandler OnMailboxReadEvent;
        event OnEntryFoundEventHandler OnEntryFound;
        event OnUserDownloadingCompltion OnDownloadSuccess;

        bool AuthenticateSourceUser(DataSourceCommon.ClsSourceCredentials p_objSourceCredentials);
        /// <summary>Runs GetItems for the DataSourceCommon.ClsGetFileParam it is given.</summary>
        void ThreadPoolCallback(object p_FlieParams);
        uint GetItems(DataSourceCommon.ClsGetFileParam p_objFileParam);
    }
}

namespace GoogleMailDownloaderDataSource.CommonClasses
{
}

namespace GoogleMailDownloaderDataSource.Events.AggregationEvents
{
}
