/*
 * Keeps, separately for each thread, one active auto-subscription context and a stack of the
 * contexts it replaced, so that subscription scopes can nest. StartSubscribe saves the thread's
 * current context and makes a new one active. That saved context is null for the outermost scope.
 * EndSubscribe accepts only the active context and restores the saved one, so each thread must end
 * its scopes in the reverse order it started them. CleanForFree and GetRuntimeInformation read the
 * same per-thread stacks.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Linq;
using Eco.Framework;
using Eco.Services;
using Eco.Subscription;
using System.Threading;
using Eco.Handles;

#endregion
namespace Eco.Services.Impl
{
	public class AutoSubscriptionServiceImpl : EcoSpacePart, IAutoSubscriptionService, IExecutionAndDebug
	{
		//This have to be threadsafe as well

		//The thread remembers what contexts used to be active (just as in a stack)
		private readonly System.Threading.ThreadLocal<System.Collections.Generic.Stack<AutoSubscriptionContextImpl>> _oldContexts = new System.Threading.ThreadLocal<Stack<AutoSubscriptionContextImpl>>(() => { return new Stack<AutoSubscriptionContextImpl>(); }, true);

		//Each thread can have one active context
		private readonly System.Threading.ThreadLocal<AutoSubscriptionContextImpl> _activeContext = new System.Threading.ThreadLocal<AutoSubscriptionContextImpl>();
		private int _sanitycount = 0;

		IAutoSubscriptionContext IAutoSubscriptionService.StartSubscribe(ISubscriber subscriber, string autoSubscriberTagname)
		{
			EnsureActive();
			// The old value is pushed even when it is null, so pushes and pops stay paired and the
			// matching EndSubscribe restores exactly what was active before.
			_oldContexts.Value.Push(_activeContext.Value);

			var context = new AutoSubscriptionContextImpl(this, subscriber, autoSubscriberTagname);

			_sanitycount++;
			_activeContext.Value = context;
			return _activeContext.Value;
		}

		IAutoSubscriptionContext IAutoSubscriptionService.ActiveContext => _activeContext?.Value;

		ISubscriber IAutoSubscriptionService.ActiveSubscriber
		{
			get
			{
				try
				{
					// Returns null when this thread has no active context, and also when the
					// ThreadLocal has already been disposed.
					return _activeContext.Value?.Subscriber != null ? _activeContext.Value.Subscriber : null;
				}
				catch (ObjectDisposedException)
				{
					return null;
				}
			}
		}

		internal void EndSubscribe(AutoSubscriptionContextImpl context)
		{
			// Only the innermost context of this thread may end. For example, if A is started and
			// then B, ending A first throws and leaves B active.
			if (context != _activeContext.Value)
				throw new InvalidOperationException("Can only end subscription for active context");
			_sanitycount--;
			_activeContext.Value = _oldContexts.Value.Pop();
		}

		private bool _isCleanedAndFreed = false;
		public override void CleanForFree()
		{
			if (!_isCleanedAndFreed)
			{
				try
				{
					// The flag is set first, so repeated calls do nothing. Only the calling
					// thread's stack is cleared, because Value is per thread.
					_isCleanedAndFreed = true;
					if (_oldContexts.Value != null)
						_oldContexts.Value.Clear();
					_oldContexts.Value = null;
				}
				catch (ObjectDisposedException)
				{
					//ignore
				}
			}
		}

		public void PruneResources(bool LowMemoryCondition)
		{ }

		public EcoRuntimeInformation GetRuntimeInformation(IExecutionAndDebug owner, DebugSettingsStack settings, int depth)
		{
			var result = new AutoSubscriptionServiceImplRunTimeInformation();
			// The ThreadLocal was created with trackAllValues true, so Values holds one stack per
			// thread that has used it. ContextsCount sums the stack depths: it counts saved
			// contexts, including the null pushed by each outermost scope, but not the active
			// ones.
			result.ThreadCount = _oldContexts.Values.Count;
			result.ContextsCount = _oldContexts.Values.Select(stack => stack.Count).Sum();

			return result;
		}
		public class AutoSubscriptionServiceImplRunTimeInformation : EcoRuntimeInformation
		{
			public int ThreadCount;
			public int ContextsCount;
		}
	}
}
