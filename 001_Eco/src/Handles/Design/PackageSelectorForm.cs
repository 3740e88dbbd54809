/*
 * Dialog for moving package names between an available list and a selected list, by buttons,
 * double-click, or drag and drop. Callers fill it with InitPackages before showing it and read the
 * result with GetSelectedPackages afterwards. The OK and Cancel buttons set the DialogResult. An
 * optional table from package name to class names drives hover tooltips of short class names, and
 * a context-menu command writes the full list to the message output. After each button move,
 * UpdateButtonState enables buttons from the list counts and selections. Drags carry a DragObject
 * naming source, target and packages, and a drop is accepted only on the opposite list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Eco.Support;

namespace Eco.Handles.Design
{
    public class PackageSelectorForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// This group box holds lbxAvailable.
        /// </summary>
        private System.Windows.Forms.GroupBox gbSelectedPackages;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnAddAll;
        private System.Windows.Forms.Button btnRemove;
        private System.Windows.Forms.Button btnRemoveAll;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        /// <summary>
        /// This group box holds lbxSelected.
        /// </summary>
        private System.Windows.Forms.GroupBox gbAvailablePackages;
        private System.Windows.Forms.ListBox lbxSelected;
        private System.Windows.Forms.ListBox lbxAvailable;
        private System.Windows.Forms.Panel pnlButtons;
        private System.Windows.Forms.Panel pnlSelected;
        private System.Windows.Forms.Panel pnlAvailable;
        private System.Windows.Forms.Splitter splitter2;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolTip toolTip1;
        private IServiceProvider serviceProvider;
        private System.Windows.Forms.ContextMenu cxmListBoxes;
        private System.Windows.Forms.MenuItem mnuPrintClasses;
        /// <summary>
        /// Keyed by package name; each value is cast to IList&lt;string&gt; of class names. The
        /// field may be null, which turns off both the tooltips and the print command.
        /// </summary>
        private Hashtable classesInPackage;
        /// <summary>
        /// Area around the mouse-down point. A drag starts only once the pointer leaves it, and
        /// Rectangle.Empty means no drag is pending.
        /// </summary>
        private Rectangle dragBoxFromMouseDown;
        private Point screenOffset;

        /// <summary>
        /// Drag payload. The target is always the list opposite the source.
        /// </summary>
        private class DragObject
        {
            public ListBox source;
            public ListBox target;
            public List<string> packages = new List<string>();
        }

        public PackageSelectorForm(IServiceProvider serviceProvider):
            this()
        {
            // The provider is used only to find the help service. A form built without it shows no
            // help.
            this.serviceProvider = serviceProvider;
        }

        public PackageSelectorForm()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Both lists are sorted, accept drops, share one context menu, and use the same drag
        /// handlers. Only lbxSelected allows multiple selection, so only it can start a multi-item
        /// drag directly from mouse-down.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PackageSelectorForm));
            this.gbSelectedPackages = new System.Windows.Forms.GroupBox();
            this.lbxAvailable = new System.Windows.Forms.ListBox();
            this.cxmListBoxes = new System.Windows.Forms.ContextMenu();
            this.mnuPrintClasses = new System.Windows.Forms.MenuItem();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnAddAll = new System.Windows.Forms.Button();
            this.btnRemove = new System.Windows.Forms.Button();
            this.btnRemoveAll = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.gbAvailablePackages = new System.Windows.Forms.GroupBox();
            this.lbxSelected = new System.Windows.Forms.ListBox();
            this.pnlSelected = new System.Windows.Forms.Panel();
            this.pnlAvailable = new System.Windows.Forms.Panel();
            this.pnlButtons = new System.Windows.Forms.Panel();
            this.splitter2 = new System.Windows.Forms.Splitter();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.gbSelectedPackages.SuspendLayout();
            this.gbAvailablePackages.SuspendLayout();
            this.pnlSelected.SuspendLayout();
            this.pnlAvailable.SuspendLayout();
            this.pnlButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbSelectedPackages
            // 
            resources.ApplyResources(this.gbSelectedPackages, "gbSelectedPackages");
            this.gbSelectedPackages.Controls.Add(this.lbxAvailable);
            this.gbSelectedPackages.Name = "gbSelectedPackages";
            this.gbSelectedPackages.TabStop = false;
            this.gbSelectedPackages.UseCompatibleTextRendering = true;
            // 
            // lbxAvailable
            // 
            this.lbxAvailable.AllowDrop = true;
            resources.ApplyResources(this.lbxAvailable, "lbxAvailable");
            this.lbxAvailable.ContextMenu = this.cxmListBoxes;
            this.lbxAvailable.Name = "lbxAvailable";
            this.lbxAvailable.Sorted = true;
            this.lbxAvailable.DragEnter += new DragEventHandler(ListBox_DragEnter);
            this.lbxAvailable.DragDrop += new DragEventHandler(ListBox_DragDrop);
            this.lbxAvailable.DoubleClick += new EventHandler(lbxAvailable_DoubleClick);
            this.lbxAvailable.MouseUp += new MouseEventHandler(ListBox_MouseUp);
            this.lbxAvailable.MouseMove += new MouseEventHandler(ListBox_MouseMove);
            this.lbxAvailable.MouseDown += new MouseEventHandler(ListBox_MouseDown);
            // 
            // cxmListBoxes
            // 
            this.cxmListBoxes.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuPrintClasses});
            // 
            // mnuPrintClasses
            // 
            this.mnuPrintClasses.Index = 0;
            resources.ApplyResources(this.mnuPrintClasses, "mnuPrintClasses");
            this.mnuPrintClasses.Click += new System.EventHandler(this.menuItem1_Click);
            // 
            // btnAdd
            // 
            resources.ApplyResources(this.btnAdd, "btnAdd");
            this.btnAdd.Name = "btnAdd";
            this.toolTip1.SetToolTip(this.btnAdd, resources.GetString("btnAdd.ToolTip"));
            this.btnAdd.UseCompatibleTextRendering = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnAddAll
            // 
            resources.ApplyResources(this.btnAddAll, "btnAddAll");
            this.btnAddAll.Name = "btnAddAll";
            this.toolTip1.SetToolTip(this.btnAddAll, resources.GetString("btnAddAll.ToolTip"));
            this.btnAddAll.UseCompatibleTextRendering = true;
            this.btnAddAll.Click += new System.EventHandler(this.btnAddAll_Click);
            // 
            // btnRemove
            // 
            resources.ApplyResources(this.btnRemove, "btnRemove");
            this.btnRemove.Name = "btnRemove";
            this.toolTip1.SetToolTip(this.btnRemove, resources.GetString("btnRemove.ToolTip"));
            this.btnRemove.UseCompatibleTextRendering = true;
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // btnRemoveAll
            // 
            resources.ApplyResources(this.btnRemoveAll, "btnRemoveAll");
            this.btnRemoveAll.Name = "btnRemoveAll";
            this.toolTip1.SetToolTip(this.btnRemoveAll, resources.GetString("btnRemoveAll.ToolTip"));
            this.btnRemoveAll.UseCompatibleTextRendering = true;
            this.btnRemoveAll.Click += new System.EventHandler(this.btnRemoveAll_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseCompatibleTextRendering = true;
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Name = "btnOK";
            this.btnOK.UseCompatibleTextRendering = true;
            // 
            // gbAvailablePackages
            // 
            resources.ApplyResources(this.gbAvailablePackages, "gbAvailablePackages");
            this.gbAvailablePackages.Controls.Add(this.lbxSelected);
            this.gbAvailablePackages.Name = "gbAvailablePackages";
            this.gbAvailablePackages.TabStop = false;
            this.gbAvailablePackages.UseCompatibleTextRendering = true;
            // 
            // lbxSelected
            // 
            this.lbxSelected.AllowDrop = true;
            resources.ApplyResources(this.lbxSelected, "lbxSelected");
            this.lbxSelected.ContextMenu = this.cxmListBoxes;
            this.lbxSelected.Name = "lbxSelected";
            this.lbxSelected.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lbxSelected.Sorted = true;
            this.lbxSelected.DragEnter += new DragEventHandler(ListBox_DragEnter);
            this.lbxSelected.DragDrop += new DragEventHandler(ListBox_DragDrop);
            this.lbxSelected.DoubleClick += new EventHandler(lbxSelected_DoubleClick);
            this.lbxSelected.MouseUp += new MouseEventHandler(ListBox_MouseUp);
            this.lbxSelected.MouseMove += new MouseEventHandler(ListBox_MouseMove);
            this.lbxSelected.MouseDown += new MouseEventHandler(ListBox_MouseDown);
            // 
            // pnlSelected
            // 
            this.pnlSelected.Controls.Add(this.gbSelectedPackages);
            resources.ApplyResources(this.pnlSelected, "pnlSelected");
            this.pnlSelected.Name = "pnlSelected";
            // 
            // pnlAvailable
            // 
            this.pnlAvailable.Controls.Add(this.gbAvailablePackages);
            resources.ApplyResources(this.pnlAvailable, "pnlAvailable");
            this.pnlAvailable.Name = "pnlAvailable";
            // 
            // pnlButtons
            // 
            this.pnlButtons.Controls.Add(this.btnRemoveAll);
            this.pnlButtons.Controls.Add(this.btnRemove);
            this.pnlButtons.Controls.Add(this.btnAddAll);
            this.pnlButtons.Controls.Add(this.btnOK);
            this.pnlButtons.Controls.Add(this.btnCancel);
            this.pnlButtons.Controls.Add(this.btnAdd);
            resources.ApplyResources(this.pnlButtons, "pnlButtons");
            this.pnlButtons.Name = "pnlButtons";
            // 
            // splitter2
            // 
            resources.ApplyResources(this.splitter2, "splitter2");
            this.splitter2.Name = "splitter2";
            this.splitter2.TabStop = false;
            // 
            // toolTip1
            // 
            resources.ApplyResources(this.toolTip1, "toolTip1");
            // 
            // PackageSelectorForm
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.pnlSelected);
            this.Controls.Add(this.pnlButtons);
            this.Controls.Add(this.splitter2);
            this.Controls.Add(this.pnlAvailable);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PackageSelectorForm";
            this.ShowInTaskbar = false;
            this.Resize += new System.EventHandler(this.PackageSelectorForm_Resize);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.PackageSelectorForm_HelpRequested);
            this.gbSelectedPackages.ResumeLayout(false);
            this.gbAvailablePackages.ResumeLayout(false);
            this.pnlSelected.ResumeLayout(false);
            this.pnlAvailable.ResumeLayout(false);
            this.pnlButtons.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        private void btnAdd_Click(object sender, System.EventArgs e)
        {
            // Moves the single selected item. lbxAvailable is not changed until RemoveAt, so
            // SelectedIndex still points at the copied item. The sorted target places the item
            // itself.
            if (lbxAvailable.SelectedIndex != -1)
            {
                lbxSelected.Items.Add(lbxAvailable.Items[lbxAvailable.SelectedIndex]);
                lbxAvailable.Items.RemoveAt(lbxAvailable.SelectedIndex);
            }
            UpdateButtonState();
        }

        private void btnAddAll_Click(object sender, System.EventArgs e)
        {
            // Copies every item and then empties the source. lbxSelected keeps the merged items
            // sorted.
            lbxSelected.Items.AddRange(lbxAvailable.Items);
            lbxAvailable.Items.Clear();
            UpdateButtonState();
        }

        private void btnRemoveAll_Click(object sender, System.EventArgs e)
        {
            lbxAvailable.Items.AddRange(lbxSelected.Items);
            lbxSelected.Items.Clear();
            UpdateButtonState();
        }

        /// <summary>
        /// Throws on a null package collection, but accepts a null class table. Both lists are
        /// replaced, not merged, and names are not de-duplicated, so a name found in both
        /// collections appears in both lists.
        /// </summary>
        public void InitPackages(ICollection<string> availablePackages, ICollection<string> selectedPackages,
            Hashtable classesInPackage)
        {
            if (availablePackages == null) throw new ArgumentNullException("availablePackages");
            if (selectedPackages == null) throw new ArgumentNullException("selectedPackages");

            this.classesInPackage = classesInPackage;

            lbxAvailable.Items.Clear();
            foreach (string designPackage in availablePackages)
                lbxAvailable.Items.Add(designPackage);
            lbxSelected.Items.Clear();
            foreach (string selectedPackage in selectedPackages)
                lbxSelected.Items.Add(selectedPackage);
            UpdateButtonState();
        }

        /// <summary>
        /// Returns a new list in the sorted order shown in lbxSelected.
        /// </summary>
        public ICollection<string> GetSelectedPackages()
        {
            List<string> list = new List<string>();
            foreach (object selectedPackage in lbxSelected.Items)
                list.Add((string)selectedPackage);
            return list;
        }

        private void btnRemove_Click(object sender, System.EventArgs e)
        {
            // Because lbxSelected allows several selections, SelectedIndex gives only the first
            // selected item, so only that one moves.
            if (lbxSelected.SelectedIndex != -1)
            {
                lbxAvailable.Items.Add(lbxSelected.Items[lbxSelected.SelectedIndex]);
                lbxSelected.Items.RemoveAt(lbxSelected.SelectedIndex);
            }
            UpdateButtonState();
        }

        private void PackageSelectorForm_Resize(object sender, System.EventArgs e)
        {
            // Gives the available panel half of the width left over after the button panel. For
            // example, a width of 600 with buttons 100 wide gives 250.
            pnlAvailable.Width = (this.Width - pnlButtons.Width) / 2;
        }

        private void PackageSelectorForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // Help is shown only when both a service provider and its help service exist.
            if (serviceProvider == null) return;
            IHelpService helpSvc = (IHelpService)serviceProvider.GetService(typeof(IHelpService));
            if (helpSvc != null)
                helpSvc.ShowHelpFromKeyword(HelpHelpers.hcEcoPackageSelector);
        }

        /// <summary>
        /// Builds a tooltip for the item under the pointer: a header, then short class names (the
        /// text after the last '.') sorted and comma-separated. A new line starts when the names on
        /// a line would pass 80 characters; separators are not counted. An option value of 0 means
        /// no limit. The limit is compared against the count of wrapped lines, not classes, and is
        /// checked before each name. Away from any item, the text is empty, which clears the
        /// tooltip. A package missing from the table shows only the header.
        /// </summary>
        private void SetToolTip(ListBox lbx, MouseEventArgs e)
        {
            if (classesInPackage == null) return;
            int index = lbx.IndexFromPoint(e.Location);
            StringBuilder sb = new StringBuilder();
            if (index > -1 && index < lbx.Items.Count)
            {
                IList<string> classesInPackage = (IList<string>)this.classesInPackage[lbx.Items[index]];
                List<string> sortedList = new List<string>();
                if (classesInPackage != null)
                foreach (string cls in classesInPackage)
                {
                    string[] strings = cls.Split(new char[] { '.' });
                    sortedList.Add(strings[strings.Length - 1]);
                }
                sortedList.Sort();
                sb.Append(DesignStringRes.sClassesInPackage);
                sb.Append('\n');
                int maxClasses = EcoIdeOptions.MaxClassesInHint() == 0 ? sortedList.Count : EcoIdeOptions.MaxClassesInHint();
                int lineLength = 0;
                int lineCount = 0;
                foreach (string cls in sortedList)
                {
                    if (lineCount > maxClasses) {
                        sb.Append(DesignStringRes.sEllipsis);
                        break;
                    }
                    
                    if (lineLength != 0 || lineCount != 0)
                        sb.Append(", ");
                    if (lineLength + cls.Length > 80)
                    {
                        sb.Append('\n');
                        lineLength = 0;
                        ++lineCount;
                    }
                    sb.Append(cls);
                    lineLength += cls.Length;
                }
            }
            // Sets the tooltip only when the text changes, so it is not reset on every mouse move.
            if (toolTip1.GetToolTip(lbx) != sb.ToString())
                toolTip1.SetToolTip(lbx, sb.ToString());
        }

        private void lbxAvailable_DoubleClick(object sender, System.EventArgs e)
        {
            // Double-click reuses the button handler, so the move and the button refresh follow
            // the same path.
            btnAdd.PerformClick();
        }

        private void lbxSelected_DoubleClick(object sender, System.EventArgs e)
        {
            btnRemove.PerformClick();
        }

        private void menuItem1_Click(object sender, System.EventArgs e)
        {
            // Acts on the list box that the shared context menu was opened on. It writes a header,
            // each full class name indented, and an end marker. It writes nothing when the package
            // has no entry, and a prompt when no item is selected.
            ListBox lbx = (ListBox)cxmListBoxes.SourceControl;
            if (lbx == null) return;
            int index = lbx.SelectedIndex;
            if (index > -1 && index < lbx.Items.Count)
            {
                IList<string> classesInPackage = this.classesInPackage == null ? null : (IList<string>)this.classesInPackage[lbx.Items[index]];
                if (classesInPackage == null) return;
                MessageHelper.AddMessage(String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} {1}",
                    DesignStringRes.sClassesInPackage, lbx.Items[index]));
                foreach (string cls in classesInPackage)
                {
                    MessageHelper.AddMessage("   " + cls);
                }
                MessageHelper.AddMessage(DesignStringRes.sEndOfList);
            }
            else
            {
                MessageHelper.AddMessage(DesignStringRes.sSelectPackage);
            }
        }


        private void UpdateButtonState()
        {
            // Single-item moves need a selected item, while Add All and Remove All only need the
            // source list to be non-empty.
            btnRemove.Enabled = lbxSelected.Items.Count > 0 && lbxSelected.SelectedIndex != -1;
            btnRemoveAll.Enabled = lbxSelected.Items.Count > 0;
            btnAdd.Enabled = lbxAvailable.Items.Count > 0 && lbxAvailable.SelectedIndex != -1;
            btnAddAll.Enabled = lbxAvailable.Items.Count > 0;
        }

        private void ListBox_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {

            UpdateButtonState();
            // If more than one item is already selected, the drag starts at once. Otherwise a drag
            // box of the system drag size is centered on the point. For example, size 4x4 at
            // (10,20) gives a box at (8,18). Off any item, the box is cleared.
            int index = (sender as ListBox).IndexFromPoint(e.X, e.Y);
            if ((sender as ListBox).SelectedItems.Count > 1)
                DoTheDrag(sender);
            else if (index != -1)
            {
                Size dragSize = SystemInformation.DragSize;
                dragBoxFromMouseDown = new Rectangle(new Point(e.X - (dragSize.Width / 2), e.Y - (dragSize.Height / 2)), dragSize);
            }
            else
                dragBoxFromMouseDown = Rectangle.Empty;
        }

        private void DoTheDrag(object sender)
        {
            DragObject data = new DragObject();
            data.source = sender as ListBox;
            data.target = data.source == lbxAvailable ? lbxSelected : lbxAvailable;
            // Every selected item travels. DoDragDrop does not return until the drag operation
            // ends.
            foreach (string item in data.source.SelectedItems)
                data.packages.Add(item);
            if (data.packages.Count > 0)
                data.source.DoDragDrop((object)data, DragDropEffects.Move);
        }


        private void ListBox_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // The tooltip is refreshed on every move. With the left button held and a pending drag
            // box, leaving the box starts the drag.
            SetToolTip(sender as ListBox, e);
            if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
            {
                if (dragBoxFromMouseDown != Rectangle.Empty &&
                    !dragBoxFromMouseDown.Contains(e.X, e.Y))
                {
                    screenOffset = SystemInformation.WorkingArea.Location;
                    DoTheDrag(sender);
                }
            }
        }

        private void ListBox_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(DragObject)))
            {
                DragObject data = (DragObject)e.Data.GetData(typeof(DragObject));
                // Each package moves from source to target. The target's selection is cleared
                // first, so afterwards only the moved items are selected.
                if (e.Effect == System.Windows.Forms.DragDropEffects.Move)
                {
                    data.target.SelectedItems.Clear();
                    foreach (string item in data.packages)
                    {
                        data.target.Items.Add(item);
                        data.source.Items.Remove(item);
                        data.target.SelectedItems.Add(item);
                    }
                }
            }
        }

        private void ListBox_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
        {
            // Refuses by default and allows Move only over the list recorded as the target, so
            // dropping back onto the source list is rejected.
            e.Effect = System.Windows.Forms.DragDropEffects.None;
            if (e.Data.GetDataPresent(typeof(DragObject)))
            {
                DragObject data = (DragObject)e.Data.GetData(typeof(DragObject));
                if (data.target == sender)
                    e.Effect = System.Windows.Forms.DragDropEffects.Move;
            }
        }

        private void ListBox_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Clears the pending drag so that later moves without a fresh mouse-down cannot start
            // one.
            dragBoxFromMouseDown = Rectangle.Empty;
        }
    }
}
