using System;
using Eco.UmlRt;

namespace Eco.ViewModel.Runtime
{
    internal static class ActionInstanceTupleType
    {
        /// <summary>
        /// The tuple type that describes an action offered on a view model class (the model's
        /// ActionInstance tuple); a type system without it can not hand out action tuples.
        /// </summary>
        internal static ITupleType GetActionInstanceTupleType(this IEcoTypeSystem typeSystem)
        {
            ITupleType res = typeSystem.GetClassifierByName("ActionInstance") as ITupleType;
            if (res == null)
                throw new NotSupportedException("The type system has no ActionInstance tuple type");
            return res;
        }
    }
}
