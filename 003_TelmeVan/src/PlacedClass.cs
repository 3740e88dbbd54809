namespace TelmeVan {
  using System;
  using Eco.ModelLayer;
  using Eco.ObjectImplementation;

  using Eco.UmlCodeAttributes;
  
  using System.CodeDom.Compiler;

  using Eco.UmlRt;
  using static Eco.UmlRt.UmlTaggedValues;

  using Area = Eco.ObjectImplementation.IEcoList<Eco.ModelLayer.Attribute>;
  using MMeth = Eco.ObjectImplementation.IEcoList<Eco.ModelLayer.Method>;

  [UmlElementAttribute(Id = @"ae0514eb-3b80-4aec-8e36-5238a52300f8")]
  [UmlTaggedValueAttribute("Eco.DefaultStringRepresentation", "if self.Class->notEmpty then\r\n  self.class.Name\r\nelse \r\n  self.LastKnownName\r\nendif")]
  [UmlTaggedValueAttribute("Eco.DefaultColor", "-922748211")]
  [PreserveAttribute]
  [ChecksumAttribute(-1704917093)]
  public class PlacedClass : DiagramPlaced {
    public override int GetEffectiveColor() {
      if (Class != null && Class.GetCategory() != null) {
        var category = Class.GetCategory();
        if (category.ColorOnClasses != 0)
          return category.ColorOnClasses;
      }
      if (this.Diagram != null && Class != null) {
        if (this.Diagram.ColorOnNew == Color || Color == PlacedClass.GetDefaultColor()) {
          if (Class.GetTaggedValue(EcoTaggedValues.DefaultColor.Tag) != "") {
            int result;
            if (int.TryParse(Class.GetTaggedValue(EcoTaggedValues.DefaultColor.Tag), out result)) {
              return result;
            }
          }
        }
      }
      return Color;
    }
    public static int GetDefaultColor() {
      return 1692800256;
    }
    public override string GetModelElementIdForPlaced() {
      if (Class != null)
        return Class.id;
      return "???";
    }

    [GeneratedCode("ECO", "7.2.0.0")]
    public PlacedClass(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) :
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
    public PlacedClass(Eco.ObjectImplementation.IContent content) :
        base(content) {
    }

    /// <summary>
    /// Constructor used internally by ECO to create offline handles
    /// </summary>
    [GeneratedCode("ECO", "7.2.0.0")]
    public PlacedClass() {
      this.eco_Content = new Eco.ObjectImplementation.EcoOfflineValues();
    }

    public struct Eco_LoopbackIndices {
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

    [GeneratedCode("ECO", "7.2.0.0")]
    public override void set_MemberByIndex(int index, object value) {
      base.set_MemberByIndex(index, value);
    }

    [GeneratedCode("ECO", "7.2.0.0")]
    public override object get_MemberByIndex(int index) {
      return base.get_MemberByIndex(index);
    }

    [Eco.UmlCodeAttributes.UmlElementAttribute(Id = @"{29611ad0-95a3-4690-961f-5d27e0e421a9}", Index = 13)]
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("_ECO.initialValue", "<NULL>")]
    [GeneratedCode("ECO", "7.2.0.0")]
    public bool ShowMethods {
      get {
        return (bool)this.eco_Content.get_MemberByIndex_OfflineAware(13, typeof(bool));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(13, value, "ShowMethods");
      }
    }

    [UmlElementAttribute(Id = @"{6db38a25-5e13-4e0b-90dc-f00f613d43f5}", Index = 14)]
    [GeneratedCode("ECO", "7.2.0.0")]
    public PickedFeatureVisibilityEnum PickedFeatureVisibility {
      get {
        return (PickedFeatureVisibilityEnum)this.eco_Content.get_MemberByIndex_OfflineAware(14, typeof(PickedFeatureVisibilityEnum));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(14, value, "PickedFeatureVisibility");
      }
    }

    [UmlElementAttribute(Id = @"{f3518bc5-8fa2-4a7c-baec-25c40f05f2eb}", Index = 15)]
    [UmlTaggedValueAttribute("_ECO.initialValue", "<NULL>")]
    [GeneratedCode("ECO", "7.2.0.0")]
    public bool ShowAttributes {
      get {
        return (bool)this.eco_Content.get_MemberByIndex_OfflineAware(15, typeof(bool));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(15, value, "ShowAttributes");
      }
    }

    [UmlElementAttribute(Id = @"3f86b275-8597-4b3a-bbb6-c319b03948b5", Index = 16)]
    [UmlTaggedValueAttribute("ModelLayer.DefaultValue", "")]
    [UmlTaggedValueAttribute("CheckIdNameConflict", "false")]
    [GeneratedCode("ECO", "7.2.0.0")]
    public string ClassId {
      get {
        return (string)this.eco_Content.get_MemberByIndex_OfflineAware(16, typeof(string));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(16, value, "ClassId");
      }
    }

    [UmlElementAttribute(Id = @"f266bb7a-21b6-4d1e-ba7a-06c1faebd570")]
    [UmlTaggedValueAttribute("Eco.Body", "self.Diagram")]
    [GeneratedCode("ECO", "7.2.0.0")]
    public override AbstractDiagram GetTheAbstractDiagramForThisSubClass() {
      object res = this.AsIObject().Invoke("GetTheAbstractDiagramForThisSubClass", new object[0]);
      return (AbstractDiagram)res;
    }

    [UmlElementAttribute("AssociationEnd", Id = @"{42d06d35-0945-462d-8345-b1062677b87d}", Index = 17)]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.ClassPlacedClass), Index = 0)]
    [UmlMetaAttribute("multiplicity", @"1")]
    [UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.2.0.0")]
    public global::Eco.ModelLayer.Class Class {
      get {
        return (global::Eco.ModelLayer.Class)this.eco_Content.get_MemberByIndex_OfflineAware(17, typeof(global::Eco.ModelLayer.Class));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(17, value, "Class");
      }
    }

    [UmlElementAttribute("AssociationEnd", Id = @"{7f57ad50-d64d-4819-a93e-38a36537ce4b}", Index = 18)]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.PickedFeatures), Index = 1)]
    [UmlMetaAttribute("multiplicity", @"0..*")]
    [UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.2.0.0")]
    public global::Eco.ObjectImplementation.IEcoList<global::Eco.ModelLayer.BehavioralFeature> PickedBehavioralFeatures {
      get {
        return (global::Eco.ObjectImplementation.IEcoList<global::Eco.ModelLayer.BehavioralFeature>)this.eco_Content.get_MemberByIndex_OfflineAware(18, typeof(global::Eco.ObjectImplementation.IEcoList<global::Eco.ModelLayer.BehavioralFeature>));
      }
    }
    [UmlElementAttribute("AssociationEnd", Id = @"{dc649fc6-2640-43fa-952c-01a1ea1e74a7}", Index = 19)]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.PlacedClassStructuralFeature), Index = 1)]
    [UmlMetaAttribute("multiplicity", @"0..*")]
    [UmlTaggedValueAttribute("Eco.Ordered", "True")]
    [UmlTaggedValueAttribute("Eco.Ordered", "True")]
    [UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.2.0.0")]
    public global::Eco.ObjectImplementation.IEcoList<global::Eco.ModelLayer.StructuralFeature> PickedStructuralFeatures {
      get {
        return (global::Eco.ObjectImplementation.IEcoList<global::Eco.ModelLayer.StructuralFeature>)this.eco_Content.get_MemberByIndex_OfflineAware(19, typeof(global::Eco.ObjectImplementation.IEcoList<global::Eco.ModelLayer.StructuralFeature>));
      }
    }

    [UmlElementAttribute("AssociationEnd", Id = @"402a4e0a-4830-4c25-9785-12a6cc13b8f7", Index = 20)]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.AttributeFilteredSortedAttributesPlacedClassPlacedClass3), Index = 1)]
    [UmlMetaAttribute("multiplicity", @"0..*")]
    [UmlTaggedValueAttribute("Eco.DerivationOCL", "if self.PickedFeatureVisibility=#ShowAll then\r\n   self.Class.Feature.FilterOnType(Attribute)->orderby(name)\r\nelse\r\n  if self.PickedFeatureVisibility=#HideOnlyPicked then\r\n      self.Class.Feature.FilterOnType(Attribute)->difference(self.PickedStructuralFeatures)->orderby(name)  \r\n  else\r\n    if self.PickedFeatureVisibility=#ShowOnlyPicked then\r\n      self.PickedStructuralFeatures.FilterOnType(Attribute)->orderby(name)  \r\n    else\r\n      -- #HideAll\r\n      self.Class.Feature.FilterOnType(Attribute)->select(false)\r\n    endif\r\n  endif\r\nendif")]
    [GeneratedCode("ECO", "7.2.0.0")]
    public global::Eco.ObjectImplementation.IEcoList<global::Eco.ModelLayer.Attribute> FilteredSortedAttributes {
      get {
        return (global::Eco.ObjectImplementation.IEcoList<global::Eco.ModelLayer.Attribute>)this.eco_Content.get_MemberByIndex_OfflineAware(20, typeof(global::Eco.ObjectImplementation.IEcoList<global::Eco.ModelLayer.Attribute>));
      }
    }

    [UmlElementAttribute("AssociationEnd", Id = @"50ec97c8-35e6-4922-88d5-0b346134dbe8", Index = 21)]
    [UmlMetaAttribute("aggregation", global::Eco.UmlRt.AggregationKind.Composite)]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.PlacedClassPlacedClassGeneralizationConnectionGeneralizationConnection), Index = 0)]
    [UmlMetaAttribute("multiplicity", @"0..*")]
    [UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.2.0.0")]
    public global::Eco.ObjectImplementation.IEcoList<global::TelmeVan.GeneralizationConnection> GeneralizationConnection {
      get {
        return (global::Eco.ObjectImplementation.IEcoList<global::TelmeVan.GeneralizationConnection>)this.eco_Content.get_MemberByIndex_OfflineAware(21, typeof(global::Eco.ObjectImplementation.IEcoList<global::TelmeVan.GeneralizationConnection>));
      }
    }

    [UmlElementAttribute("AssociationEnd", Id = @"5bbf8dc0-3f0c-4276-a23b-8c11c1e6e327", Index = 22)]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.PlacedClassPlacedClass2MethodFilteredSortedMethods), Index = 1)]
    [UmlMetaAttribute("multiplicity", @"0..*")]
    [UmlTaggedValueAttribute("Eco.DerivationOCL", "if self.PickedFeatureVisibility=#ShowAll then\r\n   self.Class.Feature.FilterOnType(Method)->orderby(name)\r\nelse\r\n  if self.PickedFeatureVisibility=#HideOnlyPicked then\r\n      self.Class.Feature.FilterOnType(Method)->difference(self.PickedBehavioralFeatures)->orderby(name)  \r\n  else\r\n    if self.PickedFeatureVisibility=#ShowOnlyPicked then\r\n      self.PickedBehavioralFeatures.FilterOnType(Method)->orderby(name)  \r\n    else\r\n      -- #HideAll\r\n      self.Class.Feature.FilterOnType(Method)->select(false)\r\n    endif\r\n  endif\r\nendif")]
    [GeneratedCode("ECO", "7.2.0.0")]
    public global::Eco.ObjectImplementation.IEcoList<global::Eco.ModelLayer.Method> FilteredSortedMethods {
      get {
        return (global::Eco.ObjectImplementation.IEcoList<global::Eco.ModelLayer.Method>)this.eco_Content.get_MemberByIndex_OfflineAware(22, typeof(global::Eco.ObjectImplementation.IEcoList<global::Eco.ModelLayer.Method>));
      }
    }

    [UmlElementAttribute("AssociationEnd", Id = @"61e38f4a-9db0-4ede-bc54-5cfb746d8516", Index = 23)]
    [UmlMetaAttribute("aggregation", global::Eco.UmlRt.AggregationKind.Composite)]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.PlacedClassPlacedClassAssociationEndConnectionAssociationEndConnection), Index = 0)]
    [UmlMetaAttribute("multiplicity", @"0..*")]
    [UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.2.0.0")]
    public global::Eco.ObjectImplementation.IEcoList<global::TelmeVan.AssociationEndConnection> AssociationEndConnection {
      get {
        return (global::Eco.ObjectImplementation.IEcoList<global::TelmeVan.AssociationEndConnection>)this.eco_Content.get_MemberByIndex_OfflineAware(23, typeof(global::Eco.ObjectImplementation.IEcoList<global::TelmeVan.AssociationEndConnection>));
      }
    }

    [UmlElementAttribute("AssociationEnd", Id = @"781729e0-0ed7-43b0-9528-784a84fc125e", Index = 24)]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.PlacedClassPlacedClass2StructuralFeatureStructuralFeaturesEffective), Index = 1)]
    [UmlMetaAttribute("multiplicity", @"0..*")]
    [UmlTaggedValueAttribute("Eco.DerivationOCL", "if (self.PickedFeatureVisibility=#ShowAll)  and (self.ShowAttributes) then\r\n    self.Class.feature.filterontype(Attribute)->orderby(name)\r\nelse\r\n  if (self.PickedFeatureVisibility=#HideAll) or (not self.ShowAttributes) then\r\n   self.PickedStructuralFeatures->select(false)\r\n  else\r\n    if self.PickedFeatureVisibility=#HideOnlyPicked then\r\n      self.Class.Feature->filterontype(StructuralFeature)->difference(self.PickedStructuralFeatures)->orderby(name)\r\n    else\r\n     self.PickedStructuralFeatures->orderby(name) -- must be ShowOnlyPicked\r\n    endif\r\n  endif\r\nendif")]
    [GeneratedCode("ECO", "7.2.0.0")]
    public global::Eco.ObjectImplementation.IEcoList<global::Eco.ModelLayer.StructuralFeature> StructuralFeaturesEffective {
      get {
        return (global::Eco.ObjectImplementation.IEcoList<global::Eco.ModelLayer.StructuralFeature>)this.eco_Content.get_MemberByIndex_OfflineAware(24, typeof(global::Eco.ObjectImplementation.IEcoList<global::Eco.ModelLayer.StructuralFeature>));
      }
    }

    [UmlElementAttribute("AssociationEnd", Id = @"864558a6-bd23-4729-9615-f09b1cdd3b3b", Index = 25)]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.PlacedClassPlacedClassDiagramDiagram), Index = 0)]
    [UmlMetaAttribute("multiplicity", @"1")]
    [UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.2.0.0")]
    public global::TelmeVan.Diagram Diagram {
      get {
        return (global::TelmeVan.Diagram)this.eco_Content.get_MemberByIndex_OfflineAware(25, typeof(global::TelmeVan.Diagram));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(25, value, "Diagram");
      }
    }

    [UmlElementAttribute("AssociationEnd", Id = @"ebdfb164-f065-4b4c-9a34-616bbcbc980b", Index = 26)]
    [UmlMetaAttribute("aggregation", global::Eco.UmlRt.AggregationKind.Composite)]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.PlacedClassPlacedClassAssociationConnectionAssociationConnection), Index = 0)]
    [UmlMetaAttribute("multiplicity", @"0..1")]
    [UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.2.0.0")]
    public global::TelmeVan.AssociationConnection AssociationConnection {
      get {
        return (global::TelmeVan.AssociationConnection)this.eco_Content.get_MemberByIndex_OfflineAware(26, typeof(global::TelmeVan.AssociationConnection));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(26, value, "AssociationConnection");
      }
    }

    [UmlElementAttribute("AssociationEnd", Id = @"ff4c44f1-8326-413d-9703-238b52c614e3", Index = 27)]
    [UmlMetaAttribute("aggregation", global::Eco.UmlRt.AggregationKind.Composite)]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.PlacedClassPlacedClassSpecializationConnectionSpecializationConnection), Index = 0)]
    [UmlMetaAttribute("multiplicity", @"0..*")]
    [UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.2.0.0")]
    public global::Eco.ObjectImplementation.IEcoList<global::TelmeVan.SpecializationConnection> SpecializationConnection {
      get {
        return (global::Eco.ObjectImplementation.IEcoList<global::TelmeVan.SpecializationConnection>)this.eco_Content.get_MemberByIndex_OfflineAware(27, typeof(global::Eco.ObjectImplementation.IEcoList<global::TelmeVan.SpecializationConnection>));
      }
    }
  }
}
