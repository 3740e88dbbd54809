/*
 * Turns an XML view description into a Blazor render tree: each child of the root becomes a raw
 * style block, a plain div with its attributes copied, a placing-container component or a widget
 * holder component, and divs are walked recursively. OnParametersSet sets a one-shot render flag
 * only when a non-empty description and a view client are both present and either differs by
 * reference from what was last rendered. ShouldRender returns that flag and BuildRenderTree clears
 * it. Before the walk, the root's first div configures the view client's flexbox and
 * skip-when-backing flags. Each helper returns its last used sequence number for the next call.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using NorviRen.SharedInterfaces.WebAssembly;
using System;
using System.Linq;
using System.Xml.Linq;

namespace NorviRen.Components.WebAssembly
{
    public class ViewModel : ComponentBase, IDisposable
    {
        [Parameter]
        public XDocument MetaDescription { get; set; }

        [CascadingParameter(Name = "ViewClient")]
        public IViewClient ViewClient { get; set; }

        /// <summary>
        /// Set together with _renderOnce on the first accepted parameter set and never cleared
        /// afterwards.
        /// </summary>
        private bool _paramsavailable = false;
        private bool _renderOnce = false;
        /// <summary>
        /// Remembers which client and document were last rendered so that OnParametersSet can
        /// detect a change by reference comparison.
        /// </summary>
        private IViewClient _renderedViewClient = null;
        private XDocument _renderedMetaDescription = null;

        protected override void OnParametersSet()
        {
            base.OnParametersSet();
            // Both comparisons are by reference, so editing the same XDocument in place does not
            // request a new render; an empty root keeps the component showing its loading output.
            if (MetaDescription != null &&
                ViewClient != null &&
                MetaDescription.Root != null &&
                MetaDescription.Root.HasElements &&
                (
                    MetaDescription != _renderedMetaDescription ||
                    ViewClient != _renderedViewClient
                )
            )
            {
                _paramsavailable = true;
                _renderOnce = true;
                // Queues a render, which ShouldRender now allows because _renderOnce is true.
                StateHasChanged();
            }
        }

        protected override bool ShouldRender()
        {
            // Blazor's first render ignores this, which is how the loading placeholder appears
            // before usable parameters arrive.
            return _renderOnce;
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            base.BuildRenderTree(builder);
            // Recorded before the walk so the next OnParametersSet compares against exactly what
            // this pass rendered.
            _renderedViewClient = ViewClient;
            _renderedMetaDescription = MetaDescription;
            if (MetaDescription != null && MetaDescription.Root != null && MetaDescription.Root.HasElements)
            {
                int sequence = 1;
                if (ViewClient != null)
                {
                    // Only the first div directly under the root is inspected; if there is none,
                    // the view client's flags are left as they were.
                    var viewmodelSection = MetaDescription.Root.Elements("div").FirstOrDefault();
                    if (viewmodelSection != null)
                    {
                        var idAttrib = viewmodelSection.Attribute("id");
                        // Flexbox mode is only ever switched on here, never back off, and it needs
                        // both the exact id and a class value containing the substring.
                        if (idAttrib != null && idAttrib.Value == "viewmodelSection")
                        {
                            var classAttrib = viewmodelSection.Attribute("class");
                            if (classAttrib != null &&
                                classAttrib.Value.Contains("FlexboxRendering")){
                                ViewClient.RenderModeIsFlexbox = true;
                            }
                        }
                        var SkipWhenBackingAttrib = viewmodelSection.Attribute("SkipWhenBacking");
                        // Presence of the attribute is enough, whatever its value, and unlike
                        // flexbox mode this does not depend on the id check.
                        ViewClient.IsSkipWhenBacking = SkipWhenBackingAttrib != null;
                    }
                }

                foreach (var xelement in MetaDescription.Root.Elements())
                {
                    sequence = DoOneMetaElement(sequence, xelement, builder);
                }
            }
            else
            {
                builder.OpenElement(1, "div");
                builder.AddContent(1, new MarkupString("Loading..."));
                builder.CloseElement();
            }
            // Blocks further renders until OnParametersSet sees a new document or client.
            if (_paramsavailable) _renderOnce = false;
        }

        /// <summary>
        /// Dispatches one element by local name and returns the last sequence number it used. For
        /// example, a style element entered at 5 opens at 5, adds its content at 6 and returns 6.
        /// </summary>
        internal static int DoOneMetaElement(int sequence, XElement xelement, RenderTreeBuilder builder, IVMClassObject contextIVMClassObject = null)
        {
            // A style element whose first node is not text fails this test and falls through to
            // the final branch, where it is treated as a widget.
            if (xelement.Name.LocalName == "style"
                && xelement.FirstNode is XText styleNode)
            {
                builder.OpenElement(sequence, "style");
                sequence++;
                builder.AddContent(sequence, new MarkupString(styleNode.Value));
                // close element <style>
                builder.CloseElement();
            }
            else if (xelement.Name.LocalName == "div")
            {
                // Only the attribute's presence matters; its value is not read.
                if (xelement.Attribute("IsPlacingContainer") != null)
                {
                    sequence = DoOnePlacingContainer(sequence, xelement, builder, contextIVMClassObject);
                }
                else
                {
                    // normal element
                    if ((xelement.Elements().Count() == 1) && (xelement.Elements().First().Name.LocalName != "div"))
                    {
                        // A div with exactly one non-div child is not emitted itself: its style
                        // attribute goes to the child's holder as FlexStyling, and its other
                        // attributes are dropped.
                        var stylesForPCDetailing = xelement.Attribute("style");
                        sequence = HandleUIWidgetComponent(sequence, xelement.Elements().First(), builder, contextIVMClassObject, stylesForPCDetailing);
                    }
                    else
                    {
                        // Attributes are copied by local name only, so any namespace prefix is
                        // lost. Child elements recurse with the same context object.
                        builder.OpenElement(sequence, "div");
                        // Write out the attributes
                        foreach (var attr in xelement.Attributes())
                        {
                            sequence++;
                            builder.AddAttribute(sequence, attr.Name.LocalName, attr.Value);
                        }
                        // process any child elements
                        foreach (var childel in xelement.Elements())
                        {
                            sequence = DoOneMetaElement(sequence, childel, builder, contextIVMClassObject);
                        }
                        // close element
                        builder.CloseElement();
                    }
                }
            }
            else // hopefully a ui-element
            {
                // Any element name other than style or div is handed to the widget holder with its
                // own style attribute.
                var stylesForPCDetailing = xelement.Attribute("style");
                sequence = HandleUIWidgetComponent(sequence, xelement, builder, contextIVMClassObject, stylesForPCDetailing);
            }
            return sequence;
        }
        /// <summary>
        /// Passes the whole element to MDPlacingContainerBuilder to lay out, and adds the context
        /// object only when one is given.
        /// </summary>
        private static int DoOnePlacingContainer(int sequence, XElement xelement, RenderTreeBuilder builder, IVMClassObject contextIVMClassObject)
        {
            // Custom Component <MDPlacingContainer>
            sequence++;
            builder.OpenComponent(sequence, typeof(MDPlacingContainerBuilder));
            sequence++;
            builder.AddComponentParameter(sequence, "XElement", xelement);
            if (contextIVMClassObject != null)
            {
                sequence++;
                builder.AddComponentParameter(sequence, "ContextIVMClassObject", contextIVMClassObject);
            }
            // close component
            builder.CloseComponent();
            return sequence;
        }

        /// <summary>
        /// Wraps a single element in MDCompHolder. FlexStyling is added only when a style attribute
        /// exists, and IsGridCell is always false on this path.
        /// </summary>
        private static int HandleUIWidgetComponent(int sequence, XElement xelement, RenderTreeBuilder builder, IVMClassObject contextIVMClassObject, XAttribute stylesForPCDetailing)
        {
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
            if (contextIVMClassObject != null)
            {
                sequence++;
                builder.AddComponentParameter(sequence, "ContextIVMClassObject", contextIVMClassObject);
            }
            // close component
            builder.CloseComponent();
            return sequence;
        }

        public void Dispose()
        {
            // Only drops this component's reference to the cascaded client; the client itself is
            // not disposed here.
            if (ViewClient != null) ViewClient = null;
        }
    }
}
