// Stand-in for HtmlTags.HtmlTag (package not served here): an HTML element with attributes, classes,
// styles, text and children that renders itself as HTML; text and attribute values are HTML-encoded.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;

namespace HtmlTags
{
  public class HtmlTag
  {
    private static readonly HashSet<string> voidElements = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
    { "area", "base", "br", "col", "embed", "hr", "img", "input", "link", "meta", "param", "source", "track", "wbr" };

    private readonly List<HtmlTag> children = new List<HtmlTag>();
    // in the order set; a null value is a bare attribute, written as it is
    private readonly List<KeyValuePair<string, string>> attributes = new List<KeyValuePair<string, string>>();
    private readonly List<string> classes = new List<string>();
    private string tagName;
    private string text;
    private bool encodeText = true;

    public HtmlTag(string tag)
    {
      tagName = tag;
    }

    public HtmlTag(string tag, HtmlTag parent) : this(tag)
    {
      if (parent != null)
        parent.Append(this);
    }

    public List<HtmlTag> Children { get { return children; } }

    public HtmlTag Parent { get; private set; }

    public string TagName() { return tagName; }

    public HtmlTag TagName(string tag)
    {
      tagName = tag;
      return this;
    }

    public HtmlTag Text(string value)
    {
      text = value;
      return this;
    }

    /// <summary>Whether the text is HTML-encoded when rendered.</summary>
    public HtmlTag Encoded(bool encode)
    {
      encodeText = encode;
      return this;
    }

    /// <summary>Adds raw HTML after the current children.</summary>
    public HtmlTag AppendHtml(string html)
    {
      return Append(new LiteralTag(html));
    }

    public HtmlTag Append(HtmlTag child)
    {
      if (child != null)
      {
        child.Parent = this;
        children.Add(child);
      }
      return this;
    }

    /// <summary>Adds a new child element and returns the child.</summary>
    public HtmlTag Add(string tag)
    {
      return new HtmlTag(tag, this);
    }

    public HtmlTag FirstChild()
    {
      return children.FirstOrDefault();
    }

    /// <summary>Puts this tag inside the wrapper (in this tag's place in its parent, if any) and returns the wrapper.</summary>
    public HtmlTag WrapWith(HtmlTag wrapper)
    {
      HtmlTag oldParent = Parent;
      if (oldParent != null)
      {
        oldParent.children[oldParent.children.IndexOf(this)] = wrapper;
        wrapper.Parent = oldParent;
      }
      wrapper.Append(this);
      return wrapper;
    }

    public HtmlTag Id(string id)
    {
      return Attr("id", id);
    }

    public HtmlTag Value(object value)
    {
      return Attr("value", value);
    }

    /// <summary>Sets an attribute ("class" adds a class); a null value removes it.</summary>
    public HtmlTag Attr(string key, object value)
    {
      if (value == null)
        return RemoveAttr(key);
      if (key == "class")
        return AddClass(value.ToString());
      SetAttribute(key, value.ToString());
      return this;
    }

    /// <summary>Adds a bare attribute (a name without value, or a template block), written unencoded.</summary>
    public HtmlTag Attr(string bareAttribute)
    {
      SetAttribute(bareAttribute, null);
      return this;
    }

    private void SetAttribute(string key, string value)
    {
      int index = attributes.FindIndex(a => a.Key == key);
      KeyValuePair<string, string> attribute = new KeyValuePair<string, string>(key, value);
      if (index >= 0)
        attributes[index] = attribute;
      else
        attributes.Add(attribute);
    }

    public bool HasAttr(string key)
    {
      return key == "class" ? classes.Count > 0 : attributes.Any(a => a.Key == key);
    }

    public HtmlTag RemoveAttr(string key)
    {
      if (key == "class")
        classes.Clear();
      else
        attributes.RemoveAll(a => a.Key == key);
      return this;
    }

    public HtmlTag AddClass(string className)
    {
      if (!CssClassNameValidator.IsValidClassName(className))
        throw new ArgumentException("CSS class names must start with a letter, '_' or '-' and hold letters, digits, '_' and '-' only: '" + className + "'");
      if (!classes.Contains(className))
        classes.Add(className);
      return this;
    }

    public HtmlTag AddClasses(params string[] classNames)
    {
      foreach (string className in classNames)
        AddClass(className);
      return this;
    }

    public bool HasClass(string className)
    {
      return classes.Contains(className);
    }

    public HtmlTag RemoveClass(string className)
    {
      classes.Remove(className);
      return this;
    }

    /// <summary>Sets one property in the style attribute, replacing an earlier value of it.</summary>
    public HtmlTag Style(string key, string value)
    {
      string style = attributes.FirstOrDefault(a => a.Key == "style").Value;
      IEnumerable<string> others = (style ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
        .Where(s => s.Split(':')[0].Trim() != key);
      SetAttribute("style", string.Join(";", others.Concat(new[] { key + ":" + value })));
      return this;
    }

    public string ToHtmlString()
    {
      return ToString();
    }

    public override string ToString()
    {
      StringBuilder html = new StringBuilder();
      WriteHtml(html);
      return html.ToString();
    }

    protected virtual void WriteHtml(StringBuilder html)
    {
      html.Append('<').Append(tagName);
      foreach (KeyValuePair<string, string> attribute in attributes)
      {
        html.Append(' ').Append(attribute.Key);
        if (attribute.Value != null)
          html.Append("=\"").Append(EncodeAttribute(attribute.Value)).Append('"');
      }
      if (classes.Count > 0)
        html.Append(" class=\"").Append(EncodeAttribute(string.Join(" ", classes))).Append('"');
      if (voidElements.Contains(tagName) && children.Count == 0 && string.IsNullOrEmpty(text))
      {
        html.Append(" />");
        return;
      }
      html.Append('>');
      if (text != null)
        html.Append(encodeText ? WebUtility.HtmlEncode(text) : text);
      foreach (HtmlTag child in children)
        child.WriteHtml(html);
      html.Append("</").Append(tagName).Append('>');
    }

    private static string EncodeAttribute(string value)
    {
      return value.Replace("&", "&amp;").Replace("\"", "&quot;").Replace("<", "&lt;");
    }
  }
}
