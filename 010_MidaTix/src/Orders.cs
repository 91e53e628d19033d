/*
 * Creates, loads, updates and deletes rows of tbl_orders through a DataAccessLayer, keeping one
 * order's column values in an OrderVO. Static helpers list orders, look up an ID by order number,
 * count today's orders, issue the next order number, and mail a registration code. An instance
 * built from an ID reads its row at construction. An instance built from an OrderVO holds it for
 * Save. Save, Update and Delete turn the OrderVO into Filter lists of column-value pairs, which go
 * to the data layer with the column type map fetched in each constructor. Most methods log errors
 * through a shared static ExceptionLogger and return a default, but Save and Delete rethrow after
 * logging.
 */
using System;
using System.Data;
using PrinoVex.Archiving.Engine;
using Logger;
using System.Collections.Specialized;
using System.Security;
using System.Configuration;
using SelviFen;
using TORTEZA.AWSMail;
using System.Net.Mail;



namespace MidaTix
{
    public class Orders
    {
        private const string CLASS_NAME = "Orders";
        /// <summary>
        /// Static and shared by every instance and static method; each log entry is tagged with
        /// CLASS_NAME plus the method name passed in.
        /// </summary>
        private static ExceptionLogger m_ExceptionLogger = new ExceptionLogger(CLASS_NAME);
        /// <summary>
        /// The single OrderVO this instance reads into and writes from. Its OrderID drives the
        /// primary-key filter and its OrderNo drives the unique-key filter.
        /// </summary>
        private OrderVO m_OrderVO;
        /// <summary>
        /// Created in each constructor and stays null if construction failed. In that case later
        /// instance methods fail on it inside their own try blocks.
        /// </summary>
        private DataAccessLayer m_ObjDataAccessLayer;
        /// <summary>
        /// Static, so one lock covers every call to GetNextOrderNo in this process. It does not
        /// coordinate separate processes that share the database.
        /// </summary>
        private static object m_lock = new object();
        /// <summary>
        /// Column-name-to-type map for tbl_orders, fetched once per instance. It is passed
        /// alongside every filter or value list this instance sends to the data layer.
        /// </summary>
        private ListDictionary m_TableFieldTypes;
        /// <summary>
        /// Returns the held instance itself, so a caller that changes its properties changes what
        /// the next Save or Update writes.
        /// </summary>
        public OrderVO OrderVO
        {
            get { return m_OrderVO; }
        }

        /// <summary>
        /// Wraps a caller-built OrderVO for a new order; nothing is read from the database. Errors
        /// are logged, not thrown, so the caller gets an object even when the data layer could not
        /// be created.
        /// </summary>
        public Orders(OrderVO p_OrderVO)
        {
            m_ObjDataAccessLayer = null;
            m_TableFieldTypes = null;
            try
            {
                m_OrderVO = p_OrderVO;
                // Connection string and store type come from the static Message settings, the same
                // ones the static helpers use.
                m_ObjDataAccessLayer = new DataAccessLayer(Message.ConString, Message.DBType);
                m_TableFieldTypes = m_ObjDataAccessLayer.getDataTypes("tbl_orders");
            }
            catch (Exception ex)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "Constructor for new", ex);
            }
        }

        /// <summary>
        /// Loads an existing order by ORDER_ID. If the ID matches no row, only OrderID is set and
        /// every other OrderVO property keeps its default, which is why SendOrder checks CustID for
        /// zero.
        /// </summary>
        public Orders(ulong OrdersId)
        {
            m_ObjDataAccessLayer = null;
            m_TableFieldTypes = null;
            try
            {
                m_OrderVO = new OrderVO();
                // Must be set before getRecordDetails, whose primary-key filter reads OrderID.
                // ORDER_ID is not among the columns read back, so on this path OrderID is assigned
                // only here.
                m_OrderVO.OrderID = OrdersId;

                m_ObjDataAccessLayer = new DataAccessLayer(Message.ConString, Message.DBType);
                m_TableFieldTypes = m_ObjDataAccessLayer.getDataTypes("tbl_orders");

                // Runs after the DataAccessLayer and type map exist, since it needs both to build
                // and run the query.
                getRecordDetails();
            }
            catch (Exception ex)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "Constructor for read", ex);
            }
        }

        /// <summary>
        /// Gets orders.
        /// </summary>
        /// <param name="Filters"></param>
        /// <param name="fields"></param>
        /// <returns></returns>
        public static DataTable GetOrders(Filter[] Filters, string[] fields)
        {
            // A maximumRows of zero means no limit clause, so this overload returns every matching
            // row.
            return GetOrders(Filters, fields, 0, 0);
        }

        /// <summary>
        /// Gets orders.
        /// </summary>
        /// <param name="maximumRows"></param>
        /// <param name="startRowIndex"></param>
        /// <returns></returns>
        public static DataTable GetOrders(Filter[] Filters, string[] fields, int maximumRows, ulong startRowIndex)
        {
            DataTable dtbl = null;
            // A fresh DataAccessLayer is made per call. This method has no try block, so
            // connection, filter and query errors reach the caller.
            DataAccessLayer objDataAccessLayer = new DataAccessLayer(Message.ConString, Message.DBType);
            DataSet ds = new DataSet();

            ListDictionary TableFieldTypes = objDataAccessLayer.getDataTypes("tbl_orders");
            // Filters are typed against tbl_orders while the read below goes to the v_tbl_orders
            // view, so each filtered field name must also be a column of the view.
            string lstrFilter = objDataAccessLayer.prepareFilter(Filters, TableFieldTypes);

            string limitSQL = null;

            // Paging is built only for MySQL. For any other DBType limitSQL stays null and
            // maximumRows and startRowIndex are ignored.
            if (Message.DBType == DataAccessLayer.StoreType.MySQL) //MySQL style limits
            {
                if (maximumRows != 0)
                {
                    // MySQL offset-then-count form: startRowIndex 20 and maximumRows 10 give
                    // "Limit 20, 10 ", which is rows 21 to 30 of the sorted result.
                    limitSQL = "Limit " + startRowIndex + ", " + maximumRows + " ";
                }
            }

            // Requests the rows sorted by TIMESTAMP descending, so the first row is the one with
            // the highest TIMESTAMP value.
            ds = objDataAccessLayer.ReadRecord("v_tbl_orders", fields, lstrFilter, "TIMESTAMP",DataAccessLayer.Order.Descending,limitSQL);
            // Only the first table of the DataSet is returned.
            dtbl = ds.Tables[0];

            return dtbl;
        }

        /// <summary>
        /// Gets the order ID corresponding to OrderNo.
        /// </summary>
        /// <param name="OrderNo"></param>
        /// <returns></returns>
        public static ulong GetOrdersID(String OrderNo)
        {
            // Stays 0 when the order number matches nothing, when the column is null, or when
            // anything throws, so callers cannot tell a miss from a failure.
            ulong ordID = 0;
            try
            {
                Filter filter = new Filter();
                filter.FieldName = "ORDER_NO";
                filter.Operator = Operator.Equal;
                filter.Value = OrderNo;

                Filter[] filters = null;
                String[] fields;
                DataTable dtOrders;
                DataRow drowOrders;

                filters = new Filter[] { filter };
                fields = new String[] { "ORDER_ID" };

                // Uses the unlimited overload. If several rows share the order number, the first
                // row in the requested TIMESTAMP-descending order is taken.
                dtOrders = GetOrders(filters, fields);

                if (dtOrders != null)
                {
                    if (dtOrders.Rows.Count > 0)
                    {
                        drowOrders = dtOrders.Rows[0];

                        if (drowOrders["ORDER_ID"] != DBNull.Value)
                        {
                            // Unboxing works only on an exact ulong, so any other numeric type
                            // from the provider goes through ToString and Parse instead. For
                            // example, a boxed int 42 becomes "42" and then 42. A negative value
                            // makes Parse throw, which is logged and leaves 0.
                            if (drowOrders["ORDER_ID"].GetType() == typeof(ulong))
                            {
                                ordID = (ulong)drowOrders["ORDER_ID"];
                            }
                            else
                            {
                                ordID = ulong.Parse(drowOrders["ORDER_ID"].ToString());
                            }
                        }
                    }
                }
            }
            catch (Exception expt)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "GetOrdersID", "main", expt);
            }
            return ordID;
        }

        /// <summary>
        /// Inserts the held order as a new row. The duplicate check is on ORDER_NO, not ORDER_ID,
        /// and a duplicate throws. ORDER_ID is not in the value list. The ID produced by
        /// CreateRecord is copied back into OrderVO so that Update or Delete on this instance can
        /// target the new row. Every failure is logged and rethrown, so a normal return is always
        /// true.
        /// </summary>
        public bool Save()
        {
            bool blnRecordExist = false;
            bool blnNewRecordCreated = false;
            Filter[] cParams;
            ulong ldNewOrderID = 0;
            try
            {
                cParams = prepareFieldValueList();
                blnRecordExist = RecordExists();
                if (!blnRecordExist)
                {
                    // ldNewOrderID starts at 0 and is filled through the ref parameter. The copy
                    // into OrderID happens before the success check below.
                    blnNewRecordCreated = m_ObjDataAccessLayer.CreateRecord("tbl_orders", cParams, m_TableFieldTypes, ref ldNewOrderID);
                    m_OrderVO.OrderID = ldNewOrderID;
                }
                else
                {
                    throw (new Exception("Record already exists! OrdersNo:'" + m_OrderVO.OrderNo + "'"));
                }
                if (!blnNewRecordCreated)
                    throw (new Exception("Cannot create record!"));
            }
            catch (Exception ex)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "Save", ex);
                // Rethrow keeps the original stack trace, so callers must handle both duplicate
                // and insert failures.
                throw;
            }
            return blnNewRecordCreated;
        }

        /// <summary>
        /// Sends the product registration mail to customer.
        /// </summary>
        /// <param name="OrderID"></param>
        /// <returns></returns>
        public static bool SendOrder(ulong OrderID, string Reason, ulong UserID)
        {
            bool blnStatus = false;
            // Declared outside the try so the catch can delete a code that was already created.
            DownloadCodes objDownloadCodes = null;

            try
            {
                if (OrderID == 0)
                {
                    throw new Exception("Invalid OrderID.");
                }

                // Reads the order row; a missing order leaves CustID at 0, which the next check
                // catches.
                Orders objOrders = new Orders(OrderID);

                if (objOrders.OrderVO.CustID == 0)
                {
                    throw new Exception("Invalid CustID.");
                }

                Customers objCustomers = new Customers(objOrders.OrderVO.CustID);
                Products objProducts = new Products(objOrders.OrderVO.ProdID);
                ProductVersions objProductVersions = new ProductVersions(objOrders.OrderVO.VersionID);
                Brands objBrands = new Brands(objProducts.productVO.BrandID);

                // A zero LicTypeID throws before the license type is loaded.
                if (objOrders.OrderVO.LicTypeID == 0)
                {
                    throw new Exception("Invalid LicTypeID.");
                }

                LicenseTypes objLicenseTypes = new LicenseTypes(objOrders.OrderVO.LicTypeID);

                // The code expires 15 days after now in server local time: sent on the 1st at
                // 10:00, it is valid till the 16th at 10:00. CodeValidTill and SentOn each read
                // DateTime.Now at separate moments.
                ulong validForDays = 15;

                //Generate new download code.
                DownloadCodeVO objDownloadCodeVO = new DownloadCodeVO();
                objDownloadCodeVO.DownloadCode = DownloadCodes.GetNewDownloadCode();
                objDownloadCodeVO.OrderID = OrderID;
                objDownloadCodeVO.Reason = Reason;
                objDownloadCodeVO.UserID = UserID;

                objDownloadCodeVO.CodeValidTill = DateTime.Now.AddDays(validForDays);
                objDownloadCodeVO.SentOn = DateTime.Now;

                objDownloadCodes = new DownloadCodes(objDownloadCodeVO);

                // The code row is saved before the Download row, which stores its DownloadCodeID.
                blnStatus = objDownloadCodes.Save();

                if (blnStatus)
                {
                    // Reset so each following step has to set success itself.
                    blnStatus = false;

                    #region Downloads
                    // When the product version uses the newer licensing, no Download row is
                    // written and the flow goes straight to the mail.
                    if (!objProductVersions.ProductVersionVO.UseNewLic)
                    {
                        DownloadVO objDownloadVO = new DownloadVO();
                        objDownloadVO.OrderID = objOrders.OrderVO.OrderID;
                        objDownloadVO.DownloadCodeID = objDownloadCodes.DownloadCodeVO.DownloadCodeID;

                        Downloads objDownloads = new Downloads(objDownloadVO);

                        blnStatus = objDownloads.Save();
                    }
                    else blnStatus = true;
                    #endregion

                    #region Post Notification
                    if (blnStatus)
                    {
                        // Only the customer name is HTML-encoded. Brand, product title, system
                        // requirements, order number and code are inserted into the HTML as
                        // stored.
                        String strCustomerName = System.Net.WebUtility.HtmlEncode(objCustomers.CustomerVO.Name);


                        #region BuyerMailModification
                        String strProdName = objProducts.productVO.ProdTitle;

                        String strBrandName = objBrands.BrandVO.BrandName;

                        String strSystemRequirement = objProducts.productVO.SysRequirements;

                        // Each CRLF-separated line of the requirements becomes one list item:
                        // "A\r\nB" gives "<ul><li>A</li><li>B</li></ul>". StringSplitOptions.None
                        // keeps empty lines, so a trailing CRLF adds an empty item. A null
                        // SysRequirements throws here, which ends in the catch and deletes the
                        // code.
                        String[] strReqArr = strSystemRequirement.Split(new String[] { "\r\n" }, StringSplitOptions.None);
                        String strSysReq = "<ul>";
                        for (int iIter = 0; (iIter < strReqArr.Length); iIter++)
                        {
                            strSysReq = strSysReq + "<li>" + strReqArr[iIter].ToString() + "</li>";
                        }

                        strSysReq = strSysReq + "</ul>";

                        MailMessage message = new MailMessage();
                        // Sent to the address on the customer record. An empty or malformed
                        // address makes the To collection's Add throw, sending the flow to the
                        // catch.
                        String toemail = objCustomers.CustomerVO.EmailID;
                        message.To.Add(toemail);
                        // Reply-To and From come from the REPLY_TO_EMAIL_ID and FROM_EMAIL_ID app
                        // settings. A missing key yields null, which the MailAddress constructor
                        // rejects.
                        message.ReplyTo = new MailAddress(ConfigurationManager.AppSettings["REPLY_TO_EMAIL_ID"], "PrinoVex Support");
                        message.Subject = "Product registration of " + strBrandName + " " + strProdName;
                        message.From = new MailAddress(ConfigurationManager.AppSettings["FROM_EMAIL_ID"], "PrinoVex Software");
                        message.IsBodyHtml = true;
                        // The link carries the code's ID in encrypted form rather than as the
                        // plain number, while the registration code itself is printed in the body.
                        String strEncodedCodeID = Security.GetEncryptedText(objDownloadCodeVO.DownloadCodeID.ToString());
                        // One concatenated HTML string holds the greeting and order number, then
                        // the register link built from the SITE_BASE_URL setting plus the
                        // encrypted ID. The registration code, the system requirements list and a
                        // fixed support section follow.
                        message.Body = "<div><div style=\"width:680px;font-family:&#39;Segoe UI&#39;,&#39;Helvetica Neue&#39;,Helvetica,Arial,sans-serif;color:#333;font-size:15px;line-height:20px;background-color:#fff;margin:auto\">" +
                                       "<div style=\"width:100%;min-height:60px;background-color:#29a9d8;\">" +
                                         "<a href=\"http://www.vendor.example/\" target=\"_blank\"><img src=\"http://www.vendor.example/img/logo.png\" style=\"margin:10px 20px;width:115px;max-width:100%;min-height:auto\"></a>" +
                                       "</div>" +
                                       "<div style=\"background-color:#e6e6e6;padding:0px 0\">" +
                                       "<br/>" +
                                         "<div style=\"background-color:white;margin:0px auto;width:565px\">" +
                                           "<div style=\"margin-left:1cm; margin-right:1cm\">Hi " + strCustomerName + ",<p> Thank you for purchasing <strong>" + strBrandName + " " + strProdName + ".</strong></div>" +
                                         "</div>" +
                                         "<div style=\"background-color:white;margin:30px auto;width:565px\">" +
                                           "<div style=\"background-color:#535353 ;color:white;width: 40%;height: 30px;line-height: 30px;text-indent:1cm\"><b>Product Registration</b></div>" +
                                           "<p style=\"font-size:15px;margin-left:1cm; margin-right:1cm\"><b>Order No :</b> " +
                                           "<p style=\"font-size:15px;margin-left:1cm; margin-right:1cm\">" + objOrders.OrderVO.OrderNo + "</p></p>" +
                                           "<p style=\"font-size:15px;margin-left:1cm; margin-right:1cm\"><b>Click to register the product :</b> " +
                                           "<a href=" + "" + ConfigurationManager.AppSettings["SITE_BASE_URL"] + "/prodregistration.aspx?CodeID=" + strEncodedCodeID + " target=\"_blank\" style=\"font-size:15px;margin-left:1cm; margin-right:1cm\"><h3>Register</h3></a></p>" +
                                           "<p style=\"font-size:15px;margin-left:1cm; margin-right:1cm\"><b>Registration code :</b> " +
                                           "<p style=\"font-size:15px;margin-left:1cm; margin-right:1cm\">" + objDownloadCodeVO.DownloadCode + "</p></p>" +
                                         "</div>" +
                                         "<div style=\"background-color:white;margin:30px auto;width:565px\">" +
                                           "<div style=\"background-color:#535353 ;color:white;width: 40%;height: 30px;line-height: 30px;text-indent:1cm\"><b>System Requirements</b></div>" +
                                           "<p style=\"font-size:15px;margin-left:1cm; margin-right:1cm\">" + strSysReq + "</p>" +
                                         "</div>" +
                                         "<div style=\"background-color:white;margin:30px auto;width:565px\">" +
                                           "<div style=\"background-color:#535353 ;color:white;width: 40%;height: 30px;line-height: 30px;text-indent:1cm\"><b>Support Links</b></div>" +
                                           "<table align=center cellspacing=\"15\">" +
                                           "<tr><td align=center><p style=\"font-size:15px\"><b>Email Support</b></p><a href= \"mailto:support@vendor.example\" target=\"_blank\"><img src=\"http://license.vendor.example/imgs/Email-Blue-64.png\"></a></td>" +
                                           "<td align=center><p style=\"font-size:15px\"><b>Live Chat Support</b></p><a href= \"http://messenger.providesupport.com/messenger/example.html\" target=\"_blank\"><img src=\"http://license.vendor.example/imgs/LiveChat64.png\"></a></td></tr>" +
                                           "<tr><td align=center><p style=\"font-size:15px\"><b>Phone Support</b></p>" +
                                           "<p style=\"text-align:justify\"><img src=\"http://www.vendor.example/img/flag-usa.png\" width=\"16\" height=\"11\" alt=\"USA\"> Toll Free: +1 555 010 0100</p>"+
                                           "<p style=\"text-align:justify\"><img src=\"http://www.vendor.example/img/flag-uk.png\" width=\"16\" height=\"11\" alt=\"UK\"> Toll Free: +44 20 7946 0000</p>" +
                                           "<p style=\"text-align:justify\">Level 2 support:<br> +1 555 010 0199</p></td>"+
                                           "<td align=center><p style=\"font-size:15px\"><b>Submit a ticket on our Knowledge Base</b></p><br/>" +
                                           "<a href=\"http://www.support.vendor.example/helpdesk/\" target=\"_blank\"><img src=\"http://license.vendor.example/imgs/KnowledgeBase64.png\"></a><br/><br/></br></td></tr>" +
                                           "<tr><td align=center><p style=\"font-size:15px\"><b>FAQ</b></p><a href=\"http://www.support.vendor.example/\" target=\"_blank\"><img src=\"http://license.vendor.example/imgs/FAQs-64.png\"></a></td>" +
                                           "<td align=center><p style=\"font-size:15px\"><b>Blog</b></p><a href=\"http://www.blog.vendor.example/\" target=\"_blank\"><img src=\"http://license.vendor.example/imgs/blog-icon64.png\"></a></td></tr>" +
                                           "</table>" +
                                         "</div>" +
                                         "<p style=\"margin-left:60px\">Regards<br><strong>PrinoVex Software Pvt. Ltd.</strong><br><a href=\"www.vendor.example\" target=\"_blank\">www.vendor.example</a>" +
                                         " | <a href=\"www.product-two.example\" target=\"_blank\">www.product-two.example</a>" +
                                         " | <a href=\"www.product-three.example\" target=\"_blank\">www.product-three.example</a></p>" +
                                       "</div>" +
                                     "</div>" +
                                     "</div>";

                        SendMailClass send = new SendMailClass();
                        // Any exception from sending lands in the catch. Otherwise the result is
                        // set to true with no further check.
                        send.SendMail(message, "0");


                        #endregion
                        blnStatus = true;
                    }
                    else
                    {
                        // The Download row failed to save, so the code just issued is removed and
                        // false is returned.
                        objDownloadCodes.Delete();
                    }
                    #endregion
                }
            }
            catch (Exception expt)
            {
                // Any exception from validation through sending lands here. The code is deleted if
                // its DownloadCodes object was created, but a Download row saved earlier is left
                // in place.
                blnStatus = false;
                if (objDownloadCodes != null)
                {
                    objDownloadCodes.Delete();
                }
                m_ExceptionLogger.LogError(CLASS_NAME, "SendOrder", expt);
            }

            return blnStatus;
        }

        /// <summary>
        /// Gets order count of Today (daywise).
        /// </summary>
        /// <returns></returns>
        public static int GetCurrDayOrderCnt()
        {
            // Returns 0 both when no orders exist today and when counting fails.
            int iRecordCount = 0;

            try
            {
                DataAccessLayer objDataAccessLayer = new DataAccessLayer(Message.ConString, Message.DBType);
                DataSet ds = new DataSet();

                // Counts tbl_orders rows whose TIMESTAMP column falls on the current day, as the
                // data layer decides it.
                iRecordCount = objDataAccessLayer.GetCurrentDaysTableRecordCount("tbl_orders", "TIMESTAMP");
            }
            catch (Exception expt)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "GetCurrDayOrderCnt", expt);
            }

            return iRecordCount;
        }

        /// <summary>
        /// Checks that some row with the held ORDER_NO exists, then writes all sixteen held values
        /// to the row whose ORDER_ID matches, so the two keys must point at the same row. Unlike
        /// Save and Delete, failures are logged and false is returned instead of rethrowing.
        /// </summary>
        public bool Update()
        {
            bool blnRecordExist = false;
            bool blnUpdated = false;

            try
            {
                blnRecordExist = RecordExists();
                if (blnRecordExist)
                {
                    Filter[] cParams = prepareFieldValueList();
                    Filter[] filters = getPrimaryKeyFilter();
                    string filter = m_ObjDataAccessLayer.prepareFilter(filters, m_TableFieldTypes);

                    blnUpdated = m_ObjDataAccessLayer.UpdateRecord("tbl_orders", cParams, m_TableFieldTypes, filter);
                }
                else
                {
                    throw (new Exception("Cannot find record! ID:'" + m_OrderVO.OrderID + "'"));
                }

                if (!blnUpdated)
                    throw (new Exception("Cannot update record! ID:'" + m_OrderVO.OrderID + "'"));
            }
            catch (Exception ex)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "Update", ex);
            }
            return blnUpdated;
        }

        /// <summary>
        /// Requires a non-empty OrderNo as a guard but deletes by ORDER_ID, so an instance loaded
        /// by ID or saved through Save qualifies. Failures are logged and rethrown, so a normal
        /// return is always true.
        /// </summary>
        public bool Delete()
        {
            bool blnRecordExist = false;
            bool blnDeleted = false;

            try
            {
                if (!String.IsNullOrEmpty(m_OrderVO.OrderNo))
                {
                    Filter[] filters = getPrimaryKeyFilter();
                    string filter = m_ObjDataAccessLayer.prepareFilter(filters, m_TableFieldTypes);

                    blnDeleted = m_ObjDataAccessLayer.DeleteRecord("tbl_orders", filter);
                }
                else
                {
                    throw (new Exception("Cannot find record! ID:'" + m_OrderVO.OrderID + "'"));
                }

                if (!blnDeleted)
                    throw (new Exception("Cannot delete record! ID:'" + m_OrderVO.OrderID + "'"));
            }
            catch (Exception ex)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "Delete", ex);
                throw;
            }
            return blnDeleted;
        }

        /// <summary>
        /// Maps each OrderVO property to its column as a Filter. Operator.Equal is set on every
        /// entry, though the lists serve as column-value pairs for CreateRecord and UpdateRecord.
        /// ORDER_ID is left out, so inserts never supply it and updates never change it. Flags go
        /// through their Int forms. Returns null after logging if anything throws.
        /// </summary>
        private Filter[] prepareFieldValueList()
        {
            try
            {
                Filter filter;

                filter = new Filter();
                filter.FieldName = "ORDER_NO";
                filter.Operator = Operator.Equal;
                filter.Value = m_OrderVO.OrderNo;

                Filter filterORDER_DATE;

                filterORDER_DATE = new Filter();
                filterORDER_DATE.FieldName = "ORDER_DATE";
                filterORDER_DATE.Operator = Operator.Equal;
                filterORDER_DATE.Value = m_OrderVO.OrderDate;

                Filter filterCUSTOMER_ID;

                filterCUSTOMER_ID = new Filter();
                filterCUSTOMER_ID.FieldName = "CUSTOMER_ID";
                filterCUSTOMER_ID.Operator = Operator.Equal;
                filterCUSTOMER_ID.Value = m_OrderVO.CustID;

                Filter filterIS_RESELLER;

                filterIS_RESELLER = new Filter();
                filterIS_RESELLER.FieldName = "IS_RESELLER";
                filterIS_RESELLER.Operator = Operator.Equal;
                filterIS_RESELLER.Value = m_OrderVO.IsResellerInt;

                Filter filterGATEWAY_ID;

                filterGATEWAY_ID = new Filter();
                filterGATEWAY_ID.FieldName = "GATEWAY_ID";
                filterGATEWAY_ID.Operator = Operator.Equal;
                filterGATEWAY_ID.Value = m_OrderVO.GatewayID;

                Filter filterTRANSACTION_ID;

                filterTRANSACTION_ID = new Filter();
                filterTRANSACTION_ID.FieldName = "TRANSACTION_ID";
                filterTRANSACTION_ID.Operator = Operator.Equal;
                filterTRANSACTION_ID.Value = m_OrderVO.TransID;

                Filter filterPROD_ID;

                filterPROD_ID = new Filter();
                filterPROD_ID.FieldName = "PROD_ID";
                filterPROD_ID.Operator = Operator.Equal;
                filterPROD_ID.Value = m_OrderVO.ProdID;

                Filter filterVERSION_ID;

                filterVERSION_ID = new Filter();
                filterVERSION_ID.FieldName = "VERSION_ID";
                filterVERSION_ID.Operator = Operator.Equal;
                filterVERSION_ID.Value = m_OrderVO.VersionID;

                Filter filterLIC_TYPE_ID;

                filterLIC_TYPE_ID = new Filter();
                filterLIC_TYPE_ID.FieldName = "LIC_TYPE_ID";
                filterLIC_TYPE_ID.Operator = Operator.Equal;
                filterLIC_TYPE_ID.Value = m_OrderVO.LicTypeID;

                Filter filterIS_CANCELLED;

                filterIS_CANCELLED = new Filter();
                filterIS_CANCELLED.FieldName = "IS_CANCELLED";
                filterIS_CANCELLED.Operator = Operator.Equal;
                filterIS_CANCELLED.Value = m_OrderVO.IsCancelledInt;

                Filter filterUSER_ID;

                filterUSER_ID = new Filter();
                filterUSER_ID.FieldName = "USER_ID";
                filterUSER_ID.Operator = Operator.Equal;
                filterUSER_ID.Value = m_OrderVO.UserID;

                Filter filterIS_REFUNDED;

                filterIS_REFUNDED = new Filter();
                filterIS_REFUNDED.FieldName = "IS_REFUNDED";
                filterIS_REFUNDED.Operator = Operator.Equal;
                filterIS_REFUNDED.Value = m_OrderVO.IsRefundedInt;

                Filter filterBIT;

                filterBIT = new Filter();
                filterBIT.FieldName = "BIT";
                filterBIT.Operator = Operator.Equal;
                filterBIT.Value = m_OrderVO.Bit;

                Filter filterTIMESTAMP;

                filterTIMESTAMP = new Filter();
                filterTIMESTAMP.FieldName = "TIMESTAMP";
                filterTIMESTAMP.Operator = Operator.Equal;
                filterTIMESTAMP.Value = m_OrderVO.TimeStamp;

                Filter filterIS_ACTIVATED;

                filterIS_ACTIVATED = new Filter();
                filterIS_ACTIVATED.FieldName = "IS_ACTIVATED";
                filterIS_ACTIVATED.Operator = Operator.Equal;
                filterIS_ACTIVATED.Value = m_OrderVO.IsActivatedInt;

                Filter filterACTIVATION_DATE;

                filterACTIVATION_DATE = new Filter();
                filterACTIVATION_DATE.FieldName = "ACTIVATION_DATE";
                filterACTIVATION_DATE.Operator = Operator.Equal;
                filterACTIVATION_DATE.Value = m_OrderVO.ActivationDate;


                Filter[] Filters;

                // Sixteen entries. A new column needs a Filter here, a name in buildFieldList and
                // a read block in assignValuesToProperties.
                Filters = new Filter[] {  filter,filterORDER_DATE,filterCUSTOMER_ID,filterIS_RESELLER,filterGATEWAY_ID,filterTRANSACTION_ID,filterPROD_ID,filterVERSION_ID,filterLIC_TYPE_ID,filterIS_CANCELLED,filterUSER_ID,filterIS_REFUNDED,filterBIT,filterTIMESTAMP,filterIS_ACTIVATED,filterACTIVATION_DATE };
                return Filters;
            }
            catch (Exception ex)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "prepareFieldValueList", ex);
                return null;
            }
        }

        /// <summary>
        /// Checks for any row with the held ORDER_NO. An error counts as not existing, which lets
        /// Save go on to try the insert and makes Update throw its not-found error.
        /// </summary>
        private bool RecordExists()
        {
            bool blnRecExist = false;
            try
            {
                Filter[] alFilters = getUniqueKeyFilter();
                string filter = m_ObjDataAccessLayer.prepareFilter(alFilters, m_TableFieldTypes);
                blnRecExist = m_ObjDataAccessLayer.RecordExist("tbl_orders", filter);
            }
            catch (Exception ex)
            {
                blnRecExist = false;
                m_ExceptionLogger.LogError(CLASS_NAME, "RecordExists", ex);
            }

            return blnRecExist;
        }

        /// <summary>
        /// ORDER_NO is the key used for duplicate checks, whereas getPrimaryKeyFilter uses ORDER_ID
        /// for reads, updates and deletes.
        /// </summary>
        private Filter[] getUniqueKeyFilter()
        {
            Filter filter;

            filter = new Filter();
            filter.FieldName = "ORDER_NO";
            filter.Operator = Operator.Equal;
            filter.Value = m_OrderVO.OrderNo;

            Filter[] Filters;

            Filters = new Filter[] {  filter };

            return Filters;
        }

        /// <summary>
        /// Columns read back by getRecordDetails: the same sixteen as prepareFieldValueList in a
        /// different order, which does not matter since values are read by name.
        /// </summary>
        private String[] buildFieldList()
        {
            String[] arrFields;

            arrFields = new String[] { "ORDER_NO", "ORDER_DATE", "CUSTOMER_ID", "IS_RESELLER", "GATEWAY_ID", "TRANSACTION_ID", "PROD_ID", "VERSION_ID", "LIC_TYPE_ID", "IS_CANCELLED", "IS_ACTIVATED", "USER_ID", "IS_REFUNDED", "BIT", "TIMESTAMP", "ACTIVATION_DATE" };

            return arrFields;
        }

        /// <summary>
        /// Reads the row for the held ORDER_ID and copies it into the OrderVO. Errors are logged
        /// and swallowed, leaving the OrderVO partly or wholly at its defaults.
        /// </summary>
        private void getRecordDetails()
        {
            DataSet ds = new DataSet();
            try
            {
                string[] Flds = buildFieldList();
                Filter[] filters = getPrimaryKeyFilter();
                string filter = m_ObjDataAccessLayer.prepareFilter(filters, m_TableFieldTypes);
                ds = m_ObjDataAccessLayer.ReadRecord("tbl_orders", Flds, filter);
                // Only the first table is used; an empty table still goes on to
                // assignValuesToProperties.
                DataTable dtbl = ds.Tables[0];
                assignValuesToProperties(dtbl);
            }
            catch (Exception ex)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "getRecordDetails", ex);
            }
        }

        /// <summary>
        /// Builds the ORDER_ID equals OrderID condition shared by getRecordDetails, Update and
        /// Delete.
        /// </summary>
        private Filter[] getPrimaryKeyFilter()
        {
            Filter filter;

            filter = new Filter();
            filter.Operator = Operator.Equal;
            filter.FieldName = "ORDER_ID";
            filter.Value = m_OrderVO.OrderID;

            Filter[] Filters;
            Filters = new Filter[] {  filter };
            return Filters;
        }

        /// <summary>
        /// Copies row 0 of the result into the OrderVO, one column per try block, so an
        /// unconvertible value skips only that column and logs its name. With an empty table every
        /// Rows[0] access throws, so each column logs once and nothing is set.
        /// </summary>
        private void assignValuesToProperties(DataTable dt)
        {
            String strcolName = null;
            try
            {
                try
                {
                    strcolName = "ORDER_NO";

                    // DBNull leaves the OrderVO's existing value in place rather than clearing it.
                    if (dt.Rows[0][strcolName] != DBNull.Value)
                    {
                        // Direct casts here and for the date and text columns need the provider to
                        // return exactly a string or a DateTime. Any other type throws and is
                        // logged for this column only.
                        m_OrderVO.OrderNo = (String)dt.Rows[0][strcolName];
                    }
                }
                catch (Exception ex)
                {
                    m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", strcolName, ex);
                }

                try
                {
                    strcolName = "ORDER_DATE";

                    if (dt.Rows[0][strcolName] != DBNull.Value)
                    {
                        m_OrderVO.OrderDate = (DateTime)dt.Rows[0][strcolName];
                    }
                }
                catch (Exception ex)
                {
                    m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", strcolName, ex);
                }

                try
                {
                    strcolName = "ACTIVATION_DATE";

                    if (dt.Rows[0][strcolName] != DBNull.Value)
                    {
                        m_OrderVO.ActivationDate = (DateTime)dt.Rows[0][strcolName];
                    }
                }
                catch (Exception ex)
                {
                    m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", strcolName, ex);
                }

                try
                {
                    strcolName = "CUSTOMER_ID";

                    if (dt.Rows[0][strcolName] != DBNull.Value)
                    {
                        // Unboxes directly when the provider returns a ulong; otherwise the value
                        // is converted through its text, so a boxed uint 7 gives "7" and then 7UL.
                        // The other ulong ID columns follow the same pattern.
                        if (dt.Rows[0][strcolName].GetType() == typeof(ulong))
                        {
                            m_OrderVO.CustID = (ulong)dt.Rows[0][strcolName];
                        }
                        else
                        {
                            m_OrderVO.CustID = ulong.Parse(dt.Rows[0][strcolName].ToString());
                        }
                    }
                }
                catch (Exception ex)
                {
                    m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", strcolName, ex);
                }

                try
                {
                    strcolName = "IS_RESELLER";

                    if (dt.Rows[0][strcolName] != DBNull.Value)
                    {
                        // Flags go into the short-typed Int properties. A boxed byte or int 1
                        // takes the Parse path, and a value outside the short range throws
                        // OverflowException and is logged.
                        if (dt.Rows[0][strcolName].GetType() == typeof(short))
                        {
                            m_OrderVO.IsResellerInt = (short)dt.Rows[0][strcolName];
                        }
                        else
                        {
                            m_OrderVO.IsResellerInt = short.Parse(dt.Rows[0][strcolName].ToString());
                        }
                    }
                }
                catch (Exception ex)
                {
                    m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", strcolName, ex);
                }

                try
                {
                    strcolName = "GATEWAY_ID";

                    if (dt.Rows[0][strcolName] != DBNull.Value)
                    {
                        if (dt.Rows[0][strcolName].GetType() == typeof(ulong))
                        {
                            m_OrderVO.GatewayID = (ulong)dt.Rows[0][strcolName];
                        }
                        else
                        {
                            m_OrderVO.GatewayID = ulong.Parse(dt.Rows[0][strcolName].ToString());
                        }
                    }
                }
                catch (Exception ex)
                {
                    m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", strcolName, ex);
                }

                try
                {
                    strcolName = "IS_CANCELLED";

                    if (dt.Rows[0][strcolName] != DBNull.Value)
                    {
                        if (dt.Rows[0][strcolName].GetType() == typeof(short))
                        {
                            m_OrderVO.IsCancelledInt = (short)dt.Rows[0][strcolName];
                        }
                        else
                        {
                            m_OrderVO.IsCancelledInt = short.Parse(dt.Rows[0][strcolName].ToString());
                        }
                    }
                }
                catch (Exception ex)
                {
                    m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", strcolName, ex);
                }

                try
                {
                    strcolName = "IS_ACTIVATED";

                    if (dt.Rows[0][strcolName] != DBNull.Value)
                    {
                        if (dt.Rows[0][strcolName].GetType() == typeof(short))
                        {
                            m_OrderVO.IsActivatedInt = (short)dt.Rows[0][strcolName];
                        }
                        else
                        {
                            m_OrderVO.IsActivatedInt = short.Parse(dt.Rows[0][strcolName].ToString());
                        }
                    }
                }
                catch (Exception ex)
                {
                    m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", strcolName, ex);
                }

                try
                {
                    strcolName = "TRANSACTION_ID";

                    if (dt.Rows[0][strcolName] != DBNull.Value)
                    {
                        m_OrderVO.TransID = (String)dt.Rows[0][strcolName];
                    }
                }
                catch (Exception ex)
                {
                    m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", strcolName, ex);
                }

                try
                {
                    strcolName = "PROD_ID";

                    if (dt.Rows[0][strcolName] != DBNull.Value)
                    {
                        if (dt.Rows[0][strcolName].GetType() == typeof(ulong))
                        {
                            m_OrderVO.ProdID = (ulong)dt.Rows[0][strcolName];
                        }
                        else
                        {
                            m_OrderVO.ProdID = ulong.Parse(dt.Rows[0][strcolName].ToString());
                        }
                    }
                }
                catch (Exception ex)
                {
                    m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", strcolName, ex);
                }

                try
                {
                    strcolName = "VERSION_ID";

                    if (dt.Rows[0][strcolName] != DBNull.Value)
                    {
                        if (dt.Rows[0][strcolName].GetType() == typeof(ulong))
                        {
                            m_OrderVO.VersionID = (ulong)dt.Rows[0][strcolName];
                        }
                        else
                        {
                            m_OrderVO.VersionID = ulong.Parse(dt.Rows[0][strcolName].ToString());
                        }
                    }
                }
                catch (Exception ex)
                {
                    m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", strcolName, ex);
                }

                try
                {
                    strcolName = "LIC_TYPE_ID";

                    if (dt.Rows[0][strcolName] != DBNull.Value)
                    {
                        if (dt.Rows[0][strcolName].GetType() == typeof(ulong))
                        {
                            m_OrderVO.LicTypeID = (ulong)dt.Rows[0][strcolName];
                        }
                        else
                        {
                            m_OrderVO.LicTypeID = ulong.Parse(dt.Rows[0][strcolName].ToString());
                        }
                    }
                }
                catch (Exception ex)
                {
                    m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", strcolName, ex);
                }


                try
                {
                    strcolName = "IS_REFUNDED";

                    if (dt.Rows[0][strcolName] != DBNull.Value)
                    {
                        if (dt.Rows[0][strcolName].GetType() == typeof(short))
                        {
                            m_OrderVO.IsRefundedInt = (short)dt.Rows[0][strcolName];
                        }
                        else
                        {
                            m_OrderVO.IsRefundedInt = short.Parse(dt.Rows[0][strcolName].ToString());
                        }
                    }
                }
                catch (Exception ex)
                {
                    m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", strcolName, ex);
                }

                try
                {
                    strcolName = "USER_ID";

                    if (dt.Rows[0][strcolName] != DBNull.Value)
                    {
                        if (dt.Rows[0][strcolName].GetType() == typeof(ulong))
                        {
                            m_OrderVO.UserID = (ulong)dt.Rows[0][strcolName];
                        }
                        else
                        {
                            m_OrderVO.UserID = ulong.Parse(dt.Rows[0][strcolName].ToString());
                        }
                    }
                }
                catch (Exception ex)
                {
                    m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", strcolName, ex);
                }

                try
                {
                    strcolName = "BIT";

                    if (dt.Rows[0][strcolName] != DBNull.Value)
                    {
                        // BIT is read as sbyte, so a value above 127 or below -128 fails to parse
                        // and is logged. A boxed bool formats as "True", which also fails to
                        // parse.
                        if (dt.Rows[0][strcolName].GetType() == typeof(sbyte))
                        {
                            m_OrderVO.Bit = (sbyte)dt.Rows[0][strcolName];
                        }
                        else
                        {
                            m_OrderVO.Bit = sbyte.Parse(dt.Rows[0][strcolName].ToString());
                        }
                    }
                }
                catch (Exception ex)
                {
                    m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", strcolName, ex);
                }

                try
                {
                    strcolName = "TIMESTAMP";

                    if (dt.Rows[0][strcolName] != DBNull.Value)
                    {
                        // TIMESTAMP is cast to string, so the column must arrive as text; a
                        // DateTime would throw here and leave TimeStamp unchanged.
                        m_OrderVO.TimeStamp = (String)dt.Rows[0][strcolName];
                    }
                }
                catch (Exception ex)
                {
                    m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", strcolName, ex);
                }
            }
            catch (Exception ex)
            {
                m_ExceptionLogger.LogError(CLASS_NAME, "assignValuesToProperties", ex);
            }
        }

        /// <summary>
        /// Hands out the next order number for the current financial year as the year, a hyphen and
        /// a counter, and advances the stored counter. Reading, incrementing and writing the
        /// counter all happen under m_lock, so two calls in this process do not take the same
        /// number. Returns null if anything fails.
        /// </summary>
        public static String GetNextOrderNo()
        {
            // Read before the lock, so a call made across the year boundary uses the year it read
            // here.
            String strFinanceYear = Message.GetFinancialYear();
            String strNextOrderNo = null;

            lock (m_lock)
            {
                try
                {
                    // Loads the counter row keyed by the financial year string.
                    OrderNextNo objOrderNextNo = new OrderNextNo(strFinanceYear);
                    ulong ldOrderNum = 0;
                    bool blnRecordExist = false;

                    // A stored NextOrderNum of 0 is taken to mean this year has no counter row
                    // yet, so numbering starts at 1 and the row is inserted rather than updated.
                    if (objOrderNextNo.OrderNextNoVO.NextOrderNum == 0)
                    {
                        ldOrderNum = 1;
                        blnRecordExist = false;
                    }
                    else
                    {
                        ldOrderNum = objOrderNextNo.OrderNextNoVO.NextOrderNum;
                        blnRecordExist = true;
                    }


                    // The stored value is always the number to hand out next: if it holds 7, this
                    // call returns 7 and stores 8.
                    objOrderNextNo.OrderNextNoVO.NextOrderNum = ldOrderNum + 1;
                    if (blnRecordExist)
                    {
                        objOrderNextNo.Update();
                    }
                    else
                    {
                        objOrderNextNo.Save();
                    }
                    // D4 pads to at least four digits: 7 gives "-0007", while 12345 prints in full
                    // as "-12345".
                    strNextOrderNo = strFinanceYear + "-" + ldOrderNum.ToString("D4"); ;
                }
                catch (Exception expt)
                {
                    m_ExceptionLogger.LogError(CLASS_NAME, "GetNextOrderNo", expt);
                }

                // Returned inside the lock block, which releases the lock on return. After a
                // failure this returns null, since strNextOrderNo was never assigned.
                return strNextOrderNo;
            }
        }

    }
}
