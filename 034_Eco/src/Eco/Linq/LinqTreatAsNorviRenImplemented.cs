using System;

namespace Eco.Linq
{
	/// <summary>
	/// On a class: its members are read as members of the model when a LINQ query is translated
	/// to OCL, though the class is not a model class itself (a wrapper over model objects).
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, Inherited = true)]
	public class LinqTreatAsNorviRenImplemented : Attribute
	{
	}
}
