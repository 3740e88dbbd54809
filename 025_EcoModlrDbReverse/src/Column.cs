namespace Eco.Modlr.DbReverse {
  using Eco;
  using System;
  using System.ComponentModel;

  [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.0.0.0")]
  [Eco.UmlCodeAttributes.UmlElementAttribute(Id = "c2e1db03-7d6b-43b2-929d-809d304351d9")]
  [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.DefaultStringRepresentation", "self.Name")]
  public class Column : Eco.ObjectImplementation.ILoopBack3, Eco.ObjectImplementation.ILoopBack2, Eco.ObjectImplementation.ILoopBack, Eco.ObjectRepresentation.IObjectProvider, Eco.ObjectRepresentation.IEcoObject, INotifyPropertyChanged {
    
    protected Eco.ObjectImplementation.IContent eco_Content;
    
    public Column(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) {
      Initialize(serviceProvider);
    }
    
    public Column(Eco.ObjectImplementation.IContent content) {
      this.eco_Content = content;
      content.AssertLoopbackUnassigned();
    }
    
    public Column() {
      this.eco_Content = new Eco.ObjectImplementation.EcoOfflineValues();
    }
    
    public virtual void set_MemberByIndex(int index, object value) {
      throw new IndexOutOfRangeException();
    }
    
    public virtual object get_MemberByIndex(int index) {
      throw new IndexOutOfRangeException();
    }
    
    Eco.ObjectRepresentation.IObject Eco.ObjectRepresentation.IObjectProvider.AsIObject() {
      return this.eco_Content.AsIObject();
    }
    
    void Eco.ObjectImplementation.ILoopBack2.SetContent(Eco.ObjectImplementation.IContent content) {
      if ((this.eco_Content != null)) {
        throw new InvalidOperationException();
      }
      this.eco_Content = content;
    }
    
    Eco.ObjectImplementation.IContent Eco.ObjectImplementation.ILoopBack3.GetContent() {
      return this.eco_Content;
    }
    
    public virtual Eco.ObjectRepresentation.IObjectInstance AsIObject() {
      return this.eco_Content.AsIObject();
    }

    event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged {
      add {
        ((INotifyPropertyChanged)(this.eco_Content)).PropertyChanged += value;
      }
      remove {
        ((INotifyPropertyChanged)(this.eco_Content)).PropertyChanged -= value;
      }
    }
    
    protected virtual void Initialize(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) {
      if ((this.eco_Content == null)) {
        Eco.ObjectImplementation.IInternalObjectContentFactory contentFactory = serviceProvider.GetEcoService<Eco.ObjectImplementation.IInternalObjectContentFactory>();
        contentFactory.CreateContent(this);
        this.eco_Content.LoopbackValid();
      }
    }
    
    protected virtual void Deinitialize(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) {
      if ((this.eco_Content == null)) {
        Eco.ObjectImplementation.IInternalObjectContentFactory contentFactory = serviceProvider.GetEcoService<Eco.ObjectImplementation.IInternalObjectContentFactory>();
        contentFactory.CreateContentFailed(this.eco_Content, this);
        this.eco_Content = null;
      }
    }
    
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id = "2e2d35eb-f23a-4440-827f-c9679170d646", Index = 0)]
    public bool IsArray {
      get {
        return ((bool)(this.eco_Content.get_MemberByIndex_OfflineAware(0, typeof(bool))));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(0, value, "IsArray");
      }
    }
    
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id = "4bdfafe4-59f5-4fee-bbc3-0cc9ce494096", Index = 1)]
    public string SqlType {
      get {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(1, typeof(string))));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(1, value, "SqlType");
      }
    }
    
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id = "4d4716ff-f4d3-4e3c-937f-2a01731103aa", Index = 2)]
    public bool IsNullable {
      get {
        return ((bool)(this.eco_Content.get_MemberByIndex_OfflineAware(2, typeof(bool))));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(2, value, "IsNullable");
      }
    }
    
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id = "56f8cd91-3b74-48ff-a5f0-0d9f1f5e2ed8", Index = 3)]
    public string ClrType {
      get {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(3, typeof(string))));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(3, value, "ClrType");
      }
    }
    
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id = "5a9cc0ce-3dc4-4e00-98e3-44b0f474e0f7", Index = 4)]
    public int CharacterLength {
      get {
        return ((int)(this.eco_Content.get_MemberByIndex_OfflineAware(4, typeof(int))));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(4, value, "CharacterLength");
      }
    }
    
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id = "90a416a4-60e2-4cc4-80cb-05d8b5fc3729", Index = 5)]
    public string Name {
      get {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(5, typeof(string))));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(5, value, "Name");
      }
    }
    
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id = "920ea81f-0161-48f8-b138-532beb8601cc", Index = 6)]
    public bool IsCalculated {
      get {
        return ((bool)(this.eco_Content.get_MemberByIndex_OfflineAware(6, typeof(bool))));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(6, value, "IsCalculated");
      }
    }
    
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id = "b5da1983-1145-47c7-8906-f6b9bf05a8cf", Index = 7)]
    public int Scale {
      get {
        return ((int)(this.eco_Content.get_MemberByIndex_OfflineAware(7, typeof(int))));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(7, value, "Scale");
      }
    }
    
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id = "bce89a6e-785f-4a9c-85a9-2305ee84fb36", Index = 8)]
    public int Precision {
      get {
        return ((int)(this.eco_Content.get_MemberByIndex_OfflineAware(8, typeof(int))));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(8, value, "Precision");
      }
    }
    
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id = "c4517a35-2d1b-4257-ab18-ce947712bb23", Index = 9)]
    public string DefaultValue {
      get {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(9, typeof(string))));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(9, value, "DefaultValue");
      }
    }
    
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id = "ede1a566-ef5d-4e8f-9433-3e2f180522f3", Index = 10)]
    public bool IsAutoInc {
      get {
        return ((bool)(this.eco_Content.get_MemberByIndex_OfflineAware(10, typeof(bool))));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(10, value, "IsAutoInc");
      }
    }
    
    [Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id = "20065d0b-f08f-44d8-ae26-b05aa762a87c", Index = 11)]
    [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(DbReversePackage.ColumnColumnsTableTable), Index = 0)]
    [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "1")]
    public Table Table {
      get {
        return ((Table)(this.eco_Content.get_MemberByIndex_OfflineAware(11, typeof(Table))));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(11, value, "Table");
      }
    }
    
    [Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id = "5f90cc3d-a957-401d-9b53-22556b869373", Index = 12)]
    [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(DbReversePackage.ColumnSourceColumnsForeignKeySourceFKs), Index = 0)]
    [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..*")]
    public Eco.ObjectImplementation.IEcoList<ForeignKey> SourceFKs {
      get {
        return ((Eco.ObjectImplementation.IEcoList<ForeignKey>)(this.eco_Content.get_MemberByIndex_OfflineAware(12, typeof(Eco.ObjectImplementation.IEcoList<ForeignKey>))));
      }
    }
    
    [Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id = "97c38e14-f596-4d9a-a244-dc2393845fb5", Index = 13)]
    [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(DbReversePackage.IndexIndexsColumnColumns), Index = 0)]
    [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..*")]
    public Eco.ObjectImplementation.IEcoList<Index> Indexs {
      get {
        return ((Eco.ObjectImplementation.IEcoList<Index>)(this.eco_Content.get_MemberByIndex_OfflineAware(13, typeof(Eco.ObjectImplementation.IEcoList<Index>))));
      }
    }
    
    [Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id = "b7cdb7ae-333a-4cc3-b9bb-c22e7c6909c0", Index = 14)]
    [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(DbReversePackage.CustomInfoCustomInfosColumnColumn), Index = 1)]
    [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..*")]
    public Eco.ObjectImplementation.IEcoList<CustomInfo> CustomInfos {
      get {
        return ((Eco.ObjectImplementation.IEcoList<CustomInfo>)(this.eco_Content.get_MemberByIndex_OfflineAware(14, typeof(Eco.ObjectImplementation.IEcoList<CustomInfo>))));
      }
    }
    
    [Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id = "cbf28b02-37d8-4e92-9553-23e00bcb4e22", Index = 15)]
    [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(DbReversePackage.ForeignKeyTargetFKsColumnTargetColumns), Index = 0)]
    [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..*")]
    public Eco.ObjectImplementation.IEcoList<ForeignKey> TargetFKs {
      get {
        return ((Eco.ObjectImplementation.IEcoList<ForeignKey>)(this.eco_Content.get_MemberByIndex_OfflineAware(15, typeof(Eco.ObjectImplementation.IEcoList<ForeignKey>))));
      }
    }
    
    public struct Eco_LoopbackIndices {
      
      public const int Eco_FirstMember = 0;
      
      public const int IsArray = 0;
      
      public const int SqlType = 1;
      
      public const int IsNullable = 2;
      
      public const int ClrType = 3;
      
      public const int CharacterLength = 4;
      
      public const int Name = 5;
      
      public const int IsCalculated = 6;
      
      public const int Scale = 7;
      
      public const int Precision = 8;
      
      public const int DefaultValue = 9;
      
      public const int IsAutoInc = 10;
      
      public const int Table = 11;
      
      public const int SourceFKs = 12;
      
      public const int Indexs = 13;
      
      public const int CustomInfos = 14;
      
      public const int TargetFKs = 15;
      
      public const int Eco_MemberCount = 16;
    }
  }
}
