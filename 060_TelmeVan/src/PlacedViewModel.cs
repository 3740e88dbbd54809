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
    
    
    [UmlElement(Id="8ca402d2-b37d-4fa5-aeba-7f17869e2f34")]
    [Preserve()]
    [Checksum(-501425863)]
    public class PlacedViewModel : DiagramPlaced
    {
        public override string GetModelElementIdForPlaced()
        {
            return this.Span != null ? this.Span.id : this.id;
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public PlacedViewModel(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) : 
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
        public PlacedViewModel(Eco.ObjectImplementation.IContent content) : 
                base(content)
        {
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public PlacedViewModel() : 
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
        
        [UmlElement(Id="3fb5dadc-c1c2-43b8-8e59-fd44199df300", Index=13)]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public double Height
        {
            get
            {
                return ((double)(this.eco_Content.get_MemberByIndex_OfflineAware(13, typeof(double))));
            }
            set
            {
                this.eco_Content.set_MemberByIndex_OfflineAware(13, ((System.Object)(value)), "Height");
            }
        }
        
        [UmlElement(Id="a29a9331-43db-4188-b4c2-c08420424320")]
        [UmlTaggedValue("Eco.Body", "self.AbstractDiagram")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public override AbstractDiagram GetTheAbstractDiagramForThisSubClass()
        {
            object result = this.AsIObject().Invoke("GetTheAbstractDiagramForThisSubClass"
                    , new System.Object[] {});
            return ((Eco.ModelLayer.AbstractDiagram)(result));
        }
        
        [UmlElement(Id="bec4b263-d86c-4ad7-a817-0c66e3dd2b14", Index=14)]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public double Width
        {
            get
            {
                return ((double)(this.eco_Content.get_MemberByIndex_OfflineAware(14, typeof(double))));
            }
            set
            {
                this.eco_Content.set_MemberByIndex_OfflineAware(14, ((System.Object)(value)), "Width");
            }
        }
        
        [UmlElement("AssociationEnd", Id="d2602a2a-4465-4c79-a3c4-32dc4a7facdc", Index=15)]
        [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.AbstractDiagramAbstractDiagramPlacedViewModelPlacedViewModels), Index=0)]
        [UmlMetaAttribute("multiplicity", "0..1")]
        [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public AbstractDiagram AbstractDiagram
        {
            get
            {
                return ((Eco.ModelLayer.AbstractDiagram)(this.eco_Content.get_MemberByIndex_OfflineAware(15, typeof(Eco.ModelLayer.AbstractDiagram))));
            }
            set
            {
                this.eco_Content.set_MemberByIndex_OfflineAware(15, ((System.Object)(value)), "AbstractDiagram");
            }
        }
        
        [UmlElement("AssociationEnd", Id="f95d8cd5-22cc-49b7-881f-344e4732e202", Index=16)]
        [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.SpanSpanPlacedViewModelPlacedViewModel), Index=1)]
        [UmlMetaAttribute("multiplicity", "1")]
        [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public Span Span
        {
            get
            {
                return ((Eco.ModelLayer.Span)(this.eco_Content.get_MemberByIndex_OfflineAware(16, typeof(Eco.ModelLayer.Span))));
            }
            set
            {
                this.eco_Content.set_MemberByIndex_OfflineAware(16, ((System.Object)(value)), "Span");
            }
        }
        
        public struct Eco_LoopbackIndices
        {
            
            public const int Eco_FirstMember = 13;
            
            public const int Height = 13;
            
            public const int Width = 14;
            
            public const int AbstractDiagram = 15;
            
            public const int Span = 16;
            
            public const int Eco_MemberCount = 17;
        }
    }
}
