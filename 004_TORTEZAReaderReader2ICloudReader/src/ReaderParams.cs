using System;
using TORTEZA.MailExaminerCommon;
using TORTEZA.SysMessagingItems;

namespace TORTEZA.Reader.Reader2.ICloudReader
{
    /// <summary>
    /// What every reader is created with: where it keeps its temporary files, the state file to
    /// resume from (if any) and whether the demo limit applies.
    /// </summary>
    public class CreateParam
    {
        public string m_strDestinationPath;
        public string m_strDeSerialiseFilePath;
        public bool m_IsDemoVersion;
    }

    /// <summary>
    /// The account a cloud reader logs in to.
    /// </summary>
    public class CreateCloudParams : CreateParam
    {
        public string HostName;
        public int PortNumber;
        public string UserName;
        public string Password;
    }

    /// <summary>
    /// What GetFolderItems downloads from a folder. FromFilterDate and ToFilterDate (from
    /// DownloadParams) limit the mails by date when both are set.
    /// </summary>
    [Serializable]
    public class CloudGetParams : DownloadParams
    {
        /// <summary>Mails downloaded are deleted from the server by DeleteServerMails.</summary>
        public bool IsDeleteTheServerMails;
        public bool IsCalculateMD5;
        public bool IsUseTimeSloatThrottleList;
        public ThrottleOptions[] ThrottleValueList;
    }

    /// <summary>
    /// A time slot in which the download rate is limited.
    /// </summary>
    [Serializable]
    public class ThrottleOptions
    {
        public DateTime StartTime;
        public DateTime EndTime;
        public long Throttlingkbps;
    }

    /// <summary>
    /// The folder whose items the reader has finished, with their count.
    /// </summary>
    public class ClsFolderCompletion
    {
        public FolderID m_objFolderID;
        public uint m_uiFolderItemsCnt;
    }
}
