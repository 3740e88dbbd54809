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
using Eco.Services;



  ///
  /// Represents an ModlrSingleton
  ///
  [UmlElement(Id = "a551cb3e-ed29-4766-aa76-fc84dcefcdca")]
[UmlTaggedValue("Eco.IsSingleton","True")]
  [Preserve]
  [Checksum(1885063804)]

  public class ModlrSingleton: Eco.ModelLayer.MdrSuper
  {

    #region Operation signatures

      /// <summary>
      /// Represents a (boxed) void method
      /// </summary>
      [UmlElement(Id="31f1e5bd-7573-40e2-88a0-f7be70ae40e1")]
      public void LoadModlrBytes(byte[] bytes, bool replaceexisting)
      {
        ModlrExtendedModelLayer.INorviRenRebel instance = EcoServiceHelper.GetEcoService<ModlrExtendedModelLayer.INorviRenRebel>(this.ServiceProvider());
        {
          instance.LoadModlrBytes(bytes, replaceexisting);
        }

      }

    /// <summary>
    /// Represents a (boxed) method with return parameters
    /// </summary>
    [UmlElement(Id="5985b94c-acdc-4de8-8ed3-29f5dc464e4f")]
      public byte[] SaveModlrBytes()
      {
        ModlrExtendedModelLayer.INorviRenRebel instance = EcoServiceHelper.GetEcoService<ModlrExtendedModelLayer.INorviRenRebel>(this.ServiceProvider());
        {
          return instance.SaveModlrBytes();
        }
      }

    /// <summary>
    /// Represents a query
    /// </summary>
    [UmlElement(Id="52b2eb11-889b-4237-9f11-7e74a2743fe1")]
      [UmlMetaAttribute("isQuery", true)]
      public string GetVMHtmlForDesign(Span aSpan)
      {
        if ((object)aSpan != null)
        {
          ModlrExtendedModelLayer.INorviRenRebel instance = EcoServiceHelper.GetEcoService<ModlrExtendedModelLayer.INorviRenRebel>(this.ServiceProvider());
          return instance.GetVMHtmlForDesign(aSpan);
        }
        else
          return System.String.Empty;
      }

    /// <summary>
    /// Represents a query
    /// </summary>
    [UmlElement(Id="a68d2a2a-a368-4b6c-8eaf-9a8ce674b825")]
      [UmlMetaAttribute("isQuery", true)]
      public bool SpanColumnDoesNotHaveDisplayPosition(TelmeVan.Column c)
      {
        ModlrExtendedModelLayer.INorviRenRebel instance = EcoServiceHelper.GetEcoService<ModlrExtendedModelLayer.INorviRenRebel>(this.ServiceProvider());
        {
          return instance.SpanColumnDoesNotHaveDisplayPosition(c);
        }
      }

    #endregion
    #region Constructors
    ///
    /// Constructs an instance of ModlrSingleton using the ServiceProvider-pattern.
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
    public ModlrSingleton(IEcoServiceProvider serviceProvider)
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
    /// Constructs an instance of ModlrSingleton using another implementation approach.
    /// The content object implements the storage for all attributes and all delegates back
    /// to the "this" object, that is the public property setters and getters. The two objects
    /// together form the "self"
    ///
    [GeneratedCode("ECO", "7.2.0.0")]
    public ModlrSingleton(IContent content)
      : base(content)
    {
    }

    ///
    /// Constructs an instance of ModlrSingleton using an in-memory-storage based implementation approach.
    /// Handy when implementing smaller self-contained logic that needs a formal ECO class, for instance in validation. This instance will not be persisted.
    ///
    [GeneratedCode("ECO", "7.2.0.0")]
    public ModlrSingleton()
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
    [UmlElement(Id="92441698-979c-4dfe-bd64-1f35b108f1a7", Index=2)]
    [UmlTaggedValue("Eco.AllowNULL","True")]

    [GeneratedCode("ECO", "7.2.0.0")]
    public string BestKnownPathToAssetsTK
    {
      get
      {
        return (string)eco_Content.get_MemberByIndex_OfflineAware(2, typeof(string));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(2, value, "BestKnownPathToAssetsTK");
      }
    }

    /// <summary>
    /// Represents the member FastSortedClasses
    /// </summary>
    [UmlElement("AssociationEnd", Id="0ba78438-b13e-4cee-ad0b-e5101717b63a", Index=3)]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.ModlrSingletonModlrSingletonFastSortedClassesClassFastSortedClasses), Index=1)]
    [UmlMetaAttribute("multiplicity", "0..*")]
    [UmlTaggedValue("Eco.DerivationOCL","Class.allInstances->orderby(a|a.Name)")]
    [UmlTaggedValue("Eco.BusinessDeleteRule","NeedNotBeEmptyNoWarning")]

    [GeneratedCode("ECO", "7.2.0.0")]
    public IEcoList<Eco.ModelLayer.Class> FastSortedClasses
    {
      get
      {
        return (IEcoList<Eco.ModelLayer.Class>)eco_Content.get_MemberByIndex_OfflineAware(3, typeof(IEcoList<Eco.ModelLayer.Class>));
      }
    }

    /// <summary>
    /// Represents the member FastSortedSpans
    /// </summary>
    [UmlElement("AssociationEnd", Id="33728d24-67da-4da9-a7c6-266d7e019677", Index=4)]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.ModlrSingletonModlrSingletonFastSortedSpansSpanFastSortedSpans), Index=1)]
    [UmlMetaAttribute("multiplicity", "0..*")]
    [UmlTaggedValue("Eco.DerivationOCL","Span.allInstances->orderby(a|a.Name)")]
    [UmlTaggedValue("Eco.BusinessDeleteRule","NeedNotBeEmptyNoWarning")]

    [GeneratedCode("ECO", "7.2.0.0")]
    public IEcoList<TelmeVan.Span> FastSortedSpans
    {
      get
      {
        return (IEcoList<Span>)eco_Content.get_MemberByIndex_OfflineAware(4, typeof(IEcoList<Span>));
      }
    }
    #endregion
    #region Loopback support
    public struct Eco_LoopbackIndices
    {
      public const int Eco_FirstMember = 2;
      public const int BestKnownPathToAssetsTK = 2;
      public const int FastSortedClasses = 3;
      public const int FastSortedSpans = 4;
      public const int Eco_MemberCount = 5;
    }
    #endregion
  }
}
