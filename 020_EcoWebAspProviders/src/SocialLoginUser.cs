namespace Eco.Web.AspProviders
{
	/// <summary>
  /// This class represents records in the SocialLoginUser table and also serves as base class for the SocialLoginUser class.
  /// </summary>
  /// <Metadata key="Eco_Persistent">True</Metadata>
  /// <Metadata key="Eco_Queryable">True</Metadata>
  [Eco.UmlCodeAttributes.UmlElementAttribute(Id="3f6f0b95-1edf-4ebc-8ba8-835c4be1373e")]
  [Eco.UmlCodeAttributes.PreserveAttribute]
  [Eco.UmlCodeAttributes.ChecksumAttribute(415499445)]
  public class SocialLoginUser : global::Eco.ObjectImplementation.ILoopBack3, global::Eco.ObjectImplementation.ILoopBack2, global::Eco.ObjectImplementation.ILoopBack, global::Eco.ObjectRepresentation.IObjectProvider, global::Eco.ObjectRepresentation.IEcoObject, System.ComponentModel.INotifyPropertyChanged
  {
    /// <Metadata key="Eco_ECO">True</Metadata>
    protected global::Eco.ObjectImplementation.IContent eco_Content;
    
    public struct Eco_LoopbackIndices
    {
      /// <summary>Index of the first member of this class.</summary>
      /// <Metadata key="Eco_ECO">True</Metadata>
      public const int Eco_FirstMember = 0;
      /// <summary>Index of the ProviderUserId member.</summary>
      /// <Metadata key="Eco_ECO">True</Metadata>
      public const int ProviderUserId = 0;
      /// <summary>Index of the Provider member.</summary>
      /// <Metadata key="Eco_ECO">True</Metadata>
      public const int Provider = 1;
      /// <summary>Index of the LocalUser member.</summary>
      /// <Metadata key="Eco_ECO">True</Metadata>
      public const int LocalUser = 2;
      /// <summary>The total number of members (persistent and non-persistent) in this class.</summary>
      /// <Metadata key="Eco_ECO">True</Metadata>
      public const int Eco_MemberCount = 3;
    }
    
    /// <Metadata key="Eco_ECO">True</Metadata>
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public SocialLoginUser(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider)
    {
      this.Initialize(serviceProvider);
      try {
      }
      catch (System.Exception) {
        this.Deinitialize(serviceProvider);
        throw;
      }
    }
		
    /// <Metadata key="Eco_ECO">True</Metadata>
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public SocialLoginUser(Eco.ObjectImplementation.IContent content)
    {
      this.eco_Content = content;
      content.AssertLoopbackUnassigned();
    }
    
    /// <Metadata key="Eco_ECO">True</Metadata>
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public SocialLoginUser()
    {
      this.eco_Content = new Eco.ObjectImplementation.EcoOfflineValues();
    }

    /// <Metadata key="Eco_ECO">True</Metadata>
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public virtual void set_MemberByIndex(int index, object value)
    {
      throw new System.IndexOutOfRangeException();
    }
    
    /// <Metadata key="Eco_ECO">True</Metadata>
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public virtual object get_MemberByIndex(int index)
    {
      throw new System.IndexOutOfRangeException();
    }

    /// <Metadata key="Eco_ECO">True</Metadata>
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    Eco.ObjectRepresentation.IObject Eco.ObjectRepresentation.IObjectProvider.AsIObject()
    {
      return this.eco_Content.AsIObject();
    }
    
    /// <Metadata key="Eco_ECO">True</Metadata>
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    void Eco.ObjectImplementation.ILoopBack2.SetContent(Eco.ObjectImplementation.IContent content)
    {
      if ((this.eco_Content != null)) {
        throw new System.InvalidOperationException();
      }
      this.eco_Content = content;
    }
    
    /// <Metadata key="Eco_ECO">True</Metadata>
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    Eco.ObjectImplementation.IContent Eco.ObjectImplementation.ILoopBack3.GetContent()
    {
      return this.eco_Content;
    }
    
    /// <Metadata key="Eco_ECO">True</Metadata>
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public virtual Eco.ObjectRepresentation.IObjectInstance AsIObject()
    {
      return this.eco_Content.AsIObject();
    }

    /// <Metadata key="Eco_ECO">True</Metadata>
    event System.ComponentModel.PropertyChangedEventHandler System.ComponentModel.INotifyPropertyChanged.PropertyChanged
    {
      [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
      add
      {
        ((System.ComponentModel.INotifyPropertyChanged)(this.eco_Content)).PropertyChanged += value;
      }
	  [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
	  remove
	  {
		((System.ComponentModel.INotifyPropertyChanged)(this.eco_Content)).PropertyChanged -= value;
	  }
    }
    
    /// <Metadata key="Eco_ECO">True</Metadata>
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    protected virtual void Initialize(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider)
    {
      if ((this.eco_Content == null)) {
        Eco.ObjectImplementation.IInternalObjectContentFactory factory = serviceProvider.GetEcoService<Eco.ObjectImplementation.IInternalObjectContentFactory>();
        factory.CreateContent(this);
        this.eco_Content.LoopbackValid();
      }
    }
    
    /// <Metadata key="Eco_ECO">True</Metadata>
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    protected virtual void Deinitialize(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider)
    {
      if ((this.eco_Content == null)) {
        Eco.ObjectImplementation.IInternalObjectContentFactory factory = serviceProvider.GetEcoService<Eco.ObjectImplementation.IInternalObjectContentFactory>();
        factory.CreateContentFailed(this.eco_Content, this);
        this.eco_Content = null;
      }
    }
    
    /// <summary>
    /// A unique identifier from the membership data source for the user.  For example, this can be a primary key or a user name.
    /// </summary>
    /// <Metadata key="Eco_ECO">True</Metadata>
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id="44cb8ef7-9c05-4fc1-8f63-787017811db2", Index=0)]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public string ProviderUserId
    {
      get {
        return (string)this.eco_Content.get_MemberByIndex_OfflineAware(0, typeof(string));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(0, value, "ProviderUserId");
      }
    }
    
    /// <summary>
    /// Unique name for the provider.
    /// </summary>
    /// <Metadata key="Eco_ECO">True</Metadata>
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id="a14898e9-e9a7-48f3-8efc-5ac014af05c4", Index=1)]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public string Provider
    {
      get {
        return (string)this.eco_Content.get_MemberByIndex_OfflineAware(1, typeof(string));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(1, value, "Provider");
      }
    }
    
    /// <Metadata key="Eco_ECO">True</Metadata>
    [Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="d8a6d994-9c8c-48b5-b53a-21c874db65c8", Index=2)]
    [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(EcoAspProviderPackage.ASP_UserLocalUserSocialLoginUserSocialLoginUsers), Index=0)]
    [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity","0..1")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public ASP_User LocalUser
    {
      get {
        return (ASP_User)this.eco_Content.get_MemberByIndex_OfflineAware(2, typeof(ASP_User));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(2, value, "LocalUser");
      }
    }
  }
}
