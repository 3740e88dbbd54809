using Eco.DataRepresentation;
using Eco.Ocl.Impl;
using Eco.Services.Impl;
using Eco.Services;

namespace Eco.Cache
{
    /// <summary>
    /// Defines a method that is called when a notification is sent that the cache has been changed
    /// </summary>
    public delegate void ChangeDelegate(string message);
}
