namespace Eco.ModelLayer
{
    using System.CodeDom.Compiler;
    
    /// <summary>
    /// Package ModelManagement
    /// </summary>
    [Eco.UmlCodeAttributes.UmlElementAttribute("Package", Id="d066fe22-d462-4561-ab36-5c85484eb29c")]
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.DefaultSuperClass", "MdrSuper")]
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.ModeledName", "ModelManagement")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    [Eco.UmlCodeAttributes.ChecksumAttribute(-1976792770)]
    [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(Eco.ModelLayer.Package))]
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.DefaultSuperClass", "MdrSuper")]
    public abstract class ModelManagementPackage
    {
        
        /// <summary>
        /// Default protected constructor to stop unintentional instantiation.
        /// </summary>
        protected ModelManagementPackage()
        {
        }
        
        /// <summary>
        /// Association PackageDefaultSuperClassForClassDefaultSuperClass
        /// </summary>
        [Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="0e5bd94c-71e9-4d38-951a-cdc004d17b3b")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class PackageDefaultSuperClassForClassDefaultSuperClass
        {
            
            /// <summary>
            /// Used for UML naming matching
            /// </summary>
            public PackageDefaultSuperClassForClassDefaultSuperClass()
            {
            }
        }
        
        /// <summary>
        /// Association ME_Pa
        /// </summary>
        [Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="2c1fc0d9-4ef6-4436-96bb-7a2321bd62df")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class ME_Pa
        {
            
            /// <summary>
            /// Used for UML naming matching
            /// </summary>
            public ME_Pa()
            {
            }
        }
    }
}
