namespace TelmeVan
{
  using System;
  using Eco.ModelLayer;
  using Eco.ObjectRepresentation;
  using Eco.ObjectImplementation;
  using System.CodeDom.Compiler;
  
  
  [Eco.UmlCodeAttributes.UmlElementAttribute(Id="4659da66-687c-47f5-928a-f4f7db41cb38")]
  [Eco.UmlCodeAttributes.PreserveAttribute()]
  [Eco.UmlCodeAttributes.ChecksumAttribute(unchecked((int)-454148608))]
  public class @BusinessService : Eco.ModelLayer.ModelElement
  {
    [GeneratedCode("ECO", "7.2.0.0")]
    public @BusinessService(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) : 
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
    public @BusinessService(Eco.ObjectImplementation.IContent content) : 
        base(content)
    {
    }
    
    [GeneratedCode("ECO", "7.2.0.0")]
    public @BusinessService()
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
      
      public const int Purpose = 11;
      
      public const int SLAText = 12;
      
      public const int id = 13;
      
      public const int VACStep = 14;
      
      public const int AbstractApp = 15;
      
      public const int Eco_MemberCount = 16;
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
    
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id="3d6c6ed2-c27b-4e13-8850-ed545fb414e7", Index=11), 
     Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.Length", "-1"), 
     Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.PMapper", "StringAsText")]
    [GeneratedCode("ECO", "7.2.0.0")]
    public string Purpose
    {
      get
      {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(unchecked((int)11), typeof(string))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(unchecked((int)11), value, "Purpose");
      }
    }
    
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id="84e4b74b-ee5e-4642-9bd3-9152959e9264", Index=12), 
     Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.Length", "-1"), 
     Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.PMapper", "StringAsText")]
    [GeneratedCode("ECO", "7.2.0.0")]
    public string SLAText
    {
      get
      {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(unchecked((int)12), typeof(string))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(unchecked((int)12), value, "SLAText");
      }
    }
    
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id="c65bcbf0-7082-4412-8bfc-f366d9753727", Index=13)]
    [GeneratedCode("ECO", "7.2.0.0")]
    public string id
    {
      get
      {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(unchecked((int)13), typeof(string))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(unchecked((int)13), value, "id");
      }
    }
    
    [Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="0fe19853-b7c8-481f-a177-e414c8222511", Index=14), 
     Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(ExtendedModelLayerPackage.VACStepVACStepBusinessServiceBusinessService), Index=0), 
     Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..1"), 
     Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.2.0.0")]
    public TelmeVan.VACStep VACStep
    {
      get
      {
        return ((TelmeVan.VACStep)(this.eco_Content.get_MemberByIndex_OfflineAware(unchecked((int)14), typeof(TelmeVan.VACStep))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(unchecked((int)14), value, "VACStep");
      }
    }
    
    [Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="3435677c-db87-4f1a-9ac2-ad4482b2e8c3", Index=15), 
     Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(ExtendedModelLayerPackage.BusinessServiceBusinessServiceAbstractAppAbstractApp), Index=0), 
     Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..1"), 
     Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.2.0.0")]
    public TelmeVan.AbstractApp AbstractApp
    {
      get
      {
        return ((TelmeVan.AbstractApp)(this.eco_Content.get_MemberByIndex_OfflineAware(unchecked((int)15), typeof(TelmeVan.AbstractApp))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(unchecked((int)15), value, "AbstractApp");
      }
    }
  }
}
