using System;
using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;
using Eco.ExceptionHandling;
using Eco.LinqExtender;
using Eco.UmlCodeAttributes;

namespace TelmeVan
{
  [global::Eco.UmlCodeAttributes.UmlElement(Id = "3a48dd9d-acc8-4748-8d81-1ccfdfb614f0")]
  [global::Eco.UmlCodeAttributes.PreserveAttribute]
  [global::Eco.UmlCodeAttributes.ChecksumAttribute(286029174)]
  public class SplitterPosition : global::Eco.ModelLayer.MdrSuper
  {
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public SplitterPosition(global::Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) : base (serviceProvider)
    {
      try
      {
      }
      catch (global::System.Exception)
      {
        this.Deinitialize(serviceProvider);
        throw;
      }
    }

    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public SplitterPosition(global::Eco.ObjectImplementation.IContent content) : base(content)
    {
    }

    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public SplitterPosition() : base()
    {
      eco_Content = new global::Eco.ObjectImplementation.EcoOfflineValues();
    }

    public struct Eco_LoopbackIndices
    {
      public const int Eco_FirstMember = 2;
      public const int Pos = 2;
      public const int Span = 3;
      public const int Span2 = 4;
      public const int Eco_MemberCount = 5;
    }

    [UmlElement(Id = "3b1f980d-5c1d-41b9-ae69-f5cb4c3f4ea3", Index = 2)]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public int Pos
    {
      get
      {
        return ((int)(eco_Content.get_MemberByIndex_OfflineAware(2, typeof(int))));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(2, ((object)(value)), "Pos");
      }
    }

    [UmlElement("AssociationEnd", Id = "38c2d587-826d-4bb5-b57d-d48b288f0f22", Index = 3)]
    [UmlMetaAttribute("association", typeof(global::ExtendedModelLayerPackage.SplitterPositionColumnSplitterPositionSpanSpan), Index=0)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public Span Span
    {
      get
      {
        return ((Span)(eco_Content.get_MemberByIndex_OfflineAware(3, typeof(Span))));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(3, ((object)(value)), "Span");
      }
    }

    [UmlElement("AssociationEnd", Id = "9220c679-fba8-4547-beb1-a4a6686ea021", Index = 4)]
    [UmlMetaAttribute("association", typeof(global::ExtendedModelLayerPackage.SplitterPositionRowSplitterPositionSpanSpan2), Index=0)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public Span Span2
    {
      get
      {
        return ((Span)(eco_Content.get_MemberByIndex_OfflineAware(4, typeof(Span))));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(4, ((object)(value)), "Span2");
      }
    }

    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public override void set_MemberByIndex(int index, object value)
    {
      base.set_MemberByIndex(index, value);
    }

    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public override object get_MemberByIndex(int index)
    {
      return base.get_MemberByIndex(index);
    }
  }
}
