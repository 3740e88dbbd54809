/*
 * Declares the event data for a realtime invalidation, a Locator and a feature, and
 * OptimisticLockException, an InvalidOperationException subtype with the usual constructor set.
 */
using System;


using Eco.Cache;
using Eco.UmlRt;

namespace Eco.Services
{
	public class InvalidateByRealtimeDoneArgs : EventArgs
	{
		public Locator Locator { get; set; }
		public IStructuralFeature Feature { get; set; }
	}

	[Serializable]
	public class OptimisticLockException : InvalidOperationException
	{
		public OptimisticLockException() { }
		public OptimisticLockException(string message) : base(message) { }
		public OptimisticLockException(string message, Exception inner) : base(message, inner) { }
		/// <summary>
		/// Serialization constructor, used when this [Serializable] exception is rebuilt from
		/// SerializationInfo.
		/// </summary>
		protected OptimisticLockException(
		  System.Runtime.Serialization.SerializationInfo info,
		  System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
	}
}
