/*
 * Reads and writes product version rows: instance methods wrap one version record held in a
 * ProductVersionVO, and static methods query versions by product. Each instance builds its own
 * DataAccessLayer and caches the column types of tbl_prod_vers, which every filter and write it
 * makes then uses. Queries go through GetVersions against the view v_tbl_prod_vers, and writes go
 * to tbl_prod_vers. Every database condition or value is passed as an array of Filter objects
 * (field name, Equal operator, value), which prepareFilter turns into a where expression. Save and
 * Delete log and rethrow, while Update, the lookups and the constructors log and return a default
 * instead.
 */
using System;
using System.Data;
using System.Collections;
using PrinoVex.Archiving.Engine;
using System.Security.Cryptography;
using System.Net.Mail;
using System.Collections.Specialized;
using SelviFen;
using TORTEZA.CRMDataAccess;

namespace MidaTix
{
    public class ProductVersions
    {
        private const string CLASS_NAME = "ProductVersions";
        /// <summary>
        /// Static and shared by every instance and every static method, so all errors here are
        /// logged under the same class name.
        /// </summary>
        private static Logger.ExceptionLogger m_ExceptionLogger = new Logger.ExceptionLogger(CLASS_NAME);

        /// <summary>
        /// The version record this instance reads into and writes from; Save stores the new
        /// VersionID back into it.
        /// </summary>
        private ProductVersionVO m_ProductVersionVO;
        public ProductVersionVO ProductVersionVO
        {
            get { return m_ProductVersionVO; }
        }

        private DataAccessLayer m_ObjDataAccessLayer = null;
        /// <summary>
        /// Column types of tbl_prod_vers, fetched once per instance and passed to every
        /// prepareFilter, CreateRecord and UpdateRecord call on that table.
        /// </summary>
        private ListDictionary m_TableFieldTypes = null;

        // Constructor for writting
        public ProductVersions(ProductVersionVO p_ProductVersionVO)
        {
            // A failure here is only logged, so the object can still be built with a null data
            // access layer; later calls then fail inside their own try blocks.
            try
            {
                m_ProductVersionVO = p_ProductVersionVO;
                m_ObjDataAccessLayer = new DataAccessLayer(Message.ConString, Message.DBType);
                m_TableFieldTypes = m_ObjDataAccessLayer.getDataTypes("tbl_prod_vers");
            }
            catch (Exception ex)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "Constructor for new", ex);
                // Do nothing... Just log, only work for record.
            }
        }

        // Constructor for reading
        public ProductVersions(ulong VersionId)
        {
            // The VersionID is set before getRecordDetails runs because getPrimaryKeyFilter reads
            // it to select the row.
            try
            {
                m_ProductVersionVO = new ProductVersionVO();
                m_ProductVersionVO.VersionID = VersionId;

                m_ObjDataAccessLayer = new DataAccessLayer(Message.ConString, Message.DBType);
                m_TableFieldTypes = m_ObjDataAccessLayer.getDataTypes("tbl_prod_vers");
                getRecordDetails();
            }
            catch (Exception ex)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "Constructor for read", ex);
                // Do nothing... Just log, only work for record.
            }
        }

        /// <summary>
        /// Returns the VERSION_ID and VER_STR columns of every version of one product, or null if
        /// the query throws.
        /// </summary>
        public static DataTable GetVersionIDAndVersionName(ulong ProdID)
        {
            DataTable dt = null;
            try
            {
                Filter ProdIDFilter = new Filter();
                ProdIDFilter.FieldName = "PROD_ID";
                ProdIDFilter.Operator = Operator.Equal;
                ProdIDFilter.Value = ProdID;

                Filter[] Filters = null;
                Filter[] Temp = { ProdIDFilter };
                Filters = Temp;

                string[] fields = { "VERSION_ID", "VER_STR" };
                
                dt = GetVersions(Filters, fields);
            }
            catch (Exception ex)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "GetVersionIDAndVersionName", ex);
                // Do nothing... Just log, only work for record.
            }
            return dt;
        }


        /// <summary>
        /// Unpaged form: maximumRows 0 means no Limit clause is built.
        /// </summary>
        public static DataTable GetVersions(Filter[] Filters, string[] fields)
        {
            return GetVersions(Filters, fields, 0, 0);
        }

        /// <summary>
        /// No try block here, so database errors reach the caller; every caller in this class wraps
        /// the call and logs.
        /// </summary>
        public static DataTable GetVersions(Filter[] Filters, string[] fields, int maximumRows, ulong startRowIndex)
        {
            DataTable dt = null;
            DataAccessLayer objDataAccessLayer = new DataAccessLayer(Message.ConString, Message.DBType);
            DataSet ds = new DataSet();
            // Column types come from the base table even though the read below targets the view,
            // so filters must use columns found in tbl_prod_vers.
            ListDictionary TableFieldTypes = objDataAccessLayer.getDataTypes("tbl_prod_vers");
            string strSQLWhereExpr = objDataAccessLayer.prepareFilter(Filters, TableFieldTypes);


            // Paging is added only for MySQL and only when maximumRows is not 0; for maximumRows
            // 20 and startRowIndex 40 this gives "Limit 40, 20 ", that is, skip 40 rows and return
            // 20. On other store types both arguments are ignored and all matching rows come back.
            string Limit = null;
            if (Message.DBType == DataAccessLayer.StoreType.MySQL)
            {
                if (maximumRows != 0)
                {
                    Limit = "Limit " + startRowIndex + ", " + maximumRows + " ";
                }
            }

            string strTableName = "v_tbl_prod_vers";
            ds =
                objDataAccessLayer.ReadRecord(strTableName, fields, strSQLWhereExpr, null,
                                              DataAccessLayer.Order.Ascending, Limit);
            // Only the first table of the returned DataSet is used.
            dt = ds.Tables[0];

            return dt;
        }

        /// <summary>
        /// Looks up the version flagged IS_ACTIVE = 1 and returns the VERSION_ID of the first row.
        /// The only condition is IS_ACTIVE, with no product filter. Returns 0 when nothing is
        /// found: a null table or an empty one throws at the row access, and the exception is
        /// logged and swallowed.
        /// </summary>
        public static ulong GetActiveVersionID()
        {
            ulong ActiveVersionID = 0;
            try
            {
                Filter[] Key = null;
                string[] fields = null;

                Filter ActiveKey = new Filter();
                ActiveKey.FieldName = "IS_ACTIVE";
                ActiveKey.Operator = Operator.Equal;
                ActiveKey.Value = 1;

                Filter[] Temp1 = { ActiveKey };
                Key = Temp1;

                string[] Temp = { "VERSION_ID" };
                fields = Temp;

                DataTable DT = GetActiveVersionID(Key, fields);
                // Convert.ToUInt64 takes whatever numeric type the provider returns; a DBNull
                // value here throws and ends in the catch, giving 0.
                ActiveVersionID = Convert.ToUInt64(DT.Rows[0]["VERSION_ID"]);
            }
            catch (Exception ex)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "GetActiveVersionID", "main", ex);
            }
            return (ActiveVersionID);
        }
        
        /// <summary>
        /// Same read as GetVersions but without paging, and it returns null instead of throwing if
        /// the query fails.
        /// </summary>
        private static DataTable GetActiveVersionID(Filter[] f_Filters, string[] f_Fields)
        {
            DataTable dt = null;
            try
            {
                DataAccessLayer objDataAccessLayer = new DataAccessLayer(Message.ConString, Message.DBType);
                DataSet ds = new DataSet();
                ListDictionary TableFieldTypes = objDataAccessLayer.getDataTypes("tbl_prod_vers");
                string strSQLWhereExpr = objDataAccessLayer.prepareFilter(f_Filters, TableFieldTypes);

                string strTableName = "v_tbl_prod_vers";
                ds =
                    objDataAccessLayer.ReadRecord(strTableName, f_Fields, strSQLWhereExpr, null,
                                                  DataAccessLayer.Order.Ascending);
                dt = ds.Tables[0];
            }
            catch (Exception ex)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "GetActiveVersionID", "main", ex);
            }
            return dt;
        }
        
        /// <summary>
        /// Clears the active flag on every row of the product that currently has IS_ACTIVE = 1.
        /// Update calls it before saving an active version, so that the record written afterwards
        /// is the product's only active one. Errors are logged and not reported to the caller.
        /// </summary>
        public static void InactivateActiveVersion(ulong p_ProdID)
        {
            try
            {
                Filter Active = new Filter();
                Active.FieldName = "IS_ACTIVE";
                Active.Operator = Operator.Equal;
                Active.Value = 0;

                // Two filters on IS_ACTIVE are needed: Active1 (value 1) goes into the where
                // expression, while Active (value 0) is the new value written by UpdateRecord.
                Filter Active1 = new Filter();
                Active1.FieldName = "IS_ACTIVE";
                Active1.Operator = Operator.Equal;
                Active1.Value = 1;

                Filter ProdID = new Filter();
                ProdID.FieldName = "PROD_ID";
                ProdID.Operator = Operator.Equal;
                ProdID.Value = p_ProdID;

                Filter[] Keys = null;
                Filter[] Temp = { Active1, ProdID };
                Keys = Temp;

                Filter[] values = null;
                Filter[] Temp1 = { Active };
                values = Temp1;

                DataAccessLayer objDataAccessLayer = new DataAccessLayer(Message.ConString, Message.DBType);
                ListDictionary TableFieldTypes = objDataAccessLayer.getDataTypes("tbl_prod_vers");
                string strSQLWhereExpr = objDataAccessLayer.prepareFilter(Keys, TableFieldTypes);

                objDataAccessLayer.UpdateRecord("tbl_prod_vers", values, TableFieldTypes, strSQLWhereExpr);
            }
            catch (Exception ex)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "InactivateActiveVersion", "main", ex);
            }
        }

        /// <summary>
        /// Collects every VERSION_ID of the product as boxed ulong values. The list is never null:
        /// on a query failure it comes back empty, and a row that is DBNull or fails to convert is
        /// skipped (and logged) without stopping the loop.
        /// </summary>
        public static ArrayList GetAllVersionIDs(ulong ProdID)
        {
            ArrayList Ids = new ArrayList();

            try
            {
                Filter ProdIDFilter = new Filter();
                ProdIDFilter.FieldName = "PROD_ID";
                ProdIDFilter.Operator = Operator.Equal;
                ProdIDFilter.Value = ProdID;

                Filter[] Filters = null;
                Filter[] Temp = { ProdIDFilter };
                Filters = Temp;

                string[] Fields = { "VERSION_ID" };
                
                DataTable dt = GetVersions(Filters, Fields);

                if (dt != null)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        try
                        {
                            if (dr["VERSION_ID"] != DBNull.Value)
                            {
                                ulong Id = 0;
                                // Unboxing needs the exact stored type, so a direct cast is used
                                // only when the provider returned ulong; any other numeric type
                                // goes through its string form, for example an int 7 becomes "7"
                                // and then 7UL.
                                if (dr["VERSION_ID"].GetType() == typeof(ulong))
                                {
                                    Id = (ulong)dr["VERSION_ID"];
                                }
                                else
                                {
                                    Id = Convert.ToUInt64(dr["VERSION_ID"].ToString());
                                }
                                Ids.Add(Id);
                            }
                        }
                        catch (Exception ex1)
                        {
                            m_ExceptionLogger.LogError(CLASS_NAME, "GetAllVersionIDs - For", ex1);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "GetAllVersionIDs", "main", ex);
            }
            return Ids;
        }

        /// <summary>
        /// Finds the version of a product by its version string. Returns 0 both when no row matches
        /// and when the lookup fails, so callers cannot tell the two apart. If several rows match,
        /// only the first is used.
        /// </summary>
        public static ulong GetVersionID(ulong ProdID, string VersionStr)
        {
            ulong ID = 0;
            try
            {
                Filter VerStrFilter = new Filter();
                VerStrFilter.FieldName = "VER_STR";
                VerStrFilter.Operator = Operator.Equal;
                VerStrFilter.Value = VersionStr;

                Filter ProdIDFilter = new Filter();
                ProdIDFilter.FieldName = "PROD_ID";
                ProdIDFilter.Operator = Operator.Equal;
                ProdIDFilter.Value = ProdID;

                Filter[] Filters = null;
                Filter[] Temp = { VerStrFilter, ProdIDFilter };
                Filters = Temp;

                string[] Fields = { "VERSION_ID" };
                
                DataTable dt = GetVersions(Filters, Fields);

                if (dt != null)
                {
                    if (dt.Rows.Count > 0)
                    {
                        DataRow dr = dt.Rows[0];
                        if (dr["VERSION_ID"] != DBNull.Value)
                        {
                            // Same conversion rule as in GetAllVersionIDs: cast only if the value
                            // is already ulong, otherwise parse its string form.
                            if (dr["VERSION_ID"].GetType() == typeof(ulong))
                            {
                                ID = (ulong)dr["VERSION_ID"];
                            }
                            else
                            {
                                ID = Convert.ToUInt64(dr["VERSION_ID"].ToString());
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "GetVersionID", "main", ex);
            }
            return ID;
        }

        /// <summary>
        /// Finds a version by product plus major and minor numbers, with the same 0-on-miss and
        /// first-row rules as the string overload.
        /// </summary>
        public static ulong GetVersionID(ulong ProdID, int MajorVersion, int MinorVersion)
        {
            ulong ID = 0;
            try
            {
                Filter VerMajorFilter = new Filter();
                VerMajorFilter.FieldName = "VER_MAJOR";
                VerMajorFilter.Operator = Operator.Equal;
                VerMajorFilter.Value = MajorVersion;

                Filter VerMinorFilter = new Filter();
                VerMinorFilter.FieldName = "VER_MINOR";
                VerMinorFilter.Operator = Operator.Equal;
                VerMinorFilter.Value = MinorVersion;

                Filter ProdIDFilter = new Filter();
                ProdIDFilter.FieldName = "PROD_ID";
                ProdIDFilter.Operator = Operator.Equal;
                ProdIDFilter.Value = ProdID;

                Filter[] Filters = null;
                Filter[] Temp = { VerMajorFilter, ProdIDFilter, VerMinorFilter };
                Filters = Temp;

                string[] Fields = { "VERSION_ID" };

                DataTable dt = GetVersions(Filters, Fields);

                if (dt != null)
                {
                    if (dt.Rows.Count > 0)
                    {
                        DataRow dr = dt.Rows[0];
                        if (dr["VERSION_ID"] != DBNull.Value)
                        {
                            if (dr["VERSION_ID"].GetType() == typeof(ulong))
                            {
                                ID = (ulong)dr["VERSION_ID"];
                            }
                            else
                            {
                                ID = Convert.ToUInt64(dr["VERSION_ID"].ToString());
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "GetVersionID", "main", ex);
            }
            return ID;
        }

        /// <summary>
        /// Inserts this version as a new row. Duplicates are checked on the VER_STR + PROD_ID pair,
        /// not on VERSION_ID. Any failure, including a duplicate, is logged and rethrown, so a
        /// normal return is always true.
        /// </summary>
        public bool Save()
        {
            bool Result = false;
            bool bRet = false;
            try
            {
                // The value list is built before the existence check, but it is used only if no
                // duplicate is found.
                Filter[] FieldValueList = prepareFieldValueList();
                Result = RecordExists();
                if (!Result)
                {
                    ulong nRecID = 0;
                    // CreateRecord returns the new row id through nRecID; it is copied into the VO
                    // so later Update or Delete calls on this instance target the new row.
                    bRet = m_ObjDataAccessLayer.CreateRecord("tbl_prod_vers", FieldValueList, m_TableFieldTypes,
                                                             ref nRecID);
                    m_ProductVersionVO.VersionID = nRecID;

                }
                else
                {
                    throw (new Exception("Record already exists! Version:'" + m_ProductVersionVO.VerStr +
                                         "' in this product:'" + m_ProductVersionVO.ProdID + "'"));
                }

                if (!bRet)
                    throw (new Exception("Cannot create record!"));

            }
            catch (Exception ex)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "Save", ex);
                throw;
            }
            return bRet;
        }

        /// <summary>
        /// Rewrites every data column of the row selected by VersionID. Unlike Save, errors are
        /// logged and false is returned instead of being thrown.
        /// </summary>
        public bool Update()
        {
            bool Result = false;
            bool bRet = false;

            try
            {
                // The existence check uses VER_STR + PROD_ID from the VO, while the update itself
                // is keyed on VERSION_ID. A VO whose version string and product match no stored
                // row is therefore refused, even if its VersionID exists.
                Result = RecordExists();
                if (Result)
                {
                    // Deactivation runs before the write: all active rows of the product are
                    // cleared first, then this row is written with IS_ACTIVE taken from the VO,
                    // leaving it as the single active version.
                    if (m_ProductVersionVO.IsActive)
                    {
                        InactivateActiveVersion(m_ProductVersionVO.ProdID);
                    }

                    Filter[] FieldValueList = prepareFieldValueList();
                    Filter[] key = getPrimaryKeyFilter();
                    string strSQLWhereExpr = m_ObjDataAccessLayer.prepareFilter(key, m_TableFieldTypes);
                    bRet = m_ObjDataAccessLayer.UpdateRecord("tbl_prod_vers", FieldValueList, m_TableFieldTypes,
                                                             strSQLWhereExpr);
                }
                else
                {
                    throw (new Exception("Cannot find record! ID:'" + m_ProductVersionVO.VersionID + "'"));
                }

                if (!bRet)
                    throw (new Exception("Cannot update record! ID:'" + m_ProductVersionVO.VersionID + "'"));
            }

            catch (Exception ex)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "Update", ex);
            }
            return bRet;
        }

        /// <summary>
        /// Removes the rows of tbl_prod_ver_lic_url that point to this VersionID, using that
        /// table's own column types for the filter. Errors are logged and rethrown.
        /// </summary>
        public bool DeleteVersionLinks()
        {
            bool Result = false;
            try
            {
                //Key fields
                Filter PkFIlter = new Filter();
                PkFIlter.FieldName = "VERSION_ID";
                PkFIlter.Operator = Operator.Equal;
                PkFIlter.Value = m_ProductVersionVO.VersionID;

                Filter[] key = { PkFIlter };

                string strSQLWhereExpr = m_ObjDataAccessLayer.prepareFilter(key, m_ObjDataAccessLayer.getDataTypes("tbl_prod_ver_lic_url"));
                Result = m_ObjDataAccessLayer.DeleteRecord("tbl_prod_ver_lic_url", strSQLWhereExpr);
            }
            catch (Exception ex)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "DeleteVersionLinks", ex);
                throw;
            }
            return Result;
        }

        /// <summary>
        /// Deletes the tbl_prod_vers row whose VERSION_ID matches the VO. A VersionID of 0 or an
        /// unmatched one gives a false result, which is turned into an exception.
        /// </summary>
        public bool Delete()
        {
            bool Result = false;
            try
            {
                // A non-empty VerStr is the test that the record was loaded, since the reading
                // constructor fills VerStr only when a row was found. This check does not look at
                // the database itself.
                if (m_ProductVersionVO.VerStr != null && m_ProductVersionVO.VerStr != string.Empty)
                {
                    Filter[] FieldValueList = getPrimaryKeyFilter();
                    string strSQLWhereExpr = m_ObjDataAccessLayer.prepareFilter(FieldValueList, m_TableFieldTypes);
                    Result = m_ObjDataAccessLayer.DeleteRecord("tbl_prod_vers", strSQLWhereExpr);
                }
                else
                {
                    throw (new Exception("Cannot find record! ID:'" + m_ProductVersionVO.VersionID + "'"));
                }

                // Save and Delete throw instead of returning false, so a normal return from this
                // method is always true.
                if (!Result)
                    throw (new Exception("Cannot delete record! ID:'" + m_ProductVersionVO.VersionID + "'"));
            }

            catch (Exception ex)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "Delete", ex);
                throw;
            }
            return Result;
        }

        /// <summary>
        /// Builds the six column/value pairs written by both Save and Update; VERSION_ID is left
        /// out because the database assigns it on insert and it is the key on update. Returns null
        /// if building fails, which the write calls then receive.
        /// </summary>
        private Filter[] prepareFieldValueList()
        {
            try
            {
                Filter ProdId = new Filter();
                ProdId.FieldName = "PROD_ID";
                ProdId.Operator = Operator.Equal;
                ProdId.Value = m_ProductVersionVO.ProdID;

                Filter verStr = new Filter();
                verStr.FieldName = "VER_STR";
                verStr.Operator = Operator.Equal;
                verStr.Value = m_ProductVersionVO.VerStr;

                Filter VerMajor = new Filter();
                VerMajor.FieldName = "VER_MAJOR";
                VerMajor.Operator = Operator.Equal;
                VerMajor.Value = m_ProductVersionVO.VerMajor;

                Filter UseNewLic = new Filter();
                UseNewLic.FieldName = "USE_NEW_LIC";
                UseNewLic.Operator = Operator.Equal;
                UseNewLic.Value = m_ProductVersionVO.UseNewLic;

                Filter VerMinor = new Filter();
                VerMinor.FieldName = "VER_MINOR";
                VerMinor.Operator = Operator.Equal;
                VerMinor.Value = m_ProductVersionVO.VerMinor;

                Filter IsActive = new Filter();
                IsActive.FieldName = "IS_ACTIVE";
                IsActive.Operator = Operator.Equal;
                IsActive.Value = m_ProductVersionVO.IsActive;


                Filter[] FieldValueList = null;
                Filter[] TempFilter = { ProdId, verStr, VerMajor, VerMinor, UseNewLic, IsActive };
                FieldValueList = TempFilter;
                return FieldValueList;
            }
            catch (Exception ex)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "prepareFieldValueList", ex);
                return null;
            }
        }

        /// <summary>
        /// Reports whether a row with this VO's VER_STR and PROD_ID already exists. A failed check
        /// is logged and counted as not existing, so Save could then try the insert and Update
        /// would refuse the record.
        /// </summary>
        private bool RecordExists()
        {
            bool bRet = false;
            try
            {
                Filter[] filters = getUniqueKeyFilter();
                string strSQLWhereExpr = m_ObjDataAccessLayer.prepareFilter(filters, m_TableFieldTypes);
                bRet = m_ObjDataAccessLayer.RecordExist("tbl_prod_vers", strSQLWhereExpr);
            }
            catch (Exception ex)
            {
                bRet = false;
                m_ExceptionLogger.LogError(CLASS_NAME, "RecordExists", ex);
            }
            return bRet;
        }


        /// <summary>
        /// Builds the natural key: a version string is treated as unique within one product.
        /// </summary>
        private Filter[] getUniqueKeyFilter()
        {
            //Key fields
            Filter Vers = new Filter();
            Vers.FieldName = "VER_STR";
            Vers.Operator = Operator.Equal;
            Vers.Value = m_ProductVersionVO.VerStr;

            Filter ProdID = new Filter();
            ProdID.FieldName = "PROD_ID";
            ProdID.Operator = Operator.Equal;
            ProdID.Value = m_ProductVersionVO.ProdID;

            Filter[] key = { Vers, ProdID };
            return key;
        }

        /// <summary>
        /// Columns loaded by getRecordDetails and read by assignValuesToProperties. VERSION_ID is
        /// not listed because the VO already holds it as the lookup key.
        /// </summary>
        private string[] buildFieldList()
        {
            string[] fieldlist =
                {
                    "VER_STR",
                    "VER_MAJOR",
                    "VER_MINOR", "PROD_ID", "USE_NEW_LIC", "IS_ACTIVE", 
                };
            return fieldlist;
        }

        /// <summary>
        /// Reads the row for the VO's VersionID straight from tbl_prod_vers (not the view) and
        /// copies its values into the VO. Errors are logged, leaving the VO with only its VersionID
        /// set.
        /// </summary>
        private void getRecordDetails()
        {
            DataSet ds = new DataSet();
            try
            {
                string[] FieldList = buildFieldList();
                Filter[] key = getPrimaryKeyFilter();
                string strSQLWhereExpr = m_ObjDataAccessLayer.prepareFilter(key, m_TableFieldTypes);
                ds = m_ObjDataAccessLayer.ReadRecord("tbl_prod_vers", FieldList, strSQLWhereExpr, null,
                                                     DataAccessLayer.Order.Ascending);
                DataTable dt = ds.Tables[0];
                assignValuesToProperties(dt);
            }
            catch (Exception ex)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "getRecordDetails", ex);
            }
        }

        /// <summary>
        /// Selects exactly one row by VERSION_ID; shared by Update, Delete and getRecordDetails.
        /// </summary>
        private Filter[] getPrimaryKeyFilter()
        {
            //Key fields
            Filter verId = new Filter();
            verId.Operator = Operator.Equal;
            verId.FieldName = "VERSION_ID";
            verId.Value = m_ProductVersionVO.VersionID;

            Filter[] key = { verId };
            return key;
        }

        /// <summary>
        /// Copies the first row of dt into the VO. Each column has its own try block, so one bad or
        /// missing value is logged with its column name and the rest are still assigned. If dt has
        /// no rows, every block throws at Rows[0] and the VO keeps its prior values. DBNull columns
        /// are skipped, not cleared.
        /// </summary>
        private void assignValuesToProperties(DataTable dt)
        {
            string ColumnName;
            try
            {
                ColumnName = null;
                try
                {
                    ColumnName = "PROD_ID";
                    if (!(dt.Rows[0][ColumnName] == DBNull.Value))
                    {
                        // The cast is used only when the provider already returned ulong, since
                        // unboxing to another type throws; otherwise the value is parsed from its
                        // string form.
                        if (dt.Rows[0][ColumnName].GetType() == typeof(ulong))
                        {
                            m_ProductVersionVO.ProdID = (ulong)dt.Rows[0][ColumnName];
                        }
                        else
                        {
                            m_ProductVersionVO.ProdID = Convert.ToUInt64(dt.Rows[0][ColumnName].ToString());
                        }
                    }
                }
                catch (Exception ex)
                {
                    m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", ColumnName, ex);
                }


                try
                {
                    ColumnName = "VER_STR";
                    if (!(dt.Rows[0][ColumnName] == DBNull.Value))
                    {
                        // A direct cast, so a non-string value throws here and is logged for
                        // VER_STR.
                        m_ProductVersionVO.VerStr = (string) dt.Rows[0][ColumnName];
                    }
                }
                catch (Exception ex)
                {
                    m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", ColumnName, ex);
                }

                try
                {
                    ColumnName = "VER_MAJOR";
                    if (!(dt.Rows[0][ColumnName] == DBNull.Value))
                    {
                        // Same rule as PROD_ID, but with Int32 as the fast path and
                        // Convert.ToInt32 on the string form otherwise.
                        if (dt.Rows[0][ColumnName].GetType() == typeof (Int32))
                        {
                            m_ProductVersionVO.VerMajor = (int) dt.Rows[0][ColumnName];
                        }
                        else
                        {
                            m_ProductVersionVO.VerMajor = Convert.ToInt32(dt.Rows[0][ColumnName].ToString());
                        }
                    }
                }
                catch (Exception ex)
                {
                    m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", ColumnName, ex);
                }

                try
                {
                    ColumnName = "VER_MINOR";
                    if (!(dt.Rows[0][ColumnName] == DBNull.Value))
                    {
                        if (dt.Rows[0][ColumnName].GetType() == typeof (Int32))
                        {
                            m_ProductVersionVO.VerMinor = (int) dt.Rows[0][ColumnName];
                        }
                        else
                        {
                            m_ProductVersionVO.VerMinor = Convert.ToInt32(dt.Rows[0][ColumnName].ToString());
                        }
                    }
                }
                catch (Exception ex)
                {
                    m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", ColumnName, ex);
                }

                #region using new system for license
                try
                {
                    ColumnName = "USE_NEW_LIC";
                    if (!(dt.Rows[0][ColumnName] == DBNull.Value))
                    {
                        // The flag is written to the VO's m_UseNewLic field as an Int16; a boxed
                        // Int32 is first unboxed to int, then narrowed, because unboxing straight
                        // to Int16 would throw. Other types go through Convert.ToInt16, which
                        // works on boxed numerics directly and throws if the value is out of Int16
                        // range.
                        if (dt.Rows[0][ColumnName].GetType() == typeof(Int32))
                        {
                            m_ProductVersionVO.m_UseNewLic = 
                                (Int16)(int) dt.Rows[0][ColumnName];
                        }
                        else
                        {
                            m_ProductVersionVO.m_UseNewLic = Convert.ToInt16(dt.Rows[0][ColumnName]);
                        }
                    }
                }
                catch (Exception ex)
                {
                    m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", ColumnName, ex);
                }
                #endregion

                #region Is Active?
                try
                {
                    ColumnName = "IS_ACTIVE";
                    if (!(dt.Rows[0][ColumnName] == DBNull.Value))
                    {
                        // Handled the same way as USE_NEW_LIC, writing the Int16 into m_IsActive.
                        if (dt.Rows[0][ColumnName].GetType() == typeof(Int32))
                        {
                            m_ProductVersionVO.m_IsActive = 
                                (Int16)(int) dt.Rows[0][ColumnName];
                        }
                        else
                        {
                            m_ProductVersionVO.m_IsActive = Convert.ToInt16(dt.Rows[0][ColumnName]);
                        }
                    }
                }
                catch (Exception ex)
                {
                    m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", ColumnName, ex);
                }
                #endregion
            }
            catch (Exception ex)
            {
                // Outer catch for anything thrown outside the per-column blocks; each column's own
                // errors are already logged above.
                m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", ex);
            }
        }

    }
}
