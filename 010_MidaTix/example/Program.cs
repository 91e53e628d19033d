/*
 * Runs the sale steps in order, each using ids found or saved by the steps before it: the brand id
 * goes into the product, the product id into the version, the version and licence type into the
 * links and the order, and the order id into the download code and the activation. The exit code
 * is 0 only when the download code verifies and the new order has exactly one activation;
 * otherwise, including after any exception, it is 1.
 */
using System;
using System.Configuration;
using System.Data;
using System.Net.Configuration;
using System.Net.Mail;
using MidaTix;
using SelviFen;

namespace MidaTixExample
{
    /// <summary>
    /// Sells one licence with 010's public calls: brand, product, version with its download
    /// links, licence type, customer and order; sends the order's registration mail, verifies
    /// its download code and records an activation. What exists already (a second run) is reused.
    /// </summary>
    internal static class Program
    {
        private static int Main()
        {
            try
            {
                BrandVO l_Brand = new BrandVO { BrandName = "Example Software", WebSiteUrl = "http://www.vendor.example" };
                // An id of 0 is read as not stored yet; only then is the brand saved, so a rerun
                // finds the existing row by its name.
                l_Brand.BrandID = Brands.GetBrandID(l_Brand.BrandName);
                if (l_Brand.BrandID == 0)
                    new Brands(l_Brand).Save();
                Console.WriteLine("Brand        " + l_Brand.BrandID + " " + l_Brand.BrandName);

                ProductVO l_Product = new ProductVO { BrandID = l_Brand.BrandID, ProdTitle = "Mail Backup", SysRequirements = "Windows 10 or later\r\n4 GB RAM" };
                // The lookup uses brand id and title together, so the same title under another
                // brand is a separate product.
                l_Product.ProdID = Products.GetProductID(l_Brand.BrandID, l_Product.ProdTitle);
                if (l_Product.ProdID == 0)
                    new Products(l_Product).Save();
                Console.WriteLine("Product      " + l_Product.ProdID + " " + l_Product.ProdTitle);

                ProductVersionVO l_Version = new ProductVersionVO { ProdID = l_Product.ProdID, VerStr = "1.0", IsActive = true };
                // Versions are matched on the product id and the version string together.
                l_Version.VersionID = ProductVersions.GetVersionID(l_Product.ProdID, l_Version.VerStr);
                if (l_Version.VersionID == 0)
                    new ProductVersions(l_Version).Save();
                Console.WriteLine("Version      " + l_Version.VersionID + " " + l_Version.VerStr);

                // The personal tier of the schema, id 1: the id that the personal links are saved under.
                LicenseTypeVO l_Licence = new LicenseTypes(1UL).LicenseTypeVO;
                Console.WriteLine("Licence type " + l_Licence.LicTypeID + " " + l_Licence.LicTypeName);

                // Two link rows are made, one per bitness: the 32-bit row gets PersonalLicLnk and
                // the 64-bit row gets PersonalLicLnk64, and the other field is left unset.
                foreach (sbyte l_Bit in new sbyte[] { 32, 64 })
                {
                    ProductVersionLinkVO l_Link = new ProductVersionLinkVO { VersionID = l_Version.VersionID, LicTypeID = l_Licence.LicTypeID, Bit = l_Bit };
                    if (l_Bit == 32)
                        l_Link.PersonalLicLnk = "http://download.vendor.example/mailbackup-1.0.exe";
                    else
                        l_Link.PersonalLicLnk64 = "http://download.vendor.example/mailbackup-1.0-x64.exe";
                    // The key is version, licence type and bit, so each bitness is saved at most
                    // once; the id is queried again afterwards for the printout.
                    if (ProductVersionLinks.GetLinkID(l_Version.VersionID, l_Licence.LicTypeID, l_Bit) == 0)
                        new ProductVersionLinks(l_Link).Save();
                    Console.WriteLine("Link " + l_Bit + "-bit  " + ProductVersionLinks.GetLinkID(l_Version.VersionID, l_Licence.LicTypeID, l_Bit));
                }

                CustomerVO l_Customer = new CustomerVO { Name = "Alice Buyer", EmailID = "alice@customer.example", Country = "India" };
                // A customer is matched by e-mail address alone, so the name and country of an
                // existing row are not compared.
                l_Customer.CustID = Customers.GetCustomerID(l_Customer.EmailID);
                if (l_Customer.CustID == 0)
                    new Customers(l_Customer).Save();
                Console.WriteLine("Customer     " + l_Customer.CustID + " " + l_Customer.EmailID);

                // Orders are not looked up: each run adds a new order, its TransID differing per
                // run through the clock ticks, with Bit 32 to match the 32-bit link.
                OrderVO l_Order = new OrderVO
                {
                    OrderNo = Orders.GetNextOrderNo(), OrderDate = DateTime.Now, CustID = l_Customer.CustID,
                    ProdID = l_Product.ProdID, VersionID = l_Version.VersionID, LicTypeID = l_Licence.LicTypeID,
                    TransID = "TX-" + DateTime.Now.Ticks, Bit = 32, TimeStamp = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")
                };
                new Orders(l_Order).Save();
                Console.WriteLine("Order        " + l_Order.OrderID + " " + l_Order.OrderNo);

                // Only the mail destination is printed: the pickup directory when mail is dropped
                // as files there, otherwise the SMTP host.
                SmtpSection l_Mail = (SmtpSection)ConfigurationManager.GetSection("system.net/mailSettings/smtp");
                Console.WriteLine("Mail sent    " + Orders.SendOrder(l_Order.OrderID, "New order", 0) + " to " + l_Customer.EmailID
                    + ", into " + (l_Mail.DeliveryMethod == SmtpDeliveryMethod.SpecifiedPickupDirectory ? l_Mail.SpecifiedPickupDirectory.PickupDirectoryLocation : l_Mail.Network.Host));
                // The download code is read back through its id and then verified against that
                // same code; l_Error is shown only when it is not null.
                ulong l_CodeID = DownloadCodes.GetDownloadCodeID(l_Order.OrderID);
                string l_Code = new DownloadCodes(l_CodeID).DownloadCodeVO.DownloadCode;
                string l_Error, l_DownloadLink;
                bool l_Verified = DownloadCodes.VerifyDownloadCode(l_CodeID, l_Code, out l_Error, out l_DownloadLink);
                Console.WriteLine("Download code " + l_Code + " verified: " + l_Verified + (l_Error == null ? "" : " (" + l_Error + ")"));
                Console.WriteLine("Download link " + l_DownloadLink);

                // A fresh activation code is made for this order on every run, and one activation
                // is saved under it with a count of 1.
                ActivationCodeVO l_ActivationCode = new ActivationCodeVO { ActivationCode = ActivationCodes.GetNewActivationCode(), OrderID = l_Order.OrderID };
                new ActivationCodes(l_ActivationCode).Save();
                ActivationVO l_Activation = new ActivationVO
                {
                    OrderID = l_Order.OrderID, ActivationCodeID = l_ActivationCode.ActivationCodeID, MachineID = Environment.MachineName,
                    IPAddress = "127.0.0.1", ActivationDate = DateTime.Now, ActivationCnt = 1, IsActivated = 1
                };
                new Activations(l_Activation).Save();
                DataTable l_Activations = Activations.GetActivationsOfOrder(l_Order.OrderID);
                Console.WriteLine("Activation   " + l_Activation.ActivationID + " on " + l_Activation.MachineID + "; the order has " + l_Activations.Rows.Count);
                // Since the order is new on each run, exactly one activation row is expected; any
                // other count, or a failed verification, gives exit code 1.
                return l_Verified && l_Activations.Rows.Count == 1 ? 0 : 1;
            }
            catch (Exception ex)
            {
                // Any exception from the steps above ends the run with exit code 1, after printing
                // only the exception's message.
                Console.Error.WriteLine("Failed: " + ex.Message + " (details in ExceptionLog.txt beside the program)");
                return 1;
            }
        }
    }
}
