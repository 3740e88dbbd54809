using System;
using System.Drawing;
using System.Windows.Forms;
using Eco.AutoContainers;
using Eco.Handles;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.UmlRt;

namespace Eco.Windows.Forms
{
  /// <summary>
  /// Builds the input control for one member of a handle's element: a check box for a Boolean,
  /// a date picker for a DateTime, a combo box for an enumeration and a text box otherwise, bound
  /// to the handle's column of that name.
  /// </summary>
  public static class ControlBuilder
  {
    public static Size BuildControl(Control hostControl, ElementHandle handle, string memberName, IClassifier type, Point location, bool readOnly, bool addLabel, AutoContainerArgs autoContainerArgs)
    {
      if (hostControl == null)
        throw new ArgumentNullException("hostControl");
      Type objectType = type != null ? type.ObjectType : null;
      Control control;
      string property;
      if (objectType == typeof(bool))
      {
        control = new CheckBox();
        property = "Checked";
      }
      else if (objectType == typeof(DateTime))
      {
        control = new DateTimePicker();
        property = "Value";
      }
      else if (objectType != null && objectType.IsEnum)
      {
        ComboBox combo = new ComboBox();
        combo.DropDownStyle = ComboBoxStyle.DropDownList;
        combo.DataSource = Enum.GetValues(objectType);
        control = combo;
        property = "SelectedItem";
      }
      else
      {
        TextBox textBox = new TextBox();
        textBox.ReadOnly = readOnly;
        control = textBox;
        property = "Text";
      }
      control.Location = location;
      if (readOnly)
        control.Enabled = control is TextBox;
      if (addLabel)
      {
        Label label = new Label();
        label.AutoSize = true;
        label.Text = memberName;
        label.Location = location;
        hostControl.Controls.Add(label);
        control.Top = label.Bottom + 2;
      }
      // added before it is bound: Mono checks a binding when it is added, and not again when a control is
      // put in a parent that has its binding context already (the auto form's multilink tab makes it)
      hostControl.Controls.Add(control);
      Binding binding = new Binding(property, handle, memberName, true, DataSourceUpdateMode.OnPropertyChanged);
      control.DataBindings.Add(binding);
      // a changed cell (ItemChanged of its row) is read again, as a view model's field is: Mono's CurrencyManager does not pass it on to the bindings
      ((System.ComponentModel.IBindingList)handle.GetList()).ListChanged += (s, e) =>
      {
        if (e.ListChangedType == System.ComponentModel.ListChangedType.ItemChanged && (e.PropertyDescriptor == null || e.PropertyDescriptor.Name == memberName))
          binding.ReadValue();
      };
      return new Size(control.Right - location.X, control.Bottom - location.Y);
    }

    /// <summary>
    /// What a navigation control (the Add button of a multilink page) works on: the handle of the
    /// link, the name of the association end and the auto container arguments.
    /// </summary>
    public sealed class NavigationalContext
    {
      private readonly ExpressionHandle m_Handle;
      private readonly string m_MemberName;
      private readonly AutoContainerArgs m_AutoContainerArgs;

      public NavigationalContext(ExpressionHandle handle, string memberName, AutoContainerArgs autoContainerArgs)
      {
        m_Handle = handle;
        m_MemberName = memberName;
        m_AutoContainerArgs = autoContainerArgs;
      }

      public ExpressionHandle Handle { get { return m_Handle; } }
      public string MemberName { get { return m_MemberName; } }
      public AutoContainerArgs AutoContainerArgs { get { return m_AutoContainerArgs; } }

      /// <summary>
      /// The context of a menu item: the Tag of the control its context menu was opened on (or of
      /// the control itself).
      /// </summary>
      public static NavigationalContext GetNavigationalContext(object sender)
      {
        ToolStripItem item = sender as ToolStripItem;
        while (item != null && item.OwnerItem != null)
          item = item.OwnerItem;
        ContextMenuStrip menu = item != null ? item.Owner as ContextMenuStrip : null;
        if (menu != null && menu.SourceControl != null)
          return menu.SourceControl.Tag as NavigationalContext;
        Control control = sender as Control;
        return control != null ? control.Tag as NavigationalContext : null;
      }

      /// <summary>Creates an object of the named class and adds it to the link.</summary>
      public void AddToMultiLink(string className)
      {
        IEcoServiceProvider sp = m_Handle;
        IObjectInstance obj = sp.GetEcoService<IObjectFactoryService>().CreateNewObject(className);
        IElementCollection list = m_Handle.Element as IElementCollection;
        if (list != null && list.IndexOf(obj) < 0)
          list.Add(obj);
      }
    }
  }
}
