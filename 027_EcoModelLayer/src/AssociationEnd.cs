namespace Eco.ModelLayer {
    /// <summary>
    /// <para>UML Element: AssociationEnd</para>
    /// </summary>
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id="1e459ba4-1366-431e-93bf-f64eb47817ef")]
    [Eco.UmlCodeAttributes.PreserveAttribute()]
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.DefaultStringRepresentation", "self.EffectiveName")]
    [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("constraint", "Duplicate name in class=self.otherEnd.Participant.AllFeatures->dictionary" +
        "(x|\r\n  x.RuntimeName ,self.RuntimeName\r\n)->size = 1@Error@@False@4e7724eb-0b" +
        "90-4c71-ba01-ac5355e98dee@")]
    [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("constraint", "SameNameAsOwningClass=EffectiveName <> OtherEnd.Participant.Name@Error@@Fal" +
        "se@aca9470a-c3e3-456d-943b-b59fb79ca55e@")]
    [Eco.UmlCodeAttributes.ChecksumAttribute(-1796299422)]
    public class AssociationEnd : ModelElement {
        
        /// <summary>
        /// <para>UML operation: CalculateEffectiveName</para>
        /// </summary>
        /// <param name="usePluralSuffix">
        /// <para>UML operation argument: usePluralSuffix</para>
        /// </param>
        public string CalculateEffectiveName(bool usePluralSuffix) {
            if ((this.Name != "")) {
                return this.Name;
            }
            return this.EffectiveNameIfNoNameSet(usePluralSuffix);
        }
        
        /// <summary>
        /// <para>UML operation: IsDefaultNameAndNameTheSameOrIsNameEmpty</para>
        /// <para>UML code comment: returns true if name is a default name (which is calculated by EffectiveName) or if name is empty</para>
        /// </summary>
        public bool IsDefaultNameAndNameTheSameOrIsNameEmpty() {
            return (string.IsNullOrEmpty(this.Name) 
                        || (this.Name == this.EffectiveNameIfNoNameSet(true)));
        }
        
        private string EffectiveNameIfNoNameSet(bool pluralSuffix) {
            System.Text.StringBuilder result = new System.Text.StringBuilder();
            if ((this.Participant != null)) {
                result.Append(this.Participant.Name);
            }
            if ((pluralSuffix 
                        && (!Eco.UmlRt.Impl.MultiplicityImpl.GetMultiplicity(this.Multiplicity).IsSingle 
                        && ((this.Association != null) 
                        && (this.Association.Package_ != null))))) {
                result.Append(this.Association.Package_.PluralSuffix);
            }
            if (((!(this.IsNavigable) && (this.OtherEnd != null)) 
                        && this.OtherEnd.IsNavigable)) {
                result.Append(this.OtherEnd.EffectiveName);
            }
            return result.ToString();
        }
        
        public override string RuntimeNameDerive() {
            return GenerateValidRuntimeName(this.EffectiveName);
        }
        
        /// <summary>
        /// <para>UML Element: EffectiveEmbedded</para>
        /// </summary>
        public bool EffectiveEmbedded {
            get {
                return ((this.Association != null) 
                            && ((this.Association.Class == null) 
                            && (Eco.UmlRt.Impl.MultiplicityImpl.GetMultiplicity(this.Multiplicity).IsSingle 
                            && this.GetTaggedValueBool(Eco.UmlRt.EcoTaggedValues.Embed.Tag))));
            }
        }
        
        public override string GetSearchRepCol(int col) {
            if ((col == 1)) {
                return this.Participant?.Name;
            }
            if ((col == 2)) {
                return this.OtherEnd?.EffectiveName;
            }
            return base.GetSearchRepCol(col);
        }
        
        public override void LateUniqify() {
            ModelElement owner = this.GetOwner();
            Eco.ModelLayer.Class ownerClass = owner as Eco.ModelLayer.Class;
            if ((ownerClass != null)) {
                string originalName = this.Name;
                this.Name = (this.Name + "_TempUnlikelyNameToAvoidClashWithSelf");
                this.Name = ownerClass.GetUniqueName(originalName);
            }
        }

        /// <summary>
        /// <para>UML Element: Visibility</para>
        /// </summary>
        [Eco.UmlCodeAttributes.UmlElementAttribute(Id="2696864e-4ee5-4d7e-830c-00c06ecb514d", Index=11)]
        [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
        public Eco.ModelLayer.VisibilityKind Visibility {
            get {
                return ((Eco.ModelLayer.VisibilityKind)(this.eco_Content.get_MemberByIndex_OfflineAware(11, typeof(Eco.ModelLayer.VisibilityKind))));
            }
            set {
                this.eco_Content.set_MemberByIndex_OfflineAware(11, value, "Visibility");
            }
        }
        
        /// <summary>
        /// <para>UML Element: CodeComment</para>
        /// </summary>
        [Eco.UmlCodeAttributes.UmlElementAttribute(Id="3be4817f-7c7c-4155-8d55-4e486728b330", Index=12)]
        [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.Length", "-1")]
        [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("ModelLayer.DefaultValue", "")]
        [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
        public string CodeComment {
            get {
                return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(12, typeof(string))));
            }
            set {
                this.eco_Content.set_MemberByIndex_OfflineAware(12, value, "CodeComment");
            }
        }
        
        /// <summary>
        /// <para>UML Element: Ordering</para>
        /// <para>UML code comment: can be set by changing OrderedTaggedValue</para>
        /// </summary>
        [Eco.UmlCodeAttributes.UmlElementAttribute(Id="400ce2fb-7153-4a11-866d-cf43eed5f404", Index=13)]
        [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("persistence", "transient")]
        [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("derived", "True")]
        [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.DerivedSettable", "True")]
        [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
        public Eco.UmlRt.OrderingKind Ordering {
            get {
                return ((Eco.UmlRt.OrderingKind)(this.eco_Content.get_MemberByIndex_OfflineAware(13, typeof(Eco.UmlRt.OrderingKind))));
            }
            set {
                this.OrderingReverseDeriving(value);
            }
        }
        
        /// <summary>
        /// <para>UML Element: IsSingleLink</para>
        /// </summary>
        [Eco.UmlCodeAttributes.UmlElementAttribute(Id="5a78f074-30b8-45ef-81d5-c42e2cbdc341", Index=14)]
        [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("persistence", "transient")]
        [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("derived", "True")]
        [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.DerivationOCL", "(self.Multiplicity=\'1\') or (self.Multiplicity=\'0..1\')")]
        [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
        public bool IsSingleLink {
            get {
                return ((bool)(this.eco_Content.get_MemberByIndex_OfflineAware(14, typeof(bool))));
            }
        }
        
        /// <summary>
        /// <para>UML Element: Aggregation</para>
        /// </summary>
        [Eco.UmlCodeAttributes.UmlElementAttribute(Id="6e558fd0-bec7-4492-af9c-b682ffab2cc1", Index=15)]
        [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("ModelLayer.DefaultValue", "None")]
        [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
        public Eco.UmlRt.AggregationKind Aggregation {
            get {
                return ((Eco.UmlRt.AggregationKind)(this.eco_Content.get_MemberByIndex_OfflineAware(15, typeof(Eco.UmlRt.AggregationKind))));
            }
            set {
                this.eco_Content.set_MemberByIndex_OfflineAware(15, value, "Aggregation");
            }
        }
        
        /// <summary>
        /// <para>UML Element: SetterVisibility</para>
        /// <para>UML code comment: The visibility of the generated setter. That means AssociationEnd.Add(),Remove(),Qualify_ and so on.</para>
        /// </summary>
        [Eco.UmlCodeAttributes.UmlElementAttribute(Id="75ab80fd-4d62-469b-8c03-a14c511265ca", Index=16)]
        [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("ModelLayer.DefaultValue", "Default")]
        [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
        public Eco.ModelLayer.SetterVisibilityKind SetterVisibility {
            get {
                return ((Eco.ModelLayer.SetterVisibilityKind)(this.eco_Content.get_MemberByIndex_OfflineAware(16, typeof(Eco.ModelLayer.SetterVisibilityKind))));
            }
            set {
                this.eco_Content.set_MemberByIndex_OfflineAware(16, value, "SetterVisibility");
            }
        }
        
        /// <summary>
        /// <para>UML Element: EffectiveName</para>
        /// </summary>
        [Eco.UmlCodeAttributes.UmlElementAttribute(Id="7d56ee2e-929e-4d1e-b3ce-589447a540f3", Index=17)]
        [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("derived", "True")]
        [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("persistence", "transient")]
        [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.DerivedSettable", "True")]
        [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
        public string EffectiveName {
            get {
                return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(17, typeof(string))));
            }
            set {
                this.EffectiveNameReverseDeriving(value);
            }
        }
        
        /// <summary>
        /// <para>UML Element: HasQualify</para>
        /// </summary>
        [Eco.UmlCodeAttributes.UmlElementAttribute(Id="7dc26703-7726-40be-8e94-b1f2c504332c", Index=18)]
        [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("derived", "True")]
        [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.DerivationOCL", "self.OtherEnd.Participant.Feature->filterOnType(Method)->exists(m|m.Name=(\'" +
            "Qualify_\'+self.EffectiveName))")]
        [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
        public bool HasQualify {
            get {
                return ((bool)(this.eco_Content.get_MemberByIndex_OfflineAware(18, typeof(bool))));
            }
        }
        
        /// <summary>
        /// <para>UML Element: id</para>
        /// </summary>
        [Eco.UmlCodeAttributes.UmlElementAttribute(Id="8104b610-d1e8-408f-b6cb-5104631b3f92", Index=19)]
        [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
        public string id {
            get {
                return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(19, typeof(string))));
            }
            set {
                this.eco_Content.set_MemberByIndex_OfflineAware(19, value, "id");
            }
        }
        
        /// <summary>
        /// <para>UML Element: IsNavigable</para>
        /// </summary>
        [Eco.UmlCodeAttributes.UmlElementAttribute(Id="db574d66-8723-41f3-8a37-29d55d5aaf9c", Index=20)]
        [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
        public bool IsNavigable {
            get {
                return ((bool)(this.eco_Content.get_MemberByIndex_OfflineAware(20, typeof(bool))));
            }
            set {
                this.eco_Content.set_MemberByIndex_OfflineAware(20, value, "IsNavigable");
            }
        }
        
        /// <summary>
        /// <para>UML Element: Multiplicity</para>
        /// </summary>
        [Eco.UmlCodeAttributes.UmlElementAttribute(Id="ddc0d616-7a9c-4e93-9bc4-f680ace358b1", Index=21)]
        [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
        public string Multiplicity {
            get {
                return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(21, typeof(string))));
            }
            set {
                this.eco_Content.set_MemberByIndex_OfflineAware(21, value, "Multiplicity");
            }
        }
        
        /// <summary>
        /// <para>UML Element: Association</para>
        /// </summary>
        [Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="29414a4c-040e-431c-98c8-c225ae0da6ff", Index=22)]
        [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(ModelLayer.CorePackage.A_4), Index=0)]
        [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "1")]
        [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
        [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
        public Eco.ModelLayer.Association Association {
            get {
                return ((Eco.ModelLayer.Association)(this.eco_Content.get_MemberByIndex_OfflineAware(22, typeof(Eco.ModelLayer.Association))));
            }
            set {
                this.eco_Content.set_MemberByIndex_OfflineAware(22, value, "Association");
            }
        }
        
        /// <summary>
        /// <para>UML Element: OtherEnd</para>
        /// </summary>
        [Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="c41a980e-c2a2-4aa6-b82a-d6f51cae1d28", Index=23)]
        [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(ModelLayer.CorePackage.Association_1), Index=0)]
        [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..1")]
        [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.DerivationOCL", "self.Association.AssociationEnd->excluding(self)->first")]
        [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
        [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
        public Eco.ModelLayer.AssociationEnd OtherEnd {
            get {
                return ((Eco.ModelLayer.AssociationEnd)(this.eco_Content.get_MemberByIndex_OfflineAware(23, typeof(Eco.ModelLayer.AssociationEnd))));
            }
        }
        
        /// <summary>
        /// <para>UML Element: Participant</para>
        /// </summary>
        [Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="ee503e42-5057-4a97-8b35-ab59d43a7778", Index=24)]
        [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(ModelLayer.CorePackage.A_7), Index=1)]
        [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "1")]
        [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
        [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
        public Eco.ModelLayer.Class Participant {
            get {
                return ((Eco.ModelLayer.Class)(this.eco_Content.get_MemberByIndex_OfflineAware(24, typeof(Eco.ModelLayer.Class))));
            }
            set {
                this.eco_Content.set_MemberByIndex_OfflineAware(24, value, "Participant");
            }
        }

        [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
        public AssociationEnd(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) : 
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
        public AssociationEnd(Eco.ObjectImplementation.IContent content) : 
                base(content) {
        }

        [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
        public AssociationEnd() {
            this.eco_Content = new Eco.ObjectImplementation.EcoOfflineValues();
            this.ObjectCreated();
        }
        
        private void ObjectCreated() {
            this.id = System.Guid.NewGuid().ToString();
        }

        /// <exclude/>
        [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
        public override void set_MemberByIndex(int index, object value) {
            switch (index) {
                case 13:
                    this.Ordering = ((Eco.UmlRt.OrderingKind)(value));
                    break;
                case 17:
                    this.EffectiveName = ((string)(value));
                    break;
                default: 
                    base.set_MemberByIndex(index, value);
                    break;
            }
        }
        
        /// <exclude/>
        [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
        public override object get_MemberByIndex(int index) {
            return base.get_MemberByIndex(index);
        }
        
        /// <exclude/>
        [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
        public struct Eco_LoopbackIndices {
            
            /// <exclude/>
            public const int Eco_FirstMember = 11;
            
            /// <exclude/>
            public const int Visibility = 11;
            
            /// <exclude/>
            public const int CodeComment = 12;
            
            /// <exclude/>
            public const int Ordering = 13;
            
            /// <exclude/>
            public const int IsSingleLink = 14;
            
            /// <exclude/>
            public const int Aggregation = 15;
            
            /// <exclude/>
            public const int SetterVisibility = 16;
            
            /// <exclude/>
            public const int EffectiveName = 17;
            
            /// <exclude/>
            public const int HasQualify = 18;
            
            /// <exclude/>
            public const int id = 19;
            
            /// <exclude/>
            public const int IsNavigable = 20;
            
            /// <exclude/>
            public const int Multiplicity = 21;
            
            /// <exclude/>
            public const int Association = 22;
            
            /// <exclude/>
            public const int OtherEnd = 23;
            
            /// <exclude/>
            public const int Participant = 24;
            
            /// <exclude/>
            public const int Eco_MemberCount = 25;
        }
        
        private void OrderingDerive(ref Eco.UmlRt.OrderingKind res) {
            res = (this.GetTaggedValueBool(Eco.UmlRt.EcoTaggedValues.Ordered.Tag) ? Eco.UmlRt.OrderingKind.Ordered : Eco.UmlRt.OrderingKind.Unordered);
        }
        
        private void OrderingReverseDeriving(Eco.UmlRt.OrderingKind value) {
            this.SetTaggedValue(Eco.UmlRt.EcoTaggedValues.Ordered.Tag, (value == Eco.UmlRt.OrderingKind.Ordered).ToString());
        }
        
        private void EffectiveNameDerive(ref string res) {
            res = this.CalculateEffectiveName(true);
        }
        
        private void EffectiveNameReverseDeriving(string value) {
            if ((value == this.EffectiveNameIfNoNameSet(true))) {
                this.Name = "";
            }
            else {
                this.Name = value;
            }
        }
    }
}
