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
  /// Represents an ModelDocumentation
  ///
  [UmlElement(Id = "ed35eb3a-6255-4551-afcc-941eede635cd")]
  [Preserve]
  [Checksum(723839642)]

  public class ModelDocumentation: Eco.ModelLayer.MdrSuper
  {
    #region Constructors
    ///
    /// Constructs an instance of ModelDocumentation using the ServiceProvider-pattern.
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
    public ModelDocumentation(IEcoServiceProvider serviceProvider)
      : base(serviceProvider)
    {
      try
      {
      }
      catch (System.Exception)
      {
        Deinitialize(serviceProvider);
        throw;
      }
    }

    ///
    /// Constructs an instance of ModelDocumentation using another implementation approach.
    /// The content object implements the storage for all attributes and all delegates back
    /// to the "this" object, that is the public property setters and getters. The two objects
    /// together form the "self"
    ///
    [GeneratedCode("ECO", "7.2.0.0")]
    public ModelDocumentation(IContent content)
      : base(content)
    {
    }

    ///
    /// Constructs an instance of ModelDocumentation using an in-memory-storage based implementation approach.
    /// Handy when implementing smaller self-contained logic that needs a formal ECO class, for instance in validation. This instance will not be persisted.
    ///
    [GeneratedCode("ECO", "7.2.0.0")]
    public ModelDocumentation()
      : base()
    {
      eco_Content = new EcoOfflineValues();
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
    [UmlElement(Id="5dc78b89-5977-4c73-b414-9f7bd7bdebf1", Index=2)]
    [UmlTaggedValue("Eco.Length","-1")]
    [UmlTaggedValue("Eco.PMapper","StringAsText")]

    [GeneratedCode("ECO", "7.2.0.0")]
    public string Content
    {
      get
      {
        return (string)eco_Content.get_MemberByIndex_OfflineAware(2, typeof(string));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(2, value, "Content");
      }
    }

    /// <summary>
    /// Represents the member ModelElement
    /// </summary>
    [UmlElement("AssociationEnd", Id="e00f48e2-2aca-4210-a463-bff7074b9156", Index=3)]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.ModelElementModelElementModelDocumentationModelDocumentation), Index=0)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    [UmlTaggedValue("Eco.Embed","False")]
    [UmlTaggedValue("Eco.BusinessDeleteRule","NeedNotBeEmptyNoWarning")]

    [GeneratedCode("ECO", "7.2.0.0")]
    public Eco.ModelLayer.ModelElement ModelElement
    {
      get
      {
        return (ModelElement)eco_Content.get_MemberByIndex_OfflineAware(3, typeof(ModelElement));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(3, value, "ModelElement");
      }
    }
    #endregion
    #region Loopback support
    public struct Eco_LoopbackIndices
    {
      public const int Eco_FirstMember = 2;
      public const int Content = 2;
      public const int ModelElement = 3;
      public const int Eco_MemberCount = 4;
    }
    #endregion
  }
}
