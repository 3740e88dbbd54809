using System;
using Eco.ObjectRepresentation;
using Eco.Cache;
using Eco.Framework.Impl;

namespace Eco.Framework
{
    /// <summary>
    /// Supplies and tracks the values of derived members, and raises ValueChanged when a value has
    /// to be recalculated.
    /// </summary>
    public interface IDerivedMemberManager
    {
        /// <summary>gets the current value of the member</summary>
        object GetMemberValue(IProperty prop);
        /// <summary> query if the member has a value that needs to be recalculated </summary>
        bool GetIsDerived(IProperty prop);
        /// <summary>event called when the value of the member has changed</summary>
        event ValueChangedDelegate ValueChanged;
        /// <summary>clean up otherwise never destroyed event handlers </summary>
        void CleanForFree();
    }

    /// <summary>
    /// Receives the property whose derived value changed.
    /// </summary>
    public delegate void ValueChangedDelegate(IProperty prop, EventArgs args);
}
