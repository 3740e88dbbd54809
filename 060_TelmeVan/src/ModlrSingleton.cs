namespace TelmeVan
{
    using System;
    using Eco.ObjectRepresentation;
    
    
    /// <summary>
    /// Marked as a singleton, so one instance per ecospace carries the tool-wide operations and the
    /// derived lists.
    /// </summary>
    [global::Eco.UmlCodeAttributes.UmlElement(Id="a551cb3e-ed29-4766-aa76-fc84dcefcdca")]
    [global::Eco.UmlCodeAttributes.UmlTaggedValue("Eco.IsSingleton", "True")][global::Eco.UmlCodeAttributes.Preserve][global::Eco.UmlCodeAttributes.Checksum(-468591032)]
    public class ModlrSingleton : Eco.ModelLayer.MdrSuper
    {
        /// <summary>
        /// Passes the bytes to the registered INorviRenRebel service; replaceexisting is passed on
        /// unchanged, and its meaning rests with that service.
        /// </summary>
        [global::Eco.UmlCodeAttributes.UmlElement(Id="31f1e5bd-7573-40e2-88a0-f7be70ae40e1")]
        public void LoadModlrBytes(byte[] bytes, bool replaceexisting)
        {
            // Throws if the service provider has no INorviRenRebel registered, as do the other
            // service calls below.
            global::Eco.Services.EcoServiceHelper.GetEcoService<ModlrExtendedModelLayer.INorviRenRebel>(this.ServiceProvider()).LoadModlrBytes(bytes, replaceexisting);
        }
        
        /// <summary>
        /// Returns whatever byte array the service produces.
        /// </summary>
        [global::Eco.UmlCodeAttributes.UmlElement(Id="5985b94c-acdc-4de8-8ed3-29f5dc464e4f")]
        public byte[] SaveModlrBytes()
        {
            return global::Eco.Services.EcoServiceHelper.GetEcoService<ModlrExtendedModelLayer.INorviRenRebel>(this.ServiceProvider()).SaveModlrBytes();
        }
        
        /// <summary>
        /// Declared as a query, so it must not change model state.
        /// </summary>
        [global::Eco.UmlCodeAttributes.UmlElement(Id="52b2eb11-889b-4237-9f11-7e74a2743fe1")][global::Eco.UmlCodeAttributes.UmlMetaAttribute("isQuery", true)]
        public string GetVMHtmlForDesign(Span aSpan)
        {
            // A null span gets an empty string and never reaches the service.
            if ((aSpan != null))
            {
                return global::Eco.Services.EcoServiceHelper.GetEcoService<ModlrExtendedModelLayer.INorviRenRebel>(this.ServiceProvider()).GetVMHtmlForDesign(aSpan);
            }
            else
            {
                return "";
            }
        }
        
        /// <summary>
        /// Query delegated to the service; a null column is passed on as it is.
        /// </summary>
        [global::Eco.UmlCodeAttributes.UmlElement(Id="a68d2a2a-a368-4b6c-8eaf-9a8ce674b825")][global::Eco.UmlCodeAttributes.UmlMetaAttribute("isQuery", true)]
        public bool SpanColumnDoesNotHaveDisplayPosition(Column c)
        {
            return global::Eco.Services.EcoServiceHelper.GetEcoService<ModlrExtendedModelLayer.INorviRenRebel>(this.ServiceProvider()).SpanColumnDoesNotHaveDisplayPosition(c);
        }
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public ModlrSingleton(global::Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) : 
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
        public ModlrSingleton(global::Eco.ObjectImplementation.IContent content) : 
                base(content)
        {
        }
        
        /// <summary>
        /// Offline construction: the derived lists below cannot be evaluated without an ecospace.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public ModlrSingleton() : 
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
        /// May have the value nil/the empty value.
        ///</para>
        ///</summary>
        [global::Eco.UmlCodeAttributes.UmlTaggedValue("Eco.AllowNULL", "True")][global::Eco.UmlCodeAttributes.UmlElement(Id="92441698-979c-4dfe-bd64-1f35b108f1a7", Index=2)][global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public string BestKnownPathToAssetsTK
        {
            // May be null.
            get
            {
                return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(2, typeof(string))));
            }
            set
            {
                this.eco_Content.set_MemberByIndex_OfflineAware(2, value, "BestKnownPathToAssetsTK");
            }
        }
        
		/// <summary>
        ///<para>
        /// Is read-only.
        ///</para>
        ///</summary>
        [global::Eco.UmlCodeAttributes.UmlElement("AssociationEnd", Id="0ba78438-b13e-4cee-ad0b-e5101717b63a", Index=3)][global::Eco.UmlCodeAttributes.UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.ModlrSingletonModlrSingletonFastSortedClassesClassFastSortedClasses), Index=1)][global::Eco.UmlCodeAttributes.UmlMetaAttribute("multiplicity", "0..*")][global::Eco.UmlCodeAttributes.UmlTaggedValue("Eco.DerivationOCL", "Class.allInstances->orderby(a|a.Name)")][global::Eco.UmlCodeAttributes.UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")][global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public global::Eco.ObjectImplementation.IEcoList<Eco.ModelLayer.Class> FastSortedClasses
        {
            // Derived and read-only: every Class, ordered by Name and worked out again by the OCL
            // expression.
            get
            {
                return ((global::Eco.ObjectImplementation.IEcoList<Eco.ModelLayer.Class>)(this.eco_Content.get_MemberByIndex_OfflineAware(3, typeof(global::Eco.ObjectImplementation.IEcoList<Eco.ModelLayer.Class>))));
            }
        }
        
		/// <summary>
        ///<para>
        /// Is read-only.
        ///</para>
        ///</summary>
        [global::Eco.UmlCodeAttributes.UmlElement("AssociationEnd", Id="33728d24-67da-4da9-a7c6-266d7e019677", Index=4)][global::Eco.UmlCodeAttributes.UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.ModlrSingletonModlrSingletonFastSortedSpansSpanFastSortedSpans), Index=1)][global::Eco.UmlCodeAttributes.UmlMetaAttribute("multiplicity", "0..*")][global::Eco.UmlCodeAttributes.UmlTaggedValue("Eco.DerivationOCL", "Span.allInstances->orderby(a|a.Name)")][global::Eco.UmlCodeAttributes.UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")][global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public global::Eco.ObjectImplementation.IEcoList<Span> FastSortedSpans
        {
            // Derived and read-only: every Span ordered by Name, in the same way.
            get
            {
                return ((global::Eco.ObjectImplementation.IEcoList<Span>)(this.eco_Content.get_MemberByIndex_OfflineAware(4, typeof(global::Eco.ObjectImplementation.IEcoList<Span>))));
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
            /// This constant is the loopback index to the owned property with the name 'this.BestKnownPathToAssetsTK'.
            /// </summary>
            public const int BestKnownPathToAssetsTK = 2;
            
            /// <summary>
            /// This constant is the loopback index to the owned property with the name 'this.FastSortedClasses'.
            /// </summary>
            public const int FastSortedClasses = 3;
            
            /// <summary>
            /// This constant is the loopback index to the owned property with the name 'this.FastSortedSpans'.
            /// </summary>
            public const int FastSortedSpans = 4;
            
            /// <summary>
            /// This constant contains the total amount of indexed properties defined for this type.
            /// </summary>
            public const int Eco_MemberCount = 5;
        }
    }
}
