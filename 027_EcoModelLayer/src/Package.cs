namespace Eco.ModelLayer {
    using System.CodeDom.Compiler;
    using Eco.Services;
    using System.Collections.Generic;

    /// <summary>
    /// Class Package
    /// </summary>
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id="16bc5440-2130-4c21-a874-3a1433294299")]
    [Eco.UmlCodeAttributes.PreserveAttribute()]
    [Eco.UmlCodeAttributes.ChecksumAttribute(-117606403)]
    public class Package : Eco.ModelLayer.ModelElement
    {

        #region Members
        public string LastKnownFileName { get; set; }
        #endregion //Members
        #region Delete

        public void PreDelete()
        {
            INewPackageGrabber grabber = EcoServiceHelper.GetEcoService<Eco.ModelLayer.INewPackageGrabber>(this);
            if (grabber != null)
                grabber.Deleting(this);
        }

        #endregion
        #region IsMetaClass

        public override void Renamed(string oldName)
        {
            INewPackageGrabber grabber = EcoServiceHelper.GetEcoService<Eco.ModelLayer.INewPackageGrabber>(this);
            if (grabber != null)
                grabber.Renamed(this, oldName);
        }
        #endregion
        #region CleanTaggedValues
        [System.Obsolete("This method has been removed from the model")]
        [Eco.UmlCodeAttributes.UmlElementAttribute(Id="a44fd8cf-2f1f-40b2-8627-14aab7e4b3ec")]
        public void CleanTaggedValues() {
            IList<ModelElement> colElements = EcoServiceHelper.GetExtentService(this).AllInstances<ModelElement>();
            foreach (ModelElement m in colElements) {
                System.Collections.Hashtable hashTags = new System.Collections.Hashtable();
                List<StringPair> duplicate = new List<StringPair>();
                //Check for duplicates
                foreach (TaggedValue tag in m.TaggedValue) {
                    if (hashTags.ContainsKey(tag.Tag) && hashTags[tag.Tag].ToString() != tag.Value) {
                        duplicate.Add(new StringPair {s1 = tag.Tag, s2 = tag.Value});
                    } 
                    else hashTags[tag.Tag] = tag.Value;                    
                }
                while (m.TaggedValue.Count > 0)
                    m.TaggedValue[m.TaggedValue.Count - 1].AsIObject().Delete();
                foreach (var key in hashTags.Keys) 
                    m.SetTaggedValue((string) key, (hashTags[key]).ToString());
                foreach (var stringPair in duplicate)
                    m.TaggedValue.Add(new TaggedValue(AsIObject().ServiceProvider) { Tag = stringPair.s1, Value = stringPair.s2 });
            }
        }
        #endregion //CleanTaggedValues

        private class StringPair {
            public string s1 { get; set; }
            public string s2 { get; set; }

        }

        #region OverloadedMethods

        public override string RuntimeNameDerive(){
            return base.RuntimeNameDerive()+"Package"; 
        }
        #endregion
        #region GetOwningPackageRec

        private static Package GetOwningPackageRec(Eco.ObjectRepresentation.IObjectInstance obj, HashSet<Eco.ObjectRepresentation.IObjectInstance> path)
        {
            if (obj.AsObject is Package)
                return obj.AsObject as Package;
            path.Add(obj);
            var parent = GetOwner(obj);
            if (path.Contains(parent)) return null;
            if (parent != null)
                return GetOwningPackageRec(parent, path);
            return null;
        }

        private static T GetOwningElementRecursive<T>(Eco.ObjectRepresentation.IObjectInstance obj, HashSet<Eco.ObjectRepresentation.IObjectInstance> path)
        {
            if (obj.AsObject is T)
                return (T) obj.AsObject;
            path.Add(obj);
            var parent = GetOwner(obj);
            if (path.Contains(parent)) return default(T);
            if (parent != null)
                return GetOwningElementRecursive<T>(parent, path);
            return default(T);
        }
        #endregion

        #region GetOwningPackage
        public static Package GetOwningPackage(Eco.ObjectRepresentation.IObjectInstance obj)
        {
            return GetOwningPackageRec(obj, new HashSet<Eco.ObjectRepresentation.IObjectInstance>());
        }

        public static T GetOwningElement<T>(Eco.ObjectRepresentation.IObjectInstance obj)
        {
            return GetOwningElementRecursive<T>(obj, new HashSet<Eco.ObjectRepresentation.IObjectInstance>());
        }
        #endregion

        #region GetOwner
        public static Eco.ObjectRepresentation.IObjectInstance GetOwner(Eco.ObjectRepresentation.IObjectInstance obj)
        {
            var clazz = obj.UmlClass;
            foreach (Eco.UmlRt.IStructuralFeature feature in clazz.AllStructuralFeatures) {
                {
                    if (feature is Eco.UmlRt.IAssociationEnd) {
                        var assocEnd = feature as Eco.UmlRt.IAssociationEnd;
                        if (!assocEnd.IsDerived && assocEnd.OppositeEnd.Aggregation ==
                            Eco.UmlRt.AggregationKind.Composite
                            && assocEnd.Multiplicity.IsSingle) {
                            //force the load of owner 
                            var prop = obj.Properties[assocEnd];
                            Eco.ObjectRepresentation.IObjectReference objectReference =
                                prop as Eco.ObjectRepresentation.IObjectReference;
                            if (objectReference.ObjectInstance != null && !objectReference.ObjectInstance.IsNullInstance)
                                return objectReference.ObjectInstance;
                        }
                    }
                }
            }
            return null;
        }
        #endregion //GetOwner

        #region DefaultOptOutActonOnNewViewMdels
        public bool DefaultOptOutActionsOnNewViewModels
        {
            get => GetTopLevelOwner().GetTaggedValueBool("DefaultOptOutActionsOnNewViewModels", false);
            set => GetTopLevelOwner().SetTaggedValue("DefaultOptOutActionsOnNewViewModels", value ? "True" : "False");
        }

        private Package GetTopLevelOwner()
        {
            if (Package_ == null)
                return this;
            return Package_.GetTopLevelOwner();
        }


        #endregion

        #region GetSearchRepCol
        public override string GetSearchRepCol(int col)
        {
            switch (col) {
                case 1:
                    return (Package_ != null && !ReferenceEquals(Package_, this) ? Package_.GetSearchRepCol(1) + "." : "") + Name;
                case 2:
                    return "";
            }
            return base.GetSearchRepCol(col);
        }
        #endregion //GetSearchRepCol

        #region Constructors
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public Package(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) : 
                base(serviceProvider)
        {
            try
            {
                this.ObjectCreated();
            }
            catch (System.Exception)
            {
                this.Deinitialize(serviceProvider);
                throw;
            }
        }
        
        /// <summary>
        /// ECO constructor. Used by ECO during materialization. DO NOT CALL!
        /// </summary>
        /// <param name="content">Handles member access and object responsibility 
        /// delegation.</param>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public Package(Eco.ObjectImplementation.IContent content) : 
                base(content)
        {
        }
        
        /// <summary>
        /// Create a new object in an offline state.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public Package() : 
                base()
        {
            this.eco_Content = new Eco.ObjectImplementation.EcoOfflineValues();
            this.ObjectCreated();
        }
        #endregion

        private void ObjectCreated()
        {
            this.id = System.Guid.NewGuid().ToString();
            INewPackageGrabber grabber = EcoServiceHelper.GetEcoService<Eco.ModelLayer.INewPackageGrabber>(this);
            this.DefaultLength = 255;
            if (grabber != null)
                grabber.NewPackage(this);
        }

        #region LoopbackIndices
        public new struct Eco_LoopbackIndices
        {
            
            public const int Eco_FirstMember = 11;
            
            public const int DefaultLength = 11;
            
            public const int EffectiveNameSpace = 12;
            
            public const int CodeGenCharacterMode = 13;
            
            public const int id = 14;
            
            public const int AdditionalNamespaces = 15;
            
            public const int ORMappingConfigMode = 16;
            
            public const int GenerateNullableTypes = 17;
            
            public const int NameSpace = 18;
            
            public const int PluralSuffix = 19;
            
            public const int OwnedElement = 20;
            
            public const int DefaultSuperClass = 21;
            
            public const int Eco_MemberCount = 22;
        }
        #endregion
        #region EcoMetaStart
        #endregion
        #region EcoMetaEnd
        #endregion
        /// <summary>
        /// ECO forwarding for loopback methods.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public override void set_MemberByIndex(int index, object value)
        {
            base.set_MemberByIndex(index, value);
        }
        
        /// <summary>
        /// ECO forwarding for loopback methods.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public override object get_MemberByIndex(int index)
        {
            return base.get_MemberByIndex(index);
        }
        
        /// <summary>
        /// Property DefaultLength
        /// </summary>
        [Eco.UmlCodeAttributes.UmlElementAttribute(Id="001126b0-12e8-453d-9214-7920afdb67de", Index=11)]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public int DefaultLength
        {
            get
            {
                return ((int)(this.eco_Content.get_MemberByIndex_OfflineAware(11, typeof(int))));
            }
            set
            {
                this.eco_Content.set_MemberByIndex_OfflineAware(11, value, "DefaultLength");
            }
        }
        
        /// <summary>
        /// Property EffectiveNameSpace
        /// </summary>
        [Eco.UmlCodeAttributes.UmlElementAttribute(Id="3bc6d608-461f-435a-9a08-7e67d7d1a03a", Index=12)]
        [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("derived", "True")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public string EffectiveNameSpace
        {
            get
            {
                return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(12, typeof(string))));
            }
        }
        
        /// <summary>
        /// Property CodeGenCharacterMode
        /// </summary>
        [Eco.UmlCodeAttributes.UmlElementAttribute(Id="6106cb6b-a299-4d52-9e52-f6219c269127", Index=13)]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public Eco.Persistence.Configuration.IdentifierCharacterMode CodeGenCharacterMode
        {
            get
            {
                return ((Eco.Persistence.Configuration.IdentifierCharacterMode)(this.eco_Content.get_MemberByIndex_OfflineAware(13, typeof(Eco.Persistence.Configuration.IdentifierCharacterMode))));
            }
            set
            {
                this.eco_Content.set_MemberByIndex_OfflineAware(13, value, "CodeGenCharacterMode");
            }
        }
        
        /// <summary>
        /// Property id
        /// </summary>
        [Eco.UmlCodeAttributes.UmlElementAttribute(Id="89521b0a-15cd-43d8-8a35-009c4807cbd5", Index=14)]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public string id
        {
            get
            {
                return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(14, typeof(string))));
            }
            set
            {
                this.eco_Content.set_MemberByIndex_OfflineAware(14, value, "id");
            }
        }
        
        /// <summary>
        /// Property AdditionalNamespaces
        /// </summary>
        [Eco.UmlCodeAttributes.UmlElementAttribute(Id="8db16ddd-7a82-4d4c-9296-965771a875e2", Index=15)]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public string AdditionalNamespaces
        {
            get
            {
                return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(15, typeof(string))));
            }
            set
            {
                this.eco_Content.set_MemberByIndex_OfflineAware(15, value, "AdditionalNamespaces");
            }
        }
        
        /// <summary>
        /// Property ORMappingConfigMode
        /// </summary>
        [Eco.UmlCodeAttributes.UmlElementAttribute(Id="8ef45631-dcf8-4d46-8400-19830fc5a9f1", Index=16)]
        [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("initialValue", "Medium")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public Eco.ModelLayer.ORMappingConfigMode ORMappingConfigMode
        {
            get
            {
                return ((Eco.ModelLayer.ORMappingConfigMode)(this.eco_Content.get_MemberByIndex_OfflineAware(16, typeof(Eco.ModelLayer.ORMappingConfigMode))));
            }
            set
            {
                this.eco_Content.set_MemberByIndex_OfflineAware(16, value, "ORMappingConfigMode");
            }
        }
        
        /// <summary>
        /// Property GenerateNullableTypes
        /// </summary>
        [Eco.UmlCodeAttributes.UmlElementAttribute(Id="9572c872-ec44-433c-8807-735815b19628", Index=17)]
        [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("initialValue", "true")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public bool GenerateNullableTypes
        {
            get
            {
                return ((bool)(this.eco_Content.get_MemberByIndex_OfflineAware(17, typeof(bool))));
            }
            set
            {
                this.eco_Content.set_MemberByIndex_OfflineAware(17, value, "GenerateNullableTypes");
            }
        }
        
        /// <summary>
        /// Property NameSpace
        /// </summary>
        [Eco.UmlCodeAttributes.UmlElementAttribute(Id="958e4d14-a946-41a3-ad9a-a9d38fe1fcac", Index=18)]
        [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("initialValue", "<Default>")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public string NameSpace
        {
            get
            {
                return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(18, typeof(string))));
            }
            set
            {
                this.eco_Content.set_MemberByIndex_OfflineAware(18, value, "NameSpace");
            }
        }
        
        /// <summary>
        /// Property PluralSuffix
        /// </summary>
        [Eco.UmlCodeAttributes.UmlElementAttribute(Id="9f773a80-632f-4716-8049-95461cdaa678", Index=19)]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public string PluralSuffix
        {
            get
            {
                return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(19, typeof(string))));
            }
            set
            {
                this.eco_Content.set_MemberByIndex_OfflineAware(19, value, "PluralSuffix");
            }
        }
        
        /// <summary>
        /// Property OwnedElement
        /// </summary>
        [Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="1c4d493f-1201-4126-b9bc-fc5a6dc14bf3", Index=20)]
        [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("aggregation", Eco.UmlRt.AggregationKind.Composite)]
        [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(Eco.ModelLayer.ModelManagementPackage.ME_Pa), Index=0)]
        [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..*")]
        [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public Eco.ObjectImplementation.IEcoList<Eco.ModelLayer.ModelElement> OwnedElement
        {
            get
            {
                return ((Eco.ObjectImplementation.IEcoList<Eco.ModelLayer.ModelElement>)(this.eco_Content.get_MemberByIndex_OfflineAware(20, typeof(Eco.ObjectImplementation.IEcoList<Eco.ModelLayer.ModelElement>))));
            }
        }
        
        /// <summary>
        /// Property DefaultSuperClass
        /// </summary>
        [Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="d96f363d-57e5-46af-8a9b-8adee87f60f7", Index=21)]
        [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(Eco.ModelLayer.ModelManagementPackage.PackageDefaultSuperClassForClassDefaultSuperClass), Index=1)]
        [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..1")]
        [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public Eco.ModelLayer.Class DefaultSuperClass
        {
            get
            {
                return ((Eco.ModelLayer.Class)(this.eco_Content.get_MemberByIndex_OfflineAware(21, typeof(Eco.ModelLayer.Class))));
            }
            set
            {
                this.eco_Content.set_MemberByIndex_OfflineAware(21, value, "DefaultSuperClass");
            }
        }
        
        /// <summary>
        /// Derive method for Property EffectiveNameSpace
        /// </summary>
        private void EffectiveNameSpaceDerive(ref string res)
        {
            if (this.NameSpace == "<Default>")
                res = ((this.Package_ != null) ? (this.Package_.EffectiveNameSpace + ".") : "") + this.Name; else
                res = this.NameSpace;
            res = this.GenerateValidRuntimeNameForDataType(res);
        }
    }
}// Eco.ModelLayer
