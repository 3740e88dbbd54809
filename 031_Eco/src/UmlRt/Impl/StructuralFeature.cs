using System;
using System.Reflection;
using System.Text;
using Eco.Interfaces;
using Eco.Subscription;

namespace Eco.UmlRt.Impl
{
    /// <summary>
    /// A feature that holds a value in the objects of its class: attribute or association end.
    /// Its position in the owner's AllStructuralFeatures is fixed by Ecoify; members that depend on
    /// the whole model throw InvalidOperationException before that.
    /// </summary>
    public abstract class StructuralFeature : Feature
    {
        private IMultiplicity m_Multiplicity = MultiplicityImpl.Single;
        private ChangeableKind m_Changeability = ChangeableKind.Changeable;
        private int m_IndexInAllStructuralFeatures = -1;
        private int m_LoopbackIndex = -1;
        private bool m_IsEcoified;
        private PropertyInfo m_PropertyInfo;
        private MethodInfo m_DeriveAndSubscribeMethod;
        private bool m_DeriveAndSubscribeMethodKnown;

        protected StructuralFeature(UmlClass owner, string name)
            : base(owner, name)
        {
        }

        /// <summary>
        /// "0..1" until set.
        /// </summary>
        public IMultiplicity Multiplicity
        {
            get { return m_Multiplicity; }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("value");
                m_Multiplicity = value;
            }
        }

        public ChangeableKind Changeability
        {
            get { return m_Changeability; }
            set { m_Changeability = value; }
        }

        /// <summary>
        /// Position in the owner's AllStructuralFeatures; -1 for the non-navigable ends of derived
        /// associations, which get no slot.
        /// </summary>
        public int IndexInAllStructuralFeatures
        {
            get
            {
                EnsureEcoified();
                return m_IndexInAllStructuralFeatures;
            }
        }

        /// <summary>
        /// The index the generated code uses for the member, or -1 when there is none.
        /// </summary>
        public int LoopbackIndex
        {
            get { return m_LoopbackIndex; }
            set { m_LoopbackIndex = value; }
        }

        /// <summary>
        /// The property of the generated code that holds the member, when the class has code.
        /// </summary>
        public PropertyInfo PropertyInfo
        {
            get { return m_PropertyInfo; }
            set { m_PropertyInfo = value; }
        }

        /// <summary>
        /// From the tag Eco.SaveAction (None by default).
        /// </summary>
        public SaveAction SaveAction
        {
            get { return EcoTaggedValues.SaveAction.GetValue(TaggedValues); }
        }

        /// <summary>
        /// True when a derived member may also be set (tag Eco.DerivedSettable). For an association
        /// end the tag of its association counts.
        /// </summary>
        public bool IsReverseDerived
        {
            get
            {
                IAssociationEnd end = this as IAssociationEnd;
                if (end != null)
                    return end.Association != null && end.Association.IsReverseDerived;
                return EcoTaggedValues.DerivedSettable.GetValue(TaggedValues, false);
            }
        }

        /// <summary>
        /// The method of the owner's code class named &lt;Name&gt;DeriveAndSubscribe, or null. It
        /// either takes no arguments, in which case it is called under automatic subscription, or
        /// two ISubscriber arguments (reevaluate, resubscribe) and subscribes by itself.
        /// </summary>
        public MethodInfo DeriveAndSubscribeMethod
        {
            get
            {
                if (!m_DeriveAndSubscribeMethodKnown)
                {
                    Type objectType = Owner.ObjectType;
                    // Until the class has code there is nothing to find, so the lookup is repeated.
                    if (objectType == null)
                        return null;
                    m_DeriveAndSubscribeMethod = FindDeriveAndSubscribeMethod(objectType, Name + "DeriveAndSubscribe");
                    // Generated model code derives in a partial method <Name>Derive(ref T res), hand
                    // code in a method T <Name>Derive().
                    if (m_DeriveAndSubscribeMethod == null)
                        m_DeriveAndSubscribeMethod = FindDeriveByRefMethod(objectType, Name + "Derive");
                    m_DeriveAndSubscribeMethodKnown = true;
                }
                return m_DeriveAndSubscribeMethod;
            }
            set
            {
                m_DeriveAndSubscribeMethod = value;
                m_DeriveAndSubscribeMethodKnown = true;
            }
        }

        /// <summary>
        /// True when DeriveAndSubscribeMethod takes no arguments (or only the by-reference result),
        /// so the member's subscriptions are made automatically while it runs.
        /// </summary>
        public bool IsAutoDerived
        {
            get
            {
                MethodInfo method = DeriveAndSubscribeMethod;
                return method != null && (method.GetParameters().Length == 0 || IsDeriveByRef(method));
            }
        }

        private static MethodInfo FindDeriveAndSubscribeMethod(Type objectType, string methodName)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type type = objectType; type != null; type = type.BaseType)
            {
                foreach (MethodInfo method in type.GetMethods(flags))
                {
                    if (method.Name != methodName)
                        continue;
                    ParameterInfo[] parameters = method.GetParameters();
                    if (parameters.Length == 0)
                        return method;
                    if (parameters.Length == 2 &&
                        parameters[0].ParameterType == typeof(ISubscriber) &&
                        parameters[1].ParameterType == typeof(ISubscriber))
                        return method;
                }
            }
            return null;
        }

        /// <summary>A method with one by-reference parameter that receives the derived value.</summary>
        public static bool IsDeriveByRef(MethodInfo method)
        {
            ParameterInfo[] parameters = method.GetParameters();
            return parameters.Length == 1 && parameters[0].ParameterType.IsByRef;
        }

        private static MethodInfo FindDeriveByRefMethod(Type objectType, string methodName)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type type = objectType; type != null; type = type.BaseType)
                foreach (MethodInfo method in type.GetMethods(flags))
                    if (method.Name == methodName && (IsDeriveByRef(method) || (method.GetParameters().Length == 0 && method.ReturnType != typeof(void))))
                        return method;
            return null;
        }

        /// <summary>
        /// Fixes the position of the feature in its owner's AllStructuralFeatures. Subclasses
        /// derive their settings from the model after calling this.
        /// </summary>
        public virtual void Ecoify(int indexInAllStructuralFeatures)
        {
            m_IndexInAllStructuralFeatures = indexInAllStructuralFeatures;
            m_IsEcoified = true;
        }

        protected void EnsureEcoified()
        {
            if (!m_IsEcoified)
                throw new InvalidOperationException(InterfacesStringRes.sModelNotEcoified);
        }

        public override void CollectCheckSumData(StringBuilder sb)
        {
            base.CollectCheckSumData(sb);
            sb.Append(" Multiplicity=" + m_Multiplicity.Lower.ToString(System.Globalization.CultureInfo.InvariantCulture) + ".." + m_Multiplicity.Upper.ToString(System.Globalization.CultureInfo.InvariantCulture));
            sb.Append(" Changeability=" + Changeability.ToString());
        }
    }
}
