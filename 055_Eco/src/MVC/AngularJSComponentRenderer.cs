/*
 * Turns Eco view-model columns and classes into HtmlTags markup whose attributes are AngularJS
 * expressions (ng-model, ng-show, ng-class, ng-click, ng-repeat) placed on custom tk-* elements.
 * Each overridden RendererOf... entry point reads GC.RenderingReference, picks a component from
 * the column's type and tagged values, and appends it to the parent tag. Table rendering builds
 * one header row and one ng-repeat body row template. All expressions come from a few shared
 * helpers: Get_modelExpressionForVMClass chooses between ViewModelRoot.Curr_<Class>() for form
 * classes and the row variable for grid classes, and Get_StatusExpressionForColumn addresses flags
 * under ViewModelRoot.VM_Status.
 */
using Eco.BootstrapLayout;
using Eco.UmlRt;
using Eco.ViewModel.Runtime;
using HtmlTags;
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace Eco.MVC;

/// <summary>
/// The RendererOf... overrides write into the parent tag they are given, while the Create...
/// factories and table builders return the tag they build so the caller can place it.
/// </summary>
public class AngularJSComponentRenderer : WebControlRenderer
{
    /// <summary>
    /// Name of the client-side root object that every Curr_ and VM_Status expression built by the
    /// helpers starts with, e.g. ViewModelRoot.Curr_Person().Name.
    /// </summary>
    protected string ViewModelRoot;
    /// <summary>
    /// Runtime name of the column whose value is a row's inline style; RenderOneTableCell puts it
    /// on the row as ng-attr-style instead of rendering a cell, and header cells skip it.
    /// </summary>
    protected string StyleColumnName;
    /// <summary>
    /// Runtime name of the column whose value is a CSS class expression; it is bound through
    /// ng-class on the row, and in styled tables it is also the suffix that finds per-column class
    /// columns named &lt;col&gt;_&lt;name&gt;.
    /// </summary>
    protected string StyleClassColumnName;
    
    public AngularJSComponentRenderer()
    {
        // Only ViewModelRoot is assigned here; the two style column names stay null unless a
        // derived class sets them.
        this.ViewModelRoot = "ViewModelRoot";
    }

    public override void RenderedOfRecursePoint(GridControl GC, HtmlTag parentTag)
    {
    }

    #region Action
    public override void RendererOfAction(GridControl GC, HtmlTag parentTag)
    {
        // RenderingReference must be an ActionRenderInfo here; with any other type the as-cast
        // yields null and reading di.column throws a NullReferenceException.
        ActionRenderInfo di = GC.RenderingReference as ActionRenderInfo;
        ViewModelColumn vcol = di.column;
        System.Action a = di.action;

        HtmlTag element = null;


        // The icon element is attached only to the FAB; a plain button gets its icon through
        // icon-start or icon-end attributes inside CreateButtonComponent.
        HtmlTag icon = this.CreateIconComponent(vcol);

        //Add FAB-button
        bool showAsFab = string.Equals(vcol.TaggedValues.ValueForTag("Fab", ""), "true", StringComparison.InvariantCultureIgnoreCase);
        // The Fab tag is compared case-insensitively, so True or TRUE also select the floating
        // action button; an absent tag reads as the empty string and gives a normal button.
        if (showAsFab)
        {
            element = this.CreateFABButtonComponent(vcol);
            element.Append(icon);
        }
        else
        {
            element = this.CreateButtonComponent(vcol);
        }


        parentTag.Append(element);
    }
    #endregion

    #region InplacePopup
    public override void RendererOfInplacePopup(GridControl GC, HtmlTag parentTag)
    {

    }
    #endregion

    #region Combobox
    public override void RendererOfCombobox(GridControl GC, HtmlTag parentTag)
    {
        // The combobox binds its value to the column itself and takes its list of options from
        // ColumnForPickList.
        ViewModelColumn vcol = GC.RenderingReference as ViewModelColumn;

        // Companion columns named <col>_HelperText and <col>_Placeholder, when the same class has
        // them, become interpolated attributes; e.g. class Person and column Country give
        // helpertext {{ViewModelRoot.Curr_Person().Country_HelperText}}.
        ViewModelColumn helperTextColumn = vcol.ViewModelClass.ColumnFromName(vcol.RuntimeName + "_HelperText");
        ViewModelColumn placeholderColumn = vcol.ViewModelClass.ColumnFromName(vcol.RuntimeName + "_Placeholder");

        string icon = vcol.TaggedValues.ValueForTag("Icon", "");
        string iconPosition = vcol.TaggedValues.ValueForTag("IconPosition", "");

        HtmlTag combobox = new HtmlTag("tk-select");

        // Options come from the pick-list column's model expression, e.g.
        // ViewModelRoot.Curr_Person().CountryList for a form class.
        string valueExpression = this.Get_modelExpressionForColumn(vcol.ColumnForPickList);
        // label-exp names the property shown for each option: the first column of the pick list's
        // detail association when it has any columns, otherwise the literal tostring.
        string className = "tostring";
        if (vcol.ColumnForPickList != null && vcol.ColumnForPickList.DetailAssociation != null && vcol.ColumnForPickList.DetailAssociation.Columns.Count > 0)
            className = vcol.ColumnForPickList.DetailAssociation.Columns[0].RuntimeName;

        this.AddModelExpressionForColumn(vcol, combobox, "");
        this.AddReadOnlyExpression(vcol, combobox, false);
        this.AddClassStyleExpression(vcol, combobox);
        combobox.Attr("id", this.GetInputId(vcol));

        combobox.Attr("options", valueExpression);
        combobox.Attr("label-exp", className);

        // The label is written only when the column has a presentation string and a positive col
        // span, so a span of 0 leaves the select without a caption.
        if (vcol.PresentationString != null && vcol.PresentationStringColSpan > 0) combobox.Attr("label", vcol.PresentationString);
        if (helperTextColumn != null) combobox.Attr("helpertext", $"{{{{ViewModelRoot.Curr_{vcol.ViewModelClass.RuntimeName}().{vcol.RuntimeName}_HelperText}}}}");
        if (placeholderColumn != null) combobox.Attr("placeholder", $"{{{{ViewModelRoot.Curr_{vcol.ViewModelClass.RuntimeName}().{vcol.RuntimeName}_Placeholder}}}}");

        if (!string.IsNullOrEmpty(icon))
        {
            // Only the exact lower-case value after moves the icon to the end; any other non-empty
            // position, including an empty one, puts it at the start.
            if (iconPosition == "after")
            {
                combobox.Attr("icon-end", icon);
            }
            else
            {
                combobox.Attr("icon-start", icon);
            }
        }
        parentTag.Append(combobox);
    }
    #endregion

    #region Grid
    public override void RendererOfGridFor(GridControl GC, HtmlTag parentTag)
    {
        this.RenderTableComponent(GC, parentTag);
    }

    /// <summary>
    /// Builds the list source for a grid's ng-repeat from the class that owns the given column,
    /// always through Curr_; e.g. root column Lines on class Order gives
    /// ViewModelRoot.Curr_Order().Lines.
    /// </summary>
    protected string Get_modelExpressionForColumnWhenGridList(ViewModelColumn vcol)
    {
        return string.Concat(ViewModelRoot, ".Curr_", vcol.ViewModelClass.RuntimeName, "().", (object)vcol.RuntimeName);
    }
    private void RenderTableComponent(GridControl GC, HtmlTag parentTag)
    {
        // RenderingReference must be a ViewModelClass here.
        ViewModelClass vclass = GC.RenderingReference as ViewModelClass;

        // The parent container gets both the control-type class name and its BEM block name from
        // the shared lookup table.
        parentTag.AddClass(CSSControlType.ctGrid.ToString());
        parentTag.AddClass(WebControlRenderer.BEM_BlockName[CSSControlType.ctGrid]);

        // The AdvancedTable tag (case-insensitive true) or the global
        // RenderSettings.AdvancedTables switch selects the tk-data-grid element, and an Editable
        // class does too; the simple table is used only when all three are off.
        bool isAdvancedTable = (string.Equals(vclass.TaggedValues.ValueForTag("AdvancedTable", ""), "true", StringComparison.InvariantCultureIgnoreCase)) || RenderSettings.AdvancedTables;
        bool editable = string.Equals(vclass.TaggedValues.ValueForTag("Editable", ""), "true", StringComparison.InvariantCultureIgnoreCase);

        var element = (isAdvancedTable || editable) ? this.RenderDataGridComponent(GC) : this.RenderSimpleTableComponent(GC);
        parentTag.Append(element);

    }

    protected HtmlTag? RenderSimpleTableComponent(GridControl GC)
    {
        ViewModelClass vclass = GC.RenderingReference as ViewModelClass;
        ViewModelColumn gridColumn = GC.ViewModelColumn;

        // The simple table is a div carrying the tk-table attribute directive and the class
        // runtime name as vclassname, wrapping a plain table element.
        HtmlTag tkTable = new HtmlTag("div");
        tkTable.Attr("tk-table", "");

        tkTable.Attr("vclassname", vclass.RuntimeName);

        bool multiselect = string.Equals(vclass.TaggedValues.ValueForTag("Multiselect", ""), "true", StringComparison.InvariantCultureIgnoreCase);
        bool striped = string.Equals(vclass.TaggedValues.ValueForTag("Striped", ""), "true", StringComparison.InvariantCultureIgnoreCase);
        // Seeker result grids are the only ones whose headers are not marked client-sortable;
        // every other class gets the sortable flag.
        bool canSort = !string.Equals(vclass.TaggedValues.ValueForTag("IsSeekerResultGrid", ""), "true", StringComparison.InvariantCultureIgnoreCase);

        if (multiselect) tkTable.Attr("multiselect", "");
        if (striped) tkTable.Attr("striped", "");
        if (canSort) tkTable.Attr("sortable", "");


        TableTag table = new TableTag();

        table.AddClass("n-tk-table__root");
        table.THead.AddClass("n-tk-table__head");

        table.TBody.AddClass("n-tk-table__body");


        TableRowTag headerRow = table.AddHeaderRow();
        headerRow.AddClasses(["n-tk-table__row", "n-tk-table__row--header"]);
        TableRowTag bodyRow = table.AddBodyRow();
        // One template body row is repeated per item. With postfix _0, class OrderLine and root
        // column Lines on Order this reads row_0 in ViewModelRoot.Curr_Order().Lines | orderBy:
        // $parent.OrderLine_OrderColumnName : $parent.OrderLine_OrderColumnReverseState, so the
        // sort column and direction are read from the enclosing scope.
        bodyRow.Attr("ng-repeat", "row" + vclass.NestingLevelPostfix + " in " + this.Get_modelExpressionForColumnWhenGridList(vclass.RootColumn) + " | orderBy: $parent." + vclass.RuntimeName + "_OrderColumnName : $parent." + vclass.RuntimeName + "_OrderColumnReverseState");
        bodyRow.Attr("tk-table-row", "");
        bodyRow.AddClass("n-tk-table__row");

        // Each column is offered to both the header row and the body row, and each helper decides
        // on its own whether that column yields a cell; body cells here are rendered with Styled
        // and editable both false.
        foreach (var vcol in vclass.Columns)
        {
            // 1 HEAD CELL 
            this.CreateTableHeadCell(vclass, vcol, headerRow, canSort);
            // 2. BODY CELL
            this.RenderOneTableCell(vclass, vcol, bodyRow, false, false);
        }
        tkTable.Append(table);
        return tkTable;
    }

    protected HtmlTag? RenderDataGridComponent(GridControl GC)
    {
        HtmlTag tkGrid = new HtmlTag("tk-data-grid");

        return tkGrid;
    }

    // <tr ng-repeat="row_0 in ViewModelRoot.Curr_{{nestingClassName}}().Children | orderBy:{{nestingClassName}}_OrderColumnName:{{nestingClassName}}_OrderColumnReverseState">
    protected TableRowTag CreateTableBodyrowTemplate(TableTag tableTag, ViewModelClass vclass)
    {
        // Appends a new body row to the given table and returns it for the caller to fill with
        // cells; unlike the row built in RenderSimpleTableComponent, the orderBy arguments are
        // read without the $parent prefix.
        TableRowTag bodyRow = tableTag.AddBodyRow();

        bodyRow.Attr("ng-repeat", "row" + vclass.NestingLevelPostfix + " in " + this.Get_modelExpressionForColumnWhenGridList(vclass.RootColumn) + " | orderBy:" + vclass.RuntimeName + "_OrderColumnName :" + vclass.RuntimeName + "_OrderColumnReverseState");
        return bodyRow;
    }

    protected void CreateTableHeadCell(ViewModelClass vclass, ViewModelColumn cell, TableRowTag hr, bool clientSortable)
    {
        string typeMarkCssString = null;
        // The first branch takes data columns only: pick-list sources, detail associations, style
        // and style-class columns (by exact name or _<name> suffix), _ReadOnly flags and actions
        // are kept out, and of those only actions with no rendering column get an empty header
        // below.
        if (!(cell.ColumnUsedForPickList || cell.DetailAssociation != null || cell.IsAction || cell.RuntimeName == this.StyleColumnName || cell.RuntimeName.EndsWith("_" + this.StyleColumnName)
            || cell.RuntimeName == this.StyleClassColumnName || cell.RuntimeName.EndsWith("_" + this.StyleClassColumnName) || cell.RuntimeName.EndsWith("_ReadOnly")))
        {
            //Display
            string presString = cell.PresentationString;
            // With a label-expression column, the header text becomes that column's {{...}}
            // interpolation instead of the static presentation string; the markup form returned
            // through the out parameter is not used.
            var presLabelCol = cell.GetLabelExpressionColumnIfGrid();
            if (presLabelCol != null)
            {
                HtmlTag htmlTag;
                presString = Get_DisplayExpressionForColumn(presLabelCol, out htmlTag);
            }

            var th = hr.Header(presString);
            th.AddClass("n-tk-table__header-cell");
            th.Attr("scope", "col");
            th.Attr("tk-table-header-cell", "");
            th.Attr("vcolname", cell.RuntimeName);
            var expr = this.ViewModelRoot + ".VM_Status." + cell.NameOfStyleColumnInRootHandle();
            // Header visibility follows the column's _Visible status flag, the same flag its body
            // cells use.
            AddShowExpression(cell, th);
            // The nullable wrapper is stripped before the name is taken, so int? gives Int32;
            // without an ObjectType the result type's own name is used.
            if (cell.ExpressionResultType != null && cell.ExpressionResultType.ObjectType != null)
                typeMarkCssString = Eco.Support.TypeSupport.StripNullable(cell.ExpressionResultType.ObjectType).Name;
            else if (cell.ExpressionResultType != null)
                typeMarkCssString = cell.ExpressionResultType.Name;
            // Only Double, Int32 and Decimal mark a header as numeric here.
            if (typeMarkCssString == "Double" || typeMarkCssString == "Int32" || typeMarkCssString == "Decimal") th.Attr("modeltype", "numeric");
        }

        // Actions
        else if (cell.IsAction && cell.GetActionRenderedBy() == null) // View... render empty cell at least..
        {
            // An action column that no other column renders still gets a blank header, so the row
            // keeps a header cell above its button.
            var th = hr.Header();
            th.AddClass("n-tk-table__header-cell");
            th.Attr("modeltype", "action");
            th.Attr("scope", "col");
            th.Attr("tk-table-header-cell", "");
        }
    }

    public void AddColumnHeaderSortingAction(ViewModelColumn vcol, HtmlTag addToTag, bool ColumnClientSortable)
    {
        // Client-sortable headers call orderBy(class, column) on the client; otherwise the same
        // two names are passed to reQuery.
        if (ColumnClientSortable)
            addToTag.Attr("ng-click", "orderBy('" + vcol.ViewModelClass.RuntimeName + "','" + vcol.RuntimeName + "')");
        else
            addToTag.Attr("ng-click", "reQuery('" + vcol.ViewModelClass.RuntimeName + "','" + vcol.RuntimeName + "')");
    }

    protected void AddRenderBy(ViewModelColumn vcol, HtmlTag component)
    {
        // The click script comes from the action column that this column renders, not from vcol
        // itself.
        ViewModelColumn byAC = vcol.GetRendersAction();
        this.AddActionForColumn(byAC, component);
    }

    /// <summary>
    /// Component choice runs as a series of independent ifs in which a later match overwrites an
    /// earlier one: image or file blob, image URL, link, Boolean, pick list, then plain action
    /// button. If none matched, editable rows get a date, time or text field and read-only rows a
    /// display div. The cell then gets a numeric or action modeltype, an optional action link
    /// wrapper, optional row styling, a readonly binding for editable rows and the column's class
    /// binding.
    /// </summary>
    private void RenderOneTableCell(ViewModelClass vclass, ViewModelColumn vcol, TableRowTag rowTemplate, bool Styled, bool editable)
    {


        // The companion column only matters for editable rows; a read-only row never looks up a
        // "_ReadOnly" companion column.
        ViewModelColumn readOnlyStatusColumn = null;
        bool itIsTheReadOnlyColumn = vcol.RuntimeName.EndsWith("_ReadOnly");
        if (editable)
        {
            // The companion is <col>_ReadOnly on the owning display class, e.g. Price_ReadOnly for
            // Price, and it is kept only when its non-nullable result type is bool.
            readOnlyStatusColumn = vcol.OwningDisplayClass.ColumnFromName(vcol.RuntimeName + "_ReadOnly");
            if (readOnlyStatusColumn != null && readOnlyStatusColumn.GetNonNullableResultType() != typeof(bool))
                readOnlyStatusColumn = null;
            itIsTheReadOnlyColumn = vcol.RuntimeName.EndsWith("_ReadOnly");
        }

        // Detail associations, style columns, pick-list sources, actions rendered by another column
        // and "_ReadOnly" flag columns produce no cell; style columns instead style the whole row
        // in the else branch below.
        if (vcol.DetailAssociation == null && vcol.RuntimeName != StyleColumnName && vcol.RuntimeName != StyleClassColumnName && !itIsTheReadOnlyColumn
            && !vcol.ColumnUsedForPickList && !(vcol.IsAction && vcol.GetActionRenderedBy() != null))
        {
            string expressionResultTypeName = null;
            HtmlTag component = null;

            // Same type-name rule as the header cell: the nullable wrapper is stripped, so
            // decimal? yields Decimal.
            if (vcol.ExpressionResultType != null && vcol.ExpressionResultType.ObjectType != null)
            {
                expressionResultTypeName = Eco.Support.TypeSupport.StripNullable(vcol.ExpressionResultType.ObjectType).Name;
            }
            else if (vcol.ExpressionResultType != null)
            {
                expressionResultTypeName = vcol.ExpressionResultType.Name;
            }

            HtmlTag cell = rowTemplate.Cell();
            cell.AddClass("n-tk-table__cell");
            // The cell's visibility is bound to the column's _Visible status flag.
            AddShowExpression(vcol, cell);

            bool componentIsSet = false; // boolean beacuse Combobox Component is plain div!


            // BlobType is read from the column's local or model tagged value; the comparisons
            // below are case-sensitive, so only Image and Blob match.
            var blob = vcol.TaggedValueLocalAndModelInfo(EcoTaggedValues.BlobType.Tag);

            bool BlobDownloadLink = string.Equals(vcol.TaggedValues.ValueForTag("BlobDownloadLink", ""), "true", StringComparison.InvariantCultureIgnoreCase);
            bool IsImageUrl = string.Equals(vcol.TaggedValues.ValueForTag("DataIsImageUrl", ""), "true", StringComparison.InvariantCultureIgnoreCase);
            bool bDataIsLink = string.Equals(vcol.TaggedValues.ValueForTag("DataIsLink", ""), "true", StringComparison.InvariantCultureIgnoreCase);

            if (blob == "Image")
            {
                // Editable, non-static image columns get an upload control whose id adds the
                // repeat index, e.g. Person.Photo.{{$index}}, so each row's control has its own
                // id; otherwise a plain image is shown.
                var uploader =
                    editable && !vcol.IsStatic ?
                     this.CreateImageUploadComponent(vcol, true)
                      .Attr("id", $"{this.GetInputId(vcol)}.{{{{$index}}}}")
                     : this.CreateImageComponent(vcol, true);
                component = uploader;
                componentIsSet = true;
            }
            if (blob == "Blob")
            {
                // Editable, non-static blob columns get a file upload; otherwise a link whose text
                // prefers a FileName column and whose href is the GetVMFile download URL.
                var uploader =
                    editable && !vcol.IsStatic ?
                     this.CreateFileUploadComponent(vcol, true)
                     : component = new LinkTag(this.GetPresentationForFiledownloadConsiderFilenameProperty(vcol), this.GetSourceUrlExpressionForBlob(vcol));
                component = uploader;
                componentIsSet = true;
            }
            // An image URL column replaces any blob choice made above with a plain image.
            if (IsImageUrl)
            {
                component = this.CreateImageComponent(vcol, true);
                componentIsSet = true;
            }
            if (bDataIsLink)
            {
                // The link uses the column's presentation string as its text and points at the
                // column's own value.
                component = new LinkTag(vcol.PresentationString, "{{" + this.Get_modelExpressionForColumn(vcol) + "}}");
                componentIsSet = true;
            }


            // Booleans render as a checkbox unless the Switch tag is true; this replaces any blob,
            // image or link choice made above.
            if (expressionResultTypeName == "Boolean")
            {

                bool isSwitch = string.Equals(vcol.TaggedValues.ValueForTag("Switch", ""), "true", StringComparison.InvariantCultureIgnoreCase);
                component =
                   !isSwitch ? this.CreateCheckboxComponent(vcol, true) : this.CreateSwitchComponent(vcol, true);
                componentIsSet = true;
            }
            // A pick list replaces even the Boolean choice. Editable rows get an md-select whose
            // options repeat over the row's pick-list property, e.g. opt in row_0.CountryList,
            // using each option's VMObjectId as the value and the first detail-association column
            // or tostring as the text.
            if (vcol.ColumnForPickList != null)
            {
                HtmlTag staticPickList;
                if (editable && !vcol.IsStatic)
                {
                    string valueExpressionForPickList = "row" + vclass.NestingLevelPostfix + "." + vcol.ColumnForPickList.RuntimeName;
                    string className = "tostring";
                    if (vcol.ColumnForPickList != null && vcol.ColumnForPickList.DetailAssociation != null && vcol.ColumnForPickList.DetailAssociation.Columns.Count > 0)
                        className = vcol.ColumnForPickList.DetailAssociation.Columns[0].RuntimeName;

                    HtmlTag div = new HtmlTag("md-input-container");
                    HtmlTag ngselect = new HtmlTag("md-select");
                    this.AddModelExpressionForColumn(vcol, ngselect);
                    // The model is written on every change and on blur, with zero debounce for
                    // both, so edits reach the model at once.
                    ngselect.Attr("ng-model-options", "{'updateOn': 'default blur', 'debounce': {'default': 0, 'blur': 0}}");
                    HtmlTag opt = new HtmlTag("md-option");
                    opt.Attr("ng-repeat", "opt in " + valueExpressionForPickList);
                    opt.Attr("ng-value", "opt.VMClassId.VMObjectId");

                    opt.Text("{{opt." + className + "}}");

                    ngselect.Append(opt);
                    // WrapWith places the select inside the container, and the container is kept
                    // as the component so it is what lands in the cell.
                    ngselect.WrapWith(div);
                    staticPickList = div;

                }
                else
                {
                    HtmlTag div = new HtmlTag("div");
                    // Read-only rows show the row's preformatted <col>_ComboboxPresentation value,
                    // e.g. {{row_0.Country_ComboboxPresentation}}.
                    div.Text("{{row" + vclass.NestingLevelPostfix + "." + vcol.RuntimeName + "_ComboboxPresentation}}");
                    staticPickList = div;

                }
                component = staticPickList;
                componentIsSet = true;


            }

            // Simple action column button rendering...
            if (vcol.IsAction && vcol.GetActionRenderedBy() == null && vcol.GetRendersAction() == null)
            {
                // The button caption is the abstract action's runtime name when the column has
                // one, otherwise the column's own runtime name.
                HtmlTag btn = new HtmlTag("button");
                btn.Attr("tk-button", "");
                if (vcol.GetAbstractAction() != null)
                    btn.Text(vcol.GetAbstractAction().RuntimeName);
                else
                    btn.Text(vcol.RuntimeName);

                AddActionForColumn(vcol, btn);
                component = btn;
                componentIsSet = true;
            }

            // Fallback when nothing above matched: editable non-static columns get a date picker,
            // a time picker or a text field by type name (Double, Int32 and every other type share
            // the text field), and read-only ones get a div holding the display interpolation or
            // the HTML markup.
            if (!componentIsSet)
            {
                HtmlTag comp;


                if (editable && !vcol.IsStatic)
                {
                    if (expressionResultTypeName == "DateTime")
                        comp = CreateDatePickerComponent(vcol, true);
                    else if (expressionResultTypeName == "TimeSpan")
                        comp = CreateTimePickerComponent(vcol, true);
                    else if (expressionResultTypeName == "Double")
                        comp = CreateTextfieldComponent(vcol, true);
                    else if (expressionResultTypeName == "Int32")
                        comp = CreateTextfieldComponent(vcol, true);
                    else
                        comp = CreateTextfieldComponent(vcol, true);
                }
                else
                {
                    HtmlTag displayIsMarkup;
                    HtmlTag comp2 = new HtmlTag("div");
                    string s = Get_DisplayExpressionForColumn(vcol, out displayIsMarkup);
                    if (displayIsMarkup != null)
                        comp2.Append(displayIsMarkup);
                    else
                        comp2.Text(s);
                    comp = comp2;
                }

                component = comp;
                componentIsSet = true;
            }

            if (componentIsSet && component != null)
            {
                // Six numeric type names mark the cell as numeric; an action column's modeltype
                // set next takes its place.
                if (expressionResultTypeName == "Double" || expressionResultTypeName == "Int32" ||
                    expressionResultTypeName == "Decimal" || expressionResultTypeName == "Int16" ||
                     expressionResultTypeName == "Int64" || expressionResultTypeName == "Byte")
                {
                    cell.Attr("modeltype", "numeric");
                }

                if (vcol.IsAction)
                {
                    cell.Attr("modeltype", "action");
                }

                // A column that renders another action column becomes clickable: the chosen
                // component is wrapped in an a element that carries that action's ng-click script.
                if (vcol.GetRendersAction() != null)
                {
                    ViewModelColumn theAC = vcol.GetRendersAction();
                    HtmlTag link = new HtmlTag("a");

                    // MAIN RENDERED COMPONENT FIRST
                    this.AddActionForColumn(theAC, link);
                    // then wrap with action Rendering SECOND..
                    component.WrapWith(link);
                }
                ViewModelColumn vcolReadOnly = null;
                ViewModelColumn vcolEnabled = null;
                // RenderSimpleTableComponent passes false for Styled, so this block runs only for
                // callers that pass true.
                if (Styled)
                {
                    vcolReadOnly = vcol.GetExplicitColumnFor_Style();

                    // If the order is changed, then if some should generate scripted hooks then this can look 
                    // different..

                    vcolEnabled = vclass.Columns.Where(sc => sc.RuntimeName == vcol.RuntimeName + "_" + this.StyleClassColumnName).FirstOrDefault();

                    // The column from GetExplicitColumnFor_Style becomes an inline style on the
                    // component when its SkipStyleLogic tag is true, or else an ng-class on the
                    // cell; both are read from the current row.
                    if (vcolReadOnly != null)
                    {
                        {
                            if (vcolReadOnly.TaggedValues.ValueForTagBoolean("SkipStyleLogic", false))
                                component.Attr("ng-attr-style", "{{row" + vclass.NestingLevelPostfix + "." + vcolReadOnly.RuntimeName + "}}");
                            else
                                cell.Attr("ng-class", "row" + vclass.NestingLevelPostfix + "." + vcolReadOnly.RuntimeName);
                        }
                    }

                    // A column named <col>_<StyleClassColumnName>, found by exact name, supplies
                    // the component's ng-class from the row.
                    if (vcolEnabled != null)
                    {
                        {
                            component.Attr("ng-class", "row" + vclass.NestingLevelPostfix + "." + vcolEnabled.RuntimeName);
                        }
                    }


                }

                // Only editable, non-action, non-static cells get a readonly binding. It defaults
                // to the column's flag under ViewModelRoot.VM_Status, and a bool <col>_ReadOnly
                // companion found above switches it to the per-row value, e.g.
                // row_0.Price_ReadOnly.
                if (editable && !vcol.IsAction && !vcol.IsStatic)
                {
                    var readOnlyStatusString = this.ViewModelRoot + ".VM_Status." + vcol.NameOfReadOnlyColumnInRootHandle(); // Default to a field in ViewModelRoot UI context handle
                    if (readOnlyStatusColumn != null)
                        readOnlyStatusString = "row" + vclass.NestingLevelPostfix + "." + readOnlyStatusColumn.RuntimeName; // Use the <columnname>_ReadOnly column in the domain...
                    component.Attr("ng-readonly", readOnlyStatusString);
                }

                // Binds the cell's class to the column's style entry under
                // ViewModelRoot.VM_Status.
                AddClassStyleExpression(vcol, cell);

                cell.Append(component);
            }
        }
        else
        {
            // With postfix _0 the row gets ng-attr-style {{row_0.<StyleColumnName>}} for the style
            // column and ng-class row_0.<StyleClassColumnName> for the class column, so each
            // repeated row is styled from its own data; other excluded columns leave the row
            // unchanged.
            if (vcol.RuntimeName == this.StyleColumnName)
                rowTemplate.Attr("ng-attr-style", "{{row" + vclass.NestingLevelPostfix + "." + this.StyleColumnName + "}}");
            if (vcol.RuntimeName == this.StyleClassColumnName)
                rowTemplate.Attr("ng-class", "row" + vclass.NestingLevelPostfix + "." + this.StyleClassColumnName);
        }


    }
    #endregion

    public override void RendererOfGroupBox(GridControl GC, HtmlTag parentTag)
    {
       
    }


    #region RendeOfOne
    /// <summary>
    /// Renders one form field for a column. The checks run in sequence and a later match replaces
    /// elementTag: static typography, Boolean checkbox or switch, image upload or image display,
    /// byte[] download or upload, image URL, then date or time pickers for non-static columns. If
    /// nothing matched, a textarea is used when PCMinSize is positive and a text field otherwise.
    /// The result then gets click handling, readonly and class bindings and an id, and visibility
    /// goes on the parent tag.
    /// </summary>
    public override void RendererOfSimpleUIFor(GridControl GC, HtmlTag parentTag)
    {
        HtmlTag elementTag = null;

        ViewModelColumn vcol = GC.RenderingReference as ViewModelColumn;

        // The nullable wrapper is stripped, so a DateTime? column compares equal to
        // typeof(DateTime) below.
        Type returnType = Eco.Support.TypeSupport.StripNullable(vcol.ExpressionResultType.ObjectType);
        bool componentIsSet = false;

        // The blob type is lowered, so Image, IMAGE and image all match the comparisons below.
        var blob = vcol.TaggedValueLocalAndModelInfo(EcoTaggedValues.BlobType.Tag).ToLower();
        // Static columns that are not image, SVG, blob or Boolean start as read-only typography;
        // later checks can still replace it.
        if (vcol.IsStatic && blob != "image" && blob != "svg" && blob != "blob" && returnType != typeof(bool))
        {
            elementTag = this.CreateTypographyComponent(vcol);
        }

        if (returnType == typeof(bool))
        {
            bool isSwitch = string.Equals(vcol.TaggedValues.ValueForTag("Switch", ""), "true", StringComparison.InvariantCultureIgnoreCase);
            if (isSwitch)
            {
                elementTag = this.CreateSwitchComponent(vcol, false);
            }
            else
            {
                elementTag = this.CreateCheckboxComponent(vcol, false);
            }

        }

        //Blob
        bool BlobDownloadLink = string.Equals(vcol.TaggedValues.ValueForTag("BlobDownloadLink", ""), "true", StringComparison.InvariantCultureIgnoreCase);

        // Non-static image blobs get an upload control unless BlobDownloadLink is set; static
        // image blobs get a plain image.
        if (blob == "image" && !BlobDownloadLink && !vcol.IsStatic)
        {
            elementTag = this.CreateImageUploadComponent(vcol, false);
        }
        if (blob == "image" && vcol.IsStatic)
        {
            elementTag = this.CreateImageComponent(vcol, false);
        }
        // This test uses the ObjectType without stripping, so only a column typed exactly byte[]
        // enters.
        if (vcol.ExpressionResultType.ObjectType == typeof(byte[]))
        {
            // BlobDownloadLink, or a static column that is not an image, selects the download
            // component; otherwise byte[] columns that are not images get an upload control.
            if (BlobDownloadLink || (vcol.IsStatic && blob != "image"))
            {
                elementTag = this.CreateBlobDownloadComponent(vcol, false);
            }
            else
                if (blob != "image")
                elementTag = this.CreateFileUploadComponent(vcol, false);
        }


        bool IsImageUrl = string.Equals(vcol.TaggedValues.ValueForTag("DataIsImageUrl", ""), "true", StringComparison.InvariantCultureIgnoreCase);
        // An image URL column replaces every choice made above with a plain image.
        if (IsImageUrl)
        {
            elementTag = this.CreateImageComponent(vcol, false);
        }

        // Pickers are used only for non-static columns, so a static DateTime keeps the typography
        // display chosen above.
        if (returnType == typeof(DateTime) && !vcol.IsStatic)
        {
            elementTag = CreateDatePickerComponent(vcol);
        }

        if (returnType == typeof(TimeSpan) && !vcol.IsStatic)
        {
            elementTag = CreateTimePickerComponent(vcol);
        }

        // Fallback: a positive PCMinSize selects a multi-line textarea that receives that size as
        // min-size; zero or less gives a single-line text field.
        if (elementTag == null)
        {
            if (vcol.PCMinSize > 0)
            {
                elementTag = this.CreateTextareaComponent(vcol);
            }
            else
            {
                elementTag = this.CreateTextfieldComponent(vcol);
            }

        }

        //ActionRendering (GetRendersAction) Make elementTag clickable...
        if (elementTag != null)
        {
            if (!componentIsSet)
            {
                if (vcol.GetRendersAction() != null)
                {
                    ViewModelColumn theAC = vcol.GetRendersAction();

                    // The element becomes clickable through ng-click, and role=button with
                    // tabindex 0 lets it take keyboard focus like a button.
                    this.AddActionForColumn(theAC, elementTag);
                    elementTag.Attr("role", "button");
                    elementTag.Attr("tabindex", "0");
                }
            }

        }

        // Immutable expression results are forced to ng-readonly true; the rest bind to the
        // column's _ReadOnly status flag, e.g. ViewModelRoot.VM_Status.Person_Name_ReadOnly.
        if (vcol.ExpressionResultIsImmutable)
            this.AddReadOnlyExpression(vcol, elementTag, true);
        else
            this.AddReadOnlyExpression(vcol, elementTag); // default databinding;

        this.AddClassStyleExpression(vcol, elementTag);
        // The id is <class>.<column>, e.g. Person.Name, matching what the factories write for the
        // same column.
        elementTag.Attr("id", this.GetInputId(vcol));

        parentTag.Append(elementTag);
        // Visibility is set on the parent tag, so the wrapper supplied by the caller is shown or
        // hidden as a whole.
        this.AddShowExpression(vcol, parentTag);
    }
    #endregion

    #region Common
    public override void AddActionForColumn(ViewModelColumn vcol, HtmlTag addToTag)
    {
        // Every ng-click produced through this method takes its script from
        // GetActionClientScriptForActionColumn, so a change there changes all of them.
        string clientScript = GetActionClientScriptForActionColumn(vcol);
        addToTag.Attr("ng-click", clientScript);
    }

    public override HtmlTag AddPlacingContainerListExpression(HtmlTag rootTag, ViewModelClass vclass, bool multiSelect)
    {
        // Repeats the placing container once per item, like the table body row but without
        // ordering; the pc attribute marks the repeated element.
        rootTag.Attr("ng-repeat", "row" + vclass.NestingLevelPostfix + " in " + this.Get_modelExpressionForColumnWhenGridList(vclass.RootColumn));
        rootTag.Attr("pc", "");

        return rootTag;

    }

    public override void AddPlacingContainerStyle(HtmlTag theplacingContainerDiv, ViewModelColumn vcol)
    {

        // The column's current value becomes the container's ng-class, e.g.
        // ViewModelRoot.Curr_Person().Badge for a form class.
        theplacingContainerDiv.Attr("ng-class", Get_modelExpressionForColumn(vcol));

    }

    public override void AddPlacingContainerVisible(HtmlTag theplacingContainerDiv, ViewModelColumn vcol)
    {
        // The container is shown when the column's value is truthy in AngularJS terms.
        theplacingContainerDiv.Attr("ng-show", Get_modelExpressionForColumn(vcol));

    }

    public override void AddPlacingContainerExtras(HtmlTag theplacingContainerDiv, PlacingContainerRuntime placingContainer, ViewModelClass owningvmc)
    {
    }
    #endregion

    #region AngularJS
    /// <summary>
    /// Form classes (not DisplayAsGrid) with an abstract action that is not opted out call
    /// ViewData.Execute with a root class name and the action's UniqifiedName; other form columns
    /// call StreamingViewModelClient.CallServerAction with class and column names. Grid classes
    /// call Execute on the row variable, naming the rendered action column when there is one, e.g.
    /// row_0.Execute('Delete', $event);.
    /// </summary>
    public override string GetActionClientScriptForActionColumn(ViewModelColumn vcol)
    {
        if (!vcol.ViewModelClass.DisplayAsGrid)
        {
            if (vcol.IsAction && vcol.GetAbstractAction() != null && !vcol.ViewModelClass.IsActionIdRefOptedOut(vcol.AbstractActionIdRef))
            {

                Eco.Actions.Runtime.AbstractActionRuntime action = vcol.GetAbstractAction();
                string modelRootName = vcol.ViewModelClass.RuntimeName;

                if (action is Eco.Actions.Runtime.ContextActionRuntime)
                {
                    // For a context action, the root name becomes the runtime name of the
                    // view-model class whose ModelName equals OnlyInThisNesting_Name; if none
                    // matches, FirstOrDefault yields a default pair whose Value is null and the ??
                    // keeps the column's own class name.
                    var rootVMOfNesting = vcol.ViewModel.AllViewModelClasses.Where(vm => vm.Value.ModelName == (action as Eco.Actions.Runtime.ContextActionRuntime).OnlyInThisNesting_Name).FirstOrDefault().Value;
                    modelRootName = rootVMOfNesting?.RuntimeName ?? modelRootName;
                }

                // Example: class Person with an action whose UniqifiedName is Save gives
                // ViewData.Execute('Person','Save', $event).
                return $"ViewData.Execute('{modelRootName}','{action.UniqifiedName}', $event)";
            }
            else
                return "StreamingViewModelClient.CallServerAction('" + vcol.ViewModelClass.RuntimeName + "','" + vcol.RuntimeName + "',$event)";
        }
        else if (vcol.GetRendersAction() != null)
            return "row" + vcol.ViewModelClass.NestingLevelPostfix + ".Execute('" + vcol.GetRendersAction().RuntimeName + "', $event);";
        else
            return "row" + vcol.ViewModelClass.NestingLevelPostfix + ".Execute('" + vcol.RuntimeName + "', $event);";
    }

    public override string GetColumnAsPlainData(ViewModelColumn vcol)
    {
        HtmlTag composite;
        // Returns only the {{...}} interpolation; for HTML or SVG columns this is the empty
        // string, because their markup goes to the out parameter, which is dropped here.
        string s = this.Get_DisplayExpressionForColumn(vcol, out composite);

        return s;
    }
    #endregion

    #region public helpers  
    protected string Get_StatusExpressionForColumn(ViewModelColumn vcol, string statusValueName)
    {
        // Class Person, column Name and status _Visible give
        // ViewModelRoot.VM_Status.Person_Name_Visible; the status name must carry its own leading
        // underscore.
        return string.Format("{0}.VM_Status.{1}_{2}{3}", ViewModelRoot, vcol.ViewModelClass.RuntimeName, vcol.RuntimeName, statusValueName);
    }

    /// <summary>
    /// Produces either the text form {{model filter}} or, for DataIsHtml columns and SVG blobs, a
    /// div that binds raw HTML through ng-bind-html with the rawHtml filter; in the markup case the
    /// returned string is empty and callers must use the out tag.
    /// </summary>
    protected string Get_DisplayExpressionForColumn(ViewModelColumn vcol, out HtmlTag displayIsMarkup)
    {
        displayIsMarkup = null;
        var blob = vcol.TaggedValueLocalAndModelInfo(EcoTaggedValues.BlobType.Tag);
        bool isSvg = blob.ToLower() == "svg";
        bool asHtml = vcol.TaggedValueLocalAndModelInfo("DataIsHtml").ToLower() == "true" || isSvg;
        if (asHtml)
        {
            displayIsMarkup = new HtmlTag("div").Attr("ng-bind-html", this.Get_modelExpressionForColumn(vcol) + " | rawHtml");
            // SVG content also gets the svg100percent class.
            if (isSvg)
                displayIsMarkup.AddClass("svg100percent");
            return "";
        }
        // With StyleRef holding {number:2} in a grid this gives {{row_0.Price| number:2}}; without
        // a format the filter part is empty.
        return "{{" + this.Get_modelExpressionForColumn(vcol) + this.GetDisplayFilter(vcol) + "}}";
    }

    protected string Get_modelExpressionForVMClass(ViewModelColumn vcol)
    {
        // Form classes read the current object, e.g. ViewModelRoot.Curr_Person(); grid classes
        // read the ng-repeat variable, e.g. row_0 for postfix _0, which exists only inside the
        // repeated row.
        if (!vcol.ViewModelClass.DisplayAsGrid)
            return this.ViewModelRoot + ".Curr_" + vcol.ViewModelClass.RuntimeName + "()";
        else
            return "row" + vcol.ViewModelClass.NestingLevelPostfix;

    }

    protected string Get_modelExpressionForColumn(ViewModelColumn vcol)
    {
        return Get_modelExpressionForVMClass(vcol) + "." + vcol.RuntimeName;
    }

    /// <summary>
    /// A format found by GetFormatStringFromStyleRef loses its braces. DateTime columns without a
    /// format get a date filter picked by TypeToPresent, and a DateTime format not starting with
    /// date: is quoted into one, e.g. yyyy-MM-dd gives | date:'yyyy-MM-dd'. Any other non-empty
    /// format is returned as | format; no result type or no format gives the empty string.
    /// </summary>
    protected string GetDisplayFilter(ViewModelColumn c)
    {
        if (c.ExpressionResultType != null)
        {
            Type returnType = Eco.Support.TypeSupport.StripNullable(c.ExpressionResultType.ObjectType);

            string s;
            string format2;
            // StyleRef bold {currency} yields the format {currency}, which is trimmed here to
            // currency.
            if (this.GetFormatStringFromStyleRef(c, out s, out format2, true))
            {
                format2 = format2.Trim(new char[]
                {
            '{',
            '}'
                });
            }
            if (returnType == typeof(DateTime))
            {
                string t = c.TaggedValues.ValueForTag("TypeToPresent", "");
                if (string.IsNullOrEmpty(format2))
                {
                    string text;
                    // TypeToPresent month uses MMMM yyyy, week uses ww yyyy, time uses shortTime
                    // and datetime-local uses short; anything else, including an empty tag, falls
                    // back to shortDate.
                    switch (t)
                    {
                        case "month":
                            text = "date: 'MMMM yyyy'";
                            break;
                        case "week":
                            text = "date: 'ww yyyy'";
                            break;
                        case "time":
                            text = "date: 'shortTime'";
                            break;
                        case "datetime-local":
                            text = "date: 'short'";
                            break;
                        default:
                            text = "date:'shortDate'";
                            break;
                    }
                    format2 = text;
                }
                else
                {
                    // A format that already starts with date: passes through unchanged to the
                    // return below.
                    if (!format2.StartsWith("date:"))
                        return string.Format("| date:'{0}'", format2);
                }
            }
            if (!string.IsNullOrEmpty(format2))
            {
                return "| " + format2;
            }
        }
        return "";
    }
    /// <summary>
    /// The span from the first { to the last }, inclusive, is moved out of style into format;
    /// StyleRef h2 {number:2} gives format {number:2} and style h2 followed by a space. Without
    /// such a span, tagged values are tried in order: StringFormatAngular for Angular, or
    /// StringFormat then StringFormatRazor otherwise, then FormatAttr in both cases. Returns true
    /// only when the format has non-whitespace content.
    /// </summary>
    protected bool GetFormatStringFromStyleRef(ViewModelColumn vcol, out string style, out string format, bool forangularNotRazor)
    {
        style = vcol.StyleRef;
        format = null;
        if (style.Contains("{"))
        {
            int viewStart = style.IndexOf('{');
            int viewEnd = style.LastIndexOf('}');

            // A } that comes before the first {, as in }x{, leaves format null and style
            // unchanged, so the tagged values are tried next.
            if (viewEnd > viewStart)
            {
                format = style.Substring(viewStart, (viewEnd - viewStart) + 1);
                style = style.Remove(viewStart, (viewEnd - viewStart) + 1);
            }
        }
        if (string.IsNullOrEmpty(format))
        {
            if (forangularNotRazor)
                format = vcol.TaggedValues.ValueForTag("StringFormatAngular", "");
            else
            {
                format = vcol.TaggedValues.ValueForTag("StringFormat", "");
                if (string.IsNullOrEmpty(format))
                    format = vcol.TaggedValues.ValueForTag("StringFormatRazor", "");
            }
            if (string.IsNullOrEmpty(format))
                format = vcol.TaggedValues.ValueForTag("FormatAttr", "");
        }
        return !string.IsNullOrWhiteSpace(format);
    }

    public override void AddClassStyleExpression(ViewModelColumn vcol, HtmlTag addToTag)
    {
        // The class binding points at the column's style entry in the root status handle, named by
        // NameOfStyleColumnInRootHandle.
        addToTag.Attr("ng-class", (this.ViewModelRoot + ".VM_Status." + vcol.NameOfStyleColumnInRootHandle()));

    }

    public override void AddShowExpression(ViewModelColumn vcol, HtmlTag addToTag, bool EnableExpression = false)
    {
        string s = "";
        // For form classes with a root column, the flag is guarded by a current-object null check,
        // e.g. (ViewModelRoot.Curr_Person()!=null) && ViewModelRoot.VM_Status.Person_Name_Visible;
        // grid classes and classes without a root column use the flag alone. EnableExpression
        // switches _Visible to _Enabled.
        if (vcol.ViewModelClass.RootColumn != null && !vcol.ViewModelClass.DisplayAsGrid)
        {
            s = "(" + this.ViewModelRoot + ".Curr_" + vcol.ViewModelClass.RuntimeName + "()!=null) && ";
        }

        addToTag.Attr("ng-show", (s + this.Get_StatusExpressionForColumn(vcol, EnableExpression ? "_Enabled" : "_Visible")));
    }

    protected void AddDisableExpression(ViewModelColumn vcol, HtmlTag addToTag, bool forceToReadOnly = false)
    {
        // Three cases: forced disabled; grid action columns with an abstract action negate the
        // per-row <col>_Enabled value, e.g. !row_0.Delete_Enabled; everything else negates the
        // root status flag, e.g. !ViewModelRoot.VM_Status.Person_Save_Enabled.
        if (forceToReadOnly)
            addToTag.Attr("ng-disabled", "true");
        else if (vcol.ViewModelClass.DisplayAsGrid && vcol.IsAction && vcol.GetAbstractAction() != null)
            addToTag.Attr("ng-disabled", "!row" + vcol.ViewModelClass.NestingLevelPostfix + "." + vcol.RuntimeName + "_Enabled");
        else
            addToTag.Attr("ng-disabled", "!" + this.Get_StatusExpressionForColumn(vcol, "_Enabled"));
    }
    protected void AddReadOnlyExpression(ViewModelColumn vcol, HtmlTag addToTag, bool forceToReadOnly = false)
    {
        if (forceToReadOnly)
            addToTag.Attr("ng-readonly", "true");
        else
            addToTag.Attr("ng-readonly", this.Get_StatusExpressionForColumn(vcol, "_ReadOnly"));
    }

    protected void AddModelExpressionForColumn(ViewModelColumn vcol, HtmlTag addToTag, string ngModelExtraForCombos = "")
    {
        string a;
        string b;
        // Only the format is used here and the stripped style string is dropped; a format
        // {uppercase} becomes a suffix after the model expression, e.g. ng-model
        // ViewModelRoot.Curr_Person().Name | uppercase.
        this.GetFormatStringFromStyleRef(vcol, out a, out b, true);
        if (!string.IsNullOrEmpty(b))
            b = " | " + b.Trim('{', '}');

        addToTag.Attr("ng-model", this.Get_modelExpressionForColumn(vcol) + b);
    }

    protected string GetInputId(ViewModelColumn vcol)
    {
        // Element ids follow <class>.<column>; table image uploads add .{{$index}} to keep rows
        // distinct.
        return vcol.ViewModelClass.RuntimeName + "." + vcol.RuntimeName;
    }

    // Properties that has "FileName" column should have file extension and a download link.

    private string GetPresentationForFiledownloadConsiderFilenameProperty(ViewModelColumn c)
    {
        // A class-wide FileName column is preferred over a per-column <col>_FileName column; with
        // neither, the plain presentation string is used.
        string presentationString = c.PresentationString;
        if (c.ViewModelClass.ColumnFromName("FileName") != null)
        {
            HtmlTag htmlTag;
            presentationString = this.Get_DisplayExpressionForColumn(c.ViewModelClass.ColumnFromName("FileName"), out htmlTag);
        }
        else if (c.ViewModelClass.ColumnFromName(c.RuntimeName + "_FileName") != null)
        {
            HtmlTag htmlTag;
            presentationString = this.Get_DisplayExpressionForColumn(c.ViewModelClass.ColumnFromName(c.RuntimeName + "_FileName"), out htmlTag);
        }

        return presentationString;
    }

    protected string GetSourceUrlExpressionForBlob(ViewModelColumn vcol)
    {
        return MvcRazorPartialView.GetWWWFileRoot() + "api/GetVMFile?vmid={{StreamingViewModelClient.VMId()}}&vmclassid={{" + this.Get_modelExpressionForVMClass(vcol) + ".VMClassId.asString}}&col=" + vcol.RuntimeName;
    }

    #endregion

    #region private components

    /// <summary>
    /// The input type comes from the Texttype tag when set; otherwise string or unknown types give
    /// text, double, decimal and float give text with a digit pattern, and every other type gives
    /// number. Inside a table the label is left out.
    /// </summary>
    private HtmlTag CreateTextfieldComponent(ViewModelColumn vcol, bool inTable = false)
    {
        // Check if FieldCaption is set
        ViewModelColumn helperTextColumn = vcol.ViewModelClass.ColumnFromName(vcol.RuntimeName + "_HelperText");
        ViewModelColumn placeholderColumn = vcol.ViewModelClass.ColumnFromName(vcol.RuntimeName + "_Placeholder");

        // Find out if a Texttype has been set since we're using Type to determine inputtype otherwise
        Type returnType = Eco.Support.TypeSupport.StripNullable(vcol.ExpressionResultType.ObjectType);
        // autocomplete is written as on only when the tag is true; otherwise no autocomplete
        // attribute is written.
        bool autoCompleteOverriden = string.Equals(vcol.TaggedValues.ValueForTag("autocomplete", ""), "true", StringComparison.InvariantCultureIgnoreCase);
        string texttype = vcol.TaggedValues.ValueForTag("Texttype", "");
        string inputmode = vcol.TaggedValues.ValueForTag("InputMode", "");
        string type;
        HtmlTag textfield = new HtmlTag("tk-textfield");

        if (!inTable)
        {
            // Set Html Caption
            textfield.Attr("label", vcol.PresentationString);
        }

        // Determine inputType from Attribute
        if (!string.IsNullOrEmpty(texttype))
        {
            type = texttype;
        }
        // If no inputType then infer from .Net type
        else if ((returnType == typeof(string)) || (returnType == null))
        {
            type = "text";
        }
        else if ((returnType == typeof(double)) || (returnType == typeof(decimal)) || (returnType == typeof(float)))
        {
            // Use text (not numeric) to make a difference from decimal comma when 5000.35 in swe
            type = "text";
            // The pattern takes an optional minus, digits and an optional fraction after a dot or
            // comma, so -12.5 and 5000,35 match while 1e3 and 12. do not.
            textfield.Attr("input-pattern", "/^\\-?\\d+((\\.|\\,)\\d+)?$/"); //break on anything but numbers or empty-string
        }
        else type = "number";

        // Apply "autocomplete" attribute if explicitly overridden
        if (autoCompleteOverriden)
        {
            textfield.Attr("autocomplete", "on");
        }

        // Apply "inputmode" if set explicitly in TaggedValue
        if (!string.IsNullOrEmpty(inputmode))
        {
            textfield.Attr("inputmode", inputmode);
        }

        textfield.Attr("type", type);
        if (helperTextColumn != null) textfield.Attr("helpertext", $"{{{{ViewModelRoot.Curr_{vcol.ViewModelClass.RuntimeName}().{vcol.RuntimeName}_HelperText}}}}");
        if (placeholderColumn != null) textfield.Attr("placeholder", $"{{{{ViewModelRoot.Curr_{vcol.ViewModelClass.RuntimeName}().{vcol.RuntimeName}_Placeholder}}}}");

        string icon = vcol.TaggedValues.ValueForTag("Icon", "");
        string iconPosition = vcol.TaggedValues.ValueForTag("IconPosition", "");
        bool iconInInput = string.Equals(vcol.TaggedValues.ValueForTag("IconInInput", ""), "true", StringComparison.InvariantCultureIgnoreCase);

        textfield.Attr("id", this.GetInputId(vcol));


        if (!string.IsNullOrEmpty(icon))
        {
            // An empty IconPosition becomes leading, giving options such as
            // {name:'search',position:'leading'}; only after moves the icon to the end attribute.
            var position = string.IsNullOrEmpty(iconPosition) ? "leading" : iconPosition;
            var iconOpts = $"{{name:'{icon}',position:'{position}'}}";

            if (position == "after")
            {
                textfield.Attr("icon-end", icon);
            }
            else
            {
                textfield.Attr("icon-start", icon);
            }
            // IconInInput true aims the icon at the input control, otherwise at the label.
            if (iconInInput)
            {
                textfield.Attr("icon-target", "control");
            }
            else
            {
                textfield.Attr("icon-target", "label");
            }
            textfield.Attr("icon", iconOpts);
        }

        // The ng-model binding is added last, after the id and icon attributes.
        this.AddModelExpressionForColumn(vcol, textfield, "");
        return textfield;
    }


    private HtmlTag CreateTextareaComponent(ViewModelColumn vcol)
    {
        // Check if FieldCaption is set
        ViewModelColumn helperTextColumn = vcol.ViewModelClass.ColumnFromName(vcol.RuntimeName + "_HelperText");

        // Setup Expressions for resizing functionality
        System.Text.RegularExpressions.Regex resizable = new System.Text.RegularExpressions.Regex(@"(resizable)");
        // resizable anywhere in StyleRef, even inside a longer word, turns on resizing.
        bool resizeable = resizable.Match(vcol.StyleRef).Success;

        HtmlTag textField = new HtmlTag("tk-textarea");

        // min-size passes PCMinSize, which RendererOfSimpleUIFor has already checked to be
        // positive before choosing this component.
        textField.Attr("min-size", vcol.PCMinSize);
        if (!string.IsNullOrEmpty(vcol.PresentationString)) textField.Attr("label", vcol.PresentationString);
        if (helperTextColumn != null) textField.Attr("helpertext", $"{{{{ViewModelRoot.Curr_{vcol.ViewModelClass.RuntimeName}().{vcol.RuntimeName}_HelperText}}}}");
        if (resizeable) textField.Attr("resizable", "");

        this.AddModelExpressionForColumn(vcol, textField, "");

        return textField;
    }

    private HtmlTag CreateCheckboxComponent(ViewModelColumn vcol, bool inTable = false)
    {
        ViewModelColumn helperTextColumn = vcol.ViewModelClass.ColumnFromName(vcol.RuntimeName + "_HelperText");

        HtmlTag checkbox = new HtmlTag("tk-checkbox");

        if (!inTable)
            checkbox.Attr("label", vcol.PresentationString);

        // Both ng-model and ng-checked point at the same column value.
        this.AddModelExpressionForColumn(vcol, checkbox, "");
        checkbox.Attr("ng-checked", this.Get_modelExpressionForColumn(vcol));

        if (helperTextColumn != null) checkbox.Attr("helpertext", $"{{{{ViewModelRoot.Curr_{vcol.ViewModelClass.RuntimeName}().{vcol.RuntimeName}_HelperText}}}}");

        return checkbox;
    }

    private HtmlTag CreateImageComponent(ViewModelColumn vcol, bool inTable = false)
    {

        // Setup Expressions for resizing functionality
        System.Text.RegularExpressions.Regex variant = new System.Text.RegularExpressions.Regex(@"(rounded|circle|square)");
        // Each regex takes the first keyword found in StyleRef; circle xlarge gives variant circle
        // and size xlarge, and with no keyword the attribute is left out.
        System.Text.RegularExpressions.Regex size = new System.Text.RegularExpressions.Regex(@"(xsmall|small|medium|large|xlarge)");

        HtmlTag image = new HtmlTag("tk-image");
        if (!inTable) image.Attr("label", vcol.PresentationString);

        // The image source reads through Curr_<class>() for form classes and through the row
        // variable for grid classes.
        image.Attr("image-src", this.Get_modelExpressionForColumn(vcol));

        System.Text.RegularExpressions.Match variantMatch = variant.Match(vcol.StyleRef);
        if (variantMatch.Success)
        {
            image.Attr("variant", variantMatch.Value);
        }

        System.Text.RegularExpressions.Match sizeMatch = size.Match(vcol.StyleRef);
        if (sizeMatch.Success)
        {
            image.Attr("size", sizeMatch.Value);
        }

        return image;
    }

    private HtmlTag CreateImageUploadComponent(ViewModelColumn vcol, bool inTable = false)
    {
        // Setup expressions
        string modelExpression = $"{Get_modelExpressionForVMClass(vcol)}";

        HtmlTag upload = new HtmlTag("tk-image-upload");
        if (!inTable) upload.Attr("label", vcol.PresentationString);
        upload.Attr("vmclass", vcol.ViewModelClass.RuntimeName);
        upload.Attr("vcolname", vcol.RuntimeName);
        // The image source is computed on the client from the current object or row and the column
        // name, e.g. StreamingViewModelClient.GetExpectedImageUrl(row_0,'Photo').
        upload.Attr("image-src", $"StreamingViewModelClient.GetExpectedImageUrl({modelExpression},'{vcol.RuntimeName}')");

        // Setup Expressions for resizing functionality
        System.Text.RegularExpressions.Regex variant = new System.Text.RegularExpressions.Regex(@"(rounded|circle|square)");
        System.Text.RegularExpressions.Regex size = new System.Text.RegularExpressions.Regex(@"(xsmall|small|medium|large|xlarge)");

        // Variant and size keywords are read from StyleRef the same way as in
        // CreateImageComponent.
        System.Text.RegularExpressions.Match variantMatch = variant.Match(vcol.StyleRef);
        if (variantMatch.Success)
        {
            upload.Attr("variant", variantMatch.Value);
        }

        System.Text.RegularExpressions.Match sizeMatch = size.Match(vcol.StyleRef);
        if (sizeMatch.Success)
        {
            upload.Attr("size", sizeMatch.Value);
        }

        return upload;
    }

    private HtmlTag CreateFileUploadComponent(ViewModelColumn vcol, bool inTable = false)
    {
        // Setup expressions

        string maxSize = vcol.TaggedValues.ValueForTag("MaxFileSizeInBytes", "");
        // Both upload limits are copied verbatim from tagged values; an empty value writes no
        // attribute.
        string accept = vcol.TaggedValues.ValueForTag("AcceptFiles", "");

        HtmlTag upload = new HtmlTag("tk-file-upload");
        if (!inTable) upload.Attr("label", vcol.PresentationString);

        // Apply MaxFileSizeInBytes when set
        if (!string.IsNullOrEmpty(maxSize))
        {
            upload.Attr("maxsize", maxSize);
        }

        // Apply accepted file extensions or types when set
        if (!string.IsNullOrEmpty(accept))
        {
            upload.Attr("accept", accept);

        }


        return upload;
    }

    private HtmlTag CreateSwitchComponent(ViewModelColumn vcol, bool inTable = false)
    {
        // Check if FieldCaption is set
        ViewModelColumn helperTextColumn = vcol.ViewModelClass.ColumnFromName(vcol.RuntimeName + "_HelperText");


        // Built like the checkbox but as tk-switch, with the helper text added before the model
        // binding.
        HtmlTag checkbox = new HtmlTag("tk-switch");

        if (!inTable)
            checkbox.Attr("label", vcol.PresentationString);


        if (helperTextColumn != null) checkbox.Attr("helpertext", $"{{{{ViewModelRoot.Curr_{vcol.ViewModelClass.RuntimeName}().{vcol.RuntimeName}_HelperText}}}}");

        this.AddModelExpressionForColumn(vcol, checkbox, "");
        checkbox.Attr("ng-checked", this.Get_modelExpressionForColumn(vcol));

        return checkbox;
    }
    private HtmlTag CreateDatePickerComponent(ViewModelColumn vcol, bool inTable = false)
    {
        // Check if FieldCaption is set
        ViewModelColumn helperTextColumn = vcol.ViewModelClass.ColumnFromName(vcol.RuntimeName + "_HelperText");

        // Find out if more than "date" need to be picked, if yes check TypeToPresent
        string type = vcol.TaggedValues.ValueForTag("TypeToPresent", "");

        // TypeToPresent, when set, is passed through as the picker type, e.g. month or
        // datetime-local; GetDisplayFilter uses the same tag to pick the display format.
        HtmlTag datepicker = new HtmlTag("tk-datepicker");

        if (!inTable) datepicker.Attr("label", vcol.PresentationString);
        if (helperTextColumn != null) datepicker.Attr("helpertext", $"{{{{ViewModelRoot.Curr_{vcol.ViewModelClass.RuntimeName}().{vcol.RuntimeName}_HelperText}}}}");
        if (!string.IsNullOrEmpty(type)) datepicker.Attr("type", type);
        this.AddModelExpressionForColumn(vcol, datepicker, "");

        return datepicker;
    }

    private HtmlTag CreateTimePickerComponent(ViewModelColumn vcol, bool inTable = false)
    {
        HtmlTag timepicker = new HtmlTag("tk-timepicker");

        if (!inTable) timepicker.Attr("label", vcol.PresentationString);
        this.AddModelExpressionForColumn(vcol, timepicker, "");

        return timepicker;
    }
    private HtmlTag CreateBlobDownloadComponent(ViewModelColumn vcol, bool inTable = false)
    {

        HtmlTag download = new HtmlTag("tk-file-download");
        if (!inTable) download.Attr("label", vcol.PresentationString);
        // The name shown for the file comes from a FileName column when the class has one.
        download.Attr("name", this.GetPresentationForFiledownloadConsiderFilenameProperty(vcol));
        download.Attr("vmclass", vcol.ViewModelClass.RuntimeName);
        download.Attr("vcolname", vcol.RuntimeName);

        return download;
    }

    private HtmlTag CreateFABButtonComponent(ViewModelColumn vcol)
    {

        HtmlTag fab = new HtmlTag("tk-fab");

        // The FAB label can be a live interpolation from a _Presentation column or a
        // label-expression column.
        fab.Attr("label", GetLabelExpressionForColumn(vcol));

        var clientScript = GetActionClientScriptForActionColumn(vcol);
        // The FAB takes its script through on-click rather than ng-click.
        fab.Attr("on-click", clientScript);

        this.AddClassStyleExpression(vcol, fab);
        this.AddShowExpression(vcol, fab);
        return fab;
    }

    private HtmlTag CreateIconComponent(ViewModelColumn vcol)
    {
        HtmlTag icon = new HtmlTag("tk-icon");

        string iconName = vcol.TaggedValues.ValueForTag("Icon", "");
        string position = vcol.TaggedValues.ValueForTag("IconPosition", "");

        // position is written even when IconPosition is empty.
        icon.Attr("position", position);

        icon.Text(iconName);

        return icon;
    }

    /// <summary>
    /// Label precedence: a &lt;col&gt;_Presentation column wins, e.g.
    /// {{ViewModelRoot.Curr_Person().Save_Presentation}}; else a label-expression column's
    /// interpolation; else the static presentation string.
    /// </summary>
    private string GetLabelExpressionForColumn(ViewModelColumn vcol)
    {
        string defaultLabel = vcol.PresentationString;

        // Handle Presentation expression
        ViewModelColumn PresentationLabelCol = vcol.GetLabelExpressionColumnNoneGrid();
        if (PresentationLabelCol != null)
        {
            HtmlTag checkedHtmlContent;
            defaultLabel = Get_DisplayExpressionForColumn(PresentationLabelCol, out checkedHtmlContent);
        }

        // Handle hidden "_Presentation" column
        string labelString;
        if (vcol.ViewModelClass.ColumnFromName(vcol.RuntimeName + "_Presentation") != null)
        {
            labelString = $"{{{{ViewModelRoot.Curr_{vcol.ViewModelClass.RuntimeName}().{vcol.RuntimeName}_Presentation}}}}";
        }
        else
        {
            labelString = defaultLabel;
        }

        return labelString;
    }

    private HtmlTag CreateButtonComponent(ViewModelColumn vcol)
    {
        HtmlTag btn = new HtmlTag("tk-button");

        // The button text is the label expression, so it can change while the view is open.
        btn.Text(this.GetLabelExpressionForColumn(vcol));
        btn.Attr("on-click", this.GetActionClientScriptForActionColumn(vcol));
        // The disabled state comes from AddDisableExpression, so grid action buttons read their
        // per-row enabled value.
        this.AddDisableExpression(vcol, btn);
        this.AddClassStyleExpression(vcol, btn);
        string icon = vcol.TaggedValues.ValueForTag("Icon", "");
        if (!string.IsNullOrEmpty(icon))
        {
            string iconPosition = vcol.TaggedValues.ValueForTag("IconPosition", "");
            if (iconPosition == "after")
            {
                btn.Attr("icon-end", icon);
            }
            else
            {
                btn.Attr("icon-start", icon);
            }
        }

        // A null StyleRef writes no variant. Otherwise contained is set unless text or outlined
        // occurs anywhere in StyleRef, so a StyleRef of outlined leaves the variant attribute off.
        if (vcol.StyleRef != null)
        {
            System.Text.RegularExpressions.Regex rx = new System.Text.RegularExpressions.Regex(@"text|outlined", System.Text.RegularExpressions.RegexOptions.Compiled);

            var variantMatch = rx.IsMatch(vcol.StyleRef);
            if (!variantMatch)
            {
                btn.Attr("variant", "contained");
            }
        }

        return btn;
    }

    private HtmlTag CreateComboboxComponent(ViewModelColumn vcol, bool inTable = false)
    {
        // This combobox carries only readonly and class bindings, and the label is set only when
        // inTable is true.
        HtmlTag combobox = new HtmlTag("tk-select");

        if (inTable)
            combobox.Attr("label", vcol.PresentationString);

        this.AddReadOnlyExpression(vcol, combobox);
        this.AddClassStyleExpression(vcol, combobox);

        return combobox;
    }

    /// <summary>
    /// Builds a read-only display: a tk-typography wrapper with an optional label and a value
    /// element. The label prefers a label-expression column's interpolation over the presentation
    /// string and is left out when empty.
    /// </summary>
    private HtmlTag CreateTypographyComponent(ViewModelColumn vcol)
    {
        // Create wrapper div
        HtmlTag wrapper = new HtmlTag("tk-typography");

        // Check if we have a separate expression for label
        string labelString = vcol.PresentationString;
        var tempvcol = vcol.GetLabelExpressionColumnNoneGrid();
        if (tempvcol != null)
        {
            HtmlTag checkedHtmlContent;
            labelString = this.Get_DisplayExpressionForColumn(tempvcol, out checkedHtmlContent);
        }
        // Create label & set presentation
        if (!string.IsNullOrEmpty(labelString))
        {
            HtmlTag label = new HtmlTag("label");
            label.Text(labelString);
            wrapper.Append(label);
        }
        // Then the value
        HtmlTag element = new HtmlTag("div");
        HtmlTag displayIsMarkup;
        string s = this.Get_DisplayExpressionForColumn(vcol, out displayIsMarkup);
        HtmlTag append;
        if (displayIsMarkup != null)
        {
            append = element.Append(displayIsMarkup);
        }
        else
            append = element.Text(s);

        // The tag name comes from the first h1 to h6 token in StyleRef, e.g. bold h2 gives h2; the
        // token is ignored when StyleRefExpression is set, and without one the element becomes p.
        Regex regex = new Regex(@"\s?h[1-6]\s?");
        var variantMatch = regex.Match(string.IsNullOrEmpty(vcol.StyleRefExpression) ? vcol.StyleRef : "");
        // Apply text rendering
        if (variantMatch.Success)
            element.TagName(variantMatch.Value.Trim().ToLower());
        else element.TagName("p"); // when no heading tag still make it a paragraph 

        // The value element and the wrapper get the same class binding.
        this.AddClassStyleExpression(vcol, element);
        this.AddClassStyleExpression(vcol, wrapper);

        wrapper.Append(element);

        return wrapper;
    }
    /// <summary>
    /// Builds a display div like the value part of CreateTypographyComponent, but keeps div when no
    /// heading token is found, binds visibility and records the stripped type name as modeltype,
    /// e.g. Decimal for decimal?.
    /// </summary>
    private HtmlTag GetDisplayHtmlForColumn(ViewModelColumn vcol)
    {
        var cell = new HtmlTag("div");
        HtmlTag displayIsMarkup;
        var s = this.Get_DisplayExpressionForColumn(vcol, out displayIsMarkup);
        HtmlTag append;
        if (displayIsMarkup != null)
            append = cell.Append(displayIsMarkup);
        else
            append = cell.Text(s);

        #region styling cell
        Regex regex = new Regex(@"\s?h[1-6]\s?");
        var variantMatch = regex.Match(string.IsNullOrEmpty(vcol.StyleRefExpression) ? vcol.StyleRef : "");

        // Apply text rendering
        if (variantMatch.Success) cell.TagName(variantMatch.Value.Trim().ToLower());

        string s1 = "";
        if (vcol.ExpressionResultType != null && vcol.ExpressionResultType.ObjectType != null)
            s1 = Eco.Support.TypeSupport.StripNullable(vcol.ExpressionResultType.ObjectType).Name;

        // modeltype goes on the tag returned by Append or Text; it is empty when the column has no
        // CLR type.
        append.Attr("modeltype", s1);
        this.AddClassStyleExpression(vcol, cell);
        this.AddShowExpression(vcol, cell);
        #endregion

        return cell;
    }
    #endregion
}
