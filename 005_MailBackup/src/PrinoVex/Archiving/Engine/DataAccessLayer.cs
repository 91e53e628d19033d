/*
 * Builds SQL text for inserts, updates, deletes, selects and filter clauses, and runs it against
 * one of five database providers chosen by the StoreType given at construction. The private
 * factories getConnection, getCommand and getDataAdapter all switch on that same type, so a
 * connection, its command and its adapter come from one provider as long as DatabaseType is not
 * changed between the calls. Values are written into the statement text as literals. getDataTypes
 * reads a map from column name to .NET type name, and GetEncodedValue and prepareFilter use that
 * map to choose quoting, number formatting and date delimiters. Every execute path opens its own
 * connection, runs its work and closes the connection in a finally block. Failures are logged
 * through the shared static logger and reported as false, null or an empty result, except in the
 * string-array insert builder and utf8Encoding, which rethrow after logging.
 */
using System;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Specialized;
using System.Data.OleDb;
using System.Data.OracleClient;
using System.Data.SQLite;
using MySqlConnector;
using log4net;
using PrinoVex.Archiving.Engine;


namespace PrinoVex.Archiving.Engine
{
    /// <summary>
    /// This Class Helps in all DataBase Operations 
    /// </summary>
    public partial class DataAccessLayer
    {
        /// <summary>
        /// Static, so every DataAccessLayer instance writes to the same "DAL_Logger" logger. Every
        /// catch block in the class reports through it, usually with the method name, the stack
        /// trace and the message.
        /// </summary>
        public  static ILog m_objLogFile = LogManager.GetLogger("DAL_Logger"); 

        /// <summary>
        /// Selects the ADO.NET provider classes that each factory method creates. It also selects
        /// the dialect differences handled inline, such as TOP versus LIMIT and the #...# date
        /// literals used for MSAccess.
        /// </summary>
        public enum StoreType
        {
            SqlServer,
            Oracle,
            SQLite,
            MSAccess,
            MySQL
        }

         #region Private Variable Declarations

        /// <summary>
        /// The SQLite default only matters until the constructor runs, because the constructor
        /// always overwrites it.
        /// </summary>
        private StoreType m_DatabaseType = StoreType.SQLite;
       private string m_ConnectionString = null;

        #endregion

        #region Class Constructors Destructors

        /// <summary>
        /// Fields Declaration And Initialization
        /// </summary>
        public DataAccessLayer(string ConnectString, StoreType Database)
        {
            // The connection string is kept as given and passed unchanged to whichever provider
            // connection is created later. It must therefore suit the provider named by Database.
            m_ConnectionString = ConnectString;
            m_DatabaseType = Database;
            // log4net is configured from the application configuration only when a "log4net"
            // section exists. Each new instance reruns this configuration.
            if (System.Configuration.ConfigurationManager.GetSection("log4net") != null)
                log4net.Config.XmlConfigurator.Configure();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Property for getting or setting  database type
        /// </summary>
        public StoreType DatabaseType
        {
            get { return m_DatabaseType; }
            // Changing the type after construction switches the provider for all later calls while
            // the connection string stays the same, so the two must be changed together.
            set { m_DatabaseType = value; }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Returns Proper connection objects based on Database type
        /// </summary>
        /// <returns>connection object</returns>
        private IDbConnection getConnection()
        {
            try
            {
                IDbConnection connection = null;
                // Only creates the connection and never opens it. Callers open it, and their
                // finally blocks close it. An enum value outside the five cases leaves connection
                // null.
                switch (m_DatabaseType)
                {
                    case StoreType.SqlServer:
                        connection = new SqlConnection(m_ConnectionString);
                        break;
                    case StoreType.SQLite:
                        connection = new SQLiteConnection(m_ConnectionString);
                        break;
                    case StoreType.Oracle:
                        connection = new OracleConnection(m_ConnectionString);
                        break;
                    case StoreType.MSAccess:
                        connection = new OleDbConnection(m_ConnectionString);
                        break;
                    case StoreType.MySQL:
                        connection = new MySqlConnection(m_ConnectionString);
                        break;
                }
                // A provider constructor can throw on a malformed connection string. That is
                // logged here and null is returned, and the caller's next step then throws inside
                // the caller's own try block.
                return connection;
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(DateTime.Now.ToString() + " DataAccessLayer    ->  getConnection    ->  " + ex.StackTrace + Environment.NewLine + ex.Message);
            }
            return null;
        }

        /// <summary>
        /// Returns Proper Command object based on Database Type
        /// </summary>
        /// <param name="CmdText">Command Text</param>
        /// <param name="Connection">Connection Object</param>
        /// <returns>Command object</returns>
        private IDbCommand getCommand(string CmdText, IDbConnection Connection)
        {
            try
            {
                IDbCommand command = null;
                // The casts below assume Connection came from getConnection under the same
                // m_DatabaseType. If the type changed in between, the cast throws
                // InvalidCastException, which is logged, and null is returned.
                switch (m_DatabaseType)
                {
                    case StoreType.SqlServer:
                        command = new SqlCommand(CmdText, (SqlConnection)Connection);
                        break;
                    case StoreType.SQLite:
                        command = new SQLiteCommand(CmdText, (SQLiteConnection)Connection);
                        break;
                    case StoreType.Oracle:
                        command = new OracleCommand(CmdText, (OracleConnection)Connection);
                        break;
                    case StoreType.MSAccess:
                        command = new OleDbCommand(CmdText, (OleDbConnection)Connection);
                        break;
                    case StoreType.MySQL:
                        command = new MySqlCommand(CmdText, (MySqlConnection)Connection);
                        break;
                }
                return command;
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(DateTime.Now.ToString() + " DataAccessLayer    ->  getCommand    ->  " + ex.StackTrace + Environment.NewLine + ex.Message);
            }
            return null;
        }

        /// <summary>
        /// Returns Proper Data Adapter object based on Database type
        /// </summary>
        /// <param name="command">Command Object</param>
        /// <returns>DataAdapter object</returns>
        private IDataAdapter getDataAdapter(IDbCommand command)
        {
            try
            {
                IDataAdapter dataAdapter = null;
                // The command passed in must be the provider-specific type created by getCommand
                // under the current m_DatabaseType, or the cast fails and null is returned.
                switch (m_DatabaseType)
                {
                    case StoreType.SqlServer:
                        dataAdapter = new SqlDataAdapter((SqlCommand)command);
                        break;
                    case StoreType.SQLite:
                        dataAdapter = new SQLiteDataAdapter((SQLiteCommand)command);
                        break;
                    case StoreType.Oracle:
                        dataAdapter = new OracleDataAdapter((OracleCommand)command);
                        break;
                    case StoreType.MSAccess:
                        dataAdapter = new OleDbDataAdapter((OleDbCommand)command);
                        break;
                    case StoreType.MySQL:
                        dataAdapter = new MySqlDataAdapter((MySqlCommand)command);
                        break;
                }
                return dataAdapter;
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(DateTime.Now.ToString() + " DataAccessLayer    ->  getDataAdapter    ->  " + ex.StackTrace + Environment.NewLine + ex.Message);
            }
            return null;
        }

        /// <summary>
        /// CreateRecord(If the boolean result is true )
        /// </summary>
        /// <param name="tableName">TableName</param>
        /// <param name="fields">Field Names</param>
        /// <param name="data">Data</param>
        /// <returns>True On Success</returns>
        public bool CreateRecord(string tableName, string[] fields, string[] data)
        {
            try
            {
                // PrepareInsertQuery rethrows its exceptions, so a bad field or data array is
                // logged twice: once there and once here. The result is then false.
                StringBuilder query = PrepareInsertQuery(tableName, fields, data);
                return ExecuteQuery(query);
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(DateTime.Now.ToString() + " DataAccessLayer    ->  CreateRecord    ->  " + ex.StackTrace + Environment.NewLine + ex.Message);
            }
            return false;
        }

        /// <summary>
        /// Prepares the insert query
        /// </summary>
        /// <param name="tableName">Table Name</param>
        /// <param name="fields">Field Names</param>
        /// <param name="data">Data</param>
        /// <returns>Query</returns>
        public System.Text.StringBuilder PrepareInsertQuery(string tableName, string[] fields, string[] data)
        {
            // Builds "INSERT INTO TABLE([f1],[f2]) values(v1,v2)". fields and data are paired by
            // index, so data must be at least as long as fields, or an IndexOutOfRangeException is
            // logged and rethrown.
            StringBuilder query = new StringBuilder(100);
            try
            {
                int intData;
                string strfields = null ;
                string strData = null;
                // An empty fields array leaves strfields null, so the Substring call below throws.
                // That exception is logged and rethrown.
                for (int intIndex = 0; intIndex < fields.Length; intIndex++)
                {
                    // Each field name is wrapped in square brackets with a trailing comma, and the
                    // last comma is cut off after the loop.
                    strfields = strfields + "[" + fields[intIndex] + "],";

                    // Any value that parses as Int32 under the current culture is written
                    // unquoted, exactly as given. For example, "42" and "-3" stay bare, while
                    // "3.5" or "99999999999" fail to parse and are quoted as text.
                    if (Int32.TryParse(data[intIndex], out intData))
                        strData = strData + data[intIndex] + ",";
                    else
                    {
                        // A null data entry fails TryParse and ends up as a quoted empty literal.
                        // Single quotes in text are doubled, so O'Neil becomes 'O''Neil'.
                        string strVal = null;
                        if (data[intIndex] != null)
                            strVal = Convert.ToString(data[intIndex]).Replace("'", "''");
                        strData = strData + "'" + strVal + "' ,";
                    }
                }
                // Worked example: with table "Email", fields {"Name","Size"} and data
                // {"O'Neil","42"}, strfields is "[Name],[Size]," and strData is "'O''Neil' ,42,".
                // Both lose their last comma, giving INSERT INTO EMAIL([Name],[Size])
                // values('O''Neil' ,42).
                strfields = strfields.Substring(0, strfields.Length - 1);
                strfields = strfields + ") values(";
                strData = strData.Substring(0, strData.Length - 1);
                // The table name is upper-cased in this builder, unlike the Filter-based insert
                // builder below.
                query.Append("INSERT INTO " + tableName.ToUpper() + "(");
                query.Append(strfields + strData + ")");
                return query;
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(DateTime.Now.ToString() + " DataAccessLayer    ->  prepareInsertQuery    ->  " + ex.StackTrace + Environment.NewLine + ex.Message);
                throw ex;
            }
        }

        /// <summary>
        /// Encodes the email and folder path chars to utf-8 
        /// </summary>
        /// <param name="data">Data</param>
        /// <param name="i">Index</param>
        private void utf8Encoding(string[] data, int i)
        {
            try
            {
                // Null and empty entries are left untouched.
                if (data[i] == "" || data[i] == null)
                    return;
                else
                {
                    // Encoding to UTF-8 bytes and decoding again returns the same text for a
                    // well-formed string. An unpaired surrogate comes back as the U+FFFD
                    // replacement character. The array entry is replaced in place, so the caller
                    // sees the change.
                    byte[] Enc_data = Encoding.UTF8.GetBytes(data[i]);
                    data[i] = Encoding.UTF8.GetString(Enc_data);
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(DateTime.Now.ToString() + " DataAccessLayer    ->  utf8Encoding    ->  " + ex.StackTrace + Environment.NewLine + ex.Message);
                throw ex; 
            }
        }

        /// <summary>
        /// Update Record based on filter
        /// </summary>
        /// <param name="tableName">TableName</param>
        /// <param name="fields">Field Names</param>
        /// <param name="data">Data</param>
        /// <param name="p_ConditionExpression">Condition Expression</param>
        /// <returns>True On Success</returns>
        public bool UpdateRecord(string tableName, string[] fields, string[] data, string p_ConditionExpression)
        {
            StringBuilder sbQuery = null;
            try
            {
                // If PrepareUpdateQuery fails it returns null. ExecuteQuery then throws on
                // null.ToString inside its own try block, logs the error and returns false.
                sbQuery = PrepareUpdateQuery(tableName, fields, data, p_ConditionExpression);
                return ExecuteQuery(sbQuery);
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(DateTime.Now.ToString() + " DataAccessLayer    ->  UpdateRecord    ->  " + ex.StackTrace + Environment.NewLine + ex.Message + Environment.NewLine + sbQuery);
            }
            return false;
        }


        /// <summary>
        /// Opens a fresh connection, runs one non-query statement and always closes the connection.
        /// The result is true only when the provider reports at least one affected row.
        /// </summary>
        public bool ExecuteQuery(StringBuilder query)
        {
            IDbConnection connection = null;
            IDbCommand command = null;
            try
            {
                // If getConnection or getCommand returns null, the next call throws
                // NullReferenceException. It is caught below, and the method returns false.
                connection = getConnection();
                command = getCommand(query.ToString(), connection);
                // The command is built before the connection is opened. This works because the
                // command only keeps a reference to the connection until ExecuteNonQuery runs.
                connection.Open();
                
                if (command.ExecuteNonQuery() > 0)
                    return true ;
                else
                    return false;
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(" DataAccessLayer    ->  ExecuteQuery    ->  " + ex.StackTrace + Environment.NewLine + ex.Message + Environment.NewLine + query);
            }
            finally
            {
                // Closing only an open connection keeps the finally block from failing when Open
                // itself threw or the connection was never created.
                if (connection != null && connection.State == ConnectionState.Open)
                    connection.Close();
            }
            return false ;
        }

        /// <summary>
        ///  Update Record based on filter
        /// </summary>
        /// <param name="tableName">TableName</param>
        /// <param name="fields">Field Names</param>
        /// <param name="data">Data</param>
        /// <param name="colName">Column Name</param>
        /// <param name="id">Id</param>
        /// <returns>TrueOn Success</returns>
        public bool UpdateRecord(string tableName, string[] fields, string[] data, string colName, string id)
        {
            StringBuilder sbQuery = null;
            try
            {
                sbQuery = PrepareUpdateQuery(tableName, fields, data, colName, id);
                return ExecuteQuery(sbQuery);
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(DateTime.Now.ToString() + " DataAccessLayer    ->  UpdateRecord    ->  " + ex.StackTrace + Environment.NewLine + ex.Message + Environment.NewLine + sbQuery);
            }
            return false;
        }

        /// <summary>
        /// Prepares the update query
        /// </summary>
        /// <param name="tableName">Table Name</param>
        /// <param name="fields">Field Names</param>
        /// <param name="data">Data</param>
        /// <param name="colName">Column Name</param>
        /// <param name="id">Id</param>
        /// <returns>Query</returns>
        public System.Text.StringBuilder PrepareUpdateQuery(string tableName, string[] fields, string[] data, string colName, string id)
        {
            StringBuilder query = new StringBuilder(100);
            try
            {
                // Produces "UPDATE TABLE SET f1 =  v1  ,f2 = 'v2' ," and then drops the final
                // comma. Unlike the insert builder, field names are not bracketed here.
                query.Append("UPDATE " + tableName.ToUpper() + " SET ");

                int intData;
                // Int32-parsable values stay bare and all others are quoted with single quotes
                // doubled. A null data entry skips TryParse's true branch and throws on Replace,
                // which leads to the null return below.
                for (int intIndex = 0; intIndex < fields.Length; intIndex++)
                    if (Int32.TryParse(data[intIndex], out intData))
                        query.Append(fields[intIndex] + " =  " + data[intIndex] + "  ,");
                    else
                        query.Append(fields[intIndex] + " = '" + data[intIndex].Replace("'", "''").Replace("\0" , "\\0") + "' ,");

                // The text is copied into a fresh builder minus its last character, which is the
                // trailing comma of the final assignment. With an empty fields array that
                // character is the space after SET.
                string strTmpState = query.ToString();
                query = new StringBuilder("");
                query.Append(strTmpState.Substring(0, strTmpState.Length - 1));
                // Worked example: fields {"Status"}, data {"5"}, colName "ID" and id "12" give
                // UPDATE EMAIL SET Status =  5   WHERE ID=12. With a null id no WHERE is added, so
                // every row of the table is updated. The id text is appended unquoted.
                if (id != null)
                {
                    query.Append(" WHERE ");
                    query.Append(colName);
                    query.Append("=");
                    query.Append(id);
                }
                return query;
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(DateTime.Now.ToString() + " DataAccessLayer    ->  PrepareUpdateQuery    ->  " + ex.StackTrace + Environment.NewLine + ex.Message);
                // Returning null rather than rethrowing leaves the failure for UpdateRecord to
                // report through ExecuteQuery.
                return null;
            }
        }

        /// <summary>
        /// CreateRecord
        /// </summary>
        /// <param name="tableName">TableName</param>
        /// <param name="filters">filters</param>
        /// <param name="ColumnDataTypes">ColumnDataTypes</param>
        /// <returns>True On Success</returns>
        public bool CreateRecord(string tableName, Filter[] filters, ListDictionary ColumnDataTypes, out Int32 id)
        {
            // id is set to 0 up front, so callers see 0 whenever the insert or the identity read
            // fails.
            id = 0;
            try
            {
                StringBuilder query = PrepareInsertQuery(tableName, filters, ColumnDataTypes);
                return ExecuteQuery(query, out id);
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(DateTime.Now.ToString() + " DataAccessLayer    ->  CreateRecord    ->  " + ex.StackTrace + Environment.NewLine + ex.Message);
            }
            return false;
        }

        /// <summary>
        /// CreateRecord
        /// </summary>
        /// <param name="tableName">TableName</param>
        /// <param name="filters">filters</param>
        /// <param name="ColumnDataTypes">ColumnDataTypes</param>
        /// <returns>True On Success</returns>
        public bool CreateRecord(string tableName, Filter[] filters, ListDictionary ColumnDataTypes)
        {
            // l_Id only receives the value from the ref overload and is not used afterwards. For
            // MySQL the call and its result are handed to that overload, and the code below runs
            // only for the other stores.
            ulong l_Id = 0;
            if (m_DatabaseType == StoreType.MySQL)
                return CreateRecord(tableName, filters, ColumnDataTypes, ref l_Id);
            try
            {
                StringBuilder query = PrepareInsertQuery(tableName, filters, ColumnDataTypes);
                return ExecuteQuery(query);
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(DateTime.Now.ToString() + " DataAccessLayer    ->  CreateRecord    ->  " + ex.StackTrace + Environment.NewLine + ex.Message);
            }
            return false;
        }

        /// <summary>
        /// Prepares the insert query
        /// </summary>
        /// <param name="tableName">Table Name</param>
        /// <param name="filters">Filters</param>
        /// <param name="ColumnDataTypes">Column Data Type</param>
        /// <returns>Query</returns>
        public System.Text.StringBuilder PrepareInsertQuery(string tableName, Filter[] filters, ListDictionary ColumnDataTypes)
        {
            // Builds "INSERT INTO table(f1,f2) VALUES(v1,v2)". The table name keeps its case and
            // field names are not bracketed. ColumnDataTypes is normally the map returned by
            // getDataTypes for the same table.
            StringBuilder query = new StringBuilder();
            string strQuery = "";
            string strFields = "";
            string strFields1 = "";
            string strVals = "";
            try
            {
                foreach (Filter fltr in filters)
                {
                    try
                    {
                        // The field name is appended before its value is encoded. GetEncodedValue
                        // catches its own errors and returns null, and that null becomes an empty
                        // slot between commas.
                        strFields1 = strFields1 + fltr.FieldName + ",";
                        string strVal = GetEncodedValue(ColumnDataTypes, fltr.FieldName, fltr.Value);
                        strVals = strVals + strVal + ",";
                    }
                    catch (Exception ex)
                    {
                        m_objLogFile.Error(DateTime.Now.ToString() + " DataAccessLayer    ->  PrepareInsertQuery    ->  " + ex.StackTrace + Environment.NewLine + ex.Message);
                    }
                }
                // TrimEnd removes every trailing comma, not only the last one.
                strFields = strFields1.TrimEnd(',');
                strVals = strVals.TrimEnd(',');
                strQuery = "INSERT INTO " + tableName + "(" + strFields + ") VALUES(" + strVals + ")";
                // NUL characters are replaced across the whole statement, including field names,
                // as backslash followed by 0.
                strQuery = strQuery.Replace("\0", "\\0");
                query.Append(strQuery);
            }
            catch (Exception ex)
            {
                // On failure, for example a null filters array, the builder is returned empty or
                // partly filled. ExecuteQuery then fails on the provider side and returns false.
                m_objLogFile.Error(DateTime.Now.ToString() + " DataAccessLayer    ->  PrepareInsertQuery    ->  " + ex.StackTrace + Environment.NewLine + ex.Message);
            }
            return query;
        }

        /// <summary>
        /// Turns one value into its SQL literal according to the .NET type name stored for the
        /// field in ColumnDataTypes.
        /// </summary>
        private string GetEncodedValue(ListDictionary ColumnDataTypes, string vFieldName, object vFieldValue)
        {
            string strVal = null;
            try
            {
                // A null value becomes the bare keyword null, whatever the column type.
                if (vFieldValue == null)
                    strVal = "null";
                else
                {
                    // ListDictionary compares keys case-sensitively, so the field name must match
                    // the column name exactly as getDataTypes stored it. An unknown field gives a
                    // null type name and falls to the quoted default.
                    string strDataType = (string)ColumnDataTypes[vFieldName];
                    switch (strDataType)
                    {
                        case "System.String":
                            {
                                // This null check never fails, since null values were handled
                                // above. Quotes are doubled before the value is wrapped.
                                if (vFieldValue != null)
                                    strVal = Convert.ToString(vFieldValue).Replace("'", "''");
                                strVal = "'" + strVal + "'";
                                break;
                            }
                        case "System.DateTime":
                            {
                                switch (DatabaseType)
                                {
                                    case StoreType.MSAccess:
                                        // Access takes dates between # signs. The date is
                                        // formatted with the current culture's default pattern.
                                        // Other stores get the value's own string form in single
                                        // quotes.
                                        strVal = "#" + Convert.ToDateTime(vFieldValue).ToString() + "#";
                                        break;
                                    default:
                                        strVal = "'" + Convert.ToString(vFieldValue).Replace("'", "''") + "'";
                                        break;
                                }
                                break;
                            }
                        case "System.Int32":
                            {
                                // Convert.ToInt32 accepts numeric strings and other numeric types.
                                // A value it cannot convert throws, which is logged, and strVal
                                // stays null.
                                strVal = Convert.ToInt32(vFieldValue).ToString();
                                break;
                            }
                        case "System.Double":
                            {
                                // The invariant culture keeps the decimal point a dot, so 2.5 is
                                // written as 2.5 even where the current culture uses a comma.
                                strVal = Convert.ToDouble(vFieldValue).ToString(System.Globalization.CultureInfo.InvariantCulture);
                                break;
                            }
                        default:
                            // Booleans, other numeric types and any unmapped column are written as
                            // quoted text with doubled single quotes.
                            strVal = "'" + Convert.ToString(vFieldValue).Replace("'", "''") + "'";
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(DateTime.Now.ToString() + " DataAccessLayer    ->  GetEncodedValue    ->  " + ex.StackTrace + Environment.NewLine + ex.Message);
            }
            return strVal;
        }

        /// <summary>
        /// Gets the primary keys.
        /// </summary>
        /// <param name="tablename">The tablename.</param>
        public DataTable GetPrimaryKeys(string tablename)
        {
            // An OLE DB connection is opened whatever the store type. Only for MSAccess is the
            // primary-key schema read, so every other type returns null.
            OleDbConnection conn = new OleDbConnection(m_ConnectionString);
            DataTable table = null;
            conn.Open();
            switch (m_DatabaseType)
            {
                case StoreType.MSAccess:
               {
                   // The restriction array filters the OLE DB Primary_Keys schema by the third
                   // restriction, the table name. Catalog and schema are left unrestricted.
                   table =conn.GetOleDbSchemaTable(OleDbSchemaGuid.Primary_Keys,
                        new object[] { null, null, tablename });
                   break;
                }
              }


            // There is no try/finally here, so an exception from Open or from the schema call
            // propagates to the caller without logging.
            conn.Close();
            return table;
        }

        /// <summary>
        /// Gets the data types.
        /// </summary>
        /// <param name="tableName">Name of the table.</param>
        public ListDictionary getDataTypes(string tableName)
        {
            ListDictionary newList = new ListDictionary();
            IDbConnection conn = null;
            IDbCommand command = null;
            IDataAdapter dataAdapter = null;
            try
            {
                string strQuery = null;

                // Only one row is requested because only the column types are needed. Access uses
                // TOP 1, and every other store type is given LIMIT 1.
                if (m_DatabaseType == StoreType.MSAccess)
                {
                    strQuery = "SELECT TOP 1 * FROM " + tableName;
                }
                else
                {
                    strQuery = "SELECT * FROM " + tableName + " Limit 1";

                }
                string[] strFields = { };


                // The connection is not opened here. DataAdapter.Fill opens a closed connection
                // itself and closes it again when it finishes.
                conn = getConnection();
                command = getCommand(strQuery, conn);
                dataAdapter = getDataAdapter(command);

                DataSet ds = new DataSet();
                // Fill puts the result in ds.Tables[0]. Its column list supplies the names and
                // .NET types recorded below.
                dataAdapter.Fill(ds);
                DataColumn[] dcc = ds.Tables[0].PrimaryKey;
                DataTable dt = ds.Tables[0];
                foreach (DataColumn dc in dt.Columns)
                {
                    // Example entries are "Subject" mapped to "System.String" and "FolderID"
                    // mapped to "System.Int32". These FullName strings are the exact case labels
                    // that GetEncodedValue and prepareFilter switch on. A duplicate column name
                    // would make Add throw, which ends the loop through the catch.
                    newList.Add(dc.ColumnName, dc.DataType.FullName);
                }
                
            }
            catch (Exception ex)
            {
                // On failure the dictionary is returned empty or partly filled. Values for columns
                // that are missing from it are then encoded as quoted text.
                m_objLogFile.Error(DateTime.Now.ToString() + " DataAccessLayer    ->  getDataTypes    ->  " + ex.StackTrace + Environment.NewLine + ex.Message);
            }
            finally
            {
                if (conn != null && conn.State == ConnectionState.Open)
                    conn.Close();
            }
            return newList; ;
        }

        /// <summary>
        /// Prepares the filter.
        /// </summary>
        /// <param name="filters">The filters.</param>
        /// <param name="ColumnDataTypes">The column data types.</param>
        public string prepareFilter(Filter[] filters, ListDictionary ColumnDataTypes)
        {
            // Builds a WHERE-clause body with no WHERE keyword, joining one comparison per filter
            // with AND. A null array gives an empty string.
            string strFilter = "";
            if (filters == null)
                return strFilter;
            foreach (Filter fltr in filters)
            {                
                // The separator is added before each comparison except the first, which is
                // detected by the filter string still being empty.
                if (!string.IsNullOrEmpty(strFilter))
                    strFilter += " AND ";
                try
                {
                    string strPart1 = null;
                    strPart1 = strPart1 + fltr.FieldName + " ";
                    string strPart3 = null;
                    if (fltr.Value != null)
                        strPart3 = fltr.Value.ToString();
                    else
                        strPart3 = null;
                    // MySQL takes a backslash in a quoted value as an escape: double it.
                    if (m_DatabaseType == StoreType.MySQL && strPart3 != null)
                        strPart3 = strPart3.Replace("\\", "\\\\");
                    // Operators not listed fall back to equality.
                    switch (fltr.Operator)
                    {
                        case Operator.Equal:
                            strPart1 += "= ";
                            break;
                        case Operator.GREATERTHAN:
                            strPart1 += "> ";
                            break;
                        case Operator.GREATERTHANEQUALTO:
                            strPart1 += ">= ";
                            break;
                        case Operator.LESSTHAN:
                            strPart1 += "< ";
                            break;
                        case Operator.LESSTHANEQUALTO:
                            strPart1 += "<= ";
                            break;
                        case Operator.NOTEQUALTO:
                            strPart1 += "<> ";
                            break;
                        default:
                            strPart1 += "= ";
                            break;
                    }
                    // A null value becomes the bare keyword null. Otherwise the column's type name
                    // decides how the value text is quoted or formatted.
                    if (strPart3 == null)
                        strPart3 = "null";
                    else
                    {
                        // The lookup is case-sensitive, so the FieldName must match the column
                        // name as stored by getDataTypes.
                        string strDataType = (string)ColumnDataTypes[fltr.FieldName];
                        switch (strDataType)
                        {
                            case "System.String":
                                strPart3 = "'" + strPart3.Replace("'", "''") + "'";
                                break;
                            case "System.DateTime":
                                {
                                    switch (DatabaseType)
                                    {
                                        case StoreType.MSAccess:
                                            strPart3 = "#" + Convert.ToDateTime(fltr.Value).ToString() + "#";
                                            break;
                                        case StoreType.MySQL:
                                            // MySQL dates are formatted from the original value in
                                            // the fixed pattern yyyy-MM-dd HH:mm:ss, so the
                                            // backslash doubling above has no effect on them.
                                            // Access uses # delimiters and the current culture.
                                            // Other stores quote the value's string form.
                                            strPart3 = "'" + Convert.ToDateTime(fltr.Value).ToString("yyyy-MM-dd HH:mm:ss") + "'";
                                            break;
                                        default:
                                            strPart3 = "'" + strPart3.Replace("'", "''") + "'";
                                            break;
                                    }
                                    break;
                                }
                            case "System.Int32":
                                // Int32 and Double values are converted from fltr.Value rather
                                // than from strPart3. Doubles use the invariant culture so the
                                // decimal separator is a dot.
                                strPart3 = Convert.ToInt32(fltr.Value).ToString();
                                break;
                            case "System.Double":
                                strPart3 = Convert.ToDouble(fltr.Value).ToString(System.Globalization.CultureInfo.InvariantCulture);
                                break;
                            default:
                                strPart3 = "'" + strPart3.Replace("'", "''") + "'";
                                break;
                        }
                    }
                    // Only equality with null is rewritten, because SQL needs IS NULL there.
                    // Example: FolderID Equal 3 and Subject Equal null give FolderID = 3 AND
                    // Subject Is null. Other operators keep comparing to the null literal, as in
                    // FolderID <> null.
                    if (strPart1.EndsWith(" = ") && strPart3 == "null")
                        strFilter = strFilter + strPart1.Replace(" = ", " Is ") + strPart3;
                    else
                        strFilter = strFilter + strPart1 + strPart3;
                }
                catch (Exception ex)
                {
                    m_objLogFile.Error(DateTime.Now.ToString() + " DataAccessLayer    ->  prepareFilter    ->  " + ex.StackTrace + Environment.NewLine + ex.Message);
                }
            }
            return strFilter;
        }

        /// <summary>
        /// CreateRecord(If the boolean result is true )
        /// </summary>
        /// <param name="tableName">TableName</param>
        /// <param name="fields">Field Names</param>
        /// <param name="data">Data</param>
        /// <param name="id">Id</param>
        /// <returns>True On Success</returns>
        public bool CreateRecord(string tableName, string[] fields, string[] data, out Int32 id)
        {
            // This overload builds the bracketed string-array insert and then reads the new
            // identity through ExecuteQuery(query, out id). id stays 0 if anything fails.
            id = 0;
            try
            {
                StringBuilder query = PrepareInsertQuery(tableName, fields, data);
                return ExecuteQuery(query, out id);
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(DateTime.Now.ToString() + " DataAccessLayer    ->  CreateRecord    ->  " + ex.StackTrace + Environment.NewLine + ex.Message);
            }
            return false ;
        }

        /// <summary>
        /// Executes the query.
        /// </summary>
        /// <param name="query">The query.</param>
        /// <param name="id">The id.</param>
        public bool ExecuteQuery(StringBuilder query, out Int32 id)
        {
            id = 0;
            IDbConnection connection = null;
            IDbCommand command = null;
            try
            {
                // The insert and the identity read must share this one open connection, because
                // @@Identity reports the last identity value produced on the current connection.
                connection = getConnection();
                command = getCommand(query.ToString(), connection);
                connection.Open();
                
                // The identity is read only when the insert reports at least one affected row.
                // Otherwise the method returns false and id stays 0.
                if (command.ExecuteNonQuery() > 0)
                {
                    string strLsatId = "Select @@Identity";
                    // The same command object is reused with new text, so it keeps its connection.
                    command.CommandText = strLsatId;
                    // The unboxing cast succeeds only when the provider returns a boxed Int32. Any
                    // other type or a DBNull throws, and the exception is logged and gives false
                    // with id 0, even though the insert has already run.
                    id = (Int32)command.ExecuteScalar();
                    return true;
                }
                else return false;

                
            }

            catch (Exception ex)
            {
                m_objLogFile.Error(" DataAccessLayer    ->  ExecuteQuery    ->  " + ex.StackTrace + Environment.NewLine + ex.Message + Environment.NewLine + query);
            }
            finally
            {
                if (connection != null && connection.State == ConnectionState.Open)
                    connection.Close();
            }
            return false;
        }

        /// <summary>
        ///  check whether table exists or not 
        /// </summary>
        /// <param name="tableName">TableName</param>
        /// <returns>True On Success</returns>
        public bool TableExist(string tableName)
        {
            Boolean bFound = false;
            string strQry = null;
            // Single quotes in the name are doubled, because the name is placed inside a quoted
            // literal in each catalog query.
            string safeName = tableName == null ? null : tableName.Replace("'", "''");

            try
            {
                switch (m_DatabaseType)
                {
                    // For SQL Server the lookup is restricted to tables in the schema named
                    // myschema. A match anywhere else is not found.
                    case StoreType.SqlServer:
                        strQry = "SELECT 1 FROM sys.tables WHERE name = '" + safeName + "'" +
                            " AND schema_id = SCHEMA_ID('myschema')";
                        bFound=RecordExist(strQry);
                        break;
                    case StoreType.SQLite:
                        // For SQLite, sqlite_master is searched for a table entry with exactly
                        // this name.
                        strQry = "SELECT 1 FROM sqlite_master WHERE type='table' AND name='" + safeName + "'";
                        bFound = RecordExist(strQry);
                        break;
                    case StoreType.Oracle:
                        // For Oracle, user_tables is searched, so only tables owned by the
                        // connecting user are found.
                        strQry = "SELECT 1 FROM user_tables WHERE table_name='" + safeName + "'";
                        bFound = RecordExist(strQry);
                        break;
                    case StoreType.MSAccess:
                        // For Access, the OLE DB schema API is used instead of a query, on a
                        // connection opened directly here rather than through getConnection.
                        OleDbConnection sqlConn = new OleDbConnection(m_ConnectionString);
                        sqlConn.Open();
                        // The fourth restriction, TABLE_TYPE = TABLE, leaves out views and system
                        // tables.
                        string[] restrictions = { null, null, null, "TABLE" };
                        DataTable schema = sqlConn.GetSchema("tables", restrictions);
                            
                        foreach (System.Data.DataRow row in schema.Rows)
                        {
                            object[] tables = row.ItemArray;
                            // Column index 2 of the OLE DB tables schema is TABLE_NAME.
                            if (tables != null && tables[2] != null)
                            {
                                // The names are compared case-insensitively by upper-casing both
                                // sides. A null tableName throws here, and the catch turns that
                                // into false.
                                if (tables[2].ToString().ToUpper() == tableName.ToUpper())
                                {
                                    bFound = true;
                                }
                            }
                        }
                            
                        sqlConn.Close();
                        break;
                }
            }
            catch (Exception ex)
            {
                // A failure is reported as false, the same result as a missing table.
                bFound = false;
                m_objLogFile.Error(" DataAccessLayer    ->  TableExist    ->  " + ex.StackTrace + Environment.NewLine + ex.Message);
            }
            return bFound;
        }

        #region Read Record
        /// <summary>
        /// Check Record exist
        /// </summary>
        /// <param name="tableName">Table Name</param>
        /// <param name="filter">Filter</param>
        public bool RecordExist(string tableName, string filter)
        {
            DataSet dsresult = new DataSet();
            try
            {
                // ReadRecord returns null on failure, and the Tables[0] access then throws. The
                // catch turns that into false, so false means either no rows or an error.
                dsresult = ReadRecord(tableName, null, filter);
                if (dsresult.Tables[0].Rows.Count > 0)
                    return true;
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(" DataAccessLayer    ->  RecordExist    ->  " + ex.StackTrace + Environment.NewLine + ex.Message);
            }
            return false;
        }

         /// <summary>
        /// Check Record exist
        /// </summary>
        /// <param name="Query">Select Query</param>
        public bool RecordExist(string Query)
        {
            DataSet dsresult = new DataSet();
            try
            {

                // The query text is run as given with no parameter values. For example, TableExist
                // passes a SELECT 1 statement, and any returned row means the record exists.
                StringBuilder strQry = new StringBuilder(Query);

                dsresult = ExecuteRead(strQry );
                if (dsresult.Tables[0].Rows.Count > 0)
                    return true;
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(" DataAccessLayer    ->  RecordExist    ->  Q ->" + ex.StackTrace + Environment.NewLine + ex.Message);
            }
            return false;
        }
        #endregion

        /// <summary>
        /// Prepares the update query.
        /// </summary>
        /// <param name="tableName">Name of the table.</param>
        /// <param name="fields">The fields.</param>
        /// <param name="data">The data.</param>
        /// <param name="p_ConditionExpression">The p_ condition expression.</param>
        public System.Text.StringBuilder PrepareUpdateQuery(string tableName, string[] fields, string[] data, string p_ConditionExpression)
        {
            StringBuilder query = new StringBuilder(100);
            try
            {
                // Works like the colName/id overload, except that the condition is appended as raw
                // text after WHERE. NUL characters are not rewritten here.
                query.Append("UPDATE " + tableName.ToUpper() + " SET ");

                int intData;
                for (int intIndex = 0; intIndex < fields.Length; intIndex++)
                    if (Int32.TryParse(data[intIndex], out intData))
                        query.Append(fields[intIndex] + " =  " + data[intIndex] + "  ,");
                    else
                        query.Append(fields[intIndex] + " = '" + data[intIndex].Replace("'", "''") + "' ,");

                string strTmpState = query.ToString();

                query = new StringBuilder("");
                query.Append(strTmpState.Substring(0, strTmpState.Length - 1));


                // A null condition adds no WHERE, so every row is updated. An empty string still
                // appends a bare WHERE.
                if (p_ConditionExpression != null)
                    query.Append(" WHERE " + p_ConditionExpression);
                return query;
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(DateTime.Now.ToString() + " DataAccessLayer    ->  PrepareUpdateQuery    ->  " + ex.StackTrace + Environment.NewLine + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// This Function will delete a record in the specified tablename based on the id of the record
        /// </summary>
        /// <param name="tableName">TableName</param>
        /// <param name="id">Id</param>
        /// <param name="p_Values">Values that the condition refers to as @p0, @p1, ...</param>
        /// <returns>True On Success</returns>
        public bool DeleteRecord(string tableName, string id, params object[] p_Values)
        {
            StringBuilder query = new StringBuilder(100);
            IDbConnection conn = null;
            IDbCommand command = null;
            // The table name keeps its case for MySQL and is upper-cased for every other store
            // type.
            query.Append("DELETE FROM  " + (m_DatabaseType == StoreType.MySQL ? tableName : tableName.ToUpper()));
            // id is appended as raw condition text after WHERE, not as a key value, so it can
            // refer to the p_Values placeholders. A null id leaves the statement without WHERE,
            // and it deletes every row.
            if (id != null)
                query.Append(" WHERE " + id);
            try
            {
                conn = getConnection();
                // The command is created through prepareCommand so the p_Values can be bound to
                // it. The connection is opened only after that.
                command = prepareCommand(query.ToString(), p_Values, conn);
                conn.Open();
                
                // The result is true only when at least one row was deleted. Zero matches and
                // errors both give false.
                if (command.ExecuteNonQuery() > 0)
                    return true;
                return false;
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(DateTime.Now.ToString() + " DataAccessLayer    ->  DeleteRecord    ->  " + ex.StackTrace + Environment.NewLine + ex.Message);
            }
            finally
            {
                if (conn != null && conn.State == ConnectionState.Open)
                    conn.Close();
            }
            return false;
        }

        /// <summary>
        /// Read Record
        /// </summary>
        /// <param name="tableName">TableName</param>
        /// <param name="fields">Field Names</param>
        /// <param name="filter">Filter</param>
        /// <returns>DataSet</returns>
        public DataSet ReadRecord(string tableName, string[] fields, string filter)
        {
            StringBuilder query;
            DataSet result = null;
            // MySQL reads go to the six-argument overload with no ordering, and its result is
            // returned directly.
            if (m_DatabaseType == StoreType.MySQL)
                return ReadRecord(tableName, fields, filter, null, Order.None, null);
            try
            {
                // On other stores the query is built and run here. Any failure yields a null
                // DataSet, which callers must check.
                query = prepareReadQuery(tableName, fields, filter);
                result = ExecuteRead(query);
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(" DataAccessLayer    ->  ReadRecord    ->  " + ex.StackTrace + Environment.NewLine + ex.Message);
            }
            return result;
        }
        /// <summary>
        /// Prepares the read query
        /// </summary>
        /// <param name="tableName">Table Name</param>
        /// <param name="fields">Field Names</param>
        /// <param name="filter">Filter</param>
        /// <returns>Read Query</returns>
        /// <exception cref="ArgumentNullException"><paramref name="tableName"/> is <see langword="null"/> or empty.</exception>
        private static StringBuilder prepareReadQuery(string tableName, string[] fields, string filter)
        {
            // This guard runs outside the try block, so an empty or null table name reaches the
            // caller as an ArgumentNullException.
            if (string.IsNullOrEmpty(tableName))
            {
                throw new ArgumentNullException("tableName");
            }
            try
            {
                StringBuilder query = new StringBuilder(100);
                query.Append("SELECT ");
                // A null or empty fields array selects every column. Otherwise the names are
                // joined with commas as given. Example: {"EmailID","Subject"}, table "Email" and
                // filter "FolderID = 3" give SELECT EmailID,Subject FROM EMAIL WHERE FolderID = 3.
                if (fields != null)
                    if (fields.Length > 0)
                        query.Append(string.Join(",", fields));
                    else
                        query.Append("*");
                else
                    query.Append("*");

                if (tableName != null)
                    query.Append(" FROM " + tableName.ToUpper());
                if (filter != null)
                {
                    // The filter is trimmed first, so a filter made only of whitespace adds
                    // nothing.
                    filter = filter.Trim();
                    if (filter != "")
                        if (!filter.StartsWith("WHERE"))
                            query.Append(" WHERE " + filter);
                        else
                            query.Append(" " + filter);
                }

                return query;
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(DateTime.Now.ToString() + " DataAccessLayer    ->  PrepareReadQuery    ->  " + ex.StackTrace + Environment.NewLine + ex.Message);
            }
            return null;
        }

        /// <summary>
        /// Executes .NET Select Query and returns Result in Data Set
        /// </summary>
        /// <param name="selectQuery">String representing Select Statement</param>
        /// <param name="p_Values">Values that the statement refers to as @p0, @p1, ...</param>
        /// <returns>Result DataSet</returns>
        public DataSet ExecuteRead(StringBuilder selectQuery, params object[] p_Values)
        {    
            DataSet resultSet = null;
            IDbConnection conn = null;
            IDataAdapter dataAdapter = null;
            IDbCommand command = null;
            try
            {
                // Unlike ExecuteQuery, the connection is opened before the command is prepared.
                // Fill then finds it open and leaves it open, so the finally block closes it.
                conn = getConnection();
                conn.Open();

                // p_Values is handed to prepareCommand together with the statement text, so the
                // values are bound on the command rather than written into the text.
                command = prepareCommand(selectQuery.ToString(), p_Values, conn);
                dataAdapter = getDataAdapter(command);
                resultSet = new DataSet();
                // Fill adds one DataTable per result set. Callers such as RecordExist read only
                // Tables[0].
                dataAdapter.Fill(resultSet);
                return resultSet;
            }
            catch (Exception exp)
            {
                m_objLogFile.Error(" DataAccessLayer    ->  ExecuteRead    ->  " + exp.StackTrace + Environment.NewLine + exp.Message);
            }
            finally
            {
                if (conn != null && conn.State == ConnectionState.Open)
                    conn.Close();
            }
            // null is returned only after a failure has been logged. A successful read with no
            // rows returns a DataSet whose table is empty.
            return null;
        }
        #endregion

        #region Index For Data

        /// <summary>
        /// Initialises the data base.
        /// </summary>
        public void InitialiseDataBase()
        {
            try
            {

                string strQuery = null;
                Synchronous();
                //## Drop
                strQuery = "DROP INDEX EmailIndex; ";
                // Dropping a missing index fails inside ExecuteQuery, which logs the error and
                // returns false. The create step below still runs.
                ExecuteQuery(new System.Text.StringBuilder(strQuery));
                //## Index
                strQuery = "CREATE INDEX [EmailIndex] ON [Email] ([EmailID],[ReceivedTime])";

                // The composite index over EmailID and ReceivedTime on the Email table is created
                // again after the drop. Its boolean result is not checked.
                ExecuteQuery(new System.Text.StringBuilder(strQuery));

            }
            catch (Exception ex)
            {
                m_objLogFile.Error(DateTime.Now.ToString() + " DataAccessLayer    ->  InitialiseDataBase    ->  " + ex.StackTrace + Environment.NewLine + ex.Message);
              
            }
        }

        /// <summary>
        /// Synchronous commands
        /// </summary>
        public void Synchronous()
        {
            try
            {
                string strQuery = null;
                //## Synchronous off
                strQuery = "pragma synchronous = off";
                ExecuteQuery(new System.Text.StringBuilder(strQuery));
                
                strQuery ="pragma temp_store = memory";
                ExecuteQuery(new System.Text.StringBuilder(strQuery));
                
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(DateTime.Now.ToString() + " DataAccessLayer    ->  InitialiseDataBase    ->  " + ex.StackTrace + Environment.NewLine + ex.Message);

            }
        }

        /// <summary>
        /// Indexes the query.
        /// </summary>
        public void IndexQuery()
        {
            IDbCommand icommand = null;
            IDbCommand icommand1 = null;
            IDbConnection conn = null;
            string strQuery = null;            
            try
            {
                // Unlike InitialiseDataBase, the drop and the create share this one open
                // connection.
                conn = getConnection();
                conn.Open();
                //## Drop
                strQuery = "DROP INDEX EmailIndex; ";
                icommand = getCommand(strQuery.ToString(), conn);
                // A missing index (a new database) only skips the drop.
                try
                {
                    // The inner try lets a failed drop be logged at Debug level only, so the
                    // create statement still runs.
                    icommand.ExecuteNonQuery();
                }
                catch (Exception exDrop)
                {
                    m_objLogFile.Debug(" DataAccessLayer    ->  IndexQuery    ->  " + exDrop.Message);
                }

                //## Index
                strQuery = "CREATE INDEX [EmailIndex] ON [Email] ([EmailID],[ReceivedTime])";

                // A failure to create the index is caught by the outer handler, logged as an error
                // and not rethrown. The connection is closed in either case.
                icommand1 = getCommand(strQuery.ToString(), conn);
                icommand1.ExecuteNonQuery();


            }

            catch (Exception exp)
            {
                m_objLogFile.Error(DateTime.Now.ToString() + " DataAccessLayer    ->  IndexQuery    ->  " + exp.StackTrace + Environment.NewLine + exp.Message);
            }
            finally
            {
                if (conn != null && conn.State == ConnectionState.Open)
                    conn.Close();
            }
        }

        #endregion
    }
}
