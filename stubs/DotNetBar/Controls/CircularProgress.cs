// Stand-in for DevComponents.DotNetBar.Controls.CircularProgress: a Windows Forms ProgressBar
// that runs as a marquee while IsRunning is set.
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar.Controls
{
    public class CircularProgress : ProgressBar
    {
        public bool IsRunning
        {
            get { return Style == ProgressBarStyle.Marquee; }
            set { Style = value ? ProgressBarStyle.Marquee : ProgressBarStyle.Blocks; }
        }

        public Color ProgressColor
        {
            get { return ForeColor; }
            set { ForeColor = value; }
        }
    }
}
