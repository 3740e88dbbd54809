using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Eco.CSSGridLayout;
using Eco.Services;
using Eco.ViewModel.Runtime;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.Extensions.FileProviders;
using Microsoft.Extensions.Primitives;

namespace Eco.MVC
{
    public static class MvcRazorPartialView
    {
        /// <summary>
        /// The key is view model name plus effective language, so each language gets its own
        /// rendered template.
        /// </summary>
        static Dictionary<string, ViewModelFileInfo> _PartialViewCache = new Dictionary<string, ViewModelFileInfo>();
        static DateTime _translationCache;

        public static string GetWWWFileRoot()
        {
            return MapPathService.ApplicationVirtualPath();
        }

        /// <summary>
        /// Prefix match, so the call also removes every language variant of that view, and any view
        /// whose name starts with viewname.
        /// </summary>
        public static void InvalidateAndForceReRenderOfViewModelNamed_MVC(string viewname)
        {
            foreach (var key in _PartialViewCache.Keys.ToArray())
            {

                if (key.StartsWith(viewname))
                    _PartialViewCache.Remove(key);
            }
        }
        /// <summary>
        /// The hash argument is not used; the whole cache is cleared.
        /// </summary>
        public static void AllViewModelsHasChangedUseNewHash(string hashtouse)
        {
            _PartialViewCache.Clear();
        }


        public static string RazorPartialFile(this IHtmlHelper<VMClass> htmlHelper)
        {
            return GetRazorForViewModel(htmlHelper.ViewData.Model.ViewModelClass.ViewModel);
        }

        public static string GetRazorForViewModel(Eco.ViewModel.Runtime.ViewModel viewModel)
        {
            string name = viewModel.Name;


            string langOutput = "";
            INorviRenUITranslation translator = EcoServiceHelper.GetEcoService<INorviRenUITranslation>(viewModel.EcoServiceProvider);
            if(translator!=null)
            {
                langOutput = translator.EffectiveLanguage;
                // A newer translation timestamp drops all cached templates so that new texts get
                // rendered.
                if(translator.CacheTime()>_translationCache)
                {
                    _translationCache = translator.CacheTime();
                    _PartialViewCache.Clear();
                }
            }
            // Double-checked add: the second check inside the lock stops two threads from both
            // calling Add, which would throw on a duplicate key.
            if (!_PartialViewCache.ContainsKey(name+langOutput))
            {
                lock (_PartialViewCache)
                {
                    if (!_PartialViewCache.ContainsKey(name+langOutput))
                        _PartialViewCache.Add(name+langOutput, new ViewModelFileInfo(viewModel));
                }
            }
            // The returned name must carry the marker, so that the file provider sends the path
            // back to this cache.
            return "==NorviRenViewModel==" + name + langOutput;
        }

        public static IFileInfo GetIFileInfo(string viewmodelnameIncludingPath)
        {
            string vmname = ReduceToViewModelName(viewmodelnameIncludingPath);
            // Throws KeyNotFoundException if the template was not first registered through
            // GetRazorForViewModel.
            return _PartialViewCache[vmname];
        }
        internal static IChangeToken GetIChangeToken(string viewmodelnameIncludingPath)
        {
            string vmname = ReduceToViewModelName(viewmodelnameIncludingPath);
            return new ViewModelFileChangeToken(vmname);
        }

        private static string ReduceToViewModelName(string viewmodelnameIncludingPath)
        {
            const string marker = "==NorviRenViewModel==";
            int idx = viewmodelnameIncludingPath.IndexOf(marker);
            // Skips the marker, then cuts at the first '.'. For
            // example, "/x==NorviRenViewModel==Orderen.cshtml" leads to "Orderen".
            return viewmodelnameIncludingPath.Substring(idx + marker.Length).Split('.')[0];
        }
    }

    /// <summary>
    /// In-memory file whose content is rendered once, at construction.
    /// </summary>
    public class ViewModelFileInfo : IFileInfo
    {
        Eco.ViewModel.Runtime.ViewModel _viewmodel;
        string _viewContent;
        DateTimeOffset _lastModified;
        bool _exists;

        public ViewModelFileInfo(Eco.ViewModel.Runtime.ViewModel viewmodel)
        {
            _viewmodel = viewmodel;
            GetView();
        }

        //: Exists
        //true if the resource is mapped and available in the File System.
        public bool Exists
        {
            get { return _exists; }
        }

        //IsDirectory
        //true if the resource is a directory.
        public bool IsDirectory
        {
            get { return false; }
        }

        //LastModified
        //The time the resource was modified, if it exists.
        public DateTimeOffset LastModified
        {
            get { return _lastModified; }
        }

        //Length
        //The length in bytes for a file.Always - 1 for directories.
        public long Length
        {
            get
            {
                if (_viewContent != null)
                {
                    // Counts UTF-8 bytes so that the length matches what CreateReadStream returns.
                    return Encoding.UTF8.GetByteCount(_viewContent);
                }
                return 0;
            }
        }

        //Name
        //The name of the file or directory not including any path, for example foo.html.
        public string Name
        {
            get
            {
                return _viewmodel.Name;
            }
        }

        //PhysicalPath
        //The path to the file abstracted by this entry for file based resources, otherwise null. Note: this path may not directly correspond to the path on temporal media. Additionally, it is unlikely this path will be unique. Think twice before using this property.
        public string PhysicalPath
        {
            get { return null; }
        }

        //: CreateReadStream
        //Returns the contents of the file as a Stream.
        public Stream CreateReadStream()
        {
            return new MemoryStream(Encoding.UTF8.GetBytes(_viewContent));
        }

        private void GetView()
        {
            // The rendered template is HTML-decoded so that Razor sees literal markup and code.
            _viewContent = WebUtility.HtmlDecode(
                MvcRazorPartialViewShared.RenderRazorPartial(_viewmodel));
            _lastModified = DateTime.Now;
            _exists = true;
        }
    }

    /// <summary>
    /// HasChanged is always true, so Razor never keeps a compiled view from this token and asks for
    /// the file again.
    /// </summary>
    public class ViewModelFileChangeToken : IChangeToken
    {
        string _viewmodel;
        public ViewModelFileChangeToken(string viewmodel)
        {
            _viewmodel = viewmodel;
        }
        public bool ActiveChangeCallbacks
        {
            get
            {
                return false;
            }
        }

        public bool HasChanged
        {
            get
            {
                return true;
            }
        }

        public IDisposable RegisterChangeCallback(Action<object> callback, object state)
        {
            return null;
        }
    }

    public static class RenderSettings
    {
        /// <summary>
        /// Use CssGridTable by default
        /// </summary>
        public static bool UseCSSGridByDefault
        {
            get; set;
        }
        /// <summary>
        /// Test new angpular components
        /// </summary>
        public static bool UseAngularJSComponents
        {
            get; set;
        }
        //Advanded editing functoin for removing unused columns
        public static bool AdvancedTables
        {
            get; set;
        }

        public static IList<string> TableColumnsExcludeNames { get; set; }

        public static bool CheckUseAngularJSComponents(Eco.ViewModel.Runtime.ViewModel viewModel)
        {
            return InternalCheckUseAngularJSComponents(viewModel.TaggedValues);
        }

        private static bool InternalCheckUseAngularJSComponents(UmlRt.ITaggedValueCollection taggedValues)
        {
            // The global setting only changes the default used when the tag is absent; an explicit
            // tag value always wins.
            if (UseAngularJSComponents) return taggedValues.ValueForTagBoolean("UseAngularJSComponents", true); else
                return taggedValues.ValueForTagBoolean("UseAngularJSComponents");
        }

        public static bool CheckUseAngularJSComponents(ViewModelRTCreator rTCreator)
        {
            return InternalCheckUseAngularJSComponents(rTCreator.GetRootTaggedValues().TaggedValues);
        }
    }
}
