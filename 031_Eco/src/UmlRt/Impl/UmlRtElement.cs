using System.Text;

namespace Eco.UmlRt.Impl
{
    /// <summary>
    /// A model element with its own tagged values (backed by the defaults for its kind, see
    /// GetUmlClassName), constraints, model id and owning package.
    /// </summary>
    public abstract class UmlRtElement : UmlRtElementBase, IModelElement
    {
        private TaggedValueCollectionImpl m_TaggedValues;
        private ConstraintCollection m_Constraints;
        private IPackage m_Package;
        private string m_Id = "";

        protected UmlRtElement(string name)
            : base(name)
        {
        }

        /// <summary>
        /// The kind of element as named in the UML meta model ("Class", "Attribute", ...). It
        /// selects the default tagged values.
        /// </summary>
        protected abstract string GetUmlClassName();

        /// <summary>
        /// Write access to the tagged values while the model is being built.
        /// </summary>
        public TaggedValueCollectionImpl TaggedValueImpl
        {
            get
            {
                if (m_TaggedValues == null)
                    m_TaggedValues = new TaggedValueCollectionImpl(DefaultTaggedValues.GetDefaultForUmlClassName(GetUmlClassName()));
                return m_TaggedValues;
            }
        }

        public ITaggedValueCollection TaggedValues
        {
            get { return TaggedValueImpl; }
        }

        public void SetTaggedValue(string tag, string value)
        {
            TaggedValueImpl.SetValue(tag, value);
        }

        /// <summary>
        /// The tag Eco.ModeledName when set, otherwise the name.
        /// </summary>
        public override string ModeledName
        {
            get
            {
                string modeledName = EcoTaggedValues.ModeledName.GetValue(TaggedValues, "");
                return string.IsNullOrEmpty(modeledName) ? Name : modeledName;
            }
        }

        public IConstraintCollection Constraints
        {
            get
            {
                if (m_Constraints == null)
                    return ConstraintCollection.Empty;
                return m_Constraints;
            }
        }

        /// <summary>
        /// Constraint names are unique per element; a second constraint with a name already used is
        /// reported to errorLogger and not added.
        /// </summary>
        public void AddConstraint(IConstraint constraint, IErrorLogger errorLogger)
        {
            if (m_Constraints == null)
                m_Constraints = new ConstraintCollection();
            if (m_Constraints.GetItemByName(constraint.Name) == null)
                m_Constraints.Add(constraint);
            else if (errorLogger != null)
                errorLogger.InitializationError(true, "{0} contains multiple constraints named {1}", Name, constraint.Name);
        }

        /// <summary>
        /// The owning package, set when the element is added to a package.
        /// </summary>
        public IPackage Package
        {
            get { return m_Package; }
            set { m_Package = value; }
        }

        /// <summary>
        /// The id of the element in the model; empty when the model gave none.
        /// </summary>
        public string Id
        {
            get { return m_Id; }
            set { m_Id = value ?? ""; }
        }

        /// <summary>
        /// Adds the kind of element and the tagged values set on it, in tag order.
        /// </summary>
        public override void CollectCheckSumData(StringBuilder sb)
        {
            sb.Append(" " + GetUmlClassName());
            base.CollectCheckSumData(sb);
            if (m_TaggedValues != null)
                foreach (ITaggedValue taggedValue in m_TaggedValues.OwnValuesOrderedByTag())
                    sb.Append(" " + taggedValue.Tag + "=" + taggedValue.Value);
        }
    }
}
