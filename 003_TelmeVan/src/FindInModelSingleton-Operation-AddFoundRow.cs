/*
 * Appends one search hit that points at a model element to the singleton's FoundRows, but only
 * while the list holds fewer rows than MaxRowsReturned; the modeled body yields 1 when it adds a
 * row and 0 at the cap.
 */
namespace TelmeVan
{
  #pragma warning disable 1591
  
  #region Eco
  #endregion
  public partial class FindInModelSingleton : global::Eco.ModelLayer.MdrSuper
  {
  
    #region Operations
    
    [global::Eco.UmlCodeAttributes.UmlElement(Id = "b708c4aa-2a71-496b-a449-4347782697e0")]
    [global::Eco.UmlCodeAttributes.UmlTaggedValue("Eco.Body", @"if self.FoundRows->size<self.MaxRowsReturned then
  let foundrow=FoundRow.Create in
  (
    self.FoundRows.Add(foundrow);
    foundrow.Presentation:=aPresentation;
    foundrow.TypeOfValue:=aTypeOfValue;
    foundrow.TypeOfFilter:=aTypeOfFilter;
    foundrow.ModelElement:=aModelElement

  );

1
else
0
endif")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public void AddFoundRow(System.String aTypeOfFilter, System.String aPresentation, System.String aTypeOfValue, global::Eco.ModelLayer.ModelElement aModelElement)
    {
      var _ownerobject_AsObject = AsIObject();
      // The operation runs by name, so this string must match the modeled operation, and this void
      // method drops the body's 1 or 0 result.
      _ownerobject_AsObject.Invoke("AddFoundRow", aTypeOfFilter, aPresentation, aTypeOfValue, aModelElement);
    }
  
    #endregion
  }
}
