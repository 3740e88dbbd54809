using System;
using Eco;
using System.CodeDom.Compiler;
using Eco.ObjectRepresentation;
using Eco.ObjectImplementation;
using Eco.ModelLayer;

namespace TelmeVan
{
  #region DocPackage
  [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id = "{3bbe76f5-3af8-45e9-916d-8f3775708749}")]
  [global::Eco.UmlCodeAttributes.PreserveAttribute()]
  [global::Eco.UmlCodeAttributes.ChecksumAttribute(949364275)]
  public class DocPackage : MdrSuper
  {
    
#region Constructors
    
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public DocPackage(IEcoServiceProvider serviceProvider) : 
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
    public DocPackage(IContent content) : 
        base(content)
    {
    }
    
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public DocPackage()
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
    
    
    
    [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id = "{58e5966e-8ddf-4016-b3a9-8c29590642f0}", Index = 2)]
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("_ECO.initialValue", "<NULL>")]
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.Length", "-1")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public global::System.String Content
    {
      get
      {
        return ((global::System.String)(this.eco_Content.get_MemberByIndex_OfflineAware(2, typeof(global::System.String))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(2, ((object)(value)), "Content");
      }
    }


    [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id = "{8809a9bd-5cb3-4f61-874f-896dcbb10409}", Index = 3)]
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


    [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id = "{d03686ac-a911-40e8-b8ec-32918685acea}", Index = 4)]
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("_ECO.initialValue", "<NULL>")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public global::System.String Checksum
    {
      get
      {
        return ((global::System.String)(this.eco_Content.get_MemberByIndex_OfflineAware(4, typeof(global::System.String))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(4, ((object)(value)), "Checksum");
      }
    }


    [global::Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id = "{0b852365-130c-4b54-a882-d05891135a7b}", Index = 5)]
    [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(global::TelmeVan.ExtendedModelLayerPackage.DocumentationDocPackage), Index = 1)]
    [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..*")]
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public Eco.ObjectImplementation.IEcoList<TelmeVan.Documentation> Documentation
    {
      get
      {
        return ((Eco.ObjectImplementation.IEcoList<TelmeVan.Documentation>)(this.eco_Content.get_MemberByIndex_OfflineAware(5, typeof(Eco.ObjectImplementation.IEcoList<TelmeVan.Documentation>))));
      }
    }

    #endregion
    
    #region Loopback information
    public struct Eco_LoopbackIndices
    {
      public const int Eco_FirstMember = 2;
      // Eco.Models.StandardModelLayer.Class
      public const int Content = global::TelmeVan.DocPackage.Eco_LoopbackIndices.Eco_FirstMember+0;
      // Eco.Models.StandardModelLayer.Class
      public const int id = global::TelmeVan.DocPackage.Eco_LoopbackIndices.Eco_FirstMember+1;
      // Eco.Models.StandardModelLayer.Class
      public const int Checksum = global::TelmeVan.DocPackage.Eco_LoopbackIndices.Eco_FirstMember+2;
      // Eco.Models.StandardModelLayer.Association
      public const int Documentation = global::TelmeVan.DocPackage.Eco_LoopbackIndices.Eco_FirstMember+3;
      public const int Eco_MemberCount = global::TelmeVan.DocPackage.Eco_LoopbackIndices.Eco_FirstMember+4;
    }
    #endregion
  }
  #endregion
}
