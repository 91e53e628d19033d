using System;

namespace TORTEZA.MailExaminerCommon
{
    /// <summary>
    /// What a reader scans and downloads. The reader keeps it for its download threads and may
    /// store it by binary serialization, so every type held here must be serializable.
    /// </summary>
    [Serializable]
    public class DownloadParams
    {
        public ScanType m_objScanType;
        public Mode m_objMode;
        public int m_iNumOfThreadsInPool;
        public CheckItemType m_ObjScanObjectList;
        /// <summary>
        /// When true only the headers of a mail are read, not its body.
        /// </summary>
        public bool DownloadOnlyHeaders;
        public bool IsDownloadAll_MAIL;
        /// <summary>
        /// Kept as date strings ("day-month-year") that the reader parses with Convert.ToDateTime.
        /// The filter applies only when both are set; null or empty means no date filter.
        /// </summary>
        public string FromFilterDate;
        public string ToFilterDate;
    }

    public enum ScanType
    {
        Folder
    }

    public enum Mode
    {
        ScanExport
    }

    /// <summary>
    /// The item kinds a scan takes.
    /// </summary>
    [Serializable]
    public class CheckItemType
    {
        public bool bChkAll;
        public bool bCkhMail;
    }
}
