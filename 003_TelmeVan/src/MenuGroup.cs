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
  /// Represents an MenuGroup
  ///
  [UmlElement(Id = "5aef12b4-3e67-4f1d-8641-c8941bb95e5c")]
  [UmlTaggedValue("Eco.DefaultStringRepresentation","self.Name")]
  [Preserve]
  [Checksum(363015423)]

  public class MenuGroup: Eco.ModelLayer.MdrSuper
  {
    #region Constructors
    ///
    /// Constructs an instance of MenuGroup using the ServiceProvider-pattern.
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
    public MenuGroup(IEcoServiceProvider serviceProvider)
      : base(serviceProvider)
    {
      try
      {
        ObjectCreated();
      }
      catch (System.Exception)
      {
        Deinitialize(serviceProvider);
        throw;
      }
    }

    ///
    /// Constructs an instance of MenuGroup using another implementation approach.
    /// The content object implements the storage for all attributes and all delegates back
    /// to the "this" object, that is the public property setters and getters. The two objects
    /// together form the "self"
    ///
    [GeneratedCode("ECO", "7.2.0.0")]
    public MenuGroup(IContent content)
      : base(content)
    {
    }

    ///
    /// Constructs an instance of MenuGroup using an in-memory-storage based implementation approach.
    /// Handy when implementing smaller self-contained logic that needs a formal ECO class, for instance in validation. This instance will not be persisted.
    ///
    [GeneratedCode("ECO", "7.2.0.0")]
    public MenuGroup()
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
      Id = Guid.NewGuid().ToString();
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
    [UmlElement(Id="4618052d-6d5c-4448-870b-aa5ab738341c", Index=2)]
    [GeneratedCode("ECO", "7.2.0.0")]
    public string Id
    {
      get
      {
        return (string)eco_Content.get_MemberByIndex_OfflineAware(2, typeof(string));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(2, value, "Id");
      }
    }

    [UmlElement(Id="52809e28-578d-4e24-8b41-a2e6f35581b8", Index=3)]
    [GeneratedCode("ECO", "7.2.0.0")]
    public string SortKey
    {
      get
      {
        return (string)eco_Content.get_MemberByIndex_OfflineAware(3, typeof(string));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(3, value, "SortKey");
      }
    }

    [UmlElement(Id="66d2ca56-17e5-43bf-b2fe-5f7b412a0fc7", Index=4)]
    [GeneratedCode("ECO", "7.2.0.0")]
    public string Name
    {
      get
      {
        return (string)eco_Content.get_MemberByIndex_OfflineAware(4, typeof(string));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(4, value, "Name");
      }
    }

    /// <summary>
    /// Represents the member AbstractAction
    /// </summary>
    [UmlElement("AssociationEnd", Id="cab03569-1b7d-4ba4-ac99-6f997ce3a79b", Index=5)]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.AbstractActionAbstractActionMenuGroupMenuGroup), Index=1)]
    [UmlMetaAttribute("multiplicity", "0..*")]
    [UmlTaggedValue("Eco.BusinessDeleteRule","NeedNotBeEmptyNoWarning")]

    [GeneratedCode("ECO", "7.2.0.0")]
    public IEcoList<TelmeVan.AbstractAction> AbstractAction
    {
      get
      {
        return (IEcoList<AbstractAction>)eco_Content.get_MemberByIndex_OfflineAware(5, typeof(IEcoList<AbstractAction>));
      }
    }
    #endregion
    #region Loopback support
    public struct Eco_LoopbackIndices
    {
      public const int Eco_FirstMember = 2;
      public const int Id = 2;
      public const int SortKey = 3;
      public const int Name = 4;
      public const int AbstractAction = 5;
      public const int Eco_MemberCount = 6;
    }
    #endregion
  }
}
