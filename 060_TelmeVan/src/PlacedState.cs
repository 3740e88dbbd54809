namespace TelmeVan
{
  using Eco;
  using Eco.EcoModelPackage;
  using Eco.Extenders;
  using Eco.LinqExtenders;
  using Eco.ModelLayer;
  using Eco.ObjectImplementation;
  using Eco.ObjectRepresentation;
  using Eco.UmlCodeAttributes;
  using Eco.UmlRt;
  using ExtendedModelLayerPackage;
  using System;
  using System.CodeDom.Compiler;
  using System.Linq;

  ///<summary>
  /// This class is a skeleton and is ment to be extended by inheriting from it.
  ///If you do not want ECO to re-generate this class you have to specify it 
  ///when generating.
  ///</summary>
  [UmlElement(Id = "{680252d7-b6e3-4ecc-9bb3-cbc1675e5ae3}")]
  [UmlTaggedValue("Eco.DefaultStringRepresentation", "if self.Vertex->notEmpty then\r\n  self.Vertex.Name\r\nelse \r\n  self.LastKnownName\r\nendif")]
  [Preserve]
  [Checksum(-691347362)]
  public class PlacedState : DiagramPlaced
  {
    public override string GetModelElementIdForPlaced()
    {
      if (Vertex != null)
        return Vertex.id;
      else
        return "???";
    }

    public override PointNoUI GetXYNestingSafe()
    {
      if (this.Vertex != null && this.Vertex.Container.State != null) // state is nested
      {
        // find the absolute place
        return new PointNoUI(Vertex.Container.LastknownoffsetX + x, Vertex.Container.LastknownoffsetY + y);
      }
      return new PointNoUI(x, y);
    }

    [GeneratedCode("ECO", "7.1.0.0")]
    public PlacedState(IEcoServiceProvider serviceProvider) : base(serviceProvider)
    {
    }

    [GeneratedCode("ECO", "7.1.0.0")]
    public PlacedState(IContent content) : base(content)
    {
    }

    [GeneratedCode("ECO", "7.1.0.0")]
    public PlacedState()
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

    [UmlElement(Id = "4ff9b0a5-d81b-406e-a33b-e5c2599a772d")]
    [UmlTaggedValue("Eco.Body", "self.ClassStateDiagram")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public override AbstractDiagram GetTheAbstractDiagramForThisSubClass()
    {
      return (AbstractDiagram)AsIObject().Invoke("GetTheAbstractDiagramForThisSubClass", new object[0]);
    }

    [UmlElement("AssociationEnd", Id = "{2fd0e7c5-eac3-4126-afc9-83f9df722010}", Index = Eco_LoopbackIndices.Vertex)]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.PlacedStateVertex), Index = 1)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public Eco.ModelLayer.Vertex Vertex
    {
      get { return (Eco.ModelLayer.Vertex)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Vertex, typeof(Eco.ModelLayer.Vertex)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Vertex, value, "Vertex"); }
    }

    [UmlElement("AssociationEnd", Id = "{6d38a738-a416-4a8c-ad96-31dc84093b7e}", Index = Eco_LoopbackIndices.ClassStateDiagram)]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.ClassStateDiagramPlacedState), Index = 0)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public AttributeStateDiagram ClassStateDiagram
    {
      get { return (AttributeStateDiagram)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ClassStateDiagram, typeof(AttributeStateDiagram)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ClassStateDiagram, value, "ClassStateDiagram"); }
    }

    [UmlElement("AssociationEnd", Id = "{6e509d42-2212-4d7e-980e-08334a60a7e3}", Index = Eco_LoopbackIndices.TransitionSource)]
    [UmlMetaAttribute("aggregation", AggregationKind.Composite)]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.PlacedStateStateConnection), Index = 1)]
    [UmlMetaAttribute("multiplicity", "0..*")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public IEcoList<TransitionSource> TransitionSource
    {
      get { return (IEcoList<TransitionSource>)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.TransitionSource, typeof(IEcoList<TransitionSource>)); }
    }

    [UmlElement("AssociationEnd", Id = "{b43a7522-b090-4d21-9b42-c69541c9e287}", Index = Eco_LoopbackIndices.TransitionTarget)]
    [UmlMetaAttribute("aggregation", AggregationKind.Composite)]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.PlacedStateTransitionTarget), Index = 1)]
    [UmlMetaAttribute("multiplicity", "0..*")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public IEcoList<TransitionTarget> TransitionTarget
    {
      get { return (IEcoList<TransitionTarget>)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.TransitionTarget, typeof(IEcoList<TransitionTarget>)); }
    }

    public struct Eco_LoopbackIndices
    {
      public const int Eco_FirstMember = 13;
      public const int Vertex = 13;
      public const int ClassStateDiagram = 14;
      public const int TransitionSource = 15;
      public const int TransitionTarget = 16;
      public const int Eco_MemberCount = 17;
    }
  }
}
