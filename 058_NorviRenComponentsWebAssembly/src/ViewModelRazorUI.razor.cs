/*
 * Renders a view model's UI from an XML meta description by walking the root's children with
 * DoOneMetaElement and threading a running sequence number through the recursion. Each element
 * becomes a raw style block, a copied div tree, a placing-container component or an MDCompHolder
 * widget. OnParametersSet arms a one-shot render when a new description or view client arrives,
 * ShouldRender lets it through only while not paused, and BuildRenderTree uses it up. The root's
 * first div can switch the view client to flexbox mode, request custom CSS and script assets and
 * name the view model. In design-time grid mode, widget extents are collected so
 * OnAfterRenderAsync can size the JavaScript drop targets.
 */
using System.Xml.Linq;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using NorviRen.SharedInterfaces.WebAssembly;

namespace NorviRen.Components.WebAssembly
{
    public class ViewModelRazorUI: ComponentBase, IDisposable
    {
        /// <summary>
        /// Starts true, so after the first render, which ComponentBase performs regardless of
        /// ShouldRender, later renders wait until the parent sets RenderPaus to false.
        /// </summary>
        private bool _renderPaus = true;
        /// <summary>
        /// Becomes true once a usable description and view client arrive and is never cleared;
        /// until then BuildRenderTree leaves _renderOnce untouched.
        /// </summary>
        private bool _paramsavailable = false;
        /// <summary>
        /// One-shot render permit: set when new parameters arrive or when pausing ends, and
        /// consumed at the end of BuildRenderTree.
        /// </summary>
        private bool _renderOnce = false;
        
        /// <summary>
        /// This and the next field record the last rendered view client and description, compared
        /// by reference in OnParametersSet to detect new input.
        /// </summary>
        private NorviRen.SharedInterfaces.WebAssembly.IViewClient? _renderedViewClient;
        private XDocument? _renderedMetaDescription;
        /// <summary>
        /// Largest XPos+ColSpan and YPos+RowSpan over all widgets, gathered only in design-time
        /// grid mode and sent to the grid drop-target script.
        /// </summary>
        private int _biggestx;
        private int _biggesty;
        /// <summary>
        /// Read from the VMName attribute of the first div; it is used in the asset URLs and passed
        /// to switchedPage, and is kept from earlier renders when that attribute is absent.
        /// </summary>
        private string? _ViewModelName;
        
        [Inject]
        public IJSRuntime JSRuntime { get; set; } = null!;
        
        [Inject]
        public SharedInterfaces.WebAssembly.INorviRenBlazorApp NorviRenBlazorApp { get; set; } = null!;

        [Parameter] 
        public bool DesignTimeRendering { get; set; } = false;
        
        [Parameter]
        public bool RenderPaus
        {
            get => _renderPaus; 
            set
            {
                // Only a real change acts; assigning the same value again leaves _renderOnce as it
                // is.
                if (value != _renderPaus)
                {
                    _renderPaus = value;
                    // ReSharper disable once FlipIfToReturnStatementInspection
                    if (_renderPaus)
                    {
                        _renderOnce = false; //make sure we don't render because of renderOnce
                    } 
                    else
                    {
                        _renderOnce = true; // Render once if the mode is: switch from rendering paused to active
                        // The render goes through because _renderOnce was just set and the
                        // component is no longer paused.
                        StateHasChanged();
                    }
                }
            }
        }
        
        [Parameter]
        public XDocument? MetaDescription { get; set; }
        
        [CascadingParameter(Name = "ViewClient")]
        public IViewClient? ViewClient { get; set; } = null!;

        /// <summary>
        /// These two flags are only ever set to true, so once a description requests custom assets
        /// they stay requested for later descriptions.
        /// </summary>
        bool _hasCustomScripts;
        bool _hasCustomStyles;
        
        protected override void OnParametersSet()
        {
            base.OnParametersSet();
            // Needs a view client and a root with child elements, and reacts only when either
            // input differs by reference from what was last rendered; the same XDocument instance
            // edited in place does not arm a render here.
            if (MetaDescription != null && ViewClient != null && MetaDescription.Root != null && MetaDescription.Root.HasElements
                && (MetaDescription != _renderedMetaDescription || ViewClient != _renderedViewClient))
            {
                _paramsavailable = true;
                _renderOnce = true;
                StateHasChanged();
            }
        }
        
        protected override bool ShouldRender()
        {
            {
                // Pausing overrides everything; otherwise only an armed one-shot render proceeds.
                if (RenderPaus) 
                    return false;
                return _renderOnce;
            }
        }
        
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            base.BuildRenderTree(builder);

            // Recorded during the build so that OnParametersSet treats these instances as already
            // rendered.
            _renderedViewClient = ViewClient;
            _renderedMetaDescription = MetaDescription;
            
            if (MetaDescription != null && MetaDescription.Root != null && MetaDescription.Root.HasElements)
            {
                // counter is incremented before each asset tag and then handed to
                // DoOneMetaElement, whose return value becomes the starting point for the next
                // child.
                int counter = 1; 
                if (ViewClient != null)
                {
                    // Only the root's first div child is inspected for render mode, asset and name
                    // settings.
                    var Runtimestylezig = MetaDescription.Root.Elements("div").FirstOrDefault();
                    
                    if (Runtimestylezig != null)
                    {
                        var clsFlexIdIsViewModelSection = Runtimestylezig.Attribute("id");
                        // Flexbox mode and custom assets are honoured only when that div's id is
                        // exactly viewmodelSection.
                        if ((clsFlexIdIsViewModelSection != null) && (clsFlexIdIsViewModelSection.Value == "viewmodelSection"))
                        {
                            var clsFlexRendering = Runtimestylezig.Attribute("class");
                            if (clsFlexRendering != null)
                            {
                                if (clsFlexRendering.Value.Contains("FlexboxRendering"))
                                {
                                    // This method only ever sets the flag to true; it never
                                    // switches the view client back.
                                    ViewClient.RenderModeIsFlexbox = true;
                                }
                            }
                            var custStyles1div = Runtimestylezig.Attribute("custom-styles");
                            if (custStyles1div != null) _hasCustomStyles = true;
                            var custScripts1div = Runtimestylezig.Attribute("custom-scripts");
                            if (custScripts1div != null) _hasCustomScripts = true;    
                        }

                        // Read whatever the div's id is; the mere presence of SkipWhenBacking sets
                        // the flag, whatever its value.
                        var fieldIsSkipWhenBacking = Runtimestylezig.Attribute("SkipWhenBacking");
                        ViewClient.IsSkipWhenBacking = fieldIsSkipWhenBacking != null;

                        var fieldIsVMName = Runtimestylezig.Attribute("VMName");
                        if (fieldIsVMName != null)
                            _ViewModelName = fieldIsVMName.Value;
                            
                    }
                }
                
                // Reset on every build so the extents reflect only the current description.
                _biggestx = 0;
                _biggesty = 0;
                bool first = true;
                foreach (XElement child in MetaDescription.Root.Elements())
                {
                    ViewModelRazorUI? optionalVMForCheckingSize = null;
                    // Passing this instance lets the static helpers update the extents, and this
                    // happens only in design-time grid mode.
                    if ((DesignTimeRendering) && (ViewClient != null) && (!ViewClient.RenderModeIsFlexbox))
                    {
                        optionalVMForCheckingSize = this;
                    }
                    // Assets are emitted once, before the first child; for example, with name
                    // Orders and custom styles the href is the server URL followed by
                    // /View_Assets/Orders/Orders.css.
                    if (first)
                    {
                        if (_hasCustomStyles)
                        {
                            counter++;
                            builder.OpenElement(counter, "link");
                            counter++;
                            builder.AddAttribute(counter, "rel", "stylesheet");
                            counter++;
                            builder.AddAttribute(counter, "href",  NorviRenBlazorApp.GetServerUrl() + "/View_Assets/"+_ViewModelName+"/" + _ViewModelName + ".css");
                            builder.CloseElement();
                        }
                        if (_hasCustomScripts)
                        {
                            counter++;
                            builder.OpenElement(counter, "script");
                            counter++;
                            builder.AddAttribute(counter, "src", NorviRenBlazorApp.GetServerUrl() + "/View_Assets/"+_ViewModelName+"/" + _ViewModelName + ".js");
                            builder.CloseElement();
                        }
                    }
                    counter = DoOneMetaElement(counter, child, builder, null, optionalVMForCheckingSize);
                    first = false;
                }
            }
            else
            {
                // Placeholder shown until a description whose root has child elements arrives.
                builder.OpenElement(1, "div");
                builder.AddContent(1, (new MarkupString("Loading...")));
                builder.CloseElement();
            }
            
            // The one-shot permit is consumed only after real parameters have been seen.
            if (_paramsavailable) _renderOnce = false;
        }
        
        /// <summary>
        /// Dispatches one element by its local name and returns the last sequence number it used,
        /// so callers can continue numbering from there.
        /// </summary>
        internal static int DoOneMetaElement(int sequence, XElement xelement, RenderTreeBuilder builder, IVMClassObject? contextIVMClassObject, ViewModelRazorUI? optionalVMForCheckingSize = null )
        {
            //add special handling of div here to cope with placing container stuff
            if (xelement.Name.LocalName == "style" && xelement.FirstNode is XText)
            {
                // A style element whose first node is text is emitted as a MarkupString, so its
                // CSS is not HTML-encoded.
                builder.OpenElement(sequence, "style");
                sequence++;
                builder.AddContent(sequence, (new MarkupString((xelement.FirstNode as XText).Value)));
                builder.CloseElement();
            }
            else if (xelement.Name.LocalName == "div")
            {
                // The presence of IsPlacingContainer, whatever its value, hands the whole div to
                // MDPlacingContainerBuilder.
                if (xelement.Attribute("IsPlacingContainer") != null)
                {
                    sequence = DoOnePlacingContainer(sequence, xelement, builder, contextIVMClassObject);
                }
                else
                {
                    // A div wrapping exactly one non-div child is collapsed into that widget, with
                    // the div's style passed along as flex styling; for example, a styled div
                    // holding one input yields one MDCompHolder and no div.
                    if (xelement.Elements().Count() == 1 && xelement.Elements().First().Name.LocalName != "div")
                    {
                        var styles = xelement.Attribute("style");
                        sequence = HandleUIWidgetComponent(sequence, xelement.Elements().First(), builder, contextIVMClassObject, styles, optionalVMForCheckingSize);
                    }
                    else
                    {
                        // Otherwise the div is copied with every attribute, each attribute taking
                        // its own sequence number, and its children are rendered recursively in
                        // document order.
                        builder.OpenElement(sequence, "div");
                        foreach (XAttribute attr in xelement.Attributes())
                        {
                            sequence++;
                            builder.AddAttribute(sequence, attr.Name.LocalName, attr.Value);
                        }
                        foreach (XElement child in xelement.Elements())
                        {
                            sequence = DoOneMetaElement(sequence, child, builder, contextIVMClassObject, optionalVMForCheckingSize);
                        }
                        builder.CloseElement();
                    }
                }
            }
            else
            {
                // Any other element is rendered as a widget, using its own style attribute.
                var styless = xelement.Attribute("style");
                sequence = HandleUIWidgetComponent(sequence, xelement, builder, contextIVMClassObject, styless, optionalVMForCheckingSize);
            }

            return sequence;
         
        }

        /// <summary>
        /// Wraps the container element in MDPlacingContainerBuilder, adding the context object only
        /// when one is present.
        /// </summary>
        private static int DoOnePlacingContainer(int sequence, XElement xelement, RenderTreeBuilder builder, IVMClassObject? contextIVMClassObject)
        {
            sequence++;
            builder.OpenComponent(sequence, typeof(MDPlacingContainerBuilder));
            sequence++;
            builder.AddComponentParameter(sequence, "XElement", xelement);
            if (contextIVMClassObject != null)
            {
                sequence++;
                builder.AddComponentParameter(sequence, "ContextIVMClassObject", contextIVMClassObject);
            }
            builder.CloseComponent();
            return sequence;
        }
        
        private static int HandleUIWidgetComponent(int sequence, XElement xelement, RenderTreeBuilder builder, IVMClassObject? contextIVMClassObject, XAttribute? stylesForPCDetailing, ViewModelRazorUI? optionalVMForCheckingSize = null)
        {
            // FlexStyling is added only when a style attribute exists, and IsGridCell is always
            // false for widgets placed from here.
            builder.OpenComponent(sequence, typeof(MDCompHolder));
            sequence++;
            if ((stylesForPCDetailing != null) && (stylesForPCDetailing.Value != null))
            {
                builder.AddComponentParameter(sequence, "FlexStyling", stylesForPCDetailing.Value);
                sequence++;
            }
            builder.AddComponentParameter(sequence, "XElement", xelement);
            sequence++;
            builder.AddComponentParameter(sequence, "IsGridCell", false); 
            // eq to <MDCompHolder XElement="xelement" IsGridCell="false">
            if (contextIVMClassObject != null)
            {
                sequence++;
                builder.AddComponentParameter(sequence, "ContextIVMClassObject", contextIVMClassObject);
            }
            builder.CloseComponent();
            
            // For example, XPos 2, ColSpan 3, YPos 1 and RowSpan 2 give extents 5 and 3, which
            // replace the stored maxima only if they are larger.
            if (optionalVMForCheckingSize != null)
            {
                var posx = xelement.Attribute("XPos");
                var posy = xelement.Attribute("YPos");
                // Elements lacking any of the four position attributes leave the extents
                // unchanged.
                if ((posx != null) && (posy != null))
                {
                    var wx = xelement.Attribute("ColSpan");
                    var hy = xelement.Attribute("RowSpan");
                    if ((wx != null) && (hy != null))
                    {
                        int maxx = Int32.Parse(posx.Value) + Int32.Parse(wx.Value);
                        int maxy = Int32.Parse(posy.Value) + Int32.Parse(hy.Value);
                        if (maxx > optionalVMForCheckingSize._biggestx) optionalVMForCheckingSize._biggestx = maxx;    
                        if (maxy > optionalVMForCheckingSize._biggesty) optionalVMForCheckingSize._biggesty = maxy;    
                    }
                }
            }

            return sequence;
        }

        public void Dispose()
        {
            // Only drops the reference to the cascaded view client; nothing else is released.
            if (ViewClient != null) ViewClient = null;
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // Runs after every render in design-time mode, not just the first, and only when a
            // view client is present.
            if ((DesignTimeRendering) && (ViewClient != null))
            {
                await JSRuntime.InvokeVoidAsync("InitRebelMove");
                // Flexbox layouts get placing-container drop targets, while grid layouts get drop
                // targets sized one beyond the largest extents; for example, extents 5 and 3 give
                // a 6 by 4 grid.
                if (ViewClient.RenderModeIsFlexbox)
                    await JSRuntime.InvokeVoidAsync("InitMovePlacingContainersDropTargets");
                else
                    await JSRuntime.InvokeVoidAsync("InitMoveGridDropTargets", _biggestx + 1, _biggesty + 1);
                // Sends the view model name, which stays null if no VMName attribute has been
                // read.
                await JSRuntime.InvokeVoidAsync("switchedPage",_ViewModelName);
            }
        }
    }
}
