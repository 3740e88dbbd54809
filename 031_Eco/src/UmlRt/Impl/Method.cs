/*
 * Runtime model of a method in a model class. The constructor registers the method with its owning
 * class and creates empty parameter and trigger collections; most other members are plain settable
 * state. The implementation is built on demand from the Body tagged value as an OCL activity.
 * Parameter names are kept unique: a duplicate is reported to the type system's error logger
 * instead of being added.
 */
using System.Reflection;

namespace Eco.UmlRt.Impl {
	public sealed class Method : Feature, IEcoMethod {
		private readonly ParameterCollection m_Parameters;
		private readonly TriggerCollection m_Triggers;
		private IActivity m_Implementation;
		private bool m_IsEcoCallable;
		private bool m_IsQuery;
		private MethodInfo m_MethodInfo;
		private IExpression m_Precondition;
		private IClassifier m_ReturnType;

		protected override string GetUmlClassName() {
			return "Method";
		}

		public Method(UmlClass owner, string name) : base(owner, name) {
			owner.AddFeature(this);
			m_Parameters = new ParameterCollection();
			m_Triggers = new TriggerCollection();
		}

		public override FeatureType FeatureType { get { return FeatureType.Method; } }

		public bool IsQuery { get { return m_IsQuery; } set { m_IsQuery = value; } }

		public IParameterCollection Parameters { get { return m_Parameters; } }

		public IClassifier ReturnType { get { return m_ReturnType; } set { m_ReturnType = value; } }

		public IEcoMethod EcoMethod { get { return this; } }

		public MethodInfo MethodInfo { get { return m_MethodInfo; } set { m_MethodInfo = value; } }

		public IMethod[] Overloads { get { return new IMethod[0]; } }

		/// <summary>
		/// True when the IsTrigger tagged value is set or at least one trigger has been added to
		/// Triggers.
		/// </summary>
		public bool IsTrigger { get { return EcoTaggedValues.IsTrigger.GetValue(TaggedValues) || m_Triggers.Count > 0; } }

		public bool IsEcoCallable { get { return m_IsEcoCallable; } set { m_IsEcoCallable = value; } }

		public TriggerCollection Triggers { get { return m_Triggers; } }
		ITriggerCollection IMethod.Triggers { get { return m_Triggers; } }

		/// <summary>
		/// Reports whether the method has a non-empty body.
		/// </summary>
		public bool IsImplementedAsActivity { get { return Implementation != null; } }

		public IActivity Implementation {
			get {
				// Only a null cache is rebuilt: a missing or empty Body leaves it null, so each
				// read repeats the lookup, while a non-empty body is wrapped in an OclActivity
				// once and kept even if the tagged value changes later.
				if (m_Implementation == null) {
					string body = EcoTaggedValues.Body.GetValue(TaggedValues, "");
					if (!string.IsNullOrEmpty(body))
						m_Implementation = new OclActivity(body);
				}
				return m_Implementation;
			}
		}

		public IExpression Precondition { get { return m_Precondition; } set { m_Precondition = value; } }

		public void AddParameter(IParameter Parameter) {
			// On a name already present, the error goes through the owning class's type system,
			// cast to IErrorLogger, and the parameter is not added.
			if (m_Parameters.GetItemByName(Parameter.Name) == null) {
				m_Parameters.Add(Parameter);
			} else {
				((IErrorLogger)Owner.TypeSystem).InitializationError(true, Interfaces.InterfacesStringRes.sMultipleParametersSameName(Owner.Name, Parameter.Name));
			}
		}
	}
}
