namespace TelmeVan
{
    using System;
    
    
    /// <summary>
    /// Text documentation attached to at most one model element.
    /// </summary>
    [global::Eco.UmlCodeAttributes.UmlElement(Id="ed35eb3a-6255-4551-afcc-941eede635cd")]
    [global::Eco.UmlCodeAttributes.Preserve][global::Eco.UmlCodeAttributes.Checksum(-1886290960)]
    public class ModelDocumentation : Eco.ModelLayer.MdrSuper
    {
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public ModelDocumentation(global::Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) : 
                base(serviceProvider)
        {
            // The try block is empty, yet the catch pattern is kept so any construction code added
            // there is rolled back the same way.
            try
            {
            }
            catch (global::System.Exception)
            {
                this.Deinitialize(serviceProvider);
                throw;
            }
        }
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public ModelDocumentation(global::Eco.ObjectImplementation.IContent content) : 
                base(content)
        {
        }
        
        /// <summary>
        /// Without an ecospace, values go to an offline store.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public ModelDocumentation() : 
                base()
        {
            this.eco_Content = new global::Eco.ObjectImplementation.EcoOfflineValues();
        }
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public override void set_MemberByIndex(int index, object value)
        {
            /* Do not modify, ECO generated */
			 				base.set_MemberByIndex(index, value);
        }
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public override object get_MemberByIndex(int index)
        {
            /* Do not modify, ECO generated */
			 				return base.get_MemberByIndex(index);
        }
        
		/// <summary>
        ///<para>
        /// Maximum length of value is unlimited (-1).
        ///</para>
        ///</summary>
        [global::Eco.UmlCodeAttributes.UmlTaggedValue("Eco.Length", "-1")][global::Eco.UmlCodeAttributes.UmlElement(Id="5dc78b89-5977-4c73-b414-9f7bd7bdebf1", Index=2)][global::Eco.UmlCodeAttributes.UmlTaggedValue("Eco.PMapper", "StringAsText")][global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public string Content
        {
            // Text of unlimited length, mapped to a text column rather than a sized string.
            get
            {
                return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(2, typeof(string))));
            }
            set
            {
                this.eco_Content.set_MemberByIndex_OfflineAware(2, value, "Content");
            }
        }
        
        /// <summary>
        /// Zero or one owning element, not embedded in it; either side may be deleted while linked,
        /// with no warning.
        /// </summary>
        [global::Eco.UmlCodeAttributes.UmlElement("AssociationEnd", Id="e00f48e2-2aca-4210-a463-bff7074b9156", Index=3)][global::Eco.UmlCodeAttributes.UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.ModelElementModelElementModelDocumentationModelDocumentation), Index=0)][global::Eco.UmlCodeAttributes.UmlMetaAttribute("multiplicity", "0..1")][global::Eco.UmlCodeAttributes.UmlTaggedValue("Eco.Embed", "False")][global::Eco.UmlCodeAttributes.UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")][global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public Eco.ModelLayer.ModelElement ModelElement
        {
            get
            {
                return ((Eco.ModelLayer.ModelElement)(this.eco_Content.get_MemberByIndex_OfflineAware(3, typeof(Eco.ModelLayer.ModelElement))));
            }
            set
            {
                this.eco_Content.set_MemberByIndex_OfflineAware(3, value, "ModelElement");
            }
        }
        
        /// <summary>
        /// This structure contains the loopback indices to the owned properties of this class.
        /// </summary>
        public new struct Eco_LoopbackIndices
        {
            /// <summary>
            /// This constant is the same as the smallest index. It is for doing loopback through the properties in for-loops.
            /// </summary>
            public const int Eco_FirstMember = 2;
            
            /// <summary>
            /// This constant is the loopback index to the owned property with the name 'this.Content'.
            /// </summary>
            public const int Content = 2;
            
            /// <summary>
            /// This constant is the loopback index to the owned property with the name 'this.ModelElement'.
            /// </summary>
            public const int ModelElement = 3;
            
            /// <summary>
            /// This constant contains the total amount of indexed properties defined for this type.
            /// </summary>
            public const int Eco_MemberCount = 4;
        }
    }
}
