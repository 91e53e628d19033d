// Stand-in for DevComponents.DotNetBar.LabelX: a Windows Forms Label.
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    public class LabelX : Label
    {
        /// <summary>
        /// Only stored: the label is not drawn from this style, unlike DotNetBar's LabelX.
        /// </summary>
        private readonly ElementStyle m_BackgroundStyle = new ElementStyle();

        public ElementStyle BackgroundStyle
        {
            get { return m_BackgroundStyle; }
        }

        /// <summary>Horizontal alignment of the text, kept vertically centred.</summary>
        public StringAlignment TextAlignment
        {
            get
            {
                if (TextAlign == ContentAlignment.MiddleCenter) return StringAlignment.Center;
                return TextAlign == ContentAlignment.MiddleRight ? StringAlignment.Far : StringAlignment.Near;
            }
            set
            {
                TextAlign = value == StringAlignment.Center ? ContentAlignment.MiddleCenter
                    : value == StringAlignment.Far ? ContentAlignment.MiddleRight : ContentAlignment.MiddleLeft;
            }
        }
    }
}
