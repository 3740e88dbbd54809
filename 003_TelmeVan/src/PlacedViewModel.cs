namespace TelmeVan
{
  using Eco;
  using Eco.ObjectImplementation;
  using Eco.ObjectRepresentation;
  using System.CodeDom.Compiler;
  using Eco.UmlCodeAttributes;

  [Eco.UmlCodeAttributes.PreserveAttribute()]
  [Eco.UmlCodeAttributes.ChecksumAttribute(-1990892914)]
  [Eco.UmlCodeAttributes.UmlElementAttribute(Id = "8ca402d2-b37d-4fa5-aeba-7f17869e2f34")]
  public class PlacedViewModel : DiagramPlaced
  {

    [Eco.UmlCodeAttributes.UmlElementAttribute(Id = "3fb5dadc-c1c2-43b8-8e59-fd44199df300", Index = 13)]
    [GeneratedCode("ECO", "7.2.0.0")]
    public double Height
    {
      get
      {
        return ((double)(eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Height, typeof(double))));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Height, value, "Height");
      }
    }

    [Eco.UmlCodeAttributes.UmlElementAttribute(Id = "bec4b263-d86c-4ad7-a817-0c66e3dd2b14", Index = 14)]
    [GeneratedCode("ECO", "7.2.0.0")]
    public double Width
    {
      get
      {
        return ((double)(eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Width, typeof(double))));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Width, value, "Width");
      }
    }

    [Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id = "d2602a2a-4465-4c79-a3c4-32dc4a7facdc", Index = 15)]
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(global::TelmeVan.ExtendedModelLayerPackage.AbstractDiagramAbstractDiagramPlacedViewModelPlacedViewModels), Index = 0)]
    [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..1")]
    [GeneratedCode("ECO", "7.2.0.0")]
    public AbstractDiagram AbstractDiagram
    {
      get
      {
        return ((AbstractDiagram)(eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.AbstractDiagram, typeof(AbstractDiagram))));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.AbstractDiagram, value, "AbstractDiagram");
      }
    }

    [Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id = "f95d8cd5-22cc-49b7-881f-344e4732e202", Index = 16)]
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(global::TelmeVan.ExtendedModelLayerPackage.SpanSpanPlacedViewModelPlacedViewModel), Index = 1)]
    [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "1")]
    [GeneratedCode("ECO", "7.2.0.0")]
    public Span Span
    {
      get
      {
        return ((Span)(eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Span, typeof(Span))));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Span, value, "Span");
      }
    }

    public override string GetModelElementIdForPlaced()
    {
      if (this.Span != null)
      {
        return this.Span.id;
      }

      return this.id;
    }

    [Eco.UmlCodeAttributes.UmlElementAttribute(Id = "a29a9331-43db-4188-b4c2-c08420424320")]
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.Body", "self.AbstractDiagram")]
    [GeneratedCode("ECO", "7.2.0.0")]
    public override AbstractDiagram GetTheAbstractDiagramForThisSubClass()
    {
      object callResult = AsIObject().Invoke("GetTheAbstractDiagramForThisSubClass", new object[] { });
      return ((AbstractDiagram)(callResult));
    }

    #region Eco

    [GeneratedCode("ECO", "7.2.0.0")]
    public PlacedViewModel(IEcoServiceProvider serviceProvider) :
        base(serviceProvider)
    {
      try
      {
      }
      catch (System.Exception)
      {
        Deinitialize(serviceProvider);
        throw;
      }
    }

    [GeneratedCode("ECO", "7.2.0.0")]
    public PlacedViewModel(IContent content) :
        base(content)
    {
    }

    [GeneratedCode("ECO", "7.2.0.0")]
    public PlacedViewModel()
    {
      this.eco_Content = new EcoOfflineValues();
    }

    public struct Eco_LoopbackIndices
    {
      public const int Eco_FirstMember = 13;

      public const int Height = 13;

      public const int Width = 14;

      public const int AbstractDiagram = 15;

      public const int Span = 16;

      public const int Eco_MemberCount = 17;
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
    #endregion
  }
}
