namespace TelmeVan 
{
  using System;
  using Eco.ObjectRepresentation;
  using Eco.Handles;
  using System.CodeDom.Compiler;
  using Eco.ModelLayer;
  using Eco.Utils;
  using Eco.ObjectImplementation;
  using Eco.UmlCodeAttributes;

  [UmlElement(Id="88da5e9d-d612-4268-8b4d-1121fd30b322")]
  [UmlTaggedValue("Eco.IsSingleton", "True")]
  [UmlTaggedValue("persistence", "transient")]
  [Preserve]
  [Checksum(1828780318)]
  public class FindInModelSingleton : Eco.ModelLayer.MdrSuper
  {
    /// <summary>
    /// Loopback Information Class FindInModelSingleton Constant Definitions
    /// </summary>
    public struct Eco_LoopbackIndices {
      public const int Eco_FirstMember = 2;
      public const int Expressions = 2;
      public const int TaggedValues = 3;
      public const int CodeComments = 4;
      public const int MaxRowsReturned = 5;
      public const int Classes = 6;
      public const int Associations = 7;
      public const int Actions = 8;
      public const int Diagrams = 9;
      public const int Members = 10;
      public const int ViewModels = 11;
      public const int SeekParam = 12;
      public const int FoundRows = 13;
      public const int Eco_MemberCount = 14;
    }

    [GeneratedCode("ECO", "7.1.0.0")]
    public FindInModelSingleton(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) : 
        base(serviceProvider)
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
    public FindInModelSingleton(Eco.ObjectImplementation.IContent content) : 
        base(content)
    {
    }

    [GeneratedCode("ECO", "7.1.0.0")]
    public FindInModelSingleton() : 
        base()
    {
      eco_Content = new Eco.ObjectImplementation.EcoOfflineValues();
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

    [UmlElement(Id="0a6a314a-6b8d-4f71-ac04-e083dc8ccf35", Index=2)]
    [UmlMetaAttribute("initialValue", "true")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public bool Expressions
    {
      get
      {
        return ((bool)(this.eco_Content.get_MemberByIndex_OfflineAware(2, typeof(bool))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(2, value, "Expressions");
      }
    }

    [UmlElement(Id="13c3940d-b1ba-4a12-856a-27b1eb59ab50", Index=3)]
    [UmlMetaAttribute("initialValue", "true")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public bool TaggedValues
    {
      get
      {
        return ((bool)(this.eco_Content.get_MemberByIndex_OfflineAware(3, typeof(bool))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(3, value, "TaggedValues");
      }
    }

    [UmlElement(Id="26d12691-2ff2-4444-91f2-177f77eb6804", Index=4)]
    [UmlMetaAttribute("initialValue", "true")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public bool CodeComments
    {
      get
      {
        return ((bool)(this.eco_Content.get_MemberByIndex_OfflineAware(4, typeof(bool))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(4, value, "CodeComments");
      }
    }

    [UmlElement(Id="36f839d8-efe6-4a63-a946-2ce58c0ce3c2", Index=5)]
    [UmlMetaAttribute("initialValue", "200")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public int MaxRowsReturned
    {
      get
      {
        return ((int)(this.eco_Content.get_MemberByIndex_OfflineAware(5, typeof(int))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(5, value, "MaxRowsReturned");
      }
    }

    [UmlElement(Id="40b43d3a-7a92-4e73-8167-eec5fe723427", Index=6)]
    [UmlMetaAttribute("initialValue", "true")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public bool Classes
    {
      get
      {
        return ((bool)(this.eco_Content.get_MemberByIndex_OfflineAware(6, typeof(bool))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(6, value, "Classes");
      }
    }

    [UmlElement(Id="454ea48b-0b53-4e93-8483-a830e1831a96", Index=7)]
    [UmlMetaAttribute("initialValue", "true")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public bool Associations
    {
      get
      {
        return ((bool)(this.eco_Content.get_MemberByIndex_OfflineAware(7, typeof(bool))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(7, value, "Associations");
      }
    }

    [UmlElement(Id="4be9a8ba-3609-41b3-b7a9-44ced737ae38", Index=8)]
    [UmlMetaAttribute("initialValue", "true")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public bool Actions
    {
      get
      {
        return ((bool)(this.eco_Content.get_MemberByIndex_OfflineAware(8, typeof(bool))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(8, value, "Actions");
      }
    }

    [UmlElement(Id="94812c1c-4cbf-4fe4-8df6-dc717d3fa377", Index=9)]
    [UmlMetaAttribute("initialValue", "true")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public bool Diagrams
    {
      get
      {
        return ((bool)(this.eco_Content.get_MemberByIndex_OfflineAware(9, typeof(bool))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(9, value, "Diagrams");
      }
    }

    [UmlElement(Id="c324c1b6-313e-47aa-8379-8810b0c4dbd0", Index=10)]
    [UmlMetaAttribute("initialValue", "true")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public bool Members
    {
      get
      {
        return ((bool)(this.eco_Content.get_MemberByIndex_OfflineAware(10, typeof(bool))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(10, value, "Members");
      }
    }

    [UmlElement(Id="e227bd95-71c1-4736-967e-37dac574a72e", Index=11)]
    [UmlMetaAttribute("initialValue", "true")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public bool ViewModels
    {
      get
      {
        return ((bool)(this.eco_Content.get_MemberByIndex_OfflineAware(11, typeof(bool))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(11, value, "ViewModels");
      }
    }

    [UmlElement(Id="e3e36306-67bd-43e9-90b9-c16ee232912d", Index=12)]
    [UmlTaggedValue("Eco.AllowNULL", "True")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public String SeekParam
    {
      get
      {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(12, typeof(string))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(12, value, "SeekParam");
      }
    }

    [UmlElement("AssociationEnd", Id="568816e6-88ea-43c6-835b-89abff795528", Index=13)]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.FindInModelSingletonFindInModelSingletonFoundRowFoundRows), Index=1)]
    [UmlMetaAttribute("multiplicity", "0..*")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public Eco.ObjectImplementation.IEcoList<TelmeVan.FoundRow> FoundRows
    {
      get
      {
        return ((Eco.ObjectImplementation.IEcoList<TelmeVan.FoundRow>)(this.eco_Content.get_MemberByIndex_OfflineAware(13, typeof(Eco.ObjectImplementation.IEcoList<TelmeVan.FoundRow>))));
      }
    }

    [UmlElement(Id="10f13cc4-ac14-41e5-a754-1c21ce5c00da")]
    [UmlTaggedValue("Eco.Body", "if self.FoundRows->size<self.MaxRowsReturned then\r\n  let foundrow=FoundRow.Create in\r\n  (\r\n    self.FoundRows.Add(foundrow);\r\n    foundrow.Presentation:=aPresentation;\r\n    foundrow.TypeOfValue:=aTypeOfValue;\r\n    foundrow.TypeOfFilter:=aTypeOfFilter;\r\n    foundrow.AbstractDiagram:=aDiag\r\n\r\n  );\r\n\r\n1\r\nelse\r\n0\r\nendif")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public void AddFoundRowDiagram(string aTypeOfFilter, string aPresentation, string aTypeOfValue, TelmeVan.AbstractDiagram aDiag)
    {
      this.AsIObject().Invoke("AddFoundRowDiagram", aTypeOfFilter, aPresentation, aTypeOfValue, aDiag);
    }

    [UmlElement(Id="b708c4aa-2a71-496b-a449-4347782697e0")]
    [UmlTaggedValue("Eco.Body", "if self.FoundRows->size<self.MaxRowsReturned then\r\n  let foundrow=FoundRow.Create in\r\n  (\r\n    self.FoundRows.Add(foundrow);\r\n    foundrow.Presentation:=aPresentation;\r\n    foundrow.TypeOfValue:=aTypeOfValue;\r\n    foundrow.TypeOfFilter:=aTypeOfFilter;\r\n    foundrow.ModelElement:=aModelElement\r\n\r\n  );\r\n\r\n1\r\nelse\r\n0\r\nendif")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public void AddFoundRow(string aTypeOfFilter, string aPresentation, string aTypeOfValue, Eco.ModelLayer.ModelElement aModelElement)
    {
      this.AsIObject().Invoke("AddFoundRow", aTypeOfFilter, aPresentation, aTypeOfValue, aModelElement);
    }
  }
}
