/*
 * Stands in for the IDE around the designer tests. A static constructor registers one shared
 * message list and one IDE object with EcoIdeIntegration, so every test in the process sees the
 * same two. Each DesignHost instance owns a DesignSurface whose service container gets a
 * TypeResolver. TestIde hands out the project types and config folder and raises PostCompile when
 * Compiled is called. TestProject writes added files to disk and answers type queries from the
 * IDE's project types, and Toolbox accepts any ToolboxItem. Static helpers pump the message loop,
 * save screenshots, answer modal dialogs on a timer, and walk control and tree-node trees depth
 * first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Eco.Ide;

namespace Eco.Design.Tests
{
  /// <summary>
  /// The host's part that Visual Studio plays for the designers: a DesignSurface whose services resolve
  /// the designer type names of the attributes by their simple assembly names (the built assemblies are
  /// not signed with the key the names carry), an IDE service that finds the project's EcoSpace class,
  /// and a message service that keeps what the tools report.
  /// </summary>
  public sealed class DesignHost : IDisposable
  {
    public readonly DesignSurface Surface = new DesignSurface();
    /// <summary>
    /// These are static, so the message list and the IDE state are shared by all hosts and tests. A
    /// test that changes ProjectTypes or Project changes them for the tests that follow.
    /// </summary>
    public static readonly Messages Messages = new Messages();
    public static readonly TestIde Ide = new TestIde();

    /// <summary>
    /// Runs once, before the class is first used, so both services are registered before any
    /// surface exists.
    /// </summary>
    static DesignHost()
    {
      EcoIdeIntegration.RegisterService(typeof(IMessageService), Messages);
      EcoIdeIntegration.RegisterService(typeof(IIdeService), Ide);
    }

    /// <summary>
    /// The resolver goes into this surface's own service container, so designers created on this
    /// surface resolve type names by simple assembly name.
    /// </summary>
    public DesignHost()
    {
      ((IServiceContainer)Surface.GetService(typeof(IServiceContainer))).AddService(typeof(ITypeResolutionService), new TypeResolver());
    }

    public IDesignerHost Host
    {
      // Each read asks the surface again, and the result is not cached.
      get { return (IDesignerHost)Surface.GetService(typeof(IDesignerHost)); }
    }

    public void Dispose()
    {
      Surface.Dispose();
    }

    /// <summary>Runs the message loop a little (idle handlers, timers).</summary>
    public static void Pump()
    {
      // Five rounds let handlers that queue more work during one round run in the next.
      for (int i = 0; i < 5; i++)
        Application.DoEvents();
    }

    /// <summary>Saves a picture of the window when ECO_SCREENSHOTS names a folder.</summary>
    public static void Screenshot(Control c, string name)
    {
      string dir = Environment.GetEnvironmentVariable("ECO_SCREENSHOTS");
      // Nothing is saved when the variable is unset or the control has no area, since a Bitmap
      // cannot have a zero width or height.
      if (string.IsNullOrEmpty(dir) || c.Width == 0 || c.Height == 0)
        return;
      using (var bmp = new Bitmap(c.Width, c.Height))
      {
        using (var g = Graphics.FromImage(bmp))
          g.CopyFromScreen(c.PointToScreen(Point.Empty), Point.Empty, c.Size);
        // For example, name "ContextAgent" is saved as ContextAgent.png in the named folder.
        bmp.Save(System.IO.Path.Combine(dir, name + ".png"), System.Drawing.Imaging.ImageFormat.Png);
      }
    }

    /// <summary>
    /// While action runs, answers each modal window that opens (a message box, a dialog): takes its
    /// picture, then presses the first of its buttons with one of the given texts (or closes it).
    /// Returns the windows' titles.
    /// </summary>
    public static List<string> AnswerDialogs(Action action, string screenshotName, params string[] buttons)
    {
      // seen collects window titles in the order they are answered. painted marks the forms that
      // have already had their one refresh.
      var seen = new List<string>();
      var painted = new HashSet<Form>();
      // A Windows Forms timer ticks on the UI thread through the message loop, and a modal
      // window's own loop keeps that loop running while action is blocked in ShowDialog.
      var timer = new Timer { Interval = 200 };
      timer.Tick += (s, e) =>
      {
        // ToList copies the open forms first, because closing one inside the loop changes
        // Application.OpenForms.
        foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
        {
          if (!f.Modal || !f.Visible)
            continue;
          // A form's first tick only repaints it. It is answered on a later tick, at least 200 ms
          // on, so its picture shows painted content.
          if (painted.Add(f))
          {
            f.Refresh();
            continue;
          }
          seen.Add(f.Text);
          // Pictures are numbered from 1 in the order the windows are answered, so screenshotName
          // "Save" gives Save1, then Save2.
          Screenshot(f, screenshotName + seen.Count);
          // Controls are searched depth first with an exact text match, so when several buttons
          // match, the first one in that walk wins, not the first text in buttons.
          var b = AllControls(f).OfType<Button>().FirstOrDefault(x => buttons.Contains(x.Text));
          if (b != null)
            b.PerformClick();
          else
            f.Close();
        }
      };
      timer.Start();
      // The finally stops and disposes the timer even when action throws, so no later tick answers
      // another test's windows.
      try { action(); }
      finally { timer.Stop(); timer.Dispose(); }
      return seen;
    }

    /// <summary>
    /// Walks depth first with each node before its children, so A with child B and sibling C gives
    /// A, B, C.
    /// </summary>
    public static IEnumerable<TreeNode> AllTreeNodes(TreeNodeCollection nodes)
    {
      foreach (TreeNode node in nodes)
      {
        yield return node;
        foreach (TreeNode inner in AllTreeNodes(node.Nodes))
          yield return inner;
      }
    }

    /// <summary>
    /// Yields only the descendants, not c itself, each one before its own children.
    /// </summary>
    public static IEnumerable<Control> AllControls(Control c)
    {
      foreach (Control child in c.Controls)
      {
        yield return child;
        foreach (Control inner in AllControls(child))
          yield return inner;
      }
    }
  }

  /// <summary>Resolves "Type, Assembly, Version=…, PublicKeyToken=…" by the assembly's simple name.</summary>
  public sealed class TypeResolver : ITypeResolutionService
  {
    public Type GetType(string name) { return GetType(name, false, false); }
    public Type GetType(string name, bool throwOnError) { return GetType(name, throwOnError, false); }
    public Type GetType(string name, bool throwOnError, bool ignoreCase)
    {
      // The full name is tried first, and the assembly part is re-read by simple name only when
      // that fails.
      Type type = Type.GetType(name, false, ignoreCase);
      if (type == null)
      {
        // Splits on commas, so "Ns.T, Lib, Version=…, PublicKeyToken=…" gives the type in parts[0]
        // and "Lib" in parts[1]. The version and key parts are ignored.
        string[] parts = name.Split(',');
        if (parts.Length > 1)
        {
          Assembly assembly = GetAssembly(new AssemblyName(parts[1].Trim()));
          type = assembly == null ? null : assembly.GetType(parts[0].Trim(), false, ignoreCase);
        }
        else
          type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name, false, ignoreCase)).FirstOrDefault(t => t != null);
      }
      // When throwOnError is false, a name that no lookup finds returns null.
      if (type == null && throwOnError)
        throw new TypeLoadException(name);
      return type;
    }
    public Assembly GetAssembly(AssemblyName name) { return GetAssembly(name, false); }
    public Assembly GetAssembly(AssemblyName name, bool throwOnError)
    {
      // Loads by simple name alone, dropping any version or key the AssemblyName carries. A failed
      // load returns null unless throwOnError is set.
      try { return Assembly.Load(name.Name); }
      catch { if (throwOnError) throw; return null; }
    }
    public string GetPathOfAssembly(AssemblyName name) { var a = GetAssembly(name); return a == null ? null : a.Location; }
    public void ReferenceAssembly(AssemblyName name) { }
  }

  /// <summary>The IDE's message tab: keeps the lines.</summary>
  public sealed class Messages : IMessageService
  {
    /// <summary>
    /// Errors get an "error: " prefix so tests can tell them apart from plain messages in the one
    /// list.
    /// </summary>
    public readonly List<string> Lines = new List<string>();
    public void AddErrorMessage(string message) { Lines.Add("error: " + message); }
    public void AddMessage(string message) { Lines.Add(message); }
    /// <summary>
    /// ClearEcoTab empties the list, while CloseEcoTab leaves it as it is.
    /// </summary>
    public void ClearEcoTab() { Lines.Clear(); }
    public void CloseEcoTab() { }
  }

  /// <summary>The IDE: the project being designed holds the example's EcoSpace class (DemoEcoSpace).</summary>
  public sealed class TestIde : IIdeService
  {
    /// <summary>
    /// Tests assign this to choose which EcoSpace types the designers see. GetFilteredTypes here
    /// and TestProject.GetFilteredTypes both filter this array.
    /// </summary>
    public Type[] ProjectTypes = { typeof(ObjectSpaceDemo.DemoEcoSpace) };
    /// <summary>
    /// Trailing separators are trimmed off, so "/bin/" becomes "/bin".
    /// </summary>
    public string ConfigDir = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\');
#pragma warning disable 67
    /// <summary>
    /// Warning 67 (an event that is never used) is silenced because, of these four events, only
    /// PostCompile is raised here, by Compiled.
    /// </summary>
    public event PostCompileEventHandler PostCompile;
    public event PreCompileEventHandler PreCompile;
    public event EventHandler ProjectClosed;
    public event EventHandler ProjectOpened;
#pragma warning restore 67
    public ICollection GetFilteredTypes(IServiceProvider context, ITypeFilter filter)
    {
      return ProjectTypes.Where(filter.Accept).ToArray();
    }
    public string GetEcoConfigDir() { return ConfigDir; }
    public IIdeFile GetCurrentFile(IServiceProvider site) { return null; }
    public IIdeFile OpenFile(string fileName) { return null; }
    /// <summary>
    /// Null until a test sets it. GetOwningProject and GetActiveProject return it unchanged, so
    /// they return null until then.
    /// </summary>
    public TestProject Project;
    public IIdeProject GetOwningProject(IServiceProvider site) { return Project; }
    public IIdeProject GetCurrentProject() { return null; }
    public IDomProvider GetCodeDomProvider(IServiceProvider site) { return null; }
    public IIdeProject GetActiveProject() { return Project; }
    /// <summary>The project was compiled (the IDE's PostCompile event).</summary>
    public void Compiled() { if (PostCompile != null) PostCompile(this, new PostCompileArgs(Project, true, false)); }
    public string GetEcoTemplateDir() { return ConfigDir; }
    public string ClrName(string className) { return className; }
    public object GetGlobalService(Type t) { return null; }
    public List<Type> Net6CompatibleTypeResolve(string typename, Type supertype) { return new List<Type>(); }
    string IIdeService.Ide { get { return "Test"; } }
    public bool CodeDomSupportsAttributes { get { return true; } }
  }

  /// <summary>The project being designed: a project file in a folder; added text files are written there.</summary>
  public sealed class TestProject : IIdeProject
  {
    public readonly List<string> Files = new List<string>();
    public TestProject(string fileName) { FileName = fileName; }
    public string FileName { get; private set; }
    public string DefaultNamespace { get { return "App"; } }
    public bool ContainsFile(string fileName) { return Files.Contains(fileName); }
    /// <summary>
    /// Writes the text to fileName as given, so a relative path resolves against the current
    /// directory. Records the name for ContainsFile and GetCodeFiles, and returns null instead of a
    /// file object.
    /// </summary>
    public IIdeFile AddNewTextFile(string fileName, string content) { System.IO.File.WriteAllText(fileName, content); Files.Add(fileName); return null; }
    public IIdeFile AddNewSourceFile(string fileName, string content) { return AddNewTextFile(fileName, content); }
    /// <summary>
    /// Reads the shared DesignHost.Ide.ProjectTypes, not a list of its own, so it follows whatever
    /// a test has set there.
    /// </summary>
    public IList<Type> GetFilteredTypes(ITypeFilter filter) { return DesignHost.Ide.ProjectTypes.Where(filter.Accept).ToList(); }
    public bool IsEcoProject { get { return true; } }
    public bool IsWinformProject { get { return true; } }
    /// <summary>
    /// Reports success without building anything.
    /// </summary>
    public bool CompileProject() { return true; }
    public ICollection GetReferredAssemblies() { return new object[0]; }
    /// <summary>
    /// Returns the live list, so files added later show up through it.
    /// </summary>
    public ICollection GetCodeFiles() { return Files; }
    public ITypeResolutionService GetTypeResolutionService() { return new TypeResolver(); }
    public void AddReferencedAssembly(string assemblyName) { }
    public bool ContainsEcopkgFile() { return false; }
#pragma warning disable 67
    public event RenamedEventHandler FileRenamed;
    public event NamedEventHandler FileRemoved;
#pragma warning restore 67
  }

  /// <summary>The IDE's toolbox as the designers ask it: every item is supported; items serialize as themselves.</summary>
  public sealed class Toolbox : System.Drawing.Design.IToolboxService
  {
    public System.Drawing.Design.CategoryNameCollection CategoryNames { get { return new System.Drawing.Design.CategoryNameCollection(new string[0]); } }
    public string SelectedCategory { get; set; }
    public void AddCreator(System.Drawing.Design.ToolboxItemCreatorCallback creator, string format) { }
    public void AddCreator(System.Drawing.Design.ToolboxItemCreatorCallback creator, string format, IDesignerHost host) { }
    public void AddLinkedToolboxItem(System.Drawing.Design.ToolboxItem toolboxItem, IDesignerHost host) { }
    public void AddLinkedToolboxItem(System.Drawing.Design.ToolboxItem toolboxItem, string category, IDesignerHost host) { }
    public void AddToolboxItem(System.Drawing.Design.ToolboxItem toolboxItem) { }
    public void AddToolboxItem(System.Drawing.Design.ToolboxItem toolboxItem, string category) { }
    /// <summary>
    /// Items are their own serialized form: SerializeToolboxItem returns the item, and
    /// deserializing casts it back, giving null for anything that is not a ToolboxItem.
    /// </summary>
    public System.Drawing.Design.ToolboxItem DeserializeToolboxItem(object serializedObject) { return serializedObject as System.Drawing.Design.ToolboxItem; }
    public System.Drawing.Design.ToolboxItem DeserializeToolboxItem(object serializedObject, IDesignerHost host) { return serializedObject as System.Drawing.Design.ToolboxItem; }
    public System.Drawing.Design.ToolboxItem GetSelectedToolboxItem() { return null; }
    public System.Drawing.Design.ToolboxItem GetSelectedToolboxItem(IDesignerHost host) { return null; }
    /// <summary>
    /// Returns an empty collection, so the toolbox lists no items even though every ToolboxItem
    /// counts as supported.
    /// </summary>
    public System.Drawing.Design.ToolboxItemCollection GetToolboxItems() { return new System.Drawing.Design.ToolboxItemCollection(new System.Drawing.Design.ToolboxItem[0]); }
    public System.Drawing.Design.ToolboxItemCollection GetToolboxItems(IDesignerHost host) { return GetToolboxItems(); }
    public System.Drawing.Design.ToolboxItemCollection GetToolboxItems(string category) { return GetToolboxItems(); }
    public System.Drawing.Design.ToolboxItemCollection GetToolboxItems(string category, IDesignerHost host) { return GetToolboxItems(); }
    public bool IsSupported(object serializedObject, IDesignerHost host) { return serializedObject is System.Drawing.Design.ToolboxItem; }
    public bool IsSupported(object serializedObject, ICollection filterAttributes) { return serializedObject is System.Drawing.Design.ToolboxItem; }
    public bool IsToolboxItem(object serializedObject) { return serializedObject is System.Drawing.Design.ToolboxItem; }
    public bool IsToolboxItem(object serializedObject, IDesignerHost host) { return IsToolboxItem(serializedObject); }
    public void Refresh() { }
    public void RemoveCreator(string format) { }
    public void RemoveCreator(string format, IDesignerHost host) { }
    public void RemoveToolboxItem(System.Drawing.Design.ToolboxItem toolboxItem) { }
    public void RemoveToolboxItem(System.Drawing.Design.ToolboxItem toolboxItem, string category) { }
    public void SelectedToolboxItemUsed() { }
    public object SerializeToolboxItem(System.Drawing.Design.ToolboxItem toolboxItem) { return toolboxItem; }
    public bool SetCursor() { return false; }
    public void SetSelectedToolboxItem(System.Drawing.Design.ToolboxItem toolboxItem) { }
  }
}
