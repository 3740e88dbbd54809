/*
 * How a detected change is to be handled. Ignore is set explicitly to zero, so Discard through
 * Undecided take the values 1 to 5 in order.
 */
using System;
using System.Runtime.InteropServices;

namespace Eco.Services
{
    [ComVisible(true)]
    [Guid("F46A3737-6D2B-471B-B795-5B57B69D0CB4")]
    public enum ChangeActionKind 
    {
        Ignore = 0,                        
        Discard,                    
        Keep,                        
        Verify,                               
        Reread, 
        Undecided
    }
}
