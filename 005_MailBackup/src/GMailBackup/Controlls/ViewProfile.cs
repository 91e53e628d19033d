/*
 * Lists the profiles returned by the business layer in a read-only grid and adds Edit and Delete
 * button columns after the bound data. Clicks are matched by button column name. Edit sends the
 * row's profile fields out through GridEditProfile. Delete removes the profile through the
 * business layer and then raises RefreshOnDelete. Cancel needs a confirmation before it raises
 * Cancel. Errors from loading and from button clicks go to the log and are not rethrown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using GMailBackup.Common;
using log4net;

namespace GMailBackup.Controlls
{
    public partial class ViewProfile : UserControl
    {
        /// <summary>
        /// Raised from a row's Edit button with that row's profile name, destination folder, SSL
        /// flag as text, user name, password and numeric profile id, in that order.
        /// </summary>
        internal delegate void OnGridEditProfile(String f_profileName,String f_destinationFolder,String f_enableSSL,String f_userName,String f_password,int f_profileID);
        internal event OnGridEditProfile GridEditProfile;

        internal delegate void OnCancel();
        internal event OnCancel Cancel;

        internal delegate void OnEdit();
        internal event OnEdit Edit;

        /// <summary>
        /// Raised after a confirmed delete so the owner can reload the list, because the grid here
        /// does not rebuild itself.
        /// </summary>
        internal delegate void OnRefreshOnDelete();
        internal event OnRefreshOnDelete RefreshOnDelete;

        BusinessAccessLayer m_objBAL;
        /// <summary>
        /// Static, so every instance of the control shares one logger, and that logger is named
        /// after Program's type.
        /// </summary>
        protected static readonly log4net.ILog m_log = log4net.LogManager.GetLogger(typeof(Program));
      
        public ViewProfile()
        {
            // Created before InitializeComponent so that it already exists when Load calls
            // loadProfileGrid.
            m_objBAL = new BusinessAccessLayer();
            InitializeComponent();
        }

        private void ViewProfile_Load(object sender, EventArgs e)
        {
            loadProfileGrid();
        }

        private void loadProfileGrid()
        {
            try
            {
                DataSet ds = m_objBAL.allProfileDetail();

                // Columns 0 to 8 come from binding the first table and are addressed by position
                // below, so the query must return at least nine columns in this order.
                dataGridViewProfile.DataSource = ds.Tables[0];

                // Hidden columns stay bound, so the click handler can still read cells such as
                // PASSWORD by name.
                dataGridViewProfile.Columns[0].Visible = false;
                dataGridViewProfile.Columns[5].Visible = false;

                // Each call appends another pair of button columns after the bound ones. Every row
                // shows the button text because UseColumnTextForButtonValue is set.
                DataGridViewButtonColumn buttonEdit = new DataGridViewButtonColumn();
                buttonEdit.HeaderText = "";
                buttonEdit.Text = "Edit";
                buttonEdit.Name = "btnEdit";
                buttonEdit.UseColumnTextForButtonValue = true;
                this.dataGridViewProfile.Columns.Add(buttonEdit);

                DataGridViewButtonColumn buttonDelete = new DataGridViewButtonColumn();
                buttonDelete.HeaderText = "";
                buttonDelete.Text = "Delete";
                buttonDelete.Name = "btnDelete";
                buttonDelete.UseColumnTextForButtonValue = true;
                this.dataGridViewProfile.Columns.Add(buttonDelete);

                dataGridViewProfile.Columns[1].HeaderText = "Profile Name";
                dataGridViewProfile.Columns[2].HeaderText = "Server Type";
                dataGridViewProfile.Columns[3].HeaderText = "Port";
                dataGridViewProfile.Columns[4].HeaderText = "User Name";
                dataGridViewProfile.Columns[5].HeaderText = "Password";
                dataGridViewProfile.Columns[6].HeaderText = "Enable SSL";
                dataGridViewProfile.Columns[7].HeaderText = "Destination Folder";
                dataGridViewProfile.Columns[8].HeaderText = "Creation Date";
            }
            catch (Exception ex)
            {
                logException("loadProfileGrid", ex);
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Only a No answer stops here; any other result from the alert goes on to raise
            // Cancel.
            if
                (
                    PrinoVex.Gadgets.Util.ShowAlert("PrinoVex", ConfigurationManager.PRODUCTNAME, "Are you sure, you like to cancel ?", PrinoVex.Gadgets.Choice.YESNO, PrinoVex.Gadgets.IconType.INFORMATION) == DialogResult.No
                )
            {
                return;
            }
            if (Cancel != null)
            {
                Cancel();
            }
        }

        private void ViewProfile_SizeChanged(object sender, EventArgs e)
        {
            // Centres the button across the bottom panel. With a 650-pixel panel and the 120-pixel
            // button, Left becomes (650 - 120) / 2 = 265.
            btnCancel.Left = (panelViewProfileBottom.ClientSize.Width - btnCancel.Width) / 2;
        }

        public void logException(string methodName, Exception ex)
        {
            // Writes three separate error entries: the method name, the message and the stack
            // trace.
            m_log.Error("Method Name:" + methodName + System.Environment.NewLine);
            m_log.Error("Message:" + ex.Message + System.Environment.NewLine);
            m_log.Error("Stack Trace:" + ex.StackTrace);
        }

        private void dataGridViewProfile_CellContentClick_1(object sender, DataGridViewCellEventArgs e)
        {
            // The Edit and Delete buttons are found by their columns' names: they are added after
            // the bound columns, so they stand last.
            if (e.RowIndex >= 0 && dataGridViewProfile.Columns[e.ColumnIndex].Name == "btnEdit")
            {
                try
                {
                    // Edit is raised before any cell is read. If reading a cell throws, Edit has
                    // already fired but GridEditProfile has not.
                    if (Edit != null)
                    {
                        Edit();
                    }
                    // Cells are read by data column name, so the bound table must carry these
                    // names. Convert.ToString turns DBNull into an empty string, while
                    // Convert.ToInt32 on a DBNull id throws and the catch below handles it.
                    String profileName = Convert.ToString(dataGridViewProfile.Rows[e.RowIndex].Cells["PROFILENAME"].Value);
                    String destinationFolder = Convert.ToString(dataGridViewProfile.Rows[e.RowIndex].Cells["DESTINATIONFOLDER"].Value);
                    String enableSSl = Convert.ToString(dataGridViewProfile.Rows[e.RowIndex].Cells["ENABLESSL"].Value);
                    String userName = Convert.ToString(dataGridViewProfile.Rows[e.RowIndex].Cells["USERNAME"].Value);
                    String password = Convert.ToString(dataGridViewProfile.Rows[e.RowIndex].Cells["PASSWORD"].Value);
                    int profileId = Convert.ToInt32(dataGridViewProfile.Rows[e.RowIndex].Cells["PROFILEID"].Value);
                    DataGridViewRow dataRow = dataGridViewProfile.Rows[e.RowIndex];
                    if (GridEditProfile != null)
                    {
                        GridEditProfile(profileName, destinationFolder, enableSSl, userName, password, profileId);
                    }
                }
                catch (Exception ex)
                {
                    logException("dataGridViewProfile_CellContentClick", ex);
                }
            }
            if (e.RowIndex >= 0 && dataGridViewProfile.Columns[e.ColumnIndex].Name == "btnDelete")
            {
                try
                {
                    // The confirmation comes before the id is read, so a No answer leaves both the
                    // row and the stored profile untouched.
                    if
                    (
                        PrinoVex.Gadgets.Util.ShowAlert
                        ("PrinoVex", ConfigurationManager.PRODUCTNAME, "Are you sure, you like to delete the profile ?", PrinoVex.Gadgets.Choice.YESNO, PrinoVex.Gadgets.IconType.INFORMATION)
                        == DialogResult.No
                        )
                    {
                        return;
                    }
                    int profileId = Convert.ToInt32(dataGridViewProfile.Rows[e.RowIndex].Cells["PROFILEID"].Value);
                    Boolean isDeleted = m_objBAL.deleteProfile(profileId);

                    // Raised once deleteProfile returns, whatever it returns. If deleteProfile
                    // throws, this step is skipped and the exception is logged instead.
                    if (RefreshOnDelete != null)
                    {
                        RefreshOnDelete();
                    }
                }
                catch (Exception ex)
                {
                    logException("dataGridViewProfile_CellContentClick", ex);
                }
            }
        }
    }
}
