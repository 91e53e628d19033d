/*
 * Shared static state for the data source: two log4net loggers fetched by name, a folder-error key
 * string, a destination path and a file size limit string.
 */
using log4net;

namespace GoogleMailDownloaderDataSource.Classes
{
    class MessageClass
    {
        public static ILog m_objLogFile = log4net.LogManager.GetLogger("ErrorWarming");
        public static ILog m_objAppLogFile = log4net.LogManager.GetLogger("AppLog");
        public static string FOLDERERROR="FolderError";

        public static string sDestination;
        public static string FILE_SIZE_LIMIT = string.Empty;

    }
}
