namespace TelmeVan
{
  using System;
  using Eco.ModelLayer;
  using Eco.ObjectRepresentation;
  using Eco.ObjectImplementation;
  using System.CodeDom.Compiler;
  
  
  [Eco.UmlCodeAttributes.UmlElementAttribute(Id="4be07baa-d6b7-43b1-a299-eab0ccb8f3de")]
  [Eco.UmlCodeAttributes.PreserveAttribute()]
  [Eco.UmlCodeAttributes.ChecksumAttribute(unchecked((int)-262296755))]
  public class @CatalogEntryImplementation : Eco.ModelLayer.MdrSuper
  {
    [GeneratedCode("ECO", "7.2.0.0")]
    public @CatalogEntryImplementation(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) : 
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
    public @CatalogEntryImplementation(Eco.ObjectImplementation.IContent content) : 
        base(content)
    {
    }
    
    [GeneratedCode("ECO", "7.2.0.0")]
    public @CatalogEntryImplementation()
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
      
      public const int Comment = 2;
      
      public const int id = 3;
      
      public const int CatalogEntry = 4;
      
      public const int ModelElement = 5;
      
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
    
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id="9fb02a8a-d879-425d-ae06-b052d0db25b8", Index=2), 
     Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.Length", "-1"), 
     Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.PMapper", "StringAsText")]
    [GeneratedCode("ECO", "7.2.0.0")]
    public string Comment
    {
      get
      {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(unchecked((int)2), typeof(string))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(unchecked((int)2), value, "Comment");
      }
    }
    
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id="fb37f33a-00e4-4565-90be-1534c05f485e", Index=3)]
    [GeneratedCode("ECO", "7.2.0.0")]
    public string id
    {
      get
      {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(unchecked((int)3), typeof(string))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(unchecked((int)3), value, "id");
      }
    }
    
    [Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="59b0b9ca-98b0-4397-afe6-03c31f8af5dd", Index=4), 
     Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(ExtendedModelLayerPackage.CatalogEntryImplementationCatalogEntryImplementationCatalogEntryCatalogEntry), Index=0), 
     Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..1"), 
     Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.2.0.0")]
    public TelmeVan.CatalogEntry CatalogEntry
    {
      get
      {
        return ((TelmeVan.CatalogEntry)(this.eco_Content.get_MemberByIndex_OfflineAware(unchecked((int)4), typeof(TelmeVan.CatalogEntry))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(unchecked((int)4), value, "CatalogEntry");
      }
    }
    
    [Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="6dc44180-879f-4570-ac03-130e6678c381", Index=5), 
     Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(ExtendedModelLayerPackage.CatalogEntryImplementationCatalogNamesModelElementModelElement), Index=0), 
     Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..1"), 
     Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.2.0.0")]
    public Eco.ModelLayer.ModelElement ModelElement
    {
      get
      {
        return ((Eco.ModelLayer.ModelElement)(this.eco_Content.get_MemberByIndex_OfflineAware(unchecked((int)5), typeof(Eco.ModelLayer.ModelElement))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(unchecked((int)5), value, "ModelElement");
      }
    }
  }
}
