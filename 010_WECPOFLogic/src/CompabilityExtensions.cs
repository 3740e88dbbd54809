/*
 * Adds an IsFocused() extension method that returns a WPF control's IsFocused property, so callers
 * can use a method call instead of the property.
 */
using System;
using System.Windows.Controls;
using Eco.ObjectRepresentation;
using Eco.Handles;
using Eco.Subscription;
using Eco.Services;
using System.Windows;
using System.Reflection.Emit;

namespace WECPOFLogic
{
  public static class CompabilityExtensions
  {
    public static Boolean IsFocused(this Control control)
    {
      return control.IsFocused;
    }
  }
}
