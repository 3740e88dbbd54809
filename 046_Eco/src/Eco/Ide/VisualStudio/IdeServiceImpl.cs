/*
 * Implements the IDE service for Visual Studio on top of the DTE automation object. That object is
 * fetched lazily from the package and then used to reach the build and solution event sources, the
 * solution's projects and their build outputs. Callers subscribe to the service's compile and
 * solution events, and each add or remove wraps the caller's handler in an adapter whose Equals
 * and GetHashCode compare the wrapped handler. Type lookup goes either through the designer's type
 * discovery service or by loading each project's built assembly from disk and scanning its
 * exported types.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Eco.Handles.Design;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Design;
using Microsoft.VisualStudio.Shell.Interop;
using System.ComponentModel.Design;
using EnvDTE;
using System.IO;
using System.Reflection; 

namespace Eco.Ide.VisualStudio
{
  public class IdeServiceImpl : IIdeService
  {
    /// <summary>
    /// Package that supplies the DTE service; set once by the constructor.
    /// </summary>
    private EcoVsPackage m_Package;
    private EnvDTE80.DTE2 m_Dte;
    private EnvDTE.BuildEvents m_BuildEvents;
    private EnvDTE.SolutionEvents m_SolutionEvents;
    internal IdeServiceImpl(EcoVsPackage package)
    {
      m_Package = package;
    }
    /// <summary>
    /// Fetched on first access from the package's _DTE service and cached. If the cast to DTE2
    /// fails the field stays null and the lookup is retried on the next read.
    /// </summary>
    internal EnvDTE80.DTE2 Dte
    {
      get
      {
        if (m_Dte == null)
          m_Dte = m_Package.GetService<_DTE>().DTE as EnvDTE80.DTE2;
        return m_Dte;
      }
    }
    /// <summary>
    /// Cached in a field so this one event source object stays referenced while the service lives;
    /// every handler attached in the event accessors below goes onto this same instance.
    /// </summary>
    internal EnvDTE.BuildEvents BuildEvents
    {
      get
      {
        if (m_BuildEvents == null)
          m_BuildEvents = Dte.Events.BuildEvents;
        return m_BuildEvents;
      }
    }
    internal EnvDTE.SolutionEvents SolutionEvents
    {
      get
      {
        if (m_SolutionEvents == null)
          m_SolutionEvents = Dte.Events.SolutionEvents;
        return m_SolutionEvents;
      }
    }
    #region IIdeService Members
    /// <summary>
    /// Both directories are built by appending a fixed relative folder to the install directory
    /// read from EcoRegistry, so they follow wherever that directory points.
    /// </summary>
    string IIdeService.GetEcoConfigDir()
    {
      return Eco.Handles.Design.EcoRegistry.EcoInstallDir + @"\Config";
    }
    string IIdeService.GetEcoTemplateDir()
    {
      return Eco.Handles.Design.EcoRegistry.EcoInstallDir + @"\Templates\VS";
    }
    IDomProvider IIdeService.GetCodeDomProvider(IServiceProvider site)
    {
      return new CodeDomProviderImpl(site);
    }

    /// <summary>
    /// The designer site supplies the ProjectItem being edited; if it has none, item is null and is
    /// still passed on to the file wrapper.
    /// </summary>
    IIdeFile IIdeService.GetCurrentFile(IServiceProvider site)
    {
      ProjectItem item = site.GetService(typeof(ProjectItem)) as ProjectItem;
      return new IdeFileImpl(item, m_Package);
    }

    /// <summary>
    /// Uses the first of the projects selected in Solution Explorer; with nothing selected the
    /// array is empty and null is returned.
    /// </summary>
    IIdeProject IIdeService.GetActiveProject()
    {
      object[] a = (object[])Dte.ActiveSolutionProjects;
      if (a.Length == 0)
        return null;
      Project p = (Project)a[0];
      return new IdeProjectImpl(p, m_Package);
    }

    /// <summary>
    /// Returns null when the site has no ProjectItem, otherwise wraps the project that contains
    /// that item.
    /// </summary>
    IIdeProject IIdeService.GetOwningProject(IServiceProvider site)
    {
      ProjectItem item = site.GetService(typeof(ProjectItem)) as ProjectItem;
      if (item == null)
        return null;
      return new IdeProjectImpl(item.ContainingProject, m_Package);
    }

    IIdeProject IIdeService.GetCurrentProject()
    {
      MessageBox.Show("Not implemented: GetCurrentProject");
      return null;
    }

    /// <summary>
    /// Asks the context's type discovery service for all types deriving from object, with global
    /// assembly cache types included (the false argument), and keeps those the filter accepts. A
    /// missing discovery service or a null filter gives an empty list, not null.
    /// </summary>
    ICollection IIdeService.GetFilteredTypes(IServiceProvider context, ITypeFilter filter)
    {
      ITypeDiscoveryService discoverer = context.GetService(typeof(ITypeDiscoveryService)) as ITypeDiscoveryService;
      ArrayList result = new ArrayList();
      if (discoverer != null)
      {
        ICollection types = discoverer.GetTypes(typeof(object), false);
        foreach (Type type in types)
        {
          if (filter != null && filter.Accept(type))
            result.Add(type);
        }
      }
      return result;
    }
    IIdeFile IIdeService.OpenFile(string fileName)
    {
      MessageBox.Show("OpenFile: " + fileName);
      return null;
    }

    /// <summary>
    /// Class names are returned unchanged.
    /// </summary>
    string IIdeService.ClrName(string className)
    {
      return className;
    }

    object IIdeService.GetGlobalService(Type t)
    {
      return Package.GetGlobalService(t);
    }

    /// <summary>
    /// Finds types by loading each project's compiled assembly from its output folder instead of
    /// using designer type discovery. With an empty typename and a non-null supertype, every
    /// exported type that is the supertype or derives from it is returned; otherwise only types
    /// whose FullName equals typename. Example: typename "A.B" returns each exported A.B found
    /// across all built projects, so the list can hold more than one entry.
    /// </summary>
    List<Type> IIdeService.Net6CompatibleTypeResolve(string typename, Type supertype)
    {
      var result = new List<Type>();
      var AssemPaths = new List<string>();

      var projects = new List<Project>();
      // Solution.Projects lists top-level entries only, so solution folders are expanded
      // recursively to reach the projects nested in them.
      foreach (Project p in Dte.Solution.Projects)
        CollectProjects(p, projects);

      foreach (Project project in projects)
      {
        var fileName = project.FileName;
        var outputPath = GetProjectOutputPath(project);

        // Entries without a project file are skipped.
        if (string.IsNullOrEmpty(fileName))
        {
          continue;
        }

        // if outputPath is not rooted, make it relative to the project
        if (!string.IsNullOrEmpty(outputPath) && !Path.IsPathRooted(outputPath))
        {
          // Example: project file C:\src\App\App.csproj with output path bin\Debug\ gives
          // C:\src\App\bin\Debug\.
          var projFolder = Path.GetDirectoryName(fileName);
          outputPath = Path.Combine(projFolder, outputPath);
        }

        if (string.IsNullOrEmpty(outputPath))
        {
          continue;
        }

        // The file name comes from the project's OutputFileName property; projects whose built
        // file is not on disk are left out.
        var dll = Path.Combine(outputPath, project.Properties.Item("OutputFileName").Value.ToString());

        if (File.Exists(dll))
        {
          AssemPaths.Add(dll);
        }
      }

      foreach (var ap in AssemPaths)
      {
        // Assembly.LoadFrom loads into the current process, and any failure to load or enumerate
        // one assembly is swallowed so the remaining assemblies are still scanned.
        try
        {
          Assembly a = Assembly.LoadFrom(ap);
          if (a == null)
          {
            continue;
          }

          var types = a.ExportedTypes;
          foreach (Type type in types)
          {
            if (string.IsNullOrEmpty(typename) && supertype != null)
            {
              if (type.IsSubclassOf(supertype) || type == supertype)
                result.Add(type);
            }
            else
            {
              if (type.FullName == typename)
                result.Add(type);
            }
          }
        }
        catch (Exception)
        {
        }

      }
      return result;
    }

    /// <summary>
    /// Reads OutputPath from the active build configuration; a project without a configuration
    /// manager gives null, which the caller treats as a project to skip.
    /// </summary>
    private string GetProjectOutputPath(Project project)
    {
      var cfgMgr = project.ConfigurationManager;
      if (cfgMgr == null)
      {
        return null;
      }

      var cfg = cfgMgr.ActiveConfiguration;
      return cfg.Properties.Item("OutputPath").Value.ToString();
    }

    /// <summary>
    /// Adds the project and, for solution folders, every project nested inside it.
    /// </summary>
    private static void CollectProjects(Project project, List<Project> list)
    {
      if (project == null)
        return;
      list.Add(project);
      if (project.Kind == EnvDTE80.ProjectKinds.vsProjectKindSolutionFolder && project.ProjectItems != null)
      {
        foreach (ProjectItem item in project.ProjectItems)
          CollectProjects(item.SubProject, list);
      }
    }

    /// <summary>
    /// Identifies the host IDE by a fixed name.
    /// </summary>
    string IIdeService.Ide
    {
      get { return "VisualStudio"; }
    }
    #endregion

    bool IIdeService.CodeDomSupportsAttributes
    {
      get { return false; }
    }



    /// <summary>
    /// Each subscription hooks both the solution-wide build-done event and the per-project
    /// build-done event, so one handler is called for each project configuration built and once
    /// more when the whole build ends.
    /// </summary>
    event PostCompileEventHandler IIdeService.PostCompile
    {
      add
      {
        // A fresh adapter is built on each add and on each remove; because adapters compare by
        // their wrapped handler, the one built here equals the one built by add for the same
        // handler.
        PostCompileAdapter_VS vs = new PostCompileAdapter_VS(value);
        BuildEvents.OnBuildDone += new _dispBuildEvents_OnBuildDoneEventHandler(vs.ReceiveSln);
        BuildEvents.OnBuildProjConfigDone += new _dispBuildEvents_OnBuildProjConfigDoneEventHandler(vs.ReceiveProj);
      }
      remove
      {
        PostCompileAdapter_VS vs = new PostCompileAdapter_VS(value);
        BuildEvents.OnBuildDone -= new _dispBuildEvents_OnBuildDoneEventHandler(vs.ReceiveSln);
        BuildEvents.OnBuildProjConfigDone -= new _dispBuildEvents_OnBuildProjConfigDoneEventHandler(vs.ReceiveProj);
      }
    }

    /// <summary>
    /// Mirrors PostCompile for build start: the solution-wide begin and the per-project begin both
    /// reach the same handler.
    /// </summary>
    event PreCompileEventHandler IIdeService.PreCompile
    {
      add
      {
        PreCompileAdapter_VS vs = new PreCompileAdapter_VS(value);
        BuildEvents.OnBuildBegin += new _dispBuildEvents_OnBuildBeginEventHandler(vs.ReceiveSln);
        BuildEvents.OnBuildProjConfigBegin += new _dispBuildEvents_OnBuildProjConfigBeginEventHandler(vs.ReceiveProj);
      }
      remove
      {
        PreCompileAdapter_VS vs = new PreCompileAdapter_VS(value);
        BuildEvents.OnBuildBegin -= new _dispBuildEvents_OnBuildBeginEventHandler(vs.ReceiveSln);
        BuildEvents.OnBuildProjConfigBegin -= new _dispBuildEvents_OnBuildProjConfigBeginEventHandler(vs.ReceiveProj);
      }
    }

    /// <summary>
    /// Closing the solution is reported as ProjectClosed; the adapter calls the handler with a null
    /// sender and empty EventArgs.
    /// </summary>
    event System.EventHandler IIdeService.ProjectClosed
    {
      add
      {
        SolutionEventAdapter vs = new SolutionEventAdapter(value);
        SolutionEvents.AfterClosing += new _dispSolutionEvents_AfterClosingEventHandler(vs.SolutionEvent);
      }
      remove
      {
        SolutionEventAdapter vs = new SolutionEventAdapter(value);
        SolutionEvents.AfterClosing -= new _dispSolutionEvents_AfterClosingEventHandler(vs.SolutionEvent);

      }
    }

    /// <summary>
    /// Opening a solution is reported as ProjectOpened through the same adapter.
    /// </summary>
    event System.EventHandler IIdeService.ProjectOpened
    {
      add
      {
        SolutionEventAdapter vs = new SolutionEventAdapter(value);
        SolutionEvents.Opened += new _dispSolutionEvents_OpenedEventHandler(vs.SolutionEvent);
      }
      remove
      {
        SolutionEventAdapter vs = new SolutionEventAdapter(value);
        SolutionEvents.Opened -= new _dispSolutionEvents_OpenedEventHandler(vs.SolutionEvent);
      }
    }
  }

  /// <summary>
  /// Turns a parameterless DTE solution event into a standard EventHandler call. Equality and hash
  /// code follow the wrapped handler, so a null handler makes both Equals and GetHashCode throw.
  /// </summary>
  public class SolutionEventAdapter
  {
    private EventHandler m_FinalDestination;
    public System.EventHandler FinalDestination
    {
      get { return m_FinalDestination; }
    }
    public SolutionEventAdapter(EventHandler finalDestination)
    {
      m_FinalDestination = finalDestination;
    }
    public override bool Equals(object obj)
    {
      SolutionEventAdapter other = obj as SolutionEventAdapter;
      return other != null && m_FinalDestination.Equals(other.m_FinalDestination);
    }
    public override int GetHashCode()
    {
      return m_FinalDestination.GetHashCode();
    }
    public void SolutionEvent()
    {
      FinalDestination(null, new EventArgs());
    }
  }

  public class PostCompileAdapter_VS : PostCompileAdapter
  {
    public PostCompileAdapter_VS(PostCompileEventHandler finalDestination)
      : base(finalDestination)
    {
    }
    /// <summary>
    /// Passes fixed argument values whatever the scope and action, while ReceiveProj passes on the
    /// per-project success flag.
    /// </summary>
    public void ReceiveSln(vsBuildScope Scope, vsBuildAction Action)
    {
      FinalDestination(null, new PostCompileArgs(null, true, false));
    }
    public void ReceiveProj(string Project, string ProjectConfig, string Platform, string SolutionConfig, bool success)
    {
      FinalDestination(null, new PostCompileArgs(null, success, false));
    }
  }
  public class PreCompileAdapter_VS : PreCompileAdapter
  {
    public PreCompileAdapter_VS(PreCompileEventHandler finalDestination)
      : base(finalDestination)
    {
    }
    /// <summary>
    /// The solution-level begin passes a null project, the per-project begin passes the project
    /// name; both pass false as the second argument.
    /// </summary>
    public void ReceiveSln(vsBuildScope Scope, vsBuildAction Action)
    {
      FinalDestination(null, new PreCompileArgs(null, false));
    }
    public void ReceiveProj(string Project, string ProjectConfig, string Platform, string SolutionConfig)
    {
      FinalDestination(null, new PreCompileArgs(Project, false));
    }
  }

}
