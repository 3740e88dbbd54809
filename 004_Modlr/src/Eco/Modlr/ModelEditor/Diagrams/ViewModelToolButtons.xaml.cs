/*
 * A WPF user control of toggle buttons that chooses what kind of view-model column to create, plus
 * the code that builds that column inside a model of spans, nestings and columns. A click goes
 * through UncheckAllBut, which stores the chosen kind in CurrentlySelected, and AddControl later
 * reads that value to decide how to set up the new column. AddControl finds a parent span or
 * nesting from the element it is given and makes that parent own the new column. It then places
 * the column on a cell rectangle and fills in its expression and tagged values according to the
 * kind. After InMenuSoActDirectly has been called, each click creates a column at once on the
 * stored object, inserts it into a placing container and closes the hosting menu item.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Eco.ModelLayer;
using Eco.ObjectRepresentation;
using Eco.UmlRt;
using TelmeVan;

namespace Eco.Modlr.ModelEditor.Diagrams
{
    /// <summary>
    /// Interaction logic for ViewModelToolButtons.xaml
    /// </summary>
    public partial class ViewModelToolButtons : UserControl
    {
        public ViewModelToolButtons()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Unchecks every toggle except the given one and sets CurrentlySelected to the given
        /// button's kind. Because the result is compared with the earlier value, clicking the
        /// already selected button clears the selection. Passing null unchecks all buttons and
        /// leaves CurrentlySelected unchanged, so it always ends as None. A button that is missing
        /// from this list is never unchecked here and never becomes the selection.
        /// </summary>
        void UncheckAllBut(System.Windows.Controls.Primitives.ToggleButton toggleButton)
        {
            var selectedBefore = CurrentlySelected;
            UncheckIfNotEqual(toggleButton, viewbTextBox, ViewButtonEnum.TextBox);
            UncheckIfNotEqual(toggleButton, viewbTextBlock, ViewButtonEnum.TextBlock);
            UncheckIfNotEqual(toggleButton, viewbCheck, ViewButtonEnum.Check);
            UncheckIfNotEqual(toggleButton, viewbPicker, ViewButtonEnum.Picker);
            UncheckIfNotEqual(toggleButton, viewbDateTime, ViewButtonEnum.DateTime);
            UncheckIfNotEqual(toggleButton, viewbPicture, ViewButtonEnum.Picture);
            UncheckIfNotEqual(toggleButton, viewbButton, ViewButtonEnum.Button);
            UncheckIfNotEqual(toggleButton, viewbGrid, ViewButtonEnum.Grid);
            UncheckIfNotEqual(toggleButton, viewbGroupBox, ViewButtonEnum.GroupBox);
            UncheckIfNotEqual(toggleButton, viewInView, ViewButtonEnum.ViewInView);
            // Example: TextBox is selected and TextBox is clicked again, so the value before and
            // after is TextBox and the selection falls back to None.
            if (selectedBefore == CurrentlySelected)
                CurrentlySelected = ViewButtonEnum.None;
        }
        /// <summary>
        /// Only unchecks buttons; the clicked button's checked state is left to the ToggleButton
        /// itself.
        /// </summary>
        private void UncheckIfNotEqual(System.Windows.Controls.Primitives.ToggleButton toggleButton, System.Windows.Controls.Primitives.ToggleButton viewb, ViewButtonEnum setThisIfEqual)
        {
            if (toggleButton != viewb)
                viewb.IsChecked = false;
            else
            {
                CurrentlySelected = setThisIfEqual;
            }
        }
        /// <summary>
        /// Read by AddControl to choose the kind-specific setup; with None, the column is still
        /// created, named and placed, but nothing else is set.
        /// </summary>
        public ViewButtonEnum CurrentlySelected { get; set; }

        /// <summary>
        /// Both fields are set only by InMenuSoActDirectly; while _ActDirectly is false, a click
        /// only changes the selection and columns are created by whoever calls AddControl.
        /// </summary>
        bool _ActDirectly = false;
        IObject _objectToPerformActionOn = null;

        /// <summary>
        /// Sets the menu to drop horizontally, and add columns directly on the passed object
        /// </summary>
        public void InMenuSoActDirectly(IObject objectToPerformActionOn)
        {
            TheStackPanel.Orientation = Orientation.Horizontal; //make horizontal viewbar
            Width = 350;
            TheStackPanel.MinHeight = 45;
            TheGrid.MinHeight = 45;
            _ActDirectly = true;
            _objectToPerformActionOn = objectToPerformActionOn;
            viewbGroupBox.Visibility = Visibility.Collapsed; //makes no sense in this mode
        }

        private void viewb_Click(object sender, RoutedEventArgs e)
        {
            // A sender that is not a ToggleButton becomes null through the 'as' cast, which
            // unchecks every button and resets the selection to None.
            UncheckAllBut(sender as System.Windows.Controls.Primitives.ToggleButton);
            if (_ActDirectly) //handle passed action object
            {
                // The corners (0,0) and (2,1) give a column at cell 0,0 with ColSpan 2 and RowSpan
                // 1.
                var col = AddControl(null,//is not fallback, nor can any place be taken from mouse, is passed in menu
                    _objectToPerformActionOn, 
                    0, 0, 2, 1);
                if (col != null)
                {
                    PlacingContainer pc = null;
                    int? pcIndex = null;
                    var o = _objectToPerformActionOn.AsObject;
                    // Finds the placing container from the kind of the stored object; for a
                    // Column, its PCIndex is kept so the new column lands right after it.
                    if (o is PlacingContainer) 
                        pc = o as PlacingContainer;
                    else if (o is Nesting) pc = (o as Nesting).PlacingContainer;
                    if (o is Span) pc = (o as Span).PlacingContainer;
                    if (o is Column) 
                    {
                        pc = (o as Column).PlacingContainer;
                        pcIndex = (o as Column).PCIndex;
                    }
                    // If no container is found, the column stays owned by its parent but appears
                    // in no container's Columns.
                    if (pc != null )
                    {
                        if (pcIndex != null) 
                            pc.Columns.Insert(pcIndex.Value+1, col);
                        else 
                            pc.Columns.Add(col);
                        
                        // A picker's picklist column is appended to the end of the container, not
                        // next to its picker column.
                        if (col.ColumnForPickList != null)
                            pc.Columns.Add(col.ColumnForPickList);
                    }
                }

                //needs to be closed
                var parent = this.Parent;
                // Raises a synthetic left mouse-up on the hosting MenuItem so it reacts as if the
                // user had clicked it; nothing is raised when the parent is not a MenuItem.
                if (parent is MenuItem)
                    (parent as MenuItem).RaiseEvent(new MouseButtonEventArgs(Mouse.PrimaryDevice, 0, MouseButton.Left) { RoutedEvent = Mouse.MouseUpEvent });

            }
        }


        /// <summary>
        /// Takes two cell corners in any order and returns the configured column, or null when the
        /// element or its object is null or no span or nesting can be found as its parent.
        /// </summary>
        public Column AddControl(IElement fallbackSpan, IElement element, int cell1x, int cell1y, int cell2x, int cell2y)
        {
            // Example: corners (3,5) and (1,2) become x 1..3 and y 2..5, giving ColSpan 2 and
            // RowSpan 3.
            if (cell1x > cell2x) { var tmp = cell1x; cell1x = cell2x; cell2x = tmp; }
            if (cell1y > cell2y) { var tmp = cell1y; cell1y = cell2y; cell2y = tmp; }

            Column newCol = null;
            SpanNestingBase bestParent = null;
            if (element != null && element.AsObject != null)
            {
                var o = element.AsObject;
                // Later matches override earlier ones, so for a Column its Span wins over its
                // OwningNesting when both are set.
                if (o is PlacingContainer) bestParent = (o as PlacingContainer).TopSpanNestingBase();
                if (o is Nesting) bestParent = (o as Nesting);
                if (o is Span) bestParent = (o as Span);
                if (o is Column)
                {
                    if ((o as Column).OwningNesting != null) bestParent = (o as Column).OwningNesting;
                    if ((o as Column).Span != null) bestParent = (o as Column).Span;
                }

                // The fallback is used only when the element's own object gave no parent.
                if (bestParent == null && fallbackSpan != null && fallbackSpan.AsObject is Span)
                    bestParent = fallbackSpan.AsObject as Span;

                if (bestParent != null)
                {
                    newCol = new Column(bestParent.ServiceProvider());

                    // The column is attached to its parent before the grid-cell test is made on
                    // the column.
                    AddColumn(bestParent, newCol);

                    // If the user answers Yes, bestParent is treated as a Nesting. A "Detail"
                    // column with expression self is made, referring to a new nesting of the
                    // parent's class. That nesting is added to the parent nesting's span. The
                    // control column is then created again inside the detail nesting, which
                    // becomes bestParent for the rest of the method. If the user answers No, the
                    // first column remains a grid cell.
                    if (newCol.IsColumnRenderedAsGridCell()) //still can not add to grid without connecting first
                    {
                        var wresult = MessageBox.Show("The target nesting is a grid.\r\nDo you want the new control to be in a Master/Detail connection with the grid?", "Choise", MessageBoxButton.YesNo);
                        if (wresult == MessageBoxResult.Yes)
                        {
                            newCol.Expression = "self";
                            newCol.ReferedNesting= new Nesting(bestParent.ServiceProvider());
                            newCol.ReferedNesting.Class = bestParent.ClassDerived;
                            newCol.Name = newCol.GetUniqueColumnName(bestParent, "Detail");
                            ((bestParent as Nesting).Span).Nesting.Add(newCol.ReferedNesting);
                            newCol.ReferedNesting.Name = newCol.ReferedNesting.GetUniqueNestingName((bestParent as Nesting).Span, "Detail");
                            bestParent = newCol.ReferedNesting;
                            newCol = new Column(bestParent.ServiceProvider());
                            AddColumn(bestParent, newCol);
                        }
                    }

                    // The spans never fall below 1; for example, identical corners (2,2) and (2,2)
                    // give a 1 by 1 column at 2,2.
                    newCol.XPos = cell1x;
                    newCol.YPos = cell1y;
                    newCol.ColSpan = Math.Max(cell2x - cell1x, 1);
                    newCol.RowSpan = Math.Max(cell2y - cell1y, 1);

                    // The name is unique within bestParent; the Button and Picker branches rename
                    // or derive names from it.
                    newCol.Name = newCol.GetUniqueColumnName(bestParent, "NewColumn");

                    // Each kind sets a typed placeholder expression and, for most kinds, a
                    // "UIFirst" tagged value that names the control type.
                    if (CurrentlySelected == ViewButtonEnum.Button)
                    {
                        newCol.IsAction = true;
                        newCol.Name = newCol.GetUniqueColumnName(bestParent, "NewButton");
                        newCol.Expression = "self";
                    }
                    else if (CurrentlySelected == ViewButtonEnum.Check)
                    {
                        newCol.Expression = "Boolean.nullvalue";
                        newCol.SetTaggedValue("UIFirst", "Boolean");
                    }
                    else if (CurrentlySelected == ViewButtonEnum.DateTime)
                    {
                        newCol.Expression = "DateTime.nullvalue";
                        newCol.SetTaggedValue("UIFirst", "DateTime");
                    }
                    else if (CurrentlySelected == ViewButtonEnum.Picture)
                    {
                        newCol.Expression = "Blob.nullvalue";
                        newCol.SetTaggedValue(EcoTaggedValues.BlobType.Tag, "Image");
                        newCol.SetTaggedValue("UIFirst", "Blob");
                    }
                    else if (CurrentlySelected == ViewButtonEnum.TextBox)
                    {
                        newCol.Expression = "String.nullvalue";
                        newCol.SetTaggedValue("UIFirst", "String");
                    }
                    else if (CurrentlySelected == ViewButtonEnum.TextBlock)
                    {
                        newCol.Expression = "String.nullvalue";
                        newCol.IsStatic = true;
                        newCol.SetTaggedValue("UIFirst", "String");
                    }
                    else if (CurrentlySelected == ViewButtonEnum.Picker)
                    {
                        // Creates a sibling column named after the picker plus "_picklist" and
                        // links it through ColumnForPickList; its bag expression supplies the
                        // choices, and a null row is filtered and shown as "<nothing>".
                        newCol.Expression = "String.nullvalue";
                        var picklistCol = new Column(bestParent.ServiceProvider());
                        AddColumn(bestParent, picklistCol);
                        picklistCol.Name = picklistCol.GetUniqueColumnName(bestParent, newCol.Name + "_picklist");
                        newCol.ColumnForPickList = picklistCol;
                        newCol.NullRowMode = SpanColNullRowModeEnum.Filter;
                        newCol.NullRowRepresentation = "<nothing>";

                        picklistCol.Expression = "String.nullvalue->asbag";
                    }
                    else if (CurrentlySelected == ViewButtonEnum.GroupBox)
                    {
                        newCol.Expression = "'DEPRECATED! GroupBox - Consider  to use PlacingContainers instead of GroupBox'";
                        newCol.IsGroupBox = true;

                        // Columns already in the group box's rectangle are attached to it, and the
                        // selection is then reset so that a group box is placed only once per
                        // choice.
                        FindAllInsideGroupBoxAndAdd(newCol);
                        UncheckAllBut(null);
                    }
                    else if (CurrentlySelected == ViewButtonEnum.Grid)
                    {
                        newCol.Expression = "String.nullvalue->asbag"; //if not, no grid is created
                        newCol.IsStatic = true; //the nesting is not editable

                        //create a nested nesting
                        var nesting = new Nesting(bestParent.ServiceProvider());
                        // The new nesting goes into the span that owns bestParent; when bestParent
                        // is a Nesting with no Span, the nesting is only referenced and not added
                        // to any span.
                        if (bestParent is Span)
                        {
                            (bestParent as Span).Nesting.Add(nesting);
                            nesting.Name = nesting.GetUniqueNestingName(bestParent as Span, "GridColumns");
                        }
                        else
                        {
                            if ((bestParent as Nesting).Span != null) //can be owned by non physical column or programatically
                            {
                                (bestParent as Nesting).Span.Nesting.Add(nesting);
                                nesting.Name = nesting.GetUniqueNestingName((bestParent as Nesting).Span, "GridColumns");
                            }
                        }
                        newCol.ReferedNesting = nesting;

                        //add column to nested nesting so it is not empty
                        var innerCol = new Column(bestParent.ServiceProvider());
                        AddColumn(nesting, innerCol);//nested nestings owns their columns
                        innerCol.Name = "GridCol";
                        innerCol.Expression = "String.nullValue";
                        innerCol.SetTaggedValue("UIFirst", "String");
                        innerCol.ExpressionForReadOnly = "true";
                    }
                    else if (CurrentlySelected == ViewButtonEnum.ViewInView)
                    {
                        // The expression is "vCurrent_" followed by the parent's name.
                        newCol.Expression = "vCurrent_" + bestParent.Name;
                        newCol.SetTaggedValue("UIFirst", "ViewInView");
                        newCol.PresentationStringColSpan = 0;
                        var cls = bestParent.ClassDerived;
                        if (cls != null)
                        {
                            // Mounts the first span of the parent's class that is neither the
                            // owning span nor already in its IncludesMounted; if none fits,
                            // MountedViewModel is not set.
                            foreach (var mountCandidate in cls.Span())
                                if (mountCandidate != bestParent.OwningSpan)
                                    if (!bestParent.OwningSpan.IncludesMounted.Contains(mountCandidate))
                                    {
                                        newCol.MountedViewModel = mountCandidate;
                                        break;
                                    }
                        }

                    }
                }
            }
            return newCol;
        }

        /// <summary>
        /// A parent that is not a Span is handled as a Nesting, and the column is added to its
        /// OwnedColumns.
        /// </summary>
        private static void AddColumn(SpanNestingBase bestParent, Column col)
        {
            if (bestParent is Span)
                (bestParent as Span).OwnedColumns.Add(col); //not in Columns, no decoding
            else
            {
                (bestParent as Nesting).OwnedColumns.Add(col);
            }
        }

        /// <summary>
        /// Gathers the columns owned by the span and by its direct nestings, one level deep.
        /// Hidden, grid-cell, action-rendered, unconnected and already grouped columns are skipped.
        /// A remaining column whose top-left cell lies inside the group box's rectangle is assigned
        /// to the group box.
        /// </summary>
        private void FindAllInsideGroupBoxAndAdd( Column groupBoxColumn)
        {
            var span = groupBoxColumn.Span;
            // When the group box column has no Span of its own, its owning nesting's Span is
            // searched instead.
            if (span == null)
                span = groupBoxColumn.OwningNesting.Span;
            List<Column> all = new List<Column>();
            foreach (var col in span.OwnedColumns)
            {
                all.Add(col);
            }
            foreach (var nest in span.Nesting)
            {
                foreach (var col in nest.OwnedColumns)
                {
                    all.Add(col);
                }
            }
            int xsize = groupBoxColumn.ColSpan;
            int ysize = groupBoxColumn.RowSpan;
            foreach (var col in all)
            {
                if (!col.IsColumnRenderedAsGridCell() && !col.IsColumnHangingInUnConnectedNesting() && !col.IsSingleLinkReference() && !(col.IsAction && col.ActionRenderedBy != null) && !col.IsColumnGridAction() && !col.NotVisible && col != groupBoxColumn && col.GroupBox == null)
                {
                    // Only a column's top-left cell is tested, not its own span; for a box at
                    // (1,1) sized 3 by 2, a column at (3,2) is taken but one at (4,1) is not.
                    if (col.XPos >= groupBoxColumn.XPos &&
                        col.YPos >= groupBoxColumn.YPos &&
                        col.XPos < groupBoxColumn.XPos + xsize &&
                        col.YPos < groupBoxColumn.YPos + ysize)
                    {
                        col.GroupBox = groupBoxColumn;
                    }
                }
            }
            groupBoxColumn.ColSpan = xsize;
            groupBoxColumn.RowSpan = ysize;
        }

    }
}
