namespace TelmeVan
{
    using System.CodeDom.Compiler;
    using Eco.UmlCodeAttributes;
    
    
    /// This model layer is generated for Eco.Modlr.ExtendedModelLayer.netstandard -- Version 7.2.0.0
    [ChecksumAttribute(-1139848475)]
    [UmlElementAttribute("Package", Id="1eebc31e-a094-4a99-9109-cfc66382d16d")]
    [UmlTaggedValueAttribute("Eco.DefaultSuperClass", "MdrSuper")]
    [UmlTaggedValueAttribute("StricterRequiresRootRules", "False")]
    [UmlTaggedValueAttribute("StricterVCurrentRecursionRules", "False")]
    [UmlTaggedValueAttribute("Eco.ModeledName", "ExtendedModelLayer")]
    [GeneratedCodeAttribute("ECO", "7.2.0.0")]
    [UmlMetaAttributeAttribute("ownedElement", typeof(TransitionTarget))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(Nesting))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(Documentation))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(Span))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(TaggedValueType))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(DocPackage))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(DocRoot))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(TransitionSource))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(PlacedState))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(AbstractDiagram))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(AttributeStateDiagram))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(DiagramPlaced))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(TaggedValueTypeValue))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(TagExtension))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(Column))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(Neighbourhood1))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(StyleFont))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(AssociationConnection))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(CommentFromCloud))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(Technology))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(AssociationEnd1))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(SpecializationConnection))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(StyleFontProperties))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(AssociationEndConnection))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(TransientSubCol))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(MaterialDesignIconTransient))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(Nesting1))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(StyleTargetType))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(SplitterPosition))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(CatalogEntry))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(VibeVMContentHead))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(CatalogEntryUsage))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(InfrastructureNode))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(BusinessService))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(PlacingContainer))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(App))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(CatalogEntryImplementation))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(GeneralizationConnection))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(ClassAction))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(StyleThemeMeasures))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(RenameOperation))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(Report))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(ReportColumn))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(SpanNestingBase))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(MenuGroup))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(VibeVMContent))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(AccessGroup))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(SpanVariable))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(FreeAirViaPoint))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(ContextAction))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(ApplicationViewModel))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(VACStep))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(CatalogEntryState))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(ReportGroup))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(StrategicProject))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(GlobalAction))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(StyleTargetPasteTargetTransient))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(OptOutActionInSpan))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(OptOutActionInNesting))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(RenameThouchedExpression))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(Category))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(FindInModelSingleton))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(PlacedDiagram))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(PlacedVACStep))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(AbstractAction))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(PlacedViewModel))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(UserStory))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(ValueStoreForCodeGenAttribute))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(SpanValidationRule))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(PlacedNote))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(Snippet))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(StylesInModel))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(SnippetPart))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(OptOutAction))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(Actor))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(StyleTarget))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(ModlrSingleton))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(Symbol))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(FoundRow))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(ReportBand))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(PlacedClass))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(CriteriaForServerSideExecute))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(LinkClassConnectViaPoint))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(VACDefinition))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(StyleDefinition))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(AbstractApp))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(StyleColorProperties))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(AppPart))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(Attributes1))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(PlacedVAC))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(OwnedColumns1))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(InfrastructureService))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(BaseViaPoint))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(BusinessMotivation))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(VACDiagram))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(Diagram))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(Replacer))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(StylesInModelAbstract))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(RootedPoint))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(ModelDocumentation))]
    [UmlMetaAttributeAttribute("ownedElement", typeof(StrategicActivity))]
    [UmlTaggedValueAttribute("Eco.DefaultSuperClass", "MdrSuper")]
    public abstract class ExtendedModelLayerPackage
    {
        [UmlElementAttribute("Association", Id="{07329d59-8949-4d11-8179-52180b5df7c5}")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class AttributeStateDiagramStateMachine
        {
            
            #region Static side
            #endregion
            [UmlElementAttribute("AssociationEnd", Id="{4de02181-d76d-4bc5-896b-d8f23465f98a}")]
            [UmlMetaAttributeAttribute("multiplicity", (object)"0..1")]
            [UmlMetaAttributeAttribute("association", typeof(TelmeVan.ExtendedModelLayerPackage.AttributeStateDiagramStateMachine), Index=0)]
            [UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
            [GeneratedCodeAttribute("ECO", "7.2.0.0")]
            public class AttributeStateDiagram
            {
                
                #region Static side
                #endregion
            }
        }
        
        [UmlElementAttribute("Association", Id="{0b8a4069-1e77-455e-a2ac-a50b5a01d160}")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class SpecializationConnectionClass
        {
            
            #region Static side
            #endregion
            [UmlElementAttribute("AssociationEnd", Id="{60c66712-2ec5-44b2-8b42-45ed8b0c5690}")]
            [UmlMetaAttributeAttribute("multiplicity", (object)"0..*")]
            [UmlMetaAttributeAttribute("association", typeof(TelmeVan.ExtendedModelLayerPackage.SpecializationConnectionClass), Index=0)]
            [UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
            [GeneratedCodeAttribute("ECO", "7.2.0.0")]
            public class SpecializationConnection
            {
                
                #region Static side
                #endregion
            }
        }
        
        [UmlElementAttribute("Association", Id="{17e18b24-a31f-457e-a9d9-48ee6868c077}")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class PlacedStateTransitionTarget
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="{18fb6bdd-447e-4558-94b2-1c50f2835c64}")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class SpanClass
        {
            
            #region Static side
            #endregion
            [UmlElementAttribute("AssociationEnd", Id="{77a01871-7bde-4a6d-8395-a1b767cc5c01}")]
            [UmlMetaAttributeAttribute("multiplicity", (object)"0..*")]
            [UmlMetaAttributeAttribute("association", typeof(TelmeVan.ExtendedModelLayerPackage.SpanClass), Index=0)]
            [UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
            [GeneratedCodeAttribute("ECO", "7.2.0.0")]
            public class Span
            {
                
                #region Static side
                #endregion
            }
        }
        
        [UmlElementAttribute("Association", Id="{29a448f1-4cb3-4416-a4c5-58758b476149}")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class ClassStateDiagramClass
        {
            
            #region Static side
            #endregion
            [UmlElementAttribute("AssociationEnd", Id="{79e81df7-21db-49b8-a4dd-0611e8a609ac}")]
            [UmlMetaAttributeAttribute("multiplicity", (object)"0..1")]
            [UmlMetaAttributeAttribute("association", typeof(TelmeVan.ExtendedModelLayerPackage.ClassStateDiagramClass), Index=0)]
            [UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
            [UmlTaggedValueAttribute("Eco.Embed", "False")]
            [GeneratedCodeAttribute("ECO", "7.2.0.0")]
            public class AttributeStateDiagram
            {
                
                #region Static side
                #endregion
            }
        }
        
        [UmlElementAttribute("Association", Id="{38e2de87-bd3b-47b4-bf04-42b91ad64141}")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class TransitionSourceTransition
        {
            
            #region Static side
            #endregion
            [UmlElementAttribute("AssociationEnd", Id="{315798a8-7f9a-4cd6-a913-3aa61c3238b9}")]
            [UmlMetaAttributeAttribute("multiplicity", (object)"0..*")]
            [UmlMetaAttributeAttribute("association", typeof(TelmeVan.ExtendedModelLayerPackage.TransitionSourceTransition), Index=0)]
            [UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
            [GeneratedCodeAttribute("ECO", "7.2.0.0")]
            public class TransitionSource
            {
                
                #region Static side
                #endregion
            }
        }
        
        [UmlElementAttribute("Association", Id="{4f92e123-17ea-438f-b870-fea043402293}")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class PlacedClassStructuralFeature
        {
            
            #region Static side
            #endregion
            [UmlElementAttribute("AssociationEnd", Id="{f5884b9c-12cb-4ba9-8241-b0e131229cff}")]
            [UmlMetaAttributeAttribute("multiplicity", (object)"0..*")]
            [UmlMetaAttributeAttribute("association", typeof(TelmeVan.ExtendedModelLayerPackage.PlacedClassStructuralFeature), Index=0)]
            [UmlTaggedValueAttribute("DoNotPersist", "true")]
            [UmlTaggedValueAttribute("Eco.Ordered", "True")]
            [UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
            [GeneratedCodeAttribute("ECO", "7.2.0.0")]
            public class PlacedClass
            {
                
                #region Static side
                #endregion
            }
        }
        
        [UmlElementAttribute("Association", Id="{51f7dc3e-7822-453a-b245-f94e81ab09d0}")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class TaggedValueTypeTaggedValueTypeValue
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="{5346b975-fbfe-4f33-b5cf-68c530b4aad7}")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class PlacedStateVertex
        {
            
            #region Static side
            #endregion
            [UmlElementAttribute("AssociationEnd", Id="{30966c7d-2787-4d01-afd5-506485c0318f}")]
            [UmlMetaAttributeAttribute("multiplicity", (object)"0..1")]
            [UmlMetaAttributeAttribute("association", typeof(TelmeVan.ExtendedModelLayerPackage.PlacedStateVertex), Index=0)]
            [UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
            [UmlTaggedValueAttribute("Eco.Embed", "False")]
            [GeneratedCodeAttribute("ECO", "7.2.0.0")]
            public class PlacedState
            {
                
                #region Static side
                #endregion
            }
        }
        
        [UmlElementAttribute("Association", Id="{57b8fa14-89a0-4366-b12e-bd48c61d86ac}")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class SpanColumn
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="{5cdda4cc-bd08-44be-a90c-4435c54f495b}")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class SpanNesting
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="{5f97ac42-1174-4026-a149-63e24f81260f}")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class DocumentationDocPackage
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="{69fc486c-5213-493d-bd19-eafb89e3fc98}")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class GeneralizationConnectionClass
        {
            
            #region Static side
            #endregion
            [UmlElementAttribute("AssociationEnd", Id="{36884d8c-4d1d-4e0c-a558-1953f53cd641}")]
            [UmlMetaAttributeAttribute("multiplicity", (object)"0..*")]
            [UmlMetaAttributeAttribute("association", typeof(TelmeVan.ExtendedModelLayerPackage.GeneralizationConnectionClass), Index=0)]
            [UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
            [GeneratedCodeAttribute("ECO", "7.2.0.0")]
            public class GeneralizationConnection
            {
                
                #region Static side
                #endregion
            }
        }
        
        [UmlElementAttribute("Association", Id="{73de01e4-6649-40ee-aff3-3bf5c2ff63a2}")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class PickedFeatures
        {
            
            #region Static side
            #endregion
            [UmlElementAttribute("AssociationEnd", Id="{9f35d2ea-d252-47a3-bcdc-c14f2d4d8121}")]
            [UmlMetaAttributeAttribute("multiplicity", (object)"0..*")]
            [UmlMetaAttributeAttribute("association", typeof(TelmeVan.ExtendedModelLayerPackage.PickedFeatures), Index=0)]
            [UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
            [UmlTaggedValueAttribute("DoNotPersist", "true")]
            [GeneratedCodeAttribute("ECO", "7.2.0.0")]
            public class PlacedClass
            {
                
                #region Static side
                #endregion
            }
        }
        
        [UmlElementAttribute("Association", Id="{8667889e-9553-4601-80f5-99c610847906}")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class PlacedStateStateConnection
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="{89910300-7404-46ef-95b2-3fb170f43432}")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class DocumentationDocRoot
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="{9293a757-bd4c-4bd9-84e9-b6151f326d59}")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class NestingClass
        {
            
            #region Static side
            #endregion
            [UmlElementAttribute("AssociationEnd", Id="{19e04f89-9249-47dc-a1aa-02f9f67e3b32}")]
            [UmlMetaAttributeAttribute("multiplicity", (object)"0..*")]
            [UmlMetaAttributeAttribute("association", typeof(TelmeVan.ExtendedModelLayerPackage.NestingClass), Index=0)]
            [UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
            [GeneratedCodeAttribute("ECO", "7.2.0.0")]
            public class Nesting
            {
                
                #region Static side
                #endregion
            }
        }
        
        [UmlElementAttribute("Association", Id="{979d40fe-a0c6-4ba7-ada3-c3ca3594e885}")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class ClassPlacedClass
        {
            
            #region Static side
            #endregion
            [UmlElementAttribute("AssociationEnd", Id="{f2d1d74a-e164-46a7-93bf-1922b34ee1d3}")]
            [UmlMetaAttributeAttribute("multiplicity", (object)"0..*")]
            [UmlMetaAttributeAttribute("association", typeof(TelmeVan.ExtendedModelLayerPackage.ClassPlacedClass), Index=1)]
            [UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
            [GeneratedCodeAttribute("ECO", "7.2.0.0")]
            public class PlacedClass
            {
                
                #region Static side
                #endregion
            }
        }
        
        [UmlElementAttribute("Association", Id="{9d942483-27de-419f-85a1-44403f2200af}")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class TagExtensionTaggedValueType
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="{a4e698d2-3b22-4e31-824e-3fa861985e63}")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class NestingColumn
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="{abce3c6d-70dd-4db1-9d5f-58616255933e}")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class ColumnNesting
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="{b8aab114-e967-4903-af98-00ecd3f66e33}")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class AssociationEndAssociationEndConnection
        {
            
            #region Static side
            #endregion
            [UmlElementAttribute("AssociationEnd", Id="{37faa79f-cb3c-49f7-861f-478189b056ae}")]
            [UmlMetaAttributeAttribute("multiplicity", (object)"0..*")]
            [UmlMetaAttributeAttribute("association", typeof(TelmeVan.ExtendedModelLayerPackage.AssociationEndAssociationEndConnection), Index=1)]
            [UmlTaggedValueAttribute("Eco.DeleteAction", "Cascade")]
            [UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
            [GeneratedCodeAttribute("ECO", "7.2.0.0")]
            public class AssociationEndConnection
            {
                
                #region Static side
                #endregion
            }
        }
        
        [UmlElementAttribute("Association", Id="{e7ca3e93-ba67-45c4-b992-1b6affc51604}")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class AssociationAssociationConnection
        {
            
            #region Static side
            #endregion
            [UmlElementAttribute("AssociationEnd", Id="{04193dd0-ce52-4b5e-b90f-6822f22e75dd}")]
            [UmlMetaAttributeAttribute("multiplicity", (object)"0..*")]
            [UmlMetaAttributeAttribute("association", typeof(TelmeVan.ExtendedModelLayerPackage.AssociationAssociationConnection), Index=1)]
            [UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
            [GeneratedCodeAttribute("ECO", "7.2.0.0")]
            public class AssociationConnection
            {
                
                #region Static side
                #endregion
            }
        }
        
        [UmlElementAttribute("Association", Id="{f3febfde-045d-4d40-9a8a-086748534ba9}")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class ClassStateDiagramPlacedState
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="{f9a1bbc3-9b46-4a4e-83f7-dcdeed6a522c}")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class AssociationConnectionAssociationEndConnection
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="{ffa05b4e-dd7c-416c-be5a-a9f904f75443}")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class TransitionTargetTransition
        {
            
            #region Static side
            #endregion
            [UmlElementAttribute("AssociationEnd", Id="{110d311e-e83b-4af6-99d2-4121f4d50169}")]
            [UmlMetaAttributeAttribute("multiplicity", (object)"0..*")]
            [UmlMetaAttributeAttribute("association", typeof(TelmeVan.ExtendedModelLayerPackage.TransitionTargetTransition), Index=0)]
            [UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
            [GeneratedCodeAttribute("ECO", "7.2.0.0")]
            public class TransitionTarget
            {
                
                #region Static side
                #endregion
            }
        }
        
        [UmlElementAttribute("Association", Id="031c43e9-fbd8-4804-adb6-25d6ca397889")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class ReportGroupMainGroupsReportReport
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="0467609d-f348-4a26-8fe4-761f25c4ab0c")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class AbstractActionActionToWorkOnNorviRenStartSingletonNorviRenStartSingletonActionToWorkOn
        {
            
            #region Static side
            #endregion
            [UmlElementAttribute("AssociationEnd", Id="3cb5224b-f91f-4ab9-a61b-5c92b5e34238")]
            [UmlMetaAttributeAttribute("multiplicity", (object)"0..*")]
            [UmlMetaAttributeAttribute("association", typeof(TelmeVan.ExtendedModelLayerPackage.AbstractActionActionToWorkOnNorviRenStartSingletonNorviRenStartSingletonActionToWorkOn), Index=0)]
            [UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
            [GeneratedCodeAttribute("ECO", "7.2.0.0")]
            public class NorviRenStartSingletonActionToWorkOn
            {
                
                #region Static side
                #endregion
            }
        }
        
        [UmlElementAttribute("Association", Id="04a5b88d-4a90-45d3-9d0c-5f3441cf3fd4")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class ReportAssignedIfMainHeaderReportBandHeader
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="05d88df4-ee10-422e-b4f6-cf035899bc6d")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class StyleTargetTypeStyleTargetTypeStyleTargetStyleTargets
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="05d9d449-f090-4e70-887a-055c7345ef08")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class ClassClassToPerformActionOnClassActionClassActions
        {
            
            #region Static side
            #endregion
            [UmlElementAttribute("AssociationEnd", Id="21e3d520-b60c-41d0-9a9a-f9cd13c6b635")]
            [UmlMetaAttributeAttribute("multiplicity", (object)"0..*")]
            [UmlMetaAttributeAttribute("association", typeof(TelmeVan.ExtendedModelLayerPackage.ClassClassToPerformActionOnClassActionClassActions), Index=1)]
            [UmlTaggedValueAttribute("Eco.DeleteAction", "Cascade")]
            [UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
            [GeneratedCodeAttribute("ECO", "7.2.0.0")]
            public class ClassActions
            {
                
                #region Static side
                #endregion
            }
        }
        
        [UmlElementAttribute("Association", Id="09d896e9-f050-42d8-a272-08e4cd2aa25f")]
        [UmlTaggedValueAttribute("derived", "True")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class SpanNestingBaseSpanNestingBaseActionsAvailableForActionButtonAbstractActionActionsAvailableForActionButton
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="0b5f9935-c1fb-44cc-ab59-a5d37026b878")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class NorviRenStartSingletonNorviRenStartSingletonSpanValidationRuleToWorkOnSpanValidationRuleSpanValidationRuleToWorkOn
        {
            
            #region Static side
            #endregion
            [UmlElementAttribute("AssociationEnd", Id="a997b055-3f72-4965-940d-58e66fe4b739")]
            [UmlMetaAttributeAttribute("multiplicity", (object)"0..*")]
            [UmlMetaAttributeAttribute("association", typeof(TelmeVan.ExtendedModelLayerPackage.NorviRenStartSingletonNorviRenStartSingletonSpanValidationRuleToWorkOnSpanValidationRuleSpanValidationRuleToWorkOn), Index=1)]
            [GeneratedCodeAttribute("ECO", "7.2.0.0")]
            public class NorviRenStartSingletonSpanValidationRuleToWorkOn
            {
                
                #region Static side
                #endregion
            }
        }
        
        [UmlElementAttribute("Association", Id="0ca840b9-419c-48b3-aefd-79e44cbffff3")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class NorviRenStartSingletonNorviRenStartSingletonBookMarkedMdrSuperBookMarked
        {
            
            #region Static side
            #endregion
            [UmlElementAttribute("AssociationEnd", Id="9606b2be-e5d2-4ccd-a67b-92aa2db1862d")]
            [UmlMetaAttributeAttribute("multiplicity", (object)"0..1")]
            [UmlMetaAttributeAttribute("association", typeof(TelmeVan.ExtendedModelLayerPackage.NorviRenStartSingletonNorviRenStartSingletonBookMarkedMdrSuperBookMarked), Index=0)]
            [UmlTaggedValueAttribute("Eco.LinkRoleName", "BookMark")]
            [GeneratedCodeAttribute("ECO", "7.2.0.0")]
            public class NorviRenStartSingletonBookMarked
            {
                
                #region Static side
                #endregion
            }
        }
        
        [UmlElementAttribute("Association", Id="0d731835-3e2f-46fd-aada-0d278b69cbca")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class OptOutActionInNestingOptOutActionInNestingNestingNesting
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="0f29035c-3ac5-4f59-9208-4c98ce476f3a")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class VACStepVACStepUserStoryUserStory
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="0f7ff9af-f89e-4e1a-9edf-5773dfabe316")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class StyleColorPropertiesStyleColorPropertiesStylesInModelStylesInModel
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="0faf4b50-f5ac-4eb3-a43c-38ca1517374b")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class ReportBringUpReportAbstractActionShownByActions
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="13482ab1-9435-45d3-a931-9a701d870bd3")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class ReportBandRepeatingHeaderReportGroupAssignedIfRepeatingHeader
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="15a3dc08-56b7-4616-9081-0c9e324200ec")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class CatalogEntryStateCatalogEntryStateCatalogEntryCatalogEntry
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="167ce492-6612-4186-b31a-798243850b9b")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class FindInModelSingletonFindInModelSingletonFoundRowFoundRows
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="1938f70b-3185-48af-81b2-4488df907415")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class BusinessServiceBusinessServiceAbstractAppAbstractApp
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="19a0f7ff-2729-46e1-8b06-d74f149dfaa7")]
        [UmlTaggedValueAttribute("derived", "True")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class PlacedClassPlacedClass2StructuralFeatureStructuralFeaturesEffective
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="1ae6148c-6da2-4180-aa16-6e85326d9e58")]
        [UmlTaggedValueAttribute("derived", "True")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class SpanNestingBaseAllPossibleActionPositionsWithOptOutClassActionClassActionAllPossibleActionPositionsWithOptOut
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="210ff791-5717-4ed3-b3ec-4864af34f901")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class ClassDraggedArgumentClassClassActionDropAction
        {
            
            #region Static side
            #endregion
            [UmlElementAttribute("AssociationEnd", Id="0bfd214a-8404-4426-a67f-0404434d5e64")]
            [UmlMetaAttributeAttribute("multiplicity", (object)"0..*")]
            [UmlMetaAttributeAttribute("association", typeof(TelmeVan.ExtendedModelLayerPackage.ClassDraggedArgumentClassClassActionDropAction), Index=1)]
            [UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
            [GeneratedCodeAttribute("ECO", "7.2.0.0")]
            public class DropAction
            {
                
                #region Static side
                #endregion
            }
        }
        
        [UmlElementAttribute("Association", Id="21103147-bf66-4cee-a862-08a780facfbd")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class SpanSpanCriteriaForServerSideExecuteCriteriaForServerSideExecute
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="21b226cd-360c-422c-a3c6-e495f216706d")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class DiagramPlacedDiagramPlacedCommentFromCloudCommentFromCloud
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="24fba4e5-df65-4d75-9c4e-f8b20c622950")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class PlacedClassPlacedClassGeneralizationConnectionGeneralizationConnection
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="26dbf3f3-cc9e-498d-942b-d7eedd164c76")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class SpanDuckTypedByClassDuckTypesTo
        {
            
            #region Static side
            #endregion
            [UmlElementAttribute("AssociationEnd", Id="fbc0d456-fdd6-48a8-94c3-ea2d496ecc24")]
            [UmlMetaAttributeAttribute("multiplicity", (object)"0..*")]
            [UmlMetaAttributeAttribute("association", typeof(TelmeVan.ExtendedModelLayerPackage.SpanDuckTypedByClassDuckTypesTo), Index=1)]
            [GeneratedCodeAttribute("ECO", "7.2.0.0")]
            public class DuckTypedBy
            {
                
                #region Static side
                #endregion
            }
        }
        
        [UmlElementAttribute("Association", Id="28ed558b-4269-41cb-b34e-6241558fbf54")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class StyleTargetPasteTargetTransientStyleTargetPasteTargetTransientStyleDefinitionStyleDefinitionStyleDefinition
        {
            
            #region Static side
            #endregion
            [UmlElementAttribute("AssociationEnd", Id="c7ff03b4-3cff-4ab6-99b1-cabdc0020632")]
            [UmlMetaAttributeAttribute("multiplicity", (object)"0..*")]
            [UmlMetaAttributeAttribute("association", typeof(TelmeVan.ExtendedModelLayerPackage.StyleTargetPasteTargetTransientStyleTargetPasteTargetTransientStyleDefinitionStyleDefinitionStyleDefinition), Index=1)]
            [GeneratedCodeAttribute("ECO", "7.2.0.0")]
            public class StyleTargetPasteTargetTransientStyleDefinition
            {
                
                #region Static side
                #endregion
            }
        }
        
        [UmlElementAttribute("Association", Id="2b549fbe-55d7-405b-bbb7-e596be23f204")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class ReportBandFooterReportAssignedIfMainFooter
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="2bca7c7b-6350-41fe-8845-b2047da29a66")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class StyleFontPropertiesStyleFontPropertiesStylesInModelStylesInModel
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="2d134690-4861-4a43-ad31-5519250b9f8a")]
        [UmlTaggedValueAttribute("derived", "True")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class AbstractActionAllNonOptOutActionsForCompleteViewModelSpanSpan3
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="2f916f58-9468-47f6-8ad4-fa903b426362")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class PlacingContainerChildContainersPlacingContainerParent
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="2fd271b3-9039-4dcf-aa79-accc278b4c1f")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class ReplacerReplacersSnippetSnippet
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="3037d5a2-7b6b-4fcc-834a-682c73771d02")]
        [UmlTaggedValueAttribute("derived", "True")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class AbstractDiagramAbstractDiagramGenericDiagramPlacedDiagramPlacedAbstractDiagramGeneric
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="32f85674-693c-4d22-90f6-0b33bc390d1b")]
        [UmlTaggedValueAttribute("derived", "True")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class SpanOwningSpanSpanNestingBaseSpanNestingBaseOwningSpan
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="35ba9e01-6ff7-4cbe-94bd-5d66e457ee05")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class ModelElementModelElementModelDocumentationModelDocumentation
        {
            
            #region Static side
            #endregion
            [UmlElementAttribute("AssociationEnd", Id="bc94f123-552e-4d24-b814-7c7d77281a9b")]
            [UmlMetaAttributeAttribute("multiplicity", (object)"0..1")]
            [UmlMetaAttributeAttribute("aggregation", Eco.UmlRt.AggregationKind.Composite)]
            [UmlMetaAttributeAttribute("association", typeof(TelmeVan.ExtendedModelLayerPackage.ModelElementModelElementModelDocumentationModelDocumentation), Index=1)]
            [UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
            [GeneratedCodeAttribute("ECO", "7.2.0.0")]
            public class ModelDocumentation
            {
                
                #region Static side
                #endregion
            }
        }
        
        [UmlElementAttribute("Association", Id="360f8a93-fbeb-4b64-b802-d01d5e7fae67")]
        [UmlTaggedValueAttribute("derived", "True")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class ColumnColumnTransientSubColsEnsuredTransientSubColTransientSubColsEnsured
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="36f696eb-b752-495d-acb7-79497baeeb58")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class AbstractAppAbstractAppApplicationViewModelApplicationViewModel
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="38abc4ba-b402-4786-985e-81040fd3ca84")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class VertexDetailedByStatesVACStepPartOfStep
        {
            
            #region Static side
            #endregion
            [UmlElementAttribute("AssociationEnd", Id="c8cfb61b-b973-44a4-8c1b-025696cbda93")]
            [UmlMetaAttributeAttribute("multiplicity", (object)"0..1")]
            [UmlMetaAttributeAttribute("association", typeof(TelmeVan.ExtendedModelLayerPackage.VertexDetailedByStatesVACStepPartOfStep), Index=1)]
            [UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
            [GeneratedCodeAttribute("ECO", "7.2.0.0")]
            public class PartOfStep
            {
                
                #region Static side
                #endregion
            }
        }
        
        [UmlElementAttribute("Association", Id="38cb726a-78fe-4940-87e9-2627ca691ad5")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class StyleTargetPasteTargetTransientStyleTargetPasteTargetTransientStyleTargetTypeStyleTargetTypeStyleTargetType
        {
            
            #region Static side
            #endregion
            [UmlElementAttribute("AssociationEnd", Id="aa5d3522-52ab-4e16-8f33-fe0e934daa8b")]
            [UmlMetaAttributeAttribute("multiplicity", (object)"0..*")]
            [UmlMetaAttributeAttribute("association", typeof(TelmeVan.ExtendedModelLayerPackage.StyleTargetPasteTargetTransientStyleTargetPasteTargetTransientStyleTargetTypeStyleTargetTypeStyleTargetType), Index=1)]
            [GeneratedCodeAttribute("ECO", "7.2.0.0")]
            public class StyleTargetPasteTargetTransientStyleTargetType
            {
                
                #region Static side
                #endregion
            }
        }
        
        [UmlElementAttribute("Association", Id="38e0f244-7836-44d4-a97c-4dc6fa033786")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class VACDefinitionVACDefinitionBusinessMotivationBusinessMotivations
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="3a47610c-bf58-4b84-9fb2-5f63bea173d0")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class StrategicActivityStrategicActivityAbstractAppAbstractApp
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="3b5c8286-75cb-47cd-b9b0-5044137dcc87")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class BaseViaPointprevBaseViaPointnext
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="3bca9f59-9772-42b5-97e2-8d397629f265")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class VACStepUsedAsOutputInVACStepCatalogEntryUsageOutputCatalogEntryUsage
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="3ea8e7ed-b029-4d6f-a4ec-32cee0575462")]
        [UmlTaggedValueAttribute("derived", "True")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class ColumnColumnsUnFilteredSpanNestingBaseSpanNestingBase2
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="3f52df5b-591e-403d-8199-71ef5d204ba0")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class BusinessMotivationBusinessMotivationsActorStakeholder
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="3f6f8ed3-c044-46b4-a31a-b924ad6953c5")]
        [UmlTaggedValueAttribute("Eco.DerivedSettable", "True")]
        [UmlTaggedValueAttribute("derived", "True")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class SpanNestingBaseSpanNestingBaseColumnColumnsInGroupBoxOrder
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="431b11df-d547-4406-b556-bea9189db760")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class CatalogEntryCatalogEntryCatalogEntryUsageCatalogEntryUsage
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="43a1440f-355b-4e1f-8974-00a41ee69297")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class ColumnUsedForPickedListFromColumnsColumnColumnForPickList
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="4a73ba67-6e56-4f34-89e9-870e041885f8")]
        [UmlTaggedValueAttribute("derived", "True")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class PlacingContainerPlacingContainer2ColumnColumnsInGroupBoxOrder
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="4c25060b-09f4-4f89-98d7-7f94e5921575")]
        [UmlTaggedValueAttribute("derived", "True")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class ReportGroupAllReportGroupsReportReport2
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="4c8a58a1-2c0c-4ef1-ad18-9a5629d38159")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class CatalogEntryStateCatalogEntryStateCatalogEntryUsageCatalogEntryUsage
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="501e8427-0620-4c5e-a52e-1953d2c7f1a1")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class StylesInModelStylesInModelStyleFontStyleFonts
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="50f19ae5-33f8-432e-ad1f-3507b2189117")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class VACDefinitionDetailingVACDefinitionVACStepUsedInVACSteps
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="54237a89-f191-406d-b8a5-6331742e4f9b")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class SpanNestingBaseOnlyInThisContextActionContextAction
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="56fb1b43-30c6-4234-920d-3c0ab5c19034")]
        [UmlTaggedValueAttribute("derived", "True")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class ModlrSingletonModlrSingletonFastSortedSpansSpanFastSortedSpans
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="5874d4a9-b6c1-4867-a3b9-a21bc66df571")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class DiagramDiagramToWorkOnNorviRenStartSingletonNorviRenStartSingletonDiagramToWorkOn
        {
            
            #region Static side
            #endregion
            [UmlElementAttribute("AssociationEnd", Id="81c4ba29-880c-41bb-8490-df2f48dd0876")]
            [UmlMetaAttributeAttribute("multiplicity", (object)"0..*")]
            [UmlMetaAttributeAttribute("association", typeof(TelmeVan.ExtendedModelLayerPackage.DiagramDiagramToWorkOnNorviRenStartSingletonNorviRenStartSingletonDiagramToWorkOn), Index=1)]
            [UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
            [GeneratedCodeAttribute("ECO", "7.2.0.0")]
            public class NorviRenStartSingletonDiagramToWorkOn
            {
                
                #region Static side
                #endregion
            }
        }
        
        [UmlElementAttribute("Association", Id="5a2e6236-c7fa-4c00-aea8-4ee7d7cd9e12")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class VACStepVACStepStrategicActivityStrategicActivity
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="5a98ebc7-e9a4-499f-af05-9556fb514604")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class ReportBandFooterReportGroupAssignedIfFooter
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="5c90a335-2c3e-4e0c-9f26-a5053019653a")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class SpanValidationRuleRulesColumnValidatesColumns
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="5eb05d9e-dccd-4b3d-809a-8487e1db153b")]
        [UmlTaggedValueAttribute("derived", "True")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class ReportBandAllReportBandsInOrderReportReportAllReportBandsInOrder
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="5ee594d6-2c1c-4b4a-b7e4-3a683b4fa037")]
        [UmlTaggedValueAttribute("Eco.DerivedSettable", "True")]
        [UmlTaggedValueAttribute("derived", "True")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class SpanNestingBaseSpanNestingBaseClassDerivedClassClassDerived
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="6423faf6-aabc-432e-a4e2-cc9153e8dfa8")]
        [UmlTaggedValueAttribute("derived", "True")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class OptOutActionOptOutActionSpanNestingBaseSpanNestingBaseSpanNestingBase
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="6485ee26-8e8a-41be-a48b-e73ab84fa214")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class StrategicActivityStrategicActivityStrategicProjectStrategicProject
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="64a101ee-4c9f-46cb-914d-a3bc96861f85")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class ReportColumnReportColumnsReportBandReportBand
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="65da0754-1290-43f8-8893-54d077664ac3")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class InfrastructureServiceInfrastructureServiceInfrastructureNodeInfrastructureNode
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="6675b974-64cc-40d1-859d-fa24f95cd5d2")]
        [UmlTaggedValueAttribute("derived", "True")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class SpanIncludesMountedSpanSpan_parent
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="6780a620-3805-4c48-8dec-97ee7d93ffb5")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class StyleFontPropertiesStyleFontPropertiesStyleTargetStyleTarget
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="69f5c7c9-12b0-4c11-b512-712214ed3bdc")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class ReportReportsSpanSpan
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="71d848e7-6b0c-45a6-a9a1-2c6b0f94f5cc")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class VACStepVACStepsVACDefinitionVACDefinition
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="72f15348-f6ab-4df3-9bc4-79b76e468c9f")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class StylesInModelStylesInModelStyleTargetTypeStyleTargetTypes
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="7308c82e-445f-4527-b771-e47ca0735145")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class PlacedClassPlacedClassSpecializationConnectionSpecializationConnection
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="7340b478-03a0-4fe5-a26f-4db35e7cd923")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class VACDiagramVACDiagramPlacedVACPlacedVACs
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="73d433af-6094-49df-9177-8358cc0ff484")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class StylesInModelStylesInModelStyleThemeMeasuresStyleThemeMeasures
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="751cb541-3cfd-40e0-b703-f01710791aec")]
        [UmlTaggedValueAttribute("derived", "True")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class AbstractActionPossibleActionsNestingNestingPossibleActions
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="7770c045-e65c-4265-9380-1b5e5c3e7086")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class PlacedNotePlacedNoteShowDocumentationForModelElementModelElementShowDocumentationForModelElement
        {
            
            #region Static side
            #endregion
            [UmlElementAttribute("AssociationEnd", Id="e667c0d7-64d4-4a9e-98ee-16dc072251d5")]
            [UmlMetaAttributeAttribute("multiplicity", (object)"0..*")]
            [UmlMetaAttributeAttribute("association", typeof(TelmeVan.ExtendedModelLayerPackage.PlacedNotePlacedNoteShowDocumentationForModelElementModelElementShowDocumentationForModelElement), Index=1)]
            [UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
            [GeneratedCodeAttribute("ECO", "7.2.0.0")]
            public class PlacedNoteShowDocumentationForModelElement
            {
                
                #region Static side
                #endregion
            }
        }
        
        [UmlElementAttribute("Association", Id="77f0ed6c-08be-4bdf-84a0-db05d808f1a5")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class OptOutActionInSpanOptOutActionInSpanSpanSpan
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="78689d2e-54f7-411b-8463-d2e644dba5b5")]
        [UmlTaggedValueAttribute("derived", "True")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class SpanSpan2AbstractActionAllPossibleActionsForCompleteViewModel
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="7b927a2a-af73-4d6b-8c07-6dfa88e75652")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class VACDefinitionVACDefinitionPlacedVACPlacedVAC
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="7ce0087a-7374-4540-b047-64172103eb44")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class SpanNestingBaseSpanNestingBasePlacingContainerPlacingContainer
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="7d078899-f57d-4bd1-9e90-be36cf60cd60")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class OptOutActionOptOutActionAbstractActionAbstractAction
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="7d53c08d-23f1-4482-922a-e100012513de")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class SplitterPositionRowSplitterPositionSpanSpan2
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="7dcd4ed1-6a97-4215-a2c7-76c91eb277a6")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class PackagePackageToWorkOnNorviRenStartSingletonNorviRenStartSingletonPackageToWorkOn
        {
            
            #region Static side
            #endregion
            [UmlElementAttribute("AssociationEnd", Id="88340514-097f-46f0-bc49-d8e6a85eedaf")]
            [UmlMetaAttributeAttribute("multiplicity", (object)"0..*")]
            [UmlMetaAttributeAttribute("association", typeof(TelmeVan.ExtendedModelLayerPackage.PackagePackageToWorkOnNorviRenStartSingletonNorviRenStartSingletonPackageToWorkOn), Index=1)]
            [UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
            [GeneratedCodeAttribute("ECO", "7.2.0.0")]
            public class NorviRenStartSingletonPackageToWorkOn
            {
                
                #region Static side
                #endregion
            }
        }
        
        [UmlElementAttribute("Association", Id="7ec1be51-e241-48e9-ab3d-633af7752629")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class NorviRenStartSingletonNorviRenStartSingletonMethodToWorkOnMethodMethodToWorkOn
        {
            
            #region Static side
            #endregion
            [UmlElementAttribute("AssociationEnd", Id="561266f2-71e9-4bd6-8302-d6623dd7bf6d")]
            [UmlMetaAttributeAttribute("multiplicity", (object)"0..*")]
            [UmlMetaAttributeAttribute("association", typeof(TelmeVan.ExtendedModelLayerPackage.NorviRenStartSingletonNorviRenStartSingletonMethodToWorkOnMethodMethodToWorkOn), Index=1)]
            [UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
            [GeneratedCodeAttribute("ECO", "7.2.0.0")]
            public class NorviRenStartSingletonMethodToWorkOn
            {
                
                #region Static side
                #endregion
            }
        }
        
        [UmlElementAttribute("Association", Id="7f3c17cd-06ca-48a8-b21c-710ef85c7483")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class SpanViewModelContextContextActionContextActions
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="855175f0-45d7-4d01-b464-bb5faa8ae0e8")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class ReportBandHeaderReportGroupAssignedIfHeader
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="867c4c4c-b248-406c-9e31-aff3808fd401")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class AbstractDiagramDrawnDiagramPlacedDiagramDiagramDrawnForPlaceds
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="8842c05e-8704-4a4b-8526-ab78cc2b36ea")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class ReportColumnReportColumnsColumnColumn
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="88c4f48b-b32e-4419-9cc5-8b67ec1994b0")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class ColumnDefiningColumnReportGroupReportGroup
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="8a1385ab-fe81-407e-b8d7-7960c538a2d0")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class SpanSpanSpanVariableSpanVariables
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="8c67df45-cc18-43e0-84ba-59c151007858")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class NorviRenStartSingletonNorviRenStartSingletonClassToWorkOnClassClassToWorkOn
        {
            
            #region Static side
            #endregion
            [UmlElementAttribute("AssociationEnd", Id="f35391e4-81ef-44d8-8c25-32775bbaf456")]
            [UmlMetaAttributeAttribute("multiplicity", (object)"0..*")]
            [UmlMetaAttributeAttribute("association", typeof(TelmeVan.ExtendedModelLayerPackage.NorviRenStartSingletonNorviRenStartSingletonClassToWorkOnClassClassToWorkOn), Index=1)]
            [UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
            [GeneratedCodeAttribute("ECO", "7.2.0.0")]
            public class NorviRenStartSingletonClassToWorkOn
            {
                
                #region Static side
                #endregion
            }
        }
        
        [UmlElementAttribute("Association", Id="8cf77bf9-34b5-47d0-8085-8114ad62c764")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class SpanSpanSpanValidationRuleSpanValidations
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="8d4cbae0-68f2-4399-b6d0-063e16a85336")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class AbstractDiagramAbstractDiagramPlacedViewModelPlacedViewModels
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="9086c1e6-2834-4227-a426-b7ec4e9df467")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class FoundRowFoundRowModelElementModelElementModelElement
        {
            
            #region Static side
            #endregion
            [UmlElementAttribute("AssociationEnd", Id="d7164e83-3b87-48dd-9324-c43bfd907b86")]
            [UmlMetaAttributeAttribute("multiplicity", (object)"0..*")]
            [UmlMetaAttributeAttribute("association", typeof(TelmeVan.ExtendedModelLayerPackage.FoundRowFoundRowModelElementModelElementModelElement), Index=0)]
            [UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
            [GeneratedCodeAttribute("ECO", "7.2.0.0")]
            public class FoundRowModelElement
            {
                
                #region Static side
                #endregion
            }
        }
        
        [UmlElementAttribute("Association", Id="93355338-d422-4e2d-b558-8648fd410df6")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class InfrastructureServiceInfrastructureServiceAbstractAppAbstractApp
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="93790986-aae0-443b-999e-9eccdd66fcc8")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class ColumnActionRenderedByColumnRendersAction
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="970af997-7ed4-40c0-b5e9-a939ac337799")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class PlacedVACStepPlacedVACStepsVACDiagramVACDiagram
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="97626da6-0a9c-4431-928c-ad4d98dd1412")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class SymbolSymbolWhenNotEmptyTaggedValueTypeTaggedValueType
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="99d3559a-bcfc-437f-b165-2e3cff3ceb0d")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class PlacedNotePlacedNoteAbstractDiagramAbstractDiagram
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="9aa57e73-83e1-4bd8-a669-97991b89b183")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class ColumnMountedInColumnSpanMountedViewModel
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="9b7f9859-d365-4dfa-9b55-784f079042dd")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class ColumnColumnsPlacingContainerPlacingContainer
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="9da0ad61-8d6d-46a4-954c-f87d81bce975")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class SpanOptedOutInSpanConstraintOptOutConstraints
        {
            
            #region Static side
            #endregion
            [UmlElementAttribute("AssociationEnd", Id="ed8b3052-7085-4f6b-ba44-929185e8c7a7")]
            [UmlMetaAttributeAttribute("multiplicity", (object)"0..*")]
            [UmlMetaAttributeAttribute("association", typeof(TelmeVan.ExtendedModelLayerPackage.SpanOptedOutInSpanConstraintOptOutConstraints), Index=1)]
            [UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
            [GeneratedCodeAttribute("ECO", "7.2.0.0")]
            public class OptedOutInSpan
            {
                
                #region Static side
                #endregion
            }
        }
        
        [UmlElementAttribute("Association", Id="9df59401-ee86-4ce5-89c5-0e0b031dd53a")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class CatalogEntryUsageInputCatalogEntryUsageVACStepUsedAsInputInVACStep
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="9e0b6392-ea17-4861-87a1-22fbdd21aff4")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class SpanVariableSpanVariableToWorkOnNorviRenStartSingletonNorviRenStartSingletonSpanVariableToWorkOn
        {
            
            #region Static side
            #endregion
            [UmlElementAttribute("AssociationEnd", Id="90d4b8f8-ad8d-4e79-b517-86a977f1db55")]
            [UmlMetaAttributeAttribute("multiplicity", (object)"0..*")]
            [UmlMetaAttributeAttribute("association", typeof(TelmeVan.ExtendedModelLayerPackage.SpanVariableSpanVariableToWorkOnNorviRenStartSingletonNorviRenStartSingletonSpanVariableToWorkOn), Index=1)]
            [UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
            [GeneratedCodeAttribute("ECO", "7.2.0.0")]
            public class NorviRenStartSingletonSpanVariableToWorkOn
            {
                
                #region Static side
                #endregion
            }
        }
        
        [UmlElementAttribute("Association", Id="9e1f3505-6b57-4498-a37e-fd0263f04ed3")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class SplitterPositionColumnSplitterPositionSpanSpan
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="a1f2e14c-b662-444a-b952-011ef3d51f88")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class SpanBringUpViewModelAbstractActionShowByActions
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="a2254751-c328-4ab2-ba48-c44761837c3a")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class CatalogEntryImplementationCatalogNamesModelElementModelElement
        {
            
            #region Static side
            #endregion
            [UmlElementAttribute("AssociationEnd", Id="ea816d2d-3115-4b44-8421-be45ce467af3")]
            [UmlMetaAttributeAttribute("multiplicity", (object)"0..*")]
            [UmlMetaAttributeAttribute("association", typeof(TelmeVan.ExtendedModelLayerPackage.CatalogEntryImplementationCatalogNamesModelElementModelElement), Index=1)]
            [UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
            [GeneratedCodeAttribute("ECO", "7.2.0.0")]
            public class CatalogNames
            {
                
                #region Static side
                #endregion
            }
        }
        
        [UmlElementAttribute("Association", Id="a5c3f456-c29e-4389-b499-25f0f20395ec")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class VibeVMContentHeadVibeVMContentHeadVibeVMContentVibeVMContent
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="a6baa518-4c11-41d8-a217-cb94b72a0e3f")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class StyleColorPropertiesStyleColorPropertiesStrokeStyleTargetStyleDefinitionUsedAsStroke
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="ab860c02-88e1-4fcb-95fb-b6933b77c07d")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class VACStepInformationNeededForStepsDiagramNeededInformation
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="abfb6f8c-631a-434d-b6de-e03a6fdf3b41")]
        [UmlTaggedValueAttribute("derived", "True")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class SpanNestingBaseSpanNestingBaseOptOutActionsAbstractActionOptOutActions
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="b2b48bd1-d7e2-4b8d-b546-bd2eb049fd5a")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class PlacedClassPlacedClassAssociationEndConnectionAssociationEndConnection
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="b716a52a-39e7-4627-b236-b68472070054")]
        [UmlTaggedValueAttribute("derived", "True")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class SpanSpanPossibleActionsAbstractActionPossibleActions
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="b74875ad-a21d-4645-a0db-a89d3984e365")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class ReportBandContentReportGroupAssignedIfContent
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="b8f869c0-5a3c-4751-9408-d2d5bc504f50")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class SpanSpanApplicationViewModelApplicationViewModel
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="ba43af91-f113-4ec3-8bb1-c3e925a36b7b")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class ClassClassCategoryCategory
        {
            
            #region Static side
            #endregion
            [UmlElementAttribute("AssociationEnd", Id="07e3aa15-9faa-413d-a860-efae56061e53")]
            [UmlMetaAttributeAttribute("multiplicity", (object)"0..1")]
            [UmlMetaAttributeAttribute("association", typeof(TelmeVan.ExtendedModelLayerPackage.ClassClassCategoryCategory), Index=0)]
            [GeneratedCodeAttribute("ECO", "7.2.0.0")]
            public class Category
            {
                
                #region Static side
                #endregion
            }
        }
        
        [UmlElementAttribute("Association", Id="bbc1340c-1e5f-412f-aa4b-66a125aa1bdd")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class NorviRenStartSingletonNorviRenStartSingletonAttributeToWorkOnAttributeAttributeToWorkOn
        {
            
            #region Static side
            #endregion
            [UmlElementAttribute("AssociationEnd", Id="e8403f52-96b4-4d4d-a6c7-547e45ae8b2a")]
            [UmlMetaAttributeAttribute("multiplicity", (object)"0..*")]
            [UmlMetaAttributeAttribute("association", typeof(TelmeVan.ExtendedModelLayerPackage.NorviRenStartSingletonNorviRenStartSingletonAttributeToWorkOnAttributeAttributeToWorkOn), Index=1)]
            [UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
            [GeneratedCodeAttribute("ECO", "7.2.0.0")]
            public class NorviRenStartSingletonAttributeToWorkOn
            {
                
                #region Static side
                #endregion
            }
        }
        
        [UmlElementAttribute("Association", Id="bcd86c03-a44c-43af-b67b-437242f4dbbf")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class PlacedVACStepPlacedVACStepVACStepVACStep
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="bdbf651e-f503-458c-89a0-038b969dbf84")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class AbstractDiagramAbstractDiagramCategoryCategory
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="be88da78-6a78-45f4-8dea-21e5375ec0af")]
        [UmlTaggedValueAttribute("derived", "True")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class ColumnAllAvailableColumnsReportReportAllAvailableColumns
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="be9f5b91-b09e-4793-bf5a-0afa59a05913")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class SpanSpanVibeVMContentHeadVibeVMContentHeadSpan
        {
            
            #region Static side
            #endregion
            [UmlElementAttribute("AssociationEnd", Id="177debe2-7524-47dc-bf95-3c1211e71df9")]
            [UmlMetaAttributeAttribute("multiplicity", (object)"0..*")]
            [UmlMetaAttributeAttribute("association", typeof(TelmeVan.ExtendedModelLayerPackage.SpanSpanVibeVMContentHeadVibeVMContentHeadSpan), Index=1)]
            [GeneratedCodeAttribute("ECO", "7.2.0.0")]
            public class VibeVMContentHeadSpan
            {
                
                #region Static side
                #endregion
            }
        }
        
        [UmlElementAttribute("Association", Id="c130c1bc-f02d-4ddf-b8f7-1a47c77d4888")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class SpanViewModelToWorkOnNorviRenStartSingletonNorviRenStartSingletonViewModelToWorkOn
        {
            
            #region Static side
            #endregion
            [UmlElementAttribute("AssociationEnd", Id="55bd0e03-a7bc-40a2-b36c-8e890c6d55d7")]
            [UmlMetaAttributeAttribute("multiplicity", (object)"0..*")]
            [UmlMetaAttributeAttribute("association", typeof(TelmeVan.ExtendedModelLayerPackage.SpanViewModelToWorkOnNorviRenStartSingletonNorviRenStartSingletonViewModelToWorkOn), Index=1)]
            [UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
            [GeneratedCodeAttribute("ECO", "7.2.0.0")]
            public class NorviRenStartSingletonViewModelToWorkOn
            {
                
                #region Static side
                #endregion
            }
        }
        
        [UmlElementAttribute("Association", Id="c18d787c-706e-4ee0-a669-5e6ee174606d")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class AbstractDiagramAbstractDiagramPlacedDiagramPlacedDiagrams
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="c2946cca-fd33-4e8e-a5a3-ce10c5aaf9af")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class VACStepInformationUpdatedByStepsDiagramUpdatedInformation
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="c60dca29-9b5e-475c-8cea-eeed71075339")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class ColumnGroupBoxColumnGrouped
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="c67e9af3-abea-406f-935c-cb8574212a7e")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class FoundRowFoundRowAbstractDiagramAbstractDiagramAbstractDiagram
        {
            
            #region Static side
            #endregion
            [UmlElementAttribute("AssociationEnd", Id="eb49a1a7-2303-4d54-baae-732f03da1c24")]
            [UmlMetaAttributeAttribute("multiplicity", (object)"0..*")]
            [UmlMetaAttributeAttribute("association", typeof(TelmeVan.ExtendedModelLayerPackage.FoundRowFoundRowAbstractDiagramAbstractDiagramAbstractDiagram), Index=1)]
            [GeneratedCodeAttribute("ECO", "7.2.0.0")]
            public class FoundRowAbstractDiagram
            {
                
                #region Static side
                #endregion
            }
        }
        
        [UmlElementAttribute("Association", Id="c782a3f7-64e9-4eda-9da0-ba74bd162fcf")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class SpanViewModelsAccessGroupAccessGroups
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="c9b78fbd-813e-41a5-b732-510c195abb08")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class SymbolSymbolAbstractActionAbstractAction
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="cfaa5a9c-c213-46bb-b784-f30e3a336362")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class PlacedClassPlacedClassAssociationConnectionAssociationConnection
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="d1ed66f9-7b3d-4689-a24e-ed868d3cfdb5")]
        [UmlTaggedValueAttribute("persistence", "transient")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class ColumnUsedColumnTransientSubColAsTransientSubCol
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="d256b23b-1910-4481-972e-0629aebde5f0")]
        [UmlTaggedValueAttribute("persistence", "transient")]
        [UmlTaggedValueAttribute("derived", "True")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class ReportGroupOwningReportGroupReportBandReportBandOwningReportGroup
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="d339f191-4f5a-4604-9153-a238d397ec74")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class AppPartAppPartsAppApp
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="d5c6168c-0827-4a51-b5fd-b5dbad903d10")]
        [UmlTaggedValueAttribute("derived", "True")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class ContextActionContextAction2SpanNestingBaseAvailable
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="d5fc8508-81fa-4303-923a-0ad690a5e379")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class StyleTargetStyleTargetsStyleDefinitionStyleDefinition
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="d73e1a97-9eeb-4552-92d4-3b5d5f928262")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class SnippetSnippetSnippetPartSnippetParts
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="d796b75d-59bc-475b-b843-50e721fb2a0f")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class ReportGroupOwningReportGroupReportGroupSubGroups
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="d821db56-a42d-4752-9862-21e48759c1b9")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class StyleTargetStyleDefinitionUsedAsFillStyleColorPropertiesStyleColorPropertiesFill
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="d9270360-7321-4e6b-9b25-6807881891b3")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class StrategicActivityStrategicActivityInfrastructureNodeInfrastructureNode
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="d9b52afa-a189-4000-bb27-1c04279ccc43")]
        [UmlTaggedValueAttribute("persistence", "transient")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class ColumnOwningColumnTransientSubColTransientSubCols
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="db80e611-420a-4d86-a094-5a95d77d8f79")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class SpanSpanCategoryCategory
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="dc817415-9b34-4802-b876-2354f33ae943")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class ActorActorUserStoryUserStory
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="dd110734-0d7b-42b4-a208-1b9d08ba76a7")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class VACStepVACStepBusinessServiceBusinessService
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="dea25b2e-079e-4101-aa67-bfc0f99e6a72")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class BaseViaPointBaseViaPointLinkClassConnectViaPointLinkClassConnectViaPoint
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="dec5d4a1-9efe-4099-b017-7326d0d2bea1")]
        [UmlTaggedValueAttribute("derived", "True")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class ConstraintPossibleConstraintsSpanSpanPossibleConstraints
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="defd579c-a085-4fff-af2d-ae391daf5424")]
        [UmlTaggedValueAttribute("derived", "True")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class AttributeFilteredSortedAttributesPlacedClassPlacedClass3
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="dfaf2337-8e77-4f63-8000-f2b1438203db")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class AbstractAppInformationProvidedByAppsDiagramProvidesInformation
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="e259f12b-6c40-47e5-9e7a-f2992c142c69")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class TaggedValueTypeValueTaggedValueTypeValueSymbolSymbol
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="e4a00743-60af-4e09-bbf4-c720265a32b2")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class StyleFontStyleFontStyleFontPropertiesStyleFontProperties
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="e53f3b68-3582-4567-9d6e-d5c36a687cf5")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class AccessGroupAccessGroupsAbstractActionAbstractActions
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="e5683462-712d-44ee-8e32-4128fcbc7821")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class StyleColorPropertiesStyleColorPropertiesFontStyleTargetStyleDefinitionUsedAsFontColor
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="e5cb2999-94b4-4f5e-a9a4-13e8b25336b8")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class AbstractActionAbstractActionMenuGroupMenuGroup
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="e683f68d-0441-43cc-9ee4-7f8ad55afb3a")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class CatalogEntryImplementationCatalogEntryImplementationCatalogEntryCatalogEntry
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="e74981ee-8215-4f58-ae61-eced31c1c436")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class TechnologyTechnologyAbstractAppAbstractApp
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="e8eb4a54-f10f-4b60-a955-036c4330ba31")]
        [UmlTaggedValueAttribute("derived", "True")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class ModlrSingletonModlrSingletonFastSortedClassesClassFastSortedClasses
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="ed9df9e9-f718-47a9-ac24-3e6841d60a81")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class SpanSpanPlacedViewModelPlacedViewModel
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="f0014e80-827a-41b5-af9f-7b84a3ec5430")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class AbstractDiagramDiagramsVACDefinitionVACDefinition
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="f02d881e-1b28-4ada-865d-0897f55bfa9e")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class RenameOperationRenameOperationRenameThouchedExpressionRenameThouchedExpression
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="f0fc62ea-c386-46a9-bab8-68f22c49e000")]
        [UmlTaggedValueAttribute("derived", "True")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class PlacedClassPlacedClass2MethodFilteredSortedMethods
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="f3e55031-08a3-4e64-b35e-93260d025783")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class CatalogEntryUsageResourcesVACStepUsedAsResourceInVACStep
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="f3fbc5bc-556f-4025-93c9-f9cebe7caff3")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class PlacedClassPlacedClassDiagramDiagram
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="f451a931-93aa-4eda-88d8-ab1004072506")]
        [UmlTaggedValueAttribute("derived", "True")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class SpanNestingBaseAllPossibleActionPositionsClassActionClassActionAllPossibleActionPositions
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="faa7b315-e93b-45a1-bb39-05e72dd057cd")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class StyleDefinitionStyleDefinitionsStylesInModelStylesInModel
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="fac09a7d-3b18-444b-843b-69f2e6f0db3e")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class NorviRenStartSingletonNorviRenStartSingletonAssociationEndAssociationEndAssociationEndToWorkOn
        {
            
            #region Static side
            #endregion
            [UmlElementAttribute("AssociationEnd", Id="a5977634-ef51-42c5-a77e-a698b3766dab")]
            [UmlMetaAttributeAttribute("multiplicity", (object)"0..*")]
            [UmlMetaAttributeAttribute("association", typeof(TelmeVan.ExtendedModelLayerPackage.NorviRenStartSingletonNorviRenStartSingletonAssociationEndAssociationEndAssociationEndToWorkOn), Index=1)]
            [UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
            [GeneratedCodeAttribute("ECO", "7.2.0.0")]
            public class NorviRenStartSingletonAssociationEnd
            {
                
                #region Static side
                #endregion
            }
        }
        
        [UmlElementAttribute("Association", Id="fce05a03-71c3-422c-8cef-7d1df202386d")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class ColumnExecutedByAbstractActionActionToExecute
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="fd0e9a1a-1425-43c6-9034-c80b44cadcf3")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class TechnologyTechnologyInfrastructureNodeInfrastructureNode
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="fe108755-7f43-475c-bc53-d48886f7123b")]
        [UmlTaggedValueAttribute("Eco.DerivedSettable", "True")]
        [UmlTaggedValueAttribute("derived", "True")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class StyleFontPropertiesStyleFontProperties2StyleFontStyleFontWithSideEffects
        {
            
            #region Static side
            #endregion
        }
        
        [UmlElementAttribute("Association", Id="ffae93d8-4190-43d4-9fcd-576aa0144933")]
        [GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class SpanSpansVACDefinitionVACDefinition
        {
            
            #region Static side
            #endregion
        }
    }
}
