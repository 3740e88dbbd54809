namespace Eco.Web.AspProviders
{
	/// <summary>
  /// This class represents records in the ASP_WebEvent table and also serves as base class for the ASP_WebEvent class.
  /// </summary>
  /// <Metadata key="Eco_Persistent">True</Metadata>
  /// <Metadata key="Eco_Queryable">True</Metadata>
  [Eco.UmlCodeAttributes.UmlElementAttribute(Id="cc4a8a03-1737-459b-93f8-6e3d5b9a7640")]
  [Eco.UmlCodeAttributes.PreserveAttribute]
  [Eco.UmlCodeAttributes.ChecksumAttribute(1274156915)]
  public class ASP_WebEvent : global::Eco.ObjectImplementation.ILoopBack3, global::Eco.ObjectImplementation.ILoopBack2, global::Eco.ObjectImplementation.ILoopBack, global::Eco.ObjectRepresentation.IObjectProvider, global::Eco.ObjectRepresentation.IEcoObject, System.ComponentModel.INotifyPropertyChanged
  {
    /// <Metadata key="Eco_ECO">True</Metadata>
    protected global::Eco.ObjectImplementation.IContent eco_Content;
    
    public struct Eco_LoopbackIndices
    {
      /// <summary>Index of the first member of this class.</summary>
      /// <Metadata key="Eco_ECO">True</Metadata>
      public const int Eco_FirstMember = 0;
      /// <summary>Index of the ExceptionType member.</summary>
      /// <Metadata key="Eco_ECO">True</Metadata>
      public const int ExceptionType = 0;
      /// <summary>Index of the EventSequence member.</summary>
      /// <Metadata key="Eco_ECO">True</Metadata>
      public const int EventSequence = 1;
      /// <summary>Index of the EventOccurrence member.</summary>
      /// <Metadata key="Eco_ECO">True</Metadata>
      public const int EventOccurrence = 2;
      /// <summary>Index of the Details member.</summary>
      /// <Metadata key="Eco_ECO">True</Metadata>
      public const int Details = 3;
      /// <summary>Index of the Message member.</summary>
      /// <Metadata key="Eco_ECO">True</Metadata>
      public const int Message = 4;
      /// <summary>Index of the ApplicationVirtualPath member.</summary>
      /// <Metadata key="Eco_ECO">True</Metadata>
      public const int ApplicationVirtualPath = 5;
      /// <summary>Index of the MachineName member.</summary>
      /// <Metadata key="Eco_ECO">True</Metadata>
      public const int MachineName = 6;
      /// <summary>Index of the EventId member.</summary>
      /// <Metadata key="Eco_ECO">True</Metadata>
      public const int EventId = 7;
      /// <summary>Index of the EventTime member.</summary>
      /// <Metadata key="Eco_ECO">True</Metadata>
      public const int EventTime = 8;
      /// <summary>Index of the RequestUrl member.</summary>
      /// <Metadata key="Eco_ECO">True</Metadata>
      public const int RequestUrl = 9;
      /// <summary>Index of the EventDetailCode member.</summary>
      /// <Metadata key="Eco_ECO">True</Metadata>
      public const int EventDetailCode = 10;
      /// <summary>Index of the ApplicationPath member.</summary>
      /// <Metadata key="Eco_ECO">True</Metadata>
      public const int ApplicationPath = 11;
      /// <summary>Index of the EventTimeUtc member.</summary>
      /// <Metadata key="Eco_ECO">True</Metadata>
      public const int EventTimeUtc = 12;
      /// <summary>Index of the EventCode member.</summary>
      /// <Metadata key="Eco_ECO">True</Metadata>
      public const int EventCode = 13;
      /// <summary>Index of the EventType member.</summary>
      /// <Metadata key="Eco_ECO">True</Metadata>
      public const int EventType = 14;
      /// <summary>The total number of members (persistent and non-persistent) in this class.</summary>
      /// <Metadata key="Eco_ECO">True</Metadata>
      public const int Eco_MemberCount = 15;
    }
    
    /// <Metadata key="Eco_ECO">True</Metadata>
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public ASP_WebEvent(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider)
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
    public ASP_WebEvent(Eco.ObjectImplementation.IContent content)
    {
      this.eco_Content = content;
      content.AssertLoopbackUnassigned();
    }
    
    /// <Metadata key="Eco_ECO">True</Metadata>
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public ASP_WebEvent()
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
    
    /// <Metadata key="Eco_ECO">True</Metadata>
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id="047935cf-3e51-406e-a004-e104e7fbbd11", Index=0)]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public string ExceptionType
    {
      get {
        return (string)this.eco_Content.get_MemberByIndex_OfflineAware(0, typeof(string));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(0, value, "ExceptionType");
      }
    }
    
    /// <Metadata key="Eco_ECO">True</Metadata>
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id="29ef9d22-7556-4141-877c-caf31e50dcf6", Index=1)]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public long EventSequence
    {
      get {
        return (long)this.eco_Content.get_MemberByIndex_OfflineAware(1, typeof(long));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(1, value, "EventSequence");
      }
    }
    
    /// <Metadata key="Eco_ECO">True</Metadata>
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id="30aa391a-8b50-4f4b-83bb-c6827372275d", Index=2)]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public long EventOccurrence
    {
      get {
        return (long)this.eco_Content.get_MemberByIndex_OfflineAware(2, typeof(long));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(2, value, "EventOccurrence");
      }
    }
    
    /// <Metadata key="Eco_ECO">True</Metadata>
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id="468333e8-6b15-4ef2-a096-ee7bc20e520a", Index=3)]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.Length","-1")]
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.PMapper","StringAsText")]
    public string Details
    {
      get {
        return (string)this.eco_Content.get_MemberByIndex_OfflineAware(3, typeof(string));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(3, value, "Details");
      }
    }
    
    /// <Metadata key="Eco_ECO">True</Metadata>
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id="5e912775-3c2d-4b4b-9c9c-083b7ba47b57", Index=4)]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.Length","-1")]
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.PMapper","StringAsText")]
    public string Message
    {
      get {
        return (string)this.eco_Content.get_MemberByIndex_OfflineAware(4, typeof(string));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(4, value, "Message");
      }
    }
    
    /// <Metadata key="Eco_ECO">True</Metadata>
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id="6da65a46-6934-48b7-a56a-029f571cfa78", Index=5)]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public string ApplicationVirtualPath
    {
      get {
        return (string)this.eco_Content.get_MemberByIndex_OfflineAware(5, typeof(string));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(5, value, "ApplicationVirtualPath");
      }
    }
    
    /// <Metadata key="Eco_ECO">True</Metadata>
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id="73d4f955-9054-486d-befc-b81a50132dfe", Index=6)]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public string MachineName
    {
      get {
        return (string)this.eco_Content.get_MemberByIndex_OfflineAware(6, typeof(string));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(6, value, "MachineName");
      }
    }
    
    /// <Metadata key="Eco_ECO">True</Metadata>
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id="85ee3efb-5a0b-439c-83ed-f257517b404a", Index=7)]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public System.Guid EventId
    {
      get {
        return (System.Guid)this.eco_Content.get_MemberByIndex_OfflineAware(7, typeof(System.Guid));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(7, value, "EventId");
      }
    }
    
    /// <Metadata key="Eco_ECO">True</Metadata>
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id="90f49121-c4ea-4609-83e2-00829a8d6f3d", Index=8)]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public System.DateTime EventTime
    {
      get {
        return (System.DateTime)this.eco_Content.get_MemberByIndex_OfflineAware(8, typeof(System.DateTime));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(8, value, "EventTime");
      }
    }
    
    /// <Metadata key="Eco_ECO">True</Metadata>
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id="9465804d-9632-4127-bada-fed8e0f57aa6", Index=9)]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.Length","-1")]
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.PMapper","StringAsText")]
    public string RequestUrl
    {
      get {
        return (string)this.eco_Content.get_MemberByIndex_OfflineAware(9, typeof(string));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(9, value, "RequestUrl");
      }
    }
    
    /// <Metadata key="Eco_ECO">True</Metadata>
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id="9a51e02d-2098-4f0a-98db-3a2d0df31726", Index=10)]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public int EventDetailCode
    {
      get {
        return (int)this.eco_Content.get_MemberByIndex_OfflineAware(10, typeof(int));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(10, value, "EventDetailCode");
      }
    }
    
    /// <Metadata key="Eco_ECO">True</Metadata>
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id="b08514bc-4485-4662-b1e0-5d36e03e4d36", Index=11)]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public string ApplicationPath
    {
      get {
        return (string)this.eco_Content.get_MemberByIndex_OfflineAware(11, typeof(string));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(11, value, "ApplicationPath");
      }
    }
    
    /// <Metadata key="Eco_ECO">True</Metadata>
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id="bc9ec2ed-3262-4c49-b510-52242a692a8a", Index=12)]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public System.DateTime EventTimeUtc
    {
      get {
        return (System.DateTime)this.eco_Content.get_MemberByIndex_OfflineAware(12, typeof(System.DateTime));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(12, value, "EventTimeUtc");
      }
    }
    
    /// <Metadata key="Eco_ECO">True</Metadata>
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id="ceb4d53c-e0ed-45e2-81b0-8acefe125e73", Index=13)]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public int EventCode
    {
      get {
        return (int)this.eco_Content.get_MemberByIndex_OfflineAware(13, typeof(int));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(13, value, "EventCode");
      }
    }
    
    /// <Metadata key="Eco_ECO">True</Metadata>
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id="d1c439fa-faee-47c0-bdd4-30f90a8cd55b", Index=14)]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public string EventType
    {
      get {
        return (string)this.eco_Content.get_MemberByIndex_OfflineAware(14, typeof(string));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(14, value, "EventType");
      }
    }
  }
}
