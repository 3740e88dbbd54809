/*
 * Builds, for each view-model column, class or action, a custom element such as tk-textfield,
 * tk-button, tk-data-grid or tk-image, whose attributes carry binding metadata rather than
 * executable expressions. Each overridden renderer picks an element, decorates it through
 * AddBlazorBindInfoTagsToTag with the column name, owning class, grid position, spans, icon
 * settings and the tagged values, then adds the element's tag name as a class on the parent tag
 * and appends it there. RendererOfGridFor reuses the single-column renderers for every grid column
 * through a 1-by-1 GridControl. RendererOfInplacePopup wraps content already present in the parent
 * tag inside the action element. Several expression hooks return an empty string or add nothing,
 * so the output relies on these attributes.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using HtmlTags;
using Eco.BootstrapLayout;
using System.Web;
using Eco.Support;
using Eco.ViewModel.Runtime;
using Eco.UmlRt;
using Eco.Handles;
using Eco.Services;

using Eco.Actions.Runtime;
using Eco.ObjectRepresentation;

namespace Eco.MVC
{
    /// <summary>
    /// This renderer targets the client side part (HTML, CSS, TypeScript) of an Eco Blazor MVC app.
    /// </summary>
    public class BlazorClientMetaRenderer : WebControlRenderer
    {

        #region Methods area.

        /// <summary>
        /// Prefix of the client expression built by Get_modelExpressionForVMClass for classes not
        /// shown as a grid.
        /// </summary>
        protected string ViewModelRoot;
        protected string StyleColumnName;
        protected string StyleClassColumnName;
        /// <summary>
        /// Constructor that takes nothing.
        /// </summary>
        public BlazorClientMetaRenderer()
            : base()
        {
            // Default names; a subclass can reassign these in its own constructor after base() has
            // run.
            ViewModelRoot = "ViewModelRoot";
            StyleColumnName = "Style";
            StyleClassColumnName = "CssClass";
        }


        /// <summary>
        /// Override this method to finalize the rendered HTML in any way your renderer demands
        /// for example wrap the complete HTML using this methods code
        /// <para>
        /// This method finalizes the UI by overriding the base method and adding custom logic.</para>
        /// </summary>

        public override void FinalizeUI(Eco.ViewModel.Runtime.ViewModel vm, StringBuilder completeHTML)
        {
            // Adds nothing of its own, so the finished HTML is whatever the base class produces.
            base.FinalizeUI(vm, completeHTML);

        }

        /// <summary>
        /// Called at renderingtime to create the UI for an action
        /// <para>
        /// This method renders an action control in the grid HTML.</para>
        /// </summary>

        public override void RendererOfAction(GridControl GC, HtmlTag parentTag)
        {
            // Passing false makes a column flagged IsInPlacePopup return without output here,
            // because RendererOfInplacePopup renders that column itself with the flag set to true.
            InternalRendererOfAction(GC, parentTag, false);
        }

        /// <summary>     Internals of the renderer of actions. <para> This method internally renders the action control.</para>
        /// </summary>
        /// <param name="GC">         The GC.</param>
        /// <param name="parentTag">  The parent tag.</param>
        /// <param name="thisIsTheCompleteInplacePopup">  A flag indicating whether this is the complete inplace popup.</param>
        void InternalRendererOfAction(GridControl GC, HtmlTag parentTag, bool thisIsTheCompleteInplacePopup)
        {
            ViewModelColumn vcol = null;
            // RenderingReference is an ActionRenderInfo when the call comes through the inplace
            // popup, and otherwise the ViewModelColumn itself; either way only the column is used
            // below.
            var ur = GC.RenderingReference as ActionRenderInfo;
            if (ur != null) //Inplace popup has rendered this since it should render as an action as well
            {
                vcol = ur.column;
                var action = ur.action;
            }
            else
                //This an action from the normal rendering
                vcol = GC.RenderingReference as ViewModelColumn;

            // If you're rendering yourself as placingcontainer you do not get rendered in the tree
            if (thisIsTheCompleteInplacePopup == false && vcol.IsInPlacePopup)
                return;

            // An action column that reports another column as its renderer gets no element of its
            // own here.
            if (vcol.GetActionRenderedBy() != null)
                return;

            HtmlTag component = null;
            // The "Fab" tagged value must equal "True" ignoring case; a missing tag yields "" and
            // so a normal button. A FAB gets a tk-icon child built from the Icon and IconPosition
            // tagged values.
            bool fab = String.Equals(vcol.TaggedValues.ValueForTag("Fab", ""), bool.TrueString,
                StringComparison.InvariantCultureIgnoreCase);
            if (fab)
            {
                HtmlTag icon = CreateIconComponent(vcol);
                component = CreateFABButtonComponent(vcol);
                component.Append(icon);
            }
            else
            {
                component = CreateButtonComponent(vcol);
            }

            var iconBtn =
                String.Equals(vcol.TaggedValues.ValueForTag("IconButton", ""), bool.TrueString,
                StringComparison.InvariantCultureIgnoreCase);
            // Always written, as true or false, so the client can read it without checking for its
            // presence.
            component.Attr("IsIconButton", iconBtn);

            // Only the first seeker action of a seeker view model is marked, and only while the
            // view model has no DoNotSearchOnEnter tagged value; the tag's presence alone turns it
            // off, whatever its value.
            if (vcol.ViewModel.IsSeeker() && vcol.ViewModel.GetFirstSeekerAction() == vcol && vcol.ViewModel.TaggedValues.GetItemByTag("DoNotSearchOnEnter") == null)
                component.Attr("IsSeekerAction", true);

            // Names the abstract action by its uniqified name when the column has one.
            var aa = vcol.GetAbstractAction();
            if (aa != null)
                component.Attr("AbstractAction", aa.UniqifiedName);

            // Every renderer in this class adds the created element's tag name, for example
            // "tk-button", as a CSS class on the parent before appending the element.
            parentTag.AddClass(component.TagName());
            parentTag.Append(component);
        }

        public override void RendererOfInplacePopup(GridControl GC, HtmlTag parentTag)
        {
            // The action is first rendered into a throwaway "temp" tag, with the popup flag set so
            // the IsInPlacePopup early return is skipped; because the column is an inplace popup,
            // the element created there is tk-inplacepopup.
            var dummyParentTag = new HtmlTag("temp");
            InternalRendererOfAction(GC, dummyParentTag, true);

            // The parent is expected to already hold the popup content as its first child. It must
            // be captured before Children.Clear below, which only detaches it from the parent.
            var firstChild = parentTag.FirstChild();

            // The content's own first child loses the "hidden" class and its inline style so that
            // it is visible once shown inside the popup.
            if (firstChild.FirstChild().HasClass("hidden"))
                firstChild.FirstChild().RemoveClass("hidden");

            if (firstChild.FirstChild().HasAttr("style"))
                firstChild.FirstChild().RemoveAttr("style");

            parentTag.Children.Clear();

            // Result: parent > tk-inplacepopup (with its bind-info attributes) > inplacepopup >
            // original content.
            var componentShadow = new HtmlTag("inplacepopup");
            componentShadow.Append(firstChild);

            var component = dummyParentTag.FirstChild();
            component.Append(componentShadow);
            parentTag.AddClass(component.TagName());
            parentTag.Append(component);
        }

        /// <summary>
        /// Emits one taggedvalues child holding a taggedvalue element per entry, with tag and value
        /// attributes. An empty collection still appends an empty taggedvalues element.
        /// </summary>
        private void AddTvs(HtmlTag owner, ITaggedValueCollection tvlist)
        {
            var tvs = new HtmlTag("taggedvalues");
            foreach (var tv in tvlist)
            {
                var tvitem = new HtmlTag("taggedvalue");
                tvitem.Attr("tag", tv.Tag);
                tvitem.Attr("value", tv.Value);
                tvs.Append(tvitem);
            }
            owner.Append(tvs);
        }

        /// <summary>
        /// Called at renderingtime to create the UI for a combobox
        /// <para>
        /// This method renders a combox for a combobox control.</para>
        /// </summary>

        public override void RendererOfCombobox(GridControl GC, HtmlTag parentTag)
        {
            ViewModelColumn vcol = GC.RenderingReference as ViewModelColumn;
            string iconTxt = vcol.TaggedValues.ValueForTag("Icon", "");
            string iconPosition = vcol.TaggedValues.ValueForTag("IconPosition", "");

            // Picklist columns become tk-select; AddBlazorBindInfoTagsToTag adds the
            // BindInfoPicklist and BindInfoPicklistItemPres attributes that name the option
            // source.
            var dropList = new HtmlTag("tk-select");

            AddBlazorBindInfoTagsToTag(dropList, vcol);
            // The override in this class adds nothing; a subclass override takes effect here.
            AddClassStyleExpression(vcol, dropList);

            // A label attribute is added, besides StaticLabel, only when a presentation string
            // exists and PresentationStringColSpan is positive.
            if (vcol.PresentationString != null && vcol.PresentationStringColSpan > 0)
                dropList.Attr("label", vcol.PresentationString);

            parentTag.AddClass(dropList.TagName());
            parentTag.Append(dropList);
        }

        /// <summary>
        /// Called at renderingtime to create the UI for a grid
        /// <para>
        /// This method renders the HTML for a grid control.</para>
        /// </summary>

        public override void RendererOfGridFor(GridControl GC, HtmlTag parentTag)
        {
            // RenderingReference is the view-model class shown as a grid; GC.ViewModelColumn is
            // the column that nests it.
            var vmc = GC.RenderingReference as ViewModelClass;
            parentTag.AddClass(CSSControlType.ctGrid.ToString());
            parentTag.AddClass(BEM_BlockName[CSSControlType.ctGrid]);

            // Compares the grid's bottom edge, YPos + RowSpan, with the view model's row count.
            // Example: YPos 2, RowSpan 3 gives 5; with RowCount 8 the grid is ctGridMidAirY, with
            // RowCount 5 it is ctGridYBottom. The two classes exclude each other.
            if (vmc.RootColumn.RowSpan + vmc.RootColumn.YPos < vmc.ViewModel.RowCount)
            {
                parentTag.AddClass(CSSControlType.ctGridMidAirY.ToString());
            }
            if (vmc.RootColumn.RowSpan + vmc.RootColumn.YPos == vmc.ViewModel.RowCount)
            {
                parentTag.AddClass("ctGridYBottom");
            }
            // full-height only when the root column spans every row and is not placed inside a
            // placing container.
            if (vmc.RootColumn.RowSpan == vmc.ViewModel.RowCount && vmc.RootColumn.PlacingContainer == null)
            {
                parentTag.AddClass("full-height");
            }

            var gridHtml = new HtmlTag("tk-data-grid");

            // Binding info comes from the nesting column, while the tagged values listed come from
            // the displayed class.
            AddBlazorBindInfoTagsToTag(gridHtml, GC.ViewModelColumn);
            AddTvs(gridHtml, vmc.TaggedValues);

            // The Editable flag is read from the detail association's tagged values, "True"
            // ignoring case, and is always written.
            var editable = String.Equals(GC.ViewModelColumn.DetailAssociation.TaggedValues.ValueForTag("Editable", ""), bool.TrueString, StringComparison.InvariantCultureIgnoreCase);
            gridHtml.Attr("Editable", editable);

            var columnsHtml = new HtmlTag("columns");
            gridHtml.Append(columnsHtml);

            // Columns whose action another column renders are skipped, as are nested associations
            // and columns that only serve a picklist; each remaining column becomes one column
            // element.
            foreach (var vcol in GC.ViewModelColumn.DetailAssociation.Columns)
            {
                if (vcol.GetActionRenderedBy() != null)

                {
                }
                else if (vcol.DetailAssociation == null && !vcol.ColumnUsedForPickList)
                {
                    var column = new HtmlTag("column");
                    column.Attr("ColSpanWhenInGrid", vcol.ColSpanWhenInGrid.ToString());

                    var dynamicLabelExpCol = vcol.GetLabelExpressionColumnIfGrid();
                    if (dynamicLabelExpCol != null)
                    {
                        column.Attr("DynamicColumnHeader", dynamicLabelExpCol.RuntimeName);
                    }
                    // Written as lowercase "true" or "false".
                    column.Attr("NotVisible", vcol.NotVisible.ToString().ToLower());
                    
                    // A 1-by-1 GridControl around this column lets the same renderers used for
                    // form layout fill the grid cell.
                    var gcForCol = new GridControl("", vcol, vcol, new Rectangle(0, 0, 1, 1), true);

                    // Dispatch order: picklist columns become tk-select, then actions, then every
                    // other value; each renderer appends its element to the column element and
                    // adds its tag name as a class on it.
                    if (vcol.ColumnForPickList != null) //combobox
                    {
                        RendererOfCombobox(gcForCol, column);
                    }
                    else if(vcol.IsAction) RendererOfAction(gcForCol, column);
                    else
                        RendererOfSimpleUIFor(gcForCol, column);

                    columnsHtml.Append(column);

                }
            }

            parentTag.AddClass(gridHtml.TagName());
            parentTag.Append(gridHtml);
        }

        /// <summary>
        /// Looks up the action this column renders and attaches it through AddActionForColumn.
        /// </summary>
        protected void AddRenderBy(ViewModelColumn vcol, HtmlTag component)
        {
            var vcol2 = vcol.GetRendersAction();
            AddActionForColumn(vcol2, component);
        }


        /// <summary>
        /// Writes nothing, so a group box contributes no element of its own to the parent tag.
        /// </summary>
        public override void RendererOfGroupBox(GridControl GC, HtmlTag parentTag)
        {
        }


        public override void RenderedOfRecursePoint(GridControl GC, HtmlTag parentTag)
        {
            var vmc = GC.RenderingReference as ViewModelClass;
            var vcol = GC.ViewModelColumn;
            // RecurseTarget takes the column's "Recurse" tagged value, and Recurse is always true.
            var result = new HtmlTag("tk-recursepoint");

            result.Attr("Recurse", true);
            result.Attr("RecurseTarget", vcol.TaggedValues.ValueForTag("Recurse"));
            AddBlazorBindInfoTagsToTag(result, vcol);

            parentTag.Append(result);

        }
        /// <summary>
        /// Called at renderingtime to create the UI for a column
        /// <para>
        /// This method renders the HTML for a simple UI control.</para>
        /// </summary>

        public override void RendererOfSimpleUIFor(GridControl GC, HtmlTag parentTag)
        {
            HtmlTag component = null;
            ViewModelColumn vcol = GC.RenderingReference as ViewModelColumn;

            // Falls back to string when the column has no result type, so such a column reaches
            // the textfield branch.
            var colType = typeof(string);
            // Have to do this since vcol.ExpressionResultType could be null in some instances (If column does not have a value).
            if (vcol.ExpressionResultType != null)
                colType = vcol.ExpressionResultType.ObjectType.StripNullable();

            bool actionRenderedBy = false;
            // Lowercased so that "Image", "SVG" and similar casings match the comparisons below.
            string isBlobType = vcol.TaggedValueLocalAndModelInfo(EcoTaggedValues.BlobType.Tag).ToLower();
            // The following ifs run in sequence and a later match replaces the component chosen
            // earlier, so their order sets precedence. Static non-blob, non-bool values start out
            // as typography; bool is excluded so a static bool still gets a checkbox or switch.
            if (vcol.IsStatic && isBlobType != "image" && isBlobType != "svg" && isBlobType != "blob" && colType != typeof(bool))
            {
                component = CreateTypographyComponent(vcol);
            }

            // Bool columns become tk-switch when the "Switch" tagged value is "True" ignoring
            // case, otherwise tk-checkbox, whether static or not.
            if (colType == typeof(bool))
            {
                bool isSwitch =
                    String.Equals(vcol.TaggedValues.ValueForTag("Switch", ""), bool.TrueString,
                    StringComparison.InvariantCultureIgnoreCase);
                if (isSwitch)
                {
                    component = CreateSwitchComponent(vcol);
                }
                else
                {
                    component = CreateCheckboxComponent(vcol);
                }
            }

            bool isBlobDownloadLink =
                String.Equals(vcol.TaggedValues.ValueForTag("BlobDownloadLink", ""), bool.TrueString,
                StringComparison.InvariantCultureIgnoreCase);

            // Example: a static byte[] image skips this branch, gets tk-image on the next one, and
            // keeps it in the byte[] block because neither of its conditions holds for a static
            // image without a download link.
            if (isBlobType == "image" && !isBlobDownloadLink && !vcol.IsStatic)
            {
                component = CreateImageUploadComponent(vcol);
            }

            if (isBlobType == "image" && vcol.IsStatic)
            {
                component = CreateImageComponent(vcol);
            }

            if (isBlobType == "svg" && !isBlobDownloadLink)
            {
            }

            // Byte arrays get a download element when BlobDownloadLink is set or the column is
            // static and not an image; editable non-image blobs get tk-file-upload, and editable
            // images keep the upload element chosen above.
            if (colType == typeof(byte[]))
            {
                if ((isBlobDownloadLink) || (vcol.IsStatic && isBlobType != "image"))
                {
                    component = CreateBlobDownloadComponent(vcol);
                }
                else if (isBlobType != "image")
                {
                    component = CreateFileUploadComponent(vcol);
                }
            }

            // Unlike the other flags this one compares with the current culture.
            bool isDataIsLink =
                String.Equals(vcol.TaggedValues.ValueForTag("DataIsLink", ""), bool.TrueString,
                StringComparison.CurrentCultureIgnoreCase);
            if (isDataIsLink)
            {
            }

            bool isDataIsImageUrl =
                String.Equals(vcol.TaggedValues.ValueForTag("DataIsImageUrl", ""), bool.TrueString,
                StringComparison.InvariantCultureIgnoreCase);
            // An image URL flag replaces any component chosen above with tk-image.
            if (isDataIsImageUrl)
            {
                component = CreateImageComponent(vcol);
            }

            // Only editable DateTime and TimeSpan columns get pickers; static ones stay
            // typography.
            if (colType == typeof(DateTime) && !vcol.IsStatic)
            {
                component = CreateDatePickerComponent(vcol);
            }

            if (colType == typeof(TimeSpan) && !vcol.IsStatic)
            {
                component = CreateTimePickerComponent(vcol);
            }

            if (component == null)
            {
                // A positive minimum height in Y or more than one row selects a multi-line
                // tk-textarea; otherwise a single-line textfield typed by colType.
                if (vcol.GetPCMinSizeInYDirection() > 0 || vcol.RowSpan > 1)
                {
                    component = CreateTextareaComponent(vcol);
                }
                else
                {
                    component = CreateTextfieldComponent(vcol, colType);
                }
            }

            if (component != null)
            {
                // A column that renders an action also gets role="button" and tabindex="0", so the
                // element is announced as a button and can take keyboard focus.
                if (!actionRenderedBy && vcol.GetRendersAction() != null)
                {
                    var cl = vcol.GetRendersAction();
                    AddActionForColumn(cl, component);
                    component.Attr("role", "button");
                    component.Attr("tabindex", "0");

                }
            }

            // Immutable results pass the force flag; both calls add nothing in this class and take
            // effect only through a subclass.
            if (vcol.ExpressionResultIsImmutable)
                AddReadOnlyExpression(vcol, component, true);
            else
                AddReadOnlyExpression(vcol, component);

            AddClassStyleExpression(vcol, component);

            // The same "ClassName.ColumnName" id that AddBlazorBindInfoTagsToTag writes.
            component.Attr("id", GetInputId(vcol));

            parentTag.AddClass(component.TagName());
            parentTag.Append(component);
        }


        /// <summary>
        /// Adds the "action" expression to a control
        /// <para>
        /// This method adds an action to a column in the HTML.</para>
        /// </summary>

        public override void AddActionForColumn(ViewModelColumn vcol, HtmlTag addToTag)
        {
            // The script comes from GetActionClientScriptForActionColumn, which returns "" in this
            // class, so the attribute is empty unless a subclass overrides it.
            var act = GetActionClientScriptForActionColumn(vcol);
            addToTag.Attr("ng-click", act);
        }

        /// <summary>
        /// Names the root column's owning display class and the root column itself, then returns
        /// the same tag so calls can be chained.
        /// </summary>
        public override HtmlTag AddPlacingContainerListExpression(HtmlTag rootTag, ViewModelClass vclass, bool multiSelect)
        {
            rootTag.Attr("PlacingContainerListViewRootVMClass", vclass.RootColumn.OwningDisplayClass.RuntimeName);
            rootTag.Attr("PlacingContainerListViewRootVMColumn", vclass.RootColumn.RuntimeName);
            return rootTag;
        }

        /// <summary>
        /// Names the column whose value supplies the placing container's style.
        /// </summary>
        public override void AddPlacingContainerStyle(HtmlTag theplacingContainerDiv, ViewModelColumn vcol)
        {
            theplacingContainerDiv.Attr("PCStyleColumn", vcol.RuntimeName);
        }
        /// <summary>
        /// Names the column whose value decides the placing container's visibility.
        /// </summary>
        public override void AddPlacingContainerVisible(HtmlTag theplacingContainerDiv, ViewModelColumn vcol)
        {
            theplacingContainerDiv.Attr("PCVisibleColumn", vcol.RuntimeName);
        }
        public override void AddPlacingContainerExtras(HtmlTag theplacingContainerDiv, PlacingContainerRuntime placingContainer, ViewModelClass owningvmc)
        {
            var tvs = new HtmlTag("taggedvalues");
            foreach (var tv in placingContainer.TaggedValues)
            {
                // Each tagged value of the placing container is written as an attribute on the
                // container, with the tag as attribute name.
                theplacingContainerDiv.Attr(tv.Tag, tv.Value);
                // copy over all tagged values as attribs
            }
        }

        public override string GetActionClientScriptForActionColumn(ViewModelColumn vcol)
        {
            return "";
        }
        public override string GetColumnAsPlainData(ViewModelColumn vcol)
        {
            return "";
        }

        protected string Get_StatusExpressionForColumn(ViewModelColumn vcol, string statusValueName)
        {
            return "";
        }
        /// <summary>
        /// For columns marked DataIsHtml "true", or SVG blobs, it hands back a div with an
        /// ng-bind-html attribute, plus the svg100percent class for SVG; otherwise the out tag is
        /// null. The returned string is "" in every branch.
        /// </summary>
        protected string Get_DisplayExpressionForColumn(ViewModelColumn vcol, out HtmlTag displayIsMarkup)
        {
            displayIsMarkup = null;
            bool isSVGType = vcol.TaggedValueLocalAndModelInfo(EcoTaggedValues.BlobType.Tag).ToLower() == "svg";
            if (vcol.TaggedValueLocalAndModelInfo("DataIsHtml").ToLower() == "true" | isSVGType)
            {
                displayIsMarkup = new HtmlTag("div")
                    .Attr("ng-bind-html", " | rawHtml");
                if (isSVGType)
                    displayIsMarkup.AddClass("svg100percent");
                return "";
            }

            else
                return "";
        }
        protected string Get_modelExpressionForVMClass(ViewModelColumn vcol)
        {

            // Example: a class named Customer yields "ViewModelRoot.Curr_Customer()"; a class
            // shown as a grid yields "row", the per-row variable.
            if (!vcol.ViewModelClass.DisplayAsGrid)
                return ViewModelRoot + ".Curr_" + vcol.ViewModelClass.RuntimeName + "()";
            else
                return "row";
        }

        public override void AddClassStyleExpression(ViewModelColumn vcol, HtmlTag addToTag)
        {
        }

        public override void AddShowExpression(ViewModelColumn vcol, HtmlTag addToTag, bool EnableExpression = false)
        {
        }

        protected void AddDisableExpression(ViewModelColumn vcol, HtmlTag addToTag, bool forceToReadOnly = false)
        {
        }
        protected void AddReadOnlyExpression(ViewModelColumn vcol, HtmlTag addToTag, bool forceToReadOnly = false)
        {
        }

        protected void AddModelExpressionForColumn(ViewModelColumn vcol, HtmlTag addToTag, string ngModelExtraForCombos = "")
        {
        }

        /// <summary>
        /// Our ecoview column id will be ngmodelname + "." + ngmodelcolumnname
        /// </summary>
        /// <param name="vcol">the column to get id for</param>
        /// <returns></returns>
        protected string GetInputId(ViewModelColumn vcol)
        {
            // Example: column Name in class Customer gives "Customer.Name".
            return vcol.ViewModelClass.RuntimeName + "." + vcol.RuntimeName;
        }

        private string GetPresentationForFiledownloadConsiderFilenameProperty(ViewModelColumn c)
        {
            // Starts from the presentation string and switches to the display expression of a
            // "FileName" column of the same class, or else of a "<column>_FileName" column, when
            // one exists.
            string display = c.PresentationString;
            HtmlTag displayIsMarkup;

            if (c.ViewModelClass.ColumnFromName("FileName") != null)
            {
                display = Get_DisplayExpressionForColumn(c.ViewModelClass.ColumnFromName("FileName"), out displayIsMarkup);
            }
            else if (c.ViewModelClass.ColumnFromName(c.RuntimeName + "_FileName") != null)
            {
                display = Get_DisplayExpressionForColumn(c.ViewModelClass.ColumnFromName(c.RuntimeName + "_FileName"), out displayIsMarkup);
            }
            return display;
        }

        private HtmlTag CreateTextfieldComponent(ViewModelColumn vcol, Type vcolType)
        {
            string texttype = vcol.TaggedValues.ValueForTag("Texttype", "");
            string inputMode = vcol.TaggedValues.ValueForTag("InputMode", "");
            bool autoComplete = String.Equals(vcol.TaggedValues.ValueForTag("autocomplete", ""), bool.TrueString, StringComparison.InvariantCultureIgnoreCase);

            var component = new HtmlTag("tk-textfield");

            
            AddBlazorBindInfoTagsToTag(component, vcol);

            string type;

            // A non-empty Texttype tagged value wins outright and skips the other branches,
            // including the maxlength check.
            if (!String.IsNullOrEmpty(texttype))
            {
                type = texttype;
            }
            else if (vcolType == typeof(String) || vcolType == null)
            {
                type = "text";
                ConsiderMaxLenAttr(vcol, component);
            }
            else if (vcolType == typeof(Double) || vcolType == typeof(Decimal) || vcolType == typeof(Single))
            {
                type = "text";
                // Floating types stay "text" with a pattern allowing an optional minus, digits and
                // an optional point or comma fraction: "-3,5" and "12.0" match, "1." does not.
                component.Attr("input-pattern", "/^\\-?\\d+((\\.|\\,)\\d+)?$/");
            }
            else if (vcolType == typeof(Int32) || vcolType == typeof(Byte) || vcolType == typeof(Int64) || vcolType == typeof(Int64) || vcolType == typeof(Int16))
            {
                // Integer types use the browser's number input.
                type = "number";
            }
            else
            {
                type = "text";
            }

            // autocomplete="on" only when the tagged value is "True" ignoring case; otherwise no
            // attribute is written.
            if (autoComplete)
            {
                component.Attr("autocomplete", "on");
            }

            if (!string.IsNullOrEmpty(inputMode))
            {
                component.Attr("inputmode", inputMode);
            }

            component.Attr("type", type);

            return component;
        }

        private void AddBlazorBindInfoTagsToTag(HtmlTag thetag, ViewModelColumn vcol)
        {
            // BindInfoColumn and BindInfoNesting name the column and its class, which the client
            // uses to find the bound value.
            thetag.Attr("BindInfoColumn", vcol.RuntimeName);
            thetag.Attr("BindInfoNesting", vcol.ViewModelClass.RuntimeName);
            if (vcol.ColumnForPickList != null)
            {
                // The picklist's first detail column, when it has any, names the property shown
                // for each option.
                thetag.Attr("BindInfoPicklist", vcol.ColumnForPickList.RuntimeName); // The vcol of the picklist
                if (vcol.ColumnForPickList.DetailAssociation != null && vcol.ColumnForPickList.DetailAssociation.Columns.Count > 0) // only if there are columsn
                    thetag.Attr("BindInfoPicklistItemPres", vcol.ColumnForPickList.DetailAssociation.Columns[0].RuntimeName);
            }
            thetag.Attr("StaticLabel", vcol.PresentationString);
            // A static style is sent only when there is no style expression; otherwise StaticStyle
            // is empty.
            thetag.Attr("StaticStyle", string.IsNullOrEmpty(vcol.StyleRefExpression) ? vcol.StyleRef : "");
            thetag.Attr("XPos", vcol.XPos);
            thetag.Attr("YPos", vcol.YPos);
            thetag.Attr("ColSpan", vcol.ColSpan);
            thetag.Attr("RowSpan", vcol.RowSpan);

            var icon = vcol.TaggedValues.ValueForTag("Icon", "");
            if (icon != null)
            {
                var iconPosition = vcol.TaggedValues.ValueForTag("IconPosition", "");
                // Only the exact, case-sensitive value "after" moves the icon to the end; any
                // other value puts it at the start.
                if (iconPosition == "after")
                {
                    thetag.Attr("IconEnd", icon);
                }
                else
                {
                    thetag.Attr("IconStart", icon);
                }
            }

            // Sibling columns named by suffix switch the flags on, for example "Email_HelperText"
            // or "Email_Placeholder" for column Email.
            var helperText = vcol.ViewModelClass.ColumnFromName(vcol.RuntimeName + "_HelperText");
            thetag.Attr("HasHelperText", helperText != null);

            var placeholder = vcol.ViewModelClass.ColumnFromName(vcol.RuntimeName + "_Placeholder");
            thetag.Attr("HasPlaceholderText", placeholder != null);

            thetag.Attr("id", GetInputId(vcol));

            if (vcol.ExpressionResultType != null)
            {
                // Nullable wrappers are stripped first, so an int? column reports TypeCSharp
                // "Int32".
                var type = vcol.ExpressionResultType.ObjectType.StripNullable();
                if (type != null)
                {
                    thetag.Attr("TypeCSharp", type.Name);
                    AddNumericIfNeeded(thetag, type);
                }
            }

            AddTvs(thetag, vcol.TaggedValues);

            // Names the action column this column triggers, matching the role and tabindex set in
            // RendererOfSimpleUIFor.
            if (vcol.GetRendersAction() != null)
            {
                thetag.Attr("RendersAction", vcol.GetRendersAction().RuntimeName);
            }
        }

        private void AddNumericIfNeeded(HtmlTag thetag, Type type)
        {
            // DynamicEnumString returns before the type-code check and never gets the numeric
            // marker.
            if (type == typeof(DynamicEnumString))
                    return;
            // Integer and floating type codes fall through to the attribute; Boolean, Char,
            // DateTime, String and every other code return without it.
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Decimal:
                case TypeCode.Byte:
                case TypeCode.SByte:
                case TypeCode.Double:
                case TypeCode.Int16:
                case TypeCode.Int32:
                case TypeCode.Int64:
                case TypeCode.UInt16:
                case TypeCode.UInt32:
                case TypeCode.UInt64:
                case TypeCode.Single:
                    break;
                default:
                    return;
            }
            thetag.Attr("modeltype", "numeric");
        }

        private HtmlTag CreateTextareaComponent(ViewModelColumn vcol)
        {
            var resizableRegex = new Regex("(resizable)");
            // Any occurrence of "resizable" in StyleRef, including inside a longer word, makes the
            // textarea resizable.
            bool isResizable = resizableRegex.Match(vcol.StyleRef).Success;

            var result = new HtmlTag("tk-textarea");
            
            AddBlazorBindInfoTagsToTag(result, vcol);
            result.Attr("min-size", vcol.PCMinSize);

            if (!string.IsNullOrEmpty(vcol.PresentationString))
                result.Attr("label", vcol.PresentationString);
            
            // Rows default to RowSpan; a positive minimum height is divided by 20, rounded, and
            // kept at least 1. Example: 130 gives 6, and 10 gives 1.
            var rows = vcol.RowSpan.ToString();
            if (vcol.GetPCMinSizeInYDirection() > 0)
                rows = Math.Round(Math.Max((double)(vcol.GetPCMinSizeInYDirection() / 20), 1)).ToString(); // 20 is approx size of one row
            
            result.Attr("rows", rows);
            
            ConsiderMaxLenAttr(vcol, result);
            
            if (isResizable)
                result.Attr("resizable", "");
            
            AddModelExpressionForColumn(vcol, result);
            return result;
        }

        private void ConsiderMaxLenAttr(ViewModelColumn vcol, HtmlTag comp)
        {
            // maxlength comes from the model's "Eco.Length" tagged value and is written only when
            // it parses as a positive integer.
            if (vcol.ModelInfo != null && vcol.ModelInfo.TaggedValues.GetItemByTag("Eco.Length") != null)
            {
                var lengthStr = vcol.ModelInfo.TaggedValues.GetItemByTag("Eco.Length").Value;
                int len;
                if (Int32.TryParse(lengthStr, out len) && len > 0)
                    comp.Attr("maxlength", len);
            }
        }

        private HtmlTag CreateCheckboxComponent(ViewModelColumn vcol, bool inTable = false)
        {
            var result = new HtmlTag("tk-checkbox");
            
            AddBlazorBindInfoTagsToTag(result, vcol);
            
            return result;
        }

        private HtmlTag CreateImageComponent(ViewModelColumn vcol, bool inTable = false)
        {
            var roundedRegex = new Regex("(rounded|circle|square)");
            var sizeRegex = new Regex("(xsmall|small|medium|large|xlarge)");
            
            var result = new HtmlTag("tk-image");
            
            AddBlazorBindInfoTagsToTag(result, vcol);
            
            // Inside tables no label is written; the grid's column header is shown instead.
            if (!inTable)
                result.Attr("label", vcol.PresentationString);

            // The image source is sent as a client expression string naming the bound object's
            // property, not as a resolved URL.
            result.Attr("image-src", $"{Get_modelExpressionForVMClass(vcol)}.{vcol.RuntimeName}");

            // The first of rounded, circle or square found in StyleRef becomes the variant.
            var variant = roundedRegex.Match(vcol.StyleRef);
            if (variant.Success)
            {
                result.Attr("variant", variant.Value);
            }
            
            // At each position the alternation tries xsmall before small, so StyleRef "xsmall"
            // yields size "xsmall", not "small".
            var size = sizeRegex.Match(vcol.StyleRef);
            if (size.Success)
            {
                result.Attr("size", size.Value);
            }
            
            return result;
        }

        private HtmlTag CreateImageUploadComponent(ViewModelColumn vcol, bool inTable = false)
        {
            // Gives "ViewModelRoot.Curr_X()" or "row", which becomes the first argument of the
            // image URL call written below.
            var vmClassExpressionInC = Get_modelExpressionForVMClass(vcol);
            
            var result = new HtmlTag("tk-image-upload");
            
            AddBlazorBindInfoTagsToTag(result, vcol);
            
            if (!inTable)
                result.Attr("label", vcol.PresentationString);

            result.Attr("vmclass", $"{vcol.ViewModelClass.RuntimeName}");
            result.Attr("vcolname", $"{vcol.RuntimeName}");
            
            // Example: "StreamingViewModelClient.GetExpectedImageUrl(row,'Photo')" for column
            // Photo inside a grid.
            result.Attr("image-src", $"StreamingViewModelClient.GetExpectedImageUrl({vmClassExpressionInC},'{vcol.RuntimeName}')");

            var roundedRegex = new Regex("(rounded|circle|square)");
            var sizeRegex = new Regex("(xsmall|small|medium|large|xlarge)");

            var variant = roundedRegex.Match(vcol.StyleRef);
            if (variant.Success)
            {
                result.Attr("variant", variant.Value);
            }
            
            var size = sizeRegex.Match(vcol.StyleRef);
            if (size.Success)
            {
                result.Attr("size", size.Value);
            }
            
            return result;
        }
        
        private HtmlTag CreateFileUploadComponent(ViewModelColumn vcol, bool inTable = false)
        {
            var maxFileSize = vcol.TaggedValues.ValueForTag("MaxFileSizeInBytes", "");
            var allowExt = vcol.TaggedValues.ValueForTag("AcceptFiles", "");

            var result = new HtmlTag("tk-file-upload");
            
            AddBlazorBindInfoTagsToTag(result, vcol);
            
            if (!inTable)
                result.Attr("label", vcol.PresentationString);

            // Size limit and accepted file types are passed through as written, without checking
            // them.
            if (!string.IsNullOrEmpty(maxFileSize))
            {
                result.Attr("maxsize", maxFileSize);
            }
            if (!string.IsNullOrEmpty(allowExt))
            {
                result.Attr("accept", allowExt);
            }

            return result;
        }

        private HtmlTag CreateSwitchComponent(ViewModelColumn vcol, bool inTable = false)
        {
            var result = new HtmlTag("tk-switch");
            
            AddBlazorBindInfoTagsToTag(result, vcol);
            
            return result;
        }

        private HtmlTag CreateDatePickerComponent(ViewModelColumn vcol, bool inTable = false)
        {
            var typeToPresent = vcol.TaggedValues.ValueForTag("TypeToPresent", "");
            
            var result = new HtmlTag("tk-datepicker");
            
            AddBlazorBindInfoTagsToTag(result, vcol);
            
            // TypeToPresent, when set, is passed through as the picker's type attribute.
            if (!string.IsNullOrEmpty(typeToPresent))
                result.Attr("type", typeToPresent);

            return result;
        }

        private HtmlTag CreateTimePickerComponent(ViewModelColumn vcol, bool inTable = false)
        {
            var result = new HtmlTag("tk-timepicker");
            
            AddBlazorBindInfoTagsToTag(result, vcol);
            
            return result;
        }

        private HtmlTag CreateBlobDownloadComponent(ViewModelColumn vcol, bool inTable = false)
        {
            var result = new HtmlTag("tk-file-download");
            
            AddBlazorBindInfoTagsToTag(result, vcol);
            
            // The name shown is a file-name column's display expression when one exists, otherwise
            // the presentation string.
            result.Attr("name", GetPresentationForFiledownloadConsiderFilenameProperty(vcol));
            
            result.Attr("vmclass", $"{vcol.ViewModelClass.RuntimeName}");
            result.Attr("vcolname", $"{vcol.RuntimeName}");
             
            return result;
        }

        private HtmlTag CreateFABButtonComponent(ViewModelColumn vcol)
        {
            HtmlTag result = null;
            // Inplace popup actions become tk-inplacepopup here too, so RendererOfInplacePopup can
            // use a FAB as its host.
            if (vcol.IsInPlacePopup)
            {
                result = new HtmlTag("tk-inplacepopup");
            }
            else
            {
                result = new HtmlTag("tk-fab");
            }
            
            AddBlazorBindInfoTagsToTag(result, vcol);
            
            return result;
        }

        private HtmlTag CreateIconComponent(ViewModelColumn vcol)
        {
            var result = new HtmlTag("tk-icon");
            
            AddBlazorBindInfoTagsToTag(result, vcol);

            string iconTxt = vcol.TaggedValues.ValueForTag("Icon", "");
            string iconPosition = vcol.TaggedValues.ValueForTag("IconPosition", "");
            
            // The position attribute is always written, even when IconPosition is empty; the icon
            // name becomes the element's text.
            result.Attr("position", iconPosition);
            result.Text(iconTxt);
            
            return result;
        }

        private HtmlTag CreateButtonComponent(ViewModelColumn vcol)
        {
            HtmlTag result = null;
            if (vcol.IsInPlacePopup)
            {
                result = new HtmlTag("tk-inplacepopup");
            }
            else
            {
                result = new HtmlTag("tk-button");
            }
            
            AddBlazorBindInfoTagsToTag(result, vcol);
            
            // Buttons get the "contained" variant unless StyleRef contains "text" or "outlined"
            // anywhere; with no StyleRef no variant is written.
            if (vcol.StyleRef != null)
            {
                var regex = new Regex("text|outlined", RegexOptions.Compiled);
                if (!regex.IsMatch(vcol.StyleRef))
                {
                    result.Attr("variant", "contained");
                }
            }

            return result;
        }

        private HtmlTag CreateTypographyComponent(ViewModelColumn vcol)
        {
            var result = new HtmlTag("tk-typography");
            
            AddBlazorBindInfoTagsToTag(result, vcol);
            
            string display = vcol.PresentationString;
            var vcolSelf = vcol.GetLabelExpressionColumnNoneGrid();
            if (vcolSelf != null)
            {
                HtmlTag dummy;  // is assigned but never used

                display = Get_DisplayExpressionForColumn(vcolSelf, out dummy);
            }

            var elementHolder = new HtmlTag("div");

            HtmlTag displayResultForMarkup;
            // Markup columns (HTML or SVG) put the binding div inside the holder; others put the
            // returned string in as text.
            var valueToBind = Get_DisplayExpressionForColumn(vcol, out displayResultForMarkup);
            HtmlTag valueSpan;
            if (displayResultForMarkup != null)
                valueSpan = elementHolder.Append(displayResultForMarkup);
            else
                valueSpan = elementHolder.Text(valueToBind);

            // Finds an optional-whitespace-wrapped h1 to h6 in StyleRef; the match is
            // case-sensitive, so "H2" is not found.
            var regex = new Regex("\\s?h[1-6]\\s?");

            // Only a static StyleRef that is not null is inspected. "title h3" turns the holder
            // into h3, a StyleRef without a heading gives p, and with a style expression it stays
            // div.
            if ((string.IsNullOrEmpty(vcol.StyleRefExpression) ? vcol.StyleRef : null) is string styleRefRuntimeStr)
            {
                var match = regex.Match(styleRefRuntimeStr);
                if (match.Success)
                    elementHolder.TagName(match.Value.Trim().ToLower());
                else
                    elementHolder.TagName("p");

            }
            
            AddClassStyleExpression(vcol, elementHolder);
            
            AddClassStyleExpression(vcol, result);

            // The typography element wraps the holder, so its single child carries the heading or
            // paragraph tag.
            result.Append(elementHolder);
            
            return result;
        }

        #endregion
    }
}
