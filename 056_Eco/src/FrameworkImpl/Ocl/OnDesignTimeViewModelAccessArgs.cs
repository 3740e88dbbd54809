using System;
using System.Collections.Generic;

namespace Eco.FrameworkImpl.Ocl
{
    /// <summary>
    /// Asks the designer for the names of the view models defined for a class (by name), while
    /// expressions are checked at design time.
    /// </summary>
    public class OnDesignTimeViewModelAccessArgs : EventArgs
    {
        public string Class { get; set; }
        public List<string> ReturnViewModelsForClassHere { get; set; }
    }
}
