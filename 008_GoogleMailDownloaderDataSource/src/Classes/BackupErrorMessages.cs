namespace GoogleMailDownloaderDataSource.Classes
{
    /// <summary>The codes the connection and login events carry.</summary>
    public class BackupErrorMessages
    {
        public const int INCORRECT_USER_NAME_PASSWORD = 2;
        public const int CONNECTION_TO_THE_IMAP_SERVER = 3;
        public const int OK = 4;
    }

    /// <summary>A mail as read from the server (null when it could not be read).</summary>
    public class EmailClass
    {
        public Chilkat.Email m_objEmail;

        public EmailClass(Chilkat.Email p_objEmail)
        {
            m_objEmail = p_objEmail;
        }
    }

    /// <summary>
    /// The delete flag and date range of the mail download, shared by every user's download.
    /// GMailBackup's ObjectHolder members of the same names hand on to these.
    /// </summary>
    public static class ObjectHolder
    {
        public static bool m_bDeleteAfterDownload = false;
        public static string strFromDate = "";
        public static string strTodate = "";
    }
}
