/*
 * Drives handle designers and property editors on a design surface. Form loads a form onto a fresh
 * DesignHost and adds a reference handle rooted in DemoEcoSpace's Person, plus an expression
 * handle over its Cars, and each fact works on that pair. EditorSite plays the property grid for
 * an editor's EditValue, and the test supplies what the drop-down and dialog do through OnDropDown
 * and OnDialog. The OCL editor fact answers the editor's modal form from a timer, while the
 * collection editor fact clicks through its dialog inside OnDialog.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Eco.Handles;
using Eco.Handles.Design;
using ObjectSpaceDemo;
using Xunit;

namespace Eco.Design.Tests
{
  /// <summary>
  /// Handles on a form's design surface with the designers their attributes name, and the
  /// property editors of 001 (OCL editor, column collection editor). Not here: the EcoSpace's root
  /// designer (EcoDesigner derives from ComponentDocumentDesigner, whose every member throws
  /// NotImplementedException in Mono's System.Design) and the type-name editors (their drop-down is an
  /// ObjectSelectorEditor.Selector, whose constructor throws NotImplementedException in Mono).
  /// </summary>
  public class DesignerTests
  {
    /// <summary>The property grid's side of an editor: the component and property, the drop-down and dialog host.</summary>
    sealed class EditorSite : ITypeDescriptorContext, IWindowsFormsEditorService
    {
      /// <summary>
      /// Null unless a test sets it. DropDownControl and ShowDialog call these directly, so an
      /// editor that uses one the test did not set gets a NullReferenceException.
      /// </summary>
      public Action<Control> OnDropDown;
      public Func<Form, DialogResult> OnDialog;
      /// <summary>
      /// The property is looked up by name among the instance's properties, and a name that does
      /// not exist leaves PropertyDescriptor null.
      /// </summary>
      public EditorSite(object instance, string property) { Instance = instance; PropertyDescriptor = TypeDescriptor.GetProperties(instance)[property]; }
      public IContainer Container { get { return null; } }
      public object Instance { get; private set; }
      public PropertyDescriptor PropertyDescriptor { get; private set; }
      public void OnComponentChanged() { }
      public bool OnComponentChanging() { return true; }
      /// <summary>
      /// Only the editor service is offered, and every other service request gets null.
      /// </summary>
      public object GetService(Type serviceType) { return serviceType == typeof(IWindowsFormsEditorService) ? this : null; }
      public void CloseDropDown() { }
      public void DropDownControl(Control control) { OnDropDown(control); }
      public DialogResult ShowDialog(Form dialog) { return OnDialog(dialog); }
    }

    static IDesignerHost Form(DesignHost design, out ReferenceHandle root, out ExpressionHandle cars)
    {
      // Loading typeof(Form) makes a form the root component, and the handles are then created as
      // components next to it.
      design.Surface.BeginLoad(typeof(Form));
      var host = design.Host;
      root = (ReferenceHandle)host.CreateComponent(typeof(ReferenceHandle), "rhPerson");
      root.EcoSpaceTypeName = typeof(DemoEcoSpace).FullName;
      root.StaticValueTypeName = "Person";
      cars = (ExpressionHandle)host.CreateComponent(typeof(ExpressionHandle), "ehCars");
      cars.RootHandle = root;
      // A valid expression. Tests that need a broken one overwrite it afterwards.
      cars.Expression = "self.Cars";
      return host;
    }

    [Fact]
    public void TheHandleDesignersCreateDefaultColumnsAndForgetARemovedRootHandle()
    {
      using (var design = new DesignHost())
      {
        ReferenceHandle root;
        ExpressionHandle cars;
        var host = Form(design, out root, out cars);
        Assert.IsType<RootHandleDesigner>(host.GetDesigner(root));
        var designer = Assert.IsType<ExpressionHandleDesigner>(host.GetDesigner(cars));

        // Single fails unless the designer offers exactly one verb.
        var verb = Assert.Single(designer.Verbs.Cast<DesignerVerb>());
        Assert.Equal("Create Default Columns", verb.Text);
        verb.Invoke();
        Assert.Contains("Plate", cars.Columns.Cast<AbstractColumn>().Select(c => c.Name));

        // The root is removed through the host, and cars is expected to drop its RootHandle in
        // response.
        host.DestroyComponent(root);
        Assert.Null(cars.RootHandle);
      }
    }

    [Fact]
    public void TheOclEditorChecksTheExpressionAgainstTheHandlesContext()
    {
      using (var design = new DesignHost())
      {
        ReferenceHandle root;
        ExpressionHandle cars;
        Form(design, out root, out cars);
        string status = null;
        bool okEnabled = true;
        // A Windows Forms timer, so its ticks run on the UI thread while EditValue is blocked in
        // the editor's modal window.
        var timer = new Timer { Interval = 200 };
        int ticks = 0;
        timer.Tick += (s, e) =>
        {
          var editor = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f is Eco.Windows.Forms.OclEditor && f.Visible);
          // The first tick that finds the editor is skipped (ticks goes from 0 to 1), which gives
          // the window time to show and check the expression before it is read.
          if (editor == null || ticks++ == 0)
            return;
          var text = DesignHost.AllControls(editor).OfType<TextBox>().First();
          // The first tick after the skip records the labels and the OK state and then changes the
          // text. The tick after that presses OK.
          if (status == null)
          {
            // the broken expression as the editor opened with it
            status = string.Join("|", DesignHost.AllControls(editor).OfType<Label>().Select(l => l.Text));
            okEnabled = DesignHost.AllControls(editor).OfType<Button>().First(b => b.Text == "OK").Enabled;
            DesignHost.Screenshot(editor, "OclEditorOnAHandle");
            text.Text = "self.Cars->size";
            return;
          }
          DesignHost.AllControls(editor).OfType<Button>().First(b => b.Text == "OK").PerformClick();
        };
        timer.Start();
        object result;
        // The property is broken before the editor opens, and the same value is passed in as the
        // starting value.
        cars.Expression = "self.Cars->nonsense";
        try { result = new OclEditorWakeup().EditValue(new EditorSite(cars, "Expression"), null, cars.Expression); }
        finally { timer.Stop(); }
        // OK is expected to be disabled, and a label is expected to name the part that does not
        // parse.
        Assert.False(okEnabled);
        Assert.Contains("nonsense", status);
        // EditValue returns the edited text, and that result is what is checked here, not
        // cars.Expression.
        Assert.Equal("self.Cars->size", result);
      }
    }

    [Fact]
    public void TheColumnCollectionEditorAddsAColumn()
    {
      using (var design = new DesignHost())
      {
        ReferenceHandle root;
        ExpressionHandle cars;
        Form(design, out root, out cars);
        var site = new EditorSite(cars, "Columns");
        // The dialog is shown modeless and answered inline, so the test never blocks. The value
        // returned here is the dialog result the editor sees.
        site.OnDialog = dialog =>
        {
          dialog.Show();
          Application.DoEvents();
          DesignHost.Screenshot(dialog, "ColumnCollectionEditor");
          // Ampersands are stripped because a button's text may carry a mnemonic marker, as in
          // "&Add".
          DesignHost.AllControls(dialog).OfType<Button>().First(b => b.Text.Replace("&", "") == "Add").PerformClick();
          DesignHost.AllControls(dialog).OfType<Button>().First(b => b.Text == "OK").PerformClick();
          dialog.Hide();
          return DialogResult.OK;
        };
        int before = cars.Columns.Count;
        // site serves as both the type-descriptor context and the service provider.
        new ColumnCollectionEditor(typeof(ColumnCollection)).EditValue(site, site, cars.Columns);
        // One Add click must add exactly one column, so a count of 3 before gives 4 after.
        Assert.Equal(before + 1, cars.Columns.Count);
      }
    }
  }
}
