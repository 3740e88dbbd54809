using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Eco.Persistence.Configuration;

namespace Eco.Persistence.Design
{
    /// <summary>
    /// Offers the names of the mapper definitions a subclass gives (the property grid's drop-down);
    /// other names may still be typed.
    /// </summary>
    public abstract class MapperNameConverter : StringConverter
    {
        protected abstract List<MapperDefinition> SourceList();

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            ArrayList names = new ArrayList();
            foreach (MapperDefinition definition in SourceList())
                if (!names.Contains(definition.TypeName))
                    names.Add(definition.TypeName);
            names.Sort();
            return new StandardValuesCollection(names);
        }
    }
}
