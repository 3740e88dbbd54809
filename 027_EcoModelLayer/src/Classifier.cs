using Eco.ObjectRepresentation;
using System.CodeDom.Compiler;
using Eco.Handles;
using Eco.UmlRt;
using Eco.UmlCodeAttributes;
using Eco.ObjectImplementation;

namespace Eco.ModelLayer
{
  [UmlElement(Id="8c09a3c5-7bd8-40a4-a104-70a95e613d71")]
  [Checksum(-550304171)]
  [Preserve]
  public class Classifier : ModelLayer.ModelElement
  {
    [GeneratedCode("ECO", "7.2.0.0")]
    public Classifier(IEcoServiceProvider serviceProvider) : 
        base(serviceProvider)
    {
      try
      {
      }
      catch (System.Exception)
      {
        this.Deinitialize(serviceProvider);
        throw;
      }
    }
    
    [GeneratedCode("ECO", "7.2.0.0")]
    public Classifier(Eco.ObjectImplementation.IContent content) : 
        base(content)
    {
    }
    
    [GeneratedCode("ECO", "7.2.0.0")]
    public Classifier() : 
        base()
    {
      this.eco_Content = new EcoOfflineValues();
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
    public struct Eco_LoopbackIndices
    {
      public const int Eco_FirstMember = 11;
      public const int IsAbstract = 11;
      public const int Subclasses = 12;
      public const int Superclass = 13;
      public const int TypedParameter = 14;
      public const int Feature = 15;
      public const int Eco_MemberCount = 16;
    }
    [UmlElement(Id="ba6a3f51-96ff-44b4-9819-91a666728f01", Index=11)]
    [GeneratedCode("ECO", "7.2.0.0")]
    public bool IsAbstract
    {
      get
      {
        return (bool)this.eco_Content.get_MemberByIndex_OfflineAware(11, typeof(bool));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(11, value, "IsAbstract");
      }
    }
    
    [UmlMetaAttribute("association", typeof(ModelLayer.CorePackage.Generalization), Index = 0)]
    [UmlMetaAttribute("multiplicity", "0..*")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [UmlElement("AssociationEnd", Id="4cbb48a1-8a19-410a-b4c1-76640b178a2b", Index=12)]
    [GeneratedCode("ECO", "7.2.0.0")]
    public IEcoList<Classifier> Subclasses
    {
      get
      {
        return (IEcoList<Classifier>)this.eco_Content.get_MemberByIndex_OfflineAware(12, typeof(Eco.ObjectImplementation.IEcoList<Classifier>));
      }
    }
    
    [UmlMetaAttribute("association", typeof(ModelLayer.CorePackage.Generalization), Index = 1)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [UmlElement("AssociationEnd", Id="6d5ccb19-554e-4e4c-b33a-7f24d25344d8", Index=13)]
    [GeneratedCode("ECO", "7.2.0.0")]
    public Classifier Superclass
    {
      get
      {
        return (Classifier)this.eco_Content.get_MemberByIndex_OfflineAware(13, typeof(Eco.ModelLayer.Classifier));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(13, value, "Superclass");
      }
    }
    
    [UmlMetaAttribute("association", typeof(ModelLayer.CorePackage.A_6), Index = 1)]
    [UmlMetaAttribute("multiplicity", "0..*")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [UmlElement("AssociationEnd", Id="6fe4f3ba-24c7-41fa-bbb1-065e57e251d3", Index=14)]
    [GeneratedCode("ECO", "7.2.0.0")]
    public IEcoList<Parameter> TypedParameter
    {
      get
      {
        return (IEcoList<Parameter>)this.eco_Content.get_MemberByIndex_OfflineAware(14, typeof(Eco.ObjectImplementation.IEcoList<Parameter>));
      }
    }
    
    [UmlMetaAttribute("association", typeof(ModelLayer.CorePackage.A_1), Index = 1)]
    [UmlMetaAttribute("aggregation", Eco.UmlRt.AggregationKind.Composite)]
    [UmlMetaAttribute("multiplicity", "0..*")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [UmlElement("AssociationEnd", Id="af587f2f-c7cf-4282-95b9-7a1403e8c0a2", Index=15)]
    [GeneratedCode("ECO", "7.2.0.0")]
    public IEcoList<Feature> Feature
    {
      get
      {
        return (IEcoList<Feature>)this.eco_Content.get_MemberByIndex_OfflineAware(15, typeof(Eco.ObjectImplementation.IEcoList<Feature>));
      }
    }
  }
}
