/*
 * Builds and sends the HTML activation email for an order. It loads the order, then uses the
 * order's customer, license type, product and version IDs (and the product's brand ID) to load
 * those records, and assembles the subject and body from their fields. The details section holds
 * either the activation code or a download link, depending on the version's UseNewLic flag. The
 * finished MailMessage is handed to SendMailClass, and any exception along the way makes the
 * method return false without rethrowing.
 */
using Logger;
using PrinoVex.Archiving.Engine;
using SelviFen;
using System;
using System.Configuration;
using System.Net.Mail;


namespace MidaTix
{
    public class ProductRegistration
    {
        /// <summary>
        /// Returns true only after SendMail returns without throwing; ActivationCode appears in the
        /// mail only when UseNewLic is true.
        /// </summary>
        public static bool SendRegistrationMail(string ActivationCode, ulong OrderID)
        {
            bool SendOrNot = false;
            try
            {
                Orders objODRDAL = new Orders(OrderID);
                Customers objCustDAL = new Customers(objODRDAL.OrderVO.CustID);
                LicenseTypes objLicDAL = new LicenseTypes(objODRDAL.OrderVO.LicTypeID);
                ulong linkid;
                Products objProdDAL = new Products(objODRDAL.OrderVO.ProdID);
                // The brand is reached through the product, not through the order.
                Brands objBrandDAL = new Brands(objProdDAL.productVO.BrandID);
                ProductVersions objLinkDAL = new ProductVersions(objODRDAL.OrderVO.VersionID);
                string requirements = objProdDAL.productVO.SysRequirements;
                // Each CRLF-separated line of the system requirements becomes one list item, so
                // "A\r\nB" gives <ul><li>A</li><li>B</li></ul>. Lines separated by a bare \n stay
                // in one item, and a null SysRequirements throws, which makes the method return
                // false.
                string[] words = requirements.Split(new string[] { "\r\n" }, StringSplitOptions.None);
                string temp = "<ul>";
                for (int i = 0; i < words.Length; i++)
                {
                    temp = temp + "<li>" + words[i] + "</li>";
                }
                temp = temp + "</ul>";

                MailMessage msg = new MailMessage();
                string email = objCustDAL.CustomerVO.EmailID;
                // The customer's stored address is the only recipient; a malformed address makes
                // Add throw, so nothing is sent.
                msg.To.Add(email);
                msg.Subject = objBrandDAL.BrandVO.BrandName + " " + objProdDAL.productVO.ProdTitle + " activation";
                // Sender and reply-to addresses come from the FROM_EMAIL_ID and REPLY_TO_EMAIL_ID
                // appSettings; if a key is missing, the lookup yields null and the MailAddress
                // constructor throws.
                msg.From = new MailAddress(System.Configuration.ConfigurationManager.AppSettings["FROM_EMAIL_ID"], "Example Software");
                msg.ReplyTo = new MailAddress(System.Configuration.ConfigurationManager.AppSettings["REPLY_TO_EMAIL_ID"], "Example Support");
                msg.IsBodyHtml = true;
                string CustomerName = System.Net.WebUtility.HtmlEncode(objCustDAL.CustomerVO.Name);
                string ProdTitle = objProdDAL.productVO.ProdTitle;
                string BrandName = objBrandDAL.BrandVO.BrandName;
                // The body is built in three parts: this opening with the greeting and the start
                // of the version-details box, then the code-or-link text, then the closing with
                // the requirements and support sections. The <p> left open at the end of this part
                // is closed by the closing part.
                msg.Body = "<div><div style=\"width:680px;font-family:&#39;Segoe UI&#39;,&#39;Helvetica Neue&#39;,Helvetica,Arial,sans-serif;color:#333;font-size:15px;line-height:20px;background-color:#fff;margin:auto\"><div style=\"width:100%;min-height:60px;background-color:#29a9d8;\"><a href=\"http://www.example-software.example/\" target=\"_blank\"><img src=\"http://www.example-software.example/img/logo.png\" style=\"margin:10px 20px;width:115px;max-width:100%;min-height:auto\"></a></div><div style=\"background-color:#e6e6e6;padding:0px 0\"><br/><div style=\"background-color:white;margin:0px auto;width:565px\"><div style=\"margin-left:1cm; margin-right:1cm\">Hi " + CustomerName + ",<p> Thank you for registering <strong>" + BrandName + " " + ProdTitle + ".</strong></div></div><div style=\"background-color:white;margin:30px auto;width:565px\"><div style=\"background-color:#535353 ;color:white;width: 40%;height: 30px;line-height: 30px;text-indent:1cm\"><b>Full Version Details</b></div><p style=\"font-size:15px;margin-left:1cm; margin-right:1cm\">";

                // UseNewLic decides what goes into the details box: the activation code passed in,
                // or a download link looked up for the order.
                if (objLinkDAL.ProductVersionVO.UseNewLic == true)
                {
                    msg.Body = msg.Body + "<b>Activation code :</b><br> " + ActivationCode;
                }
                else
                {
                    // The link ID is looked up from the order's VersionID, LicTypeID and Bit, and
                    // the link record is then loaded by that ID to get its DownloadLink.
                    linkid = ProductVersionLinks.GetLinkID(objODRDAL.OrderVO.VersionID, objODRDAL.OrderVO.LicTypeID, objODRDAL.OrderVO.Bit);
                    ProductVersionLinks objDALLinks = new ProductVersionLinks(linkid);
                    msg.Body = msg.Body + "<b>Click to download full version of the software :</b> <a href=\"" + objDALLinks.ProductVersionLinkVO.DownloadLink + "\" target=\"_blank\">Click here</a>";
                }
                msg.Body = msg.Body + "</p></div><div style=\"background-color:white;margin:30px auto;width:565px\"><div style=\"background-color:#535353 ;color:white;width: 40%;height: 30px;line-height: 30px;text-indent:1cm\"><b>System Requirements</b></div><p style=\"font-size:15px;margin-left:1cm; margin-right:1cm\">" + temp + "</p></div><div style=\"background-color:white;margin:30px auto;width:565px\"><div style=\"background-color:#535353 ;color:white;width: 40%;height: 30px;line-height: 30px;text-indent:1cm\"><b>Support Links</b></div><table align=center cellspacing=\"15\"><tr><td align=center><p style=\"font-size:15px\"><b>Email Support</b></p><a href= \"mailto:support@example-software.example\" target=\"_blank\"><img src=\"http://license.example-software.example/imgs/Email-Blue-64.png\"></a></td><td align=center><p style=\"font-size:15px\"><b>Live Chat Support</b></p><a href= \"http://messenger.providesupport.com/messenger/support-account.html\" target=\"_blank\"><img src=\"http://license.example-software.example/imgs/LiveChat64.png\"></a></td></tr><tr><td align=center><p style=\"font-size:15px\"><b>Phone Support</b></p><p style=\"text-align:justify\"><img src=\"http://www.example-software.example/img/flag-usa.png\" width=\"16\" height=\"11\" alt=\"USA\"> Toll Free: +1 555 010 0100</p><p style=\"text-align:justify\"><img src=\"http://www.example-software.example/img/flag-uk.png\" width=\"16\" height=\"11\" alt=\"UK\"> Toll Free: +44 555 010 0200</p><p style=\"text-align:justify\">Level 2 support:<br> +1 555 010 0300</p></td><td align=center><p style=\"font-size:15px\"><b>Submit a ticket on our Knowledge Base</b></p><a href=\"http://support.example-software.example/helpdesk/\" target=\"_blank\"><img src=\"http://license.example-software.example/imgs/KnowledgeBase64.png\"></a></td></tr><tr><td align=center><p style=\"font-size:15px\"><b>FAQ</b></p><a href=\"http://support.example-software.example/\" target=\"_blank\"><img src=\"http://license.example-software.example/imgs/FAQs-64.png\"></a></td><td align=center><p style=\"font-size:15px\"><b>Blog</b></p><a href=\"http://blog.example-software.example/\" target=\"_blank\"><img src=\"http://license.example-software.example/imgs/blog-icon64.png\"></a></td></tr></table></div><p style=\"margin-left:60px\">Regards<br><strong>Example Software Pvt. Ltd.</strong><br><a href=\"www.example-software.example\" target=\"_blank\">www.example-software.example</a> | <a href=\"www.example-recovery.example\" target=\"_blank\">www.example-recovery.example</a> | <a href=\"www.example-forensics.example\" target=\"_blank\">www.example-forensics.example</a></p></div></div></div>";
                TORTEZA.AWSMail.SendMailClass msg1 = new TORTEZA.AWSMail.SendMailClass();
                // Any exception from SendMail lands in the catch below, so SendOrNot stays false.
                msg1.SendMail(msg, "0");
                SendOrNot = true;
            }
            catch (Exception ex)
            {
            }
            // False whenever any load, address or send step threw.
            return SendOrNot;
        }
    }
}
