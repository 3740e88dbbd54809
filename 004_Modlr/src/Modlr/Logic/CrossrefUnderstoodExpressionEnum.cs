/*
 * Enumerates the expression slots a cross-reference can point at. Most members name the owning
 * model element before the underscore and the slot on that element after it.
 */
namespace Modlr.Logic
{
  /// <summary>
  /// Defines what we understand the crossref expression string is about.
  /// </summary>
  public enum CrossrefUnderstoodExpressionEnum
  {
    /// <summary>
    /// Undefined comes first, so it is the zero value and the default for fields and new arrays of
    /// this type.
    /// </summary>
    Undefined,
    ViewModel_ServerSidePreEAL,
    ViewModel_PSOcl,
    ViewModel_ExpressionForReadOnly,
    ViewModel_ExpressionForAccess,
    ViewModel_ExpressionActAsForActions,
    ViewModel_ValidationRule,
    ViewModel,
    Nesting_ExpressionActAsForActions,
    ViewModelColumn_Expression,
    ViewModelColumn_ExpressionForReadOnly,
    ViewModelColumn_ExpressionForVisible,
    ViewModelColumn_StyleRef,
    ViewModelColumn_StyleRefConstant,
    PlacingContainer_Visible,
    PlacingContainer_Style,
    /// <summary>
    /// The three AccesGroup_ members keep this spelling, because renaming them changes the text
    /// that ToString returns and that Enum.Parse accepts for them.
    /// </summary>
    AccesGroup_EnableExpression,
    AccesGroup_VisibleExpression,
    AccesGroup_ViewEnableExpression,
    AbstractAction_EnableExpression,
    AbstractAction_ExecuteExpression,
    AbstractAction_ViewModelRootObjectExpression,
    AbstractAction_ViewModelExecuteExpressionAfterModalOk,
    AbstractAction_ViewModelModalOkEnableExpression,
    AbstractAction_ViewModelExecuteExpressionOnShow,
    Method_Body,
    Method_BodyQuery,
    Method_Precond,
    Attribute_DerivedSet,
    Attribute_Derived,
    Class_DefaultStringRepresentation,
    Constraint_Body,
    Association_Derivation,
    Association_DerivationSet,
    Class_DerivationExpression,
    State_EntryBody,
    State_ExitBody,
    Transition_GuardBody,
    Transition_EffectBody,
    Trigger,
  }
}
