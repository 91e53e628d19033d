/*
 * Reads and writes rows of tbl_gateways, using the GATEWAY_ID and GATEWAY_NAME columns, through a
 * DataAccessLayer built from Message.ConString and Message.DBType. An instance wraps a GatewayVO.
 * The ulong constructor fills the name by reading the row with that ID. The other constructor
 * takes the caller's object, which can then be inserted by Save when no row has the same name, or
 * rewritten by Update on the row keyed by ID. Static helpers read IDs and names without an
 * instance. Each method that calls the database catches its exceptions, logs them through the
 * shared static logger, and signals failure by returning null, 0, a partial list or false.
 */
using Logger;
using PrinoVex.Archiving.Engine;
using SelviFen;
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Data;

namespace MidaTix
{
    public class Gateways
    {
        private const string CLASS_NAME = "Gateways";
        /// <summary>
        /// Shared by all instances and static methods; the static constructor creates it, so it is
        /// set before any catch block here can use it.
        /// </summary>
        private static ExceptionLogger m_ExceptionLogger;
        private GatewayVO m_GatewayVO;
        /// <summary>
        /// Created in each constructor. If creating it throws, it stays null, and later instance
        /// calls fail inside their own try blocks and are logged.
        /// </summary>
        private DataAccessLayer m_ObjDataAccessLayer;
        /// <summary>
        /// Column type map of tbl_gateways, passed together with the filters to every
        /// prepareFilter, CreateRecord and UpdateRecord call.
        /// </summary>
        private ListDictionary m_TableFieldTypes;

        public GatewayVO GatewayVO
        {
            get
            {
                return m_GatewayVO;
            }
        }

        /// <summary>
        /// Keeps the given object without reading the database; GatewayID is only filled in once
        /// Save has inserted a row.
        /// </summary>
        public Gateways(GatewayVO p_GatewayVO)
        {
            try
            {
                m_GatewayVO = p_GatewayVO;
                m_ObjDataAccessLayer = new DataAccessLayer(Message.ConString, Message.DBType);
                m_TableFieldTypes = m_ObjDataAccessLayer.getDataTypes("tbl_gateways");
            }
            catch (Exception theException)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "Constructor for new", theException);
            }
        }

        /// <summary>
        /// GatewayID is set before getRecordDetails because the primary key filter reads it. If no
        /// row has this ID, the name stays unset and the failure is only logged, so the caller
        /// cannot tell from the constructor.
        /// </summary>
        public Gateways(ulong GatewayId)
        {
            try
            {
                m_GatewayVO = new GatewayVO();
                m_GatewayVO.GatewayID = GatewayId;
                m_ObjDataAccessLayer = new DataAccessLayer(Message.ConString, Message.DBType);
                m_TableFieldTypes = m_ObjDataAccessLayer.getDataTypes("tbl_gateways");
                getRecordDetails();
            }
            catch (Exception theException)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "Constructor for read", theException);
            }
        }

        /// <summary>
        /// Reads both columns for every row with no filter and no order, and returns the first
        /// table of the result; returns null if the read throws.
        /// </summary>
        public static DataTable GetGatewayIDAndGatewayName()
        {
            DataTable functionReturnValue = null;
            try
            {
                DataAccessLayer l_DataAccessLayer = new DataAccessLayer(Message.ConString, Message.DBType);
                DataSet l_DataSet = new DataSet();
                string[] l_FieldList = { "GATEWAY_ID", "GATEWAY_NAME" };
                l_DataSet = l_DataAccessLayer.ReadRecord("tbl_gateways", l_FieldList, null, null, DataAccessLayer.Order.None);
                functionReturnValue = l_DataSet.Tables[0];
            }
            catch (Exception ex)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "GetGatewayIDAndGatewayName", ex);
            }
            return functionReturnValue;
        }

        /// <summary>
        /// Collects every non-null GATEWAY_ID. A UInt64 value is unboxed directly, and any other
        /// type goes through ToString and UInt64.Parse: an Int64 5 becomes 5, while -1 throws. That
        /// exception is logged by the per-row catch and the row is skipped, so the remaining rows
        /// are still added.
        /// </summary>
        public static ArrayList GetAllGatewaysIDs()
        {
            ArrayList l_IDList = new ArrayList();
            try
            {
                DataAccessLayer l_DataAccessLayer = new DataAccessLayer(Message.ConString, Message.DBType);
                DataSet l_DataSet = new DataSet();
                string[] l_FieldList = { "GATEWAY_ID" };
                l_DataSet = l_DataAccessLayer.ReadRecord("tbl_gateways", l_FieldList, null, null, DataAccessLayer.Order.None);
                DataTable l_Table = l_DataSet.Tables[0];
                if (l_Table != null)
                {
                    foreach (DataRow l_DataRow in l_Table.Rows)
                    {
                        try
                        {
                            if (l_DataRow["GATEWAY_ID"] != DBNull.Value)
                            {
                                ulong l_ID = 0;
                                if (l_DataRow["GATEWAY_ID"].GetType() == typeof(System.UInt64))
                                {
                                    l_ID = (UInt64)l_DataRow["GATEWAY_ID"];
                                }
                                else
                                {
                                    l_ID = UInt64.Parse(l_DataRow["GATEWAY_ID"].ToString());
                                }
                                l_IDList.Add(l_ID);
                            }
                        }
                        catch (Exception exForEach)
                        {
                            m_ExceptionLogger.LogError(CLASS_NAME, "GetAllGatewaysIDs - For", exForEach);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "GetAllGatewaysIDs", "main", ex);
            }
            return l_IDList;
        }

        /// <summary>
        /// Looks up a gateway by exact name. Returns 0 when no row matches, the ID is null or
        /// anything throws, so 0 also means not found. If several rows share the name, only the
        /// first row read is used.
        /// </summary>
        public static UInt64 GetGatewayID(string GatewayName)
        {
            UInt64 functionReturnValue = 0;
            try
            {
                DataAccessLayer l_DataAccessLayer = new DataAccessLayer(Message.ConString, Message.DBType);
                DataSet l_DataSet = new DataSet();
                // prepareFilter takes these column types together with the filters to build the
                // filter string handed to ReadRecord.
                System.Collections.Specialized.ListDictionary l_ColumnInformations = l_DataAccessLayer.getDataTypes("tbl_gateways");
                Filter[] l_FieldValueFilters = null;
                Filter l_NameFilter = new Filter();
                l_NameFilter.FieldName = "GATEWAY_NAME";
                l_NameFilter.Operator = Operator.Equal;
                l_NameFilter.Value = GatewayName;
                l_FieldValueFilters = new Filter[] { l_NameFilter };
                string l_Filter = l_DataAccessLayer.prepareFilter(l_FieldValueFilters, l_ColumnInformations);
                string[] l_FieldList = { "GATEWAY_ID" };
                l_DataSet = l_DataAccessLayer.ReadRecord("tbl_gateways", l_FieldList, l_Filter, null, DataAccessLayer.Order.None);
                DataTable l_Table = l_DataSet.Tables[0];
                if (l_Table != null)
                {
                    if (l_Table.Rows.Count > 0)
                    {
                        DataRow l_DataRow = l_Table.Rows[0];
                        if (l_DataRow["GATEWAY_ID"] != DBNull.Value)
                        {
                            // Same type handling as GetAllGatewaysIDs, but here a parse failure
                            // reaches the outer catch and the method returns 0.
                            if (l_DataRow["GATEWAY_ID"].GetType() == typeof(System.UInt64))
                            {
                                functionReturnValue = (UInt64)l_DataRow["GATEWAY_ID"];
                            }
                            else
                            {
                                functionReturnValue = UInt64.Parse(l_DataRow["GATEWAY_ID"].ToString());
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "GetGatewayID", "main", ex);
            }
            return functionReturnValue;
        }

        /// <summary>
        /// Inserts a new row only and never updates one. Existence is checked by name, not by ID,
        /// so a second Save with the same name returns false and logs "Record already exists".
        /// </summary>
        public bool Save()
        {
            bool functionReturnValue = false;
            bool l_RecordExists = false;
            bool l_ReturnValue = false;
            Filter[] l_FieldValueFilters = null;
            // Receives the generated key from CreateRecord by ref and is copied into GatewayID, so
            // after a successful Save the same object can be passed to Update.
            ulong l_AutoNumber = 0;
            try
            {
                l_FieldValueFilters = prepareFieldValueList();
                // RecordExists returns false when its own query throws, so a failed check lets the
                // insert go ahead.
                l_RecordExists = RecordExists();
                if (!l_RecordExists)
                {
                    l_ReturnValue = m_ObjDataAccessLayer.CreateRecord("tbl_gateways", l_FieldValueFilters, m_TableFieldTypes, ref l_AutoNumber);
                    m_GatewayVO.GatewayID = l_AutoNumber;
                }
                else
                {
                    throw (new Exception("Record already exists! GatewayName:'" + m_GatewayVO.GatewayName + "'"));
                }
                // A false result from CreateRecord is turned into an exception so it is logged
                // like other failures; true is returned only on this path.
                if (!l_ReturnValue)
                    throw (new Exception("Cannot create record!"));
                else
                    functionReturnValue = true;
            }
            catch (Exception ex)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "Save", ex);
            }
            return functionReturnValue;
        }

        /// <summary>
        /// Writes the current GatewayName to the row whose GATEWAY_ID matches. GatewayID must
        /// already be set, either by the ulong constructor or by an earlier Save.
        /// </summary>
        public bool Update()
        {
            bool functionReturnValue = false;
            bool l_ReturnValue = false;
            try
            {
                // Update looks the record up by its ID, so a gateway can be given a name that no
                // row holds yet, and an ID that does not exist fails with "Cannot find record".
                bool l_RecordExists = m_ObjDataAccessLayer.RecordExist("tbl_gateways", m_ObjDataAccessLayer.prepareFilter(getPrimaryKeyFilter(), m_TableFieldTypes));
                if (l_RecordExists)
                {
                    Filter[] l_FieldValueFilters = prepareFieldValueList();
                    Filter[] l_KeyFilters = getPrimaryKeyFilter();
                    string l_FilterStr = m_ObjDataAccessLayer.prepareFilter(l_KeyFilters, m_TableFieldTypes);
                    // The update itself is keyed on GATEWAY_ID, so only the row with this ID is
                    // changed.
                    l_ReturnValue = m_ObjDataAccessLayer.UpdateRecord("tbl_gateways", l_FieldValueFilters, m_TableFieldTypes, l_FilterStr);
                }
                else
                {
                    throw (new Exception("Cannot find record! ID:'" + m_GatewayVO.GatewayID + "'"));
                }
                // A missing row and a false result from UpdateRecord both end in the catch, so the
                // method returns false in either case.
                if (!l_ReturnValue)
                    throw (new Exception("Cannot update record! ID:'" + m_GatewayVO.GatewayID + "'"));
                else
                    functionReturnValue = true;
            }
            catch (Exception ex)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "Update", ex);
            }
            return functionReturnValue;
        }

        /// <summary>
        /// Builds the values to write, using each Filter as a column/value pair. Only GATEWAY_NAME
        /// is written, so CreateRecord leaves GATEWAY_ID to the auto-number. Returns null if
        /// building fails.
        /// </summary>
        private Filter[] prepareFieldValueList()
        {
            try
            {
                Filter l_NameFilter = new Filter();
                l_NameFilter.FieldName = "GATEWAY_NAME";
                l_NameFilter.Operator = Operator.Equal;
                l_NameFilter.Value = m_GatewayVO.GatewayName;
                Filter[] l_FieldValueFilters = { l_NameFilter };
                return l_FieldValueFilters;
            }
            catch (Exception ex)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "prepareFieldValueList", ex);
                return null;
            }
        }

        /// <summary>
        /// Checks uniqueness by name for Save; Update does its own check by ID.
        /// </summary>
        private bool RecordExists()
        {
            bool functionReturnValue = false;
            try
            {
                Filter[] l_KeyFilters = getUniqueKeyFilter();
                string l_FilterStr = m_ObjDataAccessLayer.prepareFilter(l_KeyFilters, m_TableFieldTypes);
                functionReturnValue = m_ObjDataAccessLayer.RecordExist("tbl_gateways", l_FilterStr);
            }
            catch (Exception ex)
            {
                functionReturnValue = false;
                m_ExceptionLogger.LogError(CLASS_NAME, "RecordExists", ex);
            }
            return functionReturnValue;
        }

        /// <summary>
        /// Builds the same name filter as prepareFieldValueList, but it is used as a matching
        /// condition rather than as values to write.
        /// </summary>
        private Filter[] getUniqueKeyFilter()
        {
            Filter l_NameFilter = new Filter();
            l_NameFilter.FieldName = "GATEWAY_NAME";
            l_NameFilter.Operator = Operator.Equal;
            l_NameFilter.Value = m_GatewayVO.GatewayName;
            Filter[] l_UniqueFilters = { l_NameFilter };
            return l_UniqueFilters;
        }

        /// <summary>
        /// Columns read by getRecordDetails. A column added here also needs handling in
        /// assignValuesToProperties to reach the GatewayVO.
        /// </summary>
        private string[] buildFieldList()
        {
            string[] l_FieldList = 
			{ 
            "GATEWAY_NAME",
			};
            return l_FieldList;
        }

        /// <summary>
        /// Reads the row matching GatewayID and copies it into the GatewayVO; only the constructor
        /// that takes an ID calls it.
        /// </summary>
        private void getRecordDetails()
        {
            DataSet l_DataSet = new DataSet();
            try
            {
                string[] l_FieldList = buildFieldList();
                Filter[] l_KeyFilters = getPrimaryKeyFilter();
                string l_FilterStr = m_ObjDataAccessLayer.prepareFilter(l_KeyFilters, m_TableFieldTypes);
                l_DataSet = m_ObjDataAccessLayer.ReadRecord("tbl_gateways", l_FieldList, l_FilterStr, null, DataAccessLayer.Order.None);
                DataTable l_Table = l_DataSet.Tables[0];
                assignValuesToProperties(l_Table);
            }
            catch (Exception ex)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "getRecordDetails", ex);
            }
        }

        /// <summary>
        /// Filters on GATEWAY_ID equal to the current GatewayID; used for the read in
        /// getRecordDetails and for both the existence check and the update in Update.
        /// </summary>
        private Filter[] getPrimaryKeyFilter()
        {
            Filter l_IdFilter = new Filter();
            l_IdFilter.Operator = Operator.Equal;
            l_IdFilter.FieldName = "GATEWAY_ID";
            l_IdFilter.Value = m_GatewayVO.GatewayID;
            Filter[] l_KeyFilters = { l_IdFilter };
            return l_KeyFilters;
        }

        /// <summary>
        /// Only the first row is used. An empty table makes Rows[0] throw, which is logged with the
        /// column name and leaves GatewayName unchanged; a null GATEWAY_NAME is skipped and also
        /// leaves it unchanged.
        /// </summary>
        private void assignValuesToProperties(DataTable dt)
        {
            string l_ToPropertyStr = null;
            try
            {
                l_ToPropertyStr = "GATEWAY_NAME";
                if (dt.Rows[0][l_ToPropertyStr] != DBNull.Value)
                {
                    m_GatewayVO.GatewayName = (string)dt.Rows[0][l_ToPropertyStr];
                }
            }
            catch (Exception ex)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", l_ToPropertyStr, ex);
            }
        }

        /// <summary>
        /// Runs once before the class is first used, so m_ExceptionLogger exists even when a static
        /// method is called without an instance.
        /// </summary>
        static Gateways()
        {
            m_ExceptionLogger = new ExceptionLogger(CLASS_NAME);
        }
    }
}
