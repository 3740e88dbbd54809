using System;

namespace Eco.Support
{
    /// <summary>
    /// Event Args to be used in <see cref="TypeSupport.EcoSpaceRuntimeTypeResolution"/>
    /// </summary>
    public class EventArgsEcoSpaceRuntimeTypeResolution: EventArgs
    {
        /// <summary>
        /// The full name of the EcoSpace to resolve
        /// </summary>
        public string EcoSpaceTypeName;
        /// <summary>
        /// The resolved type
        /// </summary>
        public Type ResolvedType;
        
    }

}
