using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Eco.Persistence.Connection
{
	/// <summary>
	/// Exception occurred when handling data in the database
	/// </summary>
  [Serializable]
  public class DatabaseOperationFailedException : Exception
	{
		// Serialization constructor
		protected DatabaseOperationFailedException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
		/// <summary>
		/// The message usually carries the SQL and parameter values, and the inner exception holds
		/// the provider error.
		/// </summary>
		public DatabaseOperationFailedException(string message, Exception innerException)
			: base(message, innerException)
		{
		}
	}
}
