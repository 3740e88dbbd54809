namespace Eco.Handles
{
	using System.ComponentModel;
	using System.Drawing;

	using Eco.ObjectRepresentation;
	using Eco.Services;
	using Eco.UmlRt;

	/// <summary>
	/// A root handle whose element is a variable of StaticValueTypeName, created in its EcoSpace
	/// when first read (for example a parameter a user fills in before a method is called). The
	/// variable keeps its value until the type or the EcoSpace changes.
	/// </summary>
	[ToolboxBitmap(typeof(VariableHandle))]
	[ToolboxItem(true)]
	public class VariableHandle : RootHandle
	{
		private EcoSpace m_VariableSpace;

		protected override void EnsureInternalElement()
		{
			IClassifier type = StaticUmlType;
			if (InternalElement != null && InternalElement.UmlType == type && m_VariableSpace == EcoSpace)
				return;
			InternalElement = null;
			IVariableFactoryService factory = GetEcoService<IVariableFactoryService>();
			if (type == null || factory == null)
				return;
			InternalElement = factory.CreateVariable(type);
			m_VariableSpace = EcoSpace;
		}

		/// <summary>
		/// Another type or EcoSpace gives another variable: element subscribers read it again.
		/// </summary>
		protected override void StaticContextChanged()
		{
			base.StaticContextChanged();
			ElementChanged();
		}
	}
}
