using System.Collections.Generic;

namespace Eco.Handles.Design
{
	/// <summary>
	/// The form validators the ErrorManager runs over every component of the active designer.
	/// </summary>
	public static class FormValidator
	{
		private static readonly List<IFormValidator> m_Registry = new List<IFormValidator>();

		public static List<IFormValidator> Registry
		{
			get { return m_Registry; }
		}
	}
}
