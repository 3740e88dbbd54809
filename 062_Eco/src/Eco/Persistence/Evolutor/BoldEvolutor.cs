/*
 * Declares a callback that receives a new and an old class definition, their paired member
 * mappings and a list of string parameters.
 */
using System.Collections.Generic;
using Eco.Persistence.ORMapping;

namespace Eco.Persistence.Evolutor
{
    public delegate void TBoldMemberMappingPairAction(ClassDefinition NewClassDef, ClassDefinition OldClassDef, StructuralFeatureDefinition NewMemberMapping, StructuralFeatureDefinition OldMemberMapping, IList<string> Param);
}
