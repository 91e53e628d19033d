using System;
using System.Diagnostics.CodeAnalysis;
using Logger;
using SelviFen;
using System.Collections.Specialized;
using PrinoVex.Archiving.Engine;
using TORTEZA.AWSMail;
using System.Data;

namespace MidaTix
{
    /// <remarks>
    /// Created Date : 11 Jan, 2010
    /// </remarks>
    /// <summary>
    /// This class DownloadCodes is used to create,read,update and delete of records
    /// in 'tbl_order_download_code' table.
    /// </summary>
    public class DownloadCodes
    {
        #region Fields
        /// <remarks>
        /// Created dated : 11-Jan-2010
        /// </remarks>
        /// <summary>
        /// Put the classname as value for this attribute.
        /// VO Attribute(s) : ( NA )
        /// Created Date : 11-Jan-2010
        /// </summary>
        private const string CLASS_NAME = "DownloadCodes";
        /// <remarks>
        /// Created dated : 11-Jan-2010
        /// </remarks>
        /// <summary>
        /// Logs the error stack
        /// VO Attribute(s) : ( NA )
        /// Created Date : 11-Jan-2010
        /// </summary>            
        static ExceptionLogger m_ExceptionLogger = new ExceptionLogger(CLASS_NAME);
        private static object m_lock = new object();
        /// <remarks>
        /// Created dated : 11-Jan-2010
        /// </remarks>
        /// <summary>
        /// Value Object for which database operation is required
        /// VO Attribute(s) : ( NA )
        /// Created Date : 11-Jan-2010
        /// </summary>        
        private DownloadCodeVO m_DownloadCodeVO;

        /// <remarks>
        /// Created dated : 11-Jan-2010
        /// </remarks>
        /// <summary>
        /// Object of Database Access Layer for database transaction.
        /// VO Attribute(s) : ( NA )
        /// Created Date : 11-Jan-2010
        /// </summary>        
        private DataAccessLayer m_ObjDataAccessLayer = null;
        /// <remarks>
        /// Created dated : 11-Jan-2010
        /// </remarks>
        /// <summary>
        /// Contains datatypes for the table associated with this class.
        /// Field Attribute(s) : ( NA )
        /// Created Date : 11-Jan-2010
        /// </summary>        
        private ListDictionary m_TableFieldTypes = null; 
        #endregion Fields

        #region Properties
        /// <remarks>
        /// Created Date : 11 Jan, 2010
        /// </remarks>
        /// <summary>
        /// Summary description for DownloadCodes
        /// </summary>
        public DownloadCodeVO DownloadCodeVO
        {
            get
            {
                return m_DownloadCodeVO;
            }
        }
        #endregion Properties

        #region Methods

        #region Constructor
        /// <remarks>
        /// Created dated : 11-Jan-2010
        /// </remarks>
        /// <summary>
        /// Purpose : Parameterized constructor.
        /// </summary>
        /// <param name="p_DownloadCodeVO">this contains values to be inserted</param>
        public DownloadCodes(DownloadCodeVO p_DownloadCodeVO)
        {
            try
            {
                this.m_DownloadCodeVO = p_DownloadCodeVO;
                this.m_ObjDataAccessLayer = new DataAccessLayer(Message.ConString, Message.DBType);
                m_TableFieldTypes = m_ObjDataAccessLayer.getDataTypes("tbl_order_download_code");
            }
            catch (Exception e)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "Constructor for new", e);
            }
        } // end : DownloadCodes(DownloadCodeVO p_DownloadCodeVO)
        /// <remarks>
        /// Created dated : 11-Jan-2010
        /// </remarks>
        /// <summary>
        /// Purpose : Parameterized constructor.
        /// Gets the record details on the basis of the key field.
        /// </summary>
        /// <param name="DownloadCodeId">key field</param>
        public DownloadCodes(UInt64 DownloadCodeId)
        {
            try
            {
                this.m_DownloadCodeVO = new DownloadCodeVO();
                m_DownloadCodeVO.DownloadCodeID = DownloadCodeId;
                this.m_ObjDataAccessLayer = new DataAccessLayer(Message.ConString, Message.DBType);
                m_TableFieldTypes = m_ObjDataAccessLayer.getDataTypes("tbl_order_download_code");
                getRecordDetails();
            }
            catch (Exception e)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "Constructor for read", e);
            }
        } // end : DownloadCodes(UInt64 DownloadCodeId)
        #endregion Constructor

        #region VerifyDownlaodCode
        /// <remarks>
        /// Created dated : 11-Jan-2010
        /// </remarks>
        /// <summary>
        /// Purpose : This function checks if the download code that has been entered is correct
        /// </summary>
        /// <param name="CodeID">id of the download code record</param>
        /// <param name="DownloadCode">download code that has been entered</param>
        /// <param name="ErrorMsg">receives the reason when the code is not accepted</param>
        /// <param name="DownloadLink">receives the download address of the order's version, licence type and bit when the code is accepted</param>
        public static bool VerifyDownloadCode(UInt64 CodeID, string DownloadCode, out string ErrorMsg, out string DownloadLink)
        {
            // The checks run in a fixed order: code not empty, then CodeID not zero, then the
            // stored code equals the entered one, then the code is not past its validity time,
            // then the order ID is not zero. The first check that fails sets ErrorMsg and returns
            // false.
            bool bRetValue = false;
            ErrorMsg = null;
            // DownloadLink stays null unless the code is accepted.
            DownloadLink = null;
            
            try
            {
                if (!String.IsNullOrEmpty(DownloadCode))
                {
                    if (CodeID != 0)
                    {
                        // This constructor swallows read errors. When the ID is not found, the
                        // value object keeps its defaults, so the comparison below fails and the
                        // result is the mismatch message.
                        DownloadCodes odownloadcode = new DownloadCodes(CodeID);
                        // The match is an ordinal, case-sensitive string equality. For example, a
                        // stored "abc" does not match an entered "ABC".
                        if (odownloadcode.DownloadCodeVO.DownloadCode == DownloadCode)
                        {
                            // CodeValidTill is compared with local time, and it is inclusive: a
                            // code whose validity time equals Now is still accepted.
                            if (odownloadcode.DownloadCodeVO.CodeValidTill >= System.DateTime.Now)
                            {
                                if (odownloadcode.DownloadCodeVO.OrderID != 0)
                                {
                                    // These lookups load the order, its customer and its download
                                    // link. Their results are not used to decide the return value;
                                    // only an exception thrown by them reaches the catch and yields
                                    // false. DownloadLink is null when the order has no link.
                                    Orders objorder = new Orders(odownloadcode.DownloadCodeVO.OrderID);
                                    Customers objcustomer = new Customers(objorder.OrderVO.CustID);
                                    DownloadLink = new ProductVersionLinks(ProductVersionLinks.GetLinkID(objorder.OrderVO.VersionID, objorder.OrderVO.LicTypeID, objorder.OrderVO.Bit)).ProductVersionLinkVO.DownloadLink;
                                    bRetValue = true;
                                }
                                else
                                {
                                    // Each message is appended to ErrorMsg, which starts as null.
                                    // Concatenating null with a string gives just the message
                                    // text.
                                    ErrorMsg = ErrorMsg + "Order Not Found.Please check if you have entered proper registeration code";
                                }
                            }
                            else
                            {
                                ErrorMsg = ErrorMsg + "Registeration code is expired.";
                            }
                        }
                        else
                        {
                            ErrorMsg = ErrorMsg + "Invalid Download Code.";
                        }
                    }
                    else
                    {
                        ErrorMsg= ErrorMsg + "Invalid Download Code.";
                    }
                }
                else
                {
                    ErrorMsg = ErrorMsg + "Empty Download Code.";
                }

            }
            catch (Exception e)
            {
                // On an exception, ErrorMsg receives the full exception text, including the stack
                // trace.
                ErrorMsg = ErrorMsg + e.ToString();
                m_ExceptionLogger.LogError(CLASS_NAME, "VerifyDownloadCode", e);
            } // end : catch
            return bRetValue;

        } // end : VerifyDownlaodCode
        #endregion VerifyDownlaodCode

        #region GetDownloadCodes(Filter[] Filters, string[] fields)
        /// <remarks>
        /// Created dated : 03-Jan-2010
        /// </remarks>
        /// <summary>
        /// Purpose : Returns a DataTable according to the string passed as parameter.
        /// </summary>
        /// <param name="Filters">Takes Filter[] as Parameter</param>
        /// <param name="fields">Takes string[] as Parameter</param> 
        /// <returns>DataTable</returns>
        public static DataTable GetDownloadCodes(Filter[] Filters, string[] fields)
        {
            // Passing maximumRows 0 means no paging footer is added, so every matching row is
            // returned.
            return GetDownloadCodes (Filters, fields, 0, 0);
        } // end : GetDownloadCodes(Filter[] Filters, string[] fields)

        /// <remarks>
        /// Created dated : 29 oct-2010
        /// </remarks>
        /// <summary>
        /// Purpose : Returns a DataTable according to the string passed as parameter.
        /// </summary>
        /// <param name="Filters">Takes Filter[] as Parameter</param>
        /// <param name="fields">Takes string[] as Parameter</param> 
        /// <returns>DataTable</returns>
        public static DataTable GetDownloadCodes(Filter[] Filters, string[] fields, int maximumRows, UInt64 startRowIndex)
        {
            DataTable oDataTable = null;
            DataAccessLayer oDataAccessLayer = new DataAccessLayer(Message.ConString, Message.DBType);
            DataSet oDataSet = new DataSet();

            ListDictionary TableDataTypes = oDataAccessLayer.getDataTypes("tbl_order_download_code");
            String filter = oDataAccessLayer.prepareFilter(Filters, TableDataTypes);

            string sFooter = null;
            // The paging footer is built only for MySQL. For any other store type, maximumRows and
            // startRowIndex are ignored and all matching rows are returned.
            if (Message.DBType == DataAccessLayer.StoreType.MySQL)
            {
                if (maximumRows != 0)
                {
                    // MySQL's LIMIT offset, count form is used. For example, startRowIndex 20 with
                    // maximumRows 10 gives "Limit 20, 10 ", which returns rows 21 to 30.
                    sFooter = "Limit " + startRowIndex + ", " + maximumRows + " ";
                } // end : if
            } // end : if

            oDataSet = oDataAccessLayer.ReadRecord("tbl_order_download_code", fields, filter, null, DataAccessLayer.Order.None, sFooter);
            // Unlike the instance methods, this static method has no catch, so errors from the
            // data layer propagate to the caller.
            oDataTable = oDataSet.Tables[0];
            return oDataTable;
        } // end : GetDownloadCodes

        #endregion GetDownloadCodes(Filter[] Filters, string[] fields)

        /// <remarks>
        /// Created dated : 11-Jan-2010
        /// </remarks>
        /// <summary>
        /// Purpose : Retrieve the download code ID for an order
        /// </summary>
        /// <param name="OrderID">id of the order</param>
        public static UInt64 GetDownloadCodeID(UInt64 OrderID)
        {
            // Zero is the "not found" result. It is returned when no row matches, when the ID is
            // DBNull, or when any error occurs, and the error is logged.
            UInt64 DownloadCodeId = 0;
            try
            {
                Filter fltOrderID = new Filter();
                fltOrderID.FieldName = "ORDER_ID";
                fltOrderID.Operator = Operator.Equal;
                fltOrderID.Value = OrderID;

                Filter[] Filters = null;
                Filters = new Filter[] { fltOrderID };

                String[] fields = new String[] { "DOWNLOAD_CODE_ID" };

                DataTable dt = DownloadCodes.GetDownloadCodes(Filters, fields);
                if (dt != null)
                {
                    if (dt.Rows.Count > 0)
                    {
                        // If several download codes share the same order, only the first row the
                        // database returns is used. No order is requested, so which row comes
                        // first is not defined here.
                        DataRow dr = dt.Rows[0];
                        if (dr["DOWNLOAD_CODE_ID"] != DBNull.Value)
                        {
                            if (dr["DOWNLOAD_CODE_ID"].GetType() == typeof(UInt64))
                            {
                                DownloadCodeId = (UInt64)dr["DOWNLOAD_CODE_ID"];
                            }
                            else
                            {
                                DownloadCodeId = UInt64.Parse(dr["DOWNLOAD_CODE_ID"].ToString());
                            } // end : if (dr["DOWNLOAD_CODE_ID"].GetType() == typeof(UInt64))
                        } // end : if                       
                    } // end : if
                } // end : if
            }

            catch (Exception e)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "GetDownloadCodeID", "main", e);
            } // end : catch
            return DownloadCodeId;
        } //end : GetDownloadCodeID()


        #region GetDownloadCodeID
        /// <remarks>
        /// Created dated : 11-Jan-2010
        /// </remarks>
        /// <summary>
        /// Purpose : Retrieve the download code ID for a download code
        /// </summary>
        /// <param name="DownloadCode">the download code</param>
        public static UInt64 GetDownloadCodeID(string DownloadCode)
        {
            // Zero means no match or a failed read. VerifyDownloadCode treats a CodeID of 0 as
            // "Invalid Download Code."
            UInt64 DownloadCodeId = 0;
            try
            {
                Filter fltDownloadCode = new Filter();
                fltDownloadCode.FieldName = "DOWNLOAD_CODE";
                fltDownloadCode.Operator = Operator.Equal;
                fltDownloadCode.Value = DownloadCode;

                Filter[] Filters = null;
                Filters = new Filter[] { fltDownloadCode };

                String[] fields = new String[] { "DOWNLOAD_CODE_ID" };

                DataTable dt = DownloadCodes.GetDownloadCodes(Filters, fields);
                if (dt != null)
                {
                    if (dt.Rows.Count > 0)
                    {
                        DataRow dr = dt.Rows[0];
                        if (dr["DOWNLOAD_CODE_ID"] != DBNull.Value)
                        {
                            if (dr["DOWNLOAD_CODE_ID"].GetType() == typeof(UInt64))
                            {
                                DownloadCodeId = (UInt64)dr["DOWNLOAD_CODE_ID"];
                            }
                            else
                            {
                                DownloadCodeId = UInt64.Parse(dr["DOWNLOAD_CODE_ID"].ToString());
                            } // end : if (dr["DOWNLOAD_CODE_ID"].GetType() == typeof(UInt64))
                        } // end : if                       
                    } // end : if
                } // end : if
            }

            catch (Exception e)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "GetDownloadCodeID", "main", e);
            } // end : catch
            return DownloadCodeId;
        } //end : GetDownloadCodeID(string DownloadCode)
        #endregion GetDownloadCodeID

        #region Save()
        /// <remarks>
        /// Created dated : 11-Jan-2010
        /// </remarks>
        /// <summary>
        /// Purpose : Saves a DownloadCodes record in database.
        /// </summary>
        /// <returns>boolean</returns>
        public bool Save()
        {
            // Unlike the InvoiceNextNo version, this Save logs and then rethrows, so the caller
            // gets either true or an exception.
            bool saveStatus = false;
            bool createStatus = false;
            Filter[] fltrFieldValues;
            UInt64 DownloadKeyID = 0;

            try
            {
                fltrFieldValues = prepareFieldValueList();


                // Uniqueness is decided by the DOWNLOAD_CODE value, not by the ID. Saving a code
                // that is already stored throws "Record already exists".
                saveStatus = RecordExists();
                if (!saveStatus)
                {
                    // To create a record
                    createStatus = m_ObjDataAccessLayer.CreateRecord("tbl_order_download_code", fltrFieldValues, m_TableFieldTypes , ref DownloadKeyID);
                    // The generated key is written back into the value object only after an insert
                    // is attempted, so later Update and Delete calls on this instance target the
                    // new row.
                    m_DownloadCodeVO.DownloadCodeID = DownloadKeyID;
                    
                }
                else
                {
                    throw new Exception("Record already exists! DownloadCode:'" + m_DownloadCodeVO.DownloadCode + "'");
                } // end : if (!saveStatus)
                if (!createStatus)
                    throw new Exception("Cannot create record!");
            }
            catch (Exception e)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "Save", e);
                
                throw;
            } // end : catch
            return createStatus;
        }
        #endregion Save()

        #region Update()
        /// <remarks>
        /// Created dated : 11-Jan-2010
        /// </remarks>
        /// <summary>
        /// Purpose : updates the DownloadCodes for the key field
        /// </summary>
        /// <returns>boolean</returns>
        public bool Update()
        {
            bool saveStatus = false;
            bool updateStatus = false;
            try
            {
                // The existence test uses DOWNLOAD_CODE, but the update itself filters on
                // DOWNLOAD_CODE_ID. The value object therefore needs both a code that exists and
                // the right ID.
                saveStatus = RecordExists();

                if (saveStatus)
                {
                    Filter[] fltrFieldValues = prepareFieldValueList();
                    Filter[] fltrUpdate = getPrimaryKeyFilter();
                    string filter = m_ObjDataAccessLayer.prepareFilter(fltrUpdate, m_TableFieldTypes);
                    updateStatus = m_ObjDataAccessLayer.UpdateRecord("tbl_order_download_code", fltrFieldValues, m_TableFieldTypes, filter);
                } // end : if
                else
                {
                    throw new Exception("Cannot find record! ID:'" + m_DownloadCodeVO.DownloadCodeID + "'");
                } // end : else
                if (!updateStatus)
                    throw new Exception("Cannot update record! ID:'" + m_DownloadCodeVO.DownloadCodeID + "'");
            }
            catch (Exception e)
            {
                // Update does not rethrow, unlike Save and Delete. Failures only show up as a
                // false return value.
                m_ExceptionLogger.LogError(CLASS_NAME, "Update", e);
            } // end : catch
            return updateStatus;
        }
        #endregion Update()

        #region Delete
        /// <remarks>
        /// Created dated : 11-Jan-2010
        /// </remarks>
        /// <summary>
        /// Purpose : Deletes the DownloadCodes for the key field.
        /// </summary>
        /// <returns>boolean </returns>
        public bool Delete()
        {
            bool exists = false;
            bool deleteStatus = false;

            try
            {
                // Delete requires a non-empty DownloadCode in the value object, even though the
                // row is deleted by DOWNLOAD_CODE_ID. An object created from a VO with an empty
                // code throws here.
                if (!String.IsNullOrEmpty(m_DownloadCodeVO.DownloadCode))
                {
                    Filter[] fltrDelete = getPrimaryKeyFilter();
                    string filter = m_ObjDataAccessLayer.prepareFilter(fltrDelete, m_TableFieldTypes);
                    deleteStatus = m_ObjDataAccessLayer.DeleteRecord("tbl_order_download_code", filter);
                }
                else
                {
                    throw new Exception("Cannot find record! ID:'" + m_DownloadCodeVO.DownloadCodeID + "'");
                } // end : else

                if (!deleteStatus)
                    throw new Exception("Cannot delete record! ID:'" + m_DownloadCodeVO.DownloadCodeID + "'");
            }
            catch (Exception e)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "Delete", e);
                throw;
            } //end: Catch
            return deleteStatus;
        }

        #endregion Delete

        #region Private Methods

        #region prepareFieldValueList()
        /// <remarks>
        /// Created dated : 11-Jan-2010
        /// </remarks>
        /// <summary>
        /// Purpose : Prepare the Filter array for creating or updating purpose.
        /// </summary>
        /// <returns> Filter array </returns>
        private Filter[] prepareFieldValueList()
        {
            // The columns are listed in this order: DOWNLOAD_CODE, SENT_ON, CODE_VALID_TILL,
            // REASON, ORDER_ID, USER_ID. DOWNLOAD_CODE_ID is left out because the database assigns
            // it on insert.
            try
            {
                Filter fltrDOWNLOAD_CODE = new Filter();
                fltrDOWNLOAD_CODE.FieldName = "DOWNLOAD_CODE";
                fltrDOWNLOAD_CODE.Operator = Operator.Equal;
                fltrDOWNLOAD_CODE.Value = this.m_DownloadCodeVO.DownloadCode;
                Filter fltrSENT_ON = new Filter();
                fltrSENT_ON.FieldName = "SENT_ON";
                fltrSENT_ON.Operator = Operator.Equal;
                fltrSENT_ON.Value = this.m_DownloadCodeVO.SentOn;
                Filter fltrCODE_VALID_TILL = new Filter();
                fltrCODE_VALID_TILL.FieldName = "CODE_VALID_TILL";
                fltrCODE_VALID_TILL.Operator = Operator.Equal;
                fltrCODE_VALID_TILL.Value = this.m_DownloadCodeVO.CodeValidTill;
                Filter fltrREASON = new Filter();
                fltrREASON.FieldName = "REASON";
                fltrREASON.Operator = Operator.Equal;
                fltrREASON.Value = this.m_DownloadCodeVO.Reason;
                Filter fltrORDER_ID = new Filter();
                fltrORDER_ID.FieldName = "ORDER_ID";
                fltrORDER_ID.Operator = Operator.Equal;
                fltrORDER_ID.Value = this.m_DownloadCodeVO.OrderID;
                Filter fltrUSER_ID = new Filter();
                fltrUSER_ID.FieldName = "USER_ID";
                fltrUSER_ID.Operator = Operator.Equal;
                fltrUSER_ID.Value = this.m_DownloadCodeVO.UserID;

                Filter[] fltrFieldValues;
                fltrFieldValues = new Filter[]{fltrDOWNLOAD_CODE
					,fltrSENT_ON
					,fltrCODE_VALID_TILL
					,fltrREASON
					,fltrORDER_ID
					,fltrUSER_ID
					};
                return fltrFieldValues;
            }
            catch (Exception e)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "prepareFieldValueList", e);
                return null;
            } // end : catch
        } // end : prepareFieldValueList() 
        #endregion prepareFieldValueList()

        #region RecordExists()
        /// <remarks>
        /// Created dated : 11-Jan-2010
        /// </remarks>
        /// <summary>
        /// Purpose : Checks whether the record exists in database or not.
        /// </summary>
        /// <returns> boolean</returns>
        private bool RecordExists()
        {
            bool exists = false;
            try
            {
                Filter[] fltrUniqueKey = getUniqueKeyFilter();
                String filter = m_ObjDataAccessLayer.prepareFilter(fltrUniqueKey, m_TableFieldTypes);
                exists = m_ObjDataAccessLayer.RecordExist("tbl_order_download_code", filter);
            }
            catch (Exception e)
            {
                exists = false;
                m_ExceptionLogger.LogError(CLASS_NAME, "RecordExists", e);
            }
            return exists;
        }  // end : RecordExists
        #endregion RecordExists()

        #region getUniqueKeyFilter()
        /// <remarks>
        /// Created dated : 11-Jan-2010
        /// </remarks>
        /// <summary>
        /// Gets the Filter[] for unique keys
        /// </summary>
        /// <returns>Filter[] array</returns>
        private Filter[] getUniqueKeyFilter()
        {
            Filter fltrDOWNLOAD_CODE = new Filter();
            fltrDOWNLOAD_CODE.FieldName = "DOWNLOAD_CODE";
            fltrDOWNLOAD_CODE.Operator = Operator.Equal;
            fltrDOWNLOAD_CODE.Value = this.m_DownloadCodeVO.DownloadCode;
            Filter[] fltrUniqueKey;
            fltrUniqueKey = new Filter[1];
            fltrUniqueKey[0] = fltrDOWNLOAD_CODE;
            return fltrUniqueKey;
        }//end : getUniqueKeyFilters()
        #endregion getUniqueKeyFilter()

        #region buildFieldList()
        /// <remarks>
        /// Created dated : 8-Jan-2010
        /// </remarks>
        /// <summary>
        /// Purpose : Builds the string array of the field of the table.
        /// Logic : This function build the string array of the field of the table.
        /// </summary>
        /// <returns>String []</returns> 
        private string[] buildFieldList()
        {
            // This list must stay in step with the column names read in assignValuesToProperties.
            // A name that is missing there makes the read of that field throw, and the error is
            // logged.
            string[] fields;
            fields = new string[6];
            fields[0] = "DOWNLOAD_CODE";
            fields[1] = "SENT_ON";
            fields[2] = "CODE_VALID_TILL";
            fields[3] = "REASON";
            fields[4] = "ORDER_ID";
            fields[5] = "USER_ID";
            return fields;
        }//end : buildFieldList()
        #endregion buildFieldList()

        #region getRecordDetails()
        /// <remarks>
        /// Created dated : 11-Jan-2010
        /// </remarks>
        /// <summary>
        /// Purpose : Gets the record based on the field values passed.
        /// </summary>
        private void getRecordDetails()
        {
            DataSet oDataSet = new DataSet();
            try
            {
                string[] fields = buildFieldList();
                Filter[] fltrKeyFields = getPrimaryKeyFilter();
                string filter = m_ObjDataAccessLayer.prepareFilter(fltrKeyFields, m_TableFieldTypes);

                oDataSet = m_ObjDataAccessLayer.ReadRecord("tbl_order_download_code", fields, filter, null, DataAccessLayer.Order.None);
                DataTable dt = oDataSet.Tables[0];
                assignValuesToProperties(dt);
            }
            catch (Exception e)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "getRecordDetails", e);
            }
        }
        #endregion getRecordDetails()

        #region getPrimaryKeyFilter()
        /// <remarks>
        /// Created dated : 11-Jan-2010
        /// </remarks>
        /// <summary>
        /// Purpose : Gets the Filter[] for primary keys.
        /// </summary>
        /// <returns>Filter[] array </returns>
        private Filter[] getPrimaryKeyFilter()
        {
            Filter fltrDOWNLOAD_CODE_ID = new Filter();
            fltrDOWNLOAD_CODE_ID.Operator = Operator.Equal;
            fltrDOWNLOAD_CODE_ID.FieldName = "DOWNLOAD_CODE_ID";
            fltrDOWNLOAD_CODE_ID.Value = this.m_DownloadCodeVO.DownloadCodeID;
            Filter[] fltrUpdate;
            fltrUpdate = new Filter[1];
            fltrUpdate[0] = fltrDOWNLOAD_CODE_ID;
            return fltrUpdate;
        }// end : getPrimaryKeyFilters
        #endregion getPrimaryKeyFilter() 
        #endregion Private Methods

        #region AssignValuesToProperty
        /// <remarks>
        /// Created dated : 11-Jan-2010
        /// </remarks>
        /// <summary>
        /// Purpose : Assign values from database to the properties.
        /// </summary>
        /// <param name="dt">Represents a DataTable object</param>
        private void assignValuesToProperties(DataTable dt)
        {
            string fieldName;
            try
            {
                fieldName = null;
                // Each field has its own try block, so a bad value in one column is logged with
                // its name and leaves only that property at its previous value, while the rest are
                // still assigned.
                try
                {
                    fieldName = "DOWNLOAD_CODE";
                    if (dt.Rows[0][fieldName] != System.DBNull.Value)
                    {
                        // The direct casts assume the provider returns string and DateTime for
                        // these columns. Any other type throws InvalidCastException, which the
                        // per-field catch logs.
                        m_DownloadCodeVO.DownloadCode = (String)dt.Rows[0][fieldName];
                    } // end : if
                }
                catch (Exception exp)
                {
                    m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", fieldName, exp);
                } // end : catch
                try
                {
                    fieldName = "SENT_ON";
                    if (dt.Rows[0][fieldName] != System.DBNull.Value)
                    {
                        m_DownloadCodeVO.SentOn = (DateTime)dt.Rows[0][fieldName];
                    } // end : if
                }
                catch (Exception exp)
                {
                    m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", fieldName, exp);
                } // end : catch
                try
                {
                    fieldName = "CODE_VALID_TILL";
                    if (dt.Rows[0][fieldName] != System.DBNull.Value)
                    {
                        m_DownloadCodeVO.CodeValidTill = (DateTime)dt.Rows[0][fieldName];
                    } // end : if
                }
                catch (Exception exp)
                {
                    m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", fieldName, exp);
                } // end : catch
                try
                {
                    fieldName = "REASON";
                    if (dt.Rows[0][fieldName] != System.DBNull.Value)
                    {
                        m_DownloadCodeVO.Reason = (String)dt.Rows[0][fieldName];
                    } // end : if
                }
                catch (Exception exp)
                {
                    m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", fieldName, exp);
                } // end : catch
                try
                {
                    fieldName = "ORDER_ID";
                    if (dt.Rows[0][fieldName] != System.DBNull.Value)
                    {
                        // IDs may arrive as UInt64 or as another numeric type depending on the
                        // provider. Non-UInt64 values are parsed from their string form, so
                        // negative values fail to parse.
                        if (dt.Rows[0][fieldName].GetType() == typeof(UInt64))
                        {
                            m_DownloadCodeVO.OrderID = (UInt64)dt.Rows[0][fieldName];
                        }
                        else
                        {
                            m_DownloadCodeVO.OrderID = UInt64.Parse(dt.Rows[0][fieldName].ToString());
                        } // end : if (dt.Rows[0][fieldName].GetType() == typeof(UInt64))
                    }
                }
                catch (Exception exp)
                {
                    m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", fieldName, exp);
                } // end : catch
                try
                {
                    fieldName = "USER_ID";
                    if (dt.Rows[0][fieldName] != System.DBNull.Value)
                    {
                        if (dt.Rows[0][fieldName].GetType() == typeof(UInt64))
                        {
                            m_DownloadCodeVO.UserID = (UInt64)dt.Rows[0][fieldName];
                        }
                        else
                        {
                            m_DownloadCodeVO.UserID = UInt64.Parse(dt.Rows[0][fieldName].ToString());
                        } // end : if (dt.Rows[0][fieldName].GetType() == typeof(UInt64))
                    }
                }
                catch (Exception exp)
                {
                    m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", fieldName, exp);
                } // end : catch
            }
            catch (Exception e)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", e);
            } // end : catch
        }// end : assignValuesToProperties()
        #endregion AssignValuesToProperty

        #region NEW FUNCTIONS
        /// <remarks>
        /// Created dated : 11-Jan-2010
        /// </remarks>
        /// <summary>
        /// Purpose : return a guid net to the download code
        /// </summary>
        /// <returns>string new download code</returns>
        public static string GetNewDownloadCode()
        {
            string transactionId = null;

            // The new code is the default "D" format of a random GUID, which is 36 characters with
            // hyphens.
            transactionId =  System.Guid.NewGuid().ToString();            
            
            return transactionId;
        }



        #endregion NEW FUNCTIONS


        #endregion Methods
    } // end : public class DownloadCodes
}
