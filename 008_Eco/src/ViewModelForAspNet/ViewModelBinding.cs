/*
 * Links one view-model column to an ASP.NET web control and moves values between them through two
 * delegates supplied at construction. UpdateControl reads the column's read-only and visible flags
 * from a separate tuple. It then either rebinds a grid spawned for the column, or rebinds a
 * spawned combobox and pushes the first rendered row's value into the control through
 * ValueFromDSToControl. ValueFromControlToDS goes the other way by calling the getter delegate,
 * and LastKnownValue keeps the value most recently fetched for the control.
 */
using Eco.Handles;
using Eco.ViewModel.Runtime;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using System.Web.UI;
using System.ComponentModel;
using Expression = System.Linq.Expressions.Expression;

namespace ViewModelForAspNet
{
    public class ViewModelBinding
    {
        public ViewModelColumn ViewModelColumn
        {
            get { return _viewModelColumn; }
        }

        ViewModelColumn _viewModelColumn;

        public WebControl WebControl { get; set; }          //targetcontrol
        public object LastKnownValue { get; set; }

        /// <summary>
        /// For example, an owning class with runtime name "Order" and a column named "Total" give
        /// "Order.Total".
        /// </summary>
        public string FullName { get { return ViewModelColumn.OwningDisplayClass.RuntimeName + "." + ViewModelColumn.RuntimeName; } }
        internal Func<ViewModelBinding, object> _getvaluefromcontrol;
        /// <summary>
        /// The setter receives the binding, the value, the read-only flag and the visible flag; its
        /// bool result is ignored by this class.
        /// </summary>
        internal Func<ViewModelBinding, object, bool, bool, bool> _setvalueincontrol;
        internal ViewModelBinding(ViewModelColumn Vcol, WebControl Wc, Func<ViewModelBinding, object> getvaluefromcontrol, Func<ViewModelBinding, object, bool, bool, bool> setvalueincontrol)
        {
            _viewModelColumn = Vcol;
            WebControl = Wc;
            _getvaluefromcontrol = getvaluefromcontrol;
            _setvalueincontrol = setvalueincontrol;
        }

        /// <summary>
        /// Returns null when no getter was supplied, which callers cannot tell apart from a null
        /// control value.
        /// </summary>
        internal object ValueFromControlToDS()
        {
            if (_getvaluefromcontrol != null)
                return _getvaluefromcontrol(this);
            return null;
        }

        internal void ValueFromDSToControl(ViewModelASPNET sender, RenderedTuple rt, bool ro, bool vi)
        {
            PropertyDescriptor pd = null;
            // The column is looked up by its runtime name with ignoreCase false, so the names must
            // match exactly.
            if (rt != null)
                pd = rt.Owner.TupleDescriptor.Find(ViewModelColumn.RuntimeName, false);

            // A value is read only when the tuple has the column and the column is not marked
            // "DoNotFetchData"; otherwise the control is given null.
            if (pd != null && !ViewModelColumn.SpawnedArtifacts.ContainsKey("DoNotFetchData"))
            {
                // Any exception from reading the value or from the setter is discarded, so the
                // control keeps its previous state.
                try
                {
                    LastKnownValue = pd.GetValue(rt);
                    // The control is read-only if the view model is read-only, the property cannot
                    // be written, or the caller's flag is set.
                    var readonly1 = sender.ReadOnly || pd.IsReadOnly;
                    readonly1 = readonly1 || ro;
                    _setvalueincontrol(this, LastKnownValue, readonly1, vi);
                }
                catch
                {
                }

            }
            else
            {
                // Even without a value, the read-only and visible flags are still applied while
                // the control is set to null.
                var readonly1 = sender.ReadOnly;
                readonly1 = readonly1 || ro;
                _setvalueincontrol(this, null, readonly1, vi);
            }
        }

        public void GetReadOnlyVisibleAndEnable(RenderedTuple readonlyandvisiblevalues, out bool ro, out bool vi)
        {
            // Defaults are editable and visible; each flag is overwritten only when the tuple has
            // the matching column.
            ro = false;
            vi = true;
            if (readonlyandvisiblevalues == null)
                return;
            PropertyDescriptor pd;
            pd = readonlyandvisiblevalues.Owner.TupleDescriptor.Find(ViewModelColumn.NameOfReadOnlyColumnInRootHandle(), false);
            if (pd != null)
                ro = (bool)pd.GetValue(readonlyandvisiblevalues);
            pd = readonlyandvisiblevalues.Owner.TupleDescriptor.Find(ViewModelColumn.NameOfVisibleColumnInRootHandle(), false);
            if (pd != null)
                vi = (bool)pd.GetValue(readonlyandvisiblevalues);
        }

        internal void UpdateControl(ViewModelASPNET sender, Dictionary<ViewModelClass, System.Collections.IEnumerable> data, RenderedTuple readonlyandvisiblevalues)
        {
            //is comp or list handled
            var individualcontroltobebound = true;
            bool readonlyvalue, visiblevalue;

            GetReadOnlyVisibleAndEnable(readonlyandvisiblevalues, out readonlyvalue, out visiblevalue);

            // A grid rebinds from its own data source, so no single value is pushed for it.
            if (ViewModelColumn.SpawnedArtifacts.ContainsKey("grid"))
            {
                var grid = ViewModelColumn.SpawnedArtifacts["grid"] as GridView;
                grid.Visible = visiblevalue;
                if (visiblevalue)
                {
                    // Sort state is restored before DataBind so the rows come back in the saved
                    // order.
                    sender.RestoreGridViewSortState(grid);
                    grid.DataBind();

                    CommandField cf = null;
                    // Only a CommandField in the first column is treated as the command column.
                    if (grid.Columns.Count > 0 && grid.Columns[0] is CommandField)
                    {
                        cf = grid.Columns[0] as CommandField;
                        cf.HeaderStyle.Wrap = false;
                    }

                    var eds = ViewModelImplementorAspNet.GetEDSFromViewModelClass(ViewModelColumn.DetailAssociation);
                    // An empty list shows as no rows, or as one row whose data key is null, which
                    // is the placeholder row.
                    if (grid.Rows.Count == 0 ||
                        (grid.Rows.Count == 1 && grid.DataKeys[0].Value == null))
                    {
                        //handle our "fake" row when list is empty
                        eds.NullRowMode = Eco.Handles.NullRowMode.AllowNullRow;
                        // The placeholder row gets no delete, edit or select buttons, and the grid
                        // is rebound so the null row mode takes effect.
                        if (cf != null)
                        {
                            cf.ShowDeleteButton = false;
                            cf.ShowEditButton = false;
                            cf.ShowSelectButton = false;
                        }
                        grid.DataBind();

                    }
                    else
                    {
                        if (cf != null)
                        {
                            var wasnormalnullrow = false;
                            // Switching back to NormalRow needs another DataBind to drop the null
                            // row, so the switch is remembered.
                            if (eds.NullRowMode != Eco.Handles.NullRowMode.NormalRow)
                            {
                                eds.NullRowMode = Eco.Handles.NullRowMode.NormalRow;
                                wasnormalnullrow = true;
                            }
                            sender.UpdateCommandCol(cf);
                            if (wasnormalnullrow)
                                grid.DataBind();
                        }
                    }
                }
                individualcontroltobebound = false;
            }
            else if (ViewModelColumn.SpawnedArtifacts.ContainsKey("combobox"))
            {
                var combobox = ViewModelColumn.SpawnedArtifacts["combobox"] as DropDownList;
                combobox.DataBind();
            }
            if (individualcontroltobebound)
            {
                // Only the first tuple is used; if the class's data is not a RenderedList, the
                // control gets null.
                var renderedlist = data[ViewModelColumn.OwningDisplayClass] as RenderedList;
                if (renderedlist != null)
                {
                    foreach (RenderedTuple rt in renderedlist)
                    {
                        ValueFromDSToControl(sender, rt, readonlyvalue, visiblevalue);
                        //only first
                        break;
                    }
                }
                else
                {
                    ValueFromDSToControl(sender, null, readonlyvalue, visiblevalue);
                }
            }
        }
    }
}
