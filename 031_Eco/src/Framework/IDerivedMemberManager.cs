using System;

namespace Eco.Framework
{
  public interface IDerivedMemberManager
  {
    /// <summary>Returns the value of a Property</summary>
    object GetMemberValue(Eco.ObjectRepresentation.IProperty prop);
    /// <summary>
    /// Tells whether the given property is handled as derived.
    /// </summary>
    bool GetIsDerived(Eco.ObjectRepresentation.IProperty prop);
    event ValueChangedDelegate ValueChanged;
  }

  /// <summary>Event signature for property value change notifications.</summary>
  public delegate void ValueChangedDelegate(Eco.ObjectRepresentation.IProperty prop, System.EventArgs args);
}
