/*
 * Base designer for ECO components. It places an EcoSpaceDesignerForm panel in the component tray
 * and keeps the tray controls' tooltips in step with the IDE hint option. Initialize must run
 * first: it adds the panel, maps the designed component to the tray, and subscribes to tray and
 * component-change events. As tray controls come and go, the component behind each one is read by
 * reflection and tracked in componentList. Subclasses may auto-hook the component, and every
 * tooltip is rebuilt. Designer verbs come from the shared EcoSpaceDesignerToolbox, filtered by the
 * subclass's DesignerType flags. Picking a verb runs the matching tool on the designed component.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Text;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Reflection;
using System.Drawing;
using Eco.DesignTimeAttributes;
using Eco.Persistence;

namespace Eco.Handles.Design
{

    public abstract class EcoDesigner : ComponentDocumentDesigner
    {
        protected internal abstract IComponent DesignedComponent { get; }
        /// <summary>
        /// A toolbox tool applies only when every bit of this value is also set in the tool's
        /// GetDesignerTypes. For example, a designer type 0b0110 matches a tool reporting 0b0111
        /// but not one reporting 0b0100.
        /// </summary>
        protected internal abstract DesignerTypes DesignerType();
        protected abstract string LabelCaption();
        /// <summary>
        /// Maps each tracked component to the tray control that shows it. The designed root
        /// component maps to the tray itself, so its hint appears on the tray.
        /// </summary>
        private Dictionary<IComponent, Control> componentList = new Dictionary<IComponent, Control>();

        private ToolTip toolTip;
        /// <summary>
        /// The ShowTaskHints value that the tooltips were last built for. OnMouseEnter compares the
        /// current IDE option against it.
        /// </summary>
        private bool showHelpStatus;

        protected EcoDesigner()
        {
        }

        public override DesignerVerbCollection Verbs
        {
            get
            {
                // Uses two passes over the toolbox: the first counts matching tools to size the
                // array, the second fills it in the same order. When no tool matches, the getter
                // returns null rather than an empty collection.
                DesignerVerb[] verbs;
                int verbCount = 0;
                for (int i = 0; i < EcoSpaceDesignerToolbox.Count; i++)
                    if ((EcoSpaceDesignerToolbox.Tool(i).GetDesignerTypes() & DesignerType()) == DesignerType())
                        verbCount++;
                if (verbCount == 0) return null;
                verbs = new DesignerVerb[verbCount];
                verbCount = 0;
                for (int i = 0; i < EcoSpaceDesignerToolbox.Count; i++)
                {
                    if ((EcoSpaceDesignerToolbox.Tool(i).GetDesignerTypes() & DesignerType()) == DesignerType())
                        verbs[verbCount++] = new DesignerVerb(EcoSpaceDesignerToolbox.Tool(i).GetCaption(),
                            new EventHandler(OnExecuteTool));
                }
                return new DesignerVerbCollection(verbs);
            }
        }

        private ComponentTray getTray()
        {
            IRootDesigner rootDesigner = this;
            object view = rootDesigner.GetView(System.ComponentModel.Design.ViewTechnology.Default);
            // The root designer's default view is expected to be the ComponentTray. If it is not,
            // the "as" cast yields null.
            return view as ComponentTray;
        }

        /// <summary>
        /// Reads a public property named "Component" by reflection, so any tray control type that
        /// exposes one works. The result is null when the value is not a Component.
        /// </summary>
        private static Component GetActivityComponent(Control activityControl)
        {
            Type type = activityControl.GetType();
            PropertyInfo p = type.GetProperty("Component");
            return p.GetValue(activityControl, null) as Component;
        }

        /// <summary>
        /// Called for each added tray control when the IDE auto-hookup option is on. It runs before
        /// the null check in OnControlAdded, so the argument can be null.
        /// </summary>
        protected virtual void PerformAutoHookup(Component addedComponent)
        {
        }

        protected void HookupComponent(IAutoHookable hookable, Component component)
        {
            if ((hookable != null) && hookable.CanHookup(component))
                hookable.AutoHookup(component);
        }

        /// <summary>
        /// Hooks up only when exactly one component in the collection qualifies. For example, if
        /// two of three components pass CanHookup, nothing is hooked, because the choice would be
        /// ambiguous. With zero candidates, nothing is hooked either.
        /// </summary>
        protected void HookupCandidates(IAutoHookable hookable, System.ComponentModel.ComponentCollection components)
        {
            if (hookable != null)
            {
                int hookupCandidates = 0;
                Component hookupComponent = null;
                foreach (Component comp in components)
                {
                    if (hookable.CanHookup(comp))
                    {
                        ++hookupCandidates;
                        hookupComponent = comp;
                    }
                }
                if (hookupCandidates == 1)
                    hookable.AutoHookup(hookupComponent);
            }
        }

        private ToolTip ToolTip
        {
            get
            {
                if (toolTip == null)
                {
                    toolTip = new ToolTip();
                    // Keeps long task hints on screen for 20 seconds.
                    toolTip.AutoPopDelay = 20000;
                }
                return toolTip;
            }
        }

        /// <summary>
        /// When hints are enabled, the tooltip is a header for the component type followed by the
        /// ComponentHelpAttribute's dynamic text. A component type without that attribute keeps
        /// whatever tooltip it already had. When hints are disabled, the tooltip is cleared.
        /// </summary>
        private void SetToolTip(Control trayControl, IComponent addedComponent)
        {
            if (EcoIdeOptions.ShowTaskHints())
            {
                ComponentHelpAttribute helpText =
                    Attribute.GetCustomAttribute(addedComponent.GetType(), typeof(ComponentHelpAttribute)) as ComponentHelpAttribute;
                if (helpText != null)
                {
                    StringBuilder text = new StringBuilder();
                    text.Append(DesignStringRes.sUsageTasksHeader(addedComponent.GetType()));
                    text.Append(helpText.DynamicToolText(addedComponent));
                    ToolTip.SetToolTip(trayControl, text.ToString().Trim());
                }
            }
            else
                ToolTip.SetToolTip(trayControl, null);
        }

        /// <summary>
        /// Subclass hook, called after the component has been dropped from componentList.
        /// </summary>
        protected virtual void ComponentRemoved(Component removedComponent)
        {
        }

        private void UpdateAllHints()
        {
            // Rebuilds the tooltip for every tracked pair, including the root component shown on
            // the tray.
            Dictionary<IComponent, Control>.Enumerator e = componentList.GetEnumerator();
            while (e.MoveNext())
                SetToolTip(e.Current.Value, e.Current.Key);
        }

        private void OnControlAdded(object sender, ControlEventArgs e)
        {
            Component addedComponent = GetActivityComponent(e.Control);
            if (EcoIdeOptions.AutoHookupComponents())
                PerformAutoHookup(addedComponent);
            if (addedComponent != null)
            {
                // Dictionary.Add throws if the same component is already tracked.
                componentList.Add(addedComponent, e.Control);
                UpdateAllHints();
            }
        }

        private void OnControlRemoved(object sender, ControlEventArgs e)
        {
            ComponentTray tray = getTray();
            Component removedComponent = GetActivityComponent(e.Control);
            if (removedComponent != null)
            {
                componentList.Remove(removedComponent);
                ComponentRemoved(removedComponent);
            }
        }

        /// <summary>
        /// Any component change can alter the dynamic hint text, so all tooltips are rebuilt.
        /// </summary>
        private void OnComponentChanged(object sender, ComponentChangedEventArgs e)
        {
            UpdateAllHints();
        }

        //In a project without activities when you change show activity hints
        //flag in ide then OnEnter is called so ToolTips get updated properly
        private void OnEnter(object sender, EventArgs e)
        {
            UpdateAllHints();
        }

        private void OnMouseEnter(object sender, EventArgs e)
        {
            // Rebuilds only when the IDE option differs from the state last applied. Because both
            // values are bools that differ, flipping showHelpStatus after the update makes it
            // equal to the current option again.
            if (EcoIdeOptions.ShowTaskHints() != showHelpStatus)
            {
                UpdateAllHints();
                showHelpStatus = !showHelpStatus; //After update
            }
        }


        private void OnExecuteTool(object sender, EventArgs e)
        {
            for (int i = 0; i < EcoSpaceDesignerToolbox.Count; i++)
            {
                // The verb's string form begins with its caption, so the first tool in toolbox
                // order that matches both the designer type and the caption is run. At most one
                // tool executes.
                if (((EcoSpaceDesignerToolbox.Tool(i).GetDesignerTypes() & DesignerType()) == DesignerType()) &&
                    sender.ToString().StartsWith(EcoSpaceDesignerToolbox.Tool(i).GetCaption()))
                {
                    ExecuteArgs args = new ExecuteArgs(((Component)DesignedComponent).Site,
                        DesignedComponent,
                        (ITypeResolutionService)this.GetService(typeof(ITypeResolutionService)));
                    EcoSpaceDesignerToolbox.Tool(i).Execute(args);
                    return;
                }
            }
        }

        /// <summary>
        /// base.Initialize must come first, because the tray view and the services are read right
        /// after it. The panel is added to the tray before ControlAdded is subscribed, so adding it
        /// does not reach OnControlAdded. showHelpStatus is captured before MouseEnter is
        /// subscribed, so the first hover only rebuilds tooltips if the option changes later.
        /// </summary>
        public override void Initialize(IComponent component)
        {
            base.Initialize(component);
            ComponentTray tray = getTray();
            ITypeResolutionService typeRes =
                    (ITypeResolutionService)this.GetService(typeof(ITypeResolutionService));
            EcoSpaceDesignerForm form = new EcoSpaceDesignerForm(DesignedComponent, this, typeRes);
            tray.Controls.Add(form.MainPanel());
            tray.BackColor = SystemColors.Window;
            IComponentChangeService cc =
                (IComponentChangeService)this.GetService(typeof(IComponentChangeService));
            cc.ComponentChanged += new ComponentChangedEventHandler(OnComponentChanged);
            componentList.Add(component, tray);
            tray.ControlAdded += new ControlEventHandler(OnControlAdded);
            tray.ControlRemoved += new ControlEventHandler(OnControlRemoved);
            tray.Enter += new EventHandler(OnEnter); //Activities: when toggling show hint in ide
            showHelpStatus = EcoIdeOptions.ShowTaskHints();
            tray.MouseEnter += new EventHandler(OnMouseEnter);
        }
    }
}
