/*
 * Holds the web root path in static state and maps application-relative paths onto it.
 * InitApplicationWebRootPath must run first; with a null root, Path.Combine throws.
 */
using System.IO;

namespace Eco.MVC
{
    public static class MapPathService
    {
        private static string _webrootpath;
        private static Microsoft.AspNetCore.Http.IHttpContextAccessor _httpContextAccessor;

        public static void InitApplicationWebRootPath(string webrootpath)
        {
            _webrootpath = webrootpath;
        }

        /// <summary>
        /// Strips "~/" and switches separators. For example, "~/img/a.png" under root /srv/www
        /// becomes /srv/www/img/a.png on Linux.
        /// </summary>
        public static string MapPath(string path)
        {
            return Path.Combine(_webrootpath, path.Replace("~/", "").Replace('/', Path.DirectorySeparatorChar));
        }

        public static string ApplicationVirtualPath()
        {
            return "";
        }

        public static string ApplicationPhysicalPath()
        {
            return _webrootpath;
        }

        public static void InitApplicationVirtualPath(Microsoft.AspNetCore.Http.IHttpContextAccessor httpContextAccessor)
        {
            _httpContextAccessor = httpContextAccessor;
        }

        public static string GetDataDirectory()
        {
            return Path.Combine(_webrootpath, "App_Data"); 
        }
    }
}
