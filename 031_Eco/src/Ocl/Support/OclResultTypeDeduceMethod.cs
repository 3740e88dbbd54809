namespace Eco.Ocl.Support
{
	/// <summary>
	/// How an operation whose result type is not fixed works its result type out from the types
	/// of its arguments when an expression is type checked.
	/// </summary>
	public enum OclResultTypeDeduceMethod
	{
		/// <summary>The type of the value the operation is called on (Values[0]).</summary>
		SameAsSource,
		/// <summary>The element type of the list the operation is called on.</summary>
		SameAsListElementOfSource,
		/// <summary>The type of the second argument (Values[1]).</summary>
		SameAsArg2,
		/// <summary>The operation overrides CalculateReturnType.</summary>
		ViaOverloadedDeducer
	}
}
