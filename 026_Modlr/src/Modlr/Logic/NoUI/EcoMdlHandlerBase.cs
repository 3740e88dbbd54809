using Eco.Handles;
using Eco.ModelLayer;
using Eco.ObjectRepresentation;
using TelmeVan;
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Eco.Support;
using System.ComponentModel;
using ModlrExtendedModelLayer;
using System.Threading.Tasks;

namespace Modlr.Logic.NoUI
{
    /// <summary>
    /// Writes a model as a main index file with one XML file per package, diagram, tag extension,
    /// view model and report, plus fixed files for actions, snippets, project settings and
    /// documentation, and reads it back. Files collects every path read or written.
    /// </summary>
    public class EcoMdlHandlerBase
    {
        /// <summary>
        /// One index entry: the file name stored in the index and the GUID of the element. Older
        /// index files hold no FileName, so EffectiveFileName falls back to the GUID, which was the
        /// file name then.
        /// </summary>
        public struct StringPair
        {
            public StringPair(String fileName, String guid)
            {
                FileName = fileName;
                Guid = guid;
            }
            public String FileName;
            public String Guid;
            public String EffectiveFileName => String.IsNullOrEmpty(FileName) ? Guid : FileName;
        }
        protected readonly EcoModelLayerSpace m_EcoSpace;
        List<string> m_Files = new List<string>();
        public EcoMdlHandlerBase(EcoModelLayerSpace ecoSpace)
        {
            m_EcoSpace = ecoSpace;
        }

        private void EmitFileIfChanged(IObject io, string fileName, string contents)
        {
            // A match with the checksum kept since load or the last save means the file on disk is
            // taken as unchanged, so nothing is read or written. newFile and storeChecksum come
            // back for the steps below.
            if (ModlrFileChecksumBase.CheckSameWithMaintainedChecksum(fileName, contents, out var newFile, out var storeChecksum))
                return;
            // For an existing file the disk contents are compared too, so an unchanged file keeps
            // its timestamp and OnEmittedFile is not raised.
            if (!newFile)
                try
                {
                    // OpenOrCreate makes an empty file when it is missing, so the compare then
                    // sees an empty string and the write goes ahead.
                    using (var fs = new FileStream(fileName, FileMode.OpenOrCreate, FileAccess.Read))
                    using (var sr = new StreamReader(fs))
                    {
                        string stringread = sr.ReadToEnd();
                        if (stringread == contents) //no need to do anything
                            return;
                    }
                }
                catch (Exception x)
                {
                    // Read failures are rethrown with the path in the message; the inner exception
                    // is kept for the detail.
                    throw new Exception("Problems writing this file:" + fileName + " " + x.Message, x);
                }
            // Raised before the write, so an override runs even if the write then throws.
            OnEmittedFile(fileName);
            // The StreamWriter(string, bool) constructor writes UTF-8 with no byte order mark.
            using (var sw = new StreamWriter(fileName, false)) //not System.Text.Encoder.UTF8 as that emits preamble
            {
                sw.Write(contents);
                // The checksum is stored only when one was handed back, and only after the
                // contents are written, so a failed write leaves the old checksum.
                if (storeChecksum != "")
                    ModlrFileChecksumBase.UpdateChecksum(io, fileName, storeChecksum);
            }
        }
        /// <summary>
        /// Override to make some action after an actual file has been emitted to disk - no file is emitted if contents is the same
        /// </summary>
        /// <param name="fileName"></param>
        protected virtual void OnEmittedFile(String fileName)
        {
        }
        /// <summary>
        /// Checks names, deletes renamed files, then writes all files, either on a background
        /// worker or on the calling thread. A duplicate name stops the save with a message and
        /// neither callback is called.
        /// </summary>
        public void Save(string fileName, Action afterSuccessfullSaveAction, Action afterFailedSaveAction, bool canSaveAsync = true, bool doIndexModel = true)
        {
            UISeparator.LoadingAnimation(true);
            try
            {
                var allDiagrams = m_EcoSpace.Ocl.Evaluate("AbstractDiagram.allInstances").GetAsIList<AbstractDiagram>();
                // Only top-level packages, those with no owning package; nested packages are
                // written inside their owner's file.
                var allPackages = m_EcoSpace.Ocl.Evaluate("Package.allInstances->select(a|a.Package_->isempty)").GetAsIList<Package>();
                var allCustomTags = m_EcoSpace.Ocl.Evaluate("TagExtension.allInstances").GetAsIList<TagExtension>();
                var spanlist = m_EcoSpace.Ocl.Evaluate("Span.allInstances").GetAsIList<Span>();
                var reportlist = m_EcoSpace.Ocl.Evaluate("Report.allInstances").GetAsIList<Report>();
                // here comes some logic to handle the preserving of legacy filenames
                var nameSet = new HashSet<String>();
                var preserveLegacyFilenamesString = UISeparator.ModlrSettingsGetSetting("PreserveLegacyFilenames");
                var isLegacy = false;
                // The model counts as legacy if any diagram was last saved under its GUID file
                // name.
                foreach (var diag in allDiagrams)
                    isLegacy |= diag.LastKnownFileName == diag.Id;
                // With legacy files, an empty setting counts as "true", so GUID file names are
                // kept unless the setting is set to something else.
                var preserveLegacyFilename =
                    (isLegacy && (preserveLegacyFilenamesString.ToUpper() == "TRUE" || String.IsNullOrEmpty(preserveLegacyFilenamesString)));
                // Only when the setting says something other than true is the user asked; the
                // answer "yes" is stored as a model setting so the question is not asked again.
                if (isLegacy && !preserveLegacyFilename) // if old files, but no preserveLegacyFilename, ask question
                    if (
                        UISeparator.MessageBoxShowErrorYesNo("Modlr can now store diagrams, viewmodels and tagextensions with their natural filenames, but " +
                        "this is NOT backward compatible with older builds! " + Environment.NewLine + Environment.NewLine +
                        "Do you want to PRESERVE the GUID-filenames for backward compatibility?", "Modlr filenames"))
                    {// yes, preserve filenames
                        preserveLegacyFilename = true;
                        UISeparator.ModlrSettingsSetSettingModelSpecific("PreserveLegacyFilenames", "true");
                        UISeparator.ModlrSettingsSaveSettings();
                        UISeparator.MessageBoxShow("You can change this later by changing the setting for \"PreserveLegacyFilenames\" " +
                            "to \"false\" in the modlr.config file in your model folder");
                    }
                Dictionary<String, String> fileRenames = new Dictionary<string, string>();
                foreach (var package in allPackages)
                {
                    // Referenced packages live in their own files elsewhere, so they are never
                    // renamed here; they still count for duplicate names.
                    if (!m_EcoSpace.IsReferencedPackage(package))
                        CheckRename(fileRenames, package.LastKnownFileName, package.Name, "ecopkg");
                    // File names are made from names, so two packages with the same name would
                    // write to the same file.
                    if (nameSet.Contains(package.Name))
                    {
                        UISeparator.MessageBoxShowError("Please rename one of the packages called " + package.Name + " before saving", "Duplicate package names");
                        return;
                    }
                    nameSet.Add(package.Name);
                }
                // With GUID file names kept, names of diagrams, tag extensions, view models and
                // reports do not decide the file, so neither duplicates nor renames need checking
                // for them.
                if (!preserveLegacyFilename)
                {
                    // Each kind gets a fresh name set because each kind has its own extension; a
                    // diagram and a view model may share a name.
                    nameSet = new HashSet<string>();
                    foreach (var diagram in allDiagrams)
                    {
                        CheckRename(fileRenames, diagram.LastKnownFileName, diagram.DiagramName(), "ecodiag");
                        if (nameSet.Contains(diagram.DiagramName()))
                        {
                            UISeparator.MessageBoxShowError("Please rename one of the diagrams called " + diagram.DiagramName() + " before saving", "Duplicate diagram names");
                            return;
                        }
                        nameSet.Add(diagram.DiagramName());
                    }
                    nameSet = new HashSet<string>();
                    foreach (var tag in allCustomTags)
                    {
                        CheckRename(fileRenames, tag.LastKnownFileName, tag.Name, "ecotags");
                        if (nameSet.Contains(tag.Name))
                        {
                            UISeparator.MessageBoxShowError("Please rename one of the tagextensions called " + tag.Name + " before saving", "Duplicate tagextension names");
                            return;
                        }
                        nameSet.Add(tag.Name);
                    }
                    nameSet = new HashSet<string>();
                    foreach (var span in spanlist)
                    {
                        CheckRename(fileRenames, span.LastKnownFileName, span.Name, "spans");
                        if (nameSet.Contains(span.Name))
                        {
                            UISeparator.MessageBoxShowError("Please rename one of the viewmodels called " + span.Name + " before saving", "Duplicate viewmodel names");
                            return;
                        }
                        nameSet.Add(span.Name);
                    }
                    nameSet = new HashSet<string>();
                    foreach (var rep in reportlist)
                    {
                        CheckRename(fileRenames, rep.LastKnownFileName, rep.Name, "report");
                        if (nameSet.Contains(rep.Name))
                        {
                            UISeparator.MessageBoxShowError("Please rename one of the reports called " + rep.Name + " before saving", "Duplicate report names");
                            return;
                        }
                        nameSet.Add(rep.Name);
                    }
                    //all name coherencies OK, proceed with renames of old files
                    PreSave(fileName, fileRenames);
                }
                // In async mode this returns before the files are written; IndexModel below can
                // then run ahead of the write.
                ActualFileWritingOptionalAsync(fileName, preserveLegacyFilename, canSaveAsync, afterSuccessfullSaveAction, afterFailedSaveAction);
                if (doIndexModel)
                    UISeparator.IndexModel();
            }
            finally
            {
                UISeparator.LoadingAnimation(false);
            }

        }
        /// <summary>
        /// The async path writes from a copy of the model, so the user can keep editing while the
        /// files are written. The callbacks run from RunWorkerCompleted, on the thread that started
        /// the worker when it has a synchronisation context.
        /// </summary>
        private void ActualFileWritingOptionalAsync(string fileName, bool preserveLegacyFilename,
                bool canSaveAsync,
            Action afterSuccessfullSaveAction,
            Action afterFailedSaveAction)
        {
            var subFiles = new List<string>();
            if (canSaveAsync)
            {
                MemoryStream ms = new MemoryStream();
                // Serialized on the calling thread so the copy is a snapshot of the model at the
                // moment of saving.
                m_EcoSpace.SerializeAllSkipUndo(ms);
                BackgroundWorker worker = new BackgroundWorker();
                // Read here because the copy made on the worker has no referenced-package file
                // mapping; ActualFileWriting puts it back by package name.
                Dictionary<string, string> dictOfRefPackages = m_EcoSpace.GetReferencePackageNamesAndFileDict();
                worker.DoWork += (sender, e) =>
                {
                    try {
                        var esx = new EcoModelLayerSpace_WithDiagrams(m_EcoSpace.GetEcoService<TypeDictionary>());
                        ms.Position = 0;
                        BinaryReader br = new BinaryReader(ms);
                        esx.Deserialize(ms, br);
                        try {
                            ActualFileWriting(esx, fileName, preserveLegacyFilename, subFiles, dictOfRefPackages, canSaveAsync);
                        }
                        finally
                        {
                            // This handler decrements AsyncSaveQueue whether writing succeeded or
                            // failed; the increment is not in this method.
                            m_EcoSpace.AsyncSaveQueue--;
                            // The copy holds writes such as LastKnownFileName, so it is allowed to
                            // go inactive while dirty; those changes are thrown away with it.
                            esx.AllowDeactivateDirty = true;
                            esx.Active = false;
                            esx.Dispose();
                            esx = null;
                        }
                    }
                    catch (Exception x)
                    {
                        // Exceptions are passed as the Result, not thrown, so the completed
                        // handler shows them and calls the failure callback.
                        e.Result = x;
                    }
                };
                worker.RunWorkerCompleted += (sender, e) =>
                {
                    if (e.Result is Exception)
                    {
                        UISeparator.ExceptionDialogShow((Exception)e.Result);
                        afterFailedSaveAction?.Invoke();
                    }
                    else
                    {
                        UISeparator.ModlrLogicSetLoadedFile(fileName);
                        AfterSave(fileName, subFiles);
                        afterSuccessfullSaveAction?.Invoke();
                    }
                };
                worker.RunWorkerAsync();
            }
            else
            {
                try {
                    ActualFileWriting(m_EcoSpace, fileName, preserveLegacyFilename, subFiles, null, canSaveAsync);
                    UISeparator.ModlrLogicSetLoadedFile(fileName);
                    AfterSave(fileName, subFiles);
                    afterSuccessfullSaveAction?.Invoke();
                } 
                catch
                {
                    afterFailedSaveAction?.Invoke();
                    throw; // to not disturb originating exception
                }
            }
        }
        /// <summary>
        /// Writes the index and every sub-file from esx. Lists are ordered by id so that an
        /// unchanged model gives the same text and the unchanged-file check skips it. With
        /// doParallell the sub-files are written on several threads at once.
        /// </summary>
        private void ActualFileWriting(EcoModelLayerSpace esx, String fileName, bool preserveLegacyFilename, List<string> subFiles, Dictionary<string, string> dictOfRefPackages, bool doParallell)
        {
            var allDiagrams = esx.Ocl.Evaluate("AbstractDiagram.allInstances->orderby(id)").GetAsIList<AbstractDiagram>();
            var allPackages = esx.Ocl.Evaluate("Package.allInstances->select(a|a.Package_->isempty)->orderby(id)").GetAsIList<Package>();
            var allCustomTags = esx.Ocl.Evaluate("TagExtension.allInstances->orderby(id)").GetAsIList<TagExtension>();
            var spanlist = esx.Ocl.Evaluate("Span.allInstances->orderby(id)").GetAsIList<Span>();
            var reportlist = esx.Ocl.Evaluate("Report.allInstances->orderby(id)").GetAsIList<Report>();
            var listOfMissingRefPacksThatShouldBeSaved = new List<Package>();
            if (dictOfRefPackages != null)
                foreach (var kv in dictOfRefPackages)
                {
                    // Referenced packages are matched by name, so a top-level package with the
                    // same name as a referenced one also gets that file mapping.
                    foreach (var tp in allPackages)
                        if (tp.Name == kv.Key)
                            esx.AddReferencedPackage(kv.Value, tp);
                }
            XElement packages = new XElement("Packages");
            foreach (var package in allPackages)
            {
                if (!esx.IsReferencedPackage(package))
                    packages.Add(new XElement("Package", new XAttribute("Name", package.Name), new XAttribute("FileName", package.Name), new XAttribute("GUID", package.id)));
            }
            var mdlFilePath = Path.GetDirectoryName(fileName);
            var referencedPackages = new XElement("ReferencedPackages");
            var missingFilepaths = esx.ReferencedPackageFileNames().ToArray();
            // A referenced file found neither next to the index nor at its stored path is moved to
            // the model folder under its own file name and written there in the package step
            // below.
            foreach (var missingFilepath in missingFilepaths)
            {
                var refmissingFilepath = missingFilepath;
                if (!File.Exists(mdlFilePath + Path.DirectorySeparatorChar + missingFilepath) &&
                    !File.Exists(missingFilepath))
                {
                    var pck = esx.GetReferencedPackageByFileName(refmissingFilepath);
                    listOfMissingRefPacksThatShouldBeSaved.Add(pck);
                    esx.ChangeLocationReferencedPackage(missingFilepath, refmissingFilepath);
                    // An example: a reference "../lib/Shared.ecopkg" that exists nowhere becomes
                    // "Shared.ecopkg" next to the index.
                    refmissingFilepath = EcoSupport.MakeRelativePath(mdlFilePath, Path.GetFileName(refmissingFilepath));
                    esx.AddReferencedPackage(refmissingFilepath, pck);
                }
                referencedPackages.Add(new XElement("Package",
                    new XAttribute("Name", esx.GetReferencedPackageByFileName(refmissingFilepath).Name),
                    new XAttribute("FileName", EcoSupport.MakeRelativePath(mdlFilePath, refmissingFilepath)))
                    );
            }
            var diagrams = new XElement("Diagrams");
            foreach (var d in allDiagrams)
            {
                string name = d.DiagramName();
                // In legacy mode the GUID is the file name; in both modes the GUID is stored so
                // readers can fall back to it.
                string effectiveFileName = preserveLegacyFilename ? d.Id : name; // id = GUID
                diagrams.Add(new XElement("Diagram", new XAttribute("Name", name), new XAttribute("FileName", effectiveFileName), new XAttribute("GUID", d.Id)));
            }
            var tagExtensions = new XElement("TagExtensions");
            foreach (var tag in allCustomTags)
            {
                string effectiveFileName = preserveLegacyFilename ? tag.Id : tag.Name;// id = GUID
                tagExtensions.Add(new XElement("TagExtension", new XAttribute("Name", tag.Name), new XAttribute("FileName", effectiveFileName), new XAttribute("GUID", tag.Id)));
            }
            var spans = new XElement("Spans");
            foreach (var sp in spanlist)
            {
                string effectiveFileName = preserveLegacyFilename ? sp.id : sp.Name; // id = GUID
                spans.Add(new XElement("Span", new XAttribute("Name", sp.Name), new XAttribute("FileName", effectiveFileName), new XAttribute("GUID", sp.id)));
            }
            // The container element is named "Report", the same as its children; Load looks for
            // this name.
            var reports = new XElement("Report");
            foreach (var rep in reportlist)
            {
                string effectiveFileName = preserveLegacyFilename ? rep.id : rep.Name; // id = GUID
                reports.Add(new XElement("Report", new XAttribute("Name", rep.Name), new XAttribute("FileName", effectiveFileName), new XAttribute("GUID", rep.id)));
            }
            bool createMproj = true;
            var modlrprojects = new XElement("ModlrProject");
            if (createMproj)
            {
                var projfile = "ModlrProject";
                // One fixed entry; Load reads ModlrProject.mproj for each entry whatever its
                // FileName says.
                modlrprojects.Add(new XElement("ModlrProject", new XAttribute("Name", "ModlrProject"), new XAttribute("FileName", projfile), new XAttribute("GUID", "{ModlrProject}")));
            }
            var document = new XElement("Model", packages, referencedPackages, tagExtensions, diagrams, spans, reports, modlrprojects);

            // The index is written before the sub-files, and is compared on contents only, since
            // no checksum object goes with it.
            EmitFileIfChanged(null, fileName, document.ToString());
            Files.Add(fileName);
            List<Action> opsToDo = new List<Action>();
            opsToDo.Add(() => { //Package files
                foreach (var package in allPackages)
                {
                    if (!esx.IsReferencedPackage(package) || listOfMissingRefPacksThatShouldBeSaved.Contains(package))
                    {
                        var pkgWriter = new PackageXmlWriter();
                        var stringwriter = new Utf8StringWriter();
                        pkgWriter.WritePackage(package, stringwriter);
                        stringwriter.Flush();
                        var f = mdlFilePath + Path.DirectorySeparatorChar + package.Name + ".ecopkg";
                        EmitFileIfChanged(package.AsIObject(), f, stringwriter.ToString());
                        // Files and subFiles are plain lists shared by the steps that may run in
                        // parallel, so every add goes under the same lock.
                        lock (Files)
                        {
                            subFiles.Add(f);
                            Files.Add(f);
                        }
                        package.LastKnownFileName = package.Name;
                    }
                }
            });
            opsToDo.Add(() => { // Diagram files
                                //Diagrams
                Parallel.ForEach(allDiagrams, new Action<AbstractDiagram>(d => {
                    var diagWriter = new DiagramXmlWriter();
                    var stringwriter = new Utf8StringWriter();
                    diagWriter.WriteDiagram(d, stringwriter);
                    stringwriter.Flush();
                    string effectiveFileName = preserveLegacyFilename ? d.Id : d.DiagramName();
                    var f = mdlFilePath + Path.DirectorySeparatorChar + effectiveFileName + ".ecodiag";
                    EmitFileIfChanged(d.AsIObject(), f, stringwriter.ToString());
                    lock (Files)
                    {
                        subFiles.Add(f);
                        Files.Add(f);
                    }
                    d.LastKnownFileName = effectiveFileName;
                }));
            });
            opsToDo.Add(() => { //TagExtension Files
                                // TagExtensions
                foreach (var tagextension in allCustomTags)
                {
                    var tagWriter = new TagExtensionXmlWriter();
                    var stringwriter = new Utf8StringWriter();
                    tagWriter.WriteTagExtension(tagextension, stringwriter);
                    stringwriter.Flush();
                    string effectiveFileName = preserveLegacyFilename ? tagextension.Id : tagextension.Name;
                    var f = mdlFilePath + Path.DirectorySeparatorChar + effectiveFileName + ".ecotags";
                    EmitFileIfChanged(tagextension.AsIObject(), f, stringwriter.ToString());
                    lock (Files)
                    {
                        subFiles.Add(f);
                        Files.Add(f);
                    }
                    tagextension.LastKnownFileName = effectiveFileName;
                }
            });
            opsToDo.Add(() => {  //Spans
                Parallel.ForEach(spanlist, new Action<Span>(sp =>
                {
                    //Spans
                    var spanWriter = new SpanXmlWriter();
                    var stringwriter = new Utf8StringWriter();
                    spanWriter.WriteSpan(sp, stringwriter);
                    stringwriter.Flush();
                    string effectiveFileName = preserveLegacyFilename ? sp.id : sp.Name;
                    var f = mdlFilePath + Path.DirectorySeparatorChar + effectiveFileName+".spans";
                    EmitFileIfChanged(sp.AsIObject(), f, stringwriter.ToString());
                    lock (Files)
                    {
                        subFiles.Add(f);
                        Files.Add(f);
                    }
                    sp.LastKnownFileName = effectiveFileName;
                }));
            });
            opsToDo.Add(() => { // reports
                Parallel.ForEach(reportlist, new Action<Report>(rep =>
                {
                    var repWriter = new ReportXmlWriter();
                    var stringwriter = new Utf8StringWriter();
                    repWriter.WriteReport(rep, stringwriter);
                    stringwriter.Flush();
                    string effectiveFileName = preserveLegacyFilename ? rep.id : rep.Name;
                    var f = mdlFilePath + Path.DirectorySeparatorChar + effectiveFileName + ".report";
                    EmitFileIfChanged(null, f, stringwriter.ToString());
                    lock (Files)
                    {
                        subFiles.Add(f);
                        Files.Add(f);
                    }
                    rep.LastKnownFileName = effectiveFileName;
                }));
            });
            opsToDo.Add(() => { // Actions file
                var actWriter = new ActionsXmlWriter();
                var stringwriter = new Utf8StringWriter();
                var allActions = esx.Ocl.Evaluate("AbstractAction.allInstances->orderby(a|a.id)").GetAsIList<AbstractAction>();
                actWriter.WriteActions(allActions, esx.Extents.AllInstances<MenuGroup>(), esx.Extents.AllInstances<Symbol>(), esx.Extents.AllInstances<AccessGroup>(),
                    esx.Ocl.Evaluate("StylesInModel.allinstances").GetAsIList<StylesInModel>(),
                    stringwriter);
                stringwriter.Flush();
                var f = mdlFilePath + Path.DirectorySeparatorChar + "Actions.actions";
                EmitFileIfChanged(null, f, stringwriter.ToString());
                lock (Files)
                {
                    subFiles.Add(f);
                    Files.Add(f);
                }
            });
            opsToDo.Add(() => { // ModlrProject.mproj file
                var proj = new ModlrProjectXmlWriter();
                var stringwriter = new Utf8StringWriter();
                proj.WriteModlrProject(esx, stringwriter);
                stringwriter.Flush();
                var f = mdlFilePath + Path.DirectorySeparatorChar + "ModlrProject.mproj";
                EmitFileIfChanged(null, f, stringwriter.ToString());
                lock (Files)
                {
                    subFiles.Add(f);
                    Files.Add(f);
                }
            });
            opsToDo.Add(() => { // Snippet file
                var snpWriter = new ActionsXmlWriter();
                var stringwriter = new Utf8StringWriter();
                // Reads snippets from m_EcoSpace, not esx, so in async mode this reads the live
                // model from the worker thread.
                var allSnippets = m_EcoSpace.Ocl.Evaluate("Snippet.allInstances").GetAsIList<Snippet>();
                snpWriter.WriteSnippets(allSnippets, stringwriter);
                stringwriter.Flush();
                var f = mdlFilePath + Path.DirectorySeparatorChar + "Snippets.snippets";
                EmitFileIfChanged(null, f, stringwriter.ToString());
                lock (Files)
                {
                    subFiles.Add(f);
                    Files.Add(f);
                }
            });
            opsToDo.Add( ()=> { // Documentation file
                var docWriter = new DocumentationXmlWriter();
                var stringwriter = new Utf8StringWriter();
                docWriter.WriteDocumentation(esx,  stringwriter);
                stringwriter.Flush();
                var f = mdlFilePath + Path.DirectorySeparatorChar +"documentation.modlrdoc";
                EmitFileIfChanged(null, f, stringwriter.ToString());
                lock (Files)
                {
                    Files.Add(f);
                    subFiles.Add(f);
                }
            });
            // Should any step throw, all steps are run again one by one. The exception from that
            // second pass is the one that comes out.
            try
            {
                if (doParallell)
                    Parallel.ForEach(opsToDo, new Action<Action>(ops => { ops(); }));
                else
                    foreach (var ops in opsToDo)
                        ops();
            } catch
            {
                foreach (var ops in opsToDo)
                    ops();
            }
            // Touches the index even if no file changed, so its timestamp shows when the save was
            // made.
            if (File.Exists(fileName))
                File.SetLastWriteTime(fileName, DateTime.Now);
        }

        /// <summary>
        /// Records "old.ext" to "new.ext" only when the element has been saved before under a
        /// different name; new elements have no old file.
        /// </summary>
        private void CheckRename(Dictionary<string, String> fileRenames, String orgName, String newName, String ext)
        {
            if (orgName != newName && !string.IsNullOrEmpty(orgName))
                fileRenames.Add(orgName + "." + ext, newName + "." + ext);
        }
        protected virtual void AfterSave(string fileName, List<String> subFiles)
        {
        }
        /// <summary>
        /// Will be called before Save is carried out. There is an default action 
        /// that takes care of the changed filenames (deleting old files that has been renamed)
        /// </summary>
        /// <param name="mainFile"></param>
        /// <param name="renames"></param>
        protected virtual void PreSave(String mainFile, Dictionary<String, String> renames)
        {
            // delete all old files before saving the model
            foreach (var orgName in renames.Keys)
                if (orgName != renames[orgName])
                    File.Delete(
                        Path.Combine(Path.GetDirectoryName(mainFile), orgName)
                    );
        }
        public ICollection<String> Files => m_Files;
        /// <summary>
        /// Reads the index, then each listed file, keeping a checksum for each so the next save can
        /// skip unchanged files. A file that fails to read is skipped with a message and loading
        /// goes on. The index itself and a missing TagExtensions element are not caught.
        /// </summary>
        public ModelConsistencyResult Load(string fileName, bool tolerateUnknownClassesInFile, bool isMerge = false)
        {
            UISeparator.LoadingAnimation(true);
            // Member checks are off while the model is partly read, since files may refer to parts
            // not yet loaded; the finally block turns them on again.
            m_EcoSpace.SkipMemberChecks = true;
            try
            {
                if (!string.IsNullOrEmpty(fileName)) {
                    // Backslashes are turned into forward slashes before the folder is taken from
                    // the path.
                    fileName = fileName.Replace("\\", "/");
                }
                var fileGuidReadChecks = new KnownAndNewModlrFileReaderTracker();
                PackageXmlReader pkgReader = new PackageXmlReader(m_EcoSpace, tolerateUnknownClassesInFile, fileGuidReadChecks);
                ModelConsistencyResult result = new ModelConsistencyResult(fileGuidReadChecks);
                var mdlFilePath = Path.GetDirectoryName(fileName);
                var document = XElement.Load(fileName);
                var referencedPackages = document.Element("ReferencedPackages");
                if (referencedPackages != null)
                {
                    // Referenced packages are read first so the model's own packages can refer to
                    // their contents.
                    var referencedFiles = referencedPackages.Descendants("Package").Select(package => (string)package.Attribute("FileName"));
                    foreach (var fileToRead in referencedFiles)
                    {
                        // Referenced paths are relative to the index folder; an absolute path is
                        // kept as it is by Path.Combine.
                        var filePath = Path.GetFullPath(Path.Combine(mdlFilePath, fileToRead));
                        try
                        {
                            using (var reader = new StreamReader(filePath, Encoding.UTF8))
                            {
                                var newPack = pkgReader.ReadPackage(reader);
                                m_EcoSpace.AddReferencedPackage(fileToRead, newPack);
                                m_Files.Add(filePath);
                                ModlrFileChecksumBase.MaintainChecksum(null, filePath, reader);
                            }
                        }
                        catch (Exception x)
                        {
                            UISeparator.MessageBoxShow("Problems reading " + filePath + ", file skipped\r\n" + x.Message);
                        }
                    }
                }
                var packages = document.Element("Packages");
                if (packages != null)
                {
                    // Package files are found by Name, not FileName, matching how Save names them.
                    var filesToRead = packages.Descendants("Package").Select(package => (string)package.Attribute("Name"));
                    foreach (var fileToRead in filesToRead)
                    {
                        var filePath = mdlFilePath + Path.DirectorySeparatorChar + fileToRead + ".ecopkg";
                        try
                        {
                            using (var reader = new StreamReader(filePath, Encoding.UTF8))
                            {
                                Package newPack = pkgReader.ReadPackage(reader);
                                newPack.LastKnownFileName = fileToRead; // Must be known to save in the right file
                                m_Files.Add(filePath);
                                ModlrFileChecksumBase.MaintainChecksum(newPack.AsIObject(), filePath, reader);
                            }
                        }
                        catch (Exception x)
                        {
                            UISeparator.MessageBoxShow("Problems reading " + filePath + ", file skipped\r\n" + x.Message);
                        }
                    }
                }
                // Runs after all packages are read, since state machines only exist once their
                // packages are loaded.
                foreach (var sm in m_EcoSpace.Extents.AllInstances<StateMachine>())
                    sm.MigrateStateAttributeTaggedValue();
                var diagramList = document.Element("Diagrams");
                var reader1 = new DiagramXmlReader(m_EcoSpace, tolerateUnknownClassesInFile, fileGuidReadChecks);
                if (diagramList != null)
                {
                    var filesToReadGuids = diagramList.Descendants("Diagram").Select(diagram => new StringPair((string)diagram.Attribute("FileName"), (string)diagram.Attribute("GUID")));
                    foreach (var pair in filesToReadGuids)
                    {
                        var filePath = mdlFilePath + Path.DirectorySeparatorChar + pair.EffectiveFileName + ".ecodiag";
                        try
                        {
                            using (var reader = new StreamReader(filePath, Encoding.UTF8))
                            {
                                var abstractDiagram = reader1.ReadDiagram(reader);
                                // A null diagram is skipped without a message and without
                                // checksum.
                                if (abstractDiagram != null)
                                {
                                    abstractDiagram.LastKnownFileName = pair.EffectiveFileName; // Must be known to save in the right file
                                    m_Files.Add(filePath);
                                    ModlrFileChecksumBase.MaintainChecksum(abstractDiagram.AsIObject(), filePath, reader);
                                }
                            }
                        }
                        catch
                        {
                            UISeparator.MessageBoxShow("Problems reading " + filePath + ", file skipped");
                        }
                    }
                }
                // Unlike the other elements, TagExtensions must be present, or Element returns
                // null and this line throws.
                var tagFilesToRead = document.Element("TagExtensions").Descendants("TagExtension").Select(tagextension =>  new StringPair((string)tagextension.Attribute("FileName"), (string)tagextension.Attribute("GUID")));
                var tagextReader = new TagExtensionXmlReader(m_EcoSpace, tolerateUnknownClassesInFile, fileGuidReadChecks);
                foreach (var pair in tagFilesToRead)
                {
                    var filePath = mdlFilePath + Path.DirectorySeparatorChar + pair.EffectiveFileName + ".ecotags";
                    try
                    {
                        using (var reader = new StreamReader(filePath, Encoding.UTF8))
                        {
                            var tagExtension = tagextReader.ReadTagExtension(reader);
                                tagExtension.LastKnownFileName = pair.EffectiveFileName; // Must be known to save in the right file
                                m_Files.Add(filePath);
                                ModlrFileChecksumBase.MaintainChecksum(tagExtension.AsIObject(), filePath, reader);
                        }
                    }
                    catch
                    {
                        UISeparator.MessageBoxShow("Problems reading " + filePath + ", file skipped"); 
                    }
                }
                if (document.Element("Spans") != null)
                {
                    var spans = document.Element("Spans").Descendants("Span").Select(span => new StringPair((string)span.Attribute("FileName"), (string)span.Attribute("GUID")));
                    var spanReader = new SpanXmlReader(m_EcoSpace, tolerateUnknownClassesInFile, fileGuidReadChecks);
                    foreach (var spairs in spans)
                    {
                        var filePath = mdlFilePath + Path.DirectorySeparatorChar + spairs.EffectiveFileName + ".spans";
                        try
                        {
                            using (var reader = new StreamReader(filePath, Encoding.UTF8))
                            {
                                var span = spanReader.ReadTagSpan(reader);
                                span.LastKnownFileName = spairs.EffectiveFileName; // Must be known to save in the right file
                                m_Files.Add(filePath);
                                ModlrFileChecksumBase.MaintainChecksum(span.AsIObject(), filePath, reader);
                            }
                        }
                        catch
                        {
                            UISeparator.MessageBoxShow("Problems reading " + filePath + ", file skipped");
                        }
                    }
                }
                if (document.Element("Report") != null)
                {
                    var reports = document.Element("Report").Descendants("Report").Select(report => new StringPair(
                        (string)report.Attribute("FileName"), (string)report.Attribute("GUID")));
                    var repReader = new ReportXmlReader(m_EcoSpace, tolerateUnknownClassesInFile, fileGuidReadChecks);
                    foreach (var spairs in reports)
                    {
                        var filePath = mdlFilePath + Path.DirectorySeparatorChar + spairs.EffectiveFileName + ".report";
                        try
                        {
                            using (var reader = new StreamReader(filePath, Encoding.UTF8))
                            {
                                repReader.ReadTagReport(reader).LastKnownFileName = spairs.EffectiveFileName; // Must be known to save in the right file
                                m_Files.Add(filePath);
                                ModlrFileChecksumBase.MaintainChecksum(null, filePath, reader);
                            }
                        }
                        catch
                        {
                            UISeparator.MessageBoxShow("Problems reading " + filePath + ", file skipped");
                        }
                    }
                }
                var actionFile = mdlFilePath + Path.DirectorySeparatorChar + "Actions.actions";
                if (File.Exists(actionFile))
                {
                    ActionXmlReader actReader = new ActionXmlReader(m_EcoSpace, tolerateUnknownClassesInFile, fileGuidReadChecks);
                    try
                    {
                        using (var reader = new StreamReader(actionFile, Encoding.UTF8))
                        {
                            actReader.ReadActions(reader);
                            m_Files.Add(actionFile);
                            ModlrFileChecksumBase.MaintainChecksum(null, actionFile, reader);
                        }
                    }
                    catch
                    {
                        UISeparator.MessageBoxShow("Problems reading " + actionFile + ", file skipped");
                    }
                }
                var snippetFile = mdlFilePath + Path.DirectorySeparatorChar + "Snippets.snippets";
                if (File.Exists(snippetFile))
                {
                    ActionXmlReader snpReader = new ActionXmlReader(m_EcoSpace, tolerateUnknownClassesInFile, fileGuidReadChecks);
                    try
                    {
                        using (var reader = new StreamReader(snippetFile, Encoding.UTF8))
                        {
                            snpReader.ReadSnippets(reader);
                            m_Files.Add(snippetFile);
                            ModlrFileChecksumBase.MaintainChecksum(null, snippetFile, reader);
                        }
                    }
                    catch
                    {
                        UISeparator.MessageBoxShow("Problems reading " + snippetFile + ", file skipped");
                    }
                }
                if (document.Element("ModlrProject") != null)
                {
                    var projects = document.Element("ModlrProject").Descendants("ModlrProject").Select(
                    file => new StringPair((string)file.Attribute("FileName"), (string)file.Attribute("GUID")));
                    ModlrProjectXmlReader mpreader = new ModlrProjectXmlReader(
                        m_EcoSpace, tolerateUnknownClassesInFile, fileGuidReadChecks);
                    foreach (var gpairs in projects)
                    {
                        // The file name is fixed, so every entry reads the same file.
                        var filePath = mdlFilePath + Path.DirectorySeparatorChar + "ModlrProject.mproj";
                        try
                        {
                            using (var reader = new StreamReader(filePath, Encoding.UTF8))
                            {
                                mpreader.ModlrProject(reader);
                                m_Files.Add(filePath);
                                ModlrFileChecksumBase.MaintainChecksum(null, filePath, reader);
                            }
                        }
                        catch
                        {
                            UISeparator.MessageBoxShow("Problems reading " + filePath + ", file skipped");
                        }
                    }
                }
                // A merge keeps the file name already loaded, and skips re-indexing in the finally
                // block.
                if (!isMerge)
                    UISeparator.ModlrLogicSetLoadedFile(fileName);
                // Consistency is checked only after all files are read, so references between
                // files can be resolved.
                pkgReader.CheckModelConsistency(result);
                reader1.CheckModelConsistency(result);
                return result;
            }
            finally
            {
                m_EcoSpace.SkipMemberChecks = false;
                UISeparator.LoadingAnimation(false);
                if (!isMerge)
                    UISeparator.IndexModel();
            }
        }
    }
}
