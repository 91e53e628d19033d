// Stand-in for DevComponents.DotNetBar.SuperTabControl, SuperTabControlPanel and SuperTabItem:
// a Windows Forms TabControl whose pages are the panels; an item is the tab of its panel.
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    public class SuperTabControl : TabControl
    {
        public int SelectedTabIndex
        {
            get { return SelectedIndex; }
            set { SelectedIndex = value; }
        }

        public bool SelectNextTab()
        {
            int l_Index = SelectedIndex;
            if (l_Index + 1 < TabCount)
                SelectedIndex = l_Index + 1;
            return SelectedIndex != l_Index;
        }

        public bool SelectPreviousTab()
        {
            int l_Index = SelectedIndex;
            if (l_Index > 0)
                SelectedIndex = l_Index - 1;
            return SelectedIndex != l_Index;
        }

        /// <summary>A disabled tab item can't be selected.</summary>
        protected override void OnSelecting(TabControlCancelEventArgs e)
        {
            SuperTabControlPanel l_Panel = e.TabPage as SuperTabControlPanel;
            if (l_Panel != null && l_Panel.TabItem != null && !l_Panel.TabItem.Enabled)
                e.Cancel = true;
            base.OnSelecting(e);
        }
    }

    public class SuperTabControlPanel : TabPage
    {
        public SuperTabItem TabItem { get; set; }
    }

    public class SuperTabItem
    {
        private bool m_Enabled = true;
        private readonly SuperTabItemColorTable m_TabColor = new SuperTabItemColorTable();

        public SuperTabControlPanel AttachedControl { get; set; }

        /// <summary>
        /// Without an AttachedControl the text is dropped and reads null here, unlike DotNetBar,
        /// where the item keeps its own text.
        /// </summary>
        public string Text
        {
            get { return AttachedControl == null ? null : AttachedControl.Text; }
            set { if (AttachedControl != null) AttachedControl.Text = value; }
        }

        public bool Enabled
        {
            get { return m_Enabled; }
            set
            {
                m_Enabled = value;
                if (AttachedControl != null) AttachedControl.Enabled = value;
            }
        }

        /// <summary>
        /// Only stored: the TabControl draws its own tabs, so these colours never show.
        /// </summary>
        public SuperTabItemColorTable TabColor
        {
            get { return m_TabColor; }
        }
    }

    public class SuperTabItemColorTable
    {
        public readonly SuperTabColorStates Default = new SuperTabColorStates();
    }

    public class SuperTabColorStates
    {
        public readonly SuperTabItemStateColorTable Selected = new SuperTabItemStateColorTable();
    }

    public class SuperTabItemStateColorTable
    {
        public Color Text { get; set; }
    }
}
