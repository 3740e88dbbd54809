/*
 * Thin static wrappers over the ASP.NET hosting environment and the current AppDomain's
 * DataDirectory setting.
 */
using System;
using System.Web;
using System.Web.Hosting;
using System.Web.Mvc;
using System.Web.Routing;

namespace Eco.MVC
{
    public static class MapPathService
    {
        public static string MapPath(String path)
        {
            return HostingEnvironment.MapPath(path);
        }

        public static string ApplicationVirtualPath(HttpContext c)
        {
            return HostingEnvironment.ApplicationVirtualPath;
        }

        public static string GetDataDirectory()
        {
            // Throws NullReferenceException when no DataDirectory value has been set in the
            // current AppDomain.
            return AppDomain.CurrentDomain.GetData("DataDirectory").ToString();
        }
    }
}
