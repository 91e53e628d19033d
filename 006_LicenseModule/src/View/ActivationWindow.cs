using System;
using System.Windows.Forms;
using LicenseModule.ViewModel;

namespace LicenseModule.View
{
    /// <summary>
    /// Asks for an activation key and sends it to the licence server.
    /// </summary>
    public partial class ActivationWindow : Form
    {
        private readonly ActivationViewModel m_ObjViewModel = new ActivationViewModel();

        public ActivationWindow()
        {
            InitializeComponent();
        }

        private void btnActivate_Click(object sender, EventArgs e)
        {
            m_ObjViewModel.ActivationKey = txtActivationKey.Text;
            bool l_bActivated = m_ObjViewModel.ActivateProduct();
            lblMessage.Text = l_bActivated ? "The product is activated." : m_ObjViewModel.Message;
        }
    }
}
