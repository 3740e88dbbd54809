using System;
using Eco;
using System.CodeDom.Compiler;
using Eco.ObjectRepresentation;
using Eco.ObjectImplementation;
using Eco.ModelLayer;

namespace TelmeVan
{
  #region DocRoot
  [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id = "{3f9fff0c-df9d-45a0-b98c-960db52cf829}")]
  [global::Eco.UmlCodeAttributes.PreserveAttribute()]
  [global::Eco.UmlCodeAttributes.ChecksumAttribute(-1330309422)]
  public class DocRoot : MdrSuper
  {
    
#region Constructors
    
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public DocRoot(IEcoServiceProvider serviceProvider) : 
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
    public DocRoot(IContent content) : 
        base(content)
    {
    }
    
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public DocRoot()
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
    
    
    
    [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id = "{5723f776-4033-41e6-baf8-419f5eb5f4ef}", Index = 2)]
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


    [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id = "{8a1803dc-e867-46ff-88dc-3c1a804d4f98}", Index = 3)]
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


    [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id = "{e255c821-6842-4bb5-bc2e-e871ac225f20}", Index = 4)]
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


    [global::Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id = "{c0d4ecbe-83f7-413a-a2e0-dc4e92628e6c}", Index = 5)]
    [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(global::TelmeVan.ExtendedModelLayerPackage.DocumentationDocRoot), Index = 0)]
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
      public const int Content = global::TelmeVan.DocRoot.Eco_LoopbackIndices.Eco_FirstMember+0;
      // Eco.Models.StandardModelLayer.Class
      public const int id = global::TelmeVan.DocRoot.Eco_LoopbackIndices.Eco_FirstMember+1;
      // Eco.Models.StandardModelLayer.Class
      public const int Checksum = global::TelmeVan.DocRoot.Eco_LoopbackIndices.Eco_FirstMember+2;
      // Eco.Models.StandardModelLayer.Association
      public const int Documentation = global::TelmeVan.DocRoot.Eco_LoopbackIndices.Eco_FirstMember+3;
      public const int Eco_MemberCount = global::TelmeVan.DocRoot.Eco_LoopbackIndices.Eco_FirstMember+4;
    }
    #endregion
  }
  #endregion
}
