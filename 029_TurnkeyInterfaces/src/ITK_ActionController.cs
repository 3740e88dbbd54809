using Microsoft.AspNetCore.Mvc;

namespace TurnkeyInterfaces
{
    /// <summary>
    /// Triggers 
    ///  - VM Action methods
    ///  - pushes results that affect presentation state
    ///  
    ///  Changes in the the calling presentation state based on the VM Action is detected 
    /// by either the optimistic check if the ClientIdForNavigationVerification does not exist 
    /// anymore (detect GUI change) or by comparing hashed snapshot version of the presentations state.
    /// </summary>
    public interface ITK_ActionController
    {
         /// <summary>
         /// Returns a string payload describing the presentation changes caused by the action.
         /// </summary>
         string Get(string VMId, string vMClassName, string action, string clientIdForNavigationVerification);
    }
}
