namespace TurnkeyLocalModel
{
    using Eco.ObjectRepresentation;
    using Eco.Handles;
#pragma warning disable 1591, 612, 618
    
    
    /// <summary>
    /// Package TurnkeyLocalModel
    /// </summary>
    [Eco.UmlCodeAttributes.UmlElementAttribute("Package", Id="eb18d545-8d55-4a15-b9ba-13e814742fec")]
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.ModeledName", "TurnkeyLocalModel")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.0.0.0")]
    [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(TurnkeyLocalSingleton))]
    [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(ModelCompletenessRule))]
    [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(TurnkeySite))]
    public abstract class TurnkeyLocalModelPackage
    {
        
        /// <summary>
        /// Helper method for constructor
        /// </summary>
        protected TurnkeyLocalModelPackage()
        {
        }
        
        /// <summary>
        /// Association connectorTurnkeyLocalSingletonTurnkeyLocalSingleton_ModelCompletenessRule<-ModelCompletenessRules
        /// </summary>
        [Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="8009fc5d-8ac1-4836-b0a2-abb5dc0a4f4e")]
        [System.CodeDom.Compiler.GeneratedCode("ECO", "7.0.0.0")]
        public class TurnkeyLocalSingletonTurnkeyLocalSingletonModelCompletenessRuleModelCompletenessRules
        {
        }
        
        /// <summary>
        /// Association connectorTurnkeySite_TurnkeySites->TurnkeyLocalSingleton_TurnkeyLocalSingleton
        /// </summary>
        [Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="f285e989-16c8-4fc7-b9bc-9c6ff5ca5e0d")]
        [System.CodeDom.Compiler.GeneratedCode("ECO", "7.0.0.0")]
        public class TurnkeySiteTurnkeySitesTurnkeyLocalSingletonTurnkeyLocalSingleton
        {
        }
    }
}
