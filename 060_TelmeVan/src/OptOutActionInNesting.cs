namespace TelmeVan
{
    using System;
    
    
    /// <summary>
    /// Opt-out tied to a Nesting; the base SpanNestingBase derivation picks up Nesting for this
    /// type.
    /// </summary>
    [global::Eco.UmlCodeAttributes.UmlElement(Id="75621713-d0c4-470e-901e-7531de8b4884")]
    [global::Eco.UmlCodeAttributes.Preserve][global::Eco.UmlCodeAttributes.Checksum(-1318877550)]
    public class OptOutActionInNesting : OptOutAction
    {
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public OptOutActionInNesting(global::Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) : 
                base(serviceProvider)
        {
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
        public OptOutActionInNesting(global::Eco.ObjectImplementation.IContent content) : 
                base(content)
        {
        }
        
        /// <summary>
        /// Offline construction: no ecospace, so values go to a local store.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public OptOutActionInNesting() : 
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
        /// Index 4 follows the base's indices 2 and 3; the base index count must stay in step with
        /// this.
        /// </summary>
        [global::Eco.UmlCodeAttributes.UmlElement("AssociationEnd", Id="1815bcf3-6824-4f98-9734-e688c01b27ba", Index=4)][global::Eco.UmlCodeAttributes.UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.OptOutActionInNestingOptOutActionInNestingNestingNesting), Index=0)][global::Eco.UmlCodeAttributes.UmlMetaAttribute("multiplicity", "0..1")][global::Eco.UmlCodeAttributes.UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")][global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public Nesting Nesting
        {
            // Null until a nesting is linked.
            get
            {
                return ((Nesting)(this.eco_Content.get_MemberByIndex_OfflineAware(4, typeof(Nesting))));
            }
            set
            {
                this.eco_Content.set_MemberByIndex_OfflineAware(4, value, "Nesting");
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
            public const int Eco_FirstMember = 4;
            
            /// <summary>
            /// This constant is the loopback index to the owned property with the name 'this.Nesting'.
            /// </summary>
            public const int Nesting = 4;
            
            /// <summary>
            /// This constant contains the total amount of indexed properties defined for this type.
            /// </summary>
            public const int Eco_MemberCount = 5;
        }
    }
}
