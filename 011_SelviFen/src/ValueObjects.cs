namespace SelviFen {
    /// <summary>
    /// The order number counter of one financial year. NextOrderNum 0 means no row is stored yet.
    /// </summary>
    public class OrderNextNoVO {
        public string Yr;
        public ulong NextOrderNum;
    }
    //================================
    /// <summary>
    /// The invoice number counter of one financial year.
    /// </summary>
    public class InvoiceNextNoVO {
        public string Yr;
        public ulong NextInvoiceNum;
    }
    //================================
    public class UserVO {
        public ulong UserID;
        public ulong UserRoleID;
        public string UserName;
        public string UserPass;
        public string FirstName;
        public string LastName;
        /// <summary>
        /// Stored as 1 or 0 in USER_ACTIVE; the conversion is done where the row is read and written.
        /// </summary>
        public bool Active;
    }
    //================================
    public class ProductVO {
        public ulong ProdID;
        public ulong BrandID;
        public string ProdTitle;
        public string ProdDesc;
        public string WebSiteUrl;
        public string FAQUrl;
        public string SysRequirements;
    }
    //================================
    public class CustomerVO {
        public ulong CustID;
        public string Name;
        public string EmailID;
        public string OrgName;
        public string City;
        public string Country;
        public string ContactNo;
    }
    //================================
    public class BrandVO {
        public ulong BrandID;
        public string BrandName;
        public string WebSiteUrl;
        public string SupportUrl;
        public string CompanyName;
        public string AddressLine1;
        public string AddressLine2;
        public string City;
        public string State;
        public string Country;
        public string ContactNo;
        public string VatTin;
        public string CstNo;
        public string ServiceTaxNo;
        public string PanNO;
        public string BeneficiaryName;
        public string AccountNo;
        public string BankName;
        public string IfscCode;
        public string MicrCode;
        public string SwiftCode;
        public string BankAddress;
    }
    //================================
    public class ActivationVO {
        public ulong ActivationID;
        public ulong OrderID;
        public ulong ActivationCodeID;
        public string MachineID;
        public string IPAddress;
        public System.DateTime ActivationDate;
        public int ActivationCnt;
        /// <summary>
        /// The ACTIVATED column as stored (1 or 0). Activated is the same value under the name used
        /// when the row is written.
        /// </summary>
        public short IsActivated;
        public short Activated
        {
            get =>
                IsActivated;
            set =>
                IsActivated = value;
        }
    }
    //================================
    public class DownloadCodeVO {
        public ulong DownloadCodeID;
        public ulong OrderID;
        public ulong UserID;
        public string DownloadCode;
        public string Reason;
        public System.DateTime SentOn;
        public System.DateTime CodeValidTill;
    }
    //================================
    public class OrderVO {
        public ulong OrderID;
        public ulong CustID;
        public ulong GatewayID;
        public ulong ProdID;
        public ulong VersionID;
        public ulong LicTypeID;
        public ulong UserID;
        public string OrderNo;
        public string TransID;
        public string TimeStamp;
        public System.DateTime OrderDate;
        public System.DateTime ActivationDate;
        /// <summary>
        /// The 1/0 flag columns IS_RESELLER, IS_CANCELLED, IS_ACTIVATED and IS_REFUNDED as stored.
        /// </summary>
        public short IsResellerInt;
        public short IsCancelledInt;
        public short IsActivatedInt;
        public short IsRefundedInt;
        /// <summary>
        /// 32 or 64: which download link of the version the order gets.
        /// </summary>
        public sbyte Bit;
    }
}
