/*
 * Feature service that grants everything: CheckFeature always returns true, and ValidateFeature
 * does nothing.
 */
namespace Eco.Ide.VisualStudio
{
  public sealed class FeatureServiceImpl : IFeatureService
  {
      public bool CheckFeature(string featureName)
      {
          return true;
      }

      public void ValidateFeature(string featureName)
      {

      }
  }
}
