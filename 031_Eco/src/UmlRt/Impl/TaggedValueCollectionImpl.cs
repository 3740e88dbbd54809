using System;
using System.Collections;
using System.Collections.Generic;
using Eco.Interfaces;
using Eco.Support;

namespace Eco.UmlRt.Impl
{
    /// <summary>
    /// The tagged values of one element. Tags are matched without regard to case. A tag that the
    /// element does not set is looked up in the defaults for its kind of element (see
    /// DefaultTaggedValues), so a value set on the element always wins over the default.
    /// </summary>
    public class TaggedValueCollectionImpl : ITaggedValueCollection
    {
        private static readonly TaggedValueCollectionImpl m_Empty = CreateEmpty();

        private readonly List<TaggedValueImpl> m_Values = new List<TaggedValueImpl>();
        private readonly Dictionary<string, TaggedValueImpl> m_ValuesByTag = new Dictionary<string, TaggedValueImpl>(StringComparer.OrdinalIgnoreCase);
        private readonly ITaggedValueCollection m_Defaults;
        private bool m_ReadOnly;

        public TaggedValueCollectionImpl()
            : this(null)
        {
        }

        /// <param name="defaults">Looked up for tags this collection does not hold; may be null.</param>
        public TaggedValueCollectionImpl(ITaggedValueCollection defaults)
        {
            m_Defaults = defaults;
        }

        /// <summary>
        /// A shared collection without tags and without defaults. It cannot be changed.
        /// </summary>
        public static TaggedValueCollectionImpl Empty
        {
            get { return m_Empty; }
        }

        private static TaggedValueCollectionImpl CreateEmpty()
        {
            TaggedValueCollectionImpl result = new TaggedValueCollectionImpl();
            result.Freeze();
            return result;
        }

        /// <summary>
        /// Makes the collection read-only; used for shared collections.
        /// </summary>
        internal void Freeze()
        {
            m_ReadOnly = true;
        }

        /// <summary>
        /// Sets the tag, replacing the value the collection already holds for it.
        /// </summary>
        public void Add(string tag, string value)
        {
            SetValue(tag, value);
        }

        /// <summary>
        /// Sets the value of a tag. An existing tag keeps its position; a new one is appended.
        /// </summary>
        public void SetValue(string tag, string value)
        {
            if (tag == null)
                throw new ArgumentNullException("tag");
            if (m_ReadOnly)
                throw new InvalidOperationException("The tagged value collection is read-only");
            TaggedValueImpl taggedValue;
            if (m_ValuesByTag.TryGetValue(tag, out taggedValue))
                taggedValue.Value = value;
            else
            {
                taggedValue = new TaggedValueImpl(tag, value);
                m_Values.Add(taggedValue);
                m_ValuesByTag.Add(tag, taggedValue);
            }
        }

        /// <summary>
        /// The tags set on this collection itself (defaults excluded), ordered by tag.
        /// </summary>
        public IList<ITaggedValue> OwnValuesOrderedByTag()
        {
            List<ITaggedValue> result = new List<ITaggedValue>(m_Values.Count);
            foreach (TaggedValueImpl taggedValue in m_Values)
                result.Add(taggedValue);
            result.Sort((x, y) => string.CompareOrdinal(x.Tag, y.Tag));
            return result;
        }

        #region ITaggedValueCollection Members

        public ITaggedValue GetItemByTag(string tag)
        {
            if (tag == null)
                return null;
            TaggedValueImpl taggedValue;
            if (m_ValuesByTag.TryGetValue(tag, out taggedValue))
                return taggedValue;
            if (m_Defaults != null)
                return m_Defaults.GetItemByTag(tag);
            return null;
        }

        /// <summary>
        /// Throws ArgumentException when neither the collection nor its defaults hold the tag.
        /// </summary>
        public string ValueForTag(string tag)
        {
            ITaggedValue taggedValue = GetItemByTag(tag);
            if (taggedValue == null)
                throw new ArgumentException(InterfacesStringRes.sNoValueForTag(tag), "tag");
            return taggedValue.Value;
        }

        public string ValueForTag(string tag, string defaultValue)
        {
            ITaggedValue taggedValue = GetItemByTag(tag);
            if (taggedValue == null)
                return defaultValue;
            return taggedValue.Value;
        }

        /// <summary>
        /// The value must read "True" or "False" (any case); a missing tag or an empty value throws.
        /// </summary>
        public bool ValueForTagBoolean(string tag)
        {
            bool exists;
            bool result = ValueForTagBooleanExists(tag, false, out exists);
            if (!exists)
                throw new ArgumentException(InterfacesStringRes.sNoValueForTag(tag), "tag");
            return result;
        }

        public bool ValueForTagBoolean(string tag, bool defaultValue)
        {
            bool exists;
            return ValueForTagBooleanExists(tag, defaultValue, out exists);
        }

        /// <summary>
        /// A missing tag or an empty value gives defaultValue with exists false. Any value other than
        /// "True" or "False" (any case) throws ArgumentOutOfRangeException.
        /// </summary>
        public bool ValueForTagBooleanExists(string tag, bool defaultValue, out bool exists)
        {
            ITaggedValue taggedValue = GetItemByTag(tag);
            exists = taggedValue != null && !string.IsNullOrEmpty(taggedValue.Value);
            if (!exists)
                return defaultValue;
            string value = taggedValue.Value.Trim();
            if (EcoSupport.CaseIndependentEqual(value, UmlTaggedValues.TrueString))
                return true;
            if (EcoSupport.CaseIndependentEqual(value, UmlTaggedValues.FalseString))
                return false;
            throw new ArgumentOutOfRangeException("tag", InterfacesStringRes.sBooleanValueMustBe(value, UmlTaggedValues.TrueString, UmlTaggedValues.FalseString));
        }

        #endregion

        #region IEnumerable Members

        /// <summary>
        /// Enumerates the tags set on the collection in the order they were first set, followed by
        /// the defaults for tags the collection does not set.
        /// </summary>
        public IEnumerator<ITaggedValue> GetEnumerator()
        {
            foreach (TaggedValueImpl taggedValue in m_Values)
                yield return taggedValue;
            if (m_Defaults != null)
                foreach (ITaggedValue taggedValue in m_Defaults)
                    if (!m_ValuesByTag.ContainsKey(taggedValue.Tag))
                        yield return taggedValue;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion
    }
}
