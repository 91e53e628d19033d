/*
 * Holds settings for the IMAP connection: the product name, the host read once from the ServerType
 * app setting, an unlock key, and port 993, the standard IMAP-over-TLS port.
 */
namespace GoogleMailDownloaderDataSource.Classes
{
    class GmailBackupEngineConstants
    {
        #region Application Constants

        internal const string PRODUCT_NAME = "PrinoVex GMail Backup";
        /// <summary>The IMAP host: appSettings "ServerType", imap.gmail.com when unset.</summary>
        internal static readonly string IMAP_SERVER_NAME = System.Configuration.ConfigurationManager.AppSettings["ServerType"] ?? "imap.gmail.com";
        internal const string CHILKAT_UNLOCK_KEY = "CHILKAT_UNLOCK_KEY_PLACEHOLDER";
        internal const int IMAP_SERVER_PORT = 993;



        #endregion
    }
}
