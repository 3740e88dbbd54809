/*
 * Renders one placing container from its XML description as a div. The div is shown only when the
 * optional visible column allows it, and the optional style column's text is added to its class.
 * The content is either the single contained list-view element repeated for each object in a
 * nesting list, or each child element rendered against the context object. Data holders come from
 * the context object's column when one is given, and otherwise from the view client's cursored
 * lookup. Each lookup subscribes Invalidate, so a change in the data leads to a coalesced
 * re-render. Mouse handlers mark the context object as current or open the app's context menu.
 */
using System;
using System.Linq;
using System.Xml.Linq;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.CompilerServices;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.Web.Virtualization;
using Microsoft.JSInterop;

using NorviRen.SharedInterfaces.WebAssembly;

namespace NorviRen.Components.WebAssembly
{
    public class MDPlacingContainerBuilder : ComponentBase
    {
        [Parameter]
        public XElement XElement { get; set; }


        [Parameter]
        public IVMClassObject ContextIVMClassObject { get; set; }

        [CascadingParameter(Name = "ViewClient")]
        public IViewClient ViewClient { get; set; }

        [Inject]
        public INorviRenBlazorApp NorviRenBlazorApp { get; set; }

        /// <summary>
        /// Generation counter for Invalidate; each call bumps it, and a queued render runs only if
        /// no later call has bumped it again.
        /// </summary>
        private int _invalidatecursor = 0;
        /// <summary>
        /// Context object remembered at render time so the mouse handlers act on the object that
        /// was last rendered.
        /// </summary>
        private IVMClassObject _ContextIVMClassObject;

        public void Invalidate()
        {
            _invalidatecursor++;
            // Example: three quick calls raise the cursor to 1, 2 and 3; the callbacks holding 1
            // and 2 find 3 greater and skip, so only the one holding 3 calls StateHasChanged.
            var valueWhenThisWasCalled = _invalidatecursor;
            // This only lands later, perhaps stacked.
            // In those cases the invoked method should not re-render
            // because we have a later incoming call to Invalidate
            InvokeAsync(() =>
            {
                if (_invalidatecursor > valueWhenThisWasCalled)
                {
                    // Expired render - dont  invoke StateHasChanged
                    // because we have a later incoming call to Invalidate
                }
                else
                {
                    StateHasChanged();
                }
            });
        }

        /// <summary>
        /// With a context object the column is read from it by name, and
        /// placingContainerOwnerVMClass is not used; otherwise the view client resolves class and
        /// column through its cursor, which needs ViewClient to be set.
        /// </summary>
        protected IComponentDataHolder GetAndSubscribeToDataHolder(string placingContainerOwnerVMClass, string columnname)
        {
            if (ContextIVMClassObject != null)
            {
                var ret = ContextIVMClassObject.Column(columnname);
                ret.SubscribeTo(() => Invalidate());
                return ret;
            }
            else
            {
                var ret = ViewClient.GetComponentDataHolderCursored(placingContainerOwnerVMClass, columnname);
                ViewClient.SubscribeToCursored(placingContainerOwnerVMClass, columnname, () => Invalidate());
                return ret;
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            base.BuildRenderTree(builder);
            // seq is incremented before each attribute, and DoOneMetaElement returns the value to
            // continue from, so numbers keep rising across nested output.
            int seq = 0x1;

            // Renders nothing until both XElement and ViewClient are supplied.
            if (XElement != null && ViewClient != null)
            {
                XAttribute _attrStylecolumn = XElement.Attribute("PCStyleColumn");
                XAttribute _attrVisiblecolumn = XElement.Attribute("PCVisibleColumn");
                // Required attribute: if it is absent, reading Value throws a
                // NullReferenceException.
                var placingContainerOwnerVMClass = XElement.Attribute("PlacingContainerOwnerVMClass").Value;

                string stylecontent = "";

                // Visible by default when there is no visible column or the holder comes back
                // null.
                var placingvisible = true;
                if (_attrVisiblecolumn != null)
                {
                    var visible = GetAndSubscribeToDataHolder(placingContainerOwnerVMClass, _attrVisiblecolumn.Value);
                    if (visible != null)
                        placingvisible = visible.ValueAsBool;
                };
                if (placingvisible)
                {
                    builder.OpenElement(seq, "div");

                    if (_attrStylecolumn != null)
                    {
                        IComponentDataHolder cdh = GetAndSubscribeToDataHolder(placingContainerOwnerVMClass, _attrStylecolumn.Value);
                        if (cdh != null)
                            stylecontent = cdh.ValueAsString;
                    }

                    // Only class and style are copied; class gets the style column text appended
                    // after a space, e.g. "box" with "red" gives "box red", and with no style
                    // column it gives "box ".
                    foreach (var item in XElement.Attributes())
                    {
                        if (item.Name.LocalName == "class")
                        {
                            seq++;
                            builder.AddAttribute(seq, item.Name.LocalName, item.Value + " " + stylecontent);
                        }

                        if (item.Name.LocalName == "style")
                        {
                            seq++;
                            builder.AddAttribute(seq, item.Name.LocalName, item.Value);
                        }
                    }

                    // List-view mode needs exactly one child and IsListView equal to "true" in any
                    // case; a list view with two children falls to the normal branch.
                    if (XElement.Elements().Count() == 1 && XElement.Attribute("IsListView") != null && XElement.Attribute("IsListView").Value.ToLower() == "true")
                    {
                        var containedlistview = XElement.Elements().First();
                        string listviewintype = containedlistview.Attribute("PlacingContainerListViewRootVMClass").Value;
                        string listviewincolumn = containedlistview.Attribute("PlacingContainerListViewRootVMColumn").Value;
                        var CDH = GetAndSubscribeToDataHolder(listviewintype, listviewincolumn);
                        if (CDH != null)
                            foreach (IVMClassObject insideObject in CDH.NestingList)
                            {
                                // The same child template is rendered once for each nested object,
                                // with seq threaded through each call.
                                seq = ViewModelRazorUI.DoOneMetaElement(seq, containedlistview, builder, insideObject, null);
                            }
                    }
                    else
                    {
                        // Mouse handlers are wired only in the normal branch and only when a
                        // context object exists.
                        if (ContextIVMClassObject != null)
                        {
                            seq++;
                            _ContextIVMClassObject = ContextIVMClassObject;
                            builder.AddAttribute(seq, "oncontextmenu", EventCallback.Factory.Create<MouseEventArgs>(this, HandleContextMenu));
                            seq++;
                            // Suppresses the browser's own context menu so only the app menu
                            // appears.
                            builder.AddEventPreventDefaultAttribute(seq, "oncontextmenu", true);
                            seq++;
                            builder.AddAttribute(seq, "onmousedown", EventCallback.Factory.Create<MouseEventArgs>(this, HandleCellMouseDown));
                        }

                        foreach (XElement current in XElement.Elements())
                        {
                            seq = ViewModelRazorUI.DoOneMetaElement(seq, current, builder, ContextIVMClassObject, null);
                        }
                    }

                    builder.CloseElement();
                }
            }
        }

        private void HandleCellMouseDown(MouseEventArgs e)
        {
            if (_ContextIVMClassObject != null)
            {
                // Setting the "vCurrent" column to true marks this object as the current one.
                var mine = (_ContextIVMClassObject.Column("vCurrent"));
                mine.ValueAsBool = true;
            }
        }

        private void HandleContextMenu(MouseEventArgs e)
        {
            // Page coordinates are passed so the menu opens at the pointer; nothing happens when
            // the app service is not injected.
            if (NorviRenBlazorApp != null)
                NorviRenBlazorApp.BringUpContextMenu(_ContextIVMClassObject, e.PageX, e.PageY, MenuType.Default);
        }
    }
}
