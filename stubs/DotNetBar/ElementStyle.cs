// Stand-in for DevComponents.DotNetBar.ElementStyle and its enums (DotNetBar style settings).
// Here the style only keeps the values it is given; the Windows Forms controls draw themselves.
using System.Drawing;

namespace DevComponents.DotNetBar
{
    public enum eStyleBorderType { None, Solid, Dash, Dot, DashDot, DashDotDot, Double }

    public enum eCornerType { Inherit, Square, Rounded, Diagonal }

    public enum eCheckBoxStyle { CheckBox, RadioButton }

    public class ElementStyle
    {
        public Color BackColor { get; set; }
        public Color BorderColor { get; set; }
        public Color TextColor { get; set; }
        public eStyleBorderType Border { get; set; }
        public eCornerType CornerType { get; set; }
        public Font Font { get; set; }
    }
}
