using System;
using System.Windows.Forms;

namespace GMailBackup.Dialog
{
    /// <summary>
    /// Asks whether the older profile flow backs up one user or many; OK hands the checked radio
    /// button ("Single User BackUp" or "Multi User BackUp") to OnAdvaceTypeRecoverClick.
    /// </summary>
    public partial class BackUpTypeOption : Form
    {
        public delegate void OnAdvanceTypeOptionBtnClick(RadioButton rb);
        public event OnAdvanceTypeOptionBtnClick OnAdvaceTypeRecoverClick;

        public BackUpTypeOption()
        {
            InitializeComponent();
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            OnAdvaceTypeRecoverClick?.Invoke(rbtnSingleUser.Checked ? rbtnSingleUser : rbtnMultiUser);
            DialogResult = DialogResult.OK;
        }
    }
}
