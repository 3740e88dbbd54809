/*
 * Holds the names of the three mapping-provider properties as constants. The private constructor
 * prevents instances.
 */
namespace Eco.Persistence.Design
{
    internal sealed class StringLiterals
    {
        internal const string OldMapperProviderProp = "OldMappingProvider";
        internal const string NewMapperProviderProp = "NewMappingProvider";
        internal const string RunTimeMapperProviderProp = "RunTimeMappingProvider";

        private StringLiterals()
        {
        }
    }
}
