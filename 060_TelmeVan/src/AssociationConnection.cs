using System;
using System.CodeDom.Compiler;
using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;
using Eco.UmlCodeAttributes;

namespace TelmeVan
{
  [UmlElement(Id = "00b70ca2-097a-49d9-a7aa-18494186729c")]
  [UmlTaggedValue("Eco.DefaultColor", "-922748211")]
  [Preserve]
  [Checksum(-1520590708)]
  public class AssociationConnection : RootedPoint
  {
    [GeneratedCode("ECO", "7.1.0.0")]
    public AssociationConnection(IEcoServiceProvider serviceProvider) : base(serviceProvider)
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
    public AssociationConnection(IContent content) : base(content)
    {
    }

    [GeneratedCode("ECO", "7.1.0.0")]
    public AssociationConnection()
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

    [UmlElement("AssociationEnd", Id = "{4db681a1-5ab8-4266-b516-ed3fd815ca3b}", Index = 13)]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.AssociationAssociationConnection), Index = 0)]
    [UmlMetaAttribute("multiplicity", "1")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public Eco.ModelLayer.Association Association
    {
      get { return (Eco.ModelLayer.Association)eco_Content.get_MemberByIndex_OfflineAware(13, typeof(Eco.ModelLayer.Association)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(13, value, "Association"); }
    }

    [UmlElement("AssociationEnd", Id = "d6745293-6c83-4254-98b1-e09131a30884", Index = 14)]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.PlacedClassPlacedClassAssociationConnectionAssociationConnection), Index = 1)]
    [UmlMetaAttribute("multiplicity", "1")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public PlacedClass PlacedClass
    {
      get { return (PlacedClass)eco_Content.get_MemberByIndex_OfflineAware(14, typeof(PlacedClass)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(14, value, "PlacedClass"); }
    }

    public struct Eco_LoopbackIndices
    {
      public const int Eco_FirstMember = 13;
      public const int Association = 13;
      public const int PlacedClass = 14;
      public const int Eco_MemberCount = 15;
    }
  }
}
