/*
 * Registers the built-in OCL query operations with a method installer, one new instance per
 * operation, and then hands the type service and type system to
 * OclMethodInstaller.InstallQueryMethods. Because each call constructs fresh instances,
 * per-instance state such as the keys Ocl_Unique remembers is not shared between two
 * installations.
 */
using Eco.Ocl.Support;
using Eco.Services;
using Eco.UmlRt;

namespace Eco.FrameworkImpl.Ocl
{
	/// <summary>
	/// Installs the query operations of OCL: if and let, the operators, the iterators (select,
	/// collect, forAll...), the collection, string and type operations and allInstances. The
	/// action language installs these first and its own operations on top.
	/// </summary>
	public class TBoldDefaultOclSymbolFactory
	{
		/// <summary>
		/// Each call installs new operation instances through methodInstaller.
		/// </summary>
		public static void InstallSymbols(ITypeService typeService, IEcoTypeSystem typeSystem, OclTypeMethodInstaller methodInstaller)
		{
			methodInstaller.InstallOperation(new Ocl_if());
			methodInstaller.InstallOperation(new Ocl_Let());
			methodInstaller.InstallOperation(new Ocl_True());
			methodInstaller.InstallOperation(new Ocl_False());
			methodInstaller.InstallOperation(new Ocl_Nil());
			methodInstaller.InstallOperation(new Ocl_AsCommaList());
			methodInstaller.InstallOperation(new Ocl_OclSingleton());
			// Ocl_SafeCast derives from Ocl_OclAsType and only changes the name and signature, so
			// it evaluates the same way as oclAsType.
			methodInstaller.InstallOperation(new Ocl_SafeCast());
			methodInstaller.InstallOperation(new Ocl_FilterOnType());
			methodInstaller.InstallOperation(new Ocl_OclType());
			methodInstaller.InstallOperation(new Ocl_CaseTrueFalse());
			// Arithmetic operators; Ocl_Subtract computes longs in a checked context, so an
			// integer overflow throws, while doubles are computed unchecked.
			methodInstaller.InstallOperation(new Ocl_Add());
			methodInstaller.InstallOperation(new Ocl_Subtract());
			methodInstaller.InstallOperation(new Ocl_Multiply());
			methodInstaller.InstallOperation(new Ocl_Divide());
			methodInstaller.InstallOperation(new Ocl_Div());
			methodInstaller.InstallOperation(new Ocl_Mod());
			methodInstaller.InstallOperation(new Ocl_UnaryMinus());
			methodInstaller.InstallOperation(new Ocl_StringConcat());
			methodInstaller.InstallOperation(new Ocl_Equal());
			methodInstaller.InstallOperation(new Ocl_NotEqual());
			methodInstaller.InstallOperation(new Ocl_Less());
			methodInstaller.InstallOperation(new Ocl_Greater());
			methodInstaller.InstallOperation(new Ocl_LessOrEqual());
			methodInstaller.InstallOperation(new Ocl_GreaterOrEqual());
			methodInstaller.InstallOperation(new Ocl_And());
			methodInstaller.InstallOperation(new Ocl_Or());
			methodInstaller.InstallOperation(new Ocl_Xor());
			methodInstaller.InstallOperation(new Ocl_Implies());
			methodInstaller.InstallOperation(new Ocl_Not());
			// Iterators; Ocl_Select adds the current element to the result list once for each
			// element whose condition is true, and Ocl_Unique turns its seeded true result to
			// false at the first repeated key.
			methodInstaller.InstallOperation(new Ocl_Select());
			methodInstaller.InstallOperation(new Ocl_Reject());
			methodInstaller.InstallOperation(new Ocl_Collect());
			methodInstaller.InstallOperation(new Ocl_Exists());
			methodInstaller.InstallOperation(new Ocl_ForAll());
			methodInstaller.InstallOperation(new Ocl_ForEach());
			methodInstaller.InstallOperation(new Ocl_Unique());
			methodInstaller.InstallOperation(new Ocl_Dictionary());
			// The three sorting operations only declare their signatures; their Evaluate throws,
			// and the evaluator sorts, stepping by RepeatParameters: 1 for key-only lists and 2
			// for key-and-direction pairs.
			methodInstaller.InstallOperation(new Ocl_OrderBy());
			methodInstaller.InstallOperation(new Ocl_OrderDescending());
			methodInstaller.InstallOperation(new Ocl_OrderGeneric());
			// Collection queries; Ocl_Union computes its own result type, widening to the least
			// common element type when the second list's elements do not conform to the first's.
			methodInstaller.InstallOperation(new Ocl_Size());
			methodInstaller.InstallOperation(new Ocl_IsEmpty());
			methodInstaller.InstallOperation(new Ocl_NotEmpty());
			methodInstaller.InstallOperation(new Ocl_Sum());
			methodInstaller.InstallOperation(new Ocl_First());
			methodInstaller.InstallOperation(new Ocl_Last());
			methodInstaller.InstallOperation(new Ocl_At());
			methodInstaller.InstallOperation(new Ocl_IndexOf());
			methodInstaller.InstallOperation(new Ocl_Includes());
			methodInstaller.InstallOperation(new Ocl_Excludes());
			methodInstaller.InstallOperation(new Ocl_Count());
			methodInstaller.InstallOperation(new Ocl_Union());
			methodInstaller.InstallOperation(new Ocl_Difference());
			methodInstaller.InstallOperation(new Ocl_Intersection());
			methodInstaller.InstallOperation(new Ocl_Including());
			methodInstaller.InstallOperation(new Ocl_Excluding());
			methodInstaller.InstallOperation(new Ocl_AsSet());
			methodInstaller.InstallOperation(new Ocl_MinValue());
			methodInstaller.InstallOperation(new Ocl_MaxValue());
			methodInstaller.InstallOperation(new Ocl_IsNull());
			methodInstaller.InstallOperation(new Ocl_NotNull());
			methodInstaller.InstallOperation(new Ocl_AsString());
			methodInstaller.InstallOperation(new Ocl_OclIsKindOf());
			methodInstaller.InstallOperation(new Ocl_OclIsTypeOf());
			methodInstaller.InstallOperation(new Ocl_OclAsType());
			methodInstaller.InstallOperation(new Ocl_OclIsInState());
			methodInstaller.InstallOperation(new Ocl_AllInstances());
			methodInstaller.InstallOperation(new Ocl_Constraints());
			// Both LIKE operations share Ocl_SqlLike's evaluation; the case-insensitive one only
			// overrides the name and the regex options.
			methodInstaller.InstallOperation(new Ocl_SqlLike());
			methodInstaller.InstallOperation(new Ocl_SqlLikeCaseInsensitive());
			methodInstaller.InstallOperation(new Ocl_IsNullOrEmpty());
			// Ocl_Subsequence clamps its bounds to 1 and the list length, so subSequence(4, 10) on
			// a five-element list gives elements 4 and 5.
			methodInstaller.InstallOperation(new Ocl_Subsequence());
			methodInstaller.InstallOperation(new Ocl_ExternalId());
			methodInstaller.InstallOperation(new Ocl_Length());
			methodInstaller.InstallOperation(new Ocl_ToUpper());
			methodInstaller.InstallOperation(new Ocl_ToLower());
			methodInstaller.InstallOperation(new Ocl_Concat());
			// Ocl_Substring throws for positions outside the string; from equal to to + 1 is
			// allowed and gives the empty string, e.g. substring(3, 2) on "ab".
			methodInstaller.InstallOperation(new Ocl_Substring());
			methodInstaller.InstallOperation(new Ocl_Replace());
			// Runs after every operation above is installed, handing the type service and type
			// system to OclMethodInstaller.
			OclMethodInstaller.InstallQueryMethods(typeService, typeSystem);
		}
	}
}
