namespace Eco.ModelLayer {
    /// <summary>
    /// <para>UML Element: Association</para>
    /// </summary>
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id="b628459d-e14f-4837-bbf7-89c940f27eb1")]
    [Eco.UmlCodeAttributes.PreserveAttribute()]
    [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("constraint", "AssociationTwoEnds=self.AssociationEnd->size = 2" +
        "@Error@@False@4b283269-b946-4961-b7e5-3ee9ab7d8e64@")]
    [Eco.UmlCodeAttributes.ChecksumAttribute(-147790852)]
    public class Association : ModelElement {
        
        public override string RuntimeNameDerive() {
            return GenerateValidRuntimeName(this.EffectiveName);
        }
        
        /// <summary>
        /// <para>UML Element: IsDerived</para>
        /// </summary>
        public bool IsDerived {
            get {
                return this.GetTaggedValueBool(Eco.UmlRt.UmlTaggedValues.Derived.Tag);
            }
        }
        
        /// <summary>
        /// <para>UML Element: IsTransient</para>
        /// </summary>
        public bool IsTransient {
            get {
                return (this.GetTaggedValue(Eco.UmlRt.UmlTaggedValues.Persistence.Tag) == Eco.UmlRt.UmlTaggedValues.PersistenceTV.Transient);
            }
        }
        
        public override string GetSearchRepCol(int col) {
            if ((col == 1)) {
                return this.EffectiveName;
            }
            if ((col == 2)) {
                return "";
            }
            return base.GetSearchRepCol(col);
        }

        [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
        public Association(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) : 
                base(serviceProvider) {
            try {
                this.ObjectCreated();
            }
            catch (System.Exception) {
                this.Deinitialize(serviceProvider);
                throw;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
        public Association(Eco.ObjectImplementation.IContent content) : 
                base(content) {
        }

        [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
        public Association() {
            this.eco_Content = new Eco.ObjectImplementation.EcoOfflineValues();
            this.ObjectCreated();
        }
        
        private void ObjectCreated() {
            this.id = System.Guid.NewGuid().ToString();
        }
        
        /// <exclude/>
        [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
        public override void set_MemberByIndex(int index, object value) {
            base.set_MemberByIndex(index, value);
        }
        
        /// <exclude/>
        [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
        public override object get_MemberByIndex(int index) {
            return base.get_MemberByIndex(index);
        }
        
        /// <summary>
        /// <para>UML Element: EffectiveName</para>
        /// </summary>
        [Eco.UmlCodeAttributes.UmlElementAttribute(Id="dc1d0398-67c7-49b8-b71a-9ffe179af3f4", Index=11)]
        [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("derived", "True")]
        [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("persistence", "transient")]
        [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
        public string EffectiveName {
            get {
                return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(11, typeof(string))));
            }
        }
        
        /// <summary>
        /// <para>UML Element: id</para>
        /// </summary>
        [Eco.UmlCodeAttributes.UmlElementAttribute(Id="dffabaf6-0ddd-477c-b1d9-86f7b872d243", Index=12)]
        [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
        public string id {
            get {
                return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(12, typeof(string))));
            }
            set {
                this.eco_Content.set_MemberByIndex_OfflineAware(12, value, "id");
            }
        }
        
        /// <summary>
        /// <para>UML Element: Class</para>
        /// </summary>
        [Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="4c908013-d07c-41d6-8b9a-d97f97fcab14", Index=13)]
        [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(ModelLayer.CorePackage.A_5), Index=0)]
        [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..1")]
        [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
        [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
        public Eco.ModelLayer.Class Class {
            get {
                return ((Eco.ModelLayer.Class)(this.eco_Content.get_MemberByIndex_OfflineAware(13, typeof(Eco.ModelLayer.Class))));
            }
            set {
                this.eco_Content.set_MemberByIndex_OfflineAware(13, value, "Class");
            }
        }
        
        /// <summary>
        /// <para>UML Element: AssociationEnd</para>
        /// </summary>
        [Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="7dc2bd1d-e5eb-45d4-9897-48f675e477bb", Index=14)]
        [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(ModelLayer.CorePackage.A_4), Index=1)]
        [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("aggregation", Eco.UmlRt.AggregationKind.Composite)]
        [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..*")]
        [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.Ordered", "True")]
        [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
        [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
        public Eco.ObjectImplementation.IEcoList<Eco.ModelLayer.AssociationEnd> AssociationEnd {
            get {
                return ((Eco.ObjectImplementation.IEcoList<Eco.ModelLayer.AssociationEnd>)(this.eco_Content.get_MemberByIndex_OfflineAware(14, typeof(Eco.ObjectImplementation.IEcoList<Eco.ModelLayer.AssociationEnd>))));
            }
        }
        
        /// <exclude/>
        [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
        public struct Eco_LoopbackIndices {
            
            /// <exclude/>
            public const int Eco_FirstMember = 11;
            
            /// <exclude/>
            public const int EffectiveName = 11;
            
            /// <exclude/>
            public const int id = 12;
            
            /// <exclude/>
            public const int Class = 13;
            
            /// <exclude/>
            public const int AssociationEnd = 14;
            
            /// <exclude/>
            public const int Eco_MemberCount = 15;
        }
        
        private void EffectiveNameDerive(ref string res) {
            if (!string.IsNullOrEmpty(this.Name)) {
                res = this.Name;
                return;
            }
            if ((this.AssociationEnd.Count > 1)) {
                Eco.ModelLayer.AssociationEnd firstEnd = this.AssociationEnd[0];
                Eco.ModelLayer.AssociationEnd secondEnd = this.AssociationEnd[1];
                if ((string.Compare(firstEnd.id, secondEnd.id, true, System.Globalization.CultureInfo.InvariantCulture) < 0)) {
                    firstEnd = secondEnd;
                    secondEnd = this.AssociationEnd[0];
                }
                if (((firstEnd.Participant != null) 
                            && (secondEnd.Participant != null))) {
                    res = (((firstEnd.Participant.Name + firstEnd.EffectiveName) 
                                + secondEnd.Participant.Name) 
                                + secondEnd.EffectiveName);
                    return;
                }
            }
            res = "";
        }
    }
}
