/*
 * Loads, creates, updates and deletes rows of tbl_products, and runs product list queries for
 * brand pickers and ID lookups. Every static query passes through the paged GetProducts, which
 * builds a filter string from Filter objects and reads v_tbl_products sorted by title. An instance
 * holds one ProductVO, a data access object and the table's column type map, all set in a
 * constructor. The instance methods depend on that state: Save checks for a duplicate title within
 * the brand before inserting, Update checks that the ID and brand exist before writing, and Delete
 * removes the row by ID. Constructors and most methods log exceptions and swallow them; Save and
 * Delete rethrow them.
 */
#region Using Directives

using System;
using System.Data;
using PrinoVex.Archiving.Engine;
using SelviFen;
using Logger;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Collections.Specialized;
#endregion

namespace MidaTix
{
    /// <summary>
    /// Summary description for Products
    /// </summary>
    public class Products
    {
        #region private members
        /// <summary>
        /// Passed to the logger's constructor and as the first argument of every LogError call, so
        /// each entry is tagged with this class.
        /// </summary>
        private const string CLASS_NAME = "Products";
        /// <summary>
        /// Shared by static and instance members alike and created once by the static constructor,
        /// so catch blocks in static queries can use it before any instance exists.
        /// </summary>
        private static ExceptionLogger m_ExceptionLogger;
        /// <summary>
        /// The record this instance works on. It is supplied by the caller for a new record, or
        /// created in the read constructor and filled by getRecordDetails. Save writes the
        /// generated ID back into it.
        /// </summary>
        private ProductVO m_ProductVO;
        /// <summary>
        /// Instance data access object, created in the constructors. It stays null if its creation
        /// throws, and every instance method that touches the database goes through it.
        /// </summary>
        private DataAccessLayer m_ObjDataAccessLayer;
        /// <summary>
        /// Column types of tbl_products, fetched once per instance and passed to each
        /// prepareFilter, CreateRecord and UpdateRecord call this instance makes.
        /// </summary>
        private ListDictionary m_TableFieldTypes;
        #endregion

        #region public properties
        /// <summary>
        /// Get-only, so the record object is fixed at construction; after a successful Save its
        /// ProdID holds the new row's ID.
        /// </summary>
        public ProductVO productVO
        {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            get { return m_ProductVO; }
        }
        #endregion
        #region contructors
        /// <summary>
        /// Static constructor, creates the logger.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static Products()
        {
            // Runs once before any member of the class is first used, so m_ExceptionLogger is
            // ready for every catch block below.
            m_ExceptionLogger = new ExceptionLogger(CLASS_NAME);
        }
        /// <summary>
        /// Constructor.
        /// ** This constructor is used for new record
        /// </summary>

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Products(ProductVO p_ProductVO)
        {
            // Both fields start null so that a failure inside the try leaves a known state; the
            // exception is only logged, and the object is still constructed.
            m_ObjDataAccessLayer = null;
            m_TableFieldTypes = null;
            try
            {
                // The caller's record is stored as given; its ProdID matters only after Save
                // replaces it with the generated ID.
                m_ProductVO = p_ProductVO;

                // Connection string and store type come from the shared Message settings, the same
                // pair every static query here uses.
                m_ObjDataAccessLayer = new DataAccessLayer(Message.ConString, Message.DBType);
                // prepare a hashtable with key as column name and value as data type
                m_TableFieldTypes = m_ObjDataAccessLayer.getDataTypes("tbl_products");

            }
            catch (Exception ex)
            {
                // No exception reaches the caller, so a failed setup only shows up later, when
                // instance methods use the null fields.
                m_ExceptionLogger.LogError(CLASS_NAME, "Constructor for new", ex);
            }
        }
        /// <summary>
        /// Constructor.
        /// ** This constructor is used for read record
        /// </summary>
        /// <param name="ProductId"></param>

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Products(ulong ProductId)
        {
            // Same reset as in the new-record constructor, for the same reason.
            m_ObjDataAccessLayer = null;
            m_TableFieldTypes = null;
            try
            {
                // The fresh record carries only the ID at first; getRecordDetails fills the
                // remaining properties from the stored row.
                m_ProductVO = new ProductVO();

                // Must be set before getRecordDetails, because getPrimaryKeyFilter reads ProdID to
                // build the read filter.
                m_ProductVO.ProdID = ProductId;

                // Both the access object and the type map must exist before getRecordDetails,
                // which uses them to build and run the read.
                m_ObjDataAccessLayer = new DataAccessLayer(Message.ConString, Message.DBType);
                // prepare a hashtable with key as column name and value as data type
                m_TableFieldTypes = m_ObjDataAccessLayer.getDataTypes("tbl_products");

                // get the record details from database
                getRecordDetails();
            }
            catch (Exception ex)
            {
                // getRecordDetails logs its own errors, so this catch mainly covers failures in
                // creating the access object or fetching the column types.
                m_ExceptionLogger.LogError(CLASS_NAME, "Constructor for read", ex);
            }
        }
        #endregion
        #region static functions
        /// <summary>
        /// Get the product details with ID and Name for a Brand
        /// </summary>
        /// <param name="BrandID"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DataTable GetProductIDAndProductName(ulong BrandID)
        {
            // Stays null if GetProducts throws, so callers must handle a null table as well as an
            // empty one.
            DataTable dt = null;
            try
            {
                // One equality filter on BRAND_ID restricts the list to a single brand.
                Filter brandfilter = new Filter();
                brandfilter.FieldName = "BRAND_ID";
                brandfilter.Operator = Operator.Equal;
                brandfilter.Value = BrandID;

                Filter[] filters = null;
                filters = new Filter[] { brandfilter };
                // Only the ID and title columns are requested; GetProducts sorts the rows by
                // title.
                string[] fields = new string[] { "PROD_ID", "PROD_TITLE" };
                dt = GetProducts(filters, fields);
            }
            catch (Exception ex)
            {
                // The error is logged and the null table returned.
                m_ExceptionLogger.LogError(CLASS_NAME, "GetProductIDAndProductName", ex);
            }
            return dt;
        }
        /// <summary>
        /// Get the Products list with the filters and field names as specified. The result will be ordered by product title ASC.
        /// </summary>
        /// <param name="Filters"></param>
        /// <param name="fields"></param>
        /// <returns>DataTable with requested fields</returns>
        /// 
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DataTable GetProducts(Filter[] Filters, string[] fields)
        {
            // A maximumRows of 0 means the paged overload never builds a LIMIT clause, so the
            // whole filtered set comes back.
            return GetProducts(Filters, fields, 0, 0);
        }

        /// <summary>
        /// Paged query behind all the static lookups. It has no try/catch, so data layer exceptions
        /// reach the caller; the wrappers in this class catch and log them.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DataTable GetProducts(Filter[] Filters, string[] fields, int maximumRows, ulong startRowIndex)
        {
            DataTable dt = null;
            // Each call builds its own access object and does not depend on any Products instance.
            DataAccessLayer oDal = new DataAccessLayer(Message.ConString, Message.DBType);
            DataSet ds = new DataSet();
            // Filter fields are typed against the columns of tbl_products, although the rows are
            // read from v_tbl_products below.
            ListDictionary tableTypes = oDal.getDataTypes("tbl_products");
            // The all-brands callers pass null here; how a null array is rendered is left to
            // prepareFilter.
            string filter = oDal.prepareFilter(Filters, tableTypes);
            string sLimit = null;
            // Paging applies only to MySQL; for any other store type sLimit stays null and
            // maximumRows and startRowIndex have no effect.
            if (Message.DBType == DataAccessLayer.StoreType.MySQL)
            {
                if (maximumRows != 0)
                {
                    // startRowIndex is a row offset, not a page number: startRowIndex 40 and
                    // maximumRows 20 give "Limit 40, 20 ", which in MySQL skips 40 rows and
                    // returns the next 20.
                    sLimit = "Limit " + startRowIndex + ", " + maximumRows + " ";
                }
            }
            // Sorting by PROD_TITLE ascending is fixed, so every caller gets title order.
            ds = oDal.ReadRecord("v_tbl_products", fields, filter, "PROD_TITLE", DataAccessLayer.Order.Ascending, sLimit);

            // Only the first table of the returned DataSet is used.
            dt = ds.Tables[0];

            return dt;
        }

        /// <summary>
        /// Get the product details with ID and Name for all Brands
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DataTable GetProductIDAndProductNameOfAllBrands()
        {
            DataTable dt = null;
            try
            {
                // BRAND_ID is requested as well, because no brand filter narrows this list.
                string[] fields = new string[] { "PROD_ID", "PROD_TITLE", "BRAND_ID" };
                // A null filter array asks for every product, still sorted by title.
                dt = GetProducts(null, fields);
            }
            catch (Exception ex)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "GetProductIDAndProductNameOfAllBrands", ex);
            }
            return dt;
        }
        /// <summary>
        /// Get all Product ID's with specified Brand ID
        /// </summary>
        /// <param name="BrandID"></param>
        /// <returns>list with all Product ID's</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ArrayList GetAllProductsIDs(ulong BrandID)
        {
            // Created before the try, so the method never returns null. On a failure it returns
            // whatever IDs it collected before the failure, possibly none.
            ArrayList productids = new ArrayList();
            try
            {
                Filter f1 = new Filter();
                f1.FieldName = "BRAND_ID";
                f1.Operator = Operator.Equal;
                f1.Value = BrandID;

                Filter[] f = null;
                f = new Filter[] { f1 };
                string[] fields = new string[] { "PROD_ID" };
                DataTable dt = GetProducts(f, fields);
                if (dt != null)
                {
                    // Each row has its own try, so a row that fails to convert is logged and
                    // skipped while the loop goes on.
                    foreach (DataRow dr in dt.Rows)
                    {
                        try
                        {
                            // Rows with a null PROD_ID are skipped without logging.
                            if (dr["PROD_ID"] != DBNull.Value)
                            {
                                ulong id = 0;
                                // A value already boxed as ulong is unboxed directly; any other
                                // type is converted through its text. For example, an Int64 42
                                // becomes "42" and then 42UL, while a negative value makes Parse
                                // throw and that row is skipped.
                                if (dr["PROD_ID"].GetType() == typeof(ulong))
                                {
                                    id = (ulong)dr["PROD_ID"];
                                }
                                else
                                {
                                    id = ulong.Parse(dr["PROD_ID"].ToString());
                                }
                                productids.Add(id);
                            }
                        }
                        catch (Exception ex)
                        {
                            m_ExceptionLogger.LogError(CLASS_NAME, "GetAllProductsIDs - For", ex);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The extra "main" argument sets this entry apart from the per-row entries logged
                // inside the loop.
                m_ExceptionLogger.LogError(CLASS_NAME, "GetAllProductsIDs", "main", ex);
            }
            return productids;
        }
        /// <summary>
        /// Get all list of products of all brands
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ArrayList GetAllProductsIDsOfAllBrands()
        {
            // Same contract as GetAllProductsIDs: never null, and possibly partial after an error.
            ArrayList productids = new ArrayList();
            try
            {
                string[] fields = new string[] { "PROD_ID", "BRAND_ID" };
                // No filter is passed, so the IDs of all brands come back in title order.
                DataTable dt = GetProducts(null, fields);
                if (dt != null)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        try
                        {
                            // Same null skip and ulong conversion as in GetAllProductsIDs.
                            if (dr["PROD_ID"] != DBNull.Value)
                            {
                                ulong id = 0;
                                if (dr["PROD_ID"].GetType() == typeof(ulong))
                                {
                                    id = (ulong)dr["PROD_ID"];
                                }
                                else
                                {
                                    id = ulong.Parse(dr["PROD_ID"].ToString());
                                }
                                productids.Add(id);
                            }
                        }
                        catch (Exception ex)
                        {
                            // A bad row is logged and skipped; the other rows are still collected.
                            m_ExceptionLogger.LogError(CLASS_NAME, "GetAllProductsIDsOfAllBrands - For", ex);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "GetAllProductsIDsOfAllBrands", "main", ex);
            }
            return productids;
        }
        /// <summary>
        ///  Get the Product ID with Product Name and Brand ID
        /// </summary>
        /// <param name="BrandID">Brand ID</param>
        /// <param name="ProductName">Product Name</param>
        /// <returns>Product ID</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ulong GetProductID(ulong BrandID,string ProductName)
        {
            // A result of 0 means either no match or a failure; Save treats 0 as "no duplicate".
            ulong id = 0;
            try
            {
                // Matching needs equality on the exact title and on the brand, so the same title
                // under another brand is not found.
                Filter f1 = new Filter();
                f1.FieldName = "PROD_TITLE";
                f1.Operator = Operator.Equal;
                f1.Value = ProductName;
                Filter f2 = new Filter();
                f2.FieldName = "BRAND_ID";
                f2.Operator = Operator.Equal;
                f2.Value = BrandID;
                Filter[] f = null;
                f = new Filter[] { f1, f2 };
                string[] fields = new string[] { "PROD_ID" };
                DataTable dt = GetProducts(f, fields);
                if (dt != null)
                {
                    // Only the first matching row is read; any further matches are ignored.
                    if (dt.Rows.Count > 0)
                    {
                        DataRow dr = dt.Rows[0];
                        if (dr["PROD_ID"] != DBNull.Value)
                        {
                            // Same conversion as in the list methods: unbox a ulong, otherwise
                            // parse the text.
                            if (dr["PROD_ID"].GetType() == typeof(ulong))
                            {
                                id = (ulong)dr["PROD_ID"];
                            }
                            else
                            {
                                id = ulong.Parse(dr["PROD_ID"].ToString());
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is logged, and 0 is returned as if nothing matched.
                m_ExceptionLogger.LogError(CLASS_NAME, "GetProductID", "main", ex);
            }
            return id;
        }
        #endregion
        #region instance functions
        /// <summary>
        /// Save the record into the datatabse
        /// </summary>
        /// <exception cref="Exception">
        /// 1. If any databse insert errors
        /// </exception>
        /// <returns>bool status </returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Save()
        {
            // ret records whether a duplicate exists; isRecordCreated is the only value returned.
            bool ret = false;
            bool isRecordCreated = false;
            Filter[] filter;
            ulong ProductID = 0;
            try
            {
                // Built from the record's current values: all six columns in the order that
                // prepareFieldValueList fixes.
                filter = prepareFieldValueList();
                // The duplicate check matches on both PROD_TITLE and BRAND_ID as they are set in
                // m_ProductVO before the insert.
                ret = GetProductID(m_ProductVO.BrandID, m_ProductVO.ProdTitle) != 0; // Check the record is already in there in the database
                // ret is false only when GetProductID returned 0, meaning no match or a lookup
                // error.
                if (!ret)
                {
                    // The new row's ID comes back through the ref argument and is copied into the
                    // record, so productVO.ProdID points at the inserted row.
                    isRecordCreated = m_ObjDataAccessLayer.CreateRecord("tbl_products", filter, m_TableFieldTypes, ref ProductID);
                    m_ProductVO.ProdID = ProductID;
                }
                else
                {
                    // A duplicate is thrown rather than returned, so it goes through the catch
                    // below and reaches the caller.
                    throw new Exception("Record already exists! ProductName:'" + m_ProductVO.ProdTitle + "' in this brand:'" + m_ProductVO.BrandID + "'");
                }
                // Covers a CreateRecord call that returns false without throwing.
                if (!isRecordCreated)
                    throw new Exception("Cannot create record!");
            }
            catch (Exception ex)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "Save", ex);
                // The exception is rethrown after logging, so Save returns only true; every
                // failure path throws.
                throw;
            }
            return isRecordCreated;
        }
        /// <summary>
        /// Get the count of Products in the database
        /// </summary>
        /// <returns></returns>

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GetProductCount()
        {
            // Stays 0 on error, which a caller cannot tell apart from an empty table.
            int TotalCount = 0;
            try
            {
                // A local access object, since the method is static; its name matches the instance
                // field but it is a separate variable.
                DataAccessLayer m_ObjDataAccessLayer = new DataAccessLayer(Message.ConString, Message.DBType);
                TotalCount = m_ObjDataAccessLayer.GetTableRecordCount("tbl_products");

            }
            catch (Exception ex)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "GetProductCount", ex);
            }
            return TotalCount;
        }

        /// <summary>
        /// Updates the database
        /// </summary>
        /// <exception cref="Exception">If any databse insert errors</exception>
        /// <returns>bool status </returns>

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Update()
        {
            // isRecordUpdated is the only result; every failure ends as false.
            bool ret = false, isRecordUpdated = false;
            try
            {
                // The existence check uses the record's current ProdID and BrandID through
                // getUniqueKeyFilter.
                ret = RecordExists();   // Check whether the records exists
                if (ret)
                {
                    Filter[] filter = prepareFieldValueList();
                    // The write targets the row by PROD_ID alone.
                    Filter[] uniqueFilter = getPrimaryKeyFilter();
                    string filters = m_ObjDataAccessLayer.prepareFilter(uniqueFilter, m_TableFieldTypes);
                    // All six columns are written, including BRAND_ID and PROD_TITLE, with no
                    // duplicate-title check like the one in Save.
                    isRecordUpdated = m_ObjDataAccessLayer.UpdateRecord("tbl_products", filter, m_TableFieldTypes, filters);
                }
                else
                {
                    // Thrown only to reach the catch below, which logs it.
                    throw new Exception("Cannot find record! ID:'" + m_ProductVO.ProdID + "'");
                }
                if (!isRecordUpdated)
                    throw new Exception("Cannot update record! ID:'" + m_ProductVO.ProdID + "'");
            }
            catch (Exception ex)
            {
                // Unlike Save and Delete, the exception is not rethrown: a missing record, a
                // failed write and a data layer error all return false.
                m_ExceptionLogger.LogError(CLASS_NAME, "Update", ex);
            }
            return isRecordUpdated;
        }
        /// <summary>
        /// Delete the record from the Database
        /// </summary>
        /// <exception cref="Exception">If any database operation errors</exception>
        /// <returns></returns>

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Delete()
        {
            // isRecordDeleted decides the result; ret is never assigned after this line.
            bool ret = false, isRecordDeleted = false;
            try
            {
                // Deleting requires a non-empty title in the record, such as one loaded by the
                // read constructor; the ID itself is not checked here.
                if (m_ProductVO.ProdTitle != null && m_ProductVO.ProdTitle != "")
                {
                    // The row to delete is chosen by PROD_ID only.
                    Filter[] uniqueFilter = getPrimaryKeyFilter();
                    string filters = m_ObjDataAccessLayer.prepareFilter(uniqueFilter, m_TableFieldTypes);
                    isRecordDeleted = m_ObjDataAccessLayer.DeleteRecord("tbl_products", filters);
                }
                else
                {
                    throw new Exception("Cannot find record! ID:'" + m_ProductVO.ProdID + "'");
                }
                if (!isRecordDeleted)
                    throw new Exception("Cannot delete record! ID:'" + m_ProductVO.ProdID + "'");
            }
            catch (Exception ex)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "Delete", ex);
                // Rethrown after logging, so a failed delete reaches the caller as an exception.
                throw;
            }
            return isRecordDeleted;
        }
        #endregion
        #region private functions
        /// <summary>
        /// Prepare the filter list for the query
        /// </summary>
        /// <returns>the filter list</returns>

        [MethodImpl(MethodImplOptions.NoInlining)]
        private Filter[] prepareFieldValueList()
        {
            // Here the Filter objects serve as column-value pairs for CreateRecord and
            // UpdateRecord, each one taking its value from the current record.
            try
            {
                Filter BrandIDfilter = new Filter();
                BrandIDfilter.FieldName = "BRAND_ID";
                BrandIDfilter.Operator = Operator.Equal;
                BrandIDfilter.Value = m_ProductVO.BrandID;

                Filter ProductTitlefilter = new Filter();
                ProductTitlefilter.FieldName = "PROD_TITLE";
                ProductTitlefilter.Operator = Operator.Equal;
                ProductTitlefilter.Value = m_ProductVO.ProdTitle;

                Filter ProductDescfilter = new Filter();
                ProductDescfilter.FieldName = "PROD_DESC";
                ProductDescfilter.Operator = Operator.Equal;
                ProductDescfilter.Value = m_ProductVO.ProdDesc;

                Filter WebSiteUrlfilter = new Filter();
                WebSiteUrlfilter.FieldName = "WEB_SITE";
                WebSiteUrlfilter.Operator = Operator.Equal;
                WebSiteUrlfilter.Value = m_ProductVO.WebSiteUrl;

                Filter FAQUrlfilter = new Filter();
                FAQUrlfilter.FieldName = "FAQ_URL";
                FAQUrlfilter.Operator = Operator.Equal;
                FAQUrlfilter.Value = m_ProductVO.FAQUrl;

                Filter SysRequirementsfilter = new Filter();
                SysRequirementsfilter.FieldName = "PROD_SYS_REQ";
                SysRequirementsfilter.Operator = Operator.Equal;
                SysRequirementsfilter.Value = m_ProductVO.SysRequirements;

                Filter[] filters;
                filters = new Filter[] 
                    { BrandIDfilter, ProductTitlefilter, ProductDescfilter, 
                        WebSiteUrlfilter, FAQUrlfilter, SysRequirementsfilter };
                // The order is brand, title, description, web site, FAQ URL and system
                // requirements.
                return filters;
            }
            catch (Exception ex)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "prepareFieldValueList", ex);
                // A failure yields null, and Save or Update then passes that null on to the data
                // layer.
                return null;
            }
        }
        /// <summary>
        /// Check record exists in the database using the unique key filters
        /// </summary>
        /// <returns></returns>

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool RecordExists()
        {
            // false is both the "not found" answer and the error answer.
            bool ret = false;
            try
            {
                // Uses ID plus brand, unlike getPrimaryKeyFilter, which uses the ID alone.
                Filter[] uniqueFilter = getUniqueKeyFilter();
                string filters = m_ObjDataAccessLayer.prepareFilter(uniqueFilter, m_TableFieldTypes);
                ret = m_ObjDataAccessLayer.RecordExist("tbl_products", filters);

            }
            catch (Exception ex)
            {
                // A failed check counts as "not found", so Update takes its "Cannot find record"
                // path.
                ret = false;
                m_ExceptionLogger.LogError(CLASS_NAME, "RecordExists", ex);
            }
            return ret;
        }
        /// <summary>
        /// Get the Unique Key filter for the table
        /// </summary>
        /// <returns>the filter list</returns>

        [MethodImpl(MethodImplOptions.NoInlining)]
        private Filter[] getUniqueKeyFilter()
        {
            // Two equality filters, PROD_ID and BRAND_ID, both read from the current record.
            Filter filterProductID = new Filter();
            filterProductID.FieldName = "PROD_ID";
            filterProductID.Operator = Operator.Equal;
            filterProductID.Value = m_ProductVO.ProdID;
            Filter filterBrandID = new Filter();
            filterBrandID.FieldName = "BRAND_ID";
            filterBrandID.Operator = Operator.Equal;
            filterBrandID.Value = m_ProductVO.BrandID;
            Filter[] filters;
            filters = new Filter[] { filterProductID, filterBrandID };
            return filters;
        }
        /// <summary>
        /// Build the list of fields to be read
        /// </summary>
        /// <returns>
        /// returns a string array of all the fields as value
        /// each value will be a new line
        /// </returns>

        [MethodImpl(MethodImplOptions.NoInlining)]
        private string[] buildFieldList()
        {
            // PROD_ID is not listed, since the read filters on it and the record already holds it.
            string[] strfield;
            strfield = new string[]
                {   
                    "PROD_TITLE",
                    "PROD_DESC",
                    "BRAND_ID",
                    "FAQ_URL",
                    "WEB_SITE",
                    "PROD_SYS_REQ"
                };
            return strfield;
        }
        /// <summary>
        /// Get the product details from the database that 
        /// is provided by ProductId
        /// </summary>
        /// <exception cref="Exception"> if any database related error</exception>

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void getRecordDetails()
        {
            // Assigned again by ReadRecord below; this initial DataSet is only a starting value.
            DataSet dsRecords = new DataSet();
            try
            {
                string[] fields = buildFieldList();
                // The filter is built from the ProdID that the read constructor set.
                Filter[] primaryKeyFilter = getPrimaryKeyFilter();
                string filterString = m_ObjDataAccessLayer.prepareFilter(primaryKeyFilter, m_TableFieldTypes);
                // No sort field and no limit are given; at most the rows matching this ID are
                // expected.
                dsRecords = m_ObjDataAccessLayer.ReadRecord("tbl_products", fields, filterString, null, DataAccessLayer.Order.Ascending);
                // With no matching row, the table is empty and each field's Rows[0] access in
                // assignValuesToProperties throws and is logged, leaving the record at its
                // defaults.
                DataTable productTable = dsRecords.Tables[0];
                assignValuesToProperties(productTable);
            }
            catch (Exception ex)
            {
                // Errors are logged only, so the read constructor carries on with an incomplete
                // record.
                m_ExceptionLogger.LogError(CLASS_NAME, "getRecordDetails", ex);
            }
        }
        /// <summary>
        /// Get the Primary Key filter for the table
        /// </summary>
        /// <returns>the filter list</returns>

        [MethodImpl(MethodImplOptions.NoInlining)]
        private Filter[] getPrimaryKeyFilter()
        {
            // Equality on PROD_ID alone; Update, Delete and getRecordDetails all use it.
            Filter filterProductID = new Filter();
            filterProductID.Operator = Operator.Equal;
            filterProductID.FieldName = "PROD_ID";
            filterProductID.Value = m_ProductVO.ProdID;
            Filter[] filters = new Filter[] { filterProductID };
            return filters;
        }
        /// <summary>
        /// Assign the records values to the properties
        /// </summary>
        /// <param name="dt"></param>
        /// <exception cref="Exception">If any errors in process</exception>
        /// 

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void assignValuesToProperties(DataTable dt)
        {
            // Holds the current column name so that each catch can log which column failed.
            string field;
            try
            {
                //get the value of Brand ID
                field = "BRAND_ID";
                // Each column has its own try, so one missing or badly typed column does not stop
                // the others from loading.
                try
                {
                    // A null column leaves the property unchanged.
                    if (dt.Rows[0][field] != DBNull.Value)
                    {
                        // Same ulong handling as the list methods: unbox when already ulong,
                        // otherwise parse the text.
                        if (dt.Rows[0][field].GetType() == typeof(ulong))
                        {
                            m_ProductVO.BrandID = (ulong)dt.Rows[0][field];
                        }
                        else
                        {
                            m_ProductVO.BrandID = ulong.Parse(dt.Rows[0][field].ToString());
                        }
                    }
                }
                catch (Exception ex)
                {
                    m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", field, ex);
                }
                // get the value of Product name
                field = "PROD_TITLE";
                try
                {
                    if (dt.Rows[0][field] != DBNull.Value)
                    {
                        // A direct string cast: a column of another type throws
                        // InvalidCastException, which is logged and leaves ProdTitle unchanged.
                        m_ProductVO.ProdTitle = (string)dt.Rows[0][field];
                    }
                }
                catch (Exception ex)
                {
                    m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", field, ex);
                }
                // get the value of Website url
                field = "WEB_SITE";
                try
                {
                    if (dt.Rows[0][field] != DBNull.Value)
                    {
                        // Same null check and string cast as the title, for the web site column.
                        m_ProductVO.WebSiteUrl = (string)dt.Rows[0][field];
                    }
                }
                catch (Exception ex)
                {
                    m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", field, ex);
                }
                // get the value of FAQ url
                field = "FAQ_URL";
                try
                {
                    if (dt.Rows[0][field] != DBNull.Value)
                    {
                        // Same handling as the other string columns, for the FAQ URL.
                        m_ProductVO.FAQUrl = (string)dt.Rows[0][field];
                    }
                }
                catch (Exception ex)
                {
                    m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", field, ex);
                }
                // get the value of Details
                field = "PROD_DESC";
                try
                {
                    if (dt.Rows[0][field] != DBNull.Value)
                    {
                        // Same handling as the other string columns, for the description.
                        m_ProductVO.ProdDesc = (string)dt.Rows[0][field];
                    }
                }
                catch (Exception ex)
                {
                    m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", field, ex);
                }
                // get the value of SYS requirements
                field = "PROD_SYS_REQ";
                try
                {
                    if (dt.Rows[0][field] != DBNull.Value)
                    {
                        // Same handling as the other string columns, for the system requirements.
                        m_ProductVO.SysRequirements = (string)dt.Rows[0][field];
                    }
                }
                catch (Exception ex)
                {
                    m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", field, ex);
                }
            }
            catch (Exception ex)
            {
                // Outer catch for anything that escapes the per-column blocks; it logs without a
                // column name.
                m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", ex);
            }
        }
        #endregion
    }
}
