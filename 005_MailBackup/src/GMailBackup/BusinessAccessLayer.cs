using System;
using System.Data;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using GMailBackup.Common;
using GMailBackup.Controlls;
using GMailBackup.Entities;
using log4net;
using PrinoVex.Archiving.Engine;

namespace GMailBackup
{
    /// <summary>
    /// The program's reads and writes of its SQLite database (the DataBase setting, beside the
    /// program) through 005's DataAccessLayer: profiles, backup history and error log. The tables
    /// are made from GMailBackup.sql when the database file does not exist yet.
    /// </summary>
    public class BusinessAccessLayer
    {
        private const string CLASSNAME = "BusinessAccessLayer";
        private const string DATEFORMAT = "yyyy-MM-dd HH:mm:ss";
        private static readonly ILog m_objLogManager = LogManager.GetLogger(CLASSNAME);
        private static readonly object m_objLock = new object();

        public delegate void OnDownloadStart();
        /// <summary>Raised when a profile backup starts; the main form then shows its progress.</summary>
        public static event OnDownloadStart DownloadStart;

        private readonly DataAccessLayer m_objDAL;

        public BusinessAccessLayer()
        {
            string strDataBase = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, System.Configuration.ConfigurationManager.AppSettings["DataBase"] ?? "GMailBackup.db");
            m_objDAL = new DataAccessLayer("Data Source=" + strDataBase + ";Version=3;", DataAccessLayer.StoreType.SQLite);
            lock (m_objLock)
            {
                if (!File.Exists(strDataBase))
                    m_objDAL.ExecuteQuery(new StringBuilder(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "GMailBackup.sql"))));
            }
        }

        /// <summary>
        /// A profile's password as the database keeps it: encrypted for the current user (the
        /// system's data protection), readable back only through decryptPassword.
        /// </summary>
        public string encryptPassword(string p_strPassword)
        {
            return Convert.ToBase64String(ProtectedData.Protect(Encoding.UTF8.GetBytes(p_strPassword), null, DataProtectionScope.CurrentUser));
        }

        /// <summary>The stored password in clear; empty when it can't be read (another user's).</summary>
        public string decryptPassword(string p_strPassword)
        {
            try
            {
                return Encoding.UTF8.GetString(ProtectedData.Unprotect(Convert.FromBase64String(p_strPassword), null, DataProtectionScope.CurrentUser));
            }
            catch (Exception ex)
            {
                m_objLogManager.Error(CLASSNAME + ":decryptPassword--->" + ex.Message + "-" + ex.StackTrace);
                return string.Empty;
            }
        }

        /// <summary>Stores a new profile: its password encrypted, the IMAP server and port of the settings.</summary>
        public bool createProfile(string p_strProfileName, string p_strUserName, string p_strPassword, bool p_bEnableSsl, string p_strDestinationFolder)
        {
            ulong l_ulId = 0;
            return m_objDAL.CreateRecord("PROFILE", Values("PROFILENAME", p_strProfileName, "SERVERTYPE", ConfigurationManager.SERVER_TYPE ?? Constants.IMAP_SERVER_NAME,
                "PORT", ConfigurationManager.PORT ?? "993", "USERNAME", p_strUserName, "PASSWORD", encryptPassword(p_strPassword), "ENABLESSL", p_bEnableSsl.ToString(),
                "DESTINATIONFOLDER", p_strDestinationFolder, "CREATIONDATE", DateTime.Now.ToString(DATEFORMAT)), null, ref l_ulId);
        }

        /// <summary>Changes a profile's name, password, SSL and folder (its account stays).</summary>
        public bool updateProfile(int p_intProfileId, string p_strProfileName, string p_strPassword, bool p_bEnableSsl, string p_strDestinationFolder)
        {
            return m_objDAL.UpdateRecord("PROFILE", Values("PROFILENAME", p_strProfileName, "PASSWORD", encryptPassword(p_strPassword),
                "ENABLESSL", p_bEnableSsl.ToString(), "DESTINATIONFOLDER", p_strDestinationFolder), null, "PROFILEID = @p0", p_intProfileId);
        }

        /// <summary>Opens a run's history row; gives its BACKUPID (0 when it could not be written).</summary>
        internal int createBackupHistory(EntBackupHistory p_objHistory)
        {
            ulong l_ulId = 0;
            m_objDAL.CreateRecord("BACKUPHISTORY", Values("PROFILEID", p_objHistory.m_profileID, "ACTIVEDIR", p_objHistory.m_activeDir, "STATUS", p_objHistory.m_status,
                "MAILCOUNT", p_objHistory.m_mailCount, "STARTTIME", p_objHistory.m_startDate.ToString(DATEFORMAT), "BACKUPTYPE", p_objHistory.m_backupType,
                "OUTPUTFORMAT", p_objHistory.m_outputFormat, "FROMDATE", p_objHistory.m_fromDate.ToString(DATEFORMAT), "TODATE", p_objHistory.m_toDate.ToString(DATEFORMAT)), null, ref l_ulId);
            return (int)l_ulId;
        }

        /// <summary>
        /// A run's saved and error counts; with a status also its end time: now when p_bEnded, else
        /// none (running again).
        /// </summary>
        public bool updateBackupHistory(int p_intBackupId, int p_intMailCount, int p_intErrorCount, string p_strStatus, bool p_bEnded)
        {
            Filter[] l_arrFields = Values("MAILCOUNT", p_intMailCount, "ERRORCOUNT", p_intErrorCount, "STATUS", p_strStatus, "ENDTIME", p_bEnded ? DateTime.Now.ToString(DATEFORMAT) : null);
            return m_objDAL.UpdateRecord("BACKUPHISTORY", p_strStatus == null ? new[] { l_arrFields[0], l_arrFields[1] } : l_arrFields, null, "BACKUPID = @p0", p_intBackupId);
        }

        /// <summary>Records a mail (or the login) that a run could not save, with the reason.</summary>
        public bool createErrorLog(int p_intBackupId, string p_strFolderName, string p_strSubject, string p_strMessage)
        {
            ulong l_ulId = 0;
            return m_objDAL.CreateRecord("ERRORLOG", Values("BACKUPID", p_intBackupId, "FOLDERNAME", p_strFolderName, "SUBJECT", p_strSubject,
                "ERRORMESSAGE", p_strMessage, "ERRORTIME", DateTime.Now.ToString(DATEFORMAT)), null, ref l_ulId);
        }

        /// <summary>
        /// Resumes the run p_intBackupId into its folder: its profile, folder and counts go to
        /// ObjectHolder, and DownloadStart shows the progress screen, which goes on from the mails saved.
        /// </summary>
        public void resumeBackup(int p_intBackupId)
        {
            DataRow l_objRun = Read("SELECT P.*, H.ACTIVEDIR, H.MAILCOUNT, H.ERRORCOUNT FROM BACKUPHISTORY H JOIN PROFILE P ON P.PROFILEID = H.PROFILEID WHERE H.BACKUPID = @p0", p_intBackupId).Tables[0].Rows[0];
            ExportManager.Hold(l_objRun);
            ObjectHolder.ISRESUME = true;
            ObjectHolder.BACKUPID = p_intBackupId;
            ObjectHolder.ACTIVEDIR = Convert.ToString(l_objRun["ACTIVEDIR"]);
            ObjectHolder.MAILSAVEDCOUNT = Convert.ToInt32(l_objRun["MAILCOUNT"]);
            ObjectHolder.ERRORCOUNT = Convert.ToInt32(l_objRun["ERRORCOUNT"]);
            DownloadStart?.Invoke();
        }

        /// <summary>
        /// Closes the current run's history row (ObjectHolder.BACKUPID) when the program ends: its end
        /// time, saved-mail count and status. Returns 1 when a running row was closed, else 0.
        /// </summary>
        public int updateLogHistoryOnFrmClosing(DateTime p_dtEndTime, int p_intMailCount, bool p_bCompleted)
        {
            try
            {
                return m_objDAL.UpdateRecord("BACKUPHISTORY", Values("ENDTIME", p_dtEndTime.ToString(DATEFORMAT), "MAILCOUNT", p_intMailCount,
                    "STATUS", p_bCompleted ? "Completed" : "Interrupted"), null, "BACKUPID = @p0 AND ENDTIME IS NULL", ObjectHolder.BACKUPID) ? 1 : 0;
            }
            catch (Exception ex)
            {
                m_objLogManager.Error(CLASSNAME + ":updateLogHistoryOnFrmClosing--->" + ex.Message + "-" + ex.StackTrace);
                return 0;
            }
        }

        /// <summary>
        /// The run's row as Report shows it: id, user, folder, status, mail count, start, end, errors,
        /// and the errors again as "Error Count" (the link column).
        /// </summary>
        public DataTable getCurrentBackupLogDetail(string p_strBackupId)
        {
            return Read("SELECT H.BACKUPID, P.USERNAME, H.ACTIVEDIR, H.STATUS, H.MAILCOUNT, H.STARTTIME, H.ENDTIME, H.ERRORCOUNT, H.ERRORCOUNT AS [Error Count] " +
                "FROM BACKUPHISTORY H LEFT JOIN PROFILE P ON P.PROFILEID = H.PROFILEID WHERE H.BACKUPID = @p0", Convert.ToInt32(p_strBackupId)).Tables[0];
        }

        /// <summary>Every run, newest first (History).</summary>
        public DataTable allBackupHistory()
        {
            return Read("SELECT H.BACKUPID, P.PROFILENAME, H.ACTIVEDIR, H.STATUS, H.MAILCOUNT, H.STARTTIME, H.ENDTIME, H.ERRORCOUNT " +
                "FROM BACKUPHISTORY H LEFT JOIN PROFILE P ON P.PROFILEID = H.PROFILEID ORDER BY H.BACKUPID DESC").Tables[0];
        }

        /// <summary>The errors of a run (FrmErrorDetails).</summary>
        public DataTable getErrorDetails(string p_strBackupId)
        {
            return Read("SELECT FOLDERNAME, SUBJECT, ERRORMESSAGE, ERRORTIME FROM ERRORLOG WHERE BACKUPID = @p0", Convert.ToInt32(p_strBackupId)).Tables[0];
        }

        public DataSet allProfileDetail()
        {
            return Read("SELECT PROFILEID, PROFILENAME, SERVERTYPE, PORT, USERNAME, PASSWORD, ENABLESSL, DESTINATIONFOLDER, CREATIONDATE FROM PROFILE");
        }

        public bool deleteProfile(int p_intProfileId)
        {
            return m_objDAL.DeleteRecord("PROFILE", "PROFILEID = @p0", p_intProfileId);
        }

        /// <summary>Name/value pairs as the DataAccessLayer's fields, whose values it sends as parameters.</summary>
        private static Filter[] Values(params object[] p_arrNameValue)
        {
            Filter[] l_arrFields = new Filter[p_arrNameValue.Length / 2];
            for (int i = 0; i < l_arrFields.Length; i++)
                l_arrFields[i] = new Filter { FieldName = (string)p_arrNameValue[2 * i], Value = p_arrNameValue[2 * i + 1] };
            return l_arrFields;
        }

        /// <summary>Runs a select whose values (@p0, @p1, ...) are sent as parameters.</summary>
        private DataSet Read(string p_strQuery, params object[] p_arrValues)
        {
            DataSet objResult = m_objDAL.ExecuteRead(new StringBuilder(p_strQuery), p_arrValues);
            if (objResult == null)
                throw new DataException(CLASSNAME + ": the database could not be read: " + p_strQuery);
            return objResult;
        }
    }
}
