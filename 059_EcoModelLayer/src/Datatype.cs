using System.CodeDom.Compiler;
using Eco.UmlCodeAttributes;

namespace Eco.ModelLayer
{
  /// <summary>
  /// A datatype as defined in the UML specification.
  /// </summary>
  [UmlElement(Id = "21998978-6010-48b3-8a60-38a0a5dad152")]
  [Preserve]
  public class Datatype : Classifier
  {
    public override string RuntimeNameDerive()
    {
      return GenerateValidRuntimeNameForDataType(Name);
    }

    [GeneratedCode("ECO", "7.0.0.0")]
    public Datatype(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) : 
            base(serviceProvider)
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
    
    [GeneratedCode("ECO", "7.0.0.0")]
    public Datatype(Eco.ObjectImplementation.IContent content) : 
            base(content)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <code>Datatype</code> class.
    /// </summary>
    /// <remarks>
    /// Called by ECO at creation time, both for
    /// objects that are created new in the system
    /// and for objects that are created as wrappers
    /// for existing records in the database.<p/>
    /// This constructor is the preferred place to
    /// put initialization code.
    /// </remarks>
    [GeneratedCode("ECO", "7.0.0.0")]
    public Datatype()
    {
      eco_Content = new Eco.ObjectImplementation.EcoOfflineValues();
    }
    
    [GeneratedCode("ECO", "7.0.0.0")]
    public override void set_MemberByIndex(int index, object value)
    {
      base.set_MemberByIndex(index, value);
    }
    
    [GeneratedCode("ECO", "7.0.0.0")]
    public override object get_MemberByIndex(int index)
    {
      return base.get_MemberByIndex(index);
    }

    [UmlElement(Id = "74f69217-c495-4fe4-8e94-77fd5338b736", Index = Eco_LoopbackIndices.FromDictionary)]
    [UmlTaggedValue("ModelLayer.DefaultValue", "false")]
    [GeneratedCode("ECO", "7.0.0.0")]
    public bool FromDictionary
    {
      get
      {
        return (bool)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.FromDictionary, typeof(bool));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.FromDictionary, value, "FromDictionary");
      }
    }

    [UmlElement("AssociationEnd", Id = "7ca2b59f-d864-4f19-84ba-e52e190c75c6", Index = Eco_LoopbackIndices.TypedFeature)]
    [UmlMetaAttribute("association", typeof(CorePackage.A_2), Index = 0)]
    [UmlMetaAttribute("multiplicity", "0..*")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.0.0.0")]
    public Eco.ObjectImplementation.IEcoList<StructuralFeature> TypedFeature
    {
      get
      {
        return (Eco.ObjectImplementation.IEcoList<StructuralFeature>)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.TypedFeature, typeof(Eco.ObjectImplementation.IEcoList<StructuralFeature>));
      }
    }
    
    //==========================================================================================
    // 
    // Initialization of loopback indices
    // 
    // ECO has generated the following a struct containing indices for all members in this class.
    // This allows for performant implementation of get_MemberByIndex and set_MemberByIndex.
    //==========================================================================================
    /// <summary>
    /// Containing minimum and maximum index values.
    /// </summary>
    [GeneratedCode("ECO", "7.0.0.0")]
    public struct Eco_LoopbackIndices
    {
      /// <summary>
      /// First index.
      /// </summary>
      public const int Eco_FirstMember = 16;

      /// <summary>
      /// fromDictionary  => FromDictionary
      /// </summary>
      public const int FromDictionary = 16;

      /// <summary>
      /// typedFeature  => TypedFeature
      /// </summary>
      public const int TypedFeature = 17;

      /// <summary>
      /// Count of members.
      /// </summary>
      public const int Eco_MemberCount = 18;
    }
  }
}
