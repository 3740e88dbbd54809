using System;
using Eco.ObjectRepresentation;
using System.ComponentModel;
using Eco.ObjectImplementation;
using System.Linq;
using Eco;


namespace Eco.Web.AspProviders {
  [Eco.UmlCodeAttributes.UmlElementAttribute(Id="482bbe45-4e79-4210-ab69-b47630a1ea97")]
  [Eco.UmlCodeAttributes.PreserveAttribute]
  [Eco.UmlCodeAttributes.ChecksumAttribute(-2046576250)]
  public class ASP_BlobPropValue: ASP_ProfilePropValue { 
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id="43889cb6-5b6a-4da1-8514-c98e9de2cced")]
    public override object GetValue() {
      if (this.IsSerialized)
      {
          System.IO.MemoryStream memStream = new System.IO.MemoryStream(this.Value);
          System.Runtime.Serialization.Formatters.Binary.BinaryFormatter binaryFormatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
          return binaryFormatter.Deserialize(memStream);
      }
      else
          return this.Value;
    }
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id="f444f4b5-e45c-4390-ae3f-d9db333a32a0")]
    public void SetValue(Object value) {
      if (value is byte[]) 
            {
                this.Value = (byte[]) value;
                this.IsSerialized = false;
            }
            else
            {
                System.IO.MemoryStream memStream = new System.IO.MemoryStream();
                System.Runtime.Serialization.Formatters.Binary.BinaryFormatter binaryFormatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                binaryFormatter.Serialize(memStream, value);
                this.Value = memStream.ToArray();
                this.IsSerialized = true;
            }
    }
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public ASP_BlobPropValue(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) : 
            base(serviceProvider) {
      try {
      }
      catch (System.Exception) {
        this.Deinitialize(serviceProvider);
        throw;
      }
    }
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public ASP_BlobPropValue(Eco.ObjectImplementation.IContent content) : 
            base(content) {
    }
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public ASP_BlobPropValue() {
      this.eco_Content = new Eco.ObjectImplementation.EcoOfflineValues();
    }
    public struct Eco_LoopbackIndices {
      
      public const int Eco_FirstMember = 2;
      
      public const int IsSerialized = 2;
      
      public const int Value = 3;
      
      public const int Eco_MemberCount = 4;
    }
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public override void set_MemberByIndex(int index, object value) {
      base.set_MemberByIndex(index, value);
    }
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public override object get_MemberByIndex(int index) {
      return base.get_MemberByIndex(index);
    }
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id="6b4b1a53-7c2c-4900-9024-05b491c887a7", Index=2)]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public bool IsSerialized {
      get {
        return ((bool)(this.eco_Content.get_MemberByIndex_OfflineAware(2, typeof(bool))));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(2, ((object)(value)), "IsSerialized");
      }
    }
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id="de1f84d8-388b-4b81-860e-2978bdc097ea", Index=3)]
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.DelayedFetch", "True")]
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BlobType", "Blob")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public byte[] Value {
      get {
        return ((byte[])(this.eco_Content.get_MemberByIndex_OfflineAware(3, typeof(byte[]))));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(3, ((object)(value)), "Value");
      }
    }
  }
  
  [Eco.UmlCodeAttributes.UmlElementAttribute(Id="184c8845-deec-4f11-bb33-04ba0a6f6825")]
  [Eco.UmlCodeAttributes.PreserveAttribute]
  [Eco.UmlCodeAttributes.ChecksumAttribute(1445084443)]
  public class ASP_IntPropValue: ASP_ProfilePropValue { 
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id="34c4a134-c600-41a4-b059-133082ca2916")]
    public override object GetValue() {
      return Value;
    }
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public ASP_IntPropValue(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) : 
            base(serviceProvider) {
      try {
      }
      catch (System.Exception) {
        this.Deinitialize(serviceProvider);
        throw;
      }
    }
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public ASP_IntPropValue(Eco.ObjectImplementation.IContent content) : 
            base(content) {
    }
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public ASP_IntPropValue() {
      this.eco_Content = new Eco.ObjectImplementation.EcoOfflineValues();
    }
    public struct Eco_LoopbackIndices {
      
      public const int Eco_FirstMember = 2;
      
      public const int Value = 2;
      
      public const int Eco_MemberCount = 3;
    }
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public override void set_MemberByIndex(int index, object value) {
      base.set_MemberByIndex(index, value);
    }
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public override object get_MemberByIndex(int index) {
      return base.get_MemberByIndex(index);
    }
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id="7c4d4a66-dadc-4b5d-89e6-fe1aba0da025", Index=2)]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public int Value {
      get {
        return ((int)(this.eco_Content.get_MemberByIndex_OfflineAware(2, typeof(int))));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(2, ((object)(value)), "Value");
      }
    }
  }
  
  [Eco.UmlCodeAttributes.UmlElementAttribute(Id="579d46c5-b81d-4142-83ea-b9f701e97391")]
  [Eco.UmlCodeAttributes.PreserveAttribute]
  [Eco.UmlCodeAttributes.ChecksumAttribute(561872094)]
  public abstract class ASP_PersonalizationInfo: Eco.ObjectImplementation.ILoopBack3, Eco.ObjectImplementation.ILoopBack2, Eco.ObjectImplementation.ILoopBack, Eco.ObjectRepresentation.IObjectProvider, Eco.ObjectRepresentation.IEcoObject, System.ComponentModel.INotifyPropertyChanged { 
    // No reference to base class so this is the first implementation in hierarchy
    protected Eco.ObjectImplementation.IContent eco_Content;
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    protected ASP_PersonalizationInfo(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) {
      this.Initialize(serviceProvider);
      try {
      }
      catch (System.Exception) {
        this.Deinitialize(serviceProvider);
        throw;
      }
    }
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    protected ASP_PersonalizationInfo(Eco.ObjectImplementation.IContent content) {
      this.eco_Content = content;
      content.AssertLoopbackUnassigned();
    }
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public ASP_PersonalizationInfo() {
      this.eco_Content = new Eco.ObjectImplementation.EcoOfflineValues();
    }
    public struct Eco_LoopbackIndices {
      
      public const int Eco_FirstMember = 0;
      
      public const int Size = 0;
      
      public const int ApplicationName = 1;
      
      public const int Path = 2;
      
      public const int Settings = 3;
      
      public const int LastUpdated = 4;
      
      public const int Eco_MemberCount = 5;
    }
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public virtual void set_MemberByIndex(int index, object value) {
      throw new System.IndexOutOfRangeException();
    }
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public virtual object get_MemberByIndex(int index) {
      throw new System.IndexOutOfRangeException();
    }
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    Eco.ObjectRepresentation.IObject Eco.ObjectRepresentation.IObjectProvider.AsIObject() {
      return eco_Content.AsIObject();
    }
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    void Eco.ObjectImplementation.ILoopBack2.SetContent(Eco.ObjectImplementation.IContent content) {
      if ((eco_Content != null)) {
        throw new System.InvalidOperationException();
      }
        
      eco_Content = content;
    }
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    Eco.ObjectImplementation.IContent Eco.ObjectImplementation.ILoopBack3.GetContent() {
      return eco_Content;
    }
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public virtual Eco.ObjectRepresentation.IObjectInstance AsIObject() {
      return eco_Content.AsIObject();
    }
    event System.ComponentModel.PropertyChangedEventHandler System.ComponentModel.INotifyPropertyChanged.PropertyChanged {
      add {
        ((System.ComponentModel.INotifyPropertyChanged)(eco_Content)).PropertyChanged += value;
      }
      remove {
        ((System.ComponentModel.INotifyPropertyChanged)(eco_Content)).PropertyChanged -= value;
      }
    }
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    protected virtual void Initialize(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) {
      if ((eco_Content == null)) {
        Eco.ObjectImplementation.IInternalObjectContentFactory eco_ObjectContentFactory = serviceProvider.GetEcoService<Eco.ObjectImplementation.IInternalObjectContentFactory>();
        eco_ObjectContentFactory.CreateContent(this);
        eco_Content.LoopbackValid();
      }
    }
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    protected virtual void Deinitialize(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) {
      if ((eco_Content == null)) {
        Eco.ObjectImplementation.IInternalObjectContentFactory eco_ObjectContentFactory = serviceProvider.GetEcoService<Eco.ObjectImplementation.IInternalObjectContentFactory>();
        eco_ObjectContentFactory.CreateContentFailed(eco_Content, this);
        eco_Content = null;
      }
    }
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id="4313bf8c-693b-4aa8-a6a0-ae703612b933", Index=0)]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public int Size {
      get {
        return ((int)(this.eco_Content.get_MemberByIndex_OfflineAware(0, typeof(int))));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(0, ((object)(value)), "Size");
      }
    }
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id="5e2f1e26-b716-4b82-b549-620201f12e6d", Index=1)]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public string ApplicationName {
      get {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(1, typeof(string))));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(1, ((object)(value)), "ApplicationName");
      }
    }
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id="b1e1cad2-efa0-462d-9d19-1a6d5b187daa", Index=2)]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public string Path {
      get {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(2, typeof(string))));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(2, ((object)(value)), "Path");
      }
    }
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id="c1ce3084-3df1-488c-9a47-09ed575b86aa", Index=3)]
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.DelayedFetch", "True")]
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BlobType", "Blob")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public byte[] Settings {
      get {
        return ((byte[])(this.eco_Content.get_MemberByIndex_OfflineAware(3, typeof(byte[]))));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(3, ((object)(value)), "Settings");
      }
    }
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id="d6072528-1107-4ae2-85b2-3a3052f965b9", Index=4)]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public System.DateTime LastUpdated {
      get {
        return ((System.DateTime)(this.eco_Content.get_MemberByIndex_OfflineAware(4, typeof(System.DateTime))));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(4, ((object)(value)), "LastUpdated");
      }
    }
  }
  
  [Eco.UmlCodeAttributes.UmlElementAttribute(Id="340c74df-490d-4138-b97c-3e7f51bc18e1")]
  [Eco.UmlCodeAttributes.PreserveAttribute]
  [Eco.UmlCodeAttributes.ChecksumAttribute(-1632613475)]
  public class ASP_PersonalizationShared: ASP_PersonalizationInfo { 
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public ASP_PersonalizationShared(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) : 
            base(serviceProvider) {
      try {
      }
      catch (System.Exception) {
        this.Deinitialize(serviceProvider);
        throw;
      }
    }
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public ASP_PersonalizationShared(Eco.ObjectImplementation.IContent content) : 
            base(content) {
    }
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public ASP_PersonalizationShared() {
      this.eco_Content = new Eco.ObjectImplementation.EcoOfflineValues();
    }
    public struct Eco_LoopbackIndices {
      
      public const int Eco_FirstMember = 5;
      
      public const int Eco_MemberCount = 5;
    }
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public override void set_MemberByIndex(int index, object value) {
      base.set_MemberByIndex(index, value);
    }
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public override object get_MemberByIndex(int index) {
      return base.get_MemberByIndex(index);
    }
  }
  
  [Eco.UmlCodeAttributes.UmlElementAttribute(Id="077fc132-c26d-4700-9b0c-8adf9126cea3")]
  [Eco.UmlCodeAttributes.PreserveAttribute]
  [Eco.UmlCodeAttributes.ChecksumAttribute(-1014034005)]
  public class ASP_PersonalizationUser: ASP_PersonalizationInfo { 
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public ASP_PersonalizationUser(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) : 
            base(serviceProvider) {
      try {
      }
      catch (System.Exception) {
        this.Deinitialize(serviceProvider);
        throw;
      }
    }
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public ASP_PersonalizationUser(Eco.ObjectImplementation.IContent content) : 
            base(content) {
    }
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public ASP_PersonalizationUser() {
      this.eco_Content = new Eco.ObjectImplementation.EcoOfflineValues();
    }
    public struct Eco_LoopbackIndices {
      
      public const int Eco_FirstMember = 5;
      
      public const int UserName = 5;
      
      public const int LastActivityDate = 6;
      
      public const int Eco_MemberCount = 7;
    }
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public override void set_MemberByIndex(int index, object value) {
      base.set_MemberByIndex(index, value);
    }
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public override object get_MemberByIndex(int index) {
      return base.get_MemberByIndex(index);
    }
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id="0faa58c8-05fc-4ad0-9dae-70b740100267", Index=5)]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public string UserName {
      get {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(5, typeof(string))));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(5, ((object)(value)), "UserName");
      }
    }
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id="d49fbcd8-1dfd-4c8a-a426-4f8aecdde0d5", Index=6)]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public System.DateTime LastActivityDate {
      get {
        return ((System.DateTime)(this.eco_Content.get_MemberByIndex_OfflineAware(6, typeof(System.DateTime))));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(6, ((object)(value)), "LastActivityDate");
      }
    }
  }
  
  [Eco.UmlCodeAttributes.UmlElementAttribute(Id="50adc4b1-499d-4b9e-baf0-b5cad212dccb")]
  [Eco.UmlCodeAttributes.PreserveAttribute]
  [Eco.UmlCodeAttributes.ChecksumAttribute(-1977538410)]
  public class ASP_Profile: Eco.ObjectImplementation.ILoopBack3, Eco.ObjectImplementation.ILoopBack2, Eco.ObjectImplementation.ILoopBack, Eco.ObjectRepresentation.IObjectProvider, Eco.ObjectRepresentation.IEcoObject, System.ComponentModel.INotifyPropertyChanged { 
    // No reference to base class so this is the first implementation in hierarchy
    protected Eco.ObjectImplementation.IContent eco_Content;
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public ASP_Profile(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) {
      this.Initialize(serviceProvider);
      try {
      }
      catch (System.Exception) {
        this.Deinitialize(serviceProvider);
        throw;
      }
    }
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public ASP_Profile(Eco.ObjectImplementation.IContent content) {
      this.eco_Content = content;
      content.AssertLoopbackUnassigned();
    }
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public ASP_Profile() {
      this.eco_Content = new Eco.ObjectImplementation.EcoOfflineValues();
    }
    public struct Eco_LoopbackIndices {
      
      public const int Eco_FirstMember = 0;
      
      public const int UserName = 0;
      
      public const int ApplicationName = 1;
      
      public const int LastActivityDate = 2;
      
      public const int IsAuthenticated = 3;
      
      public const int LastUpdatedDate = 4;
      
      public const int Values = 5;
      
      public const int User = 6;
      
      public const int Eco_MemberCount = 7;
    }
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public virtual void set_MemberByIndex(int index, object value) {
      throw new System.IndexOutOfRangeException();
    }
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public virtual object get_MemberByIndex(int index) {
      throw new System.IndexOutOfRangeException();
    }
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    Eco.ObjectRepresentation.IObject Eco.ObjectRepresentation.IObjectProvider.AsIObject() {
      return eco_Content.AsIObject();
    }
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    void Eco.ObjectImplementation.ILoopBack2.SetContent(Eco.ObjectImplementation.IContent content) {
      if ((eco_Content != null)) {
        throw new System.InvalidOperationException();
      }
        
      eco_Content = content;
    }
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    Eco.ObjectImplementation.IContent Eco.ObjectImplementation.ILoopBack3.GetContent() {
      return eco_Content;
    }
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public virtual Eco.ObjectRepresentation.IObjectInstance AsIObject() {
      return eco_Content.AsIObject();
    }
    event System.ComponentModel.PropertyChangedEventHandler System.ComponentModel.INotifyPropertyChanged.PropertyChanged {
      add {
        ((System.ComponentModel.INotifyPropertyChanged)(eco_Content)).PropertyChanged += value;
      }
      remove {
        ((System.ComponentModel.INotifyPropertyChanged)(eco_Content)).PropertyChanged -= value;
      }
    }
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    protected virtual void Initialize(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) {
      if ((eco_Content == null)) {
        Eco.ObjectImplementation.IInternalObjectContentFactory eco_ObjectContentFactory = serviceProvider.GetEcoService<Eco.ObjectImplementation.IInternalObjectContentFactory>();
        eco_ObjectContentFactory.CreateContent(this);
        eco_Content.LoopbackValid();
      }
    }
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    protected virtual void Deinitialize(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) {
      if ((eco_Content == null)) {
        Eco.ObjectImplementation.IInternalObjectContentFactory eco_ObjectContentFactory = serviceProvider.GetEcoService<Eco.ObjectImplementation.IInternalObjectContentFactory>();
        eco_ObjectContentFactory.CreateContentFailed(eco_Content, this);
        eco_Content = null;
      }
    }
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id="6594c264-7ff4-47c3-8dd1-14d1236e06cc", Index=0)]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public string UserName {
      get {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(0, typeof(string))));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(0, ((object)(value)), "UserName");
      }
    }
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id="7a714172-d834-4eef-b93b-e999126859ca", Index=1)]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public string ApplicationName {
      get {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(1, typeof(string))));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(1, ((object)(value)), "ApplicationName");
      }
    }
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id="b1bf8b94-8c4f-4ebd-9e3d-c11cd3c9f012", Index=2)]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public System.DateTime LastActivityDate {
      get {
        return ((System.DateTime)(this.eco_Content.get_MemberByIndex_OfflineAware(2, typeof(System.DateTime))));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(2, ((object)(value)), "LastActivityDate");
      }
    }
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id="cfca2dd2-4fd5-4949-b227-4360c6cbe108", Index=3)]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public bool IsAuthenticated {
      get {
        return ((bool)(this.eco_Content.get_MemberByIndex_OfflineAware(3, typeof(bool))));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(3, ((object)(value)), "IsAuthenticated");
      }
    }
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id="e8186840-5c4d-4330-b1d0-bdb55e858f8a", Index=4)]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public System.DateTime LastUpdatedDate {
      get {
        return ((System.DateTime)(this.eco_Content.get_MemberByIndex_OfflineAware(4, typeof(System.DateTime))));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(4, ((object)(value)), "LastUpdatedDate");
      }
    }
    [Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="2ca202eb-1c97-456f-bea4-a6e3982b1c6d", Index=5)]
    [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("aggregation", Eco.UmlRt.AggregationKind.Composite)]
    [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(EcoAspProviderPackage.ASP_ProfileProfileASP_ProfilePropValueValues), Index=1)]
    [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..*")]
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.Embed", "False")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public Eco.ObjectImplementation.IEcoList<Eco.Web.AspProviders.ASP_ProfilePropValue> Values {
      get {
        return ((Eco.ObjectImplementation.IEcoList<Eco.Web.AspProviders.ASP_ProfilePropValue>)(this.eco_Content.get_MemberByIndex_OfflineAware(5, typeof(Eco.ObjectImplementation.IEcoList<Eco.Web.AspProviders.ASP_ProfilePropValue>))));
      }
    }
    [Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="6874a12a-df22-433a-99e6-d41ad35cf05e", Index=6)]
    [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(EcoAspProviderPackage.ASP_ProfileProfileASP_UserUser), Index=0)]
    [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..1")]
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.DerivationOCL", "ASP_User.AllInstances->select(u|(u.Name = self.UserName) and (u.ApplicationName = self.ApplicationName))->first")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public Eco.Web.AspProviders.ASP_User User {
      get {
        return ((Eco.Web.AspProviders.ASP_User)(this.eco_Content.get_MemberByIndex_OfflineAware(6, typeof(Eco.Web.AspProviders.ASP_User))));
      }
    }
	}
}
