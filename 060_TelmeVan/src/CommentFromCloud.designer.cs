namespace TelmeVan
{
  using System;
  using System.CodeDom.Compiler;
  using System.ComponentModel.Design;
  using Eco.UmlCodeAttributes;
  using Eco.ModelLayer;
  using System.Xml.Serialization;
  using Eco.ObjectImplementation;
  using Eco.ObjectRepresentation;
  using Eco.Environment;
  #region Uml ModelElement CommentFromCloud
  [UmlElement(Id="02710f9d-f70b-4594-b257-153712b040d1")]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
  [Checksum(-1364182250)]
  [Preserve]
  public class CommentFromCloud
  : 
  global::Eco.ModelLayer.MdrSuper
  {
    [GeneratedCode("ECO", "7.1.0.0")]
    public CommentFromCloud(IEcoServiceProvider serviceProvider)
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

    [GeneratedCode("ECO", "7.1.0.0")]
    public CommentFromCloud(IContent content)
    : base(content)
    {
    }

    [GeneratedCode("ECO", "7.1.0.0")]
    public CommentFromCloud()
    : base()
    {
      base.eco_Content = new EcoOfflineValues();
    }

    [GeneratedCode("ECO", "7.1.0.0")]
    public override void set_MemberByIndex(int index, object value)
    {
      base.set_MemberByIndex(index, value);
    }

    [GeneratedCode("ECO", "7.1.0.0")]
    public override object get_MemberByIndex(int index)
    {
      return base.get_MemberByIndex(index);
    }

    [GeneratedCode("ECO", "7.1.0.0")]
    [UmlElement(Index=2, Id="22f74339-dd8d-443f-b591-bd0587565a8b")]
    public string CommentId
    {
      get
      {
        return ((string)(eco_Content.get_MemberByIndex_OfflineAware(2, typeof(string))));
      }

      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(2, value, "CommentId");
      }
    }

    [GeneratedCode("ECO", "7.1.0.0")]
    [UmlElement(Index=3, Id="4ad5415e-a624-4d97-9386-564dbf60ecff")]
    public string ThingOnScreenId
    {
      get
      {
        return ((string)(eco_Content.get_MemberByIndex_OfflineAware(3, typeof(string))));
      }

      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(3, value, "ThingOnScreenId");
      }
    }

    [GeneratedCode("ECO", "7.1.0.0")]
    [UmlElement(Index=4, Id="5bdf92d7-eb51-4b0e-98c0-2981d4ca5446")]
    [UmlTaggedValue("Eco.Length", "-1")]
    [UmlTaggedValue("Eco.PMapper", "StringAsText")]
    public string Comment
    {
      get
      {
        return ((string)(eco_Content.get_MemberByIndex_OfflineAware(4, typeof(string))));
      }

      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(4, value, "Comment");
      }
    }

    [GeneratedCode("ECO", "7.1.0.0")]
    [UmlElement(Index=5, Id="654b83dc-d1dc-4137-ba0b-deb03f9d114c")]
    public string ThingInModelId
    {
      get
      {
        return ((string)(eco_Content.get_MemberByIndex_OfflineAware(5, typeof(string))));
      }

      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(5, value, "ThingInModelId");
      }
    }

    [GeneratedCode("ECO", "7.1.0.0")]
    [UmlElement(Index=6, Id="7f1766c6-4be2-4eb3-9d8b-8f89bb0cc7d9")]
    public string UserId
    {
      get
      {
        return ((string)(eco_Content.get_MemberByIndex_OfflineAware(6, typeof(string))));
      }

      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(6, value, "UserId");
      }
    }

    [GeneratedCode("ECO", "7.1.0.0")]
    [UmlElement(Index=7, Id="bf089220-c1e0-4732-9c43-85dd637c6c6a")]
    [UmlTaggedValue("Eco.Length", "-1")]
    [UmlTaggedValue("Eco.PMapper", "StringAsText")]
    public string Answer
    {
      get
      {
        return ((string)(eco_Content.get_MemberByIndex_OfflineAware(7, typeof(string))));
      }

      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(7, value, "Answer");
      }
    }

    [GeneratedCode("ECO", "7.1.0.0")]
    [UmlElement(Index=8, Id="fc0b492b-6b23-4ce0-b4f0-90024ac6cf33")]
    public string UserName
    {
      get
      {
        return ((string)(eco_Content.get_MemberByIndex_OfflineAware(8, typeof(string))));
      }

      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(8, value, "UserName");
      }
    }

    [GeneratedCode("ECO", "7.1.0.0")]
    [UmlElement("AssociationEnd", Index=9, Id="e27324da-e1fc-41dd-8ec9-3d49a7653abe")]
    [UmlMetaAttribute("association", typeof(TelmeVan.ExtendedModelLayerPackage.DiagramPlacedDiagramPlacedCommentFromCloudCommentFromCloud), Index = 1)]
    [UmlMetaAttribute("multiplicity", "1")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    public TelmeVan.DiagramPlaced DiagramPlaced
    {
      get
      {
        return ((TelmeVan.DiagramPlaced)(eco_Content.get_MemberByIndex_OfflineAware(9, typeof(TelmeVan.DiagramPlaced))));
      }

      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(9, value, "DiagramPlaced");
      }
    }

    public struct Eco_LoopbackIndices
    {
      public const int Eco_FirstMember = 2;
      public const int CommentId = 2;
      public const int ThingOnScreenId = 3;
      public const int Comment = 4;
      public const int ThingInModelId = 5;
      public const int UserId = 6;
      public const int Answer = 7;
      public const int UserName = 8;
      public const int DiagramPlaced = 9;
      public const int Eco_MemberCount = 10;
    }
  }
  #endregion
}
