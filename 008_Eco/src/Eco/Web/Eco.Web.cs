/*
 * Builds ASP.NET web controls over an ECO object model. MethodCallBuilder gives each callable,
 * non-trigger method of a UML class a table row with a button and, when the method has parameters,
 * a parameter table whose edit controls are bound to per-parameter variable handles. A click
 * applies those bindings, invokes the method on the handle's object, saves through the AutoForm
 * and redirects to the same page with its RootId. AutoFormDataGrid is a DataGrid bound to an
 * expression handle over a reference handle that holds an object list, paged by a Navigator. Its
 * columns are set in the constructor, while UpdateList must be called to supply the list and
 * select the visible page.
 */
using System;
using System.Web;
using System.Web.UI;
using Eco.Handles;
using Eco.ObjectRepresentation;
using Eco.Web;
using Eco.Services;
using Eco.UmlRt;
using System.ComponentModel;
using System.Text;
using System.Web.UI.WebControls;
using System.Web.SessionState;
using System.Collections;
using System.Reflection;
using System.Globalization;
using System.Data;
using Convert=System.Convert;

namespace Eco.Web
{
	public class MethodCallBuilder
	{
    	private const bool ShowParameterTypes = true;
        private const bool AutoScrollParameters = false;

		#region Build controls from metaoperations

        public static void BuildControls(Control hostControl, EcoSpace ecoSpace, ElementHandle handle, IClass umlClass, Table table, IList myMethodBindings, AutoForm autoForm, HttpResponse response, HttpRequest request, HttpSessionState session)
        {
            // Same as the overload below with an empty control prefix, so generated IDs carry no
            // prefix.
            BuildControls(hostControl, ecoSpace, handle, umlClass, table, myMethodBindings, autoForm, "", response, request, session);
        }

		/// <summary>
		/// controlPrefix is prepended to every row, cell and control ID built here, so builds with
		/// different prefixes get distinct IDs.
		/// </summary>
		public static void BuildControls(Control hostControl, EcoSpace ecoSpace, ElementHandle handle, IClass umlClass, Table table, IList myMethodBindings, AutoForm autoForm, string controlPrefix, HttpResponse response, HttpRequest request, HttpSessionState session)
		{
            if (hostControl == null) throw new ArgumentNullException("hostControl");
            if (umlClass == null) throw new ArgumentNullException("umlClass");
            foreach (IMethod method in umlClass.AllMethods)
			{
                // Methods that are Eco-callable but marked as triggers get no row.
                if (method.IsEcoCallable && !method.IsTrigger)
				    BuildControlsForMethod(hostControl, ecoSpace, handle, method, table, myMethodBindings, autoForm, controlPrefix, response, request, session);
			}	
		}

		public static void BuildControlsForMethod(Control hostControl, EcoSpace ecoSpace, ElementHandle handle, IMethod method, Table table, IList myMethodBindings, AutoForm autoForm, string controlPrefix, HttpResponse response, HttpRequest request, HttpSessionState session)
		{
            if (hostControl == null) throw new ArgumentNullException("hostControl");
            if (method == null) throw new ArgumentNullException("method");

			TableRow methodRow = ControlBuilder.MakeNewTableRow(controlPrefix+"RowMeth" + method.Name, table);
			// One set of variables per method, shared by the parameter controls, the enabled
			// check, the click handler and the method binding, so edits made in the controls are
			// what the invocation sees.
			OclVariables vars = BuildOclVariables(method, ecoSpace);
			BuildButton(hostControl, handle, method, vars, ecoSpace, methodRow, myMethodBindings, autoForm, controlPrefix, response, request, session);
		}

		/// <summary>
		/// Turns each parameter into a VariableHandle typed by the parameter type's name and
		/// attached to the EcoSpace, wrapped as an OclVariable named after the parameter.
		/// </summary>
		private static OclVariables BuildOclVariables(IMethod method, EcoSpace ecoSpace)
		{
			OclVariables variables = new OclVariables();
            foreach (IParameter parameter in method.Parameters)
			{
				VariableHandle variable = new VariableHandle();
				variable.StaticValueTypeName = parameter.Type.Name;
				variable.EcoSpace = ecoSpace;

                // Simple-typed parameters start at the type's default content. Other types get no
                // initial value here.
                if (parameter.Type is ISimpleType)
                    variable.Element.AsObject = ((ISimpleType)parameter.Type).DefaultContent;

				// A single "self" column lets an edit control bind to the variable's value itself
				// rather than to one of its members.
				OclColumn col = new OclColumn();
				col.Name = "self";
				col.Expression = "self";
				variable.Columns.Add(col);

                // Insertion order follows method.Parameters, and OnClick builds the argument array
                // by index from this collection, so the two orders must stay aligned.
                variables.OclVariableCollection.Add(new OclVariable(parameter.Name, variable));
			}
			return variables;
		}

		/// <summary>
		/// Adds a header row whose one cell spans both columns. Its key "Method" + owner name +
		/// method name is the same key BuildButton passes to IsCollapsedSection, so the header and
		/// the collapse check refer to the same section.
		/// </summary>
		private static void BuildParameterHeader(IMethod method, Table table, string controlPrefix, HttpRequest request, HttpSessionState session)
		{
			TableRow headerRow = ControlBuilder.MakeNewTableRow(controlPrefix+"RowParamHeader" + method.Name, table);
            TableCell cell = ControlBuilder.MakeNewTableCell(controlPrefix + "CellControlParamHeader" + method.Name, headerRow);
			cell.ColumnSpan = 2;
			cell.Width = Unit.Percentage(100);
			cell.CssClass = "EcoAutoFormParameterHeaderCell";
			WebUtils.AddHeaderTableToCell(cell, "Method" + method.Owner.Name + method.Name, WebStringRes.sParameters, request, session);
		}

        /// <summary>
        /// Adds one row per variable: a label with the parameter name and an edit control bound to
        /// the variable's "self" column. Each control/variable pair goes into parameterBindings,
        /// which OnClick applies before invoking.
        /// </summary>
        private static void BuildParameterControls(IMethod method, OclVariables variables, Table table, IList parameterBindings, string controlPrefix)
        {
            foreach (OclVariable ocl in variables.OclVariableCollection)
            {
                TableRow paramRow = ControlBuilder.MakeNewTableRow(controlPrefix + "RowParam" + method.Name + ocl.VariableName, table);
                TableCell labelCell = ControlBuilder.MakeNewTableCell(controlPrefix + "CellLabelParam" + method.Name + ocl.VariableName, paramRow);
                TableCell controlCell =  ControlBuilder.MakeNewTableCell(controlPrefix + "CellControlParam" + method.Name + ocl.VariableName, paramRow);
                Label label = new Label();
                label.Text = ocl.VariableName;
                labelCell.Controls.Add(label);
                // The control ID combines prefix, method name and parameter name, e.g. prefix ""
                // with method Move and parameter dx gives "ecoParamMovedx".
                string varName = controlPrefix + "ecoParam" + method.Name + ocl.VariableName;
                Control c = ControlBuilder.BuildControl(varName, controlCell, ocl.ElementHandle, "self", ocl.ElementHandle.StaticUmlType, false, false);
                parameterBindings.Add(new ParameterBinding(c, ocl));
            }
        }


        /// <summary>
        /// Joins parameter names with commas in parentheses, e.g. parameters a and b give "(a,b)"
        /// and none give "()". IsMethodEnabled calls it only for parameterless methods, so there
        /// the result is "()".
        /// </summary>
        private static string ParmList(IMethod method)
        {
            StringBuilder s = new StringBuilder();

            s.Append("(");
            bool first = true;
            foreach (IParameter par in method.Parameters)
            {
                if (!first) s.Append(',');
                s.Append(par.Name);
                first = false;
            }
            s.Append(")");
            return s.ToString();
        }


        /// <summary>
        /// Holds everything one method button's click needs, because the builder itself is static
        /// and keeps no state. One instance is created per button.
        /// </summary>
        private class ButtonExecuteMethod
        {
            private readonly IMethod m_Method;
            private readonly IExternalVariableList m_Variables;
            private readonly ElementHandle m_Handle;
            private readonly AutoForm m_AutoForm;
            private readonly IList parameterBindings;
            private readonly HttpResponse response;
            private readonly HttpRequest request;

            public ButtonExecuteMethod(ElementHandle handle, IMethod method, IExternalVariableList variables, AutoForm autoForm, IList parameterBindings, HttpResponse response, HttpRequest request)
            {
                this.m_Handle = handle;
                this.m_Method = method;
                this.m_Variables = variables;
                this.m_AutoForm = autoForm;
                this.parameterBindings = parameterBindings;
                this.response = response;
                this.request = request;
            }

            public void OnClick(object sender, EventArgs args)
            {
                try
                {
                    // Bindings are applied before the elements are read below, so the arguments
                    // reflect what the parameter controls hold. When the parameter section was
                    // collapsed, this list is empty and the variables keep their initial values.
                    foreach (ParameterBinding pb in parameterBindings)
                        pb.Apply();

                    // Arguments are taken by index, in the same order the variables were added
                    // from method.Parameters.
                    IElement[] xv = new IElement[m_Variables.Count];
                    for (int i = 0; i < m_Variables.Count; i++)
                    {
                        xv[i] = m_Variables[i].Element;
                    }

                    // Any exception from here on, including from Invoke, UpdateDatabase or the
                    // redirect, is reported through ShowMessage with its full text instead of
                    // propagating.
                    IObject obj = m_Handle.Element as IObject;
                    obj.ObjectInstance.Invoke(m_Method, xv);
                    m_AutoForm.UpdateDatabase();

                    // Only RootId is carried over from the current request. For example, a request
                    // to /Edit.aspx?RootId=5&x=1 redirects to /Edit.aspx?RootId=5.
                    string target = request.Url.LocalPath + "?RootId=" + request.Params["RootId"];
                    
                    // The redirect is issued without ending the response, and the response is then
                    // flushed and ended explicitly.
                    response.Redirect(target, false);
                    response.Flush();
                    response.End();
                }
                catch (Exception ex)
                {
                    m_AutoForm.ShowMessage(WebStringRes.sOperationCallFailed + ": " + ex.ToString());
                }
            }
        }

        /// <summary>
        /// Runs an action-language expression against the handle's current element with the given
        /// variables. Exceptions are caught and discarded, so a failing action produces no message.
        /// </summary>
        private class ButtonExecuteAction
        {
            private readonly string m_Action;
            private readonly IExternalVariableList m_Variables;
            private readonly ElementHandle m_Handle;

            public ButtonExecuteAction(ElementHandle handle, string action, IExternalVariableList variables)
            {
                this.m_Handle = handle;
                this.m_Action = action;
                this.m_Variables = variables;
            }

            public void OnClick(object sender, EventArgs args)
            {
                try
                {
                    // The action language service is looked up through the handle, cast to
                    // IEcoServiceProvider.
                    IActionLanguageService als = ((IEcoServiceProvider)m_Handle).GetEcoService(typeof(IActionLanguageService)) as IActionLanguageService;
                    als.Execute(m_Handle.Element, m_Action, m_Variables);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Builds the method row's two cells: the button cell on the left and a full-width cell on
        /// the right. The right cell holds a nested parameter table only when the method has
        /// parameters. Parameter controls are created only while the section is expanded, so a
        /// collapsed section leaves parameterBindings empty.
        /// </summary>
        private static void BuildButton(Control hostControl, ElementHandle handle, IMethod method, OclVariables variables, EcoSpace ecoSpace, TableRow tableRow, IList myMethodBindings, AutoForm autoForm, string controlPrefix, HttpResponse response, HttpRequest request, HttpSessionState session)
        {
            if (method == null) throw new ArgumentNullException("method");

            Button button = new Button();
            button.CssClass = "EcoAutoFormMethodButton";
            button.Text = method.Name;

            TableCell cellButton = ControlBuilder.MakeNewTableCell(controlPrefix + "CellButtonMeth" + method.Name, tableRow);
            TableCell cellControls = ControlBuilder.MakeNewTableCell(controlPrefix + "CellControlsMeth" + method.Name, tableRow);

            cellButton.CssClass = "EcoAutoFormLabelCell";
            cellControls.CssClass = "EcoAutoFormControlCell";
            cellControls.Width = Unit.Percentage(100);

            IList parameterBindings = new ArrayList();

            if (method.Parameters.Count > 0)
            {
                Table paramTable = ControlBuilder.MakeNewTable(controlPrefix + "TableParamsMeth" + method.Name, cellControls);
                paramTable.Width = Unit.Percentage(100);
                BuildParameterHeader(method, paramTable, controlPrefix, request, session);
                if (!WebUtils.IsCollapsedSection(session, "Method" + method.Owner.Name + method.Name))
                    BuildParameterControls(method, variables, paramTable, parameterBindings, controlPrefix);
            }

            // Enablement is evaluated once, while the controls are built.
            button.Enabled = IsMethodEnabled(handle, method, variables, ecoSpace);
            // Each button gets its own handler instance that captures this method's variables and
            // bindings.
            button.Click += new EventHandler(new ButtonExecuteMethod(handle, method, variables.OclVariableCollection, autoForm, parameterBindings, response, request).OnClick);
            cellButton.Controls.Add(button);
            // The caller's list receives a binding of handle, method, variables, button and
            // EcoSpace for each built button.
            myMethodBindings.Add(new MethodButtonBinding(handle, method, variables, button, ecoSpace));
        }

        /// <summary>
        /// Decides whether a method button is enabled. Any method with parameters is enabled. For a
        /// parameterless method named Close, the expression "Close?()" is built and evaluated by
        /// the OCL service against the handle's element, and the result is cast to bool.
        /// </summary>
        public static bool IsMethodEnabled(ElementHandle handle, IMethod method, OclVariables variables, EcoSpace ecoSpace)
        {
            if (method == null) throw new ArgumentNullException("method");
            if (ecoSpace == null) throw new ArgumentNullException("ecoSpace");

            ExpressionHandle boolInvariant = new ExpressionHandle();

            boolInvariant.RootHandle = handle;

            boolInvariant.Variables = variables;
            OclColumn col = new OclColumn();
            col.Name = "self";
            col.Expression = "self";
            boolInvariant.Columns.Add(col);

            bool mayRun = false;

            // With parameters, the guard is not evaluated at all, since the parameter values are
            // not known yet.
            if (method.Parameters.Count >0 )
                mayRun = true;
            else
            {
                string parmList = ParmList(method);
                boolInvariant.Expression = string.Format(CultureInfo.InvariantCulture, "{0}?{1}", method.Name, parmList);
                // The guard is evaluated only when the method has an implementation, is a trigger,
                // or has MethodInfo. Otherwise the button is disabled. A non-boolean evaluation
                // result makes the cast throw.
                if (!(method.Implementation == null && !method.IsTrigger && method.MethodInfo == null))
                {
                    IOclService ocl = ecoSpace.GetEcoService<IOclService>();
                    // Evaluation goes through IOclService with the expression string directly,
                    // against handle.Element.
                    mayRun = (bool)ocl.Evaluate(handle.Element, boolInvariant.Expression).AsObject;
                }
                else
                {
                    mayRun = false;
                }
            }
            return mayRun;
        }

		#endregion

        public MethodCallBuilder()
        {
        }
    }

	/// <summary>
	/// Grid listing objects of one class, with a Detail link per row, a bound column per attribute
	/// and a link column per single-valued, non-inner-link association end. The rows shown are the
	/// current Navigator page of the list set by UpdateList.
	/// </summary>
	[ToolboxItem(false)]
	public class AutoFormDataGrid : DataGrid
	{
		/// <summary>
		/// Data source of the grid. Its columns are the OCL columns built in the constructor, and
		/// its expression selects the visible page.
		/// </summary>
		private ExpressionHandle _eh = null;
		public ExpressionHandle ExpressionHandle{get{return _eh;}}
		/// <summary>
		/// Root of _eh. It holds the whole object list set by UpdateList.
		/// </summary>
		private ReferenceHandle _rh = null;
		private EcoSpace _es = null;
		private Navigator navigator = null;
		public Navigator Navigator{get{return navigator;}}
        /// <summary>
        /// Stays null when neither a list nor a known class name is given. The column loops then
        /// add nothing beyond the Detail link.
        /// </summary>
        private IStructuralFeatureCollection features;
		[ToolboxItem(false)]
		public AutoFormDataGrid(EcoSpace es, IObjectList list, string className, HttpRequest request, Control host)
		{

			this._es = es;
			this._rh = new ReferenceHandle();
			_rh.EcoSpace = es;
			this._eh = new ExpressionHandle();
			// Only the explicit columns below are exposed, plus ExternalId, which serves as the
			// grid's data key and as the target of the Detail links.
			_eh.AddDefaultProperties = false;
			_eh.AddExternalId = true;
			_eh.RootHandle = _rh;
			this.DataSource =_eh;
			this.DataKeyField = "ExternalId";

			if (list != null)
			{
				features = list.UmlClass.AllStructuralFeatures;
				// The reference handle is typed as the collection type of the list's class, so the
				// OCL columns are evaluated against that class.
				_rh.StaticValueTypeName = list.UmlClass.CollectionType.Name;
			}
			else
			{
				// Without a list, the class is found by name. An unknown name leaves the handle
				// with an empty type name and no feature columns.
				IClass  cl = es.TypeSystem.GetClassifierByName(className) as IClass;
				if (cl != null)
				{
					features = cl.AllStructuralFeatures;
					_rh.StaticValueTypeName = cl.CollectionType.Name;
				}
				else
					_rh.StaticValueTypeName = "";
			}

			navigator = new Navigator();
			
			// The navigator is added to the host before the grid, so it comes first in the host's
			// control collection.
			host.Controls.Add(navigator);
			navigator.FirstEnabledUrl = "images/FirstEnabled.gif";
			navigator.PreviousEnabledUrl = "images/PreviousEnabled.gif";
			navigator.NextEnabledUrl = "images/NextEnabled.gif";
			navigator.LastEnabledUrl = "images/LastEnabled.gif";
			navigator.FirstDisabledUrl = "images/FirstDisabled.gif";
			navigator.PreviousDisabledUrl = "images/PreviousDisabled.gif";
			navigator.NextDisabledUrl = "images/NextDisabled.gif";
			navigator.LastDisabledUrl = "images/LastDisabled.gif";

			HyperLinkColumn linkEdit = new HyperLinkColumn();
			linkEdit.HeaderText = WebStringRes.sDetail;
			linkEdit.DataNavigateUrlField = "ExternalId";
			// Each row links back to the same page, e.g. an ExternalId value of X gives
			// LocalPath?RootId=X.
			linkEdit.DataNavigateUrlFormatString = request.Url.LocalPath+"?RootId={0}";
			linkEdit.Text = WebStringRes.sDetail;
			Columns.Add(linkEdit);
            if (this.features != null)
            {
                for (int i = 0; i < features.Count; i++)
                {
                    IStructuralFeature feature = features[i];
                    // An attribute becomes an OCL column "self.<name>" and a bound grid column
                    // with the same name.
                    if (feature.FeatureType == FeatureType.Attribute)
                    {
                        OclColumn column = new OclColumn();
                        column.Expression = "self." + feature.Name;
                        column.Name = feature.Name;
                        _eh.Columns.Add(column);
                        BoundColumn propColumn = new BoundColumn();
                        propColumn.DataField = column.Name;
                        propColumn.HeaderText = feature.Name;
                        Columns.Add(propColumn);
                    }
                    else if (feature.FeatureType == FeatureType.AssociationEnd)
                    {
                        IAssociationEnd assocEnd = feature as IAssociationEnd;
                        // A single-valued association end that is not an inner link gets two OCL
                        // columns: the target's asString() as link text and its externalId as link
                        // target, the latter named "<end>_externalId". Multi-valued ends get no
                        // column.
                        if (assocEnd.Multiplicity.IsSingle && assocEnd.AssociationEndKind != AssociationEndKind.InnerLink)
                        {
                            OclColumn column = new OclColumn();
                            column.Expression = "self." + assocEnd.Name + ".asString()";
                            column.Name = assocEnd.Name;
                            _eh.Columns.Add(column);
                            OclColumn column2 = new OclColumn();
                            column2.Expression = "self." + assocEnd.Name + ".externalId";
                            column2.Name = assocEnd.Name + "_externalId";
                            _eh.Columns.Add(column2);
                            HyperLinkColumn propColumn = new HyperLinkColumn();
                            propColumn.HeaderText = assocEnd.Name;
                            propColumn.DataTextField = column.Name;
                            propColumn.DataNavigateUrlField = column2.Name;
                            propColumn.DataNavigateUrlFormatString = request.Url.LocalPath + "?RootId={0}";
                            Columns.Add(propColumn);
                        }
                    }
                }
            }
            host.Controls.Add(this);
		}

        /// <summary>
        /// Stores the list in the reference handle, sizes the navigator and preloads only the
        /// objects on the current page before selecting that page with the OCL expression. A null
        /// or empty list sets ItemCount to 0 and skips loading.
        /// </summary>
        public void UpdateList(IObjectList list)
		{
            IPersistenceService ps = EcoServiceHelper.GetPersistenceService(_es);
			IVariableFactoryService vfs = EcoServiceHelper.GetVariableFactoryService(_es);
            _rh.SetElement(list);
            if (list != null && list.Count > 0)
            {
                navigator.ItemCount = list.Count;
                // The copy holds only the page window FirstItem..LastItem (inclusive), so loading
                // is limited to the rows that will be shown.
                IObjectList copylist = vfs.CreateTypedObjectList(list.UmlClass, true);
                if (this.navigator.ItemCount > 0)
                {
                    for (int i = navigator.FirstItem; i <= navigator.LastItem; i++)
                        copylist.Add(list[i]);
                }
                // Fetches every object in the copied page in one range request.
                ps.EnsureRange(copylist, 0, copylist.Count - 1);
                if (this.features != null)
                {
                    for (int i = 0; i < features.Count; i++)
                    {
                        IStructuralFeature feature = features[i];
                        if (feature.FeatureType == FeatureType.AssociationEnd)
                        {
                            IAssociationEnd assocEnd = feature as IAssociationEnd;
                            // Related objects are prefetched only for ends that also are not
                            // derived and not embedded. Columns for such ends still exist and are
                            // evaluated without this prefetch.
                            if (assocEnd.Multiplicity.IsSingle && !assocEnd.Association.IsDerived && assocEnd.AssociationEndKind != AssociationEndKind.InnerLink && !EcoTaggedValues.Embed.GetValue(assocEnd.TaggedValues))
                            {
                                if (copylist != null)
                                {
                                    ps.EnsureRelatedObjects(copylist, assocEnd.Name);
                                }
                            }
                        }
                    }
                }
            }
            else
                navigator.ItemCount = 0;
            // OCL subSequence is 1-based and inclusive, so FirstItem 0 and LastItem 9 give
            // subSequence(1, 10). Math.Max keeps the upper bound at least the lower, e.g.
            // FirstItem 0 and LastItem -1 give subSequence(1, 1).
            _eh.Expression = string.Format("self->subSequence({0}, {1})", navigator.FirstItem + 1, Math.Max(navigator.FirstItem + 1, navigator.LastItem + 1));
			_eh.EnsureBindingList();
		}
	}
}
