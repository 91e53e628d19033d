using System.Configuration;

namespace MailBackup.Common
{
    /// <summary>
    /// Settings read from the program's .config file by SysFrmMainViewPresenter.ReadAppSetting.
    /// </summary>
    public static class AppSettings
    {
        public static string AppLanguage;
        public static string Company;
        public static string Product;
        public static string ProductTitle;
        public static string Version;
        public static string VersionSequence;
        public static string ProductWebsite;
        public static string BuyWebsite;
        public static string HelpWebsite;
        public static string SupportWebsite;
        public static string Username;
        /// <summary>IMAP host ("ServerType" setting).</summary>
        public static string ImapServerName;
        /// <summary>IMAP port ("Port" setting), as text.</summary>
        public static string PortNumber;
        /// <summary>Host whose name lookup tells that the network is up ("ConnectionCheckHost" in appSettings).</summary>
        public static string ConnectionCheckHost => ConfigurationManager.AppSettings["ConnectionCheckHost"] ?? "www.google.com";
    }
}
