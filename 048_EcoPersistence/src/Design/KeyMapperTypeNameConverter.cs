/*
 * Supplies MapperTypeRegistry.KeyMapperList as the mapper collection for the inherited type-name
 * conversion.
 */
using System.Collections;
using Eco.Persistence.Configuration;

namespace Eco.Persistence.Design
{
    public sealed class KeyMapperTypeNameConverter : MapperTypeNameConverter
    {
        public KeyMapperTypeNameConverter()
        {
        }

        protected override ICollection MapperList()
        {
            return MapperTypeRegistry.KeyMapperList;
        }
    }
}
