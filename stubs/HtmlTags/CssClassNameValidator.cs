// Stand-in for HtmlTags.CssClassNameValidator (package not served here): decides which class names
// HtmlTag.AddClass accepts.
using System.Text.RegularExpressions;

namespace HtmlTags
{
  public static class CssClassNameValidator
  {
    private static readonly Regex validClassName = new Regex("^-?[_a-zA-Z]+[_a-zA-Z0-9-]*$");

    /// <summary>Lets any class name through (template expressions, for example).</summary>
    public static bool AllowInvalidCssClassNames { get; set; }

    /// <summary>A CSS identifier, or a JSON-like "{...}" value; anything when AllowInvalidCssClassNames is set.</summary>
    public static bool IsValidClassName(string className)
    {
      if (AllowInvalidCssClassNames)
        return true;
      if (string.IsNullOrEmpty(className))
        return false;
      if (className.StartsWith("{") && className.EndsWith("}"))
        return true;
      return validClassName.IsMatch(className);
    }
  }
}
