namespace TelmeVan
{
  using Eco;
  using Eco.ModelLayer;
  using Eco.ObjectRepresentation;
  using Eco.UmlCodeAttributes;
  using System.CodeDom.Compiler;
  using System;
  using System.Linq;
  using Eco.ObjectImplementation;


  ///
  /// Represents an InfrastructureService
  ///
  [UmlElement(Id = "cff72d00-8404-434c-950f-bc57557d90e4")]
  [Preserve]
  [Checksum(-1104718540)]

  public class InfrastructureService: ModelElement
  {
    #region Constructors
    ///
    /// Constructs an instance of InfrastructureService using the ServiceProvider-pattern.
    /// The service provider is a component instantiation context and/or
    /// a hook to obtain services provided by the object's own Component.
    ///
    /// Components are the ECO plugins contributing application functionality.
    /// They serve the function of a container/decorator of objects delegating back
    /// to the ServiceProvider services.
    ///
    /// The constructor is generally never called by application code. Instances
    /// are created using the ObjectCreator-patter when calling ObjectSpace.New.
    ///
    /// Before calling this constructor the Component that provides the object's own
    /// type must have been initialized and a valid ServiceProvider is returned from it.
    ///
    /// Before this constructor completes a permanent ObjectId and an initial delegation
    /// is set for the object. Additionally the object is marked as "created" in the
    /// ServiceProvider.Transaction management service which marks it for commit when
    /// the transaction is successfully closed. It will be inserted in the persistent
    /// store as a new object if not changed to deleted and persistence is triggered.
    ///
    /// The constructor originates from the ECO Framework and is to not to be changed.
    ///
    /// The classification of ModelElements requires post constructor initialization.
    /// There is a explicit delegator into the method ObjectCreated. ObjectCreated is
    /// called after attribute assigment and flush of powertypeassigments from the
    /// constructor. Application code that overrides this constructor must call this.setPowertypeHandling()
    /// before executing any powertype assigment statements The constructor is the location
    /// where default values for attributes can be placed.
    ///
    [GeneratedCode("ECO", "7.2.0.0")]
    public InfrastructureService(IEcoServiceProvider serviceProvider)
      : base(serviceProvider)
    {
      try
      {
        ObjectCreated();
      }
      catch (System.Exception)
      {
        this.Deinitialize(serviceProvider);
        throw;
      }
    }

    ///
    /// Constructs an instance of InfrastructureService using another implementation approach.
    /// The content object implements the storage for all attributes and all delegates back
    /// to the "this" object, that is the public property setters and getters. The two objects
    /// together form the "self"
    ///
    [GeneratedCode("ECO", "7.2.0.0")]
    public InfrastructureService(IContent content)
      : base(content)
    {
    }

    ///
    /// Constructs an instance of InfrastructureService using an in-memory-storage based implementation approach.
    /// Handy when implementing smaller self-contained logic that needs a formal ECO class, for instance in validation. This instance will not be persisted.
    ///
    [GeneratedCode("ECO", "7.2.0.0")]
    public InfrastructureService()
      : base()
    {
      eco_Content = new EcoOfflineValues();
      ObjectCreated();
    }

    ///
    /// ObjectCreated is called after attribute assignment and flush of powertype assignments from the
    /// constructor, just before this constructor exits. Application code that overrides this constructor
    /// must call the this.setPowertypeHandling before executing any powertype assignment statements.
    /// The constructor is the location where default values for attributes can be placed.
    ///
    private void ObjectCreated()
    {
      id = System.Guid.NewGuid().ToString();
    }
    #endregion

    [GeneratedCode("ECO", "7.2.0.0")]
    public override void set_MemberByIndex(int index, object value)
    {
      switch (index)
      {
      default:
        {
          base.set_MemberByIndex(index, value);
          break;
        }
      }
    }

    [GeneratedCode("ECO", "7.2.0.0")]
    public override object get_MemberByIndex(int index)
    {
      switch (index)
      {
      default:
        {
          return base.get_MemberByIndex(index);
        }
      }
    }

    #region Properties
    [UmlElement(Id="768f9d42-127c-47aa-9fd4-49ee34f6efbd", Index=11)]
    [UmlTaggedValue("Eco.Length","-1")]
    [UmlTaggedValue("Eco.PMapper","StringAsText")]

    [GeneratedCode("ECO", "7.2.0.0")]
    public string SLAText
    {
      get
      {
        return (string)eco_Content.get_MemberByIndex_OfflineAware(11, typeof(string));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(11, value, "SLAText");
      }
    }

    [UmlElement(Id="a7e4dcc1-1cb2-4c96-a29b-98eb73a6a53b", Index=12)]
    [GeneratedCode("ECO", "7.2.0.0")]
    public string id
    {
      get
      {
        return (string)eco_Content.get_MemberByIndex_OfflineAware(12, typeof(string));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(12, value, "id");
      }
    }

    /// <summary>
    /// Represents the member AbstractApp
    /// </summary>
    [UmlElement("AssociationEnd", Id="3bdfb945-bcf1-4f9b-a4e2-1f28f6221944", Index=13)]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.InfrastructureServiceInfrastructureServiceAbstractAppAbstractApp), Index=0)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    [UmlTaggedValue("Eco.BusinessDeleteRule","NeedNotBeEmptyNoWarning")]

    [GeneratedCode("ECO", "7.2.0.0")]
    public TelmeVan.AbstractApp AbstractApp
    {
      get
      {
        return (AbstractApp)eco_Content.get_MemberByIndex_OfflineAware(13, typeof(AbstractApp));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(13, value, "AbstractApp");
      }
    }

    /// <summary>
    /// Represents the member InfrastructureNode
    /// </summary>
    [UmlElement("AssociationEnd", Id="cb241755-a5fc-40bd-a7ce-e512ad95bfc2", Index=14)]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.InfrastructureServiceInfrastructureServiceInfrastructureNodeInfrastructureNode), Index=0)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    [UmlTaggedValue("Eco.BusinessDeleteRule","NeedNotBeEmptyNoWarning")]

    [GeneratedCode("ECO", "7.2.0.0")]
    public TelmeVan.InfrastructureNode InfrastructureNode
    {
      get
      {
        return (InfrastructureNode)eco_Content.get_MemberByIndex_OfflineAware(14, typeof(InfrastructureNode));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(14, value, "InfrastructureNode");
      }
    }
    #endregion
    #region Loopback support
    public struct Eco_LoopbackIndices
    {
      public const int Eco_FirstMember = 11;
      public const int SLAText = 11;
      public const int id = 12;
      public const int AbstractApp = 13;
      public const int InfrastructureNode = 14;
      public const int Eco_MemberCount = 15;
    }
    #endregion
  }
}
