/*
 * Maps users in the tbl_users table to and from a UserVO, through a DataAccessLayer built from
 * Message.ConString and Message.DBType. Static methods run one-off reads: ID and name lists, paged
 * user listings joined to tbl_roles, name-to-ID lookup and credential checks. Instances hold one
 * UserVO and are built either from a supplied VO (for Save/Update) or from a user ID, which loads
 * the stored columns at once. Every method catches its own exceptions and logs them through the
 * shared logger, so callers see a null table, an empty list, 0 or false instead of an exception.
 */
using System;
using System.Collections;
using System.Data;
using System.Collections.Specialized;
using PrinoVex.Archiving.Engine;
using SelviFen;
namespace MidaTix
{
    public class Users
    {
        #region "Private Members"

        private const string CLASS_NAME = "Users";
        /// <summary>
        /// Created once in the static constructor and used by both the static and the instance
        /// methods, so it exists before any of them can run.
        /// </summary>
        private static Logger.ExceptionLogger m_ExceptionLogger;
        /// <summary>
        /// The VO this instance reads and writes; its UserID is the key for reads and updates, and
        /// its UserName is the key for the duplicate check in Save.
        /// </summary>
        private UserVO m_UserVO;
        /// <summary>
        /// Stays null if the constructor's try block fails before it is assigned; Save and Update
        /// then fail inside their own try blocks, log the error and return false.
        /// </summary>
        private DataAccessLayer m_ObjDataAccessLayer;
        /// <summary>
        /// Column type map for tbl_users, fetched once per instance and passed to every
        /// prepareFilter, CreateRecord and UpdateRecord call made by the instance.
        /// </summary>
        private ListDictionary m_TableFieldTypes;

        #endregion
        #region "Public Properties"
        /// <summary>
        /// To get the UserVO object from the DAO
        /// </summary>
        public UserVO userVO
        {
            get { return m_UserVO; }
        }

        #endregion

        #region "Constructor,
        /// <summary>
        /// Creates the shared exception logger
        /// </summary>
        static Users()
        {
            m_ExceptionLogger = new Logger.ExceptionLogger(CLASS_NAME);
        }

        /// <summary>
        /// For creation of object
        /// </summary>
        /// <param name="p_UserVO"></param>
        public Users(UserVO p_UserVO)
        {
            // Both fields are reset before the try so that a failure during construction leaves
            // them null rather than half set.
            m_ObjDataAccessLayer = null;
            m_TableFieldTypes = null;

            try
            {
                // The caller's VO is kept as given, not copied, so later changes to it are seen by
                // Save and Update.
                m_UserVO = p_UserVO;
                m_ObjDataAccessLayer = new DataAccessLayer(Message.ConString, Message.DBType);
                // Loaded here because every later filter and write on this instance needs the
                // column types.
                m_TableFieldTypes = m_ObjDataAccessLayer.getDataTypes("tbl_users");
            }
            catch (Exception e)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "Constructor for new", e);
            }
        }

        /// <summary>
        /// For read 
        /// </summary>
        /// <param name="UserId"></param>
        public Users(UInt64 UserId)
        {
            m_ObjDataAccessLayer = null;
            m_TableFieldTypes = null;

            try
            {
                // UserID must be set before getRecordDetails, because getPrimaryKeyFilter reads it
                // to build the WHERE filter.
                m_UserVO = new UserVO();
                m_UserVO.UserID = UserId;
                m_ObjDataAccessLayer = new DataAccessLayer(Message.ConString, Message.DBType);
                m_TableFieldTypes = m_ObjDataAccessLayer.getDataTypes("tbl_users");
                // If no row matches, the VO keeps its defaults apart from UserID; each column read
                // fails on its own and is logged by assignValuesToProperties.
                getRecordDetails();
            }
            catch (Exception e)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "Constructor for read", e);
            }
        }

        #endregion

        #region "Public methods"

        /// <summary>
        /// Gets the UserID And UserName
        /// </summary>
        public static DataTable GetUserIDAndUserName()
        {
            DataTable dataTable = null;
            try
            {
                DataAccessLayer objDac = new DataAccessLayer(Message.ConString, Message.DBType);
                DataSet objSet = new DataSet();
                // Null filter and null suffix with Order.None read every row with no ordering.
                objSet = objDac.ReadRecord("tbl_users", new string[] { "USER_ID", "USER_NAME" }, null, null, DataAccessLayer.Order.None);
                // Returns the raw reader table, so column types are whatever the provider returns;
                // on any failure the method returns null.
                dataTable = objSet.Tables[0];
            }
            catch (Exception e)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "GetUserIDAndUserName", e);
            }

            return dataTable;
        }
        /// <summary>
        /// Gets the UserID, UserName and active status
        /// </summary>
        public static DataTable GetUserID_And_UserName_And_ActiveStatus()
        {
            DataTable dataTable = null;
            try
            {
                DataAccessLayer objDac = new DataAccessLayer(Message.ConString, Message.DBType);
                DataSet objSet = new DataSet();
                objSet = objDac.ReadRecord("tbl_users", new string[] { "USER_ID", "USER_NAME", "USER_ACTIVE" }, null, null, DataAccessLayer.Order.None);
                DataTable dtSrc = objSet.Tables[0];
                // The destination table is only created when a source table exists, so a null
                // source gives a null result rather than an empty table.
                if (dtSrc != null)
                {
                    //Prepare dest table
                    dataTable = GetDataTable();
                    foreach (DataRow dr in dtSrc.Rows)
                    {
                        try
                        {
                            // A DBNull USER_ACTIVE leaves this at 0, which is reported as
                            // inactive.
                            Int16 usrActive = 0;
                            if (dr["USER_ACTIVE"] != System.DBNull.Value)
                            {
                                // A boxed SByte is unboxed directly; any other type is parsed from
                                // its string form, e.g. an Int32 1 becomes "1" and then 1.
                                if (dr["USER_ACTIVE"].GetType() == typeof(System.SByte))
                                {
                                    usrActive = (System.SByte)dr["USER_ACTIVE"];
                                }
                                else
                                {
                                    usrActive = System.SByte.Parse(dr["USER_ACTIVE"].ToString());
                                }
                            }
                            // Only the value 1 maps to true; 0, a null value, or any other number
                            // such as 2 gives false. Values are placed by position into the
                            // USER_ID, USER_NAME, USER_ACTIVE columns of GetDataTable.
                            dataTable.Rows.Add(new object[] { dr["USER_ID"], dr["USER_NAME"], usrActive == 1 ? true : false });

                        }
                        catch (Exception e)
                        {
                            // A row that fails to convert or add is logged and skipped, so the
                            // result can have fewer rows than the source.
                            m_ExceptionLogger.LogError(CLASS_NAME, "GetUserID_And_SamACName_And_ActiveStatus - For", e);
                        }
                    }
                    // Marks all added rows as Unchanged, so a caller that inspects row states does
                    // not see them as pending inserts.
                    dataTable.AcceptChanges();
                }
            }
            catch (Exception e)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "GetUserID_And_SamACName_And_ActiveStatus", e);
            }

            return dataTable;
        }

        /// <summary>
        /// Gets the Users
        /// </summary>
        public static DataTable GetUsers(int maximumRows, UInt64 startRowIndex)
        {
            DataTable dataTable = null;
            try
            {
                DataAccessLayer objDac = new DataAccessLayer(Message.ConString, Message.DBType);
                DataSet objSet = new DataSet();
                // USER_ROLE_ID is read from tbl_users and joined to ROLE_ID in tbl_roles to supply
                // ROLE_NAME.
                string[] priFieldNames = new string[] { "USER_ID", "USER_NAME", "USER_PASS", "FIRST_NAME", "LAST_NAME", "USER_ROLE_ID", "USER_ACTIVE" };
                string[] secFieldNames = new string[] { "ROLE_NAME" };
                string priAddSuff = null, secAddSuff = null;
                // Paging is applied only for MySQL and only when maximumRows is nonzero; other
                // store types, or a maximumRows of 0, return every row.
                if ((Message.DBType == DataAccessLayer.StoreType.MySQL) && (maximumRows != 0))
                {
                    // Built as "Limit offset, count"; e.g. startRowIndex 20 and maximumRows 10
                    // give "Limit 20, 10 ", rows 21 to 30. The suffix goes in the last argument of
                    // ReadLeftJoinRecord.
                    secAddSuff = "Limit " + startRowIndex + ", " + maximumRows + " ";
                }
                objSet = objDac.ReadLeftJoinRecord("tbl_users", "tbl_roles", priFieldNames, secFieldNames
                    , "USER_ROLE_ID", "ROLE_ID", secAddSuff);
                dataTable = objSet.Tables[0];
            }
            catch (Exception e)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "GetAllUsers", e);
            }

            return dataTable;
        }
        /// <summary>
        /// Gives a table format for the UserID, UserName and active status
        /// </summary>
        /// <returns>DataTable</returns>
        private static DataTable GetDataTable()
        {
            // Fixed schema for GetUserID_And_UserName_And_ActiveStatus; the column order must
            // match the object array that method adds.
            DataTable dt = new DataTable();
            DataColumn dataColumn = null;

            dataColumn = new DataColumn("USER_ID", typeof(UInt64));
            dt.Columns.Add(dataColumn);

            dataColumn = new DataColumn("USER_NAME", typeof(System.String));
            dt.Columns.Add(dataColumn);

            dataColumn = new DataColumn("USER_ACTIVE", typeof(System.Boolean));
            dt.Columns.Add(dataColumn);
            return dt;
        }

        /// <summary>
        /// Returns the UserIDs to the caller
        /// </summary>
        /// <returns>ArrayList</returns>
        public static ArrayList GetAllUsersIDs()
        {
            ArrayList userIDList = new ArrayList();
            try
            {
                DataAccessLayer objDac = new DataAccessLayer(Message.ConString, Message.DBType);
                DataSet objSet = new DataSet();
                objSet = objDac.ReadRecord("tbl_users", new string[] { "USER_ID" }, null, null, DataAccessLayer.Order.None);
                DataTable dt = objSet.Tables[0];
                if (dt != null)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        try
                        {
                            UInt64 usrID;
                            // Rows with a null USER_ID are skipped rather than added as 0.
                            if (dr["USER_ID"] != System.DBNull.Value)
                            {
                                usrID = 0;
                                if (dr["USER_ID"].GetType() == typeof(System.UInt64))
                                {
                                    usrID = (System.UInt64)dr["USER_ID"];
                                }
                                else
                                {
                                    // Non-UInt64 IDs are converted through their string form, e.g.
                                    // an Int64 42 becomes "42" and then 42; a negative value fails
                                    // to parse and only that row is logged and skipped.
                                    usrID = System.UInt64.Parse(dr["USER_ID"].ToString());
                                }
                                userIDList.Add(usrID);
                            }
                        }
                        catch (Exception e)
                        {
                            m_ExceptionLogger.LogError(CLASS_NAME, "GetAllUsersIDs - For", e);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "GetAllUsersIDs", "main", e);
            }
            // On a read failure the list is returned empty, never null.
            return userIDList;
        }

        /// <summary>
        /// Returns the UserID
        /// </summary>
        /// <returns>ulong</returns>
        public static UInt64 GetUserID(String UserName)
        {
            // 0 is the "not found" result, and it is also returned after any logged failure;
            // Update relies on 0 meaning no other user holds the name.
            UInt64 usrID = 0;
            try
            {
                DataAccessLayer objDac = new DataAccessLayer(Message.ConString, Message.DBType);
                DataSet objSet = new DataSet();
                ListDictionary objFieldTypes = objDac.getDataTypes("tbl_users");
                Filter objFilter = new Filter();
                objFilter.FieldName = "USER_NAME";
                objFilter.Operator = Operator.Equal;
                objFilter.Value = UserName;
                Filter[] objFilterArray = null;
                objFilterArray = new Filter[] { objFilter };
                // The type map lets prepareFilter render the name value by its column type.
                string filter = objDac.prepareFilter(objFilterArray, objFieldTypes);
                objSet = objDac.ReadRecord("tbl_users", new String[] { "USER_ID" }, filter, null, DataAccessLayer.Order.None);
                DataTable dt = objSet.Tables[0];
                if (dt != null)
                {
                    if (dt.Rows.Count > 0)
                    {
                        // Only the first matching row is used if more than one user has the same
                        // name.
                        DataRow dr = dt.Rows[0];
                        if (dr != null)
                        {
                            if (dr["USER_ID"] != System.DBNull.Value)
                            {
                                if (dr["USER_ID"].GetType() == typeof(System.UInt64))
                                {
                                    usrID = (System.UInt64)dr["USER_ID"];
                                }
                                else
                                {
                                    usrID = System.UInt64.Parse(dr["USER_ID"].ToString());
                                }
                            }
                        }
                    }// End if row count

                }
            }
            catch (Exception e)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "GetUserID", "main", e);
            }
            return usrID;
        }

        /// <summary>
        /// Returns the USER_ID of the first row whose name and password equal the given values and
        /// whose USER_ACTIVE is 1; returns 0 when nothing matches or the read fails.
        /// </summary>
        public static UInt64 AuthenticateUser(String UserName, String Password)
        {
            UInt64 usrID = 0;
            try
            {
                DataAccessLayer objDac = new DataAccessLayer(Message.ConString, Message.DBType);
                DataSet objSet = new DataSet();
                ListDictionary objFieldTypes = objDac.getDataTypes("tbl_users");
                Filter objFilter = new Filter();
                objFilter.FieldName = "USER_NAME";
                objFilter.Operator = Operator.Equal;
                objFilter.Value = UserName;

                Filter objFilter1 = new Filter();
                objFilter1.FieldName = "USER_PASS";
                objFilter1.Operator = Operator.Equal;
                objFilter1.Value = Password;

                Filter objFilter2 = new Filter();
                objFilter2.FieldName = "USER_ACTIVE";
                objFilter2.Operator = Operator.Equal;
                // An inactive user, or one whose USER_ACTIVE is not exactly 1, never matches, so
                // it gets 0 just like bad credentials.
                objFilter2.Value = 1;

                Filter[] objFilterArray = null;
                // The three filters are passed together to prepareFilter, so all of them must hold
                // for a row to match.
                objFilterArray = new Filter[] { objFilter, objFilter1, objFilter2 };
                string filter = objDac.prepareFilter(objFilterArray, objFieldTypes);
                objSet = objDac.ReadRecord("tbl_users", new String[] { "USER_ID" }, filter, null, DataAccessLayer.Order.None);
                DataTable dt = objSet.Tables[0];
                if (dt != null)
                {
                    if (dt.Rows.Count > 0)
                    {
                        DataRow dr = dt.Rows[0];
                        if (dr != null)
                        {
                            if (dr["USER_ID"] != System.DBNull.Value)
                            {
                                if (dr["USER_ID"].GetType() == typeof(System.UInt64))
                                {
                                    usrID = (System.UInt64)dr["USER_ID"];
                                }
                                else
                                {
                                    usrID = System.UInt64.Parse(dr["USER_ID"].ToString());
                                }
                            }
                        }
                    }// End if row count

                }
            }
            catch (Exception e)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "AuthenticateUser", "main", e);
            }
            return usrID;
        }

        /// <summary>
        /// Returns the UserIDs of the active users to the caller
        /// </summary>
        /// <returns>ArrayList</returns>
        public static ArrayList GetAllActiveUsersIDs()
        {
            ArrayList userIDList = new ArrayList();
            try
            {
                DataAccessLayer objDac = new DataAccessLayer(Message.ConString, Message.DBType);
                DataSet objSet = new DataSet();
                Filter objFilter = new Filter();
                objFilter.FieldName = "USER_ACTIVE";
                objFilter.Operator = Operator.Equal;
                // The value is boxed as SByte here, which is the same type prepareFieldValueList
                // writes into USER_ACTIVE.
                objFilter.Value = (System.SByte)1;
                Filter[] objFilterArray = null;
                objFilterArray = new Filter[] { objFilter };
                ListDictionary objFieldTypes = null;
                objFieldTypes = objDac.getDataTypes("tbl_users");
                string filter = objDac.prepareFilter(objFilterArray, objFieldTypes);
                objSet = objDac.ReadRecord("tbl_users", new string[] { "USER_ID" }, filter, null, DataAccessLayer.Order.None);
                DataTable dt = objSet.Tables[0];
                if (dt != null)
                {
                    // Same row conversion as GetAllUsersIDs: null IDs are skipped, and a row that
                    // fails to parse is logged and left out.
                    foreach (DataRow dr in dt.Rows)
                    {
                        try
                        {
                            UInt64 usrID;
                            if (dr["USER_ID"] != System.DBNull.Value)
                            {
                                usrID = 0;
                                if (dr["USER_ID"].GetType() == typeof(System.UInt64))
                                {
                                    usrID = (System.UInt64)dr["USER_ID"];
                                }
                                else
                                {
                                    usrID = System.UInt64.Parse(dr["USER_ID"].ToString());
                                }
                                userIDList.Add(usrID);
                            }
                        }
                        catch (Exception e)
                        {
                            m_ExceptionLogger.LogError(CLASS_NAME, "GetAllActiveUsersIDs - For", e);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "GetAllActiveUsersIDs", "main", e);
            }
            return userIDList;
        }
        /// <summary>
        /// To save the record in the database
        /// </summary>
        /// <returns></returns>
        public bool Save()
        {
            // recCreated is the only result returned; ret only holds whether the user name already
            // exists.
            bool ret = false, recCreated = false;
            Filter[] fltrArray;

            try
            {
                // Built before the existence check; the name check and the insert both read the
                // VO's current values.
                fltrArray = prepareFieldValueList();

                // Checks for an existing row with the same USER_NAME, not the same ID, so a VO
                // that already has a UserID still cannot be saved again under its name.
                ret = RecordExists();

                if (!ret)
                {
                    UInt64 autoID = 0;
                    // USER_ID is not in the field list; CreateRecord hands back the generated ID
                    // through autoID.
                    recCreated = m_ObjDataAccessLayer.CreateRecord("tbl_users", fltrArray, m_TableFieldTypes, ref autoID);
                    // The new ID is written into the VO, which the caller shares, so a following
                    // Update on this instance targets the row just created.
                    m_UserVO.UserID = autoID;
                }
                else
                {
                    // Thrown only to reach the shared catch, which logs it; the caller sees false.
                    throw (new Exception("Record already exists! UserName:'" + m_UserVO.UserName + "'"));
                }
                // Also covers CreateRecord returning false without throwing, so every failed path
                // is logged.
                if (recCreated == false)
                    throw (new Exception("Cannot create record!"));
            }
            catch (Exception e)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "Save", e);
            }

            return recCreated;
        }

        /// <summary>
        /// To update the record in the database
        /// </summary>
        /// <returns></returns>
        public bool Update()
        {
            bool ret = false, recUpdated = false;

            try
            {
                // Existence is checked by primary key first; a missing ID ends in the "Cannot find
                // record" error below.
                string pkFilterStr = m_ObjDataAccessLayer.prepareFilter(getPrimaryKeyFilter(), m_TableFieldTypes);
                ret = m_ObjDataAccessLayer.RecordExist("tbl_users", pkFilterStr);
                // Looks up which user, if any, already holds the name this VO is about to be
                // given.
                UInt64 nameOwnerID = GetUserID(m_UserVO.UserName);
                // Renaming to a name held by another ID is refused. For example, if ID 5 is
                // renamed to a name owned by ID 7, then 7 != 5 and the update is blocked; keeping
                // its own name gives 5 == 5 and passes; a free name gives 0 and passes.
                if (ret == true && nameOwnerID != 0 && nameOwnerID != m_UserVO.UserID)
                    throw (new Exception("Record already exists! UserName:'" + m_UserVO.UserName + "'"));
                if (ret == true)
                {
                    // Every column except USER_ID is rewritten from the VO, so VO fields the
                    // caller never set overwrite the stored values.
                    Filter[] fltrArray = prepareFieldValueList();
                    Filter[] pkFilter = getPrimaryKeyFilter();
                    string filter = m_ObjDataAccessLayer.prepareFilter(pkFilter, m_TableFieldTypes);
                    recUpdated = m_ObjDataAccessLayer.UpdateRecord("tbl_users", fltrArray, m_TableFieldTypes, filter);
                }
                else
                {
                    throw (new Exception("Cannot find record! ID:'" + m_UserVO.UserID + "'"));
                }
                // Turns an UpdateRecord result of false into a logged error; the caller receives
                // false either way.
                if (recUpdated == false)
                    throw (new Exception("Cannot update record! ID:'" + m_UserVO.UserID + "'"));
            }
            catch (Exception e)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "Update", e);
            }

            return recUpdated;
        }

        #endregion

        #region "Private methods"

        /// <summary>
        /// To prepare the field list from the VO object to be used by the save and update methods
        /// </summary>
        /// <returns></returns>
        private Filter[] prepareFieldValueList()
        {
            // Filter objects serve here as column/value pairs that Save and Update pass to
            // CreateRecord and UpdateRecord. USER_ID is left out because it is either generated or
            // used as the filter.
            try
            {
                Filter f1 = new Filter();
                f1.FieldName = "FIRST_NAME";
                f1.Operator = Operator.Equal;
                f1.Value = m_UserVO.FirstName;

                Filter f2 = new Filter();
                f2.FieldName = "USER_NAME";
                f2.Operator = Operator.Equal;
                f2.Value = m_UserVO.UserName;

                Filter f3 = new Filter();
                f3.FieldName = "USER_PASS";
                f3.Operator = Operator.Equal;
                f3.Value = m_UserVO.UserPass;

                Filter f4 = new Filter();
                f4.FieldName = "USER_ACTIVE";
                f4.Operator = Operator.Equal;
                // The bool is stored as an SByte, 1 or 0, matching the values the read paths treat
                // as active and inactive.
                f4.Value = m_UserVO.Active == true ? (System.SByte)1 : (System.SByte)0;

                Filter f5 = new Filter();
                f5.FieldName = "LAST_NAME";
                f5.Operator = Operator.Equal;
                f5.Value = m_UserVO.LastName;

                Filter f6 = new Filter();
                f6.FieldName = "USER_ROLE_ID";
                f6.Operator = Operator.Equal;
                f6.Value = m_UserVO.UserRoleID;

                Filter[] fltrArray = { f1, f2, f3, f4, f5, f6 };

                return fltrArray;
            }
            catch (Exception e)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "prepareFieldValueList", e);
                // A null return reaches CreateRecord or UpdateRecord as a null field list; the
                // outcome then depends on those methods and the caller's try block.
                return null;
            }
        }
        /// <summary>
        /// To check if the record exists with the unique key
        /// </summary>
        /// <returns></returns>
        private bool RecordExists()
        {
            // Save treats false as "no duplicate", so a failed lookup also gives false and the
            // insert goes ahead.
            bool ret = false;
            try
            {
                Filter[] pkFilter = getUniqueKeyFilter();
                string filter = m_ObjDataAccessLayer.prepareFilter(pkFilter, m_TableFieldTypes);
                ret = m_ObjDataAccessLayer.RecordExist("tbl_users", filter);
            }
            catch (Exception e)
            {
                ret = false;
                m_ExceptionLogger.LogError(CLASS_NAME, "RecordExists", e);
            }
            return ret;
        }

        /// <summary>
        /// To prepare the unique key filter
        /// </summary>
        /// <returns></returns>
        private Filter[] getUniqueKeyFilter()
        {
            // USER_NAME is the uniqueness key used by Save; Update applies the same rule
            // separately through GetUserID.
            Filter f1 = new Filter();
            f1.FieldName = "USER_NAME";
            f1.Operator = Operator.Equal;
            f1.Value = m_UserVO.UserName;

            Filter[] pkFilter = { f1 };
            return pkFilter;
        }

        /// <summary>
        /// To build the column list array
        /// </summary>
        /// <returns></returns>
        private string[] buildFieldList()
        {
            // USER_ID is left out because it is already the lookup key; the names here must match
            // the columns read in assignValuesToProperties.
            string[] strFields = { "USER_NAME", "USER_PASS", "FIRST_NAME", "LAST_NAME", "USER_ROLE_ID", "USER_ACTIVE" };
            return strFields;
        }

        /// <summary>
        /// To get the recods from the database if only primary key has been passed
        /// </summary>
        private void getRecordDetails()
        {
            DataSet objSet = new DataSet();
            try
            {
                string[] strFieldArray = buildFieldList();
                Filter[] primaryFilter = getPrimaryKeyFilter();
                string filter = m_ObjDataAccessLayer.prepareFilter(primaryFilter, m_TableFieldTypes);
                // Only the first returned row is used by assignValuesToProperties.
                objSet = m_ObjDataAccessLayer.ReadRecord("tbl_users", strFieldArray, filter, null, DataAccessLayer.Order.None);
                DataTable dt = objSet.Tables[0];
                assignValuesToProperties(dt);
            }
            catch (Exception e)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "getRecordDetails", e);
            }
        }

        /// <summary>
        /// To prepare the primary key filter
        /// </summary>
        /// <returns></returns>
        private Filter[] getPrimaryKeyFilter()
        {
            Filter f1 = new Filter();
            f1.Operator = Operator.Equal;
            f1.FieldName = "USER_ID";
            // Read at call time, so the filter follows whatever UserID the VO holds at that
            // moment, including the ID Save writes back.
            f1.Value = m_UserVO.UserID;
            Filter[] pkFilter = { f1 };
            return pkFilter;
        }

        /// <summary>
        /// To assign the values from the data table to the properties
        /// </summary>
        /// <param name="dt"></param>
        private void assignValuesToProperties(DataTable dt)
        {
            // Holds the column being read so each inner catch can log which column failed.
            string col = null;
            try
            {
                // Each column has its own try, so one bad or missing value is logged and the rest
                // are still assigned; an empty table makes every block fail on Rows[0].
                try
                {
                    col = "USER_ROLE_ID";
                    if (dt.Rows[0][col] != System.DBNull.Value)
                    {
                        if (dt.Rows[0][col].GetType() == typeof(System.UInt64))
                        {
                            m_UserVO.UserRoleID = (System.UInt64)dt.Rows[0][col];
                        }
                        else
                        {
                            // Role IDs of other numeric types are converted through their string
                            // form, e.g. an Int32 3 becomes "3" and then 3.
                            m_UserVO.UserRoleID = System.UInt64.Parse(dt.Rows[0][col].ToString());
                        }
                    }
                }
                catch (Exception e) { m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", col, e); }

                try
                {
                    col = "USER_NAME";
                    if (dt.Rows[0][col] != System.DBNull.Value)
                    {
                        // The string columns are cast directly, so a value of any other type
                        // throws and is logged for that column only.
                        m_UserVO.UserName = (System.String)dt.Rows[0][col];
                    }
                }
                catch (Exception e) { m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", col, e); }

                try
                {
                    col = "USER_PASS";
                    if (dt.Rows[0][col] != System.DBNull.Value)
                    {
                        m_UserVO.UserPass = (System.String)dt.Rows[0][col];
                    }
                }
                catch (Exception e) { m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", col, e); }

                try
                {
                    col = "FIRST_NAME";
                    if (dt.Rows[0][col] != System.DBNull.Value)
                    {
                        m_UserVO.FirstName = (System.String)dt.Rows[0][col];
                    }
                }
                catch (Exception e) { m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", col, e); }

                try
                {
                    col = "LAST_NAME";
                    if (dt.Rows[0][col] != System.DBNull.Value)
                    {
                        m_UserVO.LastName = (System.String)dt.Rows[0][col];
                    }
                }
                catch (Exception e) { m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", col, e); }
                try
                {
                    col = "USER_ACTIVE";
                    if (dt.Rows[0][col] != System.DBNull.Value)
                    {
                        // Unboxed directly as SByte, then only 1 counts as active, so 0 or any
                        // other number gives false. A stored value of another type throws and is
                        // logged, leaving Active unchanged.
                        m_UserVO.Active = (System.SByte)dt.Rows[0][col] == 1 ? true : false;
                    }
                }
                catch (Exception e) { m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", col, e); }
            }
            catch (Exception e)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", e);
            }
        }

        #endregion
    }
}
