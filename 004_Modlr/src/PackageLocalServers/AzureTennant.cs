namespace PackageLocalServers
{
  using System;
  using System.ComponentModel;
  using TaggedValueAttribute = Eco.UmlCodeAttributes.UmlTaggedValueAttribute;
  using MetaAttribute = Eco.UmlCodeAttributes.UmlMetaAttributeAttribute;
  using Signal = Eco.UmlCodeAttributes.SignalAttribute;
  using Trigger = Eco.UmlCodeAttributes.TriggerAttribute;
  using Eco.ObjectImplementation;
  using Eco.ObjectRepresentation;
  using System.Security;
  using System.Net.Http.Headers;
  using Newtonsoft.Json;

  /// <summary>
  /// Represents an Azure tennant
  /// </summary>
  [global::Eco.UmlCodeAttributes.ChecksumAttribute((System.Int32)(-1858866923))]
  [global::Eco.UmlCodeAttributes.PreserveAttribute()]
  [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.DefaultStringRepresentation", "self.Name+\' \'+self.TennantId")]
  [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id="abf2d015-538c-4524-b5ef-edee5ee51b06")]
  public class AzureTennant : ILoopBack3, ILoopBack2, ILoopBack, IObjectProvider, IEcoObject, INotifyPropertyChanged {
    
    public struct Eco_LoopbackIndices {
      
      public const int Eco_FirstMember = 0;
      
      
      public const int TennantId = 0;
      
      
      public const int Name = 1;
      
      
      public const int AzureResourceGroup = 2;
      
      
      public const int AzureAppServicePlan = 3;
      
      
      public const int LocalServerRootSingleton = 4;
      
      
      public const int Eco_MemberCount = 5;
    }
    
    protected Eco.ObjectImplementation.IContent eco_Content;
    
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public AzureTennant(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) {
      this.Initialize(serviceProvider);
      try {
      }
      catch (System.Exception ) {
        this.Deinitialize(serviceProvider);
        throw ;
      }
    }
    
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public AzureTennant(Eco.ObjectImplementation.IContent content) {
      eco_Content = content;
      content.AssertLoopbackUnassigned();
    }
    
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public AzureTennant() {
      eco_Content = new Eco.ObjectImplementation.EcoOfflineValues();
    }
    
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public virtual void set_MemberByIndex(int index, System.Object value) {
      throw new System.IndexOutOfRangeException();
    }
    
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public virtual System.Object get_MemberByIndex(int index) {
      throw new System.IndexOutOfRangeException();
    }
    
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    Eco.ObjectRepresentation.IObject IObjectProvider.AsIObject() {
      return eco_Content.AsIObject();
    }
    
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    void ILoopBack2.SetContent(Eco.ObjectImplementation.IContent content) {
      if (eco_Content != null) {
        // Endast Eco skall kunna anropa denna metod.
        throw new System.InvalidOperationException();
      }
      eco_Content = content;
    }
    
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    Eco.ObjectImplementation.IContent ILoopBack3.GetContent() {
      return eco_Content;
    }
    
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public virtual Eco.ObjectRepresentation.IObjectInstance AsIObject() {
      return eco_Content.AsIObject();
    }
    
    event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged {
      add {
        ((INotifyPropertyChanged)eco_Content).PropertyChanged += value;
      }
      remove {
        ((INotifyPropertyChanged)eco_Content).PropertyChanged -= value;
      }
    }
    
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    protected virtual void Initialize(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) {
      if (eco_Content == null) {
        Eco.ObjectImplementation.IInternalObjectContentFactory factory = serviceProvider.GetEcoService<Eco.ObjectImplementation.IInternalObjectContentFactory>();
        factory.CreateContent(this);
        this.eco_Content.LoopbackValid();
      }
    }
    
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    protected virtual void Deinitialize(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) {
      if (eco_Content == null) {
        Eco.ObjectImplementation.IInternalObjectContentFactory factory = serviceProvider.GetEcoService<Eco.ObjectImplementation.IInternalObjectContentFactory>();
        factory.CreateContentFailed(eco_Content, this);
        eco_Content = null;
      }
    }
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.AllowNULL", "True")]
    [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id="9065ddd2-6262-4f08-b0f4-c7af9bb3c561", Index=0)]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public System.String TennantId {
      get {
        return (System.String)(eco_Content.get_MemberByIndex_OfflineAware(0, typeof(System.String)));
      }
      set {
        eco_Content.set_MemberByIndex_OfflineAware(0, value, "TennantId");
      }
    }
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.AllowNULL", "True")]
    [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id="a6d9126b-c171-4f53-b3d9-a2ef064e7802", Index=1)]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public System.String Name {
      get {
        return (System.String)(eco_Content.get_MemberByIndex_OfflineAware(1, typeof(System.String)));
      }
      set {
        eco_Content.set_MemberByIndex_OfflineAware(1, value, "Name");
      }
    }
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.AllowNULL", "True")]
    [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id="bbcc9667-c5aa-45a7-b193-68aa989ce9b6", Index=2)]
    [global::Eco.UmlCodeAttributes.UmlMetaAttribute("initialValue", "NorviRenResourceGroup")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public System.String AzureResourceGroup {
      get {
        return (System.String)(eco_Content.get_MemberByIndex_OfflineAware(2, typeof(System.String)));
      }
      set {
        eco_Content.set_MemberByIndex_OfflineAware(2, value, "AzureResourceGroup");
      }
    }
    
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="abf66f66-3677-412c-b6be-83a17e295061", Index=3)]
    [global::Eco.UmlCodeAttributes.UmlMetaAttribute("association", typeof(global::PackageLocalServers.PackageLocalServersPackage.AzureAppServicePlanAzureAppServicePlanAzureTennantAzureTennant), Index=1)]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    [global::Eco.UmlCodeAttributes.UmlMetaAttribute("multiplicity", "0..*")]
    public Eco.ObjectImplementation.IEcoList<global::PackageLocalServers.AzureAppServicePlan> AzureAppServicePlan {
      get {
        return (Eco.ObjectImplementation.IEcoList<global::PackageLocalServers.AzureAppServicePlan>)(eco_Content.get_MemberByIndex_OfflineAware(3, typeof(Eco.ObjectImplementation.IEcoList<global::PackageLocalServers.AzureAppServicePlan>)));
      }
    }
    
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="e2ece7b3-97be-4cc2-9684-865dd11e4cff", Index=4)]
    [global::Eco.UmlCodeAttributes.UmlMetaAttribute("association", typeof(global::PackageLocalServers.PackageLocalServersPackage.LocalServerRootSingletonLocalServerRootSingletonAzureTennantAzureTennants), Index=0)]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    [global::Eco.UmlCodeAttributes.UmlMetaAttribute("multiplicity", "0..1")]
    public global::PackageLocalServers.LocalServerRootSingleton LocalServerRootSingleton {
      get {
        return (global::PackageLocalServers.LocalServerRootSingleton)(eco_Content.get_MemberByIndex_OfflineAware(4, typeof(global::PackageLocalServers.LocalServerRootSingleton)));
      }
      set {
        eco_Content.set_MemberByIndex_OfflineAware(4, value, "LocalServerRootSingleton");
      }
    }
  }
}
