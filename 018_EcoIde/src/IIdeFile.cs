/*
 * COM-visible view of a file in the IDE. It covers the owning project, the name, showing the file,
 * close notification, CodeDOM access, and form designer state and control.
 */
using System;
using System.ComponentModel.Design;
using System.Runtime.InteropServices;

namespace Eco.Ide
{
    /// <summary>
    /// The fixed GUID gives the COM interface a stable identity.
    /// </summary>
    [ComVisible(true), Guid("A9E309B4-E583-4138-BABA-9A2F7B381DA3")]
    public interface IIdeFile
    {
        IIdeProject GetOwningProject();

        string Name { get; set; }

        void Show();

        void Show(int offset);

        event EventHandler Closed;

        IDomProvider GetCodeDomProvider();

        bool DesignerActive { get; }

        IDesignerHost DesignerHost { get; }

        IIdeComponent RootComponent { get; }

        bool ShowDesigner();

        void CloseDesigner();

        bool IsDesignable { get; }
    }
}
