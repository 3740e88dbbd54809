/*
 * Has two options, and UseAlias is set to zero, so it is the default value.
 */
using Eco.UmlRt;
using Eco.Persistence.Connection;

namespace Eco.Persistence.ORMapping {
    public enum AliasMode { UseAlias=0, SkipAlias }
}
