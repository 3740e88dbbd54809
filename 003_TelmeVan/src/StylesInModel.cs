using System;
using System.CodeDom.Compiler;
using Eco.ModelLayer;
using Eco.UmlCodeAttributes;
using Eco.ObjectRepresentation;

namespace TelmeVan
{
    [UmlElement(Id = "9ebe1ea5-47e2-46c3-b220-1ea719175af2")]
    [UmlTaggedValue("Eco.IsSingleton", "True")]
    [Preserve]
    [Checksum(10824849)]
    public class StylesInModel : StylesInModelAbstract
    {

        [GeneratedCode("ECO", "7.2.0.0")]
        public StylesInModel(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) : base(serviceProvider)
        {
        }

        [GeneratedCode("ECO", "7.2.0.0")]
        public StylesInModel(Eco.ObjectImplementation.IContent content) : base(content)
        {
        }

        [GeneratedCode("ECO", "7.2.0.0")]
        public StylesInModel()
        {
            eco_Content = new Eco.ObjectImplementation.EcoOfflineValues();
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

        [UmlElement(Id = "4acd3335-618e-4f83-ad6d-40e224a21013")]
        [UmlTaggedValue("Eco.Body", "Set{'component','componentcontent','componentlabel','gridheader','gridcell','placingcontainer','gridcellcontent'}->difference(StyleTargetType.allinstances->select(st|st.StylesInModel=self).name)\r\n->foreach(s|\r\nlet stt=StyleTargetType.Create in\r\n  (\r\n    stt.Name:=s;\r\n    stt.id:=s; -- have the id as the name - so that it stays consistent between models - important for snippets\r\n    stt.StylesInModel:=self\r\n  )\r\n);\r\nStyleTargetType.allinstances->select(stt|stt.Name<>stt.id)->foreach(stt|stt.id:=stt.name) -- clean up of old models ")]
        [GeneratedCode("ECO", "7.2.0.0")]
        public void EnsureStyleTargets()
        {
            AsIObject().Invoke("EnsureStyleTargets", new object[0]);
        }

        [UmlTaggedValue("Eco.AllowNULL", "True")]
        [UmlElement(Id = "99202b93-35de-4078-b706-3ab0b5ef9918", Index = 3)]
        [UmlTaggedValue("Eco.Length", "-1")]
        [UmlTaggedValue("Eco.PMapper", "StringAsText")]
        [GeneratedCode("ECO", "7.2.0.0")]
        public string FastTrackCSS
        {
            get { return (string)eco_Content.get_MemberByIndex_OfflineAware(3, typeof(string)); }
            set { eco_Content.set_MemberByIndex_OfflineAware(3, value, "FastTrackCSS"); }
        }

        [UmlElement("AssociationEnd", Id = "06c21900-e622-41f5-9c6f-fae02ec5a709", Index = 4)]
        [UmlMetaAttribute("aggregation", Eco.UmlRt.AggregationKind.Composite)]
        [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.StylesInModelStylesInModelStyleTargetTypeStyleTargetTypes), Index = 1)]
        [UmlMetaAttribute("multiplicity", "0..*")]
        [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
        [GeneratedCode("ECO", "7.2.0.0")]
        public Eco.ObjectImplementation.IEcoList<StyleTargetType> StyleTargetTypes
        {
            get { return (Eco.ObjectImplementation.IEcoList<StyleTargetType>)eco_Content.get_MemberByIndex_OfflineAware(4, typeof(Eco.ObjectImplementation.IEcoList<StyleTargetType>)); }
        }

        [UmlElement("AssociationEnd", Id = "53652634-4c88-47b0-a224-16444c55435c", Index = 5)]
        [UmlMetaAttribute("aggregation", Eco.UmlRt.AggregationKind.Composite)]
        [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.StyleColorPropertiesStyleColorPropertiesStylesInModelStylesInModel), Index = 1)]
        [UmlMetaAttribute("multiplicity", "0..*")]
        [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
        [GeneratedCode("ECO", "7.2.0.0")]
        public Eco.ObjectImplementation.IEcoList<StyleColorProperties> StyleColorProperties
        {
            get { return (Eco.ObjectImplementation.IEcoList<StyleColorProperties>)eco_Content.get_MemberByIndex_OfflineAware(5, typeof(Eco.ObjectImplementation.IEcoList<StyleColorProperties>)); }
        }

        [UmlElement("AssociationEnd", Id = "590e9f33-f168-4cab-9b61-b2bba7b3abb5", Index = 6)]
        [UmlMetaAttribute("aggregation", Eco.UmlRt.AggregationKind.Composite)]
        [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.StylesInModelStylesInModelStyleThemeMeasuresStyleThemeMeasures), Index = 1)]
        [UmlMetaAttribute("multiplicity", "0..*")]
        [GeneratedCode("ECO", "7.2.0.0")]
        public Eco.ObjectImplementation.IEcoList<StyleThemeMeasures> StyleThemeMeasures
        {
            get { return (Eco.ObjectImplementation.IEcoList<StyleThemeMeasures>)eco_Content.get_MemberByIndex_OfflineAware(6, typeof(Eco.ObjectImplementation.IEcoList<StyleThemeMeasures>)); }
        }

        [UmlElement("AssociationEnd", Id = "5aae99d1-f8a1-44f6-a6ff-a4f0a971d280", Index = 7)]
        [UmlMetaAttribute("aggregation", Eco.UmlRt.AggregationKind.Composite)]
        [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.StylesInModelStylesInModelStyleFontStyleFonts), Index = 1)]
        [UmlMetaAttribute("multiplicity", "0..*")]
        [GeneratedCode("ECO", "7.2.0.0")]
        public Eco.ObjectImplementation.IEcoList<StyleFont> StyleFonts
        {
            get { return (Eco.ObjectImplementation.IEcoList<StyleFont>)eco_Content.get_MemberByIndex_OfflineAware(7, typeof(Eco.ObjectImplementation.IEcoList<StyleFont>)); }
        }

        [UmlElement("AssociationEnd", Id = "6deefe67-4450-44b6-99e9-5171246beaa1", Index = 8)]
        [UmlMetaAttribute("aggregation", Eco.UmlRt.AggregationKind.Composite)]
        [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.StyleDefinitionStyleDefinitionsStylesInModelStylesInModel), Index = 1)]
        [UmlMetaAttribute("multiplicity", "0..*")]
        [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
        [GeneratedCode("ECO", "7.2.0.0")]
        public Eco.ObjectImplementation.IEcoList<StyleDefinition> StyleDefinitions
        {
            get { return (Eco.ObjectImplementation.IEcoList<StyleDefinition>)eco_Content.get_MemberByIndex_OfflineAware(8, typeof(Eco.ObjectImplementation.IEcoList<StyleDefinition>)); }
        }

        [UmlElement("AssociationEnd", Id = "c86ea985-f532-4c7c-92a6-8784fc0a42d6", Index = 9)]
        [UmlMetaAttribute("aggregation", Eco.UmlRt.AggregationKind.Composite)]
        [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.StyleFontPropertiesStyleFontPropertiesStylesInModelStylesInModel), Index = 1)]
        [UmlMetaAttribute("multiplicity", "0..*")]
        [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
        [GeneratedCode("ECO", "7.2.0.0")]
        public Eco.ObjectImplementation.IEcoList<StyleFontProperties> StyleFontProperties
        {
            get { return (Eco.ObjectImplementation.IEcoList<StyleFontProperties>)eco_Content.get_MemberByIndex_OfflineAware(9, typeof(Eco.ObjectImplementation.IEcoList<StyleFontProperties>)); }
        }

        public struct Eco_LoopbackIndices
        {
            public const int Eco_FirstMember = 3;
            public const int FastTrackCSS = 3;
            public const int StyleTargetTypes = 4;
            public const int StyleColorProperties = 5;
            public const int StyleThemeMeasures = 6;
            public const int StyleFonts = 7;
            public const int StyleDefinitions = 8;
            public const int StyleFontProperties = 9;
            public const int Eco_MemberCount = 10;
        }
    }

}
