namespace TelmeVan {
  using System;
  using Eco.ModelLayer;
  using Eco.ObjectImplementation;

  using Eco.UmlCodeAttributes;

  using System.CodeDom.Compiler;

  using State = Eco.ModelLayer.State;

  using Area = Eco.ObjectImplementation.IEcoList<Eco.ModelLayer.Attribute>;
  using MMeth = Eco.ObjectImplementation.IEcoList<Eco.ModelLayer.Method>;
  
  [UmlElementAttribute(Id = @"{680252d7-b6e3-4ecc-9bb3-cbc1675e5ae3}")]
  [UmlTaggedValueAttribute("Eco.DefaultStringRepresentation", "if self.Vertex->notEmpty then\r\n  self.Vertex.Name\r\nelse \r\n  self.LastKnownName\r\nendif")]
  [PreserveAttribute]
  [ChecksumAttribute(544227933)]
  public class PlacedState : DiagramPlaced {
    public override string GetModelElementIdForPlaced() {
      if (Vertex != null)
        return Vertex.id;
      return "???";
    }

    public override PointNoUI GetXYNestingSafe() {
      if (Vertex != null && Vertex.Container.State != null) {
        var l = (State)Vertex.Container.State;
        return new PointNoUI(Vertex.Container.LastknownoffsetX + x, Vertex.Container.LastknownoffsetY + y);
      }
      else
        return new PointNoUI(x, y);
    }
    [GeneratedCode("ECO", "7.2.0.0")]
    public PlacedState(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) : 
            base(serviceProvider) { /* will cause ECO Tool to rewrite the constructor */
      try { /* Remove this line to preserve modifications */
      }
      catch (System.Exception) {
        Deinitialize(serviceProvider);
        throw;
      }
    }

    /// <summary>
    /// Constructor used internally by ECO to create handle objects to existing wrappers in memory
    /// </summary>
    [GeneratedCode("ECO", "7.2.0.0")]
    public PlacedState(Eco.ObjectImplementation.IContent content) : 
            base(content) {
    }

    /// <summary>
    /// Constructor used internally by ECO to create offline handles
    /// </summary>
    [GeneratedCode("ECO", "7.2.0.0")]
    public PlacedState() {
      this.eco_Content = new Eco.ObjectImplementation.EcoOfflineValues();
    }

    public struct Eco_LoopbackIndices {
      public const int Eco_FirstMember = 13;
      public const int Vertex = 13;
      public const int ClassStateDiagram = 14;
      public const int TransitionSource = 15;
      public const int TransitionTarget = 16;
      public const int Eco_MemberCount = 17;
    }

    [GeneratedCode("ECO", "7.2.0.0")]
    public override void set_MemberByIndex(int index, object value) {
      base.set_MemberByIndex(index, value);
    }

    [GeneratedCode("ECO", "7.2.0.0")]
    public override object get_MemberByIndex(int index) {
      return base.get_MemberByIndex(index);
    }

    [UmlElementAttribute(Id = @"4ff9b0a5-d81b-406e-a33b-e5c2599a772d")]
    [UmlTaggedValueAttribute("Eco.Body", "self.ClassStateDiagram")]
    [GeneratedCode("ECO", "7.2.0.0")]
    public override AbstractDiagram GetTheAbstractDiagramForThisSubClass() {
      object res = this.AsIObject().Invoke("GetTheAbstractDiagramForThisSubClass", new object[0]);
      return (AbstractDiagram)res;
    }

    [UmlElementAttribute("AssociationEnd", Id = @"{2fd0e7c5-eac3-4126-afc9-83f9df722010}", Index = 13)]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.PlacedStateVertex), Index = 1)]
    [UmlMetaAttribute("multiplicity", @"0..1")]
    [UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.2.0.0")]
    public Vertex Vertex {
      get {
        return ((Vertex)(this.eco_Content.get_MemberByIndex_OfflineAware(13, typeof(Vertex))));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(13, value, "Vertex");
      }
    }

    [UmlElementAttribute("AssociationEnd", Id = @"{6d38a738-a416-4a8c-ad96-31dc84093b7e}", Index = 14)]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.ClassStateDiagramPlacedState), Index = 0)]
    [UmlMetaAttribute("multiplicity", @"0..1")]
    [UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.2.0.0")]
    public AttributeStateDiagram ClassStateDiagram {
      get {
        return ((AttributeStateDiagram)(this.eco_Content.get_MemberByIndex_OfflineAware(14, typeof(AttributeStateDiagram))));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(14, value, "ClassStateDiagram");
      }
    }

    [UmlElementAttribute("AssociationEnd", Id = @"{6e509d42-2212-4d7e-980e-08334a60a7e3}", Index = 15)]
    [UmlMetaAttribute("aggregation", global::Eco.UmlRt.AggregationKind.Composite)]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.PlacedStateStateConnection), Index = 1)]
    [UmlMetaAttribute("multiplicity", @"0..*")]
    [UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.2.0.0")]
    public IEcoList<TransitionSource> TransitionSource {
      get {
        return ((IEcoList<TransitionSource>)(this.eco_Content.get_MemberByIndex_OfflineAware(15, typeof(IEcoList<TransitionSource>))));
      }
    }

    [UmlElementAttribute("AssociationEnd", Id = @"{b43a7522-b090-4d21-9b42-c69541c9e287}", Index = 16)]
    [UmlMetaAttribute("aggregation", global::Eco.UmlRt.AggregationKind.Composite)]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.PlacedStateTransitionTarget), Index = 1)]
    [UmlMetaAttribute("multiplicity", @"0..*")]
    [UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.2.0.0")]
    public IEcoList<TransitionTarget> TransitionTarget {
      get {
        return ((IEcoList<TransitionTarget>)(this.eco_Content.get_MemberByIndex_OfflineAware(16, typeof(IEcoList<TransitionTarget>))));
      }
    }
  }
}
