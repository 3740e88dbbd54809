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
  [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id = "ad366064-6d2c-460d-91c0-fd450df0e626")]
  [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("persistence", "transient")]
  [global::Eco.UmlCodeAttributes.Preserve]
  [global::Eco.UmlCodeAttributes.Checksum(2043839492)]
  public partial class FoundRow : global::Eco.ModelLayer.MdrSuper
  {
    // Constructors
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public FoundRow(global::Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) :
        base(serviceProvider)
    {
      // Empty guard block; kept so that later initialization failures are undone before
      // rethrowing.
      try
      {
      }
      catch (global::System.Exception)
      {
        // Releases the partly built object from the service provider when construction fails.
        Deinitialize(serviceProvider);
        throw;
      }
    }

    /// <summary>
    /// This constructor is made for efficient internal use,
    /// it cannot be recommended for user classes.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public FoundRow(global::Eco.ObjectImplementation.IContent content) :
        base(content)
    {
    }

    /// <summary>
    /// Creates a standalone instance (do not use this for Content-managed objects, instead use the
    /// normal constructor with arguments (classname)(IEcoService, RelationInfo)).
    /// Mainly useful for serialization purposes or other special circumstances.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public FoundRow():
        base()
    {
      // A standalone row keeps its values in an offline store, because there is no service
      // provider to own them.
      eco_Content = new global::Eco.ObjectImplementation.EcoOfflineValues();
    }

    #region Eco generated
    
    // Setters and getters
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public override void set_MemberByIndex(int index, object value)
    {
      // Pass-through kept as a hook for member-specific handling.
      base.set_MemberByIndex(index, value);
    }
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public override object get_MemberByIndex(int index)
    {
      // Pass-through, paired with set_MemberByIndex.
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
      /// Offsets start at 2, after the base class slots; TypeOfValue is 0 + 2 = 2, matching Index =
      /// 2 on the property.
      /// </summary>
      public const int TypeOfValue = 0 + Eco_FirstMember;
      public const int TypeOfFilter = 1 + Eco_FirstMember;
      public const int Presentation = 2 + Eco_FirstMember;
      /// <summary>
      /// ModelElement at 5 and AbstractDiagram at 6 are both single links; AddFoundRow fills only
      /// the first and AddFoundRowDiagram only the second.
      /// </summary>
      public const int ModelElement = 3 + Eco_FirstMember;
      public const int AbstractDiagram = 4 + Eco_FirstMember;
      /// <summary>
      /// The back reference to the owning search object sits at 5 + 2 = 7.
      /// </summary>
      public const int FindInModelSingleton = 5 + Eco_FirstMember;
      /// <summary>
      /// Eco_MemberCount is 6 + 2 = 8, one past the last slot.
      /// </summary>
      public const int Eco_MemberCount = 6 + Eco_FirstMember;
    }
    #endregion
  }
}
