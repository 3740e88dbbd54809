/*
 * Supplies DatabaseEngineInitializer.KeyMapperList as the source list of mapper definitions for
 * the inherited name conversion.
 */
using System.Collections.Generic;
using Eco.Persistence.Configuration;

namespace Eco.Persistence.Design
{
    public sealed class KeyMapperNameConverter : MapperNameConverter
    {
        public KeyMapperNameConverter()
        {
        }

        protected override List<MapperDefinition> SourceList()
        {
            return DatabaseEngineInitializer.KeyMapperList;
        }
    }
}
