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
  /// Represents an OptOutAction
  ///
  [UmlElement(Id = "a016383a-da45-471c-b70c-bee0f513c391")]
  [Preserve]
  [Checksum(1081821663)]

  public class OptOutAction: Eco.ModelLayer.MdrSuper
  {
    #region Constructors
    ///
    /// Constructs an instance of OptOutAction using the ServiceProvider-pattern.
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
    public OptOutAction(IEcoServiceProvider serviceProvider)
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
    /// Constructs an instance of OptOutAction using another implementation approach.
    /// The content object implements the storage for all attributes and all delegates back
    /// to the "this" object, that is the public property setters and getters. The two objects
    /// together form the "self"
    ///
    [GeneratedCode("ECO", "7.2.0.0")]
    public OptOutAction(IContent content)
      : base(content)
    {
    }

    ///
    /// Constructs an instance of OptOutAction using an in-memory-storage based implementation approach.
    /// Handy when implementing smaller self-contained logic that needs a formal ECO class, for instance in validation. This instance will not be persisted.
    ///
    [GeneratedCode("ECO", "7.2.0.0")]
    public OptOutAction()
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
    [UmlElement(Id="a4b49e63-34e0-4ae7-bae6-4466afbca88a", Index=2)]
    [UmlTaggedValue("Eco.DerivationOCL","self.SpanNestingBase.OwningSpan.ActionsAreOptInNotOptOut")]
    [UmlTaggedValue("derived","True")]
    [UmlTaggedValue("persistence","transient")]

    [GeneratedCode("ECO", "7.2.0.0")]
    public bool InvertedActuallyOptIn
    {
      get
      {
        return (bool)eco_Content.get_MemberByIndex_OfflineAware(2, typeof(bool));
      }
    }

    /// <summary>
    /// Represents the member AbstractAction
    /// </summary>
    [UmlElement("AssociationEnd", Id="221f70b6-f8be-4a08-8cea-161fc48aaf22", Index=3)]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.OptOutActionOptOutActionAbstractActionAbstractAction), Index=0)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    [UmlTaggedValue("Eco.BusinessDeleteRule","NeedNotBeEmptyNoWarning")]

    [GeneratedCode("ECO", "7.2.0.0")]
    public TelmeVan.AbstractAction AbstractAction
    {
      get
      {
        return (AbstractAction)eco_Content.get_MemberByIndex_OfflineAware(3, typeof(AbstractAction));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(3, value, "AbstractAction");
      }
    }

    /// <summary>
    /// Represents the member SpanNestingBase
    /// </summary>
    [UmlElement("AssociationEnd", Id="5df65dbd-0c71-40cf-ae0d-ad4bf4d3395e", Index=4)]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.OptOutActionOptOutActionSpanNestingBaseSpanNestingBaseSpanNestingBase), Index=1)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    [UmlTaggedValue("Eco.DerivationOCL","if self.oclType=OptOutActionInSpan then\r\n self.safeCast(OptOutActionInSpan).Span\r\nelse\r\n self.safeCast(OptOutActionInNesting).Nesting\r\nendif")]
    [UmlTaggedValue("Eco.BusinessDeleteRule","NeedNotBeEmptyNoWarning")]

    [GeneratedCode("ECO", "7.2.0.0")]
    public TelmeVan.SpanNestingBase SpanNestingBase
    {
      get
      {
        return (SpanNestingBase)eco_Content.get_MemberByIndex_OfflineAware(4, typeof(SpanNestingBase));
      }
    }
    #endregion
    #region Loopback support
    public struct Eco_LoopbackIndices
    {
      public const int Eco_FirstMember = 2;
      public const int InvertedActuallyOptIn = 2;
      public const int AbstractAction = 3;
      public const int SpanNestingBase = 4;
      public const int Eco_MemberCount = 5;
    }
    #endregion
  }
}
