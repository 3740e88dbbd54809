using Eco.FrameworkImpl.Ocl;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.Subscription;
using Eco.UmlRt;

namespace Eco.Ocl.Impl
{
	/// <summary>
	/// Evaluates OCL queries on the objects of an EcoSpace, with the query operations of
	/// TBoldDefaultOclSymbolFactory (and the query methods of the model) installed. Queries have
	/// no side effects.
	/// </summary>
	public class OclServiceImpl : OclTypeServiceBase, IOclService
	{
		public OclServiceImpl(OclSupport support) : base(support)
		{
			TBoldDefaultOclSymbolFactory.InstallSymbols(this, support.TypeSystem, new OclTypeMethodInstaller(this));
		}

		public IElement Evaluate(string expression)
		{
			return DoEvaluate(null, null, null, expression, null, false);
		}

		public IElement Evaluate(string expression, IExternalVariableList variableList)
		{
			return DoEvaluate(null, null, variableList, expression, null, false);
		}

		public IElement Evaluate(IElement root, string expression)
		{
			return DoEvaluate(root, null, null, expression, null, false);
		}

		public IElement Evaluate(IElement root, string expression, IExternalVariableList variableList)
		{
			return DoEvaluate(root, null, variableList, expression, null, false);
		}

		public IElement EvaluateAndSubscribe(IElement root, string expression, ISubscriber reevaluateSubscriber, ISubscriber resubscribeSubscriber)
		{
			return DoEvaluate(root, null, null, expression, new SubscriberPair(reevaluateSubscriber, resubscribeSubscriber), false);
		}

		public IElement EvaluateAndSubscribe(IElement root, IExternalVariableList variableList, string expression, ISubscriber reevaluateSubscriber, ISubscriber resubscribeSubscriber)
		{
			return DoEvaluate(root, null, variableList, expression, new SubscriberPair(reevaluateSubscriber, resubscribeSubscriber), false);
		}

		public IElement EvaluateAndSubscribe(IElement root, IClassifier rootType, string expression, ISubscriber reevaluateSubscriber, ISubscriber resubscribeSubscriber)
		{
			return DoEvaluate(root, rootType, null, expression, new SubscriberPair(reevaluateSubscriber, resubscribeSubscriber), false);
		}

		public IElement EvaluateAndSubscribe(IElement root, IClassifier rootType, IExternalVariableList variableList, string expression, ISubscriber reevaluateSubscriber, ISubscriber resubscribeSubscriber)
		{
			return DoEvaluate(root, rootType, variableList, expression, new SubscriberPair(reevaluateSubscriber, resubscribeSubscriber), false);
		}

		/// <summary>
		/// The value of a checked tree (see SemanticCheck), whose variables hold their values.
		/// </summary>
		public IElement Evaluate(OclEntry entry)
		{
			return EvaluateTree(entry.OclNode, null, false);
		}

		/// <summary>
		/// The value of the expression on root. An expression that ends in a member gives the
		/// member's own element, which follows later changes of the member.
		/// </summary>
		public IElement GetDerivedElement(IElement root, string expression)
		{
			return DoEvaluate(root, null, null, expression, null, false);
		}
	}
}
