/*
 * Adapts a WPF Dispatcher to ISynchronizeInvoke: Invoke runs a delegate on the dispatcher's thread
 * and waits for it, while BeginInvoke queues it and wraps the DispatcherOperation so EndInvoke can
 * block until it finishes and return its result.
 */
using System;
using System.ComponentModel;
using System.Windows.Threading;

namespace Eco.WPF
{
	/// <summary>The WPF Dispatcher seen as an ISynchronizeInvoke, so the async support service
	///          can hand tasks to the UI thread (IAsyncSupportService.InjectThePlatformDispatcherEqvivalent).
	/// </summary>
	public class DispatcherSynchronizeInvoke : ISynchronizeInvoke
	{
		private readonly Dispatcher _dispatcher;

		public DispatcherSynchronizeInvoke(Dispatcher dispatcher)
		{
			_dispatcher = dispatcher;
		}

		public bool InvokeRequired
		{
			get { return !_dispatcher.CheckAccess(); }
		}

		public IAsyncResult BeginInvoke(Delegate method, object[] args)
		{
			// A null args array becomes an empty one before it reaches the dispatcher.
			return new DispatcherOperationAsyncResult(_dispatcher.BeginInvoke(method, args ?? new object[0]));
		}

		public object EndInvoke(IAsyncResult result)
		{
			// Only results from this class's BeginInvoke pass this cast; any other IAsyncResult
			// throws.
			DispatcherOperation op = ((DispatcherOperationAsyncResult)result).Operation;
			op.Wait();
			return op.Result;
		}

		public object Invoke(Delegate method, object[] args)
		{
			return _dispatcher.Invoke(method, args ?? new object[0]);
		}

		private class DispatcherOperationAsyncResult : IAsyncResult
		{
			public readonly DispatcherOperation Operation;

			public DispatcherOperationAsyncResult(DispatcherOperation operation)
			{
				Operation = operation;
			}

			public bool IsCompleted
			{
				// Aborted counts as completed, so polling IsCompleted ends even when the delegate
				// never ran.
				get { return Operation.Status == DispatcherOperationStatus.Completed || Operation.Status == DispatcherOperationStatus.Aborted; }
			}

			public System.Threading.WaitHandle AsyncWaitHandle
			{
				get { return ((IAsyncResult)Operation.Task).AsyncWaitHandle; }
			}

			public object AsyncState
			{
				get { return null; }
			}

			public bool CompletedSynchronously
			{
				get { return false; }
			}
		}
	}
}
