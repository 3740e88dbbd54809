namespace TelmeVan
{
  using System;
  using Eco.ModelLayer;
  using Eco.ObjectRepresentation;
  using Eco.ObjectImplementation;
  using System.CodeDom.Compiler;
  
  
  [Eco.UmlCodeAttributes.UmlElementAttribute(Id="d2d4a650-0568-4d3f-ab2f-b98fd56b0eca")]
  [Eco.UmlCodeAttributes.PreserveAttribute()]
  [Eco.UmlCodeAttributes.ChecksumAttribute(unchecked((int)-1416946814))]
  public class @BusinessMotivation : Eco.ModelLayer.ModelElement
  {
    [GeneratedCode("ECO", "7.2.0.0")]
    public @BusinessMotivation(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) : 
        base(serviceProvider)
    {
      try
      {
        this.ObjectCreated();
      }
      catch (System.Exception _exception)
      {
        this.Deinitialize(serviceProvider);
        throw;
      }
    }
    
    [GeneratedCode("ECO", "7.2.0.0")]
    public @BusinessMotivation(Eco.ObjectImplementation.IContent content) : 
        base(content)
    {
    }
    
    [GeneratedCode("ECO", "7.2.0.0")]
    public @BusinessMotivation()
    {
      this.eco_Content = new Eco.ObjectImplementation.EcoOfflineValues();
      this.ObjectCreated();
    }

    private void ObjectCreated()
    {
      this.id = (System.Guid.NewGuid()).ToString();
    }
    
    public struct Eco_LoopbackIndices
    {
      // Members
      public const int Eco_FirstMember = 11;
      
      public const int id = 11;
      
      public const int Motivation = 12;
      
      public const int Stakeholder = 13;
      
      public const int VACDefinition = 14;
      
      public const int Eco_MemberCount = 15;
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
    
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id="253ea66d-8178-4350-8494-0e259aee7599", Index=11)]
    [GeneratedCode("ECO", "7.2.0.0")]
    public string id
    {
      get
      {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(unchecked((int)11), typeof(string))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(unchecked((int)11), value, "id");
      }
    }
    
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id="dbef7d54-0c3a-47a6-ae19-0357d6b0951c", Index=12), 
     Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.Length", "-1"), 
     Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.PMapper", "StringAsText")]
    [GeneratedCode("ECO", "7.2.0.0")]
    public string Motivation
    {
      get
      {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(unchecked((int)12), typeof(string))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(unchecked((int)12), value, "Motivation");
      }
    }
    
    [Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="5500d860-4222-4cd6-8998-d52767a2b59d", Index=13), 
     Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(ExtendedModelLayerPackage.BusinessMotivationBusinessMotivationsActorStakeholder), Index=0), 
     Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "1"), 
     Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.2.0.0")]
    public TelmeVan.Actor Stakeholder
    {
      get
      {
        return ((TelmeVan.Actor)(this.eco_Content.get_MemberByIndex_OfflineAware(unchecked((int)13), typeof(TelmeVan.Actor))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(unchecked((int)13), value, "Stakeholder");
      }
    }
    
    [Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="7ae20985-949e-4b6f-9e07-438886a14d5d", Index=14), 
     Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(ExtendedModelLayerPackage.VACDefinitionVACDefinitionBusinessMotivationBusinessMotivations), Index=0), 
     Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..1"), 
     Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.2.0.0")]
    public TelmeVan.VACDefinition VACDefinition
    {
      get
      {
        return ((TelmeVan.VACDefinition)(this.eco_Content.get_MemberByIndex_OfflineAware(unchecked((int)14), typeof(TelmeVan.VACDefinition))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(unchecked((int)14), value, "VACDefinition");
      }
    }
  }
}
