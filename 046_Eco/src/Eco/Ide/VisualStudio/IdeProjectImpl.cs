/*
 * Adapts an EnvDTE project to IIdeProject for the IDE services. It reads the project path and
 * assembly references, writes new text files into the project, and gets type resolution and type
 * discovery services from Visual Studio's DynamicTypeService. The last two first look up the
 * project's IVsHierarchy from its UniqueName through IVsSolution. Several members throw
 * NotImplementedException, CompileProject returns false, and IsEcoProject returns true.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.ComponentModel.Design;
using EnvDTE;
using Microsoft.Win32;
using Microsoft.VisualStudio.Shell.Design;
using Microsoft.VisualStudio.Shell.Interop;

namespace Eco.Ide.VisualStudio
{
  using IServiceProvider = System.IServiceProvider;

  public sealed class IdeProjectImpl : IIdeProject
  {
      private readonly EnvDTE.Project m_Project;
      private readonly EcoVsPackage m_Package;
      private Project Project { get { return m_Project; } }
      /// <summary>
      /// The direct cast throws InvalidCastException for projects whose automation object is not a
      /// VSLangProj project.
      /// </summary>
      private VSLangProj.VSProject GetVSProject() { return (VSLangProj.VSProject)m_Project.Object; }

      public IdeProjectImpl(EnvDTE.Project project, EcoVsPackage package)
      {
          m_Project = project;
          m_Package = package;
      }

      string IIdeProject.FileName
      {
          get { return (m_Project.FullName); }
      }

      public string DefaultNamespace {
          get {
              throw new NotImplementedException("IdeProjectImpl.get_DefaultNamespace");
          }
      }

      /// <summary>
      /// Delegates the search to ProjectFileFinder with the wrapped project.
      /// </summary>
      public bool ContainsFile(string fileName)
      {
          // Check if this VS project contains a file of given name
          return ProjectFileFinder.ContainsFile(fileName, m_Project);
      }

      public bool ContainsEcopkgFile() {
          throw new NotImplementedException("IdeProjectImpl.ContainsEcopkgFile");
      }

      /// <summary>
      /// Writes the contents to disk with StreamWriter, which overwrites an existing file and uses
      /// UTF-8 by default. It then adds that file to the project and wraps the new item.
      /// </summary>
      public IIdeFile AddNewTextFile(string fileName, string fileContents) {
          var sw = new System.IO.StreamWriter(fileName);
          sw.Write(fileContents);
          sw.Close();

          EnvDTE.ProjectItem pi = m_Project.ProjectItems.AddFromFile(fileName);

          return new IdeFileImpl(pi,  m_Package);
      }

      public IIdeFile AddNewSourceFile(string fileName, string fileContents) {
          throw new NotImplementedException("IdeProjectImpl.AddNewSourceFile");
      }

      public void AddReferencedAssembly(string assemblyName)
      {
        GetVSProject().References.Add(assemblyName);
      }

      /// <summary>
      /// Does not build the project. It always returns false.
      /// </summary>
      public bool CompileProject()
      {
          return false;
      }

      /// <summary>
      /// Considers only assembly-type references that have a non-empty Path.
      /// AssemblyName.GetAssemblyName reads each file's identity without loading the assembly. A
      /// missing file is reported to the IMessageService and skipped, while other exceptions
      /// propagate to the caller.
      /// </summary>
      public ICollection GetReferredAssemblies()
      {
          VSLangProj.VSProject p = GetVSProject();
          ArrayList list = new ArrayList();
          foreach (VSLangProj.Reference r in p.References)
              if (r.Type == VSLangProj.prjReferenceType.prjReferenceTypeAssembly && !string.IsNullOrEmpty(r.Path)) {
                  try {
                      list.Add(System.Reflection.AssemblyName.GetAssemblyName(r.Path));
                  } catch (System.IO.FileNotFoundException) {
                      var messages = EcoIdeIntegration.GetService(typeof(IMessageService)) as IMessageService;
                      messages.AddMessage(string.Format("Error: Assembly not found, has the project been compiled? {0}", r.Path));
                      
                  }
              }
          return list;
      }

      ICollection IIdeProject.GetCodeFiles()
      {
          throw new NotImplementedException();
      }

      /// <summary>
      /// Finds the project's hierarchy by its unique name, then asks DynamicTypeService for a type
      /// resolution service scoped to that project.
      /// </summary>
      public ITypeResolutionService GetTypeResolutionService()
      {
        IVsSolution vsSol = m_Package.GetService<IVsSolution>();
        IVsHierarchy vsHier;
        vsSol.GetProjectOfUniqueName(Project.UniqueName, out vsHier);

        DynamicTypeService dynTS = m_Package.GetService<DynamicTypeService>();
        ITypeResolutionService trs = dynTS.GetTypeResolutionService(vsHier);

        return trs;
      }

      public event RenamedEventHandler FileRenamed
      {
          add
          {
              throw new NotImplementedException();
          }
          remove
          {
              throw new NotImplementedException();
          }
      }

      public event NamedEventHandler FileRemoved
      {
          add
          {
              throw new NotImplementedException();
          }
          remove
          {
              throw new NotImplementedException();
          }
      }

      /// <summary>
      /// Uses the same hierarchy lookup, then lists every type the discovery service finds under
      /// System.Object. Passing false includes global assemblies too. It keeps the types the filter
      /// accepts and returns an empty list when no discovery service is available.
      /// </summary>
      IList<Type> IIdeProject.GetFilteredTypes(ITypeFilter filter)
      {
          IVsSolution vsSol = m_Package.GetService<IVsSolution>();
          IVsHierarchy vsHier;
          vsSol.GetProjectOfUniqueName(Project.UniqueName, out vsHier);

          DynamicTypeService dynTS = m_Package.GetService<DynamicTypeService>();
          ITypeDiscoveryService types = dynTS.GetTypeDiscoveryService(vsHier);
          List<Type> l = new List<Type>();
          if (types == null)
              return l;
          foreach (Type t in types.GetTypes(typeof(object), false)) {
              if (filter.Accept(t)) l.Add(t);
          }
          return l;
      }

      /// <summary>
      /// Every project wrapped by this class reports itself as an Eco project.
      /// </summary>
      bool IIdeProject.IsEcoProject {
          get {
              return true;
          }
      }

      bool IIdeProject.IsWinformProject
      {
          get {
              throw new NotImplementedException();
          }
      }
  } // CLASS     
}// NAMESPACE
