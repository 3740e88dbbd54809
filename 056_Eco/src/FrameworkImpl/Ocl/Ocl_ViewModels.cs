using System;

namespace Eco.FrameworkImpl.Ocl
{
    /// <summary>
    /// The design-time hook of the view-model names: a designer hands out the view models of a
    /// class through OnDesignTimeViewModelAccess. (The OCL operation itself is in no file of the
    /// tree; only the hook that the designer sets is here.)
    /// </summary>
    public static class Ocl_ViewModels
    {
        public static event EventHandler<OnDesignTimeViewModelAccessArgs> OnDesignTimeViewModelAccess;
    }
}
