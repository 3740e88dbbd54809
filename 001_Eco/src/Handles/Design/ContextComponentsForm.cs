using System;
using System.Drawing;
using System.Windows.Forms;

namespace Eco.Handles.Design
{
	/// <summary>
	/// The context agent's window: a tree with one root per context (global, form, selection) under which
	/// the managers put their nodes; double-clicking a node invokes it.
	/// </summary>
	public class ContextComponentsForm : Form
	{
		private readonly TreeView m_Tree = new TreeView();
		private readonly ContextRootNode[] m_Roots;

		public ContextComponentsForm()
		{
			Text = "Context agent";
			ClientSize = new Size(320, 400);
			m_Tree.Dock = DockStyle.Fill;
			m_Tree.ImageList = new ImageList();
			m_Tree.ShowNodeToolTips = true;
			m_Tree.NodeMouseDoubleClick += OnNodeDoubleClick;
			Controls.Add(m_Tree);
			m_Roots = new ContextRootNode[]
			{
				new ContextRootNode(typeof(GlobalRoot), Context.Global.ToString(), 1),
				new ContextRootNode(typeof(FormRoot), Context.Form.ToString(), 2),
				new ContextRootNode(typeof(SelectionRoot), Context.Selection.ToString(), 3)
			};
			m_Tree.Nodes.AddRange(m_Roots);
			foreach (ContextRootNode root in m_Roots)
				root.FixupImages();
		}

		private ContextRootNode Root(Context context)
		{
			return m_Roots[(int)context];
		}

		/// <summary>
		/// The nodes of the context, in the order their sort orders give.
		/// </summary>
		public TreeNodeCollection Nodes(Context context)
		{
			return Root(context).Nodes;
		}

		/// <summary>
		/// Removes the nodes of the given type (all nodes when nodeType is null) from the context;
		/// Global clears every context.
		/// </summary>
		public void ClearInfo(Context context, Type nodeType)
		{
			if (context == Context.Global && nodeType == null)
			{
				foreach (ContextRootNode root in m_Roots)
					root.Nodes.Clear();
				return;
			}
			TreeNodeCollection nodes = Root(context).Nodes;
			for (int i = nodes.Count - 1; i >= 0; i--)
				if (nodeType == null || nodeType.IsInstanceOfType(nodes[i]))
					nodes.RemoveAt(i);
		}

		/// <summary>
		/// Replaces the context's nodes of the same kind by the children of root (root itself is not shown).
		/// </summary>
		public void AddRootNodes(Context context, ContextAgentTreeNode root)
		{
			ClearInfo(context, root == null ? null : root.GetType());
			if (root == null)
				return;
			ContextRootNode contextRoot = Root(context);
			DesignerData data = root.DesignerData;
			TreeNode[] children = new TreeNode[root.Nodes.Count];
			root.Nodes.CopyTo(children, 0);
			root.Nodes.Clear();
			foreach (TreeNode child in children)
			{
				contextRoot.Nodes.Add(child);
				ContextAgentTreeNode agentNode = child as ContextAgentTreeNode;
				if (agentNode != null)
				{
					if (data != null)
						agentNode.DesignerData = data;
					agentNode.FixupImages();
				}
			}
			contextRoot.Expand();
		}

		/// <summary>
		/// The control that an IDE tool window hosts.
		/// </summary>
		public Control GetRootComponent()
		{
			return m_Tree;
		}

		private void OnNodeDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
		{
			ContextAgentTreeNode node = e.Node as ContextAgentTreeNode;
			if (node != null && node.CanInvoke())
				node.Invoke();
		}
	}
}
