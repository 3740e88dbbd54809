/*
 * Does the same capped append as AddFoundRow but links the new row to a diagram instead of a model
 * element, leaving that row's ModelElement unset; with the cap at 200 and 200 rows held, nothing
 * is added.
 */
namespace TelmeVan
{
  #pragma warning disable 1591
  
  #region Eco
  #endregion
  public partial class FindInModelSingleton : global::Eco.ModelLayer.MdrSuper
  {
  
    #region Operations
    
    [global::Eco.UmlCodeAttributes.UmlElement(Id = "10f13cc4-ac14-41e5-a754-1c21ce5c00da")]
    [global::Eco.UmlCodeAttributes.UmlTaggedValue("Eco.Body", @"if self.FoundRows->size<self.MaxRowsReturned then
  let foundrow=FoundRow.Create in
  (
    self.FoundRows.Add(foundrow);
    foundrow.Presentation:=aPresentation;
    foundrow.TypeOfValue:=aTypeOfValue;
    foundrow.TypeOfFilter:=aTypeOfFilter;
    foundrow.AbstractDiagram:=aDiag

  );

1
else
0
endif")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public void AddFoundRowDiagram(System.String aTypeOfFilter, System.String aPresentation, System.String aTypeOfValue, TelmeVan.AbstractDiagram aDiag)
    {
      var _ownerobject_AsObject = AsIObject();
      // Dispatch is by operation name, and this void method drops the body's 1 or 0 result.
      _ownerobject_AsObject.Invoke("AddFoundRowDiagram", aTypeOfFilter, aPresentation, aTypeOfValue, aDiag);
    }
  
    #endregion
  }
}
