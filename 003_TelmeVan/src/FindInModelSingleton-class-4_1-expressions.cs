/*
 * Holds the find singleton's stored settings and results: nine boolean switches that start as
 * true, a row cap that starts at 200, a nullable search string and the FoundRows list that
 * AddFoundRow and AddFoundRowDiagram append to. No accessor uses a field; each reads or writes
 * eco_Content at a fixed slot index. The same code therefore serves a managed object and the
 * EcoOfflineValues store that the parameterless constructor creates. The indices used here, 2
 * through 13, must stay equal to the Eco_LoopbackIndices entries, which count up from
 * Eco_FirstMember = 2 in declaration order.
 */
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
  public partial class FindInModelSingleton : global::Eco.ModelLayer.MdrSuper
  {  
    /// <summary>
    /// The Index in this attribute, the literal in the accessors and
    /// Eco_LoopbackIndices.Expressions all name slot 2. Changing one without the others reads or
    /// writes another member's value.
    /// </summary>
    [global::Eco.UmlCodeAttributes.UmlElement(Id = "0a6a314a-6b8d-4f71-ac04-e083dc8ccf35", Index = 2)]
    [global::Eco.UmlCodeAttributes.UmlMetaAttribute("initialValue", @"true")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public System.Boolean Expressions
    {
      get
      {
        // The stored object is cast to bool, so slot 2 must hold a boolean, and the modeled
        // initial value is true.
        return (System.Boolean)eco_Content.get_MemberByIndex_OfflineAware(2, typeof(System.Boolean));
      }
      set
      {
        // Writes go to the content store and not to a field, so all of the object's member state
        // lives in eco_Content.
        eco_Content.set_MemberByIndex_OfflineAware(2, value, "Expressions");
      }
    }
  
    [global::Eco.UmlCodeAttributes.UmlElement(Id = "13c3940d-b1ba-4a12-856a-27b1eb59ab50", Index = 3)]
    [global::Eco.UmlCodeAttributes.UmlMetaAttribute("initialValue", @"true")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public System.Boolean TaggedValues
    {
      get
      {
        return (System.Boolean)eco_Content.get_MemberByIndex_OfflineAware(3, typeof(System.Boolean));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(3, value, "TaggedValues");
      }
    }
  
    [global::Eco.UmlCodeAttributes.UmlElement(Id = "26d12691-2ff2-4444-91f2-177f77eb6804", Index = 4)]
    [global::Eco.UmlCodeAttributes.UmlMetaAttribute("initialValue", @"true")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public System.Boolean CodeComments
    {
      get
      {
        return (System.Boolean)eco_Content.get_MemberByIndex_OfflineAware(4, typeof(System.Boolean));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(4, value, "CodeComments");
      }
    }
  
    /// <summary>
    /// Caps FoundRows. The add operations append only while the list is shorter than this value.
    /// With the initial 200, the 201st hit is refused, and a value of 0 refuses every hit.
    /// </summary>
    [global::Eco.UmlCodeAttributes.UmlElement(Id = "36f839d8-efe6-4a63-a946-2ce58c0ce3c2", Index = 5)]
    [global::Eco.UmlCodeAttributes.UmlMetaAttribute("initialValue", @"200")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public System.Int32 MaxRowsReturned
    {
      get
      {
        // The add operations' size check reads this value each time it runs, so a change takes
        // effect on the next add.
        return (System.Int32)eco_Content.get_MemberByIndex_OfflineAware(5, typeof(System.Int32));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(5, value, "MaxRowsReturned");
      }
    }
  
    /// <summary>
    /// Classes through ViewModels repeat the same pattern at slots 6 to 11. Only the slot number
    /// and name differ, and each must match its entry in Eco_LoopbackIndices.
    /// </summary>
    [global::Eco.UmlCodeAttributes.UmlElement(Id = "40b43d3a-7a92-4e73-8167-eec5fe723427", Index = 6)]
    [global::Eco.UmlCodeAttributes.UmlMetaAttribute("initialValue", @"true")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public System.Boolean Classes
    {
      get
      {
        return (System.Boolean)eco_Content.get_MemberByIndex_OfflineAware(6, typeof(System.Boolean));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(6, value, "Classes");
      }
    }
  
    [global::Eco.UmlCodeAttributes.UmlElement(Id = "454ea48b-0b53-4e93-8483-a830e1831a96", Index = 7)]
    [global::Eco.UmlCodeAttributes.UmlMetaAttribute("initialValue", @"true")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public System.Boolean Associations
    {
      get
      {
        return (System.Boolean)eco_Content.get_MemberByIndex_OfflineAware(7, typeof(System.Boolean));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(7, value, "Associations");
      }
    }
  
    [global::Eco.UmlCodeAttributes.UmlElement(Id = "4be9a8ba-3609-41b3-b7a9-44ced737ae38", Index = 8)]
    [global::Eco.UmlCodeAttributes.UmlMetaAttribute("initialValue", @"true")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public System.Boolean Actions
    {
      get
      {
        return (System.Boolean)eco_Content.get_MemberByIndex_OfflineAware(8, typeof(System.Boolean));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(8, value, "Actions");
      }
    }
  
    [global::Eco.UmlCodeAttributes.UmlElement(Id = "94812c1c-4cbf-4fe4-8df6-dc717d3fa377", Index = 9)]
    [global::Eco.UmlCodeAttributes.UmlMetaAttribute("initialValue", @"true")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public System.Boolean Diagrams
    {
      get
      {
        return (System.Boolean)eco_Content.get_MemberByIndex_OfflineAware(9, typeof(System.Boolean));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(9, value, "Diagrams");
      }
    }
  
    [global::Eco.UmlCodeAttributes.UmlElement(Id = "c324c1b6-313e-47aa-8379-8810b0c4dbd0", Index = 10)]
    [global::Eco.UmlCodeAttributes.UmlMetaAttribute("initialValue", @"true")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public System.Boolean Members
    {
      get
      {
        return (System.Boolean)eco_Content.get_MemberByIndex_OfflineAware(10, typeof(System.Boolean));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(10, value, "Members");
      }
    }
  
    [global::Eco.UmlCodeAttributes.UmlElement(Id = "e227bd95-71c1-4736-967e-37dac574a72e", Index = 11)]
    [global::Eco.UmlCodeAttributes.UmlMetaAttribute("initialValue", @"true")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public System.Boolean ViewModels
    {
      get
      {
        return (System.Boolean)eco_Content.get_MemberByIndex_OfflineAware(11, typeof(System.Boolean));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(11, value, "ViewModels");
      }
    }
  
    /// <summary>
    /// Unlike the switches, this string has no initial value and is tagged to allow null, so
    /// readers must handle a missing search text.
    /// </summary>
    [global::Eco.UmlCodeAttributes.UmlElement(Id = "e3e36306-67bd-43e9-90b9-c16ee232912d", Index = 12)]
    [global::Eco.UmlCodeAttributes.UmlTaggedValue("Eco.AllowNULL", @"True")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public System.String SeekParam
    {
      get
      {
        return (System.String)eco_Content.get_MemberByIndex_OfflineAware(12, typeof(System.String));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(12, value, "SeekParam");
      }
    }
  
  
    /// <summary>
    /// Implementing ECO backing for the (FindInModelSingleton) FoundRows Eco.AssociationEnd
    /// </summary>
    [global::Eco.UmlCodeAttributes.UmlElement("AssociationEnd", Id = "568816e6-88ea-43c6-835b-89abff795528", Index = 13)]
    [global::Eco.UmlCodeAttributes.UmlMetaAttribute("association", typeof(global::TelmeVan.ExtendedModelLayerPackage.FindInModelSingletonFindInModelSingletonFoundRowFoundRows), Index = 1)]
    [global::Eco.UmlCodeAttributes.UmlMetaAttribute("multiplicity", @"0..*")]
    [global::Eco.UmlCodeAttributes.UmlTaggedValue("Eco.BusinessDeleteRule", @"NeedNotBeEmptyNoWarning")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public global::Eco.ObjectImplementation.IEcoList<TelmeVan.FoundRow> FoundRows
    {
      get
      {
        // There is no setter, so callers change the membership of the returned list, as the add
        // operations do, and never replace it. The multiplicity 0..* makes an empty list a valid
        // state. This end and FoundRow.FindInModelSingleton name the same association type.
        return (global::Eco.ObjectImplementation.IEcoList<TelmeVan.FoundRow>)eco_Content.get_MemberByIndex_OfflineAware(13, typeof(global::Eco.ObjectImplementation.IEcoList<TelmeVan.FoundRow>));
      }
    }
  }
}
