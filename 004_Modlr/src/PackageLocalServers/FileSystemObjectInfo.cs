/*
 * Defines a transient ECO object with three attributes, Name, IsDirectory and Path, and a Children
 * list of its own class. Every value lives in the IContent held in eco_Content and is reached by
 * member index; the properties, AsIObject and PropertyChanged subscriptions all pass straight to
 * it. Content arrives by one of three routes: the space's content factory through Initialize, a
 * content passed to the constructor, or ILoopBack2.SetContent. The parameterless constructor
 * instead starts with an offline value store.
 */
namespace PackageLocalServers
{
  /// <summary>A file or folder on disk, shown as a tree under an asset root (AssetsSingleton.EnsureChildrenUnder).</summary>
  [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id = "ef425a71-5898-49b6-bd29-6f26c33fdc46")]
  [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("persistence", "transient")]
  [global::Eco.UmlCodeAttributes.PreserveAttribute()]
  public class FileSystemObjectInfo : global::Eco.ObjectImplementation.ILoopBack3, global::Eco.ObjectImplementation.ILoopBack2, global::Eco.ObjectImplementation.ILoopBack, global::Eco.ObjectRepresentation.IObjectProvider, global::Eco.ObjectRepresentation.IEcoObject, global::System.ComponentModel.INotifyPropertyChanged {
    #region Class ECO specifics
    /// <summary>
    /// Holds all member values; once set, SetContent refuses to replace it, and every member access
    /// below dereferences it.
    /// </summary>
    protected global::Eco.ObjectImplementation.IContent eco_Content;

    /// <summary>
    /// Index of each member within the content, with Eco_MemberCount counting them. The accessors
    /// below pass the same numbers as literals, so the two must stay in step.
    /// </summary>
    public struct Eco_LoopbackIndices
    {
      public const int Eco_FirstMember = 0;
      public const int Name = 0;
      public const int IsDirectory = 1;
      public const int Path = 2;
      public const int Children = 3;
      public const int Eco_MemberCount = 4;
    }

    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public FileSystemObjectInfo(global::Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) {
      this.Initialize(serviceProvider);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public FileSystemObjectInfo(global::Eco.ObjectImplementation.IContent content) {
      this.eco_Content = content;
      content.AssertLoopbackUnassigned();
    }

    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public FileSystemObjectInfo() {
      // With no space behind it, the object keeps its values in an EcoOfflineValues store, which
      // the OfflineAware accessors below read and write.
      this.eco_Content = new global::Eco.ObjectImplementation.EcoOfflineValues();
    }

    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public virtual void set_MemberByIndex(int index, object value) {
      // The class holds no members by index itself, so any index throws; values are reached
      // through the content instead.
      throw new global::System.IndexOutOfRangeException();
    }

    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public virtual object get_MemberByIndex(int index) {
      throw new global::System.IndexOutOfRangeException();
    }

    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    global::Eco.ObjectRepresentation.IObject global::Eco.ObjectRepresentation.IObjectProvider.AsIObject() {
      return this.eco_Content.AsIObject();
    }

    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    void global::Eco.ObjectImplementation.ILoopBack2.SetContent(global::Eco.ObjectImplementation.IContent content) {
      // Content can be set only once: a second call, or one after a constructor has set it, throws
      // InvalidOperationException.
      if ((this.eco_Content != null)) {
        throw new global::System.InvalidOperationException();
      }
      this.eco_Content = content;
    }

    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    global::Eco.ObjectImplementation.IContent global::Eco.ObjectImplementation.ILoopBack3.GetContent() {
      return this.eco_Content;
    }

    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public virtual global::Eco.ObjectRepresentation.IObjectInstance AsIObject() {
      return this.eco_Content.AsIObject();
    }

    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    event global::System.ComponentModel.PropertyChangedEventHandler global::System.ComponentModel.INotifyPropertyChanged.PropertyChanged {
      // Handlers are attached to and removed from the content itself, which raises the change
      // events.
      add {
        ((global::System.ComponentModel.INotifyPropertyChanged)(this.eco_Content)).PropertyChanged += value;
      }
      remove {
        ((global::System.ComponentModel.INotifyPropertyChanged)(this.eco_Content)).PropertyChanged -= value;
      }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    protected virtual void Initialize(global::Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) {
      // Creation is skipped when content already exists, so a repeated call leaves it in place.
      if ((this.eco_Content == null)) {
        global::Eco.ObjectImplementation.IInternalObjectContentFactory objectContentFactory = serviceProvider.GetEcoService<global::Eco.ObjectImplementation.IInternalObjectContentFactory>();
        // The factory must hand the content back through SetContent while creating it, since the
        // next line dereferences eco_Content.
        objectContentFactory.CreateContent(this);
        this.eco_Content.LoopbackValid();
      }
    }
    #endregion

    #region Attributes
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.AllowNULL", "True")]
    [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id = "5ffe9461-1af2-4bb2-8bf7-07f30f2c1a81", Index = 0)]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public string Name {
      get {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(0, typeof(string))));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(0, value, "Name");
      }
    }

    [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id = "7be091e4-feb3-4af9-b0fd-e1977be28a37", Index = 1)]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public bool IsDirectory {
      get {
        // The value is unboxed directly to bool, so the content must return a bool for member 1
        // and never null; unlike Name and Path, IsDirectory has no AllowNULL tag.
        return ((bool)(this.eco_Content.get_MemberByIndex_OfflineAware(1, typeof(bool))));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(1, value, "IsDirectory");
      }
    }

    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.AllowNULL", "True")]
    [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id = "83a42897-ec52-4243-acd1-584b9521e231", Index = 2)]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public string Path {
      get {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(2, typeof(string))));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(2, value, "Path");
      }
    }
    #endregion

    #region Associations
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id = "35fd9932-e512-4b46-90c1-271670da2c60", Index = 3)]
    [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(PackageLocalServersPackage.FileSystemObjectInfoChildrenFileSystemObjectInfoFileSystemObjectInfo_parent), Index = 0)]
    [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..*")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public global::Eco.ObjectImplementation.IEcoList<FileSystemObjectInfo> Children {
      // There is no setter: changes to the 0..* association go through the returned IEcoList.
      get {
        return ((global::Eco.ObjectImplementation.IEcoList<FileSystemObjectInfo>)(this.eco_Content.get_MemberByIndex_OfflineAware(3, typeof(global::Eco.ObjectImplementation.IEcoList<FileSystemObjectInfo>))));
      }
    }
    #endregion
  }
}
