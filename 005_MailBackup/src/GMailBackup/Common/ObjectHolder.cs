/*
 * Keeps backup settings, the current run's identifiers and mail summary counters in static
 * members, so any code in the process can read or set them without an instance. Three properties
 * store nothing here: they read and write the same-named static members of
 * GoogleMailDownloaderDataSource.Classes.ObjectHolder, so a value set through either class is seen
 * through both.
 */
using System;

namespace GMailBackup.Common
{
    class ObjectHolder
    {
        internal static string OUTPUTFORMAT = null;
        internal static int PROFILEID = 0;
        internal static int BACKUPID = 0;
        internal static string DOWNLOADSTARTTIME_FOLDERNAME = null;
        internal static string DOWNLOADSTARTTIME = null;
        internal static string PSTFILENAME = null;
        internal static string ACTIVEDIR = null;
        internal static string ACOUNTNAME = null;
        internal static string PROFILENAME = null;
        internal static string FROMDATE = null;
        internal static string TODATE = null;
        internal static string USERNAME = null;
        internal static string PASSWORD = null;
        internal static int PORT = 0;
        internal static bool ENABLESSL = false;

        //CSV, Server
        internal static string BACKUPTYPE = String.Empty;
        /// <summary>
        /// With no explicit values, IMPORT_FROM_CSV is 0 and IMPORT_FROM_SERVER is 1.
        /// </summary>
        public enum IMPORT_USER_TYPE
        {
            IMPORT_FROM_CSV,
            IMPORT_FROM_SERVER,
        }

        internal static string DESTINATION_FOLDER = "";

        //Mail Summary Data
        internal static int MAILDOWNLOADCOUNT = 0;
        internal static int MAILSAVEDCOUNT = 0;
        internal static int ERRORCOUNT = 0;

        internal static string CURRENTFOLDER = null;
        internal static string FINALPATH = null;
        internal static bool ERRORFORMLOADED = false;
        internal static bool ISRESUME = false;       

        /// <summary>
        /// Unlike the three properties below, this is a plain field, so its value is not shared
        /// with the downloader's holder.
        /// </summary>
        internal static bool DownloadInterval = false;
        // The mail download (008) reads these from its own ObjectHolder, to which they hand on.
        internal static bool m_bDeleteAfterDownload { get { return GoogleMailDownloaderDataSource.Classes.ObjectHolder.m_bDeleteAfterDownload; } set { GoogleMailDownloaderDataSource.Classes.ObjectHolder.m_bDeleteAfterDownload = value; } }
        internal static string strFromDate { get { return GoogleMailDownloaderDataSource.Classes.ObjectHolder.strFromDate; } set { GoogleMailDownloaderDataSource.Classes.ObjectHolder.strFromDate = value; } }
        internal static string strTodate { get { return GoogleMailDownloaderDataSource.Classes.ObjectHolder.strTodate; } set { GoogleMailDownloaderDataSource.Classes.ObjectHolder.strTodate = value; } }
        /// <summary>
        /// Stays BACKUP_TYPE.NONE until some code assigns a backup type.
        /// </summary>
        internal static BACKUP_TYPE m_objBackUpTypeHolder = BACKUP_TYPE.NONE;
    }
}
