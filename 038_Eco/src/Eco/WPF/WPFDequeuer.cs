using System.Windows.Threading;
using Eco.Handles;

namespace Eco.WPF
{
	/// <summary>3.Activate Dequeuer: Dequeuer on start!!!
    ///           is operated by the dispatcher and starts when the dispatcher
    ///           is idle (ContextIdle). To make this happend the WPFDequeuer.Active
    ///           property is set to true. This will hook into the onIdle
    ///           callback that is queued when the WPF Dispatch is idle. A EmptyAction
    ///           will be called to step the DisplayQueue if queue is not empty.
    /// 
    ///           Be very carfull with the Dispatcher.Invoke method, it may fail
    ///           if the Dispatcher  is exiting
    /// </summary>
	public class WPFDequeuer
	{
		public delegate void EmptyAction();

		private static bool c_Active = false;
		private static readonly object c_ActiveLock = new object();

		private static Dispatcher _mainDispatcher;

		/// <summary>2. Static instantiation installs the DispatcherTimerAdaptor
        /// </summary>
        static WPFDequeuer()
		{
			DispatcherTimerAdaptor.InstallInViewModelDefinitionsInApplication();
		}

        /// <summary>8.1 Eventhandler( OnDisplayQueueNotEmpty )
        ///         Unhook Event and HookIdle to enable ContextIdle
        /// </summary>
        /// <remarks> Re-hook in 9. OnIdle</remarks>
        private static void OnDisplayQueueNotEmpty()
		{
			// Unsubscribing first means a burst of new work queues only one idle callback; OnIdle
			// subscribes again after stepping.
			DisplayQueue.OnQueueNotEmpty -= OnDisplayQueueNotEmpty;
			HookIdle();
		}

		private static void OnIdle()
		{
			// When inactive, OnIdle skips the re-subscribe, so the idle cycle stops here.
			if (Active)
			{
                // 9. Eventhandler( OnIdle): step the current thread cursor of the DisplayQueue
                DisplayQueue.StepCurrentThreadCursor();

                // Re-hook so that new work in the queue schedules the next idle step
                DisplayQueue.OnQueueNotEmpty += OnDisplayQueueNotEmpty;

                ElementHandle.EnsureAllBindingLists();
			}
		}

		public static bool Active
		{
			set
			{
				if (value == c_Active)
					return;
				lock (c_ActiveLock)
				{
					if (value != c_Active) //rechecking
					{
						if (value)
						{
							// Set Active from the UI thread: Dispatcher.CurrentDispatcher belongs
							// to the calling thread, and OnIdle runs on that dispatcher.
							_mainDispatcher = Dispatcher.CurrentDispatcher;    
							
                            // 4.1 HookIdle: queue the OnIdle-method on the dispatcher
                            HookIdle();
						}
						c_Active = value;
					}
				}
			}
			get { return c_Active; }

		}

		/// <summary>4.2 HookIdle:
		///         queue OnIdle at ContextIdle priority
		/// </summary>
		private static void HookIdle ()
		{
			// ContextIdle runs only after input and rendering work, so queue steps never delay the
			// UI.
			_mainDispatcher.BeginInvoke (DispatcherPriority.ContextIdle, new EmptyAction (OnIdle));
		}


     }
}
