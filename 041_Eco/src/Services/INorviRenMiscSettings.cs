namespace Eco.Services
{
    /// <summary>
    /// Interface for reading special behaviour settings. If provider returns true, you should let that property have precedence over the standard setting 
    /// </summary>
    public interface INorviRenMiscSettings
    {
        /// <summary>
        /// Each true value takes precedence over the matching standard setting.
        /// </summary>
        bool GlobalReadOnlyMode { get; }
        bool GlobalToolbarMode { get; }
        bool GlobalHideActionOnDisable { get; }
        bool GlobalCenteredPopUp { get; }
        bool GlobalBlazorClient { get; }
        bool GlobalNavigateOnDoubleClickWithoutMenu { get; }
        bool GlobalReadOnlyModeUseSaveAndLock { get; }
    }
}
