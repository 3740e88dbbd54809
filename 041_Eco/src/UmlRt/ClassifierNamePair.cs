/*
 * A mutable value type that pairs a classifier with a name; its default value has both fields
 * null.
 */
namespace Eco.UmlRt
{
    public struct ClassifierNamePair
    {
        public IClassifier Classifier;
        public string Name;
    }
}
