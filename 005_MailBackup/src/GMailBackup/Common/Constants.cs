/*
 * Central, shared text and settings for a mail-backup program that connects to the IMAP server
 * named here, collected as static fields. Constants holds fixed limits, status and dialog
 * messages, and a few values copied from ConfigurationManager. ConfigurationManager reads its
 * entries from the application's appSettings section. Because Constants reads from
 * ConfigurationManager while its own static fields initialize, the configuration is read before
 * any of those derived values exist.
 */
namespace GMailBackup.Common
{
    public class Constants
    {

        #region Constants
        internal static int DOWNLOADGROUPCOUNT = 1;
        /// <summary>
        /// These demo limits pair with MSGDEMOPROFILE and MSGDEMOMAIL below, which state the same
        /// caps to the user.
        /// </summary>
        internal static int DEMOPROFILECOUNT = 5;
        internal static int DEMOMAILCOUNT = 100;
        /// <summary>
        /// An appSettings key that is absent yields null, so this maps a missing ProductName to an
        /// empty string and later string use gets "" rather than null.
        /// </summary>
        internal static string PRODUCTNAME = ConfigurationManager.PRODUCTNAME == null ? "" : ConfigurationManager.PRODUCTNAME;
        internal const string IMAP_SERVER_NAME = "imap.gmail.com";
        #endregion Constants

        #region Messages

        internal static string COMPANY_NAME = "PrinoVex";
        internal static string CONNECTING = "Connecting to GMail...";
        internal static string DOWNLOAD_MAIL_STATUS_MSG = "Downloading mails...";
        internal static string LOGIN_SUCCESS_STATUS_MSG = "Login successfull...";
        internal static string LOGIN_FAILURE_STATUS_MSG = "Login to GMail failed";
        internal static string ENTER_MANDATORY_FEILDS_MSG = "All fields marked as * are mandatory.";
        /// <summary>
        /// Static initializers run in declaration order, so CAPTION copies the already-set
        /// PRODUCTNAME; moving this line above PRODUCTNAME would leave CAPTION null.
        /// </summary>
        internal static string CAPTION = PRODUCTNAME;
        internal static string STOP_BACKUP_STATUS_MSG = "Stopping backup process...";
        /// <summary>
        /// The message ends in a trailing space and is incomplete, so a count and wording must be
        /// appended, for example 5 from DEMOPROFILECOUNT.
        /// </summary>
        internal const string MSGDEMOPROFILE = "The demo version allows you to create only ";
        internal const string MSGDEMOMAIL = "The demo version allows you to download only ";
        internal const string MSGALREADYEXIST = "Profile name already exist please enter another profile name.";
        internal const string MSGPROFILECREATEDSUCCESSFULLY = "Profile created successfully.";
        internal const string MSGPROFILEUPDATESUCCESSFULLY = "Profile updated successfully.";
        internal const string MSGENTERALLPROFILEDETAIL = "Enter all the profile details.";

        internal const string MSGENTERUNAME = "Enter username.";
        internal const string MSGENTERPWD = "Enter password.";
        /// <summary>
        /// Unlike PRODUCTNAME, this has no null guard, so it is null when ExternalProductVersion is
        /// missing from the config.
        /// </summary>
        internal static string PRODUCT_VERSION = ConfigurationManager.PRODUCTVERSION_EXTERNAL;
        internal static string INTERRUPT_BACKUP_MSG = "The Backup process was interrupted.";
        internal static string TODATEGREATERTHANFROMDATE = "Select To date greater than From date.";
        internal static string BACKUPCOMPLETED = "Backup process completed. Your backup has been saved at -> ";
        internal const string MSG_PROFILE_MUST_LESSTHAN_255C = "Profile name must be less than 255 characters.";
        internal const string MSG_FOLDER_MUST_LESSTHAN_255C = "Folder name must be less than 255 characters.";
        internal static string ZEROERRORCOUNT = "Zero error count";
        internal static string INSTANCEALREADYOPEN="A instance is already open";
        internal const string MSG_ALREADY_RUNNING = "Another instance of this application is already running.";
        internal const string MSG_UNABLE_TO_READ_CONFIG = "Unable to read the config file.";
        internal const string MSGCANCELCONFIRMATION = "Are you sure, you like to cancel ?";
    	/// <summary>
    	/// A static field that is not read-only and starts empty, so any code may overwrite it and
    	/// the value is shared process-wide.
    	/// </summary>
    	internal static string DESTNATION_FOLDER_PATH = "";
        internal const string MSG_LOGIN_SUCCESSFULL = "All test completed successfully, click OK button to continue.";
        #endregion Messages
        #region CredGenCredentials
        internal const string CHILKAT_UNLOCK_KEY = "CHILKAT_UNLOCK_KEY_PLACEHOLDER";
        #endregion CredGenCredentials

    }
    /// <summary>
    /// Each field is read once, at type initialization, so config edits made while the program runs
    /// are not seen; a missing key leaves its field null.
    /// </summary>
    internal class ConfigurationManager
    {
        internal static string PRODUCTNAME = System.Configuration.ConfigurationSettings.AppSettings["ProductName"];
        internal static string PRODUCTVERSION_EXTERNAL = System.Configuration.ConfigurationSettings.AppSettings["ExternalProductVersion"];
        internal static string PRODUCTVERSION = System.Configuration.ConfigurationSettings.AppSettings["ProductVersion"];
        internal static string BUYLINK = System.Configuration.ConfigurationSettings.AppSettings["BuyLink"];
        internal static string BUYLINK_FOR_SINGLEUSER = System.Configuration.ConfigurationSettings.AppSettings["BuyLinkForSingleUser"];
        internal static string HELPEXTENSION = System.Configuration.ConfigurationSettings.AppSettings["HelpExtension"];
        /// <summary>
        /// All entries stay raw strings, including numeric-looking ones such as Port and
        /// OutputFileSize, so no parsing or validation happens here.
        /// </summary>
        internal static string PORT=System.Configuration.ConfigurationSettings.AppSettings["Port"];
        internal static string SERVER_TYPE=System.Configuration.ConfigurationSettings.AppSettings["ServerType"];
		internal static string PRODUCTVERSION_INTERNAL=System.Configuration.ConfigurationSettings.AppSettings["InternalProductVersion"];
        internal static string BACK_UP_TYPE = System.Configuration.ConfigurationSettings.AppSettings["BackupType"];
		internal static string FILE_SIZE_LIMIT = System.Configuration.ConfigurationSettings.AppSettings["OutputFileSize"];
        internal static string RUN_OLDER_CODE = System.Configuration.ConfigurationSettings.AppSettings["RUN_OLDER_CODE"];
    }
}
