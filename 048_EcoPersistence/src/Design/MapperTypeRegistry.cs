using System.Collections;
using System.Collections.Generic;
using Eco.Persistence.Configuration;

namespace Eco.Persistence.Design
{
    /// <summary>
    /// The mapper types the designers offer: the key mapper types are those of the engine presets'
    /// key mapper definitions (DatabaseEngineInitializer.KeyMapperList).
    /// </summary>
    public static class MapperTypeRegistry
    {
        public static ICollection KeyMapperList
        {
            get
            {
                List<string> typeNames = new List<string>();
                foreach (MapperDefinition definition in DatabaseEngineInitializer.KeyMapperList)
                    if (definition.MapperType != null && !typeNames.Contains(definition.MapperType.FullName))
                        typeNames.Add(definition.MapperType.FullName);
                return typeNames;
            }
        }
    }
}
