namespace Eco.ModelLayer.CodeGen
{
    /// <summary>
    /// Language of the generated source code
    /// </summary>
    public enum TargetLanguage { CSharp, VisualBasic, Oxygene, Unknown }
}
