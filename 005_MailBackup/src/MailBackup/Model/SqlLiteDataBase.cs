/*
 * Wraps one SQLite connection for the mail backup model. A single shared instance, created on
 * first use, holds the History and Login table scripts and the last connection built by
 * GetConnection. Callers build a connection, open it, and then run statements through ExecuteQuery
 * or the reader methods, which map History, Login and folder rows into lists or a HistoryDetails
 * object. Several readers ignore any connection argument and use the stored m_oSQLiteConnection,
 * so GetConnection and OpenConnection must run before them. Most errors are logged through
 * MessageConst.m_ExceptionLogger and come back as false, empty lists, partly filled objects or
 * null instead of being thrown.
 */
using MailBackup.Common;
using System.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Data.SQLite;
using TORTEZA.SysMessagingItems;

namespace MailBackup.Model
{
    /// <summary>
    /// Singleton class for sqlite db operations
    /// </summary>
    class SqlLiteDataBase
    {
        #region Used dlls
        [DllImport("sqlite3.dll")]
        private static extern int sqlite3_open(string filename, out IntPtr db);
        [DllImport("sqlite3.dll")]
        private static extern int sqlite3_close(IntPtr db);
        [DllImport("sqlite3.dll")]
        private static extern int sqlite3_prepare_v2(IntPtr db, string zSql, int nByte, out IntPtr ppStmpt, IntPtr pzTail);
        [DllImport("sqlite3.dll")]
        private static extern int sqlite3_step(IntPtr stmHandle);
        [DllImport("sqlite3.dll")]
        private static extern int sqlite3_finalize(IntPtr stmHandle);
        [DllImport("sqlite3.dll")]
        private static extern string sqlite3_errmsg(IntPtr db);
        [DllImport("sqlite3.dll")]
        private static extern int sqlite3_column_count(IntPtr stmHandle);
        [DllImport("sqlite3.dll")]
        private static extern string sqlite3_column_origin_name(IntPtr stmHandle, int iCol);
        [DllImport("sqlite3.dll")]
        private static extern int sqlite3_column_type(IntPtr stmHandle, int iCol);
        [DllImport("sqlite3.dll")]
        private static extern int sqlite3_column_int(IntPtr stmHandle, int iCol);
        [DllImport("sqlite3.dll")]
        private static extern string sqlite3_column_text(IntPtr stmHandle, int iCol);
        [DllImport("sqlite3.dll")]
        private static extern double sqlite3_column_double(IntPtr stmHandle, int iCol);
        #endregion
        #region Variables
        /// <summary>
        /// Last connection built by GetConnection. GetUserNamePass, GetRecentHistory,
        /// GetFolderIdFromDB, GetSerialisePath and UpdateDateTime all run on it. It stays null
        /// until a GetConnection call succeeds, and each later call replaces it for every one of
        /// those methods.
        /// </summary>
        internal SQLiteConnection m_oSQLiteConnection;
        /// <summary>
        /// The one shared instance; GetInstance creates it on its first call.
        /// </summary>
        private static SqlLiteDataBase m_SqlLiteDataBase;
        /// <summary>
        /// Lock target for creating the instance, so threads racing through GetInstance build only
        /// one object.
        /// </summary>
        private static readonly object m_InstanceLock = new object();

        /// <summary>
        /// SQL texts kept for callers to pass to ExecuteQuery; none of the methods here run them.
        /// </summary>
        internal string m_CreateHistoryTable;
        internal string m_CreateLoginTable;
        internal string m_DeleteFromLogin;
        #endregion
        #region Constructor
        [MethodImpl(MethodImplOptions.NoInlining)]
        private SqlLiteDataBase()
        {
            this.m_oSQLiteConnection = null;
            // Readers look up these columns by name, including the spellings LastCalenderID and
            // IsCalenderSelect, so renaming a column here breaks GetRecentHistory and
            // GetSerialisePath. The "if not exists" clause lets the script run on every start
            // without failing when the table is already there.
            this.m_CreateHistoryTable =
                "create table if not exists History(Username TEXT,DestinationPath TEXT,DateTime DATETIME,Percentage INT,EmailCount INT,CalendarCount INT,ContactCount INT,DocumentCount INT,DESERIALISE TEXT,ExportType INT,LastEmailID TEXT, LastCalenderID TEXT,LastContactID TEXT,LastDocumentID TEXT,IsEmailSelect BOOL,IsCalenderSelect BOOL,IsContactSelect BOOL,IsDocumentSelect BOOL,IncrementVal FLOAT,IsDeleteAfterDownload BOOL,IsIncremental BOOL)";
                
            m_CreateLoginTable = "create table if not exists Login(Username TEXT, Password TEXT)";
            // Has no WHERE clause, so it removes every Login row.
            m_DeleteFromLogin = "delete from Login";
        }
        #endregion
        #region Functions
        /// <summary>
        /// this function will be calling to create object
        /// </summary>
        /// <returns>will return current object</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static SqlLiteDataBase GetInstance()
        {
            object oLockObject = null;
            try
            {
                // The outer check skips the lock once the instance exists. The inner check stops a
                // thread that waited on the lock from building a second instance after another
                // thread already built one.
                if (m_SqlLiteDataBase == null)
                {
                    oLockObject = m_InstanceLock;
                    lock (oLockObject)
                    {
                        if (m_SqlLiteDataBase == null)
                        {
                            m_SqlLiteDataBase = new SqlLiteDataBase();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                oLockObject = null;
            }
            return m_SqlLiteDataBase;
        }

        /// <summary>
        /// this function will be calling to genrate connection string
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public SQLiteConnection GetConnection(string p_path)
        {
            SQLiteConnection oSQLiteConnection = null;
            try
            {
                // For example, p_path C:\data\backup.db gives "Data
                // Source=C:\data\backup.db;Version=3;New=True;Compress=True;". The path is
                // inserted exactly as given.
                string connectionstring = "Data Source=" + p_path + ";" + "Version=3;" + "New=True;" + "Compress=True;";
                // The connection is not opened here. It also becomes the shared
                // m_oSQLiteConnection for the readers that take no connection argument.
                oSQLiteConnection = new SQLiteConnection(connectionstring); this.m_oSQLiteConnection = oSQLiteConnection;
            }
            catch (Exception ex)
            {
                // On failure this returns null. m_oSQLiteConnection keeps its previous value,
                // because the assignment happens only after construction succeeds.
                MessageConst.m_ExceptionLogger.LogError("SqlLiteDataBase", "GetConnection", ex);
                oSQLiteConnection = null;
            }
            return oSQLiteConnection;

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OpenConnection(SQLiteConnection p_oConn)
        {
            try
            {
                // A null connection, which GetConnection returns on failure, is skipped. Open
                // failures are logged and not thrown, so the caller gets no signal from this
                // method about whether the open worked.
                if (p_oConn != null)
                {
                    p_oConn.Open();
                }
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("SqlLiteDataBase", "OpenConnection", ex);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CloseConnection(SQLiteConnection p_oConn)
        {
            try
            {
                // Null is skipped and close failures are only logged, in the same way as
                // OpenConnection.
                if (p_oConn != null)
                {
                    p_oConn.Close();
                }
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("SqlLiteDataBase", "CloseConnection", ex);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool checkIfTableExists(string p_strTableName, SQLiteConnection p_conn)
        {
            bool exists = false;
            try
            {
                // Counts sqlite_master rows of type table with the given name, passing the name as
                // a bound parameter. The method returns false both when the table is missing and
                // when the query fails.
                string strTableCount = "SELECT count(*) FROM sqlite_master WHERE type='table' AND name=@TableName";
                SQLiteCommand sqlCommand = null;
                sqlCommand = p_conn.CreateCommand();
                sqlCommand.CommandText = strTableCount;
                sqlCommand.Parameters.AddWithValue("@TableName", p_strTableName);
                IDataReader reader = sqlCommand.ExecuteReader();
                // count(*) always yields one row, so a value above zero means the table exists.
                if (reader.Read() && Convert.ToInt64(reader[0]) > 0)
                {
                    exists = true;
                }
            }
            catch(Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("SqlLiteDataBase", " checkIfTableExists", ex);
            }
            return exists;
        }

        /// <param name="Query">             User required Sql query</param>
        /// <param name="p_conn">                 Sql connection object</param>
        /// <param name="p_Params">           Values of the query's @names</param>
        /// <returns>                      Returns bool value</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool ExecuteQuery(string Query, SQLiteConnection p_conn, params SQLiteParameter[] p_Params)
        {
            bool Success = false;
            SQLiteCommand sqlCommand = null;
            try
            {
                // Any statement text goes through ExecuteReader and the reader is never read.
                // Success here means only that executing it raised no exception.
                sqlCommand = p_conn.CreateCommand();
                sqlCommand.CommandText = Query;
                // With no params, AddRange receives an empty array, so parameterless calls work.
                // Each SQLiteParameter name must match an @name in Query.
                sqlCommand.Parameters.AddRange(p_Params);
                try
                {
                    IDataReader r = sqlCommand.ExecuteReader();
                }
                catch(SQLiteException e)
                {
                    MessageConst.m_ExceptionLogger.LogError("SqlLiteDataBase", "ExecuteQuery", e);
                    return false;
                } 
                Success = true;
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("SqlLiteDataBase", "ExecuteQuery", ex);
            }
            return Success;

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<string> GetUserNames(string Query, SQLiteConnection p_conn)
        {
            IDataReader reader = null;
            SQLiteCommand sqlCommand = null;
            List<string> lstUserNames = new List<string>();
            try
            {
                // Collects the Username column from every row, so the query must select a column
                // with that name. Any failure, including a NULL Username that fails the string
                // cast, ends the loop without logging and returns the names read so far.
                sqlCommand = p_conn.CreateCommand();
                sqlCommand.CommandText = Query;
                reader = sqlCommand.ExecuteReader();
                while (reader.Read())
                {
                    lstUserNames.Add((string)reader["Username"]);
                }
            }
            catch (Exception ex)
            {
            }
            finally
            {
                reader = null;
            }

            return lstUserNames;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<string> GetUserNamePass(string p_Query)
        {

            IDataReader reader = null;
            SQLiteCommand sqlCommand = null;
            List<string> lstUserNames = new List<string>();
            try
            {
                // Uses the shared connection, not a parameter. Only the first row is read. The
                // list then holds Username at index 0 and Password at index 1, or is empty when
                // there is no row or any error occurs.
                sqlCommand = this.m_oSQLiteConnection.CreateCommand();
                sqlCommand.CommandText = p_Query;
                reader = sqlCommand.ExecuteReader();
                if (reader.Read())
                {
                    lstUserNames.Add((string)reader["Username"]);
                    lstUserNames.Add((string)reader["Password"]);
                }
            }
            catch (Exception ex)
            {
            }
            finally
            {
                reader = null;
            }

            return lstUserNames;

        }

        /// <summary>
        /// for get recent history this function used
        /// </summary>
        /// <param name="p_Query">
        /// used to get recent history query
        /// </param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal List<History> GetRecentHistory(string p_Query)
        {
            // Stays null if the command fails before the loop, so callers must handle both null
            // and an empty list.
            List<History> RecentHistoryRecords = null;
            IDataReader reader = null;
            SQLiteCommand sqlCommand = null;
            try
            {
                sqlCommand = this.m_oSQLiteConnection.CreateCommand();
                sqlCommand.CommandText = p_Query;
                reader = sqlCommand.ExecuteReader();
                int i = 0;
                RecentHistoryRecords = new List<History>();
                while (reader.Read())
                {
                    // Adds a blank History and fills it through index i. Here i always equals the
                    // count before the add, so each row fills the entry just added.
                    RecentHistoryRecords.Add(new History());
                    RecentHistoryRecords[i].UserName = (string)reader["Username"];
                    RecentHistoryRecords[i].DestinationPath = (string)reader["DestinationPath"];
                    // These casts need the reader to return Int32 for INT columns. A mismatch
                    // throws, and the outer catch ends the whole read while keeping the rows
                    // already added.
                    RecentHistoryRecords[i].Percentage = (int)reader["Percentage"];
                    RecentHistoryRecords[i].EmailCount = (int)reader["EmailCount"];
                    RecentHistoryRecords[i].CalendarCount = (int)reader["CalendarCount"];
                    RecentHistoryRecords[i].ContactCount = (int)reader["ContactCount"];
                    RecentHistoryRecords[i].DocumentCount = (int)reader["DocumentCount"];
                    // The FLOAT column comes back from the reader as a double. It is unboxed to
                    // double first, because casting the boxed value straight to float would throw.
                    RecentHistoryRecords[i].IncrementVal = (float)(double)reader["IncrementVal"];
                    // Date and flag sit in their own try. A bad date or missing flag leaves those
                    // fields at their defaults, and the row is still kept.
                    try
                    {
                        RecentHistoryRecords[i].DateTime =
                            Convert.ToDateTime(reader["DateTime"],
                            System.Globalization.CultureInfo.InvariantCulture);
                        // Every row also writes the global Constants.IsIncremental. After the loop
                        // it holds the flag of the last row whose date and flag both read, which
                        // is the first entry after Reverse.
                        Constants.IsIncremental =
                        RecentHistoryRecords[i].IsIncremental = (bool)reader["IsIncremental"];
                    }
                    catch (Exception ex)
                    {
                    }
                    i++;
                }
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("SqlLiteDataBase", "GetRecentHistory", ex);
            }
            finally
            {
                reader = null;
            }
            if (RecentHistoryRecords != null)
            {
                // Reverses the read order. For example, rows A, B, C returned by the query come
                // back as C, B, A.
                RecentHistoryRecords.Reverse();
            }
            return RecentHistoryRecords;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal List<Folder> GetFolderIdFromDB(string p_SelectQuery, params SQLiteParameter[] p_Params)
        {
            // Null only if setup fails before the loop; otherwise a list, possibly empty.
            List<Folder> lstFolders = null;
            IDataReader reader = null;//SQLiteDataReader
            SQLiteCommand sqlCommand = null;//SQLiteCommand
            try
            {
                sqlCommand = this.m_oSQLiteConnection.CreateCommand();
                sqlCommand.CommandText = p_SelectQuery;
                sqlCommand.Parameters.AddRange(p_Params);

                reader = sqlCommand.ExecuteReader();

                int i = 0;
                lstFolders = new List<Folder>();
                while (reader.Read())
                {
                    // Rows with Status 2 are skipped. i counts only the rows kept, so
                    // lstFolders[i] always points at the Folder just added.
                    if ((int)reader["Status"] != 2)
                    {
                        lstFolders.Add(new Folder());
                        // Each nested level, FolderID and then MailboxID, is created here before
                        // its fields are set.
                        lstFolders[i].m_objFolderID = new FolderID();
                        lstFolders[i].m_objFolderID.m_strFolderID = (string)reader["FolderID"];
                        lstFolders[i].m_objFolderID.m_objMailboxId = new MailboxID();
                        lstFolders[i].m_objFolderID.m_objMailboxId.m_strMailboxID = (string)reader["MailBoxId"];
                        lstFolders[i].m_objFolderID.m_objMailboxId.m_strReaderID = (string)reader["ReaderID"];
                        lstFolders[i].m_strFolderName = (string)reader["FolderName"];
                        int status = (int)reader["Status"];
                        i++;
                    }
                }
            }
            catch (Exception ex)
            {

                MessageConst.m_ExceptionLogger.LogError("SqlLiteDataBase", "GetFolderIdFromDB", ex);
            }
            finally
            {
                reader = null;
            }

            return lstFolders;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal object GetSerialisePath(string p_SelectQuery, params SQLiteParameter[] p_Params)
        {
            IDataReader reader = null;
            SQLiteCommand sqlCommand = null;
            // The result is created before the query runs. It comes back non-null even when the
            // query fails or matches nothing, with the class defaults in any field not read. The
            // return type is object, so callers must cast it to HistoryDetails.
            HistoryDetails oHDetails = null;
            try
            {
                oHDetails = new HistoryDetails();
                sqlCommand = this.m_oSQLiteConnection.CreateCommand();
                sqlCommand.CommandText = p_SelectQuery;
                sqlCommand.Parameters.AddRange(p_Params);

                reader = sqlCommand.ExecuteReader();

                // With several matching rows, each one overwrites the fields of the previous one,
                // so the last row wins.
                while (reader.Read())
                {
                    oHDetails.m_strUserName = (string)reader["Username"];
                    oHDetails.m_strDestPath = (string)reader["DestinationPath"];
                    // Unlike GetRecentHistory, this casts DateTime directly. A value the reader
                    // does not return as DateTime throws and leaves this field and all later
                    // fields unset.
                    oHDetails.m_DateTime = (DateTime)reader["DateTime"];
                    oHDetails.m_iPer = (int)reader["Percentage"];
                    oHDetails.m_iEmailCount = (int)reader["EmailCount"];
                    oHDetails.m_iCalCount = (int)reader["CalendarCount"];
                    oHDetails.m_iContCount = (int)reader["ContactCount"];
                    oHDetails.m_iDocCount = (int)reader["DocumentCount"];
                    oHDetails.m_strDeserializePath = (string)reader["DESERIALISE"];
                    oHDetails.m_fIncrementVal = (float)(double)reader["IncrementVal"];
                    oHDetails.m_IsMailSelect = (bool)reader["IsEmailSelect"];
                    oHDetails.m_IsContactSelect = (bool)reader["IsContactSelect"];
                    // The key spelling IsCalenderSelect must match the History schema in the
                    // constructor.
                    oHDetails.m_IsCalendarSelect = (bool)reader["IsCalenderSelect"];
                    oHDetails.m_IsDocSelect = (bool)reader["IsDocumentSelect"];
                    oHDetails.m_LastCalendarId = (string)reader["LastCalenderID"];
                    oHDetails.m_LastContactId = (string)reader["LastContactID"];
                    oHDetails.m_LastDocumentId = (string)reader["LastDocumentID"];
                    oHDetails.m_LastEmailID = (string)reader["LastEmailID"];
                    oHDetails.m_ExportType = (int)reader["ExportType"];
                    oHDetails.IsIncremental = (bool)reader["IsIncremental"];
                    oHDetails.m_bIsDeleteAfterDownload = (bool)reader["IsDeleteAfterDownload"];
                    
                }
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("SqlLiteDataBase", "GetSerialisePath", ex);
            }
            finally
            {
                reader = null;
            }
            return oHDetails;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void UpdateDateTime(string p_UpdateQuery)
        {
            IDataReader reader = null;
            SQLiteCommand sqlCommand = null;
            try
            {
                // Runs any statement text on the shared connection. Nothing reports success;
                // failures are only logged.
                sqlCommand = this.m_oSQLiteConnection.CreateCommand();
                sqlCommand.CommandText = p_UpdateQuery;
                reader = sqlCommand.ExecuteReader();
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("SqlLiteDataBase", "UpdateDateTime", ex);
            }
        }
        #endregion
    }

    /// <summary>
    /// In-memory copy of one History row, filled by GetSerialisePath. Any field the read did not
    /// reach keeps the default shown here.
    /// </summary>
    class HistoryDetails
    {
        internal string m_strUserName = null;
        internal string m_strDestPath = null;
        /// <summary>
        /// With no initializer this is DateTime.MinValue until a row sets it.
        /// </summary>
        internal DateTime m_DateTime;
        internal int m_iPer = 0;
        internal int m_iEmailCount = 0;
        internal int m_iCalCount = 0;
        internal int m_iContCount = 0;
        internal int m_iDocCount = 0;
        internal string m_strDeserializePath = null;
        internal float m_fIncrementVal = 0.00f;
        internal bool m_IsMailSelect = false;
        internal bool m_IsContactSelect = false;
        internal bool m_IsCalendarSelect = false;
        internal bool m_IsDocSelect = false;
        /// <summary>
        /// The last-item IDs start as empty strings, while the path fields start as null.
        /// </summary>
        internal string m_LastEmailID = string.Empty;
        internal string m_LastCalendarId = string.Empty;
        internal string m_LastContactId = string.Empty;
        internal string m_LastDocumentId = string.Empty;
        /// <summary>
        /// Stored as an int to match the INT ExportType column, defaulting to the EML member of
        /// ExportType.
        /// </summary>
        internal int m_ExportType = (int)ExportType.EML;
        /// <summary>
        /// Copy of the History IsIncremental flag. Unlike GetRecentHistory, GetSerialisePath does
        /// not write it to Constants.IsIncremental.
        /// </summary>
        internal bool IsIncremental = false;
        internal bool m_bIsDeleteAfterDownload = false;
    }
}
