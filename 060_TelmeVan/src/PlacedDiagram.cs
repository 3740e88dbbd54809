/*
 * Wraps a diagram placed on another diagram as a model object: Height and Width hold its size,
 * DrawnDiagram and AbstractDiagram are two separate single-valued links to diagrams, and every
 * property reads and writes its value through eco_Content at a fixed member index. The owned
 * indices run from 13 to 16, after the members declared in DiagramPlaced, so adding or reordering
 * a property means updating the index in its accessors and in Eco_LoopbackIndices together.
 * GetModelElementIdForPlaced and GetTheAbstractDiagramForThisSubClass both answer from the
 * AbstractDiagram link, not from DrawnDiagram.
 */
namespace TelmeVan
{
    using System;
    
    
    [global::Eco.UmlCodeAttributes.UmlElement(Id="8936d82e-4b29-4c51-9f03-5a55d9cfd846")]
    [global::Eco.UmlCodeAttributes.Preserve][global::Eco.UmlCodeAttributes.Checksum(587420588)]
    public class PlacedDiagram : DiagramPlaced
    {
        /// <summary>
        /// Returns the Id of the linked AbstractDiagram, so the result follows that link and
        /// changes when it is reassigned.
        /// </summary>
        public override string GetModelElementIdForPlaced()
        {
            if ((this.AbstractDiagram != null))
            {
                return this.AbstractDiagram.Id;
            }
            else
            {
                // When no AbstractDiagram is linked, the fixed text "???" is returned instead of
                // null, so callers always get a string.
                return "???";
            }
        }
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public PlacedDiagram(global::Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) : 
                base(serviceProvider)
        {
            // The try block is empty, so nothing inside it can throw; the catch only matters if
            // code is added here later.
            try
            {
            }
            catch (global::System.Exception)
            {
                // Undoes the base constructor's setup before rethrowing, so a half-built object is
                // not left behind for this service provider.
                this.Deinitialize(serviceProvider);
                throw;
            }
        }
        
        /// <summary>
        /// Wraps content that already exists and sets no defaults.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public PlacedDiagram(global::Eco.ObjectImplementation.IContent content) : 
                base(content)
        {
        }
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public PlacedDiagram() : 
                base()
        {
            // With no service provider, values are kept in a local EcoOfflineValues store, which
            // the property accessors below read and write.
            this.eco_Content = new global::Eco.ObjectImplementation.EcoOfflineValues();
        }
        
        /// <summary>
        /// Both indexed accessors only forward to the base class; this class adds no handling of
        /// its own for any index.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public override void set_MemberByIndex(int index, object value)
        {
            /* Do not modify, ECO generated */
			 				base.set_MemberByIndex(index, value);
        }
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public override object get_MemberByIndex(int index)
        {
            /* Do not modify, ECO generated */
			 				return base.get_MemberByIndex(index);
        }
        
        [global::Eco.UmlCodeAttributes.UmlElement(Id="35c51446-a244-46c2-a3da-167c266bb561", Index=13)][global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public double Height
        {
            get
            {
                // The stored value comes back as object and is unboxed to double, so it must be
                // stored as a double.
                return ((double)(this.eco_Content.get_MemberByIndex_OfflineAware(13, typeof(double))));
            }
            set
            {
                this.eco_Content.set_MemberByIndex_OfflineAware(13, value, "Height");
            }
        }
        
        /// <summary>
        /// The tagged value gives the body as self.AbstractDiagram, which makes this the same
        /// diagram GetModelElementIdForPlaced reads.
        /// </summary>
        [global::Eco.UmlCodeAttributes.UmlElement(Id="50c248c0-7dcb-4556-8e70-07961166c5e0")][global::Eco.UmlCodeAttributes.UmlTaggedValue("Eco.Body", "self.AbstractDiagram")][global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public override AbstractDiagram GetTheAbstractDiagramForThisSubClass()
        {
            // The call is dispatched by name through the object's IObject view with an empty
            // argument array, rather than reading the property directly.
            global::System.Object returnValue = this.AsIObject().Invoke("GetTheAbstractDiagramForThisSubClass", new object[0]);
            // A null result passes through the cast; a result of any other type makes the cast
            // throw.
            return ((AbstractDiagram)(returnValue));
        }
        
        /// <summary>
        /// Uses index 14, directly after Height at 13; the constant Width in Eco_LoopbackIndices
        /// must stay equal to it.
        /// </summary>
        [global::Eco.UmlCodeAttributes.UmlElement(Id="8970212e-d9d8-42de-9685-b27b2b4ddca8", Index=14)][global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public double Width
        {
            get
            {
                return ((double)(this.eco_Content.get_MemberByIndex_OfflineAware(14, typeof(double))));
            }
            set
            {
                this.eco_Content.set_MemberByIndex_OfflineAware(14, value, "Width");
            }
        }
        
        /// <summary>
        /// Kept at index 15 as a 0..1 link that neither GetModelElementIdForPlaced nor
        /// GetTheAbstractDiagramForThisSubClass reads.
        /// </summary>
        [global::Eco.UmlCodeAttributes.UmlElement("AssociationEnd", Id="86f2ee18-c31c-47c9-86e8-b3d6f594e1ff", Index=15)][global::Eco.UmlCodeAttributes.UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.AbstractDiagramDrawnDiagramPlacedDiagramDiagramDrawnForPlaceds), Index=0)][global::Eco.UmlCodeAttributes.UmlMetaAttribute("multiplicity", "0..1")][global::Eco.UmlCodeAttributes.UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")][global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public AbstractDiagram DrawnDiagram
        {
            get
            {
                return ((AbstractDiagram)(this.eco_Content.get_MemberByIndex_OfflineAware(15, typeof(AbstractDiagram))));
            }
            set
            {
                this.eco_Content.set_MemberByIndex_OfflineAware(15, value, "DrawnDiagram");
            }
        }
        
        /// <summary>
        /// Index 16 is the last owned member, which is why Eco_MemberCount is 17; setting null
        /// leaves GetModelElementIdForPlaced returning "???".
        /// </summary>
        [global::Eco.UmlCodeAttributes.UmlElement("AssociationEnd", Id="a90fb7b0-3e34-4c15-ad82-02b4815987b3", Index=16)][global::Eco.UmlCodeAttributes.UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.AbstractDiagramAbstractDiagramPlacedDiagramPlacedDiagrams), Index=0)][global::Eco.UmlCodeAttributes.UmlMetaAttribute("multiplicity", "0..1")][global::Eco.UmlCodeAttributes.UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")][global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public AbstractDiagram AbstractDiagram
        {
            get
            {
                return ((AbstractDiagram)(this.eco_Content.get_MemberByIndex_OfflineAware(16, typeof(AbstractDiagram))));
            }
            set
            {
                this.eco_Content.set_MemberByIndex_OfflineAware(16, value, "AbstractDiagram");
            }
        }
        
        /// <summary>
        /// This structure contains the loopback indices to the owned properties of this class.
        /// </summary>
        public new struct Eco_LoopbackIndices
        {
            /// <summary>
            /// This constant is the same as the smallest index. It is for doing loopback through the properties in for-loops.
            /// </summary>
            public const int Eco_FirstMember = 13;
            
            /// <summary>
            /// This constant is the loopback index to the owned property with the name 'this.Height'.
            /// </summary>
            public const int Height = 13;
            
            /// <summary>
            /// This constant is the loopback index to the owned property with the name 'this.Width'.
            /// </summary>
            public const int Width = 14;
            
            /// <summary>
            /// This constant is the loopback index to the owned property with the name 'this.DrawnDiagram'.
            /// </summary>
            public const int DrawnDiagram = 15;
            
            /// <summary>
            /// This constant is the loopback index to the owned property with the name 'this.AbstractDiagram'.
            /// </summary>
            public const int AbstractDiagram = 16;
            
            /// <summary>
            /// This constant contains the total amount of indexed properties defined for this type.
            /// </summary>
            public const int Eco_MemberCount = 17;
        }
    }
}
