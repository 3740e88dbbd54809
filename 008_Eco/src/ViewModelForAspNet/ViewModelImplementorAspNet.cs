/*
 * Builds an ASP.NET WebForms page from an Eco view model. ViewModelRTCreator walks the model and
 * calls back into this class for two jobs: data wiring, where each view-model class gets an
 * EcoDataSource and an ExpressionHandle, and UI building, where controls are placed in a table
 * grid on the ViewModelASPNET control. PopulateUserControl must run first, because every other
 * method uses the target control it stores. CreateHandle must run for a class before anything
 * looks up that class's data source by the key "EcoDataSource_" plus the class's runtime name.
 * PrepareDisplayGrid creates the cells that the placement code indexes, and FinalizeUI then sizes
 * the cells and removes the ones covered by spans. Each bound control registers a ViewModelBinding
 * with getter and setter callbacks, and the target control calls these to move values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using Eco.Handles;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.UmlRt;
using Eco.ViewModel.Runtime;
using Eco.Web;
using Eco.Web.UI.WebControls;
using System.Web;
using OclColumn = Eco.Web.UI.WebControls.OclColumn;

namespace ViewModelForAspNet
{
    /// <summary>
    /// Implements both creator interfaces, so one instance serves as the data builder and the UI
    /// builder for a single target control.
    /// </summary>
    public class ViewModelImplementorAspNet : IViewDataCreator, IViewUICreator
    {
        /// <summary>
        /// Keeps the runtime creator that PopulateUserControl later asks to walk the view model.
        /// </summary>
        public ViewModelImplementorAspNet(ViewModelRTCreator vmc)
        {
            _viewModelRTCreator = vmc;
        }


        /// <summary>
        /// Stores the target control and then runs the view-model iteration. This instance is
        /// passed in both creator roles, so every callback in this class acts on that one control.
        /// The control's HookViewModelEvents is passed along with the iteration arguments.
        /// </summary>
        public ViewModel PopulateUserControl(ViewModelASPNET ViewModelASPNET, EcoSpaceManager ecoSpaceManager)
        {
            // Must be set before Iterate, because the callbacks it triggers (CreateHandle,
            // AddAndPosition and others) dereference _targetcontrol.
            _targetcontrol = ViewModelASPNET;

            IEcoServiceProvider sp = ecoSpaceManager.EcoSpace;
            return _viewModelRTCreator.Iterate(this, this, ecoSpaceManager.EcoSpaceTypeName, ecoSpaceManager.EcoSpaceType, ecoSpaceManager.EcoSpace,  _targetcontrol.HookViewModelEvents, sp,false);
        }

        

        /// <summary>
        /// Adds one view-model column to both the EcoDataSource and the ExpressionHandle of its
        /// class. It also sets up the class-wide root settings once, and makes the class use the
        /// target control's Current function to find its current object.
        /// </summary>
        public void AddViewModelColumn(ViewModelClass vclass, ViewModelColumn vcol)
        {
            // Resolves the data source that CreateHandle registered under this class's runtime
            // name.
            EcoDataSource ds = GetEDSFromViewModelClass(vclass);

            ds.AddDefaultProperties = false; //eliminates ExternalId and every erefobject added - let us go in a "strict" mode
            // A count of 1 means only the ExternalId column that CreateHandle added is present.
            // This block therefore runs on the first column added to a class, before its own
            // columns exist.
            if (ds.Columns.Count == 1)
            {
                //if there is a RootColumn go down rgt column name chain and find containment association using IClass property
                if (vclass.RootColumn != null)
                    ds.RootExternalIdClass = vclass.RootColumn.OwningDisplayClass.IClass as IClass;
                else
                    ds.RootExternalIdClass = vclass.IClass as IClass;

                //Feed additional Columns on Handle
                EcoDataSource dsMainmind = GetEDSFromViewModelClass(vclass.ViewModel.RootViewModelClass);

                // For each column of the class, the root handle may carry helper OCL columns for
                // read-only state, visibility and style. Any that exist are copied into the root
                // class's data source under the same names, so the page's main data source can
                // evaluate them. A missing helper column fails the cast to null and is skipped.
                foreach (ViewModelColumn vc in vclass.Columns)
                {
                    //You are the root handle - do the add
                    Eco.Handles.OclColumn oclCol1 =
                        vclass.ViewModel.RootHandle.Columns[vc.NameOfReadOnlyColumnInRootHandle()] as Eco.Handles.OclColumn;
                    // Only the read-only helper is copied here when it exists. The visible and
                    // style helpers below follow the same pattern.
                    if (oclCol1 != null)
                        dsMainmind.Columns.Add(new OclColumn()
                        {Name = vc.NameOfReadOnlyColumnInRootHandle(), Expression = oclCol1.Expression});

                    Eco.Handles.OclColumn oclCol2 =
                        vclass.ViewModel.RootHandle.Columns[vc.NameOfVisibleColumnInRootHandle()] as Eco.Handles.OclColumn;
                    if (oclCol2 != null)
                        dsMainmind.Columns.Add(new OclColumn()
                            {Name = vc.NameOfVisibleColumnInRootHandle(), Expression = oclCol2.Expression});


                    Eco.Handles.OclColumn oclCol3 = vclass.ViewModel.RootHandle.Columns[vc.NameOfStyleColumnInRootHandle()] as Eco.Handles.OclColumn;
                    if (oclCol3 != null)
                        dsMainmind.Columns.Add(new OclColumn()
                            {Name = vc.NameOfStyleColumnInRootHandle(), Expression = oclCol3.Expression});
                }
            };

            // The ASP.NET column takes the view-model column's runtime name and OCL expression.
            // Immutable results become read-only columns.
            OclColumn newCol = new OclColumn() {Expression = vcol.Expression, Name = vcol.RuntimeName};
            newCol.IsReadOnly = vcol.ExpressionResultIsImmutable;
            ds.Columns.Add(newCol);
            
            // A column is exposed by external id only when it has a pick list and its result type
            // is a model class. This lets a combobox match rows by ExternalId.
            if (vcol.ColumnForPickList != null &&
                vcol.ExpressionResultType as IClass !=
                null)
                newCol.AsExternalId = true; //confirm it is cross object - create lookup combobox

            //Add column to Handle
            var Handles =
                (vclass.Handle as ExpressionHandle).Columns;
            // The handle gets a matching column of the same name and expression, so the handle and
            // the data source expose the same set of columns.
            Handles.Add(new Eco.Handles.OclColumn() {Expression = vcol.Expression, Name = vcol.RuntimeName});

            // Wires the class to find its current object through the target control.
            vclass.FunctionToFindCurrent = _targetcontrol.Current;
        }

        void IViewDataCreator.AddViewModelAction(ViewModelClass vclass, ViewModelColumn vcol)
        {
        }

        /// <summary>
        /// Always reports a non-preview build.
        /// </summary>
        bool IViewDataCreator.GetIsPreview()
        {
            return false;
        }

        /// <summary>
        /// Looks up the data source by the naming convention used in CreateHandle. For a class
        /// named Order this is the key "EcoDataSource_Order". It returns null if the entry is
        /// missing or is not an EcoDataSource.
        /// </summary>
        public static EcoDataSource GetEDSFromViewModelClass(ViewModelClass viewModelClass)
        {
            return viewModelClass.ViewModel.SpawnedDataComponents["EcoDataSource_" +
                viewModelClass.RuntimeName] as EcoDataSource;
        }


        /// <summary>
        /// Makes the detail data source evaluate the detail class's root column expression. It is
        /// rooted on an object of the class that owns that column.
        /// </summary>
        public void ConnectMasterDetail(ViewModelClass vclassMaster, ViewModelClass vclassDetail)
        {
            EcoDataSource dsMaster = GetEDSFromViewModelClass(vclassMaster);
            EcoDataSource dsDetail = GetEDSFromViewModelClass(vclassDetail);
            dsDetail.Expression = vclassDetail.RootColumn.Expression;
            // Starts the detail data source with the null marker as its root id. The same "$null$"
            // string is used by the dropdown getter for "no object".
            dsDetail.RootExternalId = "$null$";
            //Atm this assumes the column is enclosing (containment).
            var owningDisplayClass = vclassDetail.RootColumn.OwningDisplayClass;
            var owningClass = owningDisplayClass.IClass;
            IClassifier ic = owningClass;
            // The owning class is read as IClassifier and then narrowed to IClass. A classifier
            // that is not a class leaves the property null.
            dsDetail.RootExternalIdClass = ic as IClass;
        }

        /// <summary>
        /// Creates and registers a data source for one view-model class, and returns a new,
        /// unconfigured ExpressionHandle. The two are linked only through the name key, and
        /// SetExpressionOnHandle keeps their expressions in step.
        /// </summary>
        public RootedHandle CreateHandle(ViewModel vm, string name)
        {
            EcoDataSource ds = new EcoDataSource();
            // Default properties are turned off so the data source exposes only the columns added
            // explicitly. The first of these is ExternalId.
            ds.AddDefaultProperties = false;
            ds.EcoSpaceManagerID = _targetcontrol.EcoSpaceManagerID;
            ds.ID = "EcoDataSource_" + name;
            // ManualUpdate is switched on for each data source created here.
            ds.ManualUpdate = true;
            // Always the first column, at index 0. Combobox relies on this and treats index 1 as
            // the first real column.
            ds.Columns.Add(new OclColumn() {Name = "ExternalId", Expression = "self.ExternalId"});

            // The data source is registered twice. It goes into the view model's spawned
            // components so it can be looked up by name, and into the target control's Controls so
            // it is part of the page and can be found by DataSourceID.
            vm.SpawnedDataComponents.Add(("EcoDataSource_" + name), ds);
            _targetcontrol.Controls.Add(ds);
            return new ExpressionHandle();
        }

        /// <summary>
        /// Sets the same OCL expression on the class's handle and on its data source, so both
        /// evaluate the same root list.
        /// </summary>
        public void SetExpressionOnHandle(string exp, ViewModelClass vclass)
        {
            (vclass.Handle as ExpressionHandle).Expression = exp;

            EcoDataSource ds = GetEDSFromViewModelClass(vclass);
            ds.Expression = exp;
        }

        /// <summary>
        /// Renders an action column as a button with no caption label. Its enabled and visible
        /// state come from the view model through the binding, and a click runs onExecute through
        /// an execute context tied to the target control.
        /// </summary>
        public void Action(ViewModelColumn vcol, Action onExecute)
        {
            Button btn = new Button();
            btn.Text = vcol.PresentationString;
            _targetcontrol.ViewModelBindings.Add(new ViewModelBinding(vcol, btn, GetActionEnable, SetActionEnable));
            btn.Click += new ViewModelASPNETActionExecuteContext(_targetcontrol, onExecute).Execute;
            AddAndPosition(vcol, btn, false);
        }


        /// <summary>
        /// Renders a pick-list column as a dropdown. The dropdown is fed from the data source of
        /// the pick list's detail class, shows that class's first column, and uses ExternalId as
        /// the item value.
        /// </summary>
        public void Combobox(ViewModelColumn vcol)
        {
            DropDownList ddl = new DropDownList();
            // The dropdown is enabled only when the target control is not read-only.
            ddl.Enabled = !_targetcontrol.ReadOnly;
            ViewModelColumn vdisp = vcol.ColumnForPickList;
            EcoDataSource ds = GetEDSFromViewModelClass(vdisp.DetailAssociation);
            ddl.DataSource = ds;
            // The null-row settings come from the bound column, and NullRowMode is written onto
            // the pick list's data source.
            ds.NullRowMode = vcol.NullRowMode;
            if (vdisp.DetailAssociation.Columns.Count > 0)
                ddl.DataTextField = vdisp.DetailAssociation.Columns[0].RuntimeName;
            ddl.DataValueField = "ExternalId";
            // Index 1 is the first column after ExternalId, which CreateHandle always inserts at
            // index 0. The null-row text is therefore applied to the shown column.
            if (ds.Columns.Count > 1)
                ds.Columns[1].NullElementRepresentation = vcol.NullRowRepresentation;

            _targetcontrol.ViewModelBindings.Add(new ViewModelBinding(vcol, ddl, GetValueInDropDownList, SetValueInDropDownList));
            // Registered under "combobox" here, and AddAndPosition also registers the same control
            // under "control".
            vcol.SpawnedArtifacts.Add("combobox", ddl);
            AddAndPosition(vcol, ddl);
            // Lets the target control decide whether a change in this dropdown causes a postback.
            _targetcontrol.ConsiderChangePostback(vcol, ddl);
        }

        private void AddAndPosition(ViewModelColumn vcol, WebControl ctrl)
        {
            AddAndPosition(vcol, ctrl, true);
        }

        /// <summary>
        /// Places a control in the content table cell given by the column's YPos and XPos, and sets
        /// its span, id and style. When asked, it adds a caption label in the cell that starts
        /// PresentationStringColSpan columns to the left. PrepareDisplayGrid must have created the
        /// cells, or the indexing fails.
        /// </summary>
        private void AddAndPosition(ViewModelColumn vcol, WebControl ctrl, bool addLabel)
        {
            // The column's runtime name becomes the control id.
            ctrl.ID = vcol.RuntimeName;
            ctrl.CssClass = vcol.StyleRef;
            ctrl.ControlStyle.Width = new Unit("100%");
            // Width and height are both set to 100%, so each control fills its cell.
            ctrl.ControlStyle.Height = new Unit("100%");
            // fix for webform mode, full height of combobox
            if (ctrl is DropDownList)
                ctrl.ControlStyle.Height = new Unit(((vcol.RowSpan*vcol.ViewModel.RowHeight)).ToString()+"px");
            

            TableCell cell = _targetcontrol.ContentTable.Rows[vcol.YPos].Cells[vcol.XPos];
            cell.Controls.Add(ctrl);
            cell.ColumnSpan = vcol.ColSpan;
            cell.RowSpan = vcol.RowSpan;
            vcol.SpawnedArtifacts.Add("control", ctrl);
            // Captions are skipped when labels are not wanted or the presentation string is blank.
            if (addLabel)
                if (vcol.PresentationString.Trim() != "")
                {
                    // A caption must fit on the left. With XPos 3 and a caption span of 1 it goes
                    // into cell 2. With XPos 0 the result is negative, and no label is added.
                    if (vcol.XPos - vcol.PresentationStringColSpan >= 0)
                    {
                        TableCell cellLabel = _targetcontrol.ContentTable.Rows[vcol.YPos].Cells[vcol.XPos - vcol.PresentationStringColSpan];
                        Label lbl = new Label() {Text = vcol.PresentationString.Trim()};
                        lbl.CssClass = vcol.StyleRef;
                        cellLabel.ColumnSpan = vcol.PresentationStringColSpan;
                        cellLabel.Controls.Add(lbl);
                        lbl.ControlStyle.Width = new Unit("100%");
                        vcol.SpawnedArtifacts.Add("label", lbl);
                    }
                }
        }


        /// <summary>
        /// Runs after all placement is done. The first pass records which grid positions are
        /// covered by another cell's ColumnSpan or RowSpan and gives each cell a percentage width
        /// and height. The second pass removes the covered cells and fills empty ones, so the table
        /// renders with correct spans.
        /// </summary>
        public void FinalizeUI(ViewModel vm)
        {
            // The array is indexed [column][row]. A true entry means the position is covered by a
            // spanning cell and must be removed.
            bool[][] z = new bool[vm.ColCount][];
            for (int idx = 0; idx < z.Length; idx++)
                z[idx] = new bool[vm.RowCount];
            int cc;
            int r = 0;
            foreach (TableRow tr in _targetcontrol.ContentTable.Rows)
            {
                // Before anything is removed, a cell's position in its row equals its column
                // index, so cc tracks the column.
                cc = 0;
                foreach (TableCell tc in tr.Cells)
                {
                    // Example: a cell at column 1, row 0 with ColumnSpan 2 and RowSpan 2 marks
                    // [1][0], [2][0], [1][1] and [2][1]. It then clears [1][0], its own anchor, so
                    // only the covered positions are removed.
                    if (tc.ColumnSpan > 1 || tc.RowSpan > 1)
                    {
                        // TableCell's ColumnSpan defaults to 0, and Math.Max treats that as 1.
                        int v2 = Math.Max(tc.ColumnSpan, 1);
                        int h2 = tc.RowSpan;
                        for (int ch = v2; ch > 0; ch--)
                        {
                            z[cc + ch - 1][r] = true;
                            for (int rh = h2; rh > 0; rh--)
                            {
                                z[cc + ch - 1][r - 1 + rh] = true;
                            }
                        }
                        // The spanning cell itself must survive the removal pass.
                        z[cc][r] = false;
                    }
                    cc++;
                    //This is VERY easy to get wrong
                    if (vm.ColCount > 0 && vm.RowCount > 0)
                    {
                        // Size is the span's share of the grid. With ColCount 4 and ColumnSpan 2
                        // the width is 50%. With RowCount 10 and RowSpan 1 the height is 10%.
                        // Unset spans count as 1.
                        int wpercent = (int) Math.Round((100.0*(Math.Max(1, tc.ColumnSpan))/vm.ColCount));
                        int hpercent = (int) Math.Round((100.0*(Math.Max(1, tc.RowSpan))/vm.RowCount));
                        tc.Width = new Unit(wpercent.ToString() + "%");
                        tc.Height = new Unit(hpercent.ToString() + "%");
                    }
                }
                r++;
            }

            r = 0;
            // Second pass. It walks each row's cells from last to first, so RemoveAt does not
            // shift the indices still to be visited.
            foreach (TableRow tr in _targetcontrol.ContentTable.Rows)
            {
                for (int cccc = tr.Cells.Count - 1; cccc >= 0; cccc--)
                {
                    if (!z[cccc][r])
                    {
                        // Empty surviving cells get a non-breaking-space label so they still take
                        // up their space.
                        if (tr.Cells[cccc].Controls.Count == 0)
                            tr.Cells[cccc].Controls.Add(new Label() {Text = " \u00A0"});
                    }
                    else
                        tr.Cells.RemoveAt(cccc);
                }
                r++;
            }
        }


        /// <summary>
        /// Builds a GridView for a class that is shown as a list. The grid uses the class's data
        /// source and is styled from the target control's grid settings. The grid is placed either
        /// with a caption table or inside a scrolling label, gets columns for plain-valued
        /// view-model columns, and its events are hooked to the target control's state handling.
        /// </summary>
        public void GridFor(ViewModelClass vclass)
        {
            GridView gv = new GridView();
            gv.ID = "Grid_" + vclass.RuntimeName;
            gv.GridLines = _targetcontrol.GridsGridLines;
            gv.AllowPaging = _targetcontrol.GridsAllowPaging;
            gv.CssClass = _targetcontrol.GridsCssClass;
            gv.PagerStyle.CssClass = _targetcontrol.GridsPagerStyleCssClass;
            gv.AlternatingRowStyle.CssClass = _targetcontrol.GridsAlternatingRowStyleCssClass;
            gv.SelectedRowStyle.CssClass = _targetcontrol.GridsSelectedRowStyleCssClass;
            gv.ControlStyle.Width = new Unit(100, UnitType.Percentage);
            // The grid's fixed height in pixels is RowHeight times the root column's RowSpan. It
            // is used only for the scrolling wrapper.
            var fixedHeight = new Unit(vclass.ViewModel.RowHeight*vclass.RootColumn.RowSpan, UnitType.Pixel);
            gv.AutoGenerateColumns = false;
            EcoDataSource ds = GetEDSFromViewModelClass(vclass);
            gv.DataKeyNames = new string[] {"ExternalId"}; // force ASP to view persistent EcoDS ExternalId column as primary key
            // The grid binds by DataSourceID. This resolves because CreateHandle added the data
            // source to the target control's Controls.
            gv.DataSourceID = ds.ID;
            gv.AllowSorting = ds.SupportSorting;
            if (vclass.RootColumn.StyleRef != "")
                gv.CssClass = vclass.RootColumn.StyleRef;
            //clear out default autogenerated.
            gv.Columns.Clear();
            // Grids never show an extra null row, unlike comboboxes, which take the column's
            // NullRowMode.
            ds.NullRowMode = NullRowMode.None;

            // Registered under "grid". Placement later registers the wrapper under "control", not
            // the grid itself.
            vclass.RootColumn.SpawnedArtifacts.Add("grid", gv);

            // opens up for long grids - have scrollbars on label
            Label lscroll = new Label();
            // The id is derived from the class name, so each grid's scroll container can be found
            // again on the client.
            lscroll.ID = "GridScrolldiv_" + vclass.RuntimeName;
            lscroll.Text = "";
            lscroll.Style.Add("overflow-y", "auto");
            lscroll.Style.Add("overflow-x", "auto");
            lscroll.EnableViewState = true;
            lscroll.Height = fixedHeight;


            // When the root column has a caption, a two-row table is used, with the caption label
            // on top and the grid or scrolling wrapper below. The table is placed without
            // AddAndPosition's side label.
            if (vclass.RootColumn.PresentationString != "")
            {
                Table tb = new Table();
                tb.Rows.Add(new TableRow());
                tb.Rows.Add(new TableRow());
                tb.Rows[0].Height = vclass.ViewModel.RowHeight;
                Label lb = new Label();
                lb.Text = vclass.RootColumn.PresentationString;
                lb.CssClass = vclass.RootColumn.StyleRef;
                tb.Rows[0].Cells.Add(new TableCell());
                tb.Rows[1].Cells.Add(new TableCell());
                tb.Rows[0].Cells[0].Controls.Add(lb);
                // In fixed-size mode the grid is nested in the label, so the label's auto overflow
                // produces the scrollbars.
                if (_targetcontrol.GridSizeFixedWithScrollbar)
                {
                    lscroll.Controls.Add(gv);
                    tb.Rows[1].Cells[0].Controls.Add(lscroll);
                }
                else
                    tb.Rows[1].Cells[0].Controls.Add(gv);
                // Parent is only set once AddAndPosition has put the table into a content cell, so
                // the VerticalAlign line must follow it.
                AddAndPosition(vclass.RootColumn, tb, false);
                ((tb.Parent as TableCell)).VerticalAlign = VerticalAlign.Top;
            }
            else
            {
                // Without a caption, fixed-size mode places the scrolling label directly.
                // Otherwise the grid is wrapped in a one-cell table.
                if (_targetcontrol.GridSizeFixedWithScrollbar)
                {
                    lscroll.Controls.Add(gv);

                    AddAndPosition(vclass.RootColumn, lscroll, false);
                    ((lscroll.Parent as TableCell)).VerticalAlign = VerticalAlign.Top;
                }
                else
                {
                    Table tb = new Table();
                    tb.Rows.Add(new TableRow());
                    tb.Rows[0].Cells.Add(new TableCell());
                    tb.Rows[0].Cells[0].Controls.Add(gv);
                    AddAndPosition(vclass.RootColumn, tb, false);
                    ((gv.Parent as TableCell)).VerticalAlign = VerticalAlign.Top;
                }
               
            }
            
            


            // The binding has no getter and its setter does nothing. The grid gets its data from
            // the data source and not through the binding.
            _targetcontrol.ViewModelBindings.Add(new ViewModelBinding(vclass.RootColumn, gv, null,
                SetValueInGrid));

            // In fixed-size mode, registers a startup script with a key that includes the
            // wrapper's client id, so each grid gets its own script. The script hooks the ASP.NET
            // AJAX PageRequestManager to save the wrapper's scrollTop when a partial postback
            // begins and restore it when the postback ends. The final true argument adds the
            // script tags.
            if (_targetcontrol.GridSizeFixedWithScrollbar)
            {
                string lID = lscroll.ClientID;
                _targetcontrol.Page.ClientScript.RegisterStartupScript(_targetcontrol.GetType(), lID + "_RestoreScrollPos",
                    "var yPos_" + lID + "=0;\r\n" +
                    "var prm = Sys.WebForms.PageRequestManager.getInstance();\r\n" +
                    "if (prm!=null)\r\n" +
                    "{\r\n" +
                    "   prm.add_beginRequest(BeginRequestHandler_" + lID + ");\r\n" +
                    "   prm.add_endRequest(EndRequestHandler_" + lID + ");\r\n" +
                    "}\r\n" +
                    "function BeginRequestHandler_" + lID + "(sender, args) {\r\n" +
                    "    zzz=$get('" + lID + "');\r\n" +
                    "    if (zzz!=null)\r\n" +
                    "       yPos_" + lID + " = zzz.scrollTop;\r\n" +
                    "}\r\n" +
                    "function EndRequestHandler_" + lID + "(sender, args) {\r\n" +
                    "    $get('" + lID + "').scrollTop = yPos_" + lID + ";\r\n" +
                    "}\r\n"
                    , true);

                // This header class is replaced further down when the root column has a StyleRef.
                gv.HeaderStyle.CssClass = "headerfreeze";
            }

            // These handlers pass selection, paging, sorting, row identity, delete and update
            // events on to the target control.
            gv.SelectedIndexChanged += gv_SelectedIndexChanged;
            gv.PageIndexChanging += gv_PageIndexChanging;
            gv.Sorted += gv_Sorted;
            gv.DataBinding += gv_DataBinding;
            gv.RowDataBound += gv_RowDataBound;
            gv.DataBound += gv_DataBound;
            gv.RowDeleting += gv_RowDeleting;
            gv.RowUpdated += gv_RowUpdated;

            // A StyleRef creates a family of CSS class names from one prefix. For example,
            // "Orders" gives "OrdersRowStyle", "OrdersHeaderStyle" and so on.
            if (vclass.RootColumn.StyleRef != "")
            {
                gv.RowStyle.CssClass = vclass.RootColumn.StyleRef + "RowStyle";
                gv.HeaderStyle.CssClass = vclass.RootColumn.StyleRef + "HeaderStyle";
                gv.AlternatingRowStyle.CssClass = vclass.RootColumn.StyleRef + "AlternatingRowStyle";
                gv.SelectedRowStyle.CssClass = vclass.RootColumn.StyleRef + "SelectedRowStyle";
                gv.BorderStyle = BorderStyle.Solid;
            }
            gv.HeaderStyle.Height = new Unit(vclass.ViewModel.RowHeight, UnitType.Pixel);

            // Pixels per column span unit. For example, with ColWidth 100, ColCount 4 and a root
            // ColSpan of 2, the ratio is 400 / 2 = 200, so a column with ColSpanWhenInGrid 1 is
            // 200px wide. A ColSpan of 0 keeps the ratio at 1.
            double widthRatio = 1;
            if (vclass.RootColumn.ColSpan > 0)
                widthRatio = Math.Max(2,vclass.ViewModel.ColWidth*vclass.ViewModel.ColCount)/vclass.RootColumn.ColSpan;

            foreach (ViewModelColumn vcol in vclass.Columns)
            {
                // Only plain value columns become grid columns. Pick-list helpers, nested detail
                // lists and actions are skipped.
                if (!vcol.ColumnUsedForPickList && vcol.DetailAssociation == null && !vcol.IsAction)
                {
                    BoundField col=null;
                    // Boolean results, with nullable bools unwrapped, are shown as checkboxes.
                    // Everything else is shown as a text field.
                    if (vcol.GetNonNullableResultType() == typeof (bool))
                    {
                        col = new CheckBoxField()
                        {
                            DataField = vcol.RuntimeName, HeaderText = vcol.PresentationString,
                            SortExpression = vcol.RuntimeName
                        };
                    }
                    else
                    {
                        col = new BoundField()
                        {
                            DataField = vcol.RuntimeName, HeaderText = vcol.PresentationString,
                            SortExpression = vcol.RuntimeName
                        };
                    }
                    gv.Columns.Add(col);
                    int colIdx = gv.Columns.Count - 1;
                    // A grid column is read-only when its result is immutable, when the whole
                    // control is read-only, or when the result is not a primitive type. For
                    // example, a column that returns an object is never editable in place.
                    col.ReadOnly = !(!vcol.ExpressionResultIsImmutable && !ReadOnly) || vcol.ExpressionResultType.ClassifierType != ClassifierType.Primitive;
                    
                    vcol.SpawnedArtifacts.Add("column", col);
                    col.ControlStyle.CssClass = vcol.StyleRef;
                    // The control inside the cell gets the same width as the cell.
                    col.ItemStyle.Width = new Unit(vcol.ColSpanWhenInGrid * widthRatio, UnitType.Pixel);
                    col.ControlStyle.Width = col.ItemStyle.Width;
                    // Numeric values are right-aligned.
                    if (vcol.IsNumericType())
                    {
                        col.ItemStyle.HorizontalAlign = HorizontalAlign.Right;
                    }
                    
                }
            }

            // The target control configures the command column. Inserting it at index 0 makes it
            // the grid's first column, ahead of all data columns.
            CommandField cmdcol = new CommandField();
            _targetcontrol.UpdateCommandCol(cmdcol);
            gv.Columns.Insert(0, cmdcol);

            // Sort state saved by gv_Sorted on an earlier request is re-applied to the new grid.
            _targetcontrol.RestoreGridViewSortState(gv);
        }


        /// <summary>
        /// After a row update the grid calls the target control to update the database.
        /// </summary>
        private void gv_RowUpdated(object sender, GridViewUpdatedEventArgs e)
        {
            _targetcontrol.UpdateDatabase();
        }

        /// <summary>
        /// The delete is done through the target control by row index. Cancelling stops the
        /// GridView from also running its own delete against the data source.
        /// </summary>
        private void gv_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            _targetcontrol.DeleteRow(sender as GridView, e.RowIndex);
            e.Cancel = true;
        }

        /// <summary>
        /// GridView raises DataBinding, then RowDataBound for each row, then DataBound. These three
        /// handlers prepare, record and finalize the row identities in that order.
        /// </summary>
        private void gv_DataBinding(object sender, EventArgs e)
        {
            _targetcontrol.PrepareSavingOfGridRowIdenties((sender as GridView));
        }

        /// <summary>
        /// Only data rows carry a DataItem, so header, footer and pager rows are not recorded.
        /// </summary>
        private void gv_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.DataItem != null)
                _targetcontrol.SaveGridRowIdenty(sender as GridView, e.Row);

            // if editing use TextBox as is else limit to show
            if (e.Row.RowState == DataControlRowState.Edit || e.Row.RowState == (DataControlRowState.Edit | DataControlRowState.Alternate))
            {
                // In edit mode, TextBoxes get a fixed width of 100px and other cells do not wrap.
                // Alternate rows in edit mode carry both flags, so both combinations are checked.
                int c = -1;
                foreach (TableCell item in e.Row.Cells)
                {
                    if (item.Controls.Count > 0 && item.Controls[0] is TextBox)
                        (item.Controls[0] as TextBox).Width = new Unit(100, UnitType.Pixel);
                    else
                        item.Wrap = false;
                    c++;
                }
            }

        }

        private void gv_DataBound(object sender, EventArgs e)
        {
            _targetcontrol.FinalizeSaveOfGridRowIdentities(sender as GridView);
        }

        private void gv_Sorted(object sender, EventArgs e)
        {
            _targetcontrol.RememberGridViewSortState(sender as GridView);
        }

        /// <summary>
        /// Stores the new page index and then asks the target control to rebind the view model.
        /// </summary>
        private void gv_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            _targetcontrol.SetPageIndexOnGridView(sender as GridView, e.NewPageIndex);
            _targetcontrol.ViewModelDataBindNeeded();
        }


        /// <summary>
        /// Stores the new selection and then asks the target control to rebind, so anything that
        /// depends on the current row is refreshed.
        /// </summary>
        private void gv_SelectedIndexChanged(object sender, EventArgs e)
        {
            _targetcontrol.SetSelectedIndexOnGridView(sender as GridView);
            _targetcontrol.ViewModelDataBindNeeded();
        }

        /// <summary>
        /// Rebuilds the content table as an empty grid of RowCount rows by ColCount cells.
        /// AddAndPosition and FinalizeUI index into this grid, so it must be built before any
        /// control is placed.
        /// </summary>
        public void PrepareDisplayGrid(ViewModel vm)
        {
            _targetcontrol.ContentTable.Rows.Clear();
            for (int y = 0; y < vm.RowCount; y++)
            {
                TableRow taro = new TableRow();
                _targetcontrol.ContentTable.Rows.Add(taro);
                for (int x = 0; x < vm.ColCount; x++)
                {
                    TableCell tc = new TableCell();
                    taro.Cells.Add(tc);
                }
            }
        }


        #region ViewModelBinding

        /// <summary>
        /// Action buttons carry no value, so the getter returns a constant.
        /// </summary>
        internal object GetActionEnable(ViewModelBinding viewModelBinding)
        {
            return (true);
        }

        /// <summary>
        /// The setters take the new value plus read-only and visible flags. For buttons, read-only
        /// disables the button and the value is ignored.
        /// </summary>
        internal bool SetActionEnable(ViewModelBinding viewModelBinding, object value, bool ro, bool vi)
        {
            Button button = viewModelBinding.WebControl as Button;
            button.Enabled = !ro;
            button.Visible = vi;
            return true;
        }


        /// <summary>
        /// Returns the selected item's value, which is an ExternalId. An empty value, as used by a
        /// null row, becomes "$null$", and no selection returns null.
        /// </summary>
        internal object GetValueInDropDownList(ViewModelBinding viewModelBinding)
        {
            DropDownList dl = viewModelBinding.WebControl as DropDownList;
            string result = null;
            if (dl.SelectedIndex != -1)
            {
                result = dl.Items[dl.SelectedIndex].Value;
                if (result == "")
                    result = "$null$";
            }
            return result;
        }

        /// <summary>
        /// Selects the item whose value equals the given string, and also applies the read-only and
        /// visible flags. "$null$", a non-string value or a value with no matching item leaves the
        /// dropdown with no selection.
        /// </summary>
        internal bool SetValueInDropDownList(ViewModelBinding viewModelBinding, object value, bool ro, bool vi)
        {
            int idx = 0;
            (viewModelBinding.WebControl as DropDownList).Enabled = !ro;
            (viewModelBinding.WebControl as DropDownList).Visible = vi;
            if (value is string && (value as string).CompareTo("$null$") != 0)
            {
                string txt = value as string;
                foreach (ListItem li in (viewModelBinding.WebControl as DropDownList).Items)
                {
                    if (li.Value == txt)
                    {
                        (viewModelBinding.WebControl as DropDownList).SelectedIndex = idx;
                        return true;
                    }
                    idx++;
                }
            }
            (viewModelBinding.WebControl as DropDownList).SelectedIndex = -1;
            return true;
        }

        /// <summary>
        /// Grid contents come from the data source, so the setter does nothing and reports success.
        /// </summary>
        internal bool SetValueInGrid(ViewModelBinding viewModelBinding, object value, bool ro, bool vi)
        {
            return true;
        }

        internal object GetValueFromTextBox(ViewModelBinding viewModelBinding)
        {
            return (viewModelBinding.WebControl as TextBox).Text;
        }

        /// <summary>
        /// A null value keeps the current text. The flags are applied either way.
        /// </summary>
        internal bool SetValueInTextBox(ViewModelBinding viewModelBinding, object value, bool ro, bool vi)
        {
            if (value != null)
                (viewModelBinding.WebControl as TextBox).Text = value.ToString();
            (viewModelBinding.WebControl as TextBox).ReadOnly = ro;
            (viewModelBinding.WebControl as TextBox).Visible = vi;
            return true;
        }

        internal object GetValueFromLabel(ViewModelBinding viewModelBinding)
        {
            return (viewModelBinding.WebControl as Label).Text;
        }

        /// <summary>
        /// Labels only show text. The read-only and visible flags are not applied.
        /// </summary>
        internal bool SetValueInLabel(ViewModelBinding viewModelBinding, object value, bool ro, bool vi)
        {
            if (value != null)
                (viewModelBinding.WebControl as Label).Text = value.ToString();
            return true;
        }

        /// <summary>
        /// Images are output only, so there is no value to read back.
        /// </summary>
        internal object GetValueFromImageUrl(ViewModelBinding viewModelBinding)
        {
            return (null);
        }


        /// <summary>
        /// Ignores the passed value. It builds an image URL from the Eco space type name, the
        /// external id of the current object of the column's class and the column's modeled name,
        /// joined with "-". The URL is set only when the column has model info and a current object
        /// resolves.
        /// </summary>
        internal bool SetValueInImageUrl(ViewModelBinding viewModelBinding, object value, bool ro, bool vi)
        {
            if(viewModelBinding.ViewModelColumn.ModelInfo!=null)
            {
              string pname = viewModelBinding.ViewModelColumn.ViewModelClass.NameOfCurrentVariable_Ocl();
              IElement ows=viewModelBinding.ViewModelColumn.ViewModelClass.ViewModel.GetOclVariableValueFromName(pname);
              if(ows!=null && ows.AsObject!=null)
              {
                  string extid=_targetcontrol.EcoSpaceManager.EcoSpace.GetExternalIdService().IdForObject(ows.AsObject as IEcoObject);
                  string ptname=viewModelBinding.ViewModelColumn.ModelInfo.ModeledName;
                  (viewModelBinding.WebControl as Image).ImageUrl="~/GetImage.ashx?id="+_targetcontrol.EcoSpaceManager.EcoSpaceTypeName+"-"+extid+"-"+ptname;
              }
            }            
          return (true);
        }

        /// <summary>
        /// Reads the checked state as a bool.
        /// </summary>
        internal object GetValueFromCheckbox(ViewModelBinding viewModelBinding)
        {
            return ((viewModelBinding.WebControl as CheckBox).Checked);
        }

        /// <summary>
        /// A non-null value must be a bool, and a non-null value of another type throws on the
        /// cast.
        /// </summary>
        internal bool SetValueInCheckbox(ViewModelBinding viewModelBinding, object value, bool ro, bool vi)
        {
            if (value != null)
                (viewModelBinding.WebControl as CheckBox).Checked = (bool) value;
            (viewModelBinding.WebControl as CheckBox).Enabled = !ro;
            (viewModelBinding.WebControl as CheckBox).Visible = vi;
            return true;
        }

        internal object GetValueFromCalendar(ViewModelBinding viewModelBinding)
        {
            return ((viewModelBinding.WebControl as Calendar).SelectedDate);
        }

        /// <summary>
        /// A non-null value must be a DateTime.
        /// </summary>
        internal bool SetValueInCalendar(ViewModelBinding viewModelBinding, object value, bool ro, bool vi)
        {
            if (value != null)
                (viewModelBinding.WebControl as Calendar).SelectedDate = (DateTime) value;
            (viewModelBinding.WebControl as Calendar).Enabled = !ro;
            (viewModelBinding.WebControl as Calendar).Visible = vi;
            return true;
        }

        #endregion

        public void InPlacePopup(ViewModelColumn vcol)
        {
        }

        // tree levels inside a grid row are not built here: a nested list is its own GridView
        public void NeedNewTreeBuildingData(ViewModelClass viewmodelclass)
        {
        }

        /// <summary>
        /// Picks the control for a single-value column, checking in this order: non-static DateTime
        /// gives a Calendar, non-static bool gives a CheckBox, a byte array tagged as an image
        /// gives an Image, a static column gives a Label, and anything else gives a TextBox. A
        /// static DateTime column therefore gets a Label, while an image column gets an Image even
        /// when static. The control is then placed with a caption.
        /// </summary>
        public void SimpleUIFor(ViewModelColumn vcol)
        {
            WebControl wc = null;
            var mt = vcol.GetNonNullableResultType();
            if (mt == typeof (DateTime) && !vcol.IsStatic)
            {
                wc = new Calendar() {Enabled = !_targetcontrol.ReadOnly};
                _targetcontrol.ViewModelBindings.Add(new ViewModelBinding(vcol, wc, GetValueFromCalendar,
                    SetValueInCalendar));
            }
            else if (mt == typeof (bool) && !vcol.IsStatic)
            {
                wc = new CheckBox() {Enabled = !_targetcontrol.ReadOnly, Text = "", Height = 20};
                _targetcontrol.ViewModelBindings.Add(new ViewModelBinding(vcol, wc, GetValueFromCheckbox,
                    SetValueInCheckbox));
            }
            else if (mt == typeof (byte[]) && vcol.ModelInfo!=null &&
                     Eco.UmlRt.EcoTaggedValues.BlobType.GetValue(vcol.ModelInfo.TaggedValues)==Eco.UmlRt.EcoTaggedValues.BlobTypeEnum.Image)
            {
                // Marks the column so its blob data is not fetched. The image setter builds a URL
                // from the owning object instead of using the value passed in.
                vcol.SpawnedArtifacts.Add("DoNotFetchData",true);
                wc= new Image();
                
                _targetcontrol.ViewModelBindings.Add(new ViewModelBinding(vcol, wc, GetValueFromImageUrl,
                    SetValueInImageUrl));
            }
            else if (vcol.IsStatic)
            {
                wc = new Label();
                _targetcontrol.ViewModelBindings.Add(new ViewModelBinding(vcol, wc, GetValueFromLabel, SetValueInLabel));
            }
            else
            {
                wc = new TextBox() {ReadOnly = _targetcontrol.ReadOnly};
                // A TextBox spanning more than one row becomes multi-line.
                if (vcol.RowSpan > 1) (wc as TextBox).TextMode = TextBoxMode.MultiLine;
                _targetcontrol.ViewModelBindings.Add(new ViewModelBinding(vcol, wc, GetValueFromTextBox,
                    SetValueInTextBox));
            }
            
            // Numeric values are right-aligned, whatever control was chosen.
            if(vcol.IsNumericType()) wc.Attributes.CssStyle.Add("TEXT-ALIGN", "right");
            AddAndPosition(vcol, wc);
        }

        /// <summary>
        /// Passes through the target control's read-only flag. GridFor uses it to decide which
        /// columns are editable.
        /// </summary>
        public bool ReadOnly
        {
            get { return _targetcontrol.ReadOnly; }
        }

        private ViewModelRTCreator _viewModelRTCreator;
        /// <summary>
        /// Set by PopulateUserControl and used by every UI and binding method, so one instance
        /// builds a single control at a time.
        /// </summary>
        private ViewModelASPNET _targetcontrol;
    }
}
