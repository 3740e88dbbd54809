namespace Eco.Framework
{
    /// <summary>
    /// Handles an event about a set of objects, given by their locators.
    /// </summary>
    public delegate void LocatorArrayEventHandler(object sender, LocatorCollectionEventArgs args);
}
