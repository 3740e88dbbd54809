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
  [UmlElement(Id = "ae0514eb-3b80-4aec-8e36-5238a52300f8")]
  [UmlTaggedValue("Eco.DefaultStringRepresentation", "if self.Class->notEmpty then\r\n  self.class.Name\r\nelse \r\n  self.LastKnownName\r\nendif")]
  [UmlTaggedValue("Eco.DefaultColor", "-922748211")]
  [Preserve]
  [Checksum(-1361085662)]
  public class PlacedClass : DiagramPlaced
  {
    public override int GetEffectiveColor()
    {
      if (Class != null)
        if (Class.GetCategory() != null)
        {
          Category myCategory = Class.GetCategory();
          if (myCategory.ColorOnClasses != 0)
            return myCategory.ColorOnClasses;
        }

      if ((Diagram != null) && (Class != null))
        if ((Diagram.ColorOnNew == this.Color) || (this.Color == GetDefaultColor()))
          if (Class.GetTaggedValue(EcoTaggedValues.DefaultColor.Tag) != "")
          {
            int DefaultColor;

            if (Int32.TryParse(Class.GetTaggedValue(EcoTaggedValues.DefaultColor.Tag), out DefaultColor))
              return DefaultColor;
          }

      return this.Color;
    }

    public static int GetDefaultColor()
    {
      return 1692800256;
    }

    public override string GetModelElementIdForPlaced()
    {
      if (Class != null)
        return Class.id;
      else
        return "???";
    }

    [GeneratedCode("ECO", "7.1.0.0")]
    public PlacedClass(IEcoServiceProvider serviceProvider) : base(serviceProvider)
    {
    }

    [GeneratedCode("ECO", "7.1.0.0")]
    public PlacedClass(IContent content) : base(content)
    {
    }

    [GeneratedCode("ECO", "7.1.0.0")]
    public PlacedClass()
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

    [UmlElement(Id = "{29611ad0-95a3-4690-961f-5d27e0e421a9}", Index = Eco_LoopbackIndices.ShowMethods)]
    [UmlTaggedValue("_ECO.initialValue", "<NULL>")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public bool ShowMethods
    {
      get { return (bool)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ShowMethods, typeof(bool)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ShowMethods, value, "ShowMethods"); }
    }

    [UmlElement(Id = "{6db38a25-5e13-4e0b-90dc-f00f613d43f5}", Index = Eco_LoopbackIndices.PickedFeatureVisibility)]
    [GeneratedCode("ECO", "7.1.0.0")]
    public PickedFeatureVisibilityEnum PickedFeatureVisibility
    {
      get { return (PickedFeatureVisibilityEnum)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.PickedFeatureVisibility, typeof(PickedFeatureVisibilityEnum)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.PickedFeatureVisibility, value, "PickedFeatureVisibility"); }
    }

    [UmlElement(Id = "{f3518bc5-8fa2-4a7c-baec-25c40f05f2eb}", Index = Eco_LoopbackIndices.ShowAttributes)]
    [UmlTaggedValue("_ECO.initialValue", "<NULL>")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public bool ShowAttributes
    {
      get { return (bool)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ShowAttributes, typeof(bool)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ShowAttributes, value, "ShowAttributes"); }
    }

    [UmlElement(Id = "3f86b275-8597-4b3a-bbb6-c319b03948b5", Index = Eco_LoopbackIndices.ClassId)]
    [UmlTaggedValue("ModelLayer.DefaultValue", "")]
    [UmlTaggedValue("CheckIdNameConflict", "false")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public string ClassId
    {
      get { return (string)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ClassId, typeof(string)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ClassId, value, "ClassId"); }
    }

    [UmlElement(Id = "f266bb7a-21b6-4d1e-ba7a-06c1faebd570")]
    [UmlTaggedValue("Eco.Body", "self.Diagram")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public override AbstractDiagram GetTheAbstractDiagramForThisSubClass()
    {
      return (AbstractDiagram)AsIObject().Invoke("GetTheAbstractDiagramForThisSubClass", new object[0]);
    }

    [UmlElement("AssociationEnd", Id = "{42d06d35-0945-462d-8345-b1062677b87d}", Index = Eco_LoopbackIndices.Class)]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.ClassPlacedClass), Index = 0)]
    [UmlMetaAttribute("multiplicity", "1")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public Eco.ModelLayer.Class Class
    {
      get { return (Eco.ModelLayer.Class)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Class, typeof(Eco.ModelLayer.Class)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Class, value, "Class"); }
    }

    [UmlElement("AssociationEnd", Id = "{7f57ad50-d64d-4819-a93e-38a36537ce4b}", Index = Eco_LoopbackIndices.PickedBehavioralFeatures)]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.PickedFeatures), Index = 1)]
    [UmlMetaAttribute("multiplicity", "0..*")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public IEcoList<Eco.ModelLayer.BehavioralFeature> PickedBehavioralFeatures
    {
      get { return (IEcoList<Eco.ModelLayer.BehavioralFeature>)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.PickedBehavioralFeatures, typeof(IEcoList<Eco.ModelLayer.BehavioralFeature>)); }
    }

    [UmlElement("AssociationEnd", Id = "{dc649fc6-2640-43fa-952c-01a1ea1e74a7}", Index = Eco_LoopbackIndices.PickedStructuralFeatures)]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.PlacedClassStructuralFeature), Index = 1)]
    [UmlMetaAttribute("multiplicity", "0..*")]
    [UmlTaggedValue("Eco.Ordered", "True")]
    [UmlTaggedValue("Eco.Ordered", "True")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public IEcoList<Eco.ModelLayer.StructuralFeature> PickedStructuralFeatures
    {
      get { return (IEcoList<Eco.ModelLayer.StructuralFeature>)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.PickedStructuralFeatures, typeof(IEcoList<Eco.ModelLayer.StructuralFeature>)); }
    }

    [UmlElement("AssociationEnd", Id = "402a4e0a-4830-4c25-9785-12a6cc13b8f7", Index = Eco_LoopbackIndices.FilteredSortedAttributes)]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.AttributeFilteredSortedAttributesPlacedClassPlacedClass3), Index = 1)]
    [UmlMetaAttribute("multiplicity", "0..*")]
    [UmlTaggedValue("Eco.DerivationOCL", "if self.PickedFeatureVisibility=#ShowAll then\r\n   self.Class.Feature.FilterOnType(Attribute)->orderby(name)\r\nelse\r\n  if self.PickedFeatureVisibility=#HideOnlyPicked then\r\n      self.Class.Feature.FilterOnType(Attribute)->difference(self.PickedStructuralFeatures)->orderby(name)  \r\n  else\r\n    if self.PickedFeatureVisibility=#ShowOnlyPicked then\r\n      self.PickedStructuralFeatures.FilterOnType(Attribute)->orderby(name)  \r\n    else\r\n      -- #HideAll\r\n      self.Class.Feature.FilterOnType(Attribute)->select(false)\r\n    endif\r\n  endif\r\nendif")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public IEcoList<Eco.ModelLayer.Attribute> FilteredSortedAttributes
    {
      get { return (IEcoList<Eco.ModelLayer.Attribute>)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.FilteredSortedAttributes, typeof(IEcoList<Eco.ModelLayer.Attribute>)); }
    }

    [UmlElement("AssociationEnd", Id = "50ec97c8-35e6-4922-88d5-0b346134dbe8", Index = Eco_LoopbackIndices.GeneralizationConnection)]
    [UmlMetaAttribute("aggregation", AggregationKind.Composite)]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.PlacedClassPlacedClassGeneralizationConnectionGeneralizationConnection), Index = 0)]
    [UmlMetaAttribute("multiplicity", "0..*")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public IEcoList<GeneralizationConnection> GeneralizationConnection
    {
      get { return (IEcoList<GeneralizationConnection>)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.GeneralizationConnection, typeof(IEcoList<GeneralizationConnection>)); }
    }

    [UmlElement("AssociationEnd", Id = "5bbf8dc0-3f0c-4276-a23b-8c11c1e6e327", Index = Eco_LoopbackIndices.FilteredSortedMethods)]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.PlacedClassPlacedClass2MethodFilteredSortedMethods), Index = 1)]
    [UmlMetaAttribute("multiplicity", "0..*")]
    [UmlTaggedValue("Eco.DerivationOCL", "if self.PickedFeatureVisibility=#ShowAll then\r\n   self.Class.Feature.FilterOnType(Method)->orderby(name)\r\nelse\r\n  if self.PickedFeatureVisibility=#HideOnlyPicked then\r\n      self.Class.Feature.FilterOnType(Method)->difference(self.PickedBehavioralFeatures)->orderby(name)  \r\n  else\r\n    if self.PickedFeatureVisibility=#ShowOnlyPicked then\r\n      self.PickedBehavioralFeatures.FilterOnType(Method)->orderby(name)  \r\n    else\r\n      -- #HideAll\r\n      self.Class.Feature.FilterOnType(Method)->select(false)\r\n    endif\r\n  endif\r\nendif")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public IEcoList<Eco.ModelLayer.Method> FilteredSortedMethods
    {
      get { return (IEcoList<Eco.ModelLayer.Method>)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.FilteredSortedMethods, typeof(IEcoList<Eco.ModelLayer.Method>)); }
    }

    [UmlElement("AssociationEnd", Id = "61e38f4a-9db0-4ede-bc54-5cfb746d8516", Index = Eco_LoopbackIndices.AssociationEndConnection)]
    [UmlMetaAttribute("aggregation", AggregationKind.Composite)]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.PlacedClassPlacedClassAssociationEndConnectionAssociationEndConnection), Index = 0)]
    [UmlMetaAttribute("multiplicity", "0..*")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public IEcoList<AssociationEndConnection> AssociationEndConnection
    {
      get { return (IEcoList<AssociationEndConnection>)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.AssociationEndConnection, typeof(IEcoList<AssociationEndConnection>)); }
    }

    [UmlElement("AssociationEnd", Id = "781729e0-0ed7-43b0-9528-784a84fc125e", Index = Eco_LoopbackIndices.StructuralFeaturesEffective)]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.PlacedClassPlacedClass2StructuralFeatureStructuralFeaturesEffective), Index = 1)]
    [UmlMetaAttribute("multiplicity", "0..*")]
    [UmlTaggedValue("Eco.DerivationOCL", "if (self.PickedFeatureVisibility=#ShowAll)  and (self.ShowAttributes) then\r\n    self.Class.feature.filterontype(Attribute)->orderby(name)\r\nelse\r\n  if (self.PickedFeatureVisibility=#HideAll) or (not self.ShowAttributes) then\r\n   self.PickedStructuralFeatures->select(false)\r\n  else\r\n    if self.PickedFeatureVisibility=#HideOnlyPicked then\r\n      self.Class.Feature->filterontype(StructuralFeature)->difference(self.PickedStructuralFeatures)->orderby(name)\r\n    else\r\n     self.PickedStructuralFeatures->orderby(name) -- must be ShowOnlyPicked\r\n    endif\r\n  endif\r\nendif")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public IEcoList<Eco.ModelLayer.StructuralFeature> StructuralFeaturesEffective
    {
      get { return (IEcoList<Eco.ModelLayer.StructuralFeature>)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.StructuralFeaturesEffective, typeof(IEcoList<Eco.ModelLayer.StructuralFeature>)); }
    }

    [UmlElement("AssociationEnd", Id = "864558a6-bd23-4729-9615-f09b1cdd3b3b", Index = Eco_LoopbackIndices.Diagram)]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.PlacedClassPlacedClassDiagramDiagram), Index = 0)]
    [UmlMetaAttribute("multiplicity", "1")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public Diagram Diagram
    {
      get { return (Diagram)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Diagram, typeof(Diagram)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Diagram, value, "Diagram"); }
    }

    [UmlElement("AssociationEnd", Id = "ebdfb164-f065-4b4c-9a34-616bbcbc980b", Index = Eco_LoopbackIndices.AssociationConnection)]
    [UmlMetaAttribute("aggregation", AggregationKind.Composite)]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.PlacedClassPlacedClassAssociationConnectionAssociationConnection), Index = 0)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public AssociationConnection AssociationConnection
    {
      get { return (AssociationConnection)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.AssociationConnection, typeof(AssociationConnection)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.AssociationConnection, value, "AssociationConnection"); }
    }

    [UmlElement("AssociationEnd", Id = "ff4c44f1-8326-413d-9703-238b52c614e3", Index = Eco_LoopbackIndices.SpecializationConnection)]
    [UmlMetaAttribute("aggregation", AggregationKind.Composite)]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.PlacedClassPlacedClassSpecializationConnectionSpecializationConnection), Index = 0)]
    [UmlMetaAttribute("multiplicity", "0..*")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public IEcoList<SpecializationConnection> SpecializationConnection
    {
      get { return (IEcoList<SpecializationConnection>)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.SpecializationConnection, typeof(IEcoList<SpecializationConnection>)); }
    }

    public struct Eco_LoopbackIndices
    {
      public const int Eco_FirstMember = 13;
      public const int ShowMethods = 13;
      public const int PickedFeatureVisibility = 14;
      public const int ShowAttributes = 15;
      public const int ClassId = 16;
      public const int Class = 17;
      public const int PickedBehavioralFeatures = 18;
      public const int PickedStructuralFeatures = 19;
      public const int FilteredSortedAttributes = 20;
      public const int GeneralizationConnection = 21;
      public const int FilteredSortedMethods = 22;
      public const int AssociationEndConnection = 23;
      public const int StructuralFeaturesEffective = 24;
      public const int Diagram = 25;
      public const int AssociationConnection = 26;
      public const int SpecializationConnection = 27;
      public const int Eco_MemberCount = 28;
    }
  }
}
