using Eco.ObjectRepresentation;

namespace Modlr.ModelEditor.Wrappers
{
	/// <summary>
	/// The colour a diagram gives to shapes placed on it from now on (its ColorOnNew member).
	/// </summary>
	public class ColorOnNewDescriptor : ColorDescriptor
	{
		public ColorOnNewDescriptor(IEcoObject obj, NotifyChanged notifyChanged)
			: base("ColorOnNew", obj, notifyChanged)
		{
		}
	}
}
