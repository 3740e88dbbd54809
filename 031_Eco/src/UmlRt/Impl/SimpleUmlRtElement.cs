/*
 * Provides base classes for lightweight model elements that report no tagged values and no
 * package, and empty constraints unless a subclass overrides them. The second class also keeps the
 * type system it was created with.
 */
using Eco.Interfaces;

namespace Eco.UmlRt.Impl {
    public abstract class SimpleUmlRtElement : UmlRtElementBase, IModelElement {
        public SimpleUmlRtElement(string name)
            : base(name) {
        }

        #region IModelElement Members

        /// <summary>
        /// Virtual, unlike TaggedValues and Package, so a subclass can supply constraints of its
        /// own.
        /// </summary>
        public virtual IConstraintCollection Constraints {
            get {
                return ConstraintCollection.Empty;
            }
        }

        public ITaggedValueCollection TaggedValues {
            get { return TaggedValueCollectionImpl.Empty; }
        }

        public IPackage Package {
            get { return null; }
        }

        #endregion
    }

    public abstract class SimpleUmlRtElementWithSystem : SimpleUmlRtElement {
        private readonly IEcoTypeSystem m_typeSystem;

        protected SimpleUmlRtElementWithSystem(string name, IEcoTypeSystem typeSystem)
            : base(name) {
            m_typeSystem = typeSystem;
        }

        public IEcoTypeSystem TypeSystem {
            get {
                return m_typeSystem;
            }
        }
    }


}
