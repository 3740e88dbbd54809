namespace Eco.Modlr.DbReverse
{
  /// <summary>
  /// Progress sink of DbReflector.ReverseDbStep1: each step names itself, then sets the number of
  /// units it will take and steps through them.
  /// </summary>
  public interface IProgressBar
  {
    void Init(string stepText);
    void Init(int maximum);
    void StepIt();
    void StepIt(int units);
  }
}
