/*
 * Exception for a row that fails validation, offering the usual constructors, including the
 * protected one that serialization calls when rebuilding an instance.
 */
using System;
using System.Runtime.Serialization;

namespace Eco.Web.UI.WebControls
{
	[Serializable]
	public class RowValidationFailedException : Exception
	{
		public RowValidationFailedException()
			: base()
		{ }

		public RowValidationFailedException(string message)
			: base(message)
		{ }

		protected RowValidationFailedException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{ }

		public RowValidationFailedException(string message, Exception inner) : base(message, inner)
		{ }
	}
}
