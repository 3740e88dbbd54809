/*
 * A mutable ITaggedValue with a fixed tag; TypeDictionaryEntry.SetTaggedValue changes its Value in
 * place.
 */
namespace Eco.ModelLayer
{
	using System;
	using Eco.UmlRt;

	public sealed class XTaggedValueImpl : ITaggedValue
	{
		private String m_Tag;
		private String m_Value;

		public XTaggedValueImpl(String tag, String value)
		{
			m_Tag = tag;
			m_Value = value;
		}

		public String Tag
		{
			get { return m_Tag; }
		}

		public String Value
		{
			get { return m_Value; }
			set { m_Value = value; }
		}
	}
}
