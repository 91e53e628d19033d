/*
 * Plain holder of backup settings with defaults: flags for which item kinds and export formats are
 * chosen, delete-after-download and filter switches, a destination path, a date range, a
 * time-interval flag and a throttle table.
 */
using MailBackup.Common;
using System;

namespace MailBackup.Presenter
{
    class Filter
    {
        internal bool f_bisEmailSelect = false;
        internal bool f_bisCalendarSelect = false;
        internal bool f_bisContactSelect = false;
        internal bool f_bisDocSelect = false;

        internal bool f_bisRBEML = false;
        internal bool f_bisRBMSG = false;
        internal bool f_bisRBPST = false;
        internal bool f_bisRBMBOX = false;
        internal bool f_bisRBPDF = false;

        internal bool f_bIsDeleteAfterDownload = false;
        internal bool f_bIsApplyFilter = false;
        internal string f_strDestPath =string.Empty;
        /// <summary>
        /// Both dates start at DateTime.MinValue until something assigns them.
        /// </summary>
        internal DateTime f_DtFromDate = DateTime.MinValue;
        internal DateTime f_DtToDate =DateTime.MinValue;
        internal bool f_bIsTimeIntervals = false;

        /// <summary>
        /// Starts null; nothing in this class creates or fills the table.
        /// </summary>
        internal System.Data.DataTable f_DTThrottleVal = null;
    }
}
