using System.Windows.Forms;
using GMailBackup.Common;

namespace GMailBackup.Dialog
{
    /// <summary>The borderless window with the product's name and version shown while it starts.</summary>
    public partial class Splash : Form
    {
        public Splash()
        {
            InitializeComponent();
            lblProduct.Text = ConfigurationManager.PRODUCTNAME + " v" + ConfigurationManager.PRODUCTVERSION_EXTERNAL;
        }
    }
}
