/*
 * Keeps customer rows in tbl_customers through a DataAccessLayer built from Message.ConString and
 * Message.DBType. An instance wraps one CustomerVO: the id constructor loads its row by
 * CUSTOMER_ID, Save inserts it once the e-mail is found unused, and Update rewrites it keyed on
 * CUSTOMER_ID. Both column values and WHERE conditions are built as Filter arrays, and
 * prepareFilter turns conditions into strings using the column-type map read from getDataTypes.
 * Static helpers read ids, names or the id for an e-mail without an instance. Methods that reach
 * the database catch their own exceptions, log them through the shared static logger and return a
 * default (null, an empty or partial list, 0 or false) rather than throwing.
 */
using System;
using System.Collections;
using PrinoVex.Archiving.Engine;
using SelviFen;
using System.Data;
using System.Collections.Specialized;

namespace MidaTix
{
	public class Customers
	{
		private const string CLASS_NAME = "Customers";

		/// <summary>
		/// Shared by every instance and every static helper; the static constructor creates it
		/// before any of their catch blocks can run.
		/// </summary>
		private static Logger.ExceptionLogger m_ExceptionLogger;

		private CustomerVO m_CustomerVO;

		private DataAccessLayer m_ObjDataAccessLayer;

		/// <summary>
		/// Column-name to type map for tbl_customers, handed to prepareFilter, CreateRecord and
		/// UpdateRecord; it stays null if the constructor's lookup failed.
		/// </summary>
		private ListDictionary m_TableFieldTypes;

		public CustomerVO CustomerVO
		{
			get
			{
				return m_CustomerVO;
			}
		}

		/// <summary>
		/// Wraps a value object for a new record without reading any row; a failure here is only
		/// logged, leaving the data layer or type map null.
		/// </summary>
		public Customers(CustomerVO p_CustomerVO)
		{
			m_ObjDataAccessLayer = null;
			m_TableFieldTypes = null;

			try
			{
				m_CustomerVO = p_CustomerVO;
				m_ObjDataAccessLayer = new DataAccessLayer(Message.ConString, Message.DBType);
				m_TableFieldTypes = m_ObjDataAccessLayer.getDataTypes("tbl_customers");
			}
			catch (Exception exc)
			{
				m_ExceptionLogger.LogError(CLASS_NAME, "Constructor for new", exc);
			}
		}

		/// <summary>
		/// CustID must be set before getRecordDetails, because getPrimaryKeyFilter reads it to
		/// build the WHERE condition. If no row matches, the VO keeps its defaults apart from
		/// CustID.
		/// </summary>
		public Customers(UInt64 CustomerId)
		{
			m_ObjDataAccessLayer = null;
			m_TableFieldTypes = null;

			try
			{
				m_CustomerVO = new CustomerVO();
				m_CustomerVO.CustID = CustomerId;
				m_ObjDataAccessLayer = new DataAccessLayer(Message.ConString, Message.DBType);
				m_TableFieldTypes = m_ObjDataAccessLayer.getDataTypes("tbl_customers");
				getRecordDetails();
			}
			catch (Exception exc)
			{
				m_ExceptionLogger.LogError(CLASS_NAME, "Constructor for read", exc);
			}
		}

		/// <summary>
		/// Reads both columns for every row with no filter; returns null when the read fails.
		/// </summary>
		public static DataTable GetCustomerIDAndCustomerName()
		{
			DataTable dtCustomers = null;
			try
			{
				DataAccessLayer dal = new DataAccessLayer(Message.ConString, Message.DBType);
				DataSet ds = new DataSet();

				string[] fields;
				fields = new string[]{"CUSTOMER_ID", "CUST_NAME"};

				ds = dal.ReadRecord("tbl_customers", fields);
				dtCustomers = ds.Tables[0];
			}
			catch (Exception exc)
			{
				m_ExceptionLogger.LogError(CLASS_NAME, "GetCustomerIDAndCustomerName", exc);
			}
			return dtCustomers;
		}

		public static ArrayList GetAllCustomersIDs()
		{
			ArrayList arry = new ArrayList();
			try
			{
				DataAccessLayer dal = new DataAccessLayer(Message.ConString, Message.DBType);
				DataSet ds = new DataSet();

				string[] fields;
				fields = new string[]{"CUSTOMER_ID"};

				ds = dal.ReadRecord("tbl_customers", fields);
				DataTable dtCustomers = ds.Tables[0];
				if (dtCustomers != null)
				{
					foreach (DataRow dr in dtCustomers.Rows)
					{
						// Each row has its own try, so one unreadable id is logged and skipped
						// while the remaining ids are still collected.
						try
						{
							if (dr["CUSTOMER_ID"] != System.DBNull.Value)
							{
								UInt64 cust = 0;
								// Ids not already stored as UInt64 go through their string form:
								// an Int32 42 becomes "42" and then 42, while -1 or 3.5 fails to
								// parse and that row is dropped.
								if (dr["CUSTOMER_ID"].GetType() == typeof(UInt64))
								{
									cust = (UInt64)dr["CUSTOMER_ID"];
								}
								else
								{
									cust = UInt64.Parse(dr["CUSTOMER_ID"].ToString());
								}
								arry.Add(cust);
							}
						}
						catch (Exception exc)
						{
							m_ExceptionLogger.LogError(CLASS_NAME, "GetAllCustomersIDs - For", exc);
						}
					}
				}
			}
			catch (Exception exc)
			{
				m_ExceptionLogger.LogError(CLASS_NAME, "GetAllCustomersIDs", "main", exc);
			}

			return arry;
		}

		/// <summary>
		/// Returns 0 when the e-mail matches no row, when the id is DBNull, or when the read fails,
		/// so 0 means no owner; if several rows match, only the first row's id is returned.
		/// </summary>
		public static UInt64 GetCustomerID(string CustEmail)
		{
			UInt64 retVal = 0;
			try
			{
				DataAccessLayer dal = new DataAccessLayer(Message.ConString, Message.DBType);
				DataSet ds = new DataSet();

				ListDictionary tableFieldTypes = dal.getDataTypes("tbl_customers");

				Filter emailFilter = new Filter();
				emailFilter.FieldName = "CUST_EMAIL_ID";
				emailFilter.Operator = Operator.Equal;
				emailFilter.Value = CustEmail;

				Filter[] arrFilters = null;
				arrFilters = new Filter[] { emailFilter };

				string filterString = dal.prepareFilter(arrFilters, tableFieldTypes);

				string[] fields;
				fields = new string[] { "CUSTOMER_ID" };

				ds = dal.ReadRecord("tbl_customers", fields, filterString);
				DataTable dtCustomers = ds.Tables[0];
				if (dtCustomers != null)
				{
					if (dtCustomers.Rows.Count > 0)
					{
						DataRow dr = dtCustomers.Rows[0];
						if (dr["CUSTOMER_ID"] != System.DBNull.Value)
						{
							if (dr["CUSTOMER_ID"].GetType() == typeof(UInt64))
							{
								retVal = (UInt64)dr["CUSTOMER_ID"];
							}
							else
							{
								retVal = UInt64.Parse(dr["CUSTOMER_ID"].ToString());
							}
						}
					}
				}
			}
			catch (Exception exc)
			{
				m_ExceptionLogger.LogError(CLASS_NAME, "GetCustomerID", "main", exc);
			}

			return retVal;
		}

		/// <summary>
		/// The field list is built before the duplicate check; CreateRecord hands the new id back
		/// through the ref argument, which is then copied into the VO. A duplicate e-mail throws
		/// into the catch, so the method returns false and nothing is inserted. RecordExists
		/// reports false when its own query fails, in which case the insert is still attempted.
		/// </summary>
		public bool Save()
		{
			bool isRecordExists = false;
			bool blnSave = false;

			Filter[] arrFilters;

			UInt64 CustID = 0;

			try
			{
				arrFilters = prepareFieldValueList();

				isRecordExists = RecordExists();
				if (isRecordExists == false)
				{
					blnSave = m_ObjDataAccessLayer.CreateRecord("tbl_customers", arrFilters, m_TableFieldTypes, ref CustID);
					m_CustomerVO.CustID = CustID;
				}
				else
				{
					throw new Exception("Record already exists! Email:'" + m_CustomerVO.EmailID + "'");
				}
				if (blnSave == false)
					throw new Exception("Cannot create record!");
			}
			catch (Exception exc)
			{
				m_ExceptionLogger.LogError(CLASS_NAME, "Save", exc);
			}

			return blnSave;
		}

		public bool Update()
		{
			bool exists = false;
			bool blnUpdated = false;

			Filter[] arrFilter;
			Filter[] arrPK;

			try
			{
				// Existence is checked by CustID, the e-mail must not belong to another customer,
				// and the UPDATE itself is keyed on CUSTOMER_ID.
				exists = m_ObjDataAccessLayer.RecordExist("tbl_customers", m_ObjDataAccessLayer.prepareFilter(getPrimaryKeyFilter(), m_TableFieldTypes));
				UInt64 emailOwner = GetCustomerID(m_CustomerVO.EmailID);
				// Because an unused e-mail yields 0, only a match on a different id rejects:
				// customer 7 moving to an address held by customer 12 throws, while keeping its
				// own or taking a fresh address proceeds. This check runs before exists is acted
				// on, so a missing record whose e-mail belongs to someone else reports the e-mail
				// error.
				if (emailOwner != 0 && emailOwner != m_CustomerVO.CustID)
					throw new Exception("Record already exists! Email:'" + m_CustomerVO.EmailID + "'");
				if (exists == true)
				{
					arrFilter = prepareFieldValueList();
					arrPK = getPrimaryKeyFilter();

					string PKCondition = m_ObjDataAccessLayer.prepareFilter(arrPK, m_TableFieldTypes);

					blnUpdated = m_ObjDataAccessLayer.UpdateRecord("tbl_customers", arrFilter, m_TableFieldTypes, PKCondition);
				}
				else
				{
                    throw new Exception("Cannot find record! ID:'" + m_CustomerVO.CustID.ToString() + "'");
				}

				if (blnUpdated == false)
                    throw new Exception("Cannot update record! ID:'" + m_CustomerVO.CustID.ToString() + "'");
			}
			catch (Exception exc)
			{
				m_ExceptionLogger.LogError(CLASS_NAME, "Update", exc);
			}

			return blnUpdated;
		}

		/// <summary>
		/// The six pairs serve as the column values for both insert and update; CUSTOMER_ID is
		/// absent, so an insert relies on the id coming back from CreateRecord and an update never
		/// changes the key. Returns null if building the array throws.
		/// </summary>
		private Filter[] prepareFieldValueList()
		{
			try
			{
				Filter f1 = new Filter();
				f1.FieldName = "CUST_NAME";
				f1.Operator = Operator.Equal;
				f1.Value = m_CustomerVO.Name;

				Filter f2 = new Filter();
				f2.FieldName = "CUST_EMAIL_ID";
				f2.Operator = Operator.Equal;
				f2.Value = m_CustomerVO.EmailID;

				Filter f3 = new Filter();
				f3.FieldName = "CUST_ORGANIZATION";
				f3.Operator = Operator.Equal;
				f3.Value = m_CustomerVO.OrgName;

				Filter f4 = new Filter();
				f4.FieldName = "CUST_CITY";
				f4.Operator = Operator.Equal;
				f4.Value = m_CustomerVO.City;

				Filter f5 = new Filter();
				f5.FieldName = "CUST_COUNTRY";
				f5.Operator = Operator.Equal;
				f5.Value = m_CustomerVO.Country;

				Filter f6 = new Filter();
				f6.FieldName = "CUST_CONTACT_NO";
				f6.Operator = Operator.Equal;
				f6.Value = m_CustomerVO.ContactNo;

				Filter[] arrFilters;
				arrFilters = new Filter[]{f1, f2, f3, f4, f5, f6};
				return arrFilters;
			}
			catch (Exception exc)
			{
				m_ExceptionLogger.LogError(CLASS_NAME, "prepareFieldValueList", exc);
				return null;
			}
		}

		/// <summary>
		/// The customer's e-mail acts as the uniqueness key for inserts.
		/// </summary>
		private bool RecordExists()
		{
			bool blnExists = false;
			try
			{
				Filter[] arrUnique = getUniqueKeyFilter();

				string filterUnique = m_ObjDataAccessLayer.prepareFilter(arrUnique, m_TableFieldTypes);

				blnExists = m_ObjDataAccessLayer.RecordExist("tbl_customers", filterUnique);
			}
			catch (Exception exc)
			{
				blnExists = false;
				m_ExceptionLogger.LogError(CLASS_NAME, "RecordExists", exc);
			}
			return blnExists;
		}

		private Filter[] getUniqueKeyFilter()
		{
			Filter f1 = new Filter();
			f1.FieldName = "CUST_EMAIL_ID";
			f1.Operator = Operator.Equal;
			f1.Value = m_CustomerVO.EmailID;

			Filter[] arrFilters;
			arrFilters = new Filter[] { f1 };
			return arrFilters;
		}

		/// <summary>
		/// CUSTOMER_ID is not read back because the VO already holds it and it forms the lookup
		/// condition.
		/// </summary>
		private string[] buildFieldList()
		{
			string[] fields;
			fields = new string[]{	"CUST_EMAIL_ID", 
									"CUST_NAME",
									"CUST_CONTACT_NO",
                                    "CUST_CITY", 
									"CUST_COUNTRY", 
									"CUST_ORGANIZATION"
							};

			return fields;
		}

		/// <summary>
		/// Loads the single row matching CustID and copies its columns into the VO; any read error
		/// is logged and the VO is left as it was.
		/// </summary>
		private void getRecordDetails()
		{
			DataSet dsCurrent = new DataSet();
			try
			{
				string[] fields = buildFieldList();

				Filter[] arrPK = getPrimaryKeyFilter();

				string PrimaryFilter = m_ObjDataAccessLayer.prepareFilter(arrPK, m_TableFieldTypes);

				dsCurrent = m_ObjDataAccessLayer.ReadRecord("tbl_customers", fields, PrimaryFilter);

				DataTable dtDetail = dsCurrent.Tables[0];

				assignValuesToProperties(dtDetail);
			}
			catch (Exception exc)
			{
				m_ExceptionLogger.LogError(CLASS_NAME, "getRecordDetails", exc);
			}
		}

		private Filter[] getPrimaryKeyFilter()
		{
			Filter f1 = new Filter();
			f1.Operator = Operator.Equal;
			f1.FieldName = "CUSTOMER_ID";
			f1.Value = m_CustomerVO.CustID;

			Filter[] arrFilters;
			arrFilters = new Filter[] { f1 };
			return arrFilters;
		}

		/// <summary>
		/// Every column has its own try, so a failing field is logged under its name while the
		/// others still load. A DBNull value leaves that VO property unchanged, and a non-string
		/// value throws on the cast. With zero rows, each field logs an index error in turn.
		/// </summary>
		private void assignValuesToProperties(DataTable dt)
		{
			string currField;
			try
			{
				currField = null;
				try
				{
					currField = "CUST_NAME";
					if (dt.Rows[0][currField] != System.DBNull.Value)
					{
						m_CustomerVO.Name = (string)dt.Rows[0][currField];
					}
				}
				catch (Exception exc)
				{
					m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", currField, exc);
				}
				try
				{
					currField = "CUST_ORGANIZATION";
					if (dt.Rows[0][currField] != System.DBNull.Value)
					{
						m_CustomerVO.OrgName = (string)dt.Rows[0][currField];
					}
				}
				catch (Exception exc)
				{
					m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", currField, exc);
				}

				try
				{
					currField = "CUST_EMAIL_ID";
					if (dt.Rows[0][currField] != System.DBNull.Value)
					{
						m_CustomerVO.EmailID = (string)dt.Rows[0][currField];
					}
				}
				catch (Exception exc)
				{
					m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", currField, exc);
				}

				try
				{
					currField = "CUST_CITY";
					if (dt.Rows[0][currField] != System.DBNull.Value)
					{
						m_CustomerVO.City = (string)dt.Rows[0][currField];
					}
				}
				catch (Exception exc)
				{
					m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", currField, exc);
				}

				try
				{
					currField = "CUST_COUNTRY";
					if (dt.Rows[0][currField] != System.DBNull.Value)
					{
						m_CustomerVO.Country = (string)dt.Rows[0][currField];
					}
				}
				catch (Exception exc)
				{
					m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", currField, exc);
				}
				try
				{
					currField = "CUST_CONTACT_NO";
					if (dt.Rows[0][currField] != System.DBNull.Value)
					{
						m_CustomerVO.ContactNo = (string)dt.Rows[0][currField];
					}
				}
				catch (Exception exc)
				{
					m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", currField, exc);
				}
			}
			catch (Exception exc)
			{
				m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", exc);
			}
		}

		/// <summary>
		/// Runs once before the class is first used, so the logger exists even when a static helper
		/// is the first call.
		/// </summary>
		static Customers()
		{
			m_ExceptionLogger = new Logger.ExceptionLogger(CLASS_NAME);
		}
	}
}
