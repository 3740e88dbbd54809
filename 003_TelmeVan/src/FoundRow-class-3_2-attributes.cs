/*
 * Stores one search hit: three nullable strings that describe it and three optional links, to a
 * model element, to a diagram and back to the owning find singleton. AddFoundRow fills
 * ModelElement and AddFoundRowDiagram fills AbstractDiagram, and each sets the three strings, so a
 * row made by either operation carries only one of the two targets. Each accessor reads or writes
 * an eco_Content slot whose index must equal the matching Eco_LoopbackIndices entry, from
 * TypeOfValue at 2 to FindInModelSingleton at 7.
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
  public partial class FoundRow : global::Eco.ModelLayer.MdrSuper
  {  
    /// <summary>
    /// All three strings allow null, so readers of a row cannot count on any of them being set.
    /// </summary>
    [global::Eco.UmlCodeAttributes.UmlElement(Id = "00de0d3d-f1a9-44c4-b036-ead5dec8df13", Index = 2)]
    [global::Eco.UmlCodeAttributes.UmlTaggedValue("Eco.AllowNULL", @"True")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public System.String TypeOfValue
    {
      get
      {
        return (System.String)eco_Content.get_MemberByIndex_OfflineAware(2, typeof(System.String));
      }
      set
      {
        // Stores into slot 2 together with the member name, and that literal must stay in step
        // with Eco_LoopbackIndices.TypeOfValue.
        eco_Content.set_MemberByIndex_OfflineAware(2, value, "TypeOfValue");
      }
    }
  
    /// <summary>
    /// Set from the aTypeOfFilter argument of either add operation.
    /// </summary>
    [global::Eco.UmlCodeAttributes.UmlElement(Id = "7c694c9c-773a-49f6-93ca-af7ffb864768", Index = 3)]
    [global::Eco.UmlCodeAttributes.UmlTaggedValue("Eco.AllowNULL", @"True")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public System.String TypeOfFilter
    {
      get
      {
        return (System.String)eco_Content.get_MemberByIndex_OfflineAware(3, typeof(System.String));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(3, value, "TypeOfFilter");
      }
    }
  
    /// <summary>
    /// Set from aPresentation by both add operations, and it allows null like the other two
    /// strings.
    /// </summary>
    [global::Eco.UmlCodeAttributes.UmlElement(Id = "e202e833-f3a3-4fb2-838a-bf39448f2ff0", Index = 4)]
    [global::Eco.UmlCodeAttributes.UmlTaggedValue("Eco.AllowNULL", @"True")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public System.String Presentation
    {
      get
      {
        return (System.String)eco_Content.get_MemberByIndex_OfflineAware(4, typeof(System.String));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(4, value, "Presentation");
      }
    }
  
  
    /// <summary>
    /// Implementing ECO backing for the (FoundRow) ModelElement Eco.AssociationEnd
    /// </summary>
    [global::Eco.UmlCodeAttributes.UmlElement("AssociationEnd", Id = "61ee7a22-4cf3-42e7-936a-3ba779a7f30a", Index = 5)]
    [global::Eco.UmlCodeAttributes.UmlMetaAttribute("association", typeof(global::TelmeVan.ExtendedModelLayerPackage.FoundRowFoundRowModelElementModelElementModelElement), Index = 1)]
    [global::Eco.UmlCodeAttributes.UmlMetaAttribute("multiplicity", @"0..1")]
    [global::Eco.UmlCodeAttributes.UmlTaggedValue("Eco.BusinessDeleteRule", @"NeedNotBeEmptyNoWarning")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public global::Eco.ModelLayer.ModelElement ModelElement
    {
      get
      {
        // The multiplicity is 0..1, so null means the row points at no model element, which is the
        // case for rows made by AddFoundRowDiagram.
        return (global::Eco.ModelLayer.ModelElement)eco_Content.get_MemberByIndex_OfflineAware(5, typeof(global::Eco.ModelLayer.ModelElement));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(5, value, "ModelElement");
      }
    }
  
  
    /// <summary>
    /// Implementing ECO backing for the (FoundRow) AbstractDiagram Eco.AssociationEnd
    /// </summary>
    [global::Eco.UmlCodeAttributes.UmlElement("AssociationEnd", Id = "68f265fe-32f8-40fb-b540-2846b7d3fb6b", Index = 6)]
    [global::Eco.UmlCodeAttributes.UmlMetaAttribute("association", typeof(global::TelmeVan.ExtendedModelLayerPackage.FoundRowFoundRowAbstractDiagramAbstractDiagramAbstractDiagram), Index = 0)]
    [global::Eco.UmlCodeAttributes.UmlMetaAttribute("multiplicity", @"0..1")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public TelmeVan.AbstractDiagram AbstractDiagram
    {
      get
      {
        // Also 0..1, and rows made by AddFoundRow leave this null.
        return (TelmeVan.AbstractDiagram)eco_Content.get_MemberByIndex_OfflineAware(6, typeof(TelmeVan.AbstractDiagram));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(6, value, "AbstractDiagram");
      }
    }
  
  
    /// <summary>
    /// Implementing ECO backing for the (FoundRow) FindInModelSingleton Eco.AssociationEnd
    /// </summary>
    [global::Eco.UmlCodeAttributes.UmlElement("AssociationEnd", Id = "783847be-eb6d-44e7-b24e-f06817189eb1", Index = 7)]
    [global::Eco.UmlCodeAttributes.UmlMetaAttribute("association", typeof(global::TelmeVan.ExtendedModelLayerPackage.FindInModelSingletonFindInModelSingletonFoundRowFoundRows), Index = 0)]
    [global::Eco.UmlCodeAttributes.UmlMetaAttribute("multiplicity", @"0..1")]
    [global::Eco.UmlCodeAttributes.UmlTaggedValue("Eco.BusinessDeleteRule", @"NeedNotBeEmptyNoWarning")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public TelmeVan.FindInModelSingleton FindInModelSingleton
    {
      get
      {
        // This is the opposite end of the association behind FoundRows on the singleton. Both ends
        // name the same association type, at Index 0 here and Index 1 there.
        return (TelmeVan.FindInModelSingleton)eco_Content.get_MemberByIndex_OfflineAware(7, typeof(TelmeVan.FindInModelSingleton));
      }
      set
      {
        // Null when the row belongs to no singleton, which the 0..1 multiplicity allows.
        eco_Content.set_MemberByIndex_OfflineAware(7, value, "FindInModelSingleton");
      }
    }
  }
}
