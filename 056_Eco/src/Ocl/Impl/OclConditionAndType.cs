using Eco.Persistence;
using Eco.UmlRt;

namespace Eco.Ocl.Impl
{
	/// <summary>
	/// An OCL-PS condition with the static type of the expression it was made from.
	/// </summary>
	public class OclConditionAndType
	{
		public OclConditionAndType(TBoldOclCondition condition, IClassifier resultType)
		{
			Condition = condition;
			ResultType = resultType;
		}

		public TBoldOclCondition Condition { get; private set; }
		public IClassifier ResultType { get; private set; }
	}
}
