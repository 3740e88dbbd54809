/*
 * Registers "oclSingleton" as a type operation whose return type is the class given by its
 * argument. Evaluation reads that class's extent and creates an object when the extent is empty.
 */
using Eco.ObjectRepresentation;
using Eco.Ocl.Impl;
using Eco.Ocl.Support;
using Eco.Services;
using Eco.UmlRt;

namespace Eco.FrameworkImpl.Ocl
{
	/// <summary>
	/// T.oclSingleton: the one object of the singleton class T; made when there is none yet.
	/// </summary>
	public class Ocl_OclSingleton : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("oclSingleton", new IOclType[] { Support.ObjectType }, OclResultTypeDeduceMethod.ViaOverloadedDeducer);
			IsTypeOperation = true;
		}

		public override IOclType CalculateReturnType(IOclOperationParameters oclParameters)
		{
			IClassifier type = OclValueHelper.TypeArgument(oclParameters.Values[0]);
			// A type argument that is not a class yields a null return type.
			return type is IClass ? Support.GetOclTypeFor(type) : null;
		}

		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			IClass type = OclValueHelper.TypeArgument(oclParameters.Values[0]) as IClass;
			if (type == null)
				throw OclValueHelper.Error(oclParameters, "oclSingleton needs a class");
			IObjectList all = Support.ExtentService.AllInstances(type);
			// With several instances, the first in the extent is taken; with none, the object
			// factory service makes a new one, so evaluation can have a side effect.
			IObject result = all.Count > 0 ? all[0] : Support.ServiceProvider.GetEcoService<IObjectFactoryService>().CreateNewObject(type);
			oclParameters.Result.SetReferenceElement(result);
		}
	}
}
