using System.Collections.Generic;

namespace Eco.UmlRt
{
    /// <summary>
    /// The tagged values of a model element, looked up by tag.
    /// </summary>
    public interface ITaggedValueCollection : IEnumerable<ITaggedValue>
    {
        /// <summary>Null when the tag is missing.</summary>
        ITaggedValue GetItemByTag(string tag);
        string ValueForTag(string tag);
        string ValueForTag(string tag, string defaultValue);
        bool ValueForTagBoolean(string tag);
        bool ValueForTagBoolean(string tag, bool defaultValue);
        /// <summary>As ValueForTagBoolean; exists tells whether the tag was there.</summary>
        bool ValueForTagBooleanExists(string tag, bool defaultValue, out bool exists);
    }
}
