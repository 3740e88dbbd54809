namespace Eco.UmlRt.Impl
{
    /// <summary>
    /// One tag and its value. The value is changed only through the owning
    /// TaggedValueCollectionImpl, so a tag keeps its place in the collection when it is set again.
    /// </summary>
    public sealed class TaggedValueImpl : ITaggedValue
    {
        private readonly string m_Tag;
        private string m_Value;

        public TaggedValueImpl(string tag, string value)
        {
            m_Tag = tag;
            m_Value = value ?? "";
        }

        public string Tag
        {
            get { return m_Tag; }
        }

        /// <summary>
        /// Never null: a null value is stored as the empty string.
        /// </summary>
        public string Value
        {
            get { return m_Value; }
            internal set { m_Value = value ?? ""; }
        }

        public override string ToString()
        {
            return m_Tag + "=" + m_Value;
        }
    }
}
