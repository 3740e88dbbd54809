/*
 * Lists the kinds of control a view can place; None is the zero value and the default.
 */
using System;

namespace Eco.Modlr.ModelEditor.Diagrams
{
  public enum ViewButtonEnum
  {
    None,
    TextBox,
    TextBlock,
    Check,
    Picker,
    DateTime,
    Picture,
    Button,
    Grid,
    GroupBox,
    ViewInView
  }
}
