using Eco.ObjectRepresentation;
using Eco.UmlRt;
using System.Collections.Generic;
using Eco.UmlCodeAttributes;
using System.CodeDom.Compiler;
using Eco.ObjectImplementation;
using Eco.Handles;

namespace Eco.ModelLayer
{
  [UmlMetaAttribute("constraint", "Duplicate class name=Class.allInstances->dictionary(c|c.Name,self.Name)->Size = 1@Error@@False@5810c4d8-0a27-4000-8854-168d313dc6c3@")]
  [UmlMetaAttribute("constraint", "Class needs package=self.Package_->notEmpty@Error@@False@73c2af82-7045-4a8b-9185-f0a5529da43c@")]
  [UmlMetaAttribute("constraint", "Class needs name=self.name <> ''@Error@@False@7d3d41f9-e5b6-4eef-be6a-d14b9f8a85b8@")]
  [UmlElement(Id="31770d88-3a51-46fa-8cdc-fe549f79bf0b")]
  [Checksum(-803019106)]
  [Preserve]
  public class Class : ModelLayer.Classifier
  {

    #region constructors

    [GeneratedCode("ECO", "7.2.0.0")]
    public Class(IEcoServiceProvider serviceProvider) : 
        base(serviceProvider)
    {
      try
      {
        ObjectCreated();
      }
      catch (System.Exception)
      {
        this.Deinitialize(serviceProvider);
        throw;
      }
    }
    
    [GeneratedCode("ECO", "7.2.0.0")]
    public Class(Eco.ObjectImplementation.IContent content) : 
        base(content)
    {
    }
    
    [GeneratedCode("ECO", "7.2.0.0")]
    public Class() : 
        base()
    {
      this.eco_Content = new EcoOfflineValues();
      this.ObjectCreated();
    }
    
    private void ObjectCreated()
    {
    			id = System.Guid.NewGuid().ToString();
    }

    [GeneratedCode("ECO", "7.2.0.0")]
    public override void set_MemberByIndex(int index, object value)
    {
      base.set_MemberByIndex(index, value);
    }

    [GeneratedCode("ECO", "7.2.0.0")]
    public override object get_MemberByIndex(int index)
    {
      return base.get_MemberByIndex(index);
    }

    #endregion

    #region members

    public struct Eco_LoopbackIndices
    {
      public const int Eco_FirstMember = 16;
      public const int ConstructorVisibility = 16;
      public const int AdditionalNamespaces = 17;
      public const int Interfaces = 18;
      public const int id = 19;
      public const int IsSealed = 20;
      public const int CodeComment = 21;
      public const int EffectiveSuperClass = 22;
      public const int Constraint = 23;
      public const int AllFeatures = 24;
      public const int Association = 25;
      public const int AllInheritedFeatures = 26;
      public const int Implements = 27;
      public const int DefaultSuperClassFor = 28;
      public const int AssociationEnd = 29;
      public const int AllSuperClassesAndSelf = 30;
      public const int StateMachine = 31;
      public const int Eco_MemberCount = 32;
    }

    [Eco.UmlCodeAttributes.UmlTaggedValue("ModelLayer.DefaultValue", "Public")]
    [UmlElement(Id="0164bef9-9133-4e7c-ad74-d007c8c4fbca", Index=16)]
    [GeneratedCode("ECO", "7.2.0.0")]
    public VisibilityKind ConstructorVisibility
    {
      get
      {
        return (VisibilityKind)this.eco_Content.get_MemberByIndex_OfflineAware(16, typeof(VisibilityKind));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(16, value, "ConstructorVisibility");
      }
    }
    
    [UmlElement(Id="07931ef8-1472-4aac-809d-b6d881e85648", Index=17)]
    [GeneratedCode("ECO", "7.2.0.0")]
    public string AdditionalNamespaces
    {
      get
      {
        return (string)this.eco_Content.get_MemberByIndex_OfflineAware(17, typeof(string));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(17, value, "AdditionalNamespaces");
      }
    }
    
    [Eco.UmlCodeAttributes.UmlTaggedValue("ModelLayer.DefaultValue", "")]
    [UmlElement(Id="62ab4e5c-35b1-4cbd-9ce7-0bfa564c4a5c", Index=18)]
    [GeneratedCode("ECO", "7.2.0.0")]
    public string Interfaces
    {
      get
      {
        return (string)this.eco_Content.get_MemberByIndex_OfflineAware(18, typeof(string));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(18, value, "Interfaces");
      }
    }
    
    [UmlElement(Id="ad3d0757-6288-4900-8250-83e44ac739b5", Index=19)]
    [GeneratedCode("ECO", "7.2.0.0")]
    public string id
    {
      get
      {
        return (string)this.eco_Content.get_MemberByIndex_OfflineAware(19, typeof(string));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(19, value, "id");
      }
    }
    
    [UmlElement(Id="e6b469fa-6f8b-47f7-9046-4ce9c5a41a6b", Index=20)]
    [GeneratedCode("ECO", "7.2.0.0")]
    public bool IsSealed
    {
      get
      {
        return (bool)this.eco_Content.get_MemberByIndex_OfflineAware(20, typeof(bool));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(20, value, "IsSealed");
      }
    }
    
    [Eco.UmlCodeAttributes.UmlTaggedValue("Eco.Length", "-1")]
    [Eco.UmlCodeAttributes.UmlTaggedValue("ModelLayer.DefaultValue", "")]
    [UmlElement(Id="ed46f056-48d8-420b-a7d3-275e1014480f", Index=21)]
    [GeneratedCode("ECO", "7.2.0.0")]
    public string CodeComment
    {
      get
      {
        return (string)this.eco_Content.get_MemberByIndex_OfflineAware(21, typeof(string));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(21, value, "CodeComment");
      }
    }
    
    [Eco.UmlCodeAttributes.UmlTaggedValue("Eco.DerivationOCL", "if self.superClass->notempty then \r\n  self.SuperClass.oclAsType(Class) \r\nelse if" +
        " self.Package_.DefaultSuperClass <> self then\r\n    self.Package_.DefaultSuperClas" +
        "s\r\n  else\r\n    nil\r\n  endif\r\nendif")]
    [Eco.UmlCodeAttributes.UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [Eco.UmlCodeAttributes.UmlMetaAttribute("association", typeof(ModelLayer.CorePackage.ClassClassEffectiveSuperClassClassEffectiveSuperClass), Index = 0)]
    [Eco.UmlCodeAttributes.UmlMetaAttribute("multiplicity", "0..1")]
    [Eco.UmlCodeAttributes.UmlElement("AssociationEnd", Id="2355273c-78eb-432b-baed-04ab4eccdc0d", Index=22)]
    [GeneratedCode("ECO", "7.2.0.0")]
    public Class EffectiveSuperClass
    {
      get
      {
        return (Class)this.eco_Content.get_MemberByIndex_OfflineAware(22, typeof(Class));
      }
    }
    
    [Eco.UmlCodeAttributes.UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [Eco.UmlCodeAttributes.UmlMetaAttribute("association", typeof(ModelLayer.CorePackage.A_8), Index = 0)]
    [Eco.UmlCodeAttributes.UmlMetaAttribute("aggregation", Eco.UmlRt.AggregationKind.Composite)]
    [Eco.UmlCodeAttributes.UmlMetaAttribute("multiplicity", "0..*")]
    [Eco.UmlCodeAttributes.UmlElement("AssociationEnd", Id="3f455c33-0834-472b-b576-87fed96eb2a2", Index=23)]
    [GeneratedCode("ECO", "7.2.0.0")]
    public IEcoList<Constraint> Constraint
    {
      get
      {
        return (IEcoList<Constraint>)this.eco_Content.get_MemberByIndex_OfflineAware(23, typeof(Eco.ObjectImplementation.IEcoList<Constraint>));
      }
    }
    
    [Eco.UmlCodeAttributes.UmlTaggedValue("Eco.DerivationOCL", "self.Feature->filterOnType(StructuralFeature)->union(self.AssociationEnd.Other" +
        "End)")]
    [Eco.UmlCodeAttributes.UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [Eco.UmlCodeAttributes.UmlMetaAttribute("association", typeof(ModelLayer.CorePackage.ModelElementAllFeaturesClassClassAllFeatures), Index = 1)]
    [Eco.UmlCodeAttributes.UmlMetaAttribute("multiplicity", "0..*")]
    [Eco.UmlCodeAttributes.UmlElement("AssociationEnd", Id="460a9641-8ef5-4295-85fd-aca44e827c81", Index=24)]
    [GeneratedCode("ECO", "7.2.0.0")]
    public IEcoList<ModelElement> AllFeatures
    {
      get
      {
        return (IEcoList<ModelElement>)this.eco_Content.get_MemberByIndex_OfflineAware(24, typeof(Eco.ObjectImplementation.IEcoList<ModelLayer.ModelElement>));
      }
    }
    
    [Eco.UmlCodeAttributes.UmlTaggedValue("Eco.Embed", "False")]
    [Eco.UmlCodeAttributes.UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [Eco.UmlCodeAttributes.UmlMetaAttribute("association", typeof(ModelLayer.CorePackage.A_5), Index = 1)]
    [Eco.UmlCodeAttributes.UmlMetaAttribute("multiplicity", "0..1")]
    [Eco.UmlCodeAttributes.UmlElement("AssociationEnd", Id="51fa3f01-0d20-4acd-a8b4-e5fcab2835f7", Index=25)]
    [GeneratedCode("ECO", "7.2.0.0")]
    public Association Association
    {
      get
      {
        return (Association)this.eco_Content.get_MemberByIndex_OfflineAware(25, typeof(Eco.ModelLayer.Association));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(25, value, "Association");
      }
    }
    
    [Eco.UmlCodeAttributes.UmlTaggedValue("Eco.DerivationOCL", "if self.superClass->isempty then\r\n  if self.OwningPackage.DefaultSuperClass <> self then\r\n    allFeatures->union(self.OwningPackage.Defa" +
        "ultSuperClass.allInheritedFeatures)\r\n  else\r\n    allFeatures\r\n  endif\r\nelse\r\n  allFeatures->union(self.superClas" +
        "s.SafeCast(Class).allInheritedFeatures)\r\nendif")]
    [Eco.UmlCodeAttributes.UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [Eco.UmlCodeAttributes.UmlMetaAttribute("association", typeof(ModelLayer.CorePackage.ModelElementAllInheritedFeaturesClassClassAllInheritedFeatures), Index = 1)]
    [Eco.UmlCodeAttributes.UmlMetaAttribute("multiplicity", "0..*")]
    [Eco.UmlCodeAttributes.UmlElement("AssociationEnd", Id="632dede1-db95-4e25-8f87-3ac0c16a3bd2", Index=26)]
    [GeneratedCode("ECO", "7.2.0.0")]
    public IEcoList<ModelElement> AllInheritedFeatures
    {
      get
      {
        return (IEcoList<ModelElement>)this.eco_Content.get_MemberByIndex_OfflineAware(26, typeof(Eco.ObjectImplementation.IEcoList<ModelLayer.ModelElement>));
      }
    }
    
    [Eco.UmlCodeAttributes.UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [Eco.UmlCodeAttributes.UmlMetaAttribute("association", typeof(ModelLayer.CorePackage.ClassImplementedByInterfaceImplements), Index = 1)]
    [Eco.UmlCodeAttributes.UmlMetaAttribute("multiplicity", "0..*")]
    [Eco.UmlCodeAttributes.UmlElement("AssociationEnd", Id="91236633-82f4-47ca-a324-07dd4f1e8199", Index=27)]
    [GeneratedCode("ECO", "7.2.0.0")]
    public IEcoList<Interface> Implements
    {
      get
      {
        return (IEcoList<Interface>)this.eco_Content.get_MemberByIndex_OfflineAware(27, typeof(Eco.ObjectImplementation.IEcoList<ModelLayer.Interface>));
      }
    }
    
    [Eco.UmlCodeAttributes.UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [Eco.UmlCodeAttributes.UmlMetaAttribute("association", typeof(ModelLayer.ModelManagementPackage.PackageDefaultSuperClassForClassDefaultSuperClass), Index = 0)]
    [Eco.UmlCodeAttributes.UmlMetaAttribute("multiplicity", "0..*")]
    [Eco.UmlCodeAttributes.UmlElement("AssociationEnd", Id="dd28a4e1-27e0-4bc1-a2b1-70ff3d21d3f6", Index=28)]
    [GeneratedCode("ECO", "7.2.0.0")]
    public IEcoList<Package> DefaultSuperClassFor
    {
      get
      {
        return (IEcoList<Package>)this.eco_Content.get_MemberByIndex_OfflineAware(28, typeof(Eco.ObjectImplementation.IEcoList<ModelLayer.Package>));
      }
    }
    
    [Eco.UmlCodeAttributes.UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [Eco.UmlCodeAttributes.UmlMetaAttribute("association", typeof(ModelLayer.CorePackage.A_7), Index = 0)]
    [Eco.UmlCodeAttributes.UmlMetaAttribute("multiplicity", "0..*")]
    [Eco.UmlCodeAttributes.UmlElement("AssociationEnd", Id="df8325ab-1382-4c7f-a22d-887e4f99a605", Index=29)]
    [GeneratedCode("ECO", "7.2.0.0")]
    public IEcoList<AssociationEnd> AssociationEnd
    {
      get
      {
        return (IEcoList<AssociationEnd>)this.eco_Content.get_MemberByIndex_OfflineAware(29, typeof(Eco.ObjectImplementation.IEcoList<ModelLayer.AssociationEnd>));
      }
    }
    
    [Eco.UmlCodeAttributes.UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [Eco.UmlCodeAttributes.UmlMetaAttribute("association", typeof(ModelLayer.CorePackage.ClassAllSuperClassesAndSelfClassRootClass), Index = 1)]
    [Eco.UmlCodeAttributes.UmlMetaAttribute("multiplicity", "0..*")]
    [Eco.UmlCodeAttributes.UmlElement("AssociationEnd", Id="ebd62ae9-0117-495c-a98d-1040a7be3c3c", Index=30)]
    [GeneratedCode("ECO", "7.2.0.0")]
    public IEcoList<Class> AllSuperClassesAndSelf
    {
      get
      {
        return (IEcoList<Class>)this.eco_Content.get_MemberByIndex_OfflineAware(30, typeof(Eco.ObjectImplementation.IEcoList<ModelLayer.Class>));
      }
    }
    
    [Eco.UmlCodeAttributes.UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [Eco.UmlCodeAttributes.UmlMetaAttribute("association", typeof(ModelLayer.StateMachinesPackage.ClassStateMachine), Index = 1)]
    [Eco.UmlCodeAttributes.UmlMetaAttribute("aggregation", Eco.UmlRt.AggregationKind.Composite)]
    [Eco.UmlCodeAttributes.UmlMetaAttribute("multiplicity", "0..*")]
    [Eco.UmlCodeAttributes.UmlElement("AssociationEnd", Id="f0f66de9-99fb-4f8b-bccf-8fcd09ca1389", Index=31)]
    [GeneratedCode("ECO", "7.2.0.0")]
    public IEcoList<StateMachine> StateMachine
    {
      get
      {
        return (IEcoList<StateMachine>)this.eco_Content.get_MemberByIndex_OfflineAware(31, typeof(Eco.ObjectImplementation.IEcoList<ModelLayer.StateMachine>));
      }
    }
    
    #endregion

    public void PreDelete()
    {
    			while(AssociationEnd.Count>0)
    			{
    				var ae=AssociationEnd[0];
    				if (ae.Association != null)
    					ae.Association.AsIObject().Delete();
    				else
    					ae.AsIObject().Delete();
    			}
    }

    // local name cache
    void FillNameDictionary(Dictionary<string, ModelElement> usedNames)
    {
    			foreach(var f in Feature)
     				usedNames[f.Name] = f;
    			foreach(var ae in AssociationEnd)
    				usedNames[ae.OtherEnd.EffectiveName] = ae.OtherEnd;
    			foreach(var c in Constraint)
    				usedNames[c.Name] = c;
    			if (Superclass is Class)
    				(Superclass as Class).FillNameDictionary(usedNames);
    }
    
    public bool CheckUniqueName(ModelElement me, string name)
    {
    			foreach(var f in Feature)
     				if (name == f.Name && f != me) return false;
    			foreach(var ae in AssociationEnd)
    				if (name == ae.OtherEnd.EffectiveName && ae.OtherEnd != me) return false;
    			
    			if (Superclass is Class)
    				return (Superclass as Class).CheckUniqueName(me, name);
    			return true;
    }

    public string GetUniqueName1(string suggestedName)
    {
    			Dictionary<string, ModelElement> usedNames = new Dictionary<string, ModelElement>();
    			FillNameDictionary(usedNames);
    			int c = 1;
    			while(usedNames.ContainsKey(suggestedName + c.ToString()))
    				c++;
    			return suggestedName + c.ToString();
    }

    public string GetUniqueName(string suggestedName)
    {
    			Dictionary<string, ModelElement> usedNames = new Dictionary<string, ModelElement>();
    			FillNameDictionary(usedNames);
    			if (!(usedNames.ContainsKey(suggestedName)))
    				return suggestedName;
    			int c = 2;
    			while(usedNames.ContainsKey(suggestedName + c.ToString()))
    				c++;
    			return suggestedName + c.ToString();
    }

    // internal support - name cache
    internal Attribute FindAttribute(string name)
    {
    			Dictionary<string, ModelElement> usedNames = new Dictionary<string, ModelElement>();
    			FillNameDictionary(usedNames);
    			if (usedNames.ContainsKey(name) && usedNames[name] is Attribute)
    				return usedNames[name] as Attribute;
    			return null;
    }

    public bool HasAbstractMethods()
    {
    			foreach(var f in Feature)
     				if (f is BehavioralFeature && (f as BehavioralFeature).IsAbstract)
    					return true;
    			return false;
    }
    public string CodeGeneratedInFile 
    { get; set; }

    public bool IsA(Class p)
    {
    			return AllSuperClassesAndSelf.IndexOf(p) != -1;
    }

    public void AddSubClassesRecursive(Dictionary<string, Class> okclasses)
    {
    			foreach(Class sc in Subclasses)
    			{
    				if(!okclasses.ContainsKey(sc.Name))
    						okclasses.Add(sc.Name,sc);
    				sc.AddSubClassesRecursive(okclasses);
    			}
    }

    // search support
    public override string GetSearchRepCol(int col)
    {
    			switch(col)
    			{
    				case 1:
    					return Name;
    				case 2:
    					return "";
    				default:
    					return base.GetSearchRepCol(col);
    			}		
    }

    private void AllSuperClassesAndSelfDerive(ref List<Class> res)
    {
      res = new List<Class>();
      for(var i = this as Class; i != null; i = i.Superclass as Class)
      {
        res.Add(i);
      }
      if (this.OwningPackage != null && this.OwningPackage.DefaultSuperClass != null)
        res.Add(this.OwningPackage.DefaultSuperClass);
    }
  }
}
