/*
 * Maps one row of the download table to a DownloadVO and back, and offers static queries over that
 * table. An instance built from a VO is meant for Save, while one built from an ID reads its row
 * at once through getRecordDetails and assignValuesToProperties. Save, Update and Delete each turn
 * the VO into Filter arrays: prepareFieldValueList gives the column values, and
 * getPrimaryKeyFilter or getUniqueKeyFilter gives the WHERE text made by prepareFilter. They hand
 * these to the DataAccessLayer and field-type map the constructor created, so both must exist
 * first. The static methods build their own DataAccessLayer per call and share only the settings
 * in Message.
 */
using System;
using System.Data;
using System.Collections.Specialized;
using PrinoVex.Archiving.Engine;
using Logger;
using SelviFen;

namespace MidaTix
{
    public class Downloads
    {
        #region Members

        private const string CLASS_NAME = "Downloads";
        /// <summary>
        /// One logger is shared by every instance and the static methods; each call passes the
        /// class name and the method, and sometimes the column, where the error arose.
        /// </summary>
        static ExceptionLogger m_ExceptionLogger = new ExceptionLogger(CLASS_NAME);
        static object m_lock = new object();

        private DownloadVO m_DownloadVO;
        /// <summary>
        /// Set by both constructors. If the constructor's try block fails it stays null, and later
        /// instance methods then throw inside their own try blocks.
        /// </summary>
        private DataAccessLayer m_ObjDataAccessLayer = null;
        /// <summary>
        /// Column-to-type map that getDataTypes returns for the download table; it goes to the data
        /// layer with every filter or value list.
        /// </summary>
        private ListDictionary m_TableFieldTypes = null;

        #endregion

        #region Properties

        public DownloadVO DownloadVO { get { return m_DownloadVO; } }

        #endregion

        #region Constructor

        /// <summary>
        /// Wraps a caller-supplied VO without reading the database. Any failure creating the data
        /// layer is logged and swallowed, so the object can exist with null data-layer fields.
        /// </summary>
        public Downloads(DownloadVO p_DownloadVO)
        {
            try
            {
                m_DownloadVO = p_DownloadVO;

                m_ObjDataAccessLayer = new DataAccessLayer(Message.ConString, Message.DBType);
                m_TableFieldTypes = m_ObjDataAccessLayer.getDataTypes(Message.DownloadTable);
            }
            catch (Exception ex)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "Constructor for new", ex);
            }
        }

        /// <summary>
        /// The ID is set on a fresh VO before loading because getRecordDetails builds its WHERE
        /// filter from DownloadID. Errors are logged, not thrown, so a missing row leaves a VO that
        /// holds only the ID.
        /// </summary>
        public Downloads(ulong DownloadId)
        {
            try
            {
                m_DownloadVO = new DownloadVO();
                m_DownloadVO.DownloadID = DownloadId;

                m_ObjDataAccessLayer = new DataAccessLayer(Message.ConString, Message.DBType);
                m_TableFieldTypes = m_ObjDataAccessLayer.getDataTypes(Message.DownloadTable);

                getRecordDetails();
            }
            catch (Exception ex)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "Constructor for read", ex);
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns true only when GetDownloadsOfOrder gives a non-null table with at least one row;
        /// any exception is logged and yields false. The lookup passes no paging, so every matching
        /// row is fetched just to count them.
        /// </summary>
        public static bool DownloadExists(ulong OrderID)
        {
            bool returnBool = false;
            try
            {
                Filter LanFilter = new Filter();
                LanFilter.FieldName = "ORDER_ID";
                LanFilter.Operator = Operator.Equal;
                LanFilter.Value = OrderID;

                Filter[] filter = null;
                DataTable dt = new DataTable();

                filter = new Filter[] { LanFilter };
                dt = GetDownloadsOfOrder(OrderID);
                if (dt != null)
                {
                    if (dt.Rows.Count > 0)
                    {
                        returnBool = true;
                    }
                }
            }
            catch (Exception ex)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "DownloadExists", ex);
            }

            return returnBool;
        }

        /// <summary>
        /// Zero for both paging arguments means no Limit clause is added, so all downloads of the
        /// order come back.
        /// </summary>
        public static DataTable GetDownloadsOfOrder(ulong OrderID)
        {
            return GetDownloadsOfOrder(OrderID, 0, 0);
        }
        
        /// <summary>
        /// Filters on ORDER_ID equal to the given order and passes a null field list. Unlike
        /// GetDownloads it catches any exception, logs it and returns null, so callers must check
        /// for null.
        /// </summary>
        public static DataTable GetDownloadsOfOrder(ulong OrderID, int maximumRows, ulong startRowIndex)
        {
            DataTable dtDownloads = null;

            try
            {
                Filter LanFilter = new Filter();
                LanFilter.FieldName = "ORDER_ID";
                LanFilter.Operator = Operator.Equal;
                LanFilter.Value = OrderID;

                Filter[] filter = null;

                filter = new Filter[] { LanFilter };

                dtDownloads = GetDownloads(filter, null, maximumRows, startRowIndex);

            }
            catch (Exception ex)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "GetDownloadsOfOrder", ex);
            }

            return dtDownloads;

        }

        public static DataTable GetDownloads(Filter[] Filters, string[] fields)
        {
            return GetDownloads(Filters, fields, 0, 0);
        }

        /// <summary>
        /// Reads the download table through its own DataAccessLayer. With no try block here,
        /// connection or query errors reach the caller. Only the first table of the returned
        /// DataSet is used.
        /// </summary>
        public static DataTable GetDownloads(Filter[] Filters , string[] fields , int maximumRows , ulong startRowIndex)
        {
            DataTable dtDownloads = null;

            DataAccessLayer m_ObjDataAccessLayer = new DataAccessLayer(Message.ConString, Message.DBType);
            DataSet ds = new DataSet();

            ListDictionary m_TableFieldTypes = m_ObjDataAccessLayer.getDataTypes(Message.DownloadTable);

            string filterStr = m_ObjDataAccessLayer.prepareFilter(Filters, m_TableFieldTypes);


            string otherClauses = null;

            // Paging is expressed only for MySQL; for every other store type otherClauses stays
            // null and all matching rows return whatever maximumRows is. Example: startRowIndex 20
            // and maximumRows 10 give "Limit 20, 10 ", skipping 20 rows and returning up to 10.
            if (Message.DBType == DataAccessLayer.StoreType.MySQL)
            {
                if (maximumRows != 0)
                {
                    otherClauses = "Limit " + startRowIndex + ", " + maximumRows + " ";
                }
            }

            ds = m_ObjDataAccessLayer.ReadRecord(Message.DownloadTable, fields, filterStr, null, DataAccessLayer.Order.Ascending, otherClauses);


            dtDownloads = ds.Tables[0];

            return dtDownloads;
        }

        #endregion

        #region Functions

        /// <summary>
        /// Inserts the VO as a new row. It first checks by DownloadID that no row exists and throws
        /// if one does. After the insert it reads ORDER_DOWNLOAD_ID through getFieldValue with a
        /// descending sort on that column and stores it on the VO; the unboxing cast needs a boxed
        /// ulong. Every exception is logged and rethrown, so a true return means the insert call
        /// reported success.
        /// </summary>
        public bool Save()
        {

            bool result = false;

            try
            {

                Filter[] values = prepareFieldValueList();

                result = RecordExists();

                if (!result)
                {
                    result = m_ObjDataAccessLayer.CreateRecord(Message.DownloadTable, values, m_TableFieldTypes);
                    m_DownloadVO.DownloadID = (ulong)m_ObjDataAccessLayer.getFieldValue(Message.DownloadTable, "ORDER_DOWNLOAD_ID","ORDER_DOWNLOAD_ID DESC");
                }
                else
                {
                    throw new Exception("Record already exists! DownloadD:'" + m_DownloadVO.DownloadID + "'");
                }

                if (!result) throw new Exception("Cannot create record!");

            }
            catch (Exception ex)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "Save", ex);
                throw;
            }

            return result;
        }


        /// <summary>
        /// Writes the six data columns to the row matching DownloadID after confirming that row
        /// exists. Unlike Save and Delete, exceptions, including the not-found and update-failed
        /// ones thrown here, are only logged, so a false return is the caller's only sign of
        /// failure.
        /// </summary>
        public bool Update()
        {

            bool result = false;

            try
            {

                result = RecordExists();

                if (result)
                {

                    Filter[] values = prepareFieldValueList();
                    Filter[] pkFilter = getPrimaryKeyFilter();
                    string filterStr = m_ObjDataAccessLayer.prepareFilter(pkFilter, m_TableFieldTypes);

                    result = m_ObjDataAccessLayer.UpdateRecord(Message.DownloadTable, values, m_TableFieldTypes, filterStr);
                }
                else
                {
                    throw new Exception("Cannot find record! ID:'" + m_DownloadVO.DownloadID + "'");
                }

                if (!result) throw new Exception("Cannot update record! ID:'" + m_DownloadVO.DownloadID + "'");

            }
            catch (Exception ex)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "Update", ex);
            }

            return result;
        }

        /// <summary>
        /// Deletes the row matching DownloadID and rethrows any exception after logging it. The
        /// guard tests only that the VO's IPAddress is non-empty and does not query the database.
        /// </summary>
        public bool Delete()
        {

            bool result = false;

            try
            {

                if (!String.IsNullOrEmpty(m_DownloadVO.IPAddress))
                {
                    Filter[] pkFilter = getPrimaryKeyFilter();
                    string filterStr = m_ObjDataAccessLayer.prepareFilter(pkFilter, m_TableFieldTypes);

                    result = m_ObjDataAccessLayer.DeleteRecord(Message.DownloadTable, filterStr);
                }
                else
                {
                    throw new Exception("Cannot find record! ID:'" + m_DownloadVO.DownloadID + "'");
                }

                if (!result) throw new Exception("Cannot delete record! ID:'" + m_DownloadVO.DownloadID + "'");

            }
            catch (Exception ex)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "Delete", ex);
                throw;
            }

            return result;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Builds the column/value list used for inserts and updates, with each Filter holding a
        /// column name and the VO value. ORDER_DOWNLOAD_ID is not in the list, so the key is not
        /// written here.
        /// </summary>
        private Filter[] prepareFieldValueList() 
        {

            try
            {
                Filter IP_ADDRESSFilter = new Filter();
                IP_ADDRESSFilter.FieldName = "IP_ADDRESS";
                IP_ADDRESSFilter.Operator = Operator.Equal;
                IP_ADDRESSFilter.Value = m_DownloadVO.IPAddress;
                Filter DOWNLOADED_ONFilter = new Filter();
                DOWNLOADED_ONFilter.FieldName = "DOWNLOADED_ON";
                DOWNLOADED_ONFilter.Operator = Operator.Equal;
                DOWNLOADED_ONFilter.Value = m_DownloadVO.DownloadedOn;
                Filter DOWNLOAD_STATUSFilter = new Filter();
                DOWNLOAD_STATUSFilter.FieldName = "DOWNLOAD_STATUS";
                DOWNLOAD_STATUSFilter.Operator = Operator.Equal;
                DOWNLOAD_STATUSFilter.Value = m_DownloadVO.DownloadStatus;
                Filter REASONFilter = new Filter();
                REASONFilter.FieldName = "REASON";
                REASONFilter.Operator = Operator.Equal;
                REASONFilter.Value = m_DownloadVO.Reason;
                Filter ORDER_IDFilter = new Filter();

                ORDER_IDFilter.FieldName = "ORDER_ID";
                ORDER_IDFilter.Operator = Operator.Equal;
                ORDER_IDFilter.Value = m_DownloadVO.OrderID;
                Filter DOWNLOAD_CODE_IDFilter = new Filter();

                DOWNLOAD_CODE_IDFilter.FieldName = "DOWNLOAD_CODE_ID";
                DOWNLOAD_CODE_IDFilter.Operator = Operator.Equal;
                DOWNLOAD_CODE_IDFilter.Value = m_DownloadVO.DownloadCodeID;
                Filter[] filterValues;

                filterValues = new Filter[] { IP_ADDRESSFilter, DOWNLOADED_ONFilter, DOWNLOAD_STATUSFilter, REASONFilter, ORDER_IDFilter, DOWNLOAD_CODE_IDFilter };

                return filterValues;

            }
            catch (Exception ex)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "prepareFieldValueList", ex);
            }

            return null;
        }

        /// <summary>
        /// Reports whether a row with the VO's DownloadID is present. Any exception is logged and
        /// reported as false, which Save treats as absent and Update as not found.
        /// </summary>
        private bool RecordExists()
        {
            bool found = false;

            try
            {
                Filter[] ufVallist = getUniqueKeyFilter();
                string filterStr = m_ObjDataAccessLayer.prepareFilter(ufVallist, m_TableFieldTypes);

                found = m_ObjDataAccessLayer.RecordExist(Message.DownloadTable, filterStr);
            }
            catch (Exception ex)
            {
                found = false;
                m_ExceptionLogger.LogError(CLASS_NAME, "RecordExists", ex);
            }

            return found;
        }


        /// <summary>
        /// Matches ORDER_DOWNLOAD_ID to DownloadID, the same condition getPrimaryKeyFilter builds;
        /// RecordExists uses this one.
        /// </summary>
        private Filter[] getUniqueKeyFilter()
        {

            Filter ORDERIDFilter = new Filter();
            ORDERIDFilter.FieldName = "ORDER_DOWNLOAD_ID";
            ORDERIDFilter.Operator = Operator.Equal;
            ORDERIDFilter.Value = m_DownloadVO.DownloadID;

            Filter[] filter;

            filter = new Filter[] { ORDERIDFilter };

            return filter;
        }


        /// <summary>
        /// Column list for reads; its names match prepareFieldValueList and
        /// assignValuesToProperties, so a new column has to be added in all three.
        /// </summary>
        private string[] buildFieldList()
        {

            string[] fields;

            fields = new string[] { "IP_ADDRESS","DOWNLOADED_ON","DOWNLOAD_STATUS","REASON","ORDER_ID","DOWNLOAD_CODE_ID" };

            return fields;
        }

        /// <summary>
        /// Reads the row for DownloadID and copies the first result row into the VO. Exceptions,
        /// such as a DataSet without tables, are logged and leave the VO unchanged.
        /// </summary>
        private void getRecordDetails()
        {

            DataSet ds = new DataSet();
            try
            {
                string[] fields = buildFieldList();
                Filter[] pkFilter = getPrimaryKeyFilter();
                string filterStr = m_ObjDataAccessLayer.prepareFilter(pkFilter, m_TableFieldTypes);
                ds = m_ObjDataAccessLayer.ReadRecord(Message.DownloadTable, fields, filterStr, null, DataAccessLayer.Order.Ascending);

                DataTable dtbl = ds.Tables[0];

                assignValuesToProperties(dtbl);
            }
            catch (Exception ex)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "getRecordDetails", ex);
            }
        }


        /// <summary>
        /// Key filter used by Update, Delete and getRecordDetails.
        /// </summary>
        private Filter[] getPrimaryKeyFilter()
        {

            Filter DOWNLOADIDFilter = new Filter();
            DOWNLOADIDFilter.Operator = Operator.Equal;
            DOWNLOADIDFilter.FieldName = "ORDER_DOWNLOAD_ID";
            DOWNLOADIDFilter.Value = m_DownloadVO.DownloadID;

            Filter[] filter;

            filter = new Filter[] { DOWNLOADIDFilter };

            return filter;
        }

        /// <summary>
        /// Copies row 0 into the VO one column at a time. Each column has its own try block, so a
        /// bad or missing column is logged with its name and the rest still load. DBNull leaves the
        /// VO property as it was. With zero rows every column access throws and is logged
        /// separately, six log entries in all.
        /// </summary>
        private void assignValuesToProperties(DataTable dt)
        {
            string column = null;
            Exception excp;
            try
            {

                #region Add

                column = "IP_ADDRESS";
                try
                {
                    if ((dt.Rows[0][column] != DBNull.Value))
                        m_DownloadVO.IPAddress = (string)dt.Rows[0][column];
                }
                catch(Exception ex)
                {
                    excp = ex;
                    m_ExceptionLogger.LogError(CLASS_NAME,"assignValuesToProperties", column, excp);
                }

                column = "DOWNLOADED_ON";
                try
                {
                    if ((dt.Rows[0][column] != DBNull.Value))
                        m_DownloadVO.DownloadedOn = (DateTime)dt.Rows[0][column];
                }
                catch(Exception ex)
                {
                    excp = ex;
                    m_ExceptionLogger.LogError(CLASS_NAME,"assignValuesToProperties", column, excp);
                }

                column = "REASON";
                try
                {
                    if ((dt.Rows[0][column] != DBNull.Value))
                        m_DownloadVO.Reason = (string)dt.Rows[0][column];
                }
                catch(Exception ex)
                {
                    excp = ex;
                    m_ExceptionLogger.LogError(CLASS_NAME,"assignValuesToProperties", column, excp);
                }

                column = "DOWNLOAD_STATUS";
                try
                {
                    if ((dt.Rows[0][column] != DBNull.Value))
                        m_DownloadVO.DownloadStatus = (string)dt.Rows[0][column];
                }
                catch(Exception ex)
                {
                    excp = ex;
                    m_ExceptionLogger.LogError(CLASS_NAME,"assignValuesToProperties", column, excp);
                }

                column = "ORDER_ID";
                try
                {
                    if ((dt.Rows[0][column] != DBNull.Value))
                    {
                        // When the column arrives boxed as any type other than ulong, it is
                        // converted through its string form: a boxed long 42 becomes "42" and then
                        // 42. A negative or fractional value makes ulong.Parse throw, which is
                        // logged and leaves OrderID unchanged.
                        if (dt.Rows[0][column].GetType() == typeof(ulong))
                        {
                            m_DownloadVO.OrderID = (ulong)dt.Rows[0][column];
                        }
                        else
                        {
                            m_DownloadVO.OrderID = ulong.Parse(dt.Rows[0][column].ToString());
                        }
                    }
                }
                catch(Exception ex)
                {
                    excp = ex;
                    m_ExceptionLogger.LogError(CLASS_NAME,"assignValuesToProperties", column, excp);
                }

                column = "DOWNLOAD_CODE_ID";
                try
                {
                    if ((dt.Rows[0][column] != DBNull.Value))
                    {
                        // Same conversion as ORDER_ID: a direct unbox for ulong, a string
                        // round-trip for anything else.
                        if (dt.Rows[0][column].GetType() == typeof(ulong))
                        {
                            m_DownloadVO.DownloadCodeID = (ulong)dt.Rows[0][column];
                        }
                        else
                        {
                            m_DownloadVO.DownloadCodeID = ulong.Parse(dt.Rows[0][column].ToString());
                        }
                    }
                }
                catch(Exception ex)
                {
                    excp = ex;
                    m_ExceptionLogger.LogError(CLASS_NAME,"assignValuesToProperties", column, excp);
                }
                #endregion

            } catch (Exception ex) { excp = ex; m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", excp); }

        }

        #endregion

    }
}
