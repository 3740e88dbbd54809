namespace Eco.Handles.Design
{
	using System;

	/// <summary>
	/// Specify if a form is singleton. All instances of the type will share filter.
	/// This can be useful to implement registry behaviour for filters,
	/// for instance PredicateFilterForm and LeafFilterForm sharing a filter
	/// expressed as Visitor pattern.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class FormSingletonAttribute : Attribute
	{
		/// <summary>
		/// Constructs the singleton attribute and specifies if the type should be considered
		/// singleton or not.
		/// </summary>
		/// <param name="isSingleton"></param>
		public FormSingletonAttribute(bool isSingleton)
		{
			m_SingletonFlags = isSingleton;
		}

		private bool m_SingletonFlags;

		/// <summary>
		/// Specifies if the type should be considered singleton or not.
		/// </summary>
		public bool IsSingleton
		{
			get { return m_SingletonFlags; }
		}
	}
}
