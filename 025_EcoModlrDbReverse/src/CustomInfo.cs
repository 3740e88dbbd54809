namespace Eco.Modlr.DbReverse {
  using Eco;
  using System;
  using System.ComponentModel;

  [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.0.0.0")]
  [Eco.UmlCodeAttributes.UmlElementAttribute(Id = "73fb5bbf-e0f0-41ea-bbcd-f7a1596dc128")]
  [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.DefaultStringRepresentation", "self.Key + '='+self.Value")]
  public class CustomInfo : Eco.ObjectImplementation.ILoopBack3, Eco.ObjectImplementation.ILoopBack2, Eco.ObjectImplementation.ILoopBack, Eco.ObjectRepresentation.IObjectProvider, Eco.ObjectRepresentation.IEcoObject, INotifyPropertyChanged {
    
    protected Eco.ObjectImplementation.IContent eco_Content;
    
    public CustomInfo(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) {
      Initialize(serviceProvider);
    }
    
    public CustomInfo(Eco.ObjectImplementation.IContent content) {
      this.eco_Content = content;
      content.AssertLoopbackUnassigned();
    }
    
    public CustomInfo() {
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
    
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id = "10a71444-1a14-4099-9bab-327af7238b4c", Index = 0)]
    public string Key {
      get {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(0, typeof(string))));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(0, value, "Key");
      }
    }
    
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id = "c98a3194-f709-4754-b3a0-ed2e2871f5c0", Index = 1)]
    public string Value {
      get {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(1, typeof(string))));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(1, value, "Value");
      }
    }
    
    [Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id = "3c17c927-1f96-45e6-bdbc-5f2b35e56b9c", Index = 2)]
    [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(DbReversePackage.CustomInfoCustomInfosColumnColumn), Index = 0)]
    [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "1")]
    public Column Column {
      get {
        return ((Column)(this.eco_Content.get_MemberByIndex_OfflineAware(2, typeof(Column))));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(2, value, "Column");
      }
    }
    
    public struct Eco_LoopbackIndices {
      
      public const int Eco_FirstMember = 0;
      
      public const int Key = 0;
      
      public const int Value = 1;
      
      public const int Column = 2;
      
      public const int Eco_MemberCount = 3;
    }
  }
}
