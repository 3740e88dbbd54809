/*
 * Declares a boolean check of a named feature and a validating variant.
 */
namespace Eco.Ide
{
    public interface IFeatureService
    {
        bool CheckFeature(string featureName);

        void ValidateFeature(string featureName);
    }
}
