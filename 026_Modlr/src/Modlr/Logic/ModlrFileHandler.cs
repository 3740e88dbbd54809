/*
 * Saves the in-memory Eco model as a zip archive and reads such an archive back into a model
 * space. The archive holds one XML entry per top-level package, diagram, tag extension, span and
 * report, fixed entries for referenced package paths, actions, snippets, project settings and
 * documentation, and an optional _AssetsTK folder. Saving builds the zip under a temp name and
 * then copies it over the target, optionally from a serialized copy of the model in a
 * BackgroundWorker. Loading reads each entry kind in its own pass in a fixed order. Merging loads
 * a second file, then finds duplicates by GetMergeEqualityName keys, moves their children onto the
 * existing objects and deletes them.
 */
using System;
using System.Collections.Generic;
using Eco.Runtime.Zip;
using Eco.ModelLayer;
using System.Linq;
using Eco.ObjectRepresentation;
using System.IO;
using System.ComponentModel;
using Modlr.Logic.NoUI;
using System.Threading;
using Eco.UmlRt;
using Eco.Support;
using System.Runtime.CompilerServices;
using System.Reflection;
using System.ComponentModel.Design;
using Eco.Handles;
using System.Text;
using Encoding = System.Text.Encoding;

namespace Modlr.Logic
{
    /// <summary>
    /// Stateless static helpers, apart from _contentsofAssestsTK, which each save replaces when it
    /// reaches the asset step.
    /// </summary>
    public class ModlrFileHandler
    {
        /// <summary>
        /// fileName is the final target. The model is first zipped to a temp path named after
        /// fileName without its extension, so target C:\m\Model.modlr gives &lt;temp dir&gt;\Model,
        /// and is then copied over the target. With canSaveAsync the method returns before the file
        /// is written, and completion is reported only through the two callbacks. Without it
        /// everything runs on the calling thread. isTempFileDontRememberName keeps the target from
        /// being recorded as the loaded file. Errors are shown through
        /// UISeparator.ExceptionDialogShow, not thrown to the caller.
        /// </summary>
        public static void SaveModlrFile(EcoModelLayerSpace es, string fileName, bool isTempFileDontRememberName, bool includeReferencedPackagesFullData, bool canSaveAsync, Action doAfterSaveSuccessfullSave, Action doAfterFailedSave)
        {
            //Save needs to do all ocl work upfront before starting the zip itself
            //because the zipping can be made asynchronously

            //primary target file
            //first generate a readable temp file first
            string tempname = Path.GetTempPath() + Path.GetFileNameWithoutExtension(fileName);

            if(canSaveAsync)
            {
                //we also need a copy of the current es to do the saving with
                //because we are asynch

                //we skipundo to avoid serializing undologs

                var ms = new System.IO.MemoryStream();
                // The snapshot is taken synchronously on the caller's thread. The worker therefore
                // saves the model as it was at this call, even if the live space changes while the
                // save runs.
                es.SerializeAllSkipUndo(ms);

                var bw = new BackgroundWorker();
                // Taken from the live space before the worker starts and handed to
                // SaveModlrFileInternal. There, every top-level package of the copy whose name
                // matches a key is registered as referenced under the mapped file name.
                var dictOfRefPackages = es.GetReferencePackageNamesAndFileDict();
            

                bw.DoWork += (sender, e) =>
                {
                    try
                    {
                        // Only the TypeDictionary service is fetched from es. All model content of
                        // the copy comes from the snapshot stream.
                        var a = new ModlrExtendedModelLayer.EcoModelLayerSpace_WithDiagrams(es.GetEcoService<Eco.ModelLayer.TypeDictionary>(), null, null);

                        // Writing the snapshot left the MemoryStream positioned at its end, so it
                        // is rewound before Deserialize reads it.
                        ms.Position = 0;
                        var br = new BinaryReader(ms);
                        a.Deserialize(ms, br);

                        try
                        {
                            // Both the zip build and the copy over the target run on the worker
                            // thread, including the UISeparator.LoadingAnimation calls made inside
                            // SaveModlrFileInternal.
                            SaveModlrFileInternal(a, tempname, fileName, includeReferencedPackagesFullData, dictOfRefPackages);
                            FinishFileFromTempToDesiredAndCleanUp(fileName, tempname);
                        }
                        finally
                        {
                            //The copy is only needed for the save, get rid of it
                            a.AllowDeactivateDirty = true;
                            a.Active = false;
                            a.Dispose();
                            a = null;
                        }
                    }
                    catch(Exception ex)
                    {
                        // Exceptions are not rethrown from DoWork. They travel to
                        // RunWorkerCompleted through e.Result, where the failure callback runs.
                        // Exceptions thrown by the cleanup in the inner finally also end up here.
                        e.Result = ex;
                    }
                };
                // BackgroundWorker raises this event on the synchronization context captured by
                // RunWorkerAsync. When the save starts on the UI thread, the dialogs and callbacks
                // therefore run on that thread.
                bw.RunWorkerCompleted += (sender, e) =>
                {
                    // A DoWork that completes normally leaves e.Result null, so anything that is
                    // not an Exception is treated as success.
                    if(e.Result is Exception)
                    {
                        UISeparator.ExceptionDialogShow(e.Result as Exception);
                        if(doAfterFailedSave != null)
                            doAfterFailedSave();
                    }
                    else{
                        if (!isTempFileDontRememberName)
                            UISeparator.ModlrLogicSetLoadedFile(fileName);

                        if(doAfterSaveSuccessfullSave != null)
                            doAfterSaveSuccessfullSave();
                    }
                };

                // The caller does not wait for the worker. Because the worker only touches its
                // copy, the live space is indexed concurrently on the calling thread right after
                // this call.
                bw.RunWorkerAsync();


                //Meanwhile (while saving in background) index the full model

                UISeparator.IndexModel();
            }
            else
            {
                try
                {
                    // Passing null skips the reference re-registration in SaveModlrFileInternal,
                    // so the live space is saved with the referenced packages it already has.
                    SaveModlrFileInternal(es, tempname, fileName, includeReferencedPackagesFullData, null);
                    FinishFileFromTempToDesiredAndCleanUp(fileName, tempname);

                    // The loaded-file name and the success callback are handled only after the
                    // copy over the target succeeded. A failed save leaves the previously recorded
                    // file name in place.
                    if (!isTempFileDontRememberName)
                        UISeparator.ModlrLogicSetLoadedFile(fileName);
                    
                    if(doAfterSaveSuccessfullSave != null)
                        doAfterSaveSuccessfullSave();
                }
                catch(Exception ex)
                {
                    UISeparator.ExceptionDialogShow(ex);
                    if(doAfterFailedSave != null)
                        doAfterFailedSave();
                }
            }
        }

        /// <summary>
        /// Copies the finished temp archive byte for byte into fileName and then deletes the temp
        /// file. The target is overwritten in place rather than replaced, and is created first when
        /// it is absent. The whole archive is held in memory at once.
        /// </summary>
        private static void FinishFileFromTempToDesiredAndCleanUp(string fileName, string tempname)
        {
            if(!File.Exists(fileName))
            {
                using (File.Create(fileName))
                {
                    // Ensure the stream is disposed to release the file handle
                }
            }

            byte[] bytes;

            using (var readstream = System.IO.File.OpenRead(tempname))
            {
                bytes = new byte[readstream.Length];
                int numBytesToRead = (int)readstream.Length;
                int numBytesRead = 0;
                // Stream.Read may return fewer bytes than asked, so the loop continues until the
                // count reaches zero. If the file ends early, the rest of the array stays zero.
                // Example: a 10,000-byte file read as 4,096 + 4,096 + 1,808 bytes ends with
                // numBytesToRead at 0.
                while (numBytesToRead > 0)
                {
                    // Read may return anything from 0 to numBytesToRead.
                    int n = readstream.Read(bytes, numBytesRead, numBytesToRead);

                    // Break when the end of the file is reached.
                    if (n == 0)
                        break;

                    numBytesRead += n;
                    numBytesToRead -= n;
                }
                numBytesToRead = bytes.Length;
            }

            // Write the byte array to the other FileStream.
            using (var writestream = new System.IO.FileStream(fileName, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.ReadWrite))
            {
                // Writing from position 0 and then calling SetLength trims any longer previous
                // content. An old 10,000-byte target overwritten with 8,000 new bytes ends at
                // exactly 8,000 bytes.
                writestream.Position = 0;
                writestream.Write(bytes, 0, bytes.Length);
                writestream.SetLength(bytes.Length);
            }

            // The temp file is deleted only after the write succeeded. If an exception is thrown
            // earlier, the file stays in the temp folder.
            System.IO.File.Delete(tempname);
        }

        /// <summary>
        /// fileName is the temp path to build at. modlrFileName is the real target and is used only
        /// to make referenced package paths relative to its folder. The archive is written to
        /// fileName + ".zip" and renamed to fileName only after zip.Save(), so fileName is not
        /// touched until the archive is complete. Each XML entry is produced in its own
        /// MemoryStream and StreamWriter before the zip is saved.
        /// </summary>
        private static void SaveModlrFileInternal(EcoModelLayerSpace es, string fileName, string modlrFileName, bool includeReferencedPackagesFullData, Dictionary<string, string> dictOfRefPackages)
        {
            // The animation is switched off again in the finally below, whether the build succeeds
            // or throws.
            UISeparator.LoadingAnimation(true);
            try
            {
                using (var zip = new ZipFile(fileName + ".zip"))
                {
                    // ToArray takes a fixed list, so removing entries does not alter the
                    // collection being iterated. Any entries the ZipFile starts with are dropped,
                    // and only the entries added below end up in the archive.
                    foreach (var entry in zip.ToArray())
                        zip.RemoveEntry(entry);

                    // Closing a StreamWriter also closes the MemoryStream beneath it. Every writer
                    // is therefore kept in this list and closed only after zip.Save().
                    var streamReaders = new List<System.IO.StreamWriter>();

                    // Selects only top-level packages (those with no owning package), sorted by id
                    // so the package entries come out in the same order on every save.
                    var allpackages = es.Ocl.Evaluate("Package.allInstances->select(a|a.Package_->isempty)->orderby(id)").GetAsIList<Eco.ModelLayer.Package>();

                    //Lets finish adding referencedpackages before eg extracting sub-packages
                    if(dictOfRefPackages != null)
                    {
                        // Each map key is a package name and each value a referenced file name.
                        // Every top-level package whose Name equals a key is registered with that
                        // file name. This happens before the write loop so that
                        // IsReferencedPackage below sees these registrations.
                        foreach(var referenceKey in dictOfRefPackages)
                        {
                            foreach (var package in allpackages)
                            {
                                if(referenceKey.Key == package.Name)
                                    es.AddReferencedPackage(referenceKey.Value, package);
                            }
                        }
                    }

                    foreach (var package in allpackages)
                    {
                        // Referenced packages are skipped unless includeReferencedPackagesFullData
                        // is set. When they are included, the loader can fall back on the packaged
                        // copy if the referenced file cannot be read.
                        if (includeReferencedPackagesFullData || !es.IsReferencedPackage(package))
                        {
                            var packageWriter = new PackageXmlWriter();
                            var memstreamPackageWriter = new System.IO.MemoryStream();
                            var sw = new System.IO.StreamWriter(memstreamPackageWriter, System.Text.Encoding.UTF8);
                            streamReaders.Add(sw);
                            packageWriter.WritePackage(package, sw);
                            sw.Flush();
                            // The stream is rewound so the zip reads the written XML from its
                            // start. The entry name is "<id>.ecopkg", and the loader selects
                            // entries by this extension, so it must stay unchanged.
                            memstreamPackageWriter.Position = 0;
                            zip.AddFileStream(package.id + ".ecopkg", "", memstreamPackageWriter);
                        }
                    }

                    var memstream = new System.IO.MemoryStream();
                    var streamWriter = new System.IO.StreamWriter(memstream, System.Text.Encoding.UTF8);
                    //writeReferencedPackagFilenames
                    var fileFullPathName = Path.GetDirectoryName(Path.GetFullPath(modlrFileName));
                    // Writes one path per line; the loader reads lines until the end of this
                    // entry.
                    foreach (var refPackageFileName in es.ReferencedPackageFileNames())
                    {
                        var refPackageFileRelName = EcoSupport.MakeRelativePath(fileFullPathName, refPackageFileName);
                        streamWriter.WriteLine(refPackageFileRelName);
                    }

                    streamWriter.Flush();
                    memstream.Position = 0;
                    streamReaders.Add(streamWriter);

                    zip.AddFileStream("referencedpackages.txt", "", memstream);

                    // Diagrams are sorted by id and written to one "<Id>.diag" entry each,
                    // followed by a checksum update from the same stream.
                    var alldiagrams = es.Ocl.Evaluate("AbstractDiagram.allinstances->orderby(id)").GetAsIList<TelmeVan.AbstractDiagram>();

                    foreach( var diag in alldiagrams)
                    {
                        var memstreamdia = new System.IO.MemoryStream();
                        var sw = new System.IO.StreamWriter(memstreamdia, System.Text.Encoding.UTF8);
                        streamReaders.Add(sw);
                        var writer = new DiagramXmlWriter();
                        writer.WriteDiagram(diag, sw);

                        sw.Flush();
                        memstreamdia.Position = 0;
                        zip.AddFileStream(diag.Id + ".diag", "", memstreamdia);

                        //Update ChecksumLines so that modified things will get auto-update-restored if version towards previous version in Modlr
                        ModlrFileChecksumBase.UpdateChecksumFromStream(diag.AsIObject(), diag.Id + ".diag", memstreamdia);
                    }

                    // Tag extensions and reports are written the same way as diagrams but get no
                    // checksum update. In this method only diagrams and spans do.
                    var allTagExtensions = es.Ocl.Evaluate("TagExtension.allinstances->orderby(id)").GetAsIList<TelmeVan.TagExtension>();
                    foreach(var tagExtension in allTagExtensions)
                    {
                        var writer = new TagExtensionXmlWriter();
                        var memstreamdia = new System.IO.MemoryStream();
                        var sw = new System.IO.StreamWriter(memstreamdia, System.Text.Encoding.UTF8);
                        streamReaders.Add(sw);
                        writer.WriteTagExtension(tagExtension, sw);

                        sw.Flush();
                        memstreamdia.Position = 0;                        
                        zip.AddFileStream(tagExtension.Id + ".tagext", "", memstreamdia); 
                    }

                    var allSpans = es.Ocl.Evaluate("Span.allinstances->orderby(id)").GetAsIList<TelmeVan.Span>();
                    foreach(var span in allSpans)
                    {
                        var writer = new SpanXmlWriter();
                        var memstreamdia = new System.IO.MemoryStream();
                        var sw = new System.IO.StreamWriter(memstreamdia, System.Text.Encoding.UTF8);
                        streamReaders.Add(sw);
                        writer.WriteSpan(span, sw);

                        sw.Flush();
                        memstreamdia.Position = 0;                        
                        zip.AddFileStream(span.id + ".spans", "", memstreamdia);

                        //Update ChecksumLines so that modified Spans can reapply by auto-update.
                        ModlrFileChecksumBase.UpdateChecksumFromStream(span.AsIObject(), span.id + ".spans", memstreamdia); 
                    }

                    var allReports = es.Ocl.Evaluate("Report.allinstances->orderby(id)").GetAsIList<TelmeVan.Report>();
                    foreach(var report in allReports)
                    {
                        var writer = new ReportXmlWriter();
                        var memstreamdia = new System.IO.MemoryStream();
                        var sw = new System.IO.StreamWriter(memstreamdia, System.Text.Encoding.UTF8);
                        streamReaders.Add(sw);
                        writer.WriteReport(report, sw);

                        sw.Flush();
                        memstreamdia.Position = 0;                        
                        zip.AddFileStream(report.id + ".report", "", memstreamdia);                 
                    }

                    bool writeAlsoInOldFormat = true;
                    var actionsWriter = new ActionsXmlWriter();
                    var memstreamActions = new System.IO.MemoryStream();
                    var swa = new System.IO.StreamWriter(memstreamActions, System.Text.Encoding.UTF8);
                    streamReaders.Add(swa);
                    // Actions are ordered by id. Menu groups, symbols, access groups and every
                    // StylesInModel instance go into the same single Actions.actions entry.
                    var allActions = es.Ocl.Evaluate("AbstractAction.allInstances->orderby(a|a.id)").GetAsIList<TelmeVan.AbstractAction>();
                    actionsWriter.WriteActions(allActions, es.Extents.AllInstances<TelmeVan.MenuGroup>(),
                                                        es.Extents.AllInstances<TelmeVan.Symbol>(),
                                                        es.Extents.AllInstances<TelmeVan.AccessGroup>(),
                                                        es.Ocl.Evaluate("StylesInModel.allinstances").GetAsIList<TelmeVan.StylesInModel>(), swa);

                    swa.Flush();
                    memstreamActions.Position = 0;              
                    zip.AddFileStream("Actions.actions", "", memstreamActions);   
                    
                    bool writeAlsoInSnippetFormat = true;
                    // Snippets use the same writer type as actions but a separate
                    // Snippets.snippets entry. The loader reads both entries with one
                    // ActionXmlReader.
                    var snippetsWriter = new ActionsXmlWriter();
                    var memstreamSnippets = new System.IO.MemoryStream();
                    var swc = new System.IO.StreamWriter(memstreamSnippets, System.Text.Encoding.UTF8); 
                    streamReaders.Add(swc);
                    var allSnippets = es.Ocl.Evaluate("Snippet.allInstances->orderby(a|a.id)").GetAsIList<TelmeVan.Snippet>();
                    snippetsWriter.WriteSnippets(allSnippets, swc);

                    swc.Flush();
                    memstreamSnippets.Position = 0;              
                    zip.AddFileStream("Snippets.snippets", "", memstreamSnippets);
                    
                    //writing ModlrProject settings
                    bool writeAlsoInModlrProjFormat = true;
                    var modlrProjectWriter = new ModlrProjectXmlWriter();
                    var memstreamModlrProject = new System.IO.MemoryStream();
                    var swd = new System.IO.StreamWriter(memstreamModlrProject, System.Text.Encoding.UTF8);
                    streamReaders.Add(swd);
                    // Project settings are taken from the whole space rather than from individual
                    // objects, and are written to a single fixed entry.
                    modlrProjectWriter.WriteModlrProject(es, swd);

                    swd.Flush();
                    memstreamModlrProject.Position = 0;              
                    zip.AddFileStream("ModlrProject.mproj", "", memstreamModlrProject);


                    //writing Documentation storage
                    var documentationWriter = new DocumentationXmlWriter();
                    var memstreamDocumentation = new System.IO.MemoryStream();
                    var swe = new System.IO.StreamWriter(memstreamDocumentation, System.Text.Encoding.UTF8);
                    streamReaders.Add(swe);
                    // Documentation is likewise written from the whole space into one fixed entry,
                    // read back by DocumentationXmlReader.
                    documentationWriter.WriteDocumentation(es, swe);

                    swe.Flush();
                    memstreamDocumentation.Position = 0;              
                    zip.AddFileStream("documentation.modlrdoc", "", memstreamDocumentation);


                    //This is where AssetsTK get into the Modlr save process
                    AddTurnkeyAssetsToZipIfFound(zip);

                    //All done, save/close file
                    zip.Save();

                    // Safe to close now: zip.Save() above was the last step that reads the memory
                    // streams.
                    foreach(var sw in streamReaders)
                        sw.Close();

                    //now finish and be really quick changing the name of the file to it's final name
                    //first making sure that if there is a existing file with that name that it is saved to .~modlr

                    if(File.Exists(fileName))
                    {
                        // A file left at the temp path by an earlier save is not overwritten but
                        // moved to the same path with extension .~modlr, replacing any older
                        // .~modlr. Because the temp name has no extension, ChangeExtension appends
                        // one: <temp>\Model becomes <temp>\Model.~modlr.
                        string extToDeleteOrShift = fileName;
                        extToDeleteOrShift = Path.ChangeExtension(extToDeleteOrShift, ".~modlr");

                        if(File.Exists(extToDeleteOrShift))
                        {
                            File.Delete(extToDeleteOrShift);
                        }

                        File.Move(fileName, extToDeleteOrShift);
                    }
                    // Renaming the .zip to the bare temp name is the last step here.
                    // FinishFileFromTempToDesiredAndCleanUp then copies that file to the target.
                    File.Move(fileName + ".zip", fileName);
                }
            }
            finally{
                UISeparator.LoadingAnimation(false);

            }
        }

        /// <summary>
        /// The result is derived from the loaded file, not from any save target. Example: loaded
        /// file C:\m\Model.modlr gives C:\m\Model_AssetsTK with withPath and Model_AssetsTK
        /// without. With no loaded file, both forms return an empty string.
        /// </summary>
        public static string GetCurrentAssetsTKPath(bool withPath)
        {
            string fileName = UISeparator.ModlrLogicGetLoadedFile();
            if(!string.IsNullOrEmpty(fileName))
            {
                var modulnameWithoutExt = System.IO.Path.GetFileNameWithoutExtension(fileName);
                if(withPath)
                {
                    var path = System.IO.Path.GetDirectoryName(fileName);

                    return path + System.IO.Path.DirectorySeparatorChar + modulnameWithoutExt + "_AssetsTK";
                }
                else
                {
                    return modulnameWithoutExt + "_AssetsTK";
                }
            }
            return "";
        }

        /// <summary>
        /// Replaced by a new StringBuilder on each save. A reference obtained earlier keeps the
        /// listing from the save before.
        /// </summary>
        private static StringBuilder _contentsofAssestsTK = new StringBuilder();

        /// <summary>
        /// Returns the builder itself, not a copy. It is empty until a save finds an _AssetsTK
        /// folder, and is emptied again by a later save that finds none.
        /// </summary>
        public static StringBuilder GetLatestKnownContentOfAssetsTK()
        {
            return _contentsofAssestsTK;
        }

        /// <summary>
        /// Uses the folder of the loaded file, so saving under another name still packs the assets
        /// of the currently loaded file. When the folder exists, DLLs are first refreshed into it,
        /// then listed, and then added under the folder's bare name, such as Model_AssetsTK. The
        /// listing and the archive therefore both include the refreshed DLLs.
        /// </summary>
        private static void AddTurnkeyAssetsToZipIfFound(ZipFile zip)
        {
            string fileName = UISeparator.ModlrLogicGetLoadedFile();
            // Reset before any check, so a save without a loaded file or without an assets folder
            // leaves an empty listing.
            _contentsofAssestsTK = new StringBuilder();
            if(!string.IsNullOrEmpty(fileName))
            {
                var path = System.IO.Path.GetDirectoryName(fileName);

                string modulnameWithAssetsTK = GetCurrentAssetsTKPath(false);
                string assetsTKPath = GetCurrentAssetsTKPath(true);



                if (System.IO.Directory.Exists(assetsTKPath))
                {
                    //lets look for a code directory to copy newly built assemblies from
                    var assemblysrc = path + System.IO.Path.DirectorySeparatorChar + @"bin" + System.IO.Path.DirectorySeparatorChar + @"debug";

                    // Falls back to bin\debug one level above the model's folder. If neither
                    // folder exists, UpdateAssetsTKWithAssembliesIfAvailable does nothing.
                    if(!System.IO.Directory.Exists(assemblysrc))
                    {
                        assemblysrc =   path + System.IO.Path.DirectorySeparatorChar + @".." + System.IO.Path.DirectorySeparatorChar + @"bin" + System.IO.Path.DirectorySeparatorChar + @"debug";
                    }

                    UpdateAssetsTKWithAssembliesIfAvailable( assemblysrc, assetsTKPath);


                    CollectInfoOnWhatAssetsTKWillContain(assetsTKPath, assetsTKPath, _contentsofAssestsTK);

                    zip.AddDirectory(assetsTKPath, modulnameWithAssetsTK);
                }
            }
        }

        /// <summary>
        /// Collects relative file paths from files found in assets zip 
        /// </summary>
        /// <param name="originalroot">The root the collected paths are made relative to</param>
        /// <param name="path">The directory to collect from</param>
        /// <param name="contentsofAssestsTK">Receives one line per file</param>
        private static void CollectInfoOnWhatAssetsTKWillContain(string originalroot, string path, StringBuilder contentsofAssestsTK)
        {
            // The files of a folder are listed before its subfolders are visited, depth first. The
            // relative path is made by removing the root text, so each line keeps the leading
            // separator. Root C:\m\Model_AssetsTK and file C:\m\Model_AssetsTK\img\a.png give
            // \img\a.png.
            foreach (string name in System.IO.Directory.EnumerateFiles(path))
            {
               string filePathRelativeToOriginalRoot= name.Replace(originalroot, "");
               contentsofAssestsTK.AppendLine(filePathRelativeToOriginalRoot);
            }

            foreach (string name in System.IO.Directory.EnumerateDirectories(path))
            {
               CollectInfoOnWhatAssetsTKWillContain(originalroot, name, contentsofAssestsTK);
            }
        }

        /// <summary>
        /// Rebuilds the ModelCodeAssemblies subfolder of the assets folder from the DLLs found
        /// anywhere under pathToStartLookingForCode. DLLs that disappeared from the build output
        /// therefore disappear here too. Nothing happens when the source folder does not exist.
        /// </summary>
        private static void UpdateAssetsTKWithAssembliesIfAvailable(string pathToStartLookingForCode, string fullpathToAssetsTK)
        {
            if (System.IO.Directory.Exists(pathToStartLookingForCode))
            {
                //create directory
                var codaasmdir = fullpathToAssetsTK +System.IO.Path.DirectorySeparatorChar+ @"ModelCodeAssemblies";
                // The old folder is deleted recursively and recreated rather than merged into.
                if(System.IO.Directory.Exists(codaasmdir))
                    System.IO.Directory.Delete(codaasmdir, true);

                System.IO.Directory.CreateDirectory(codaasmdir);

                var files = System.IO.Directory.GetFiles(pathToStartLookingForCode, "*.dll",System.IO.SearchOption.AllDirectories );
                foreach (var item in files)
                {
                    // Paths containing \ref\ or \runtimes\ are skipped. The comparisons use
                    // lowercase text, so case does not matter, but only backslash-separated paths
                    // match these filters.
                    if (item.ToLower().EndsWith(@".dll") && !item.ToLower().Contains(@"\ref\") && !item.ToLower().Contains(@"\runtimes\"))
                    {
                        //it is a dll
                        var filename = System.IO.Path.GetFileName(item);

                        // File names starting with eco., system.data.sqlserver or the third prefix
                        // listed are skipped, in any letter case.
                        if (!filename.ToLower().StartsWith("eco.") && 
                            !filename.ToLower().StartsWith("system.data.sqlserver") &&
                            !filename.ToLower().StartsWith("norviren.") //NorviRen handles already included as part of Modlr distribution.
                            )
                        {
                            // Assemblies whose full name contains the listed public key token are
                            // skipped. GetAssemblyName throws for files that are not managed
                            // assemblies, and the empty catch lets such DLLs through to the copy.
                            try{
                                var assName = AssemblyName.GetAssemblyName(item);
                                if (assName.FullName.Contains("PublicKeyToken=46a833be9e90de8c"))
                                {
                                    continue;
                                }
                            }catch{}

                            // Copied flat into ModelCodeAssemblies with overwrite. Two DLLs with
                            // the same file name in different subfolders end up as one file: the
                            // one GetFiles returned last.
                            System.IO.File.Copy(item, codaasmdir + System.IO.Path.DirectorySeparatorChar+ filename, true);
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Extracts the archive's _AssetsTK folder next to fileName, so C:\m\Model.modlr gives
        /// C:\m\Model_AssetsTK, and returns a text log of the steps taken. assetstkfolder receives
        /// the folder actually used, or stays empty when the archive has no _AssetsTK directory
        /// entry. Failures are rethrown as an Exception whose message carries the last step marker
        /// and the log.
        /// </summary>
        public static string ExtractTKAssetsFromZip(ZipFile zip, string fileName, string pathforscratchfiles, out string assetstkfolder, string donotaskJustMergeToThisAssetsTkFolderIfSet)
        {
            var encounteredassetstkdir = false;
            var assetstkdirname = "";
            var tempdir = "";
            var assetstkname = System.IO.Path.GetFileNameWithoutExtension(fileName) +"_AssetsTK";
            var targetdir = System.IO.Path.GetDirectoryName(fileName) + System.IO.Path.DirectorySeparatorChar + assetstkname;
            assetstkfolder = "";
            bool doDialog = true;
            bool doMoving = false;
            var extractlog = new StringBuilder(1000);


            // A non-empty merge folder replaces the default target, suppresses the replace dialog
            // and forces extraction even when the folder already exists.
            if(!string.IsNullOrEmpty(donotaskJustMergeToThisAssetsTkFolderIfSet))
            {
                targetdir = donotaskJustMergeToThisAssetsTkFolderIfSet;
                doDialog = false;   
                doMoving = true;
            }

            // Only outside merge mode is the user asked about an existing folder. Declining
            // returns at once with the existing folder as assetstkfolder and nothing extracted.
            if (System.IO.Directory.Exists(targetdir))
            {
                if(doDialog)
                {
                    if (UISeparator.IsItOkToReplaceExistingAssetsTKFile(targetdir))
                    {
                        extractlog.AppendLine("Deleting target directory " + targetdir);
                        System.IO.Directory.Delete(targetdir, true);
                    }
                    else
                    {
                        extractlog.AppendLine("User abort, no replacement");
                        assetstkfolder = targetdir; 
                        return extractlog.ToString();
                    }
                }
            }

            // Proceeds when the target is absent, either because it never existed or because it
            // was just deleted, or in merge mode.
            if (!System.IO.Directory.Exists(targetdir) || doMoving)
            {
                // deferrinfo holds the marker of the last step reached and is placed in every
                // exception message, so a failure can be located within this sequence.
                var deferrinfo = "ex001";
                //entries to find and extract
                //1. folder *_AssetsTK
                //2. all files beneath it
                try
                {
                    foreach (ZipEntry e in zip)
                    {
                        extractlog.AppendLine("Entry in zip, FileName " + e.FileName);
                        e.DoNotThrowOnCRCError = true;

                        // Only entries whose path contains _AssetsTK/ are considered. Entries met
                        // before the first such directory entry are logged but not extracted,
                        // because no staging folder exists yet.
                        if (e.FileName.Contains("_AssetsTK/"))
                        {
                            if (e.IsDirectory)
                            {
                                if (!encounteredassetstkdir)
                                {
                                    encounteredassetstkdir = true;
                                    // Removing every / turns the directory entry Model_AssetsTK/
                                    // into Model_AssetsTK, the folder name the extraction creates
                                    // inside the staging area. Only the first directory entry is
                                    // used for this.
                                    assetstkdirname = e.FileName.Replace("/", "");
                                    // The staging folder gets a fresh unique name under
                                    // pathforscratchfiles, taken from the base name of a new temp
                                    // file. Because the name is simply appended,
                                    // pathforscratchfiles needs a trailing separator, as
                                    // Path.GetTempPath() provides.
                                    tempdir = pathforscratchfiles + System.IO.Path.GetFileNameWithoutExtension(System.IO.Path.GetTempFileName());
                                }
                            }
                            extractlog.AppendLine("temptargetdir " + tempdir);

                            if (encounteredassetstkdir)
                            {
                                //extract content in temp staging area, to be moved to final destination after zip has been processed

                                deferrinfo = "ex002";
                                extractlog.AppendLine(deferrinfo + ": creating directory for " +tempdir);

                                System.IO.Directory.CreateDirectory(tempdir);

                                deferrinfo = "ex003";
                                extractlog.AppendLine(deferrinfo + ": Extracting " + e.FileName);

                                // Extraction keeps the entry's path and overwrites existing files,
                                // so content lands at <staging>\Model_AssetsTK\...
                                e.Extract(tempdir, true);

                                deferrinfo = "ex004";
                                extractlog.AppendLine(deferrinfo + ": Extracted "+ e.FileName);
                            }

                        }

                    }

                    if (encounteredassetstkdir)
                    {
                        //now move from staging area
                        deferrinfo = "ex005";
                        assetstkfolder = targetdir;

                        extractlog.AppendLine(deferrinfo + ": assetstkfolder: "+ assetstkfolder);

                        var moveFrom = tempdir + System.IO.Path.DirectorySeparatorChar + assetstkdirname;

                        extractlog.AppendLine(deferrinfo + ": moveFrom: " + moveFrom);

                        // Three attempts are made in turn: a plain move with retries, then
                        // copy-and-delete, then a plain move to the target name with _alt1
                        // appended. In merge mode the target exists and Directory.Move throws for
                        // an existing destination. After five failed tries, the copy-and-delete
                        // path merges the files in, overwriting same-named ones.
                        var didMove = StubbornMove(moveFrom, assetstkfolder, ref deferrinfo);
                        if(!didMove)
                        {
                            extractlog.AppendLine(deferrinfo + ": StubbornMove not Successfull");

                            didMove = MoveByCopyAndDelete(moveFrom, assetstkfolder, ref deferrinfo);
                        }
                        if(!didMove)
                        {
                            extractlog.AppendLine(deferrinfo + ": Still not Successfull");

                            deferrinfo += "_exTryingAltPos";
                            // The alternative folder is what assetstkfolder reports, so callers
                            // see where the assets actually went. An existing _alt1 folder is
                            // deleted first.
                            assetstkfolder = targetdir + @"_alt1";

                            if(System.IO.Directory.Exists(assetstkfolder))
                            {
                                deferrinfo += "_DelAltPos";
                                extractlog.AppendLine(deferrinfo??"");
                                System.IO.Directory.Delete(assetstkfolder, true);

                            }

                            deferrinfo += "_Move2AltPos";
                            extractlog.AppendLine(deferrinfo + ": StubbornMove again");

                            didMove = StubbornMove(moveFrom, assetstkfolder, ref deferrinfo);

                            deferrinfo += "_Move2Ok";
                            extractlog.AppendLine(deferrinfo + ": StubbornMove done");

                        }

                        deferrinfo += "ex006";
                        extractlog.AppendLine(deferrinfo + ": deleting temptargetdir");

                        // The staging folder is removed in every outcome that gets this far,
                        // before a failed move is reported.
                        System.IO.Directory.Delete(tempdir, true);

                        deferrinfo += "ex007";
                        extractlog.AppendLine(deferrinfo + ": deleted temptargetdir");

                        if (!didMove)
                        {
                            // This throw is inside the try, so it reaches the caller wrapped once
                            // more by the catch below.
                            throw new Exception("Move dir problem:" + deferrinfo +" Log: "+extractlog.ToString());
                        }
                    }
                }
                catch(Exception ex)
                {
                    // Only the message of the original exception is kept, together with the marker
                    // and the log.
                    throw new Exception("Extract zip problem:" + deferrinfo +" Log: "+extractlog.ToString() +" "+ex.Message);

                }

            }
            return extractlog.ToString();
        }

        /// <summary>
        /// Tries Directory.Move up to five times with a 500 ms pause after each failure, so about
        /// 2.5 s at most, and returns whether any try succeeded. Each failure appends t plus the
        /// remaining count to extraerrinfo, so five failures add t5t4t3t2t1.
        /// </summary>
        static bool StubbornMove(string moveFrom, string targetdir, ref string extraerrinfo)
{
            int retry = 5;
            bool didMove = false;
            while (retry > 0)
            {
                try
                {
                    System.IO.Directory.Move(moveFrom, targetdir);
                    retry = 0;
                    didMove = true;
                }
                catch
                {
                    System.Threading.Thread.Sleep(500);
                    extraerrinfo = extraerrinfo + "t" + retry.ToString();
                    retry -= 1;
                }
            }
            return didMove;
        }

    /// <summary>
    /// Recreates the source folder tree under the destination, copies every file with overwrite,
    /// then deletes the source. Destination paths are formed by replacing the source prefix in each
    /// path string. Returns true after finishing; a failure surfaces as an exception to the caller,
    /// not as false.
    /// </summary>
    static bool MoveByCopyAndDelete(string SourcePath, string DestinationPath, ref string extraerrinfo) {

            //Now Create all of the directories
            foreach (string dirPath in Directory.GetDirectories(SourcePath, "*",
                SearchOption.AllDirectories))
                Directory.CreateDirectory(dirPath.Replace(SourcePath, DestinationPath));

            //Copy all the files & Replaces any files with the same name
            foreach (string newPath in Directory.GetFiles(SourcePath, "*.*",
                SearchOption.AllDirectories))
                File.Copy(newPath, newPath.Replace(SourcePath, DestinationPath), true);

        // The source is removed only after every copy has succeeded.
        System.IO.Directory.Delete(SourcePath, true);

            return true;
              
        }




        /// <summary>
        /// Reading from a stream passes an empty file name. This skips referencedpackages.txt and
        /// asset extraction, and no loaded file is recorded.
        /// </summary>
        public static ModelConsistencyResult LoadModlrFile(EcoModelLayerSpace es, System.IO.Stream zipstream, bool tolerateUnknownClassesInFile, bool performindex, string donotaskJustMergeToThisAssetsTkFolderIfSet)
        {
            using(var zip = ZipFile.Read(zipstream))
            {
                string assetstkfolder;
                return LoadModlrFile(es, zip, "", tolerateUnknownClassesInFile, out assetstkfolder, performindex, donotaskJustMergeToThisAssetsTkFolderIfSet);
            }
        }

        /// <summary>
        /// Same as the next overload, but the assets folder it reports is discarded.
        /// </summary>
        public static ModelConsistencyResult LoadModlrFile(EcoModelLayerSpace es, string fileName, bool tolerateUnknownClassesInFile, bool performindex, string donotaskJustMergeToThisAssetsTkFolderIfSet)
        {
            string assetstkfolder;
            return LoadModlrFile( es,  fileName,  tolerateUnknownClassesInFile, out assetstkfolder, performindex, donotaskJustMergeToThisAssetsTkFolderIfSet);
        }

        public static ModelConsistencyResult LoadModlrFile(EcoModelLayerSpace es, string fileName, bool tolerateUnknownClassesInFile, out string assetstkfolder, bool performindex, string donotaskJustMergeToThisAssetsTkFolderIfSet)
        {
            using(var zip = ZipFile.Read(fileName))
            {
                return LoadModlrFile(es, zip, fileName, tolerateUnknownClassesInFile, out assetstkfolder, performindex, donotaskJustMergeToThisAssetsTkFolderIfSet);
            }
        }

        /// <summary>
        /// Same as the main overload with indexing turned on after the load.
        /// </summary>
        public static ModelConsistencyResult LoadModlrFile(EcoModelLayerSpace es, Eco.Runtime.Zip.ZipFile zip, string fileName, bool tolerateUnknownClassesInFile, out string assetstkfolder, string donotaskJustMergeToThisAssetsTkFolderIfSet)
        {
            return LoadModlrFile( es,  zip,  fileName,  tolerateUnknownClassesInFile, out assetstkfolder, true, donotaskJustMergeToThisAssetsTkFolderIfSet);
        }

        /// <summary>
        /// Reads all entry kinds into es in a fixed order: referenced package files, packaged
        /// .ecopkg entries, diagrams, tag extensions, spans, reports, actions and snippets, project
        /// settings and documentation. Each kind gets its own full pass over the archive, so the
        /// entry order inside the zip does not matter. All readers share one
        /// KnownAndNewModlrFileReaderTracker, from which the returned ModelConsistencyResult is
        /// built. SkipMemberChecks stays on for the whole load and is reset in finally, even on
        /// failure.
        /// </summary>
        public static ModelConsistencyResult LoadModlrFile(EcoModelLayerSpace es, Eco.Runtime.Zip.ZipFile zip, string fileName, bool tolerateUnknownClassesInFile, out string assetstkfolder, bool performIndex, string donotaskJustMergeToThisAssetsTkFolderIfSet)
        {
            assetstkfolder = "";
            es.SkipMemberChecks = true;

            try{

                UISeparator.LoadingAnimation(true);


                var pr = new KnownAndNewModlrFileReaderTracker();
                var packageReader = new PackageXmlReader(es, tolerateUnknownClassesInFile, pr);

                // storage for referenced package names that failed to read, they may be included as packages in the zip
                var _readerrorPackageNames = new List<string>();


                // Paths in referencedpackages.txt are relative to the folder of fileName. For
                // C:\proj\app\Model.modlr, the line ..\shared\Global.ecopkg resolves through
                // Path.Combine and GetFullPath to C:\proj\shared\Global.ecopkg.
                if(zip.EntryFileNames.Contains("referencedpackages.txt") && fileName != "")
                {
                    //read these ones first,

                    var readername = System.IO.Path.GetDirectoryName(fileName);
                    var w = new System.IO.MemoryStream();
                    zip.Extract("referencedpackages.txt", w);
                    w.Position = 0;
                    var sw = new StreamReader(w, Encoding.UTF8);

                    while(!sw.EndOfStream)
                    {
                        var refPackPath = sw.ReadLine();

                        var referencedPackageFileFullPath = System.IO.Path.GetFullPath(Path.Combine(readername, refPackPath));

                        // Any failure to open or parse a referenced file is swallowed and its path
                        // recorded. The path stored and registered is the relative one from the
                        // text, not the full path.
                        try
                        {                        
                            var fs = new FileStream(referencedPackageFileFullPath, System.IO.FileMode.Open, FileAccess.Read);
                            var rw = new StreamReader(fs, Encoding.UTF8);

                            var pack = packageReader.ReadPackage(rw);
                            es.AddReferencedPackage(refPackPath, pack);
                        }
                        catch{
                            //We need to know about these ones later, as they might have been included as actual packages in the zip
                            _readerrorPackageNames.Add(refPackPath);
                        }
                    }
                }

                foreach (var e in zip)
                {
                    e.DoNotThrowOnCRCError = true;

                    if(System.IO.Path.GetExtension(e.FileName).ToLower() == ".ecopkg")
                    {
                        var w = new System.IO.MemoryStream();
                        e.Extract(w);
                        w.Position = 0;
                        var sw = new StreamReader(w, Encoding.UTF8);

                        var pack = packageReader.ReadPackage(sw);

                        // A failed reference is satisfied by a packaged .ecopkg whose package Name
                        // equals the referenced file's base name, ignoring case. A failed
                        // ..\shared\Global.ecopkg matches a package named global. ToArray allows
                        // removing from the list inside the loop.
                        foreach (var item in _readerrorPackageNames.ToArray())
                        {
                            //ReferencedPackage with name Global and as filename "Global.ecopkg"
                            if (System.IO.Path.GetFileNameWithoutExtension(item).ToLower() == pack.Name.ToLower())
                            {
                                //This package has the name of a referenced package that failed to read,
                                //so it is registered as that referenced package instead
                                _readerrorPackageNames.Remove(item);

                                es.AddReferencedPackage(item, pack);
                            }
                            
                        }
                        sw.Close();
                    }
                }

                // Every path still unmatched after all packages are read is reported once, and the
                // load continues without it.
                foreach (var err in _readerrorPackageNames)                
                {
                    UISeparator.MessageBoxShow("Unable to read package " + err + ". Skipping.\r\n\r\n");
                }

                // Runs after all packages are read and before the diagrams, on every state machine
                // in the space, including ones present before the load.
                foreach (var sm in es.Extents.AllInstances<StateMachine>())
                    sm.MigrateStateAttributeTaggedValue();

                var diagramreader = new DiagramXmlReader(es, tolerateUnknownClassesInFile, pr);

                foreach (var e in zip)
                {
                    e.DoNotThrowOnCRCError = true;

                    if(System.IO.Path.GetExtension(e.FileName).ToLower() == ".diag")
                    {
                        var w = new System.IO.MemoryStream();
                        e.Extract(w);
                        w.Position = 0;
                        var sw = new StreamReader(w, Encoding.UTF8);

                        var diag = diagramreader.ReadDiagram(sw);
                        //Update ChecksumLines so that modified things will get auto-update-restored if version towards previous version in Modlr
                        if(diag != null)
                            ModlrFileChecksumBase.MaintainChecksum(diag.AsIObject(), e.FileName, sw);

                        sw.Close();
                    }
                }

                var tagExtensionreader = new TagExtensionXmlReader(es, tolerateUnknownClassesInFile, pr);

                foreach (var e in zip)
                {
                    if(System.IO.Path.GetExtension(e.FileName).ToLower() == ".tagext")
                    {
                        var w = new System.IO.MemoryStream();
                        e.Extract(w);
                        w.Position = 0;
                        var sw = new StreamReader(w, Encoding.UTF8);

                        var tagExtension = tagExtensionreader.ReadTagExtension(sw);
                        sw.Close();
                    }
                }

                var spanreader = new SpanXmlReader(es, tolerateUnknownClassesInFile, pr);

                foreach (var e in zip)
                {
                    if(System.IO.Path.GetExtension(e.FileName).ToLower() == ".spans")
                    {
                        var w = new System.IO.MemoryStream();
                        e.Extract(w);
                        w.Position = 0;
                        var sw = new StreamReader(w, Encoding.UTF8);

                        var span = spanreader.ReadTagSpan(sw);
                        // A span read with both id and Name empty is deleted straight away.
                        if (span != null && string.IsNullOrEmpty(span.id)  && string.IsNullOrEmpty(span.Name))
                        {
                            //This span is not valid
                            span.AsIObject().Delete();
                        }

                        //Update ChecksumLines so that modified Spans can reapply by auto-update.
                        ModlrFileChecksumBase.MaintainChecksum(span.AsIObject(), e.FileName, sw);

                        sw.Close();
                    }
                }

                var reportreader = new ReportXmlReader(es, tolerateUnknownClassesInFile, pr);

                foreach (var e in zip)
                {
                    if(System.IO.Path.GetExtension(e.FileName).ToLower() == ".report")
                    {
                        var w = new System.IO.MemoryStream();
                        e.Extract(w);
                        w.Position = 0;
                        var sw = new StreamReader(w, Encoding.UTF8);

                        var tagReport = reportreader.ReadTagReport(sw);
                        sw.Close();
                    }
                }


                //read .actions
                ActionXmlReader actionreader = new ActionXmlReader(es, tolerateUnknownClassesInFile, pr);
                
                foreach (var e in zip)
                {
                    if(System.IO.Path.GetExtension(e.FileName).ToLower() == ".actions")
                    {
                        var w = new System.IO.MemoryStream();
                        e.Extract(w);
                        w.Position = 0;
                        var sw = new StreamReader(w, Encoding.UTF8);

                        actionreader.ReadActions(sw);
                        sw.Close();
                    }
                    // Actions and snippets are read in the same pass by the same reader.
                    if(System.IO.Path.GetExtension(e.FileName).ToLower() == ".snippets")
                    {
                        var w = new System.IO.MemoryStream();
                        e.Extract(w);
                        w.Position = 0;
                        var sw = new StreamReader(w, Encoding.UTF8);

                        actionreader.ReadSnippets(sw);
                        sw.Close();
                    }
                }


                //read .mproj
                ModlrProjectXmlReader modlrprojreader = new ModlrProjectXmlReader(es, tolerateUnknownClassesInFile, pr);
                
                foreach (var e in zip)
                {
                    e.DoNotThrowOnCRCError = true;

                    if(System.IO.Path.GetExtension(e.FileName).ToLower() == ".mproj".ToLower())
                    {
                        var w = new System.IO.MemoryStream();
                        e.Extract(w);
                        w.Position = 0;
                        var sw = new StreamReader(w, Encoding.UTF8);

                        modlrprojreader.ModlrProject(sw);
                        sw.Close();
                    }
                }


                //read .modlrdoc
                DocumentationXmlReader documentationreader = new DocumentationXmlReader(es, tolerateUnknownClassesInFile, pr);
                
                foreach (var e in zip)
                {
                    if(System.IO.Path.GetExtension(e.FileName).ToLower() == ".modlrdoc")
                    {
                        var w = new System.IO.MemoryStream();
                        e.Extract(w);
                        w.Position = 0;
                        var sw = new StreamReader(w, Encoding.UTF8);

                        documentationreader.Documentation(sw);
                        sw.Close();
                    }
                }

                if (fileName != "")
                {
                    // Assets are extracted through scratch space in the system temp folder. The
                    // loaded-file name is recorded only outside merge mode, so merging leaves the
                    // current file name unchanged.
                    ExtractTKAssetsFromZip(zip, fileName, System.IO.Path.GetTempPath(), out assetstkfolder, donotaskJustMergeToThisAssetsTkFolderIfSet);
                    if (string.IsNullOrEmpty(donotaskJustMergeToThisAssetsTkFolderIfSet))
                        UISeparator.ModlrLogicSetLoadedFile(fileName);
                }
                var result = new ModelConsistencyResult( pr);
                // Consistency is checked after everything has been read, so the result covers all
                // entry kinds.
                packageReader.CheckModelConsistency(result);

                return result;
            }
            finally{
                // Reset in finally so a failed load does not leave member checks switched off.
                // Indexing runs even after a failure when performIndex is set.
                es.SkipMemberChecks = false;
                UISeparator.LoadingAnimation(false);
                if(performIndex)
                    UISeparator.IndexModel();
            }
        }

        /// <summary>
        /// Reads a standalone snippets file into es with unknown classes tolerated. The tracker
        /// exists only for the reader, and its results are not returned.
        /// </summary>
        public static void LoadSnippetFile(EcoModelLayerSpace es, string fileName)
        {
            var pr = new KnownAndNewModlrFileReaderTracker();

            //read .actions
            ActionXmlReader actionreader = new ActionXmlReader(es, true, pr);
            

            var sr = new System.IO.StreamReader(fileName, Encoding.UTF8);

            actionreader.ReadSnippets(sr);

            sr.Close();

        }

        /// <summary>
        /// Writes all snippets, ordered by id, as UTF-8 XML and then closes the caller's stream, so
        /// the caller must not use the stream afterwards.
        /// </summary>
        public static void SaveSnippetFile(EcoModelLayerSpace es, System.IO.Stream stream)
        {
            ActionsXmlWriter snippetsWriter = new ActionsXmlWriter();
            var snsw = new System.IO.StreamWriter(stream, System.Text.Encoding.UTF8);
            var allSnippets = es.Ocl.Evaluate("Snippet.allInstances->orderby(a|a.id)").GetAsIList<TelmeVan.Snippet>();
            snippetsWriter.WriteSnippets(allSnippets, snsw);

            snsw.Flush();
            stream.Close();
        }

        /// <summary>
        /// Combines a .eco model file with the current state of the model in memory 
        /// </summary>
        /// <param name="es">The model in memory that will be extended with the content of the .eco file</param>
        public static void MergeModlrFileAndCleanForEcoMdl(EcoModelLayerSpace es, string fileName)
        {
            // Passing false makes the merge read the file through EcoMdlHandlerBase instead of as
            // a zip archive.
            MergeModlrFileAndCleanInternal(es, fileName, false);
        }


        /// <summary>
        /// Combines a .modlr model file with the current state of the model in memory 
        /// </summary>
        /// <param name="es">The model in memory that will be extended with the content of the .modlr file</param>
        public static void MergeModlrFileAndClean(EcoModelLayerSpace es, string fileName)
        {
            MergeModlrFileAndCleanInternal(es, fileName, true);
        }
        /// <summary>
        /// Combines a .modlr/.eco model file with the current state of the model in memory 
        /// </summary>
        /// <param name="es">The model in memory that will be extended with the content of the file</param>
        internal static void MergeModlrFileAndCleanInternal(EcoModelLayerSpace es, string fileName, bool modlr)
        {
            // Loads a .modlr file (modlr true) or an .eco file into es on top of the current
            // model, then reconciles. New objects whose GetMergeEqualityName key equals that of a
            // pre-existing object count as duplicates; where applicable their children move to the
            // existing object, and the duplicates are deleted. New objects with unmatched keys
            // stay. The style singleton's collections are saved and restored around the load.
            // Indexing runs once at the end.
            UISeparator.LoadingAnimation(true);
            try{
                //first use the ocl to get the current styles singleton
                es.ActionLanguage.Evaluate("StylesInModel.oclSingleton.EnsureStyleTargets");
                // Style targets are ensured on the singleton before its collections are copied out
                // below.
                var myStylesInModel = es.Ocl.Evaluate("StylesInModel.oclSingleton").GetValue<TelmeVan.StylesInModel>();


                //first collect some of this singleton into accompanying lists, because they will disapear with the rest of styles during merge
                var tempStyleTargetTypes = new List<TelmeVan.StyleTargetType>();
                foreach (var item in myStylesInModel.StyleTargetTypes)
                    tempStyleTargetTypes.Add(item);
                var tempStyleDfinition = new List<TelmeVan.StyleDefinition>();
                foreach (var item in myStylesInModel.StyleDefinitions)
                    tempStyleDfinition.Add(item);
                var tempStyleColorProperties= new List<TelmeVan.StyleColorProperties>();
                foreach (var item in myStylesInModel.StyleColorProperties)
                    tempStyleColorProperties.Add(item);
                var tempStyleFontProperties= new List<TelmeVan.StyleFontProperties>();
                foreach (var item in myStylesInModel.StyleFontProperties)
                    tempStyleFontProperties.Add(item);
                var tempStyleFonts= new List<TelmeVan.StyleFont>();
                foreach (var item in myStylesInModel.StyleFonts)
                    tempStyleFonts.Add(item);
                var tempStyleThemeMeasures= new List<TelmeVan.StyleThemeMeasures>();
                foreach (var item in myStylesInModel.StyleThemeMeasures)
                    tempStyleThemeMeasures.Add(item);

                // Passed as the merge folder, so the file's assets merge into the current assets
                // folder without asking. With no loaded file it is empty, and LoadModlrFile
                // instead asks about a folder next to fileName.
                var assetstk = GetCurrentAssetsTKPath(true);

                ModelConsistencyResult result = null;

                //read whatever is new from the .modlr or .eco file
                if(modlr)                
                    result = LoadModlrFile(es, fileName, true, false/*don't index*/,assetstk);
                else
                {
                    // The .eco path also returns a ModelConsistencyResult, whose tracker drives
                    // the reconciliation below in the same way.
                    var handler = new Modlr.Logic.NoUI.EcoMdlHandlerBase(es);
                    result = handler.Load(fileName, false, true);
                }
                

                //Styles: re-add the collected styles to the singleton
                foreach (var item in tempStyleTargetTypes)
                    myStylesInModel.StyleTargetTypes.Add(item);
                foreach (var item in tempStyleDfinition)
                    myStylesInModel.StyleDefinitions.Add(item);
                foreach (var item in tempStyleColorProperties)
                    myStylesInModel.StyleColorProperties.Add(item);
                foreach (var item in tempStyleFontProperties)
                    myStylesInModel.StyleFontProperties.Add(item);
                foreach (var item in tempStyleFonts)
                    myStylesInModel.StyleFonts.Add(item);
                foreach (var item in tempStyleThemeMeasures)
                    myStylesInModel.StyleThemeMeasures.Add(item);

                //Clear away all present plural children of singleton
                var allplurals = es.Ocl.Evaluate("StylesInModel.allinstances").GetAsIList<TelmeVan.StylesInModel>();
                // Every StylesInModel other than the kept singleton is emptied and deleted,
                // leaving one instance. ToArray gives a fixed list to iterate while deleting.
                foreach (var pl in allplurals.ToArray())//tolist for safe delete and clear
                {
                    if(pl != myStylesInModel)
                    {
                        pl.StyleTargetTypes.Clear();
                        pl.StyleDefinitions.Clear();
                        pl.StyleFonts.Clear();
                        pl.StyleFontProperties.Clear();
                        pl.StyleColorProperties.Clear();
                        pl.StyleThemeMeasures.Clear();

                        pl.AsIObject().Delete();
                    }
                        
                }

                // These are the objects the tracker saw before this file was read. Anything else
                // in the space afterwards came from the file.
                var knownisextracted = result.KnownAndNewModlrFileReaderTracker.KnownIObjectPriorThisFilerunRegardlessOfId;

                //collect the objects that were added by reading the file
                var freshextracts = new List<object>();      
                // Every object of the root class type is checked against that set. Those not in it
                // are the freshly read ones.
                var extentall = es.Extents.AllInstances(es.TypeSystem.PredefinedTypes.RootClassType); 
                foreach (IObject e in extentall)
                {
                    if(!knownisextracted.Contains(e))
                    {
                        if(e.AsObject != null)
                            freshextracts.Add(e.AsObject);
                    }
                }

                //objects to delete
                var storedAlreadyReadObjects = new List<IEcoObject>();
                
                //
                // lookup for all objects that were known before the file was read
                //
                var readobjectentities = new Dictionary<string, object>();

                // Maps each merge key to a pre-existing object. When two existing objects share a
                // key, the later one in the tracker's order wins.
                foreach (var readislightweightwrapper in result.KnownAndNewModlrFileReaderTracker.KnownIObjectPriorThisFilerunRegardlessOfId)
                {
                    var readobject = readislightweightwrapper.AsObject;
                    
                    var key = GetMergeEqualityName(readobject);

                    readobjectentities[key] = readobject;
                }

                //packages: move the children of new packages to the existing ones
                foreach (var alreadyreadObject in freshextracts)
                {
                    if(alreadyreadObject is Eco.ModelLayer.Package)
                    {
                        var alreadyasp = alreadyreadObject as Eco.ModelLayer.Package;
                        var alreadyreadname = GetMergeEqualityName(alreadyasp);
                        if(readobjectentities.ContainsKey(alreadyreadname))
                        {
                            var item = readobjectentities[alreadyreadname] as Eco.ModelLayer.Package;
                            
                            // Each Add must move the first child to the existing package and so
                            // shrink OwnedElement by one, or this loop would not end. The same
                            // move pattern is used for every collection below.
                            while(alreadyasp.OwnedElement.Count > 0)
                            {
                                item.OwnedElement.Add( alreadyasp.OwnedElement[0]);
                            }
                            
                            // The emptied new package is only queued here. Deletion waits until
                            // all passes have finished.
                            storedAlreadyReadObjects.Add(alreadyasp);
                        }
                    }
                }

                //classes: move the content of new classes to the existing ones
                foreach (var alreadyreadObject in freshextracts)
                {
                    if(alreadyreadObject is Eco.ModelLayer.Class)
                    {
                        var discard = alreadyreadObject as Eco.ModelLayer.Class;
                        var mkey = GetMergeEqualityName(discard);
                        if(readobjectentities.ContainsKey(mkey))
                        {
                            var keepold = readobjectentities[mkey] as Eco.ModelLayer.Class;

                            //redirect all references to the existing object
                            foreach (var superClassFor in discard.DefaultSuperClassFor.ToArray())
                            {
                                // Subclasses of the duplicate are pointed at the existing class.
                                // ToArray gives a fixed list to iterate while the reassignments
                                // change the relation.
                                superClassFor.DefaultSuperClass = keepold;
                            }

                            //move all owned objects to the existing object
                            while(discard.Feature.Count > 0)
                            {
                                keepold.Feature.Add( discard.Feature[0]);
                            }

                            while(discard.Constraint.Count > 0)
                            {
                                keepold.Constraint.Add( discard.Constraint[0]);
                            }

                            while(discard.AssociationEnd.Count > 0)
                            {
                                keepold.AssociationEnd.Add( discard.AssociationEnd[0]);
                            }

                            while(discard.StateMachine.Count > 0)
                            {
                                keepold.StateMachine.Add( discard.StateMachine[0]);
                            }

                            while(discard.Nesting().Count > 0)
                            {
                                keepold.Nesting().Add( discard.Nesting()[0]);
                            }
                            while(discard.Span().Count > 0)
                            {
                                keepold.Span().Add( discard.Span()[0]);
                            }
                            while(discard.ClassActions().Count > 0)
                            {
                                keepold.ClassActions().Add( discard.ClassActions()[0]);
                            }
                            while(discard.PlacedClass().Count > 0)
                            {
                                keepold.PlacedClass().Add( discard.PlacedClass()[0]);
                            }

                            storedAlreadyReadObjects.Add(discard);
                        }
                    }
                }

                //regions with a state attribute: keep only the new region in its state machine
                foreach (var alreadyreadObject in freshextracts)
                {
                    if(alreadyreadObject is Eco.ModelLayer.Region)
                    {
                        var region = alreadyreadObject as Eco.ModelLayer.Region;
                        // A new region with a state attribute replaces every region of its state
                        // machine. Its key is dropped from the lookup so the final sweep does not
                        // queue this new region for deletion.
                        if(region.StateAttribute != null && region.StateMachine != null)
                        {
                            var stateMachine = region.StateMachine;
                            stateMachine.Region.Clear();
                            stateMachine.Region.Add(region);

                            var mkey = GetMergeEqualityName(region);
                            if(readobjectentities.ContainsKey(mkey))
                                readobjectentities.Remove(mkey);
                        }
                    }
                }

                foreach (var alreadyreadObject in freshextracts)
                {
                    // Features, associations and actions with a known key are only queued; no
                    // content is moved from them to the existing object.
                    if(alreadyreadObject is Eco.ModelLayer.Feature)
                    {
                        var discard = alreadyreadObject as Eco.ModelLayer.Feature;
                        var mkey = GetMergeEqualityName(discard);
                        if(readobjectentities.ContainsKey(mkey))
                            storedAlreadyReadObjects.Add(discard);
                    }
                }

                foreach (var alreadyreadObject in freshextracts)
                {
                    if(alreadyreadObject is Eco.ModelLayer.Association)
                    {
                        var discard = alreadyreadObject as Eco.ModelLayer.Association;
                        var mkey = GetMergeEqualityName(discard);
                        if(readobjectentities.ContainsKey(mkey))
                            storedAlreadyReadObjects.Add(discard);
                    }
                }

                foreach (var alreadyreadObject in freshextracts)
                {
                    if(alreadyreadObject is TelmeVan.AbstractAction)
                    {
                        var discard = alreadyreadObject as TelmeVan.AbstractAction;
                        var mkey = GetMergeEqualityName(discard);
                        if(readobjectentities.ContainsKey(mkey))
                            storedAlreadyReadObjects.Add(discard);
                    }
                }

                //spans: move the show-by actions of new spans to the existing ones
                foreach (var alreadyreadObject in freshextracts)
                {
                    // For spans, only the show-by actions are carried over to the existing span
                    // before the duplicate is queued.
                    if(alreadyreadObject is TelmeVan.Span)
                    {
                        var objspan = alreadyreadObject as TelmeVan.Span;
                        var mkey = GetMergeEqualityName(objspan);
                        if(readobjectentities.ContainsKey(mkey))
                        {
                            var keepold = readobjectentities[mkey] as TelmeVan.Span;
                            while(objspan.ShowByActions.Count > 0)
                            {
                                keepold.ShowByActions.Add(objspan.ShowByActions[0]);
                            }
                            storedAlreadyReadObjects.Add(objspan);
                        }
                    }
                }

                foreach (var obj in freshextracts)
                {
                    // For diagrams, placed classes, placed diagrams, notes and view models move to
                    // the existing diagram before the duplicate is queued.
                    if(obj is TelmeVan.Diagram)
                    {
                        var objdiag = obj as TelmeVan.Diagram;

                        var mkey = GetMergeEqualityName(objdiag);
                        if(readobjectentities.ContainsKey(mkey))
                        {
                            var keepold = readobjectentities[mkey] as TelmeVan.Diagram;

                            //move all new placed stuff to keeper
                            while (objdiag.PlacedClass.Count > 0)
                            {
                                keepold.PlacedClass.Add(objdiag.PlacedClass[0]);
                            }
                            while (objdiag.PlacedDiagrams.Count > 0)
                            {
                                keepold.PlacedDiagrams.Add(objdiag.PlacedDiagrams[0]);
                            }
                            while (objdiag.PlacedNote.Count > 0)
                            {
                                keepold.PlacedNote.Add(objdiag.PlacedNote[0]);
                            }
                            while (objdiag.PlacedViewModels.Count > 0)
                            {
                                keepold.PlacedViewModels.Add(objdiag.PlacedViewModels[0]);
                            }

                            storedAlreadyReadObjects.Add(objdiag);
                        }
                    }


                    //for properties referencing other objects
                    if(obj is TelmeVan.PlacedClass)
                    {
                        // A placed class, whether new or just moved into an existing diagram, is
                        // pointed at the existing class with the same key, so it survives the
                        // deletion of the duplicate class.
                        var objpclass = obj as TelmeVan.PlacedClass;

                        var mkey = GetMergeEqualityName(objpclass.Class);
                        if(readobjectentities.ContainsKey(mkey))
                        {
                            //redirect from obsolete to keeper
                            var keepold = readobjectentities[mkey] as Eco.ModelLayer.Class;

                            objpclass.Class = keepold;
                        }
                    }

                    // Style objects with a known key are queued. Unknown ones are attached to the
                    // kept singleton, because every other StylesInModel instance was deleted
                    // above.
                    if(obj is TelmeVan.StyleDefinition)
                    {
                        var styleDef = obj as TelmeVan.StyleDefinition;

                        var mkey = GetMergeEqualityName(styleDef);
                        if (readobjectentities.ContainsKey(mkey))
                        {
                            storedAlreadyReadObjects.Add(styleDef);
                        }
                        else
                        {
                            // Besides the definition itself, the fill, stroke and font color
                            // properties of each of its targets are moved to the singleton.
                            myStylesInModel.StyleDefinitions.Add(styleDef);
                            foreach (var st in styleDef.StyleTargets)
                            {
                                if (st.StyleColorPropertiesFill != null)
                                {
                                    st.StyleColorPropertiesFill.StylesInModel = myStylesInModel;
                                }
                                if (st.StyleColorPropertiesStroke != null)
                                {
                                    st.StyleColorPropertiesStroke.StylesInModel = myStylesInModel;
                                }
                                if (st.StyleColorPropertiesFont != null)
                                {
                                    st.StyleColorPropertiesFont.StylesInModel = myStylesInModel;
                                }
                            }

                        }
                    }

                    if (obj is TelmeVan.StyleFontProperties)
                    {
                        var styleFontProperties = obj as TelmeVan.StyleFontProperties;

                        var mkey = GetMergeEqualityName(styleFontProperties);
                        if (readobjectentities.ContainsKey(mkey))
                        {
                            storedAlreadyReadObjects.Add(styleFontProperties);
                        }
                        else
                        {
                            myStylesInModel.StyleFontProperties.Add(styleFontProperties);
                            // The font of new font properties also moves to the singleton.
                            if (styleFontProperties.StyleFont != null)
                                styleFontProperties.StyleFont.StylesInModel = myStylesInModel;
                        }
                    }
                    if (obj is TelmeVan.StyleColorProperties)
                    {
                        var styleColorProperties = obj as TelmeVan.StyleColorProperties;

                        var mkey = GetMergeEqualityName(styleColorProperties);
                        if (readobjectentities.ContainsKey(mkey))
                        {
                            storedAlreadyReadObjects.Add(styleColorProperties);
                        }
                        else
                        {
                            myStylesInModel.StyleColorProperties.Add(styleColorProperties);
                        }
                    }
                    if (obj is TelmeVan.StyleThemeMeasures)
                    {
                        var styleThemeMeasures = obj as TelmeVan.StyleThemeMeasures;

                        var mkey = GetMergeEqualityName(styleThemeMeasures);
                        if (readobjectentities.ContainsKey(mkey))
                        {
                            storedAlreadyReadObjects.Add(styleThemeMeasures);
                        }
                        else
                        {
                            myStylesInModel.StyleThemeMeasures.Add(styleThemeMeasures);
                        }
                    }
                }

                //all new objects that equal an existing object are removed
                foreach (var item in freshextracts)
                {
                    // Catch-all sweep: every fresh object with a known key is queued, whatever its
                    // type, so some objects are queued twice. A region removed from the lookup
                    // above is not queued.
                    var mkey = GetMergeEqualityName(item);
                    if(item is IEcoObject)
                        if(readobjectentities.ContainsKey(mkey))
                            storedAlreadyReadObjects.Add(item as IEcoObject);
                }

                //Perform the actual delete
                foreach (var alreadyreadObject in storedAlreadyReadObjects)
                {
                    // IsDeletable is checked before each delete, so an object that cannot be
                    // deleted in its current state stays in place.
                    if(alreadyreadObject.AsIObject().IsDeletable)
                        alreadyreadObject.AsIObject().Delete();
                }
                storedAlreadyReadObjects.Clear();

                //remove new associations that did not end up with two ends
                foreach (var item in freshextracts)
                {
                    // After duplicate ends have been deleted, any new association left with other
                    // than two ends is removed as well.
                    if(item is Eco.ModelLayer.Association)
                    {
                        var association = item as Eco.ModelLayer.Association;
                        if(association.AssociationEnd.Count != 2)
                            storedAlreadyReadObjects.Add(association);
                    }
                }

                foreach (var alreadyreadObject in storedAlreadyReadObjects)
                {
                    if(alreadyreadObject.AsIObject().IsDeletable)
                        alreadyreadObject.AsIObject().Delete();
                }

                UISeparator.LoadingAnimation(false);

                UISeparator.IndexModel();
            }
            finally{
            }
        }

        /// <summary>
        /// Create natural name that can distinguish between objects of same types, used to match objects of a merged file with existing ones
        /// </summary>
        static string GetMergeEqualityName(object x)
        {
            // Builds a key of the form <UML class name>:<natural name>. For most kinds the natural
            // name includes the owner's key, so equal keys mean same kind, same name and same
            // place. Cases are tested in order across several if chains. A case that does not
            // return, such as an association end without an other end, a state machine without
            // regions or an unlinked activity, falls through to the later chains and finally to
            // DefaultStringRepresentation. A null argument gives the fixed text nullref:, which
            // also appears inside keys of objects with a null owner.
            if (x == null)
                return "nullref:";

            // Every other case reads the UML class name here first, so x must be an IEcoObject.
            var id = (x as IEcoObject).AsIObject().UmlClass.Name+":";

            // Packages and classes key on their runtime name alone. A feature adds its owner's
            // key, so Name on class Customer gives <feature class>:<Customer key>.Name.
            if (x is Eco.ModelLayer.Package)
                return id + (x as Eco.ModelLayer.Package).RuntimeName;
            else if (x is Eco.ModelLayer.Class)
                return id + (x as Eco.ModelLayer.Class).RuntimeName;
            else if (x is Eco.ModelLayer.Feature)
                return id + GetMergeEqualityName((x as Eco.ModelLayer.Feature).Owner) + "." + (x as Eco.ModelLayer.Feature).RuntimeName;
            else if (x is Eco.ModelLayer.Parameter)
            {
                // A parameter keys on the owner and the operation it belongs to, either as a
                // parameter or as a return value. If it has neither, a fixed placeholder stands in
                // for the owner.
                var owner = "rogue?";
                if((x as Eco.ModelLayer.Parameter).BehavioralFeature != null)
                    owner = GetMergeEqualityName((x as Eco.ModelLayer.Parameter).BehavioralFeature.Owner) + "."+GetMergeEqualityName((x as Eco.ModelLayer.Parameter).BehavioralFeature);
                else if((x as Eco.ModelLayer.Parameter).ReturnOfBehavioralFeature != null)
                    owner = GetMergeEqualityName((x as Eco.ModelLayer.Parameter).ReturnOfBehavioralFeature.Owner) + "."+GetMergeEqualityName((x as Eco.ModelLayer.Parameter).ReturnOfBehavioralFeature);

                return id + owner+"." + (x as Eco.ModelLayer.Parameter).RuntimeName;
            }
            else if (x is TelmeVan.SpanVariable)
                return id + GetMergeEqualityName((x as TelmeVan.SpanVariable).Span)+"."+(x as TelmeVan.SpanVariable).RuntimeName;
            else if (x is TelmeVan.ClassAction)//equal actions on same object can not exist
                return id + GetMergeEqualityName((x as TelmeVan.ClassAction).ClassToPerformActionOn)+"."+(x as TelmeVan.ClassAction).RuntimeName;
            else if (x is TelmeVan.ContextAction)//equal actions on same object can not exist
                return id + GetMergeEqualityName((x as TelmeVan.ContextAction).ViewModelContext)+"."+(x as TelmeVan.ContextAction).RuntimeName;
            else if (x is TelmeVan.Span)
                return id + (x as TelmeVan.Span).RuntimeName;
            else if (x is TelmeVan.PlacedViewModel && (x as TelmeVan.PlacedViewModel).AbstractDiagram != null && (x as TelmeVan.PlacedViewModel).Span != null)
                return id + GetMergeEqualityName((x as TelmeVan.PlacedViewModel).AbstractDiagram)+":"+(x as TelmeVan.PlacedViewModel).Span.RuntimeName;
            else if (x is TelmeVan.Nesting && (x as TelmeVan.Nesting).OwningSpan != null)
                return id + (x as TelmeVan.Nesting).OwningSpan.RuntimeName+"."+(x as TelmeVan.Nesting).RuntimeName;
            else if (x is Eco.ModelLayer.Association)
                return id + (x as Eco.ModelLayer.Association).RuntimeName + "." + GetMergeEqualityName((x as Eco.ModelLayer.Association).AssociationEnd[0])+"->"+ GetMergeEqualityName((x as Eco.ModelLayer.Association).AssociationEnd[1]);
            else if (x is Eco.ModelLayer.AssociationEnd)
            {
                var z = x as Eco.ModelLayer.AssociationEnd;
                if (z.OtherEnd != null)
                {
                    // The two end names are ordered so that both ends of one association give the
                    // same key. For ends orders and customer, "orders".CompareTo("customer") > 0,
                    // so both sides yield orders->customer.
                    if(z.EffectiveName.CompareTo(z.OtherEnd.EffectiveName) > 0)
                        return id + z.EffectiveName + "->" + z.OtherEnd.EffectiveName;
                    else
                        return id + z.OtherEnd.EffectiveName + "->" + z.EffectiveName;
                }
            }

            if (x is TelmeVan.Column)
                return id + GetMergeEqualityName((x as Eco.ModelLayer.ModelElement).GetOwner())+"."+(x as TelmeVan.Column).RuntimeName;
            else if (x is TelmeVan.PlacingContainer)
            {
                var cont = (x as TelmeVan.PlacingContainer);
                // A child container's key includes its index in the parent's ChildContainers, so
                // reordering the containers changes their keys.
                if (cont.Parent != null)
                    return id + GetMergeEqualityName(cont.Parent)+"."+(x as TelmeVan.PlacingContainer).Parent.ChildContainers.IndexOf(x as TelmeVan.PlacingContainer)+"."+ (x as Eco.ModelLayer.ModelElement).Name;
                else
                    return id + GetMergeEqualityName((x as TelmeVan.PlacingContainer).SpanNestingBase)+"."+(x as Eco.ModelLayer.ModelElement).Name;
            }
            else if (x is Eco.ModelLayer.TaggedValue)
                return id + GetMergeEqualityName((x as Eco.ModelLayer.TaggedValue).ModelElement)+"."+(x as Eco.ModelLayer.TaggedValue).Tag;
            else if (x is TelmeVan.MenuGroup)
                return id + (x as TelmeVan.MenuGroup).Name;
            else if (x is TelmeVan.AccessGroup)
                return id + (x as TelmeVan.AccessGroup).Name;
            else if (x is Eco.ModelLayer.StateMachine)
            {
                // A state machine keys on its owner and its first region. Without regions it falls
                // through to the later chains.
                if((x as Eco.ModelLayer.StateMachine).Region.Count > 0)
                    return id + GetMergeEqualityName((x as Eco.ModelLayer.StateMachine).Owner)+"."+ GetMergeEqualityName((x as Eco.ModelLayer.StateMachine).Region[0]);
            }

            if (x is Eco.ModelLayer.Region)
            {
                // A region keys on its state attribute or, failing that, on its enclosing state.
                // Regions with neither all get the same fixed text, with no class-name prefix.
                if( (x as Eco.ModelLayer.Region).StateAttribute != null)
                    return id + (x as Eco.ModelLayer.Region).Name + "." + GetMergeEqualityName((x as Eco.ModelLayer.Region).StateAttribute);
                else if((x as Eco.ModelLayer.Region).State != null)
                    return id + GetMergeEqualityName((x as Eco.ModelLayer.Region).State)+"."+ (x as Eco.ModelLayer.Region).Name;
                else
                    return "SkräpRegion?";
            }
            else if (x is Eco.ModelLayer.Transition)
            {
                // A transition keys on its region, source and target, so two transitions between
                // the same vertices in one region share a key.
                return id + GetMergeEqualityName((x as Eco.ModelLayer.Transition).Region)+"."
                          + GetMergeEqualityName((x as Eco.ModelLayer.Transition).Source) + "->"
                          + GetMergeEqualityName((x as Eco.ModelLayer.Transition).Target);
            }

            else if (x is Eco.ModelLayer.Vertex)
                return id + GetMergeEqualityName((x as Eco.ModelLayer.Vertex).Container)+"."+(x as Eco.ModelLayer.Vertex).RuntimeName;

            else if (x is Eco.ModelLayer.Activity)
            {
                // An activity keys on the exit, entry or transition it belongs to, checked in that
                // order.
                if((x as Eco.ModelLayer.Activity).ExitOf != null)
                    return id + "ExitOf:"+GetMergeEqualityName((x as Eco.ModelLayer.Activity).ExitOf);
                else if((x as Eco.ModelLayer.Activity).EntryOf != null)
                    return id + "EntryOf:"+GetMergeEqualityName((x as Eco.ModelLayer.Activity).EntryOf);
                else if((x as Eco.ModelLayer.Activity).Transition != null)
                    return id + "Transition:"+GetMergeEqualityName((x as Eco.ModelLayer.Activity).Transition);
            }

            // A trigger keys on its transition alone.
            if (x is Eco.ModelLayer.Trigger)
            {
                return id + GetMergeEqualityName((x as Eco.ModelLayer.Trigger).Transition);
            }

            else if (x is TelmeVan.PlacedClass)
            {
                // A placed class keys on its diagram and LastKnownName, not on the class it points
                // to.
                return id + GetMergeEqualityName((x as TelmeVan.PlacedClass).Diagram)+"."+(x as TelmeVan.DiagramPlaced).LastKnownName;
            }
            else if (x is TelmeVan.PlacedNote)
            {
                // A note keys on its middle point, so a moved note no longer matches. A note
                // centred at (120, 80) gives <diagram key>.PlacedNote120;80.
                return id + GetMergeEqualityName((x as TelmeVan.PlacedNote).AbstractDiagram)+"."+"PlacedNote"+(x as TelmeVan.DiagramPlaced).GetMiddlePoint().X.ToString()+";"+(x as TelmeVan.DiagramPlaced).GetMiddlePoint().Y.ToString();
            }
            else if (x is TelmeVan.BaseViaPoint)
            {
                // Via points key on their own id. In the cases after this one, StylesInModel
                // always gives the same key, so a singleton read from a file matches the existing
                // one. Style definitions and color properties key on Name, font properties on
                // their Xaml text, and style targets on definition and target type names. Anything
                // unmatched uses DefaultStringRepresentation.
                return id + (x as TelmeVan.BaseViaPoint).id;
            }
            else if (x is TelmeVan.StylesInModel)
                return "StylesInModelSingleton";
            else if (x is TelmeVan.StyleDefinition)
                return id + (x as TelmeVan.StyleDefinition).Name;
            else if (x is TelmeVan.StyleFontProperties)
                return id + (x as TelmeVan.StyleFontProperties).Xaml;
            else if (x is TelmeVan.StyleColorProperties)
                return id + (x as TelmeVan.StyleColorProperties).Name;
            else if (x is TelmeVan.StyleTarget && (x as TelmeVan.StyleTarget).StyleDefinition != null && (x as TelmeVan.StyleTarget).StyleTargetType != null)
                return id + (x as TelmeVan.StyleTarget).StyleDefinition.Name+"_"+(x as TelmeVan.StyleTarget).StyleTargetType.Name;
            else//fallback to default string representation
                return id + (x as IEcoObject).AsIObject().DefaultStringRepresentation;
        }
    }


}
