/*
 * Holds a single publisher at a single index and answers lookups, removal and length for that one
 * slot.
 */
namespace Telrovik.Subscription
{
    public sealed class PublisherListSingle : PublisherList
    {
        private int m_Index;
        private Publisher m_Publisher;

        public PublisherListSingle(int index, Publisher publisher)
        {
            this.m_Publisher = publisher;
            this.m_Index = index;
        }

        public override Publisher this[int index]
        {
            get
            {
                // Any index other than the stored one yields null; for example, with index 3
                // stored, asking for 4 returns null.
                if (index != this.m_Index)
                {
                    return null;
                }
                return this.m_Publisher;
            }
        }

        public override PublisherList Remove(int index)
        {
            // Removing the only entry returns null in place of an empty list, while any other
            // index returns this list unchanged.
            if (index == this.m_Index)
            {
                return null;
            }
            return this;
        }

        public override int MinIndex =>
            this.m_Index;

        public override int Length =>
            1;

        /// <summary>
        /// Always refuses, so this list never grows in place.
        /// </summary>
        protected override bool TryAdd(int index, Publisher publisher) => 
            false;

        public override void CleanForFree()
        {
            // The constructor does not check for null, so the publisher may be absent.
            if (this.m_Publisher != null)
            {
                this.m_Publisher.CleanForFree();
            }
        }
    }
}
