/*
 * Shows the backup log for the backup whose id is in ObjectHolder.BACKUPID as a read-only grid,
 * filled when the control loads. loadBackupReport binds the table, labels and hides columns by
 * position, puts ObjectHolder.USERNAME in the first row, then has ViewCountLink turn the "Error
 * Count" column into links. Clicking such a link opens the error details form through shared
 * ObjectHolder state. The OK button only raises OkButton for the host to handle, and resizing
 * keeps that button centred.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using GMailBackup.Common;
using log4net;
using PrinoVex.Gadgets;
using GMailBackup.Properties;
using GMailBackup.Dialog;

namespace GMailBackup.Controlls
{
    public class Report : UserControl
    {
        private IContainer components = null;
        public Panel panelReportMain;
        public Panel panelBackupProgressBottom;
        public Button btnOk;
        public Panel panelReportHeader;
        public Label lblReport;
        public ToolTip toolTipTestAcountSetting;
        private DataGridView dataGridViewReport;

        /// <summary>
        /// Data source for the report rows, created with the control.
        /// </summary>
        BusinessAccessLayer m_objBAL = new BusinessAccessLayer();
        protected static readonly ILog m_log =
            LogManager.GetLogger(typeof(Program));
        internal delegate void OnOkButton();
        /// <summary>
        /// Raised by the OK button; does nothing when no handler is attached.
        /// </summary>
        internal event OnOkButton OkButton;
        internal delegate void OnLoadReport();
        internal static event OnLoadReport LoadReport;

        /// <summary>
        /// Initializes a new instance of the <see cref="Report"/> class.
        /// Contructor
        /// </summary>
        public Report()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The grid is added to panelReportMain before the docked header and bottom panels, so
        /// WinForms docks those two first and the Fill grid takes only the space left between them.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            DataGridViewCellStyle columnHeaderStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle defaultCellStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle rowHeaderStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle rowsCellStyle = new DataGridViewCellStyle();
            toolTipTestAcountSetting = new ToolTip(components);
            panelReportMain = new Panel();
            dataGridViewReport = new DataGridView();
            panelBackupProgressBottom = new Panel();
            btnOk = new Button();
            panelReportHeader = new Panel();
            lblReport = new Label();
            panelReportMain.SuspendLayout();
            ((ISupportInitialize)dataGridViewReport).BeginInit();
            panelBackupProgressBottom.SuspendLayout();
            panelReportHeader.SuspendLayout();
            SuspendLayout();
            //
            // panelReportMain
            //
            panelReportMain.BackgroundImage = Resources.back1;
            panelReportMain.BackgroundImageLayout = ImageLayout.Stretch;
            panelReportMain.Controls.Add(dataGridViewReport);
            panelReportMain.Controls.Add(panelBackupProgressBottom);
            panelReportMain.Controls.Add(panelReportHeader);
            panelReportMain.Dock = DockStyle.Fill;
            panelReportMain.Location = new Point(0, 0);
            panelReportMain.Name = "panelReportMain";
            panelReportMain.Size = new Size(617, 411);
            panelReportMain.TabIndex = 6;
            //
            // dataGridViewReport
            //
            dataGridViewReport.AllowUserToAddRows = false;
            dataGridViewReport.AllowUserToDeleteRows = false;
            dataGridViewReport.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dataGridViewReport.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            dataGridViewReport.BackgroundColor = SystemColors.Control;
            columnHeaderStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            columnHeaderStyle.BackColor = SystemColors.Control;
            columnHeaderStyle.Font = new Font("Verdana", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            columnHeaderStyle.ForeColor = SystemColors.WindowText;
            columnHeaderStyle.SelectionBackColor = SystemColors.Highlight;
            columnHeaderStyle.SelectionForeColor = SystemColors.HighlightText;
            columnHeaderStyle.WrapMode = DataGridViewTriState.True;
            dataGridViewReport.ColumnHeadersDefaultCellStyle = columnHeaderStyle;
            dataGridViewReport.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            defaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            defaultCellStyle.BackColor = SystemColors.Window;
            defaultCellStyle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            defaultCellStyle.ForeColor = SystemColors.ControlText;
            defaultCellStyle.SelectionBackColor = SystemColors.Highlight;
            defaultCellStyle.SelectionForeColor = SystemColors.HighlightText;
            defaultCellStyle.WrapMode = DataGridViewTriState.False;
            dataGridViewReport.DefaultCellStyle = defaultCellStyle;
            dataGridViewReport.Dock = DockStyle.Fill;
            dataGridViewReport.Location = new Point(0, 31);
            dataGridViewReport.Margin = new Padding(0);
            dataGridViewReport.Name = "dataGridViewReport";
            dataGridViewReport.ReadOnly = true;
            rowHeaderStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            rowHeaderStyle.BackColor = SystemColors.Control;
            rowHeaderStyle.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            rowHeaderStyle.ForeColor = SystemColors.WindowText;
            rowHeaderStyle.SelectionBackColor = SystemColors.Highlight;
            rowHeaderStyle.SelectionForeColor = SystemColors.HighlightText;
            rowHeaderStyle.WrapMode = DataGridViewTriState.True;
            dataGridViewReport.RowHeadersDefaultCellStyle = rowHeaderStyle;
            dataGridViewReport.RowHeadersVisible = false;
            rowsCellStyle.Font = new Font("Verdana", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            rowsCellStyle.SelectionBackColor = SystemColors.MenuHighlight;
            dataGridViewReport.RowsDefaultCellStyle = rowsCellStyle;
            dataGridViewReport.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dataGridViewReport.Size = new Size(617, 340);
            dataGridViewReport.TabIndex = 34;
            dataGridViewReport.CellContentClick += new DataGridViewCellEventHandler(dataGridViewReport_CellContentClick);
            //
            // panelBackupProgressBottom
            //
            panelBackupProgressBottom.BackgroundImage = Resources.back3;
            panelBackupProgressBottom.BackgroundImageLayout = ImageLayout.Stretch;
            panelBackupProgressBottom.Controls.Add(btnOk);
            panelBackupProgressBottom.Dock = DockStyle.Bottom;
            panelBackupProgressBottom.Location = new Point(0, 371);
            panelBackupProgressBottom.Margin = new Padding(0);
            panelBackupProgressBottom.Name = "panelBackupProgressBottom";
            panelBackupProgressBottom.Size = new Size(617, 40);
            panelBackupProgressBottom.TabIndex = 24;
            //
            // btnOk
            //
            btnOk.Font = new Font("Verdana", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            btnOk.ForeColor = Color.MidnightBlue;
            btnOk.Location = new Point(224, 3);
            btnOk.Name = "btnOk";
            btnOk.Size = new Size(121, 33);
            btnOk.TabIndex = 6;
            btnOk.Text = "OK";
            btnOk.UseVisualStyleBackColor = true;
            btnOk.Click += new EventHandler(btnOk_Click);
            //
            // panelReportHeader
            //
            panelReportHeader.BackgroundImage = Resources.sectionheader;
            panelReportHeader.BackgroundImageLayout = ImageLayout.Stretch;
            panelReportHeader.Controls.Add(lblReport);
            panelReportHeader.Dock = DockStyle.Top;
            panelReportHeader.Location = new Point(0, 0);
            panelReportHeader.Margin = new Padding(0);
            panelReportHeader.Name = "panelReportHeader";
            panelReportHeader.Size = new Size(617, 31);
            panelReportHeader.TabIndex = 33;
            //
            // lblReport
            //
            lblReport.AutoSize = true;
            lblReport.BackColor = Color.Transparent;
            lblReport.Font = new Font("Verdana", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            lblReport.ForeColor = Color.White;
            lblReport.Location = new Point(7, 8);
            lblReport.Name = "lblReport";
            lblReport.Size = new Size(101, 13);
            lblReport.TabIndex = 0;
            lblReport.Text = "Backup Report";
            //
            // Report
            //
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(panelReportMain);
            Name = "Report";
            Size = new Size(617, 411);
            Load += new EventHandler(Report_Load);
            SizeChanged += new EventHandler(Report_SizeChanged);
            panelReportMain.ResumeLayout(false);
            ((ISupportInitialize)dataGridViewReport).EndInit();
            panelBackupProgressBottom.ResumeLayout(false);
            panelReportHeader.ResumeLayout(false);
            panelReportHeader.PerformLayout();
            ResumeLayout(false);
        }

        #region "Events"

        /// <summary>
        /// Show Backup Report for Backed Up User
        /// </summary>
        /// <param name="sender">
        /// object type of UserControl Report
        /// </param>
        /// <param name="e">
        /// EventArgs type event
        /// </param>
        private void Report_Load(object sender, EventArgs e)
        {

            loadBackupReport();
        }

        /// <summary>
        /// Load Backup Report
        /// </summary>
        public void loadBackupReport()
        {
            try
            {
                DataTable dsCurrnetReport = new DataTable();
                // Assigning the returned table replaces the empty one made on the line above.
                dsCurrnetReport = m_objBAL.getCurrentBackupLogDetail(ObjectHolder.BACKUPID.ToString());
                dataGridViewReport.DataSource = dsCurrnetReport;
                // Columns are handled by position, so the table needs at least eight columns; with
                // fewer, indexing throws and the catch logs it, leaving the grid partly set up.
                dataGridViewReport.Columns[0].Visible = false;
                dataGridViewReport.Columns[1].HeaderText = "User Name";
                // Only the first row gets the user name; an empty result skips this so Rows[0] is
                // never read.
                if (dataGridViewReport.Rows.Count >= 1)
                    dataGridViewReport.Rows[0].Cells[1].Value = ObjectHolder.USERNAME;
                dataGridViewReport.Columns[2].HeaderText = "Backup Directory";
                dataGridViewReport.Columns[3].HeaderText = "Status";
                dataGridViewReport.Columns[3].Visible = false;
                dataGridViewReport.Columns[4].HeaderText = "Backup Mail Count";
                dataGridViewReport.Columns[5].HeaderText = "Start Time";
                dataGridViewReport.Columns[6].HeaderText = "End Time";
                dataGridViewReport.Columns[7].HeaderText = "Total Errors";
                dataGridViewReport.Columns[7].Visible = false;
                // Runs after the headers are set, because replacing a column can shift the
                // positions used above.
                ViewCountLink(dataGridViewReport);

            }
            catch (Exception exception)
            {
                logException("loadBackupReport", exception);
            }
        }

        /// <summary>
        /// ViewCountLink
        /// </summary>
        /// <param name="dg"></param>
        public void ViewCountLink(DataGridView dg)
        {
            try
            {
                // Remove by name throws if the grid has no "Error Count" column; the catch then
                // logs it and no link column is added.
                dg.Columns.Remove("Error Count");
                DataGridViewLinkColumn linkcol1 = new DataGridViewLinkColumn();
                linkcol1.DataPropertyName = "Error Count";
                linkcol1.Name = "Error Count";
                linkcol1.HeaderText = "Error Count";
                // Add appends, so the link column, bound to the same data field, ends up last in
                // the grid.
                dg.Columns.Add(linkcol1);
            }
            catch (Exception exception)
            {
                logException("ViewCountLink", exception);
            }
        }

        /// <summary>
        /// This event created to check counts of Error
        /// </summary>
        /// <param name="sender">
        /// object
        /// </param>
        /// <param name="e">
        /// DataGridViewCellEventArgs
        /// </param>
        private void dataGridViewReport_CellContentClick(
            object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // Read once so the open-form check below uses a single snapshot of the flag.
                bool formLoaded = ObjectHolder.ERRORFORMLOADED;
                string columnName =
                    dataGridViewReport.Columns[e.ColumnIndex].Name;

                if (columnName == "Error Count")
                {
                    if (!formLoaded)
                    {
                        // A link opens the form only when the row's value at position 7 is above
                        // zero, so a row with 0 does nothing.
                        if (Convert.ToInt32(
                            dataGridViewReport.Rows[e.RowIndex]
                                .Cells[7].Value) > 0)
                        {
                            // The row's hidden id in column 0 is put into the shared BACKUPID
                            // before the form is created.
                            ObjectHolder.BACKUPID =
                                Convert.ToInt32(
                                  dataGridViewReport.Rows[
                                  e.RowIndex].Cells[0].Value);
                            FrmErrorDetails frmErrorDtl =
                                new FrmErrorDetails();
                            frmErrorDtl.Show();
                            // Marks the form as open so further link clicks show the "already
                            // open" alert instead.
                            ObjectHolder.ERRORFORMLOADED = true;
                        }

                    }
                    else
                    {
                        Util.ShowAlert(
                            Constants.PRODUCTNAME,
                            Constants.INSTANCEALREADYOPEN);
                    }

                    // Runs for every "Error Count" click, whether or not a form opened.
                    ObjectHolder.BACKUPID = 0;
                }
            }
            catch (Exception exception)
            {
                logException("dtGridExtension_CellContentClick", exception);
            }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            if (OkButton != null)
            {
                OkButton();
            }
        }

        private void Report_SizeChanged(object sender, EventArgs e)
        {
            // Centres the button, e.g. panel width 617 and button width 121 give Left = (617 -
            // 121) / 2 = 248.
            btnOk.Left = (panelBackupProgressBottom.Width - btnOk.Width) / 2;
        }

        #endregion

        /// <summary>
        /// Writes three separate error entries: the method label, the message, and the stack trace.
        /// </summary>
        public void logException(string methodName, Exception ex)
        {
            m_log.Error("Method Name:" + methodName + Environment.NewLine);
            m_log.Error("Message:" + ex.Message + Environment.NewLine);
            m_log.Error("Stack Trace:" + ex.StackTrace);

        }
    }
}
