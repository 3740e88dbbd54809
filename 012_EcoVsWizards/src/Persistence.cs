/*
 * Declares the options for where persistence runs (local, console, WinForms, Windows service or
 * IIS remoting) and which storage backs it.
 */
using System;
using EnvDTE;
using EnvDTE80;
using Microsoft.VisualStudio.TemplateWizard;

namespace Eco.VsWizards
{
    public enum Persistence
    {
        Local,
        Console,
        Winform,
        WinService,
        IisRemoting

    }

    public enum Storage
    {
        None,
        Xml,
        SqlServer,
        Oracle
    }

}
