/*
 * Declares data holders and enums for licence details, download options, user credentials, tree
 * nodes, decryption settings and report output, some marked [Serializable]. Aside from
 * constructors that set defaults, the types carry no behaviour. Enum fields left unset by a
 * constructor take the member with value zero, which is the first one declared.
 */
using System;
using System.Collections.Generic;
using TORTEZA.MailExaminerCommon;

namespace TORTEZA.MailExaminerCommon
{
    [Serializable]
    public class CloudLicenceParam
    {
        public string OrderNo;
        public string CustomerID;
        public string CustomerName;
        public string CustomerCity;
        public string CustomerCountry;
        public string CustomerDomain;
        public string CustomerOrgnization;
        public string CustomerEmailID;
        public string NumberOfLic;
        public string LicID;
        public string LicStartDate;
        public string LicEndDate;
        public string LicStatus;
        public string NumberOfusedLic;
        public string CustomerContactno;
        public string ProductName;
        public string OrderLink;
        public string ProductUpdateUrl;
        public List<Registereduserparam> RegUserList;

        public CloudLicenceParam()
        {
            // Creating the list here lets callers add registered users to a new instance without
            // first checking for null.
            RegUserList = new List<Registereduserparam>();
        }
    }

    [Serializable]
    public class Registereduserparam
    {
        public string Reg_EmailID;
        public string Reg_StartDate;
        public string Reg_ReplaceDate;
        public string Reg_Status;
        public string Reg_ReplaceID;
        /// <summary>
        /// New entries count as Active unless a caller changes this.
        /// </summary>
        public UserStatus UserStatus = UserStatus.Active;
    }

    public enum UserStatus
    {
        Active, Inactive, NotRagistered
    }

    public class CreateUserManagementParams
    {
    }

    [Serializable()]
    public class SPDownloadParam : DownloadParams
    {
        public bool ReadVersions;
        public bool ReadSubSites;
        public bool ReadDocLib;
        public bool ReadList;
        public bool ReadWebPages;
        public bool ReadAnnoucement;
        public uint VersionNumbers;
        /// <summary>
        /// Every Read flag except ReadVersions starts true. VersionNumbers is not set here, so it
        /// starts at 0.
        /// </summary>
        public SPDownloadParam()
        {
            ReadSubSites = true;
            ReadDocLib = true;
            ReadList = true;
            ReadWebPages = true;
            ReadAnnoucement = true;
        }

    }

    /// <summary>
    /// Adds key, secret and account fields to the base credentials. Unlike several sibling types,
    /// it carries no [Serializable] attribute.
    /// </summary>
    public class GDriveUserInfoParams : UserInfoParams
    {
        public string ClientID;
        public string SecretKey;
        public string P12Password;
        public byte[] p12KeyData;
        public string ServiceAccoutEmail;
        public string AppName;
        public bool IsSameUser;
        public bool IsScopeDefined;
    }

    [Serializable]
    public class NodeInfo
    {
        /// <summary>
        /// Typed as object, so readers must cast it back to whatever concrete type was stored.
        /// </summary>
        public Object Fldr;
        public NodeType Nodetype;
        public string FilePath;
        public string ParentNodePath;
        public bool IsCntUpdated;
        public string NodeText;
        public Boolean Processed;
        public string FolderPath;
        public bool FolderComplete;//used to indicate single folder complete in a file

    }

    public enum NodeType
    {
        VMFileNode, FileNode, Mailbox, Folder
    }

   

    [Serializable]
    public class decryptionParams
    {
        public EncryptionMethods _enum_encryptoinmethod;
        public string _string_KeyFilePath;
        public string _string_Password;
        /// <summary>
        /// Setting None explicitly matters, because the enum's zero value is OpenPGP, not None.
        /// </summary>
        public decryptionParams()
        {
            _enum_encryptoinmethod = EncryptionMethods.None;
            _string_KeyFilePath = string.Empty;
            _string_Password = string.Empty;
        }
    }

    public enum EncryptionMethods
    {
        OpenPGP, SMIME, None, SMIME_Encoded
    }

   

    public class ReportDetails
    {
        public string m_reportPath;
        public string m_Source;
        public string m_Destination;
        /// <summary>
        /// This field and m_ReportType are not set by the constructor, so they start as CSV and
        /// MigrationReport.
        /// </summary>
        public m_ReportFormat m_format;
        public ReportType m_ReportType;

        public ReportDetails()
        {
            m_reportPath = string.Empty;
            m_Source = string.Empty;
            m_Destination = string.Empty;
        }
    }

    public enum DateFilterType
    {
        CreationDateTime,
        ModificationDateTime,
        /// <summary>
        /// None is declared last, so an unset DateFilterType field defaults to CreationDateTime
        /// rather than None.
        /// </summary>
        None
    }

    public enum DateTimeFilterMode
    {
        DATETIME,
        DATE,
        /// <summary>
        /// NONE is declared last, so an unset DateTimeFilterMode field defaults to DATETIME.
        /// </summary>
        NONE
    }

   

    public class SkipItemParams
    {
        public string ItemID;
        public SkipItemParams()
        {
            ItemID = "";
        }
    }

    public enum m_ReportFormat
    {
        CSV, PDF
    }

    public enum ReportType
    {
        MigrationReport, FailureReport, NameChangeReport
    }

    /// <summary>
    /// Base class for GDriveUserInfoParams. With no constructor, its strings start null and
    /// IsImpersonationUsed starts false.
    /// </summary>
    public class UserInfoParams
    {
        public string UserID;
        public string UserPwd;
        public string TokenPath;
        public string SiteUrl;
        public bool IsImpersonationUsed;
    }
}
