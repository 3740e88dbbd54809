/*
 * Exports and imports the running model's objects as an XML datablock file, and saves pending
 * changes in batches. Each of the three entry points runs its work through the async support
 * service's PerformTaskNowIfInAsyncThread and reports progress by dispatching text updates to the
 * UI thread. Export loads everything into the cache in capped chunks through Chunker, then
 * serialises the whole cache. Import creates fresh cache objects for every entry in the file and
 * rewrites single-valued links to them through a key map. Both paths finish by reducing singleton
 * classes to one instance. InitForEs must supply the eco space before any button is used.
 */
using Eco.Handles;
using Eco.Support;
using Microsoft.Win32;
using System;
using System.Linq;
using System.CodeDom;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Markup;
using System.Xml;
using System.Xml.Linq;
using Eco.Framework;
using Eco.Framework.Impl;
using Eco.Framework.DefaultImpl;
using Eco.Persistence;
using Eco.Cache;
using Eco.UmlRt;
using Eco.DataRepresentation;
using Eco.ObjectRepresentation;
using Eco.Services;
using Encoding = System.Text.Encoding;

namespace Eco.Modlr.ModelEditor.RunningModel
{
    /// <summary>
    /// Interaction logic for DataMigrate.xaml
    /// </summary>
    public partial class DataMigrate : Window
    {
        /// <summary>
        /// Eco space every operation reads and writes; it stays null until InitForEs is called.
        /// </summary>
        Eco.Handles.DefaultEcoSpace _es;

        public DataMigrate()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Must run before the window's buttons are used, because all three operations dereference
        /// _es.
        /// </summary>
        internal void InitForEs(Eco.Handles.DefaultEcoSpace es)
        {
            _es = es;
        }


        private void btnESToMigrateFile_Click(object sender, RoutedEventArgs e)
        {
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Filter = "Xml file (*.xml)|*.xml";
            if (sfd.ShowDialog() == true)
            {
                if (File.Exists(sfd.FileName))
                {
                    // Choosing Cancel on an existing file aborts the export; OK lets SaveAllToFile
                    // overwrite it.
                    if (MessageBox.Show("File exists - overwrite?", "", MessageBoxButton.OKCancel, MessageBoxImage.Warning) == MessageBoxResult.Cancel)
                        return;
                }
                SaveAllToFile(sfd.FileName);
            }
        }

        private void btnMigrateFileToES_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "Xml file (*.xml)|*.xml";
            if (ofd.ShowDialog() == true)
            {
                if (File.Exists(ofd.FileName))
                {
                    // CheckCharacters is off to match the writer in SaveAllToFile, so characters
                    // the export let through do not make the load fail.
                    XmlReaderSettings settings = new XmlReaderSettings { CheckCharacters = false };
                    XmlReader reader = XmlReader.Create(ofd.FileName, settings);
                    // The whole file is parsed into memory here, on the calling thread, before
                    // LoadAllFromFile starts its background work.
                    var doc = XDocument.Load(reader);
                    LoadAllFromFile(doc);
                }
            }
        }

        void SaveAllToFile(string filename)
        {

            int capvalue;
            var asy = EcoServiceHelper.GetAsyncSupportService(_es);
            // A non-numeric cap falls back to 1000. With chunks of 100, that lets up to 100,000
            // objects per class be processed.
            if (!int.TryParse(tbCap.Text, out capvalue))
            {
                capvalue = 1000;
            }
            // Run on BG Thread
            asy.PerformTaskNowIfInAsyncThread(() =>
            {
                try
                {
                    // Pending changes are written first, and the export is then built from what
                    // the cache holds.
                    EcoServiceHelper.GetPersistenceService(_es).UpdateDatabaseWithList(EcoServiceHelper.GetDirtyListService(_es).AllDirtyObjects());

                    // Singleton classes found in the first pass are collected here and trimmed
                    // once all data is loaded.
                    List<IClass> singletons = new List<IClass>();

                    // First pass covers only concrete persistent classes and fetches their
                    // instances in chunks, so the cache holds every object before any links or
                    // delayed attributes are fetched.
                    foreach (var c in _es.TypeSystem.AllClasses)
                        if (!c.IsAbstract && c.Persistent)
                        {
                            // The query's max answers is capvalue times 100, matching the cap
                            // Chunker applies.
                            IObjectList listofall = _es.OclPs.Execute(c.Name + ".allinstances", capvalue * 100);
                            Chunker(asy, c, listofall, (list, maxAnswers) =>
                            {
                                list.EnsureObjects();
                            }, "Loading " + c.Name, capvalue);

                            if (c.TaggedValues.ValueForTagBoolean("Eco.IsSingleton", false))
                            {
                                singletons.Add(c);
                            }
                        }
                    // Second pass walks every class, abstract ones included, and fetches each
                    // persistent, non-derived member for the objects already loaded.
                    foreach (var c in _es.TypeSystem.AllClasses)
                    {
                        foreach (IStructuralFeature st in c.AllStructuralFeatures)
                        {
                            // Derived features and features of non-persistent classes have nothing
                            // stored, so they are skipped.
                            if (st.IsDerived || !c.Persistent)
                                continue;
                            if (!st.Persistent)
                                continue;
                            if (st as IAssociationEnd != null)
                            {
                                // The object list comes from allloadedobjects, so only objects
                                // loaded by the first pass are navigated. The query is executed
                                // per chunk, and the capped count is passed on as its max answers.
                                IObjectList listofall = _es.Ocl.Evaluate(c.Name + ".allloadedobjects") as IObjectList;
                                Chunker(asy, c, listofall, (list, maxAnswers) =>
                                {
                                    _es.OclPs.Execute(list, "self." + (st as IAssociationEnd).Name, maxAnswers);
                                }, "Loading association  " + c.Name + "." + st.Name, capvalue);
                            }
                            if (st as IAttribute != null)
                            {
                                // Delayed-fetch attributes are not brought in with the object, so
                                // they are evaluated chunk by chunk to pull them into the cache.
                                // Attributes without delayed fetch were already loaded in the
                                // first pass.
                                if ((st as IAttribute).IsDelayedFetch)
                                {
                                    IObjectList listofall = _es.Ocl.Evaluate(c.Name + ".allloadedobjects") as IObjectList;
                                    Chunker(asy, c, listofall, (list, maxAnswers) =>
                                    {
                                        _es.Ocl.Evaluate(list, st.Name);
                                    }, "Loading Delayed Fetched  " + c.Name + "." + st.Name, capvalue);
                                }

                            }

                        }
                    }
                    // Each singleton class keeps the instance that comes first in ExternalId
                    // order; every later one is deleted. The loop ends once one object is left.
                    foreach (var c in singletons)
                    {
                        var l = _es.Ocl.Evaluate(c.Name + ".allinstances->orderby(x|x.ExternalId)") as IObjectList;
                        while (l.Count > 1)
                        {
                            l[1].Delete();
                        }
                    }

                    // Run on UI thread
                    asy.DispatchTaskToMainThread(() =>
                    {
                        runProgress.Text = "Creating xml";
                    });
                    var cs = _es.GetEcoService<ICacheContentService>();
                    var ca = cs.Cache;
                    // The block is built from every locator in the cache, so everything loaded
                    // above ends up in the file.
                    var db = PersistenceHandlerImpl.BuildBlockForUpdate(ca, ca.GetAllLocators(), true, true);

                    // Parameterise conversion process
                    DatablockConverter conv = new DatablockConverter(_es.TypeSystem)
                    {
                        Compact = false,
                        DebugMode = false,
                        StrictParsing = false
                    };

                    // Convert datablock to XML and save to file
                    XDocument xd = conv.ConvertToXml(db, false);
                    // CheckCharacters is off so that attribute text holding characters not allowed
                    // in XML is still written rather than throwing. UTF-8 sets the file encoding.
                    XmlWriterSettings settings = new XmlWriterSettings { CheckCharacters = false };
                    settings.Encoding = Encoding.UTF8;
                    XmlWriter w = XmlWriter.Create(filename, settings);
                    xd.Save(w);
                    w.Close();
                    // Run on UI thread
                    asy.DispatchTaskToMainThread(() =>
                    {
                        runProgress.Text = "Done";
                    });
                }
                catch (Exception ex)
                {
                    // Any failure in the export is reported as text in runProgress instead of
                    // being raised further.
                    asy.DispatchTaskToMainThread(() =>
                    {
                        runProgress.Text = "Failed: " + ex.Message;
                    });
                }

            });
        }



        /// <summary>
        /// Splits listofall into lists of 100 objects, capped at capvalue × 100 objects, and calls
        /// chunkaction on each, passing the capped count as maxAnswers. For example, 250 objects
        /// with capvalue 1000 give chunks 0–100, 100–200 and 200–250, reported as 40%, 80% and
        /// 100%.
        /// </summary>
        private void Chunker(IAsyncSupportService asy, IClass c, IObjectList listofall, Action<IObjectList, int> chunkaction, string op, int capvalue)
        {
            int chunksize = 100;

            // Run on UI thread
            asy.DispatchTaskToMainThread(() =>
            {
                runProgress.Text = op + " started";
            });

            // An empty list returns after the "started" message, which also avoids a division by
            // zero in the percentage.
            if (listofall.Count == 0)
                return;
            
            var cappedcount = listofall.Count;
            if (cappedcount>capvalue*chunksize)
                cappedcount= capvalue * chunksize;
            // The loop runs cappedcount / 100 + 1 times. When the count is an exact multiple, such
            // as 200, the last pass covers 200 to 200 and is empty; the smaller.Count check then
            // skips the call.
            for (int i = 0; i < (cappedcount / chunksize) + 1; i++)
            {
                int from = i * chunksize;
                int to = Math.Min((i + 1) * chunksize, cappedcount);
                // Run on UI thread
                asy.DispatchTaskToMainThread(() =>
                {
                    runProgress.Text = op + " " + Math.Round(100.0 * to / cappedcount) + "%";
                });
                IObjectList smaller = _es.VariableFactory.CreateTypedObjectList(c);
                for (int j = from; j < to; j++)
                {
                    // The bounds check keeps indexes inside listofall even if it has fewer items
                    // than the range asks for.
                    if (listofall.Count>j)
                        smaller.Add(listofall[j]);
                }
                if (smaller.Count>0)
                    chunkaction(smaller,cappedcount);
            }
        }



        /// <summary>
        /// Imports a datablock into the cache as new objects. The file's object keys are replaced
        /// by new ones, and links are rebound to the new objects.
        /// </summary>
        void LoadAllFromFile(XDocument doc)
        {
            var asy = EcoServiceHelper.GetAsyncSupportService(_es);
            // Run on BG Thread
            asy.PerformTaskNowIfInAsyncThread(() =>
                {
                    // Run on UI thread
                    asy.DispatchTaskToMainThread(() =>
                        {
                            runReadProgress.Text = " Started";
                        });
                    // Go through each datablock and update a local cache

                    // Parameterise conversion process
                    var conv = new DatablockConverter(_es.TypeSystem) { Compact = true, DebugMode = false, StrictParsing = false };

                    int numobjectsseen = 0;
                    int numrelationsset = 0;
                    int numrelationssetMissingTargetInFile = 0;

                    var cs = _es.GetEcoService<ICacheContentService>();
                    var ca = cs.Cache as CacheImpl;

                    // Convert XML file to datablock
                    var db = conv.ConvertToDatablock(doc);
                    // Maps each object key in the file to the cache locator created for it, so the
                    // second pass can rewrite links.
                    var old2new = new Dictionary<object, CacheLocator>();


                    // store all objects keys
                    foreach (var objectContents in db.List)
                    {
                        // The class is found by indexing AllClasses with the file's class id. The
                        // current model must therefore list its classes in the same positions as
                        // the model that wrote the file.
                        var c = _es.TypeSystem.AllClasses[objectContents.ObjectId.ClassId];
                        var loc = ca.CreateNewObject(c) as CacheLocator;
                        // A key repeated in the file makes Add throw, and the import stops
                        // partway.
                        old2new.Add(objectContents.ObjectId.Key, loc);
                        // Each entry is switched to its new object id, so the second pass finds
                        // the locator with GetEnsuredLocatorById.
                        objectContents.ObjectId = loc.ObjectId;
                        numobjectsseen++;
                    }


                    foreach (var objectContents in db.List)
                    {
                        var loc = ca.GetEnsuredLocatorById(objectContents.ObjectId) as CacheLocator;
                        // Retrieve contents before changing states
                        var objectMembers = ca.GetObjectContents(loc);
                        // While its members are written, the object is marked Deleted and Saved,
                        // with the file's timestamp. It is only set to Exists at the end of the
                        // loop.
                        ca.SetExistenceState(loc, ExistenceState.Deleted);
                        ca.SetPersistenceState(loc, PersistenceState.Saved);
                        ca.SetTimestamp(loc, objectContents.Timestamp);
                        var cl = _es.TypeSystem.AllClasses[objectContents.ObjectId.ClassId];
                        var count = cl.AllStructuralFeatures.Count;
                        // Members are matched by position in AllStructuralFeatures. If the file
                        // holds fewer members, the loop stops early and the remaining features
                        // keep their defaults.
                        for (int i = 0; i < count; i++)
                        {
                            if (i >= objectContents.Members.Count)
                                break;

                            var o = objectContents.Members[i];
                            // Null members, whether null markers or plain nulls, are skipped, so
                            // the new object's default stays.
                            if (o is Eco.DataRepresentation.ObjectContents.NullValue)
                                continue;
                            if (o == null) continue;

                            // Only single-valued association ends are rewritten through old2new.
                            // Every other member value is stored as read.
                            var sae = o as SingleAssociationEnd;
                            if (sae != null)
                            {
                                var expectedId = sae.Id;
                                if (expectedId == null) continue;
                                CacheLocator target;
                                // A link whose target is not in the file is counted and left
                                // empty.
                                if (expectedId.Key != null && old2new.TryGetValue(expectedId.Key, out target))
                                {
                                    o = target;
                                    numrelationsset++;
                                }
                                else
                                {
                                    o = null;
                                    numrelationssetMissingTargetInFile++;
                                }

                            }

                            ca.SetCurrentValue(loc, cl.AllStructuralFeatures[i], o);
                            // Each written member is marked Saved, so the imported values count as
                            // saved state rather than as pending edits.
                            ca.SetMemberPersistenceState(loc, cl.AllStructuralFeatures[i], PersistenceState.Saved);
                        }
                        ca.SetExistenceState(loc, ExistenceState.Exists);
                    }

                    List<IClass> singletons = new List<IClass>();
                    foreach (var c in _es.TypeSystem.AllClasses)
                        if (!c.IsAbstract && c.Persistent)
                        {
                            if (c.TaggedValues.ValueForTagBoolean("Eco.IsSingleton", false))
                            {
                                singletons.Add(c);
                            }
                        }
                    // As in the export, each singleton class keeps the first instance by
                    // ExternalId and deletes the rest.
                    foreach (var c in singletons)
                    {
                        var l = _es.Ocl.Evaluate(c.Name + ".allinstances->orderby(x|x.ExternalId)") as IObjectList;
                        while (l.Count > 1)
                        {
                            l[1].Delete();
                        }
                    }

                    // Run on UI thread
                    asy.DispatchTaskToMainThread(() =>
                        {
                            // Summary counts: objects created, links bound to an object from the
                            // file, and links whose target key was not in the file.
                            runReadProgress.Text = $" Done, {numobjectsseen} objects created, {numrelationsset} relations set, {numrelationssetMissingTargetInFile} foreign keys not found";
                        });

                });
        }

        /// <summary>
        /// Saves pending changes 100 objects at a time and shows how many remain after each batch.
        /// </summary>
        private void btnChunkSave_Click(object sender, RoutedEventArgs e)
        {
            var asy = EcoServiceHelper.GetAsyncSupportService(_es);
            // Run on BG Thread
            asy.PerformTaskNowIfInAsyncThread(() =>
            {
                // Run on UI thread
                asy.DispatchTaskToMainThread(() =>
                {
                    runChunkSaveProgress.Text = " Started";
                });
                try
                {
                    // The loop repeats until the dirty list is empty. Each pass saves whatever the
                    // first 100 dirty objects are at that moment.
                    while (_es.DirtyList.AllDirtyObjects().Count>0)
                    {
                        var listofall = _es.DirtyList.AllDirtyObjects().Take(100);
                        _es.Persistence.UpdateDatabaseWithList(listofall);
                        var left = _es.DirtyList.AllDirtyObjects().Count;
                        asy.DispatchTaskToMainThread(() =>
                        {
                            runChunkSaveProgress.Text = left + " left to save";
                        });
                    }
                    asy.DispatchTaskToMainThread(() =>
                    {
                        runChunkSaveProgress.Text = "Save Done";
                    });
                }
                catch(Exception ex)
                {
                    // An exception ends the batching, and its message is shown in the save
                    // progress text.
                    asy.DispatchTaskToMainThread(() =>
                    {
                        runChunkSaveProgress.Text = "Save falied:" +ex.Message;
                    });
                }
            });
        }
    }






}
