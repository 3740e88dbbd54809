using System;

namespace Eco.Ocl.Support
{
	/// <summary>
	/// Help text of an OCL operation, for the operation's class or for the static method that
	/// implements it. The text is either given as is or names the constant that holds it, as
	/// "Namespace.Class:ConstantName".
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, Inherited = false, AllowMultiple = false)]
	public sealed class EcoOclOperationResourcedHelpAttribute : Attribute
	{
		private readonly string m_Help;

		public EcoOclOperationResourcedHelpAttribute(string help)
		{
			m_Help = help;
		}

		/// <summary>
		/// The help text, or the name of the constant that holds it.
		/// </summary>
		public string Help
		{
			get { return m_Help; }
		}
	}
}
