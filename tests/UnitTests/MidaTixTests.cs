/*
 * Calls order, download-code, licence-type, activation and paged-list methods against a live
 * database and checks what comes back. NewOrder saves a brand, product, version, licence type and
 * customer in turn, each Save filling the id the next object links to, then an order. Activate
 * adds an activation code and an activation to an order. Unique name suffixes keep titles from
 * clashing with rows left by earlier runs.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using MidaTix;
using PrinoVex.Archiving.Engine;
using SelviFen;
using Xunit;

namespace UnitTests
{
    /// <summary>
    /// 010's public calls against the MariaDB that stubs/mariadb/start.sh starts (settings in
    /// App.config). Every test makes its own brand, product, customer and order, so runs add rows
    /// and never depend on what an earlier run left.
    /// </summary>
    public class MidaTixTests
    {
        /// <summary>
        /// Searched for the sent order's .eml files; Directory.GetFiles throws if this folder does
        /// not exist.
        /// </summary>
        private const string MAIL_FOLDER = "/tmp/midatix-mail-tests";

        private static string Unique(string p_Name)
        {
            // Appends a space and the first 8 hex digits of a new GUID; the paging test splits on
            // that space to get the plain title back.
            return p_Name + " " + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        /// <summary>
        /// A saved order, with the brand, product, version, licence type and customer it names.
        /// </summary>
        private static OrderVO NewOrder()
        {
            BrandVO l_Brand = new BrandVO { BrandName = Unique("Brand") };
            // Save must succeed and fill BrandID, which the product below links to.
            Assert.True(new Brands(l_Brand).Save());
            ProductVO l_Product = new ProductVO { BrandID = l_Brand.BrandID, ProdTitle = Unique("Product"), SysRequirements = "Windows 10\r\n4 GB RAM" };
            Assert.True(new Products(l_Product).Save());
            ProductVersionVO l_Version = new ProductVersionVO { ProdID = l_Product.ProdID, VerStr = "2.5" };
            Assert.True(new ProductVersions(l_Version).Save());
            LicenseTypeVO l_Licence = new LicenseTypeVO { LicTypeName = Unique("Licence"), CodeValidDays = 30 };
            Assert.True(new LicenseTypes(l_Licence).Save());
            CustomerVO l_Customer = new CustomerVO { Name = "Test Buyer", EmailID = Guid.NewGuid().ToString("N") + "@customer.example" };
            Assert.True(new Customers(l_Customer).Save());

            // The number is taken before saving; TimeStamp is text in yyyy-MM-dd HH:mm:ss.
            OrderVO l_Order = new OrderVO
            {
                OrderNo = Orders.GetNextOrderNo(), OrderDate = DateTime.Now, CustID = l_Customer.CustID, ProdID = l_Product.ProdID,
                VersionID = l_Version.VersionID, LicTypeID = l_Licence.LicTypeID, Bit = 32, TimeStamp = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")
            };
            Assert.True(new Orders(l_Order).Save());
            // An OrderID still 0 would mean Save did not report the new row's id.
            Assert.NotEqual(0UL, l_Order.OrderID);
            return l_Order;
        }

        private static ActivationVO Activate(ulong p_OrderID, string p_Machine)
        {
            // A new code is saved first, because the activation refers to its id.
            ActivationCodeVO l_Code = new ActivationCodeVO { ActivationCode = ActivationCodes.GetNewActivationCode(), OrderID = p_OrderID };
            Assert.True(new ActivationCodes(l_Code).Save());
            ActivationVO l_Activation = new ActivationVO
            {
                OrderID = p_OrderID, ActivationCodeID = l_Code.ActivationCodeID, MachineID = p_Machine, IPAddress = "127.0.0.1",
                ActivationDate = DateTime.Now, ActivationCnt = 1, IsActivated = 1
            };
            Assert.True(new Activations(l_Activation).Save());
            return l_Activation;
        }

        [Fact]
        public void AnOrder_GetsTheNextOrderNumberOfItsFinancialYear()
        {
            DateTime l_Now = DateTime.Now;
            // The financial year starts in April: in January to March of year Y it is "(Y-1)-Y",
            // from April on it is "Y-(Y+1)".
            string l_Year = l_Now.Month > 3 ? l_Now.Year + "-" + (l_Now.Year + 1) : (l_Now.Year - 1) + "-" + l_Now.Year;

            OrderVO l_First = NewOrder();
            OrderVO l_Second = NewOrder();

            Assert.StartsWith(l_Year + "-", l_First.OrderNo);
            // The number after the year and its dash; the next order must be one higher with four
            // digits, e.g. 0041 then 0042.
            int l_Number = int.Parse(l_First.OrderNo.Substring(l_Year.Length + 1));
            Assert.Equal(l_Year + "-" + (l_Number + 1).ToString("D4"), l_Second.OrderNo);
            // The id is found from the number, and the number is read back from the id.
            Assert.Equal(l_Second.OrderID, Orders.GetOrdersID(l_Second.OrderNo));
            Assert.Equal(l_Second.OrderNo, new Orders(l_Second.OrderID).OrderVO.OrderNo);
        }

        [Fact]
        public void SendOrder_MailsADownloadCode_ThatVerifies_ButNotWhenWrongOrExpired()
        {
            OrderVO l_Order = NewOrder();
            Assert.True(Orders.SendOrder(l_Order.OrderID, "test order", 0));

            // The code is found through the order, and one mail in MAIL_FOLDER must hold both it
            // and the order number.
            ulong l_CodeID = DownloadCodes.GetDownloadCodeID(l_Order.OrderID);
            string l_Code = new DownloadCodes(l_CodeID).DownloadCodeVO.DownloadCode;
            Assert.Contains(Directory.GetFiles(MAIL_FOLDER, "*.eml"),
                f => File.ReadAllText(f).Contains(l_Code) && File.ReadAllText(f).Contains(l_Order.OrderNo));

            string l_Error, l_Link;
            Assert.True(DownloadCodes.VerifyDownloadCode(l_CodeID, l_Code, out l_Error, out l_Link));
            // A valid code gives no error text.
            Assert.Null(l_Error);

            Assert.False(DownloadCodes.VerifyDownloadCode(l_CodeID, "wrong-code", out l_Error, out l_Link));
            Assert.Equal("Invalid Download Code.", l_Error);

            // The code itself is right, but its CodeValidTill lies five days back, so only the
            // expiry can refuse it.
            DownloadCodeVO l_Expired = new DownloadCodeVO
            {
                DownloadCode = DownloadCodes.GetNewDownloadCode(), OrderID = l_Order.OrderID,
                SentOn = DateTime.Now.AddDays(-20), CodeValidTill = DateTime.Now.AddDays(-5)
            };
            Assert.True(new DownloadCodes(l_Expired).Save());
            Assert.False(DownloadCodes.VerifyDownloadCode(l_Expired.DownloadCodeID, l_Expired.DownloadCode, out l_Error, out l_Link));
            Assert.Equal("Registeration code is expired.", l_Error);
        }

        [Fact]
        public void TheLicenceTiers_HoldTheIdsThatTheLinksAreSavedUnder()
        {
            // Ids 1, 2 and 3 must already exist with these names; the test creates none.
            Assert.Equal(new[] { "Personal", "Business", "Enterprise" }, new ulong[] { 1, 2, 3 }.Select(LicenseTypes.GetLicenseTypeName));
        }

        [Fact]
        public void AnActivation_IsRecorded_AndListedForItsOrder()
        {
            OrderVO l_Order = NewOrder();
            ActivationVO l_Saved = Activate(l_Order.OrderID, "machine-1");

            ActivationVO l_Read = new Activations(l_Saved.ActivationID).ActivationVO;
            Assert.Equal(1, l_Read.IsActivated);
            Assert.Equal("machine-1", l_Read.MachineID);
            Assert.Equal(l_Order.OrderID, l_Read.OrderID);

            DataTable l_List = Activations.GetActivationsOfOrder(l_Order.OrderID);
            // Exactly one activation is listed for the new order, with the id that was saved.
            Assert.Equal(l_Saved.ActivationID, Assert.Single(l_List.Rows.Cast<DataRow>())["ACTIVATION_ID"]);
        }

        [Fact]
        public void PagedLists_ReturnTheRequestedPage()
        {
            OrderVO l_Order = NewOrder();
            string[] l_Machines = { "m-a", "m-b", "m-c" };
            foreach (string l_Machine in l_Machines)
                Activate(l_Order.OrderID, l_Machine);
            // With three activations saved in order, the arguments 2 and 1 return "m-b" and "m-c":
            // two rows after the first.
            DataTable l_Page = Activations.GetActivationsOfOrder(l_Order.OrderID, 2, 1);
            Assert.Equal(new[] { "m-b", "m-c" }, l_Page.Rows.Cast<DataRow>().Select(r => (string)r["MACHINE_ID"]));

            // Products of a brand come sorted by title: the second page of two holds the third.
            ulong l_BrandID = new Products(l_Order.ProdID).productVO.BrandID;
            // Titles are saved out of order so that the sorting is tested.
            foreach (string l_Title in new[] { "Beta", "Alpha", "Gamma" })
                Assert.True(new Products(new ProductVO { BrandID = l_BrandID, ProdTitle = l_Title, SysRequirements = "-" }).Save());
            Filter[] l_OfBrand = { new Filter { FieldName = "BRAND_ID", Operator = Operator.Equal, Value = l_BrandID } };
            // The brand's titles sort as Alpha, Beta, Gamma, then "Product …"; the arguments 2 and
            // 2 return Gamma and Product, the third and fourth.
            DataTable l_Products = Products.GetProducts(l_OfBrand, new[] { "PROD_TITLE" }, 2, 2);
            // Split drops the unique suffix of the product made by NewOrder.
            Assert.Equal(new[] { "Gamma", "Product" }, l_Products.Rows.Cast<DataRow>().Select(r => ((string)r["PROD_TITLE"]).Split(' ')[0]));
        }
    }
}
