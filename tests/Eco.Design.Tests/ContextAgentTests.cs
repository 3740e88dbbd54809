using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Eco.Handles;
using Eco.Handles.Design;
using Eco.Ide;
using ObjectSpaceDemo;
using Xunit;

namespace Eco.Design.Tests
{
  /// <summary>
  /// The context agent (001) over the surfaces of a DesignSurfaceManager (the IDE's
  /// IDesignerEventService), with what Registration.IDERegister registers: the creators for the selected
  /// component, the form validation (WinFormValidator) and the model validation.
  /// </summary>
  public class ContextAgentTests
  {
    static readonly DesignSurfaceManager Manager = new DesignSurfaceManager();

    static ContextAgentTests()
    {
      // the handlers read ContextComponents.xml in the IDE's config folder; they join a Windows path
      // (folder + "\ContextComponents.xml"): on Linux File.Exists looks for a file of that name beside
      // the folder, the XML reader (through a URI) for the file in the folder
      string config = Path.Combine(Path.GetTempPath(), "eco-design-config");
      Directory.CreateDirectory(config);
      DesignHost.Ide.ConfigDir = config;
      string xml = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ContextComponents.xml");
      File.Copy(xml, config + "\\ContextComponents.xml", true);
      File.Copy(xml, Path.Combine(config, "ContextComponents.xml"), true);
      var events = (IDesignerEventService)Manager.GetService(typeof(IDesignerEventService));
      EcoIdeIntegration.RegisterService(typeof(IDesignerEventService), events);
      ContextController.Instance.Initialize(events);
      Registration.IDERegister();
    }

    static IDesignerHost NewForm()
    {
      DesignSurface surface = Manager.CreateDesignSurface();
      var services = (IServiceContainer)surface.GetService(typeof(IServiceContainer));
      services.AddService(typeof(ITypeResolutionService), new TypeResolver());
      services.AddService(typeof(IToolboxService), new Toolbox());
      surface.BeginLoad(typeof(Form));
      Manager.ActiveDesignSurface = surface;
      return (IDesignerHost)surface.GetService(typeof(IDesignerHost));
    }

    /// <summary>Lets the queued context events reach the managers (they run when the application is idle).</summary>
    static void Idle()
    {
      for (int i = 0; i < 5; i++)
      {
        Application.DoEvents();
        Application.RaiseIdle(EventArgs.Empty);
      }
    }

    static TreeNode Root(string context)
    {
      var tree = (TreeView)ContextController.Instance.GetRootControl();
      return tree.Nodes.Cast<TreeNode>().Single(n => n.Text == context);
    }

    static IEnumerable<TreeNode> All(TreeNode node)
    {
      foreach (TreeNode child in node.Nodes)
      {
        yield return child;
        foreach (var inner in All(child))
          yield return inner;
      }
    }

    static void Select(IDesignerHost host, object component)
    {
      ((ISelectionService)host.GetService(typeof(ISelectionService))).SetSelectedComponents(new[] { component });
      Idle();
    }

    /// <summary>
    /// Selecting a form lists the creators for it (from ContextComponents.xml): a reference handle.
    /// (Invoking a creator goes through the root designer's IToolboxUser.ToolPicked: Mono's form designer
    /// creates the component with ToolboxItem.CreateComponents(host), without the default values that
    /// the creator's properties are set from, then selects it, and its UISelectionService casts every
    /// selected component to Control, so a handle's creation throws and leaves Mono's transaction open.)
    /// </summary>
    [Fact]
    public void OnAFormTheAgentListsTheReferenceHandleCreator()
    {
      DesignHost.Ide.ProjectTypes = new[] { typeof(DemoEcoSpace) };
      var host = NewForm();
      Select(host, host.RootComponent);
      ContextController.Instance.Refresh();
      Idle();

      var creators = All(Root("Selection")).OfType<ContextAgentTreeNode>().Where(n => n.CanInvoke()).Select(n => n.Text).ToList();
      Assert.Contains("Reference handle", creators);
      var form = ContextController.Instance.GetRootControl().FindForm();
      ContextController.Instance.ShowForm();
      Idle();
      DesignHost.Screenshot(form, "ContextAgent");
      form.Hide();
    }

    /// <summary>
    /// The form validation (ErrorManager with WinFormValidator) lists a handle whose expression
    /// does not parse under the form's errors, and a handle without a root handle under its hints.
    /// </summary>
    [Fact]
    public void TheFormValidationReportsAHandleWithABrokenExpression()
    {
      DesignHost.Ide.ProjectTypes = new[] { typeof(DemoEcoSpace) };
      var host = NewForm();
      var root = (ReferenceHandle)host.CreateComponent(typeof(ReferenceHandle), "rhPerson");
      root.EcoSpaceTypeName = typeof(DemoEcoSpace).FullName;
      root.StaticValueTypeName = "Person";
      var cars = (ExpressionHandle)host.CreateComponent(typeof(ExpressionHandle), "ehCars");
      cars.RootHandle = root;
      cars.Expression = "self.Cars->nonsense";
      host.CreateComponent(typeof(ExpressionHandle), "ehLoose");
      Idle();

      var texts = All(Root("Form")).Select(n => n.Text).ToList();
      Assert.Contains(texts, t => t.StartsWith("ehCars: Expression:"));
      Assert.Contains(texts, t => t.StartsWith("ehLoose: RootHandle is not specified"));
      Assert.Contains("Error (1)", texts);

      cars.Expression = "self.Cars";
      ContextController.Instance.Refresh();
      Idle();
      texts = All(Root("Form")).Select(n => n.Text).ToList();
      Assert.DoesNotContain(texts, t => t.StartsWith("ehCars"));
      Assert.Contains(texts, t => t.StartsWith("ehLoose"));
    }

    /// <summary>
    /// After a compile of the project the model validation (ModelValidationManager) runs the
    /// registered model validators (001's ModelValidator and OclValidator) and lists what they report.
    /// </summary>
    [Fact]
    public void AfterACompileTheModelValidatorsReport()
    {
      Eco.ModelValidation.ValidatorPluginsValidator.ValidatorPlugins.Clear();
      Eco.ModelValidation.ValidatorPluginsValidator.ValidatorPlugins.Add(new Eco.ModelValidation.ModelValidator());
      Eco.ModelValidation.ValidatorPluginsValidator.ValidatorPlugins.Add(new Eco.ModelValidation.OclValidator());
      DesignHost.Ide.ProjectTypes = new[] { typeof(BrokenEcoSpace) };
      DesignHost.Ide.Project = new TestProject(Path.Combine(Path.GetTempPath(), "App.csproj"));
      try
      {
        NewForm();
        Idle();
        DesignHost.Ide.Compiled();
        Idle();
        var texts = All(Root("Global")).Select(n => n.Text).ToList();
        Assert.Contains("Model validation", texts);
        Assert.Contains(texts, t => t.StartsWith("Error ("));
        Assert.Contains(texts, t => t.Contains("Shed"));
      }
      finally
      {
        DesignHost.Ide.Project = null;
        Eco.ModelValidation.ValidatorPluginsValidator.ValidatorPlugins.Clear();
      }
    }
  }
}
