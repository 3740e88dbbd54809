namespace TelmeVan
{
    using System;
    
    
    /// <summary>
    /// Records that one action is switched off for a view; subclasses tie it to a Span or to a
    /// Nesting.
    /// </summary>
    [global::Eco.UmlCodeAttributes.UmlElement(Id="a016383a-da45-471c-b70c-bee0f513c391")]
    [global::Eco.UmlCodeAttributes.Preserve][global::Eco.UmlCodeAttributes.Checksum(-295451422)]
    public class OptOutAction : Eco.ModelLayer.MdrSuper
    {
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public OptOutAction(global::Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) : 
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
        public OptOutAction(global::Eco.ObjectImplementation.IContent content) : 
                base(content)
        {
        }
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public OptOutAction() : 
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
        /// Zero or one action being opted out; either end may be deleted while linked.
        /// </summary>
        [global::Eco.UmlCodeAttributes.UmlElement("AssociationEnd", Id="221f70b6-f8be-4a08-8cea-161fc48aaf22", Index=2)][global::Eco.UmlCodeAttributes.UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.OptOutActionOptOutActionAbstractActionAbstractAction), Index=0)][global::Eco.UmlCodeAttributes.UmlMetaAttribute("multiplicity", "0..1")][global::Eco.UmlCodeAttributes.UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")][global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public AbstractAction AbstractAction
        {
            // Null when no action is linked.
            get
            {
                return ((AbstractAction)(this.eco_Content.get_MemberByIndex_OfflineAware(2, typeof(AbstractAction))));
            }
            set
            {
                this.eco_Content.set_MemberByIndex_OfflineAware(2, value, "AbstractAction");
            }
        }
        
		/// <summary>
        ///<para>
        /// Is read-only.
        ///</para>
        ///</summary>
        [global::Eco.UmlCodeAttributes.UmlElement("AssociationEnd", Id="5df65dbd-0c71-40cf-ae0d-ad4bf4d3395e", Index=3)][global::Eco.UmlCodeAttributes.UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.OptOutActionOptOutActionSpanNestingBaseSpanNestingBaseSpanNestingBase), Index=1)][global::Eco.UmlCodeAttributes.UmlMetaAttribute("multiplicity", "0..1")][global::Eco.UmlCodeAttributes.UmlTaggedValue("Eco.DerivationOCL", "if self.oclType=OptOutActionInSpan then\r\n self.safeCast(OptOutActionInSpan).Span\r\nelse\r\n self.safeCast(OptOutActionInNesting).Nesting\r\nendif")][global::Eco.UmlCodeAttributes.UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")][global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public SpanNestingBase SpanNestingBase
        {
            // Derived and read-only: a Span instance yields its Span, and any other instance is
            // cast to OptOutActionInNesting and yields its Nesting.
            get
            {
                // Null when the owning span or nesting is not set, or for a plain OptOutAction
                // that is neither subclass.
                return ((SpanNestingBase)(this.eco_Content.get_MemberByIndex_OfflineAware(3, typeof(SpanNestingBase))));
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
            /// This constant is the loopback index to the owned property with the name 'this.AbstractAction'.
            /// </summary>
            public const int AbstractAction = 2;
            
            /// <summary>
            /// This constant is the loopback index to the owned property with the name 'this.SpanNestingBase'.
            /// </summary>
            public const int SpanNestingBase = 3;
            
            /// <summary>
            /// This constant contains the total amount of indexed properties defined for this type.
            /// </summary>
            public const int Eco_MemberCount = 4;
        }
    }
}
