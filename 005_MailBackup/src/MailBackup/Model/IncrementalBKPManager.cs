/*
 * Keeps an SQLite record of which mail UIDs an incremental backup has already written, per folder
 * and per output format. Callers create the file with CreateDatabase, build the connection with
 * GetConnection and open it with OpenConnection. They then make the FolderPath table and one UID
 * table per WriterType before inserting or reading, and every query runs through the one shared
 * connection. Each method logs its exceptions through MessageConst and returns normally, so a
 * failure shows up only as a missing row or an empty list.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using MailBackup.Common;

namespace MailBackup.Model
{
    /// <summary>
    /// The SQLite store of an incremental backup: the folder paths in FolderPath, and per output
    /// format (WriterType) the UIDs of the mails already saved from each folder, in
    /// "UID_&lt;format&gt;", so a later run can skip them.
    /// </summary>
    internal class IncrementalBKPManager
    {
        #region Variables
        /// <summary>
        /// Null until GetConnection runs; any query before then throws inside its try block and is
        /// only logged.
        /// </summary>
        private SQLiteConnection m_oSQLiteConnection = null;
        // Writer and reader threads share the one connection.
        private readonly object m_objLock = new object();
        #endregion

        #region Methods
        /// <summary>
        /// Creates "&lt;name&gt;.db" in the folder when it is missing; returns its path.
        /// </summary>
        internal string CreateDatabase(string p_strDBName, string p_strFolderPath)
        {
            // For example, name "Backup" in folder "C:\Out" gives "C:\Out\Backup.db".
            string strDBPath = Path.Combine(p_strFolderPath, p_strDBName + ".db");
            try
            {
                // An existing file is kept as it is, so a later run reuses the UIDs saved by
                // earlier runs.
                if (!File.Exists(strDBPath))
                    SQLiteConnection.CreateFile(strDBPath);
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("IncrementalBKPManager", "CreateDatabase", ex);
            }
            // The path comes back even when CreateFile failed, so the caller cannot tell from it
            // whether the file exists.
            return strDBPath;
        }

        internal void GetConnection(string p_strDBPath)
        {
            try
            {
                // Only builds the connection object; OpenConnection must follow before any query.
                m_oSQLiteConnection = new SQLiteConnection("Data Source=" + p_strDBPath + ";Version=3;");
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("IncrementalBKPManager", "GetConnection", ex);
            }
        }

        internal void OpenConnection()
        {
            try
            {
                // Calling it again on an open connection does nothing.
                if (m_oSQLiteConnection != null && m_oSQLiteConnection.State != System.Data.ConnectionState.Open)
                    m_oSQLiteConnection.Open();
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("IncrementalBKPManager", "OpenConnection", ex);
            }
        }

        internal void createFolderPathTable()
        {
            // The UNIQUE constraint on FolderPath lets InsertFolderTableRecords use "insert or
            // ignore", so each path is stored only once.
            ExecuteNonQuery("create table if not exists FolderPath(FolderPathID INTEGER PRIMARY KEY AUTOINCREMENT, FolderPath TEXT UNIQUE)", null);
        }

        internal void createUIDTables()
        {
            // One table per enum member, five in all, for example "UID_EML" and "UID_MBOX".
            foreach (WriterType enmType in Enum.GetValues(typeof(WriterType)))
                ExecuteNonQuery("create table if not exists " + GetUIDTableName(enmType) + "(FolderPathID INTEGER, UID TEXT, UNIQUE(FolderPathID, UID))", null);
        }

        /// <summary>
        /// Stores each folder path (key) and mail UID (value) for the format.
        /// </summary>
        internal void InsertFolderTableRecords(Dictionary<string, string> p_DicFolderPathUID, WriterType p_enmWriterType)
        {
            try
            {
                foreach (KeyValuePair<string, string> objEntry in p_DicFolderPathUID)
                {
                    // An entry with a null or empty UID stores nothing, not even its folder path.
                    if (string.IsNullOrEmpty(objEntry.Value))
                        continue;
                    // The path row has to exist first, because the UID insert gets its
                    // FolderPathID by selecting on the path.
                    ExecuteNonQuery("insert or ignore into FolderPath(FolderPath) values(@FolderPath)", objEntry.Key);
                    lock (m_objLock)
                    {
                        using (SQLiteCommand objCommand = m_oSQLiteConnection.CreateCommand())
                        {
                            // The UNIQUE(FolderPathID, UID) pair together with "or ignore" turns a
                            // repeated UID for the same folder into a no-op rather than an error.
                            objCommand.CommandText = "insert or ignore into " + GetUIDTableName(p_enmWriterType) +
                                "(FolderPathID, UID) select FolderPathID, @UID from FolderPath where FolderPath=@FolderPath";
                            objCommand.Parameters.AddWithValue("@UID", objEntry.Value);
                            objCommand.Parameters.AddWithValue("@FolderPath", objEntry.Key);
                            objCommand.ExecuteNonQuery();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("IncrementalBKPManager", "InsertFolderTableRecords", ex);
            }
        }

        /// <summary>
        /// The UIDs saved before from the folder in the format; empty when there are none.
        /// </summary>
        internal List<string> GetGivenFolderPathUIDs(string p_strFolderPath, WriterType p_enmWriterType)
        {
            List<string> lstUIDs = new List<string>();
            try
            {
                lock (m_objLock)
                {
                    using (SQLiteCommand objCommand = m_oSQLiteConnection.CreateCommand())
                    {
                        // The join maps the path to its FolderPathID, so a folder that was never
                        // inserted yields no rows and an empty list.
                        objCommand.CommandText = "select u.UID from " + GetUIDTableName(p_enmWriterType) +
                            " u join FolderPath f on f.FolderPathID = u.FolderPathID where f.FolderPath=@FolderPath";
                        objCommand.Parameters.AddWithValue("@FolderPath", p_strFolderPath);
                        using (SQLiteDataReader objReader = objCommand.ExecuteReader())
                        {
                            while (objReader.Read())
                                lstUIDs.Add(objReader.GetString(0));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("IncrementalBKPManager", "GetGivenFolderPathUIDs", ex);
            }
            // On an error the list holds whatever rows were read before it.
            return lstUIDs;
        }

        private static string GetUIDTableName(WriterType p_enmWriterType)
        {
            return "UID_" + p_enmWriterType.ToString();
        }

        private void ExecuteNonQuery(string p_strQuery, string p_strFolderPath)
        {
            try
            {
                lock (m_objLock)
                {
                    using (SQLiteCommand objCommand = m_oSQLiteConnection.CreateCommand())
                    {
                        objCommand.CommandText = p_strQuery;
                        if (p_strFolderPath != null)
                            objCommand.Parameters.AddWithValue("@FolderPath", p_strFolderPath);
                        objCommand.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("IncrementalBKPManager", "ExecuteNonQuery", ex);
            }
        }
        #endregion
    }
}
