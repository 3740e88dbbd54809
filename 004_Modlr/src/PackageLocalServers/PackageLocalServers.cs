/*
 * SyncedFile watches the single file named by its Path and, when the file changes, copies it into
 * AssetsSingleton.ServerFolder under the same path relative to the root folder tree, then asks
 * AssetsSingleton to raise OnReloadWebPage on the UI dispatcher. AssetsSingleton holds the folder
 * settings and two root FileSystemObjectInfo objects; EnsureChildrenUnder brings one directory
 * level of that tree in line with the disk by adding new entries and deleting vanished ones. Both
 * classes keep every attribute and association value in an Eco content object addressed by member
 * index. SyncedFile finds the singleton with the OCL expression "AssetsSingleton.oclSingleton",
 * and MainThreadDispatcher must be set before any change is transported.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using System.Threading.Tasks;
using Eco.Handles;
using Eco.ObjectRepresentation;
using System.Runtime.CompilerServices;

namespace PackageLocalServers
{
  /// <summary>Eco.UmlCodeAttributes.UmlElementAttribute(Id = "a6df5e2c-c5aa-4bf8-b04c-e1a6db08d623")</summary>
  [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id = "a6df5e2c-c5aa-4bf8-b04c-e1a6db08d623")]
    /// <summary>Eco.UmlCodeAttributes.UmlTaggedValueAttribute("persistence", "transient")</summary>
  [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("persistence", "transient")]
    /// <summary>Eco.UmlCodeAttributes.PreserveAttribute</summary>
  [global::Eco.UmlCodeAttributes.PreserveAttribute()]
    /// <summary>Eco.UmlCodeAttributes.ChecksumAttribute(1801292259)</summary>
  [global::Eco.UmlCodeAttributes.ChecksumAttribute(1801292259)]
  public class SyncedFile : global::Eco.ObjectImplementation.ILoopBack3, global::Eco.ObjectImplementation.ILoopBack2, global::Eco.ObjectImplementation.ILoopBack, global::Eco.ObjectRepresentation.IObjectProvider, global::Eco.ObjectRepresentation.IEcoObject, global::System.ComponentModel.INotifyPropertyChanged {
    #region Class ECO specifics
    /// <summary>
    /// Rebuilt by PathChanged each time Path is set; it watches only the one file that Path names.
    /// </summary>
    private global::System.IO.FileSystemWatcher _FileSystemWatcher;


    /// <summary>
    /// Debounce flag. Set when a change is accepted and cleared 500 ms later on a background task,
    /// so any Changed events that arrive in between are ignored. A single save often raises several
    /// Changed events.
    /// </summary>
    private bool _flaggedForTransport;

    /// <summary>
    /// Backing store for all members; the Path accessors and the index methods read and write
    /// through it.
    /// </summary>
    protected global::Eco.ObjectImplementation.IContent eco_Content;

    /// <summary>
    /// Unsubscribes from the watcher so this object stops reacting to file changes; canDelete is
    /// left as it was.
    /// </summary>
    private void PreDelete(ref bool canDelete)
    {
      if (_FileSystemWatcher != null)
        _FileSystemWatcher.Changed -= _FileSystemWatcher_Changed;
    }

    private void _FileSystemWatcher_Changed(object sender, global::System.IO.FileSystemEventArgs e)
    {
      if (_flaggedForTransport)
        return;
      _flaggedForTransport = true;

      // The singleton is looked up on every event through this object's own service provider.
      var assetsSingleton = global::Eco.Services.EcoServiceHelper.GetOclService(this.ServiceProvider()).Evaluate("AssetsSingleton.oclSingleton").GetValue<AssetsSingleton>();
      // Without a root tree there is no base to make the path relative to, so the flag is cleared
      // and later events can try again.
      if (assetsSingleton.FileSystemObjectInfo == null)
      {
        _flaggedForTransport = false;
        return;
      }
      var thePathToMoveFrom = this.Path;
      // Example: Path "C:\assets\img\a.png" with root Path "C:\assets" gives "\img\a.png". Replace
      // strips the root text wherever it occurs in the string.
      var theRelativePathToMoveFrom = thePathToMoveFrom.Replace(assetsSingleton.FileSystemObjectInfo.Path, "");
      // ServerFolder is joined to the relative path with no separator added, so it relies on the
      // leading backslash left by the Replace above, as in "D:\srv" + "\img\a.png".
      var thePathToMoveTo = assetsSingleton.ServerFolder;
      // Runs off the watcher's event thread; all values it needs are captured first.
      Task.Factory.StartNew(() =>
      {
        // Waits 500 ms; during this window further Changed events are dropped by the flag.
        System.Threading.Thread.Sleep(500);
        // Cleared before copying, so a change made during the copy starts a new cycle.
        _flaggedForTransport = false;
        Transport(thePathToMoveFrom, thePathToMoveTo, theRelativePathToMoveFrom, assetsSingleton.MainThreadDispatcher);
      });
    }


    /// <summary>
    /// Runs on the background task. It creates the destination folders, copies the file over any
    /// existing copy, and then queues the GUI nudge on the dispatcher, where the Eco objects are
    /// touched again.
    /// </summary>
    private void Transport(string thePathToMoveFrom, string thePathToMoveTo, string theRelativePathToMoveFrom, System.Windows.Threading.Dispatcher mainThreadDispatcher)
    {
      // Creates every missing folder on the destination path and does nothing if they already
      // exist.
      System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(thePathToMoveTo + theRelativePathToMoveFrom));
      // Passing true lets a newer version overwrite the copy made by an earlier change.
      System.IO.File.Copy(thePathToMoveFrom, thePathToMoveTo + theRelativePathToMoveFrom, true);
      // BeginInvoke returns at once. ApplicationIdle priority makes the reload wait until the UI
      // thread has nothing more urgent to do.
      mainThreadDispatcher.BeginInvoke(new Action(() =>
      {
        var orgp = global::Eco.Services.EcoServiceHelper.GetOclService(this.ServiceProvider());

        var assetsSingleton = orgp.Evaluate("AssetsSingleton.oclSingleton").GetValue<AssetsSingleton>();
        // Raises OnReloadWebPage; nothing happens if no one has subscribed.
        assetsSingleton.ReLoadWebPage(); // nudge the GUI
      }), System.Windows.Threading.DispatcherPriority.ApplicationIdle);

    }

    /// <summary>
    /// Member index table: Path is the only member, at index 0, so the count is 1.
    /// </summary>
    public struct Eco_LoopbackIndices
    {
      public const int Eco_FirstMember = 0;
      public const int Path = 0;
      public const int Eco_MemberCount = 1;
    }

    /// <summary>Constructor None, ObjectProvider</summary>
    /// <param name="serviceProvider">
    /// The service provider that should be used by the instance.
    /// </param>
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public SyncedFile(global::Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) {
      // Initialize gets content from the Eco factory. If ObjectCreated then throws, Deinitialize
      // runs and the exception is rethrown.
      this.Initialize(serviceProvider);
      try {
        this.ObjectCreated();
      }
      catch (global::System.Exception) {
        this.Deinitialize(serviceProvider);
        throw;
      }
    }
    
    /// <summary>Constructor None</summary>
    /// <param name="content">
    /// The content wrapper the instance should assume.
    /// </param>
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public SyncedFile(global::Eco.ObjectImplementation.IContent content) {
      // Adopts content the caller already made, instead of asking a factory for it.
      this.eco_Content = content;
      content.AssertLoopbackUnassigned();
    }
    
    /// <summary>Constructor NonOCL</summary>
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public SyncedFile() {
      // With no service provider, values are held in offline storage.
      this.eco_Content = new global::Eco.ObjectImplementation.EcoOfflineValues();
      this.ObjectCreated();
    }
    
    /// <summary>Method Pre</summary>
    private void ObjectCreated() {
    }
    
    /// <summary>
    /// Only index 0 is mapped. It goes through the Path setter, so the watcher is rebuilt; any
    /// other index throws IndexOutOfRangeException.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public virtual void set_MemberByIndex(int index, object value) {
      switch (index) {
        case Eco_LoopbackIndices.Path:
          this.Path = ((string)(value));
          return;
      }
      throw new global::System.IndexOutOfRangeException();
    }
    
    /// <summary>
    /// Index 0 returns Path; any other index throws IndexOutOfRangeException.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public virtual object get_MemberByIndex(int index) {
      switch (index) {
        case Eco_LoopbackIndices.Path:
          return this.Path;
      }
      throw new global::System.IndexOutOfRangeException();
    }
    
    /// <summary>IObjectProvider.AsIObject</summary>
    /// <returns>
    /// The reflection interface associated with the instance.
    /// </returns>
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    global::Eco.ObjectRepresentation.IObject global::Eco.ObjectRepresentation.IObjectProvider.AsIObject() {
      return this.eco_Content.AsIObject();
    }
    
    /// <summary>ILoopBack2.SetContent</summary>
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    void global::Eco.ObjectImplementation.ILoopBack2.SetContent(global::Eco.ObjectImplementation.IContent content) {
      // Content can be assigned only once; a second call throws InvalidOperationException.
      if ((this.eco_Content != null)) {
        throw new global::System.InvalidOperationException();
      }
      this.eco_Content = content;
    }
    
    /// <summary>ILoopBack3.GetContent</summary>
    /// <returns>
    /// The content wrapper the instance assumed.
    /// </returns>
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    global::Eco.ObjectImplementation.IContent global::Eco.ObjectImplementation.ILoopBack3.GetContent() {
      return this.eco_Content;
    }
    
    /// <summary>AsIObject</summary>
    /// <returns>
    /// The reflection interface associated with the instance.
    /// </returns>
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public virtual global::Eco.ObjectRepresentation.IObjectInstance AsIObject() {
      return this.eco_Content.AsIObject();
    }
    
    /// <summary>
    /// Subscriptions are forwarded to the content, so PropertyChanged is raised by the Eco content
    /// and not by this class.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    event global::System.ComponentModel.PropertyChangedEventHandler global::System.ComponentModel.INotifyPropertyChanged.PropertyChanged {
      add {
        ((global::System.ComponentModel.INotifyPropertyChanged)(this.eco_Content)).PropertyChanged += value;
      }
      remove {
        ((global::System.ComponentModel.INotifyPropertyChanged)(this.eco_Content)).PropertyChanged -= value;
      }
    }
    
    /// <summary>Initialize</summary>
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    protected virtual void Initialize(global::Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) {
      // Runs only when no content exists yet. eco_Content is used right after CreateContent(this),
      // so the factory must have assigned it by then.
      if ((this.eco_Content == null)) {
        global::Eco.ObjectImplementation.IInternalObjectContentFactory objectContentFactory = serviceProvider.GetEcoService<global::Eco.ObjectImplementation.IInternalObjectContentFactory>();
        objectContentFactory.CreateContent(this);
        this.eco_Content.LoopbackValid();
      }
    }
    
    /// <summary>Deinitialize</summary>
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    protected virtual void Deinitialize(global::Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) {
      if ((this.eco_Content == null)) {
        global::Eco.ObjectImplementation.IInternalObjectContentFactory objectContentFactory = serviceProvider.GetEcoService<global::Eco.ObjectImplementation.IInternalObjectContentFactory>();
        objectContentFactory.CreateContentFailed(this.eco_Content, this);
        this.eco_Content = null;
      }
    }
    #endregion
    
    #region Attributes

    /// <summary>AttributeInfo: Path</summary>
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.AllowNULL", "True")]
    [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id = "0038476d-4056-4c4b-ab72-3bde9d68855a", Index = 0)]
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.HasUserCode", "True")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public string Path {
      get {
        // Reads member 0 from the content; null is allowed.
        string value = ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(0, typeof(string))));
        return value;
      }
      set {
        string oldValueLocal;
        // The old value is read before the write so it can be passed on to PathChanged.
        oldValueLocal = this.Path;
        string newValueLocal = value;
        bool cancelSetValue;
        cancelSetValue = false;
        // cancelSetValue is never set to true in this setter, so every assignment is stored and
        // PathChanged runs, even when the value has not changed.
        if ((cancelSetValue != true)) {
          this.eco_Content.set_MemberByIndex_OfflineAware(0, value, "Path");
          PathChanged(oldValueLocal, newValueLocal, value);
        }
      }
    }

    /// <summary>
    /// Replaces the watcher for the new path. Example: "C:\assets\img\a.png" gives Filter "a.png"
    /// in folder "C:\assets\img". Only Changed is handled, so creating, renaming or deleting the
    /// file does not trigger a copy.
    /// </summary>
    private void PathChanged(string oldValue, string newValue, string finalValue)
    {
      // Detaches the previous handler, so the old watcher no longer calls into this object.
      if (_FileSystemWatcher != null)
        _FileSystemWatcher.Changed -= _FileSystemWatcher_Changed;
      _FileSystemWatcher = new global::System.IO.FileSystemWatcher();
      _FileSystemWatcher.Filter = System.IO.Path.GetFileName(newValue);
      _FileSystemWatcher.Path = System.IO.Path.GetDirectoryName(newValue);
      _FileSystemWatcher.Changed += _FileSystemWatcher_Changed;
      // No events are raised until this is set, so it comes last, after the filter, path and
      // handler are in place.
      _FileSystemWatcher.EnableRaisingEvents = true;
    }
    #endregion
  }
  /// <summary>Eco.UmlCodeAttributes.UmlElementAttribute(Id = "3a4ce9bd-92e5-46aa-a8ca-be7c3d495cfb")</summary>
  [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id = "3a4ce9bd-92e5-46aa-a8ca-be7c3d495cfb")]
    /// <summary>Eco.UmlCodeAttributes.UmlTaggedValueAttribute("persistence", "transient")</summary>
  [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("persistence", "transient")]
    /// <summary>Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.IsSingleton", "True")</summary>
  [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.IsSingleton", "True")]
    /// <summary>Eco.UmlCodeAttributes.PreserveAttribute</summary>
  [global::Eco.UmlCodeAttributes.PreserveAttribute()]
    /// <summary>Eco.UmlCodeAttributes.ChecksumAttribute(-151860952)</summary>
  [global::Eco.UmlCodeAttributes.ChecksumAttribute(-151860952)]
  public class AssetsSingleton : global::Eco.ObjectImplementation.ILoopBack3, global::Eco.ObjectImplementation.ILoopBack2, global::Eco.ObjectImplementation.ILoopBack, global::Eco.ObjectRepresentation.IObjectProvider, global::Eco.ObjectRepresentation.IEcoObject, global::System.ComponentModel.INotifyPropertyChanged {
    /// <summary>
    /// Dispatcher of the UI thread, used by SyncedFile.Transport to come back to the UI. Only code
    /// in this assembly can assign it, and it is null until then.
    /// </summary>
    public System.Windows.Threading.Dispatcher MainThreadDispatcher { get; internal set; }
    #region Class ECO specifics
    /// <summary>
    /// Backing store for all five members, addressed by the indices in Eco_LoopbackIndices.
    /// </summary>
    protected global::Eco.ObjectImplementation.IContent eco_Content;

    /// <summary>
    /// Brings one directory level of the tree in line with the disk and does not recurse; for a
    /// file it does nothing. Example: children {a, b} with disk entries {b, c} keeps b, adds c and
    /// deletes a.
    /// </summary>
    internal void EnsureChildrenUnder(FileSystemObjectInfo fsoi)
    {
      if (fsoi.IsDirectory)
      {
        // Keys are the children's Path values. A duplicate Path among the children makes Add throw
        // ArgumentException.
        var FileSystemObjectInfosToBeDeletedAfterwards = new Dictionary<string, FileSystemObjectInfo>();
        foreach (var child in fsoi.Children)
          FileSystemObjectInfosToBeDeletedAfterwards.Add(child.Path, child);
        var di = new System.IO.DirectoryInfo(fsoi.Path);
        // Returns both files and subfolders, and throws if the folder no longer exists.
        var fsis = di.GetFileSystemInfos();
        foreach (var fsi in fsis)
        {
          // A match means the child still exists on disk; removing it from the map keeps it from
          // being deleted below.
          if (FileSystemObjectInfosToBeDeletedAfterwards.ContainsKey(fsi.FullName))
          {
            FileSystemObjectInfosToBeDeletedAfterwards.Remove(fsi.FullName);
          }
          else
          {
            // IsDirectory comes from the runtime type of the entry, and Path is the full name, so
            // later runs can match it.
            var childFSOI = new FileSystemObjectInfo(this.ServiceProvider()) {Name = fsi.Name, IsDirectory = fsi is System.IO.DirectoryInfo, Path = fsi.FullName};
            fsoi.Children.Add(childFSOI);
          }
        }
        foreach (var childsThatNoLongerExists in FileSystemObjectInfosToBeDeletedAfterwards.Values)
        {
          // Whatever is left in the map was not found on disk and is deleted through the Eco
          // object interface.
          childsThatNoLongerExists.AsIObject().Delete();
        }
      }
    }
    /// <summary>
    /// Creates the root object once. Later calls rename the same object in place and leave its
    /// existing Children as they were.
    /// </summary>
    internal FileSystemObjectInfo EnsureRootFolder(string pathToAssetsTK)
    {
      if (this.FileSystemObjectInfo == null)
      {
        var fsoi = new FileSystemObjectInfo(this.ServiceProvider());
        this.FileSystemObjectInfo = fsoi;
      }
      // GetFileName of "C:\assets" is "assets"; a path ending in a separator gives an empty name.
      this.FileSystemObjectInfo.Name = System.IO.Path.GetFileName(pathToAssetsTK);
      this.FileSystemObjectInfo.IsDirectory = true;
      this.FileSystemObjectInfo.Path = pathToAssetsTK;
      return this.FileSystemObjectInfo;
    }
    /// <summary>
    /// Raised from ReLoadWebPage, which Transport calls on the UI dispatcher after a copy.
    /// </summary>
    public event EventHandler<EventArgs> OnReloadWebPage;
    internal void ReLoadWebPage()
    {
      if (OnReloadWebPage != null)
        OnReloadWebPage.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Unlike EnsureRootFolder, this replaces the object when the path differs. Example: a stored
    /// path "C:\a" with a request for "C:\b" creates a new object for "C:\b"; the same path returns
    /// the existing one.
    /// </summary>
    public FileSystemObjectInfo EnsureRootFolderComponents(string pathToComponents)
    {
      if (this.FileSystemObjectInfoForComponents != null && this.FileSystemObjectInfoForComponents.Path != pathToComponents)
        this.FileSystemObjectInfoForComponents = null;

      if (this.FileSystemObjectInfoForComponents == null)
      {
        var fsoi = new FileSystemObjectInfo(this.ServiceProvider()) {Name = System.IO.Path.GetFileName(pathToComponents), IsDirectory = true, Path = pathToComponents};
        this.FileSystemObjectInfoForComponents = fsoi;
      }
      return this.FileSystemObjectInfoForComponents;
    }

    /// <summary>
    /// Indices 0 to 2 are attributes and 3 to 4 are associations, five members in all.
    /// </summary>
    public struct Eco_LoopbackIndices
    {
      public const int Eco_FirstMember = 0;
      public const int EXTComponentsFolder = 0;
      public const int ServerFolder = 1;
      public const int Guid = 2;
      public const int FileSystemObjectInfoForComponents = 3;
      public const int FileSystemObjectInfo = 4;
      public const int Eco_MemberCount = 5;
    }

    /// <summary>Constructor None, ObjectProvider</summary>
    /// <param name="serviceProvider">
    /// The service provider that should be used by the instance.
    /// </param>
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public AssetsSingleton(global::Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) {
      // Content comes from the Eco factory.
      this.Initialize(serviceProvider);
      try {
      }
      catch (global::System.Exception) {
        // Cleanup on failure, followed by rethrowing the exception.
        this.Deinitialize(serviceProvider);
        throw;
      }
    }
    
    /// <summary>Constructor None</summary>
    /// <param name="content">
    /// The content wrapper the instance should assume.
    /// </param>
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public AssetsSingleton(global::Eco.ObjectImplementation.IContent content) {
      this.eco_Content = content;
      content.AssertLoopbackUnassigned();
    }
    
    /// <summary>Constructor NonOCL</summary>
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public AssetsSingleton() {
      // Offline storage is used when there is no service provider.
      this.eco_Content = new global::Eco.ObjectImplementation.EcoOfflineValues();
    }
    
    /// <summary>
    /// Every index throws, including 0 to 4. The properties below read and write eco_Content
    /// directly and do not use this method.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public virtual void set_MemberByIndex(int index, object value) {
      throw new global::System.IndexOutOfRangeException();
    }
    
    /// <summary>
    /// Every index throws; values are read through the properties instead.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public virtual object get_MemberByIndex(int index) {
      throw new global::System.IndexOutOfRangeException();
    }
    
    /// <summary>IObjectProvider.AsIObject</summary>
    /// <returns>
    /// The reflection interface associated with the instance.
    /// </returns>
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    global::Eco.ObjectRepresentation.IObject global::Eco.ObjectRepresentation.IObjectProvider.AsIObject() {
      return this.eco_Content.AsIObject();
    }
    
    /// <summary>ILoopBack2.SetContent</summary>
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    void global::Eco.ObjectImplementation.ILoopBack2.SetContent(global::Eco.ObjectImplementation.IContent content) {
      // Content can be assigned only once; a second call throws InvalidOperationException.
      if ((this.eco_Content != null)) {
        throw new global::System.InvalidOperationException();
      }
      this.eco_Content = content;
    }
    
    /// <summary>ILoopBack3.GetContent</summary>
    /// <returns>
    /// The content wrapper the instance assumed.
    /// </returns>
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    global::Eco.ObjectImplementation.IContent global::Eco.ObjectImplementation.ILoopBack3.GetContent() {
      return this.eco_Content;
    }
    
    /// <summary>AsIObject</summary>
    /// <returns>
    /// The reflection interface associated with the instance.
    /// </returns>
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public virtual global::Eco.ObjectRepresentation.IObjectInstance AsIObject() {
      return this.eco_Content.AsIObject();
    }
    
    /// <summary>
    /// Notifications come from the content object.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    event global::System.ComponentModel.PropertyChangedEventHandler global::System.ComponentModel.INotifyPropertyChanged.PropertyChanged {
      add {
        ((global::System.ComponentModel.INotifyPropertyChanged)(this.eco_Content)).PropertyChanged += value;
      }
      remove {
        ((global::System.ComponentModel.INotifyPropertyChanged)(this.eco_Content)).PropertyChanged -= value;
      }
    }
    
    /// <summary>Initialize</summary>
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    protected virtual void Initialize(global::Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) {
      // Runs only when no content exists yet; the factory must have set eco_Content before
      // LoopbackValid is called.
      if ((this.eco_Content == null)) {
        global::Eco.ObjectImplementation.IInternalObjectContentFactory objectContentFactory = serviceProvider.GetEcoService<global::Eco.ObjectImplementation.IInternalObjectContentFactory>();
        objectContentFactory.CreateContent(this);
        this.eco_Content.LoopbackValid();
      }
    }
    
    /// <summary>Deinitialize</summary>
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    protected virtual void Deinitialize(global::Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) {
      if ((this.eco_Content == null)) {
        global::Eco.ObjectImplementation.IInternalObjectContentFactory objectContentFactory = serviceProvider.GetEcoService<global::Eco.ObjectImplementation.IInternalObjectContentFactory>();
        objectContentFactory.CreateContentFailed(this.eco_Content, this);
        this.eco_Content = null;
      }
    }
    #endregion
    
    #region Attributes

    /// <summary>AttributeInfo: EXTComponentsFolder</summary>
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.AllowNULL", "True")]
    [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id = "0c88b12f-45ed-4aa1-9b82-fc5efc29b048", Index=0)]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public string EXTComponentsFolder {
      get {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(0, typeof(string))));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(0, value, "EXTComponentsFolder");
      }
    }
    
    /// <summary>AttributeInfo: ServerFolder</summary>
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.AllowNULL", "True")]
    [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id = "85306fec-0996-4c02-b584-02abcb9b8ba9", Index=1)]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public string ServerFolder {
      get {
        // Destination root for copies; SyncedFile joins it directly to a path that starts with a
        // backslash.
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(1, typeof(string))));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(1, value, "ServerFolder");
      }
    }
    
    /// <summary>AttributeInfo: Guid</summary>
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.AllowNULL", "True")]
    [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id = "b0c739e9-2f2e-4452-9243-737950a4ccfb", Index=2)]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public string Guid {
      get {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(2, typeof(string))));
      }
      set {
        // Stored as text; nothing in this class fills it in.
        this.eco_Content.set_MemberByIndex_OfflineAware(2, value, "Guid");
      }
    }
    #endregion
    
    #region Associations

    /// <summary>AssociationInfo: FileSystemObjectInfoForComponents</summary>
    [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(PackageLocalServersPackage.AssetsSingletonTheWinThatShowComponentsFileSystemObjectInfoFileSystemObjectInfoForComponents), Index=1)]
    [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "1")]
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id = "5b1f7cfe-cc13-4beb-ab98-b6c5526b81c4", Index = 3)]
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.Embed", "False")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public FileSystemObjectInfo FileSystemObjectInfoForComponents {
      // Root of the components tree. EnsureRootFolderComponents replaces it when the requested
      // path changes.
      get {
        return ((FileSystemObjectInfo)(this.eco_Content.get_MemberByIndex_OfflineAware(3, typeof(FileSystemObjectInfo))));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(3, value, "FileSystemObjectInfoForComponents");
      }
    }

    /// <summary>AssociationInfo: FileSystemObjectInfo</summary>
    [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(PackageLocalServersPackage.AssetsSingletonTheWinThatShowFilesFileSystemObjectInfoFileSystemObjectInfo), Index=1)]
    [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("aggregation", global::Eco.UmlRt.AggregationKind.Composite)]
    [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "1")]
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id = "84dbc79e-261e-4718-8720-1abc338fd02d", Index = 4)]
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.Embed", "False")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public FileSystemObjectInfo FileSystemObjectInfo {
      // Root of the file tree, composite-aggregated. SyncedFile strips its Path from file paths,
      // and while it is null no copying happens.
      get {
        return ((FileSystemObjectInfo)(this.eco_Content.get_MemberByIndex_OfflineAware(4, typeof(FileSystemObjectInfo))));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(4, value, "FileSystemObjectInfo");
      }
    }
    #endregion
  }
}
