// Stand-in for DevComponents.DotNetBar.Controls.TextBoxX: a Windows Forms TextBox.
using System.Windows.Forms;

namespace DevComponents.DotNetBar.Controls
{
    public class TextBoxX : TextBox
    {
    }
}
