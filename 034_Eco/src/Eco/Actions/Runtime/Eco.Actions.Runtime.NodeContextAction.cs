namespace Eco.Actions.Runtime
{
    /// <summary>
    /// A class-bound action that also records the view model it belongs to and a nesting
    /// restriction by name.
    /// </summary>
    public class ContextActionRuntime : AbstractActionRuntime
    {
        /// <summary>OCL representation of the context (used to complete test expressions used to determine visibility, enable-ness and order)</summary>
        public string ViewModelContext_Identity { get; internal set; }
        public string ViewModelContext_Name { get; internal set; }
        public string OnlyInThisNesting_Name { get; internal set; }
    }
}
