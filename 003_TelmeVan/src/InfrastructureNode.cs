/*
 * Stores a model element with its own string id, a node type, a long description, an optional
 * technology, and two lists of linked strategic activities and infrastructure services. The
 * service-provider and parameterless constructors both call ObjectCreated, so each newly built
 * node gets a fresh GUID string as its id. The content constructor skips that call, so a node
 * built over existing content keeps whatever id that content holds. Accessors use eco_Content
 * slots 11 to 16, which must match Eco_LoopbackIndices, where Eco_FirstMember of 11 leaves slots 0
 * to 10 to inherited members.
 */
namespace TelmeVan
{
  #pragma warning disable 1591
  
  /// <summary>
  /// Intentional comment to be picked up by Eco
  /// </summary>
  /// <eco:keyword-stereotypes>
  /// <eco:keyword-stereotype name="metaclass" keyword="Class" is-multiple="false" name-lowercase="true" />
  /// <eco:keyword-stereotype name="interface" keyword="Interface" is-multiple="false" name-lowercase="true" />
  /// </eco:keyword-stereotypes>
  [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id = "44043b3e-0b62-4968-91de-eab7ef147d2b")]
  [global::Eco.UmlCodeAttributes.Preserve]
  [global::Eco.UmlCodeAttributes.Checksum(1654970915)]
  public class InfrastructureNode : global::Eco.ModelLayer.ModelElement
  {
    // Constructors
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public InfrastructureNode(global::Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) :
        base(serviceProvider)
    {
      try
      {
        // The id is assigned inside the try, so a failure here still reaches the Deinitialize
        // cleanup.
        ObjectCreated();
      }
      catch (global::System.Exception)
      {
        // Cleanup runs for any exception from ObjectCreated, and the original exception is then
        // rethrown to the caller.
        this.Deinitialize(serviceProvider);
        throw;
      }
    }

    /// <summary>
    /// This constructor is made for efficient internal use,
    /// it cannot be recommended for user classes.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public InfrastructureNode(global::Eco.ObjectImplementation.IContent content) :
        base(content)
    {
    }

    /// <summary>
    /// Creates a standalone instance (do not use this for Content-managed objects, instead use the
    /// normal constructor with arguments (classname)(IEcoService, RelationInfo)).
    /// Mainly useful for serialization purposes or other special circumstances.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public InfrastructureNode():
        base()
    {
      // The offline store must exist before ObjectCreated runs, because the id setter writes into
      // eco_Content.
      eco_Content = new global::Eco.ObjectImplementation.EcoOfflineValues();
      ObjectCreated();
    }

    void ObjectCreated()
    {
      // Every call makes a new GUID, such as a 36-character hyphenated string from ToString, so
      // calling this again would replace an existing id.
      id = System.Guid.NewGuid().ToString();
    }

    #region Eco generated
    
    // Setters and getters
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public override void set_MemberByIndex(int index, object value)
    {
      base.set_MemberByIndex(index, value);
    }
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public override object get_MemberByIndex(int index)
    {
      return base.get_MemberByIndex(index);
    }
  
    [global::Eco.UmlCodeAttributes.UmlElement(Id = "2dfaefc2-0cac-4abc-b30f-8c0b209652dc", Index = 11)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public System.String id
    {
      get
      {
        return (System.String)eco_Content.get_MemberByIndex_OfflineAware(11, typeof(System.String));
      }
      set
      {
        // Writing here replaces the GUID from ObjectCreated, since both use slot 11.
        eco_Content.set_MemberByIndex_OfflineAware(11, value, "id");
      }
    }
  
    [global::Eco.UmlCodeAttributes.UmlElement(Id = "6ab75192-23e8-4c78-b357-5263ccfe0991", Index = 12)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public global::TelmeVan.InfrastructureNodeTypeEnum NodeType
    {
      get
      {
        // The stored value is cast to InfrastructureNodeTypeEnum, so slot 12 must hold that enum
        // type.
        return (global::TelmeVan.InfrastructureNodeTypeEnum)eco_Content.get_MemberByIndex_OfflineAware(12, typeof(global::TelmeVan.InfrastructureNodeTypeEnum));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(12, value, "NodeType");
      }
    }
  
    /// <summary>
    /// Tagged with length -1 and the StringAsText mapper, which are the storage settings that let
    /// this member hold long text.
    /// </summary>
    [global::Eco.UmlCodeAttributes.UmlElement(Id = "eb9ee377-14c8-42a3-b754-f9395329c982", Index = 13)]
    [global::Eco.UmlCodeAttributes.UmlTaggedValue("Eco.Length", @"-1")]
    [global::Eco.UmlCodeAttributes.UmlTaggedValue("Eco.PMapper", @"StringAsText")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public System.String Description
    {
      get
      {
        return (System.String)eco_Content.get_MemberByIndex_OfflineAware(13, typeof(System.String));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(13, value, "Description");
      }
    }
  
  
    /// <summary>
    /// Implementing ECO backing for the (InfrastructureNode) Technology Eco.AssociationEnd
    /// </summary>
    [global::Eco.UmlCodeAttributes.UmlElement("AssociationEnd", Id = "81495e23-e3fb-4f5c-a1f1-8ceeedb9dfda", Index = 14)]
    [global::Eco.UmlCodeAttributes.UmlMetaAttribute("association", typeof(global::TelmeVan.ExtendedModelLayerPackage.TechnologyTechnologyInfrastructureNodeInfrastructureNode), Index = 0)]
    [global::Eco.UmlCodeAttributes.UmlMetaAttribute("multiplicity", @"0..1")]
    [global::Eco.UmlCodeAttributes.UmlTaggedValue("Eco.BusinessDeleteRule", @"NeedNotBeEmptyNoWarning")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public TelmeVan.Technology Technology
    {
      get
      {
        // Zero or one technology, where null means none is linked.
        return (TelmeVan.Technology)eco_Content.get_MemberByIndex_OfflineAware(14, typeof(TelmeVan.Technology));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(14, value, "Technology");
      }
    }
  
  
    /// <summary>
    /// Implementing ECO backing for the (InfrastructureNode) StrategicActivity Eco.AssociationEnd
    /// </summary>
    [global::Eco.UmlCodeAttributes.UmlElement("AssociationEnd", Id = "85bc07af-a15d-4591-80e5-e7cc0d986063", Index = 15)]
    [global::Eco.UmlCodeAttributes.UmlMetaAttribute("association", typeof(global::TelmeVan.ExtendedModelLayerPackage.StrategicActivityStrategicActivityInfrastructureNodeInfrastructureNode), Index = 1)]
    [global::Eco.UmlCodeAttributes.UmlMetaAttribute("multiplicity", @"0..*")]
    [global::Eco.UmlCodeAttributes.UmlTaggedValue("Eco.BusinessDeleteRule", @"NeedNotBeEmptyNoWarning")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public global::Eco.ObjectImplementation.IEcoList<TelmeVan.StrategicActivity> StrategicActivity
    {
      get
      {
        // A read-only list of 0..* strategic activities, so callers edit its contents and never
        // replace the list.
        return (global::Eco.ObjectImplementation.IEcoList<TelmeVan.StrategicActivity>)eco_Content.get_MemberByIndex_OfflineAware(15, typeof(global::Eco.ObjectImplementation.IEcoList<TelmeVan.StrategicActivity>));
      }
    }
  
  
    /// <summary>
    /// Implementing ECO backing for the (InfrastructureNode) InfrastructureService Eco.AssociationEnd
    /// </summary>
    [global::Eco.UmlCodeAttributes.UmlElement("AssociationEnd", Id = "f9b51b16-3b13-4252-99a3-4aa163e064e5", Index = 16)]
    [global::Eco.UmlCodeAttributes.UmlMetaAttribute("association", typeof(global::TelmeVan.ExtendedModelLayerPackage.InfrastructureServiceInfrastructureServiceInfrastructureNodeInfrastructureNode), Index = 1)]
    [global::Eco.UmlCodeAttributes.UmlMetaAttribute("multiplicity", @"0..*")]
    [global::Eco.UmlCodeAttributes.UmlTaggedValue("Eco.BusinessDeleteRule", @"NeedNotBeEmptyNoWarning")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public global::Eco.ObjectImplementation.IEcoList<TelmeVan.InfrastructureService> InfrastructureService
    {
      get
      {
        // The same read-only list pattern, for infrastructure services at slot 16.
        return (global::Eco.ObjectImplementation.IEcoList<TelmeVan.InfrastructureService>)eco_Content.get_MemberByIndex_OfflineAware(16, typeof(global::Eco.ObjectImplementation.IEcoList<TelmeVan.InfrastructureService>));
      }
    }
    /// <summary>
    /// Eco loopback indices
    /// </summary>
    public struct Eco_LoopbackIndices
    {
      /// <summary>Index number of the first stored Eco member</summary>
      public const int Eco_FirstMember = 11;
      /// <summary>
      /// Each constant is Eco_FirstMember plus the member's position, so id is 11 and
      /// InfrastructureService is 16. These must equal the literals used in the accessors above.
      /// </summary>
      public const int id = 0 + Eco_FirstMember;
      public const int NodeType = 1 + Eco_FirstMember;
      public const int Description = 2 + Eco_FirstMember;
      public const int Technology = 3 + Eco_FirstMember;
      public const int StrategicActivity = 4 + Eco_FirstMember;
      public const int InfrastructureService = 5 + Eco_FirstMember;
      /// <summary>
      /// The member count of 17 is Eco_FirstMember plus six members, one past the last slot, 16.
      /// </summary>
      public const int Eco_MemberCount = 6 + Eco_FirstMember;
    }
    #endregion
  }
}
