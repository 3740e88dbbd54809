using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.ExceptionServices;
using System.Threading;
using Eco.Framework;
using Eco.ObjectRepresentation;

namespace Eco.Services.Impl
{
    /// <summary>
    /// Runs tasks on one background thread while async handling is on, and at once on the calling
    /// thread while it is off. Tasks for the main thread go through the injected dispatcher
    /// (ISynchronizeInvoke) when there is one and it asks for invoking, else they run at once.
    /// Exceptions of background tasks are collected in AsyncExceptions and signalled through
    /// AsyncExceptionsEvent.
    /// </summary>
    public class AsyncSupportServiceImpl : EcoSpacePart, IAsyncSupportService
    {
        private const int IdleTickMilliseconds = 100;

        private readonly object m_QueueLock = new object();
        private readonly List<Action> m_Tasks = new List<Action>();
        private readonly List<Exception> m_Exceptions = new List<Exception>();
        private readonly object m_CriticalEvalMonitor = new object();
        private Thread m_Thread;
        private volatile bool m_StopRequested;
        private volatile Action m_CurrentTask;
        private DateTime m_LastLoop = DateTime.MinValue;
        private bool m_PriorityAboveNormal;
        private bool m_ExecuteDispatchedImmediately;
        private ISynchronizeInvoke m_Dispatcher;

        public IEcoServiceProvider ServiceProvider { get; set; }

        public event EventHandler AsyncExceptionsEvent;
        public event EventHandler AsyncQueueHasFormedEvent;
        public event EventHandler AsyncQueueDissolvedEvent;
        public event EventHandler AsyncQueueTickEvent;

        public bool AllowFetchingFromMainThreadTemporarilyToAllowPSEvalFromOCL { get; set; }

        public bool AsyncHandlingEnabled
        {
            get { return m_Thread != null; }
        }

        private bool OnAsyncThread
        {
            get { return m_Thread != null && Thread.CurrentThread == m_Thread; }
        }

        /// <summary>
        /// True on the background thread, and everywhere while async handling is off (all work then
        /// runs in the one context).
        /// </summary>
        public bool CurrentContextIsAsync
        {
            get { return !AsyncHandlingEnabled || OnAsyncThread; }
        }

        /// <summary>
        /// True only on the background thread.
        /// </summary>
        public bool CurrentContextIsTrulyAsync
        {
            get { return OnAsyncThread; }
        }

        public List<Action> AsyncTasksTodo
        {
            get
            {
                lock (m_QueueLock)
                    return new List<Action>(m_Tasks);
            }
        }

        public List<Exception> AsyncExceptions
        {
            get
            {
                lock (m_Exceptions)
                    return m_Exceptions;
            }
        }

        public Action CurrentAsyncTask
        {
            get { return m_CurrentTask; }
        }

        public Thread ThreadForAsyncOperations
        {
            get { return m_Thread; }
        }

        public object InsideCriticalEvalMonitor
        {
            get { return m_CriticalEvalMonitor; }
        }

        public bool AsyncPriorityAboveNormal
        {
            get { return m_PriorityAboveNormal; }
            set
            {
                m_PriorityAboveNormal = value;
                Thread thread = m_Thread;
                if (thread != null)
                    thread.Priority = value ? ThreadPriority.AboveNormal : ThreadPriority.Normal;
            }
        }

        public void TurnOnAsyncHandling()
        {
            lock (m_QueueLock)
            {
                if (m_Thread != null)
                    return;
                m_StopRequested = false;
                Thread thread = new Thread(WorkLoop);
                thread.IsBackground = true;
                thread.Name = "Eco async support";
                thread.Priority = m_PriorityAboveNormal ? ThreadPriority.AboveNormal : ThreadPriority.Normal;
                m_Thread = thread;
                thread.Start();
            }
        }

        /// <summary>
        /// Stops the background thread after the task it runs; tasks still queued then run on the
        /// calling thread, so none is lost.
        /// </summary>
        public void TurnOffAsyncHandling()
        {
            Thread thread;
            lock (m_QueueLock)
            {
                thread = m_Thread;
                if (thread == null)
                    return;
                m_StopRequested = true;
                Monitor.PulseAll(m_QueueLock);
            }
            if (Thread.CurrentThread != thread)
                thread.Join();
            lock (m_QueueLock)
                m_Thread = null;
            List<Action> left;
            lock (m_QueueLock)
            {
                left = new List<Action>(m_Tasks);
                m_Tasks.Clear();
            }
            foreach (Action task in left)
                RunTask(task);
        }

        public void PerformTaskAsync(Action task)
        {
            if (task == null)
                throw new ArgumentNullException("task");
            if (!AsyncHandlingEnabled)
            {
                task();
                return;
            }
            bool formed;
            lock (m_QueueLock)
            {
                formed = m_Tasks.Count == 0 && m_CurrentTask == null;
                m_Tasks.Add(task);
                Monitor.PulseAll(m_QueueLock);
            }
            if (formed)
                Raise(AsyncQueueHasFormedEvent);
        }

        /// <summary>
        /// Runs the task at once on the background thread (or while async handling is off);
        /// elsewhere it is queued for the background thread.
        /// </summary>
        public void PerformTaskNowIfInAsyncThread(Action task)
        {
            if (task == null)
                throw new ArgumentNullException("task");
            if (CurrentContextIsAsync)
                task();
            else
                PerformTaskAsync(task);
        }

        /// <summary>
        /// Runs the task in the async context and returns when it is done; an exception of the task
        /// is thrown here.
        /// </summary>
        public void PerformTaskAsyncWaitUntilFinished(Action task)
        {
            if (task == null)
                throw new ArgumentNullException("task");
            if (CurrentContextIsAsync)
            {
                task();
                return;
            }
            Exception failure = null;
            using (ManualResetEvent done = new ManualResetEvent(false))
            {
                PerformTaskAsync(delegate
                {
                    try
                    {
                        task();
                    }
                    catch (Exception e)
                    {
                        failure = e;
                    }
                    finally
                    {
                        done.Set();
                    }
                });
                done.WaitOne();
            }
            if (failure != null)
                ExceptionDispatchInfo.Capture(failure).Throw();
        }

        public void DispatchTaskToMainThread(Action task)
        {
            DispatchTaskToMainThread(task, false);
        }

        /// <summary>
        /// With asyncexecution the task is posted to the main thread and this returns at once;
        /// without, this waits until the main thread has run it.
        /// </summary>
        public void DispatchTaskToMainThread(Action task, bool asyncexecution)
        {
            if (task == null)
                throw new ArgumentNullException("task");
            ISynchronizeInvoke dispatcher = m_Dispatcher;
            if (m_ExecuteDispatchedImmediately || dispatcher == null || !dispatcher.InvokeRequired || (!AsyncHandlingEnabled && !UseDispatchEvenIfAsyncHandlingIsOff))
            {
                task();
                return;
            }
            if (asyncexecution)
                dispatcher.BeginInvoke(task, null);
            else
                dispatcher.Invoke(task, null);
        }

        /// <summary>
        /// Without async handling a task for the main thread runs at once where it is given; a
        /// thread of its own that drives the space while async handling is off (a step debugger)
        /// sets this so that its tasks still go to the main thread.
        /// </summary>
        public bool UseDispatchEvenIfAsyncHandlingIsOff { get; set; }

        public void ExecuteTaskDispatchedToMainThreadImmediately(bool yes)
        {
            m_ExecuteDispatchedImmediately = yes;
        }

        public void InjectThePlatformDispatcherEqvivalent(ISynchronizeInvoke platformDispatcherEqvivalent)
        {
            m_Dispatcher = platformDispatcherEqvivalent;
        }

        /// <summary>
        /// Runs the action; an exception is recorded in AsyncExceptions and signalled instead of
        /// thrown. True when there was one.
        /// </summary>
        public bool WrapTaskInStandardExceptionHandling(Action action)
        {
            if (action == null)
                throw new ArgumentNullException("action");
            try
            {
                action();
                return false;
            }
            catch (Exception e)
            {
                lock (m_Exceptions)
                    m_Exceptions.Add(e);
                Raise(AsyncExceptionsEvent);
                return true;
            }
        }

        public DateTime GetTimeForLastAsyncThreadLoop()
        {
            return m_LastLoop;
        }

        /// <summary>
        /// Waits until no task is queued or running; true when that happened within the time.
        /// </summary>
        public bool WaitForWorkDoneWithTimeout(int ms)
        {
            if (!AsyncHandlingEnabled || OnAsyncThread)
                return true;
            DateTime until = DateTime.UtcNow.AddMilliseconds(ms);
            lock (m_QueueLock)
            {
                while (m_Tasks.Count > 0 || m_CurrentTask != null)
                {
                    int left = (int)(until - DateTime.UtcNow).TotalMilliseconds;
                    if (left <= 0)
                        return false;
                    Monitor.Wait(m_QueueLock, left);
                }
            }
            return true;
        }

        /// <summary>
        /// Removes the queued tasks whose delegate target is the object; true when any was removed.
        /// </summary>
        public bool RemoveTasksForObject(object objectToRemove)
        {
            lock (m_QueueLock)
                return m_Tasks.RemoveAll(t => ReferenceEquals(t.Target, objectToRemove)) > 0;
        }

        /// <summary>
        /// The main thread holds the evaluation monitor while it evaluates, so background tasks
        /// (which hold it while they run) do not evaluate at the same time.
        /// </summary>
        public void MainThreadInExpressionEnter()
        {
            if (AsyncHandlingEnabled && !OnAsyncThread)
                Monitor.Enter(m_CriticalEvalMonitor);
        }

        public void MainThreadInExpressionExit()
        {
            if (Monitor.IsEntered(m_CriticalEvalMonitor))
                Monitor.Exit(m_CriticalEvalMonitor);
        }

        private void WorkLoop()
        {
            while (true)
            {
                Action task = null;
                bool dissolved = false;
                bool idle = false;
                lock (m_QueueLock)
                {
                    m_LastLoop = DateTime.Now;
                    if (m_StopRequested)
                        return;
                    if (m_Tasks.Count == 0)
                    {
                        if (!Monitor.Wait(m_QueueLock, IdleTickMilliseconds))
                            idle = true;
                    }
                    if (m_StopRequested)
                        return;
                    if (m_Tasks.Count > 0)
                    {
                        task = m_Tasks[0];
                        m_Tasks.RemoveAt(0);
                        m_CurrentTask = task;
                    }
                }
                if (task != null)
                {
                    lock (m_CriticalEvalMonitor)
                        RunTask(task);
                    lock (m_QueueLock)
                    {
                        m_CurrentTask = null;
                        dissolved = m_Tasks.Count == 0;
                        Monitor.PulseAll(m_QueueLock);
                    }
                    if (dissolved)
                        Raise(AsyncQueueDissolvedEvent);
                }
                else if (idle)
                    Raise(AsyncQueueTickEvent);
            }
        }

        private void RunTask(Action task)
        {
            WrapTaskInStandardExceptionHandling(task);
        }

        /// <summary>
        /// Queue events are raised on the main thread.
        /// </summary>
        private void Raise(EventHandler handler)
        {
            if (handler == null)
                return;
            DispatchTaskToMainThread(delegate { handler(this, EventArgs.Empty); }, true);
        }

        protected override void DoDeactivate()
        {
            TurnOffAsyncHandling();
        }

        public override void CleanForFree()
        {
            TurnOffAsyncHandling();
            ServiceProvider = null;
            m_Dispatcher = null;
        }
    }
}
