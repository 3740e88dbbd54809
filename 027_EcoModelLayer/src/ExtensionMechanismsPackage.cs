namespace Eco.ModelLayer
{
    using System.CodeDom.Compiler;
    
    /// <summary>
    /// Package ExtensionMechanisms
    /// </summary>
    [Eco.UmlCodeAttributes.UmlElementAttribute("Package", Id="775cff1d-89ca-4df9-b4ac-c6cf5cfc1a10")]
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.DefaultSuperClass", "MdrSuper")]
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.ModeledName", "ExtensionMechanisms")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    [Eco.UmlCodeAttributes.ChecksumAttribute(560193059)]
    [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(Eco.ModelLayer.TaggedValue))]
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.DefaultSuperClass", "MdrSuper")]
    public abstract class ExtensionMechanismsPackage
    {
        
        /// <summary>
        /// Default protected constructor to stop unintentional instantiation.
        /// </summary>
        protected ExtensionMechanismsPackage()
        {
        }
        
        /// <summary>
        /// Association TaggedValueTaggedValueModelElementModelElement
        /// </summary>
        [Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="67763e08-fca9-4fa8-928d-0fe1ebfa6849")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class TaggedValueTaggedValueModelElementModelElement
        {
            
            /// <summary>
            /// Used for UML naming matching
            /// </summary>
            public TaggedValueTaggedValueModelElementModelElement()
            {
            }
        }
    }
}
