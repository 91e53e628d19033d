/*
 * Maps rows of tbl_roles, identified by ROLE_ID and holding ROLE_NAME and ROLE_DESC, to UserRoleVO
 * objects. Static helpers query the table through GetRoles, which builds its own DataAccessLayer
 * on each call and adds a MySQL-only LIMIT clause for paging. An instance is built either from a
 * caller's VO, for Save, or from a role ID, which loads the name and description at once. Save
 * treats ROLE_NAME as unique and stores the ID returned by CreateRecord in the VO. Update and
 * Delete target ROLE_ID, and Update also refuses a name held by another role. Save and Delete log
 * and rethrow failures, while Update and the static lookups only log and return a default.
 */
using System;
using System.Data;
using System.Collections;
using SelviFen;
using PrinoVex.Archiving;
using PrinoVex.Archiving.Engine;

namespace MidaTix
{
    public class UserRoles
    {
        const string CLASS_NAME = "UserRoles";

        /// <summary>
        /// Shared by instances and static methods alike; the static constructor creates it, so
        /// static lookups can log even when no instance exists.
        /// </summary>
        private static Logger.ExceptionLogger m_ExceptionLogger;

        private SelviFen.UserRoleVO m_UserRoleVO;

        DataAccessLayer m_ObjDataAccessLayer = null;
        System.Collections.Specialized.ListDictionary m_TableFieldTypes = null;

        public UserRoleVO UserRoleVO
        {
            get { return m_UserRoleVO; }
        }

        /// <summary>
        /// Wraps a caller-built VO without reading the table. If the data layer cannot be built,
        /// the error is only logged and later calls fail inside their own catch blocks.
        /// </summary>
        public UserRoles(UserRoleVO p_UserRoleVO)
        {
            try
            {
                m_UserRoleVO = p_UserRoleVO;
                m_ObjDataAccessLayer = new PrinoVex.Archiving.Engine.DataAccessLayer(Message.ConString, Message.DBType);
                m_TableFieldTypes = m_ObjDataAccessLayer.getDataTypes("tbl_roles");
            }
            catch (Exception e)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "Constructor for new", e);
            }
        }

        /// <summary>
        /// Loads the role with RoleId. RoleID is set before getRecordDetails because its filter
        /// reads it. If no row is found, the error is only logged and RoleName and RoleDesc stay as
        /// the new VO had them, which matters for Delete's guard.
        /// </summary>
        public UserRoles(UInt64 RoleId)
        {
            try
            {
                m_UserRoleVO = new UserRoleVO();
                m_UserRoleVO.RoleID = RoleId;
                m_ObjDataAccessLayer = new PrinoVex.Archiving.Engine.DataAccessLayer(Message.ConString, Message.DBType);
                m_TableFieldTypes = m_ObjDataAccessLayer.getDataTypes("tbl_roles");
                getRecordDetails();
            }
            catch (Exception e)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "Constructor for read", e);
            }
        }

        /// <summary>
        /// Returns ROLE_ID and ROLE_NAME for every role, or null after logging if the query fails.
        /// </summary>
        public static DataTable GetRoleIDAndRoleName()
        {
            DataTable dt = null;
            try
            {
                string[] fields = { "ROLE_ID" , "ROLE_NAME"};
                dt = UserRoles.GetRoles(null, fields);
            }
            catch (Exception e)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "GetRoleIDAndRoleName", e);
            }
            return dt;
        }

        public static DataTable GetRoles(Filter[] Filters, string[] fields)
        {
            // A maximumRows of 0 means no LIMIT clause is added, so every row matching Filters
            // comes back.
            return GetRoles(Filters, fields, 0, 0);
        }

        public static DataTable GetRoles(Filter[] Filters, string[] fields, int maximumRows, UInt64 startRowIndex)
        {
            // Has no try/catch, so query errors reach the caller; each caller in this class
            // catches and logs them.
            DataTable dt = null;
            DataAccessLayer m_ObjDataAccessLayer = new PrinoVex.Archiving.Engine.DataAccessLayer(Message.ConString, Message.DBType);
            DataSet ds = new DataSet();
            System.Collections.Specialized.ListDictionary m_TableFieldTypes = m_ObjDataAccessLayer.getDataTypes("tbl_roles");
            string FilterString = m_ObjDataAccessLayer.prepareFilter(Filters, m_TableFieldTypes);
            string strLimit = null;
            // Paging applies only to MySQL; on any other store type, maximumRows and startRowIndex
            // are ignored. For startRowIndex 20 and maximumRows 10, the clause is "Limit 20, 10 ",
            // MySQL's offset-then-count form, which yields rows 21 to 30.
            if (Message.DBType == PrinoVex.Archiving.Engine.DataAccessLayer.StoreType.MySQL)
            {
                if (maximumRows != 0)
                {
                    strLimit = "Limit " + startRowIndex + ", " + maximumRows + " ";
                }
            }
            ds = m_ObjDataAccessLayer.ReadRecord("tbl_roles", fields, FilterString, null, DataAccessLayer.Order.None, strLimit);
            // Only the first table of the result is returned.
            dt = ds.Tables[0];
            return dt;
        }

        public static ArrayList GetAllRoleIDs()
        {
            // Never returns null. A failed query yields an empty list, and a row that fails to
            // convert is logged and skipped, so the list can be partial. Entries are boxed UInt64
            // values.
            ArrayList roleList = new ArrayList();
            try
            {

                string[] Fields = { "ROLE_ID" };
                DataTable dt = UserRoles.GetRoles(null, Fields);
                if (dt != null)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        try
                        {
                            // Rows whose ROLE_ID is null are skipped rather than added as 0.
                            if (!(dr["ROLE_ID"] == System.DBNull.Value))
                            {
                                UInt64 RoleID = 0;
                                // The exact-type check is needed because unboxing to UInt64 fails
                                // on other numeric types. Those are parsed from their text
                                // instead, so an Int32 7 gives "7" and then 7UL.
                                if (dr["ROLE_ID"].GetType() == typeof(UInt64))
                                {
                                    RoleID = (UInt64)dr["ROLE_ID"];
                                }
                                else
                                {
                                    RoleID = UInt64.Parse(dr["ROLE_ID"].ToString());
                                }
                                roleList.Add(RoleID);
                            }
                        }
                        catch (Exception ex)
                        {
                            m_ExceptionLogger.LogError(CLASS_NAME, "GetAllRoleIDs - For", ex);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "GetAllRoleIDs", "main", e);
            }
            return roleList;
        }

        public static UInt64 GetRoleID(string RoleName)
        {
            // Stays 0 when no role has the name, when its ROLE_ID is null or when the lookup
            // fails, so callers such as Update read 0 as "no owner".
            UInt64 RoleID = 0;
            try
            {
                Filter FltrRoleName = new Filter();
                FltrRoleName.FieldName = "ROLE_NAME";
                FltrRoleName.Operator = Operator.Equal;
                FltrRoleName.Value = RoleName;
                Filter[] Filters = null;

                Filters = new Filter[] { FltrRoleName };
                string[] Fields = { "ROLE_ID" };
                
                DataTable dt = UserRoles.GetRoles(Filters, Fields);

                if (dt != null)
                {
                    if (dt.Rows.Count > 0)
                    {
                        // If several rows share the name, only the first one returned is used.
                        DataRow dr = dt.Rows[0];
                        if (!(dr["ROLE_ID"] == System.DBNull.Value))
                        {
                            if (dr["ROLE_ID"].GetType() == typeof(UInt64))
                            {
                                RoleID = (UInt64)dr["ROLE_ID"];
                            }
                            else
                            {
                                RoleID = UInt64.Parse(dr["ROLE_ID"].ToString());
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "GetRoleID", "main", e);
            }
            return RoleID;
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

                // Uniqueness is checked by ROLE_NAME, not by ID. A lookup error makes RecordExists
                // return false, so the insert is still attempted.
                Success = RecordExists();

                if (!Success)
                {
                    UInt64 nextID = 0;
                    // CreateRecord hands back the new row's ID through nextID, and the VO takes it
                    // so that later Update or Delete calls target that row.
                    RecordCreated = m_ObjDataAccessLayer.CreateRecord("tbl_roles", keyValuePair, m_TableFieldTypes, ref nextID);
                    m_UserRoleVO.RoleID = nextID;
                }
                else
                {
                    throw new Exception("Record already exists! RoleName:'" + m_UserRoleVO.RoleName +"' ");
                }

                if (!RecordCreated) throw new Exception("Cannot create record!");
            }
            catch (Exception e)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "Save", e);
                // Rethrown after logging, so Save either returns true or throws; callers never see
                // false.
                throw;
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
                // Checks that the ID exists, and that no other role already uses the new name.
                string IdFilterString = m_ObjDataAccessLayer.prepareFilter(getPrimaryKeyFilter(), m_TableFieldTypes);
                // Matches on ROLE_ID, unlike RecordExists, which matches on the name.
                Success = m_ObjDataAccessLayer.RecordExist("tbl_roles", IdFilterString);
                // Example: renaming role 5 to a name held by role 7 gives NameOwnerID 7, which
                // differs from 5, so the update is refused. Keeping its own name gives 5 and
                // passes, and an unused name gives 0 and passes. GetRoleID also returns 0 when its
                // lookup fails, and that case passes as well.
                UInt64 NameOwnerID = GetRoleID(m_UserRoleVO.RoleName);
                if (Success && NameOwnerID != 0 && NameOwnerID != m_UserRoleVO.RoleID)
                {
                    throw new Exception("Record already exists! RoleName:'" + m_UserRoleVO.RoleName + "' ");
                }

                if (Success)
                {
                    Filter[] keyValuePair = prepareFieldValueList();

                    Filter[] PrimaryKeyFilter = getPrimaryKeyFilter();
                    string FilterString = m_ObjDataAccessLayer.prepareFilter(PrimaryKeyFilter, m_TableFieldTypes);

                    RecordUpdated = m_ObjDataAccessLayer.UpdateRecord("tbl_roles", keyValuePair, m_TableFieldTypes, FilterString);
                }
                else
                {
                    throw new Exception("Cannot find record! ID:'" + m_UserRoleVO.RoleID +"'");
                }

                if (!RecordUpdated) throw new Exception("Cannot update record! ID:'" + m_UserRoleVO.RoleID + "'");
            }
            catch (Exception e)
            {
                // Unlike Save and Delete, failures here are only logged, and the caller sees
                // false.
                m_ExceptionLogger.LogError(CLASS_NAME, "Update", e);
            }
            return RecordUpdated;
        }

        /// <summary>
        /// Deletes this instance.
        /// </summary>
        /// <returns></returns>
        public bool Delete()
        {
            bool Success = false;
            bool RecordDeleted = false;

            try
            {
                // The guard tests that RoleName is non-empty, while the delete itself matches only
                // ROLE_ID. An instance loaded by ID gets its RoleName from the row it read.
                if (!string.IsNullOrEmpty(m_UserRoleVO.RoleName))
                {
                    Filter[] PrimaryKeyFilter = getPrimaryKeyFilter();
                    string FilterString = m_ObjDataAccessLayer.prepareFilter(PrimaryKeyFilter, m_TableFieldTypes);
                    RecordDeleted = m_ObjDataAccessLayer.DeleteRecord("tbl_roles", FilterString);
                }
                else
                {
                    throw new Exception("Cannot find record! ID:'" + m_UserRoleVO.RoleID + "'");
                }

                if (!RecordDeleted) throw new Exception("Cannot delete record! ID:'" + m_UserRoleVO.RoleID + "'");
            }
            catch (Exception e)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "Delete", e);
                // Rethrown after logging, so Delete either returns true or throws.
                throw;
            }
            return RecordDeleted;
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

                // Only ROLE_NAME and ROLE_DESC are written. ROLE_ID is not among them: Save takes
                // it from CreateRecord, and Update uses it only in the filter. If reading the VO
                // throws, null is returned after logging.
                Filter Fltr_ROLE_NAME = new Filter();
                Fltr_ROLE_NAME.FieldName = "ROLE_NAME";
                Fltr_ROLE_NAME.Operator = Operator.Equal;
                Fltr_ROLE_NAME.Value = m_UserRoleVO.RoleName;

                Filter Fltr_ROLE_DESC = new Filter();
                Fltr_ROLE_DESC.FieldName = "ROLE_DESC";
                Fltr_ROLE_DESC.Operator = Operator.Equal;
                Fltr_ROLE_DESC.Value = m_UserRoleVO.RoleDesc;

                keyValuePair = new Filter[] { Fltr_ROLE_NAME, Fltr_ROLE_DESC };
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
                RecordExists = m_ObjDataAccessLayer.RecordExist("tbl_roles", FilterString);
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
            // Name equality, used by RecordExists so that Save refuses a second role with the same
            // ROLE_NAME.
            Filter Fltr_ROLE_NAME = new Filter();
            Fltr_ROLE_NAME.FieldName = "ROLE_NAME";
            Fltr_ROLE_NAME.Operator = Operator.Equal;
            Fltr_ROLE_NAME.Value = m_UserRoleVO.RoleName;

            Filter[] UniqueKeyFilter = new Filter[] { Fltr_ROLE_NAME };
            return UniqueKeyFilter;
        }

        /// <summary>
        /// Builds the field list.
        /// </summary>
        /// <returns></returns>
        private string[] buildFieldList()
        {
            string[] Fields;
            // ROLE_ID is not read back because the ID constructor already set it.
            Fields = new string[] { "ROLE_NAME" , "ROLE_DESC" };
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
                // Reads the name and description of the row with RoleID. assignValuesToProperties
                // uses only the first row of the first table.
                ds = m_ObjDataAccessLayer.ReadRecord("tbl_roles", Fields, FilterString, null, DataAccessLayer.Order.None);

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
            // Identifies the row by ROLE_ID; getRecordDetails, Update and Delete all use this
            // filter.
            Filter fltrByID = new Filter();
            fltrByID.Operator = Operator.Equal;
            fltrByID.FieldName = "ROLE_ID";
            fltrByID.Value = m_UserRoleVO.RoleID;
            Filter[] PrimaryKeyFilter = new Filter[] { fltrByID };
            return PrimaryKeyFilter;
        }

        private void assignValuesToProperties(DataTable dt)
        {
            string ColumnName;
            try
            {
                ColumnName = null;
                #region ROLE_NAME
                // Each column has its own try, so a failure on ROLE_NAME, such as a value that is
                // not a string, is logged with the column name and ROLE_DESC is still read. With
                // no matching row, Rows[0] throws in both blocks and both failures are logged.
                try
                {
                    ColumnName = "ROLE_NAME";
                    if (!(dt.Rows[0][ColumnName] == System.DBNull.Value))
                    {
                        m_UserRoleVO.RoleName = ((string)dt.Rows[0][ColumnName]);
                    }
                }
                catch (Exception ex)
                {
                    m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", ColumnName, ex);
                }
                #endregion

                #region ROLE_DESC
                try
                {
                    ColumnName = "ROLE_DESC";
                    // A DBNull description leaves RoleDesc as it was.
                    if (!(dt.Rows[0][ColumnName] == System.DBNull.Value))
                    {
                        m_UserRoleVO.RoleDesc = ((string)dt.Rows[0][ColumnName]);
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
        static UserRoles()
        {
            m_ExceptionLogger = new Logger.ExceptionLogger(CLASS_NAME);
        }
    }
}
