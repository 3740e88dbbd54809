namespace Eco.Modlr.DbReverse {
  using Eco;
  using System;
  using System.ComponentModel;

  [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.0.0.0")]
  [Eco.UmlCodeAttributes.UmlElementAttribute(Id = "18172802-e7d2-425f-8520-666ba9a7438d")]
  [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.DefaultStringRepresentation", "self.Name")]
  public class Database : Eco.ObjectImplementation.ILoopBack3, Eco.ObjectImplementation.ILoopBack2, Eco.ObjectImplementation.ILoopBack, Eco.ObjectRepresentation.IObjectProvider, Eco.ObjectRepresentation.IEcoObject, INotifyPropertyChanged {
    
    protected Eco.ObjectImplementation.IContent eco_Content;
    
    public Database(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) {
      Initialize(serviceProvider);
    }
    
    public Database(Eco.ObjectImplementation.IContent content) {
      this.eco_Content = content;
      content.AssertLoopbackUnassigned();
    }
    
    public Database() {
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
    
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id = "75d95839-89ff-43a5-ad1a-cdd39a095d1e", Index = 0)]
    public string ConnectionString {
      get {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(0, typeof(string))));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(0, value, "ConnectionString");
      }
    }
    
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id = "9a57a3a6-7b89-452a-a3d1-fce1dfefc01d", Index = 1)]
    public string Name {
      get {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(1, typeof(string))));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(1, value, "Name");
      }
    }
    
    [Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id = "bfdd1c62-6786-4c7f-8503-53ab8fc2e303", Index = 2)]
    [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(DbReversePackage.SchemaSchemasDatabaseDatabase), Index = 1)]
    [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "1..*")]
    public Eco.ObjectImplementation.IEcoList<Schema> Schemas {
      get {
        return ((Eco.ObjectImplementation.IEcoList<Schema>)(this.eco_Content.get_MemberByIndex_OfflineAware(2, typeof(Eco.ObjectImplementation.IEcoList<Schema>))));
      }
    }
    
    [Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id = "ec684558-39f5-4156-b50d-ec0fbb2f07ef", Index = 3)]
    [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(DbReversePackage.TableAllTablesDatabaseDatabase), Index = 1)]
    [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "1..*")]
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.DerivationOCL", "self.Schemas.Tables")]
    public Eco.ObjectImplementation.IEcoList<Table> AllTables {
      get {
        return ((Eco.ObjectImplementation.IEcoList<Table>)(this.eco_Content.get_MemberByIndex_OfflineAware(3, typeof(Eco.ObjectImplementation.IEcoList<Table>))));
      }
    }
    
    public struct Eco_LoopbackIndices {
      
      public const int Eco_FirstMember = 0;
      
      public const int ConnectionString = 0;
      
      public const int Name = 1;
      
      public const int Schemas = 2;
      
      public const int AllTables = 3;
      
      public const int Eco_MemberCount = 4;
    }
  }
}
