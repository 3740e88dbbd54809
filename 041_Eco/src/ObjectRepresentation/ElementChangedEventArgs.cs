namespace Eco.ObjectRepresentation
{
    using System;

    /// <summary>
    /// Sent to the subscribers of an element when its value has changed.
    /// </summary>
    public class ElementChangedEventArgs : EventArgs
    {
        private readonly IElement m_Element;

        public ElementChangedEventArgs(IElement element)
        {
            m_Element = element;
        }

        /// <summary>The element whose value changed.</summary>
        public IElement Element
        {
            get { return m_Element; }
        }
    }
}
