using Eco.ObjectRepresentation;
using Eco.UmlRt;

namespace Eco.Ocl.Support
{
	/// <summary>
	/// Base class to model method invocation as an IOclOperation 
	/// </summary>
	/// <remarks>The alogorithm is as follows:</remarks>
	/// <item>Retrieve this from the parameter list</item>
	/// <item>Retrieve formal parameterlist from this operation excluding this</item>
	/// <item>Invoke method supplying parameters</item>
	/// <item>If method return value is null then result is set to true</item>
	public class OclMethodBase : OclOperationBase
	{
		private readonly IMethod m_Method;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="method">UML func to wrap </param>
		/// <summary>The method of the model this operation calls.</summary>
		public IMethod MemberMeta
		{
			get { return m_Method; }
		}

		public OclMethodBase ( IMethod method )
		{
			this.m_Method = method;
		}

		/// <summary>
		/// Iherited from IOclOperation
		/// </summary>
		/// <param name="oclParameters"> </param>
		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			if (oclParameters == null)
				throw new System.ArgumentNullException("oclParameters");
			// The "as" cast turns a non-IObject first value into a NullReferenceException; the
			// first value is the owner ("self").
			IObjectInstance instance = (oclParameters.Values[0].Element as IObject).ObjectInstance;
			// A null object skips the call and leaves the result unset.
			if (instance.AsObject != null)
			{
				// Formal parameter 0 is self, so the arguments are the formal parameters shifted
				// down by one.
				IElement[] parameters = new IElement[this.FormalParameters.Length - 1];
				for (int i = 1; i < this.FormalParameters.Length; i++)
					parameters[i - 1] = oclParameters.Values[i].Element;

				object res = null;
				// Only query methods get the subscribers, so OCL results based on them can be
				// re-evaluated on change.
				if ( m_Method.IsQuery )
					res = instance.InvokeQuery(m_Method, parameters, oclParameters.SubscriberBlock.ValueChangeSubscriber, oclParameters.SubscriberBlock.ResubscribeSubscriber);
				else
					res = instance.Invoke(m_Method, parameters);
				// A void method reports true, matching the Boolean result type set in Init.
				if (m_Method.ReturnType == null)
					res = true;
				oclParameters.Result.SetOwnedElement(Support.CreateNewConstant(ResultType, res));
			}
		}

		/// <summary>
		/// Inherited from OclOperationBase.
		/// </summary>
		protected override void Init()
		{
			// Slot 0 holds the owner type and the method's own parameters follow, so Evaluate's
			// index i maps to parameter i-1.
			var formalPars = new IOclType[m_Method.Parameters.Count + 1];
			formalPars[0] = Support.GetOclTypeFor(m_Method.Owner);
			for (int i = 0; i < m_Method.Parameters.Count; i++)
				formalPars[i + 1] = Support.GetOclTypeFor(m_Method.Parameters[i].Type);

			// A null return type becomes Boolean so void methods still produce a value.
			IOclType retType = (m_Method.ReturnType != null) ? Support.GetOclTypeFor(m_Method.ReturnType) : Support.BooleanType;
			InternalInit(m_Method.Name, formalPars, retType);
		}

	}
	/// <summary>
	/// Class to model method invocation as an IOclOperation 
	/// </summary>
	/// <remarks>The alogorithm is as follows:</remarks>
	/// <item>Retrieve this from the parameter list</item>
	/// <item>Retrieve formal parametersptopd from this operation excluding this</item>
	/// <item>Invoke method supplying parameters</item>
	/// <item>If method return value is null then result is set to true</item>
	public sealed class OclMethod : OclMethodBase
	{
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="method">UML func to wrap </param>
		public OclMethod(IMethod method) : base (method)
		{}
	}

	/// <summary>
	/// Class to model method invocation as an IOclOperation 
	/// </summary>
	/// <remarks>The alogorithm is as follows:</remarks>
	/// <item>Retrieve this from the parameter list</item>
	/// <item>Retrieve formal parametersptopd from this operation excluding this</item>
	/// <item>Invoke method supplying parameters</item>
	public sealed class OclTrigger : OclMethodBase
	{
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="method">UML func to wrap </param>
		public OclTrigger(IMethod method) : base (method)
		{}
	}

	/// <summary>
	/// Class to model query of triggermethod can be invoked..
	/// </summary>
	/// <remarks>The alogorithm is as follows:</remarks>
	/// <item>Retrieve this from the parameter list</item>
	/// <item>Retrieve formal parametersptopd from this operation excluding this</item>
	/// <item>Invoke method supplying parameters</item>
	public sealed class OclTriggerQuery : OclOperationBase
	{
		private readonly IMethod m_Method;
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="method">UML func to wrap </param>
		public OclTriggerQuery(IMethod method )
		{
			if (method == null)
				throw new System.ArgumentNullException("method");
			m_Method = method;
		}

		/// <summary>
		/// Iherited from IOclOperation
		/// </summary>
		/// <param name="oclParameters"> </param>
		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			if (oclParameters == null)
				throw new System.ArgumentNullException("oclParameters");
			// The first value must be an IObject, or the member access throws.
			IObjectInstance instance = (oclParameters.Values[0].Element as IObject).ObjectInstance;
			bool result = false;
			if (instance.StateMachine != null)
			{
				IObjectStateMachine sm = instance.StateMachine;
				// Subscribing to the state makes the query re-evaluate when the state changes,
				// not only when values change.
				if (oclParameters.SubscriberBlock.ResubscribeSubscriber != null)
					sm.SubscribeToState(oclParameters.SubscriberBlock.ResubscribeSubscriber);
				ITrigger trigger = null;
				// If several of the method's triggers are in the state machine, the last one wins.
				foreach (ITrigger tr in m_Method.Triggers)
				{
					if (sm.GetTriggers().Contains(tr))
						trigger = tr;
				}
				if (trigger != null)
				{
					IElement[] parameters = new IElement[this.FormalParameters.Length - 1];
					for (int i = 1; i < this.FormalParameters.Length; i++)
						parameters[i - 1] = oclParameters.Values[i].Element;

					// Without a machine or a matching trigger, the result stays false.
					result = sm.CanTrigger(trigger, parameters, oclParameters.SubscriberBlock.ValueChangeSubscriber, oclParameters.SubscriberBlock.ResubscribeSubscriber);
				}
			}
			Support.MakeNewBoolean(oclParameters.Result, result);
		}

		/// <summary>
		/// Inherited from OclOperationBase.
		/// </summary>
		protected override void Init()
		{
			var formalPars = new IOclType[m_Method.Parameters.Count + 1];
			formalPars[0] = Support.GetOclTypeFor(m_Method.Owner);
			for (int i = 0; i < m_Method.Parameters.Count; i++)
				formalPars[i + 1] = Support.GetOclTypeFor(m_Method.Parameters[i].Type);
			// The "?" suffix keeps this operation apart from the trigger with the same name.
			InternalInit(m_Method.Name+"?", formalPars, Support.BooleanType);
		}
	
	}

	/// <summary>
	/// Class to model method precondition invocation as an IOclOperation 
	/// </summary>
	/// <remarks> Returns the textual regrep of the method precondition
	/// as a bool IOclOperation. The Result is true if operation may be 
	/// called for instance. The IOclOperation may not update the evaluation 
	/// context sincle it is allowed to call functions </remarks>
	public sealed class OclPreconditionQuery : OclOperationBase
	{
		private readonly IMethod m_Method;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="method">UML method to wrap </param>
		public OclPreconditionQuery(IMethod method )
		{
			this.m_Method = method;
		}

		/// <summary>
		/// Iherited from IOclOperation
		/// </summary>
		/// <param name="oclParameters"> </param>
		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			if (oclParameters == null)
				throw new System.ArgumentNullException("oclParameters");
			IModifiableVariableList modlist = this.Support.VariableFactory.CreateVariableList();
			// With no precondition the method can always be called, so the result is true.
			if (m_Method.Precondition == null)
				this.Support.MakeNewBoolean(oclParameters.Result, true);
			else
			{
				// The argument variable list is filled and passed to the evaluation call
				// below.
				for (int i = 1; i < this.FormalParameters.Length; i++)
					modlist.Add(m_Method.Parameters[i - 1].Name, oclParameters.Values[i].Element);
				// The precondition body is evaluated with the object as context, with
				// subscriptions kept for re-evaluation.
				IElement res = this.Support.OclService.EvaluateAndSubscribe(oclParameters.Values[0].Element, modlist, m_Method.Precondition.Body, oclParameters.SubscriberBlock.ValueChangeSubscriber, oclParameters.SubscriberBlock.ResubscribeSubscriber);
				oclParameters.Result.SetOwnedElement(res);
			}
		}
		/// <summary>
		/// Inherited from OclOperationBase.
		/// </summary>
		protected override void Init()
		{
			var formalPars = new IOclType[m_Method.Parameters.Count + 1];
			formalPars[0] = Support.GetOclTypeFor(m_Method.Owner);
			for (int i = 0; i < m_Method.Parameters.Count; i++)
				formalPars[i + 1] = Support.GetOclTypeFor(m_Method.Parameters[i].Type);
			// Same "?" naming as the trigger query, so a method's call and its check don't clash.
			InternalInit(m_Method.Name + "?", formalPars, Support.BooleanType);
		}

	}

}
