using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Eco.Handles;
using Eco.ObjectRepresentation;
using Eco.Persistence.Configuration;
using Eco.Services;
using Eco.UmlRt;
using Eco.UmlRt.Impl;

namespace Eco.ViewModel.Runtime
{
	/// <summary>
	/// A view model definition as the designer writes it (.spans XML: a Span with its Class, its
	/// OwnedColumns, Nesting elements with their own OwnedColumns, SpanVariables, SpanValidations
	/// and TaggedValue elements). Iterate builds a running ViewModel from it and hands every class
	/// and column to an IViewDataCreator (and an IViewUICreator if one is given).
	/// </summary>
	public class ViewModelRTCreator
	{
		private XDocument _xd;

		public ViewModelRTCreator(XDocument xd)
		{
			_xd = xd;
		}

		public static ViewModelRTCreator LoadFromXmlString(string xml)
		{
			return new ViewModelRTCreator(XDocument.Parse(xml));
		}

		public string GetAsXml()
		{
			return _xd.ToString();
		}

		private XElement Span
		{
			get { return _xd == null ? null : _xd.Root; }
		}

		private static string Attr(XElement e, string name, string def = "")
		{
			XAttribute a = e == null ? null : e.Attribute(name);
			return a == null ? def : a.Value;
		}

		private static bool BoolAttr(XElement e, string name, bool def = false)
		{
			string v = Attr(e, name, null);
			return v == null ? def : v.Equals("true", StringComparison.OrdinalIgnoreCase);
		}

		private static int IntAttr(XElement e, string name, int def = 0)
		{
			int res;
			return int.TryParse(Attr(e, name, null), out res) ? res : def;
		}

		/// <summary>The name a view model is known by at run time (national characters mapped).</summary>
		public static string GetAsRuntimeName(string name)
		{
			return Common.MapCharacters(name, IdentifierCharacterMode.MapNationalChars);
		}

		public string GetViewModelName()
		{
			return Attr(Span, "Name");
		}

		public string GetViewModelIdentity()
		{
			return Attr(Span, "id", GetViewModelName());
		}

		/// <summary>The name of the class the view model shows (Span/Class/Class/@Name).</summary>
		public string GetViewModelTypeName()
		{
			XElement c = Span == null ? null : Span.Elements("Class").Elements("Class").FirstOrDefault();
			return Attr(c, "Name");
		}

		public bool GetViewModelRequiresRootObject()
		{
			return BoolAttr(Span, "RequiresRootObject", GetViewModelTypeName() != "");
		}

		public string GetExpressionForAccess()
		{
			return Attr(Span, "ExpressionForAccess");
		}

		public ViewModelElement GetRootTaggedValues()
		{
			var res = new ViewModelElement();
			res.TaggedValues = ReadTaggedValues(Span);
			return res;
		}

		/// <summary>The view model's own variables, unset, for a caller that needs their names and types.</summary>
		public IModifiableVariableList GetPrePeekOfVariables(IEcoServiceProvider sp)
		{
			IModifiableVariableList res = sp.GetEcoService<IVariableFactoryService>().CreateVariableList();
			IEcoTypeSystem ts = sp.GetEcoService<ITypeSystemService>().TypeSystem;
			foreach (XElement v in SpanVariables())
			{
				IClassifier t = ResolveType(ts, Attr(v, "TypeName"));
				if (t != null)
					res.Add(Attr(v, "Name"), t);
			}
			return res;
		}

		public bool IsCleanedForFree { get; private set; }

		public void CleanForFree()
		{
			_xd = null;
			IsCleanedForFree = true;
		}

		private IEnumerable<XElement> SpanVariables()
		{
			return Span.Elements("SpanVariables").Elements("SpanVariable");
		}

		private static ITaggedValueCollection ReadTaggedValues(XElement owner)
		{
			var res = new TaggedValueCollectionImpl();
			if (owner != null)
				foreach (XElement tv in owner.Elements("TaggedValue").Elements("TaggedValue"))
					res.Add(Attr(tv, "Tag"), Attr(tv, "Value"));
			return res;
		}

		/// <summary>A type name: a class or data type of the model, or a CLR type name (System.String, Collection(Car)); Int32? is its nullable type, as the generated seeker writes it.</summary>
		private static IClassifier ResolveType(IEcoTypeSystem ts, string name)
		{
			if (string.IsNullOrEmpty(name))
				return null;
			if (name.EndsWith("?"))
			{
				IClassifier inner = ResolveType(ts, name.Substring(0, name.Length - 1));
				return inner == null || inner.ObjectType == null || !inner.ObjectType.IsValueType ? inner : ((EcoTypeSystem)ts).GetEnsuredSimpleType(typeof(Nullable<>).MakeGenericType(inner.ObjectType));
			}
			IClassifier res = ts.GetClassifierByName(name);
			if (res == null)
			{
				Type t = Type.GetType(name) ?? Type.GetType("System." + name);
				if (t != null)
					res = ts.GetClassifierByType(t);
			}
			return res;
		}

		private static NullRowMode ParseNullRowMode(string s)
		{
			switch ((s ?? "").ToLower())
			{
				case "first":
				case "beginning":
					return NullRowMode.Beginning;
				case "last":
				case "end":
					return NullRowMode.End;
				case "nonullrow":
					return NullRowMode.noNullrow;
				default:
					return NullRowMode.None;
			}
		}

		/// <summary>
		/// Builds the view model: the classes (the span and its nestings), their columns with the
		/// types their expressions give, the view model's variables (vCurrent_X and vSelected_X
		/// for every class, and the span variables), validations and the Status, Validations and
		/// Variables classes; then hands them to the creators.
		/// </summary>
		public ViewModel Iterate(IViewDataCreator dataCreator, IViewUICreator uiCreator, string prefix, Type esType, EcoSpace es,
			Action<ViewModel> initViewModelAction, IEcoServiceProvider sp, bool useExtendedUIFunctions)
		{
			if (IsCleanedForFree)
				throw new InvalidOperationException("The view model definition was released");
			if (sp == null)
				sp = es;
			if (sp == null && esType != null)
				sp = ViewModelDefinitionsInApplication.GetStaticEcoServicesFromEcoType(esType);
			IEcoTypeSystem ts = sp.GetEcoService<ITypeSystemService>().TypeSystem;
			IOclTypeService typeService = sp.GetEcoService<IOclTypeService>();

			ViewModel vm = new ViewModel(GetViewModelName(), es, sp);
			vm.Identity = GetViewModelIdentity();
			vm.TaggedValues = ReadTaggedValues(Span);
			vm.RowCount = IntAttr(Span, "RowCount", 10);
			vm.ColCount = IntAttr(Span, "ColCount", 6);
			vm.ColWidth = IntAttr(Span, "ColWidth", 50);
			vm.RowHeight = IntAttr(Span, "RowHeight", 20);
			vm.RequiresRootObject = GetViewModelRequiresRootObject();
			vm.ExpressionForAccess = GetExpressionForAccess();
			vm.ActionsAreOptInNotOptOut = BoolAttr(Span, "ActionsAreOptInNotOptOut");
			TabOrder to;
			if (Enum.TryParse(Attr(Span, "TabOrder"), out to))
				vm.TabOrder = to;
			string ro = Attr(Span, "ExpressionForReadOnly");
			if (ro != "")
				vm.ExternalExpressionForReadOnly = ro;
			vm.AllowDefaultTypeSafeDragDrop = BoolAttr(Span, "AllowDefaultTypeSafeDragDrop");
			vm.SplitterPosColumns.AddRange(Span.Elements("ColumnSplitterPosition").Elements("SplitterPosition").Select(x => IntAttr(x, "Pos", -1)));
			vm.SplitterPosRows.AddRange(Span.Elements("RowSplitterPosition").Elements("SplitterPosition").Select(x => IntAttr(x, "Pos", -1)));

			// the classes: the span itself and each nesting
			ViewModelClass root = new ViewModelClass(vm);
			root.ModelName = GetViewModelName();
			root.Identity = vm.Identity;
			root.IClass = ts.GetClassifierByName(GetViewModelTypeName());
			root.ColumnsElem = Span.Element("OwnedColumns");
			root.ExpressionActAsForActions = Attr(Span, "ExpressionActAsForActions");
			root.PlacingContainer = ReadPlacingContainer(root, Span);
			vm.RootViewModelClass = root;
			vm.AllViewModelClasses[root.RuntimeName] = root;
			var classesById = new Dictionary<string, ViewModelClass>();
			var classesByName = new Dictionary<string, ViewModelClass>();
			foreach (XElement n in Span.Elements("Nesting").Elements("Nesting"))
			{
				ViewModelClass vmc = new ViewModelClass(vm);
				vmc.ModelName = Attr(n, "Name");
				vmc.Identity = Attr(n, "id", vmc.ModelName);
				vmc.TaggedValues = ReadTaggedValues(n);
				vmc.ColumnsElem = n.Element("OwnedColumns");
				vmc.ExpressionActAsForActions = Attr(n, "ExpressionActAsForActions");
				vmc.PlacingContainer = ReadPlacingContainer(vmc, n);
				vmc.UsedForSeekerColumns = BoolAttr(n, "UsedForSeekerColumns");
				classesById[vmc.Identity] = vmc;
				classesByName[vmc.ModelName] = vmc;
				vm.AllViewModelClasses[vmc.RuntimeName] = vmc;
			}

			// the columns; the nesting a column refers to gets the column as its root column
			var pickListRefs = new List<Tuple<ViewModelColumn, string>>();
			foreach (ViewModelClass vmc in vm.AllViewModelClasses.Values.ToArray())
			{
				if (vmc.ColumnsElem == null)
					continue;
				foreach (XElement c in vmc.ColumnsElem.Elements("Column"))
				{
					ViewModelColumn col = ReadColumn(vmc, c);
					XElement rn = c.Elements("ReferedNesting").Elements("Nesting").FirstOrDefault();
					if (rn != null)
					{
						ViewModelClass detail;
						if (!classesById.TryGetValue(Attr(rn, "idref", "\0"), out detail))
							classesByName.TryGetValue(Attr(rn, "Name"), out detail);
						if (detail != null)
						{
							col.DetailAssociation = detail;
							detail.RootColumn = col;
						}
					}
					XElement pl = c.Elements("ColumnForPickList").Elements("Column").FirstOrDefault();
					if (pl != null)
						pickListRefs.Add(Tuple.Create(col, Attr(pl, "Name")));
					col.PlacingContainerId = Attr(c.Elements("PlacingContainer").Elements("PlacingContainer").FirstOrDefault(), "idref", null);
					col.PlacingContainer = col.PlacingContainerId == null ? null : vmc.ResolvePlacingContainerId(col.PlacingContainerId);
					if (col.PlacingContainer != null)
						col.PlacingContainer.Columns.Add(col);
					vmc.Columns.Add(col);
				}
			}
			// a nesting shown as a list view (tagged ListView on its column) builds its rows from its placing container
			foreach (ViewModelClass vmc in vm.AllViewModelClasses.Values)
				if (vmc.PlacingContainer != null && vmc.RootColumn != null && vmc.RootColumn.TaggedValues != null && vmc.RootColumn.TaggedValues.GetItemByTag("ListView") != null)
					vmc.PlacingContainer.IsListViewBuilderLevel = string.Equals(vmc.RootColumn.TaggedValues.GetItemByTag("ListView").Value, "true", StringComparison.OrdinalIgnoreCase);
			foreach (var r in pickListRefs)
			{
				ViewModelColumn pick = r.Item1.OwningDisplayClass.Columns.FirstOrDefault(x => x.Name == r.Item2);
				if (pick == null)
					continue;
				r.Item1.ColumnForPickList = pick;
				pick.PickListForColumn = r.Item1;
				pick.ColumnUsedForPickList = true;
				if (pick.DetailAssociation != null)
					pick.DetailAssociation.ClassIsPickList = true;
			}

			// variables: the span's own, then the current and selected object of every class (a nesting on a span variable is typed by it)
			foreach (XElement v in SpanVariables())
			{
				IClassifier t = ResolveType(ts, Attr(v, "TypeName"));
				if (t == null)
					continue;
				vm.EnsureVariable(Attr(v, "Name"), t);
				vm.ViewModelVariables.Add(new ViewModelVariable(vm, Attr(v, "Name"), t));
				string init = Attr(v, "InitialValue");
				if (init != "" && !(t is IClass) && !(t is ICollectionType))
					vm.SetOclVariableValueFromName(Attr(v, "Name"), Convert.ChangeType(init, t.ObjectType ?? typeof(string), System.Globalization.CultureInfo.InvariantCulture));
			}
			foreach (ViewModelClass vmc in vm.AllViewModelClasses.Values.ToArray())
			{
				IClassifier t = vmc == root ? root.IClass : null;
				if (vmc != root && vmc.RootColumn != null)
					t = TypeOf(typeService, vmc.RootColumn.Expression, vmc.RootColumn.OwningDisplayClass.IClass, vm);
				// a nesting over a list is a grid (its columns are the cells), unless a placing container lays it out
				vmc.DisplayAsGrid = t is ICollectionType && vmc.PlacingContainer == null;
				if (t is ICollectionType)
					t = (t as ICollectionType).ElementType;
				if (t is IClass)
				{
					vm.EnsureVariable(vmc.NameOfCurrentVariable_Ocl(), t);
					vm.EnsureVariable(vmc.NameOfSelectedVariable_Ocl(), ts.GetClassifierByName("Collection(" + t.Name + ")"));
				}
			}
			foreach (XElement r in Span.Elements("SpanValidations").Elements("SpanValidationRule"))
			{
				var validation = new ViewModelValidation(vm, Attr(r, "Name"), Attr(r, "Expression"), Attr(r, "Message"));
				vm.ViewModelValidations[validation.Name] = validation;
				// the columns the rule validates report its message (IDataErrorInfo)
				foreach (XElement vc in r.Elements("ValidatesColumns").Elements("Column"))
				{
					ViewModelColumn col = vm.ViewModelColumns.FirstOrDefault(x => x.Identity == Attr(vc, "idref", "\0") || x.Name == Attr(vc, "Name"));
					if (col != null)
					{
						col.HookUpThisValidation(validation);
						validation.ColumnsThatUseThisValidation[col.RuntimeName] = col;
					}
				}
			}

			// the types the column expressions give
			foreach (ViewModelClass vmc in vm.AllViewModelClasses.Values.ToArray())
			{
				IClassifier context = vmc.IClass;
				foreach (ViewModelColumn col in vmc.Columns)
					SetColumnType(typeService, col, context, vm);
			}

			// the status, validations and variables classes hang on the root as single objects
			vm.StatusViewModelClass = AddAdminClass(vm, root, ViewModel.StatusClassName);
			vm.ValidationsViewModelClass = AddAdminClass(vm, root, ViewModel.ValidationsClassName);
			vm.VariablesViewModelClass = AddAdminClass(vm, root, ViewModel.VariablesClassName);

			initViewModelAction?.Invoke(vm);

			if (dataCreator != null)
			{
				foreach (ViewModelClass vmc in vm.AllViewModelClasses.Values)
					vmc.Handle = dataCreator.CreateHandle(vm, vmc.RuntimeName);
				foreach (ViewModelClass vmc in vm.AllViewModelClasses.Values.Where(x => !x.IsAdmin))
					IterateColumnsFromLevel(dataCreator, vmc);
				foreach (ViewModelClass vmc in vm.AllViewModelClasses.Values)
					if (vmc.RootColumn != null)
						dataCreator.ConnectMasterDetail(vmc.RootColumn.OwningDisplayClass, vmc);
			}
			if (uiCreator != null)
			{
				uiCreator.PrepareDisplayGrid(vm);
				foreach (ViewModelClass vmc in vm.AllViewModelClasses.Values.Where(x => !x.IsAdmin))
					IterateColumnsUI(uiCreator, vmc);
				uiCreator.FinalizeUI(vm);
			}
			return vm;
		}

		/// <summary>The data of one class's columns, handed to the data creator (a handle made later for the class gets them too).</summary>
		public static void IterateColumnsFromLevel(IViewDataCreator dataCreator, ViewModelClass vmc)
		{
			foreach (ViewModelColumn col in vmc.Columns)
			{
				// a column that shows a nesting becomes an association in ConnectMasterDetail
				if (col.IsAction)
					dataCreator.AddViewModelAction(vmc, col);
				else if (col.DetailAssociation == null)
					dataCreator.AddViewModelColumn(vmc, col);
			}
		}

		/// <summary>
		/// The flex layout of a class: the PlacingContainer the Span or Nesting holds, with its child
		/// containers; the attributes are the designer's PlacingContainer settings.
		/// </summary>
		private static PlacingContainerRuntime ReadPlacingContainer(ViewModelClass vmc, XElement owner)
		{
			XElement e = owner.Elements("PlacingContainer").Elements("PlacingContainer").FirstOrDefault();
			return e == null ? null : ReadOnePlacingContainer(vmc, e);
		}

		private static PlacingContainerRuntime ReadOnePlacingContainer(ViewModelClass vmc, XElement e)
		{
			PlacingContainerRuntime pc = new PlacingContainerRuntime();
			pc.Id = Attr(e, "id", Guid.NewGuid().ToString());
			pc.TaggedValues = ReadTaggedValues(e);
			pc.Type = Attr(e, "Type", "Column");
			pc.IsRow = pc.Type == "Row";
			pc.Reverse = BoolAttr(e, "Reverse");
			pc.Wrap = BoolAttr(e, "Wrap");
			pc.Grow = IntAttr(e, "Grow");
			pc.MinSize = IntAttr(e, "MinSize");
			pc.MaxSize = IntAttr(e, "MaxSize");
			pc.SizePercent = IntAttr(e, "SizePercent");
			pc.MarginTop = IntAttr(e, "MarginTop");
			pc.MarginRight = IntAttr(e, "MarginRight");
			pc.MarginBottom = IntAttr(e, "MarginBottom");
			pc.MarginLeft = IntAttr(e, "MarginLeft");
			pc.AlignItem = Attr(e, "AlignItem");
			pc.AlignContent = Attr(e, "AlignContent");
			pc.JustifyContent = Attr(e, "JustifyContent");
			pc.SelfAlign = Attr(e, "SelfAlign");
			pc.CanScroll = BoolAttr(e, "CanScroll");
			pc.HideOverflow = BoolAttr(e, "HideOverflow");
			pc.FloatInParent = BoolAttr(e, "FloatInParent");
			pc.IgnoreContent = BoolAttr(e, "IgnoreContent");
			pc.HideInDesign = BoolAttr(e, "HideInDesign");
			pc.StyleDesign = Attr(e, "StyleDesign");
			pc.StyleExpression = Attr(e, "StyleExpression");
			pc.VisibleExpression = Attr(e, "VisibleExpression");
			pc.ViewUniqueName = "pc" + pc.Id.Replace("-", "");
			pc.NameForVisibleColumn = ContainerExpressionColumn(vmc, pc.VisibleExpression, "PCVisible_" + pc.ViewUniqueName);
			pc.NameForStyleColumn = ContainerExpressionColumn(vmc, pc.StyleExpression, "PCStyle_" + pc.ViewUniqueName);
			vmc.MaintainPlacingContainerDict(pc);
			foreach (XElement c in e.Elements("ChildContainers").Elements("PlacingContainer"))
				pc.ChildContainers.Add(ReadOnePlacingContainer(vmc, c));
			return pc;
		}

		/// <summary>
		/// A container's visible or style expression is evaluated as a hidden column of its class
		/// (the renderers bind the container to it); returns the column's name, null for no expression.
		/// </summary>
		private static string ContainerExpressionColumn(ViewModelClass vmc, string expression, string name)
		{
			if (string.IsNullOrEmpty(expression))
				return null;
			ViewModelColumn col = new ViewModelColumn(vmc);
			col.ModelName = name;
			col.Identity = name;
			col.Expression = expression;
			col.ExpressionForReadOnly = "true";
			col.ExpressionForEnable = "false";
			col.ExpressionForVisible = "false";
			col.IsStatic = true;
			col.NotVisible = true;
			col.InitPresentationString(name);
			vmc.Columns.Add(col);
			return col.RuntimeName;
		}

		private static void IterateColumnsUI(IViewUICreator uiCreator, ViewModelClass vmc)
		{
			foreach (ViewModelColumn col in vmc.Columns)
			{
				if (col.NotVisible)
					continue;
				if (col.IsAction)
					uiCreator.Action(col, col.OnExecute);
				else if (col.DetailAssociation != null && !col.ColumnUsedForPickList)
					uiCreator.GridFor(col.DetailAssociation);
				else if (col.ColumnForPickList != null)
					uiCreator.Combobox(col);
				else if (!col.ColumnUsedForPickList)
					uiCreator.SimpleUIFor(col);
			}
		}

		/// <summary>The UI of one row of a listed class: its columns, handed to the UI creator.</summary>
		public void IterateAsListViewRow(IViewUICreator uiCreator, ViewModelClass vmc)
		{
			IterateColumnsUI(uiCreator, vmc);
		}

		/// <summary>The UI of the class an in-place popup column shows.</summary>
		public void IterateForInPlacePopup(IViewUICreator uiCreator, ViewModelColumn column)
		{
			if (column.DetailAssociation != null)
				IterateColumnsUI(uiCreator, column.DetailAssociation);
		}

		/// <summary>
		/// Runs the UI creator over a view model that is built already (a page's run-time view): the
		/// columns of its root class; a nested class is shown by the GridFor of its column.
		/// </summary>
		public static ViewModel CreateDataAndUI(IViewDataCreator dataCreator, IViewUICreator uiCreator, ViewModel vm)
		{
			uiCreator.PrepareDisplayGrid(vm);
			IterateColumnsUI(uiCreator, vm.RootViewModelClass);
			uiCreator.FinalizeUI(vm);
			return vm;
		}

		private static ViewModelClass AddAdminClass(ViewModel vm, ViewModelClass root, string name)
		{
			ViewModelClass vmc = new ViewModelClass(vm);
			vmc.ModelName = name;
			vmc.IsAdmin = true;
			vmc.IClass = root.IClass;
			ViewModelColumn rc = new ViewModelColumn(root);
			rc.ModelName = name;
			rc.Expression = "self";
			rc.ExpressionForReadOnly = "true";
			rc.ExpressionForEnable = "";
			rc.ExpressionForVisible = "";
			vmc.RootColumn = rc;
			vm.AllViewModelClasses[vmc.RuntimeName] = vmc;
			return vmc;
		}

		private ViewModelColumn ReadColumn(ViewModelClass vmc, XElement c)
		{
			ViewModelColumn col = new ViewModelColumn(vmc);
			col.ModelName = Attr(c, "Name");
			col.Identity = Attr(c, "id", col.ModelName);
			col.Expression = Attr(c, "Expression");
			col.IsAction = BoolAttr(c, "IsAction");
			col.IsStatic = BoolAttr(c, "IsStatic");
			col.IsPSExpression = BoolAttr(c, "IsPSExpression");
			col.ExpressionForReadOnly = Attr(c, "ExpressionForReadOnly");
			col.ExpressionForVisible = Attr(c, "ExpressionForVisible");
			string ro = col.ExpressionForReadOnly;
			if (col.IsStatic && !col.IsAction)
				ro = "true";
			col.ExpressionForEnable = string.IsNullOrEmpty(ro) ? "true" : "not (" + ro + "\r\n)";
			col.XPos = IntAttr(c, "XPos");
			col.YPos = IntAttr(c, "YPos");
			col.ColSpan = IntAttr(c, "ColSpan", 1);
			col.RowSpan = IntAttr(c, "RowSpan", 1);
			col.ColSpanWhenInGrid = IntAttr(c, "ColSpanWhenInGrid", 1);
			col.PresentationStringColSpan = IntAttr(c, "PresentationStringColSpan", 1);
			col.InitPresentationString(Attr(c, "PresentationString", col.ModelName));
			col.ActionPeriodicityMillisec = IntAttr(c, "ActionPeriodicityMillisec", -1);
			col.NullRowMode = ParseNullRowMode(Attr(c, "NullRowMode"));
			col.NullRowRepresentation = Attr(c, "NullRowRepresentation");
			col.AbstractActionIdRef = Attr(c, "AbstractActionIdRef", Attr(c.Elements("AbstractAction").Elements().FirstOrDefault()
				?? c.Elements("ActionToExecute").Elements().FirstOrDefault(), "idref")); // the designer writes <ActionToExecute><ClassAction idref=…>
			if (col.AbstractActionIdRef == "")
				col.AbstractActionIdRef = null; // a column that renders no abstract action
			col.IsGroupBox = BoolAttr(c, "IsGroupBox");
			string style = Attr(c, "StyleRef");
			if (BoolAttr(c, "StyleRefIsExpression"))
				col.StyleRefExpression = style;
			else
				col.StyleRef = style;
			col.TaggedValues = ReadTaggedValues(c);
			return col;
		}

		private static IClassifier TypeOf(IOclTypeService typeService, string expression, IClassifier context, ViewModel vm)
		{
			if (string.IsNullOrEmpty(expression) || typeService == null)
				return null;
			try
			{
				return typeService.ExpressionType(expression, context, false, vm.GetIExternalVariableList());
			}
			catch (Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// A column's type: the element type for a list, the class for a nested single object;
		/// a column whose expression does not check keeps the error in ErrorOnInit.
		/// </summary>
		private static void SetColumnType(IOclTypeService typeService, ViewModelColumn col, IClassifier context, ViewModel vm)
		{
			if (col.IsAction || string.IsNullOrEmpty(col.Expression))
				return;
			IClassifier t = null;
			try
			{
				t = typeService.ExpressionType(col.Expression, context, true, vm.GetIExternalVariableList());
			}
			catch (Exception e)
			{
				col.ErrorOnInit = e.Message;
			}
			col.IsCollection = t is ICollectionType;
			if (col.DetailAssociation != null && t is ICollectionType)
				t = (t as ICollectionType).ElementType;
			else if (col.DetailAssociation != null && t is IClass)
				t = null; // a single object: the nesting becomes a single association
			col.ExpressionResultType = t;
			col.AllowNull = true;
			IClass cls = context as IClass;
			string member = col.Expression.StartsWith("self.") ? col.Expression.Substring(5) : null;
			if (cls != null && member != null && member.IndexOfAny(new[] { '.', '-', '(', ' ' }) < 0)
				col.ModelInfo = cls.EcoClass.AllStructuralFeatures.GetItemByName(member) ?? cls.AllStructuralFeatures.Cast<IStructuralFeature>().FirstOrDefault(f => f.Name == member);
			col.ExpressionResultIsImmutable = col.IsStatic || col.ExpressionForReadOnly == "true" || (col.ModelInfo == null && col.DetailAssociation == null && vm.GetIExternalVariableList()[col.Expression] == null);
		}

		/// <summary>
		/// Builds the view model with both creators (for hosts that render it) and returns it.
		/// </summary>
		public static ViewModel CreateDataAndUI(ViewModelRTCreator vmc, EcoSpace es, IViewDataCreator dataCreator, IViewUICreator uiCreator)
		{
			return vmc.Iterate(dataCreator, uiCreator, "", es == null ? null : es.GetType(), es, null, es, false);
		}
	}
}
