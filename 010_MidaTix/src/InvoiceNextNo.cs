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
    /// Created Date : 02 Apr, 2010
    /// </remarks>
    public class InvoiceNextNo
    {
        #region Fields
        /// <remarks>
        /// Created dated : 02-Apr-2010
        /// </remarks>
        /// <summary> 
        /// Put the classname as value for this attribute.
        /// VO Attribute(s) : ( NA )
        /// Created Date : 02-Apr-2010
        /// </summary>
        private const string CLASS_NAME = "InvoiceNextNo";
        /// <remarks>
        /// Created dated : 02-Apr-2010
        /// </remarks>
        /// <summary> 
        /// Logs the error stack
        /// VO Attribute(s) : ( NA )
        /// Created Date : 02-Apr-2010
        /// </summary>
        static ExceptionLogger m_ExceptionLogger = new ExceptionLogger(CLASS_NAME);
        /// <remarks>
        /// Created dated : 02-Apr-2010
        /// </remarks>
        /// <summary> 
        /// Value Object for which database operation is required
        /// VO Attribute(s) : ( NA )
        /// Created Date : 02-Apr-2010
        /// </summary>
        private InvoiceNextNoVO m_InvoiceNextNoVO;
        /// <remarks>
        /// Created dated : 02-Apr-2010
        /// </remarks>
        /// <summary> 
        /// Object of Database Access Layer for database transaction.
        /// VO Attribute(s) : ( NA )
        /// Created Date : 02-Apr-2010
        /// </summary>
        private DataAccessLayer m_ObjDataAccessLayer = null;
        /// <remarks>
        /// Created dated : 02-Apr-2010
        /// </remarks>
        /// <summary> 
        /// Contains datatypes for the table associated with this class.
        /// Field Attribute(s) : ( NA )
        /// Created Date : 02-Apr-2010
        /// </summary>
        private ListDictionary m_TableFieldTypes = null;
        #endregion Fields
        #region Properties
        /// <remarks>
        /// Created Date : 02 Apr, 2010
        /// </remarks>
        /// <summary>
        /// Summary description for InvoiceNextNo
        /// </summary>
        public InvoiceNextNoVO InvoiceNextNoVO
        {
            get
            {
                return m_InvoiceNextNoVO;
            }
        }
        #endregion Properties
        #region Methods
        #region Constructor
        /// <remarks>
        /// Created dated : 02 Apr, 2010
        /// </remarks>
        /// <summary>
        /// Purpose : Parameterized constructor.
        /// </summary>
        /// <param name="p_InvoiceNextNoVO">this contains value to be inserted</param>
        public InvoiceNextNo(InvoiceNextNoVO p_InvoiceNextNoVO)
        {
            // Construction never throws. A failure while opening the data layer or reading the
            // column types is only logged, which leaves the data layer or the type list null, and
            // later calls on this object then fail inside their own catch blocks.
            try
            {
                this.m_InvoiceNextNoVO = p_InvoiceNextNoVO;
                this.m_ObjDataAccessLayer = new DataAccessLayer(Message.ConString, Message.DBType);
                m_TableFieldTypes = m_ObjDataAccessLayer.getDataTypes("tbl_next_invoice_number");
            }
            catch (Exception e)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "Constructor for new", e);
            }
        }
        /// <remarks>
        /// Created dated : 02-Apr-2010
        /// </remarks>
        /// <summary>
        /// Purpose : Parameterized constructor.
        /// Gets the record details on the basis of the key field.
        /// </summary>
        /// <param name="Yr">key field</param>
        public InvoiceNextNo(string Yr)
        {
            // Loads the row for the given year at once. If no row exists, or the read fails, the
            // value object keeps Yr and its default NextInvoiceNum, and no exception reaches the
            // caller.
            try
            {
                this.m_InvoiceNextNoVO = new InvoiceNextNoVO();
                m_InvoiceNextNoVO.Yr = Yr;
                this.m_ObjDataAccessLayer = new DataAccessLayer(Message.ConString, Message.DBType);
                m_TableFieldTypes = m_ObjDataAccessLayer.getDataTypes("tbl_next_invoice_number");
                // Yr has to be set before this call, because the primary key filter is built from
                // m_InvoiceNextNoVO.Yr.
                getRecordDetails();
            }
            catch (Exception e)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "Constructor for read", e);
            }
        }
        #endregion Constructor
        /// <remarks>
        /// Created dated : 02-Apr-2010
        /// </remarks>
        /// <summary>
        /// Purpose : Saves a InvoiceNextNo record in database.
        /// </summary>       
        /// <returns>boolean</returns>
        public bool Save()
        {
            // Save only inserts. It returns true just when a new row for the year was created, and
            // it returns false (with the cause logged) when the year already exists or the insert
            // fails.
            bool saveStatus = false;
            bool createStatus = false;

            try
            {
                Filter[] fltrFieldValues = prepareFieldValueList();
                // The existence check comes before the insert, so a second row for the same year
                // is never created through this method. Two callers racing for the same year can
                // both pass this check, because nothing here locks between the check and the
                // insert.
                saveStatus = RecordExists();

                if (!saveStatus)
                {
                    // To create a record
                    createStatus = m_ObjDataAccessLayer.CreateRecord("tbl_next_invoice_number", fltrFieldValues, m_TableFieldTypes);
                }
                else
                {
                    throw new Exception("Record already exists! Year:'" + m_InvoiceNextNoVO.Yr + "'");
                } // end : if (!saveStatus)
                // This flag also stays false after the duplicate throw above. Either way the catch
                // only logs, so the caller sees a plain false.
                if (!createStatus)
                    throw new Exception("Cannot create record!");
            }
            catch (Exception e)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "Save", e);
            }
            return createStatus;
        }
        /// <remarks>
        /// Created dated : 02-Apr-2010
        /// </remarks>
        /// <summary>
        /// Purpose : updates the InvoiceNextNo for the key field
        /// </summary>       
        /// <returns>boolean</returns>
        public bool Update()
        {
            // Update changes only an existing row for the year and never inserts one. It returns
            // false with a logged cause when the row is missing or the update fails.
            bool saveStatus = false;
            bool updateStatus = false;

            try
            {
                saveStatus = RecordExists();

                if (saveStatus)
                {
                    Filter[] fltrFieldValues = prepareFieldValueList();
                    Filter[] fltrUpdate = getPrimaryKeyFilter();
                    string filter = m_ObjDataAccessLayer.prepareFilter(fltrUpdate, m_TableFieldTypes);

                    // The value list also writes YR. Because the filter matches the same YR, the
                    // key column is in effect rewritten with its own value.
                    updateStatus = m_ObjDataAccessLayer.UpdateRecord("tbl_next_invoice_number", fltrFieldValues, m_TableFieldTypes, filter);

                } // end : if
                else
                {
                    throw new Exception("Cannot find record! year:'" + m_InvoiceNextNoVO.Yr + "'");
                } // end : else
                if (!updateStatus)
                    throw new Exception("Cannot update record! year:'" + m_InvoiceNextNoVO.Yr + "'");
            }
            catch (Exception e)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "Update", e);
            }
            return updateStatus;
        }

        #region Private Methods
        #region prepareFieldValueList()
        /// <remarks>
        /// Created dated : 02-Apr-2010
        /// </remarks>
        /// <summary>
        /// Purpose : Prepare the Filter array for creating or updating purpose.
        /// </summary>
        /// <returns> Filter array </returns>
        private Filter[] prepareFieldValueList()
        {
            // The order of fields here is YR, then NEXT_INVOICE_NUMBER. When building the filters
            // fails, this returns null and the error is logged.
            try
            {
                Filter fltrYR = new Filter();
                fltrYR.FieldName = "YR";
                fltrYR.Operator = Operator.Equal;
                fltrYR.Value = this.m_InvoiceNextNoVO.Yr;
                Filter fltrNEXT_INVOICE_NUMBER = new Filter();
                fltrNEXT_INVOICE_NUMBER.FieldName = "NEXT_INVOICE_NUMBER";
                fltrNEXT_INVOICE_NUMBER.Operator = Operator.Equal;
                fltrNEXT_INVOICE_NUMBER.Value = this.m_InvoiceNextNoVO.NextInvoiceNum;

                Filter[] fltrFieldValues;
                fltrFieldValues = new Filter[]{fltrYR
					,fltrNEXT_INVOICE_NUMBER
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
        /// Created dated : 02-Apr-2010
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
                exists = m_ObjDataAccessLayer.RecordExist("tbl_next_invoice_number", filter);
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
        /// Created dated : 02-Apr-2010
        /// </remarks>
        /// <summary>
        /// Gets the Filter[] for unique keys
        /// </summary>
        /// <returns>Filter[] array</returns>
        private Filter[] getUniqueKeyFilter()
        {
            // This builds the same YR-equals filter as getPrimaryKeyFilter, so for this table the
            // unique key and the primary key are the same column.
            Filter fltrYR = new Filter();
            fltrYR.FieldName = "YR";
            fltrYR.Operator = Operator.Equal;
            fltrYR.Value = this.m_InvoiceNextNoVO.Yr;
            Filter[] fltrUniqueKey;
            fltrUniqueKey = new Filter[1];
            fltrUniqueKey[0] = fltrYR;
            return fltrUniqueKey;
        }//end : getUniqueKeyFilters()
        #endregion getUniqueKeyFilter()

        #region buildFieldList()
        /// <remarks>
        /// Created dated : 02-Apr-2010
        /// </remarks>
        /// <summary>
        /// Purpose : Builds the string array of the field of the table.
        /// Logic : This function build the string array of the field of the table.
        /// </summary>
        /// <returns>String []</returns> 
        private string[] buildFieldList()
        {
            // Only NEXT_INVOICE_NUMBER is read back. YR is already known from the constructor
            // argument.
            string[] fields;
            fields = new string[1];
            fields[0] = "NEXT_INVOICE_NUMBER";
            return fields;
        }//end : buildFieldList()
        #endregion buildFieldList()

        #region getRecordDetails()
        /// <remarks>
        /// Created dated : 02-Apr-2010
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

                // ReadRecord is expected to return a DataSet whose first table holds the matching
                // rows. An empty result makes Rows[0] throw in assignValuesToProperties, where the
                // exception is logged.
                oDataSet = m_ObjDataAccessLayer.ReadRecord("tbl_next_invoice_number", fields, filter, null, DataAccessLayer.Order.None);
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
        /// Created dated : 02-Apr-2010
        /// </remarks>
        /// <summary>
        /// Purpose : Gets the Filter[] for primary keys.
        /// </summary>
        /// <returns>Filter[] array </returns>
        private Filter[] getPrimaryKeyFilter()
        {
            Filter fltrYR = new Filter();
            fltrYR.FieldName = "YR";
            fltrYR.Operator = Operator.Equal;
            fltrYR.Value = this.m_InvoiceNextNoVO.Yr;
            Filter[] fltrUpdate;
            fltrUpdate = new Filter[1];
            fltrUpdate[0] = fltrYR;
            return fltrUpdate;
        }// end : getPrimaryKeyFilters
        #endregion getPrimaryKeyFilter() 
        #endregion Private Methods
        #region AssignValuesToProperty
        /// <remarks>
        /// Created dated : 02-Apr-2010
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
                try
                {
                    fieldName = "NEXT_INVOICE_NUMBER";
                    // Only the first row is used. A DBNull value leaves NextInvoiceNum at its
                    // current value.
                    if (dt.Rows[0][fieldName] != System.DBNull.Value)
                    {
                        // The provider may return the column as ulong or as some other numeric
                        // type. Any other type goes through its string form, so a negative or
                        // non-numeric value makes UInt64.Parse throw, and that exception is logged
                        // together with the field name.
                        if (dt.Rows[0][fieldName].GetType() == typeof(ulong))
                        {
                            m_InvoiceNextNoVO.NextInvoiceNum = (ulong)dt.Rows[0][fieldName];
                        }
                        else
                        {
                            m_InvoiceNextNoVO.NextInvoiceNum = UInt64.Parse(dt.Rows[0][fieldName].ToString());
                        } // end : if (dt.Rows[0][fieldName].GetType() == typeof(ulong))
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
        #endregion Methods
    }
}
