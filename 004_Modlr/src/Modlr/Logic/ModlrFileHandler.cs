/*
 * Saves a model space as a zip archive with the .modlr extension and loads one back into a model
 * space. Saving writes each own top-level package, diagram, tag extension, span and report as its
 * own entry. It also writes single entries for actions, the project and the documentation, plus a
 * text list of referenced package paths relative to the save folder. The archive is built at a
 * temporary path and its bytes are then copied over the target. Loading reads referenced packages
 * from disk, then own packages, then the other entry kinds, then project and documentation, and
 * ends with a consistency check.
 */
using System.IO;
using Eco.ViewModel.Runtime;
using Eco.UmlRt;
using TelmeVan;
using Eco.Modlr.ExtendedModelLayer;
using System.Text;
using Eco.ModelLayer;
using System.Linq;
using Eco.Modlr.ModelEditor;
using System.Collections.Generic;
using Eco.Ionic.Utils.Zip;

namespace Modlr.Logic
{
    /// <summary>
    /// Package that handles .modlr files. Has the two main tasks of saving and loading files.
    /// </summary>
    public static class ModlrFileHandler
    {
        /// <summary>
        /// Folder of the target most recently passed to SaveModlrFile. SaveModlrFileInternal writes
        /// into the temp folder, so it uses this value as the base for relative referenced-package
        /// paths. It stays null until the first save.
        /// </summary>
        private static string _saveDirectoryPath;

        /// <summary>
        /// "Top-level" saving function that saves a modelspace to a .modlr file. First the main the contents of the modlr file is
        /// written to a temporary file, which is then copied to the original file, regardless of whether it already ixsts or not.
        /// Afterwards the temporary file is deleted and the working directory (last saved/opened directory, used for package loading)
        /// is updated.
        /// </summary>
        /// <param name="modelSpace">Model space to save.</param>
        /// <param name="fileName">File name.</param>
        public static void SaveModlrFile(EcoModelLayerSpace modelSpace, string fileName)
        {
            // Example: "C:\work\model.modlr" gives "<temp>model", because Path.GetTempPath ends
            // with a separator. SaveModlrFileInternal builds "<temp>model.zip" and then renames it
            // to this extensionless name.
            string tempFileName = Path.GetTempPath() + Path.GetFileNameWithoutExtension(fileName);
            // Must be set before SaveModlrFileInternal runs, because that method reads it to build
            // relative paths.
            _saveDirectoryPath = Path.GetDirectoryName(Path.GetFullPath(fileName));
            SaveModlrFileInternal(modelSpace, tempFileName);
            // The stream returned by File.Create is disposed at once, so the new empty file is not
            // left locked for the write below.
            if(!File.Exists(fileName))
                using (File.Create(fileName)) { }
            // Only the copy step is guarded, and its failures are shown in a dialog rather than
            // thrown. Exceptions from building the archive or creating the target still reach the
            // caller.
            try
            {
                byte[] bytes;
                using (FileStream stream = File.OpenRead(tempFileName))
                {
                    bytes = new byte[stream.Length];
                    int numBytesToRead = (int)stream.Length;
                    int numBytesRead = 0;
                    // Read may return fewer bytes than asked for, so the loop keeps reading until
                    // the whole length is filled or the end of the file is hit.
                    while (numBytesToRead > 0)
                    {
                        // Read may return anything from 0 to numBytesToRead.
                        int n = stream.Read(bytes, numBytesRead, numBytesToRead);
                        // Break when the end of the file is reached.
                        if (n == 0)
                            break;
                        numBytesRead += n;
                        numBytesToRead -= n;
                    }
                    numBytesToRead = bytes.Length;
                }
                // Write to fileName, file is not removed and create if it does not exist
                using (var fs = new FileStream(fileName, FileMode.OpenOrCreate, FileAccess.ReadWrite))
                {
                    // The target is overwritten in place rather than deleted and recreated.
                    fs.Position = 0;
                    fs.Write(bytes, 0, bytes.Length);
                    // Example: an old file of 10000 bytes with a new archive of 8000 bytes would
                    // otherwise keep 2000 stale bytes at its end.
                    fs.SetLength(bytes.Length); // cut off extra bits - in case the original file was bigger
                }
                // Reached only if the copy succeeds; when an exception is caught, the temp file is
                // left on disk.
                File.Delete(tempFileName);
                // Records the target's folder, the same call LoadModlrFile makes after loading.
                ModlrLogic.SetLoadedFilePath(Path.GetDirectoryName(fileName));
            }
            catch (System.Exception x)
            {
                ExceptionDialog.Show(x);
            }
        }

        /// <summary>
        /// Internally saves the contents of the modelSpace to a .modlr file (a zip archive). The contents of the modelSpace is saved in separate files
        /// for easier inspection.
        /// </summary>
        /// <param name="modelSpace">Model space to save.</param>
        /// <param name="fileName">File name.</param>
        private static void SaveModlrFileInternal(EcoModelLayerSpace modelSpace, string fileName)
        {
            // The archive is built beside fileName with an extra ".zip" and renamed to fileName at
            // the end.
            using (ZipFile zip = new ZipFile(fileName + ".zip"))
            {
                // Clears any entries the archive already holds, so the saved file contains only
                // what this call adds.
                foreach (ZipEntry entry in zip)
                    zip.RemoveEntry(entry);

                // Collects every writer so that each is closed only after zip.Save. Closing a
                // StreamWriter also closes its MemoryStream, so the entry data stays readable
                // until the archive is written.
                List<StreamWriter> _streams = new List<StreamWriter>();
                // Save own packages
                IList<Eco.ModelLayer.Package> packages = modelSpace.Ocl.Evaluate("Package.allInstances->select(a|a.Package_->isempty)").GetAsIList<Eco.ModelLayer.Package>();

                // The query keeps only packages whose Package_ is empty. Referenced packages among
                // them are skipped here, because they are stored as paths in
                // referencedpackages.txt instead.
                foreach (Eco.ModelLayer.Package package in packages)
                {
                    if (!modelSpace.IsReferencedPackage(package))
                    {
                        Eco.ModelLayer.PackageXmlWriter writer = new Eco.ModelLayer.PackageXmlWriter();
                        MemoryStream packageStream = new MemoryStream();
                        StreamWriter packageStreamWriter = new StreamWriter(packageStream, Encoding.UTF8);
                        _streams.Add(packageStreamWriter);
                        writer.WritePackage(package, packageStreamWriter);

                        packageStreamWriter.Flush();
                        packageStream.Position = 0;
                        // Position is reset so the entry is taken from the stream's start. The
                        // ".ecopkg" extension is what LoadModlrFile matches to find own packages.
                        zip.AddFileStream(package.id + ".ecopkg", "", packageStream);
                    }
                }

                // Save referenced packages text file
                MemoryStream refpackageStream = new MemoryStream();
                StreamWriter refpackageStreamWriter = new StreamWriter(refpackageStream, Encoding.UTF8);
                // Falls back to the archive's own folder when no SaveModlrFile call has set the
                // field.
                string modlrDirectoryPath = _saveDirectoryPath ?? Path.GetDirectoryName(fileName);
                foreach(string refpackagepath in modelSpace.ReferencedPackageFileNames())
                {
                    // LoadModlrFile resolves each line by combining it with the .modlr file's
                    // folder. Paths therefore have to be relative to the real target folder, not
                    // the temp folder.
                    string correspondingRelativePath = Eco.Support.EcoSupport.MakeRelativePath(modlrDirectoryPath, refpackagepath);

                    // One path per line; LoadModlrFile reads them back line by line.
                    refpackageStreamWriter.WriteLine(correspondingRelativePath);
                }
                refpackageStreamWriter.Flush();
                refpackageStream.Position = 0;
                _streams.Add(refpackageStreamWriter);

                zip.AddFileStream("referencedpackages.txt", "", refpackageStream);


                // Save diagrams
                IList<AbstractDiagram> diagrams = modelSpace.Ocl.Evaluate("AbstractDiagram.allinstances").GetAsIList<AbstractDiagram>();

                // Unlike packages, every diagram instance is saved, with no filtering.
                foreach (AbstractDiagram diagram in diagrams)
                {
                    MemoryStream diagramStream = new MemoryStream();
                    StreamWriter diagramStreamWriter = new StreamWriter(diagramStream, Encoding.UTF8);
                    _streams.Add(diagramStreamWriter);

                    DiagramXmlWriter writer = new DiagramXmlWriter();
                    writer.WriteDiagram(diagram, diagramStreamWriter);

                    diagramStreamWriter.Flush();
                    diagramStream.Position = 0;
                    zip.AddFileStream(diagram.Id + ".diag", "", diagramStream);
                }

                // Save TagExtensions
                IList<TagExtension> tagextensions = modelSpace.Ocl.Evaluate("TagExtension.allinstances").GetAsIList<TagExtension>();

                foreach (TagExtension tagextension in tagextensions)
                {
                    TagExtensionXmlWriter writer = new TagExtensionXmlWriter();
                    MemoryStream tagextensionStream = new MemoryStream();
                    StreamWriter tagextensionStreamWriter = new StreamWriter(tagextensionStream, Encoding.UTF8);
                    _streams.Add(tagextensionStreamWriter);

                    writer.WriteTagExtension(tagextension, tagextensionStreamWriter);

                    tagextensionStreamWriter.Flush();
                    tagextensionStream.Position = 0;
                    zip.AddFileStream(tagextension.Id + ".tagext", "", tagextensionStream);
                }

                // Save Spans
                IList<Span> spans = modelSpace.Ocl.Evaluate("Span.allinstances").GetAsIList<Span>();

                foreach (Span span in spans)
                {
                    SpanXmlWriter writer = new SpanXmlWriter();
                    MemoryStream spanStream = new MemoryStream();
                    StreamWriter spanStreamWriter = new StreamWriter(spanStream, Encoding.UTF8);
                    _streams.Add(spanStreamWriter);

                    writer.WriteSpan(span, spanStreamWriter);

                    spanStreamWriter.Flush();
                    spanStream.Position = 0;
                    zip.AddFileStream(span.id + ".spans", "", spanStream);
                }

                // Save Reports
                IList<Report> reports = modelSpace.Ocl.Evaluate("Report.allinstances").GetAsIList<Report>();

                foreach (Report report in reports)
                {
                    ReportXmlWriter writer = new ReportXmlWriter();
                    MemoryStream reportStream = new MemoryStream();
                    StreamWriter reportStreamWriter = new StreamWriter(reportStream, Encoding.UTF8);
                    _streams.Add(reportStreamWriter);

                    writer.WriteReport(report, reportStreamWriter);

                    reportStreamWriter.Flush();
                    reportStream.Position = 0;
                    zip.AddFileStream(report.id + ".report", "", reportStream);
                }

                //Save Actions
                ActionsXmlWriter actionsWriter = new ActionsXmlWriter();
                MemoryStream actionsStream = new MemoryStream();
                StreamWriter actionsStreamWriter = new StreamWriter(actionsStream, Encoding.UTF8);
                _streams.Add(actionsStreamWriter);
                // Every action and menu group goes into a single entry rather than one entry per
                // object.
                actionsWriter.WriteActions(modelSpace.Extents.AllInstances<AbstractAction>(), modelSpace.Extents.AllInstances<MenuGroup>(), actionsStreamWriter);


                actionsStreamWriter.Flush();
                actionsStream.Position = 0;

                zip.AddFileStream("Actions.actions", "", actionsStream);

                // Save ModlrProject
                ModlrProjectXmlWriter projectwriter = new ModlrProjectXmlWriter();
                MemoryStream modlrprojectstream = new MemoryStream();
                StreamWriter modlrprojectstreamwriter = new StreamWriter(modlrprojectstream, Encoding.UTF8);

                _streams.Add(modlrprojectstreamwriter);

                projectwriter.WriteModlrProject(modelSpace, modlrprojectstreamwriter);
                modlrprojectstreamwriter.Flush();


                modlrprojectstream.Position = 0;

                zip.AddFileStream("ModlrProject.mproj", "", modlrprojectstream);


                // Save Documentation

                DocumentationXmlWriter documentationwriter = new DocumentationXmlWriter();
                MemoryStream documentationstream = new MemoryStream();
                StreamWriter documentationstreamwriter = new StreamWriter(documentationstream, Encoding.UTF8);

                _streams.Add(documentationstreamwriter);

                documentationwriter.WriteDocumentation(modelSpace, documentationstreamwriter);
                documentationstreamwriter.Flush();

                documentationstream.Position = 0;

                zip.AddFileStream("documentation.modlrdoc", "", documentationstream);

                // Writes the archive to fileName + ".zip"; the writers may only be closed after
                // this.
                zip.Save();

                foreach (StreamWriter sw in _streams)
                {
                    sw.Close();
                }

                // rename the original file
                if (File.Exists(fileName))
                {
                    // Example: "<temp>model" becomes "<temp>model.~modlr".
                    string backupname = fileName;
                    backupname = System.IO.Path.ChangeExtension(fileName, ".~modlr");
                    // File.Move throws if the destination exists, so any older backup is removed
                    // first.
                    if (File.Exists(backupname))
                        File.Delete(backupname);
                    File.Move(fileName, backupname);
                }
                // For SaveModlrFile this gives the extensionless temp name that it then reads back
                // and copies.
                File.Move(fileName + ".zip", fileName);
            }
        }

        /// <summary>
        /// Loads the contents of a .modlr file into the modelSpace, by reading the files in the associated zip archive - the modlr file.
        /// First any packages included in the modlr file is loaded, then any references are checked, external packages referenced are parsed and
        /// loaded in the modelSpace. Afterwards spans, tagextensions and diagrams are loaded onto the modelSpace and the working directory is updated.
        /// </summary>
        /// <param name="modelSpace">Model space to load the modlr file into.</param>
        /// <param name="fileName">File name.</param>
        /// <returns>Report on model consistency.</returns>
        public static ModelConsistencyResult LoadModlrFile(EcoModelLayerSpace modelSpace, string fileName)
        {
            // The archive is read whatever extension fileName has.
            using (ZipFile zip = ZipFile.Read(fileName))
            {
                // One reader is shared by referenced and own packages, and its
                // CheckModelConsistency fills the result at the end.
                Eco.ModelLayer.PackageXmlReader modelReader = new Eco.ModelLayer.PackageXmlReader(modelSpace);


                // The list is optional; an archive without it loads only its own packages.
                if (zip.EntryFileNames.Contains("referencedpackages.txt"))
                {
                    string modlrfilepath = Path.GetDirectoryName(fileName);
                    MemoryStream refpackagesListStream = new MemoryStream();
                    zip.Extract("referencedpackages.txt", refpackagesListStream);
                    refpackagesListStream.Position = 0;
                    StreamReader reader = new StreamReader(refpackagesListStream, Encoding.UTF8);


                    while (!reader.EndOfStream)
                    {
                        string refpackagepath = reader.ReadLine();
                        // Example: folder "C:\work" and line "..\lib\base.ecopkg" give
                        // "C:\lib\base.ecopkg". GetFullPath resolves the "..".
                        string fullpathtopackage = Path.GetFullPath(Path.Combine(modlrfilepath, refpackagepath));

                        // A listed file that is missing throws out of LoadModlrFile, since nothing
                        // here catches it.
                        FileStream packageStream = new FileStream(fullpathtopackage, FileMode.Open, FileAccess.Read);
                        StreamReader sr = new StreamReader(packageStream, Encoding.UTF8);
                        Eco.ModelLayer.Package refpackage = modelReader.ReadPackage(sr);


                        // Registered under the relative path as written in the list, not the
                        // resolved full path.
                        modelSpace.AddReferencedPackage(refpackagepath, refpackage);
                    }
                }

                // Read own packages
                foreach (ZipEntry entry in zip)
                {
                    // The extension is lower-cased, so ".ECOPKG" also matches. This pass reads
                    // only packages, so they are all in place before the migration and the later
                    // passes run.
                    if (Path.GetExtension(entry.FileName).ToLower() == ".ecopkg")
                    {
                        MemoryStream packageStream = new MemoryStream();
                        entry.Extract(packageStream);
                        packageStream.Position = 0;
                        StreamReader sr = new StreamReader(packageStream, Encoding.UTF8);

                        Eco.ModelLayer.Package p = modelReader.ReadPackage(sr);
                        sr.Close();
                    }
                }

                // Migrate state attribute to user class tagged values
                foreach (var sm in modelSpace.Extents.AllInstances<Eco.ModelLayer.StateMachine>())
                    sm.MigrateStateAttributeTaggedValue();

                // Read Diagrams
                foreach (ZipEntry entry in zip)
                {
                    // Second pass over all entries, dispatching on extension. Each reader is built
                    // on the same modelSpace, so diagrams and the other kinds are added to the
                    // space already holding the packages.
                    if (Path.GetExtension(entry.FileName).ToLower() == ".diag")
                    {
                        DiagramXmlReader reader = new DiagramXmlReader(modelSpace);

                        MemoryStream modlrStream = new MemoryStream();
                        entry.Extract(modlrStream);
                        modlrStream.Position = 0;
                        StreamReader sr = new StreamReader(modlrStream, Encoding.UTF8);
                        AbstractDiagram d = reader.ReadDiagram(sr);
                        sr.Close();
                    }
                    if (Path.GetExtension(entry.FileName).ToLower() == ".tagext")
                    {
                        TagExtensionXmlReader reader = new TagExtensionXmlReader(modelSpace);

                        MemoryStream modlrStream = new MemoryStream();
                        entry.Extract(modlrStream);
                        modlrStream.Position = 0;
                        StreamReader sr = new StreamReader(modlrStream, Encoding.UTF8);
                        TagExtension t = reader.ReadTagExtension(sr);
                        sr.Close();
                    }
                    if (Path.GetExtension(entry.FileName).ToLower() == ".spans")
                    {
                        SpanXmlReader reader = new SpanXmlReader(modelSpace);

                        MemoryStream modlrStream = new MemoryStream();
                        entry.Extract(modlrStream);
                        modlrStream.Position = 0;
                        StreamReader sr = new StreamReader(modlrStream, Encoding.UTF8);
                        Span s = reader.ReadTagSpan(sr);
                        sr.Close();
                    }
                    if (Path.GetExtension(entry.FileName).ToLower() == ".report")
                    {
                        ReportXmlReader reader = new ReportXmlReader(modelSpace);

                        MemoryStream modlrStream = new MemoryStream();
                        entry.Extract(modlrStream);
                        modlrStream.Position = 0;
                        StreamReader sr = new StreamReader(modlrStream, Encoding.UTF8);
                        Report r = reader.ReadTagReport(sr);
                        sr.Close();
                    }
                    // Matches the single "Actions.actions" entry written when saving.
                    if (Path.GetExtension(entry.FileName).ToLower() == ".actions")
                    {
                        ActionXmlReader reader = new ActionXmlReader(modelSpace);

                        MemoryStream modlrStream = new MemoryStream();
                        entry.Extract(modlrStream);
                        modlrStream.Position = 0;
                        StreamReader sr = new StreamReader(modlrStream, Encoding.UTF8);
                        reader.ReadActions(sr);
                        sr.Close();
                    }

                }

                // ModlrProject and Documentation
                // This should be done AFTER reading the classes
                // as documentation is stored in the object 
                // and the object is not created until after class
                // reading.
                foreach (ZipEntry entry in zip)
                {
                    // Third pass, run after packages and the other kinds have been read.
                    if (Path.GetExtension(entry.FileName).ToLower() == ".mproj".ToLower())
                    {
                        MemoryStream modlrStream = new MemoryStream();
                        entry.Extract(modlrStream);
                        modlrStream.Position = 0;
                        StreamReader sr = new StreamReader(modlrStream, Encoding.UTF8);

                        ModlrProjectXmlReader reader = new ModlrProjectXmlReader(modelSpace);
                        reader.ModlrProject(sr);
                        sr.Close();

                    }

                    if (Path.GetExtension(entry.FileName).ToLower() == ".modlrdoc")
                    {
                        MemoryStream modlrStream = new MemoryStream();
                        entry.Extract(modlrStream);
                        modlrStream.Position = 0;
                        StreamReader sr = new StreamReader(modlrStream, Encoding.UTF8);

                        DocumentationXmlReader reader = new DocumentationXmlReader(modelSpace);
                        reader.Documentation(sr);
                        sr.Close();
                    }
                }

                // Called only if every read above succeeded.
                ModlrLogic.SetLoadedFilePath(Path.GetDirectoryName(fileName));


                // Filled by the shared package reader's check and handed back to the caller.
                ModelConsistencyResult modelConsistency = new ModelConsistencyResult();
                modelReader.CheckModelConsistency(modelConsistency);
                return modelConsistency;
            }
        }
    }
}
