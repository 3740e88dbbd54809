#pragma warning disable 1591

namespace TelmeVan {

  // The checksum argument is a fixed integer literal; nothing in this code computes or compares
  // it, so editing it by hand changes only the stored value. The Package element on the next line
  // carries the Id that identifies this package in the model, in the same way that each
  // Association and AssociationEnd class below carries an Id of its own.
  [global::Eco.UmlCodeAttributes.ChecksumAttribute(-944994396)]
  [global::Eco.UmlCodeAttributes.UmlElementAttribute("Package", Id="1eebc31e-a094-4a99-9109-cfc66382d16d")]
  [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.DefaultSuperClass", "MdrSuper")]
  [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.ModeledName", "ExtendedModelLayer")]
  [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::TelmeVan.TransitionTarget))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::TelmeVan.Nesting))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::TelmeVan.Documentation))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::TelmeVan.Span))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::TelmeVan.TaggedValueType))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::TelmeVan.DocPackage))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::TelmeVan.DocRoot))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::TelmeVan.TransitionSource))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::TelmeVan.PlacedState))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::TelmeVan.AbstractDiagram))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::TelmeVan.AttributeStateDiagram))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::TelmeVan.DiagramPlaced))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::TelmeVan.TaggedValueTypeValue))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::TelmeVan.TagExtension))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::TelmeVan.Column))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::TelmeVan.StyleFont))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::TelmeVan.AssociationConnection))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::TelmeVan.CommentFromCloud))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::TelmeVan.Technology))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::TelmeVan.SpecializationConnection))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::TelmeVan.StyleFontProperties))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::TelmeVan.AssociationEndConnection))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::TelmeVan.TransientSubCol))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::TelmeVan.MaterialDesignIconTransient))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::TelmeVan.StyleTargetType))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::TelmeVan.SplitterPosition))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::TelmeVan.CatalogEntry))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::TelmeVan.CatalogEntryUsage))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::TelmeVan.InfrastructureNode))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::TelmeVan.BusinessService))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::TelmeVan.PlacingContainer))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::TelmeVan.App))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::TelmeVan.CatalogEntryImplementation))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::TelmeVan.GeneralizationConnection))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::TelmeVan.ClassAction))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::TelmeVan.RenameOperation))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::TelmeVan.Report))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::TelmeVan.ReportColumn))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::TelmeVan.SpanNestingBase))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::TelmeVan.MenuGroup))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::TelmeVan.AccessGroup))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::TelmeVan.SpanVariable))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::TelmeVan.FreeAirViaPoint))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::TelmeVan.ContextAction))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::TelmeVan.ApplicationViewModel))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::TelmeVan.VACStep))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::TelmeVan.CatalogEntryState))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::TelmeVan.ReportGroup))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::TelmeVan.StrategicProject))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::TelmeVan.GlobalAction))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::TelmeVan.OptOutActionInSpan))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::TelmeVan.OptOutActionInNesting))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::TelmeVan.RenameThouchedExpression))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::TelmeVan.Category))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::TelmeVan.FindInModelSingleton))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::TelmeVan.PlacedDiagram))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::TelmeVan.PlacedVACStep))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::TelmeVan.AbstractAction))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::TelmeVan.PlacedViewModel))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::TelmeVan.UserStory))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::TelmeVan.ValueStoreForCodeGenAttribute))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::TelmeVan.SpanValidationRule))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::TelmeVan.PlacedNote))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::TelmeVan.Snippet))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::TelmeVan.StylesInModel))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::TelmeVan.SnippetPart))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::TelmeVan.OptOutAction))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::TelmeVan.Actor))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::TelmeVan.StyleTarget))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::TelmeVan.ModlrSingleton))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::TelmeVan.Symbol))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::TelmeVan.FoundRow))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::TelmeVan.ReportBand))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::TelmeVan.PlacedClass))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::TelmeVan.CriteriaForServerSideExecute))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::TelmeVan.LinkClassConnectViaPoint))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::TelmeVan.VACDefinition))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::TelmeVan.StyleDefinition))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::TelmeVan.AbstractApp))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::TelmeVan.StyleColorProperties))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::TelmeVan.AppPart))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::TelmeVan.PlacedVAC))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::TelmeVan.InfrastructureService))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::TelmeVan.BaseViaPoint))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::TelmeVan.BusinessMotivation))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::TelmeVan.VACDiagram))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::TelmeVan.Diagram))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::TelmeVan.Replacer))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::TelmeVan.StylesInModelAbstract))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::TelmeVan.RootedPoint))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::TelmeVan.ModelDocumentation))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::TelmeVan.StrategicActivity))]
  [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::TelmeVan.NorviRenStartSingleton))]
  [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.DefaultSuperClass", "MdrSuper")]
  public abstract class ExtendedModelLayerPackage {
    // An Association marker class: it is empty, its Id string identifies the association, and its
    // only content is the end class nested inside it, which refers back here by typeof. Keeping
    // the end nested inside the association it belongs to lets two different associations each
    // have an end of the same name.
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="{07329d59-8949-4d11-8179-52180b5df7c5}")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class AttributeStateDiagramStateMachine {
      /// <summary>
      /// End at Index 0 with multiplicity 0..1, so one object at the opposite end links to either
      /// no AttributeStateDiagram or exactly one. The Eco.BusinessDeleteRule value
      /// NeedNotBeEmptyNoWarning lets an object be deleted while this end still holds a link, and
      /// produces no warning about it.
      /// </summary>
      [global::Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="{4de02181-d76d-4bc5-896b-d8f23465f98a}")]
      [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(global::TelmeVan.ExtendedModelLayerPackage.AttributeStateDiagramStateMachine), Index = 0)]
      [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..1")]
      [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
      [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
      public class AttributeStateDiagram {
      }
    }
    // Association with a single described end, SpecializationConnection, at Index 0. No class
    // describes the end at Index 1, so the multiplicity and rules of that end are not stated in
    // this package class.
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="{0b8a4069-1e77-455e-a2ac-a50b5a01d160}")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class SpecializationConnectionClass {
      /// <summary>
      /// Multiplicity 0..* has a lower bound of 0 and no upper bound: one object at the opposite
      /// end may link to zero, one or any number of SpecializationConnection objects. This pattern
      /// of Index 0, 0..* and NeedNotBeEmptyNoWarning recurs for the GeneralizationConnection end
      /// further down.
      /// </summary>
      [global::Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="{60c66712-2ec5-44b2-8b42-45ed8b0c5690}")]
      [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(global::TelmeVan.ExtendedModelLayerPackage.SpecializationConnectionClass), Index = 0)]
      [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..*")]
      [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
      [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
      public class SpecializationConnection {
      }
    }
    // Declares only an association and its Id, with no nested end class, so no multiplicity,
    // ordering or delete rule is recorded for it here. Many associations below have the same
    // marker-only shape; for these the Id is the only data the class carries.
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="{17e18b24-a31f-457e-a9d9-48ee6868c077}")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class PlacedStateTransitionTarget {
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="{18fb6bdd-447e-4558-94b2-1c50f2835c64}")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class SpanClass {
      /// <summary>
      /// The nested class is named Span, the same as the top-level TelmeVan.Span listed among the
      /// owned elements. Inside SpanClass the short name Span resolves to this nested class, which
      /// is why the attribute arguments always spell out types from global::. The end sits at Index
      /// 0, is many-valued, and tolerates leftover links on delete.
      /// </summary>
      [global::Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="{77a01871-7bde-4a6d-8395-a1b767cc5c01}")]
      [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(global::TelmeVan.ExtendedModelLayerPackage.SpanClass), Index = 0)]
      [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..*")]
      [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
      [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
      public class Span {
      }
    }
    // Its single end is called AttributeStateDiagram, the same name as the end of
    // AttributeStateDiagramStateMachine above. The two nested classes do not clash because each
    // one lives in a different containing class, and the typeof argument in each end's association
    // attribute decides which association the end belongs to.
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="{29a448f1-4cb3-4416-a4c5-58758b476149}")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class ClassStateDiagramClass {
      /// <summary>
      /// Same Index 0 and 0..1 as the earlier AttributeStateDiagram end, but this one also sets
      /// Eco.Embed to False. In this class that tag appears only on single-valued ends, here and on
      /// the PlacedState end of PlacedStateVertex, and always with the value False.
      /// </summary>
      [global::Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="{79e81df7-21db-49b8-a4dd-0611e8a609ac}")]
      [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(global::TelmeVan.ExtendedModelLayerPackage.ClassStateDiagramClass), Index = 0)]
      [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..1")]
      [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
      [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.Embed", "False")]
      [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
      public class AttributeStateDiagram {
      }
    }
    // TransitionSourceTransition and TransitionTargetTransition, further down, share one shape:
    // each describes a 0..* end at Index 0 named after the transition endpoint class, with
    // NeedNotBeEmptyNoWarning. Each has its own association Id, so a change to one does not carry
    // over to the other.
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="{38e2de87-bd3b-47b4-bf04-42b91ad64141}")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class TransitionSourceTransition {
      [global::Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="{315798a8-7f9a-4cd6-a913-3aa61c3238b9}")]
      [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(global::TelmeVan.ExtendedModelLayerPackage.TransitionSourceTransition), Index = 0)]
      [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..*")]
      [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
      [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
      public class TransitionSource {
      }
    }
    // The only association in this class whose end is tagged Eco.Ordered; every other many-valued
    // end here leaves ordering unset.
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="{4f92e123-17ea-438f-b870-fea043402293}")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class PlacedClassStructuralFeature {
      /// <summary>
      /// Eco.Ordered True makes the PlacedClass links on this end an ordered list rather than an
      /// unordered collection, so the position of each link is part of the data. With multiplicity
      /// 0..*, the list may also be empty. The end sits at Index 0 and uses the lenient delete
      /// rule.
      /// </summary>
      [global::Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="{f5884b9c-12cb-4ba9-8241-b0e131229cff}")]
      [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(global::TelmeVan.ExtendedModelLayerPackage.PlacedClassStructuralFeature), Index = 0)]
      [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..*")]
      [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.Ordered", "True")]
      [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
      [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
      public class PlacedClass {
      }
    }
    // Association between a tagged value type and its values, recorded by Id only; no end class
    // and no tagged value narrows it.
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="{51f7dc3e-7822-453a-b245-f94e81ab09d0}")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class TaggedValueTypeTaggedValueTypeValue {
    }
    // Association whose single end, PlacedState, is single-valued and not embedded.
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="{5346b975-fbfe-4f33-b5cf-68c530b4aad7}")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class PlacedStateVertex {
      /// <summary>
      /// Index 0, 0..1, and Eco.Embed False, as on the AttributeStateDiagram end of
      /// ClassStateDiagramClass. An object at the opposite end refers to at most one PlacedState
      /// through this association: for example, a second link would exceed the upper bound of 1.
      /// </summary>
      [global::Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="{30966c7d-2787-4d01-afd5-506485c0318f}")]
      [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(global::TelmeVan.ExtendedModelLayerPackage.PlacedStateVertex), Index = 0)]
      [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..1")]
      [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
      [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.Embed", "False")]
      [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
      public class PlacedState {
      }
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="{57b8fa14-89a0-4366-b12e-bd48c61d86ac}")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class SpanColumn {
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="{5cdda4cc-bd08-44be-a90c-4435c54f495b}")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class SpanNesting {
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="{5f97ac42-1174-4026-a149-63e24f81260f}")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class DocumentationDocPackage {
    }
    // Its end, GeneralizationConnection, mirrors the SpecializationConnection end of
    // SpecializationConnectionClass: Index 0, 0..*, and NeedNotBeEmptyNoWarning. The two are still
    // distinct associations because their Ids differ.
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="{69fc486c-5213-493d-bd19-eafb89e3fc98}")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class GeneralizationConnectionClass {
      [global::Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="{36884d8c-4d1d-4e0c-a558-1953f53cd641}")]
      [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(global::TelmeVan.ExtendedModelLayerPackage.GeneralizationConnectionClass), Index = 0)]
      [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..*")]
      [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
      [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
      public class GeneralizationConnection {
      }
    }
    // Unlike most association classes here, this name does not spell out the classes it connects.
    // Its nested end is still called PlacedClass, which makes it the second of the three nested
    // classes with that name.
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="{73de01e4-6649-40ee-aff3-3bf5c2ff63a2}")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class PickedFeatures {
      /// <summary>
      /// Index 0 and 0..* as on the PlacedClass end of PlacedClassStructuralFeature, but without
      /// Eco.Ordered, so links on this end are not kept in a defined order.
      /// </summary>
      [global::Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="{9f35d2ea-d252-47a3-bcdc-c14f2d4d8121}")]
      [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(global::TelmeVan.ExtendedModelLayerPackage.PickedFeatures), Index = 0)]
      [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..*")]
      [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
      [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
      public class PlacedClass {
      }
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="{8667889e-9553-4601-80f5-99c610847906}")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class PlacedStateStateConnection {
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="{89910300-7404-46ef-95b2-3fb170f43432}")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class DocumentationDocRoot {
    }
    // Its single end, Nesting, sits at Index 0 with 0..* and the lenient delete rule, so one
    // object at the opposite end may have any number of Nesting objects linked, including none.
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="{9293a757-bd4c-4bd9-84e9-b6151f326d59}")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class NestingClass {
      [global::Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="{19e04f89-9249-47dc-a1aa-02f9f67e3b32}")]
      [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(global::TelmeVan.ExtendedModelLayerPackage.NestingClass), Index = 0)]
      [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..*")]
      [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
      [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
      public class Nesting {
      }
    }
    // The third association in this class with an end named PlacedClass, and the only one of the
    // three where that end is the second end of its association.
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="{979d40fe-a0c6-4ba7-ada3-c3ca3594e885}")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class ClassPlacedClass {
      /// <summary>
      /// Index 1 places this end second in its association, whereas the PlacedClass ends of
      /// PlacedClassStructuralFeature and PickedFeatures sit at Index 0. No end class here
      /// describes the end at Index 0 of ClassPlacedClass.
      /// </summary>
      [global::Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="{f2d1d74a-e164-46a7-93bf-1922b34ee1d3}")]
      [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(global::TelmeVan.ExtendedModelLayerPackage.ClassPlacedClass), Index = 1)]
      [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..*")]
      [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
      [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
      public class PlacedClass {
      }
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="{9d942483-27de-419f-85a1-44403f2200af}")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class TagExtensionTaggedValueType {
    }
    // NestingColumn and ColumnNesting, the next marker, are separate associations with different
    // Ids, even though their names hold the same two words in swapped order. Nothing in these
    // attributes makes one the inverse of the other.
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="{a4e698d2-3b22-4e31-824e-3fa861985e63}")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class NestingColumn {
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="{abce3c6d-70dd-4db1-9d5f-58616255933e}")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class ColumnNesting {
    }
    // One of the two associations here whose described end carries an Eco.DeleteAction tagged
    // value; the other is ClassClassToPerformActionOnClassActionClassActions.
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="{b8aab114-e967-4903-af98-00ecd3f66e33}")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class AssociationEndAssociationEndConnection {
      /// <summary>
      /// Alongside the usual 0..* at Index 1 and NeedNotBeEmptyNoWarning, this end sets
      /// Eco.DeleteAction to Cascade. Most ends in this class carry no DeleteAction tag, so
      /// deletion around AssociationEndConnection objects follows a different rule from that of its
      /// neighbours.
      /// </summary>
      [global::Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="{37faa79f-cb3c-49f7-861f-478189b056ae}")]
      [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(global::TelmeVan.ExtendedModelLayerPackage.AssociationEndAssociationEndConnection), Index = 1)]
      [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..*")]
      [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.DeleteAction", "Cascade")]
      [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
      [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
      public class AssociationEndConnection {
      }
    }
    // The AssociationConnection end is second in its association and many-valued, with no delete
    // action beyond the lenient business rule.
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="{e7ca3e93-ba67-45c4-b992-1b6affc51604}")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class AssociationAssociationConnection {
      /// <summary>
      /// Compared with the AssociationEndConnection end above, this end has the same Index 1,
      /// multiplicity and business delete rule, but no Eco.DeleteAction Cascade. This is the only
      /// difference between the two connection ends in this class.
      /// </summary>
      [global::Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="{04193dd0-ce52-4b5e-b90f-6822f22e75dd}")]
      [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(global::TelmeVan.ExtendedModelLayerPackage.AssociationAssociationConnection), Index = 1)]
      [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..*")]
      [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
      [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
      public class AssociationConnection {
      }
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="{f3febfde-045d-4d40-9a8a-086748534ba9}")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class ClassStateDiagramPlacedState {
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="{f9a1bbc3-9b46-4a4e-83f7-dcdeed6a522c}")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class AssociationConnectionAssociationEndConnection {
    }
    // The transition target counterpart of TransitionSourceTransition; its end is described in the
    // same way under a different association Id.
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="{ffa05b4e-dd7c-416c-be5a-a9f904f75443}")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class TransitionTargetTransition {
      [global::Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="{110d311e-e83b-4af6-99d2-4121f4d50169}")]
      [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(global::TelmeVan.ExtendedModelLayerPackage.TransitionTargetTransition), Index = 0)]
      [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..*")]
      [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
      [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
      public class TransitionTarget {
      }
    }
    // From here on the association Ids are written without braces, while the ones above are
    // enclosed in braces. Both forms are passed as plain strings and are kept exactly as written,
    // since the Id is the value that names each element.
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="031c43e9-fbd8-4804-adb6-25d6ca397889")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class ReportGroupMainGroupsReportReport {
    }
    // The first of a family of associations whose names join NorviRenStartSingleton with a
    // ToWorkOn role; each declares one end named after that role.
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="0467609d-f348-4a26-8fe4-761f25c4ab0c")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class AbstractActionActionToWorkOnNorviRenStartSingletonNorviRenStartSingletonActionToWorkOn {
      /// <summary>
      /// This end sits at Index 0, while the other NorviRenStartSingleton ToWorkOn ends in this
      /// class sit at Index 1. All of them are 0..*, so any number of linked objects, including
      /// none, is allowed on the end.
      /// </summary>
      [global::Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="3cb5224b-f91f-4ab9-a61b-5c92b5e34238")]
      [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(global::TelmeVan.ExtendedModelLayerPackage.AbstractActionActionToWorkOnNorviRenStartSingletonNorviRenStartSingletonActionToWorkOn), Index = 0)]
      [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..*")]
      [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
      [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
      public class NorviRenStartSingletonActionToWorkOn {
      }
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="04a5b88d-4a90-45d3-9d0c-5f3441cf3fd4")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class ReportAssignedIfMainHeaderReportBandHeader {
    }
    // The association name repeats both class names and both role names, as most of the brace-free
    // Ids below do; the class name is the only place in this code that records them for a
    // marker-only association.
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="05d88df4-ee10-422e-b4f6-cf035899bc6d")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class StyleTargetTypeStyleTargetTypeStyleTargetStyleTargets {
    }
    // Second of the two associations whose end carries Eco.DeleteAction Cascade; see
    // AssociationEndAssociationEndConnection for the first one.
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="05d9d449-f090-4e70-887a-055c7345ef08")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class ClassClassToPerformActionOnClassActionClassActions {
      /// <summary>
      /// The ClassActions end is second, many-valued, and tagged both Cascade and
      /// NeedNotBeEmptyNoWarning, the same combination as the AssociationEndConnection end. A
      /// change to the delete behaviour of one of these two ends does not carry over to the other,
      /// because each is tagged separately.
      /// </summary>
      [global::Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="21e3d520-b60c-41d0-9a9a-f9cd13c6b635")]
      [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(global::TelmeVan.ExtendedModelLayerPackage.ClassClassToPerformActionOnClassActionClassActions), Index = 1)]
      [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..*")]
      [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.DeleteAction", "Cascade")]
      [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
      [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
      public class ClassActions {
      }
    }
    // Tagged derived True: the links of this association are computed from other model data rather
    // than stored, and it declares no end classes. Unless a derived association also carries
    // Eco.DerivedSettable, which only a few here do, it is meant to be read, not assigned.
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="09d896e9-f050-42d8-a272-08e4cd2aa25f")]
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("derived", "True")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class SpanNestingBaseSpanNestingBaseActionsAvailableForActionButtonAbstractActionActionsAvailableForActionButton {
    }
    // Another NorviRenStartSingleton ToWorkOn association, this time for span validation rules.
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="0b5f9935-c1fb-44cc-ab59-a5d37026b878")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class NorviRenStartSingletonNorviRenStartSingletonSpanValidationRuleToWorkOnSpanValidationRuleSpanValidationRuleToWorkOn {
      /// <summary>
      /// The only end of the ToWorkOn family without an Eco.BusinessDeleteRule tag, so deleting an
      /// object that still holds links on this end falls under the default rule rather than
      /// NeedNotBeEmptyNoWarning. Otherwise it matches its siblings: Index 1 and 0..*.
      /// </summary>
      [global::Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="a997b055-3f72-4965-940d-58e66fe4b739")]
      [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(global::TelmeVan.ExtendedModelLayerPackage.NorviRenStartSingletonNorviRenStartSingletonSpanValidationRuleToWorkOnSpanValidationRuleSpanValidationRuleToWorkOn), Index = 1)]
      [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..*")]
      [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
      public class NorviRenStartSingletonSpanValidationRuleToWorkOn {
      }
    }
    // The associations from here to the next ended one are marker-only: each records an Id and
    // nothing else, so their ends, multiplicities and rules are not stated in this class.
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="0d731835-3e2f-46fd-aada-0d278b69cbca")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class OptOutActionInNestingOptOutActionInNestingNestingNesting {
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="0f29035c-3ac5-4f59-9208-4c98ce476f3a")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class VACStepVACStepUserStoryUserStory {
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="0f7ff9af-f89e-4e1a-9edf-5773dfabe316")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class StyleColorPropertiesStyleColorPropertiesStylesInModelStylesInModel {
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="0faf4b50-f5ac-4eb3-a43c-38ca1517374b")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class ReportBringUpReportAbstractActionShownByActions {
    }
    // ReportBandRepeatingHeaderReportGroupAssignedIfRepeatingHeader and the other report band
    // associations below, such as the header, footer and content ones, are each a separate
    // association with its own Id, even though their names share classes.
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="13482ab1-9435-45d3-a931-9a701d870bd3")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class ReportBandRepeatingHeaderReportGroupAssignedIfRepeatingHeader {
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="15a3dc08-56b7-4616-9081-0c9e324200ec")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class CatalogEntryStateCatalogEntryStateCatalogEntryCatalogEntry {
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="167ce492-6612-4186-b31a-798243850b9b")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class FindInModelSingletonFindInModelSingletonFoundRowFoundRows {
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="1938f70b-3185-48af-81b2-4488df907415")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class BusinessServiceBusinessServiceAbstractAppAbstractApp {
    }
    // Derived association with no ends listed; a derived association carries no stored links, so
    // its content comes only from the derivation.
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="19a0f7ff-2729-46e1-8b06-d74f149dfaa7")]
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("derived", "True")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class PlacedClassPlacedClass2StructuralFeatureStructuralFeaturesEffective {
    }
    // Derived, like
    // SpanNestingBaseAllPossibleActionPositionsClassActionClassActionAllPossibleActionPositions
    // further down; the two differ in name by WithOptOut and have separate Ids, so each is
    // computed on its own.
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="1ae6148c-6da2-4180-aa16-6e85326d9e58")]
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("derived", "True")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class SpanNestingBaseAllPossibleActionPositionsWithOptOutClassActionClassActionAllPossibleActionPositionsWithOptOut {
    }
    // Association with one described end, DropAction.
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="210ff791-5717-4ed3-b3ec-4864af34f901")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class ClassDraggedArgumentClassClassActionDropAction {
      /// <summary>
      /// DropAction is the second end, 0..*, with the lenient delete rule. As with the other Index
      /// 1 ends here, the end at Index 0 has no class in this package.
      /// </summary>
      [global::Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="0bfd214a-8404-4426-a67f-0404434d5e64")]
      [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(global::TelmeVan.ExtendedModelLayerPackage.ClassDraggedArgumentClassClassActionDropAction), Index = 1)]
      [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..*")]
      [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
      [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
      public class DropAction {
      }
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="21103147-bf66-4cee-a862-08a780facfbd")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class SpanSpanCriteriaForServerSideExecuteCriteriaForServerSideExecute {
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="21b226cd-360c-422c-a3c6-e495f216706d")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class DiagramPlacedDiagramPlacedCommentFromCloudCommentFromCloud {
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="24fba4e5-df65-4d75-9c4e-f8b20c622950")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class PlacedClassPlacedClassGeneralizationConnectionGeneralizationConnection {
    }
    // Association with one described end, DuckTypedBy, at Index 1.
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="26dbf3f3-cc9e-498d-942b-d7eedd164c76")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class SpanDuckTypedByClassDuckTypesTo {
      /// <summary>
      /// Multiplicity 0..* with no Eco.BusinessDeleteRule tag, one of the few ends here left on the
      /// default delete rule. Adding the tag would change how a delete treats links that remain on
      /// this end.
      /// </summary>
      [global::Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="fbc0d456-fdd6-48a8-94c3-ea2d496ecc24")]
      [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(global::TelmeVan.ExtendedModelLayerPackage.SpanDuckTypedByClassDuckTypesTo), Index = 1)]
      [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..*")]
      [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
      public class DuckTypedBy {
      }
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="2b549fbe-55d7-405b-bbb7-e596be23f204")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class ReportBandFooterReportAssignedIfMainFooter {
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="2bca7c7b-6350-41fe-8845-b2047da29a66")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class StyleFontPropertiesStyleFontPropertiesStylesInModelStylesInModel {
    }
    // Derived association, computed rather than stored. The trailing 3 in the name, like the 2
    // suffixes elsewhere, is part of the name and is kept as written.
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="2d134690-4861-4a43-ad31-5519250b9f8a")]
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("derived", "True")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class AbstractActionAllNonOptOutActionsForCompleteViewModelSpanSpan3 {
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="2f916f58-9468-47f6-8ad4-fa903b426362")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class PlacingContainerChildContainersPlacingContainerParent {
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="2fd271b3-9039-4dcf-aa79-accc278b4c1f")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class ReplacerReplacersSnippetSnippet {
    }
    // Derived and without end classes; its name lists AbstractDiagram and DiagramPlaced roles, but
    // the attributes record only the Id and the derived flag.
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="3037d5a2-7b6b-4fcc-834a-682c73771d02")]
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("derived", "True")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class AbstractDiagramAbstractDiagramGenericDiagramPlacedDiagramPlacedAbstractDiagramGeneric {
    }
    // Derived association with no listed ends; its links are computed, so code reads them and does
    // not set them.
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="32f85674-693c-4d22-90f6-0b33bc390d1b")]
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("derived", "True")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class SpanOwningSpanSpanNestingBaseSpanNestingBaseOwningSpan {
    }
    // Association with one described end, ModelDocumentation, that is single-valued and the only
    // end declared with composite aggregation.
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="35ba9e01-6ff7-4cbe-94bd-5d66e457ee05")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class ModelElementModelElementModelDocumentationModelDocumentation {
      /// <summary>
      /// The only end in this class that declares an aggregation kind, AggregationKind.Composite,
      /// taken from the Eco.UmlRt namespace; every other end leaves aggregation unset. With 0..1,
      /// one object at the opposite end links to no ModelDocumentation or exactly one. It sits at
      /// Index 1.
      /// </summary>
      [global::Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="bc94f123-552e-4d24-b814-7c7d77281a9b")]
      [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("aggregation", global::Eco.UmlRt.AggregationKind.Composite)]
      [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(global::TelmeVan.ExtendedModelLayerPackage.ModelElementModelElementModelDocumentationModelDocumentation), Index = 1)]
      [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..1")]
      [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
      [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
      public class ModelDocumentation {
      }
    }
    // Derived association with no ends listed here; the TransientSubCol classes it names also
    // appear in the transient associations further down, which are tagged for persistence rather
    // than derivation.
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="360f8a93-fbeb-4b64-b802-d01d5e7fae67")]
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("derived", "True")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class ColumnColumnTransientSubColsEnsuredTransientSubColTransientSubColsEnsured {
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="36f696eb-b752-495d-acb7-79497baeeb58")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class AbstractAppAbstractAppApplicationViewModelApplicationViewModel {
    }
    // Association with one described end, PartOfStep.
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="38abc4ba-b402-4786-985e-81040fd3ca84")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class VertexDetailedByStatesVACStepPartOfStep {
      /// <summary>
      /// PartOfStep is single-valued, 0..1, at Index 1, with the lenient delete rule. It is one of
      /// the few single-valued ends here that is not tagged Eco.Embed.
      /// </summary>
      [global::Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="c8cfb61b-b973-44a4-8c1b-025696cbda93")]
      [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(global::TelmeVan.ExtendedModelLayerPackage.VertexDetailedByStatesVACStepPartOfStep), Index = 1)]
      [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..1")]
      [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
      [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
      public class PartOfStep {
      }
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="38e0f244-7836-44d4-a97c-4dc6fa033786")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class VACDefinitionVACDefinitionBusinessMotivationBusinessMotivations {
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="3a47610c-bf58-4b84-9fb2-5f63bea173d0")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class StrategicActivityStrategicActivityAbstractAppAbstractApp {
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="3b5c8286-75cb-47cd-b9b0-5044137dcc87")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class BaseViaPointprevBaseViaPointnext {
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="3bca9f59-9772-42b5-97e2-8d397629f265")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class VACStepUsedAsOutputInVACStepCatalogEntryUsageOutputCatalogEntryUsage {
    }
    // Derived association; as with every derived association in this class, it has no nested end
    // classes.
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="3ea8e7ed-b029-4d6f-a4ec-32cee0575462")]
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("derived", "True")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class ColumnColumnsUnFilteredSpanNestingBaseSpanNestingBase2 {
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="3f52df5b-591e-403d-8199-71ef5d204ba0")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class BusinessMotivationBusinessMotivationsActorStakeholder {
    }
    // Tagged both derived and Eco.DerivedSettable: its links are computed, but the extra tag marks
    // the association as one that may also be assigned.
    // SpanNestingBaseSpanNestingBaseClassDerivedClassClassDerived and
    // StyleFontPropertiesStyleFontProperties2StyleFontStyleFontWithSideEffects carry the same
    // pair.
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="3f6f8ed3-c044-46b4-a31a-b924ad6953c5")]
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.DerivedSettable", "True")]
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("derived", "True")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class SpanNestingBaseSpanNestingBaseColumnColumnsInGroupBoxOrder {
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="431b11df-d547-4406-b556-bea9189db760")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class CatalogEntryCatalogEntryCatalogEntryUsageCatalogEntryUsage {
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="43a1440f-355b-4e1f-8974-00a41ee69297")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class ColumnUsedForPickedListFromColumnsColumnColumnForPickList {
    }
    // Derived with the same ColumnsInGroupBoxOrder role as the settable SpanNestingBase
    // association above, but without Eco.DerivedSettable, so this one is read-only.
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="4a73ba67-6e56-4f34-89e9-870e041885f8")]
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("derived", "True")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class PlacingContainerPlacingContainer2ColumnColumnsInGroupBoxOrder {
    }
    // Derived association, computed and carrying no end classes.
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="4c25060b-09f4-4f89-98d7-7f94e5921575")]
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("derived", "True")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class ReportGroupAllReportGroupsReportReport2 {
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="4c8a58a1-2c0c-4ef1-ad18-9a5629d38159")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class CatalogEntryStateCatalogEntryStateCatalogEntryUsageCatalogEntryUsage {
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="501e8427-0620-4c5e-a52e-1953d2c7f1a1")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class StylesInModelStylesInModelStyleFontStyleFonts {
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="50f19ae5-33f8-432e-ad1f-3507b2189117")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class VACDefinitionDetailingVACDefinitionVACStepUsedInVACSteps {
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="54237a89-f191-406d-b8a5-6331742e4f9b")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class SpanNestingBaseOnlyInThisContextActionContextAction {
    }
    // Derived association; ModlrSingletonModlrSingletonFastSortedClassesClassFastSortedClasses,
    // further down, has the same shape for classes instead of spans.
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="56fb1b43-30c6-4234-920d-3c0ab5c19034")]
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("derived", "True")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class ModlrSingletonModlrSingletonFastSortedSpansSpanFastSortedSpans {
    }
    // Association in the ToWorkOn family for diagrams.
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="5874d4a9-b6c1-4867-a3b9-a21bc66df571")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class DiagramDiagramToWorkOnNorviRenStartSingletonNorviRenStartSingletonDiagramToWorkOn {
      /// <summary>
      /// Index 1, 0..*, and NeedNotBeEmptyNoWarning, like most of the NorviRenStartSingleton
      /// ToWorkOn ends.
      /// </summary>
      [global::Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="81c4ba29-880c-41bb-8490-df2f48dd0876")]
      [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(global::TelmeVan.ExtendedModelLayerPackage.DiagramDiagramToWorkOnNorviRenStartSingletonNorviRenStartSingletonDiagramToWorkOn), Index = 1)]
      [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..*")]
      [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
      [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
      public class NorviRenStartSingletonDiagramToWorkOn {
      }
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="5a2e6236-c7fa-4c00-aea8-4ee7d7cd9e12")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class VACStepVACStepStrategicActivityStrategicActivity {
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="5a98ebc7-e9a4-499f-af05-9556fb514604")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class ReportBandFooterReportGroupAssignedIfFooter {
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="5c90a335-2c3e-4e0c-9f26-a5053019653a")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class SpanValidationRuleRulesColumnValidatesColumns {
    }
    // Derived association; despite InOrder in its name, no Eco.Ordered tag appears on it, and its
    // order, if any, comes from the derivation.
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="5eb05d9e-dccd-4b3d-809a-8487e1db153b")]
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("derived", "True")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class ReportBandAllReportBandsInOrderReportReportAllReportBandsInOrder {
    }
    // Derived and settable, like SpanNestingBaseSpanNestingBaseColumnColumnsInGroupBoxOrder; the
    // links are computed on read, and the settable tag allows them to be assigned too.
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="5ee594d6-2c1c-4b4a-b7e4-3a683b4fa037")]
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.DerivedSettable", "True")]
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("derived", "True")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class SpanNestingBaseSpanNestingBaseClassDerivedClassClassDerived {
    }
    // Derived association with no end classes.
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="6423faf6-aabc-432e-a4e2-cc9153e8dfa8")]
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("derived", "True")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class OptOutActionOptOutActionSpanNestingBaseSpanNestingBaseSpanNestingBase {
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="6485ee26-8e8a-41be-a48b-e73ab84fa214")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class StrategicActivityStrategicActivityStrategicProjectStrategicProject {
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="64a101ee-4c9f-46cb-914d-a3bc96861f85")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class ReportColumnReportColumnsReportBandReportBand {
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="65da0754-1290-43f8-8893-54d077664ac3")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class InfrastructureServiceInfrastructureServiceInfrastructureNodeInfrastructureNode {
    }
    // Derived association; the underscore in Span_parent is part of the name and is kept as
    // written.
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="6675b974-64cc-40d1-859d-fa24f95cd5d2")]
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("derived", "True")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class SpanIncludesMountedSpanSpan_parent {
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="6780a620-3805-4c48-8dec-97ee7d93ffb5")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class StyleFontPropertiesStyleFontPropertiesStyleTargetStyleTarget {
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="69f5c7c9-12b0-4c11-b512-712214ed3bdc")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class ReportReportsSpanSpan {
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="71d848e7-6b0c-45a6-a9a1-2c6b0f94f5cc")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class VACStepVACStepsVACDefinitionVACDefinition {
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="72f15348-f6ab-4df3-9bc4-79b76e468c9f")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class StylesInModelStylesInModelStyleTargetTypeStyleTargetTypes {
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="7308c82e-445f-4527-b771-e47ca0735145")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class PlacedClassPlacedClassSpecializationConnectionSpecializationConnection {
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="7340b478-03a0-4fe5-a26f-4db35e7cd923")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class VACDiagramVACDiagramPlacedVACPlacedVACs {
    }
    // Derived association, without end classes, computed rather than stored.
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="751cb541-3cfd-40e0-b703-f01710791aec")]
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("derived", "True")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class AbstractActionPossibleActionsNestingNestingPossibleActions {
    }
    // Association with one described end, PlacedNoteShowDocumentationForModelElement.
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="7770c045-e65c-4265-9380-1b5e5c3e7086")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class PlacedNotePlacedNoteShowDocumentationForModelElementModelElementShowDocumentationForModelElement {
      /// <summary>
      /// Second end of its association, 0..*, with the lenient delete rule, so a model element may
      /// be shown by any number of placed notes, including none.
      /// </summary>
      [global::Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="e667c0d7-64d4-4a9e-98ee-16dc072251d5")]
      [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(global::TelmeVan.ExtendedModelLayerPackage.PlacedNotePlacedNoteShowDocumentationForModelElementModelElementShowDocumentationForModelElement), Index = 1)]
      [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..*")]
      [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
      [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
      public class PlacedNoteShowDocumentationForModelElement {
      }
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="77f0ed6c-08be-4bdf-84a0-db05d808f1a5")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class OptOutActionInSpanOptOutActionInSpanSpanSpan {
    }
    // Derived association; its links are computed rather than stored.
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="78689d2e-54f7-411b-8463-d2e644dba5b5")]
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("derived", "True")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class SpanSpan2AbstractActionAllPossibleActionsForCompleteViewModel {
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="7b927a2a-af73-4d6b-8c07-6dfa88e75652")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class VACDefinitionVACDefinitionPlacedVACPlacedVAC {
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="7ce0087a-7374-4540-b047-64172103eb44")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class SpanNestingBaseSpanNestingBasePlacingContainerPlacingContainer {
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="7d078899-f57d-4bd1-9e90-be36cf60cd60")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class OptOutActionOptOutActionAbstractActionAbstractAction {
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="7d53c08d-23f1-4482-922a-e100012513de")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class SplitterPositionRowSplitterPositionSpanSpan2 {
    }
    // ToWorkOn association for packages, with the same end shape as the diagram one.
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="7dcd4ed1-6a97-4215-a2c7-76c91eb277a6")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class PackagePackageToWorkOnNorviRenStartSingletonNorviRenStartSingletonPackageToWorkOn {
      /// <summary>
      /// Index 1, 0..*, and NeedNotBeEmptyNoWarning.
      /// </summary>
      [global::Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="88340514-097f-46f0-bc49-d8e6a85eedaf")]
      [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(global::TelmeVan.ExtendedModelLayerPackage.PackagePackageToWorkOnNorviRenStartSingletonNorviRenStartSingletonPackageToWorkOn), Index = 1)]
      [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..*")]
      [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
      [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
      public class NorviRenStartSingletonPackageToWorkOn {
      }
    }
    // ToWorkOn association for methods.
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="7ec1be51-e241-48e9-ab3d-633af7752629")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class NorviRenStartSingletonNorviRenStartSingletonMethodToWorkOnMethodMethodToWorkOn {
      /// <summary>
      /// Index 1, 0..*, and NeedNotBeEmptyNoWarning, matching the other ToWorkOn ends.
      /// </summary>
      [global::Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="561266f2-71e9-4bd6-8302-d6623dd7bf6d")]
      [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(global::TelmeVan.ExtendedModelLayerPackage.NorviRenStartSingletonNorviRenStartSingletonMethodToWorkOnMethodMethodToWorkOn), Index = 1)]
      [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..*")]
      [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
      [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
      public class NorviRenStartSingletonMethodToWorkOn {
      }
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="7f3c17cd-06ca-48a8-b21c-710ef85c7483")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class SpanViewModelContextContextActionContextActions {
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="855175f0-45d7-4d01-b464-bb5faa8ae0e8")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class ReportBandHeaderReportGroupAssignedIfHeader {
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="867c4c4c-b248-406c-9e31-aff3808fd401")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class AbstractDiagramDrawnDiagramPlacedDiagramDiagramDrawnForPlaceds {
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="8842c05e-8704-4a4b-8526-ab78cc2b36ea")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class ReportColumnReportColumnsColumnColumn {
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="88c4f48b-b32e-4419-9cc5-8b67ec1994b0")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class ColumnDefiningColumnReportGroupReportGroup {
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="8a1385ab-fe81-407e-b8d7-7960c538a2d0")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class SpanSpanSpanVariableSpanVariables {
    }
    // ToWorkOn association for classes.
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="8c67df45-cc18-43e0-84ba-59c151007858")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class NorviRenStartSingletonNorviRenStartSingletonClassToWorkOnClassClassToWorkOn {
      /// <summary>
      /// Index 1, 0..*, and NeedNotBeEmptyNoWarning.
      /// </summary>
      [global::Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="f35391e4-81ef-44d8-8c25-32775bbaf456")]
      [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(global::TelmeVan.ExtendedModelLayerPackage.NorviRenStartSingletonNorviRenStartSingletonClassToWorkOnClassClassToWorkOn), Index = 1)]
      [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..*")]
      [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
      [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
      public class NorviRenStartSingletonClassToWorkOn {
      }
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="8cf77bf9-34b5-47d0-8085-8114ad62c764")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class SpanSpanSpanValidationRuleSpanValidations {
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="8d4cbae0-68f2-4399-b6d0-063e16a85336")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class AbstractDiagramAbstractDiagramPlacedViewModelPlacedViewModels {
    }
    // Association with one described end, FoundRowModelElement, at Index 0.
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="9086c1e6-2834-4227-a426-b7ec4e9df467")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class FoundRowFoundRowModelElementModelElementModelElement {
      /// <summary>
      /// One of the Index 0 ends: 0..* with the lenient delete rule.
      /// FoundRowFoundRowAbstractDiagramAbstractDiagramAbstractDiagram, further down, describes a
      /// FoundRow end of its own, but at Index 1 and with no delete rule.
      /// </summary>
      [global::Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="d7164e83-3b87-48dd-9324-c43bfd907b86")]
      [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(global::TelmeVan.ExtendedModelLayerPackage.FoundRowFoundRowModelElementModelElementModelElement), Index = 0)]
      [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..*")]
      [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
      [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
      public class FoundRowModelElement {
      }
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="93355338-d422-4e2d-b558-8648fd410df6")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class InfrastructureServiceInfrastructureServiceAbstractAppAbstractApp {
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="93790986-aae0-443b-999e-9eccdd66fcc8")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class ColumnActionRenderedByColumnRendersAction {
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="970af997-7ed4-40c0-b5e9-a939ac337799")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class PlacedVACStepPlacedVACStepsVACDiagramVACDiagram {
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="97626da6-0a9c-4431-928c-ad4d98dd1412")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class SymbolSymbolWhenNotEmptyTaggedValueTypeTaggedValueType {
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="99d3559a-bcfc-437f-b165-2e3cff3ceb0d")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class PlacedNotePlacedNoteAbstractDiagramAbstractDiagram {
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="9aa57e73-83e1-4bd8-a669-97991b89b183")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class ColumnMountedInColumnSpanMountedViewModel {
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="9b7f9859-d365-4dfa-9b55-784f079042dd")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class ColumnColumnsPlacingContainerPlacingContainer {
    }
    // Association with one described end, OptedOutInSpan.
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="9da0ad61-8d6d-46a4-954c-f87d81bce975")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class SpanOptedOutInSpanConstraintOptOutConstraints {
      /// <summary>
      /// Second end, 0..*, with NeedNotBeEmptyNoWarning.
      /// </summary>
      [global::Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="ed8b3052-7085-4f6b-ba44-929185e8c7a7")]
      [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(global::TelmeVan.ExtendedModelLayerPackage.SpanOptedOutInSpanConstraintOptOutConstraints), Index = 1)]
      [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..*")]
      [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
      [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
      public class OptedOutInSpan {
      }
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="9df59401-ee86-4ce5-89c5-0e0b031dd53a")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class CatalogEntryUsageInputCatalogEntryUsageVACStepUsedAsInputInVACStep {
    }
    // ToWorkOn association for span variables.
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="9e0b6392-ea17-4861-87a1-22fbdd21aff4")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class SpanVariableSpanVariableToWorkOnNorviRenStartSingletonNorviRenStartSingletonSpanVariableToWorkOn {
      /// <summary>
      /// Index 1, 0..*, and NeedNotBeEmptyNoWarning.
      /// </summary>
      [global::Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="90d4b8f8-ad8d-4e79-b517-86a977f1db55")]
      [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(global::TelmeVan.ExtendedModelLayerPackage.SpanVariableSpanVariableToWorkOnNorviRenStartSingletonNorviRenStartSingletonSpanVariableToWorkOn), Index = 1)]
      [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..*")]
      [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
      [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
      public class NorviRenStartSingletonSpanVariableToWorkOn {
      }
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="9e1f3505-6b57-4498-a37e-fd0263f04ed3")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class SplitterPositionColumnSplitterPositionSpanSpan {
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="a1f2e14c-b662-444a-b952-011ef3d51f88")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class SpanBringUpViewModelAbstractActionShowByActions {
    }
    // Association with one described end, CatalogNames.
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="a2254751-c328-4ab2-ba48-c44761837c3a")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class CatalogEntryImplementationCatalogNamesModelElementModelElement {
      /// <summary>
      /// Index 1, 0..*, with the lenient delete rule.
      /// </summary>
      [global::Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="ea816d2d-3115-4b44-8421-be45ce467af3")]
      [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(global::TelmeVan.ExtendedModelLayerPackage.CatalogEntryImplementationCatalogNamesModelElementModelElement), Index = 1)]
      [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..*")]
      [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
      [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
      public class CatalogNames {
      }
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="a6baa518-4c11-41d8-a217-cb94b72a0e3f")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class StyleColorPropertiesStyleColorPropertiesStrokeStyleTargetStyleDefinitionUsedAsStroke {
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="ab860c02-88e1-4fcb-95fb-b6933b77c07d")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class VACStepInformationNeededForStepsDiagramNeededInformation {
    }
    // Derived association with no end classes.
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="abfb6f8c-631a-434d-b6de-e03a6fdf3b41")]
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("derived", "True")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class SpanNestingBaseSpanNestingBaseOptOutActionsAbstractActionOptOutActions {
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="b2b48bd1-d7e2-4b8d-b546-bd2eb049fd5a")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class PlacedClassPlacedClassAssociationEndConnectionAssociationEndConnection {
    }
    // Derived association; its links are computed, not stored.
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="b716a52a-39e7-4627-b236-b68472070054")]
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("derived", "True")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class SpanSpanPossibleActionsAbstractActionPossibleActions {
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="b74875ad-a21d-4645-a0db-a89d3984e365")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class ReportBandContentReportGroupAssignedIfContent {
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="b8f869c0-5a3c-4751-9408-d2d5bc504f50")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class SpanSpanApplicationViewModelApplicationViewModel {
    }
    // Association with one described end, Category, at Index 0.
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="ba43af91-f113-4ec3-8bb1-c3e925a36b7b")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class ClassClassCategoryCategory {
      /// <summary>
      /// Single-valued, 0..1, at Index 0, with neither an Eco.BusinessDeleteRule nor an Eco.Embed
      /// tag. It differs from the two other single-valued Index 0 ends, which set Eco.Embed False,
      /// so its storage and delete handling follow the defaults.
      /// </summary>
      [global::Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="07e3aa15-9faa-413d-a860-efae56061e53")]
      [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(global::TelmeVan.ExtendedModelLayerPackage.ClassClassCategoryCategory), Index = 0)]
      [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..1")]
      [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
      public class Category {
      }
    }
    // ToWorkOn association for attributes.
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="bbc1340c-1e5f-412f-aa4b-66a125aa1bdd")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class NorviRenStartSingletonNorviRenStartSingletonAttributeToWorkOnAttributeAttributeToWorkOn {
      /// <summary>
      /// Index 1, 0..*, and NeedNotBeEmptyNoWarning.
      /// </summary>
      [global::Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="e8403f52-96b4-4d4d-a6c7-547e45ae8b2a")]
      [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(global::TelmeVan.ExtendedModelLayerPackage.NorviRenStartSingletonNorviRenStartSingletonAttributeToWorkOnAttributeAttributeToWorkOn), Index = 1)]
      [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..*")]
      [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
      [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
      public class NorviRenStartSingletonAttributeToWorkOn {
      }
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="bcd86c03-a44c-43af-b67b-437242f4dbbf")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class PlacedVACStepPlacedVACStepVACStepVACStep {
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="bdbf651e-f503-458c-89a0-038b969dbf84")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class AbstractDiagramAbstractDiagramCategoryCategory {
    }
    // Derived association, computed rather than stored.
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="be88da78-6a78-45f4-8dea-21e5375ec0af")]
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("derived", "True")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class ColumnAllAvailableColumnsReportReportAllAvailableColumns {
    }
    // ToWorkOn association for view models.
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="c130c1bc-f02d-4ddf-b8f7-1a47c77d4888")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class SpanViewModelToWorkOnNorviRenStartSingletonNorviRenStartSingletonViewModelToWorkOn {
      /// <summary>
      /// Index 1, 0..*, and NeedNotBeEmptyNoWarning.
      /// </summary>
      [global::Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="55bd0e03-a7bc-40a2-b36c-8e890c6d55d7")]
      [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(global::TelmeVan.ExtendedModelLayerPackage.SpanViewModelToWorkOnNorviRenStartSingletonNorviRenStartSingletonViewModelToWorkOn), Index = 1)]
      [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..*")]
      [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
      [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
      public class NorviRenStartSingletonViewModelToWorkOn {
      }
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="c18d787c-706e-4ee0-a669-5e6ee174606d")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class AbstractDiagramAbstractDiagramPlacedDiagramPlacedDiagrams {
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="c2946cca-fd33-4e8e-a5a3-ce10c5aaf9af")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class VACStepInformationUpdatedByStepsDiagramUpdatedInformation {
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="c60dca29-9b5e-475c-8cea-eeed71075339")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class ColumnGroupBoxColumnGrouped {
    }
    // Association with one described end, FoundRowAbstractDiagram.
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="c67e9af3-abea-406f-935c-cb8574212a7e")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class FoundRowFoundRowAbstractDiagramAbstractDiagramAbstractDiagram {
      /// <summary>
      /// Index 1 and 0..*, without an Eco.BusinessDeleteRule tag, so it falls back to the default
      /// delete rule, unlike the FoundRowModelElement end.
      /// </summary>
      [global::Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="eb49a1a7-2303-4d54-baae-732f03da1c24")]
      [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(global::TelmeVan.ExtendedModelLayerPackage.FoundRowFoundRowAbstractDiagramAbstractDiagramAbstractDiagram), Index = 1)]
      [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..*")]
      [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
      public class FoundRowAbstractDiagram {
      }
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="c782a3f7-64e9-4eda-9da0-ba74bd162fcf")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class SpanViewModelsAccessGroupAccessGroups {
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="c9b78fbd-813e-41a5-b732-510c195abb08")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class SymbolSymbolAbstractActionAbstractAction {
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="cfaa5a9c-c213-46bb-b784-f30e3a336362")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class PlacedClassPlacedClassAssociationConnectionAssociationConnection {
    }
    // Tagged persistence transient: the links of this association are kept in memory only and are
    // not written to the persistent store, so they are gone after a reload.
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="d1ed66f9-7b3d-4689-a24e-ed868d3cfdb5")]
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("persistence", "transient")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class ColumnUsedColumnTransientSubColAsTransientSubCol {
    }
    // The only association here tagged both transient and derived: it is computed, and it is also
    // kept out of persistence.
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="d256b23b-1910-4481-972e-0629aebde5f0")]
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("persistence", "transient")]
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("derived", "True")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class ReportGroupOwningReportGroupReportBandReportBandOwningReportGroup {
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="d339f191-4f5a-4604-9153-a238d397ec74")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class AppPartAppPartsAppApp {
    }
    // Derived association; the 2 in ContextAction2 is part of the name.
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="d5c6168c-0827-4a51-b5fd-b5dbad903d10")]
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("derived", "True")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class ContextActionContextAction2SpanNestingBaseAvailable {
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="d5fc8508-81fa-4303-923a-0ad690a5e379")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class StyleTargetStyleTargetsStyleDefinitionStyleDefinition {
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="d73e1a97-9eeb-4552-92d4-3b5d5f928262")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class SnippetSnippetSnippetPartSnippetParts {
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="d796b75d-59bc-475b-b843-50e721fb2a0f")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class ReportGroupOwningReportGroupReportGroupSubGroups {
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="d821db56-a42d-4752-9862-21e48759c1b9")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class StyleTargetStyleDefinitionUsedAsFillStyleColorPropertiesStyleColorPropertiesFill {
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="d9270360-7321-4e6b-9b25-6807881891b3")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class StrategicActivityStrategicActivityInfrastructureNodeInfrastructureNode {
    }
    // Transient like ColumnUsedColumnTransientSubColAsTransientSubCol; links made through it are
    // not saved.
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="d9b52afa-a189-4000-bb27-1c04279ccc43")]
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("persistence", "transient")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class ColumnOwningColumnTransientSubColTransientSubCols {
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="db80e611-420a-4d86-a094-5a95d77d8f79")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class SpanSpanCategoryCategory {
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="dc817415-9b34-4802-b876-2354f33ae943")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class ActorActorUserStoryUserStory {
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="dd110734-0d7b-42b4-a208-1b9d08ba76a7")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class VACStepVACStepBusinessServiceBusinessService {
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="dea25b2e-079e-4101-aa67-bfc0f99e6a72")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class BaseViaPointBaseViaPointLinkClassConnectViaPointLinkClassConnectViaPoint {
    }
    // Derived association with no end classes.
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="dec5d4a1-9efe-4099-b017-7326d0d2bea1")]
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("derived", "True")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class ConstraintPossibleConstraintsSpanSpanPossibleConstraints {
    }
    // Derived association; its links are computed rather than stored.
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="defd579c-a085-4fff-af2d-ae391daf5424")]
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("derived", "True")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class AttributeFilteredSortedAttributesPlacedClassPlacedClass3 {
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="dfaf2337-8e77-4f63-8000-f2b1438203db")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class AbstractAppInformationProvidedByAppsDiagramProvidesInformation {
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="e259f12b-6c40-47e5-9e7a-f2992c142c69")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class TaggedValueTypeValueTaggedValueTypeValueSymbolSymbol {
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="e4a00743-60af-4e09-bbf4-c720265a32b2")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class StyleFontStyleFontStyleFontPropertiesStyleFontProperties {
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="e53f3b68-3582-4567-9d6e-d5c36a687cf5")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class AccessGroupAccessGroupsAbstractActionAbstractActions {
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="e5683462-712d-44ee-8e32-4128fcbc7821")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class StyleColorPropertiesStyleColorPropertiesFontStyleTargetStyleDefinitionUsedAsFontColor {
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="e5cb2999-94b4-4f5e-a9a4-13e8b25336b8")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class AbstractActionAbstractActionMenuGroupMenuGroup {
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="e683f68d-0441-43cc-9ee4-7f8ad55afb3a")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class CatalogEntryImplementationCatalogEntryImplementationCatalogEntryCatalogEntry {
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="e74981ee-8215-4f58-ae61-eced31c1c436")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class TechnologyTechnologyAbstractAppAbstractApp {
    }
    // Derived association, the class counterpart of
    // ModlrSingletonModlrSingletonFastSortedSpansSpanFastSortedSpans.
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="e8eb4a54-f10f-4b60-a955-036c4330ba31")]
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("derived", "True")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class ModlrSingletonModlrSingletonFastSortedClassesClassFastSortedClasses {
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="ed9df9e9-f718-47a9-ac24-3e6841d60a81")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class SpanSpanPlacedViewModelPlacedViewModel {
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="f0014e80-827a-41b5-af9f-7b84a3ec5430")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class AbstractDiagramDiagramsVACDefinitionVACDefinition {
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="f02d881e-1b28-4ada-865d-0897f55bfa9e")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class RenameOperationRenameOperationRenameThouchedExpressionRenameThouchedExpression {
    }
    // Derived association; its links are computed rather than stored.
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="f0fc62ea-c386-46a9-bab8-68f22c49e000")]
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("derived", "True")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class PlacedClassPlacedClass2MethodFilteredSortedMethods {
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="f3e55031-08a3-4e64-b35e-93260d025783")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class CatalogEntryUsageResourcesVACStepUsedAsResourceInVACStep {
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="f3fbc5bc-556f-4025-93c9-f9cebe7caff3")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class PlacedClassPlacedClassDiagramDiagram {
    }
    // Derived association without WithOptOut in its name; compare
    // SpanNestingBaseAllPossibleActionPositionsWithOptOutClassActionClassActionAllPossibleActionPositionsWithOptOut
    // above.
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="f451a931-93aa-4eda-88d8-ab1004072506")]
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("derived", "True")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class SpanNestingBaseAllPossibleActionPositionsClassActionClassActionAllPossibleActionPositions {
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="faa7b315-e93b-45a1-bb39-05e72dd057cd")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class StyleDefinitionStyleDefinitionsStylesInModelStylesInModel {
    }
    // The last ToWorkOn association, for association ends.
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="fac09a7d-3b18-444b-843b-69f2e6f0db3e")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class NorviRenStartSingletonNorviRenStartSingletonAssociationEndAssociationEndAssociationEndToWorkOn {
      /// <summary>
      /// Index 1, 0..*, and NeedNotBeEmptyNoWarning, like every other end in this family except the
      /// span validation rule end, which lacks the delete rule, and the action end, which sits at
      /// Index 0.
      /// </summary>
      [global::Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="a5977634-ef51-42c5-a77e-a698b3766dab")]
      [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(global::TelmeVan.ExtendedModelLayerPackage.NorviRenStartSingletonNorviRenStartSingletonAssociationEndAssociationEndAssociationEndToWorkOn), Index = 1)]
      [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..*")]
      [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
      [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
      public class NorviRenStartSingletonAssociationEnd {
      }
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="fce05a03-71c3-422c-8cef-7d1df202386d")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class ColumnExecutedByAbstractActionActionToExecute {
    }
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="fd0e9a1a-1425-43c6-9034-c80b44cadcf3")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class TechnologyTechnologyInfrastructureNodeInfrastructureNode {
    }
    // Derived and settable; its name ends in WithSideEffects, but these attributes record only the
    // two tags and the Id, not any behaviour.
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="fe108755-7f43-475c-bc53-d48886f7123b")]
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.DerivedSettable", "True")]
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("derived", "True")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class StyleFontPropertiesStyleFontProperties2StyleFontStyleFontWithSideEffects {
    }
    // The last association marker in the package; it records only its Id, with no end classes and
    // no tagged values.
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="ffae93d8-4190-43d4-9fcd-576aa0144933")]
    [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public class SpanSpansVACDefinitionVACDefinition {
    }
  }
}
#pragma warning restore 1591
