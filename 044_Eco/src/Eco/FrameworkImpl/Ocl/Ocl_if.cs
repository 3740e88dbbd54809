using Eco.Ocl.Impl;
using Eco.Ocl.Support;

namespace Eco.FrameworkImpl.Ocl
{
	/// <summary>
	/// if c then a else b endif. The evaluator evaluates the condition and only the branch it
	/// chooses; the result is the value of that branch. The type check gives the result the least
	/// common type of the two branches.
	/// </summary>
	public class Ocl_if : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("if", new IOclType[] { Support.BooleanType, Support.ObjectType, Support.ObjectType }, OclResultTypeDeduceMethod.ViaOverloadedDeducer);
			NameOfParameters = new string[] { "condition", "then", "else" };
		}

		public override IOclType CalculateReturnType(IOclOperationParameters oclParameters)
		{
			IOclType thenType = oclParameters.Values[1].OclType;
			IOclType elseType = oclParameters.Values[2].OclType;
			if (thenType == null || !thenType.HasUmlType())
				return elseType;
			if (elseType == null || !elseType.HasUmlType() || elseType.ConformsTo(thenType))
				return thenType;
			if (thenType.ConformsTo(elseType))
				return elseType;
			Eco.UmlRt.IClassifier common = thenType.UMLType.LeastCommonType(elseType.UMLType);
			return common == null ? null : Support.GetOclTypeFor(common);
		}

		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			OclNode chosen = Support.GetAsBoolean(oclParameters.Values[0]) ? oclParameters.Values[1] : oclParameters.Values[2];
			oclParameters.Result.SetReferenceElement(chosen.Element);
		}
	}
}
