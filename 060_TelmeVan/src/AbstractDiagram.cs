using ModlrLibrary.Database;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using UmlGraphicsEditor;
using Eco.Handles;
using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;
using Eco.UmlCodeAttributes;



namespace TelmeVan
{
  [UmlElement(Id = "{699a08b9-ce37-4299-bbb6-ec45db865e3f}")]
  [UmlTaggedValue("Eco.DefaultColor", "-922748211")]
  [Preserve]
  [Checksum(324858953)]
  public class AbstractDiagram : Eco.ModelLayer.MdrSuper
  {
    public string LastKnownFileName
    { get; set; }

    public virtual string DiagramName()
    {
      return "";
    }

    public virtual void CleanUpAndRemoveNonsense()
    {
      
    }

    /// <summary>
    /// Find if nothing valid is attached at the far end of the via points of a rooted point
    /// </summary>
    /// <returns>true if nothing is attached at the other side</returns>
    protected bool TrackRootedPointAndFindIfNotAttachedAtOtherSide(RootedPoint rt)
    {
      
      if (rt == null) return false;

      else if (rt.ViaPointsStartsHere)
      {
        BaseViaPoint tmp = rt;
        while (tmp.next != null)
        {
          tmp = tmp.next;
        }
        if (tmp is RootedPoint && (tmp as RootedPoint).ResolvePlaced() != null && tmp != rt) 
        {
          return false;
        }
        else if (tmp is LinkClassConnectViaPoint && (tmp as LinkClassConnectViaPoint).AssociationEndConnection != null && (tmp as LinkClassConnectViaPoint).AssociationEndConnection.PlacedClass != null && !TrackRootedPointAndFindIfNotAttachedAtOtherSide((tmp as LinkClassConnectViaPoint).AssociationEndConnection)) return false;
        else return true;
      }
      else
      {
        BaseViaPoint tmp = rt;
        while (tmp.prev != null)
        {
          tmp = tmp.prev;
        }
        if (tmp is RootedPoint && (tmp as RootedPoint).ResolvePlaced() != null && tmp != rt) return false;
        else return true;
      }
    }

    public List<DiagramPlaced> GetAllDiagramPlaced()
    {
      List<DiagramPlaced> all = new List<DiagramPlaced>();
      all.AddRange(this.PlacedDiagrams);
      all.AddRange(this.PlacedViewModels);
      all.AddRange(this.PlacedNote);
      all.AddRange(this.GetDiagramSubClassSpecifics());
      return all;
    }

    protected virtual List<DiagramPlaced> GetDiagramSubClassSpecifics()
    {
      throw new Exception("must implement in subclass");
    }

    public override string GetSearchRepCol(int col)
    {
      switch (col)
      {
        case 1:
          return this.PresentationName;
        case 2:
          return "";
      }
      return base.GetSearchRepCol(col);
    }

    [GeneratedCode("ECO", "7.1.0.0")]
    public AbstractDiagram(IEcoServiceProvider serviceProvider) : base(serviceProvider)
    {
      try
      {
        ObjectCreated();
      }
      catch (Exception)
      {
        Deinitialize(serviceProvider);
        throw;
      }
    }

    [GeneratedCode("ECO", "7.1.0.0")]
    public AbstractDiagram(IContent content) : base(content)
    {
    }

    [GeneratedCode("ECO", "7.1.0.0")]
    public AbstractDiagram()
    {
      eco_Content = new EcoOfflineValues();
      ObjectCreated();
    }

    private void ObjectCreated()
    {
      Id = Guid.NewGuid().ToString();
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

    [UmlElement(Id = "{642f91b9-bc58-43a1-9d97-ff0ad48eabe6}", Index = 2)]
    [GeneratedCode("ECO", "7.1.0.0")]
    public int ColorOnNew
    {
      get { return (int)eco_Content.get_MemberByIndex_OfflineAware(2, typeof(int)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(2, value, "ColorOnNew"); }
    }

    [UmlElement(Id = "{b6794db8-2e1e-48a0-886b-9e16447ca7e6}", Index = 3)]
    [GeneratedCode("ECO", "7.1.0.0")]
    public string Id
    {
      get { return (string)eco_Content.get_MemberByIndex_OfflineAware(3, typeof(string)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(3, value, "Id"); }
    }

    [UmlElement(Id = "0e002f17-548a-43a8-9d27-652dfb212cd1", Index = 4)]
    [UmlMetaAttribute("initialValue", "True")]
    [UmlTaggedValue("ModelLayer.DefaultValue", "True")]
    [UmlTaggedValue("Eco.DefaultDBValue", "True")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public bool CorrectLinesOnMove
    {
      get { return (bool)eco_Content.get_MemberByIndex_OfflineAware(4, typeof(bool)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(4, value, "CorrectLinesOnMove"); }
    }

    [UmlElement(Id = "2b4bccb3-b891-49c3-a709-dfe33ca4d21a", Index = 5)]
    [GeneratedCode("ECO", "7.1.0.0")]
    public double ZoomScaleFactor
    {
      get { return (double)eco_Content.get_MemberByIndex_OfflineAware(5, typeof(double)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(5, value, "ZoomScaleFactor"); }
    }

    [UmlElement(Id = "39a3ec64-a6d4-416f-a9ee-f695b0e2c379", Index = 6)]
    [GeneratedCode("ECO", "7.1.0.0")]
    public DateTime ChangeDate
    {
      get { return (DateTime)eco_Content.get_MemberByIndex_OfflineAware(6, typeof(DateTime)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(6, value, "ChangeDate"); }
    }

    [UmlElement(Id = "4a823e78-ccb3-4175-a255-f8471f1abaaa", Index = 7)]
    [UmlMetaAttribute("initialValue", "8")]
    [UmlTaggedValue("ModelLayer.DefaultValue", "0")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public int SnapGridSize
    {
      get { return (int)eco_Content.get_MemberByIndex_OfflineAware(7, typeof(int)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(7, value, "SnapGridSize"); }
    }

    [UmlElement(Id = "537c7b93-9ceb-4823-ab1c-93211c16d0c2", Index = 8)]
    [GeneratedCode("ECO", "7.1.0.0")]
    public string Designer
    {
      get { return (string)eco_Content.get_MemberByIndex_OfflineAware(8, typeof(string)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(8, value, "Designer"); }
    }

    [UmlElement(Id = "7420351e-c225-47cb-973e-64f9ffb928f2", Index = 9)]
    [GeneratedCode("ECO", "7.1.0.0")]
    public string Comment
    {
      get { return (string)eco_Content.get_MemberByIndex_OfflineAware(9, typeof(string)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(9, value, "Comment"); }
    }

    [UmlElement(Id = "f0c6d2e1-4b2a-4458-968c-cce4f2a2b502", Index = 10)]
    [UmlTaggedValue("Eco.DerivationOCL", "Id.asstring")]
    [UmlTaggedValue("derived", "True")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public string PresentationName
    {
      get { return (string)eco_Content.get_MemberByIndex_OfflineAware(10, typeof(string)); }
    }

    [UmlElement("AssociationEnd", Id = "07c2f935-45b6-4833-8598-a812e8d67992", Index = 11)]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.AbstractDiagramDrawnDiagramPlacedDiagramDiagramDrawnForPlaceds), Index = 1)]
    [UmlMetaAttribute("multiplicity", "0..*")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public IEcoList<PlacedDiagram> DiagramDrawnForPlaceds
    {
      get { return (IEcoList<PlacedDiagram>)eco_Content.get_MemberByIndex_OfflineAware(11, typeof(IEcoList<PlacedDiagram>)); }
    }

    [UmlElement("AssociationEnd", Id = "70008159-d37c-4580-887a-1c6471ce0951", Index = 12)]
    [UmlMetaAttribute("aggregation", Eco.UmlRt.AggregationKind.Composite)]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.AbstractDiagramAbstractDiagramPlacedDiagramPlacedDiagrams), Index = 1)]
    [UmlMetaAttribute("multiplicity", "0..*")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public IEcoList<PlacedDiagram> PlacedDiagrams
    {
      get { return (IEcoList<PlacedDiagram>)eco_Content.get_MemberByIndex_OfflineAware(12, typeof(IEcoList<PlacedDiagram>)); }
    }

    [UmlElement("AssociationEnd", Id = "77a192de-b78d-4700-8f7f-7f7bb889b226", Index = 13)]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.AbstractDiagramDiagramsVACDefinitionVACDefinition), Index = 0)]
    [UmlMetaAttribute("multiplicity", "0..*")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public IEcoList<VACDefinition> VACDefinition
    {
      get { return (IEcoList<VACDefinition>)eco_Content.get_MemberByIndex_OfflineAware(13, typeof(IEcoList<VACDefinition>)); }
    }

    [UmlElement("AssociationEnd", Id = "808df855-c842-498c-8867-5887d291a28c", Index = 14)]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.AbstractDiagramAbstractDiagramCategoryCategory), Index = 0)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public Category Category
    {
      get { return (Category)eco_Content.get_MemberByIndex_OfflineAware(14, typeof(Category)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(14, value, "Category"); }
    }

    [UmlElement("AssociationEnd", Id = "9b8f2d28-23b8-4a59-8763-e79d8c1c41e7", Index = 15)]
    [UmlMetaAttribute("aggregation", Eco.UmlRt.AggregationKind.Composite)]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.PlacedNotePlacedNoteAbstractDiagramAbstractDiagram), Index = 1)]
    [UmlMetaAttribute("multiplicity", "0..*")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public IEcoList<PlacedNote> PlacedNote
    {
      get { return (IEcoList<PlacedNote>)eco_Content.get_MemberByIndex_OfflineAware(15, typeof(IEcoList<PlacedNote>)); }
    }

    [UmlElement("AssociationEnd", Id = "a1c8b19b-5412-4a9c-b5ba-328c0bde8d49", Index = 16)]
    [UmlMetaAttribute("aggregation", Eco.UmlRt.AggregationKind.Composite)]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.AbstractDiagramAbstractDiagramPlacedViewModelPlacedViewModels), Index = 1)]
    [UmlMetaAttribute("multiplicity", "0..*")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public IEcoList<PlacedViewModel> PlacedViewModels
    {
      get { return (IEcoList<PlacedViewModel>)eco_Content.get_MemberByIndex_OfflineAware(16, typeof(IEcoList<PlacedViewModel>)); }
    }

    public struct Eco_LoopbackIndices
    {
      public const int Eco_FirstMember = 2;
      public const int ColorOnNew = 2;
      public const int Id = 3;
      public const int CorrectLinesOnMove = 4;
      public const int ZoomScaleFactor = 5;
      public const int ChangeDate = 6;
      public const int SnapGridSize = 7;
      public const int Designer = 8;
      public const int Comment = 9;
      public const int PresentationName = 10;
      public const int DiagramDrawnForPlaceds = 11;
      public const int PlacedDiagrams = 12;
      public const int VACDefinition = 13;
      public const int Category = 14;
      public const int PlacedNote = 15;
      public const int PlacedViewModels = 16;
      public const int Eco_MemberCount = 17;
    }
  }
}
