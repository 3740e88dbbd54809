/*
 * Defines Eco domain classes for ASP.NET provider data whose member values live in an IContent
 * rather than in fields of the object. ASP_WebEvent shows the pattern. Its constructor asks an
 * IInternalObjectContentFactory from the service provider to create content linked back to the
 * object, then marks that content valid, and each typed property reads or writes the boxed value
 * at a fixed index. ASP_XmlPropValue adds members at indices 2 and 3 and uses them to keep any
 * object as an XML string paired with the type name needed to read it back. EcoAspProviderPackage
 * only carries attribute metadata naming the classes and their associations.
 */
using System;
using System.Configuration.Provider;
using System.Data.Common;
using Eco.ObjectRepresentation;
using Eco.ObjectImplementation;


namespace Eco.Web.AspProviders
{
  // Represents an event that is written to the health monitoring event log
  [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id = "cc4a8a03-1737-459b-93f8-6e3d5b9a7640")]
  public class ASP_WebEvent : ILoopBack2,ILoopBack,IObjectProvider,IEcoObject,global::System.ComponentModel.INotifyPropertyChanged{
    /// <summary>
    /// Backing store for every property below. It is null until Initialize or the protected
    /// constructor supplies it, and SetContent refuses to replace one that is already attached.
    /// </summary>
    protected IContent eco_Content;

    /// <summary>
    /// Initialize runs before the try block, so an exception thrown while creating content reaches
    /// the caller directly without passing through the catch below.
    /// </summary>
    public ASP_WebEvent(IEcoServiceProvider serviceProvider) {
      Initialize(serviceProvider);
      try
      {
      }
      catch (System.Exception /*ex*/)
      {
        Deinitialize(serviceProvider);
        throw;
      }
    }

    protected ASP_WebEvent(IContent content) {
      this.eco_Content = content;
      // Lets the content check its loopback state. Unlike Initialize, this path does not call
      // LoopbackValid.
      content.AssertLoopbackUnassigned();
    }

  /// <summary>
  /// Index of each modelled member in the content. The getters and setters below use these same
  /// numbers as literals, so any renumbering here must be matched there. Eco_MemberCount, 15, is
  /// one past the last index, 14.
  /// </summary>
  public class Eco_LoopbackIndices
  {
    public const int Eco_FirstMember = 0;
    public const int ExceptionType = 0;
    public const int EventSequence = 1;
    public const int EventOccurrence = 2;
    public const int Details = 3;
    public const int Message = 4;
    public const int ApplicationVirtualPath = 5;
    public const int MachineName = 6;
    public const int EventId = 7;
    public const int EventTime = 8;
    public const int RequestUrl = 9;
    public const int EventDetailCode = 10;
    public const int ApplicationPath = 11;
    public const int EventTimeUtc = 12;
    public const int EventCode = 13;
    public const int EventType = 14;
    public const int Eco_MemberCount = 15;
  };

    /// <summary>
    /// Rejects every index with IndexOutOfRangeException. The properties of this class reach their
    /// values through eco_Content, not through this method.
    /// </summary>
    public virtual void set_MemberByIndex(int index, object value)
    {
      throw new IndexOutOfRangeException();
    }

    public virtual object get_MemberByIndex(int index)
    {
      throw new IndexOutOfRangeException();
    }

    /// <summary>
    /// Returns the content's IObject. The public AsIObject below returns the same object cast to
    /// IObjectInstance, and that cast throws InvalidCastException if the object does not implement
    /// it.
    /// </summary>
    IObject IObjectProvider.AsIObject() { return this.eco_Content.AsIObject(); }

    /// <summary>
    /// Attaches content supplied from outside. A second call throws InvalidOperationException, so
    /// an object never switches to different content.
    /// </summary>
    void ILoopBack2.SetContent(IContent content)
    {
      if(this.eco_Content != null )
      {
        throw new InvalidOperationException();
      }
      this.eco_Content = content;
    }

public virtual IObjectInstance AsIObject()
{
      return (IObjectInstance)this.eco_Content.AsIObject();
}

    /// <summary>
    /// Does nothing if content is already attached, so calling it twice creates content only once.
    /// </summary>
    protected virtual void Initialize(IEcoServiceProvider serviceProvider)
    {
      if(this.eco_Content == null )
      {
        IInternalObjectContentFactory ocFactory = serviceProvider.GetEcoService<IInternalObjectContentFactory>();
        // The factory is given the object itself as its loopback. The next line dereferences
        // eco_Content, so the content must be attached during this call (the shown code allows
        // this through ILoopBack2.SetContent); otherwise a NullReferenceException follows.
        ocFactory.CreateContent((ILoopBack)this);
        this.eco_Content.LoopbackValid();
      }
    }

    /// <summary>
    /// Runs only on the constructor's failure path and acts only while eco_Content is null. It
    /// reports the failed creation to the factory and leaves the reference null.
    /// </summary>
    protected virtual void Deinitialize(IEcoServiceProvider serviceProvider)
    {
      if(this.eco_Content == null )
      {
        IInternalObjectContentFactory ocFactory = serviceProvider.GetEcoService<IInternalObjectContentFactory>();
        ocFactory.CreateContentFailed(this.eco_Content,(object)this);
        this.eco_Content = null;
      }
    }






    [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id = "047935cf-3e51-406e-a004-e104e7fbbd11", Index=0)]
    public  System.String ExceptionType { get { return (System.String)eco_Content.get_MemberByIndex(0); } set { eco_Content.set_MemberByIndex(0,value); } } 
    
    /// <summary>
    /// Value-type properties like this one unbox the stored object. A null then throws
    /// NullReferenceException, and a value of another boxed type throws InvalidCastException. For
    /// example, a boxed Int32 at index 1 cannot be read as Int64.
    /// </summary>
    [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id = "29ef9d22-7556-4141-877c-caf31e50dcf6", Index=1)]
    public  System.Int64 EventSequence { get { return (System.Int64)eco_Content.get_MemberByIndex(1); } set { eco_Content.set_MemberByIndex(1,value); } } 
    
    [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id = "30aa391a-8b50-4f4b-83bb-c6827372275d", Index=2)]
    public  System.Int64 EventOccurrence { get { return (System.Int64)eco_Content.get_MemberByIndex(2); } set { eco_Content.set_MemberByIndex(2,value); } } 
    
    /// <summary>
    /// Details is tagged with the StringAsText mapper and a length of -1, and Message and
    /// RequestUrl carry the same two tags. The other string members carry neither tag.
    /// </summary>
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.PMapper" , "StringAsText")]
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.Length" , "-1")]
    [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id = "468333e8-6b15-4ef2-a096-ee7bc20e520a", Index=3)]
    public  System.String Details { get { return (System.String)eco_Content.get_MemberByIndex(3); } set { eco_Content.set_MemberByIndex(3,value); } } 
    
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.PMapper" , "StringAsText")]
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.Length" , "-1")]
    [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id = "5e912775-3c2d-4b4b-9c9c-083b7ba47b57", Index=4)]
    public  System.String Message { get { return (System.String)eco_Content.get_MemberByIndex(4); } set { eco_Content.set_MemberByIndex(4,value); } } 
    
    [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id = "6da65a46-6934-48b7-a56a-029f571cfa78", Index=5)]
    public  System.String ApplicationVirtualPath { get { return (System.String)eco_Content.get_MemberByIndex(5); } set { eco_Content.set_MemberByIndex(5,value); } } 
    
    [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id = "73d4f955-9054-486d-befc-b81a50132dfe", Index=6)]
    public  System.String MachineName { get { return (System.String)eco_Content.get_MemberByIndex(6); } set { eco_Content.set_MemberByIndex(6,value); } } 
    
    /// <summary>
    /// Unboxes to Guid, so a null stored at index 7 throws on read instead of yielding Guid.Empty.
    /// </summary>
    [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id = "85ee3efb-5a0b-439c-83ed-f257517b404a", Index=7)]
    public  System.Guid EventId { get { return (System.Guid)eco_Content.get_MemberByIndex(7); } set { eco_Content.set_MemberByIndex(7,value); } } 
    
    [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id = "90f49121-c4ea-4609-83e2-00829a8d6f3d", Index=8)]
    public  System.DateTime EventTime { get { return (System.DateTime)eco_Content.get_MemberByIndex(8); } set { eco_Content.set_MemberByIndex(8,value); } } 
    
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.Length" , "-1")]
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.PMapper" , "StringAsText")]
    [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id = "9465804d-9632-4127-bada-fed8e0f57aa6", Index=9)]
    public  System.String RequestUrl { get { return (System.String)eco_Content.get_MemberByIndex(9); } set { eco_Content.set_MemberByIndex(9,value); } } 
    
    [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id = "9a51e02d-2098-4f0a-98db-3a2d0df31726", Index=10)]
    public  System.Int32 EventDetailCode { get { return (System.Int32)eco_Content.get_MemberByIndex(10); } set { eco_Content.set_MemberByIndex(10,value); } } 
    
    [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id = "b08514bc-4485-4662-b1e0-5d36e03e4d36", Index=11)]
    public  System.String ApplicationPath { get { return (System.String)eco_Content.get_MemberByIndex(11); } set { eco_Content.set_MemberByIndex(11,value); } } 
    
    [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id = "bc9ec2ed-3262-4c49-b510-52242a692a8a", Index=12)]
    public  System.DateTime EventTimeUtc { get { return (System.DateTime)eco_Content.get_MemberByIndex(12); } set { eco_Content.set_MemberByIndex(12,value); } } 
    
    [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id = "ceb4d53c-e0ed-45e2-81b0-8acefe125e73", Index=13)]
    public  System.Int32 EventCode { get { return (System.Int32)eco_Content.get_MemberByIndex(13); } set { eco_Content.set_MemberByIndex(13,value); } } 
    
    [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id = "d1c439fa-faee-47c0-bdd4-30f90a8cd55b", Index=14)]
    public  System.String EventType { get { return (System.String)eco_Content.get_MemberByIndex(14); } set { eco_Content.set_MemberByIndex(14,value); } } 
    
    /// <summary>
    /// Handlers are attached to the content's own PropertyChanged event, so notifications come from
    /// eco_Content. Adding or removing a handler before content is attached throws
    /// NullReferenceException.
    /// </summary>
    event global::System.ComponentModel.PropertyChangedEventHandler global::System.ComponentModel.INotifyPropertyChanged.PropertyChanged {
      add { this.eco_Content.PropertyChanged += value; }
      remove { this.eco_Content.PropertyChanged -= value; }
    }
  }

  /// <summary>
  /// Profile property value stored as XML text. SetValue writes the serialised form and its type
  /// name into two string members, and GetValue turns them back into an object.
  /// </summary>
  [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id = "7117cd44-2891-4406-b9b0-2e843f815a55")]
  public class ASP_XmlPropValue : ASP_ProfilePropValue
  {
    public ASP_XmlPropValue(IEcoServiceProvider serviceProvider) : base(serviceProvider)
    {
      try
      {
      }
      catch (System.Exception /*ex*/)
      {
        Deinitialize(serviceProvider);
        throw;
      }
    }

    protected ASP_XmlPropValue(IContent content) : base(content)
    {
    }

  	/// <summary>
  	/// Hides the base index table. This class's own members begin at 2, and Eco_MemberCount 4 also
  	/// counts the two indices below Eco_FirstMember.
  	/// </summary>
  	public new class Eco_LoopbackIndices
  	{
    	public const	int	Eco_FirstMember	=	2;
		public const	int	ValueType	=	2;
		public const	int	Value	=	3;
		public const	int	Eco_MemberCount	=	4;
  	};

    /// <summary>
    /// Adds no handling for indices 2 and 3 and passes every index on to the base class unchanged,
    /// as the getter below does.
    /// </summary>
    public override void set_MemberByIndex(int index, object value)
    {
        base.set_MemberByIndex(index, value);
    }

    public override object get_MemberByIndex(int index)
    {
        return base.get_MemberByIndex(index);
    }


    [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id = "4b718733-1445-42da-82f6-726874ba6f8f", Index=2)]
    public    System.String ValueType    {      get { return (System.String)eco_Content.get_MemberByIndex(2); } 
		set { eco_Content.set_MemberByIndex(2,value); } 
	} 
    
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.PMapper" , "StringAsText")]
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.Length" , "-1")]
    [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id = "fd2e1ab5-3e9d-483c-96b3-e7a887f8d49d", Index=3)]
    public    System.String Value    {      get { return (System.String)eco_Content.get_MemberByIndex(3); } 
		set { eco_Content.set_MemberByIndex(3,value); } 
	} 




    /// <summary>Converts a string into its binary object representation</summary>
    /// <returns>Object corresponding to the current string value.</returns>
    ///
    [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id = "c371e6e8-ed73-4074-88b2-df70dd25e729")]
    public override Object GetValue()
    {
      Type type ;
      System.Xml.Serialization.XmlSerializer xmlSer ;
      System.IO.StringReader reader ;
      // "<null>" is the marker SetValue writes for a null value. The check is an exact string
      // comparison, so only that text yields null without resolving a type.
      if( this.ValueType == "<null>" ){
          return null;
      }
      // Resolves the name SetValue stored from Type.FullName, for example "System.Int32" after
      // SetValue(42).
      type = Eco.Support.TypeSupport.ResolveType(this.ValueType);
      // The serializer is built for the resolved type, so Value must hold XML that fits that type.
      // If it does not, Deserialize throws InvalidOperationException.
      xmlSer = new System.Xml.Serialization.XmlSerializer(type);
      reader = new System.IO.StringReader(this.Value);
      return xmlSer.Deserialize(reader);
    }



    /// <summary>SetValue : public method of the class,converts the object value to a string</summary>
    /// <param name='value'>value object to convert</param>
    ///
    [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id = "13426df7-abd4-4839-b4b3-7e56c6ff8d1a")]
    public void SetValue(Object value)
    {
      // A null value is stored as the "<null>" marker in both members, which lets GetValue return
      // null before it resolves any type.
      if( value == null ) {
          this.ValueType = "<null>";
          this.Value     = "<null>";
          return;
      }
     // The runtime type, not the declared Object, chooses the serializer, so an instance of a
     // derived class is written and read back as its own type.
     Type type = value.GetType();
     // Building the serializer and serialising both happen before either member is written. If
     // XmlSerializer rejects the type or the value, the previous ValueType and Value stay as they
     // were.
     System.Xml.Serialization.XmlSerializer xmlSer = new System.Xml.Serialization.XmlSerializer(type);
     System.IO.StringWriter writer = new System.IO.StringWriter();
     xmlSer.Serialize(writer,value);
     // Value is assigned before ValueType, so for a moment the new XML sits beside the old type
     // name.
     this.Value = writer.ToString();
     // FullName leaves out the assembly name, so GetValue relies on ResolveType finding the type
     // from this string alone.
     this.ValueType = type.FullName;
    }
  }

  // Abstract, metadata-only package. Its attributes list the classes it owns, and its nested empty
  // classes carry the identities of the associations. It has no members to call.
  [global::Eco.UmlCodeAttributes.UmlElementAttribute("Package", Id="44D78718-A88A-4740-A79F-D718373A6C2C")]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(Eco.Web.AspProviders.ASP_BlobPropValue))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(Eco.Web.AspProviders.ASP_PersonalizationUser))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(Eco.Web.AspProviders.ASP_IntPropValue))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(Eco.Web.AspProviders.ASP_PersonalizationShared))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(Eco.Web.AspProviders.ASP_ProfilePropValue))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(Eco.Web.AspProviders.ASP_Profile))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(Eco.Web.AspProviders.ASP_User))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(Eco.Web.AspProviders.ASP_PersonalizationInfo))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(Eco.Web.AspProviders.ASP_XmlPropValue))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(Eco.Web.AspProviders.ASP_StringPropValue))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(Eco.Web.AspProviders.ASP_Role))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(Eco.Web.AspProviders.ASP_RoleUser))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(Eco.Web.AspProviders.ASP_Session))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(Eco.Web.AspProviders.ASP_WebEvent))]
  public abstract class EcoAspProviderPackage
  {
    // This association is tagged derived, as are ASP_ProfileProfileASP_UserUser and
    // ASP_RoleUserRoleUserASP_UserUser. ASP_ProfileProfileASP_ProfilePropValueValues and
    // ASP_RoleRolesASP_RoleUserRoleUsers carry no such tag.
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="1639f6bf-8579-40d3-b9ee-cf86c28a0a6a")]
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("derived" , "True")]
    public class ASP_RoleRolesASP_UserUsers
    {
    }

    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="28f30a3f-fdcf-4de2-b58c-b33ce74a1c5f")]
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("derived" , "True")]
    public class ASP_ProfileProfileASP_UserUser
    {
    }

    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="41fa1687-73e2-43e3-951d-f45a6392f439")]
    public class ASP_ProfileProfileASP_ProfilePropValueValues
    {
    }

    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="826e9abf-083d-4e4a-bfce-7dc8a3fba033")]
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("derived" , "True")]
    public class ASP_RoleUserRoleUserASP_UserUser
    {
    }

    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="f0a81e6b-cb11-4dd0-9271-53c23d6bf1a8")]
    public class ASP_RoleRolesASP_RoleUserRoleUsers
    {
    }
  }
}
