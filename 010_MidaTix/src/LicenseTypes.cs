/*
 * Wraps the tbl_license_types table. An instance holds one LicenseTypeVO and, through a
 * DataAccessLayer built from Message.ConString and Message.DBType, reads, inserts, updates or
 * deletes that row; static helpers run ad-hoc queries against the same table. Each instance and
 * each static query first fetches the table's column types with getDataTypes, because every
 * prepareFilter, CreateRecord and UpdateRecord call takes that map alongside Filter arrays. Filter
 * objects act as column/value pairs: prepareFieldValueList supplies the values written, while
 * getPrimaryKeyFilter and getUniqueKeyFilter select rows by LICENSE_TYPE_ID or LIC_TYPE_NAME. Most
 * failures are logged through the shared static ExceptionLogger, and Save and Delete also rethrow.
 */
using System;
using System.Data;
using System.Linq;
using PrinoVex.Archiving.Engine;
using System.Collections;
using System.Collections.Specialized;
using Logger;
using SelviFen;

namespace MidaTix
{
    public class LicenseTypes
    {
        /// <summary>
        /// Class name passed to the logger's constructor and as the first argument of every
        /// LogError call in this type.
        /// </summary>
        private const string CLASS_NAME = "LicenseTypes";
        /// <summary>
        /// Static so that the static query helpers can log too; one logger is shared by all
        /// instances.
        /// </summary>
        private static ExceptionLogger m_ExceptionLogger = new ExceptionLogger(CLASS_NAME);
        /// <summary>
        /// Current row's values, filled either by the caller (new record) or by getRecordDetails
        /// (read constructor); Save writes the generated ID back into it.
        /// </summary>
        private LicenseTypeVO m_LicenseTypeVO;
        /// <summary>
        /// Created per instance in the constructors; stays null if the constructor's try block
        /// fails before creating it.
        /// </summary>
        private DataAccessLayer m_ObjDataAccessLayer;
        /// <summary>
        /// Column-type map for tbl_license_types, passed to every prepareFilter, CreateRecord and
        /// UpdateRecord call made by instance methods.
        /// </summary>
        private ListDictionary m_TableFieldTypes;

        public LicenseTypeVO LicenseTypeVO
        {
            get { return m_LicenseTypeVO; }
        }

        /// <summary>
        /// constructor for new record
        /// </summary>
        /// <param name="p_LicenseTypeVO"></param>
        public LicenseTypes(LicenseTypeVO p_LicenseTypeVO)
        {
            // Set explicitly before the try, so any field not reached when the try throws stays
            // null.
            m_ObjDataAccessLayer = null;
            m_TableFieldTypes = null;

            try
            {
                m_LicenseTypeVO = p_LicenseTypeVO;
                m_ObjDataAccessLayer = new DataAccessLayer(Message.ConString, Message.DBType);
                // Errors here are logged and swallowed, so the object can exist with a null data
                // layer or type map.
                m_TableFieldTypes = m_ObjDataAccessLayer.getDataTypes("tbl_license_types");
            }
            catch (Exception ex)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "Constructor for new", ex);
            }
        }

        /// <summary>
        /// constructor for read record
        /// </summary>
        /// <param name="LicenseTypeId"></param>
        public LicenseTypes(ulong LicenseTypeId)
        {
            m_ObjDataAccessLayer = null;
            m_TableFieldTypes = null;

            try
            {
                // The fresh value object carries only the ID, so that getPrimaryKeyFilter can
                // build the selection used by getRecordDetails.
                m_LicenseTypeVO = new LicenseTypeVO();

                m_LicenseTypeVO.LicTypeID = LicenseTypeId;
                m_ObjDataAccessLayer = new DataAccessLayer(Message.ConString, Message.DBType);
                m_TableFieldTypes = m_ObjDataAccessLayer.getDataTypes("tbl_license_types");
                // Must run after the data layer and type map are assigned, because it uses both;
                // if no row matches, the VO keeps its ID and default values.
                getRecordDetails();
            }
            catch (Exception ex)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "Constructor for read", ex);
            }
        }

        /// <summary>
        /// This method will get the datatable containing the license type ID and license type name
        /// </summary>
        public static DataTable GetLicTypeIDAndLicTypeName()
        {
            DataTable dt = null;

            try
            {
                // Unlike GetLicenseTypes, this helper catches exceptions, so a failed query yields
                // null instead of an exception.
                string[] fields = { "LICENSE_TYPE_ID", "LIC_TYPE_NAME" };
                dt = GetLicenseTypes(null, fields);
            }
            catch (Exception ex)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "GetLicTypeIDAndLicTypeName", ex);
            }
            return dt;
        }

        /// <summary>
        /// This method will read and returns the datatable representing license types without max and min rows
        /// </summary>
        public static DataTable GetLicenseTypes(Filter[] Filters, string[] fields)
        {
            // Zero for maximumRows means no LIMIT text is added, so the full result set is
            // returned.
            return GetLicenseTypes(Filters, fields, 0, 0);
        }

        /// <summary>
        /// This method will read and returns the datatable representing license types
        /// </summary>
        public static DataTable GetLicenseTypes(Filter[] Filters, string[] fields, int maximumRows, ulong startRowIndex)
        {
            DataTable returnDataTable = null;
            // Not wrapped in try: any connection, filter or query error propagates to the caller,
            // and the callers in this class catch it themselves.
            DataAccessLayer objDataAccessLayer = new DataAccessLayer(Message.ConString, Message.DBType);
            DataSet ds = new DataSet();
            ListDictionary tableFieldTypes = objDataAccessLayer.getDataTypes("tbl_license_types");
            string filterquery = objDataAccessLayer.prepareFilter(Filters, tableFieldTypes);
            string query = null;

            // Paging applies only to MySQL; for other store types query stays null and maximumRows
            // and startRowIndex are ignored.
            if (Message.DBType == DataAccessLayer.StoreType.MySQL)
            {
                if (maximumRows != 0)
                {
                    // MySQL "offset, count" form: startRowIndex 20 and maximumRows 10 give "Limit
                    // 20, 10 ", which is rows 21 to 30.
                    query = "Limit " + startRowIndex + ", " + maximumRows + " ";
                }
            }

            // The LIMIT text, or null, goes in as ReadRecord's last argument, after the ascending
            // order flag.
            ds = objDataAccessLayer.ReadRecord("tbl_license_types", fields, filterquery, null, DataAccessLayer.Order.Ascending, query);
            // Only the first table of the returned DataSet is used.
            returnDataTable = ds.Tables[0];

            return returnDataTable;
        }

        /// <summary>
        /// This method will returns list of all license types IDs
        /// </summary>
        public static System.Collections.ArrayList GetAllLicenseTypeIDs()
        {
            System.Collections.ArrayList licenseTypesArraylist = new System.Collections.ArrayList();
            try
            {
                string[] fields = { "LICENSE_TYPE_ID" };
                // Any exception from the query is caught below, so a failed read gives the caller
                // an empty list rather than an exception.
                DataTable ds = GetLicenseTypes(null, fields);


                if (ds != null)
                {
                    foreach (DataRow r in ds.Rows)
                    {
                        // Per-row try: a value that fails to convert is logged and skipped, and
                        // the remaining rows are still collected.
                        try
                        {
                            if (r["LICENSE_TYPE_ID"] != System.DBNull.Value)
                            {
                                ulong i = 0;
                                // The column's runtime type depends on the store. A non-ulong
                                // value goes through its string form, so an int 7 becomes "7" and
                                // then 7UL, while a negative value makes ulong.Parse throw and the
                                // row is skipped.
                                if (r["LICENSE_TYPE_ID"].GetType() == typeof(ulong))
                                {
                                    i = (ulong)r["LICENSE_TYPE_ID"];
                                }
                                else
                                {
                                    i = ulong.Parse(r["LICENSE_TYPE_ID"].ToString());
                                }

                                // Values are stored as boxed ulongs, so callers must unbox them as
                                // ulong, not int.
                                licenseTypesArraylist.Add(i);
                            }
                        }
                        catch (Exception ex)
                        {
                            m_ExceptionLogger.LogError(CLASS_NAME, "GetAllLicenseTypeIDs - For", ex);
                        }
                    }//end of foreach


                }



            }
            catch (Exception ex)
            {
                // Outer failures are logged with the extra "main" argument, and the list built so
                // far is still returned.
                m_ExceptionLogger.LogError(CLASS_NAME, "GetAllLicenseTypeIDs", "main", ex);
            }
            return licenseTypesArraylist;
        }

        /// <summary>
        /// This method will read the license type name depending on the ID passed
        /// </summary>
        public static string GetLicenseTypeName(ulong LicenseTypeID)
        {
            string OrderModeName = null;
            try
            {
                Filter filter = new Filter();
                filter.FieldName = "LICENSE_TYPE_ID";
                filter.Operator = Operator.Equal;
                filter.Value = LicenseTypeID;
                Filter[] filters = new Filter[] { filter };

                string[] fields = { "LIC_TYPE_NAME" };

                // Delegates to the private overload, which returns the first column of the first
                // matching row, or null when no row matches or the query fails.
                OrderModeName = GetLicenseTypeName(filters, fields);
            }
            catch (Exception ex)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "LicenseTypeName", "main", ex);
                // Reset so that a failure always yields null.
                OrderModeName = null;
            }
            return OrderModeName;
        }

        /// <summary>
        /// This method will read the name of the license type depending on the filters and fields passed
        /// </summary>
        private static string GetLicenseTypeName(Filter[] Filters, string[] fields)
        {
            string LicenseTypename = null;
            try
            {
                DataAccessLayer objDataAccessLayer = new DataAccessLayer(Message.ConString, Message.DBType);
                ListDictionary tableFieldTypes = objDataAccessLayer.getDataTypes("tbl_license_types");
                string filterquery = objDataAccessLayer.prepareFilter(Filters, tableFieldTypes);
                DataSet ds = new DataSet();

                // No LIMIT is passed; if several rows match, only the first one is read below.
                ds = objDataAccessLayer.ReadRecord("tbl_license_types", fields, filterquery, null, DataAccessLayer.Order.Ascending);

                if (ds.Tables[0].Rows.Count > 0)
                {
                    // Rows[0][0] is the first requested field, so the result follows the order of
                    // fields; with { "LIC_TYPE_NAME" } it is the name, and a DBNull value becomes
                    // an empty string through ToString.
                    LicenseTypename = ds.Tables[0].Rows[0][0].ToString();
                }
            }
            catch (Exception ex)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "GetLicenseTypeName", "main", ex);
            }
            return LicenseTypename;
        }

        /// <summary>
        /// This method will read the license ID depending on the License type name passed
        /// </summary>
        /// <param name="LicenseTypeName"></param>
        public static ulong GetLicenseTypeID(string LicenseTypeName)
        {
            // Stays 0 when no row matches, when the ID is DBNull, or when the lookup throws.
            ulong licenseTypeID = 0;

            try
            {
                Filter filter = new Filter();
                filter.FieldName = "LIC_TYPE_NAME";
                filter.Operator = Operator.Equal;
                filter.Value = LicenseTypeName;

                Filter[] filters = null;
                filters = new Filter[] { filter };

                string[] fields = { "LICENSE_TYPE_ID" };

                DataTable DT = GetLicenseTypes(filters, fields);
                if (DT != null)
                {
                    if (DT.Rows.Count > 0)
                    {
                        // If several rows share the name, only the first row returned is used.
                        DataRow DR = DT.Rows[0];
                        if (DR["LICENSE_TYPE_ID"] != System.DBNull.Value)
                        {
                            // Same ulong-or-parse conversion as in GetAllLicenseTypeIDs.
                            if (DR["LICENSE_TYPE_ID"].GetType() == typeof(ulong))
                            {
                                licenseTypeID = (ulong)DR["LICENSE_TYPE_ID"];
                            }
                            else
                            {
                                licenseTypeID = ulong.Parse(DR["LICENSE_TYPE_ID"].ToString());
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "GetLicenseTypeID", "main", ex);
            }

            return licenseTypeID;
        }

        /// <summary>
        /// This method will save the record to database
        /// </summary>
        public bool Save()
        {
            bool returnValue = false;
            bool RecordExists = false;
            PrinoVex.Archiving.Engine.Filter[] filters;
            UInt64 id = 0;
            try
            {
                // The values come from the current LicenseTypeVO, so the VO must be filled before
                // Save is called.
                filters = prepareFieldValueList();

                // Uniqueness is checked by LIC_TYPE_NAME, not by ID, so a second license type with
                // the same name is refused; RecordExists reports false if its own query throws.
                RecordExists = this.RecordExists();

                if (RecordExists != true)
                {
                    returnValue = m_ObjDataAccessLayer.CreateRecord("tbl_license_types", filters, m_TableFieldTypes, ref id);
                    // The ref id filled by CreateRecord is copied into the VO, so
                    // getPrimaryKeyFilter in later Update or Delete calls targets the new row.
                    m_LicenseTypeVO.LicTypeID = id;
                }
                else
                {
                    throw new Exception("Record already exists! LicenseTypeName:'" + m_LicenseTypeVO.LicTypeName + "' ");
                }
                // A false result is turned into an exception and rethrown below, so Save either
                // returns true or throws.
                if (returnValue != true) throw new Exception("Cannot create record!");
            }
            catch (Exception ex)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "Save", ex);
                // Rethrown after logging, unlike Update, which logs and returns false.
                throw;
            }

            return returnValue;
        }

        /// <summary>
        /// This method will update the record to database
        /// </summary>
        public bool Update()
        {
            bool RecordExist = false;
            bool rValue = false;

            try
            {
                // Existence is checked by the name in the VO, so that name must already be in the
                // table; the update itself selects the row by LicTypeID.
                RecordExist = RecordExists();


                if (RecordExist == true)
                {

                    PrinoVex.Archiving.Engine.Filter[] fieldvaluelist = prepareFieldValueList();

                    PrinoVex.Archiving.Engine.Filter[] addKeyfilter = getPrimaryKeyFilter();
                    // The key filter is passed as a prepared condition string, while the new
                    // values go in as the Filter array together with the type map.
                    string addKeyfilter1 = m_ObjDataAccessLayer.prepareFilter(addKeyfilter, m_TableFieldTypes);

                    rValue = m_ObjDataAccessLayer.UpdateRecord("tbl_license_types", fieldvaluelist, m_TableFieldTypes, addKeyfilter1);

                }
                else
                {

                    throw new Exception("Cannot find record! ID:'" + m_LicenseTypeVO.LicTypeID + "'");
                }

                // This exception is only logged, because the catch below does not rethrow, so
                // callers must check the returned value.
                if (rValue != true) throw new Exception("Cannot update record! ID:'" + m_LicenseTypeVO.LicTypeID + "'");
            }
            catch (Exception ex)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "Update", ex);
            }

            return rValue;

        }

        /// <summary>
        /// This method will delete the record from database
        /// </summary>
        public bool Delete()
        {
            bool RecordExist = false;
            bool rValue = false;

            try
            {

                // The guard checks only that a name is loaded, for example by the read
                // constructor; the delete itself selects the row solely by LicTypeID.
                if (string.IsNullOrEmpty(m_LicenseTypeVO.LicTypeName) == false)
                {
                    PrinoVex.Archiving.Engine.Filter[] fieldvaluelist = this.getPrimaryKeyFilter();
                    string filterquery = m_ObjDataAccessLayer.prepareFilter(fieldvaluelist, m_TableFieldTypes);
                    rValue = m_ObjDataAccessLayer.DeleteRecord("tbl_license_types", filterquery);

                }
                else
                {
                    throw new Exception("Cannot find record! ID:'" + m_LicenseTypeVO.LicTypeID + "'");
                }

                // Together with the rethrow below, Delete either returns true or throws.
                if (rValue != true) throw new Exception("Cannot delete record! ID:'" + m_LicenseTypeVO.LicTypeID + "'");
            }
            catch (Exception ex)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "Delete", ex);
                throw;
            }

            return rValue;
        }

        /// <summary>
        /// Builds the column/value pairs written by Save and Update: name, description and valid
        /// days. CODE_VALID_NO_OF_USERS is read by getRecordDetails but is not among them.
        /// Operator.Equal makes each Filter act as a "column = value" pair.
        /// </summary>
        private Filter[] prepareFieldValueList()
        {
            try
            {
                Filter fLicTypeName = new Filter();
                fLicTypeName.FieldName = "LIC_TYPE_NAME";
                fLicTypeName.Operator = Operator.Equal;
                fLicTypeName.Value = m_LicenseTypeVO.LicTypeName;

                Filter fLicTypeDesc = new Filter();
                fLicTypeDesc.FieldName = "LIC_TYPE_DESC";
                fLicTypeDesc.Operator = Operator.Equal;
                fLicTypeDesc.Value = m_LicenseTypeVO.LicTypeDesc;

                Filter fCodeValidDays = new Filter();
                fCodeValidDays.FieldName = "CODE_VALID_DAYS";
                fCodeValidDays.Operator = Operator.Equal;
                fCodeValidDays.Value = m_LicenseTypeVO.CodeValidDays;

                PrinoVex.Archiving.Engine.Filter[] filters = new Filter[] { fLicTypeName, fLicTypeDesc, fCodeValidDays };

                return filters;
            }
            catch (Exception ex)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "prepareFieldValueList", ex);
                return null;
            }

        }

        /// <summary>
        /// Checks whether a row with the VO's current LicTypeName exists; any exception is logged
        /// and reported as false.
        /// </summary>
        private bool RecordExists()
        {
            bool Exists = false;
            try
            {
                Filter[] uniquekeyfilter = getUniqueKeyFilter();
                string filterquery = m_ObjDataAccessLayer.prepareFilter(uniquekeyfilter, m_TableFieldTypes);
                Exists = m_ObjDataAccessLayer.RecordExist("tbl_license_types", filterquery);
            }
            catch (Exception ex)
            {
                Exists = false;
                m_ExceptionLogger.LogError(CLASS_NAME, "RecordExists", ex);
            }
            return Exists;
        }

        /// <summary>
        /// The name alone is the uniqueness key; RecordExists uses it for both Save and Update.
        /// </summary>
        private Filter[] getUniqueKeyFilter()
        {
            Filter filter = new Filter();
            filter.FieldName = "LIC_TYPE_NAME";
            filter.Operator = Operator.Equal;
            filter.Value = m_LicenseTypeVO.LicTypeName;

            Filter[] filters = new Filter[] { filter };

            return filters;
        }

        /// <summary>
        /// Columns loaded by getRecordDetails; the names must match those read in
        /// assignValuesToProperties.
        /// </summary>
        private string[] buildFieldList()
        {
            string[] fields = { "LIC_TYPE_NAME", "LIC_TYPE_DESC", "CODE_VALID_DAYS", "CODE_VALID_NO_OF_USERS" };
            return fields;
        }

        /// <summary>
        /// Loads the row whose LICENSE_TYPE_ID equals the VO's ID into the VO; m_ObjDataAccessLayer
        /// and m_TableFieldTypes must be set first.
        /// </summary>
        private void getRecordDetails()
        {
            DataSet ds = new DataSet();

            try
            {
                string[] fields = buildFieldList();
                Filter[] filters = this.getPrimaryKeyFilter();
                string filterquery = m_ObjDataAccessLayer.prepareFilter(filters, m_TableFieldTypes);

                ds = m_ObjDataAccessLayer.ReadRecord("tbl_license_types", fields, filterquery, null, DataAccessLayer.Order.Ascending);

                // With no matching row the table is empty, so each column read in
                // assignValuesToProperties fails on Rows[0] and is logged separately.
                DataTable dt = ds.Tables[0];
                assignValuesToProperties(dt);
            }
            catch (Exception ex)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "getRecordDetails", ex);
            }
        }

        /// <summary>
        /// Selects by the VO's LicTypeID and is used by getRecordDetails, Update and Delete, so the
        /// ID must be set first, by the read constructor or by Save.
        /// </summary>
        private Filter[] getPrimaryKeyFilter()
        {

            Filter filter1 = new Filter();
            filter1.Operator = Operator.Equal;
            filter1.FieldName = "LICENSE_TYPE_ID";
            filter1.Value = m_LicenseTypeVO.LicTypeID;

            Filter[] filters = new Filter[] { filter1 };
            return filters;
        }

        /// <summary>
        /// Copies the first row into the VO. Each column has its own try block, so a bad column is
        /// logged by name and the others are still assigned.
        /// </summary>
        private void assignValuesToProperties(DataTable dt)
        {
            string columnname;

            Exception ex;
            try
            {

                columnname = null;

                try
                {
                    columnname = "LIC_TYPE_NAME";
                    // DBNull leaves the VO's existing value unchanged.
                    if (dt.Rows[0][columnname] != System.DBNull.Value)
                    {
                        m_LicenseTypeVO.LicTypeName = (string)dt.Rows[0][columnname];
                    }
                }
                catch (Exception ex1)
                {
                    ex = ex1;
                    m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", columnname, ex);
                }

                try
                {
                    columnname = "LIC_TYPE_DESC";
                    if (dt.Rows[0][columnname] != System.DBNull.Value)
                    {
                        m_LicenseTypeVO.LicTypeDesc = (string)dt.Rows[0][columnname];
                    }
                }
                catch (Exception ex2)
                {
                    ex = ex2;
                    m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", columnname, ex);
                }

                try
                {
                    columnname = "CODE_VALID_DAYS";
                    // There is no DBNull check here: DBNull turns into "" and the parse throws,
                    // which leaves CodeValidDays unchanged; a stored int 30 becomes "30" and then
                    // 30UL.
                    if (dt.Rows[0][columnname].GetType() == typeof(UInt64))
                    {
                        m_LicenseTypeVO.CodeValidDays = (ulong)dt.Rows[0][columnname];
                    }
                    else
                    {
                        m_LicenseTypeVO.CodeValidDays = UInt64.Parse(dt.Rows[0][columnname].ToString());
                    }
                }
                catch (Exception ex3)
                {
                    ex = ex3;
                    m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", columnname, ex);
                }

                try
                {
                    columnname = "CODE_VALID_NO_OF_USERS";
                    // Same pattern for int: a value of another numeric type goes through its
                    // string form, so a long 5 becomes "5" and then 5.
                    if (dt.Rows[0][columnname].GetType() == typeof(int))
                    {
                        m_LicenseTypeVO.CodeValidNoOfUsers = (int)dt.Rows[0][columnname];
                    }
                    else
                    {
                        m_LicenseTypeVO.CodeValidNoOfUsers = int.Parse(dt.Rows[0][columnname].ToString());
                    }
                }
                catch (Exception ex4)
                {
                    ex = ex4;
                    m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", columnname, ex);
                }

            }
            catch (Exception ex0)
            {
                ex = ex0;
                m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", ex);
            }
        }


    }
}
