/*
 * Adapts an EnvDTE ProjectItem, together with the owning package, to the IIdeFile interface. Only
 * Name's getter and GetOwningProject return real data, and RootComponent always returns null. Most
 * other members throw NotImplementedException, including Name's setter, both Show overloads, the
 * designer members, GetCodeDomProvider and the Closed event accessors.
 */
namespace Eco.Ide.VisualStudio
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel.Design;
    using EnvDTE;
    using Microsoft.Win32;
    using Microsoft.VisualStudio;
    using Microsoft.VisualStudio.Shell.Design;
    using Microsoft.VisualStudio.Shell.Interop;
    using Microsoft.VisualStudio.Shell;

    public class IdeFileImpl : IIdeFile
    {
        private EnvDTE.ProjectItem m_ProjectItem;
        private EcoVsPackage m_Package;

        internal IdeFileImpl(ProjectItem module, EcoVsPackage package)
        {
            m_ProjectItem = module;
            m_Package = package;
        }

        private Project GetProject()
        {
            return m_ProjectItem.ContainingProject;
        }

        /// <summary>
        /// The direct cast throws InvalidCastException when the containing project's automation
        /// object is not a VSLangProj project.
        /// </summary>
        private VSLangProj.VSProject GetVSProject()
        {
            return (VSLangProj.VSProject)GetProject().Object;
        }

        /// <summary>
        /// Each call builds a new IdeProjectImpl around the item's containing project and the same
        /// package, so two calls return different objects.
        /// </summary>
        IIdeProject IIdeFile.GetOwningProject()
        {
            return new IdeProjectImpl(GetProject(), m_Package);
        }

        string IIdeFile.Name
        {
            // Reads the item's file name through EnvDTE's get_FileNames, passing index 0.
            get { return (m_ProjectItem.get_FileNames(0)); }
            set { throw new NotImplementedException(); }
        }

        void IIdeFile.Show(int offset)
        {
            throw new NotImplementedException();
        }

        public void Show()
        {
            throw new NotImplementedException();
        }

        bool IIdeFile.DesignerActive
        {
            get { throw new NotImplementedException(); }
        }

        IDesignerHost IIdeFile.DesignerHost
        {
            get { throw new NotImplementedException(); }
        }

        IIdeComponent IIdeFile.RootComponent
        {
            get { return null; }
        }

        bool IIdeFile.ShowDesigner()
        {
            throw new NotImplementedException();
        }

        void IIdeFile.CloseDesigner()
        {
            throw new NotImplementedException();
        }
        bool IIdeFile.IsDesignable
        {
            get { throw new NotImplementedException(); }
        }

        public IDomProvider GetCodeDomProvider()
        {
            throw new NotImplementedException();
        }

        public event EventHandler Closed
        {
            add { throw new NotImplementedException(); }
            remove { throw new NotImplementedException(); }
        }
    } //CLASS
}
