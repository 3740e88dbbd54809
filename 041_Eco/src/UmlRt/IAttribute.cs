/*
 * A COM-visible attribute contract that adds an initial value, given both as an IExpression and as
 * a plain object. It also provides nullability, a database default string, integer length,
 * precision and scale, and a state-attribute flag.
 */
using System;
using Eco.UmlRt;

namespace Eco.UmlRt
{
	using System;
	using System.Runtime.InteropServices;

	/// <summary>
	/// Summary description for IAttribute.
	/// </summary>
	[Guid("054700C7-C58E-46E3-9C4F-4962E984C1CE")]
	[ComVisible(true)]
	public interface IAttribute : IStructuralFeature
	{
		IExpression InitialValue { get; }

        [Obsolete("All properties moved to IAttribute")]
        IEcoAttribute EcoAttribute { get; }
        bool AllowNull { get; }
        string DefaultDbValue { get; }

        int Length { get; }

        int Precision { get; }

        int Scale { get; }
        object InitialValueAsObject { get; }
        bool IsStateAttribute { get; }
    }
}
