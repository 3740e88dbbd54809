/*
 * Declares a predicate that accepts or rejects a type, for filtered type queries.
 */
using System;

namespace Eco.Ide
{
    public interface ITypeFilter
    {
        bool Accept(Type type);
    }
}
