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
  /// Represents an MaterialDesignIconTransient
  ///
  [UmlElement(Id = "33fe0f67-a4e6-444f-8c48-0df1d6cce61f")]
  [UmlTaggedValue("persistence","transient")]
  [Preserve]
  [Checksum(1330876749)]

  public class MaterialDesignIconTransient: Eco.ModelLayer.MdrSuper
  {
    #region Constructors
    ///
    /// Constructs an instance of MaterialDesignIconTransient using the ServiceProvider-pattern.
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
    public MaterialDesignIconTransient(IEcoServiceProvider serviceProvider)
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
    /// Constructs an instance of MaterialDesignIconTransient using another implementation approach.
    /// The content object implements the storage for all attributes and all delegates back
    /// to the "this" object, that is the public property setters and getters. The two objects
    /// together form the "self"
    ///
    [GeneratedCode("ECO", "7.2.0.0")]
    public MaterialDesignIconTransient(IContent content)
      : base(content)
    {
    }

    ///
    /// Constructs an instance of MaterialDesignIconTransient using an in-memory-storage based implementation approach.
    /// Handy when implementing smaller self-contained logic that needs a formal ECO class, for instance in validation. This instance will not be persisted.
    ///
    [GeneratedCode("ECO", "7.2.0.0")]
    public MaterialDesignIconTransient()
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
    [UmlElement(Id="0c465ec3-4da8-4c0d-99ab-cfc88134344e", Index=2)]
    [UmlTaggedValue("Eco.AllowNULL","True")]

    [GeneratedCode("ECO", "7.2.0.0")]
    public string IconChar
    {
      get
      {
        return (string)eco_Content.get_MemberByIndex_OfflineAware(2, typeof(string));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(2, value, "IconChar");
      }
    }

    [UmlElement(Id="7afcd84c-7599-4ade-a4d5-73d09a8cc914", Index=3)]
    [UmlTaggedValue("Eco.AllowNULL","True")]

    [GeneratedCode("ECO", "7.2.0.0")]
    public string IconName
    {
      get
      {
        return (string)eco_Content.get_MemberByIndex_OfflineAware(3, typeof(string));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(3, value, "IconName");
      }
    }

    [UmlElement(Id="b7fb526b-31f5-4df2-9828-f0c370076d4e", Index=4)]
    [UmlTaggedValue("Eco.AllowNULL","True")]

    [GeneratedCode("ECO", "7.2.0.0")]
    public string IconCode
    {
      get
      {
        return (string)eco_Content.get_MemberByIndex_OfflineAware(4, typeof(string));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(4, value, "IconCode");
      }
    }
    #endregion
    #region Loopback support
    public struct Eco_LoopbackIndices
    {
      public const int Eco_FirstMember = 2;
      public const int IconChar = 2;
      public const int IconName = 3;
      public const int IconCode = 4;
      public const int Eco_MemberCount = 5;
    }
    #endregion
  }
}
