using System;
using System.Collections;
using System.Collections.Generic;

namespace Eco.UmlRt.Impl {
	public sealed class EnumerationLiteral : SimpleUmlRtElement, IEcoEnumerationLiteral {
		readonly private object m_EnumValue;
		readonly private int m_IntegerValue;

		public EnumerationLiteral(string name, object enumValue) : base(name) {
			// Convert.ToInt32 throws OverflowException for enum values outside the int range, such
			// as large long- or ulong-based enums.
			// A literal of a model's dynamic enumeration (no .NET enum type) carries its ordinal.
			Eco.ObjectRepresentation.DynamicEnumString dynamicValue = enumValue as Eco.ObjectRepresentation.DynamicEnumString;
			m_IntegerValue = dynamicValue != null ? dynamicValue.EnumOrd : Convert.ToInt32(enumValue);
			m_EnumValue = enumValue;
		}

		public object EnumValue { get { return m_EnumValue; } }

		public int IntegerValue { get { return m_IntegerValue; } }

		public IEcoEnumerationLiteral EcoEnumerationLiteral { get { return this; } }
	}

	public sealed class EnumerationLiteralCollection : IEnumerationLiteralCollection {
		readonly private EnumerationLiteral[] m_Litterals;

		/// <summary>
		/// Enum.GetNames and Enum.GetValues both return items in the same order (sorted by value),
		/// so names[I] matches values[I].
		/// </summary>
		public EnumerationLiteralCollection(Type enumType) {
			string[] names = Enum.GetNames(enumType);
			IList values = Enum.GetValues(enumType);
			m_Litterals = new EnumerationLiteral[values.Count];
			for (int I = 0; I < values.Count; I++)
				m_Litterals[I] = new EnumerationLiteral(names[I], values[I]);
		}

		/// <summary>Literals of an enumeration that has no .NET enum type (a model's dynamic enumeration).</summary>
		public EnumerationLiteralCollection(IList<EnumerationLiteral> literals) {
			m_Litterals = new EnumerationLiteral[literals.Count];
			literals.CopyTo(m_Litterals, 0);
		}

		public IEnumerationLiteral this[int index] { get { return m_Litterals[index]; } }

		#region ICollection Members

		public void CopyTo(Array a, int index) {
			m_Litterals.CopyTo(a, index);
		}

		public int Count { get { return m_Litterals.Length; } }

		/// <summary>
		/// The literal array serves as the lock object; IsSynchronized is false, so callers must
		/// lock themselves.
		/// </summary>
		public object SyncRoot { get { return m_Litterals; } }

		public bool IsSynchronized { get { return false; } }

		#endregion

		#region IEnumerable Members

		public IEnumerator GetEnumerator() {
			return m_Litterals.GetEnumerator();
		}

		IEnumerator<IEnumerationLiteral> IEnumerable<IEnumerationLiteral>.GetEnumerator() {
			return ((IEnumerable<IEnumerationLiteral>)m_Litterals).GetEnumerator();
		}

		#endregion
	}

}
