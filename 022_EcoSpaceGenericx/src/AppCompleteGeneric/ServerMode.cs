namespace AppCompleteGeneric
{
  /// <summary>
  /// How a slot's database keeps its objects: History turns every class of the model versioned
  /// (RunningModelEcoSpaceBase.TurnEMSIntoHistoryModel).
  /// </summary>
  [Eco.UmlCodeAttributes.UmlElementAttribute(Id="ff6635ba-25ed-4213-8f85-ccafdb1a7cf9")]
  [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
  public enum ServerMode
  {
    Normal,
    History,
  }
}
