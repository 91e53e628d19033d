using System;
using System.Collections.Specialized;
using System.Data;
using System.Text;

namespace PrinoVex.Archiving.Engine
{
    /// <summary>
    /// The reads and writes that MidaTix (010) calls: ordered and paged reads, a left join, inserts
    /// that hand back the new id and updates from Filter lists. Values are sent as parameters; the
    /// where clauses and suffixes come from the caller (prepareFilter, "Limit 20, 10").
    /// </summary>
    public partial class DataAccessLayer
    {
        /// <summary>
        /// Sort direction of a read; None leaves the rows in the store's order.
        /// </summary>
        public enum Order
        {
            Ascending,
            Descending,
            None
        }

        #region Read

        /// <summary>
        /// Reads the given fields (all when null or empty) of every row.
        /// </summary>
        public DataSet ReadRecord(string tableName, string[] fields)
        {
            return ReadRecord(tableName, fields, null);
        }

        /// <summary>
        /// Reads with a where clause, sorted by p_OrderColumn when one is given.
        /// </summary>
        public DataSet ReadRecord(string tableName, string[] fields, string filter, string p_OrderColumn, Order p_Order)
        {
            return ReadRecord(tableName, fields, filter, p_OrderColumn, p_Order, null);
        }

        /// <summary>
        /// Reads with a where clause, sort and a suffix put at the end as it is (e.g. "Limit 20, 10 ").
        /// </summary>
        public DataSet ReadRecord(string tableName, string[] fields, string filter, string p_OrderColumn, Order p_Order, string p_Suffix)
        {
            try
            {
                StringBuilder query = new StringBuilder("SELECT ");
                query.Append(fields != null && fields.Length > 0 ? string.Join(",", fields) : "*");
                query.Append(" FROM " + tableName);
                appendWhere(query, filter);
                if (!string.IsNullOrEmpty(p_OrderColumn) && p_Order != Order.None)
                    query.Append(" ORDER BY " + p_OrderColumn + (p_Order == Order.Descending ? " DESC" : " ASC"));
                if (!string.IsNullOrEmpty(p_Suffix))
                    query.Append(" " + p_Suffix);
                return ExecuteRead(query);
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(" DataAccessLayer    ->  ReadRecord    ->  " + ex.StackTrace + Environment.NewLine + ex.Message);
            }
            return null;
        }

        /// <summary>
        /// Reads the primary table's fields with the secondary table's, joined where
        /// p_PrimaryKey equals p_SecondaryKey; every primary row comes back, with the suffix at the end.
        /// </summary>
        public DataSet ReadLeftJoinRecord(string p_PrimaryTable, string p_SecondaryTable, string[] p_PrimaryFields,
            string[] p_SecondaryFields, string p_PrimaryKey, string p_SecondaryKey, string p_Suffix)
        {
            try
            {
                StringBuilder query = new StringBuilder("SELECT ");
                query.Append(string.Join(",", Array.ConvertAll(p_PrimaryFields, f => "p." + f)));
                if (p_SecondaryFields != null && p_SecondaryFields.Length > 0)
                    query.Append("," + string.Join(",", Array.ConvertAll(p_SecondaryFields, f => "s." + f)));
                query.Append(" FROM " + p_PrimaryTable + " p LEFT JOIN " + p_SecondaryTable + " s ON p." + p_PrimaryKey + " = s." + p_SecondaryKey);
                if (!string.IsNullOrEmpty(p_Suffix))
                    query.Append(" " + p_Suffix);
                return ExecuteRead(query);
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(" DataAccessLayer    ->  ReadLeftJoinRecord    ->  " + ex.StackTrace + Environment.NewLine + ex.Message);
            }
            return null;
        }

        /// <summary>
        /// Number of rows in the table; 0 when the count fails.
        /// </summary>
        public int GetTableRecordCount(string tableName)
        {
            return Convert.ToInt32(executeScalar("SELECT COUNT(*) FROM " + tableName, null) ?? 0);
        }

        /// <summary>
        /// Number of rows whose p_DateColumn (a date-time or its 'yyyy-MM-dd HH:mm:ss' text) falls on today.
        /// </summary>
        public int GetCurrentDaysTableRecordCount(string tableName, string p_DateColumn)
        {
            DateTime l_Today = DateTime.Today;
            object l_Count = executeScalar("SELECT COUNT(*) FROM " + tableName + " WHERE " + p_DateColumn + " >= @p0 AND " + p_DateColumn + " < @p1",
                new object[] { l_Today.ToString("yyyy-MM-dd"), l_Today.AddDays(1).ToString("yyyy-MM-dd") });
            return Convert.ToInt32(l_Count ?? 0);
        }

        /// <summary>
        /// The field of the first row in the given order (e.g. "ORDER_DOWNLOAD_ID DESC"), or null.
        /// </summary>
        public object getFieldValue(string tableName, string p_FieldName, string p_OrderBy)
        {
            string l_Query = "SELECT " + p_FieldName + " FROM " + tableName
                + (string.IsNullOrEmpty(p_OrderBy) ? "" : " ORDER BY " + p_OrderBy);
            if (m_DatabaseType == StoreType.MySQL || m_DatabaseType == StoreType.SQLite)
                l_Query += " LIMIT 1";
            object l_Value = executeScalar(l_Query, null);
            return l_Value == DBNull.Value ? null : l_Value;
        }

        #endregion

        #region Write

        /// <summary>
        /// Inserts one row from the name/value pairs; p_Id receives the id the store gave it.
        /// </summary>
        public bool CreateRecord(string tableName, Filter[] filters, ListDictionary ColumnDataTypes, ref ulong p_Id)
        {
            IDbConnection connection = null;
            try
            {
                string[] l_Names = Array.ConvertAll(filters, f => f.FieldName);
                string[] l_Params = new string[filters.Length];
                for (int i = 0; i < filters.Length; i++)
                    l_Params[i] = "@p" + i;
                connection = getConnection();
                IDbCommand command = prepareCommand("INSERT INTO " + tableName + "(" + string.Join(",", l_Names)
                    + ") VALUES(" + string.Join(",", l_Params) + ")", Array.ConvertAll(filters, f => f.Value), connection);
                connection.Open();
                if (command.ExecuteNonQuery() <= 0)
                    return false;
                command.Parameters.Clear();
                command.CommandText = m_DatabaseType == StoreType.MySQL ? "SELECT LAST_INSERT_ID()"
                    : m_DatabaseType == StoreType.SQLite ? "SELECT last_insert_rowid()" : "SELECT @@IDENTITY";
                p_Id = Convert.ToUInt64(command.ExecuteScalar());
                return true;
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(DateTime.Now.ToString() + " DataAccessLayer    ->  CreateRecord    ->  " + ex.StackTrace + Environment.NewLine + ex.Message);
            }
            finally
            {
                if (connection != null && connection.State == ConnectionState.Open)
                    connection.Close();
            }
            return false;
        }

        /// <summary>
        /// Sets the fields of the name/value pairs on the rows that the where clause picks; true
        /// when a row matched. The where clause refers to its own values as @p0, @p1, ...
        /// </summary>
        public bool UpdateRecord(string tableName, Filter[] filters, ListDictionary ColumnDataTypes, string p_ConditionExpression, params object[] p_ConditionValues)
        {
            string[] l_Sets = new string[filters.Length];
            for (int i = 0; i < filters.Length; i++)
                l_Sets[i] = filters[i].FieldName + " = @p" + (p_ConditionValues.Length + i);
            StringBuilder query = new StringBuilder("UPDATE " + tableName + " SET " + string.Join(", ", l_Sets));
            appendWhere(query, p_ConditionExpression);
            object[] l_Values = new object[p_ConditionValues.Length + filters.Length];
            p_ConditionValues.CopyTo(l_Values, 0);
            Array.ConvertAll(filters, f => f.Value).CopyTo(l_Values, p_ConditionValues.Length);
            object l_Rows = executeScalar(query.ToString(), l_Values, true);
            return l_Rows != null && Convert.ToInt32(l_Rows) > 0;
        }

        #endregion

        #region Helpers

        private static void appendWhere(StringBuilder p_Query, string p_Filter)
        {
            if (p_Filter == null || p_Filter.Trim() == "")
                return;
            p_Filter = p_Filter.Trim();
            p_Query.Append(p_Filter.StartsWith("WHERE", StringComparison.OrdinalIgnoreCase) ? " " + p_Filter : " WHERE " + p_Filter);
        }

        /// <summary>
        /// A command on the connection with the values bound to @p0, @p1, ...
        /// </summary>
        private IDbCommand prepareCommand(string p_Query, object[] p_Values, IDbConnection p_Connection)
        {
            IDbCommand command = getCommand(p_Query, p_Connection);
            for (int i = 0; p_Values != null && i < p_Values.Length; i++)
            {
                IDbDataParameter l_Param = command.CreateParameter();
                l_Param.ParameterName = "@p" + i;
                l_Param.Value = p_Values[i] ?? DBNull.Value;
                command.Parameters.Add(l_Param);
            }
            return command;
        }

        /// <summary>
        /// Runs the query with its values: the first value it reads, or the number of rows it
        /// changed (p_NonQuery); null when it fails.
        /// </summary>
        private object executeScalar(string p_Query, object[] p_Values, bool p_NonQuery = false)
        {
            IDbConnection connection = null;
            try
            {
                connection = getConnection();
                IDbCommand command = prepareCommand(p_Query, p_Values, connection);
                connection.Open();
                return p_NonQuery ? command.ExecuteNonQuery() : command.ExecuteScalar();
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(" DataAccessLayer    ->  executeScalar    ->  " + ex.StackTrace + Environment.NewLine + ex.Message + Environment.NewLine + p_Query);
            }
            finally
            {
                if (connection != null && connection.State == ConnectionState.Open)
                    connection.Close();
            }
            return null;
        }

        #endregion
    }
}
