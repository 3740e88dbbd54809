/*
 * Exception types for OCL errors. The base class keeps the expression text and takes an error
 * position from a leading "number:" in its message. The internal, abort and runtime subclasses
 * differ in the InternalError flag and in how their CreateFmt helpers build the message. Position
 * stays 0 until FixError runs, and both ErrorPointer and ToString depend on it.
 */
using System;
using System.Runtime.Serialization;
using Eco.Exceptions;

namespace Eco.FrameworkImpl.Ocl
{
	[Serializable()]
	public class EBoldOCLError : EcoOclErrorException
	{
		/// <summary>
		/// Write-once: a set only takes effect while the value is still the empty string, so the
		/// first assignment wins.
		/// </summary>
		public string OCL { get { 
		return _OCL;
		} set { 
		if (_OCL==string.Empty)
			_OCL=value;
		}
		}
		private string _OCL=string.Empty;
		public int fPosition = 0;
		public bool ErrorFixed = false;

		public EBoldOCLError(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}


		public EBoldOCLError(string msg)
			: base(msg)
		{
		}

		public EBoldOCLError(string msg,Exception InnerException)
			: base(msg,InnerException)
		{
		}


		/// <summary>
		/// Parses at most once. "12:Division By Zero" gives Position 12. A non-integer before the
		/// colon leaves 0, because TryParse outputs 0 on failure.
		/// </summary>
		public void FixError()
		{
			if (!ErrorFixed)
			{
				string[] e = this.Message.Split(new char[] { ':' }, 2);
				if (e.Length > 1)
					int.TryParse(e[0],System.Globalization.NumberStyles.Integer,null,out fPosition);
				else
					fPosition = 0;
			}
			ErrorFixed = true;

		}
		public override int Position
		{
			get
			{
				return fPosition;
			}
		}

		public override string Expression
		{
			get
			{
				return OCL;
			}
		}
		/// <summary>
		/// Position spaces followed by a caret. Printed under the expression, the caret marks the
		/// error column.
		/// </summary>
		public string ErrorPointer()
		{
			return new String(' ', Position) + '^';
		}
		public override bool InternalError { get { return false; } }

		public override string ToString()
		{
			string s = Message;
			// The marker is added only strictly inside the text. "self.name" with Position 5 gives
			// "self.<ERROR>name".
			if (Position > 0 && Position < Expression.Length)
			{
				s = s + "\r\n" + Expression.Insert(Position, "<ERROR>");
			}
			return s;
		}

	}

	[Serializable()]
	public class EBoldOCLInternalError : EBoldOCLError
	{

		public EBoldOCLInternalError(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}


		public EBoldOCLInternalError(string msg) : base(msg)
		{
		}


		public EBoldOCLInternalError(string msg, Exception InnerException) : base(msg, InnerException)
		{
		}

		public static new EBoldOCLInternalError CreateFmt(string msg, Object[] args)
		{
			return new EBoldOCLInternalError(string.Format(msg, args));
		}

		public override bool InternalError { get { return true; } }

	}

	[Serializable()]
	public class EBoldOCLAbort : EBoldOCLError
	{
		public EBoldOCLAbort(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}


		public EBoldOCLAbort(string msg) : base(msg)
		{
		}


		public EBoldOCLAbort(string msg, Exception InnerException) : base(msg, InnerException)
		{
		}

		/// <summary>
		/// Unlike the other CreateFmt versions, this one also keeps the template and the arguments
		/// on the exception.
		/// </summary>
		public static new EBoldOCLAbort CreateFmt(string msg, Object[] args)
		{
			EBoldOCLAbort res = new EBoldOCLAbort(string.Format(msg, args));
			res.MessageArgs = args;
			res.MessageTemplate = msg;
			return res;
		}
		/// <summary>
		/// Wraps the single argument in a one-element array, the same shape the array overload
		/// stores.
		/// </summary>
		public static EBoldOCLAbort CreateFmt(string msg, string arg1)
		{
			EBoldOCLAbort res = new EBoldOCLAbort(string.Format(msg, arg1));
			res.MessageArgs = new Object[] { arg1 };
			res.MessageTemplate = msg;
			return res;
		}

	}

	[Serializable()]
	public class EBoldOclRunTimeError : EBoldOCLError
	{
		public EBoldOclRunTimeError(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}


		public EBoldOclRunTimeError(string msg) : base(msg)
		{
		}


		public EBoldOclRunTimeError(string msg, Exception InnerException) : base(msg, InnerException)
		{
		}

		public static new EBoldOclRunTimeError CreateFmt(string msg, Object[] args)
		{
			return new EBoldOclRunTimeError(string.Format(msg, args));
		}

	}


}
