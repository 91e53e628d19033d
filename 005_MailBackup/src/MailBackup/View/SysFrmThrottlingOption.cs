/*
 * Edits the throttling part of the shared ViewDTO through a presenter built around this form. The
 * constructor fills the grid from the DTO's time-slot table, so grid row n and table row n stand
 * for the same slot. Add hands the picker and counter values to the presenter, and Delete removes
 * the same index from both the table and the grid. Slot changes reach the table as they are made,
 * while the internal bandwidth is written back only when OK is pressed.
 */
using MailBackup.Common;
using MailBackup.Presenter;
using System;
using System.Data;
using System.Windows.Forms;

namespace MailBackup.View
{
    /// <summary>
    /// Preferences dialog: internal bandwidth and the throttling time slots of the download.
    /// </summary>
    public partial class SysFrmThrottlingOption : Form
    {
        #region Class Members
        private Navigator m_ObjNavigator;
        private ViewDTO m_ObjViewDTO;
        private Manager m_ObjManager;
        private SysFrmThrottleOptionPresenter m_ObjThrottlePresenter;
        #endregion

        #region Texts set by the presenter
        internal string LblInternalBWHeaderText { set { lblInternalBWHeader.Text = value; } }
        internal string LblInternalBandwidthText { set { lblInternalBandwidth.Text = value; } }
        internal string LblTimeSlotSettingText { set { lblTimeSlotSetting.Text = value; } }
        internal string LblFromText { set { lblFrom.Text = value; } }
        internal string LblToText { set { lblTo.Text = value; } }
        internal string LblThrottlingValText { set { lblThrottlingVal.Text = value; } }
        internal string BtnAddText { set { btnAdd.Text = value; } }
        internal string BtnDeleteText { set { btnDelete.Text = value; } }
        internal string BtnOkText { set { btnOk.Text = value; } }
        internal string LblUnitText { set { lblUnit.Text = value; } }
        /// <summary>
        /// Indices 0, 1 and 2 are colFrom, colTo and colBandwidth, in the order the designer adds
        /// them to the grid.
        /// </summary>
        internal string DgvFromHeaderText { set { dgvSummary.Columns[0].HeaderText = value; } }
        internal string DgvToHeaderText { set { dgvSummary.Columns[1].HeaderText = value; } }
        internal string DgvBandwidthHeaderText { set { dgvSummary.Columns[2].HeaderText = value; } }
        #endregion

        #region Constructor
        internal SysFrmThrottlingOption(Navigator p_ObjNavigator, ViewDTO p_ObjViewDTO, Manager p_ObjManager)
        {
            m_ObjNavigator = p_ObjNavigator;
            m_ObjViewDTO = p_ObjViewDTO;
            m_ObjManager = p_ObjManager;
            InitializeComponent();
            // Created after InitializeComponent, so every control exists before the presenter can
            // reach the form through its text setters or AddTimeSlot.
            m_ObjThrottlePresenter = new SysFrmThrottleOptionPresenter(p_ObjNavigator, p_ObjManager, this, p_ObjViewDTO);

            // Slots already in the shared table (the grid rows follow its row order).
            foreach (DataRow l_Row in m_ObjViewDTO.m_ObjSysFrmThrottlingDTO.m_DTObjTimeSlot.Rows)
                AddTimeSlot(((DateTime)l_Row[0]).ToString("HH:mm:ss"), ((DateTime)l_Row[1]).ToString("HH:mm:ss"), l_Row[2].ToString());
            // Math.Min caps the stored value at the control's Maximum of 1,000,000, so a stored
            // 2,500,000 shows as 1,000,000 instead of the assignment throwing.
            nudInternalBW.Value = Math.Min(nudInternalBW.Maximum, m_ObjViewDTO.m_ObjSysFrmThrottlingDTO.m_decInternalBW);
        }
        #endregion

        #region Internal Methods
        /// <summary>
        /// Shows a time slot that the presenter has added to the table.
        /// </summary>
        internal void AddTimeSlot(string p_strFromTime, string p_strToTime, string p_strThrottleVal)
        {
            dgvSummary.Rows.Add(p_strFromTime, p_strToTime, p_strThrottleVal);
        }
        #endregion

        #region Event Handlers
        private void SysFrmThrottlingOption_Load(object sender, EventArgs e)
        {
            // Runs on Load, after the constructor has already filled the grid and set the
            // bandwidth.
            m_ObjThrottlePresenter.InitializeResource();
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            try
            {
                m_ObjViewDTO.m_ObjSysFrmThrottlingDTO.m_FromTime = dtpFrom.Value;
                m_ObjViewDTO.m_ObjSysFrmThrottlingDTO.m_ToTime = dtpTo.Value;
                m_ObjViewDTO.m_ObjSysFrmThrottlingDTO.m_decThrottleVal = nudThrottleVal.Value;
                m_ObjThrottlePresenter.AddTimeSlot(dtpFrom.Value, dtpTo.Value, nudThrottleVal.Value);
            }
            catch (Exception ex)
            {
                // A failure is only logged; the user gets no message and the dialog stays open.
                MessageConst.m_ExceptionLogger.LogError("SysFrmThrottlingOption", "btnAdd_Click", ex);
            }
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            try
            {
                // CurrentRow is null when the grid is empty or nothing is selected, and Delete
                // then does nothing.
                if (dgvSummary.CurrentRow == null)
                    return;
                // The grid index can serve as the table index because the grid was filled in table
                // row order and new slots are appended to both.
                int l_iIndex = dgvSummary.CurrentRow.Index;
                // The table row goes first. If the presenter throws, the catch skips RemoveAt, so
                // the grid and the table keep the same rows. For example, deleting row 1 of 3
                // leaves the old rows 0 and 2 in both, renumbered 0 and 1.
                m_ObjThrottlePresenter.DeleteTimeSlotFromTable(l_iIndex);
                dgvSummary.Rows.RemoveAt(l_iIndex);
            }
            catch (Exception ex)
            {
                MessageConst.m_ExceptionLogger.LogError("SysFrmThrottlingOption", "btnDelete_Click", ex);
            }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // Only the bandwidth waits for OK. Slot adds and deletes have already changed the
            // shared table, so closing the dialog another way does not undo them.
            m_ObjViewDTO.m_ObjSysFrmThrottlingDTO.m_decInternalBW = nudInternalBW.Value;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
        #endregion
    }
}
