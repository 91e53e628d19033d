/*
 * Holds plain value objects for product versions, licenses, downloads, gateways, roles and
 * activation codes, plus classes of string constants that name database tables, views and columns.
 * The value objects expose public fields, and only ProductVersionVO adds logic. ProductVersionVO
 * keeps a "major.minor" string and two integer parts in step, so setting any one of them updates
 * the others. It also stores its two flags as short 1/0 values behind bool properties.
 */
namespace SelviFen {
    public class ProductVersionVO {
        public ulong VersionID;
        private string m_VerStr;
        private int m_VerMajor;
        private int m_VerMinor;

        /// <summary>
        /// Only a stored 1 reads as true. Any other value in m_IsActive, such as 2 or -1, reads as
        /// false. Writing the property stores exactly 1 or 0.
        /// </summary>
        public bool IsActive
        {
            get =>
                m_IsActive == 1;
            set =>
                m_IsActive =
                    (value ? (short) 1 : (short) 0);
        }
        /// <summary>
        /// Works like IsActive, backed by m_UseNewLic.
        /// </summary>
        public bool UseNewLic
        {
            get =>
                m_UseNewLic == 1;
            set =>
                m_UseNewLic =
                    (value ? (short) 1 : (short) 0);
        }
        public string VerStr
        {
            get =>
                m_VerStr;
            set
            {
                // Resetting to "0.0" and zero parts before validating means null, empty or
                // malformed input never keeps the previous version. It always leaves a valid 0.0.
                m_VerStr = "0.0";
                this.m_VerMajor = 0;
                this.m_VerMinor = 0;
                if ((string.IsNullOrEmpty(value)))
                { return; }
                // A value must split into exactly two parts. For example, "3.2.1" gives three
                // parts and "3" gives one, so both leave the version at 0.0.
                string[] components = value.Split('.');
                if (components.Length != 2)
                    { return; }
                // int.Parse throws on a part it cannot read, such as "a.1". The reset above has
                // already happened by then.
                this.m_VerMajor = int.Parse(components[0]);
                this.m_VerMinor = int.Parse(components[1]);
                // The string is stored as given, not rebuilt from the parsed numbers. For example,
                // "02.5" keeps VerStr "02.5" while VerMajor is 2 and VerMinor is 5.
                this.m_VerStr = value;
            }
        }
        public int VerMajor
        {
            get =>
                m_VerMajor;
            set
            {
                // The string is rebuilt from the incoming value and the current minor part. For
                // example, with minor 4, setting major to 3 gives "3.4". Any leading zeros from a
                // string set earlier are lost here.
                m_VerStr = value + "." + m_VerMinor;
                m_VerMajor = value;
            }
        }
        public int VerMinor
        {
            get =>
                m_VerMinor;
            set
            {
                // Mirrors VerMajor. For example, with major 3, setting minor to 10 gives "3.10".
                m_VerStr = m_VerMajor + "." + value;
                m_VerMinor = value;
            }
        }
        /// <summary>
        /// These public shorts are the storage behind UseNewLic and IsActive. Writing them directly
        /// bypasses the 1/0 mapping, and then only 1 counts as true.
        /// </summary>
        public short m_UseNewLic;
        public short m_IsActive;
        public ulong ProdID;
    }
    //================================
    public class ProductVersionsTBL {
        /// <summary>
        /// Both the table name and a "v_" prefixed view name are given, so callers can choose the
        /// table or the view for the same columns.
        /// </summary>
        public const string TABLE_NAME = "tbl_prod_vers";
        public const string VIEW_NAME = "v_tbl_prod_vers";

        public const string COL_VERSION_ID = "VERSION_ID";
        public const string COL_VER_STR = "VER_STR";
        public const string COL_PROD_ID = "PROD_ID";
        public const string COL_VER_MAJOR = "VER_MAJOR";
        public const string COL_VER_MINOR = "VER_MINOR";
        public const string COL_USE_NEW_LICENSING = "USE_NEW_LIC";
        public const string COL_IS_ACTIVE = "IS_ACTIVE";
    }
    //================================
    public class CustomersTBL {
        /// <summary>
        /// These column names cover the customer's id, name, organization, contact, email, city and
        /// country.
        /// </summary>
        public const string TABLE_NAME = "tbl_customers";
        public const string COL_CUSTOMER_ID = "CUSTOMER_ID";
        public const string COL_CUST_CITY = "CUST_CITY";
        public const string COL_CUST_CONTACT_NO = "CUST_CONTACT_NO";
        public const string COL_CUST_COUNTRY = "CUST_COUNTRY";
        public const string COL_CUST_EMAIL_ID = "CUST_EMAIL_ID";
        public const string COL_CUST_NAME = "CUST_NAME";
        public const string COL_CUST_ORGANIZATION = "CUST_ORGANIZATION";
    }
    //================================
    public class BrandsTBL {
        /// <summary>
        /// These column names cover a brand's identity, web and support links, postal and contact
        /// details, tax numbers and bank details.
        /// </summary>
        public const string TABLE_NAME = "tbl_brands" ;
        public const string COL_BRAND_ID = "BRAND_ID" ;
        public const string COL_BRAND_NAME = "BRAND_NAME" ;
        public const string COL_WIB_SITE_URL = "WIB_SITE_URL" ;
        public const string COL_SUPPORT_URL = "SUPPORT_URL" ;
        public const string COL_COMPANY_NAME = "COMPANY_NAME";
        public const string COL_ADDRESS_LINE1 = "ADDRESS_LINE1";
        public const string COL_ADDRESS_LINE2 = "ADDRESS_LINE2";
        public const string COL_CITY = "CITY";
        public const string COL_STATE = "STATE";
        public const string COL_COUNTRY = "COUNTRY";
        public const string COL_CONTACT_NO = "CONTACT_NO";
        public const string COL_VAT_TIN = "VAT_TIN";
        public const string COL_CST_NO = "CST_NO";
        public const string COL_SERVICE_TAX_NO = "SERVICE_TAX_NO";
        public const string COL_PAN_NO = "PAN_NO";
        public const string COL_BENEFICIARY_NAME = "BENEFICIARY_NAME";
        public const string COL_ACCOUNT_NO = "ACCOUNT_NO";
        public const string COL_BANK_NAME = "BANK_NAME";
        public const string COL_IFSC_CODE = "IFSC_CODE";
        public const string COL_MICR_CODE = "MICR_CODE";
        public const string COL_SWIFT_CODE = "SWIFT_CODE";
        public const string COL_BANK_ADDRESS = "BANK_ADDRESS";
    }
    //================================
    public class UserRolesTBL {
        /// <summary>
        /// These column names line up with the fields of UserRoleVO: id, name and description.
        /// </summary>
        public const string TABLE_NAME = "tbl_roles";
        public const string COL_ROLE_ID = "ROLE_ID";
        public const string COL_ROLE_NAME = "ROLE_NAME";
        public const string COL_ROLE_DESC = "ROLE_DESC";
    }
    //================================
    public class ProductVersionLinkVO {
        public ulong LinkID;
        public ulong VersionID;
        public ulong LicTypeID;
        /// <summary>
        /// Each license tier has one link field for the default build and one with a 64 suffix for
        /// the other build.
        /// </summary>
        public string DownloadLink;
        public string PersonalLicLnk;
        public string BusinessLicLnk;
        public string EnterpriseLicLnk;
        public string PersonalLicLnk64;
        public string BusinessLicLnk64;
        public string EnterpriseLicLnk64;
        /// <summary>
        /// Bit starts at 32 for every new instance unless a caller sets it. OrdersTBL also has a
        /// BIT column.
        /// </summary>
        public sbyte Bit = 32;
    }
    //================================
    public class LicenseTypeVO {
        public ulong LicTypeID;
        public string LicTypeName;
        public string LicTypeDesc;
        public ulong CodeValidDays;
        /// <summary>
        /// CodeValidNoOfUsers starts at 1, while CodeValidDays keeps the default of 0 until a
        /// caller sets it.
        /// </summary>
        public int CodeValidNoOfUsers = 1;
    }
    //================================
    public class GatewayVO {
        public ulong GatewayID;
        public string GatewayName;
    }
    //================================
    public class UserRoleVO {
        public ulong RoleID;
        public string RoleName;
        public string RoleDesc;
    }
    //================================
    public class DownloadVO {
        public ulong DownloadID;
        public ulong OrderID;
        public ulong DownloadCodeID;
        public string IPAddress;
        public string Reason;
        public string DownloadStatus;
        /// <summary>
        /// DownloadedOn stays DateTime.MinValue if never assigned, because DateTime is a value
        /// type.
        /// </summary>
        public System.DateTime DownloadedOn;
    }
    //================================
    public class DownloadsTBL {
        public const string TABLE_NAME = "tbl_order_download" ;
        /// <summary>
        /// VIEW_NAME is the same string as TABLE_NAME here. Code using the view name for downloads
        /// therefore reads the table itself, unlike products and orders, which have separate "v_"
        /// views.
        /// </summary>
        public const string VIEW_NAME = "tbl_order_download" ;

        /// <summary>
        /// This key column is ORDER_DOWNLOAD_ID, while the matching DownloadVO field is named
        /// DownloadID.
        /// </summary>
        public const string COL_ORDER_DOWNLOAD_ID = "ORDER_DOWNLOAD_ID";

        public const string COL_DOWNLOAD_CODE_ID = "DOWNLOAD_CODE_ID";
        public const string COL_ORDER_ID = "ORDER_ID";
        public const string COL_IP_ADDRESS = "IP_ADDRESS";
        public const string COL_DOWNLOADED_ON = "DOWNLOADED_ON";
        public const string COL_DOWNLOAD_STATUS = "DOWNLOAD_STATUS" ;
        public const string COL_REASON = "REASON" ;
    }
    //================================
    public class ActivationCodeVO {
        public ulong ActivationCodeID;
        public string ActivationCode;
        public ulong OrderID;
    }
    //================================
    public class LicenseTypesTBL {
        public const string TABLE_NAME = "tbl_license_types";
        /// <summary>
        /// These column names cover the fields of LicenseTypeVO, including how many days and how
        /// many users a code stays valid for.
        /// </summary>
        public const string COL_LICENSE_TYPE_ID = "LICENSE_TYPE_ID";
        public const string COL_LIC_TYPE_NAME = "LIC_TYPE_NAME";
        public const string COL_LIC_TYPE_DESC = "LIC_TYPE_DESC";
        public const string COL_CODE_VALID_DAYS = "CODE_VALID_DAYS";
        public const string COL_CODE_VALID_NO_OF_USERS = "CODE_VALID_NO_OF_USERS";
    }
    //================================
    public class OrdersTBL {
        public const string TABLE_NAME = "tbl_orders";
        /// <summary>
        /// The order table and its "v_" view share these column names. They link an order to a
        /// customer, gateway, product, version and license type through id columns, and record its
        /// cancel, refund and activation state.
        /// </summary>
        public const string VIEW_NAME = "v_tbl_orders";

        public const string COL_ORDER_ID = "ORDER_ID";
        public const string COL_ORDER_NO = "ORDER_NO";
        public const string COL_ORDER_DATE = "ORDER_DATE";
        public const string COL_ACTIVATION_DATE = "ACTIVATION_DATE";
        public const string COL_CUSTOMER_ID = "CUSTOMER_ID";
        public const string COL_IS_RESELLER = "IS_RESELLER";
        public const string COL_GATEWAY_ID = "GATEWAY_ID";
        public const string COL_TRANSACTION_ID = "TRANSACTION_ID";
        public const string COL_PROD_ID = "PROD_ID";
        public const string COL_VERSION_ID = "VERSION_ID";
        public const string COL_LIC_TYPE_ID = "LIC_TYPE_ID";
        public const string COL_IS_CANCELLED = "IS_CANCELLED";
        public const string COL_IS_REFUNDED = "IS_REFUNDED";
        public const string COL_IS_ACTIVATED = "IS_ACTIVATED";
        public const string COL_USER_ID = "USER_ID";
        public const string COL_BIT = "BIT";
        public const string COL_TIMESTAMP = "TIMESTAMP";
    }
}
