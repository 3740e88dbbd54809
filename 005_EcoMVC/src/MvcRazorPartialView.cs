using System;
using System.Collections.Generic;
using System.Text;
using System.Web.Mvc;
using Eco.ViewModel.Runtime;
using System.Web;
using System.Web.Hosting;
using System.Web.Caching;
using System.Collections;
using System.IO;
using Eco.Services;
namespace Eco.MVC
{
    /// <summary>
    /// Serves razor partial views generated from view models through a virtual path provider.
    /// </summary>
    public static class MvcRazorPartialView
    {
        /// <summary>
        /// Virtual path provider that answers for generated partial views held in the cache and
        /// defers every other path to the previous provider.
        /// </summary>
        public class PartialViewPathProvider : VirtualPathProvider
        {
            public string virtualPath;
            public override bool FileExists(string virtualPath)
            {
                // A path counts as existing once a PartialViewFile has been created for it; the
                // first request for a path that has not been registered through
                // RenderRazorPartialFile falls through to the base provider.
                if (_PartialViewCache.ContainsKey(virtualPath)) return true;
                return base.FileExists(virtualPath);
            }

            public override VirtualFile GetFile(string virtualPath)
            {
                if (_PartialViewCache.ContainsKey(virtualPath))
                {
                    PartialViewFile res = null;
                    _PartialViewCache.TryGetValue(virtualPath, out res);
                    return res;
                }
                return base.GetFile(virtualPath);
            }


            public override CacheDependency GetCacheDependency(string virtualPath, IEnumerable virtualPathDependencies, DateTime utcStart)
            {
                // Paths under the generated views folder get no cache dependency, so ASP.NET never
                // watches disk for them; refreshing them relies on the file hash instead.
                if (virtualPath.StartsWith(partialViewPathProvider.virtualPath))
                {
                    return null;
                }

                return base.GetCacheDependency(virtualPath, virtualPathDependencies, utcStart);
            }
            /// <summary>
            /// Generated views share one hash, which changes when the models change.
            /// </summary>
            /// <param name="virtualPath"></param>
            /// <param name="virtualPathDependencies"></param>
            /// <returns></returns>
            public override string GetFileHash(string virtualPath, IEnumerable virtualPathDependencies)
            {
                // Every cached view returns the same hash, so changing that one value through
                // AllViewModelsHasChangedUseNewHash makes ASP.NET recompile all generated views
                // together.
                if (_PartialViewCache.ContainsKey(virtualPath))
                {
                    return _PartialViewCache_SuggestedFileHashForCurrentModelViews;
                }
                else
                {
                    if (Eco.Logging.EcoLogSwitches.WebDebugPrint) System.Diagnostics.Debug.WriteLine("GetFileHash returned " + base.GetFileHash(virtualPath, virtualPathDependencies) + " for: "+ virtualPath);
                    return base.GetFileHash(virtualPath, virtualPathDependencies);
                }
            }
        }
        public static PartialViewPathProvider partialViewPathProvider = null;
        /// <summary>
        /// Keyed by full virtual path, which includes the view model class name and the language
        /// suffix. It is a plain Dictionary; lookups that may add and clears are done under a lock
        /// on the dictionary.
        /// </summary>
        static Dictionary<string, PartialViewFile> _PartialViewCache = new Dictionary<string, PartialViewFile>();
        /// <summary>
        /// Any non-empty string serves as the starting hash; only a change in value matters to the
        /// build system.
        /// </summary>
        static string _PartialViewCache_SuggestedFileHashForCurrentModelViews = "UpdateWhenYouNeedFilesToBeRefreshed";
        public class PartialViewFile : VirtualFile
        {
            Eco.ViewModel.Runtime.ViewModel ViewModel;
            System.IO.Stream partialViewContent;
            public PartialViewFile(string path, Eco.ViewModel.Runtime.ViewModel viewModel)
                : base(path)
            {
                this.ViewModel = viewModel;
                // The constructor registers itself in the cache, so creating the object is enough
                // to publish it. Creating a second file for a path already present makes Add
                // throw.
                _PartialViewCache.Add(path, this);
            }

            // Return a read-only stream to the file used by ASP.NET Razor view engine to render output. 
            public override Stream Open()
            {
                // The Razor source is generated fresh on every Open, so its content follows the
                // current view model definition even when the same cache entry is reused.
                string razorContent = RenderRazorPartial(this.ViewModel).ToString();
                // The generated text is HTML-decoded before Razor compiles it, so encoded
                // characters such as &lt; and &gt; reach Razor as real markup.
                string html = HttpUtility.HtmlDecode(razorContent);

                if (Eco.Logging.EcoLogSwitches.WebDebugPrint) System.Diagnostics.Debug.Print(html);
                partialViewContent = MvcRazorPartialView.GenerateStreamFromString(html);
                System.Diagnostics.Debug.WriteLine("Open returned generated content for: " + VirtualPath);
                return partialViewContent;

            }
        }

        public static string GetWWWFileRoot()
		{
			return VirtualPathUtility.ToAbsolute("~/");
		}
        public static HtmlString RenderRazorPartial(Eco.ViewModel.Runtime.ViewModel viewModel)
        {
            return new HtmlString(MvcRazorPartialViewShared.RenderRazorPartial(viewModel));
        }
        private const bool DebugViewCaching = false;
        private const bool DebugViewRendering = false;
        /// <summary>
        /// Clearing the cache as well as replacing the hash makes every view get rebuilt from the
        /// current view models the next time it is requested.
        /// </summary>
        public static void AllViewModelsHasChangedUseNewHash(string hashtouse)
        {
            _PartialViewCache_SuggestedFileHashForCurrentModelViews = hashtouse;
            lock (_PartialViewCache)
                _PartialViewCache.Clear();
        }
        static DateTime _translationCache = new DateTime();
        /// <summary>
        /// This only works for classes inhereting from ViewModel inside a model
        /// </summary>
        /// <param name="viewModelClass"></param>
        /// <param name="htmlHelper"></param>
        public static string RenderRazorPartialFile(Eco.ViewModel.Runtime.ViewModelClass viewModelClass, HtmlHelper<Eco.ViewModel.Runtime.VMClass>htmlHelper)
        {	
            // The provider is created and registered only once, on the first call. Its folder
            // takes the controller name from that first request and stays fixed afterwards.
            if (partialViewPathProvider == null)
			{
				string controllername = MvcRazorHtmlHelper.GetControllerName(htmlHelper);
				if (string.IsNullOrEmpty(controllername))
					controllername = "Turnkey";

				partialViewPathProvider = new PartialViewPathProvider();                
                // Removes the double slash that appears when the application runs at the site root
                // and ApplicationVirtualPath is "/", for example "/" + "/Views/Turnkey/" becomes
                // "/Views/Turnkey/".
                partialViewPathProvider.virtualPath = (HostingEnvironment.ApplicationVirtualPath + "/Views/" + controllername + "/").Replace("//", "/");
                System.Web.Hosting.HostingEnvironment.RegisterVirtualPathProvider(partialViewPathProvider);

            }
            var app = "";
            var translationservice = viewModelClass.ViewModel.EcoServiceProvider.GetEcoService<INorviRenUITranslation>();
            if (translationservice != null) {
                app = "_" + translationservice.DefaultLanguage;
                // A newer translation timestamp drops every cached view, across all languages, so
                // views built with the old texts are created again.
                if (translationservice.CacheTime()>_translationCache) {
                    _translationCache = translationservice.CacheTime();
                    // clear the cache and replace the hash so the views pick up the new translations
                    AllViewModelsHasChangedUseNewHash("Translations_" + _translationCache.Ticks);
                }
            }
            // The language suffix keeps a separate file for each language, for example
            // DynamicPartial_Order_en.cshtml. Without a translation service the name carries no
            // suffix.
            string virtualPath = partialViewPathProvider.virtualPath + "DynamicPartial_"+ viewModelClass.RuntimeName + app+".cshtml"; 

            PartialViewFile viewResult = null;
            lock (_PartialViewCache)
            {
                _PartialViewCache.TryGetValue(virtualPath, out viewResult);
                if (viewResult == null)
                    new PartialViewFile(virtualPath, viewModelClass.ViewModel);
            }
            return virtualPath;
        }



        /// <summary>
        /// Returns the virtual path of the generated partial view for the model's view model class.
        /// This only works for classes inhereting from ViewModel inside a model
        /// </summary>
        /// <param name="htmlHelper"></param>
        public static string RazorPartialFile(this HtmlHelper<Eco.ViewModel.Runtime.VMClass> htmlHelper)
        {
            return MvcRazorPartialView.RenderRazorPartialFile(htmlHelper.ViewData.Model.ViewModelClass, htmlHelper);
        }

        internal static Stream GenerateStreamFromString(string s)
        {
            var stream = new MemoryStream();
            var writer = new StreamWriter(stream, System.Text.Encoding.UTF8);
            writer.Write(s);
            writer.Flush();
            // The position is rewound so that Razor reads from the start. The writer is not
            // disposed, because disposing it would also close the stream being returned.
            stream.Position = 0;
            return stream;
        }
    }
}
