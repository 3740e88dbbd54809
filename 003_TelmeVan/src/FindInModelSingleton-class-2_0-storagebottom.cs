#pragma warning disable 0109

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
  [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id = "88da5e9d-d612-4268-8b4d-1121fd30b322")]
  [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.IsSingleton", "True")]
  [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("persistence", "transient")]
  [global::Eco.UmlCodeAttributes.Preserve]
  [global::Eco.UmlCodeAttributes.Checksum(671916479)]
  public partial class FindInModelSingleton : global::Eco.ModelLayer.MdrSuper
  {
    // Constructors
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public FindInModelSingleton(global::Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) :
        base(serviceProvider)
    {
      // Nothing runs here yet, but the catch is kept so that any initialization added later is
      // undone before the exception leaves the constructor.
      try
      {
      }
      catch (global::System.Exception)
      {
        // Deinitialize releases the half-built object from the service provider; without it a
        // failed construction would leave an orphan instance in the object space.
        Deinitialize(serviceProvider);
        // Rethrows with the original stack trace so the caller sees the real failure.
        throw;
      }
    }

    /// <summary>
    /// This constructor is made for efficient internal use,
    /// it cannot be recommended for user classes.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public FindInModelSingleton(global::Eco.ObjectImplementation.IContent content) :
        base(content)
    {
    }

    /// <summary>
    /// Creates a standalone instance (do not use this for Content-managed objects, instead use the
    /// normal constructor with arguments (classname)(IEcoService, RelationInfo)).
    /// Mainly useful for serialization purposes or other special circumstances.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public FindInModelSingleton():
        base()
    {
      // A standalone instance has no service provider, so its member values live in an offline
      // value store instead of managed content.
      eco_Content = new global::Eco.ObjectImplementation.EcoOfflineValues();
    }

    #region Eco generated
    
    // Setters and getters
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public override void set_MemberByIndex(int index, object value)
    {
      // Pure pass-through; overriding keeps the generated hook where member-specific handling
      // could be added without changing callers.
      base.set_MemberByIndex(index, value);
    }
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public override object get_MemberByIndex(int index)
    {
      // Pure pass-through, paired with set_MemberByIndex.
      return base.get_MemberByIndex(index);
    }
  
    /// <summary>
    /// Eco loopback indices
    /// </summary>
    public struct Eco_LoopbackIndices
    {
      /// <summary>Index number of the first stored Eco member</summary>
      public const int Eco_FirstMember = 2;
      /// <summary>
      /// Slots 0 and 1 belong to the base class, so this class starts at Eco_FirstMember = 2;
      /// Expressions is 0 + 2 = 2, matching Index = 2 on the property.
      /// </summary>
      public const int Expressions = 0 + Eco_FirstMember;
      public const int TaggedValues = 1 + Eco_FirstMember;
      public const int CodeComments = 2 + Eco_FirstMember;
      public const int MaxRowsReturned = 3 + Eco_FirstMember;
      public const int Classes = 4 + Eco_FirstMember;
      public const int Associations = 5 + Eco_FirstMember;
      public const int Actions = 6 + Eco_FirstMember;
      public const int Diagrams = 7 + Eco_FirstMember;
      public const int Members = 8 + Eco_FirstMember;
      public const int ViewModels = 9 + Eco_FirstMember;
      public const int SeekParam = 10 + Eco_FirstMember;
      /// <summary>
      /// FoundRows is 11 + 2 = 13, the same slot the FoundRows getter reads; these constants and
      /// the literal indexes in the properties must change together.
      /// </summary>
      public const int FoundRows = 11 + Eco_FirstMember;
      /// <summary>
      /// Eco_MemberCount is 12 + 2 = 14, one past the last slot; a subclass would start its own
      /// members here.
      /// </summary>
      public const int Eco_MemberCount = 12 + Eco_FirstMember;
    }
    #endregion
  }
}
