using System.Collections.Generic;
using EnvDTE;
using Microsoft.VisualStudio.Shell;

namespace Eco.Modlr.VisualStudioSupport
{
    /// <summary>
    /// Made when the model handler is about to write one of the model's files: the model's sub-files
    /// open in Visual Studio (read-only views, see ModlrVS3Package) are closed unsaved, so no
    /// editor holds the text being replaced.
    /// </summary>
    public class DocumentHandler
    {
        public DocumentHandler(_DTE dte)
        {
            ThreadHelper.ThrowIfNotOnUIThread();
            List<Document> toClose = new List<Document>();
            foreach (Document document in dte.Documents)
                if (global::Modlr.Logic.EcoMdlHandlerVSIntegrated.FileIsEcoMdlSubFile(document.FullName))
                    toClose.Add(document);
            foreach (Document document in toClose)
                document.Close(vsSaveChanges.vsSaveChangesNo);
        }
    }
}
