// Stand-in for DevComponents.AdvTree.AdvTree: a Windows Forms TreeView with check boxes, whose
// nodes are AdvTree Nodes. Its path separator is ';' as in AdvTree; AfterCheck and NodeClick are
// raised from the TreeView's own events.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;

namespace DevComponents.AdvTree
{
    public class AdvTree : TreeView
    {
        private NodeCollection m_Nodes;
        private NodeConnector m_NodesConnector;

        public AdvTree()
        {
            CheckBoxes = true;
            ShowNodeToolTips = true;
            PathSeparator = ";";
        }

        public new event AdvTreeCellEventHandler AfterCheck;
        public event TreeNodeMouseEventHandler NodeClick;

        public new NodeCollection Nodes
        {
            get { return m_Nodes ?? (m_Nodes = new NodeCollection(base.Nodes, this)); }
        }

        public Image CheckBoxImageChecked { get; set; }
        public Image CheckBoxImageUnChecked { get; set; }
        public ElementStyle NodeStyle { get; set; }
        public ElementStyle NodeStyleSelected { get; set; }

        /// <summary>Sorting a node collection sorts the child collections too.</summary>
        public bool DeepSort { get; set; }

        public NodeConnector NodesConnector
        {
            get { return m_NodesConnector; }
            set
            {
                m_NodesConnector = value;
                if (value != null) LineColor = value.LineColor;
            }
        }

        /// <summary>First node with this text, searching level by level from the top.</summary>
        public Node FindNodeByText(string p_Text)
        {
            Queue<TreeNode> l_Queue = new Queue<TreeNode>();
            foreach (TreeNode l_Node in base.Nodes) l_Queue.Enqueue(l_Node);
            while (l_Queue.Count > 0)
            {
                TreeNode l_Node = l_Queue.Dequeue();
                if (l_Node.Text == p_Text && l_Node is Node) return (Node)l_Node;
                foreach (TreeNode l_Child in l_Node.Nodes) l_Queue.Enqueue(l_Child);
            }
            return null;
        }

        protected override void OnAfterCheck(TreeViewEventArgs e)
        {
            base.OnAfterCheck(e);
            Node l_Node = e.Node as Node;
            if (AfterCheck != null && l_Node != null)
                AfterCheck(this, new AdvTreeCellEventArgs(new Cell(l_Node)));
        }

        protected override void OnNodeMouseClick(TreeNodeMouseClickEventArgs e)
        {
            base.OnNodeMouseClick(e);
            if (NodeClick != null)
                NodeClick(this, new TreeNodeMouseEventArgs(e.Node as Node, e.Button, e.Clicks, e.X, e.Y, 0));
        }
    }

    /// <summary>Stand-in for AdvTree's NodeConnector: the colour of the lines between nodes.</summary>
    public class NodeConnector
    {
        public Color LineColor { get; set; }
    }
}
