using System;
using Eco.Ocl.Impl;

namespace Eco.Ocl.Support
{
	/// <summary>
	/// Base of the operations that OCL expressions can call. An operation is made with no
	/// arguments and gets its <see cref="OclSupport"/> when it is installed in a type service
	/// (<see cref="Initialize"/>); Init then declares its name, parameter types and result type
	/// through InternalInit, usually with types taken from Support. Evaluate computes the result
	/// from the argument nodes and sets it on the result node.
	/// </summary>
	public abstract class OclOperationBase : IOclOperation
	{
		private OclSupport m_Support;
		private string m_Name;
		private IOclType[] m_FormalParameters = new IOclType[0];
		private IOclType m_ResultType;
		private bool m_IsDotNotation = true;
		private bool m_IsPostFix = true;
		private OclResultTypeDeduceMethod? m_DeduceMethod;

		/// <summary>
		/// The services the operation works with; set by Initialize.
		/// </summary>
		protected OclSupport Support
		{
			get { return m_Support; }
		}

		/// <summary>
		/// Gives the operation its support and lets it declare its signature; called once, when the
		/// operation is installed.
		/// </summary>
		public void Initialize(OclSupport support)
		{
			if (support == null)
				throw new ArgumentNullException("support");
			if (m_Support != null)
				throw new InvalidOperationException(GetType().Name + " is already initialized");
			m_Support = support;
			Init();
		}

		/// <summary>
		/// True once Initialize has given the operation its support.
		/// </summary>
		public bool IsInitialized
		{
			get { return m_Support != null; }
		}

		/// <summary>
		/// Declares the signature through InternalInit.
		/// </summary>
		protected abstract void Init();

		/// <summary>
		/// Computes the result from oclParameters.Values and sets it on oclParameters.Result.
		/// </summary>
		public abstract void Evaluate(IOclOperationParameters oclParameters);

		/// <summary>
		/// Declares the signature: formalParameters[0] is the type the operation is called on.
		/// An operation called on a collection is written with an arrow, others with a dot.
		/// </summary>
		protected void InternalInit(string name, IOclType[] formalParameters, IOclType resultType)
		{
			if (string.IsNullOrEmpty(name))
				throw new ArgumentNullException("name");
			m_Name = name;
			m_FormalParameters = formalParameters ?? new IOclType[0];
			m_ResultType = resultType;
			m_IsDotNotation = m_FormalParameters.Length == 0 || m_FormalParameters[0] == null || !m_FormalParameters[0].IsListType();
		}

		/// <summary>
		/// Declares a signature whose result type is worked out, when an expression is type
		/// checked, from the argument types as deduceMethod says (see CalculateReturnType).
		/// </summary>
		protected void InternalInit(string name, IOclType[] formalParameters, OclResultTypeDeduceMethod deduceMethod)
		{
			InternalInit(name, formalParameters, null);
			m_DeduceMethod = deduceMethod;
		}

		public string Name
		{
			get { return m_Name; }
		}

		public IOclType[] FormalParameters
		{
			get { return m_FormalParameters; }
		}

		/// <summary>
		/// Names of the parameters, index for index with FormalParameters; null when not given.
		/// </summary>
		public string[] NameOfParameters { get; protected set; }

		/// <summary>
		/// How many of the last formal parameters can repeat; 0 by default.
		/// </summary>
		public int RepeatParameters { get; protected set; }

		public IOclType ResultType
		{
			get { return m_ResultType; }
		}

		/// <summary>
		/// The result type of a call with the given (type checked, not yet evaluated) arguments;
		/// asked by the type check when ResultType is null. By default ResultType.
		/// </summary>
		public virtual IOclType CalculateReturnType(IOclOperationParameters oclParameters)
		{
			if (m_ResultType != null || !m_DeduceMethod.HasValue || oclParameters == null)
				return m_ResultType;
			switch (m_DeduceMethod.Value)
			{
				case OclResultTypeDeduceMethod.SameAsSource:
					return TypeOfValue(oclParameters, 0);
				case OclResultTypeDeduceMethod.SameAsListElementOfSource:
					{
						IOclType source = TypeOfValue(oclParameters, 0);
						return source != null && source.IsListType() ? source.ElementType : source;
					}
				case OclResultTypeDeduceMethod.SameAsArg2:
					return TypeOfValue(oclParameters, 1);
				default:
					return null;
			}
		}

		private static IOclType TypeOfValue(IOclOperationParameters oclParameters, int index)
		{
			OclNode[] values = oclParameters.Values;
			if (values == null || index >= values.Length || values[index] == null)
				return null;
			return values[index].OclType;
		}

		public bool IsDotNotation
		{
			get { return m_IsDotNotation; }
			protected set { m_IsDotNotation = value; }
		}

		/// <summary>
		/// True (the default) for operations written after their first argument.
		/// </summary>
		public bool IsPostFix
		{
			get { return m_IsPostFix; }
			protected set { m_IsPostFix = value; }
		}

		/// <summary>
		/// True for operators written between their two arguments, such as + and =.
		/// </summary>
		public bool IsInfix { get; protected set; }

		public bool IsTypeOperation { get; protected set; }

		/// <summary>
		/// True when evaluating the operation changes the value it is called on, as adding to a
		/// list does; false by default.
		/// </summary>
		public bool ModifiesSource { get; protected set; }
	}
}
