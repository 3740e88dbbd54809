using Eco.ObjectRepresentation;
using Eco.Ocl.Support;
using Eco.Services;
using Eco.UmlRt;

namespace Eco.FrameworkImpl.Ocl
{
	/// <summary>
	/// T.oclSingleton: the one object of the class T (a class tagged Eco.IsSingleton); it is created
	/// when there is none yet (DefaultEcoSpace ensures the singletons this way).
	/// </summary>
	public class Ocl_OclSingleton : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("oclSingleton", new IOclType[] { Support.ObjectType }, OclResultTypeDeduceMethod.SameAsSource);
			IsTypeOperation = true;
		}

		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			IClass type = OclValueHelper.TypeArgument(oclParameters.Values[0]) as IClass;
			if (type == null || type.IsAbstract)
				throw OclValueHelper.Error(oclParameters, "oclSingleton needs a class that is not abstract");
			IObjectList all = Support.ExtentService.AllInstances(type);
			IElement single = all.Count > 0 ? (IElement)all[0] : OclValueHelper.Service<IObjectFactoryService>(Support, oclParameters).CreateNewObject(type);
			oclParameters.Result.SetReferenceElement(single);
		}
	}
}
