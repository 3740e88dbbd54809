/*
 * Fills a MultilinkTabPage with a grid and buttons for one multi-valued association end of the
 * object in a handle. BuildControls creates an ExpressionHandle that navigates "self.<end name>"
 * with a read-only AsString column, stores it on the tab page, and binds a DataGridView to it. The
 * handle starts disabled, and the page enables it when its tab control selects it. Unless the args
 * force read-only, a bottom row receives Delete, Unlink and Add list-action buttons, and Add
 * carries a context menu that follows the end's class hierarchy, whose items add objects through
 * the button's navigational context.
 */
using System;
using System.Windows.Forms;
using Eco.UmlRt;
using Eco.Handles;
using Eco.AutoContainers;
using System.ComponentModel;
using Eco.WinForm;
using Eco.ObjectRepresentation;

namespace Eco.Windows.Forms
{
  /// <summary>
  /// This class takes a multi-valued association end and produces WinForm controls - It is a Builder according to the Builder pattern.
  /// </summary>
  public sealed class MultilinkBuilder
  {
    /// <summary>
    /// A private constructor keeps this static-only class from being instantiated.
    /// </summary>
    private MultilinkBuilder()
    {
    }

		/// <summary>
		/// The Eco Multilink class
		/// </summary>
		public class MultilinkTabPage : TabPage
		{
			/// <summary>
			/// This is the controlling handle
			/// </summary>
			public ExpressionHandle eh;
			/// <summary>
			/// Called when the user changes the selected index of a Tabcontrol
			/// </summary>
			public void SelectedIndexChanged(object sender, EventArgs e)
			{
				// Assumes the page's parent is a TabControl. When nothing is selected (-1) nothing
				// happens, and because the handle is never disabled here, it stays enabled once
				// the page has been shown.
				TabControl tc = Parent as TabControl;
				if (tc.SelectedIndex != -1)
				{
					if (tc.TabPages[tc.SelectedIndex] == this)
					{
						eh.Enabled = true;
					}
				}
			}
		}

		/// <summary>
		/// Places a button at nextLeft with top 4 and uses the extender to attach the list action
		/// to the root handle eh, with the grid as binding context.
		/// </summary>
		private static Button CreateNavButton(int nextLeft, ExpressionHandle eh, Control bindingContext,ListAction listAction)
    {
      Button bt = new Button();
      bt.Left = nextLeft;
      bt.Top = 4;
      EcoListActionExtender ext = new EcoListActionExtender();
      ext.SetBindingContext(bt, bindingContext);
      ext.SetEcoListAction(bt, listAction);
      ext.SetRootHandle(bt, eh);
      return bt;
    }

		/// <summary>
		/// Builds the controls for the controlling handle
		/// </summary>
    public static void BuildControls(Control hostControl, ElementHandle handle, IModelElement modelElement, AutoContainerArgs autoContainerArgs) 
    {
			if(hostControl==null)
				throw new ArgumentNullException("hostControl");
			if(handle==null)
				throw new ArgumentNullException("handle");
			if(modelElement==null)
				throw new ArgumentNullException("modelElement");
      // hostControl must be a MultilinkTabPage; with any other control the cast yields null and
      // the assignment throws.
      ExpressionHandle eh = new ExpressionHandle();
      (hostControl as MultilinkTabPage).eh = eh;
			// The handle stays disabled from creation until its page is selected.
			eh.Enabled = false;

      OclColumn oclCol = new OclColumn();
      oclCol.Expression = "self.AsString";
      oclCol.Name = "AsString";
      oclCol.IsReadOnly = true;
			eh.Columns.Add(oclCol);
      eh.RootHandle = handle;
      // The expression navigates from the root object to the association end by name, and the tab
      // caption shows that same name.
      eh.Expression = "self." + modelElement.Name;
			hostControl.Text = modelElement.Name;

			int buttonLineHeight = 0;
			Panel buttonPanel = null;
      // A null args value is treated as editable.
      if (autoContainerArgs == null || !autoContainerArgs.ForceReadOnly)
      {
				buttonPanel = new Panel();
  			// The row height is the default button height plus 4 above and 4 below. The panel is
  			// anchored to the bottom so it stays under the grid when the page is resized.
  			buttonLineHeight = new Button().Height + 4 + 4;
	  		buttonPanel.Height = buttonLineHeight; 
				buttonPanel.Top = hostControl.Height - buttonPanel.Height;
        buttonPanel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left| AnchorStyles.Right;
				hostControl.Controls.Add(buttonPanel);
      }
			
			DataGridView dataGridView = new DataGridView();
      dataGridView.CellFormatting += EcoWinFormHelper.DataGridView_CellFormattingEmptyImages;
      hostControl.Controls.Add(dataGridView);
      dataGridView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left| AnchorStyles.Right;
      // The grid keeps a 4 margin and leaves room for the button row. Example: a 300 by 200 page
      // with 23-high buttons gives a row of 31 and a grid of 292 by 165; when read-only the row is
      // 0 and the grid is 192 high.
      dataGridView.Bounds = new System.Drawing.Rectangle(4,4,hostControl.Width-8,hostControl.Height-buttonLineHeight-4);
      dataGridView.DataSource = eh;
      // Double-clicking opens an auto container only when args were supplied, because the handler
      // passes those args on.
      if (autoContainerArgs != null)
        dataGridView.DoubleClick += new Events(autoContainerArgs).Grid_ShowAutoForm_DoubleClick;

			// The grid is always a drag source, but it accepts drops only when it is editable.
			EcoDragDropExtender ext = new EcoDragDropExtender();
			ext.SetEcoDragSource(dataGridView, true);
      if (autoContainerArgs != null && autoContainerArgs.ForceReadOnly)
        dataGridView.ReadOnly = true;
      else
        ext.SetEcoDropTarget(dataGridView, true);

      if (autoContainerArgs != null && autoContainerArgs.ForceReadOnly)
        return;
      int nextLeft = 4;
      Button nb= CreateNavButton(nextLeft, eh, dataGridView, ListAction.Delete);
      nextLeft += nb.Width + 4;
      buttonPanel.Controls.Add(nb);
      nb = CreateNavButton(nextLeft, eh, dataGridView, ListAction.Unlink);
      nextLeft += nb.Width + 4;
      buttonPanel.Controls.Add(nb);
      nb = CreateNavButton(nextLeft, eh, dataGridView, ListAction.Add);
      // The Tag stores the navigational context so the menu click handler can find the handle and
      // association end.
      nb.Tag = new ControlBuilder.NavigationalContext(eh, modelElement.Name,autoContainerArgs);
      ContextMenuStrip cmenu = new ContextMenuStrip();
      nb.ContextMenuStrip = cmenu;
      ToolStripMenuItem rootItem = new ToolStripMenuItem();
      cmenu.Items.Add(rootItem);

      // modelElement must be an IAssociationEnd; the menu root is named after the class at that
      // end.
      BuildCreateMenuTree(rootItem, (modelElement as IAssociationEnd).Class_, nb.Text);
      nextLeft += nb.Width + 4;
      buttonPanel.Controls.Add(nb);
    }

    private class Events
    {
      private AutoContainerArgs m_autoContainerArgs;

      public Events(AutoContainerArgs autoContainerArgs)
      {
        m_autoContainerArgs = autoContainerArgs;
      }

      /// <summary>
      /// Reads the current element of the grid's ExpressionHandle data source. If nothing is
      /// selected it does nothing; otherwise it retrieves an auto container for that element and
      /// shows it.
      /// </summary>
      public void Grid_ShowAutoForm_DoubleClick(object sender, EventArgs e)
      {
        DataGridView dgv = sender as DataGridView;
        ExpressionHandle eh = (ExpressionHandle)dgv.DataSource;
        IElement selected = CurrencyManagerHandle.CurrentElement(eh, dgv);
        if (selected == null)
          return;
        IAutoContainer container = AutoContainerService.Instance.RetrieveContainer(selected, m_autoContainerArgs);
        container.Show(m_autoContainerArgs);
      }

      public static void MultiLink_Add_Click(object sender, EventArgs e)
      {
        // The owner item's text is the name of the classifier the clicked add entry belongs to,
        // and it tells AddToMultiLink which class to create.
        string lastAddText = ((sender as ToolStripMenuItem).OwnerItem as ToolStripMenuItem).Text;
        ControlBuilder.NavigationalContext nc = ControlBuilder.NavigationalContext.GetNavigationalContext(sender);
        nc.AddToMultiLink(lastAddText);
      }
    }

    /// <summary>
    /// Gives each classifier a menu item with its name. Non-abstract classifiers get an add entry
    /// captioned like the Add button, and subtypes are nested recursively. Example: abstract
    /// Vehicle with subtype Car gives Vehicle, then Car, then the add entry under Car only.
    /// </summary>
    private static void BuildCreateMenuTree(ToolStripMenuItem menuItem, IClassifier classifier, string captionAdd)
    {
      menuItem.Text = classifier.Name;
      if (!(classifier.IsAbstract))
      {
        ToolStripMenuItem addMenu = new ToolStripMenuItem();
        addMenu.Text = captionAdd;
        addMenu.Click += Events.MultiLink_Add_Click;
        menuItem.DropDownItems.Add(addMenu);
      }
      foreach (IClassifier subClassifier in classifier.SubTypes)
      {
        ToolStripMenuItem subMenu = new ToolStripMenuItem();
        menuItem.DropDownItems.Add(subMenu);
        BuildCreateMenuTree(subMenu, subClassifier, captionAdd);
      }

    }

  }
}
