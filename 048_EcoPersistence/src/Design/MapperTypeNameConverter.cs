using System.Collections;
using System.ComponentModel;

namespace Eco.Persistence.Design
{
    /// <summary>
    /// Offers the type names of the mappers a subclass lists (the property grid's drop-down); other
    /// type names may still be typed.
    /// </summary>
    public abstract class MapperTypeNameConverter : StringConverter
    {
        protected abstract ICollection MapperList();

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            ArrayList names = new ArrayList(MapperList());
            names.Sort();
            return new StandardValuesCollection(names);
        }
    }
}
