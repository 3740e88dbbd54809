using System;
using System.Collections;
using System.Collections.Generic;

namespace Eco.UmlRt
{
	#region ModelElementSameHash
	/// <summary>
	/// Static singleton used to generate IModelElement instances equality comparers.
	/// </summary>
	public static class ModelElementSameHash
	{
		#region Nested types

		#region class EqualityComparerImpl

		/// <summary>
		/// Non-generic implementation used to create an instance of <see cref="IEqualityComparer"/> able to
		/// compare type erased model element instances through the type erased <see cref="IModelElement.IsSame"/>
		/// method.
		/// </summary>
		private sealed class EqualityComparerImpl: IEqualityComparer
		{
			#region Private impl

			/// <summary>
			/// Use <see cref="ModelElementSameHash.OldEqualityComparer"/> to create a property instance of
			/// the <see cref="IEqualityComparer"/> instance.
			/// </summary>
			int IEqualityComparer.GetHashCode(object obj)
			{
				// Unlike the generic comparer, this one throws on null rather than treating null
				// as equal to null.
				if ( obj == null ) throw new ArgumentNullException("obj");
				// Must agree with IsSame: elements that are IsSame need equal GetIsSameHashCode
				// values, or hashed collections fail to find them.
				return ((IModelElement)obj).GetIsSameHashCode();
			}

			/// <summary>
			/// Use <see cref="ModelElementSameHash.OldEqualityComparer"/> to create a property instance of
			/// the <see cref="IEqualityComparer"/> instance.
			/// </summary>
			bool IEqualityComparer.Equals(object x, object y)
			{
				if ( x == null ) throw new ArgumentNullException("x");
				if ( y == null ) throw new ArgumentNullException("y");
				IModelElement s = x as IModelElement;
				IModelElement b= y as IModelElement;
				return s.IsSame(b);
			}

			#endregion
		}

		/// <summary>
		/// Generic implementation used to create an instance of <see cref="IEqualityComparer"/> able to
		/// compare model element instances using the <see cref="IModelElement.IsSame"/> method.
		/// </summary>
		private sealed class EqualityComparerImpl<T>: IEqualityComparer<T>
			where T: IModelElement
		{
			#region Private impl

			/// <summary>
			/// Use <see cref="ModelElementSameHash.ElementEqualityComparer"/> to create a reference to an instance of the
			/// <see cref="IEqualityComparer{T}"/> instance.
			/// </summary>
			int IEqualityComparer<T>.GetHashCode(T obj)
			{
				// Null hashes to 0, consistent with Equals, where null matches only null.
				return obj == null ? 0 : obj.GetIsSameHashCode();
			}

			/// <summary>
			/// Use <see cref="ModelElementSameHash.ElementEqualityComparer"/> to create a reference to an instance of the
			/// <see cref="IEqualityComparer{T}"/>.
			/// </summary>
			bool IEqualityComparer<T>.Equals(T x, T y)
			{
				// A null x equals only a null y. A null y with a non-null x is passed to IsSame.
				return x == null ? y == null : x.IsSame(y);
			}

			#endregion
		}

		#endregion

		#endregion

		#region Public interface

		/// <summary>
		/// Get a singleton instance of the <see cref="IEqualityComparer"/> suitable for comparing instances
		/// of <see cref="IModelElement"/>.
		/// </summary>
		public static IEqualityComparer OldEqualityComparer
		{
			// The comparers hold no state, so one shared instance of each serves all callers.
			get { return c_OldEqualityComparer; }
		}

		/// <summary>
		/// Get a singleton instance of the <see cref="IEqualityComparer{T}"/> to be used with the
		/// <see cref="IModelElement"/> type.
		/// </summary>
		public static IEqualityComparer<IModelElement> ElementEqualityComparer
		{
			get { return c_EqualityComparer; }
		}

		/// <summary>
		/// Get a singleton instance of the <see cref="IEqualityComparer{T}"/> to be used with the
		/// <see cref="IClassifier"/> type.
		/// </summary>
		public static IEqualityComparer<IClassifier> ClasssifierEqualityComparer
		{
			get { return c_ClasssifierEqualityComparer; }
		}

		#endregion

		#region Private impl

		/// <summary>
		/// Singleton instance of <see cref="EqualityComparerImpl"/>.
		/// </summary>
		private static readonly IEqualityComparer c_OldEqualityComparer = new EqualityComparerImpl();

		/// <summary>
		/// Singleton instance of <see cref="EqualityComparerImpl{T}"/>.
		/// </summary>
		private static readonly IEqualityComparer<IModelElement> c_EqualityComparer = new EqualityComparerImpl<IModelElement>();

		/// <summary>
		/// Singleton instance of <see cref="EqualityComparerImpl{T}"/> with <see cref="IClassifier"/>
		/// instantiation.
		/// </summary>
		private static readonly IEqualityComparer<IClassifier> c_ClasssifierEqualityComparer = new EqualityComparerImpl<IClassifier>();

		#endregion
	}

	#endregion
}
