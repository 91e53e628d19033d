using SYSLocalLibrary;

namespace MailBackup.Common
{
    /// <summary>
    /// Process-wide state of the backup screens: the string table, the chosen file-naming scheme
    /// and format flags, and the fixed message texts.
    /// </summary>
    public static class Common
    {
        #region Resources
        /// <summary>
        /// Created once by SysFrmMainViewPresenter.Init; null until then.
        /// </summary>
        public static ClassResourceManager m_ResourcesManager = null;

        public static ClassResourceManager GetResourceManager()
        {
            return m_ResourcesManager;
        }
        #endregion

        #region Format and naming
        /// <summary>
        /// Index of the file-naming scheme (0 to 15, -1 when the format has none).
        /// </summary>
        public static int Naming_Convention = 0;

        /// <summary>
        /// Last number given to a file under naming scheme 15.
        /// </summary>
        public static int AutoIncrement = 0;

        public static bool ICS = false;
        public static bool VCF = false;
        public static bool SaveAttachmentOnDisk = false;
        #endregion

        #region Status texts
        public static string DOWNLOAD_STARTED = "Connected";
        public static string DOWNLOAD_PAUSE = "Paused";
        public static string DOWNLOAD_DISCONNECT = "Disconnected";
        #endregion

        #region Messages
        public static string DEMO_LIMITAION_EXPORT_MESSAGE = "The demo version backs up only the first 100 mails.";
        public static string MESSAGE_ENTER_CREDENTIALS = "Please enter user name and password.";
        public static string MESSAGE_NO_INTERNET_CONNECTION = "No internet connection. Please check your connection and try again.";
        public static string MESSAGE_NOT_SUPPORTED_DOMAIN = "This mail domain is not supported by this product.";
        public static string MESSAGE_INVALID_CREDENTIALS = "Invalid user name or password.";
        public static string MESSAGE_UNABLE_TO_CONNECT = "Unable to connect to the mail server.";
        public static string MESSAGE_PURCHASE_TO_USE_FEATURE = "Please purchase the full version to use this feature.";
        public static string MESSAGE_DELETE_AFTER_DOWNLOAD_CONFIRMATION = "Mails will be deleted from the server after they are downloaded. Do you want to continue?";
        public static string BUY_NOW = "Buy Now";
        #endregion
    }
}
