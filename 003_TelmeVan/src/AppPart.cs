namespace TelmeVan
{
  using System;
  using Eco.ModelLayer;
  using Eco.ObjectRepresentation;
  using Eco.ObjectImplementation;
  using System.CodeDom.Compiler;
  
  
  [Eco.UmlCodeAttributes.UmlElementAttribute(Id="c2b0e621-bea4-44d4-b1d1-3fd8c7bab79f")]
  [Eco.UmlCodeAttributes.PreserveAttribute()]
  [Eco.UmlCodeAttributes.ChecksumAttribute(unchecked((int)-1207115999))]
  public class @AppPart : TelmeVan.AbstractApp
  {
    [GeneratedCode("ECO", "7.2.0.0")]
    public @AppPart(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) : 
        base(serviceProvider)
    {
      try
      {
      }
      catch (System.Exception _exception)
      {
        this.Deinitialize(serviceProvider);
        throw;
      }
    }
    
    [GeneratedCode("ECO", "7.2.0.0")]
    public @AppPart(Eco.ObjectImplementation.IContent content) : 
        base(content)
    {
    }
    
    [GeneratedCode("ECO", "7.2.0.0")]
    public @AppPart()
    {
      this.eco_Content = new Eco.ObjectImplementation.EcoOfflineValues();
    }
    
    public struct Eco_LoopbackIndices
    {
      // Members
      public const int Eco_FirstMember = 20;
      
      public const int App = 20;
      
      public const int Eco_MemberCount = 21;
    }
    
    [GeneratedCode("ECO", "7.2.0.0")]
    public override void set_MemberByIndex(int index, object value)
    {
      switch (index)
      {
        case Eco_LoopbackIndices.App: this.App = (TelmeVan.App)value; break;
        default: base.set_MemberByIndex(index, value); break;
      }
    }
    
    [GeneratedCode("ECO", "7.2.0.0")]
    public override object get_MemberByIndex(int index)
    {
      switch (index)
      {
        case Eco_LoopbackIndices.App: return App;
        default: return base.get_MemberByIndex(index);
      }
    }
    
    [Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="5d2a51e0-4d8f-40cb-8b7b-3aab912df3b2", Index=20), 
     Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(ExtendedModelLayerPackage.AppPartAppPartsAppApp), Index=0), 
     Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..1"), 
     Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.2.0.0")]
    public TelmeVan.App App
    {
      get
      {
        return ((TelmeVan.App)(this.eco_Content.get_MemberByIndex_OfflineAware(unchecked((int)20), typeof(TelmeVan.App))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(unchecked((int)20), value, "App");
      }
    }
  }
}
