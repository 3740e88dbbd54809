using System;
using System.Linq;
using System.Windows.Forms;
using Eco.ModelLayer;
using Eco.ObjectRepresentation;
using Eco.Services;
using ModlrExtendedModelLayer;
using TelmeVan;

namespace Modlr.ModelEditor
{
	/// <summary>
	/// The model's content as a tree (the IDE's models tool window): packages with their classes,
	/// and a node listing all diagrams. Selecting a node asks for its object in the property grid;
	/// double-clicking it asks for it to be shown (the all-diagrams node: the diagram overview).
	/// </summary>
	public class ModlrTree : UserControl
	{
		public delegate void InvalidateClassViewDelgate(object caller, IElement hintElement);
		public delegate void OnUpdatePropertyGridDelegate(object caller, object data);

		public event InvalidateClassViewDelgate OnInvalidateClassView;
		public event OnUpdatePropertyGridDelegate OnUpdatePropertyGrid;
		/// <summary>Raised when the tree is clicked while its window has no focus.</summary>
		public event EventHandler TotalFocusLossDiscovered;

		private readonly TreeView _tree = new TreeView();
		private EcoModelLayerSpace_WithDiagrams _es;
		private IElement _allDiagramsElement;

		public ModlrTree()
		{
			_tree.Dock = DockStyle.Fill;
			_tree.HideSelection = false;
			_tree.AfterSelect += (s, e) => { if (OnUpdatePropertyGrid != null) OnUpdatePropertyGrid(this, e.Node.Tag is IElement ? null : e.Node.Tag); };
			_tree.NodeMouseDoubleClick += (s, e) =>
			{
				IElement element = e.Node.Tag as IElement ?? (e.Node.Tag as IObjectProvider)?.AsIObject();
				if (element != null && OnInvalidateClassView != null)
					OnInvalidateClassView(this, element);
			};
			_tree.MouseDown += (s, e) => { if (!ContainsFocus && TotalFocusLossDiscovered != null) TotalFocusLossDiscovered(this, EventArgs.Empty); };
			Controls.Add(_tree);
		}

		/// <summary>Shows the model of the space (none for null).</summary>
		public void SetEcoSpace(EcoModelLayerSpace_WithDiagrams es)
		{
			_es = es;
			_tree.BeginUpdate();
			_tree.Nodes.Clear();
			if (es != null && es.Active)
			{
				foreach (Package package in es.TopLevelPackages)
				{
					TreeNode packageNode = _tree.Nodes.Add(package.Name);
					packageNode.Tag = package;
					foreach (Class cls in es.AllInstances<Class>().Where(c => c.Package_ == package).OrderBy(c => c.Name))
						packageNode.Nodes.Add(new TreeNode(cls.Name) { Tag = cls });
				}
				_allDiagramsElement = EcoServiceHelper.GetVariableFactoryService(es).CreateConstant("All diagrams");
				TreeNode diagramsNode = _tree.Nodes.Add("All diagrams");
				diagramsNode.Tag = _allDiagramsElement;
				foreach (Diagram diagram in es.AllInstances<Diagram>().OrderBy(d => d.Name))
					diagramsNode.Nodes.Add(new TreeNode(diagram.Name) { Tag = diagram });
			}
			_tree.EndUpdate();
		}

		/// <summary>Selects (and shows) the node of the element, when the tree has one.</summary>
		public void SelectNodeOf(object element)
		{
			foreach (TreeNode node in _tree.Nodes)
			{
				TreeNode found = node.Tag == element ? node : node.Nodes.Cast<TreeNode>().FirstOrDefault(n => n.Tag == element);
				if (found != null)
				{
					_tree.SelectedNode = found;
					found.EnsureVisible();
					return;
				}
			}
		}

		public bool IsAllDiagramsNode(IElement element)
		{
			return element != null && element == _allDiagramsElement;
		}
	}
}
