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
    
    
    /// <summary>
    /// "NoteContent, Width, Heigth" is for the text box. <para />
    /// </summary>
    [UmlElement(Id="97844590-ea4d-4a4f-8e59-133247d1fe66")]
    [Preserve()]
    [Checksum(532652886)]
    public class PlacedNote : DiagramPlaced
    {
        public override string GetModelElementIdForPlaced()
        {
            return id;
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public PlacedNote(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) : 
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
        public PlacedNote(Eco.ObjectImplementation.IContent content) : 
                base(content)
        {
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public PlacedNote() : 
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
        
        [UmlElement(Id="3d3f11d4-ac57-4768-b879-57b0a6b72f26")]
        [UmlTaggedValue("Eco.Body", "self.AbstractDiagram")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public override AbstractDiagram GetTheAbstractDiagramForThisSubClass()
        {
            object result = this.AsIObject().Invoke("GetTheAbstractDiagramForThisSubClass"
                    , new System.Object[] {});
            return ((Eco.ModelLayer.AbstractDiagram)(result));
        }
        
        [UmlElement(Id="6f64b0d6-627c-4bf5-8f79-b6dbb11a2549", Index=13)]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public string NoteContent
        {
            get
            {
                return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(13, typeof(string))));
            }
            set
            {
                this.eco_Content.set_MemberByIndex_OfflineAware(13, ((System.Object)(value)), "NoteContent");
            }
        }
        
        [UmlElement(Id="bc4442b4-26a0-4894-bddc-8f843458a7bd", Index=14)]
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
        
        [UmlElement(Id="d08712be-df84-48c9-b5a3-addae2d451e9", Index=15)]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public double Height
        {
            get
            {
                return ((double)(this.eco_Content.get_MemberByIndex_OfflineAware(15, typeof(double))));
            }
            set
            {
                this.eco_Content.set_MemberByIndex_OfflineAware(15, ((System.Object)(value)), "Height");
            }
        }
        
        [UmlElement("AssociationEnd", Id="3d327b8a-3204-4631-be8e-f0710853d1f8", Index=16)]
        [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.PlacedNotePlacedNoteShowDocumentationForModelElementModelElementShowDocumentationForModelElement), Index=0)]
        [UmlMetaAttribute("multiplicity", "0..1")]
        [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public Eco.ModelLayer.ModelElement ShowDocumentationForModelElement
        {
            get
            {
                return ((Eco.ModelLayer.ModelElement)(this.eco_Content.get_MemberByIndex_OfflineAware(16, typeof(Eco.ModelLayer.ModelElement))));
            }
            set
            {
                this.eco_Content.set_MemberByIndex_OfflineAware(16, ((System.Object)(value)), "ShowDocumentationForModelElement");
            }
        }
        
        [UmlElement("AssociationEnd", Id="69f4916d-8b7b-4167-93f8-adaaf4b6f5b6", Index=17)]
        [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.PlacedNotePlacedNoteAbstractDiagramAbstractDiagram), Index=0)]
        [UmlMetaAttribute("multiplicity", "0..1")]
        [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public AbstractDiagram AbstractDiagram
        {
            get
            {
                return ((Eco.ModelLayer.AbstractDiagram)(this.eco_Content.get_MemberByIndex_OfflineAware(17, typeof(Eco.ModelLayer.AbstractDiagram))));
            }
            set
            {
                this.eco_Content.set_MemberByIndex_OfflineAware(17, ((System.Object)(value)), "AbstractDiagram");
            }
        }
        
        public struct Eco_LoopbackIndices
        {
            
            public const int Eco_FirstMember = 13;
            
            public const int NoteContent = 13;
            
            public const int Width = 14;
            
            public const int Height = 15;
            
            public const int ShowDocumentationForModelElement = 16;
            
            public const int AbstractDiagram = 17;
            
            public const int Eco_MemberCount = 18;
        }
    }
}
