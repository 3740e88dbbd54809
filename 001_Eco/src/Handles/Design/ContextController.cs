/*
 * Watches the Windows Forms designer and the IDE, and turns designer, selection, component and
 * project notifications into one batched ContextEvent for the context inspector. Initialize must
 * be given the designer event service; it hooks active-designer changes and the IDE's compile and
 * project-close events. Each designer switch moves the selection and component-change handlers to
 * the new host. Every handler only ORs a DispatchEvent bit into a shared mask through QueueEvent,
 * and the first bit attaches a one-shot Application.Idle handler that raises ContextEvent with the
 * whole mask and then resets it. The single instance is reached through Instance, and the
 * inspector form is created lazily.
 */
namespace Eco.Handles.Design
{
	using System;
	using System.Windows.Forms;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	
	using Eco.Ide;
	using WinForm = Eco.WinForm;
	using Handles = Eco.Handles;
	using Services = Eco.Services;
	
	public delegate void ChangeEventHandler(object sender, ChangeEventArgs e);

	/// <summary>
	/// Context controller
	/// </summary>
	public sealed class ContextController : IDisposable
	{
		/// <summary>
		/// Flags queued since the last idle dispatch; Unknown, zero, means no Idle handler is
		/// attached.
		/// </summary>
		DispatchEvent m_DispatchEvents;
		

		private bool m_Enabled = EcoIdeOptions.EnableContextAgent();

		/// <summary>
		/// Context event. All context events are fired through this singleton event.
		/// </summary>
		public event ChangeEventHandler ContextEvent;

		/// <summary>
		/// Context agent enabled flag
		/// </summary>
		public bool Enabled
		{
			// Both this instance's flag and the IDE option must be true, so turning the option off
			// disables the agent at once.
			get { return m_Enabled && EcoIdeOptions.EnableContextAgent(); }
			set { m_Enabled = value; }
		}

		private void QueueEvent(DispatchEvent triggerEvent)
		{
			// The Idle handler is attached only on the first queued bit, so many notifications
			// before idle add just one handler.
			if (m_DispatchEvents == DispatchEvent.Unknown)
				Application.Idle += new EventHandler(OnIdleContextEvent);

			// Bits accumulate; for example a selection change followed by a component change gives
			// 0x2 | 0x4 = 0x6, delivered in one ContextEvent.
			m_DispatchEvents |= triggerEvent;
		}

		private void OnIdleContextEvent(object sender, EventArgs args)
		{
			// Detaching first makes the dispatch run once per batch; the next QueueEvent attaches
			// it again.
			Application.Idle -= new EventHandler(OnIdleContextEvent);
			try
			{
				if (Enabled)
				{
					// A closed project clears the form before handlers run, so they start from an
					// empty inspector.
					if ((m_DisplayForm != null) && ((m_DispatchEvents & DispatchEvent.ProjectClosed) == DispatchEvent.ProjectClosed))
							m_DisplayForm.ClearInfo(Context.Global, null);

					// Uses DisplayForm, which creates the form if needed, and reads the active
					// designer, so Initialize must have run before any event is dispatched.
					if (ContextEvent != null)
						ContextEvent(this, new ChangeEventArgs(designerEventService.ActiveDesigner, DisplayForm, m_DispatchEvents));
				}
				else
				{
					if (m_DisplayForm != null)
						m_DisplayForm.ClearInfo(Context.Global, null);

					// While disabled, the local flag is reset from the IDE option, so a value set
					// through Enabled lasts only until the next dispatch.
					m_Enabled = EcoIdeOptions.EnableContextAgent();
				}
			}
			finally
			{
				// The reset runs even if a handler throws, so the next QueueEvent attaches the
				// Idle handler again.
				m_DispatchEvents = DispatchEvent.Unknown;
			}
		}

		/// <summary>
		/// This is singleton pattern, use Instance property from external code.
		/// Private implies Singleton.
		/// </summary>
		private ContextController()
		{
		}

		private static ContextController m_Instance;

		/// <summary>
		/// Instance for singleton pattern, this is what will be used from all instantiation sites.
		/// </summary>
		public static ContextController Instance
		{
			get
			{
				if (m_Instance == null)
					m_Instance = new ContextController();

				return m_Instance;
			}
		}

		/// <summary>
		/// Static, so the form is shared, and it is created only when DisplayForm is first read.
		/// </summary>
		private static ContextComponentsForm m_DisplayForm;

		private ContextComponentsForm DisplayForm
		{
			get
			{
				if (m_DisplayForm == null)
					m_DisplayForm = new ContextComponentsForm();

				return m_DisplayForm;
			}
		}

		/// <summary>
		/// Shows the Display Form
		/// </summary>
		public void ShowForm()
		{
			DisplayForm.Show();
		}

		/// <summary>
		/// Returns the root UI control for the Context Inspector also known as DisplayForm
		/// </summary>
		/// <returns></returns>
		public Control GetRootControl()
		{
			return DisplayForm.GetRootComponent();
		}

		/// <summary>
		/// dispose content context controller
		/// </summary>
		public void Dispose()
		{
			IIdeService svc = EcoIdeIntegration.GetService(typeof (IIdeService)) as IIdeService;
			if(svc != null)
				svc.PostCompile -= new PostCompileEventHandler(OnPostCompile);
			if (m_DisplayForm != null)
				m_DisplayForm.Dispose();

			GC.SuppressFinalize(this);
		}

		private IDesignerEventService designerEventService;

		/// <summary>
		/// initializes context controller with the specified designer event service
		/// </summary>
		/// <param name="designerEventService"></param>
		public void Initialize(IDesignerEventService designerEventService)
		{
			// Must be called before events can be dispatched, since the idle handler and the
			// selection handler read this service.
			this.designerEventService = designerEventService;
			designerEventService.ActiveDesignerChanged += new ActiveDesignerEventHandler(OnActiveDesignerChanged);

			IIdeService svc = EcoIdeIntegration.GetService(typeof (IIdeService)) as IIdeService;
			if(svc!=null)
			{
				svc.PostCompile += new PostCompileEventHandler(OnPostCompile);
				svc.ProjectClosed += new EventHandler(OnProjectClosed);
			}
			
		}

		private void OnProjectClosed(object sender, EventArgs args)
		{
			QueueEvent(DispatchEvent.ProjectClosed);
		}

		private void OnPostCompile(object sender, PostCompileArgs e)
		{
			// Only successful builds that are not code-insight compiles are queued, and only after
			// Initialize has stored the designer event service.
			if (e.Success && !e.CodeInsight)
			{
				if (designerEventService != null)
					QueueEvent(DispatchEvent.ProjectRecompiled);
			}
		}

		private void OnActiveDesignerChanged(object sender, ActiveDesignerEventArgs e)
		{
			// DesignerChanged is queued even when no new designer exists, so handlers still hear
			// of the switch at idle.
			QueueEvent(DispatchEvent.DesignerChanged);
			// Without a new designer the form is cleared at once rather than at idle.
			if (e == null || e.NewDesigner == null)
			{
				if (m_DisplayForm != null)
					m_DisplayForm.ClearInfo(Context.Global, null);
			}
			else
			{

				IDesignerHost oldHost = e.OldDesigner;
				// Removing with new delegate instances works because delegate equality compares
				// target and method, so the old host stops feeding this controller.
				if (e.OldDesigner != null)
				{
					ISelectionService selectionService = (ISelectionService) oldHost.GetService(typeof (ISelectionService));
					if (selectionService != null)
						selectionService.SelectionChanged -= new EventHandler(OnSelectionChanged);

					IComponentChangeService componentChangeService = (IComponentChangeService) oldHost.GetService(typeof (IComponentChangeService));
					if (componentChangeService != null)
					{
						componentChangeService.ComponentChanged -= new ComponentChangedEventHandler(OnComponentChanged);
						componentChangeService.ComponentAdded -= new ComponentEventHandler(OnComponentAdded);
						componentChangeService.ComponentRemoved -= new ComponentEventHandler(OnComponentRemoved);
					}
				}

				IDesignerHost host = e.NewDesigner;

				ISelectionService newSelectionService =
					(ISelectionService) host.GetService(typeof (ISelectionService));
				if (newSelectionService != null)
					newSelectionService.SelectionChanged += new EventHandler(OnSelectionChanged);

				IComponentChangeService newComponentChangeService =
					(IComponentChangeService) host.GetService(typeof (IComponentChangeService));
				if (newComponentChangeService != null)
				{
					newComponentChangeService.ComponentChanged += new ComponentChangedEventHandler(OnComponentChanged);
					newComponentChangeService.ComponentAdded += new ComponentEventHandler(OnComponentAdded);
					newComponentChangeService.ComponentRemoved += new ComponentEventHandler(OnComponentRemoved);
				}
				// Queued so handlers refresh for the new designer's current selection.
				QueueEvent(DispatchEvent.SelectionChanged);
			}
		}

		/// <summary>
		/// Helper to test the component binding
		/// </summary>
		private IComponent m_SelectedComponent;

		private void OnSelectionChanged(object sender, EventArgs e)
		{
			// The selection is read from the active designer, not from the sender.
			if (designerEventService != null && designerEventService.ActiveDesigner != null)
			{
				ISelectionService selectionService =
					(ISelectionService) designerEventService.ActiveDesigner.GetService(typeof (ISelectionService));

				// The cast is to Component, so a selected IComponent that does not derive from
				// Component is stored as null.
				if (selectionService != null)
					m_SelectedComponent = selectionService.PrimarySelection as Component;
				else
					m_SelectedComponent = null;

				QueueEvent(DispatchEvent.SelectionChanged);
			}
		}

		private void OnComponentChanged(object sender, ComponentChangedEventArgs ce)
		{
			// Only changes to the primary selected component are queued; with no selection every
			// change is ignored.
			if (ce.Component == m_SelectedComponent && m_SelectedComponent != null)
			{
				QueueEvent(DispatchEvent.ComponentChanged);
			}
		}

		private void OnComponentAdded(object sender, ComponentEventArgs ce)
		{			
			// Additions and removals are queued whatever is selected.
			QueueEvent(DispatchEvent.ComponentAdded);
		}

		private void OnComponentRemoved(object sender, ComponentEventArgs ce)
		{			
			QueueEvent(DispatchEvent.ComponentRemoved);
		}

		/// <summary>
		/// Manually dispatch event to refresh the content agent.
		/// This can be helpful in specific situations, such as when using application
		/// validators and deleting components on a form, where no automatic event fires.
		/// </summary>
		public void Refresh()
		{
			// Queues DesignerChanged, so handlers run at the next idle as after a designer switch.
			QueueEvent(DispatchEvent.DesignerChanged);
		}
	}

}
