/*
 * Declares a hook for getting an EcoSpace by its type and handing it back, plus a list action
 * choice.
 */
using Eco.Handles;
using System;

namespace Eco.Web
{
    public interface IEcoSpacePoolOverride
    {
        EcoSpace GetEcoSpace(Type ecoSpaceType);
        void ReturnEcoSpace(EcoSpace ecoSpace);
    }

    public enum ListAction
    {
        None,
        AddNew
    }
}
