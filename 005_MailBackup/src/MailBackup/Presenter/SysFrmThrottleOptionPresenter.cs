using MailBackup.Common;
using MailBackup.View;
using SYSLocalLibrary;
using System;
using System.Data;
using System.Windows.Forms;

namespace MailBackup.Presenter
{
    /// <summary>
    /// Represents a time interval of bandwidth throttling for Mail Backup's download procedure.
    /// </summary>
    public class ThrottleDates
    {
        /// <summary>
        /// Specifies the start datetime of the interval.
        /// </summary>
        public DateTime StartDate;

        /// <summary>
        /// Specifies the stop datetime of the interval.
        /// </summary>
        public DateTime EndDate;

        /// <summary>
        /// Constructor of the ThrottleDates class.
        /// </summary>
        public ThrottleDates()
        {
            StartDate = DateTime.MinValue;
            EndDate = DateTime.MinValue;
        }
    }

    /// <summary>
    /// Class that deals with all procedures involved in the Throttling Options view of Mail Backup.
    /// Supporting actions:
    /// 1) Initializes resources used in the view.
    /// 2) Ensures that an occupied time slots are not overwritten.
    /// 3) Checking for valid time intervals.
    /// 4) Deleting time slots
    /// </summary>
    internal class SysFrmThrottleOptionPresenter
    {
        private Navigator m_ObjNavigator;
        private Manager m_ObjManager;
        private ViewDTO m_ObjViewDTO;
        private SysFrmThrottlingOption m_ObjThrottleOptionView;
        private DataTable m_DTSummary;

        /// <summary>
        /// Constructor of Mail Backup's Throttling Options view.
        /// </summary>
        /// <param name="p_ObjNavigator">Navigator</param>
        /// <param name="p_ObjManager">Manager</param>
        /// <param name="p_ObjThrottleOptionView">Throttling Options View</param>
        /// <param name="p_objViewDTO">ViewDTO</param>
        internal SysFrmThrottleOptionPresenter(Navigator p_ObjNavigator, Manager p_ObjManager, SysFrmThrottlingOption p_ObjThrottleOptionView, ViewDTO p_objViewDTO)
        {
            m_ObjNavigator = null;
            m_ObjManager = null;
            m_ObjViewDTO = null;
            m_ObjThrottleOptionView = null;
            m_DTSummary = null;

            m_ObjNavigator = p_ObjNavigator;
            m_ObjManager = p_ObjManager;
            m_ObjThrottleOptionView = p_ObjThrottleOptionView;
            m_ObjViewDTO = p_objViewDTO;
            // This table is shared with the DTO, so every add or delete in this presenter changes
            // the DTO's time-slot data directly.
            m_DTSummary = p_objViewDTO.m_ObjSysFrmThrottlingDTO.m_DTObjTimeSlot;
        }

        /// <summary>
        /// Reads resources used in the Throttling Options view.
        /// </summary>
        internal void InitializeResource()
        {
            try
            {
                ClassResourceManager m_LoadResource = Common.Common.GetResourceManager();

                m_ObjThrottleOptionView.LblInternalBWHeaderText = m_LoadResource.GetString("THROTTLEOPTION_LBL_INTERNALBW_HEADER", AppSettings.AppLanguage);
                m_ObjThrottleOptionView.LblInternalBandwidthText = m_LoadResource.GetString("THROTTLEOPTION_LBL_INTERNALBW", AppSettings.AppLanguage);
                m_ObjThrottleOptionView.LblTimeSlotSettingText = m_LoadResource.GetString("THTOTTLEOPTION_LBL_TIMESLOT_SETTING", AppSettings.AppLanguage);
                m_ObjThrottleOptionView.LblFromText = m_LoadResource.GetString("THROTTLEOPTION_LBL_FROM", AppSettings.AppLanguage);
                m_ObjThrottleOptionView.LblToText = m_LoadResource.GetString("THROTTLEOPTION_LBL_TO", AppSettings.AppLanguage);
                m_ObjThrottleOptionView.LblThrottlingValText = m_LoadResource.GetString("THROTTLEOPTION_LBL_THROTTLE_VALUE", AppSettings.AppLanguage);
                m_ObjThrottleOptionView.BtnAddText = m_LoadResource.GetString("THROTTLEOPTION_BTN_ADD", AppSettings.AppLanguage);
                m_ObjThrottleOptionView.BtnDeleteText = m_LoadResource.GetString("THROTTLEOPTION_BTN_DELETE", AppSettings.AppLanguage);
                m_ObjThrottleOptionView.BtnOkText = m_LoadResource.GetString("THROTTLEOPTION_BTN_OK", AppSettings.AppLanguage);
                m_ObjThrottleOptionView.LblUnitText = m_LoadResource.GetString("THROTTLEOPTION_LBL_UNIT", AppSettings.AppLanguage);
                m_ObjThrottleOptionView.DgvFromHeaderText = m_LoadResource.GetString("THROTTLEOPTION_DGV_FROMCOL", AppSettings.AppLanguage);
                m_ObjThrottleOptionView.DgvToHeaderText = m_LoadResource.GetString("THROTTLEOPTION_DGV_TOCOL", AppSettings.AppLanguage);
                m_ObjThrottleOptionView.DgvBandwidthHeaderText = m_LoadResource.GetString("THROTTLEOPTION_DGV_BANDWIDTHCOL", AppSettings.AppLanguage);
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("SysFrmThrottleOptionPresenter", "InitializeResource", ex.Message);
                MessageConst.m_ExceptionLogger.LogError("SysFrmThrottleOptionPresenter", "InitializeResource", ex.StackTrace);
            }
        }

        /// <summary>
        /// Checks if the throttling time slots stored do not overwrite each other.
        /// </summary>
        /// <param name="p_startDate">Start date of the time slot</param>
        /// <param name="p_EndDate">End date of the time slot</param>
        /// <param name="p_ThrottlePerc">Bandwidth throttling rate</param>
        /// <returns>Whether true or not</returns>
        private bool CheckSlotRange(DateTime p_startDate, DateTime p_EndDate, decimal p_ThrottlePerc)
        {
            bool result = false;
            DateTime throttleStartDate = DateTime.MinValue;
            DateTime throttleEndDate = DateTime.MinValue;
            bool replaceSlots = false;
            try
            {
                // Column 0 is the start time and column 1 is the end time, so the table's column
                // order must stay as AddTimeSlot writes it. Once the user chooses to replace, every
                // further overlapping slot is removed in the same call.
                for (int i = 0; i < m_DTSummary.Rows.Count; i++)
                {
                    DataRow dr = m_DTSummary.Rows[i];
                    throttleStartDate = (DateTime)dr.ItemArray[0];
                    throttleEndDate = (DateTime)dr.ItemArray[1];
                    // The new slot is kept when it starts at or after this slot's end. A slot that
                    // starts exactly at the end of this one counts as not overlapping.
                    if (p_startDate.TimeOfDay > throttleStartDate.TimeOfDay && p_startDate.TimeOfDay >= throttleEndDate.TimeOfDay)
                    {
                        continue;
                    }

                    // The new slot is also kept when it ends at or before this slot's start, so
                    // slots that touch are allowed. Any other case counts as an overlap.
                    if (p_startDate.TimeOfDay < throttleStartDate.TimeOfDay && p_EndDate.TimeOfDay <= throttleStartDate.TimeOfDay)
                    {
                        continue;
                    }
                    else
                    {
                        string message = Common.Common.m_ResourcesManager.GetString("THROTTLING_OCCUPIED_TIME_SLOT", AppSettings.AppLanguage);
                        if (replaceSlots || DialogResult.Yes.Equals(Messages.ShowAlert(AppSettings.ProductTitle, message, Messages.Choice.YESNO, Messages.IconType.QUESTION)))
                        {
                            // The DataTable and the grid are indexed row for row, so both removals
                            // must use the same index. This keeps the overlapping old slot out so
                            // the new one can replace it (result false).
                            m_DTSummary.Rows.RemoveAt(i);
                            m_ObjThrottleOptionView.dgvSummary.Rows.RemoveAt(i);
                            result = false;
                            replaceSlots = true;
                            i--;
                            continue;
                        }
                        else
                        {
                            // True means the user chose to keep the existing slot, and AddTimeSlot
                            // must then skip the new one.
                            result = true;
                        }
                        return result;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("SysFrmThrottleOptionPresenter", "CheckSlotRange", ex.Message);
                MessageConst.m_ExceptionLogger.LogError("SysFrmThrottleOptionPresenter", "CheckSlotRange", ex.StackTrace);
            }
            return result;
        }

        /// <summary>
        /// Adds a time slot.
        /// </summary>
        /// <param name="p_FromTime">Select time interval</param>
        /// <param name="p_ToTime">Select time interval</param>
        /// <param name="p_ThrottleVal">Throttling value</param>
        /// <returns></returns>
        internal bool AddTimeSlot(DateTime p_FromTime, DateTime p_ToTime, decimal p_ThrottleVal)
        {
            bool result = false;
            try
            {
                // A zero throttle value or an unset time makes the call do nothing and return
                // false, with no message shown.
                if (p_FromTime != DateTime.MinValue && p_ToTime != DateTime.MinValue && p_ThrottleVal != 0)
                {
                    // Date time should not be equal or less than previous time slots.
                    int returnValue = TimeSpan.Compare(p_FromTime.TimeOfDay, p_ToTime.TimeOfDay);
                    if (returnValue >= 0)
                    {
                        Messages.ShowAlert(AppSettings.ProductTitle, "Please select valid time interval.From date should be less than To date.", Messages.Choice.OK, Messages.IconType.ERROR);
                        return false;
                    }

                    if (m_DTSummary.Rows.Count != 0)
                    {
                        result = CheckSlotRange(p_FromTime, p_ToTime, p_ThrottleVal);
                    }
                    // Here result is false when there is no conflict or when the user replaced the
                    // conflicting slot. The method therefore returns true only when nothing was
                    // added.
                    if (!result)
                    {
                        // The value order (from, to, value) must match the ItemArray indexes that
                        // CheckSlotRange reads.
                        m_DTSummary.Rows.Add(new object[]{
               p_FromTime,
               p_ToTime,
               p_ThrottleVal
             });

                        m_ObjThrottleOptionView.AddTimeSlot(p_FromTime.ToString("HH:mm:ss"), p_ToTime.ToString("HH:mm:ss"), p_ThrottleVal.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("SysFrmThrottleOptionPresenter", "AddTimeSlot", ex.Message);
                MessageConst.m_ExceptionLogger.LogError("SysFrmThrottleOptionPresenter", "AddTimeSlot", ex.StackTrace);
            }
            return result;
        }

        /// <summary>
        /// Deletes a certain time slot from the table.
        /// </summary>
        /// <param name="p_Index">Index of the time slot to be deleted.</param>
        internal void DeleteTimeSlotFromTable(int p_Index)
        {
            try
            {
                // Only the DataTable row is removed here, so the caller is responsible for
                // removing the matching grid row to keep the indexes aligned. An index out of
                // range is only logged.
                m_DTSummary.Rows.RemoveAt(p_Index);
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("SysFrmThrottleOptionPresenter", "DeleteTimeSlotFromTable", ex.Message);
                MessageConst.m_ExceptionLogger.LogError("SysFrmThrottleOptionPresenter", "DeleteTimeSlotFromTable", ex.StackTrace);
            }
        }
    }
}
