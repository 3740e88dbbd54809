using Eco.ModelLayer;

namespace TelmeVan
{
    using System;
    using Eco.Collections;
    using Eco.Container;
    using Eco.FieldValueConstraints;
    using Eco.Handles;
    using Eco.ObjectInterfaces;
    using Eco.ObjectRepresentation;
    using Eco.ObjectRepresentation.XmlObjectRepresentation;
    using Eco.ObjectType;
    using Eco.UmlCodeAttributes;
    using Eco.ObjectImplementation;
    using Eco.Services;
    
    
    [UmlElement(Id="c9e8da10-7b31-414a-8aab-4ecc08468d8e")]
    [Preserve()]
    [Checksum(966983560)]
    public class PlacedVAC : DiagramPlaced
    {
        public override string GetModelElementIdForPlaced()
        {
            return this.VACDefinition != null ? this.VACDefinition.id : "???";
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public PlacedVAC(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) : 
                base(serviceProvider)
        {
            try
            {
            }
            catch (System.Exception )
            {
                this.Deinitialize(serviceProvider);
                throw;
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public PlacedVAC(Eco.ObjectImplementation.IContent content) : 
                base(content)
        {
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public PlacedVAC() : 
                base()
        {
            this.eco_Content = new Eco.ObjectImplementation.EcoOfflineValues();
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public override void set_MemberByIndex(int index, object value)
        {
            base.set_MemberByIndex(index, value);
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public override object get_MemberByIndex(int index)
        {
            return base.get_MemberByIndex(index);
        }
        
        [UmlElement(Id="0c357ed4-435a-4cff-9415-c431a079bfff", Index=13)]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public double Width
        {
            get
            {
                return ((double)(this.eco_Content.get_MemberByIndex_OfflineAware(13, typeof(double))));
            }
            set
            {
                this.eco_Content.set_MemberByIndex_OfflineAware(13, ((System.Object)(value)), "Width");
            }
        }
        
        [UmlElement(Id="2f4d3983-9697-49ae-bac6-b7540430ceea")]
        [UmlTaggedValue("Eco.Body", "self.VACDiagram")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public override AbstractDiagram GetTheAbstractDiagramForThisSubClass()
        {
            object result = this.AsIObject().Invoke("GetTheAbstractDiagramForThisSubClass"
                    , new System.Object[] {});
            return ((Eco.ModelLayer.AbstractDiagram)(result));
        }
        
        [UmlElement(Id="899d9f3a-47e7-4e5b-acf5-c08ac3408078", Index=14)]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public double Height
        {
            get
            {
                return ((double)(this.eco_Content.get_MemberByIndex_OfflineAware(14, typeof(double))));
            }
            set
            {
                this.eco_Content.set_MemberByIndex_OfflineAware(14, ((System.Object)(value)), "Height");
            }
        }
        
        [UmlElement("AssociationEnd", Id="94e41941-0378-4c33-96f6-bbbaae2eee7f", Index=15)]
        [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.VACDefinitionVACDefinitionPlacedVACPlacedVAC), Index=0)]
        [UmlMetaAttribute("multiplicity", "0..1")]
        [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public VACDefinition VACDefinition
        {
            get
            {
                return ((TelmeVan.VACDefinition)(this.eco_Content.get_MemberByIndex_OfflineAware(15, typeof(TelmeVan.VACDefinition))));
            }
            set
            {
                this.eco_Content.set_MemberByIndex_OfflineAware(15, ((System.Object)(value)), "VACDefinition");
            }
        }
        
        [UmlElement("AssociationEnd", Id="eafab0bb-6582-4509-8cae-d7b5aa8969e5", Index=16)]
        [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.VACDiagramVACDiagramPlacedVACPlacedVACs), Index=0)]
        [UmlMetaAttribute("multiplicity", "0..1")]
        [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public VACDiagram VACDiagram
        {
            get
            {
                return ((TelmeVan.VACDiagram)(this.eco_Content.get_MemberByIndex_OfflineAware(16, typeof(TelmeVan.VACDiagram))));
            }
            set
            {
                this.eco_Content.set_MemberByIndex_OfflineAware(16, ((System.Object)(value)), "VACDiagram");
            }
        }
        
        public struct Eco_LoopbackIndices
        {
            
            public const int Eco_FirstMember = 13;
            
            public const int Width = 13;
            
            public const int Height = 14;
            
            public const int VACDefinition = 15;
            
            public const int VACDiagram = 16;
            
            public const int Eco_MemberCount = 17;
        }
    }
}
