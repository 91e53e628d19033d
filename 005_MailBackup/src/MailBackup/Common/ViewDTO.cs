/*
 * Groups the data the forms pass between them: login fields, backup options, throttling options,
 * the history list and the current history record. Creating a ViewDTO builds the login,
 * backup-option and throttling holders at once, while the history list and current record stay
 * null until a caller assigns them. The nested classes are plain field holders; the throttling
 * holder also sets up its time-slot table's columns in its constructor.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace MailBackup.Common
{
    class ViewDTO
    {
        #region Class Declarations

        internal SysFrmLoginInfoDTO m_ObjSysFrmLoginInfoDTO = null;
        internal SysFrmBackupOptionDTO m_ObjSysFrmBackupOptionDTO = null;
        internal SysFrmThrottlingOptionDTO m_ObjSysFrmThrottlingDTO = null;
        /// <summary>
        /// Null after construction, so a list must be created before History records are added.
        /// </summary>
        internal List<History> m_HistoryDto = null;
        internal History m_ObjCurrentRecord = null;
        #endregion

        /// <summary>
        /// ViewDTO constructor
        /// </summary>
        internal ViewDTO()
        {
            m_ObjSysFrmLoginInfoDTO = new SysFrmLoginInfoDTO();
            m_ObjSysFrmBackupOptionDTO = new SysFrmBackupOptionDTO();
            m_ObjSysFrmThrottlingDTO = new SysFrmThrottlingOptionDTO();
        }

        #region Classes

        #region SysFrmLoginInfoDTO
        internal class SysFrmLoginInfoDTO
        {
            internal string m_strUserName = string.Empty;
            internal string m_strPassword = string.Empty;
            internal bool m_bRememberCred = false;
        }
        #endregion

        #region SysFrmBackupOptionDTO
        internal class SysFrmBackupOptionDTO
        {
            internal bool m_bisEmailSelect = false;
            internal bool m_bisCalendarSelect = false;
            internal bool m_bisContactSelect = false;
            internal bool m_bisDocSelect = false;
            /// <summary>
            /// The output-format flags are separate booleans, and nothing here keeps only one of
            /// them true.
            /// </summary>
            internal bool m_bisRBEML = false;
            internal bool m_bisRBMSG = false;
            internal bool m_bisRBPST = false;
            internal bool m_bisRBMBOX = false;
            internal bool m_bisRBPDF = false;
            internal bool m_bIsDeleteAfterDownload = false;
            internal bool m_bIsApplyFilter = false;
            internal string m_strDestPath = string.Empty;
            internal DateTime m_DtFromDate = DateTime.MinValue;
            internal DateTime m_DtToDate = DateTime.MinValue;
            internal bool m_bIsTimeIntervals = false;
            /// <summary>
            /// Null until a caller supplies the chosen folders.
            /// </summary>
            internal List<TORTEZA.SysMessagingItems.Folder> m_LstSelectedFolders = null;
            internal DateTime m_DtStartDownloadTime = DateTime.MinValue;

        }
        #endregion

        #region SysFrmThrottlingOptionDTO
        internal class SysFrmThrottlingOptionDTO
        {
            /// <summary>
            /// Field initialisers run before the constructor body, so the table already exists when
            /// its columns are added.
            /// </summary>
            internal DataTable m_DTObjTimeSlot = new DataTable();
            internal DateTime m_FromTime = DateTime.MinValue;
            internal DateTime m_ToTime = DateTime.MinValue;
            internal decimal m_decInternalBW = 0;
            internal decimal m_decThrottleVal = 0;

            internal SysFrmThrottlingOptionDTO()
            {
                // Rows must supply a DateTime, a DateTime and a decimal, matched by these column
                // names or in this order.
                m_DTObjTimeSlot.Columns.Add("FromTime", typeof(DateTime));
                m_DTObjTimeSlot.Columns.Add("ToTime", typeof(DateTime));
                m_DTObjTimeSlot.Columns.Add("ThrottleVal", typeof(decimal));
            }
        }                   
        #endregion

        #region SysFrmProgressDTO
        /// <summary>
        /// The ViewDTO constructor does not create this class, and its fields default to zero.
        /// </summary>
        internal class SysFrmProgressDTO
        {
            internal int m_iPercVal;
            internal int m_iEmailCount;
            internal int m_iCalCount;
            internal int m_iContCount;
            internal int m_iDocmCount;
        }
        #endregion

        #endregion
    }
}
