// Stand-in for DevComponents.DotNetBar.Controls.CheckBoxX: a Windows Forms CheckBox. In the
// RadioButton style, checking one clears the other radio-style CheckBoxX of the same parent.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar.Controls
{
    public class CheckBoxX : CheckBox
    {
        public eCheckBoxStyle CheckBoxStyle { get; set; }
        public Image CheckBoxImageChecked { get; set; }
        public Image CheckBoxImageUnChecked { get; set; }

        protected override void OnCheckedChanged(EventArgs e)
        {
            if (Checked && CheckBoxStyle == eCheckBoxStyle.RadioButton && Parent != null)
            {
                foreach (Control l_Control in Parent.Controls)
                {
                    CheckBoxX l_Other = l_Control as CheckBoxX;
                    if (l_Other != null && l_Other != this && l_Other.CheckBoxStyle == eCheckBoxStyle.RadioButton)
                        l_Other.Checked = false;
                }
            }
            base.OnCheckedChanged(e);
        }
    }
}
