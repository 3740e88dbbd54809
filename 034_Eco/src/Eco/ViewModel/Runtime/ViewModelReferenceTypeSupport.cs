/*
 * Implements the view-model reference service on top of the view model that a reference holds.
 * Most methods check that the reference's Value is a ViewModel, then forward to it, and return a
 * neutral result when it is not. Other methods build output from a view model: a nested
 * dictionary, XML that an "xslt" column can transform, or a zip of documents. Some handle file
 * writes, XSLT and schema validation themselves. JSON, XML-to-object, REST, SOAP, remote turnkey
 * and grid-export calls go to one static helper, which must be installed through Installnet45Part
 * first. Style names are cached in a static list, and ResetStyleInModelToAllowForInjectedRefresh
 * clears that list.
 */
using System.Collections.Generic;
using Eco.Services;
using Eco.ObjectRepresentation;
using Eco.UmlRt;
using Eco.Subscription;

namespace Eco.ViewModel.Runtime
{
  /// <summary>Generated code support type: report services</summary>
  public class ViewModelReferenceTypeSupport : IViewModelReferenceService, IViewModelReferenceService_net45Part
  {
    /// <summary>
    /// Provider this instance was registered with; used to reach the eco space, OCL, async-support
    /// and dirty-list services.
    /// </summary>
    IEcoServiceProvider _sp;
    /// <summary>
    /// Only code in this assembly can construct it; InstallAsEALMethod does so with the provider it
    /// registers on.
    /// </summary>
    internal ViewModelReferenceTypeSupport(IEcoServiceProvider sp)
    {
      _sp = sp;
    }

    /// <summary>
    /// Style-name list shared by all instances; null means GetStylesInModel must rebuild it. A
    /// rebuild assigns a new list here and fills it while holding that list's lock.
    /// </summary>
    static List<string> _StylesInModelCacheSinceTheyDoNotChangeAfterInit = null;
    /// <summary>
    /// Per-instance copy of the runtime's StylesLastUpdateTime, taken when the cache was last
    /// filled. A mismatch forces a rebuild, and a new instance starts at default(DateTime).
    /// </summary>
    System.DateTime _StylesLastUpdateTime;

    public List<string> ViewModels(IClass theclass)
    {
      // A null class yields an empty list rather than null.
      if (theclass == null)
        return new List<string>();
      var ecoSpace = EcoServiceHelper.GetEcoSpaceService(_sp).GetEcoSpace();
      // Definitions are looked up by the class together with the eco space's runtime type.
      return ViewModelDefinitionsInApplication.ViewModelsFromClass(theclass, ecoSpace.GetType());
    }

    public IObject GetRootObject(ViewModelReferenceType vmref)
    {
      // Without a root object the result is a null reference typed to the root view-model class,
      // not a plain null, so it still carries the expected class.
      if ((vmref.Value as ViewModel).RootObject != null)
        return (vmref.Value as ViewModel).RootObject.AsIObject();
      return EcoServiceHelper.GetVariableFactoryService(_sp).CreateTypedNullReference((vmref.Value as ViewModel).RootViewModelClass.IClass as IClass);
    }

    public Dictionary<string, object> ViewModelAsDictionaryHierarcy(string vmname, IObject io)
    {
      // Creates the named view model over io in the current eco space; DoDict then flattens it
      // recursively into resdict.
      VMClass vmclass =
        ViewModelHelper.CreateFromViewModel(vmname, EcoServiceHelper.GetEcoSpaceService(_sp).GetEcoSpace() as Handles.EcoSpace, io, false);
      Dictionary<string, object> resdict = new Dictionary<string, object>();
      DoDict(vmclass, resdict);
      return resdict;
    }

    /// <summary>
    /// Adds one key per kept member of vmclass: native values as raw objects or strings, single
    /// links as nested dictionaries, many links as lists of dictionaries. Returns resdict so a
    /// recursive call's result can be added to its parent.
    /// </summary>
    Dictionary<string, object> DoDict(VMClass vmclass, Dictionary<string, object> resdict)
    {
      foreach (var kv in vmclass.AsDictionary)
      {
        string name = kv.Key;
        // The key defaults to the member name and is replaced by the column's NodeName tagged
        // value when one exists. Two members resolving to the same key make Dictionary.Add throw
        // ArgumentException.
        if (kv.Value.ViewModelColumn != null)
          if (kv.Value.ViewModelColumn.TaggedValues != null)
            name = kv.Value.ViewModelColumn.TaggedValues.ValueForTag("NodeName", kv.Key);
        if (kv.Value is VMNativeTypeBase)
        {
          var vmnative = kv.Value as VMNativeTypeBase;
          VMMemberKind vmmk = vmnative.Owner.VMClassDescriptor[vmnative.Name].VMMemberKind;
          // External-id, vCurrent and vSelected members are left out of the output entirely.
          if (vmmk == VMMemberKind.Attribute_AsExternalId || vmmk == VMMemberKind.vCurrent || vmmk == VMMemberKind.vSelected)
            continue;
          // A null value adds no key at all, so consumers must treat a missing key as null.
          if (vmnative.Value != null)
          {
            var sit = vmnative.ClassifierOnAttribute as ISimpleType;
            // Values typed by a simple type are stored as-is; any other classifier is stored as
            // its tab-separated text form.
            if (sit != null)
              resdict.Add(name, vmnative.Value);
            else
              resdict.Add(name, vmnative.GetValueForTabSep());
          }
        }
        else if (kv.Value is VMSingleAssociation)
        {
          var ass = kv.Value as VMSingleAssociation;
          // Admin associations are skipped, and a single link with no target object adds no key.
          if (!ass.IsAdmin)
          {
            if (ass.IElement.AsObject != null)
              resdict.Add(name, DoDict(ass.Value, new Dictionary<string, object>()));
          }
        }
        else if (kv.Value is VMManyAssociation)
        {
          var ass = kv.Value as VMManyAssociation;
          if (!ass.IsAdmin)
          {
            // A non-admin many link is always added, so an empty association gives an empty list
            // rather than a missing key.
            List<Dictionary<string, object>> lst = new List<Dictionary<string, object>>();
            foreach (var vmc in ass)
            {
              // Each element is cast to VMClass and flattened into its own new dictionary.
              lst.Add(DoDict(vmc as VMClass, new Dictionary<string, object>()));
            }
            resdict.Add(name, lst);
          }
        }

      }
      return resdict;
    }


    public string ViewModelAsJSon(ViewModelReferenceType vmref, string viewModelName, IObject root)
    {
      // Throws unless the static helper is installed; the helper does all the work.
      CheckNet45Part("ViewModelAsJSon");
      return _ViewModelReferenceService_net45Part.ViewModelAsJSon(vmref, viewModelName, root);
    }

    public string ViewModelAsXml(ViewModelReferenceType vmref, string viewModelName, IObject root)
    {
      Dictionary<string, string> columnnamedictionary;
      // The view-model data is always built as an XML document first, before any transform is
      // considered.
      var doc = ViewModelXMLUtils.GetDataAsXml(EcoServiceHelper.GetEcoSpaceService(_sp).GetEcoSpace() as Handles.EcoSpace, root, null, viewModelName, out columnnamedictionary);
      if (vmref.Value is ViewModel)
      {
        // An optional column named xslt on the root class holds an OCL expression; a string result
        // from that expression is used as the stylesheet.
        var xsltcolumn = (vmref.Value as ViewModel).RootViewModelClass.ColumnFromName("xslt");
        if (xsltcolumn != null)
        {
          // The expression is evaluated against the view model's element with its external
          // variables. A null or non-string result leaves the untransformed XML as the answer.
          var res = _sp.GetEcoService<IOclService>().Evaluate((vmref.Value as ViewModel).GetElement(), xsltcolumn.Expression, (vmref.Value as ViewModel).GetIExternalVariableList());
          if (res != null)
            if (res.AsObject is string)
      {
        var xsltstr = res.AsObject as string;
        using (System.IO.Stream stream = new System.IO.MemoryStream())
        {
          System.Xml.Xsl.XslCompiledTransform transf = new System.Xml.Xsl.XslCompiledTransform();
          // The stylesheet is compiled from the text on every call; a malformed stylesheet throws
          // out of this method.
          transf.Load(System.Xml.XmlReader.Create(new System.IO.StringReader(xsltstr)));
          transf.Transform(doc.CreateReader(), null, stream);
          stream.Flush();
          // Rewinds the stream so the reader starts at the transform's first byte; without this,
          // ReadToEnd would return an empty string.
          stream.Position = 0;
          System.IO.StreamReader reader = new System.IO.StreamReader(stream);
          string retval = reader.ReadToEnd();
          return retval;
        }
      }
        }
      }
      // SaveOptions.None writes the document indented.
      return doc.ToString(System.Xml.Linq.SaveOptions.None);
    }

    public bool SaveToFile(ViewModelReferenceType vmref, string filepathandname, byte[] data)
    {
      // Any exception, such as a missing directory or denied access, is caught and reported only
      // as false.
      try
      {
        // FileMode.Create truncates an existing file, so null data leaves an empty file behind and
        // still returns true.
        using (System.IO.FileStream wri = new System.IO.FileStream(filepathandname, System.IO.FileMode.Create))
        {
          if (data != null)
            wri.Write(data, 0, data.Length);
          wri.Flush();
          wri.Close();
        }
        return true;
      }
      catch
      {
        return false;
      }
    }

    /// <summary>
    /// Applies the XSLT text to the XML text and returns the output as a string; parse and
    /// stylesheet errors propagate to the caller.
    /// </summary>
    public string XsltTransformXml(ViewModelReferenceType vmref, string xslttext, string xmltext)
    {
      var doc = System.Xml.Linq.XDocument.Parse(xmltext);
      using (System.IO.Stream stream = new System.IO.MemoryStream())
      {
        System.Xml.Xsl.XslCompiledTransform transf = new System.Xml.Xsl.XslCompiledTransform();
        transf.Load(System.Xml.XmlReader.Create(new System.IO.StringReader(xslttext)));
        transf.Transform(doc.CreateReader(), null, stream);
        stream.Flush();
        // Rewound for the same reason as in ViewModelAsXml.
        stream.Position = 0;
        System.IO.StreamReader reader = new System.IO.StreamReader(stream);
        string retval = reader.ReadToEnd();
        return retval;
      }
    }

    /// <summary>
    /// Returns one "Severity: Message" string per validation warning or error, plus an "Exception:
    /// ..." entry if anything throws. An empty list means the document passed.
    /// </summary>
    public List<string> XmlValidateWithSchemas(ViewModelReferenceType vmref, string xml, IEnumerable<string> listofstringswithSchemaurls)
    {
      var returlist = new List<string>();
      try
      {//remove leading non xml chars
        // Drops everything before the first '<', e.g. "xyz<a/>" becomes "<a/>". A string with no
        // '<' shrinks to empty, Parse then throws, and the catch adds an Exception entry.
        while (xml.Length > 0 && xml[0] != '<')
          xml = xml.Substring(1);
        var doc = System.Xml.Linq.XDocument.Parse(xml);
        var lstschema = new System.Xml.Schema.XmlSchemaSet();
        foreach (var strs in listofstringswithSchemaurls)
        {
          // A null target namespace lets each schema's own targetNamespace be used; each string is
          // loaded as a schema location.
          lstschema.Add(null, strs);
        }
        var myXmlSchemaReaderSettings = new System.Xml.XmlReaderSettings();
        myXmlSchemaReaderSettings.ValidationType = System.Xml.ValidationType.Schema;
        // Warnings are reported as well as errors, and both reach the handler below instead of
        // being thrown.
        myXmlSchemaReaderSettings.ValidationFlags = myXmlSchemaReaderSettings.ValidationFlags
                | System.Xml.Schema.XmlSchemaValidationFlags.ReportValidationWarnings;
        myXmlSchemaReaderSettings.Schemas = lstschema;
        myXmlSchemaReaderSettings.ValidationEventHandler += new System.Xml.Schema.ValidationEventHandler(
          delegate (object o, System.Xml.Schema.ValidationEventArgs s)
          {
            returlist.Add(string.Format("{0}: {1}", s.Severity, s.Message));
          }
        );
        // Validation happens only as the reader advances, so the empty loop reads the whole
        // document to raise every event.
        using (var rd = System.Xml.XmlReader.Create(doc.CreateReader(), myXmlSchemaReaderSettings))
        {
          while (rd.Read())
          {
          }
        }
      }
      catch (System.Exception err)
      {
        // Messages collected before the exception stay in the list ahead of this entry.
        returlist.Add(string.Format("{0}: {1}", "Exception", err.Message));
      }
      return returlist;
    }

    /// <summary>
    /// This method and the forwarders after it do nothing when the reference does not hold a
    /// ViewModel.
    /// </summary>
    public void ExecuteFetchHints(ViewModelReferenceType vmref, IObjectList list)
    {
      if (vmref.Value is ViewModel)
      {
        (vmref.Value as ViewModel).ExecuteFetchHints(list);
      }
    }
    public void ExecuteQueryPlan(ViewModelReferenceType vmref)
    {
      if (vmref.Value is ViewModel)
      {
        (vmref.Value as ViewModel).ExecuteQueryPlan();
      }
    }

    public void SuspectExternalUpdateInvalidate(ViewModelReferenceType vmref, IObjectList list)
    {
      if (vmref.Value is ViewModel)
      {
        // Uses the persistence service of the view model's own provider, not _sp.
        EcoServiceHelper.GetPersistenceService((vmref.Value as ViewModel).EcoServiceProvider).SuspectExternalUpdateInvalidate(list);
      }
    }

    public void Save(ViewModelReferenceType vmref)
    {
      if (vmref.Value is ViewModel)
      {
        (vmref.Value as ViewModel).SaveContextBasedOnInstanceIdentity(false);
      }
    }

    public void Navigate(ViewModelReferenceType vmref, IObject root, string viewmodel)
    {
      if (vmref.Value is ViewModel)
      {
        // Navigation is queued to the main thread and this call returns at once. vmref.Value is
        // read again when the task runs, not at call time.
        EcoServiceHelper
        .GetAsyncSupportService(_sp)
        .DispatchTaskToMainThread(() =>
        {
          (vmref.Value as ViewModel).Navigate(root, viewmodel);
        }
        );

      }
    }

    public void NavigateUrl(ViewModelReferenceType vmref, string url, bool opennewtab = true)
    {
      if (vmref.Value is ViewModel)
      {
        // Same main-thread dispatch as Navigate; opennewtab defaults to true.
        EcoServiceHelper
        .GetAsyncSupportService(_sp)
        .DispatchTaskToMainThread(() =>
        {
          (vmref.Value as ViewModel).NavigateUrl(url, opennewtab);
        }
        );

      }

    }

    public void ExecuteAction(ViewModelReferenceType vmref, string viewModelClassName, string actioname)
    {
      if (vmref.Value is ViewModel)
      {
        (vmref.Value as ViewModel).ExecuteAction(viewModelClassName, actioname);
      }
    }

    public void ExecuteCurrentActionAgainOnce(ViewModelReferenceType vmref)
    {
      if (vmref.Value is ViewModel)
      {
        (vmref.Value as ViewModel).ExecuteCurrentActionAgainOnce();
      }
    }

    /// <summary>
    /// Checks if something can be executed at all, not CanExecute for the single instance - if you have listed this object in the CanExecuteObject some other place you may be able to run it successfully
    /// even if this IObject is not able to run it...
    /// </summary>
    /// <param name="vmref"></param>
    /// <param name="viewModelClassName"></param>
    /// <param name="actioname"></param>
    /// <returns></returns>
    public bool CanExecuteAction(ViewModelReferenceType vmref, string viewModelClassName, string actioname, SubscriberPair subscriberBlock)
    {
      if (vmref.Value is ViewModel)
      {
        return (vmref.Value as ViewModel).CanExecuteAction(viewModelClassName, actioname, subscriberBlock);
      }
      // False when the reference holds no ViewModel.
      return false;
    }

    public bool AccessGroupsEnable(ViewModelReferenceType vmref, string commasepofags, SubscriberPair subscriberBlock)
    {
      if (vmref.Value is ViewModel)
      {
        return (vmref.Value as ViewModel).AccessGroupsEnable(commasepofags, subscriberBlock);
      }

      // Unlike CanExecuteAction, a reference without a ViewModel reports the access groups as
      // enabled.
      return true;
    }


    public List<string> GetStylesInModel(ViewModelReferenceType vmref)
    {
      // The eco space is used only for its runtime type, which selects the actions runtime that
      // holds the style definitions.
      var ecosp = _sp.GetEcoService<IEcoSpaceService>() as Handles.EcoSpace;
      // The cached list is returned only when it exists and this instance's timestamp equals the
      // runtime's current StylesLastUpdateTime.
      if (_StylesInModelCacheSinceTheyDoNotChangeAfterInit != null
        && _StylesLastUpdateTime == ViewModelDefinitionsInApplication.GetActionsRuntime(ecosp.GetType()).StylesLastUpdateTime)
        lock (_StylesInModelCacheSinceTheyDoNotChangeAfterInit)
          return _StylesInModelCacheSinceTheyDoNotChangeAfterInit;

      // The new empty list is put in the static field before it is filled. Callers and
      // ResetStyleInModelToAllowForInjectedRefresh that lock on the same list wait until all keys
      // are in.
      _StylesInModelCacheSinceTheyDoNotChangeAfterInit = new List<string>();
      lock (_StylesInModelCacheSinceTheyDoNotChangeAfterInit)
      {
        foreach (var s in ViewModelDefinitionsInApplication.GetActionsRuntime(ecosp.GetType()).StyleDefinitionRuntimeDictionary.Keys)
        {
          _StylesInModelCacheSinceTheyDoNotChangeAfterInit.Add(s);
        }
        // Stamps this instance with the update time read after the keys were copied.
        _StylesLastUpdateTime = ViewModelDefinitionsInApplication.GetActionsRuntime(ecosp.GetType()).StylesLastUpdateTime;
        return _StylesInModelCacheSinceTheyDoNotChangeAfterInit;
      }
    }

    /// <summary>
    /// Special handling to allow injection of new theming in live application...
    /// </summary>
    public static void ResetStyleInModelToAllowForInjectedRefresh()
    {
      // Takes a snapshot so the null check, the lock and the comparison all refer to one list. The
      // field is cleared only if no rebuild replaced that list meanwhile, and only after any fill
      // holding its lock has finished.
      var cache = _StylesInModelCacheSinceTheyDoNotChangeAfterInit;
      if (cache != null)
        lock (cache)
          if (cache == _StylesInModelCacheSinceTheyDoNotChangeAfterInit)
            _StylesInModelCacheSinceTheyDoNotChangeAfterInit = null;
    }

    public void Download(ViewModelReferenceType vmref, string filename, byte[] bytes)
    {
      // The document service comes from the view model's provider; when none is registered, the
      // download is skipped without error.
      var eds = (vmref.Value as ViewModel).EcoServiceProvider.GetEcoService<IOpenDocumentService>();
      if (eds != null)
      {
        eds.InitiateUserDownloadOfData(filename, bytes);
      }
    }

    public string LogEntry(ViewModelReferenceType vmref, string entry)
    {
      (vmref.Value as ViewModel).LogEntry(entry);
      // Returns the entry unchanged after logging it.
      return entry;
    }

    public DisplayModeEnum GetDisplayModeEnum(ViewModelReferenceType vmref)
    {
      return (vmref.Value as ViewModel).DisplayMode;
    }

    public byte[] SysDocBatchZip(ViewModelReferenceType vmref, IObject sysdocbatch)
    {
      // A null batch, a SysDocs property that is not a multi-link, or an empty link all give a
      // zero-length array rather than an empty zip.
      if (sysdocbatch == null)
        return new byte[0];
      if (!(sysdocbatch.Properties["SysDocs"] is Framework.Impl.Frontside.MultiLinkPropertyImpl col))
        return new byte[0];
      if (col.Count == 0)
        return new byte[0];
      using (System.IO.MemoryStream strm = new System.IO.MemoryStream())
      {
        // leaveOpen true keeps the memory stream usable after the archive is disposed, which is
        // when the zip's central directory is written; ToArray below therefore sees the complete
        // archive.
        using (var archive = new System.IO.Compression.ZipArchive(strm, System.IO.Compression.ZipArchiveMode.Create, true))
        {
          foreach (IObject io in col)
          {
            byte[] cont = (io.Properties.TryGetName("DocData").AsObject as byte[]);
            string docname = io.Properties.TryGetName("DocName").AsObject as string;
            // ':' and ' ' become '_', e.g. "Q1: report.pdf" becomes "Q1__report.pdf"; a null
            // DocName throws here.
            docname = docname.Replace(':', '_').Replace(' ', '_');
            string dir = io.Properties.TryGetName("DocDirectory").AsObject as string;
            // A non-empty DocDirectory becomes a folder prefix, e.g. "invoices" gives the entry
            // "invoices/Q1__report.pdf".
            if (!string.IsNullOrEmpty(dir))
              dir += "/";
            // Documents with null or empty data are left out, so the zip can end up with no
            // entries.
            if (cont != null)
              if (cont.Length > 0)
              {
                System.IO.Compression.ZipArchiveEntry entr = archive.CreateEntry(dir + docname, System.IO.Compression.CompressionLevel.Optimal);
                System.IO.Stream sstrm = entr.Open();
                sstrm.Write(cont, 0, cont.Length);
                sstrm.Flush(); sstrm.Close();
              }
          }
        }
        strm.Flush();
        strm.Seek(0, System.IO.SeekOrigin.Begin);
        // ToArray copies the whole buffer whatever the stream position.
        return strm.ToArray();
      }
    }
    public void PSExpression_Refresh(ViewModelReferenceType vmref)
    {
      if (vmref.Value is ViewModel)
      {
        (vmref.Value as ViewModel).PSExpression_Refresh();
      }
    }

    public bool IsDirty(ViewModelReferenceType vmref, SubscriberPair subscriberBlock)
    {
      if (vmref.Value is ViewModel)
      {
        // GetDirtyList also subscribes the block's resubscriber, so calling IsDirty registers for
        // dirty-list notifications as well.
        var list = GetDirtyList(vmref, subscriberBlock);
        return list != null && list.Count > 0;
      }

      return false;
    }

    public IObjectList GetDirtyList(ViewModelReferenceType vmref, SubscriberPair subscriberBlock)
    {
      if (vmref.Value is ViewModel)
      {
        IObjectList l = (vmref.Value as ViewModel).GetDirtylistForSave();
        // When the block carries a resubscribe subscriber, that subscriber is subscribed to this
        // provider's dirty-list service.
        if (subscriberBlock.ResubscribeSubscriber != null)
        {
          EcoServiceHelper.GetDirtyListService(_sp).Subscribe(subscriberBlock.ResubscribeSubscriber);
        }
        return l;
      }
      // Null, not an empty list, when the reference holds no ViewModel.
      return null;
    }

    public void Search(ViewModelReferenceType vmref)
    {
      if (vmref.Value is ViewModel)
      {
        (vmref.Value as ViewModel).ExecuteSearchAction(false);
      }
    }

    /// <summary>
    /// Makes the same call as Search except that it passes true.
    /// </summary>
    public void ReQuery(ViewModelReferenceType vmref)
    {
      if (vmref.Value is ViewModel)
      {
        (vmref.Value as ViewModel).ExecuteSearchAction(true);
      }
    }

    /// <summary>
    /// Issues the same ExecuteSearchAction(false) call as Search.
    /// </summary>
    public void ImportTabSepData(ViewModelReferenceType vmref)
    {
      if (vmref.Value is ViewModel)
      {
        (vmref.Value as ViewModel).ExecuteSearchAction(false);
      }
    }

    public void Refresh(ViewModelReferenceType vmref)
    {
      if (vmref.Value is ViewModel)
      {
        (vmref.Value as ViewModel).ExecuteRefresh();
      }
    }
    public IElement ExecutePS(ViewModelReferenceType vmref, string viewModelClassName, string columnName)
    {
      if (vmref.Value is ViewModel)
      {
        return (vmref.Value as ViewModel).ExecutePS(viewModelClassName, columnName);
      }
      // Null when the reference holds no ViewModel.
      return null;
    }

    public void RunServerSideViewModelNow(ViewModelReferenceType vmref, string serversideviewmodelname)
    {
      if (vmref.Value is ViewModel)
      {
        // Runs only when the view model's provider has a persistence service. The condition
        // carries the server-side view-model name, and the list returned by GetAllWithCondition is
        // discarded.
        var persp = (vmref.Value as ViewModel).EcoServiceProvider.GetEcoService<IPersistenceService>();
        if (persp != null)
        {
          Ocl.Impl.RunServerSideViewModelNowCondition vc = new Ocl.Impl.RunServerSideViewModelNowCondition(serversideviewmodelname);
          persp.GetAllWithCondition(vc);
        }

      }
    }
    public string ViewModelName(ViewModelReferenceType vmref)
    {
      if (vmref.Value is ViewModel)
      {
        return (vmref.Value as ViewModel).Name;
      }
      // Empty string rather than null when the reference holds no ViewModel.
      return "";
    }

    public bool ShowActionMenuForCurrentInNesting(ViewModelReferenceType vmref, string nameofNesting)
    {
      var res = false;
      if (vmref.Value is ViewModel)
      {
        // Looks the nesting up by name directly; a null entry leaves the result false.
        var vmclass = (vmref.Value as ViewModel).AllViewModelClasses[nameofNesting];
        if (vmclass != null)
        {
          res = vmclass.ShowActionMenuForCurrentInNesting();
        }
      }
      return res;
    }

    public void ListActions(ViewModelReferenceType vmref, string nameofNesting, IElementCollection listToFillWithTuples,
      SubscriberPair subscriberBlock)
    {
      if (vmref.Value is ViewModel)
      {
        // The key is checked first, so an unknown nesting adds no tuples and subscribes nothing.
        if ((vmref.Value as ViewModel).AllViewModelClasses.ContainsKey(nameofNesting))
        {
          var vmclass = (vmref.Value as ViewModel).AllViewModelClasses[nameofNesting];
          if (vmclass != null)
          {
            foreach (var act in vmclass.Actions)
            {
              // Each action is turned into a tuple bound to this reference and appended to the
              // caller's collection.
              listToFillWithTuples.Add(act.GetAsTuple(vmref));
            }
            // The block's resubscriber is subscribed to the class's actions once all tuples are
            // added.
            vmclass.SubscribeToActions(subscriberBlock.ResubscribeSubscriber);
          }
        }
      }
    }

    /// <summary>
    /// Static helper shared by every instance and every service provider; null until
    /// Installnet45Part is called.
    /// </summary>
    static IViewModelReferenceService_net45Part _ViewModelReferenceService_net45Part;
    public static void Installnet45Part(IViewModelReferenceService_net45Part x)
    {
      // A later call replaces the earlier helper for all instances.
      _ViewModelReferenceService_net45Part = x;
    }

    #region Implementation of IViewModelReferenceService_net45Part
    public IElement JSonToObjects(ViewModelReferenceType vmref, IClass resultJsonRootType, string jsondata)
    {
      CheckNet45Part("JSonToObjects");
      return _ViewModelReferenceService_net45Part.JSonToObjects(vmref, resultJsonRootType, jsondata);
    }

    public IElement XmlToObjects(ViewModelReferenceType vmref, IClass resultXmlRootType, string xmldata)
    {
      CheckNet45Part("XmlToObjects");
      return _ViewModelReferenceService_net45Part.XmlToObjects(vmref, resultXmlRootType, xmldata);
    }
    #endregion Implementation of IViewModelReferenceService_net45Part

    /// <summary>
    /// Guards every call that delegates to the static helper, throwing a plain System.Exception
    /// that names the method when no helper is installed.
    /// </summary>
    void CheckNet45Part(string methname)
    {
      if (_ViewModelReferenceService_net45Part == null)
        throw new System.Exception("In order to use " + methname + " you reference NorviRen.Net.Http.dll , you must call the NorviRenRestLogic.Install() before this operation");
    }

    /// <summary>
    /// This REST call and the SOAP, remote turnkey and grid-export calls below pass their arguments
    /// straight to the installed helper after the same check.
    /// </summary>
    public string RestGet(ViewModelReferenceType vmref, string endpoint, string user, string pwd, string nestingWithParams)
    {
      CheckNet45Part("RestGet");
      return _ViewModelReferenceService_net45Part.RestGet(vmref, endpoint, user, pwd, nestingWithParams);
    }

    public string RestHead(ViewModelReferenceType vmref, string endpoint, string user, string pwd, string nestingWithParams)
    {
      CheckNet45Part("RestHead");
      return _ViewModelReferenceService_net45Part.RestHead(vmref, endpoint, user, pwd, nestingWithParams);
    }

    public string RestDelete(ViewModelReferenceType vmref, string endpoint, string user, string pwd, string nestingWithParams)
    {
      CheckNet45Part("RestDelete");
      return _ViewModelReferenceService_net45Part.RestDelete(vmref, endpoint, user, pwd, nestingWithParams);
    }

    public byte[] RestDownload(ViewModelReferenceType vmref, string endpoint, string user, string pwd, string nestingWithParams)
    {
      CheckNet45Part("RestDownload");
      return _ViewModelReferenceService_net45Part.RestDownload(vmref, endpoint, user, pwd, nestingWithParams);
    }

    public string RestPost(ViewModelReferenceType vmref, string endpoint, string user, string pwd, string nestingWithParams)
    {
      CheckNet45Part("RestPost");
      return _ViewModelReferenceService_net45Part.RestPost(vmref, endpoint, user, pwd, nestingWithParams);
    }

    public string RestPut(ViewModelReferenceType vmref, string endpoint, string user, string pwd, string nestingWithParams)
    {
      CheckNet45Part("RestPut");
      return _ViewModelReferenceService_net45Part.RestPut(vmref, endpoint, user, pwd, nestingWithParams);
    }

    public string RestPatch(ViewModelReferenceType vmref, string endpoint, string user, string pwd, string nestingWithParams)
    {
      CheckNet45Part("RestPatch");
      return _ViewModelReferenceService_net45Part.RestPatch(vmref, endpoint, user, pwd, nestingWithParams);
    }

    public string SoapCall(ViewModelReferenceType vmref, string url, string action, string actionnamespace, string user, string pwd, string nestingWithParams, bool passwordDigest, string SOAPAction)
    {
      CheckNet45Part("SoapCall");
      return _ViewModelReferenceService_net45Part.SoapCall(vmref, url, action, actionnamespace, user, pwd, nestingWithParams, passwordDigest, SOAPAction);
    }

    public string RemoteTurnkeyConnectGetSessionKey(ViewModelReferenceType vmref, string url, string user, string pwd)
    {
      CheckNet45Part("RemoteTurnkeyConnectGetSessionKey");
      return _ViewModelReferenceService_net45Part.RemoteTurnkeyConnectGetSessionKey(vmref, url, user, pwd);
    }

    public string RemoteTurnkeyExecuteAction(ViewModelReferenceType vmref, string sessionKey, string vmclassid, string actionName)
    {
      CheckNet45Part("RemoteTurnkeyExecuteAction");
      return _ViewModelReferenceService_net45Part.RemoteTurnkeyExecuteAction(vmref, sessionKey, vmclassid, actionName);
    }

    public string RemoteTurnkeyGetStringValue(ViewModelReferenceType vmref, string sessionKey, string vmclassid, string columnName)
    {
      CheckNet45Part("RemoteTurnkeyGetStringValue");
      return _ViewModelReferenceService_net45Part.RemoteTurnkeyGetStringValue(vmref, sessionKey, vmclassid, columnName);
    }

    public byte[] RemoteTurnkeyGetByteArray(ViewModelReferenceType vmref, string sessionKey, string vmclassid, string columnName)
    {
      CheckNet45Part("RemoteTurnkeyGetByteArray");
      return _ViewModelReferenceService_net45Part.RemoteTurnkeyGetByteArray(vmref, sessionKey, vmclassid, columnName);
    }

    public string RemoteTurnkeySetStringValue(ViewModelReferenceType vmref, string sessionKey, string vmclassid, string columnName, string value)
    {
      CheckNet45Part("RemoteTurnkeySetStringValue");
      return _ViewModelReferenceService_net45Part.RemoteTurnkeySetStringValue(vmref, sessionKey, vmclassid, columnName, value);
    }

    public string RemoteTurnkeySetByteArray(ViewModelReferenceType vmref, string sessionKey, string vmclassid, string columnName, byte[] value)
    {
      CheckNet45Part("RemoteTurnkeySetByteArray");
      return _ViewModelReferenceService_net45Part.RemoteTurnkeySetByteArray(vmref, sessionKey, vmclassid, columnName, value);
    }

    public string RemoteTurnkeyCloseSession(ViewModelReferenceType vmref, string sessionKey)
    {
      CheckNet45Part("RemoteTurnkeyCloseSession");
      return _ViewModelReferenceService_net45Part.RemoteTurnkeyCloseSession(vmref, sessionKey);
    }

    public string GetGridAsTabSepData(ViewModelReferenceType vmref, string columnName)
    {
      CheckNet45Part("GetGridAsTabSepData");
      return _ViewModelReferenceService_net45Part.GetGridAsTabSepData(vmref, columnName);
    }

    public static bool IsInstalled(IEcoServiceProvider sp)
    {
      // True when any IViewModelReferenceService is registered on the provider, whatever its
      // implementation.
      return sp.GetEcoService<IViewModelReferenceService>() != null;
    }

    public static void InstallAsEALMethod(IEcoServiceProvider sp)
    {
      // The new instance keeps this provider, so its calls resolve services through the provider
      // it was registered on.
      sp.RegisterEcoService<IViewModelReferenceService>(new ViewModelReferenceTypeSupport(sp));
    }
  }
}
