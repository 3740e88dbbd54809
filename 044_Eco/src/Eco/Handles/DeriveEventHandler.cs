namespace Eco.Handles
{
    /// <summary>
    /// This event handler is called every time a member changes to be taken care of in an event style method.
    /// </summary>
    /// <param name="sender">The object (handle) the method was called for</param>
    /// <param name="e">The arguments for the event</param>
    public delegate void DeriveEventHandler(object sender, DeriveEventArgs e);
}
