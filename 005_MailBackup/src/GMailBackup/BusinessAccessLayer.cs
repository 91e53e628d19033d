using System;
using System.Data;
using System.IO;
using System.Text;
using GMailBackup.Common;
using log4net;
using PrinoVex.Archiving.Engine;
using PrinoVex.Gadgets;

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

        /// <summary>The stored password in clear (the settings and database are plain here).</summary>
        public string decryptPassword(string p_strPassword)
        {
            return Util.Decrypt(p_strPassword, true);
        }

        /// <summary>
        /// Closes the current run's history row (ObjectHolder.BACKUPID) when the program ends: its end
        /// time, saved-mail count and status. Returns 1 when a running row was closed, else 0.
        /// </summary>
        public int updateLogHistoryOnFrmClosing(DateTime p_dtEndTime, int p_intMailCount, bool p_bCompleted)
        {
            try
            {
                return m_objDAL.UpdateRecord("BACKUPHISTORY", new[] { "ENDTIME", "MAILCOUNT", "STATUS" },
                    new[] { p_dtEndTime.ToString("yyyy-MM-dd HH:mm:ss"), p_intMailCount.ToString(), p_bCompleted ? "Completed" : "Interrupted" },
                    "BACKUPID = " + ObjectHolder.BACKUPID + " AND ENDTIME IS NULL") ? 1 : 0;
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
                "FROM BACKUPHISTORY H LEFT JOIN PROFILE P ON P.PROFILEID = H.PROFILEID WHERE H.BACKUPID = " + Convert.ToInt32(p_strBackupId)).Tables[0];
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
            return Read("SELECT FOLDERNAME, SUBJECT, ERRORMESSAGE, ERRORTIME FROM ERRORLOG WHERE BACKUPID = " + Convert.ToInt32(p_strBackupId)).Tables[0];
        }

        public DataSet allProfileDetail()
        {
            return Read("SELECT PROFILEID, PROFILENAME, SERVERTYPE, PORT, USERNAME, PASSWORD, ENABLESSL, DESTINATIONFOLDER, CREATIONDATE FROM PROFILE");
        }

        public bool deleteProfile(int p_intProfileId)
        {
            return m_objDAL.DeleteRecord("PROFILE", "PROFILEID = " + p_intProfileId);
        }

        private DataSet Read(string p_strQuery)
        {
            DataSet objResult = m_objDAL.ExecuteRead(new StringBuilder(p_strQuery));
            if (objResult == null)
                throw new DataException(CLASSNAME + ": the database could not be read: " + p_strQuery);
            return objResult;
        }
    }
}
