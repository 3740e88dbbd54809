/*
 * Records when, and on which thread, an exception object was created, and optionally its creation
 * stack trace. A finalization time can be set later, and ToString reports the creation time,
 * finalization time, lifetime and stack.
 */
using System;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.Threading;

namespace Eco.Support
{
    [Serializable()]
    public class InvokedFinalizerException:Exception
    {
		public readonly DateTime InstantiationTime = DateTime.UtcNow;
		public DateTime? FinalizationTime = null;
	    public readonly int InstantiationThreadId = Thread.CurrentThread.ManagedThreadId;
		public readonly StackTrace InstantiationStackTrace = null;

		public InvokedFinalizerException() : base("A finalizer was invoked.")
		{
			// Only this constructor can capture a stack trace, and only when the MemoryTracking
			// flag is set. The other constructors leave InstantiationStackTrace null.
			if (MemoryTracking.CollectInstantiationStackTrace)
				InstantiationStackTrace = new StackTrace(true);
		}

        public InvokedFinalizerException(string message) : base(message) {}
        public InvokedFinalizerException(string message, Exception inner) : base(message, inner) { }
        
        // the deserialization constructor, used when remoting
        protected InvokedFinalizerException(SerializationInfo info, StreamingContext context) : base(info, context) { }

		public override string ToString()
		{
			// While FinalizationTime is null, the lifetime and finalization time print as empty.
			// For example, creation at 10:00:00 and finalization at 10:00:05 give a lifetime of 5.
			return
				"Time: " + InstantiationTime.ToString() + Environment.NewLine +
				"Finalization Time: " + FinalizationTime.ToString() + Environment.NewLine +
				"Lifetime (s): " + (FinalizationTime - InstantiationTime)?.TotalSeconds + Environment.NewLine +
				"Stack: " + InstantiationStackTrace?.ToString();
		}
	}
}
