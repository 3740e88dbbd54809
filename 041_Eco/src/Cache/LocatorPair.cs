namespace Eco.Cache
{
    /// <summary>
    /// Two locators that belong together, such as the link object of an association class and
    /// the object it links to.
    /// </summary>
    public sealed class LocatorPair
    {
        private readonly Locator m_Locator1;
        private readonly Locator m_Locator2;

        public LocatorPair(Locator locator1, Locator locator2)
        {
            m_Locator1 = locator1;
            m_Locator2 = locator2;
        }

        public Locator Locator1
        {
            get { return m_Locator1; }
        }

        public Locator Locator2
        {
            get { return m_Locator2; }
        }
    }
}
