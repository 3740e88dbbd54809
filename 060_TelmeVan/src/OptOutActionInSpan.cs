namespace TelmeVan
{
    using System;
    
    
    /// <summary>
    /// Opt-out tied to a Span; the base derivation returns Span for this exact type.
    /// </summary>
    [global::Eco.UmlCodeAttributes.UmlElement(Id="73e11805-cf6e-428d-813f-30a3eb23ff30")]
    [global::Eco.UmlCodeAttributes.Preserve][global::Eco.UmlCodeAttributes.Checksum(809380708)]
    public class OptOutActionInSpan : OptOutAction
    {
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public OptOutActionInSpan(global::Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) : 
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
        public OptOutActionInSpan(global::Eco.ObjectImplementation.IContent content) : 
                base(content)
        {
        }
        
        /// <summary>
        /// Offline construction stores values locally.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public OptOutActionInSpan() : 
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
        /// Index 4 follows the base's indices 2 and 3, like Nesting in the sibling class.
        /// </summary>
        [global::Eco.UmlCodeAttributes.UmlElement("AssociationEnd", Id="1ca62ab5-5cc7-418e-99df-f6191192c679", Index=4)][global::Eco.UmlCodeAttributes.UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.OptOutActionInSpanOptOutActionInSpanSpanSpan), Index=0)][global::Eco.UmlCodeAttributes.UmlMetaAttribute("multiplicity", "0..1")][global::Eco.UmlCodeAttributes.UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")][global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public Span Span
        {
            // Null until a span is linked.
            get
            {
                return ((Span)(this.eco_Content.get_MemberByIndex_OfflineAware(4, typeof(Span))));
            }
            set
            {
                this.eco_Content.set_MemberByIndex_OfflineAware(4, value, "Span");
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
            /// This constant is the loopback index to the owned property with the name 'this.Span'.
            /// </summary>
            public const int Span = 4;
            
            /// <summary>
            /// This constant contains the total amount of indexed properties defined for this type.
            /// </summary>
            public const int Eco_MemberCount = 5;
        }
    }
}
