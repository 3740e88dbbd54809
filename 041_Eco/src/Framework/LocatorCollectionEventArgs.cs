using System;
using System.Collections.Generic;
using Eco.Cache;

namespace Eco.Framework
{
    /// <summary>
    /// Names the objects an event is about, such as the objects a save has just written.
    /// </summary>
    public class LocatorCollectionEventArgs : EventArgs
    {
        private readonly ICollection<Locator> m_Locators;

        public LocatorCollectionEventArgs(ICollection<Locator> locators)
        {
            if (locators == null)
                throw new ArgumentNullException("locators");
            m_Locators = locators;
        }

        public ICollection<Locator> Locators
        {
            get { return m_Locators; }
        }
    }
}
