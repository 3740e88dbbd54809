/*
 * COM-visible view of an IDE project. It covers file membership and creation, assembly references,
 * compilation, type resolution and filtering, and Eco and WinForms flags. Renamed and removed
 * files are reported through events carrying RenamedEventArgs and NamedEventArgs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Runtime.InteropServices;

namespace Eco.Ide
{
    [ComVisible(true), Guid("859F6E33-9B56-43C1-93C9-E2145D1E27B6")]
    public interface IIdeProject
    {
        void AddReferencedAssembly(string assemblyName);

        string FileName { get; }

        string DefaultNamespace { get; }

        bool ContainsFile(string fileName);

        bool ContainsEcopkgFile();

        IIdeFile AddNewTextFile(string fileName, string content);

        IIdeFile AddNewSourceFile(string fileName, string content);

        bool CompileProject();

        ICollection GetReferredAssemblies();

        ICollection GetCodeFiles();

        ITypeResolutionService GetTypeResolutionService();

        event RenamedEventHandler FileRenamed;

        event NamedEventHandler FileRemoved;

        /// <summary>
        /// Hidden from COM because a generic list type cannot be exposed through COM interop.
        /// </summary>
        [ComVisible(false)]
        IList<Type> GetFilteredTypes(ITypeFilter filter);

        bool IsEcoProject { get; }

        bool IsWinformProject { get; }
    }
}
