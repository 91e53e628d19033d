/*
 * Reads, lists, inserts, updates and deletes rows of tbl_activation through DataAccessLayer, with
 * an ActivationVO holding one row's values. The read constructor sets ActivationID and then fills
 * the other seven columns through getRecordDetails and assignValuesToProperties. The other
 * constructor wraps a VO supplied by the caller, ready for Save. Save, Update and Delete turn the
 * VO into Filter arrays, used either as column/value pairs or as an ACTIVATION_ID equality filter
 * that prepareFilter renders into a filter string. Static GetActivations overloads query the table
 * by any filters, with paging applied only for MySQL. Errors go to one shared static
 * ExceptionLogger; some methods rethrow, while others return null or false.
 */
using System;
using System.Collections.Specialized;
using TORTEZA.AWSMail;
using System.Runtime.CompilerServices;
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;
using PrinoVex.Archiving.Engine;
using Logger;
using SelviFen;

namespace MidaTix
{
    public class Activations
    {
        #region Members
        private const string CLASS_NAME = "Activations";
        /// <summary>
        /// Created once in the static constructor and shared by every instance and by the static
        /// query methods.
        /// </summary>
        private static ExceptionLogger m_ExceptionLogger;
        private static object m_lock;
        private ActivationVO m_ActivationVO;
        private DataAccessLayer m_ObjDataAccessLayer;
        /// <summary>
        /// Column type map for tbl_activation from getDataTypes, passed to every prepareFilter,
        /// CreateRecord and UpdateRecord call made by an instance.
        /// </summary>
        private ListDictionary m_TableFieldTypes;
        #endregion

        #region Constructors

        [MethodImpl(MethodImplOptions.NoInlining)]
        static Activations()
        {
            m_ExceptionLogger = new ExceptionLogger(CLASS_NAME);
            m_lock = new object();
        }

        // Overloaded constructor for new Activations object
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Activations(ActivationVO p_ActivationVO)
        {
            m_ActivationVO = null;
            m_ObjDataAccessLayer = null;
            m_TableFieldTypes = null;

            // Failures are logged without rethrowing, so the instance can be left with null
            // data-access fields and a later Save then fails on them.
            try
            {
                m_ActivationVO= p_ActivationVO;
                m_ObjDataAccessLayer = new DataAccessLayer(Message.ConString, Message.DBType);
                m_TableFieldTypes = m_ObjDataAccessLayer.getDataTypes("tbl_activation");

            }
            catch (Exception Ex)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "Constructor for new", Ex);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Activations(ulong ActivationId)
        {
            m_ActivationVO = null;
            m_ObjDataAccessLayer = null;
            m_TableFieldTypes = null;

            // Unlike the wrapping constructor, this one rethrows, so a caller never receives a
            // half-loaded object from a failed read.
            try
            {
                m_ActivationVO = new ActivationVO();
                m_ActivationVO.ActivationID = ActivationId;
                m_ObjDataAccessLayer = new DataAccessLayer(Message.ConString, Message.DBType);
                m_TableFieldTypes = m_ObjDataAccessLayer.getDataTypes("tbl_activation");
                // Must run last, because it needs both the ActivationID set above and the
                // data-access layer and type map created just before.
                getRecordDetails();
            }
            catch (Exception Ex)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "Constructor for read", Ex);
                throw;
            }
        }
        #endregion

        #region Properties

        public ActivationVO ActivationVO
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_ActivationVO; }
        }
        #endregion

        #region public funcitons

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DataTable GetActivationsOfOrder(UInt64 OrderID)
        {
            // Passing 0 for maximumRows means no limit string is built, so all matching rows come
            // back.
            return GetActivationsOfOrder(OrderID, 0, 0);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DataTable GetActivationsOfOrder(UInt64 OrderID,int maximumRows, UInt64 startRowIndex)
        {
            DataTable dt = null;
            try
            {
                Filter Filterpkg = new Filter();
                Filterpkg.FieldName = "ORDER_ID";
                Filterpkg.Operator = Operator.Equal;
                Filterpkg.Value = OrderID;

                Filter[] Filters = null;
                Filters = new Filter[] { Filterpkg };

                // Null for fields is passed straight to ReadRecord as the column list. Any
                // exception is logged and null is returned instead of a table.
                dt = Activations.GetActivations(Filters, null, maximumRows, startRowIndex);
               
               
            }
            catch (Exception ex)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "GetActivationsOfOrder", ex);
            }
            return dt;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DataTable GetActivations(Filter[] Filters, string[] fields)
        {
            return GetActivations(Filters, fields, 0, 0);
        }

        /// <summary>
        /// Unlike the order overload, this method has no try/catch, so data-access exceptions reach
        /// the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DataTable GetActivations(Filter[] Filters, string[] fields,int maximumRows, UInt64 startRowIndex)
        {
            DataTable dt = null;
            DataAccessLayer dal = new DataAccessLayer(Message.ConString, Message.DBType);
            DataSet ds = new DataSet();
            ListDictionary FieldTable = dal.getDataTypes("tbl_activation");
            string Filterstr = dal.prepareFilter(Filters, FieldTable);
            string limitStr = null;
            // Paging is only expressed for MySQL; for any other store type limitStr stays null and
            // every matching row is returned. For example, startRowIndex 20 and maximumRows 10
            // give "Limit 20, 10 ", which yields rows 21 to 30.
            if (Message.DBType == DataAccessLayer.StoreType.MySQL)
            {
                if(maximumRows!=0)
                    limitStr = "Limit " + startRowIndex + ", " + maximumRows + " ";//ignore the first startRowIndex rows and return maximumRows rows
            }
               

            ds = dal.ReadRecord("tbl_activation", fields, Filterstr, null, DataAccessLayer.Order.Ascending, limitStr);

            // Only the first table of the returned DataSet is used.
            dt = ds.Tables[0];
            return dt;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Save()
        {
            bool recExists = false;
            bool ret = false;
            Filter[] FieldValueList;
            ulong newsid = 0;

            try
            {
                // The field list is built before the existence check. ACTIVATION_ID is not in it,
                // so the key comes from CreateRecord.
                FieldValueList = prepareFieldValueList();

                // The check matches on ACTIVATION_ID only. If the check itself fails, RecordExists
                // logs the error and returns false, so Save still tries to insert.
                recExists = RecordExists();

                if (!recExists)
                {
                    ret = m_ObjDataAccessLayer.CreateRecord("tbl_activation", FieldValueList, m_TableFieldTypes, ref newsid);
                    // CreateRecord reports the new key through the ref argument, and the VO takes
                    // that value so later Update or Delete calls target the inserted row.
                    m_ActivationVO.ActivationID = newsid;
                }
                else
                {
                    throw new Exception("Record already exists! DownloadD:'" + m_ActivationVO.ActivationID + "'");
                }

                // A false result from CreateRecord becomes an exception, so a successful return
                // from Save always means true.
                if (!ret)
                    throw (new Exception("Cannot create record!"));
            }
            catch (Exception Ex)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "Save", Ex);
                throw;
            }
            return ret;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Update()
        {
            bool recExists = false;
            bool ret = false;

            Filter[] FieldValueList;

            try
            {
                // Update requires an existing row with this ActivationID; without one it throws,
                // and that exception is caught below.
                recExists = RecordExists();

                if (recExists)
                {
                    FieldValueList = prepareFieldValueList();

                    Filter[] PkeyFilter = getPrimaryKeyFilter();
                    string Filterstr = m_ObjDataAccessLayer.prepareFilter(PkeyFilter, m_TableFieldTypes);

                    // All seven non-key columns are written, so every VO property overwrites its
                    // column, including ones the caller never set.
                    ret=m_ObjDataAccessLayer.UpdateRecord("tbl_activation", FieldValueList, m_TableFieldTypes, Filterstr);
                }
                else
                {
                    throw new Exception("Cannot find record! ID:'" + m_ActivationVO.ActivationID + "'");
                }

                if (!ret)
                    throw (new Exception("Cannot update record! ID:'" + m_ActivationVO.ActivationID + "'"));
            }
            catch (Exception Ex)
            {
                // Failures, including a missing row, are logged but not rethrown, so callers see
                // only a false return.
                m_ExceptionLogger.LogError(CLASS_NAME, "Update", Ex);
            }
            return ret;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Delete()
        {
            bool recExists = false;
            bool ret = false;
            string Filterstr;

            try
            {

                // The guard tests only that MachineID is non-empty; the row is then deleted by
                // ACTIVATION_ID, not by MachineID.
                if (!String.IsNullOrEmpty(m_ActivationVO.MachineID))
                {
                    Filter[] PkeyFilter = getPrimaryKeyFilter();
                    Filterstr = m_ObjDataAccessLayer.prepareFilter(PkeyFilter, m_TableFieldTypes);
                    ret = m_ObjDataAccessLayer.DeleteRecord("tbl_activation", Filterstr);
                }
                else
                {
                    throw new Exception("Cannot find record! ID:'" + m_ActivationVO.ActivationID + "'");
                }

                // A false DeleteRecord result is turned into an exception, which is logged and
                // rethrown below.
                if (!ret)
                    throw (new Exception("Cannot delete record! ID:'" + m_ActivationVO.ActivationID + "'"));
            }
            catch (Exception Ex)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "Delete", Ex);
                throw;
            }
            return ret;
        }

        #endregion

        #region private funcitons
        /// <summary>
        /// Filters are reused here as column/value pairs for insert and update; Operator.Equal is
        /// set on each even though no comparison is made.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Filter[] prepareFieldValueList()
        {
            try
            {
                Filter Filterpkg = new Filter();
                Filterpkg.FieldName = "MACHINE_ID";
                Filterpkg.Operator = Operator.Equal;
                Filterpkg.Value = m_ActivationVO.MachineID;

                Filter Filterpkg1 = new Filter();
                Filterpkg1.FieldName = "ACTIVATION_DATE";
                Filterpkg1.Operator = Operator.Equal;
                Filterpkg1.Value = m_ActivationVO.ActivationDate;

                Filter Filterpkg2 = new Filter();
                Filterpkg2.FieldName = "ACTIVATED";
                Filterpkg2.Operator = Operator.Equal;
                Filterpkg2.Value = m_ActivationVO.IsActivated;

                Filter Filterpkg3 = new Filter();
                Filterpkg3.FieldName = "ORDER_ID";
                Filterpkg3.Operator = Operator.Equal;
                Filterpkg3.Value = m_ActivationVO.OrderID;

                Filter Filterpkg4 = new Filter();
                Filterpkg4.FieldName = "ACTIVATION_CODE_ID";
                Filterpkg4.Operator = Operator.Equal;
                Filterpkg4.Value = m_ActivationVO.ActivationCodeID;

                Filter Filterpkg5 = new Filter();
                Filterpkg5.FieldName = "MACHINE_IP";
                Filterpkg5.Operator = Operator.Equal;
                Filterpkg5.Value = m_ActivationVO.IPAddress;

                Filter Filterpkg6 = new Filter();
                Filterpkg6.FieldName = "ACTIVATION_COUNT";
                Filterpkg6.Operator = Operator.Equal;
                Filterpkg6.Value = m_ActivationVO.ActivationCnt;               

                // The order and names match buildFieldList, giving the same seven columns for
                // reads and writes.
                Filter[] tmp = new Filter[] { Filterpkg, Filterpkg1, Filterpkg2, Filterpkg3, Filterpkg4, Filterpkg5,Filterpkg6};
                return tmp;
            }
            catch (Exception Ex)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "prepareFieldValueList", Ex);
                // Returns null on failure, and Save and Update pass that result straight on to the
                // data-access layer.
                return null;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool RecordExists()
        {
            bool ret = false;

            try
            {
                Filter[] UpkeyFilter = getUniqueKeyFilter();
                string Filterstr = m_ObjDataAccessLayer.prepareFilter(UpkeyFilter, m_TableFieldTypes);
                ret = m_ObjDataAccessLayer.RecordExist("tbl_activation", Filterstr);
            }
            catch (Exception Ex)
            {
                ret = false;
                m_ExceptionLogger.LogError(CLASS_NAME, "RecordExists", Ex);
            }
            return ret;
        }

        /// <summary>
        /// Builds the same ACTIVATION_ID filter as getPrimaryKeyFilter; RecordExists uses this one,
        /// while Update, Delete and the read path use the other.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Filter[] getUniqueKeyFilter()
        {
            Filter Filterpkg1 = new Filter();
            Filterpkg1.FieldName = "ACTIVATION_ID";
            Filterpkg1.Operator = Operator.Equal;
            Filterpkg1.Value = m_ActivationVO.ActivationID;

            Filter[] tmp = new Filter[] { Filterpkg1 };

            return tmp;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private string[] buildFieldList()
        {
            // Columns read back by getRecordDetails. ACTIVATION_ID is left out because the VO
            // already holds it before the read.
            string[] ret = new string[]{"MACHINE_ID",
                "ACTIVATION_DATE",
                "ACTIVATED",
                "ORDER_ID",
                "ACTIVATION_CODE_ID",
                "MACHINE_IP",
                "ACTIVATION_COUNT"};
            
            return ret;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void getRecordDetails()
        {
            DataSet dst = new DataSet();
            try
            {
                string[] strFields = buildFieldList();

                Filter[] PkeyFilter = getPrimaryKeyFilter();
                string Filterstr = m_ObjDataAccessLayer.prepareFilter(PkeyFilter, m_TableFieldTypes);
                
                // Reads with the primary-key filter, so at most one row is expected. No limit
                // string is passed here.
                dst = m_ObjDataAccessLayer.ReadRecord("tbl_activation", strFields, Filterstr, null, DataAccessLayer.Order.Ascending);

                DataTable dt = dst.Tables[0];

                // An empty table is not checked for here; each Rows[0] access in
                // assignValuesToProperties then fails and is logged per column, leaving the VO
                // with just its ActivationID.
                assignValuesToProperties(dt);
            }
            catch (Exception Ex)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "getRecordDetails", Ex);
                throw;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private Filter[] getPrimaryKeyFilter()
        {
            Filter Filterpkg = new Filter();
            Filterpkg.Operator = Operator.Equal;
            Filterpkg.FieldName = "ACTIVATION_ID";
            Filterpkg.Value = m_ActivationVO.ActivationID;

            Filter[] PkeyFilter = new Filter[] { Filterpkg };

            return PkeyFilter;
        }

        /// <summary>
        /// Reads only the first row. Each column has its own try/catch, so a bad or missing value
        /// in one column is logged with that column's name while the others still load. DBNull
        /// values leave the VO property as it was.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void assignValuesToProperties(DataTable dt)
        {
            string curCol="";
            try
            {

            	try
            	{
            		curCol = "MACHINE_ID";
	                if (dt.Rows[0][curCol] != System.DBNull.Value)
	                {
	                    // The direct cast needs the column to arrive boxed as a string; any other
	                    // type throws and is logged.
	                    m_ActivationVO.MachineID = (String)dt.Rows[0][curCol];
	                }
            	}
            	catch (Exception Ex1)
            	{
            		m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", curCol, Ex1);
            	}
            	
            	try
            	{
            		curCol = "MACHINE_IP";
	                if (dt.Rows[0][curCol] != System.DBNull.Value)
	                {
	                    m_ActivationVO.IPAddress = (String)dt.Rows[0][curCol];
	                }
            	}
            	catch (Exception Ex1)
            	{
            		m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", curCol, Ex1);
            	}
            	
            	try
            	{
            		curCol = "ACTIVATION_DATE";
	                if (dt.Rows[0][curCol] != System.DBNull.Value)
	                {
	                    m_ActivationVO.ActivationDate = (DateTime)dt.Rows[0][curCol];
	                }
            	}
            	catch (Exception Ex1)
            	{
            		m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", curCol, Ex1);
            	}
            	
            	try
            	{
            		curCol = "ACTIVATION_COUNT";
	                if (dt.Rows[0][curCol] != System.DBNull.Value)
	                {
	                    // The unbox needs exactly an Int32; a column returned as Int64 or Decimal
	                    // throws InvalidCastException here, and the count keeps its previous
	                    // value.
	                    m_ActivationVO.ActivationCnt = (Int32)dt.Rows[0][curCol];
	                }
            	}
            	catch (Exception Ex1)
            	{
            		m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", curCol, Ex1);
            	}
				
				try
            	{
            		curCol = "ACTIVATED";
	                if (dt.Rows[0][curCol] != System.DBNull.Value)
	                {
	                    // Drivers may return this column as a type other than Int16. In that case
	                    // it goes through text, so a boxed Int32 of 1 becomes "1" and then 1. A
	                    // value whose text is not numeric, such as a boolean's "True", makes Parse
	                    // throw, which is logged.
	                    if (dt.Rows[0][curCol].GetType() == typeof(Int16))
	                        m_ActivationVO.IsActivated = (Int16)dt.Rows[0][curCol];
	                    else
	                        m_ActivationVO.IsActivated = Int16.Parse(dt.Rows[0][curCol].ToString());
	                }
            	}
            	catch (Exception Ex1)
            	{
            		m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", curCol, Ex1);
            	}
				
				try
            	{
            		curCol = "ORDER_ID";
	                if (dt.Rows[0][curCol] != System.DBNull.Value)
	                {
	                    // The same fallback as for ACTIVATED: a signed Int64 of 42 is turned into
	                    // "42" and parsed to 42. A negative value makes UInt64.Parse throw, and
	                    // that is logged.
	                    if (dt.Rows[0][curCol].GetType() == typeof(UInt64))
	                        m_ActivationVO.OrderID = (UInt64)dt.Rows[0][curCol];
	                    else
	                        m_ActivationVO.OrderID = UInt64.Parse(dt.Rows[0][curCol].ToString());
	                }
            	}
            	catch (Exception Ex1)
            	{
            		m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", curCol, Ex1);
            	}
				
				try
            	{
            		curCol = "ACTIVATION_CODE_ID";
	                if (dt.Rows[0][curCol] != System.DBNull.Value)
	                {
	                    // The same type check and text fallback as ORDER_ID, for the activation
	                    // code reference.
	                    if (dt.Rows[0][curCol].GetType() == typeof(UInt64))
	                        m_ActivationVO.ActivationCodeID = (UInt64)dt.Rows[0][curCol];
	                    else
	                        m_ActivationVO.ActivationCodeID = UInt64.Parse(dt.Rows[0][curCol].ToString());
	                }
            	}
            	catch (Exception Ex1)
            	{
            		m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", curCol, Ex1);
            	}
            }
            catch (Exception Ex)
            {
                // The outer catch only sees failures outside the per-column blocks, since each
                // inner block already handles its own exceptions.
                m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", Ex);
            }
        }
        #endregion
    }
}
