using System;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Collections;
using System.Drawing;
using Eco.UmlRt;
using System.Windows.Forms.Design;
using System.ComponentModel;
using Eco.Handles;

namespace Eco.Handles.Design
{

	/// <summary>
	/// Summary description for TypeNameSelectorEditor.
	/// </summary>
	public abstract class TypeNameSelectorEditor : ObjectSelectorEditor
	{

		/// <summary>
		/// The selector is created once and reused each time the editor opens.
		/// </summary>
		private Selector m_Selector;

		/// <summary>
		/// child class have to implement this to filter containing values from the type system
		/// </summary>
		/// <returns></returns>
		protected abstract Eco.UmlRt.ClassifierType[] GetFilter();

		/// <summary>
		/// display the editor
		/// </summary>
		/// <param name="context"></param>
		/// <param name="provider"></param>
		/// <param name="value"></param>
		/// <returns></returns>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			// Uses the name TypeNameSelector because we might want to reuse this for something else 
			// OO always says be general. Lets be general...

			// we need the stuff later on...
			if (provider == null)
			{
				return value;
			}
			
			IWindowsFormsEditorService editorService  = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			if (editorService == null)
			{
				return value;
			}
			// The selector is created lazily and then kept; FillTreeWithData may also replace it.
			if (m_Selector == null)
			{
				m_Selector = new Selector(this);
			}


			m_Selector.Height = 300;
			m_Selector.Width = 150;


			//Populate the tree with Elements
			FillTreeWithData(m_Selector, context, provider);
			// Records the starting value so a change can be detected once the drop-down closes.
			prevValue = value;

			currValue = value;

			// Starts the selector 
			m_Selector.Start(editorService, value);

			m_Selector.ShowPlusMinus = true;
			// The root and class nodes are expanded here; the class node is skipped when the
			// tree has no class branch.
			rootNode.Expand();
			if (classesRootNode != null) classesRootNode.Expand();

			// This blocks until the drop-down is closed.
			editorService.DropDownControl(m_Selector);

			// Stops the selector
			m_Selector.Stop();



			// Both no selection and the None entry become an empty string, never null.
			if ((currValue == null) || (currValue.ToString() == DesignStringRes.sNone)) currValue = "";
			// This is a reference comparison, so the value is replaced whenever it is a different
			// object, even one with equal text.
			if (prevValue != currValue)
			{
				value = currValue;
			}
			return value;
		}

		/// <summary>
		/// fill selector with valuetypes for selected category
		/// </summary>
		/// <param name="selector"></param>
		/// <param name="context"></param>
		/// <param name="provider"></param>
		protected override void FillTreeWithData(Selector selector, ITypeDescriptorContext context, IServiceProvider provider)
		{
			if (selector == null) throw new ArgumentNullException("selector");
			if (context == null) throw new ArgumentNullException("context");

			m_Selector = selector;
			selector.Clear();
			classesRootNode = null;

			// Without an instance the tree stays empty.
			if (context.Instance != null) 
			{
				
				// generate categories by classifiertype
				Bitmap images = new Bitmap(typeof(TypeNameSelectorEditor), "TypeNameSelectorStrip.bmp");
				selector.ImageList = new ImageList();
				selector.ImageList.Images.AddStrip(images);

				// The instance must implement IHasTypeSystem; a context whose instance does not
				// will throw a cast error.
				if (!((IHasTypeSystem)context.Instance).IsHookedUp)
					throw new InvalidOperationException(DesignStringRes.sHelpEcoSpaceType);

				Eco.UmlRt.IEcoTypeSystem model = ((IHasTypeSystem)context.Instance).TypeSystem;
				if (model == null)
					throw new InvalidOperationException(DesignStringRes.sCannotFindStaticTypeSystem);

				// Add a Unchecked Null value
				TreeNodeExtended nonSelected = new TreeNodeExtended(DesignStringRes.sNone,nullSelected,NodeType.ntSystem);
				selector.Nodes.Add(nonSelected);
				rootNode = new TreeNodeExtended(DesignStringRes.sTypesInTheSystem,notSelectable,NodeType.ntRoot);
				selector.Nodes.Add(rootNode);
				GenerateNodes (rootNode, model, GetFilter());

			}
		}

		private object notSelectable = null;
		private object nullSelected = new object();

		/// <summary>
		/// Depth-first search by display text; the first node whose text equals value.ToString()
		/// wins.
		/// </summary>
		TreeNodeExtended NodeForValue(TreeNodeCollection nodes, object value)
		{
			if (value == null) return null;
			string name = value.ToString();
			for (int i = 0; i < nodes.Count; i++)
			{
				if (nodes[i].Text == name)
					return (TreeNodeExtended)nodes[i];
				TreeNodeExtended r = NodeForValue(nodes[i].Nodes, value);
				if (r != null) return r;
			}
			return null;
		}

		/// <summary>
		/// input value for editor
		/// </summary>
		/// <param name="value"></param>
		public override void SetValue(object value)
		{
			TreeNodeExtended tn = NodeForValue(m_Selector.Nodes, value);
			if (tn != null && value != currValue)
			{
				// Group headers carry notSelectable (null), so picking one never changes the
				// value.
				if (tn.objectlink != notSelectable) 
				{
					object newValue = value;
					base.SetValue(newValue);
				}
			}

		}

		private TreeNodeExtended rootNode;
		private TreeNodeExtended classesRootNode;

		// Generates nodes for the given root node by Classifier
		private void GenerateNodes(TreeNodeExtended rootNode, Eco.UmlRt.IEcoTypeSystem model, Eco.UmlRt.ClassifierType[] ApprovedTypes)
		{
			// Each classifier kind is added only when the filter contains it.
			if (SetContains(ApprovedTypes,Eco.UmlRt.ClassifierType.Class)) AddClassNodes(rootNode, model.AllClasses);
			if (SetContains(ApprovedTypes,Eco.UmlRt.ClassifierType.Collection)) AddCollectionNodes(rootNode, model);
			// Enums and primitives share a single data-type branch, so either one turns it on.
			if ((SetContains(ApprovedTypes,Eco.UmlRt.ClassifierType.Primitive)) || (SetContains(ApprovedTypes,Eco.UmlRt.ClassifierType.Enumeration))) AddDataTypeNodes(rootNode, model.AllDatatypes);
		}

		private static void MakeNewNode(TreeNodeExtended parentNode, Eco.UmlRt.IClassifier classifier,NodeType nodeType)
		{
			TreeNodeExtended tn = new TreeNodeExtended(classifier.Name,classifier.Name,nodeType);
			parentNode.Nodes.Add(tn);
		}

		/// <summary>
		/// Compares enum values by name, not by numeric value.
		/// </summary>
		private static bool SetContains(Eco.UmlRt.ClassifierType[] aSet, Eco.UmlRt.ClassifierType aValue)
		{
			string vName = aValue.ToString();
			foreach (Eco.UmlRt.ClassifierType ct in aSet)
			{
				object val = ct;
				if (val.ToString() == vName)
				{
					return true;
				}
			}
			return false;
		}

		private static void Sort(TreeNodeCollection nodes)
		{
			ArrayList arrayList = new ArrayList(nodes);
			// The sort uses TreeNodeExtended.CompareTo, which orders nodes by their Text.
			arrayList.Sort();
			nodes.Clear();
			foreach (TreeNodeExtended tree in arrayList)
				nodes.Add(tree);
		}

		private void AddClassNodes(TreeNodeExtended parentNode, IClassCollection classes)
		{
			// With no classes, the class branch is skipped and classesRootNode stays null.
			if (classes.Count > 0)
			{
				classesRootNode = new TreeNodeExtended(DesignStringRes.sClasses ,notSelectable, NodeType.ntClasses);
				parentNode.Nodes.Add(classesRootNode);
				for (int i=0; i < classes.Count; i++) 
				{
					MakeNewNode(classesRootNode,classes[i],NodeType.ntClass);
				}
				Sort(classesRootNode.Nodes);
			}
		}

		private void AddCollectionNodes(TreeNodeExtended parentNode, Eco.UmlRt.IEcoTypeSystem model)
		{
			TreeNodeExtended tn = null;
			
			TreeNodeExtended collectionsNode = new TreeNodeExtended(DesignStringRes.sLists, notSelectable,NodeType.ntList);
			parentNode.Nodes.Add(collectionsNode);

			tn = new TreeNodeExtended(DesignStringRes.sClassLists,notSelectable,NodeType.ntClassList);
			collectionsNode.Nodes.Add(tn);
			// Lists every class's collection type under the class lists node.
			for (int i=0; i < model.AllClasses.Count; i++)
			{
				MakeNewNode(tn,model.AllClasses[i].CollectionType,NodeType.ntClassList);
			}

			Sort(tn.Nodes);

			tn = new TreeNodeExtended(DesignStringRes.sDataTypeLists,notSelectable,NodeType.ntAttributeLists);
			collectionsNode.Nodes.Add(tn);

			TreeNodeExtended setNode = new TreeNodeExtended("Set",notSelectable,NodeType.ntAttributeLists);
			tn.Nodes.Add(setNode);

			TreeNodeExtended bagNode = new TreeNodeExtended("Bag",notSelectable,NodeType.ntAttributeLists);
			tn.Nodes.Add(bagNode);

			TreeNodeExtended seqNode = new TreeNodeExtended("Sequence",notSelectable,NodeType.ntAttributeLists);
			tn.Nodes.Add(seqNode);

			TreeNodeExtended orderNode = new TreeNodeExtended("OrderedSet",notSelectable,NodeType.ntAttributeLists);
			tn.Nodes.Add(orderNode);

			// Every data type adds one node to each of the four collection kinds.
			for (int i=0; i < model.AllDatatypes.Count; i++)
			{
				Eco.UmlRt.ICollectionKinds ckinds = model.AllDatatypes[i].CollectionType.CollectionKinds;
				MakeNewNode(setNode,ckinds.SetType,NodeType.ntAttributeList);
				MakeNewNode(bagNode,ckinds.BagType,NodeType.ntAttributeList);
				MakeNewNode(seqNode,ckinds.SequenceType,NodeType.ntAttributeList);
				MakeNewNode(orderNode,ckinds.OrderedSetType,NodeType.ntAttributeList);
			}

			Sort(setNode.Nodes);
			Sort(bagNode.Nodes);
			Sort(seqNode.Nodes);
			Sort(orderNode.Nodes);

		}

		private void AddDataTypeNodes(TreeNodeExtended parentNode, Eco.UmlRt.IClassifierCollection dataTypes)
		{
			TreeNodeExtended tn = new TreeNodeExtended(DesignStringRes.sDataTypes,notSelectable,NodeType.ntAttributes);
			parentNode.Nodes.Add(tn);
			for (int i=0; i < dataTypes.Count; i++)
				MakeNewNode(tn, dataTypes[i],NodeType.ntAttribute);
			Sort(tn.Nodes);
		}

		/// <summary>
		/// Internal enum of the different type of node we have. Mainly used to pick an image
		/// </summary>
		private enum NodeType
		{
			ntClass,
			ntClasses,
			ntAttributes,
			ntList,
			ntAttribute,
			ntClassList,
			ntAttributeList,
			ntAttributeLists,
			ntClassLists,
			ntRoot,
			ntSystem,
			ntType
		}

		private class TreeNodeExtended : SelectorNode, IComparable
		{

			/// <summary>
			/// Used to give each node a specific image
			/// </summary>
			/// <param name="text"></param>
			/// <param name="objectLink"></param>
			/// <param name="nodeType"></param>
			public TreeNodeExtended(string text, object objectLink,NodeType nodeType) : base(text, text)
			{
				Text          = text;
				this.objectlink      = objectLink;
				SetImageIndex(nodeType);
			}

			#region IComparable Members

			/// <summary>
			/// This assumes obj is a TreeNodeExtended; any other non-null object would throw.
			/// </summary>
			int IComparable.CompareTo(object obj)
			{
				if (obj == null) return 1;
				return Text.CompareTo((obj as TreeNodeExtended).Text);
			}

			#endregion

			/// <summary>
			/// Table of the images available, and the indexes in ImageList
			/// </summary>
			/// <param name="nodeType"></param>
			private void SetImageIndex(NodeType nodeType)
			{
				// The indexes refer to positions in the embedded image strip; ntClassLists is
				// never used when the tree is built.
				switch (nodeType) 
				{
					case NodeType.ntRoot :
						ImageIndex         = 0;
						SelectedImageIndex = 0;
						break;
					case NodeType.ntClass :
						ImageIndex         = 4;
						SelectedImageIndex = 4;
						break;
					case NodeType.ntClasses :
						ImageIndex         = 5;
						SelectedImageIndex = 5;
						break;
					case NodeType.ntAttribute :
						ImageIndex         = 2;
						SelectedImageIndex = 2;
						break;
					case NodeType.ntAttributes :
						ImageIndex         = 7;
						SelectedImageIndex = 7;
						break;
					case NodeType.ntList :
						ImageIndex         = 7;
						SelectedImageIndex = 7;
						break;
					case NodeType.ntClassList :
						ImageIndex         = 5;
						SelectedImageIndex = 5;
						break;
					case NodeType.ntAttributeList :
						ImageIndex         = 1;
						SelectedImageIndex = 1;
						break;
					case NodeType.ntAttributeLists :
						ImageIndex         = 1;
						SelectedImageIndex = 1;
						break;
					case NodeType.ntClassLists :
						ImageIndex         = 6;
						SelectedImageIndex = 6;
						break;
					case NodeType.ntSystem :
						ImageIndex         = 10;
						SelectedImageIndex = 10;
						break;
					case NodeType.ntType :
						ImageIndex         = 8;
						SelectedImageIndex = 8;
						break;
				}
			}
			internal object objectlink;
		}

	}


	/// <summary>
	/// Class to show only containable valuetypes
	/// </summary>
	public sealed class AnyTypeNameSelectorEditor : TypeNameSelectorEditor
	{
		/// <summary>
		/// fetch filter from widget handler
		/// </summary>
		/// <returns></returns>
		protected override ClassifierType[] GetFilter()
		{
			// Shows every kind: enums, primitives, classes and collections.
			return new Eco.UmlRt.ClassifierType[] {  
													   Eco.UmlRt.ClassifierType.Enumeration,
													   Eco.UmlRt.ClassifierType.Primitive,
													   Eco.UmlRt.ClassifierType.Class,
													   Eco.UmlRt.ClassifierType.Collection};

		}
	}
	/// <summary>
	/// Class to show only non-collection valuetypes
	/// </summary>
	public sealed class NonCollectionTypeNameSelectorEditor : TypeNameSelectorEditor
	{
		/// <summary>
		/// fetch filter from widget handler
		/// </summary>
		/// <returns></returns>
		protected override ClassifierType[] GetFilter()
		{
			// The same as the full filter, but without collections.
			return new Eco.UmlRt.ClassifierType[] {
													   Eco.UmlRt.ClassifierType.Enumeration,
													   Eco.UmlRt.ClassifierType.Primitive,
													   Eco.UmlRt.ClassifierType.Class};

		}
	}

}
