/*
 * Razor helper extensions that turn the VMClass view-model root in ViewData.Model into menu HTML,
 * image and action URLs, and formatted member values. GetControllerName derives the route name
 * from the controller's type name and caches it. The menu, image-URL and action-link helpers all
 * use that name. The menu helpers get the EcoSpace from the VMClass's service provider, then
 * render inside a lambda run by that EcoSpace's async support service, and the lambda sets the
 * result. The value helpers fetch a raw member value, and FormatValueForDisplay then turns it into
 * culture-aware, HTML-encoded text. The public string fields hold nameof values of the helper
 * methods.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using Eco.ViewModel.Runtime;
using Eco.Handles;
using Eco.ObjectRepresentation;
using HtmlTags;
using System.Web.Mvc.Html;
using Extender.Linq;
using Eco.ParserApi;
using Eco.Actions;
using Eco.Actions.Runtime;
using Eco.Framework.Impl.Frontside;
using Eco.UmlRt;
using System.Web.Routing;
using Eco.Services;
using System.Linq;

namespace Eco.MVC
{
    public static class MvcRazorHtmlHelper
    {
        /// <summary>
        /// Maps a controller type name to its route name. It is a plain static Dictionary shared by
        /// every request, so it is read and written only while locked.
        /// </summary>
        private static Dictionary<string, string> ControllerNameCache =
            new Dictionary<string, string>();

        /// <summary>
        /// Strips every occurrence of "Controller" from the type name, so "HomeController" becomes
        /// "Home". A cache miss leaves controllerName null, which sends it to the computing branch,
        /// and the new name is added while the lock is still held.
        /// </summary>
        public static string GetControllerName(this HtmlHelper htmlHelper)
        {
            string controllerName;
            string name = htmlHelper.ViewContext.Controller.GetType().Name;
            lock (ControllerNameCache)
            {
                ControllerNameCache.TryGetValue(name, out controllerName);
                if (string.IsNullOrEmpty(controllerName))
                {
                    controllerName = name.Replace("Controller", "");
                    ControllerNameCache.Add(name, controllerName);
                }
            }

            return controllerName;
        }

        public static string GetvCurrentBoolValueGridRow_nameOf =
            nameof(GetvCurrentBoolValueGridRow);


        /// <summary>
        /// Returns true only when the member is a VMNativeTypeAttribute whose value is a boolean
        /// true. A null value, a non-boolean value or any other member kind gives false.
        /// </summary>
        public static bool GetvCurrentBoolValueGridRow(this VMAbstractMember mem)
        {
            if (mem is VMNativeTypeAttribute)
            {
                object o = (mem as VMNativeTypeAttribute).Value;
                if (o == null) return false;
                if (o is bool?)
                {
                    bool? b = (bool?) o;
                    if (!b.HasValue) return false;
                    return b.Value;
                }

                if (o is bool)
                {
                    return (bool) o;
                }
            }

            return false;
        }

        public static MvcHtmlString WecpofScripts(this HtmlHelper html)
        {
            return new MvcHtmlString("// WecpofScripts is deprecated");
        }

        /// <summary>
        /// Prefix put in front of every image URL built by GetVMImageUrl. With the empty default
        /// the URL is root-relative, such as "/Home/GetImage?...".
        /// </summary>
        public static string ServerUrlForDownloadUrls = "";

        public static string GetVMImageUrl_nameof = nameof(GetVMImageUrl);

        /// <summary>
        /// Two model kinds are handled. An online VMClass resolves its EcoSpace through the service
        /// helper and passes false as the last argument. An AngularModel supplies its own EcoSpace
        /// and passes true. An offline VMClass, or any other model, gives an empty string.
        /// </summary>
        public static MvcHtmlString RenderNorviRenGlobalNavigatingActions(this HtmlHelper htmlHelper)
        {
            if (htmlHelper.ViewData.Model is VMClass)
            {
                if (!(htmlHelper.ViewData.Model as VMClass).IsOffline)
                {
                    return BootstrapMenuRenderer.RenderGlobalNavigatingActions(htmlHelper.ViewContext.HttpContext,
                        EcoServiceHelper.GetEcoSpaceService(
                                (htmlHelper.ViewData.Model as VMClass).Sp).GetEcoSpace() as
                            EcoSpace,
                        GetControllerName(htmlHelper),
                        false);
                }
            }
            else if (htmlHelper.ViewData.Model is AngularModel)
            {
                return BootstrapMenuRenderer.RenderGlobalNavigatingActions(htmlHelper.ViewContext.HttpContext,
                    (htmlHelper.ViewData.Model as AngularModel).EcoSpace,
                    GetControllerName(htmlHelper),
                    true);
            }
            return new MvcHtmlString("");
        }

        public static MvcHtmlString DisplayWecpofSubmitOkCancel(this HtmlHelper html)
        {
            if (html.ViewData.Model is VMClass)
            {
                VMClass vmRootClass = html.ViewData.Model as VMClass;
            }

            return new MvcHtmlString("");
        }

        /// <summary>
        /// Display left menu commands
        /// </summary>
        public static MvcHtmlString DisplayLeftMenuButtons(this HtmlHelper<VMClass> htmlHelper)
        {
            // res is only replaced inside the lambda, so the caller gets the empty string when the
            // model is offline or the view model fails the access-group check.
            MvcHtmlString res = new MvcHtmlString("");

            if (!htmlHelper.ViewData.Model.IsOffline)
            {
                VMClass vmRootClass = htmlHelper.ViewData.Model;
                Eco.ViewModel.Runtime.ViewModel ViewModelDefinition = vmRootClass.ViewModelClass.ViewModel;
                EcoSpace ecoSpace = EcoServiceHelper.GetEcoSpaceService(vmRootClass.Sp).GetEcoSpace() 
                    as EcoSpace;
                // The visibility check and the menu building run as a task through the async
                // support service of the same EcoSpace that served the view-model lookup.
                EcoServiceHelper.GetAsyncSupportService(ecoSpace).
                    PerformTaskAsyncWaitUntilFinished(() =>
                    {
                        if (ViewModelDefinition.VisibleDueToAccessGroups(ecoSpace, null))
                        {
                            string controllerName = htmlHelper.ViewContext.RouteData.GetRequiredString("controller");

                            BootstrapMenuRenderer bootstrapMenuRenderer = new BootstrapMenuRenderer();

                            ActionMenuList actionMenuList = bootstrapMenuRenderer.CreateLeftMenu(ViewModelDefinition, vmRootClass);
                            HtmlTag leftMenu = new HtmlTag("div");

                            bootstrapMenuRenderer.RenderActionsAsSideMenu(ecoSpace, GetControllerName(htmlHelper), actionMenuList, vmRootClass,
                                ViewModelDefinition, leftMenu);

                            // The side menu is serialized to indented HTML and becomes the value
                            // this method returns.
                            res = new MvcHtmlString(leftMenu.ToPrettyString());
                        }
                    });
            }

            return res;
        }


        /// <summary>
        /// Display left menu commands
        /// </summary>
        public static MvcHtmlString DisplayLeftSection(this HtmlHelper<VMClass> htmlHelper)
        {
            // Unlike DisplayLeftMenuButtons, this wraps the menu in a div with the
            // "tk-sidebar__content" class, adds OK/Cancel submit buttons to it before the actions
            // are rendered into it, and works out the controller name before the task starts.
            MvcHtmlString res = new MvcHtmlString("");

            if (!htmlHelper.ViewData.Model.IsOffline)
            {
                VMClass vmRootClass = htmlHelper.ViewData.Model;
                Eco.ViewModel.Runtime.ViewModel ViewModelDefinition = vmRootClass.ViewModelClass.ViewModel;
                EcoSpace ecoSpace = EcoServiceHelper.GetEcoSpaceService(vmRootClass.Sp).GetEcoSpace() as EcoSpace;
                string controllerName = GetControllerName(htmlHelper);


                EcoServiceHelper.GetAsyncSupportService(ecoSpace).
                    PerformTaskAsyncWaitUntilFinished(() =>
                    {
                        if (ViewModelDefinition.VisibleDueToAccessGroups(ecoSpace, null))
                        {
                            HtmlTag leftMenu = new HtmlTag("div").AddClass("tk-sidebar__content");
                            BootstrapMenuRenderer bootstrapMenuRenderer = new BootstrapMenuRenderer();

                            ActionMenuList actionMenuList = bootstrapMenuRenderer.CreateLeftMenu(ViewModelDefinition, vmRootClass);
                            bootstrapMenuRenderer.AddSubmitOkCancelButtons(vmRootClass, controllerName, leftMenu, false);

                            bootstrapMenuRenderer.RenderActionsAsSideMenu(ecoSpace, controllerName, actionMenuList,
                                vmRootClass,
                                ViewModelDefinition, leftMenu);


                            res = new MvcHtmlString(leftMenu.ToPrettyString());
                        }
                    });
            }

            return res;
        }


        /// <summary>
        /// The result is a download URL when the named attribute is a property with an owning
        /// object, and the attribute's own string value otherwise. For example, with an empty
        /// server prefix, controller "Home", feature name "Photo", owner id ID and a content type
        /// of "image/png", the URL is "/Home/GetImage?img=ID-Photo-image%2Fpng".
        /// </summary>
        public static MvcHtmlString GetVMImageUrl(this HtmlHelper<VMClass> htmlHelper, VMClass vmClass, string attributeName)
        {
            if (vmClass != null)
            {
                string filename =
                    "!!!MVCOnlyHandlesExpressionsThatAreIProperties - and strings that are urls to static things";

                // An attributeName that is not a member of vmClass gives the empty result.
                switch (vmClass.AsDictionary.TryGetValue(attributeName, out VMAbstractMember member) ? member : null)
                {
                    // The URL uses the structural feature's name, not attributeName, so the two
                    // can differ. Attributes that fail this test fall to the next case.
                    case VMNativeTypeAttribute attr when attr.IElement is IProperty iprop && iprop.Owner != null:
                        filename = iprop.StructuralFeature.Name;

                        string contenttype = "";
                        // An optional companion attribute named attributeName + "_ContentType"
                        // supplies the suffix. If it is missing, is not a string or is empty, no
                        // suffix is added.
                        if (vmClass.AsDictionary
                                .TryGetValue(attributeName + "_ContentType", out VMAbstractMember mmttt)
                            && mmttt is VMNativeTypeAttribute attr2 && attr2.Value is string)
                        {
                            contenttype = (string) attr2.Value;
                            if (!string.IsNullOrEmpty(contenttype))
                            {
                                // The content type is escaped because it goes into the query
                                // string, for example "image/png" becomes "-image%2Fpng".
                                contenttype = "-" + Uri.EscapeDataString(contenttype);
                            }
                        }

                        string ownerid = EcoServiceHelper.GetExternalIdService(vmClass.Sp)
                            .IdForObject(iprop.Owner as IObject);
                        return new MvcHtmlString(ServerUrlForDownloadUrls + "/" + GetControllerName(htmlHelper) + "/" +
                                                 "GetImage" + "?img=" + ownerid + "-" + filename +
                                                 contenttype);
                    case VMNativeTypeAttribute attrValue:
                    {
                        // An attribute that is not a property is taken to already hold a URL, so
                        // its string value is returned HTML-encoded. An empty value falls through
                        // to the empty result.
                        string strValue = attrValue.ValueAsString;
                        if (!string.IsNullOrEmpty(strValue))
                        {
                            return new MvcHtmlString(HttpUtility.HtmlEncode(strValue));
                        }
                    }
                        break;
                }
            }

            return new MvcHtmlString("");
        }

        /// <summary>
        /// Finds the current object of the named VMClass under the root, then returns the raw value
        /// of one native attribute on it. String.Empty is returned when there is no current object
        /// or the member is not a native attribute.
        /// </summary>
        public static object GetValueForvCurrent(this HtmlHelper<VMClass> htmlHelper, string vmcname, string memberName)
        {
            VMClass vmRootClass = htmlHelper.ViewData.Model;
            VMClass vmClassTarget = vmRootClass.GetvCurrent(vmcname);
            if (vmClassTarget != null)
            {
                VMAbstractMember memtarget = vmClassTarget[memberName];
                if (memtarget is VMNativeTypeAttribute)
                {
                    return (memtarget as VMNativeTypeAttribute).Value;
                }
            }

            return string.Empty;
        }


        /// <summary>
        /// Only two kinds of value come back: the raw value of an enumeration attribute, or the
        /// default string form of an object reached through a DefaultLoopback. Any other value,
        /// including plain strings and numbers, gives string.Empty.
        /// </summary>
        public static object GetValueForMember(VMClass vmClass, string memberName)
        {
            if (vmClass != null)
            {
                VMAbstractMember memtarget = vmClass[memberName];
                if (memtarget is VMNativeTypeAttribute)
                {
                    VMNativeTypeAttribute vtm = memtarget as VMNativeTypeAttribute;
                    if (vtm.ClassifierOnAttribute.ClassifierType == ClassifierType.Enumeration)
                        return vtm.Value;

                    if (vtm.Value != null && vtm.Value is DefaultLoopback)
                        return (vtm.Value as DefaultLoopback).AsIObject().DefaultStringRepresentation;
                }
            }

            return string.Empty;
        }

        public static MvcHtmlString FormatValueForDisplay(HttpContextBase HttpContext_Current, object valueToFormat, string formatString)
        {

            string v = "";

            string lang = "en";
            // The first Accept-Language entry sets the culture, with underscores turned into
            // hyphens, so "en_GB" becomes "en-GB". With no languages, "en" is used.
            if (HttpContext_Current.Request.UserLanguages != null && HttpContext_Current.Request.UserLanguages.Count() > 0)
            {

                lang = HttpContext_Current.Request.UserLanguages[0];
                lang = lang.Replace("_", "-");
            }


            System.Globalization.CultureInfo culture;
            // Any entry that CreateSpecificCulture rejects falls back to the "en" culture instead
            // of failing the render.
            try
            {
                culture = System.Globalization.CultureInfo.CreateSpecificCulture(lang);
            }
            catch
            {
                culture = System.Globalization.CultureInfo.CreateSpecificCulture("en");
            }


            if (valueToFormat != null)
            {
                Type type = valueToFormat.GetType();
                // Dates use the request culture. With an empty format string they use the "d"
                // short-date pattern, so 2 March shows as "02/03/…" for en-GB and "3/2/…" for
                // en-US.
                if (type == typeof(System.DateTime))
                {
                    DateTime d = (DateTime)valueToFormat;
                    if (string.IsNullOrEmpty(formatString))
                        v = d.ToString("d", culture);
                    else
                        v = d.ToString(formatString, culture);
                }
                else if (type == typeof(TimeSpan))
                {
                    // An empty format gives TimeSpan's constant form, such as "01:30:00".
                    v = ((TimeSpan)valueToFormat).ToString(formatString, culture);
                }
                else if (type == typeof(Decimal))
                {
                    // Numeric types are formatted with the invariant culture whatever the browser
                    // language. For example, 1234.5 with "N2" always gives "1,234.50".
                    v = ((Decimal)valueToFormat).ToString(formatString, System.Globalization.CultureInfo.InvariantCulture);
                }
                else if (type == typeof(Single))
                {
                    v = ((Single)valueToFormat).ToString(formatString, System.Globalization.CultureInfo.InvariantCulture);
                }
                else if (type == typeof(int))
                {
                    v = ((int)valueToFormat).ToString(formatString, System.Globalization.CultureInfo.InvariantCulture);
                }
                else if (type == typeof(Double))
                {
                    v = ((Double)valueToFormat).ToString(formatString, System.Globalization.CultureInfo.InvariantCulture);
                }
                else
                    v = valueToFormat.ToString();
            }

            return new MvcHtmlString(HttpUtility.HtmlEncode(v));

        }

        public static string DisplayMemberForvCurrent_nameof = nameof(DisplayMemberForvCurrent);

        /// <summary>
        /// Fetches the value through GetValueForvCurrent and formats it with the request's culture.
        /// </summary>
        public static MvcHtmlString DisplayMemberForvCurrent(this HtmlHelper<VMClass> htmlHelper, string vmcname, string memberName, string formatString = "")
        {
            return FormatValueForDisplay(htmlHelper.ViewContext.HttpContext, GetValueForvCurrent(htmlHelper, vmcname, memberName), formatString);
        }

        public static string DisplayMember_nameOf = nameof(DisplayMember);

        /// <summary>
        /// Fetches the value through GetValueForMember and formats it with the request's culture.
        /// </summary>
        public static MvcHtmlString DisplayMember(this HtmlHelper<VMClass> htmlHelper, VMClass vmClass, string memberName, string formatString = "")
        {
            return FormatValueForDisplay(htmlHelper.ViewContext.HttpContext, GetValueForMember(vmClass, memberName), formatString);
        }



        public static string Action_nameof = nameof(Action);


        /// <summary>
        /// Returns JavaScript text rather than a plain link. An empty controller name falls back to
        /// "Turnkey", and a null vmClass gives an empty string.
        /// </summary>
        public static MvcHtmlString Action(this HtmlHelper<VMClass> htmlHelper, VMClass vmClass, String nameOfAction)
        {
            string controller = htmlHelper.GetControllerName();
            if (string.IsNullOrEmpty(controller)) controller = "Turnkey";

            String url = "";
            if (vmClass != null)
            {
                string ec = vmClass.ThisAsExternalId;
                // root stays "???" when the VMClass content is not an IObject.
                string root = "???";
                if (vmClass.Content is IObject)
                    root = EcoServiceHelper.GetExternalIdService(vmClass.Sp).IdForObject(vmClass.Content as IObject);
                string name = vmClass.ViewModelClass.RuntimeName;

                ActionInViewModel aivm = vmClass.ViewModelClass.Actions.Find(a => a.Action.RuntimeName == nameOfAction);
                // An action marked HistoryBackInBrowser becomes a browser back navigation instead
                // of a server submit.
                if (aivm != null && aivm.Action != null && aivm.Action.ExecuteFrameworkRuntimeAction == ExecuteFrameworkRuntimeActionRT.HistoryBackInBrowser)
                {
                    url = "javascript:history.back()";
                }
                else
                    url = string.Format("SubmitAction(event, this, '" + controller +
                                        "/WAct?id={0}&actionref={1}&rootid={2}&viewname={3}')", vmClass.ThisAsExternalId,
                                        nameOfAction, root, name);
            }

            return new MvcHtmlString(url);
        }

        public static string GetSearchMoreEnable_nameof = nameof(GetSearchMoreVarEnable);

        /// <summary>
        /// Both search-more helpers pass the root VMClass and the variable name straight to
        /// SeekMoreHelper.
        /// </summary>
        public static bool GetSearchMoreVarEnable(this HtmlHelper<VMClass> htmlHelper, string varname)
        {
            VMClass vmRootClass = htmlHelper.ViewData.Model;

            return SeekMoreHelper.IsEnabled(vmRootClass, varname);
        }

        public static string GetSearchMoreVisible_nameof = nameof(GetSearchMoreVisible);

        public static bool GetSearchMoreVisible(this HtmlHelper<VMClass> htmlHelper, string varname)
        {
            VMClass vmRootClass = htmlHelper.ViewData.Model;

            return SeekMoreHelper.IsVisible(vmRootClass, varname);
        }


        public static string GetStatus_nameof = nameof(GetStatus);

        /// <summary>
        /// Finds the root member named after the status view-model class, follows its single
        /// association, and returns the named native attribute from there. An unknown status name
        /// is written to the console and gives false, and so does a member that is not a native
        /// attribute.
        /// </summary>
        public static object GetStatus(this HtmlHelper<VMClass> htmlHelper, string statusName)
        {
            VMClass vmRootClass = htmlHelper.ViewData.Model;
            VMClass vmClass =
                ((vmRootClass.AsDictionary[vmRootClass.ViewModelClass.ViewModel.StatusViewModelClass.RuntimeName]) as
                    VMSingleAssociation).Value;
            if (vmClass != null)
            {
                VMAbstractMember vmamem;
                if (vmClass.AsDictionary.TryGetValue(statusName, out vmamem))
                {
                    if (vmamem is VMNativeTypeAttribute)
                        return (vmamem as VMNativeTypeAttribute).Value;
                }
                else
                    Console.WriteLine("GetStatus can't find statusName " + statusName);
            }

            return false;
        }
    }
}
