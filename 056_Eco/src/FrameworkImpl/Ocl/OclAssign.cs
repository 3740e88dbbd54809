using System;
using System.Collections.Generic;
using System.Globalization;
using Eco.ObjectRepresentation;
using Eco.Ocl.Impl;
using Eco.Ocl.Support;
using Eco.Services;
using Eco.Subscription;
using Eco.UmlRt;

namespace Eco.FrameworkImpl.Ocl
{
	/// <summary>
	/// target := value: writes the value into the attribute or link the target expression ends in (a
	/// multi link gets the elements of a list value); the result is the target. The type check rejects
	/// values that do not conform to the target type.
	/// </summary>
	public class OclAssign : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit(":=", new IOclType[] { Support.ObjectType, Support.ObjectType }, OclResultTypeDeduceMethod.SameAsSource);
			IsInfix = true;
			ModifiesSource = true;
		}

		public override IOclType CalculateReturnType(IOclOperationParameters oclParameters)
		{
			IOclType target = oclParameters.Values[0].OclType;
			IOclType value = oclParameters.Values[1].OclType;
			if (target != null && value != null && target.HasUmlType() && value.HasUmlType() && !value.ConformsTo(target)
				&& !(OclValueHelper.IsIntegerType(value) && target.IsSimpleType() && !(target.UMLType.ObjectType == typeof(string))))
				throw EBoldOCLAbort.CreateFmt("{0}:Can not assign a {1} to a {2}", new object[] { oclParameters.Result.Position, value.Name(), target.Name() });
			return target;
		}

		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			OclValueHelper.EnsureSideEffectsAllowed(Support, oclParameters, Name);
			IElement target = oclParameters.Values[0].Element;
			if (target == null || !target.Mutable || target.ReadOnly)
				throw OclValueHelper.Error(oclParameters, "The left side of := can not be assigned");
			IElement value = oclParameters.Values[1].Element;
			if (OclValueHelper.Value(value) == null)
				target.AsObject = null;
			else
				target.Assign(value);
			oclParameters.Result.SetReferenceElement(target);
		}
	}
}
