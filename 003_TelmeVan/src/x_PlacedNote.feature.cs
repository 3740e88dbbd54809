namespace TelmeVan
{
using System;
using System.CodeDom.Compiler;
using Eco.Handles;
using Eco.ObjectRepresentation;
using Eco.ObjectImplementation;
using Eco.ModelLayer;
using Eco.UmlCodeAttributes;


  [UmlElement(Id="97844590-ea4d-4a4f-8e59-133247d1fe66")]
  [Checksum(-1244944071)]
  [Preserve]
  public class PlacedNote : DiagramPlaced
  {
    
    public override string GetModelElementIdForPlaced()
    {
      return this.id;
    }

    [GeneratedCode("ECO", "7.2.0.0")]
    public PlacedNote(IEcoServiceProvider serviceProvider) : base(serviceProvider)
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
    [GeneratedCode("ECO", "7.2.0.0")]
    public PlacedNote(IContent content) : base(content)
    {
    }


    [GeneratedCode("ECO", "7.2.0.0")]
    public PlacedNote() 
    {
      this.eco_Content = new EcoOfflineValues();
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

    #region Properties
    public struct Eco_LoopbackIndices
    {
      public const int Eco_FirstMember = NoteContent;
      public const int NoteContent = 13;
      public const int Width = 14;
      public const int Height = 15;
      public const int ShowDocumentationForModelElement = 16;
      public const int AbstractDiagram = 17;
      public const int Eco_MemberCount = 18;
    }

    #region NoteContent
    [UmlElement(Index = 13, Id = "6f64b0d6-627c-4bf5-8f79-b6dbb11a2549")]
    [GeneratedCode("ECO", "7.2.0.0")]
    public string NoteContent {
      get {
        return (string)(this.eco_Content.get_MemberByIndex_OfflineAware(13, typeof(string)));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(13, value, "NoteContent");
      }
    }
    #endregion



    #region Width
    [UmlElement(Index = 14, Id = "bc4442b4-26a0-4894-bddc-8f843458a7bd")]
    [GeneratedCode("ECO", "7.2.0.0")]
    public double Width {
      get {
        return (double)(this.eco_Content.get_MemberByIndex_OfflineAware(14, typeof(double)));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(14, value, "Width");
      }
    }
    #endregion



    #region Height
    [UmlElement(Index = 15, Id = "d08712be-df84-48c9-b5a3-addae2d451e9")]
    [GeneratedCode("ECO", "7.2.0.0")]
    public double Height {
      get {
        return (double)(this.eco_Content.get_MemberByIndex_OfflineAware(15, typeof(double)));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(15, value, "Height");
      }
    }
    #endregion


    #region ShowDocumentationForModelElement
    [UmlElement("AssociationEnd", Index = 16, Id = "3d327b8a-3204-4631-be8e-f0710853d1f8")]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.PlacedNotePlacedNoteShowDocumentationForModelElementModelElementShowDocumentationForModelElement), Index = 0)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.2.0.0")]
    public ModelElement ShowDocumentationForModelElement {
      get {
        return (ModelElement)(this.eco_Content.get_MemberByIndex_OfflineAware(16, typeof(ModelElement)));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(16, value, "ShowDocumentationForModelElement");
      }
    }
    #endregion



    #region AbstractDiagram
    [UmlElement("AssociationEnd", Index = 17, Id = "69f4916d-8b7b-4167-93f8-adaaf4b6f5b6")]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.PlacedNotePlacedNoteAbstractDiagramAbstractDiagram), Index = 0)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.2.0.0")]
    public AbstractDiagram AbstractDiagram {
      get {
        return (AbstractDiagram)(this.eco_Content.get_MemberByIndex_OfflineAware(17, typeof(AbstractDiagram)));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(17, value, "AbstractDiagram");
      }
    }
    #endregion
    [UmlElement(Id = "3d3f11d4-ac57-4768-b879-57b0a6b72f26")]
    [UmlTaggedValue("Eco.Body", "self.AbstractDiagram")]
    [GeneratedCode("ECO", "7.2.0.0")]
    public override AbstractDiagram GetTheAbstractDiagramForThisSubClass()
    {
      object result = this.AsIObject().Invoke("GetTheAbstractDiagramForThisSubClass");
      return (AbstractDiagram)result;
    }
    #endregion

  }
}
