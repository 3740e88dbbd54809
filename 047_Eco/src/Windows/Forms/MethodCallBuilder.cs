/*
 * Builds WinForms controls that let a user call methods on the object held by an ElementHandle.
 * BuildControls walks the class's methods, and BuildPanelForMethod filters each by callability and
 * visibility, stacking one panel per method and per overload by passing top and maxMethodWidth
 * through ref parameters. BuildControlsForMethod creates one OCL variable per parameter and shares
 * that set between a method button, whose Enabled state is bound to an expression handle, and a
 * row of parameter editors. Clicking the button invokes the method on the handle's object with the
 * variables' current elements in parameter order, and any failure is shown in a message box.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Eco.Handles;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.UmlRt;
using System.Text;
using Eco.Support;
using System.Globalization;
using Eco.AutoContainers;

namespace Eco.Windows.Forms
{
  /// <summary>
  /// This class takes an IMethod from a class in the EcoSpace and produces WinForm controls
  /// </summary>
  public sealed class MethodCallBuilder
  {
		private const bool ShowParameterTypes = true;
		private const BorderStyle DefaultBorderStyle = BorderStyle.None;
		/// <summary>
		/// Selects between two layouts: when true, method and parameter panels stretch with the
		/// host and parameters scroll; when false, the host is resized to the widest method panel.
		/// </summary>
		private static bool AutoScrollParameters = false;
		/// <summary>
		/// Evaluated once when the type is initialized, so with AutoScrollParameters false every
		/// method panel starts at 30, and becomes 50 once a parameter row adds 20.
		/// </summary>
		private static int MethodPanelHeight = AutoScrollParameters ? 50 : 30;

		/// <summary>
		/// Builds WinForms controls for all methods of the supplied UML class.
		/// </summary>
    public static void BuildControls(Control hostControl, EcoSpace ecoSpace, ElementHandle handle, IClass umlClass, AutoContainerArgs autoContainerArgs)
    {
      if (hostControl == null)
        throw new ArgumentNullException("hostControl");
      if (umlClass == null)
        throw new ArgumentNullException("umlClass");
			// top and maxMethodWidth are passed by ref through every panel built, including
			// overloads, so each panel starts where the previous one ended.
			int top = 0;
      int maxMethodWidth = 0;
      foreach (IMethod method in umlClass.AllMethods)					// Loop over methods in UML class
      {
        BuildPanelForMethod(hostControl, ecoSpace, handle, method, autoContainerArgs, ref top, ref maxMethodWidth);
      }
      // If no method passes the filters, maxMethodWidth stays 0 and the host is given width 0.
      if (!AutoScrollParameters)
        hostControl.Width = maxMethodWidth;
      // AutoScroll is set only when the host can scroll, so a stack of panels taller than the host
      // can be reached.
      ScrollableControl scrollableControl = hostControl as ScrollableControl;
      if (scrollableControl != null)
        scrollableControl.AutoScroll = true;


    }

    private static void BuildPanelForMethod(Control hostControl, EcoSpace ecoSpace, ElementHandle handle, IMethod method, 
      AutoContainerArgs autoContainerArgs, ref int top, ref int maxMethodWidth)
    {
      // A method that Eco cannot call gets no panel, and its overloads are skipped as well,
      // because this return comes before the overload loop.
      if (!method.IsEcoCallable)
        return;
      // Private methods are shown only with AllMembers, and protected ones only with
      // ProtectedOrHigher or AllMembers; other visibilities always pass. autoContainerArgs is
      // dereferenced here for private and protected methods, so it must be non-null for them.
      if (method.Visibility==VisibilityKind.Private && (autoContainerArgs.MemberVisibility!=AutoContainerMemberVisibility.AllMembers)) 
        return;
      if (method.Visibility==VisibilityKind.Protected && (autoContainerArgs.MemberVisibility!=AutoContainerMemberVisibility.ProtectedOrHigher && autoContainerArgs.MemberVisibility!=AutoContainerMemberVisibility.AllMembers)) 
        return;

			bool hasParams = method.Parameters.Count > 0;
			Panel methodPanel = new Panel();
			methodPanel.BorderStyle = DefaultBorderStyle;
			methodPanel.Top = top;
			methodPanel.Height = MethodPanelHeight;
			if (hasParams)
				methodPanel.Height += 20;
      if (AutoScrollParameters)
      {
        methodPanel.Width = hostControl.Width;
        methodPanel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      }
      else
        methodPanel.Anchor = AnchorStyles.Top | AnchorStyles.Left; 

      maxMethodWidth = Math.Max(methodPanel.Width, maxMethodWidth);
      // Bottom is read here so the next method or overload panel is placed directly below this
      // one.
      top = methodPanel.Bottom;
      hostControl.Controls.Add(methodPanel);
      BuildControlsForMethod(methodPanel, ecoSpace, handle, method);
      // Overloads are laid out immediately after their method and go through the same filters.
      foreach (IMethod overload in method.Overloads)
        BuildPanelForMethod(hostControl, ecoSpace, handle, overload, autoContainerArgs, ref top, ref maxMethodWidth);
    }

		/// <summary>
		/// Walks the control tree recursively, so every Button at any depth gets a tooltip that
		/// repeats its text.
		/// </summary>
		private static void AddToolTips(Control hostControl,ToolTip toolTip)
		{
			foreach (Control ctrl in hostControl.Controls)
			{
				if (ctrl is Button) 
					toolTip.SetToolTip(ctrl,ctrl.Text);
				AddToolTips(ctrl,toolTip);
			}
		}

    /// <summary>
    /// Builds WinForms controls for the supplied IMethod
    /// </summary>
    public static void BuildControlsForMethod(Control hostControl, EcoSpace ecoSpace, ElementHandle handle, IMethod method)
    {
      if (hostControl == null)
        throw new ArgumentNullException("hostControl");
      // The method button is placed at left 0 + 4 = 4 with width 100, so its right edge is 104.
      int buttonWidth = 100;
      int methodNameButtonRight = 0;

      // The same variable set is used by the button's expression, the parameter editors and the
      // click handler, so values entered in the editors are the ones the invocation reads.
      OclVariables ocl = BuildOclVariables(method, ecoSpace);

      methodNameButtonRight = BuildButton(hostControl, methodNameButtonRight, buttonWidth, handle, method, ocl);

      Panel parameterPanel = new Panel();
      parameterPanel.BorderStyle = DefaultBorderStyle;
      // With the button's right edge at 104, the parameter panel starts at 108.
      parameterPanel.Left = methodNameButtonRight + 4;
      // Copies the host's height as it is at this moment, so the host must be sized before this
      // call.
      parameterPanel.Height = hostControl.Height;
      hostControl.Controls.Add(parameterPanel);


      Size sizeParams = BuildParameterControls(parameterPanel, new Point(0, 0), ocl);
      if (AutoScrollParameters)
      {
        parameterPanel.Width = hostControl.Width - parameterPanel.Left;
        parameterPanel.AutoScroll = true;
        parameterPanel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      }
      else
      {
        parameterPanel.Width = sizeParams.Width;
        // Without autoscroll, the host is widened or narrowed to end exactly at the parameter
        // panel's right edge.
        hostControl.Width = parameterPanel.Right;
        parameterPanel.Anchor = AnchorStyles.Top | AnchorStyles.Left; 
      }

			AddToolTips(hostControl, new ToolTip());
    }

    private static OclVariables BuildOclVariables(IMethod method, EcoSpace ecoSpace)
    {
      OclVariables ocl = new OclVariables();
      foreach (IParameter parameter in method.Parameters)
      {
        VariableHandle vh = new VariableHandle();
        // For a nullable parameter the type name of the underlying type is used, so the editor is
        // chosen for that type.
        if (TypeSupport.IsNullable(parameter.Type.ObjectType))
          vh.StaticValueTypeName = TypeSupport.StripNullable(parameter.Type.ObjectType).Name;
        else
          vh.StaticValueTypeName = parameter.Type.Name;
        vh.EcoSpace = ecoSpace;
        // Simple types start with their DefaultContent; other parameter types keep the handle's
        // initial element.
        if (parameter.Type is ISimpleType)
          vh.Element.AsObject = (parameter.Type as ISimpleType).DefaultContent;
        // The "self" column exposes the variable's value so that ControlBuilder can bind an editor
        // to it.
        OclColumn col = new OclColumn();
        col.Name = "self";
        col.Expression = "self";
        vh.Columns.Add(col);

        // Variables are added in parameter order and named after the parameters; OnClick relies on
        // this order when it builds the argument array.
        ocl.OclVariableCollection.Add(new OclVariable(parameter.Name, vh));
      }
      return ocl;
    }

    private static Size BuildParameterControls(Control hostControl, Point location, OclVariables variables)
    {
      ToolTip toolTip = new ToolTip();
      Point initial = location;
      Size totSize = new Size(0, 0);
      foreach (OclVariable variable in variables.OclVariableCollection)
      {
        Panel variablePanel = new Panel();
        variablePanel.Location = location;
        hostControl.Controls.Add(variablePanel);

        Label label = new Label();
        label.Text = variable.VariableName;
        // The label's width is read before AutoSize is set, so the panel's initial width comes
        // from the label's default width.
        variablePanel.Width = label.Width + 4;

        toolTip.SetToolTip(label, label.Text + ": " + variable.ElementHandle.StaticUmlType.Name);
        label.AutoSize = true;
        variablePanel.Controls.Add(label);
        // The editor is placed just below the label, at label.Height + 2. totSize is overwritten
        // on each pass, so after the loop it holds only the last editor's size.
        totSize = ControlBuilder.BuildControl(variablePanel, variable.ElementHandle, "self", variable.ElementHandle.StaticUmlType, new Point(0, label.Height + 2), false, false, null);

        variablePanel.Width = Math.Max(variablePanel.Width, totSize.Width + 4);
        // Variable panels are placed side by side from left to right.
        location.X += variablePanel.Width;
      }
      // Worked example: two panels of width 80 with a last editor of 76 by 20 give location.X 160
      // and a returned size of 236 by 20. With no parameters the result is 0 by 0.
      return new Size(location.X + totSize.Width - initial.X, location.Y + totSize.Height - initial.Y);
    }

    /// <summary>
    /// Builds a comma-separated list of parameter names with no spaces, for example "(a,b)", or
    /// "()" when there are no parameters.
    /// </summary>
    private static string ParmList(IMethod method)
    {
      StringBuilder sb = new StringBuilder();
      sb.Append("(");
      bool first = true;
      foreach (IParameter parameter in method.Parameters)
      {
        if (!first)
          sb.Append(',');
        sb.Append(parameter.Name);
        first = false;
      }
      sb.Append(")");
      return sb.ToString();
    }

    private static int BuildButton(Control hostControl, int left, int width, ElementHandle handle, IMethod method, OclVariables variables)
    {
      ExpressionHandle eh = new ExpressionHandle();
      eh.RootHandle = handle;
      eh.Variables = variables;
      OclColumn col = new OclColumn();
      col.Name = "self";
      col.Expression = "self";
      eh.Columns.Add(col);
      string parmlist = ParmList(method);
      // A method Ship with parameters when and where produces "Ship?(when,where)". The invariant
      // culture keeps the formatting independent of locale.
      eh.Expression = string.Format(CultureInfo.InvariantCulture, "{0}?{1}", method.Name, parmlist);
      Button button = new Button();
      button.Text = method.Name;
      hostControl.Controls.Add(button);
      // Enabled is bound to the expression only for methods that have an implementation, are
      // triggers, or have a MethodInfo; any other method's button stays disabled.
      if (method.Implementation != null || (method.IsTrigger) || (method.MethodInfo != null))
      {
        button.DataBindings.Add(new Binding("Enabled", eh, "self"));
      }
      else
      {
        button.Enabled = false;
      }
      button.Left = left + 4;
      button.Top = 4;
      button.Width = width;
      button.Click += new ButtonExecuteMethod(handle, method,variables.OclVariableCollection).OnClick;
      // Returns the button's right edge so the caller can place the parameter panel after it.
      return button.Right;
    }

    /// <summary>
    /// invokes the method
    /// </summary>
    private class ButtonExecuteMethod
    {
      private readonly IMethod m_Method;
      private readonly IExternalVariableList m_Variables;
      private readonly ElementHandle m_Handle;

      public ButtonExecuteMethod(ElementHandle handle, IMethod method, IExternalVariableList variables)
      {
        m_Handle = handle;
        m_Method = method;
        m_Variables = variables;
      }

      /// <summary>
      /// Collects each variable's current element in collection order and invokes the method on the
      /// handle's object. If the handle's element is not an IObject, or the call throws, the
      /// exception is caught and its text is shown in a message box.
      /// </summary>
      public void OnClick(object sender, EventArgs args)
      {
        try
        {
          IElement[] variables = new IElement[m_Variables.Count];
          for (int i = 0; i < m_Variables.Count; i++)
          {
            variables[i] = m_Variables[i].Element;
          }

          (m_Handle.Element as IObject).ObjectInstance.Invoke(m_Method, variables);
        }
        catch (Exception ex)
        {
          MessageBox.Show(ex.ToString(), FormsStringRes.sOperationCallFailed);
        }
      }
    }

    private class ButtonExecuteAction
    {
      private readonly string m_Action;
      private readonly IExternalVariableList m_Variables;
      private readonly ElementHandle m_Handle;

      public ButtonExecuteAction(ElementHandle handle, string action, IExternalVariableList variables)
      {
        m_Handle = handle;
        m_Action = action;
        m_Variables = variables;
      }

      public void OnClick(object sender, EventArgs args)
      {
        try
        {
          // Gets the action language service through the handle and executes the action text
          // against the handle's element with these variables; any exception is shown in a message
          // box.
          IActionLanguageService actions = ((IEcoServiceProvider)m_Handle).GetEcoService(typeof(IActionLanguageService)) as IActionLanguageService;
          actions.Execute(m_Handle.Element, m_Action, m_Variables);
        }
        catch (Exception ex)
        {
          MessageBox.Show(ex.ToString(), FormsStringRes.sOperationCallFailed);
        }
      }
    }
  }
}
