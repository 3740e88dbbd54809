/*
 * A WPF user control for editing an EcoTreeDefinition against a type system: the tree view is
 * bound to the definition's RootNodes, so changes to that collection appear directly in the view.
 * The context menu is rebuilt each time it opens. Its first submenu lists every class, and
 * choosing one adds a root node. Its second submenu lists the association ends of the selected
 * node's class and, for sub nodes, matching root nodes; choosing one adds a child to the node
 * captured when the menu opened. That captured node and the last selected TreeViewItem are the
 * state shared between the handlers.
 */
using System;
using System.Collections.Generic;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Xml.Linq;
using Eco.Handles;
using Eco.Services;
using Eco.Support;
using Eco.UmlRt;
using Eco.UmlRt.Impl;

namespace Eco.Tree
{
    public partial class EcoTreeDefinitionEditor : UserControl
    {
        private EcoTreeDefinition _ecoTreeDefinition;
        public EcoTreeDefinition EcoTreeDefinition { get { return _ecoTreeDefinition; } }

        /// <summary>
        /// The treeviewitem that is currently selected
        /// </summary>
        private TreeViewItem _currentnodeTreeViewItem;
        /// <summary>
        /// The rebuild in _cm_ContextMenuOpening treats Items[0] and Items[1] of the tree view's
        /// context menu as MenuItems, so the menu must have at least those two entries.
        /// </summary>
        private ContextMenu _cm;
        private IEcoTypeSystem _typeSystem;
        /// <summary>
        /// Set only when the context menu opens; the click handlers add children to this node, not
        /// to whatever is selected at click time.
        /// </summary>
        private EcoTreeAbstractNodeDefinition _currentnode;

        /// <summary>
        /// The ItemsSource binding is made before the public constructor loads the XML, so the
        /// nodes that Load adds show up in the view.
        /// </summary>
        private EcoTreeDefinitionEditor()
        {    
            InitializeComponent();    
            _ecoTreeDefinition = new EcoTreeDefinition();         
            treeview.ItemsSource = _ecoTreeDefinition.RootNodes;
            treeview.MouseDown += new MouseButtonEventHandler(treeview_MouseDown);
            treeview.ContextMenuOpening += new ContextMenuEventHandler(_cm_ContextMenuOpening);
            _cm = treeview.ContextMenu;   
        }
        
        /// <summary>
        /// Constructor giving the type system necessary for constructing the menu in the user control.
        /// </summary>
        /// <param name="typeSystem">The type system where the node structure definitions points to</param>
        /// <param name="xmlDefinition">The xml representation of the node structure</param>
        public EcoTreeDefinitionEditor(IEcoTypeSystem typeSystem, string xmlDefinition)
          : this()
        {
        // An empty or whitespace-only definition becomes an empty root element, which gives no
        // root nodes.
        if (xmlDefinition == null || xmlDefinition.Trim() == "")
         xmlDefinition = "<content/>";
            // TypeSystem is assigned only after the null, browsable and runnable checks all pass.
            if (typeSystem == null) throw new Exception("No TypeSystem, set EcoSpaceTypeName");
            if (!typeSystem.IsBrowsable)
                throw new Exception("TypeSystem not browsable " + typeSystem.NonRunnableReason);
            if (!typeSystem.IsRunnable)
                throw new Exception("TypeSystem not runnable " + typeSystem.NonRunnableReason);
            TypeSystem = typeSystem;
            try
            {
                XDocument xdoc = System.Xml.Linq.XDocument.Parse(xmlDefinition);
                this.EcoTreeDefinition.Load(typeSystem, xdoc);
            }
            catch (Exception e)
            {
                // Both parse errors and load errors are rethrown as a plain Exception that carries
                // only the original message.
                throw new Exception("Could not load tree: " + e.Message);
            }
            
        }

        void treeview_MouseDown(object sender, MouseButtonEventArgs e)
        {
            object x = treeview.InputHitTest(e.GetPosition(treeview));
            TryToFocus(treeview,x);
        }

        /// <summary>
        /// Descends through nested item containers: if the container of x in context is itself an
        /// ItemsControl (such as a TreeViewItem), it recurses into it; the innermost context with
        /// no deeper container gets focus. Non-FrameworkElement hits do nothing.
        /// </summary>
        private void TryToFocus(ItemsControl context, object x)
        {
            if (x is FrameworkElement)
            {
                var container = context.ContainerFromElement(x as FrameworkElement);
                if (container is ItemsControl)
                    TryToFocus(container as ItemsControl, x);
                else context.Focus();
            }
        }

        private void treeview_Selected(object sender, RoutedEventArgs e)
        {
            // Remembered so ExpandCurrentNode can open the item after children are added to it.
            _currentnodeTreeViewItem = e.OriginalSource as TreeViewItem;
        }

        void ExpandCurrentNode()
        {
            if (_currentnodeTreeViewItem != null)
            {
                _currentnodeTreeViewItem.IsExpanded = true;               
            }
        }

        /// <summary>
        /// The context (or type system) that is possible to navigate to.
        /// </summary>
        public IEcoTypeSystem TypeSystem
        {
            get { return _typeSystem; }
            set { _typeSystem = value; }
        }

        private void Delete_Click(object sender, RoutedEventArgs e)
        {
            if (treeview.SelectedItem != null && treeview.SelectedItem is EcoTreeAbstractNodeDefinition)
            {
                _ecoTreeDefinition.Delete(treeview.SelectedItem as EcoTreeAbstractNodeDefinition);
            }
        }

        void _cm_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            _currentnode = treeview.SelectedItem as EcoTreeAbstractNodeDefinition;
            //Upper half of contextmenu, classes in the typesystem
            MenuItem mi = _cm.Items[0] as MenuItem;
            // Cleared on every opening so items from earlier openings do not pile up.
            mi.Items.Clear();
            List<MenuItem> sortedClassItems = new List<MenuItem>();
            foreach (Eco.UmlRt.IClass aClass in TypeSystem.AllClasses)
            {
                MenuItem m = new MenuItem();
                m.DataContext = aClass;
                m.Header = new TextBlock() { Text = aClass.Name };
                m.Click += new RoutedEventHandler(aMenuItem_Click);
                sortedClassItems.Add(m);                
            }
            // Sorted by header text with culture-sensitive String.Compare.
            sortedClassItems.Sort(CompareMenuItem);
            foreach (MenuItem mo in sortedClassItems)
            {
                var mi2 = mo;
                mi.Items.Add(mi2);
            }
            //The lower half of the context menu, for the relations that starts at this class and possible root to call
            mi = _cm.Items[1] as MenuItem;
            mi.Items.Clear();

            // With nothing selected, or a node without a class, the second submenu stays empty.
            if (_currentnode != null)
            {
                IClass aClass = _currentnode.GetIClass();
                if (aClass != null)
                {
                    AddRelationsAsMenuItems(mi, aClass);
                    // Call-root entries are offered only for sub nodes, never for root nodes.
                    if(_currentnode is EcoTreeSubNodeDefinition)
                    AddCallRootMenuItems(mi, aClass);
                }
            }
        }

        private int CompareMenuItem(MenuItem a, MenuItem b)
        {
            // Relies on every header being a TextBlock, which holds for all items built in
            // _cm_ContextMenuOpening.
            return String.Compare((a.Header as TextBlock).Text, (b.Header as TextBlock).Text);
        }

        private void AddCallRootMenuItems(MenuItem aMenuItem, IClass c2)
        {
            // True means relation items are already present and a separator is still owed; it is
            // inserted once, before the first matching root. With two relations and one match the
            // order is relation, relation, separator, call root.
            bool separatorAdded = false;
            if (aMenuItem.Items.Count > 0)
            {
                separatorAdded = true;
            }
            
            foreach (EcoTreeRootNodeDefinition def in this._ecoTreeDefinition.RootNodes)
            {
                IClass rootclass = def.GetIClass();
                // A root matches when its class equals c2 or either class IsA the other.
                if (rootclass != null && (rootclass == c2 || c2.IsA(rootclass) || rootclass.IsA(c2)))
                {
                    if (separatorAdded)
                    {
                        aMenuItem.Items.Add(new Separator());
                        separatorAdded = false;
                    }
                    MenuItem m = new MenuItem();
                    m.DataContext = def;
                    m.Header = new TextBlock() { Text = "Call root node: " + def.Name };
                    aMenuItem.Items.Add(m);
                    m.Click += new RoutedEventHandler(aMenuItem_CallRoot_Click);
                }
            }
        }

        private void AddRelationsAsMenuItems(MenuItem aMenuItem, IClass c2)
        {
            foreach (IStructuralFeature sf in c2.AllStructuralFeatures)
            {
                // Only association ends become entries; attributes and other features are skipped.
                if (sf.FeatureType == FeatureType.AssociationEnd)
                {
                    MenuItem m = new MenuItem();
                    m.DataContext = sf;
                    // The header reads as name, type name and multiplicity, taken from the
                    // MultiplicityImpl cast.
                    m.Header = new TextBlock() { Text = sf.Name + " : " + sf.Type_.Name + " " + (sf.Multiplicity as MultiplicityImpl).Multiplicity };
                    aMenuItem.Items.Add(m);
                    m.Click += new RoutedEventHandler(aMenuItem_Relation_Click);
                    
                }
            }
        }

        void aMenuItem_CallRoot_Click(object sender, RoutedEventArgs e)
        {
            var obj = (sender as MenuItem).DataContext;
            if (obj is EcoTreeRootNodeDefinition)
            {
                // The new sub node is built from the root definition's name alone.
                if (_currentnode != null) _currentnode.SubNodes.Add(
                new EcoTreeSubNodeDefinition( (obj as EcoTreeRootNodeDefinition).Name));
                // Expansion runs even when no node was captured, in which case nothing was added.
                ExpandCurrentNode();
            }
        }

        void aMenuItem_Relation_Click(object sender, RoutedEventArgs e)
        {
            var obj = (sender as MenuItem).DataContext;
            if (obj is IStructuralFeature)
            {
                if (_currentnode != null)
                {
                    _currentnode.SubNodes.Add(new EcoTreeSubNodeDefinition((obj as IStructuralFeature).Name,"",obj as IStructuralFeature));
                }
                ExpandCurrentNode();        
            }
        }

        void aMenuItem_Click(object sender, RoutedEventArgs e)
        {
            var obj = (sender as MenuItem).DataContext;
            if (obj is IClass)
            {
                    // The class name is passed first and a unique display name second. For
                    // example, with "Person" and "Person1" already present,
                    // MakeNameUnique("Person") returns "Person2".
                    _ecoTreeDefinition.RootNodes.Add(new EcoTreeRootNodeDefinition((obj as IClass).Name, _ecoTreeDefinition.MakeNameUnique((obj as IClass).Name), obj as IClass));
            }
        }
    }
}
