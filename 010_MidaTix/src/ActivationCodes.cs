/*
 * Loads, creates and queries rows of the tbl_activation_code table through DataAccessLayer. An
 * instance built from an id reads ACTIVATION_CODE and ORDER_ID into its value object right away.
 * An instance built from a filled value object is meant for Save, which first checks by
 * ACTIVATION_CODE whether a matching row exists, inserts if none does, and then writes the new id
 * back. The static lookups build their own DataAccessLayer and column type map on each call. Most
 * methods log errors and carry on, while Save logs and rethrows.
 */
using System;
using System.Data;
using System.Collections.Specialized;

using Logger;
using PrinoVex.Archiving.Engine;
using SelviFen;

namespace MidaTix
{
    /// <summary>
    /// Wraps one ActivationCodeVO together with the data access object and column type map that its
    /// reads and writes use.
    /// </summary>
    public class ActivationCodes
    {
        #region Vars
        const string CLASS_NAME = "ActivationCodes";
        /// <summary>
        /// Set in the static constructor, so every catch block can use it, including those in the
        /// instance constructors.
        /// </summary>
        static ExceptionLogger m_ExceptionLogger;
        static object m_lock;

        ActivationCodeVO m_ActivationCodeVO;
        DataAccessLayer m_ObjDataAccessLayer;
        /// <summary>
        /// Column type map for tbl_activation_code, passed to prepareFilter and CreateRecord so
        /// they receive the table's types alongside the filter values.
        /// </summary>
        ListDictionary m_TableFieldTypes;
        #endregion //Vars

        #region constructor
        /// <summary>
        /// Keeps the caller's value object as given, with no database read, so that Save can later
        /// insert it.
        /// </summary>
        public ActivationCodes(ActivationCodeVO p_ActivationCodeVO)
        {
            m_ObjDataAccessLayer = null;
            m_TableFieldTypes = null;

            try
            {
                m_ActivationCodeVO = p_ActivationCodeVO;
                m_ObjDataAccessLayer = new DataAccessLayer(Message.ConString, Message.DBType);
                m_TableFieldTypes = m_ObjDataAccessLayer.getDataTypes("tbl_activation_code");
            }
            catch (Exception ex)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "Constructor for new", ex);
            }
        }

        /// <summary>
        /// Loads an existing row: only the id is set before getRecordDetails fills the other
        /// properties from the database.
        /// </summary>
        public ActivationCodes(ulong ActivationCodeId)
        {
            m_ObjDataAccessLayer = null;
            m_TableFieldTypes = null;

            try
            {
                m_ActivationCodeVO = new ActivationCodeVO();
                m_ActivationCodeVO.ActivationCodeID = ActivationCodeId;

                m_ObjDataAccessLayer = new DataAccessLayer(Message.ConString, Message.DBType);

                m_TableFieldTypes = m_ObjDataAccessLayer.getDataTypes("tbl_activation_code");
                // Needs the data access object and type map set just above, since getRecordDetails
                // uses both.
                this.getRecordDetails();
            }
            catch (Exception ex)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "Constructor for read", ex);
            }
        }

        public ActivationCodeVO ActivationCodeVO
        {
            get { return m_ActivationCodeVO; }
        }


        /// <summary>
        /// Reads ACTIVATION_CODE and ORDER_ID for the row whose ACTIVATION_CODE_ID equals the value
        /// object's id, then copies them into the value object.
        /// </summary>
        private void getRecordDetails()
        {
            DataSet ds = new DataSet();
            try
            {
                string[] fields = this.buildFieldList();
                Filter[] PKFilters = this.getPrimaryKeyFilter();
                string pkFilter = m_ObjDataAccessLayer.prepareFilter(PKFilters, m_TableFieldTypes);
                ds = m_ObjDataAccessLayer.ReadRecord("tbl_activation_code", fields, pkFilter, null, DataAccessLayer.Order.Ascending);
                // If no row matches, Rows[0] fails inside assignValuesToProperties, where it is
                // caught and logged for each field in turn.
                DataTable dt = ds.Tables[0];
                this.assignValuesToProperties(dt);
            }
            catch (Exception ex)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "getRecordDetails", ex);
            }
        }

        private string[] buildFieldList()
        {
            string[] fields =
        {
            "ACTIVATION_CODE"
            , "ORDER_ID"
        };

            return fields;
        }

        private Filter[] getPrimaryKeyFilter()
        {
            Filter PKFilter = new Filter();
            PKFilter.Operator = Operator.Equal;
            PKFilter.FieldName = "ACTIVATION_CODE_ID";
            PKFilter.Value = m_ActivationCodeVO.ActivationCodeID;

            Filter[] ObjFilters = { PKFilter };
            return ObjFilters;
        }

        /// <summary>
        /// Only the first row is read. Each field has its own try block, so a bad value in one
        /// column is logged with that column's name and does not stop the next column from loading.
        /// </summary>
        private void assignValuesToProperties(DataTable dt)
        {
            string strFieldName = null;
            try
            {
                try
                {
                    strFieldName = "ACTIVATION_CODE";
                    if (dt.Rows[0][strFieldName] != System.DBNull.Value)
                    {
                        m_ActivationCodeVO.ActivationCode = (string)dt.Rows[0][strFieldName];
                    }
                }
                catch (Exception ex)
                {
                    m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", strFieldName, ex);
                }

                try
                {
                    strFieldName = "ORDER_ID";
                    if (dt.Rows[0][strFieldName] != System.DBNull.Value)
                    {
                        // ORDER_ID may arrive as some other numeric type. In that case it goes
                        // through ToString and UInt64.Parse, e.g. an Int64 42 becomes "42" and
                        // then 42. A negative value makes Parse throw, which is caught and logged.
                        if (dt.Rows[0][strFieldName].GetType() == typeof(UInt64))
                        {
                            m_ActivationCodeVO.OrderID = (UInt64)(dt.Rows[0][strFieldName]);
                        }
                        else
                        {
                            m_ActivationCodeVO.OrderID = UInt64.Parse(dt.Rows[0][strFieldName].ToString());
                        }
                    }
                }
                catch (Exception ex)
                {
                    m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", strFieldName, ex);
                }
            }
            catch (Exception ex)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", ex);
            }
        }
        #endregion //constructor

        /// <summary>
        /// Guid.NewGuid().ToString() yields the 36-character hyphenated form, e.g. 8-4-4-4-12 hex
        /// digits.
        /// </summary>
        public static string GetNewActivationCode()
        {
            string strVal = null;
            strVal = Guid.NewGuid().ToString();
            return strVal;
        }

        #region static methods

        /// <summary>
        /// Runs once before any instance or static member is used, so the shared logger exists
        /// before any error can be logged.
        /// </summary>
        static ActivationCodes()
        {
            m_ExceptionLogger = new ExceptionLogger(CLASS_NAME);
            m_lock = new object();
        }

        /// <summary>
        /// Finds the id of the row whose ACTIVATION_CODE equals the given string, using the first
        /// row if more than one matches. It returns 0 when nothing matches, the column is null, or
        /// an error is logged.
        /// </summary>
        public static UInt64 GetActivationCodeID(string ActivationCode)
        {
            UInt64 ActivationCodeID = 0;

            try
            {
                Filter fltrActivationCode = new Filter();
                fltrActivationCode.FieldName = "ACTIVATION_CODE";
                fltrActivationCode.Operator = Operator.Equal;
                fltrActivationCode.Value = ActivationCode;

                Filter[] Filters = null;
                Filter[] arrFilters = { fltrActivationCode };
                Filters = arrFilters;

                string[] fields = { "ACTIVATION_CODE_ID" };
                DataTable dtActivationCodes = ActivationCodes.GetActivationCodes(Filters, fields);
                if (dtActivationCodes != null && dtActivationCodes.Rows.Count > 0)
                {
                    DataRow dr = dtActivationCodes.Rows[0];
                    // Uses the same type check as ORDER_ID: a UInt64 is cast directly, and any
                    // other type is parsed from its string form.
                    if (!Convert.IsDBNull(dr["ACTIVATION_CODE_ID"]))
                    {
                        if (dr["ACTIVATION_CODE_ID"].GetType() == typeof(UInt64))
                        {
                            ActivationCodeID = (UInt64)dr["ACTIVATION_CODE_ID"];
                        }
                        else
                        {
                            ActivationCodeID = UInt64.Parse(dr["ACTIVATION_CODE_ID"].ToString());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "GetDownloadCodeID", "main", ex);
            }

            return ActivationCodeID;
        }
        #endregion //static methods

        /// <summary>
        /// Returns true only after a new row is inserted. Both a duplicate ACTIVATION_CODE and a
        /// failed insert throw. The catch logs the exception and rethrows it, so callers always see
        /// the error.
        /// </summary>
        public bool Save()
        {
            bool boolSuccess = false, boolCreate = false;
            Filter[] arrFieldValue;
            UInt64 ActivationCodeID = 0;

            try
            {
                arrFieldValue = this.prepareFieldValueList();

                // RecordExists also returns false when its own check fails, so in that case Save
                // goes on to attempt the insert.
                boolSuccess = RecordExists();
                if (boolSuccess == false)
                {
                    boolCreate = m_ObjDataAccessLayer.CreateRecord("tbl_activation_code", arrFieldValue, m_TableFieldTypes, ref ActivationCodeID);
                    // The id filled by CreateRecord through the ref parameter replaces the value
                    // object's id, even when the insert reports failure.
                    m_ActivationCodeVO.ActivationCodeID = ActivationCodeID;
                }
                else
                {
                    throw new Exception("Record already exists! DownloadCode:'" + m_ActivationCodeVO.ActivationCode + "'");
                }

                if (boolCreate == false)
                    throw new Exception("Cannot create record!");
            }
            catch (Exception err)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "Save", err);
                throw;
            }
            return boolCreate;
        }

        /// <summary>
        /// Builds the column and value pairs for the insert, using Filter objects with
        /// Operator.Equal.
        /// </summary>
        private Filter[] prepareFieldValueList()
        {
            try
            {
                Filter FilterActivationCode = new Filter();
                FilterActivationCode.FieldName = "ACTIVATION_CODE";
                FilterActivationCode.Operator = Operator.Equal;
                FilterActivationCode.Value = m_ActivationCodeVO.ActivationCode;

                Filter FilterOrderId = new Filter();
                FilterOrderId.FieldName = "ORDER_ID";
                FilterOrderId.Operator = Operator.Equal;
                FilterOrderId.Value = m_ActivationCodeVO.OrderID;

                Filter[] fieldValueList = { FilterActivationCode, FilterOrderId };
                return fieldValueList;
            }
            catch (Exception ex)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "prepareFieldValueList", ex);
                return null;
            }
        }

        /// <summary>
        /// Uniqueness is judged by ACTIVATION_CODE alone, not by id or ORDER_ID.
        /// </summary>
        private bool RecordExists()
        {
            bool boolSuccess = false;
            try
            {
                Filter[] ObjFilters = this.getUniqueKeyFilter();

                string whereClause = m_ObjDataAccessLayer.prepareFilter(ObjFilters, m_TableFieldTypes);
                boolSuccess = m_ObjDataAccessLayer.RecordExist("tbl_activation_code", whereClause);
            }
            catch (Exception ex)
            {
                boolSuccess = false;
                m_ExceptionLogger.LogError(CLASS_NAME, "RecordExists", ex);
            }
            return boolSuccess;
        }

        private Filter[] getUniqueKeyFilter()
        {
            Filter FilterDownloadCode = new Filter();
            FilterDownloadCode.FieldName = "ACTIVATION_CODE";
            FilterDownloadCode.Operator = Operator.Equal;
            FilterDownloadCode.Value = m_ActivationCodeVO.ActivationCode;

            Filter[] ObjFilters = { FilterDownloadCode };
            return ObjFilters;
        }

        /// <summary>
        /// Reads every matching row without paging, since a maximumRows of 0 means no limit.
        /// </summary>
        public static DataTable GetActivationCodes(Filter[] Filters, string[] fields)
        {
            return GetActivationCodes(Filters, fields, 0, 0);
        }


        /// <summary>
        /// Unlike the instance members, this overload has no try block, so database errors reach
        /// the caller.
        /// </summary>
        public static DataTable GetActivationCodes(Filter[] Filters, string[] fields, int maximumRows, UInt64 startRowIndex)
        {
            DataTable objDataTable = null;
            DataAccessLayer objDataAccessLayer = new DataAccessLayer(Message.ConString, Message.DBType);

            DataSet ds = new DataSet();
            ListDictionary tableFieldTypes = objDataAccessLayer.getDataTypes("tbl_activation_code");
            string whereClause = objDataAccessLayer.prepareFilter(Filters, tableFieldTypes);
            string strlimit = null;
            // Paging is applied only for MySQL. For any other store type strlimit stays null and
            // all matching rows come back.
            if (Message.DBType == DataAccessLayer.StoreType.MySQL)
            {
                if (maximumRows != 0)
                {
                    // MySQL's offset-then-count form, e.g. startRowIndex 20 and maximumRows 10
                    // give "Limit 20, 10 ", which skips 20 rows and returns the next 10.
                    strlimit = "Limit " + startRowIndex + ", " + maximumRows + " ";
                }
            }
            ds = objDataAccessLayer.ReadRecord("tbl_activation_code", fields, whereClause, null, DataAccessLayer.Order.Ascending, strlimit);
            // Returns the first table of the DataSet, which the id lookup then checks for null or
            // zero rows.
            objDataTable = ds.Tables[0];

            return objDataTable;
        }

    }
}
