/*
 * Keeps one row of tbl_next_order_number per year, holding that year's NEXT_ORDER_NUMBER, and maps
 * it to an OrderNextNoVO. The VO constructor prepares a later insert or update, and the year
 * constructor also reads the stored number into a new VO at once. Both build a DataAccessLayer
 * from Message.ConString and Message.DBType and fetch the table's column types, which every later
 * filter, insert and update passes back in. Save inserts only when no row has the year, and Update
 * writes only when one does. Both log failures through the shared static logger and return false
 * rather than throw.
 */
using System;
using System.Data;
using SelviFen;
using PrinoVex.Archiving;
using PrinoVex.Archiving.Engine;

namespace MidaTix
{
    public class OrderNextNo
    {
        const string CLASS_NAME = "OrderNextNo";

        /// <summary>
        /// Shared by all instances and created by the static constructor, which runs before any
        /// instance exists, so every catch block below can use it.
        /// </summary>
        private static Logger.ExceptionLogger m_ExceptionLogger;

        private SelviFen.OrderNextNoVO m_OrderNextNoVO;

        DataAccessLayer m_ObjDataAccessLayer = null;
        /// <summary>
        /// Column types of tbl_next_order_number as returned by getDataTypes; passed to every
        /// prepareFilter, CreateRecord and UpdateRecord call.
        /// </summary>
        System.Collections.Specialized.ListDictionary m_TableFieldTypes = null;

        public OrderNextNoVO OrderNextNoVO
        {
            get { return m_OrderNextNoVO; }
        }

        /// <summary>
        /// Wraps a caller-built VO without reading the table, ready for Save or Update. If the data
        /// layer cannot be built, the error is only logged and m_ObjDataAccessLayer stays null, so
        /// later calls fail inside their own catch blocks and return false.
        /// </summary>
        public OrderNextNo(OrderNextNoVO p_OrderNextNoVO)
        {
            try
            {
                m_OrderNextNoVO = p_OrderNextNoVO;
                m_ObjDataAccessLayer = new PrinoVex.Archiving.Engine.DataAccessLayer(Message.ConString, Message.DBType);
                m_TableFieldTypes = m_ObjDataAccessLayer.getDataTypes("tbl_next_order_number");
            }
            catch (Exception e)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "Constructor for new", e);
            }
        }

        /// <summary>
        /// Loads the row for Yr. The data layer and field types are set before getRecordDetails
        /// because its filter and read use them. A missing row leaves NextOrderNum as the new VO
        /// had it, and the failure is only logged.
        /// </summary>
        public OrderNextNo(string Yr)
        {
            try
            {
                m_OrderNextNoVO = new OrderNextNoVO();
                m_OrderNextNoVO.Yr = Yr;
                m_ObjDataAccessLayer = new PrinoVex.Archiving.Engine.DataAccessLayer(Message.ConString, Message.DBType);
                m_TableFieldTypes = m_ObjDataAccessLayer.getDataTypes("tbl_next_order_number");
                getRecordDetails();
            }
            catch (Exception e)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "Constructor for read", e);
            }
        }


        /// <summary>
        /// Saves this instance.
        /// </summary>
        /// <returns></returns>
        public bool Save()
        {
            bool Success = false;
            bool RecordCreated = false;

            try
            {
                Filter[] keyValuePair = prepareFieldValueList();

                // RecordExists also returns false when its lookup fails, so a failed check still
                // leads to an insert attempt.
                Success = RecordExists();

                if (!Success)
                {
                    RecordCreated = m_ObjDataAccessLayer.CreateRecord("tbl_next_order_number", keyValuePair, m_TableFieldTypes);
                }
                else
                {
                    // A duplicate year is refused: the exception is caught below and logged, and
                    // Save returns false.
                    throw new Exception("Record already exists! Year:'" + m_OrderNextNoVO.Yr + "'");
                }

                // Turns a false result from CreateRecord into an exception so that it is logged
                // like the other failures.
                if (!RecordCreated) throw new Exception("Cannot create record!");
            }
            catch (Exception e)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "Save", e);
            }
            return RecordCreated;
        }

        /// <summary>
        /// Updates this instance.
        /// </summary>
        /// <returns></returns>
        public bool Update()
        {
            bool Success = false;
            bool RecordUpdated = false;

            try
            {
                // Existence is checked through the YR filter, and the update targets the same YR,
                // so the year itself cannot change. YR is written back with its own value and only
                // NEXT_ORDER_NUMBER takes a new one.
                Success = RecordExists();

                if (Success)
                {
                    Filter[] keyValuePair = prepareFieldValueList();

                    Filter[] PrimaryKeyFilter = getPrimaryKeyFilter();
                    string FilterString = m_ObjDataAccessLayer.prepareFilter(PrimaryKeyFilter, m_TableFieldTypes);

                    RecordUpdated = m_ObjDataAccessLayer.UpdateRecord("tbl_next_order_number", keyValuePair, m_TableFieldTypes, FilterString);
                }
                else
                {
                    throw new Exception("Cannot find record! year:'" + m_OrderNextNoVO.Yr + "'");
                }

                if (!RecordUpdated) throw new Exception("Cannot update record! year:'" + m_OrderNextNoVO.Yr + "'");
            }
            catch (Exception e)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "Update", e);
            }
            return RecordUpdated;
        }

        /// <summary>
        /// Prepares the field value list.
        /// </summary>
        /// <returns></returns>
        private Filter[] prepareFieldValueList()
        {
            Filter[] keyValuePair;
            try
            {
                // Filter objects carry the column/value pairs that CreateRecord and UpdateRecord
                // write, one for YR and one for NEXT_ORDER_NUMBER. If reading the VO throws, for
                // example when it is null, the error is logged and null is returned.
                Filter Fltr_YR = new Filter();
                Fltr_YR.FieldName = "YR";
                Fltr_YR.Operator = Operator.Equal;
                Fltr_YR.Value = m_OrderNextNoVO.Yr;
                Filter Fltr_NEXT_ORDER_NUMBER = new Filter();
                Fltr_NEXT_ORDER_NUMBER.FieldName = "NEXT_ORDER_NUMBER";
                Fltr_NEXT_ORDER_NUMBER.Operator = Operator.Equal;
                Fltr_NEXT_ORDER_NUMBER.Value = m_OrderNextNoVO.NextOrderNum;

                keyValuePair = new Filter[] { Fltr_YR, Fltr_NEXT_ORDER_NUMBER };
            }
            catch (Exception e)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "prepareFieldValueList", e);
                return null;
            }
            return keyValuePair;
        }

        /// <summary>
        /// Records the exists.
        /// </summary>
        /// <returns></returns>
        private bool RecordExists()
        {
            bool RecordExists = false;
            try
            {
                Filter[] UniqueKeyFilter = getUniqueKeyFilter();
                string FilterString = m_ObjDataAccessLayer.prepareFilter(UniqueKeyFilter, m_TableFieldTypes);
                RecordExists = m_ObjDataAccessLayer.RecordExist("tbl_next_order_number", FilterString);
            }
            catch (Exception e)
            {
                RecordExists = false;
                m_ExceptionLogger.LogError(CLASS_NAME, "RecordExists", e);
            }
            return RecordExists;
        }

        /// <summary>
        /// Gets the unique key filter.
        /// </summary>
        /// <returns></returns>
        private Filter[] getUniqueKeyFilter()
        {
            // Uses the same single YR equality as getPrimaryKeyFilter, so the year serves both as
            // the row's identity and as the value that must not repeat.
            Filter Fltr_YR = new Filter();
            Fltr_YR.FieldName = "YR";
            Fltr_YR.Operator = Operator.Equal;
            Fltr_YR.Value = m_OrderNextNoVO.Yr;

            Filter[] UniqueKeyFilter = new Filter[] { Fltr_YR };
            return UniqueKeyFilter;
        }

        /// <summary>
        /// Builds the field list.
        /// </summary>
        /// <returns></returns>
        private string[] buildFieldList()
        {
            string[] Fields;
            // Only NEXT_ORDER_NUMBER is read back, since YR is already set by the constructor.
            Fields = new string[] { "NEXT_ORDER_NUMBER" };
            return Fields;
        }

        /// <summary>
        /// Gets the record details.
        /// </summary>
        private void getRecordDetails()
        {
            DataSet ds = new DataSet();
            try
            {
                string[] Fields = buildFieldList();
                Filter[] PrimaryKeyFilter = getPrimaryKeyFilter();
                string FilterString = m_ObjDataAccessLayer.prepareFilter(PrimaryKeyFilter, m_TableFieldTypes);
                // Reads NEXT_ORDER_NUMBER from rows matching the year, unordered. Only the first
                // table and its first row are used.
                ds = m_ObjDataAccessLayer.ReadRecord("tbl_next_order_number", Fields, FilterString, null, DataAccessLayer.Order.None);

                DataTable tblDetails = ds.Tables[0];
                assignValuesToProperties(tblDetails);
            }
            catch (Exception e)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "getRecordDetails", e);
            }
        }

        private Filter[] getPrimaryKeyFilter()
        {
            Filter fltrByID = new Filter();
            fltrByID.Operator = Operator.Equal;
            fltrByID.FieldName = "YR";
            fltrByID.Value = m_OrderNextNoVO.Yr;
            Filter[] PrimaryKeyFilter = new Filter[] { fltrByID };
            return PrimaryKeyFilter;
        }

        private void assignValuesToProperties(DataTable dt)
        {
            string ColumnName;
            try
            {
                ColumnName = null;

                #region NEXT_ORDER_NUMBER
                try
                {
                    ColumnName = "NEXT_ORDER_NUMBER";
                    // A DBNull value leaves NextOrderNum unchanged. If no row matched, Rows[0]
                    // throws and the inner catch logs it with the column name.
                    if (!(dt.Rows[0][ColumnName] == System.DBNull.Value))
                    {
                        // Unboxing needs the exact stored type, so a boxed UInt64 is cast directly
                        // and any other type goes through its text. For example, an Int64 42
                        // becomes "42" and then 42UL, while a negative value makes Parse throw,
                        // which is only logged.
                        if (dt.Rows[0][ColumnName].GetType() == typeof(UInt64))
                        {
                            m_OrderNextNoVO.NextOrderNum = ((UInt64)dt.Rows[0][ColumnName]);
                        }
                        else
                        {
                            m_OrderNextNoVO.NextOrderNum = UInt64.Parse(dt.Rows[0][ColumnName].ToString());
                        }
                    }
                }
                catch (Exception ex)
                {
                    m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", ColumnName, ex);
                }
                #endregion
            }
            catch (Exception e)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", e);
            }
        }
        static OrderNextNo()
        {
            m_ExceptionLogger = new Logger.ExceptionLogger(CLASS_NAME);
        }
    }
}
