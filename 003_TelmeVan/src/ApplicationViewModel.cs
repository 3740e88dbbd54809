namespace TelmeVan
{
  using System;
  using Eco.ModelLayer;
  using Eco.ObjectRepresentation;
  using Eco.ObjectImplementation;
  using System.CodeDom.Compiler;
  
  
  [Eco.UmlCodeAttributes.UmlElementAttribute(Id="6af4eb3a-5090-4a61-988e-4cba40686e8e")]
  [Eco.UmlCodeAttributes.PreserveAttribute()]
  [Eco.UmlCodeAttributes.ChecksumAttribute(unchecked((int)1726813002))]
  public class @ApplicationViewModel : Eco.ModelLayer.MdrSuper
  {
    [GeneratedCode("ECO", "7.2.0.0")]
    public @ApplicationViewModel(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) : 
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
    public @ApplicationViewModel(Eco.ObjectImplementation.IContent content) : 
        base(content)
    {
    }
    
    [GeneratedCode("ECO", "7.2.0.0")]
    public @ApplicationViewModel()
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
      public const int Eco_FirstMember = 2;
      
      public const int id = 2;
      
      public const int Comment = 3;
      
      public const int Span = 4;
      
      public const int AbstractApp = 5;
      
      public const int Eco_MemberCount = 6;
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
    
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id="3bcd242f-490c-4680-a8a3-4f67ee3b7e6b", Index=2)]
    [GeneratedCode("ECO", "7.2.0.0")]
    public string id
    {
      get
      {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(unchecked((int)2), typeof(string))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(unchecked((int)2), value, "id");
      }
    }
    
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id="fdd54fe9-9ddb-46da-97fe-62198ab5ad07", Index=3), 
     Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.Length", "-1"), 
     Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.PMapper", "StringAsText")]
    [GeneratedCode("ECO", "7.2.0.0")]
    public string Comment
    {
      get
      {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(unchecked((int)3), typeof(string))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(unchecked((int)3), value, "Comment");
      }
    }
    
    [Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="de6bf2f9-49a1-4176-b405-05a534f3ef7d", Index=4), 
     Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(ExtendedModelLayerPackage.SpanSpanApplicationViewModelApplicationViewModel), Index=0), 
     Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..1"), 
     Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.2.0.0")]
    public TelmeVan.Span Span
    {
      get
      {
        return ((TelmeVan.Span)(this.eco_Content.get_MemberByIndex_OfflineAware(unchecked((int)4), typeof(TelmeVan.Span))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(unchecked((int)4), value, "Span");
      }
    }
    
    [Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="f633d062-f650-4205-a582-37ad9bc90712", Index=5), 
     Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(ExtendedModelLayerPackage.AbstractAppAbstractAppApplicationViewModelApplicationViewModel), Index=0), 
     Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..1"), 
     Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.2.0.0")]
    public TelmeVan.AbstractApp AbstractApp
    {
      get
      {
        return ((TelmeVan.AbstractApp)(this.eco_Content.get_MemberByIndex_OfflineAware(unchecked((int)5), typeof(TelmeVan.AbstractApp))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(unchecked((int)5), value, "AbstractApp");
      }
    }
  }
}
