// Stands in for the maker's PrinoVex.UIFramework welcome page: two links, the product's first
// step and its help, each with the line that describes it; a click raises the link's event.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PrinoVex.UIFramework
{
    public class LinkEventArgs : EventArgs
    {
        public LinkEventArgs(string p_strLink) { Link = p_strLink; }

        /// <summary>The text of the link that was clicked.</summary>
        public string Link { get; private set; }
    }

    public class WelCome : UserControl
    {
        public delegate void SendEventHandler(object sender, LinkEventArgs e);
        public event SendEventHandler SendProductLinkEvent;
        public event SendEventHandler SendHelpLinkEvent;

        private readonly LinkLabel m_lnkFirst = new LinkLabel { Location = new Point(40, 40), AutoSize = true, Text = "Start" };
        private readonly Label m_lblFirst = new Label { Location = new Point(60, 65), AutoSize = true };
        private readonly LinkLabel m_lnkHelp = new LinkLabel { Location = new Point(40, 105), AutoSize = true, Text = "Help" };
        private readonly Label m_lblHelp = new Label { Location = new Point(60, 130), AutoSize = true };

        public WelCome()
        {
            BackColor = Color.White;
            Font = new Font("Verdana", 9F);
            Controls.AddRange(new Control[] { m_lnkFirst, m_lblFirst, m_lnkHelp, m_lblHelp });
            m_lnkFirst.LinkClicked += (s, e) => SendProductLinkEvent?.Invoke(this, new LinkEventArgs(m_lnkFirst.Text));
            m_lnkHelp.LinkClicked += (s, e) => SendHelpLinkEvent?.Invoke(this, new LinkEventArgs(m_lnkHelp.Text));
        }

        public string FirstLink { get { return m_lnkFirst.Text; } set { m_lnkFirst.Text = value; } }
        public string FirstLinkText { get { return m_lblFirst.Text; } set { m_lblFirst.Text = value; } }
        public string SecondLinkText { get { return m_lblHelp.Text; } set { m_lblHelp.Text = value; } }
    }
}
