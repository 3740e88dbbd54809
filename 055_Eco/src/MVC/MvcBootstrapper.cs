/*
 * Extension methods that Razor views call on an IHtmlHelper, mostly with a VMClass model, to turn
 * view-model data into HTML fragments and strings. The value helpers look up a member on the
 * model, on the current row of a nested class or on the status class, and FormatValueForDisplay
 * then applies the request culture and HTML-encodes the text. The side-menu helpers resolve the
 * EcoSpace from the model's Sp and run BootstrapMenuRenderer inside that space's async support
 * service. They return the rendered div, or an empty string when the model is offline or hidden by
 * access groups. Other helpers build image download URLs and the JavaScript that submits a
 * view-model action, and several have a public string field beside them holding the helper's name.
 */
using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;
using Eco.ViewModel.Runtime;
using Eco.UmlRt;
using Eco.Services;
using HtmlTags;

namespace Eco.MVC
{
    public static class MvcRazorHtmlHelper
    {

        #region private Fields

        private static Dictionary<string, string> ControllerNameCache = new Dictionary<string, string>();
        #endregion

        /// <summary>
        /// Reads the "controller" route value of the current request; the menu, image-URL and
        /// action helpers use it as the first path segment of what they build.
        /// </summary>
        static public string GetControllerName(this IHtmlHelper htmlHelper)
        {
            return htmlHelper.ViewContext.RouteData.Values["controller"].ToString();
        }
        /// <summary>
        /// Yields true only when the member is a native attribute whose value is a boxed true; a
        /// null value, a non-bool value or any other member kind gives false.
        /// </summary>
        public static bool GetvCurrentBoolValueGridRow(this VMAbstractMember mem)
        {
            if (mem is VMNativeTypeAttribute)
            {
                var val = (mem as VMNativeTypeAttribute).Value;
                if (val == null)
                    return false;
                if (val is bool?)
                {
                    bool? val_ = (bool?)val;
                    if (!val_.HasValue)
                        return false;
                    return val_.Value;
                }
                if (val is bool)
                {
                    return (bool)val;
                }
            }
            return false;
        }

        public static string GetvCurrentBoolValueGridRow_nameOf = "GetvCurrentBoolValueGridRow";

        /// <summary>
        /// Prefix written before "/&lt;controller&gt;/GetImage" in GetVMImageUrl; left empty, the
        /// image URL is root-relative, e.g. "/Orders/GetImage?img=...".
        /// </summary>
        public static string ServerUrlForDownloadUrls = "";


        public static HtmlString WecpofScripts(this IHtmlHelper html)
        {
            return new HtmlString("// WecpofScripts is deprecated");
        }

        /// <summary>
        /// Chooses the EcoSpace and the last flag by model kind: an online VMClass gets its space
        /// through its Sp and passes false, and an AngularModel supplies its own EcoSpace and
        /// passes true. An offline VMClass, or any other model, yields an empty string.
        /// </summary>
        public static HtmlString RenderNorviRenGlobalNavigatingActions(this IHtmlHelper htmlHelper)
        {
            if (htmlHelper.ViewData.Model is VMClass)
            {
                
                if (!(htmlHelper.ViewData.Model as VMClass).IsOffline)
                {
                    return BootstrapMenuRenderer.RenderGlobalNavigatingActions(htmlHelper.ViewContext.HttpContext, (EcoServiceHelper.GetEcoSpaceService((htmlHelper.ViewData.Model as VMClass).Sp).GetEcoSpace() as Eco.Handles.EcoSpace), GetControllerName(htmlHelper),false);
                }
            }
            else if (htmlHelper.ViewData.Model is AngularModel)
            {
                return BootstrapMenuRenderer.RenderGlobalNavigatingActions(htmlHelper.ViewContext.HttpContext, (htmlHelper.ViewData.Model as AngularModel).EcoSpace,GetControllerName(htmlHelper),true);
            }
            return new HtmlString("");
        }

        
        public static HtmlString DisplayWecpofSubmitOkCancel(this IHtmlHelper html)
        {
            if (html.ViewData.Model is VMClass)
            {
                VMClass model = html.ViewData.Model as VMClass;
            }
            return new HtmlString("");
        }

        /// <summary>
        /// Builds the left menu from the model's view-model definition and renders it into a div;
        /// an offline model, or a definition for which VisibleDueToAccessGroups is false, leaves
        /// the empty result.
        /// </summary>
        public static HtmlString DisplayLeftMenuButtons(this IHtmlHelper<VMClass> htmlHelper)
        {

            HtmlString res = new HtmlString("");


            if (!htmlHelper.ViewData.Model.IsOffline)
            {
                VMClass vmRootClass = htmlHelper.ViewData.Model;
                
                    Eco.ViewModel.Runtime.ViewModel ViewModelDefinition = vmRootClass.ViewModelClass.ViewModel;
                    var ecoServiceProvider = (EcoServiceHelper.GetEcoSpaceService(vmRootClass.Sp).GetEcoSpace() as Eco.Handles.EcoSpace);
                    // The lambda assigns res, which is returned after this call, so the HTML
                    // returned depends on the lambda having run by the time
                    // PerformTaskAsyncWaitUntilFinished returns.
                    EcoServiceHelper.GetAsyncSupportService(ecoServiceProvider).PerformTaskAsyncWaitUntilFinished(
                        () =>
                        {

                            if (ViewModelDefinition.VisibleDueToAccessGroups(ecoServiceProvider, null))
                            {
                                string controllerName = htmlHelper.ViewContext.RouteData.Values["controller"].ToString();
                                var renderer = new BootstrapMenuRenderer();
                                ActionMenuList menuArray = renderer.CreateLeftMenu(ViewModelDefinition, vmRootClass);
                                HtmlTag div = new HtmlTag("div");
                                renderer.RenderActionsAsSideMenu(ecoServiceProvider, GetControllerName(htmlHelper), menuArray, vmRootClass, ViewModelDefinition, div);
                                res = new HtmlString(div.ToPrettyString());
                            }
                        }
                    );

                
            }
            return res;
        }

        /// <summary>
        /// Same pipeline as DisplayLeftMenuButtons, but the div carries the tk-sidebar__content
        /// class and receives the OK/Cancel submit buttons as well as the side menu.
        /// </summary>
        public static HtmlString DisplayLeftSection(this IHtmlHelper<VMClass> htmlHelper)
        {

            HtmlString res = new HtmlString("");


            if (!htmlHelper.ViewData.Model.IsOffline)
            {
                VMClass vmRootClass = htmlHelper.ViewData.Model;

                Eco.ViewModel.Runtime.ViewModel ViewModelDefinition = vmRootClass.ViewModelClass.ViewModel;
                var ecoServiceProvider = (EcoServiceHelper.GetEcoSpaceService(vmRootClass.Sp).GetEcoSpace() as Eco.Handles.EcoSpace);
                // The controller name is read once here, outside the lambda, and the same value
                // goes to both renderer calls.
                var controllerName = GetControllerName(htmlHelper);
                EcoServiceHelper.GetAsyncSupportService(ecoServiceProvider).PerformTaskAsyncWaitUntilFinished(
                    () =>
                    {

                        if (ViewModelDefinition.VisibleDueToAccessGroups(ecoServiceProvider, null))
                        {
                            HtmlTag div = new HtmlTag("div").AddClass("tk-sidebar__content");
                            BootstrapMenuRenderer renderer = new BootstrapMenuRenderer();
                            ActionMenuList menuArray = renderer.CreateLeftMenu(ViewModelDefinition, vmRootClass);
                            // Adding the buttons before RenderActionsAsSideMenu puts their markup
                            // ahead of the menu entries inside the div.
                            renderer.AddSubmitOkCancelButtons(vmRootClass, controllerName, div,false);
                            renderer.RenderActionsAsSideMenu(ecoServiceProvider, controllerName, menuArray, vmRootClass, ViewModelDefinition, div);
                            res = new HtmlString(div.ToPrettyString());
                        }
                    }
                );


            }
            return res;
            
        }

        #region GetVMImageUrl

        /// <summary>
        /// GetVMImageUrl returns a url for downloading the image held by the attribute.
        /// When the attribute is not backed by a property, its value is returned as the url.
        /// </summary>
        /// <param name="htmlHelper"></param>
        /// <param name="vmClass"></param>
        /// <param name="attributeName"></param>
        /// <returns></returns>
        public static HtmlString GetVMImageUrl(this IHtmlHelper<VMClass> htmlHelper, VMClass vmClass, string attributeName)
        {

            // A null vmClass, or a member that is not a native attribute, ends in the empty
            // result.
            if (vmClass != null)
            {
                string res = "!!!MVCOnlyHandlesExpressionsThatAreIProperties - and strings that are urls to static things";
                // The lookup result is checked for null, so a missing attribute name gives the
                // empty result, not a throw.
                VMAbstractMember mem;
                vmClass.AsDictionary.TryGetValue(attributeName, out mem);
                if (mem != null)
                    if (mem is VMNativeTypeAttribute)
                    {
                        Eco.ObjectRepresentation.IProperty iProp = (mem as VMNativeTypeAttribute).IElement as Eco.ObjectRepresentation.IProperty;
                        if (iProp != null)
                            if (iProp.Owner != null)
                            {
                                // The URL carries the structural feature's name, which need not
                                // equal attributeName.
                                res = iProp.StructuralFeature.Name;
                                string contentTypePostFix = "";
                                VMAbstractMember mem2;
                                // The content type comes from a sibling attribute named
                                // attributeName plus "_ContentType". Only a non-empty string value
                                // counts, and it is URL-escaped behind a dash, so "image/png"
                                // becomes "-image%2Fpng".
                                if (vmClass.AsDictionary.TryGetValue(attributeName + "_ContentType", out mem2))
                                {
                                    if (mem2 is VMNativeTypeAttribute)
                                    {
                                        if ((mem2 as VMNativeTypeAttribute).Value is string)
                                        {
                                            contentTypePostFix = (string)(mem2 as VMNativeTypeAttribute).Value;
                                            if (!string.IsNullOrEmpty(contentTypePostFix))
                                            {
                                                contentTypePostFix = "-" + Uri.EscapeDataString(contentTypePostFix);

                                            }


                                        }
                                    }
                                }

                                // The owning object's external id tells the GetImage endpoint
                                // whose image to send.
                                string contextIdentity = Eco.Services.EcoServiceHelper.GetExternalIdService(vmClass.Sp).IdForObject(iProp.Owner as Eco.ObjectRepresentation.IObject);
                                // Example: controller Orders, feature Photo, owner id X and
                                // content type "image/png" give
                                // "/Orders/GetImage?img=X-Photo-image%2Fpng"; without a content
                                // type the URL ends at "X-Photo".
                                return new HtmlString(ServerUrlForDownloadUrls + "/" + htmlHelper.GetControllerName() + "/GetImage?img=" + contextIdentity + "-" + res + contentTypePostFix);
                            };

                        // Reached when the attribute has no owned IProperty. The text is
                        // HTML-encoded before it is returned, and empty text falls through to the
                        // empty result.
                        string ares = (mem as VMNativeTypeAttribute).ValueAsString;
                        if (!string.IsNullOrEmpty(ares))
                        {
                            return new HtmlString(System.Net.WebUtility.HtmlEncode(ares));
                        }

                    };
            }
            return new HtmlString("");
        }

        public static string GetVMImageUrl_nameof = "GetVMImageUrl";
        #endregion

        /// <summary>
        /// Takes the current row of the nested class named vmcname through GetvCurrent and returns
        /// the raw value of memberName on it; a missing row or a non-native member gives
        /// string.Empty, which later formats as empty text.
        /// </summary>
        public static object GetValueForvCurrent(this IHtmlHelper<VMClass> htmlHelper, string vmcname, string memberName)
        {
            VMClass vmc = htmlHelper.ViewData.Model;
            VMClass cr = vmc.GetvCurrent(vmcname);

            if (cr != null)
            {

                {
                    VMAbstractMember mem = cr[memberName];
                    if (mem is VMNativeTypeAttribute)
                    {
                        return (mem as VMNativeTypeAttribute).Value;
                    }
                }
                
            };
            return string.Empty;
        }
        /// <summary>
        /// A null vmClass or a non-native member gives string.Empty, so DisplayMember renders
        /// nothing for it.
        /// </summary>
        public static object GetValueForMember(VMClass vmClass, string memberName)
        {
            if (vmClass != null)
            {

                {
                    VMAbstractMember mem = vmClass[memberName];
                    if (mem is VMNativeTypeAttribute)
                    {
                        VMNativeTypeAttribute memNative = mem as VMNativeTypeAttribute;
                        // Enumeration values as they are, loopback object references as their
                        // default string, other native values as they are.
                        if (memNative.ClassifierOnAttribute.ClassifierType == ClassifierType.Enumeration)
                            return memNative.Value;
                        if (memNative.Value != null && memNative.Value is Eco.ObjectRepresentation.IObjectProvider)
                            //we just display it as a string - a display style editor could be added somewhere
                            return ((memNative.Value as Eco.ObjectRepresentation.IObjectProvider).AsIObject()).DefaultStringRepresentation;
                        return memNative.Value;
                    }
                }

            };
            return string.Empty;
        }

        /// <summary>
        /// Resolves the request culture, falls back to "en" when no culture feature is present or
        /// the name cannot be turned into a culture, then formats by the value's runtime type and
        /// HTML-encodes the result; a null value yields an empty string.
        /// </summary>
        public static HtmlString FormatValueForDisplay(Microsoft.AspNetCore.Http.HttpContext HttpContext_Current, object valueToFormat, string formatString)
        {

            string resultString = "";


            #region I18N!!!

            string cultureName = "en";
            var feature = HttpContext_Current.Features.Get<Microsoft.AspNetCore.Localization.IRequestCultureFeature>();
            if (feature != null)
                if (feature.RequestCulture != null)
                    cultureName = feature.RequestCulture.Culture.Name;

            System.Globalization.CultureInfo ci;
            try
            {
                ci = System.Globalization.CultureInfo.CreateSpecificCulture(cultureName);
            }
            catch
            {
                // CreateSpecificCulture("en") yields the en-US culture.
                ci = System.Globalization.CultureInfo.CreateSpecificCulture("en");
            }

            #endregion
            // DateTime and TimeSpan use the request culture, while decimal, float, int and double
            // use the invariant culture whatever the request asks. For example, 1234.5m with "N2"
            // gives "1,234.50" even for a German request. Any other type, long included, falls to
            // the default branch and ignores formatString.
            if (valueToFormat != null)
                switch (valueToFormat.GetType().FullName)
                {
                    case "System.DateTime":
                        DateTime v = (DateTime)valueToFormat;
                        // With no format string a DateTime gets the culture's short date pattern
                        // ("d").
                        if (string.IsNullOrEmpty(formatString))

                            resultString = v.ToString("d", ci);
                        else
                            resultString = v.ToString(formatString, ci);
                        break;

                    case "System.TimeSpan":
                        // An empty format string gives TimeSpan's constant "c" form, e.g.
                        // "01:30:00".
                        resultString = ((TimeSpan)valueToFormat).ToString(formatString, ci);
                        break;

                    case "System.Decimal":
                        // For the numeric cases an empty format string behaves as "G".
                        resultString = ((decimal)valueToFormat).ToString(formatString, System.Globalization.CultureInfo.InvariantCulture);
                        break;

                    case "System.Single":
                        resultString = ((float)valueToFormat).ToString(formatString, System.Globalization.CultureInfo.InvariantCulture);
                        break;

                    case "System.Int32":
                        resultString = ((int)valueToFormat).ToString(formatString, System.Globalization.CultureInfo.InvariantCulture);
                        break;

                    case "System.Double":
                        resultString = ((double)valueToFormat).ToString(formatString, System.Globalization.CultureInfo.InvariantCulture);
                        break;

                    default:
                        resultString = valueToFormat.ToString();
                        break;

                }
            return new HtmlString(System.Net.WebUtility.HtmlEncode(resultString));
        }

        #region public static HtmlString DisplayMemberForvCurrent(this IHtmlHelper<VMClass> htmlHelper, string vmcname, string memberName, string formatString = "")

        /// <summary>
        /// Pulls the raw value from the current row of vmcname and formats it for the request; a
        /// double 3.14159 with "N2" gives "3.14".
        /// </summary>
        public static HtmlString DisplayMemberForvCurrent(this IHtmlHelper<VMClass> htmlHelper, string vmcname, string memberName, string formatString = "")
        {
            object valueToFormat = GetValueForvCurrent(htmlHelper, vmcname, memberName);
            return FormatValueForDisplay(htmlHelper.ViewContext.HttpContext, valueToFormat, formatString);
        }
        public static string DisplayMemberForvCurrent_nameof = "DisplayMemberForvCurrent";
        #endregion
        #region public static HtmlString DisplayMember(this IHtmlHelper<VMClass> htmlHelper, VMClass vmClass, string memberName, string formatString = "")

        /// <summary>
        /// Like DisplayMemberForvCurrent, but the value comes from the given vmClass through
        /// GetValueForMember, so object references appear as their default string.
        /// </summary>
        public static HtmlString DisplayMember(this IHtmlHelper<VMClass> htmlHelper, VMClass vmClass, string memberName, string formatString = "")
        {
            object valueToFormat = GetValueForMember(vmClass, memberName);
            return FormatValueForDisplay(htmlHelper.ViewContext.HttpContext, valueToFormat, formatString);
        }
        public static string DisplayMember_nameOf = "DisplayMember";

        #endregion




        #region public static HtmlString Action(this IHtmlHelper<VMClass> htmlHelper, VMClass vmClass, string nameOfAction)

        /// <summary>
        /// Returns the JavaScript for an action link. A backwards-navigation framework action gives
        /// a history.back() call. Any other action gives a SubmitAction call to the controller's
        /// WAct endpoint with the object id, action name, root object id and view name.
        /// </summary>
        public static HtmlString Action(this IHtmlHelper<VMClass> htmlHelper, VMClass vmClass, string nameOfAction)
        {
            string controllerName = GetControllerName(htmlHelper);
            // An empty controller name falls back to "Turnkey".
            if (string.IsNullOrEmpty(controllerName))
                controllerName = "Turnkey";

            string result = "";
            // A null vmClass returns an empty string.
            if (vmClass != null)
            {
                var mid = vmClass.ThisAsExternalId;
                // "???" stays as the root id when the class content is not an IObject.
                var roo = "???";
                if(vmClass.Content is Eco.ObjectRepresentation.IObject)
                    roo = Eco.Services.EcoServiceHelper.GetExternalIdService(vmClass.Sp).IdForObject(vmClass.Content as Eco.ObjectRepresentation.IObject);
                var vieww = vmClass.ViewModelClass.RuntimeName;
                // Only the first action whose runtime name matches is checked; a name with no
                // match still produces a SubmitAction call.
                var action = vmClass.ViewModelClass.Actions.Find(a => a.Action.RuntimeName == nameOfAction);
                if (action != null && action.Action != null && action.Action.ExecuteFrameworkRuntimeAction == Actions.Runtime.ExecuteFrameworkRuntimeActionRT.BackwardsNav)
                {
                    result = "javascript:history.back()";
                }
                else
                    result = String.Format(
                    "SubmitAction(event, this, '" + controllerName + "/WAct?id={0}&actionref={1}&rootid={2}&viewname={3}')",
                    vmClass.ThisAsExternalId, 
                    nameOfAction, 
                    roo, 
                    vieww 
                    );
            }

            return new HtmlString(result);
        }
        public static string Action_nameof = "Action";
        #endregion
        /// <summary>
        /// Asks SeekMoreHelper whether the seek variable varname is enabled on the page model.
        /// </summary>
        public static bool GetSearchMoreVarEnable(this IHtmlHelper<VMClass> htmlHelper, string varname)
        {
            VMClass vmc = htmlHelper.ViewData.Model;
            return SeekMoreHelper.IsEnabled(vmc, varname);
        }

        public static string GetSearchMoreEnable_nameof = "GetSearchMoreVarEnable";


        /// <summary>
        /// Asks SeekMoreHelper whether the seek variable varname is visible on the page model.
        /// </summary>
        public static bool GetSearchMoreVisible(this IHtmlHelper<VMClass> htmlHelper, string varname)
        {
            VMClass vmc = htmlHelper.ViewData.Model;
            return SeekMoreHelper.IsVisible(vmc, varname);
        }
        public static string GetSearchMoreVisible_nameof = "GetSearchMoreVisible";



        /// <summary>
        /// Finds the status row through the model member named after the status view-model class
        /// and returns the native value of statusName. An empty status row, a non-native member or
        /// an unknown name gives false, and an unknown name also writes a line to the console.
        /// </summary>
        public static dynamic GetStatus(this IHtmlHelper<VMClass> htmlHelper, string statusName)
        {
            VMClass vmc = htmlHelper.ViewData.Model;
            VMClass st = (vmc.AsDictionary[vmc.ViewModelClass.ViewModel.StatusViewModelClass.RuntimeName] as VMSingleAssociation).Value;
            if (st != null)
            {
                VMAbstractMember res;
                if (st.AsDictionary.TryGetValue(statusName, out res))
                {

                    {

                        if (res is VMNativeTypeAttribute)
                            return (res as VMNativeTypeAttribute).Value;
                    }
                }
                else
                    System.Console.WriteLine("GetStatus can't find statusName " + statusName);
            }
            return false;
        }
        public static string GetStatus_nameof = "GetStatus";
    }


    public static class ExtenderHtmlTag
    {
        /// <summary>
        /// Returns the tag's ToString output unchanged; the menu helpers use it to turn the
        /// rendered div into markup.
        /// </summary>
        public static string ToPrettyString(this HtmlTags.HtmlTag tag)
        {
            return tag.ToString();
        }
    }
}
