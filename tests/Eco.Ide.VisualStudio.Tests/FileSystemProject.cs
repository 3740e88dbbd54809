/*
 * Implements IIdeProject as a list of file paths on disk. AddNewTextFile writes the content and
 * lists the path, and ContainsFile, ContainsEcopkgFile and GetCodeFiles answer from that list.
 * FileName gives the folder and the default namespace. AddNewSourceFile and most other members
 * throw.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.IO;
using Eco.Ide;

namespace Eco.Ide.VisualStudio.Tests
{
    /// <summary>A project that is a folder on disk: adding a file writes it and lists it.</summary>
    internal sealed class FileSystemProject : IIdeProject
    {
        /// <summary>
        /// Full paths in the order they were added; GetCodeFiles returns this same list, and the
        /// tests compare it with expected paths.
        /// </summary>
        public readonly List<string> Files = new List<string>();

        public FileSystemProject(string fileName)
        {
            FileName = fileName;
        }

        public string FileName { get; }
        /// <summary>
        /// Library.csproj gives the namespace Library, hence the generated type name Library.Book.
        /// </summary>
        public string DefaultNamespace => Path.GetFileNameWithoutExtension(FileName);
        public bool ContainsFile(string fileName) => Files.Contains(fileName);
        public bool ContainsEcopkgFile() => Files.Exists(f => f.EndsWith(".ecopkg"));

        public IIdeFile AddNewTextFile(string fileName, string content)
        {
            // Overwrites any existing file, and the path is listed again on each add.
            File.WriteAllText(fileName, content);
            Files.Add(fileName);
            // Callers get no IIdeFile back, only null.
            return null;
        }

        // as Visual Studio's IdeProjectImpl, which implements only AddNewTextFile
        public IIdeFile AddNewSourceFile(string fileName, string content) => throw new NotImplementedException("AddNewSourceFile");

        public void AddReferencedAssembly(string assemblyName) => throw new NotSupportedException();
        public bool CompileProject() => throw new NotSupportedException();
        public ICollection GetReferredAssemblies() => throw new NotSupportedException();
        public ICollection GetCodeFiles() => Files;
        public ITypeResolutionService GetTypeResolutionService() => throw new NotSupportedException();
        public IList<Type> GetFilteredTypes(ITypeFilter filter) => throw new NotSupportedException();
        public bool IsEcoProject => true;
        public bool IsWinformProject => false;
#pragma warning disable CS0067
        public event RenamedEventHandler FileRenamed;
        public event NamedEventHandler FileRemoved;
#pragma warning restore CS0067
    }
}
