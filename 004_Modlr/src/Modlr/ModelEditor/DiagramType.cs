namespace Modlr.ModelEditor
{
  /// <summary>
  /// Enumerates the diagram kinds an editor can show; NoDiagram is the zero value and the default.
  /// </summary>
  public enum DiagramType
  {
    NoDiagram,
    AutoClass,
    ClassDiagram,
    StateDiagram,
    DiagramOverview,
    VACDiagram
  }
}
