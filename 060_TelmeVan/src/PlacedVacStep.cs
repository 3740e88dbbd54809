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
    
    
    [UmlElement(Id="8a9004df-165b-49b0-94bf-9b24d22a4f4d")]
    [Preserve()]
    [Checksum(-2120857788)]
    public class PlacedVACStep : DiagramPlaced
    {
        public override string GetModelElementIdForPlaced()
        {
            return this.VACStep != null ? this.VACStep.id : "???";
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public PlacedVACStep(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) : 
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
        public PlacedVACStep(Eco.ObjectImplementation.IContent content) : 
                base(content)
        {
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public PlacedVACStep() : 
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
        
        [UmlElement(Id="be41355d-0752-4518-8783-9cc919f86109")]
        [UmlTaggedValue("Eco.Body", "self.VACDiagram")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public override AbstractDiagram GetTheAbstractDiagramForThisSubClass()
        {
            object result = this.AsIObject().Invoke("GetTheAbstractDiagramForThisSubClass"
                    , new System.Object[] {});
            return ((Eco.ModelLayer.AbstractDiagram)(result));
        }
        
        [UmlElement("AssociationEnd", Id="2b7d8bac-f744-4c70-9e3f-9bf82727406a", Index=13)]
        [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.PlacedVACStepPlacedVACStepVACStepVACStep), Index=0)]
        [UmlMetaAttribute("multiplicity", "0..1")]
        [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public VACStep VACStep
        {
            get
            {
                return ((VACStep)(this.eco_Content.get_MemberByIndex_OfflineAware(13, typeof(VACStep))));
            }
            set
            {
                this.eco_Content.set_MemberByIndex_OfflineAware(13, ((System.Object)(value)), "VACStep");
            }
        }

        [UmlElement("AssociationEnd", Id="81953655-d7b0-45c4-801f-12a40190711e", Index=14)]
        [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.PlacedVACStepPlacedVACStepsVACDiagramVACDiagram), Index=0)]
        [UmlMetaAttribute("multiplicity", "0..1")]
        [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public VACDiagram VACDiagram
        {
            get
            {
                return ((VACDiagram)(this.eco_Content.get_MemberByIndex_OfflineAware(14, typeof(VACDiagram))));
            }
            set
            {
                this.eco_Content.set_MemberByIndex_OfflineAware(14, ((System.Object)(value)), "VACDiagram");
            }
        }
        
        public struct Eco_LoopbackIndices
        {
            
            public const int Eco_FirstMember = 13;
            
            public const int VACStep = 13;
            
            public const int VACDiagram = 14;
            
            public const int Eco_MemberCount = 15;
        }
    }
}
