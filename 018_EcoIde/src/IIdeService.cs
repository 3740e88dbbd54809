/*
 * COM-visible entry point to the host IDE. It raises compile and project open and close events,
 * finds the current file or project from a designer site, opens files, and answers filtered type
 * queries. It also supplies configuration and template directories and a global service lookup.
 * EcoIdeIntegration.GetService uses that lookup for any type with no direct registration.
 */
using Eco.Ide;
using System;
using System.CodeDom.Compiler;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Runtime.InteropServices;

namespace Eco.Ide
{
    [ComVisible(true), Guid("8C5BCA77-129B-4DCE-A253-03B095A862F4")]
    public interface IIdeService
    {
        event PostCompileEventHandler PostCompile;

        event PreCompileEventHandler PreCompile;

        event EventHandler ProjectClosed;

        event EventHandler ProjectOpened;

        IIdeFile GetCurrentFile(IServiceProvider site);

        IIdeFile OpenFile(string fileName);

        IIdeProject GetOwningProject(IServiceProvider site);

        IIdeProject GetCurrentProject();

        IDomProvider GetCodeDomProvider(IServiceProvider site);

        /// <summary>
        /// The context service provider identifies where the query comes from, and the filter
        /// decides which types are returned.
        /// </summary>
        ICollection GetFilteredTypes(IServiceProvider context, ITypeFilter filter);

        IIdeProject GetActiveProject();

        string GetEcoConfigDir();

        string GetEcoTemplateDir();

        string ClrName(string className);

        object GetGlobalService(Type t);

        List<Type> Net6CompatibleTypeResolve(string typename, System.Type supertype);

        string Ide { get; }

        bool CodeDomSupportsAttributes { get; }
    }
}
