/*
 * Extends the ASP.NET Core Identity user to carry the matching IUserNorviRen, and declares an
 * empty role type.
 */
using System.Security.Claims;
using Microsoft.AspNetCore.Identity;
using IUserNorviRen = NorviRen.ASPNETIdentity.IUserNorviRen;

namespace NorviRen.ASPNETIdentity.core
{
    public class SysUserAdaptor : Microsoft.AspNetCore.Identity.IdentityUser
    {
        /// <summary>
        /// SysUserAdaptorStore.CreateAsync sets this to the user it has just created and saved.
        /// </summary>
        public IUserNorviRen LookedUpUserNorviRen { get; set; }
    }

    public class SysRoleAdaptor
    {

    }
}
