using System;
using System.CodeDom.Compiler;
using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;
using Eco.UmlCodeAttributes;

namespace TelmeVan
{
  [UmlElement(Id = "25e05e09-1351-44c0-917e-5067de0f5697")]
  [UmlTaggedValue("Eco.DefaultStringRepresentation", "if self.associationEnd->notEmpty then\r\n  self.AssociationEnd.EffectiveName\r\nelse \r\n  self.LastKnownAssociationEndName\r\nendif")]
  [UmlTaggedValue("Eco.DefaultColor", "-922748211")]
  [Preserve]
  [Checksum(1200535337)]
  public class AssociationEndConnection : RootedPoint
  {
    [GeneratedCode("ECO", "7.1.0.0")]
    public AssociationEndConnection(IEcoServiceProvider serviceProvider) : base(serviceProvider)
    {
      try
      {
      }
      catch (Exception)
      {
        Deinitialize(serviceProvider);
        throw;
      }
    }

    [GeneratedCode("ECO", "7.1.0.0")]
    public AssociationEndConnection(IContent content) : base(content)
    {
    }

    [GeneratedCode("ECO", "7.1.0.0")]
    public AssociationEndConnection()
    {
      eco_Content = new EcoOfflineValues();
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

    [UmlElement(Id = "0280eefa-3b41-496d-acb8-0f847f8503ca", Index = 13)]
    [UmlTaggedValue("ModelLayer.DefaultValue", "")]
    [UmlTaggedValue("CheckIdNameConflict", "false")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public string AssociationEndId
    {
      get { return (string)eco_Content.get_MemberByIndex_OfflineAware(13, typeof(string)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(13, value, "AssociationEndId"); }
    }

    [UmlElement(Id = "5006d463-eb13-4d5b-8e62-197c9a45b10e", Index = 14)]
    [UmlTaggedValue("ModelLayer.DefaultValue", "")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public string LastKnownAssociationEndName
    {
      get { return (string)eco_Content.get_MemberByIndex_OfflineAware(14, typeof(string)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(14, value, "LastKnownAssociationEndName"); }
    }

    [UmlElement("AssociationEnd", Id = "{0f75df99-11da-4e66-a968-06d9cca92dd0}", Index = 15)]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.AssociationEndAssociationEndConnection), Index = 0)]
    [UmlMetaAttribute("multiplicity", "1")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public Eco.ModelLayer.AssociationEnd AssociationEnd
    {
      get { return (Eco.ModelLayer.AssociationEnd)eco_Content.get_MemberByIndex_OfflineAware(15, typeof(Eco.ModelLayer.AssociationEnd)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(15, value, "AssociationEnd"); }
    }

    [UmlElement("AssociationEnd", Id = "{14f2aa44-1dd3-4563-8ac4-29a837e2dc74}", Index = 16)]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.AssociationConnectionAssociationEndConnection), Index = 0)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    [UmlTaggedValue("Eco.Embed", "False")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public LinkClassConnectViaPoint AssociationConnection
    {
      get { return (LinkClassConnectViaPoint)eco_Content.get_MemberByIndex_OfflineAware(16, typeof(LinkClassConnectViaPoint)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(16, value, "AssociationConnection"); }
    }

    [UmlElement("AssociationEnd", Id = "b5576d9e-462c-4a3f-9421-361d5bd2774e", Index = 17)]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.PlacedClassPlacedClassAssociationEndConnectionAssociationEndConnection), Index = 1)]
    [UmlMetaAttribute("multiplicity", "1")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public PlacedClass PlacedClass
    {
      get { return (PlacedClass)eco_Content.get_MemberByIndex_OfflineAware(17, typeof(PlacedClass)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(17, value, "PlacedClass"); }
    }

    public struct Eco_LoopbackIndices
    {
      public const int Eco_FirstMember = 13;
      public const int AssociationEndId = 13;
      public const int LastKnownAssociationEndName = 14;
      public const int AssociationEnd = 15;
      public const int AssociationConnection = 16;
      public const int PlacedClass = 17;
      public const int Eco_MemberCount = 18;
    }
  }
}
