/*
 * Declares PortalAPIFunction, which takes a DefaultEcoSpace, a function name and a dictionary of
 * named parameters and returns an untyped object.
 */
using Eco.Handles;
using System.Collections.Generic;

namespace TurnkeyInterfaces
{
    public interface ITurnkeyPortalApiCall
    {
        object PortalAPIFunction(DefaultEcoSpace es, 
            string function, Dictionary<string,object> parameters);
    }
}
