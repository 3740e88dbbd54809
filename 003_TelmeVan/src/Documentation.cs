using System;
using Eco;
using System.CodeDom.Compiler;
using Eco.ObjectRepresentation;
using Eco.ObjectImplementation;
using Eco.ModelLayer;

namespace TelmeVan
{
  #region Documentation
  [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id = "{188a7189-90fc-49ab-9415-ce88445286b8}")]
  [global::Eco.UmlCodeAttributes.PreserveAttribute()]
  [global::Eco.UmlCodeAttributes.ChecksumAttribute(-1273480712)]
  public class Documentation : MdrSuper
  {
    
#region Constructors
    
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public Documentation(IEcoServiceProvider serviceProvider) : 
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
    
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public Documentation(IContent content) : 
        base(content)
    {
    }
    
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public Documentation()
    {
      this.eco_Content = new EcoOfflineValues();
      ObjectCreated();
    }

    private void ObjectCreated()
    {
        id = Guid.NewGuid().ToString();
    }
#endregion
    
    #region Setters and Getters
    
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public override void set_MemberByIndex(int index, object value)
    {
      switch (index)
      {
        default:
          base.set_MemberByIndex(index, value);
          return;
      }
    }
    
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public override object get_MemberByIndex(int index)
    {
      switch (index)
      {
        default:
          return base.get_MemberByIndex(index);
      }
    }

    
    [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id = "{4b6c86b3-3268-4d92-9345-7d712b6244f0}", Index = 2)]
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("_ECO.initialValue", "<NULL>")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public global::System.String IdToDocumented
    {
      get
      {
        return ((global::System.String)(this.eco_Content.get_MemberByIndex_OfflineAware(2, typeof(global::System.String))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(2, ((object)(value)), "IdToDocumented");
      }
    }


    [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id = "{a2e6718f-3c21-4dfe-a3e3-60f2e356e5a6}", Index = 3)]
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("_ECO.initialValue", "<NULL>")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public global::System.String id
    {
      get
      {
        return ((global::System.String)(this.eco_Content.get_MemberByIndex_OfflineAware(3, typeof(global::System.String))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(3, ((object)(value)), "id");
      }
    }


    [global::Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id = "{8849a296-f78e-4bf3-a48a-4282d0cf4b78}", Index = 4)]
    [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(global::TelmeVan.ExtendedModelLayerPackage.DocumentationDocRoot), Index = 1)]
    [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "1")]
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public TelmeVan.DocRoot DocRoot
    {
      get
      {
        return ((TelmeVan.DocRoot)(this.eco_Content.get_MemberByIndex_OfflineAware(4, typeof(TelmeVan.DocRoot))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(4, ((object)(value)), "DocRoot");
      }
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id = "{8dc2ae29-d88d-4a60-840a-647964f882f2}", Index = 5)]
    [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(global::TelmeVan.ExtendedModelLayerPackage.DocumentationDocPackage), Index = 0)]
    [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..*")]
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public Eco.ObjectImplementation.IEcoList<TelmeVan.DocPackage> DocPackage
    {
      get
      {
        return ((Eco.ObjectImplementation.IEcoList<TelmeVan.DocPackage>)(this.eco_Content.get_MemberByIndex_OfflineAware(5, typeof(Eco.ObjectImplementation.IEcoList<TelmeVan.DocPackage>))));
      }
    }

    #endregion
    
    #region Loopback information
    public struct Eco_LoopbackIndices
    {
      public const int Eco_FirstMember = 2;
      // Eco.Models.StandardModelLayer.Class
      public const int IdToDocumented = global::TelmeVan.Documentation.Eco_LoopbackIndices.Eco_FirstMember+0;
      // Eco.Models.StandardModelLayer.Class
      public const int id = global::TelmeVan.Documentation.Eco_LoopbackIndices.Eco_FirstMember+1;
      // Eco.Models.StandardModelLayer.Association
      public const int DocRoot = global::TelmeVan.Documentation.Eco_LoopbackIndices.Eco_FirstMember+2;
      // Eco.Models.StandardModelLayer.Association
      public const int DocPackage = global::TelmeVan.Documentation.Eco_LoopbackIndices.Eco_FirstMember+3;
      public const int Eco_MemberCount = global::TelmeVan.Documentation.Eco_LoopbackIndices.Eco_FirstMember+4;
    }
    #endregion
  }
  #endregion
}
