using System;
using System.Windows.Controls;
using Eco.ObjectRepresentation;
using Eco.Handles;
using Eco.Subscription;
using Eco.Services.ServiceManagers;
using Eco.ModificationControl;
using Eco.Services.Authorization;
using WECPOFLogic.UtilityClasses;
using Eco.Sessions;
using Eco.Base.Copy;
using Eco.Services;
using System.Windows;
using Eco.Base.ObjectRepresentation;
using System.Reflection.Emit;
using Eco.ViewModel.Views;
using Eco.QueryEvaluator.Parser;
using Eco.EpmSvr.Persistence;

namespace WECPOFLogic
{
  public static class CompabilityExtensions
  {
    /// <summary>
    /// Gives call sites method syntax; it is true only for the control itself, not when a child
    /// holds focus.
    /// </summary>
    public static Boolean IsFocused(this Control control)
    {
      return control.IsFocused;
    }
  }
}
