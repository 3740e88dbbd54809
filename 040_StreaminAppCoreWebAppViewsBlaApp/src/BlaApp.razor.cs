/*
 * Renders a view-model class as a CSS grid of editor components, followed by Refresh and Navigate
 * buttons. BuildRenderTree fetches a rendering context for the bound VMClass, writes the context's
 * grid styles, then walks the context's list of seen grid controls. Each control is reduced to a
 * ViewModelColumn, and GetComponentTypeFromVMC picks the Razor component that hosts it, first
 * through a tagged-value factory lookup and then from the column's result type. VMClass must be
 * set before rendering, since both the render and Refresh dereference it without a check.
 */
using System;
using NorviRen.SharedInterfaces.WebAssembly;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace StreaminAppCoreWebApp.Views.BlaApp;

public class ViewModelBlaap : ComponentBase
{
    private NavigationManager _NavigationManager;

    [Inject]
    protected NavigationManager NavigationManager
    {
        get => _NavigationManager;
        set => _NavigationManager = value;
    }

    [Parameter]
    public IVMClassIntf VMClass { get; set; }

    [Parameter]
    public StreamingApp.StreamingAppOneBlazorSession StreamingAppOneBlazorSession { get; set; }

    /// <summary>
    /// Bound to the Refresh button below; asks the bound VMClass to bring its members up to date.
    /// </summary>
    public void Refresh()
    {
        int ticks;
        VMClass.EnsureMembersAreUpToDate(out ticks);
    }

    internal void CurrentViewChanged()
    {
    }

    public void Navigate()
    {
        _NavigationManager.NavigateTo("BlaApp/ViewOneThing/9!5");
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The context is looked up by the class's runtime name and supplies both the CSS grid
        // styles and the ordered list of controls to render.
        var renderingContext = StreamingApp.StreamingAppBlazorSingleton.GetViewComponent(
            VMClass.ViewModelClass.RuntimeName, VMClass as Eco.ViewModel.Runtime.VMClass);

        builder.AddMarkupContent(0, renderingContext.CSSGridStyles);

        // Grid sequence numbers start at 10, after the style markup at 0, and grow by one per
        // builder call, so a skipped control consumes none.
        int seq = 10;
        builder.OpenElement(seq++, "div");

        builder.AddAttribute(seq++, "class", "mg_" + VMClass.ViewModelClass.RuntimeName + " CSSGridRendering");
        foreach (var gci in renderingContext.ListOfSeenGridControls)
        {
            // A reference that is a ViewModelColumn is used as is; the two checks below replace it
            // with an action's column or a class's root column, and any other reference leaves vmc
            // null, so the control is skipped.
            var vmc = gci.RenderingReference as Eco.ViewModel.Runtime.ViewModelColumn;

            if (gci.RenderingReference is Eco.BootstrapLayout.ActionRenderInfo)
                vmc = (gci.RenderingReference as Eco.BootstrapLayout.ActionRenderInfo).column;

            if (gci.RenderingReference is Eco.ViewModel.Runtime.ViewModelClass)
                vmc = (gci.RenderingReference as Eco.ViewModel.Runtime.ViewModelClass).RootColumn;

            if (vmc is not null)
            {
                var editorComponentType = GetComponentTypeFromVMC(vmc);
                if (editorComponentType != null)
                {
                    builder.OpenElement(seq++, "div");
                    // The wrapper class joins the class and column runtime names, for example
                    // class Order and column Total give Order_Total.
                    builder.AddAttribute(seq++, "class", vmc.ViewModelClass.RuntimeName + "_" + vmc.RuntimeName);

                    builder.OpenComponent(seq++, editorComponentType);
                    // Action components receive the column under the ViewModelColumn parameter,
                    // all others under VMCol.
                    if (vmc.IsAction)
                        builder.AddAttribute(seq++, "ViewModelColumn", vmc);
                    else
                        builder.AddAttribute(seq++, "VMCol", vmc);

                    // WebAssembly render mode with prerendering turned off, applied to the editor
                    // only when the current renderer is not interactive.
                    var ir = new Microsoft.AspNetCore.Components.Web.InteractiveWebAssemblyRenderMode(false);

                    // An interactive renderer (a server circuit) renders the editors itself: it takes no
                    // WebAssembly render mode for a child.
                    if (!RendererInfo.IsInteractive)
                        builder.AddComponentRenderMode(ir);

                    builder.CloseComponent();

                    builder.CloseElement();
                }
            }
        }
        builder.CloseElement();

        builder.OpenElement(seq++, "button");
        builder.AddAttribute(seq++, "class", "btn btn-success");
        builder.AddAttribute(seq++, "onclick",
            Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, () => Refresh()));
        builder.AddContent(seq++, "Refresh");
        builder.CloseElement();

        builder.OpenElement(seq++, "button");
        builder.AddAttribute(seq++, "class", "btn btn-success");
        builder.AddAttribute(seq++, "onclick",
            Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, () => Navigate()));
        builder.AddContent(seq++, "Navigate");
        builder.CloseElement();
    }

    private Eco.ViewModel.Runtime.VMClass GetVMClassFromViewModelColumn(Eco.ViewModel.Runtime.VMClass vmclass, Eco.ViewModel.Runtime.ViewModelColumn vmc)
    {
        // Returns the VMClass that vmclass reports as current for the column's ViewModelClass, or
        // null when it reports none.
        var currVmc = vmclass.GetvCurrentVMClassFromViewModelClass(vmc.ViewModelClass);
        if (currVmc is null)
            return null;
        return currVmc;
    }

    private Type GetComponentTypeFromVMC(Eco.ViewModel.Runtime.ViewModelColumn vmc)
    {
        var type = vmc.GetNonNullableResultType();
        // An Ext_ComponentRazor tagged value of the form factory;component takes precedence:
        // foo;Bar looks up the factory key foo after lowercasing and asks that factory for a
        // component named Bar, as written.
        var t = vmc.TaggedValues.ValueForTag("Ext_ComponentRazor", "");
        if (!String.IsNullOrEmpty(t))
        {
            string[] pars = t.Split(';');
            if (pars.Length > 1 && Eco.Modlr.ModelEditor.Logic.ModlrRunStuff.UIComponentFactories.ContainsKey(pars[0].ToLower()))
            {
                Type theFactoryType = Eco.Modlr.ModelEditor.Logic.ModlrRunStuff.UIComponentFactories[pars[0].ToLower()];
                // A new factory instance is created from the registered type on every lookup.
                var factory = Activator.CreateInstance(theFactoryType) as Eco.ViewModel.Runtime.IUIComponentFactory;
                if (factory.GetComponentTypes().TryGetValue(pars[1], out Type compType))
                    return compType;
            }
        }


        // Without a matching factory, scalar result types map to fixed editors; an unlisted CLR
        // type returns null and the control is not rendered.
        if (type == typeof(System.String))
            return typeof(TurnkeyBlaappComp.Components.ViewModelBlaapEditBox);
        else if (type == typeof(System.DateTime))
            return typeof(TurnkeyBlaappComp.Components.ViewModelBlaapEditDateTime);
        else if (type == typeof(System.Int32))
            return typeof(TurnkeyBlaappComp.Components.ViewModelBlaapEditInt);
        else if (type == typeof(System.Double))
            return typeof(TurnkeyBlaappComp.Components.ViewModelBlaapEditDouble);
        else if (type == typeof(System.Boolean))
            return typeof(TurnkeyBlaappComp.Components.ViewModelBlaapEditBool);
        else if (type == null || vmc.ExpressionResultType is Eco.UmlRt.IClass) // a class of a model with code has a CLR type too
        {
            // For object-valued columns, a detail association shown as a grid wins over a pick
            // list, which wins over an action; a column that is none of these returns null.
            if (vmc.DetailAssociation is not null && vmc.DetailAssociation.DisplayAsGrid)
            {
                return typeof(TurnkeyBlaappComp.Components.ViewModelBlaapDataGrid);
            }
            if (vmc.ColumnForPickList is not null)
            {
                return typeof(TurnkeyBlaappComp.Components.ViewModelBlaapEditPicker);
            }
            if (vmc.IsAction)
                return typeof(TurnkeyBlaappComp.Components.ViewModelBlaapAction);
            return null;
        }
        else
            return null;
    }
}
