namespace PackageLocalServers {
  using System;
  using System.ComponentModel;
  using TaggedValueAttribute = Eco.UmlCodeAttributes.UmlTaggedValueAttribute;
  using MetaAttribute = Eco.UmlCodeAttributes.UmlMetaAttributeAttribute;
  using Signal = Eco.UmlCodeAttributes.SignalAttribute;
  using Trigger = Eco.UmlCodeAttributes.TriggerAttribute;
  using Eco.ObjectImplementation;
  using Eco.ObjectRepresentation;

  [global::Eco.UmlCodeAttributes.ChecksumAttribute((System.Int32)697142488)]
  [global::Eco.UmlCodeAttributes.PreserveAttribute()]
  [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.DefaultStringRepresentation", "self.Name+\'/\'+self.Location+\' \'+self.AzureTennant.asstring+\' \'+self.SubscriptionId")]
  [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id="cd6084e5-f6d6-438c-ac84-f2e98553c629")]
  public class AzureAppServicePlan : ILoopBack3, ILoopBack2, ILoopBack, IObjectProvider, IEcoObject, INotifyPropertyChanged {
    
    public struct Eco_LoopbackIndices {
      
      public const int Eco_FirstMember = 0;
      
      
      public const int Location = 0;
      
      
      public const int TierInfo = 1;
      
      
      public const int Name = 2;
      
      
      public const int SubscriptionId = 3;
      
      
      public const int AzureResourceGroupEffective = 4;
      
      
      public const int AzureTennant = 5;
      
      
      public const int AzureApps = 6;
      
      
      public const int Eco_MemberCount = 7;
    }
    
    [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id="9f338815-da72-4371-a190-a7b6ce3aaba8")]
    [global::Eco.UmlCodeAttributes.UmlMetaAttribute("isQuery", true)]
    public bool IsValidName(System.String aName) {
      if (string.IsNullOrEmpty(aName)) return false;
      foreach (var app in AzureApps)
      {
          if (app.Name != null && app.Name.ToLower() == aName.ToLower()) return false;
      }
      string url = "https://" + aName + ".azurewebsites.net";
      if (Uri.TryCreate(url, UriKind.Absolute, out var uriResult)
          && uriResult.Scheme == Uri.UriSchemeHttps)
      {
          return true;
      }
      else return false;	
    }
    
    protected Eco.ObjectImplementation.IContent eco_Content;
    
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public AzureAppServicePlan(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) {
      this.Initialize(serviceProvider);
      try {
      }
      catch (System.Exception ) {
        this.Deinitialize(serviceProvider);
        throw ;
      }
    }
    
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public AzureAppServicePlan(Eco.ObjectImplementation.IContent content) {
      eco_Content = content;
      content.AssertLoopbackUnassigned();
    }
    
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public AzureAppServicePlan() {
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
    [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id="0cef9a3a-efc8-4c87-bcc5-3a3414a2f48c", Index=0)]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public System.String Location {
      get {
        return (System.String)(eco_Content.get_MemberByIndex_OfflineAware(0, typeof(System.String)));
      }
      set {
        eco_Content.set_MemberByIndex_OfflineAware(0, value, "Location");
      }
    }
    
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.AllowNULL", "True")]
    [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id="1811d2de-8587-49e2-901e-28097d11320e", Index=1)]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public System.String TierInfo {
      get {
        return (System.String)(eco_Content.get_MemberByIndex_OfflineAware(1, typeof(System.String)));
      }
      set {
        eco_Content.set_MemberByIndex_OfflineAware(1, value, "TierInfo");
      }
    }
    
    [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id="48f9fa28-80be-4a1b-8402-3ad3d7279e78")]
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.Body", "(self.AzureTennant.AzureAppServicePlan->select(x|x.Name=self.Name)->size=1)->casetruefalse(true,self.Name:=self.Name+(self.AzureTennant.AzureAppServicePlan->size+1).asstring;self.EnsureUniqueName)")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public void EnsureUniqueName() {
      AsIObject().Invoke("EnsureUniqueName" );
    }
    
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.AllowNULL", "True")]
    [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id="855550bd-80a9-4655-9292-3358c7ce5d2b", Index=2)]
    [global::Eco.UmlCodeAttributes.UmlMetaAttribute("initialValue", "NorviRenServicePlan")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public System.String Name {
      get {
        return (System.String)(eco_Content.get_MemberByIndex_OfflineAware(2, typeof(System.String)));
      }
      set {
        eco_Content.set_MemberByIndex_OfflineAware(2, value, "Name");
      }
    }
    
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.AllowNULL", "True")]
    [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id="bd0c12b9-25dc-40c1-9f05-1a6d03fb0c6b", Index=3)]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public System.String SubscriptionId {
      get {
        return (System.String)(eco_Content.get_MemberByIndex_OfflineAware(3, typeof(System.String)));
      }
      set {
        eco_Content.set_MemberByIndex_OfflineAware(3, value, "SubscriptionId");
      }
    }
    
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.AllowNULL", "True")]
    [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id="f5b3c317-92e1-4a38-b83b-6816b651ccd4", Index=4)]
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("persistence", "transient")]
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("derived", "True")]
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.DerivationOCL", "self.AzureTennant.AzureResourceGroup+\'_\'+self.Location")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public System.String AzureResourceGroupEffective {
      get {
        return (System.String)(eco_Content.get_MemberByIndex_OfflineAware(4, typeof(System.String)));
      }
    }
    
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="774154bb-edb8-4332-a687-ea8bda28d460", Index=5)]
    [global::Eco.UmlCodeAttributes.UmlMetaAttribute("association", typeof(global::PackageLocalServers.PackageLocalServersPackage.AzureAppServicePlanAzureAppServicePlanAzureTennantAzureTennant), Index=0)]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    [global::Eco.UmlCodeAttributes.UmlMetaAttribute("multiplicity", "0..1")]
    public global::PackageLocalServers.AzureTennant AzureTennant {
      get {
        return (global::PackageLocalServers.AzureTennant)(eco_Content.get_MemberByIndex_OfflineAware(5, typeof(global::PackageLocalServers.AzureTennant)));
      }
      set {
        eco_Content.set_MemberByIndex_OfflineAware(5, value, "AzureTennant");
      }
    }
    
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="a383436c-162c-4bee-af81-e2dc456dd5da", Index=6)]
    [global::Eco.UmlCodeAttributes.UmlMetaAttribute("association", typeof(global::PackageLocalServers.PackageLocalServersPackage.AzureAppAzureAppsAzureAppServicePlanAzureAppServicePlan), Index=1)]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    [global::Eco.UmlCodeAttributes.UmlMetaAttribute("multiplicity", "0..*")]
    public Eco.ObjectImplementation.IEcoList<global::PackageLocalServers.AzureApp> AzureApps {
      get {
        return (Eco.ObjectImplementation.IEcoList<global::PackageLocalServers.AzureApp>)(eco_Content.get_MemberByIndex_OfflineAware(6, typeof(Eco.ObjectImplementation.IEcoList<global::PackageLocalServers.AzureApp>)));
      }
    }
  }
}
