using System.Runtime.CompilerServices;
using System.Text;

namespace Eco.UmlRt.Impl
{
    /// <summary>
    /// Root of all runtime model elements: holds the name, gives identity for IsSame and writes the
    /// name into the model checksum.
    /// </summary>
    public abstract class UmlRtElementBase
    {
        private readonly string m_Name;

        protected UmlRtElementBase(string name)
        {
            m_Name = name;
        }

        public virtual string Name
        {
            get { return m_Name; }
        }

        /// <summary>
        /// Elements without tagged values were never renamed for code, so this is the name.
        /// </summary>
        public virtual string ModeledName
        {
            get { return Name; }
        }

        /// <summary>
        /// Every element object of a type system stands for exactly one model element, so sameness
        /// is object identity.
        /// </summary>
        public bool IsSame(IModelElement element)
        {
            return ReferenceEquals(this, element);
        }

        public int GetIsSameHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        /// <summary>
        /// Appends the data that identifies this element in the model checksum. Subclasses append
        /// their own settings after calling this.
        /// </summary>
        public virtual void CollectCheckSumData(StringBuilder sb)
        {
            sb.Append(" Name=" + Name);
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
