using System;
using System.Collections.Generic;

namespace Eco.FrameworkImpl.Ocl
{
    /// <summary>
    /// Asks the designer for the names of the styles of the model's StylesInModel, while
    /// expressions are checked at design time.
    /// </summary>
    public class OnStylesInModelAccessArgs : EventArgs
    {
        public IList<string> ReturnStylesInModel { get; set; }
    }
}
