namespace Eco.ModelLayer
{
  using Eco.ObjectRepresentation;
  using Eco.Services;
  using Eco.ObjectImplementation;
  using System.CodeDom.Compiler;
  using ModelManagementPackage;
  using Eco.Persistence.Configuration;
  using System;
  using Eco.Handles;
  using Eco.UmlCodeAttributes;
  using Eco.ModelLayer;
  
  [UmlElement(Id="9ec4ba25-6f8d-494f-bdf6-533df63b97bb")]
  [UmlMetaAttribute("constraint", @"Parameter needs name=self.BehavioralFeature->notempty implies (self.Name <> '')@Error@@False@41697397-d469-4e8e-8183-f6a30d3a6f93@")]
  [Preserve]
  public class Parameter : ModelElement
  {
    /// <summary>
    /// Sets or creates the Type data type.
    /// </summary>
    public void SetParameterType(string name)
    {
      // Don't set if already set SAME, because if may cause annoying compile warnings.
      if (Type != null && Type.Name == name)
        return;
      Type = null;
      Type = TypeDictionary.LookupDatatype(name, this.AsIObject().ServiceProvider);
      if (Type == null)
        this.AsIObject().Delete();
    }

    [GeneratedCode("ECO", "7.0.0.0")]
    public Parameter(IEcoServiceProvider serviceProvider) : base(serviceProvider)
    {
    }

    [GeneratedCode("ECO", "7.0.0.0")]
    public Parameter(IContent content) : base(content)
    {
    }

    [GeneratedCode("ECO", "7.0.0.0")]
    public Parameter()
    {
      eco_Content = new EcoOfflineValues();
    }

    [GeneratedCode("ECO", "7.0.0.0")]
    public override void set_MemberByIndex(int index, object value)
    {
      base.set_MemberByIndex(index, value);
    }

    [GeneratedCode("ECO", "7.0.0.0")]
    public override object get_MemberByIndex(int index)
    {
      return base.get_MemberByIndex(index);
    }

    [UmlElement(Id="885ad646-01de-4eea-b159-2063cc8b816e", Index=Eco_LoopbackIndices.Kind)]
    [GeneratedCode("ECO", "7.0.0.0")]
    public ParameterDirectionKind Kind
    {
      get { return (ParameterDirectionKind)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Kind, typeof(ParameterDirectionKind)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Kind, value, "Kind"); }
    }

    [UmlElement("AssociationEnd", Id="53c167e8-0229-4704-9196-f5b7813e07cc", Index=Eco_LoopbackIndices.Type)]
    [UmlMetaAttribute("association", typeof(CorePackage.A_6), Index=0)]
    [UmlMetaAttribute("multiplicity", "1")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.0.0.0")]
    public Classifier Type
    {
      get { return (Classifier)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Type, typeof(Classifier)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Type, value, "Type"); }
    }

    [UmlElement("AssociationEnd", Id="5a5b1865-d262-4049-a555-503016e80b43", Index=Eco_LoopbackIndices.ReturnOfBehavioralFeature)]
    [UmlMetaAttribute("association", typeof(CorePackage.ReturnParameterOf), Index=0)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.0.0.0")]
    public Method ReturnOfBehavioralFeature
    {
      get { return (Method)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ReturnOfBehavioralFeature, typeof(Method)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ReturnOfBehavioralFeature, value, "ReturnOfBehavioralFeature"); }
    }

    [UmlElement("AssociationEnd", Id="f26d6a9e-e962-4f4b-9f29-19d692d2568a", Index=Eco_LoopbackIndices.BehavioralFeature)]
    [UmlMetaAttribute("association", typeof(CorePackage.A_3), Index=1)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.0.0.0")]
    public BehavioralFeature BehavioralFeature
    {
      get { return (BehavioralFeature)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.BehavioralFeature, typeof(BehavioralFeature)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.BehavioralFeature, value, "BehavioralFeature"); }
    }

    public struct Eco_LoopbackIndices
    {
      public const int Eco_FirstMember = 11;
      public const int Kind = 11;
      public const int Type = 12;
      public const int ReturnOfBehavioralFeature = 13;
      public const int BehavioralFeature = 14;
      public const int Eco_MemberCount = 15;
    }
  }
}
