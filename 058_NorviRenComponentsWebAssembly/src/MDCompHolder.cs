/*
 * Turns one XML element of a view definition into a concrete Blazor component. On every render,
 * ResolveImportantTaggedValues reads flags from the element's "taggedvalues" children. An
 * extension component named by those flags is tried first. If none is found, the element name, the
 * grid state and the flags select a built-in MDComp type. The app's global type switch can then
 * replace that choice. The chosen component gets a fixed set of parameters. Inside a grid it is
 * wrapped in a focusable div that forwards mouse events to an optional list-group coordinator, and
 * the last cell of a row also gets a row context-menu button.
 */
using System;
using System.Linq.Expressions;
using System.Xml.Linq;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.QuickGrid; 
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web; //MouseEventArgs
using Microsoft.JSInterop; 
using NorviRen.SharedInterfaces.WebAssembly;

namespace NorviRen.Components.WebAssembly
{
    public class MDCompHolder : ComponentBase, IMDCompHolder, IDisposable
    {


        [Parameter]
        public XElement XElement { get; set; }
        
        [Parameter]
        public bool IsGridCell { get; set; } = false;

        [Parameter]
        public MDCompDataGrid.ColumnMeta? ColumnMetaForCellSelect { get; set; }

        [Parameter]
        public bool IsLastGridCell { get; set; } = false;

        /// <summary>
        /// When this is null, the grid-cell mouse handlers do nothing.
        /// </summary>
        [Parameter]
        public IListGroupCoordinator? OptionalIListGroupCoordinator { get; set; }

        /// <summary>
        /// False turns editable element kinds into read-only typography, but only when IsGridCell
        /// is also true.
        /// </summary>
        [Parameter]
        public bool IsGridEditable { get; set; } = true;


        /// <summary>
        /// Used as the class of the wrapper div that is drawn only for grid cells.
        /// </summary>
        [Parameter]
        public string? IsGridCellExtraDivClass { get; set; }

        [Parameter]
        public IVMClassObject ContextIVMClassObject { get; set; }

        [Parameter]
        public string FlexStyling { get; set; }

        [CascadingParameter(Name = "ViewClient")]
        public IViewClient ViewClient { get; set; }

        [Inject]
        public INorviRenBlazorApp NorviRenBlazorApp { get; set; }

        [Inject]
        public IJSRuntime JSRuntime { get; set; }


        /// <summary>
        /// Each cell mouse handler forwards the event and this holder to the coordinator, so the
        /// coordinator can tell which cell was hit. Without a coordinator the event is ignored.
        /// </summary>
        private void HandleCellMouseDown(MouseEventArgs e)
        {
            if (this.OptionalIListGroupCoordinator != null)
                this.OptionalIListGroupCoordinator.HandleCellMouseDown(e, this);

        }

        private void HandleCellMouseUp(MouseEventArgs e)
        {
            if (this.OptionalIListGroupCoordinator != null)
                this.OptionalIListGroupCoordinator.HandleCellMouseUp(e, this);
        }

        private void HandleCellMouseMove(MouseEventArgs e)
        {
            if (this.OptionalIListGroupCoordinator != null)
                this.OptionalIListGroupCoordinator.HandleCellMouseMove(e, this);
        }

        private void HandleDoubleClick(MouseEventArgs e)
        {
            if (this.OptionalIListGroupCoordinator != null)
                this.OptionalIListGroupCoordinator.HandleDoubleClick(e, this);
        }

        private void HandleContextMenu(MouseEventArgs e)
        {
            if (this.OptionalIListGroupCoordinator != null)
            {
                this.OptionalIListGroupCoordinator.HandleContextMenu(e, this);
            }
        }

        /// <summary>
        /// Returning true means every parent re-render, and every StateHasChanged from
        /// TypeFoundAndLoaded, rebuilds the whole tree below this holder.
        /// </summary>
        protected override bool ShouldRender()
        {
            return true;
        }

        bool _stopRenderingSinceAHolderAsSuchDoesNotChange = false;
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            base.BuildRenderTree(builder);
            int seq = 1;

            // MDCompUnknown is the fallback when no element name below matches and the global
            // switch leaves the type unchanged.
            System.Type selected = typeof(MDCompUnknown);
            bool selectedExpectsBindings = false;
            string strBindInfoPicklist = "";
            string strBindInfoPicklistItemPres = "";

            string xelementName = XElement.Name.LocalName;

            bool viaExtendedComponentMapping = false;
            bool viaBlazor_Ext_Component = false;

            // This must run before the selection logic, because the extension name and the Data*
            // flags it sets drive every branch below.
            ResolveImportantTaggedValues();

            // If the tagged extension name resolves to a type, the built-in mapping is skipped and
            // the element name becomes "tk-ext-component". If it does not resolve, the built-in
            // mapping still runs, but viaBlazor_Ext_Component stays true, so the global type
            // switch further down is skipped anyway.
            if (this._Blazor_Ext_Component_Name != null && this._Blazor_Ext_Component_Name != "")
            {
                    Console.WriteLine("Blazor_ExtComponent:" + this._Blazor_Ext_Component_Name);
                    viaBlazor_Ext_Component = true;
                    Type ext_component = NorviRenBlazorApp.CheckAndReturnComponentOverride(this._Blazor_Ext_Component_Name, this, this.TypeFoundAndLoaded);
                if (ext_component != null)
                    {
                        Console.WriteLine("...typed to:" + ext_component.FullName);
                        selected = ext_component;
                        xelementName = "tk-ext-component";
                        selectedExpectsBindings = true;
                        viaExtendedComponentMapping = true;
                    }
                else
                    {
                        Console.WriteLine("...No match");
                    }
            }

            if (!viaExtendedComponentMapping)
            {

            // In a read-only grid, text, date, number and select editors are shown as plain
            // typography. A time picker additionally gets a TypeToPresent=time tagged value, so
            // the typography can still format the value as a time.
            if (IsGridCell && !IsGridEditable)
            {
                if (xelementName == "tk-textfield"
                    || xelementName == "tk-datepicker"
                    || xelementName == "tk-numberfield"
                    || xelementName == "tk-select")
                {
                    xelementName = "tk-typography";

                }
                else if (xelementName == "tk-timepicker")
                {
                    xelementName = "tk-typography";
                    AddExtraTVIfNotPresent(XElement, "TypeToPresent", "time");
                }
            }

            // Link, blob-download, image-URL, HTML and SVG data are always presented through
            // typography, whether or not the element is in a grid and whatever it was renamed to
            // above.
            if (this._DataIsLink || this._BlobDownloadLink || this._DataIsImageUrl || this._DataIsHtml || this._DataIsSVG)
            {
                xelementName = "tk-typography";
            }

            if (xelementName == "tk-textfield")
            {
                string typeNumber = XElement?.Attribute("type")?.Value;
                string modeltype = XElement?.Attribute("modeltype")?.Value;
                string modelTypeCSharp = XElement?.Attribute("TypeCSharp")?.Value;
                // A text field becomes a numeric editor when either type="number" or
                // modeltype="numeric" is present. For example, modeltype="numeric" alone is
                // enough.
                if (typeNumber == "number" || modeltype == "numeric")
                    selected = typeof(MDCompNumberField);
                else
                    selected = typeof(MDCompTextField);
                selectedExpectsBindings = true;
            }
            else if (xelementName == "tk-datepicker")
            {
                selected = typeof(MDCompDateField);
                selectedExpectsBindings = true;
            }
            else if (xelementName == "tk-timepicker")
            {
                selected = typeof(MDCompTimeField);
                selectedExpectsBindings = true;
            }
            else if (xelementName == "tk-checkbox")
            {
                selected = typeof(MDCompBoolField);
                selectedExpectsBindings = true;
                // The row-select variant is chosen whenever the SpecialRowSelectCheckbox attribute
                // exists, whatever its value.
                if (XElement.Attribute("SpecialRowSelectCheckbox") != null)
                    selected = typeof(MDCompBoolFieldForRowSelect);
            }
            else if (xelementName == "tk-switch")
            {
                selected = typeof(MDCompBoolSwitchField);
                selectedExpectsBindings = true;
            }
            else if (xelementName == "tk-select")
            {
                selected = typeof(MDCompComboField);
                // A missing attribute yields null rather than "". The check further down compares
                // against "", so the picklist parameters are still passed, as null, for every
                // tk-select.
                strBindInfoPicklist = XElement.Attribute("BindInfoPicklist")?.Value;
                strBindInfoPicklistItemPres = XElement.Attribute("BindInfoPicklistItemPres")?.Value;
                selectedExpectsBindings = true;
            }
            else if (xelementName == "tk-button")
            {
                selected = typeof(MDCompButtonField);
                selectedExpectsBindings = true;
            }
            else if (xelementName == "tk-inplacepopup")
            {
                selected = typeof(MDCompButtonInplacePopup);
                selectedExpectsBindings = true;
            }          
            else if (xelementName == "tk-typography")
            {
                selected = typeof(MDCompTypography);
                selectedExpectsBindings = true;
            }
            else if (xelementName == "tk-data-grid")
            {
                selected = typeof(MDCompDataGrid);
                selectedExpectsBindings = true; //May contain actions in the header
            }
            else if (xelementName == "tk-file-upload")
            {
                selected = typeof(MDCompFileUpload);
                selectedExpectsBindings = true;
            }
            else if (xelementName == "tk-image-upload")
            {
                selected = typeof(MDCompImageUpload);
                selectedExpectsBindings = true;
            }
            else if (xelementName == "tk-image")
            {
                selected = typeof(MDCompImage);
                selectedExpectsBindings = true;
            }
            else if (xelementName == "tk-textarea")
            {
                selected = typeof(MDCompTextArea);
                selectedExpectsBindings = true;
            }

            }

            // The current choice and TypeFoundAndLoaded are handed to the app, so a type that
            // becomes available later can trigger a re-render of this holder.
            if (!viaBlazor_Ext_Component)
                selected = NorviRenBlazorApp.GetGlobalBlazorComponentTypeSwitch(this, selected, this.TypeFoundAndLoaded);

            // Grid cells are wrapped in a focusable div (tabindex 1). Mouse-down does not
            // propagate past the cell. The browser's own context menu is suppressed, so the
            // coordinator's handler takes its place.
            if (IsGridCell)
            {
                builder.OpenElement(seq++, "div");

                builder.AddAttribute(seq++, "onmousedown", EventCallback.Factory.Create<MouseEventArgs>(this, this.HandleCellMouseDown));
                builder.AddEventStopPropagationAttribute(seq++, "onmousedown", true);
                builder.AddAttribute(seq++, "onmouseup", EventCallback.Factory.Create<MouseEventArgs>(this, this.HandleCellMouseUp));
                builder.AddAttribute(seq++, "oncontextmenu", EventCallback.Factory.Create<MouseEventArgs>(this, this.HandleContextMenu));
                builder.AddAttribute(seq++, "ondblclick", EventCallback.Factory.Create<MouseEventArgs>(this, this.HandleDoubleClick));
                builder.AddAttribute(seq++, "onmousemove", EventCallback.Factory.Create<MouseEventArgs>(this, this.HandleCellMouseMove));
                builder.AddEventPreventDefaultAttribute(seq++, "oncontextmenu", true);
                builder.AddAttribute(seq++, "class", IsGridCellExtraDivClass);
                builder.AddAttribute(seq++, "tabindex", "1");
            }

            // Every selected type, including MDCompUnknown and any override, must accept these
            // parameters. Blazor throws when a parameter has no matching property.
            builder.OpenComponent(seq++, selected);
            builder.AddComponentParameter(seq++, "CompType", xelementName);
            builder.AddComponentParameter(seq++, "XElement", XElement);
            builder.AddComponentParameter(seq++, "IsGridCell", IsGridCell);
            builder.AddComponentParameter(seq++, "IsGridEditable", IsGridEditable);
            builder.AddComponentParameter(seq++, "ContextIVMClassObject", ContextIVMClassObject);
            builder.AddComponentParameter(seq++, "FlexStyling", FlexStyling);

            // Only component kinds flagged above receive binding and action parameters. An
            // unmatched element, for example, gets just the common six.
            if (selectedExpectsBindings)
            {
                string bic = XElement.Attribute("BindInfoColumn")?.Value;
                string bin = XElement.Attribute("BindInfoNesting")?.Value;
                // Outside a grid, the component is keyed by nesting and column, so Blazor keeps
                // the same instance for the same binding across renders. For example, nesting
                // "Order" and column "Total" give the key "Order.Total". Sibling holders must
                // therefore not share both values, because Blazor rejects duplicate sibling keys.
                if (!IsGridCell)
                {
                    builder.SetKey(bin + "." + bic);
                }

                builder.AddComponentParameter(seq++, "BindInfoColumn", bic);
                builder.AddComponentParameter(seq++, "BindInfoNesting", bin);

                string RendersAction = XElement.Attribute("RendersAction")?.Value;
                string RendersActionThatUseAbstractAction = XElement.Attribute("RendersActionThatUseAbstractAction")?.Value;

                builder.AddComponentParameter(seq++, "RendersAction", RendersAction);
                builder.AddComponentParameter(seq++, "RendersActionThatUseAbstractAction", RendersActionThatUseAbstractAction);

                // strBindInfoPicklist starts as "" and is only reassigned in the tk-select branch,
                // so other kinds skip these parameters.
                if (strBindInfoPicklist != "")
                {
                    builder.AddComponentParameter(seq++, "BindInfoPicklist", strBindInfoPicklist);
                    builder.AddComponentParameter(seq++, "BindInfoPicklistItemPres", strBindInfoPicklistItemPres);
                }
            }

            builder.CloseComponent();

            if (IsGridCell)
            {
                // Only the last cell of a row adds the row context-menu button, inside the same
                // wrapper div. This puts exactly one button in each row.
                if (IsLastGridCell)
                {
                    builder.OpenComponent(seq++, typeof(ViewModelGridRowContextMenuButton));
                    builder.AddComponentParameter(seq++, "ContextIVMClassObject", ContextIVMClassObject);
                    builder.CloseComponent();

                }
                builder.CloseElement();
            }

            _stopRenderingSinceAHolderAsSuchDoesNotChange = true;
        } //end buildrender

        /// <summary>
        /// The tag is appended to the existing "taggedvalues" element only when no child already
        /// carries it. Because the shared XElement is modified, later renders find the tag present
        /// and do not add it twice. If the element has no "taggedvalues" child, nothing is added.
        /// </summary>
        void AddExtraTVIfNotPresent(XElement xElement, string tag, string value)
        {
            bool exists = false;
            XElement taggedargs = null;
            if (XElement.HasElements)
            {
                XElement txtTaggedValues = XElement.Element("taggedvalues");
                if (txtTaggedValues != null)
                {
                    taggedargs = txtTaggedValues; 
                    foreach (XElement tagElement in txtTaggedValues.Elements())
                    {
                        if (tagElement.Attribute("tag")?.Value == tag)
                        {
                            exists = true;
                            break;
                        }
                    }
                }
            }
            if (!exists && taggedargs!=null)
            {
                XElement arg1 = new XElement("taggedvalue");
                arg1.Add(new XAttribute("tag", tag));
                arg1.Add(new XAttribute("value", value));
                taggedargs.Add(arg1);
            }
        }



        private void TypeFoundAndLoaded()
        {
            this.InvokeAsync(() => { StateHasChanged(); }); //Fires the invoked method only after the original method has returned  //https://github.com/dotnet/aspnetcore/issues/11159
        }



        /// <summary>
        /// These flags are filled by ResolveImportantTaggedValues during each render and read right
        /// after it by the type selection. A call only ever sets a flag to true, and the string
        /// fields are only assigned when their tag is found.
        /// </summary>
        bool _DataIsLink = false;
        bool _DataIsImageUrl = false;
        bool _DataIsHtml = false;
        bool _DataIsSVG = false;
        bool _BlobDownloadLink = false;
        string _Blazor_Ext_Component_Name = null;
        string _blobtype = null;
        void ResolveImportantTaggedValues()
        {
            if (XElement.HasElements)
            {


                XElement txtTaggedValues = XElement.Element("taggedvalues");
                if (txtTaggedValues != null)
                {

                    if (txtTaggedValues != null)
                    {

                        // Each child's "tag" attribute is matched exactly and case-sensitively
                        // against the known names. Unknown tags and children without a tag are
                        // ignored.
                        foreach (XElement tagElement in txtTaggedValues.Elements())
                        {
                            string tagValue = tagElement.Attribute("tag")?.Value;

                            if (tagValue == "DataIsLink")
                                _DataIsLink = true;
                            else if (tagValue == "DataIsImageUrl")
                                _DataIsImageUrl = true;
                            else if (tagValue == "BlobDownloadLink")
                                _BlobDownloadLink = true;
                            else if (tagValue == "Blazor_Ext_Component")
                                _Blazor_Ext_Component_Name = tagElement.Attribute("value")?.Value;
                            else if (tagValue == "DataIsHtml")
                                _DataIsHtml = true;
                            else if (tagValue == "Eco.BlobType")
                            {
                                _blobtype = tagElement.Attribute("value")?.Value;
                                // The blob type is compared case-insensitively. For example, "SVG"
                                // sets _DataIsSVG, which later forces typography rendering.
                                if (!string.IsNullOrEmpty(_blobtype))
                                    if (_blobtype.ToLower() == "svg")
                                        _DataIsSVG = true;
                            }
                        }
                    }
                }

            }
        }

        public void Dispose()
        {
            
        }
    }
}
