using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using Eco.ObjectRepresentation;
using Eco.Subscription;

namespace Eco.Services
{
	/// <summary>
	/// Handles execution by thread 
	/// </summary>
	public interface IAsyncSupportService {
		/// <summary>
		/// Turn on statement will create new thread if called when thread has not been created yet
		/// </summary>
		void TurnOnAsyncHandling();
        /// <summary>
        /// Turn off statement that shuts down the async worker thread, Only effective when async handling has been turned on.
        /// </summary>
		void TurnOffAsyncHandling();
		/// <summary>
		/// Probably will be running in async background thread
		/// </summary>
		/// <param name="task"></param>
		void PerformTaskAsync(Action task);
		/// <summary>
		/// Runs the task imidiately if not in async thread
		/// </summary>
		/// <param name="task"></param>
		void PerformTaskNowIfInAsyncThread(Action task);
		/// <summary>
		/// Tasks should try to be light weight and return fast
		/// </summary>	
		/// <param name="task"></param>
		void DispatchTaskToMainThread(Action task);

        /// <summary>
        /// Tasks should try to be light weight and return fast        
		/// set asyncexecution=true to start if destiation thread is free, 
        /// asyncexecution=false means will always wait for the destination thread to finish execution
        /// </summary>
		/// <param name="task"></param>
		/// <param name="asyncexecution"></param>
		void DispatchTaskToMainThread(Action task, bool asyncexecution);
		
		/// <summary>
		/// Pending tasks not yet taken by the async thread.
		/// </summary>
		List<Action> AsyncTasksTodo { get; }

		//Synchronization
		List<Exception> AsyncExceptions { get; }

        /// <summary>
        /// Task the async thread is running now, or none between tasks.
        /// </summary>
        Action CurrentAsyncTask { get; }
        Thread ThreadForAsyncOperations { get; }
		/// <summary>
		/// Checks if the current threat we are executing in is the async thread
		/// </summary>
		bool CurrentContextIsAsync { get; }
		/// <summary>
		/// Checks if the current threat we are executing in is the async thread
		/// </summary>
		bool CurrentContextIsTrulyAsync { get;  }
		/// <summary>
		/// Signals an error happened in the async thread
		/// </summary>
		event EventHandler AsyncExceptionsEvent;
        /// <summary>
        /// Signalled when queue has formed for async operations, the first element has been inserted
        /// </summary>
        event EventHandler AsyncQueueHasFormedEvent;
        /// <summary>
        /// Signalled when queue for async tasks is dissolved, i.e. no more queued operations
        /// </summary>
        event EventHandler AsyncQueueDissolvedEvent;
        /// <summary>
        /// Signalled on every async loop with no work to do, signal is owned by main thread so you probably want to register a handler hooked into the the forms UI-thread-event (in winforms: this.Invoke())
        /// </summary>
        event EventHandler AsyncQueueTickEvent;

        /// <summary>
        /// True between TurnOnAsyncHandling and TurnOffAsyncHandling.
        /// </summary>
        bool AsyncHandlingEnabled { get; }

		/// <summary>
		/// performs eco exception handling routines (you know, sends our special exceptions to the toplevel handler where they will be prettyfied)
		/// use this instead of your own try catch if you do not want to propagate any exceptions at all up the stack
		/// </summary>
		/// <param name="action"></param>
		/// <returns>true if error was shown to user</returns>
		bool WrapTaskInStandardExceptionHandling(Action action);

		/// <summary>
		/// run task in another thread wait until task is finished 
		/// </summary>
		/// <param name="task"></param>
		void PerformTaskAsyncWaitUntilFinished(Action task);

        /// <summary>
        /// Raises the async worker thread priority when set.
        /// </summary>
        bool AsyncPriorityAboveNormal { get; set; }

        /// <summary>
        /// When true, tasks dispatched to the main thread run at once instead of being queued.
        /// </summary>
        void ExecuteTaskDispatchedToMainThreadImmediately(bool yes);

        /// <summary>
        /// If this is an actual timestamp then the async thread is doing ok, if datetime.minvalue then the job has not started yet
        /// </summary>
        /// <returns></returns>
	    DateTime GetTimeForLastAsyncThreadLoop();
        /// <summary>
        /// Will wait up to the timeout until all Async handling is done. 
        /// </summary>
        /// <param name="ms">The wait time in ms</param>
        /// <returns>true if all was done</returns>
	    bool WaitForWorkDoneWithTimeout(int ms);

	    /// <summary>
	    /// Temporarily lets the main thread fetch, so persistent-storage evaluation from
	    /// expressions can proceed there.
	    /// </summary>
	    bool AllowFetchingFromMainThreadTemporarilyToAllowPSEvalFromOCL { get; set; }

	    /// <summary>
	    /// Drops queued tasks tied to the given object; the result tells whether any were removed.
	    /// </summary>
	    bool RemoveTasksForObject(object objectToRemove);

        /// <summary>
        /// Link this object with a CriticalEvalMonitor inside an using statement - then if this thread enters an EvalOCL expression the 
        /// async thread will block if the main thread is inside a CriticalEvalMonitor
        /// </summary>
        object InsideCriticalEvalMonitor { get;  }

        /// <summary>
        /// Enter and Exit mark the main thread inside an expression and are called in pairs.
        /// </summary>
        void MainThreadInExpressionEnter();
        void MainThreadInExpressionExit();

       /// <summary>
       /// Supplies the platform's invoke mechanism used to reach the main thread.
       /// </summary>
       void InjectThePlatformDispatcherEqvivalent(ISynchronizeInvoke platformDispatcherEqvivalent);
        IEcoServiceProvider ServiceProvider { get; }
    }
}
