/*
 * Loads, creates and updates brand records in tbl_brands through DataAccessLayer, with each
 * instance wrapping one SelviFen.BrandVO. The id constructor reads a row into a fresh VO using a
 * primary-key filter. The VO constructor holds a caller-built VO for either of two writes: Save
 * inserts it after a duplicate check on BRAND_NAME, and Update overwrites the row whose BRAND_ID
 * matches. Both paths use the column type map fetched in the constructor, and the 21 data columns
 * appear in the same order in the write list and the read list. Static helpers return id/name
 * tables, all ids, or one id by name without needing an instance. The constructors and public
 * methods catch and log their own exceptions through one static logger, so failure shows up as
 * false, null, 0 or an empty list rather than as a thrown exception.
 */
using System;
using System.Collections;
using System.Data;
using PrinoVex.Archiving.Engine;
using System.Collections.Specialized;
using PrinoVex.ViewsUtils;
namespace MidaTix
{
    public class Brands
    {
        /// <summary>
        /// Source name handed to the logger and passed as the first argument of each LogError call.
        /// </summary>
        private const string CLASS_NAME = "Brands";
        /// <summary>
        /// Shared by all instances and the static helpers; every catch block in the class logs
        /// through it.
        /// </summary>
        private static  Logger.ExceptionLogger m_ExceptionLogger;  
        /// <summary>
        /// Set by either constructor, filled column by column by the id constructor, and given its
        /// new BrandID by Save.
        /// </summary>
        private SelviFen.BrandVO m_BrandVO;
        DataAccessLayer m_ObjDataAccessLayer = null;
        /// <summary>
        /// Column type map for tbl_brands from getDataTypes; it is passed alongside every filter
        /// and write this instance builds.
        /// </summary>
        private ListDictionary m_TableFieldTypes = null;
        /// <summary>
        /// Read-only; after the id constructor this is how callers see the loaded values, and after
        /// Save it carries the id the insert returned.
        /// </summary>
        public SelviFen.BrandVO BrandVO
        {
            get { return m_BrandVO; }
        }
        /// <summary>
        /// Prepares an instance for Save or Update: it keeps the caller's VO and sets up data
        /// access and the type map without reading any row. If setup throws, the error is logged
        /// and the object is left partly set.
        /// </summary>
        public Brands(SelviFen.BrandVO p_BrandVO)
        {
            try
            {
                m_BrandVO = p_BrandVO;
                // Each instance creates its own DataAccessLayer from the shared settings in
                // Message; the static helpers create one per call.
                m_ObjDataAccessLayer = new DataAccessLayer(Message.ConString,Message.DBType);
                m_TableFieldTypes = m_ObjDataAccessLayer.getDataTypes("tbl_brands");
            }
            catch (Exception ex) { m_ExceptionLogger.LogError(CLASS_NAME, "Constructor for new", ex); }
        }
        /// <summary>
        /// Loads the row with this id. The VO starts empty except for BrandID, and getRecordDetails
        /// then copies the columns in. If no row matches, the VO keeps only the id, and the
        /// failures are logged, not thrown.
        /// </summary>
        public Brands(ulong BrandId)
        {
            try
            {
                m_BrandVO = new SelviFen.BrandVO();
                m_BrandVO.BrandID = BrandId;
                m_ObjDataAccessLayer = new DataAccessLayer(Message.ConString, Message.DBType);
                m_TableFieldTypes = m_ObjDataAccessLayer.getDataTypes("tbl_brands");
                // Must come after m_TableFieldTypes is set, because the primary-key filter built
                // inside goes through prepareFilter with that map.
                getRecordDetails();
            }
            catch (Exception ex) { m_ExceptionLogger.LogError(CLASS_NAME, "Constructor for read", ex); }
        }
        /// <summary>
        /// Returns BRAND_ID and BRAND_NAME for the rows read without a filter string, or null if
        /// the read fails, so callers must check for null before using the table.
        /// </summary>
        public static DataTable GetBrandIDAndBrandName()
        {
            DataTable dt = null; ;
            try
            {
                DataAccessLayer objDataAccessLayer = new DataAccessLayer(Message.ConString,Message.DBType);
                DataSet ds = new DataSet();
                string[] selectFields = { "BRAND_ID", "BRAND_NAME" };
                ds = objDataAccessLayer.ReadRecord("tbl_brands", selectFields, null,null, DataAccessLayer.Order.Descending);
                dt = ds.Tables[0];
            }
            catch (Exception ex)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "GetBrandIDAndBrandName", ex);
            }
            return dt;
        }
        /// <summary>
        /// Collects each BRAND_ID as a ulong in an ArrayList. An error on one row is logged and
        /// that row skipped, while an error in the read itself returns whatever the list holds so
        /// far, which is empty if nothing was added.
        /// </summary>
        public static ArrayList GetAllBrandsIDs()
        {
            ArrayList arrLstBrandIds = new ArrayList();
            try
            {
                DataAccessLayer objDataAccessLayer = new DataAccessLayer(Message.ConString,Message.DBType);
                DataSet ds = new DataSet();
                string[] selectFields = { "BRAND_ID" };
                ds = objDataAccessLayer.ReadRecord("tbl_brands", selectFields, null, null, DataAccessLayer.Order.Descending);
                DataTable dt = ds.Tables[0];
                if(dt!=null)
                {
                    foreach(DataRow dr in dt.Rows)
                    {
                        try
                        {
                            // DBNull ids are skipped silently, without a log entry.
                            if (dr["BRAND_ID"]!=DBNull.Value)
                            {
                                ulong uiVal = 0;
                                // Unboxing needs the exact type, so only a boxed UInt64 is cast
                                // directly; any other type goes through ToString and Parse. For
                                // example, a long 42 becomes "42" and then 42UL, while -1 makes
                                // Parse throw OverflowException, and the inner catch logs it and
                                // skips that row.
                                if (dr["BRAND_ID"]!=null && dr["BRAND_ID"].GetType() == typeof(System.UInt64))
                                    uiVal = (System.UInt64)dr["BRAND_ID"];
                                else
                                    uiVal = System.UInt64.Parse(dr["BRAND_ID"].ToString());
                                arrLstBrandIds.Add(uiVal);
                            }
                        }
                        catch (Exception ex)
                        {
                            m_ExceptionLogger.LogError(CLASS_NAME, "GetAllBrandsIDs - For", ex);
                        }
                    }
                }
            }
            catch (Exception ex){ m_ExceptionLogger.LogError(CLASS_NAME, "GetAllBrandsIDs", "main", ex); }
            return arrLstBrandIds;
        }
        /// <summary>
        /// Looks up one id by exact BRAND_NAME match. It returns 0 when nothing matches, when the
        /// id is DBNull, or when any step throws, so a 0 can't tell these cases apart.
        /// </summary>
        public static UInt64 GetBrandID(string BrandName)
        {
            UInt64 uiBrandId = 0;
            try
            {
                DataAccessLayer objDataAccessLayer = new DataAccessLayer(Message.ConString, Message.DBType);
                DataSet ds = new DataSet();
                // This static path has no instance map, so it fetches its own for prepareFilter.
                ListDictionary tableFieldTypes = objDataAccessLayer.getDataTypes("tbl_brands");
                Filter objFilter = new Filter();
                objFilter.FieldName = "BRAND_NAME";
                objFilter.Operator = PrinoVex.Archiving.Engine.Operator.Equal;
                objFilter.Value = BrandName;
                Filter[] tmpObjFilter = null;
                tmpObjFilter = new Filter[] { objFilter };
                // The brand name is the filter value, and prepareFilter turns it into the filter
                // string passed to ReadRecord.
                string strFilter = objDataAccessLayer.prepareFilter(tmpObjFilter, tableFieldTypes);
                string[] selectFields = { "BRAND_ID" };
                ds = objDataAccessLayer.ReadRecord("tbl_brands", selectFields, strFilter, null, DataAccessLayer.Order.Descending);
                DataTable dt = ds.Tables[0];
                if (dt != null)
                {
                    // Only the first returned row is used; if several rows share the name, the one
                    // taken depends on the order ReadRecord returns.
                    if (dt.Rows.Count > 0)
                    {
                        DataRow objRow = dt.Rows[0];
                        if (objRow["BRAND_ID"] != DBNull.Value)
                        {
                            if (objRow["BRAND_ID"] != null && objRow["BRAND_ID"].GetType() == typeof(System.UInt64))
                                uiBrandId = (System.UInt64)objRow["BRAND_ID"];
                            else
                                uiBrandId = System.UInt64.Parse(objRow["BRAND_ID"].ToString());
                        }
                    }
                }
            }
            catch (Exception ex) { m_ExceptionLogger.LogError(CLASS_NAME, "GetBrandID", "main", ex); }
            return uiBrandId;
        }
        /// <summary>
        /// Inserts the VO as a new row unless a row with the same BRAND_NAME exists, and on success
        /// writes the new id into the VO. It returns false on a duplicate or any failure, with the
        /// reason logged rather than thrown.
        /// </summary>
        public bool Save()
        {
            bool boolIsCreated = false;
            bool boolRecordExists;
            ulong uiBrandId = 0;
            try
            {
                Filter[] fieldValueList = prepareFieldValueList();
                // Uniqueness is checked by name alone through getUniqueKeyFilter; RecordExists
                // also returns false when the check itself fails.
                boolRecordExists = RecordExists();
                if (boolRecordExists == false)
                {
                    // CreateRecord reports the new row's id through the ref argument. BRAND_ID is
                    // not in the field list, so the stored id comes from the insert and not from
                    // the VO.
                    boolIsCreated = m_ObjDataAccessLayer.CreateRecord("tbl_brands", fieldValueList, m_TableFieldTypes, ref uiBrandId);
                    m_BrandVO.BrandID = uiBrandId;
                }
                else { throw new Exception("Record already exists! BrandName:'" + m_BrandVO.BrandName+"'");}
                // Throwing here routes a failed insert into the same catch and log as the other
                // errors; the method still returns false.
                if (boolIsCreated==false) throw new Exception("Cannot create record!");
            }
            catch (Exception ex) { m_ExceptionLogger.LogError(CLASS_NAME, "Save", ex); }
            return boolIsCreated;
        }
        /// <summary>
        /// The existence check and the update are both filtered by BRAND_ID (the primary key). The
        /// id in BrandVO must therefore match a stored row, and it selects which row is overwritten.
        /// </summary>
        public bool Update()
        {
            // Stays false unless a row with the VO's id exists and UpdateRecord reports success;
            // otherwise the reason is logged and false is returned.
            bool boolRecordExists = false;
            bool boolIsUpdated = false;
            try
            {
                // The same primary-key filter is built again below for the write itself.
                boolRecordExists = m_ObjDataAccessLayer.RecordExist("tbl_brands", m_ObjDataAccessLayer.prepareFilter(getPrimaryKeyFilter(), m_TableFieldTypes));
                if (boolRecordExists == true)
                {
                    // All 21 columns are written from the VO, so properties never loaded or set on
                    // it are sent with whatever values they hold.
                    Filter[] fieldValueList = prepareFieldValueList();
                    Filter[] tmpObjFilter = getPrimaryKeyFilter();
                    string strFilter = m_ObjDataAccessLayer.prepareFilter(tmpObjFilter, m_TableFieldTypes);
                    boolIsUpdated = m_ObjDataAccessLayer.UpdateRecord("tbl_brands", fieldValueList, m_TableFieldTypes, strFilter);
                }
                else { throw new Exception("Cannot find record! ID:'" + m_BrandVO.BrandID + "'"); }
                // As in Save, this throw only reaches the local catch, so callers see false plus a
                // log entry.
                if (boolIsUpdated == false) throw new Exception("Cannot update record! ID:'" + m_BrandVO.BrandID + "'");
            }
            catch (Exception ex) { m_ExceptionLogger.LogError(CLASS_NAME, "Update", ex); }
            return boolIsUpdated;
        }
        /// <summary>
        /// Builds the 21 column/value pairs written by Save and Update, using Filter objects as
        /// pairs that all carry Operator.Equal. The column order matches buildFieldList, so a new
        /// column has to be added here, there and in assignValuesToProperties. Returns null if
        /// building throws.
        /// </summary>
        private Filter[] prepareFieldValueList()
        {
            try
            {
            	Filter FilterObj0 = new Filter();
            	FilterObj0.FieldName = "BRAND_NAME";
            	FilterObj0.Operator = Operator.Equal;
            	FilterObj0.Value = m_BrandVO.BrandName;

            	Filter FilterObj1 = new Filter();
            	// The column name WIB_SITE_URL feeds WebSiteUrl, and it must match tbl_brands
            	// exactly; the same spelling is used in buildFieldList and
            	// assignValuesToProperties.
            	FilterObj1.FieldName = "WIB_SITE_URL";
            	FilterObj1.Operator = Operator.Equal;
            	FilterObj1.Value = m_BrandVO.WebSiteUrl;

            	Filter FilterObj2 = new Filter();
            	FilterObj2.FieldName = "SUPPORT_URL";
            	FilterObj2.Operator = Operator.Equal;
            	FilterObj2.Value = m_BrandVO.SupportUrl;

            	Filter FilterObj3 = new Filter();
            	FilterObj3.FieldName = "COMPANY_NAME";
            	FilterObj3.Operator = Operator.Equal;
            	FilterObj3.Value = m_BrandVO.CompanyName;

            	Filter FilterObj4 = new Filter();
            	FilterObj4.FieldName = "ADDRESS_LINE1";
            	FilterObj4.Operator = Operator.Equal;
            	FilterObj4.Value = m_BrandVO.AddressLine1;

            	Filter FilterObj5 = new Filter();
            	FilterObj5.FieldName = "ADDRESS_LINE2";
            	FilterObj5.Operator = Operator.Equal;
            	FilterObj5.Value = m_BrandVO.AddressLine2;

            	Filter FilterObj6 = new Filter();
            	FilterObj6.FieldName = "CITY";
            	FilterObj6.Operator = Operator.Equal;
            	FilterObj6.Value = m_BrandVO.City;

            	Filter FilterObj7 = new Filter();
            	FilterObj7.FieldName = "STATE";
            	FilterObj7.Operator = Operator.Equal;
            	FilterObj7.Value = m_BrandVO.State;

            	Filter FilterObj8 = new Filter();
            	FilterObj8.FieldName = "COUNTRY";
            	FilterObj8.Operator = Operator.Equal;
            	FilterObj8.Value = m_BrandVO.Country;

            	Filter FilterObj9 = new Filter();
            	FilterObj9.FieldName = "CONTACT_NO";
            	FilterObj9.Operator = Operator.Equal;
            	FilterObj9.Value = m_BrandVO.ContactNo;

            	Filter FilterObj10 = new Filter();
            	FilterObj10.FieldName = "VAT_TIN";
            	FilterObj10.Operator = Operator.Equal;
            	FilterObj10.Value = m_BrandVO.VatTin;

            	Filter FilterObj11 = new Filter();
            	FilterObj11.FieldName = "CST_NO";
            	FilterObj11.Operator = Operator.Equal;
            	FilterObj11.Value = m_BrandVO.CstNo;

            	Filter FilterObj12 = new Filter();
            	FilterObj12.FieldName = "SERVICE_TAX_NO";
            	FilterObj12.Operator = Operator.Equal;
            	FilterObj12.Value = m_BrandVO.ServiceTaxNo;

            	Filter FilterObj13 = new Filter();
            	FilterObj13.FieldName = "PAN_NO";
            	FilterObj13.Operator = Operator.Equal;
            	FilterObj13.Value = m_BrandVO.PanNO;

            	Filter FilterObj14 = new Filter();
            	FilterObj14.FieldName = "BENEFICIARY_NAME";
            	FilterObj14.Operator = Operator.Equal;
            	FilterObj14.Value = m_BrandVO.BeneficiaryName;

            	Filter FilterObj15 = new Filter();
            	FilterObj15.FieldName = "ACCOUNT_NO";
            	FilterObj15.Operator = Operator.Equal;
            	FilterObj15.Value = m_BrandVO.AccountNo;

            	Filter FilterObj16 = new Filter();
            	FilterObj16.FieldName = "BANK_NAME";
            	FilterObj16.Operator = Operator.Equal;
            	FilterObj16.Value = m_BrandVO.BankName;

            	Filter FilterObj17 = new Filter();
            	FilterObj17.FieldName = "IFSC_CODE";
            	FilterObj17.Operator = Operator.Equal;
            	FilterObj17.Value = m_BrandVO.IfscCode;

            	Filter FilterObj18 = new Filter();
            	FilterObj18.FieldName = "MICR_CODE";
            	FilterObj18.Operator = Operator.Equal;
            	FilterObj18.Value = m_BrandVO.MicrCode;

            	Filter FilterObj19 = new Filter();
            	FilterObj19.FieldName = "SWIFT_CODE";
            	FilterObj19.Operator = Operator.Equal;
            	FilterObj19.Value = m_BrandVO.SwiftCode;

            	Filter FilterObj20 = new Filter();
            	FilterObj20.FieldName = "BANK_ADDRESS";
            	FilterObj20.Operator = Operator.Equal;
            	FilterObj20.Value = m_BrandVO.BankAddress;

            	// Indexes 0 to 20 give 21 pairs, in the same order as buildFieldList.
            	return new Filter[] {FilterObj0,FilterObj1,FilterObj2,FilterObj3,FilterObj4,FilterObj5,FilterObj6,FilterObj7,FilterObj8,FilterObj9,FilterObj10,FilterObj11,FilterObj12,FilterObj13,FilterObj14,FilterObj15,FilterObj16,FilterObj17,FilterObj18,FilterObj19,FilterObj20 };
            }
            catch (Exception ex) { m_ExceptionLogger.LogError(CLASS_NAME, "prepareFieldValueList", ex); return null;}
        }
        /// <summary>
        /// True when a row with the VO's BRAND_NAME exists. Any exception, such as one from
        /// prepareFilter or RecordExist, is logged and reported as false, the same as no match.
        /// </summary>
        private bool RecordExists()
        {
            bool boolRecordExist = false;
            try
            {
                Filter[] tmpObjFilter = getUniqueKeyFilter();
                string strFilter = m_ObjDataAccessLayer.prepareFilter(tmpObjFilter, m_TableFieldTypes);
                boolRecordExist = m_ObjDataAccessLayer.RecordExist("tbl_brands", strFilter);
            }
            catch (Exception ex) {
                boolRecordExist = false;
                m_ExceptionLogger.LogError(CLASS_NAME, "RecordExists", ex); 
            }
            return boolRecordExist;
        }
        /// <summary>
        /// The unique key is BRAND_NAME alone; Save relies on this filter to reject duplicate
        /// names.
        /// </summary>
        private Filter[] getUniqueKeyFilter()
        {
            Filter BRAND_NAME = new Filter();
            BRAND_NAME.FieldName = "BRAND_NAME";;
            BRAND_NAME.Operator = Operator.Equal;
            BRAND_NAME.Value = m_BrandVO.BrandName;
            return new Filter[] { BRAND_NAME };
        }
        /// <summary>
        /// Columns read by getRecordDetails; BRAND_ID is left out because the VO already holds the
        /// id used to find the row.
        /// </summary>
        private string[] buildFieldList()
        {
            return new string[] { "BRAND_NAME","WIB_SITE_URL","SUPPORT_URL","COMPANY_NAME","ADDRESS_LINE1","ADDRESS_LINE2","CITY","STATE","COUNTRY","CONTACT_NO","VAT_TIN","CST_NO","SERVICE_TAX_NO","PAN_NO","BENEFICIARY_NAME","ACCOUNT_NO","BANK_NAME","IFSC_CODE","MICR_CODE","SWIFT_CODE","BANK_ADDRESS" };
        }
        /// <summary>
        /// Reads the row for the VO's BRAND_ID and copies its columns into the VO; a failure is
        /// logged and leaves the VO as it was.
        /// </summary>
        private void getRecordDetails()
        {
            DataSet ds = new DataSet();
            try
            {
                string[] selectFields = buildFieldList();
                Filter[] tmpObjFilter = getPrimaryKeyFilter();
                string strFilter = m_ObjDataAccessLayer.prepareFilter(tmpObjFilter, m_TableFieldTypes);
                ds = m_ObjDataAccessLayer.ReadRecord("tbl_brands", selectFields, strFilter, null, DataAccessLayer.Order.Descending);
                // If the read returns no table, the DataSet indexer throws here, and the error
                // lands in the catch below.
                DataTable dt = ds.Tables[0];
                assignValuesToProperties(dt);
            }
            catch (Exception ex) { m_ExceptionLogger.LogError(CLASS_NAME, "getRecordDetails", ex); }
            
        }
        /// <summary>
        /// An equality filter on BRAND_ID with the VO's id, used for loading and for both the
        /// existence check and the write in Update.
        /// </summary>
        private Filter[] getPrimaryKeyFilter()
        {
            Filter BRAND_ID = new Filter();
            BRAND_ID.Operator = Operator.Equal;
            BRAND_ID.FieldName = "BRAND_ID";
            BRAND_ID.Value = m_BrandVO.BrandID;
            return new Filter[] { BRAND_ID };
        }
        /// <summary>
        /// Copies row 0 of dt into the VO with one try block per column, so a failure on one column
        /// is logged under that column's name in strFld and the rest still load. With an empty
        /// table, every block throws on Rows[0] and logs, and the VO keeps its earlier values.
        /// </summary>
        private void assignValuesToProperties(DataTable dt)
        {
            string strFld = null;
            try
            {
            	try
            	{
            		strFld = "BRAND_NAME";
            		// DBNull leaves the property untouched, while a non-string value fails the
            		// cast and is logged under the column name.
            		if(dt.Rows[0][strFld] != DBNull.Value) {m_BrandVO.BrandName = (string)dt.Rows[0][strFld];}
            	}
            	catch (Exception ex) { m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", strFld, ex); }

            	try
            	{
            		strFld = "WIB_SITE_URL";
            		if(dt.Rows[0][strFld] != DBNull.Value) {m_BrandVO.WebSiteUrl = (string)dt.Rows[0][strFld];}
            	}
            	catch (Exception ex) { m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", strFld, ex); }

            	try
            	{
            		strFld = "SUPPORT_URL";
            		if(dt.Rows[0][strFld] != DBNull.Value) {m_BrandVO.SupportUrl = (string)dt.Rows[0][strFld];}
            	}
            	catch (Exception ex) { m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", strFld, ex); }

            	try
            	{
            		strFld = "COMPANY_NAME";
            		if(dt.Rows[0][strFld] != DBNull.Value) {m_BrandVO.CompanyName = (string)dt.Rows[0][strFld];}
            	}
            	catch (Exception ex) { m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", strFld, ex); }

            	try
            	{
            		strFld = "ADDRESS_LINE1";
            		if(dt.Rows[0][strFld] != DBNull.Value) {m_BrandVO.AddressLine1 = (string)dt.Rows[0][strFld];}
            	}
            	catch (Exception ex) { m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", strFld, ex); }

            	try
            	{
            		strFld = "ADDRESS_LINE2";
            		if(dt.Rows[0][strFld] != DBNull.Value) {m_BrandVO.AddressLine2 = (string)dt.Rows[0][strFld];}
            	}
            	catch (Exception ex) { m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", strFld, ex); }

            	try
            	{
            		strFld = "CITY";
            		if(dt.Rows[0][strFld] != DBNull.Value) {m_BrandVO.City = (string)dt.Rows[0][strFld];}
            	}
            	catch (Exception ex) { m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", strFld, ex); }

            	try
            	{
            		strFld = "STATE";
            		if(dt.Rows[0][strFld] != DBNull.Value) {m_BrandVO.State = (string)dt.Rows[0][strFld];}
            	}
            	catch (Exception ex) { m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", strFld, ex); }

            	try
            	{
            		strFld = "COUNTRY";
            		if(dt.Rows[0][strFld] != DBNull.Value) {m_BrandVO.Country = (string)dt.Rows[0][strFld];}
            	}
            	catch (Exception ex) { m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", strFld, ex); }

            	try
            	{
            		strFld = "CONTACT_NO";
            		if(dt.Rows[0][strFld] != DBNull.Value) {m_BrandVO.ContactNo = (string)dt.Rows[0][strFld];}
            	}
            	catch (Exception ex) { m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", strFld, ex); }

            	try
            	{
            		strFld = "VAT_TIN";
            		if(dt.Rows[0][strFld] != DBNull.Value) {m_BrandVO.VatTin = (string)dt.Rows[0][strFld];}
            	}
            	catch (Exception ex) { m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", strFld, ex); }

            	try
            	{
            		strFld = "CST_NO";
            		if(dt.Rows[0][strFld] != DBNull.Value) {m_BrandVO.CstNo = (string)dt.Rows[0][strFld];}
            	}
            	catch (Exception ex) { m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", strFld, ex); }

            	try
            	{
            		strFld = "SERVICE_TAX_NO";
            		if(dt.Rows[0][strFld] != DBNull.Value) {m_BrandVO.ServiceTaxNo = (string)dt.Rows[0][strFld];}
            	}
            	catch (Exception ex) { m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", strFld, ex); }

            	try
            	{
            		strFld = "PAN_NO";
            		if(dt.Rows[0][strFld] != DBNull.Value) {m_BrandVO.PanNO = (string)dt.Rows[0][strFld];}
            	}
            	catch (Exception ex) { m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", strFld, ex); }

            	try
            	{
            		strFld = "BENEFICIARY_NAME";
            		if(dt.Rows[0][strFld] != DBNull.Value) {m_BrandVO.BeneficiaryName = (string)dt.Rows[0][strFld];}
            	}
            	catch (Exception ex) { m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", strFld, ex); }

            	try
            	{
            		strFld = "ACCOUNT_NO";
            		if(dt.Rows[0][strFld] != DBNull.Value) {m_BrandVO.AccountNo = (string)dt.Rows[0][strFld];}
            	}
            	catch (Exception ex) { m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", strFld, ex); }

            	try
            	{
            		strFld = "BANK_NAME";
            		if(dt.Rows[0][strFld] != DBNull.Value) {m_BrandVO.BankName = (string)dt.Rows[0][strFld];}
            	}
            	catch (Exception ex) { m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", strFld, ex); }

            	try
            	{
            		strFld = "IFSC_CODE";
            		if(dt.Rows[0][strFld] != DBNull.Value) {m_BrandVO.IfscCode = (string)dt.Rows[0][strFld];}
            	}
            	catch (Exception ex) { m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", strFld, ex); }

            	try
            	{
            		strFld = "MICR_CODE";
            		if(dt.Rows[0][strFld] != DBNull.Value) {m_BrandVO.MicrCode = (string)dt.Rows[0][strFld];}
            	}
            	catch (Exception ex) { m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", strFld, ex); }

            	try
            	{
            		strFld = "SWIFT_CODE";
            		if(dt.Rows[0][strFld] != DBNull.Value) {m_BrandVO.SwiftCode = (string)dt.Rows[0][strFld];}
            	}
            	catch (Exception ex) { m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", strFld, ex); }

            	try
            	{
            		strFld = "BANK_ADDRESS";
            		// The last column in the list; the outer catch below only sees errors raised
            		// outside these per-column blocks.
            		if(dt.Rows[0][strFld] != DBNull.Value) {m_BrandVO.BankAddress = (string)dt.Rows[0][strFld];}
            	}
            	catch (Exception ex) { m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", strFld, ex); }
            
            }
            catch (Exception ex) { m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", ex); }
        }

        /// <summary>
        /// Runs once before Brands is first used, so m_ExceptionLogger is ready for the catch
        /// blocks in both the static helpers and the constructors.
        /// </summary>
        static Brands()
        {
            // The logger is created with CLASS_NAME, the same name later passed to each LogError
            // call.
            m_ExceptionLogger = new Logger.ExceptionLogger(CLASS_NAME);
        }
    }
}
