namespace Eco.Ocl.Support
{
    /// <summary>
    /// An operation that OCL expressions can call, as installed in and listed by an
    /// <see cref="Eco.Services.ITypeService"/>. Formal parameter 0 is the type the operation is
    /// called on; the others are its arguments.
    /// </summary>
    public interface IOclOperation
    {
        /// <summary>
        /// Name used in expressions.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Types of the parameters, the type the operation is called on first.
        /// </summary>
        IOclType[] FormalParameters { get; }

        /// <summary>
        /// Names of the parameters, index for index with FormalParameters; may be null or shorter,
        /// in which case the missing names are shown as types only.
        /// </summary>
        string[] NameOfParameters { get; }

        /// <summary>
        /// How many of the last formal parameters can be repeated any number of times; 0 when the
        /// parameter list is fixed.
        /// </summary>
        int RepeatParameters { get; }

        /// <summary>
        /// Type of the result.
        /// </summary>
        IOclType ResultType { get; }

        /// <summary>
        /// True when the operation is written with a dot (x.op) rather than an arrow (x->op).
        /// </summary>
        bool IsDotNotation { get; }

        /// <summary>
        /// True when the operation is written after its first argument, as opposed to a prefix or
        /// infix operator.
        /// </summary>
        bool IsPostFix { get; }

        /// <summary>
        /// True when the operation is called on a type rather than on a value, as in
        /// Person.allInstances.
        /// </summary>
        bool IsTypeOperation { get; }

        /// <summary>
        /// Computes the result from the argument nodes in oclParameters.Values and sets it on
        /// oclParameters.Result.
        /// </summary>
        void Evaluate(IOclOperationParameters oclParameters);
    }
}
