namespace Eco.Handles
{
    /// <summary>
    /// This event is called once for each object that is possibly affected by a change
    /// This will cause re-derivation/evaluation of Ocl derived in the reverse direction to
    /// the source member.
    /// </summary>
    /// <param name="sender">singular Ecohandle for the object to possibly derive. Use obj.receiver to access the object in the object image</param>
    /// <param name="e">The list of items that have changed.</param>
    public delegate void ReverseDeriveEventHandler(object sender, ReverseDeriveEventArgs e);
}
