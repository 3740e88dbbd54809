using System;
using Eco;
using System.CodeDom.Compiler;
using Eco.ObjectRepresentation;
using Eco.ObjectImplementation;
using Eco.ModelLayer;
using Eco.UmlCodeAttributes;

namespace TelmeVan
{
  #region LinkClassConnectViaPoint

  [UmlElement(Id = "b2c2bd72-43d6-492d-91ae-0d3638bc4115")]
  [UmlTaggedValue("Eco.DefaultColor", "-922748211")]
  [Preserve]
  [Checksum(-1278485583)]
  public class LinkClassConnectViaPoint : TelmeVan.BaseViaPoint
  {
        public override TelmeVan.PointNoUI GetScreenPos() 
		{
			return new PointNoUI(x,y);
        } 

    #region Constructors

    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public LinkClassConnectViaPoint(IEcoServiceProvider serviceProvider)
    : base(serviceProvider)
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
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public LinkClassConnectViaPoint(IContent content)
    : base(content)
    {
    }
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public LinkClassConnectViaPoint()
    {
      this.eco_Content = new EcoOfflineValues();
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
          break;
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

    
    [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id = "{fce5683e-9bb7-4958-917f-6349719bdba8}", Index = 9)]
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("_ECO.initialValue", "<NULL>")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public global::System.Double PercentFromStart
    {
      get
      {
        return ((global::System.Double)(this.eco_Content.get_MemberByIndex_OfflineAware(9, typeof(global::System.Double))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(9, ((object)(value)), "PercentFromStart");
      }
    }


    [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id = "7c6b6f43-299a-442b-87b9-fdf10cf69fbd", Index = 10)]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public global::System.String AssociationId
    {
      get
      {
        return ((global::System.String)(this.eco_Content.get_MemberByIndex_OfflineAware(10, typeof(global::System.String))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(10, ((object)(value)), "AssociationId");
      }
    }

    [global::Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id = "{b3f1cc42-ca65-4884-8a23-06718a645478}", Index = 11)]
    [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(global::TelmeVan.ExtendedModelLayerPackage.AssociationConnectionAssociationEndConnection), Index = 1)]
    [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "1")]
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public TelmeVan.AssociationEndConnection AssociationEndConnection
    {
      get
      {
        return ((TelmeVan.AssociationEndConnection)(this.eco_Content.get_MemberByIndex_OfflineAware(11, typeof(TelmeVan.AssociationEndConnection))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(11, ((object)(value)), "AssociationEndConnection");
      }
    }

    [global::Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id = "4045da04-f49f-4fb7-9ada-6be3cd3f2556", Index = 12)]
    [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(global::TelmeVan.ExtendedModelLayerPackage.BaseViaPointBaseViaPointLinkClassConnectViaPointLinkClassConnectViaPoint), Index = 1)]
    [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "1")]
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.Embed", "False")]
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public TelmeVan.BaseViaPoint BaseViaPoint
    {
      get
      {
        return ((TelmeVan.BaseViaPoint)(this.eco_Content.get_MemberByIndex_OfflineAware(12, typeof(TelmeVan.BaseViaPoint))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(12, ((object)(value)), "BaseViaPoint");
      }
    }

    #endregion

    #region Loopback information
    public struct Eco_LoopbackIndices
    {
      public const int Eco_FirstMember = 9;
      // System.Double
      public const int PercentFromStart = global::TelmeVan.LinkClassConnectViaPoint.Eco_LoopbackIndices.Eco_FirstMember+0;
      // System.String
      public const int AssociationId = global::TelmeVan.LinkClassConnectViaPoint.Eco_LoopbackIndices.Eco_FirstMember+1;
      // TelmeVan.AssociationEndConnection
      public const int AssociationEndConnection = global::TelmeVan.LinkClassConnectViaPoint.Eco_LoopbackIndices.Eco_FirstMember+2;
      // TelmeVan.BaseViaPoint
      public const int BaseViaPoint = global::TelmeVan.LinkClassConnectViaPoint.Eco_LoopbackIndices.Eco_FirstMember+3;
      public const int Eco_MemberCount = 13;
    }
    #endregion
  }
  #endregion
}
