/*
 * Holds process-wide static values shared across the application: run-state flags such as
 * exporting, pause, resume and incremental, theme images and colour, file paths, and string keys
 * for reading the writer XML. The paths are built once, when the class is first used, from the
 * directory of the running assembly, so they follow the executable's location rather than the
 * current working directory. The fields are plain mutable statics, so a flag set anywhere is seen
 * at once by every other reader.
 */
using System.Drawing;
using System.IO;
using System.Reflection;
namespace MailBackup.Common
{
    class Constants
    {
        internal static bool IsDemoVersion = true;

        internal static string WriterXMLTagName = "Writer";
        internal static bool IsExporting = false;
        internal static bool IsComplete = false;
        internal static bool TestBuild = false;
        internal static bool IsPause = false;
        internal static bool IsLogOut = false;
        internal static bool IsIncremental = false;
        internal static Product ProductName;
        internal static string UserName = null;
        internal static bool IsResume = false;
        internal static bool IsAspose = false;
        internal static bool IsContinue = false;
        internal static Image ProductBtnUncheckedImage;
        internal static Color ThemeColor;
        internal static Image StripImage;
        internal static Image CheckBoxCheckedImage;
        internal static Image CheckBoxUncheckedImage;
        internal static Image BtnBgImage;
        internal static Image ActiveCheckBoxImage;
        internal static int m_MailCount = 0;
        internal static string Domain;
        /// <summary>
        /// Built by joining strings with literal backslashes, so the result is a Windows-style
        /// path; an assembly in C:\App gives C:\App\XML\Writer.xml.
        /// </summary>
        internal static string WriterXmlFilePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\XML\\Writer.xml";

        /// <summary>
        /// Same pattern as the writer path, so the database file is expected to sit next to the
        /// executable.
        /// </summary>
        internal static string DatabasePath = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\SqlDataBase.db";

        #region Year
        /// <summary>
        /// Month names are all lowercase, so input compared against them must be lowercased first
        /// or compared case-insensitively.
        /// </summary>
        public static string January = "january";
        public static string February = "february";
        public static string March = "march";
        public static string April = "april";
        public static string May = "may";
        public static string June = "june";
        public static string July = "july";
        public static string August = "august";
        public static string September = "september";
        public static string October = "october";
        public static string November = "november";
        public static string December = "december";
        #endregion

        #region HashTables
        #region M2M
        #region Other Reader Objects
        /// <summary>
        /// Starts as null, so a Hashtable must be assigned before anything is stored in it or read
        /// from it.
        /// </summary>
        public static System.Collections.Hashtable m_HTUserNameNReaderObj = null;
        #endregion
        #endregion
        #endregion
        internal static string OutlookMustXMLFilePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\XML\\OutlookMust.xml";



        /// <summary>
        /// The value of each key is the same text as its field name.
        /// </summary>
        internal static class RdrWriXMlAttributes
        {
            internal static string Name = "Name";
            internal static string Extensions = "Extensions";
            internal static string Dll = "Dll";
            internal static string ClassName = "ClassName";
        }

        internal static class WriterName
        {
            internal static string PSTWriter = "PST";
            internal static string MSGWriter = "MSG";
            internal static string MBOXWriter = "MBOX";
            internal static string PDFWriter = "PDF";
            internal static string REDEWriter = "REDEMPTION";
        }

        /// <summary>
        /// Used as a Windows path separator when building paths by concatenation.
        /// </summary>
        internal static string BACKSLASH = "\\";

        /// <summary>
        /// Reader result codes that the model compares; the values are those of the reader's
        /// ErrorCode_Messages.
        /// </summary>
        internal enum ErrorCode
        {
            /// <summary>
            /// The values are explicit and not consecutive (2, 5, 6), so each must keep matching
            /// its counterpart, and any new member needs its own explicit value rather than relying
            /// on the next number.
            /// </summary>
            TaskCompleted = 2,
            UserAbort = 5,
            MailDownloadLimtExceeded = 6
        }

        internal static string DocumentFolderName = "Documents";
        internal static string ContactFolderName = "Contacts";
        internal static string CalendarFolderName = "Calendar";
    }
}
