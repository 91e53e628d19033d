// Stand-in for DevComponents.AdvTree.Node: a Windows Forms TreeNode with AdvTree's names.
using System.Windows.Forms;
using DevComponents.DotNetBar;

namespace DevComponents.AdvTree
{
    public class Node : TreeNode
    {
        private NodeCollection m_Nodes;

        public new NodeCollection Nodes
        {
            get { return m_Nodes ?? (m_Nodes = new NodeCollection(base.Nodes, null)); }
        }

        public string AccessibleName { get; set; }
        /// <summary>
        /// Only stored here: the tree shows a check box on every node, so false hides none, unlike
        /// AdvTree, which hides that node's check box; CheckBoxStyle is likewise only stored.
        /// </summary>
        public bool CheckBoxVisible { get; set; } = true;
        public eCheckBoxStyle CheckBoxStyle { get; set; }

        public CheckState CheckState
        {
            get { return Checked ? CheckState.Checked : CheckState.Unchecked; }
            set { Checked = value != CheckState.Unchecked; }
        }

        public string Tooltip
        {
            get { return ToolTipText; }
            set { ToolTipText = value; }
        }
    }

    /// <summary>Stand-in for AdvTree's Cell: here a node has one cell, its check box.</summary>
    public class Cell
    {
        public Cell(Node p_Parent)
        {
            Parent = p_Parent;
        }

        public Node Parent { get; private set; }

        public bool Checked
        {
            get { return Parent.Checked; }
        }
    }

    public delegate void AdvTreeCellEventHandler(object sender, AdvTreeCellEventArgs e);

    public class AdvTreeCellEventArgs : System.EventArgs
    {
        public AdvTreeCellEventArgs(Cell p_Cell)
        {
            Cell = p_Cell;
        }

        public Cell Cell { get; private set; }
    }

    public delegate void TreeNodeMouseEventHandler(object sender, TreeNodeMouseEventArgs e);

    public class TreeNodeMouseEventArgs : MouseEventArgs
    {
        public TreeNodeMouseEventArgs(Node p_Node, MouseButtons p_Button, int p_Clicks, int p_X, int p_Y, int p_Delta)
            : base(p_Button, p_Clicks, p_X, p_Y, p_Delta)
        {
            Node = p_Node;
        }

        public Node Node { get; private set; }
    }
}
