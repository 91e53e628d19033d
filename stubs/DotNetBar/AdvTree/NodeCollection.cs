// Stand-in for DevComponents.AdvTree.NodeCollection: the child nodes of a tree or node, over the
// TreeView's own TreeNodeCollection, with AdvTree's Sort.
using System;
using System.Collections;
using System.Windows.Forms;

namespace DevComponents.AdvTree
{
    public class NodeCollection : IEnumerable
    {
        private readonly TreeNodeCollection m_Nodes;
        private readonly AdvTree m_Tree;

        internal NodeCollection(TreeNodeCollection p_Nodes, AdvTree p_Tree)
        {
            m_Nodes = p_Nodes;
            m_Tree = p_Tree;
        }

        public int Count
        {
            get { return m_Nodes.Count; }
        }

        public Node this[int p_Index]
        {
            get { return (Node)m_Nodes[p_Index]; }
        }

        public int Add(Node p_Node)
        {
            return m_Nodes.Add(p_Node);
        }

        public IEnumerator GetEnumerator()
        {
            return m_Nodes.GetEnumerator();
        }

        /// <summary>Sorts the nodes by text, keeping each one expanded or collapsed; with the
        /// tree's DeepSort the child collections are sorted too.</summary>
        public void Sort()
        {
            Node[] l_Nodes = new Node[m_Nodes.Count];
            m_Nodes.CopyTo(l_Nodes, 0);
            Array.Sort(l_Nodes, (x, y) => string.Compare(x.Text, y.Text, StringComparison.CurrentCulture));
            bool[] l_Expanded = Array.ConvertAll(l_Nodes, n => n.IsExpanded);
            m_Nodes.Clear();
            m_Nodes.AddRange(l_Nodes);
            for (int i = 0; i < l_Nodes.Length; i++)
            {
                if (l_Expanded[i]) l_Nodes[i].Expand();
                AdvTree l_Tree = m_Tree ?? l_Nodes[i].TreeView as AdvTree;
                if (l_Tree != null && l_Tree.DeepSort) l_Nodes[i].Nodes.Sort();
            }
        }
    }
}
