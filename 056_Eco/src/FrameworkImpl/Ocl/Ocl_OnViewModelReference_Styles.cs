using System;
using System.Collections.Generic;

namespace Eco.FrameworkImpl.Ocl
{
    /// <summary>
    /// The design-time hook of the style names: a designer hands out the styles of its model
    /// through OnDesignTimeStylesInModelAccess. (The OCL operation itself is in no file of the tree;
    /// only the hook that the designer sets is here.)
    /// </summary>
    public static class Ocl_OnViewModelReference_Styles
    {
        public static event EventHandler<OnStylesInModelAccessArgs> OnDesignTimeStylesInModelAccess;
    }
}
