/*
 * Reads, inserts, updates and deletes download-link rows of tbl_prod_ver_lic_url through a
 * DataAccessLayer, describing every condition or column value as a Filter that prepareFilter turns
 * into a WHERE clause. The static GetVersionLinks overloads query the view v_tbl_prod_ver_lic_url,
 * and GetLinkID narrows that query by version, licence type and BIT to one LINK_ID. An instance
 * holds one ProductVersionLinkVO plus a DataAccessLayer and the table's field types, all set up by
 * a constructor and shared by every instance method. Save inserts one row for each non-empty link
 * property of the VO, writing LIC_TYPE_ID as 1, 2 or 3 and BIT as either the VO's Bit or 64, while
 * Update and Delete address a single row by LINK_ID. Errors go to a static ExceptionLogger created
 * by the static constructor.
 */
using System;
using System.Data;
using PrinoVex.Archiving.Engine;
using SelviFen;
using System.Collections.Specialized;
using Logger;

namespace MidaTix
{
    /// <summary>
    /// Data access for rows of tbl_prod_ver_lic_url. Each row holds one download URL, keyed by
    /// LINK_ID, and is unique per version, licence type and BIT. An instance wraps a single
    /// ProductVersionLinkVO and a connection built from SelviFen.Message settings.
    /// </summary>
    public class ProductVersionLinks
    {
        /// <summary>
        /// Passed as the first argument of every LogError call and to the logger's own constructor,
        /// so all entries from this class carry the same source label.
        /// </summary>
        private const string CLASS_NAME = "ProductVersionLinks";
        /// <summary>
        /// Static and readonly, so it is assigned only by the static constructor at the end of the
        /// class; static methods such as GetLinkID log through it as well as instance methods.
        /// </summary>
        private static readonly Logger.ExceptionLogger m_ExceptionLogger;

        /// <summary>
        /// Every filter builder reads from this VO, and each Save helper writes the new LINK_ID
        /// back into it.
        /// </summary>
        private ProductVersionLinkVO m_ProductVersionLinkVO;
        public ProductVersionLinkVO ProductVersionLinkVO
        {
            get
            {
                return this.m_ProductVersionLinkVO;
            }
        }

        /// <summary>
        /// Built in a constructor and used by every instance method; if construction fails it stays
        /// null and later calls fail inside their own try blocks.
        /// </summary>
        private DataAccessLayer m_ObjDataAccessLayer;
        /// <summary>
        /// Column type map from getDataTypes, handed to prepareFilter, CreateRecord and
        /// UpdateRecord so each value can be typed for its column.
        /// </summary>
        private ListDictionary m_TableFieldTypes;

        /// <summary>
        /// Constructor for a row not yet stored: it reads nothing from the database, so the caller
        /// fills the VO and then calls Save.
        /// </summary>
        public ProductVersionLinks(ProductVersionLinkVO p_ProductVersionLinkVO)
        {
            // Nulled before the try so that a failure partway through leaves both fields in a
            // known state.
            m_ObjDataAccessLayer = null;
            m_TableFieldTypes = null;
            try
            {
                m_ProductVersionLinkVO = p_ProductVersionLinkVO;
                m_ObjDataAccessLayer = new DataAccessLayer(Message.ConString, Message.DBType);
                m_TableFieldTypes = m_ObjDataAccessLayer.getDataTypes("tbl_prod_ver_lic_url");
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, so construction never throws and the
                // caller gets an object whose data access fields may be null.
                m_ExceptionLogger.LogError(CLASS_NAME, "Constructor for new", ex);
            }
        }

        /// <summary>
        /// Constructor for an existing row: it builds a fresh VO holding only LinkID and then loads
        /// the other columns from the database.
        /// </summary>
        public ProductVersionLinks(ulong LinkID)
        {
            m_ObjDataAccessLayer = null;
            m_TableFieldTypes = null;
            try
            {
                m_ProductVersionLinkVO = new ProductVersionLinkVO();
                m_ProductVersionLinkVO.LinkID = LinkID;
                m_ObjDataAccessLayer = new DataAccessLayer(Message.ConString, Message.DBType);
                m_TableFieldTypes = m_ObjDataAccessLayer.getDataTypes("tbl_prod_ver_lic_url");
                // Must run last, since it needs the data access layer, the field types and LinkID.
                // If no row matches, each column read in assignValuesToProperties fails on Rows[0]
                // and is logged, leaving the VO with only LinkID set.
                getRecordDetails();
            }
            catch (Exception ex)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "Constructor for read", ex);
            }
        }

        /// <summary>
        /// Passes 0 for maximumRows, which the paging check below treats as no limit.
        /// </summary>
        public static DataTable GetVersionLinks(Filter[] Filters, string[] fields)
        {
            return ProductVersionLinks.GetVersionLinks(Filters, fields, 0, 0);
        }

        /// <summary>
        /// Queries the view with the given filters and columns; on MySQL a non-zero maximumRows
        /// adds a LIMIT clause. It has no try/catch, so errors from the data access layer reach the
        /// caller.
        /// </summary>
        public static DataTable GetVersionLinks(Filter[] Filters, string[] fields, Int32 maximumRows, UInt64 startRowIndex)
        {
            DataTable dt = null;
            DataAccessLayer ObjDataAccessLayer = new DataAccessLayer(Message.ConString, Message.DBType);
            DataSet dsInq = new DataSet();

            // Field types come from the base table, not the view, so filters are typed by the
            // table's columns.
            ListDictionary TableFieldTypes = ObjDataAccessLayer.getDataTypes("tbl_prod_ver_lic_url");

            string strwhereClause = ObjDataAccessLayer.prepareFilter(Filters, TableFieldTypes);
            string strRowCount = null;
            // Paging applies only to the MySQL store type; other types pass a null row-count
            // clause and get every matching row. Example: startRowIndex 20 and maximumRows 10 give
            // "Limit 20, 10 ", which skips 20 rows and returns the next 10.
            if (Message.DBType == DataAccessLayer.StoreType.MySQL)
            {
                if (maximumRows != 0)
                {
                    strRowCount = "Limit " + startRowIndex + ", " + maximumRows + " ";
                }
            }
            string linkTable = "v_tbl_prod_ver_lic_url";
            // No order column is passed (null), so the Ascending flag is given without a column to
            // sort on.
            dsInq = ObjDataAccessLayer.ReadRecord(linkTable, fields, strwhereClause, null, DataAccessLayer.Order.Ascending, strRowCount);
            // The first table of the result set holds the rows; a query that matches nothing gives
            // an empty table rather than null.
            dt = dsInq.Tables[0];
            return dt;
        }

        /// <summary>
        /// Returns the LINK_ID for one version, licence type and BIT, or 0 when no row matches, the
        /// value is DBNull, or any step throws, so 0 also stands for failure. If several rows
        /// match, the first one is used.
        /// </summary>
        public static UInt64 GetLinkID(UInt64 VersionID, UInt64 LicTypeID, SByte LicBit)
        {
            UInt64 LinkID = 0;
            try
            {
                Filter VersionIDFilter = new Filter();
                VersionIDFilter.FieldName = "VERSION_ID";
                VersionIDFilter.Operator = Operator.Equal;
                VersionIDFilter.Value = VersionID;

                Filter LicTypeIDFilter = new Filter();
                LicTypeIDFilter.FieldName = "LIC_TYPE_ID";
                LicTypeIDFilter.Operator = Operator.Equal;
                LicTypeIDFilter.Value = LicTypeID;

                Filter BitFilter = new Filter();
                BitFilter.FieldName = "BIT";
                BitFilter.Operator = Operator.Equal;
                BitFilter.Value = LicBit;

                // The three equality filters are passed together as the search key, the same
                // triple getUniqueKeyFilter builds for RecordExists.
                Filter[] Filters = {VersionIDFilter, LicTypeIDFilter, BitFilter};
                // Only LINK_ID is requested, since nothing else is read from the row.
                string[] fields = {"LINK_ID"};
                DataTable dtLinks = ProductVersionLinks.GetVersionLinks(Filters, fields);
                if (dtLinks != null)
                {
                    if (dtLinks.Rows.Count > 0)
                    {
                        DataRow dr = dtLinks.Rows[0];
                        if (dr["LINK_ID"] != DBNull.Value)
                        {
                            // A value that already comes back as UInt64 is cast directly; any
                            // other type is converted through its string form, and a negative or
                            // non-numeric value makes Parse throw, which is logged and leaves
                            // LinkID at 0.
                            if (dr["LINK_ID"].GetType() == typeof(UInt64))
                            {
                                LinkID = (UInt64)dr["LINK_ID"];
                            }
                            else
                            {
                                LinkID = UInt64.Parse(dr["LINK_ID"].ToString());
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Logged under the label "GetVersionID" with the section "main".
                m_ExceptionLogger.LogError(CLASS_NAME, "GetVersionID", "main", ex);
            }
            return LinkID;
        }

        /// <summary>
        /// Returns LIC_TYPE_ID, DOWNLOAD_URL and BIT for every link of one version; an empty table
        /// means no links, while null means the query threw, so callers must check for both.
        /// </summary>
        public static DataTable GetVersionLinks(UInt64 VersionID)
        {
            DataTable dtLic = null;
            try
            {
                Filter[] Filters = { new Filter { FieldName = "VERSION_ID", Operator = Operator.Equal, Value = VersionID } };
                string[] fields = { "LIC_TYPE_ID", "DOWNLOAD_URL", "BIT" };
                dtLic = ProductVersionLinks.GetVersionLinks(Filters, fields);
            }
            catch
            {
                return null;
            }
            return dtLic;
        }

        #region " ---------------------------------------------- Save() -----------------------------------------------"
        /// <summary>
        /// This function saves record to database based on ID and method parameters
        /// </summary>
        /// <returns></returns>
        private Boolean SavePersonalLicenseLnk()
        {
            // RecordSaved receives the duplicate check and IsOperationSuccess the insert result;
            // both start false so any path that skips the insert reports failure.
            Boolean RecordSaved = false;
            Boolean IsOperationSuccess = false;
            try
            {
                Filter[] Filters = preparePersonalLicFieldValueList();
                // The duplicate check reads LicTypeID, VersionID and Bit from the VO through
                // getUniqueKeyFilter, not the LIC_TYPE_ID and BIT values in Filters above.
                RecordSaved = RecordExists();
                if (RecordSaved == false)
                {
                    UInt64 Identity = 0;
                    // CreateRecord fills Identity through the ref argument; it is copied into
                    // LinkID, so after Save runs several helpers LinkID holds the id of the last
                    // row inserted.
                    IsOperationSuccess = m_ObjDataAccessLayer.CreateRecord("tbl_prod_ver_lic_url", Filters, m_TableFieldTypes, ref Identity);
                    m_ProductVersionLinkVO.LinkID = Identity;
                }
                else
                {
                    // Thrown inside the try so the catch below logs it before rethrowing; Save
                    // then logs it again and stops, so links later in Save's order are not
                    // written.
                    throw new Exception("Record already exists! LicenseType:'" + m_ProductVersionLinkVO.LicTypeID + "' in this product version:'" + m_ProductVersionLinkVO.VersionID + "'");
                }

                if (IsOperationSuccess == false)
                {
                    throw new Exception("Cannot create record!");
                }
            }
            catch (Exception ex)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "SavePersonalLicenseLnk", ex);
                // A bare throw rethrows while keeping the original stack trace.
                throw;
            }
            return IsOperationSuccess;
        }

        /// <summary>
        /// Same steps as SavePersonalLicenseLnk, using the 64 field list, so the row gets
        /// LIC_TYPE_ID 1 and BIT 64.
        /// </summary>
        private Boolean SavePersonalLicense64Lnk()
        {
            Boolean RecordSaved = false;
            Boolean IsOperationSuccess = false;
            try
            {
                Filter[] Filters = preparePersonalLic64FieldValueList();
                RecordSaved = RecordExists();
                if (RecordSaved == false)
                {
                    UInt64 Identity = 0;
                    IsOperationSuccess = m_ObjDataAccessLayer.CreateRecord("tbl_prod_ver_lic_url", Filters, m_TableFieldTypes, ref Identity);
                    m_ProductVersionLinkVO.LinkID = Identity;
                }
                else
                {
                    throw new Exception("Record already exists! LicenseType:'" + m_ProductVersionLinkVO.LicTypeID + "' in this product version:'" + m_ProductVersionLinkVO.VersionID + "'");
                }

                if (IsOperationSuccess == false)
                {
                    throw new Exception("Cannot create record!");
                }
            }
            catch (Exception ex)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "SavePersonalLicense64Lnk", ex);
                throw;
            }
            return IsOperationSuccess;
        }

        /// <summary>
        /// Same steps as SavePersonalLicenseLnk, using the business field list with LIC_TYPE_ID 2
        /// and the VO's Bit.
        /// </summary>
        private Boolean SaveBusinessLicenseLnk()
        {
            Boolean RecordSaved = false;
            Boolean IsOperationSuccess = false;
            try
            {
                Filter[] Filters = prepareBusinessLicFieldValueList();
                RecordSaved = RecordExists();
                if (RecordSaved == false)
                {
                    UInt64 Identity = 0;
                    IsOperationSuccess = m_ObjDataAccessLayer.CreateRecord("tbl_prod_ver_lic_url", Filters, m_TableFieldTypes, ref Identity);
                    m_ProductVersionLinkVO.LinkID = Identity;
                }
                else
                {
                    throw new Exception("Record already exists! LicenseType:'" + m_ProductVersionLinkVO.LicTypeID + "' in this product version:'" + m_ProductVersionLinkVO.VersionID + "'");
                }

                if (IsOperationSuccess == false)
                {
                    throw new Exception("Cannot create record!");
                }
            }
            catch (Exception ex)
            {
                // Logged under the label "Save", so entries from this helper look like Save's own
                // in the log.
                m_ExceptionLogger.LogError(CLASS_NAME, "Save", ex);
                throw;
            }
            return IsOperationSuccess;
        }

        /// <summary>
        /// Same steps as SavePersonalLicenseLnk, using the business 64 field list with LIC_TYPE_ID
        /// 2 and BIT 64.
        /// </summary>
        private Boolean SaveBusinessLicense64Lnk()
        {
            Boolean RecordSaved = false;
            Boolean IsOperationSuccess = false;
            try
            {
                Filter[] Filters = prepareBusinessLic64FieldValueList();
                RecordSaved = RecordExists();
                if (RecordSaved == false)
                {
                    UInt64 Identity = 0;
                    IsOperationSuccess = m_ObjDataAccessLayer.CreateRecord("tbl_prod_ver_lic_url", Filters, m_TableFieldTypes, ref Identity);
                    m_ProductVersionLinkVO.LinkID = Identity;
                }
                else
                {
                    throw new Exception("Record already exists! LicenseType:'" + m_ProductVersionLinkVO.LicTypeID + "' in this product version:'" + m_ProductVersionLinkVO.VersionID + "'");
                }

                if (IsOperationSuccess == false)
                {
                    throw new Exception("Cannot create record!");
                }
            }
            catch (Exception ex)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "SaveBusinessLicense64Lnk", ex);
                throw;
            }
            return IsOperationSuccess;
        }

        /// <summary>
        /// Same steps as SavePersonalLicenseLnk, using the enterprise field list with LIC_TYPE_ID 3
        /// and the VO's Bit.
        /// </summary>
        private Boolean SaveEnterpriseLicenseLnk()
        {
            Boolean RecordSaved = false;
            Boolean IsOperationSuccess = false;
            try
            {
                Filter[] Filters = prepareEnterpriseLicFieldValueList();
                RecordSaved = RecordExists();
                if (RecordSaved == false)
                {
                    UInt64 Identity = 0;
                    IsOperationSuccess = m_ObjDataAccessLayer.CreateRecord("tbl_prod_ver_lic_url", Filters, m_TableFieldTypes, ref Identity);
                    m_ProductVersionLinkVO.LinkID = Identity;
                }
                else
                {
                    throw new Exception("Record already exists! LicenseType:'" + m_ProductVersionLinkVO.LicTypeID + "' in this product version:'" + m_ProductVersionLinkVO.VersionID + "'");
                }

                if (IsOperationSuccess == false)
                {
                    throw new Exception("Cannot create record!");
                }
            }
            catch (Exception ex)
            {
                // Like the business helper, this logs under "Save" rather than its own name.
                m_ExceptionLogger.LogError(CLASS_NAME, "Save", ex);
                throw;
            }
            return IsOperationSuccess;
        }

        /// <summary>
        /// Same steps as SavePersonalLicenseLnk, using the enterprise 64 field list with
        /// LIC_TYPE_ID 3 and BIT 64.
        /// </summary>
        private Boolean SaveEnterpriseLicense64Lnk()
        {
            Boolean RecordSaved = false;
            Boolean IsOperationSuccess = false;
            try
            {
                Filter[] Filters = prepareEnterpriseLic64FieldValueList();
                RecordSaved = RecordExists();
                if (RecordSaved == false)
                {
                    UInt64 Identity = 0;
                    IsOperationSuccess = m_ObjDataAccessLayer.CreateRecord("tbl_prod_ver_lic_url", Filters, m_TableFieldTypes, ref Identity);
                    m_ProductVersionLinkVO.LinkID = Identity;
                }
                else
                {
                    throw new Exception("Record already exists! LicenseType:'" + m_ProductVersionLinkVO.LicTypeID + "' in this product version:'" + m_ProductVersionLinkVO.VersionID + "'");
                }

                if (IsOperationSuccess == false)
                {
                    throw new Exception("Cannot create record!");
                }
            }
            catch (Exception ex)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "SaveEnterpriseLicense64Lnk", ex);
                throw;
            }
            return IsOperationSuccess;
        }

        /// <summary>
        /// This function saves record to database based on ID and method parameters
        /// </summary>
        /// <returns></returns>
        public Boolean Save()
        {
            Boolean RecordSaved = false;
            Boolean IsOperationSuccess = false;
            try
            {
                // Links are saved in a fixed order: personal, business and enterprise, then their
                // 64 variants, and each is saved only when its string is neither null nor empty.
                if (!String.IsNullOrEmpty(m_ProductVersionLinkVO.PersonalLicLnk))
                {
                    // Only the two personal helpers set the return value; the business and
                    // enterprise results are discarded. Save therefore returns false when only
                    // business or enterprise links are set, even though rows were inserted, and a
                    // failing helper throws rather than returning false.
                    IsOperationSuccess = SavePersonalLicenseLnk();
                }
                if (!String.IsNullOrEmpty(m_ProductVersionLinkVO.BusinessLicLnk))
                {
                    SaveBusinessLicenseLnk();
                }
                if (!String.IsNullOrEmpty(m_ProductVersionLinkVO.EnterpriseLicLnk))
                {
                    SaveEnterpriseLicenseLnk();
                }
                if (!String.IsNullOrEmpty(m_ProductVersionLinkVO.PersonalLicLnk64))
                {
                    IsOperationSuccess = SavePersonalLicense64Lnk();
                }
                if (!String.IsNullOrEmpty(m_ProductVersionLinkVO.BusinessLicLnk64))
                {
                    SaveBusinessLicense64Lnk();
                }
                if (!String.IsNullOrEmpty(m_ProductVersionLinkVO.EnterpriseLicLnk64))
                {
                    SaveEnterpriseLicense64Lnk();
                }
            }
            catch (Exception ex)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "Save", ex);
                // Rows inserted by earlier helpers are not removed when a later one throws; the
                // exception is logged here and passed on.
                throw;
            }
            return IsOperationSuccess;
        }
        #endregion

        #region " ---------------------------------------------- Update() -----------------------------------------------"

        /// <summary>
        /// This function update the record with the specified id
        /// </summary>
        /// <returns></returns>
        public Boolean Update()
        {
            // Update needs an existing row matching the VO's LicTypeID, VersionID and Bit. It then
            // writes the VO's field values to the row whose LINK_ID equals the VO's LinkID.
            Boolean RecordSaved = false;
            Boolean IsOperationSuccess = false;
            try
            {
                RecordSaved = RecordExists();
                if (RecordSaved == true)
                {
                    // The field values come from prepareFieldValueList, which sets no LIC_TYPE_ID
                    // or BIT, so Update leaves those columns as they are.
                    Filter[] Filters = prepareFieldValueList();
                    Filter[] keyFilters = getPrimaryKeyFilter();
                    // The WHERE clause uses LINK_ID alone, while the existence check above used
                    // the unique key triple.
                    string strwhereClause = m_ObjDataAccessLayer.prepareFilter(keyFilters, m_TableFieldTypes);
                    IsOperationSuccess = m_ObjDataAccessLayer.UpdateRecord("tbl_prod_ver_lic_url", Filters, m_TableFieldTypes, strwhereClause);
                }
                else
                {
                    throw new Exception("Cannot find record! ID:'" + m_ProductVersionLinkVO.LinkID + "'");
                }
                if (IsOperationSuccess == false)
                {
                    throw new Exception("Cannot update record! ID:'" + m_ProductVersionLinkVO.LinkID + "'");
                }
            }
            catch (Exception ex)
            {
                // Unlike Save and Delete, Update logs and swallows errors, so failure shows only
                // as a false return value.
                m_ExceptionLogger.LogError(CLASS_NAME, "Update", ex);
            }
            return IsOperationSuccess;
        }
        #endregion

        #region " -------------------------------------------------- Delete() ----------------------------------------------"

        /// <summary>
        /// Deletes the row whose LINK_ID equals the VO's LinkID and returns true; any failure is
        /// logged and rethrown.
        /// </summary>
        public Boolean Delete()
        {
            Boolean RecordRemoved = false;
            try
            {
                // A non-empty DownloadLink is required before deleting. The read constructor sets
                // it from DOWNLOAD_URL, while an object made with the other constructor depends on
                // what the caller set.
                if (!String.IsNullOrEmpty(m_ProductVersionLinkVO.DownloadLink))
                {
                    Filter[] Filters = getPrimaryKeyFilter();
                    string strwhereClause = m_ObjDataAccessLayer.prepareFilter(Filters, m_TableFieldTypes);
                    RecordRemoved = m_ObjDataAccessLayer.DeleteRecord("tbl_prod_ver_lic_url", strwhereClause);
                }
                else
                {
                    throw new Exception("Cannot find record! ID:'" + m_ProductVersionLinkVO.LinkID + "'");
                }

                if (RecordRemoved == false)
                {
                    throw new Exception("Cannot delete record! ID:'" + m_ProductVersionLinkVO.LinkID + "'");
                }
            }
            catch (Exception ex)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "Delete", ex);
                throw;
            }
            return RecordRemoved;
        }
        #endregion

        #region " -------------------------------------------------- preparePersonalLicFieldValueList() ----------------------------------------------"

        /// <summary>
        /// This function prepares FilterCollection for all fields to be updated/inserted and used for parameters
        /// </summary>
        /// <returns></returns>
        private Filter[] preparePersonalLicFieldValueList()
        {
            // Builds the column/value list for inserting the personal link; the Filter type serves
            // here as a column/value pair for CreateRecord instead of a search condition.
            try
            {
                Filter verFilter = new Filter();
                verFilter.FieldName = "VERSION_ID";
                verFilter.Operator = Operator.Equal;
                verFilter.Value = m_ProductVersionLinkVO.VersionID;

                Filter typFilter = new Filter();
                typFilter.FieldName = "LIC_TYPE_ID";
                typFilter.Operator = Operator.Equal;
                // The UL suffix makes the value a UInt64, the same type GetLinkID and
                // assignValuesToProperties use for LIC_TYPE_ID.
                typFilter.Value = 1UL;

                Filter link = new Filter();
                link.FieldName = "DOWNLOAD_URL";
                link.Operator = Operator.Equal;
                link.Value = m_ProductVersionLinkVO.PersonalLicLnk;

                Filter bitFilter = new Filter();
                bitFilter.FieldName = "BIT";
                bitFilter.Operator = Operator.Equal;
                // BIT comes from the VO here; the 64 helpers store their links with BIT 64.
                bitFilter.Value = m_ProductVersionLinkVO.Bit;

                Filter[] Filters = { verFilter, typFilter, link, bitFilter };
                return Filters;
            }
            catch (Exception ex)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "preparePersonalLicFieldValueList", ex);
                // On error this returns null, and the calling Save helper passes that null on to
                // CreateRecord.
                return null;
            }
        }

        /// <summary>
        /// Same columns as the personal list, but the URL comes from PersonalLicLnk64 and BIT is
        /// fixed.
        /// </summary>
        private Filter[] preparePersonalLic64FieldValueList()
        {
            try
            {
                Filter verFilter = new Filter();
                verFilter.FieldName = "VERSION_ID";
                verFilter.Operator = Operator.Equal;
                verFilter.Value = m_ProductVersionLinkVO.VersionID;

                Filter typFilter = new Filter();
                typFilter.FieldName = "LIC_TYPE_ID";
                typFilter.Operator = Operator.Equal;
                typFilter.Value = 1UL;

                Filter link = new Filter();
                link.FieldName = "DOWNLOAD_URL";
                link.Operator = Operator.Equal;
                link.Value = m_ProductVersionLinkVO.PersonalLicLnk64;

                Filter bitFilter = new Filter();
                bitFilter.FieldName = "BIT";
                bitFilter.Operator = Operator.Equal;
                // Cast to sbyte so the value has the same SByte type as the VO's Bit and as what
                // assignValuesToProperties reads back.
                bitFilter.Value = (sbyte)64;

                Filter[] Filters = { verFilter, typFilter, link, bitFilter };
                return Filters;
            }
            catch (Exception ex)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "preparePersonalLic64FieldValueList", ex);
                return null;
            }
        }

        #endregion

        #region " -------------------------------------------------- prepareBusinessLicFieldValueList() ----------------------------------------------"

        /// <summary>
        /// This function prepares FilterCollection for all fields to be updated/inserted and used for parameters
        /// </summary>
        /// <returns></returns>
        private Filter[] prepareBusinessLicFieldValueList()
        {
            // Column/value list for the business link: the VO's version, LIC_TYPE_ID 2,
            // BusinessLicLnk and the VO's Bit.
            try
            {
                Filter verFilter = new Filter();
                verFilter.FieldName = "VERSION_ID";
                verFilter.Operator = Operator.Equal;
                verFilter.Value = m_ProductVersionLinkVO.VersionID;

                Filter typFilter = new Filter();
                typFilter.FieldName = "LIC_TYPE_ID";
                typFilter.Operator = Operator.Equal;
                // Written as UInt64 like the other LIC_TYPE_ID constants.
                typFilter.Value = 2UL;

                Filter link = new Filter();
                link.FieldName = "DOWNLOAD_URL";
                link.Operator = Operator.Equal;
                link.Value = m_ProductVersionLinkVO.BusinessLicLnk;

                Filter bitFilter = new Filter();
                bitFilter.FieldName = "BIT";
                bitFilter.Operator = Operator.Equal;
                bitFilter.Value = m_ProductVersionLinkVO.Bit;

                Filter[] Filters = { verFilter, typFilter, link, bitFilter };
                return Filters;
            }
            catch (Exception ex)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "prepareBusinessLicFieldValueList", ex);
                return null;
            }
        }

        private Filter[] prepareBusinessLic64FieldValueList()
        {
            // Business 64 variant: LIC_TYPE_ID 2, the URL from BusinessLicLnk64 and BIT fixed at
            // 64 as an sbyte.
            try
            {
                Filter verFilter = new Filter();
                verFilter.FieldName = "VERSION_ID";
                verFilter.Operator = Operator.Equal;
                verFilter.Value = m_ProductVersionLinkVO.VersionID;

                Filter typFilter = new Filter();
                typFilter.FieldName = "LIC_TYPE_ID";
                typFilter.Operator = Operator.Equal;
                typFilter.Value = 2UL;

                Filter link = new Filter();
                link.FieldName = "DOWNLOAD_URL";
                link.Operator = Operator.Equal;
                link.Value = m_ProductVersionLinkVO.BusinessLicLnk64;

                Filter bitFilter = new Filter();
                bitFilter.FieldName = "BIT";
                bitFilter.Operator = Operator.Equal;
                bitFilter.Value = (sbyte)64;

                Filter[] Filters = { verFilter, typFilter, link, bitFilter };
                return Filters;
            }
            catch (Exception ex)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "prepareBusinessLic64FieldValueList", ex);
                return null;
            }
        }

        #endregion

        #region " -------------------------------------------------- prepareEnterpriseLicFieldValueList() ----------------------------------------------"

        /// <summary>
        /// This function prepares FilterCollection for all fields to be updated/inserted and used for parameters
        /// </summary>
        /// <returns></returns>
        private Filter[] prepareEnterpriseLicFieldValueList()
        {
            // Column/value list for the enterprise link: the VO's version, LIC_TYPE_ID 3,
            // EnterpriseLicLnk and the VO's Bit.
            try
            {
                Filter verFilter = new Filter();
                verFilter.FieldName = "VERSION_ID";
                verFilter.Operator = Operator.Equal;
                verFilter.Value = m_ProductVersionLinkVO.VersionID;

                Filter typFilter = new Filter();
                typFilter.FieldName = "LIC_TYPE_ID";
                typFilter.Operator = Operator.Equal;
                typFilter.Value = 3UL;

                Filter link = new Filter();
                link.FieldName = "DOWNLOAD_URL";
                link.Operator = Operator.Equal;
                link.Value = m_ProductVersionLinkVO.EnterpriseLicLnk;

                Filter bitFilter = new Filter();
                bitFilter.FieldName = "BIT";
                bitFilter.Operator = Operator.Equal;
                bitFilter.Value = m_ProductVersionLinkVO.Bit;

                Filter[] Filters = { verFilter, typFilter, link, bitFilter };
                return Filters;
            }
            catch (Exception ex)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "prepareEnterpriseLicFieldValueList", ex);
                return null;
            }
        }
        private Filter[] prepareEnterpriseLic64FieldValueList()
        {
            // Enterprise 64 variant: LIC_TYPE_ID 3, the URL from EnterpriseLicLnk64 and BIT fixed
            // at 64 as an sbyte.
            try
            {
                Filter verFilter = new Filter();
                verFilter.FieldName = "VERSION_ID";
                verFilter.Operator = Operator.Equal;
                verFilter.Value = m_ProductVersionLinkVO.VersionID;

                Filter typFilter = new Filter();
                typFilter.FieldName = "LIC_TYPE_ID";
                typFilter.Operator = Operator.Equal;
                typFilter.Value = 3UL;

                Filter link = new Filter();
                link.FieldName = "DOWNLOAD_URL";
                link.Operator = Operator.Equal;
                link.Value = m_ProductVersionLinkVO.EnterpriseLicLnk64;

                Filter bitFilter = new Filter();
                bitFilter.FieldName = "BIT";
                bitFilter.Operator = Operator.Equal;
                bitFilter.Value = (sbyte)64;

                Filter[] Filters = { verFilter, typFilter, link, bitFilter };
                return Filters;
            }
            catch (Exception ex)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "prepareEnterpriseLic64FieldValueList", ex);
                return null;
            }
        }

        private Filter[] prepareFieldValueList()
        {
            // Builds the SET list for Update from the VO: VERSION_ID plus three link columns
            // filled from the business, enterprise and personal link properties.
            try
            {
                Filter verFilter = new Filter();
                verFilter.FieldName = "VERSION_ID";
                verFilter.Operator = Operator.Equal;
                verFilter.Value = m_ProductVersionLinkVO.VersionID;

                Filter link = new Filter();
                link.FieldName = "BUS_LIC_LNK";
                link.Operator = Operator.Equal;
                link.Value = m_ProductVersionLinkVO.BusinessLicLnk;

                Filter ent = new Filter();
                ent.FieldName = "ENT_LIC_LNK";
                ent.Operator = Operator.Equal;
                ent.Value = m_ProductVersionLinkVO.EnterpriseLicLnk;

                Filter per = new Filter();
                per.FieldName = "PER_LIC_LNK";
                per.Operator = Operator.Equal;
                per.Value = m_ProductVersionLinkVO.PersonalLicLnk;

                Filter[] Filters = { verFilter, link, ent, per };
                return Filters;
            }
            catch (Exception ex)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "prepareFieldValueList", ex);
                // A null return reaches UpdateRecord unchanged; the error is logged here.
                return null;
            }
        }

        #endregion

        #region " -------------------------------------------------- RecordExists() ----------------------------------------------"

        /// <summary>
        /// This function checks record exists with similar key information
        /// </summary>
        /// <returns></returns>
        private Boolean RecordExists()
        {
            // Any error gives false. For the Save helpers false means go ahead and insert, while
            // for Update it leads to the not-found exception.
            Boolean IsRecordExists = false;
            try
            {
                Filter[] Filters = getUniqueKeyFilter();
                string strwhereClause = m_ObjDataAccessLayer.prepareFilter(Filters, m_TableFieldTypes);
                IsRecordExists = m_ObjDataAccessLayer.RecordExist("tbl_prod_ver_lic_url", strwhereClause);
            }
            catch (Exception ex)
            {
                IsRecordExists = false;
                m_ExceptionLogger.LogError(CLASS_NAME, "RecordExists", ex);
            }
            return IsRecordExists;
        }
        #endregion

        #region " -------------------------------------------------- getUniqueKeyFilter() ----------------------------------------------"

        /// <summary>
        /// This function returns unique SQL filter condition to be used as our unique key
        /// </summary>
        /// <returns></returns>
        private Filter[] getUniqueKeyFilter()
        {
            // Unique key of a link row: licence type, version and BIT, all from the VO. GetLinkID
            // searches with the same three columns.
            Filter typFilter = new Filter();
            typFilter.FieldName = "LIC_TYPE_ID";
            typFilter.Operator = Operator.Equal;
            typFilter.Value = m_ProductVersionLinkVO.LicTypeID;

            Filter verFilter = new Filter();
            verFilter.FieldName = "VERSION_ID";
            verFilter.Operator = Operator.Equal;
            verFilter.Value = m_ProductVersionLinkVO.VersionID;

            Filter bitFilter = new Filter();
            bitFilter.FieldName = "BIT";
            bitFilter.Operator = Operator.Equal;
            bitFilter.Value = m_ProductVersionLinkVO.Bit;

            Filter[] Filters = { typFilter, verFilter, bitFilter};
            return Filters;
        }
        #endregion

        #region " -------------------------------------------------- buildFieldList() ----------------------------------------------"

        /// <summary>
        /// This function builds list of fields which to be fetched in Select statement
        /// </summary>
        /// <returns></returns>
        private string[] buildFieldList()
        {
            // LINK_ID is left out because it is already known from the primary key filter used for
            // the read.
            string[] fields = { "VERSION_ID", "LIC_TYPE_ID", "DOWNLOAD_URL", "BIT" };
            return fields;
        }
        #endregion

        #region " -------------------------------------------------- getRecordDetails() ----------------------------------------------"

        /// <summary>
        /// This function gets record details from database and assigns to properties 
        /// </summary>
        private void getRecordDetails()
        {
            // Reads the row with the VO's LinkID and copies its columns into the VO.
            DataSet dtInq = new DataSet();
            try
            {
                string[] fields = buildFieldList();
                Filter[] Filters = getPrimaryKeyFilter();
                string strwhereClause = m_ObjDataAccessLayer.prepareFilter(Filters, m_TableFieldTypes);
                dtInq = m_ObjDataAccessLayer.ReadRecord("tbl_prod_ver_lic_url", fields, strwhereClause, null, DataAccessLayer.Order.Ascending);
                // Only the first table is used, and assignValuesToProperties reads only its first
                // row.
                DataTable dt = dtInq.Tables[0];
                assignValuesToProperties(dt);
            }
            catch (Exception ex)
            {
                // A failed read is logged and swallowed, so the read constructor still completes
                // with a partly filled VO.
                m_ExceptionLogger.LogError(CLASS_NAME, "getRecordDetails", ex);
            }
        }
        #endregion

        #region " -------------------------------------------------- getPrimaryKeyFilter() ----------------------------------------------"


        /// <summary>
        /// This function returns SQL filter condition to be used as our primary key
        /// </summary>
        /// <returns></returns>
        private Filter[] getPrimaryKeyFilter()
        {
            Filter Filter = new Filter();
            Filter.FieldName = "LINK_ID";
            Filter.Operator = Operator.Equal;
            Filter.Value = m_ProductVersionLinkVO.LinkID;
            Filter[] Filters = { Filter };
            return Filters;
        }
        #endregion

        #region " -------------------------------------------------- assignValuesToProperties() ----------------------------------------------"

        /// <summary>
        /// This function assign properties with corresponsding database table colum/row value
        /// </summary>
        /// <param name="dt"></param>
        private void assignValuesToProperties(DataTable dt)
        {
            // Holds the column being read so each inner catch can log which column failed.
            string colName = null;
            try
            {
                // Each column has its own try, so a bad or missing value in one column still lets
                // the others be assigned.
                try
                {
                    colName = "VERSION_ID";
                    if (dt.Rows[0][colName] != DBNull.Value)
                    {
                        // A UInt64 value is cast directly; any other type is converted through its
                        // string form, so an Int64 value of 42 becomes "42" and then 42UL.
                        if (dt.Rows[0][colName].GetType() == typeof(UInt64))
                        {
                            m_ProductVersionLinkVO.VersionID = (UInt64)dt.Rows[0][colName];
                        }
                        else
                        {
                            m_ProductVersionLinkVO.VersionID = UInt64.Parse(dt.Rows[0][colName].ToString());
                        }
                    }
                }
                catch (Exception C) { m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", colName, C); }
                try
                {
                    colName = "LIC_TYPE_ID";
                    if (dt.Rows[0][colName] != DBNull.Value)
                    {
                        // Same cast-or-parse handling as VERSION_ID, applied to the licence type.
                        if (dt.Rows[0][colName].GetType() == typeof(UInt64))
                        {
                            m_ProductVersionLinkVO.LicTypeID = (UInt64)dt.Rows[0][colName];
                        }
                        else
                        {
                            m_ProductVersionLinkVO.LicTypeID = UInt64.Parse(dt.Rows[0][colName].ToString());
                        }
                    }
                }
                catch (Exception C) { m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", colName, C); }
                try
                {
                    colName = "DOWNLOAD_URL";
                    if (dt.Rows[0][colName] != DBNull.Value)
                    {
                        // A non-string value would make this cast throw InvalidCastException,
                        // which is logged and leaves DownloadLink unchanged.
                        m_ProductVersionLinkVO.DownloadLink = (String)dt.Rows[0][colName];
                    }
                }
                catch (Exception C) { m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", colName, C); }
                try
                {
                    colName = "BIT";
                    if (dt.Rows[0][colName] != DBNull.Value)
                    {
                        // SByte holds -128 to 127, so a stored 64 fits, while a value such as 200
                        // makes Parse throw OverflowException, which is logged.
                        if (dt.Rows[0][colName].GetType() == typeof(SByte))
                        {
                            m_ProductVersionLinkVO.Bit = (SByte)dt.Rows[0][colName];
                        }
                        else
                        {
                            m_ProductVersionLinkVO.Bit = SByte.Parse(dt.Rows[0][colName].ToString());
                        }
                    }
                }
                catch (Exception C) { m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", colName, C); }
            }
            catch (Exception ex)
            {
                // Catches anything outside the per-column blocks; the per-column catches already
                // handle the failures they expect.
                m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", ex);
            }
        }
        #endregion
        /// <summary>
        /// Runs once before the first use of the class, static or instance, so the logger exists
        /// before any method can reach a catch block.
        /// </summary>
        static ProductVersionLinks()
        {
            m_ExceptionLogger = new Logger.ExceptionLogger(CLASS_NAME);
        }
    }
}
