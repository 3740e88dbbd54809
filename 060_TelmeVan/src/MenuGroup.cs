namespace TelmeVan
{
    using System;
    
    
    /// <summary>
    /// Domain class for a named menu group; the default string representation is its Name, and it
    /// holds an ordered list of actions.
    /// </summary>
    [global::Eco.UmlCodeAttributes.UmlElement(Id="5aef12b4-3e67-4f1d-8641-c8941bb95e5c")]
    [global::Eco.UmlCodeAttributes.UmlTaggedValue("Eco.DefaultStringRepresentation", "self.Name")]
    [global::Eco.UmlCodeAttributes.Preserve][global::Eco.UmlCodeAttributes.Checksum(337366627)]
    public class MenuGroup : Eco.ModelLayer.MdrSuper
    {
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public MenuGroup(global::Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) : 
                base(serviceProvider)
        {
            // Creation may fail in ObjectCreated; the catch undoes the base registration with the
            // service provider and rethrows, so no half-built object stays in the ecospace.
            try
            {
                this.ObjectCreated();
            }
            catch (global::System.Exception)
            {
                this.Deinitialize(serviceProvider);
                throw;
            }
        }
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public MenuGroup(global::Eco.ObjectImplementation.IContent content) : 
                base(content)
        {
        }
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public MenuGroup() : 
                base()
        {
            // The parameterless constructor has no ecospace, so values are held in an offline
            // store before ObjectCreated writes to it.
            this.eco_Content = new global::Eco.ObjectImplementation.EcoOfflineValues();
            // Runs in offline mode too, so an object built without a service provider still gets
            // its Id.
            this.ObjectCreated();
        }
        
        /// <summary>
        /// You can implement this method in order to perform operations, such as setting default property values, once the object is incarnated in memory.
        /// </summary>
        private void ObjectCreated()
        {
            // Every new group gets a fresh GUID string as Id; objects loaded through the IContent
            // constructor skip this and keep their stored Id.
            this.Id = System.Guid.NewGuid().ToString();
        }
        
        /// <summary>
        /// Indexed access passes straight to the base; the indices must match Eco_LoopbackIndices
        /// below.
        /// </summary>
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
        /// Stored at member index 2, the first index this class owns; indices 0 and 1 belong to the
        /// base.
        /// </summary>
        [global::Eco.UmlCodeAttributes.UmlElement(Id="4618052d-6d5c-4448-870b-aa5ab738341c", Index=2)][global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public string Id
        {
            get
            {
                return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(2, typeof(string))));
            }
            set
            {
                this.eco_Content.set_MemberByIndex_OfflineAware(2, value, "Id");
            }
        }
        
        /// <summary>
        /// Free text used for ordering groups; nothing here enforces uniqueness or a format.
        /// </summary>
        [global::Eco.UmlCodeAttributes.UmlElement(Id="52809e28-578d-4e24-8b41-a2e6f35581b8", Index=3)][global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public string SortKey
        {
            get
            {
                return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(3, typeof(string))));
            }
            set
            {
                this.eco_Content.set_MemberByIndex_OfflineAware(3, value, "SortKey");
            }
        }
        
        /// <summary>
        /// Also used as the default string representation of the group.
        /// </summary>
        [global::Eco.UmlCodeAttributes.UmlElement(Id="66d2ca56-17e5-43bf-b2fe-5f7b412a0fc7", Index=4)][global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public string Name
        {
            get
            {
                return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(4, typeof(string))));
            }
            set
            {
                this.eco_Content.set_MemberByIndex_OfflineAware(4, value, "Name");
            }
        }
        
        /// <summary>
        /// Zero or more actions; deleting the group is allowed while this list is not empty, with
        /// no warning.
        /// </summary>
        [global::Eco.UmlCodeAttributes.UmlElement("AssociationEnd", Id="cab03569-1b7d-4ba4-ac99-6f997ce3a79b", Index=5)][global::Eco.UmlCodeAttributes.UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.AbstractActionAbstractActionMenuGroupMenuGroup), Index=1)][global::Eco.UmlCodeAttributes.UmlMetaAttribute("multiplicity", "0..*")][global::Eco.UmlCodeAttributes.UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")][global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public global::Eco.ObjectImplementation.IEcoList<AbstractAction> AbstractAction
        {
            // Read-only in code: change membership by adding to or removing from the returned
            // list.
            get
            {
                return ((global::Eco.ObjectImplementation.IEcoList<AbstractAction>)(this.eco_Content.get_MemberByIndex_OfflineAware(5, typeof(global::Eco.ObjectImplementation.IEcoList<AbstractAction>))));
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
            /// This constant is the loopback index to the owned property with the name 'this.Id'.
            /// </summary>
            public const int Id = 2;
            
            /// <summary>
            /// This constant is the loopback index to the owned property with the name 'this.SortKey'.
            /// </summary>
            public const int SortKey = 3;
            
            /// <summary>
            /// This constant is the loopback index to the owned property with the name 'this.Name'.
            /// </summary>
            public const int Name = 4;
            
            /// <summary>
            /// This constant is the loopback index to the owned property with the name 'this.AbstractAction'.
            /// </summary>
            public const int AbstractAction = 5;
            
            /// <summary>
            /// This constant contains the total amount of indexed properties defined for this type.
            /// </summary>
            public const int Eco_MemberCount = 6;
        }
    }
}
