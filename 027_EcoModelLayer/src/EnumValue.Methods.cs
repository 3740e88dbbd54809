/*
 * Moves an enumeration value one place up or down in its owning Enumeration's EnumValues list.
 * Each method does nothing when there is no owner, or when the value is already first or last.
 */
using Eco.ObjectImplementation;
using System.Collections.Generic;
using System.Linq;
using Eco.ObjectRepresentation;
using Eco.UmlCodeAttributes;
using System;
using System.Runtime.CompilerServices;

namespace Eco.ModelLayer
{
  public partial class EnumValue
  {
    [UmlElement(Id = "4b6ff4e9-5476-40c1-8250-404d880989ac")]
    public void MoveUp()
    {
      if (Enumeration != null)
      {
        Enumeration Enum = Enumeration;
        var oldInd = Enum.EnumValues.IndexOf(this);
        oldInd--;
        if (oldInd > -1)
        {
          Enum.EnumValues.Remove(this);
          Enum.EnumValues.Insert(oldInd, this);
        }
      }
    }

    [UmlElement(Id = "baad5047-db7a-4637-bc7d-61aa261b4b41")]
    public void MoveDown()
    {
      if (Enumeration != null)
      {
        Enumeration Enum = Enumeration;
        var oldInd = Enum.EnumValues.IndexOf(this);
        oldInd++;
        // The bound is checked against Count before removal, so a last value stays put (Count-1
        // becomes Count). A value at index 1 moves to 2 after the remove and insert.
        if (oldInd < Enum.EnumValues.Count)
        {
          Enum.EnumValues.Remove(this);
          Enum.EnumValues.Insert(oldInd, this);
        }
      }
    }
  }
}
