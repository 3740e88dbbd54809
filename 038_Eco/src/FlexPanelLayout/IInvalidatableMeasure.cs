namespace FlexPanelLayout
{
  /// <summary>
  /// An element that re-measures itself, and what lays it out, when one of the Flexpanel
  /// properties set on it changes.
  /// </summary>
  public interface IInvalidatableMeasure
  {
    void InvalidateMeasureOuter();
  }
}
