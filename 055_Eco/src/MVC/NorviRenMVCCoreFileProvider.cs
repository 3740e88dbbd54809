/*
 * Serves the generated view-model Razor pages to the framework as virtual files. A path containing
 * the "==NorviRenViewModel==" marker is answered from MvcRazorPartialView's cache. Every other
 * path, watch filter and directory listing goes to the wrapped content-root provider.
 */
using System;
using System.Linq;
using Eco.CSSGridLayout;
using Eco.ViewModel.Runtime;
using Microsoft.Extensions.FileProviders;
using Microsoft.Extensions.Primitives;

namespace Eco.MVC
{
    public class NorviRenMVCCoreFileProvider : IFileProvider
    {
        string _wwwroot;
        IFileProvider _contentRootFileProvider;
        public NorviRenMVCCoreFileProvider(IFileProvider contentRootFileProvider,string wwwroot)
        {
            _wwwroot = wwwroot;
            _contentRootFileProvider= contentRootFileProvider;
        }

        public IDirectoryContents GetDirectoryContents(string subpath)
        {
            return _contentRootFileProvider.GetDirectoryContents(subpath);
        }

        public IFileInfo GetFileInfo(string subpath)
        {
            // The entry is looked up by the name after the marker, so GetRazorForViewModel must
            // have cached that view model first; otherwise the dictionary lookup throws.
            if (subpath.Contains("==NorviRenViewModel=="))
            {
                return MvcRazorPartialView.GetIFileInfo(subpath);
            }
            return _contentRootFileProvider.GetFileInfo(subpath);
        }

        public IChangeToken Watch(string filter)
        {
            if (filter.Contains("==NorviRenViewModel=="))
            {
                // The returned token always reports HasChanged as true and registers no callbacks.
                return MvcRazorPartialView.GetIChangeToken(filter);
            }
            return _contentRootFileProvider.Watch(filter);
        }
    }
}
