namespace AppCompleteGeneric
{
  /// <summary>
  /// Contains direct references to the classes, associations, interfaces and structs in the UML model - 
  /// all other generated code uses string constants when referring to things in the UML model.
  /// </summary>
  [Eco.UmlCodeAttributes.UmlElementAttribute("Package", Id="c9c98274-d009-4a9d-a1ed-01c246bffab5")]
  [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.ModeledName","AppCompleteGeneric")]
  [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
  [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(ACApplication))]
  [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(ACVersion))]
  public abstract class AppCompleteGenericPackage
  {
    [Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="47fb8b01-d464-4afb-8969-054d214a2aed")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public class ACApplicationCurrentOfApplicationsACVersionCurrentVersion
    {
    }
    
  }
}
