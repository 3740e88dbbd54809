using Eco.ObjectRepresentation;
using Eco.UmlRt;
using System;
using Eco.Subscription;
using System.Runtime.InteropServices;

namespace Eco.Services
{
	/// <summary>
	/// The <see cref="IOclService"/> provides evaluation methods according to the OCL standard.
	/// 
	/// The object model given by the UmlRtModel, extended by the actionPlugin <see cref="IActionLanguageTypeService"/>
	/// defines the context constraining expressions the <see cref="IOclService"/> interpret.
	/// 
	/// Calls to EvaluateAndSubscribe make it possible to setup a handler to react on changes made in the
	/// ecospace that could modify the validity of an invariant or derived attribute.
	/// </summary>
	[ComVisible(true)]
	[Guid("0688C213-5A24-4691-982D-6936BE8C83A4")]
	public interface IOclService : IOclTypeService
	{
		/// <summary>
		/// Overloads add a root element and a variable list step by step.
		/// </summary>
		IElement Evaluate(string expression);
		IElement Evaluate(string expression, IExternalVariableList variableList);
		IElement Evaluate(IElement root, string expression);
		IElement Evaluate(IElement root, string expression, IExternalVariableList variableList);
		/// <summary>
		/// reevaluateSubscriber fires when the result may change, resubscribeSubscriber when the
		/// subscriptions themselves must be rebuilt.
		/// </summary>
		IElement EvaluateAndSubscribe(IElement root, string expression, ISubscriber reevaluateSubscriber, ISubscriber resubscribeSubscriber);
		IElement EvaluateAndSubscribe(IElement root, IExternalVariableList variableList, string expression, ISubscriber reevaluateSubscriber, ISubscriber resubscribeSubscriber);
		/// <summary>
		/// rootType fixes the context type when it differs from the root element's own type.
		/// </summary>
		IElement EvaluateAndSubscribe(IElement root, IClassifier rootType, string expression, ISubscriber reevaluateSubscriber, ISubscriber resubscribeSubscriber);
		IElement EvaluateAndSubscribe(IElement root, IClassifier rootType, IExternalVariableList variableList, string expression, ISubscriber reevaluateSubscriber, ISubscriber resubscribeSubscriber);
		/// <summary>
		/// Returns the derived element instead of a plain evaluated value.
		/// </summary>
		IElement GetDerivedElement(IElement root, string expression);
	}
}
