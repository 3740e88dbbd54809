using System;
using System.Runtime.Serialization;
using Eco.Exceptions;

namespace Eco.FrameworkImpl.Ocl
{
	/// <summary>
	/// Wraps a failure of a query that carried SQL text given from outside (SQL passthrough in an
	/// OCL-PS expression), so that callers can tell such failures from others. The message is the
	/// message of the wrapped failure.
	/// </summary>
	[Serializable]
	public class ExceptionWithSQLPassthroughSuspect : EcoException
	{
		public ExceptionWithSQLPassthroughSuspect(Exception innerException)
			: base(innerException == null ? string.Empty : innerException.Message, innerException)
		{
		}

		protected ExceptionWithSQLPassthroughSuspect(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}
