/*
 * Declares two internal attribute types: an empty marker attribute, and NullableAttribute, which
 * holds nullability flags as a byte array.
 */
using System;

namespace Microsoft.CodeAnalysis
{
	internal sealed class EmbeddedAttribute : Attribute { };
}
namespace System.Runtime.CompilerServices
{
	[AttributeUsage(
		AttributeTargets.Class 
		| AttributeTargets.Event 
		| AttributeTargets.Property 
		| AttributeTargets.Field 
		| AttributeTargets.Parameter 
		| AttributeTargets.ReturnValue 
		| AttributeTargets.GenericParameter,
		AllowMultiple = false,
		Inherited = false)
	]
	internal sealed class NullableAttribute : Attribute
	{
		public readonly byte[] NullableFlags;
		/// <summary>
		/// A single flag is wrapped in a one-element array, so NullableFlags is an array with
		/// either constructor.
		/// </summary>
		public NullableAttribute(byte e) => NullableFlags = new byte[] { e };
		public NullableAttribute(byte[] e) => NullableFlags = e;
	}
}
