/*
 * Editing helpers for a Feature: a typed name can set Visibility from a leading sign, search
 * columns show the owner and the name, and a name is made unique among its owning Class's
 * features.
 */
using Eco.ObjectImplementation;
using System.Collections.Generic;
using Eco.ObjectRepresentation;
using System;
using System.Runtime.CompilerServices;

namespace Eco.ModelLayer
{
  public partial class Feature
  {
    /// <summary>
    /// Checks run in the order +, #, - and each strips one character, so "+-x" ends as Private with
    /// name "x". A name with no prefix leaves Visibility unchanged.
    /// </summary>
    public string ExtractVisibility(string name)
    {
      if (name.StartsWith("+"))
      {
        Visibility = VisibilityKind.Public;
        name = name.Remove(0, 1);
      }
      if (name.StartsWith("#"))
      {
        Visibility = VisibilityKind.Protected;
        name = name.Remove(0, 1);
      }
      if (name.StartsWith("-"))
      {
        Visibility = VisibilityKind.Private;
        name = name.Remove(0, 1);
      }

      return name.Trim();
    }

    public override string GetSearchRepCol(int col)
    {
      switch (col)
      {
        case 1: return Owner?.Name;
        case 2: return Name;
      }
      return base.GetSearchRepCol(col);
    }

    public override void LateUniqify()
    {
      MdrSuper owner = GetOwner();
      if (owner is Class)
      {
        Name = GetUniqueNameInListAvoidClashWithSelf((owner as Class).Feature.AsIObjectList);
      }
    }

    private void ObjectCreated()
    {
      id = Guid.NewGuid().ToString();
    }
  }
}
