/*
 * Declares two contracts and a set of enumerations for a model layer with diagrams. Each contract
 * covers the same four operations: building view-model HTML for a Span at design time, loading and
 * saving the model as modlr bytes, and asking whether a Column lacks a display position. The first
 * contract acts on a space held by its implementer, while the handler contract takes the space
 * with each call. The enumerations have no explicit values.
 */
using System;
using Eco.ModelLayer;


using TelmeVan;


namespace ModlrExtendedModelLayer
 {
    #region --- CLASSES ---
    /// <summary>
    /// Unlike the handler below, these members take no space argument, so the implementing object
    /// must supply the model it reads and changes.
    /// </summary>
    public interface INorviRenRebel {
        string GetVMHtmlForDesign(Span sp);
        /// <summary>
        /// Takes the whole model as one byte array, the same form that SaveModlrBytes returns.
        /// </summary>
        void LoadModlrBytes(byte[] bytes, bool replaceexisting);
        byte[] SaveModlrBytes();
        bool SpanColumnDoesNotHaveDisplayPosition(Column c);
    } // public interface INorviRenRebel

    /// <summary>
    /// Same contract as INorviRenRebel, but each call is given the model layer space to act on, so
    /// one handler can serve several spaces.
    /// </summary>
    public interface INorviRenRebelFileHandler {
        string GetVMHtmlForDesign(EcoModelLayerSpace_WithDiagrams es, Span sp);
        void LoadModlrBytes(EcoModelLayerSpace_WithDiagrams es, byte[] bytes, bool replaceexisting);
        byte[] SaveModlrBytes(EcoModelLayerSpace_WithDiagrams es);
        bool SpanColumnDoesNotHaveDisplayPosition(EcoModelLayerSpace_WithDiagrams es, Column c);
    } // public interface INorviRenRebelFileHandler
    #endregion --- CLASSES ---

} // namespace ModlrExtendedModelLayer

namespace TelmeVan {


    #region --- ENUMERATIONS ---

    /// <summary>
    /// With no explicit values, members are numbered 0 to 3 in declaration order, so inserting or
    /// reordering members changes the number behind each name.
    /// </summary>
    public enum PickedFeatureVisibilityEnum {
        ShowAll,
        ShowOnlyPicked,
        HideOnlyPicked,
        HideAll
    } // PickedFeatureVisibilityEnum

    public enum PlacingContainerType {
        Row,
        Column,
    } // PlacingContainerType

    public enum RenderAsEnum {
        Custom,
        FlowText,
        Image,
        PlainText
    } // RenderAsEnum

    public enum ReportTypeEnum {
        BandContent,
        BandFooter,
        BandHeader,
        BandHeaderRepeating,
        ReportFooter,
        ReportHeader
    } // ReportTypeEnum

    public enum RootedPointSideEnum {
        sideUp,
        sideRight,
        sideBottom,
        sideLeft,
        /// <summary>
        /// sideBest sits after the four fixed sides as a fifth choice rather than a direction of
        /// its own.
        /// </summary>
        sideBest
    } // RootedPointSideEnum

    public enum ShowAssociationNamesEnum {
        DimDefaults,
        AlwaysEvenDefaults,
        NotDefaults
    } // ShowAssociationNamesEnum

    public enum SpanColNullRowModeEnum {
        None,
        First,
        Last,
        IfEmpty
    } // SpanColNullRowModeEnum

    public enum SpanTabOrderEnum {
        DisplayOrderYBeforeX,
        DisplayOrderXBeforeY,
        ColumnDesignOrder
    } // SpanTabOrderEnum

    /// <summary>
    /// Its 13 members get the implicit values 0 to 12, so any stored number depends on this order.
    /// </summary>
    public enum TaggableEnum {
        Method,
        Attribute,
        AssociationEnd,
        Association,
        Class,
        Package,
        VACDefinition,
        VACStep,
        Column,
        Span,
        SpanVariable,
        Nesting,
        Action
    } // TaggableEnum
    #endregion --- ENUMERATIONS ---
 } // TelmeVan
