/*
 * Builds HTML fragments for Razor views: AngularJS-bound lists of data errors, warnings and infos;
 * a nested documentation list of a view model's members; and sample markup shown as literal text
 * inside prettyprint blocks. For the samples, the selected view model definition is looked up by
 * name and iterated with a CSS grid UI creator. That creator is driven by either a Razor or an
 * Angular control renderer, and both public entry points funnel through SuggestedUsageGeneric.
 * Action sample markup is built by the two DoActionGroup overloads: one for the global group, then
 * one per qualifying view model class. The class holds no state, so the helpers can be called in
 * any order.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;
using Eco;
using Eco.BootstrapLayout;
using Eco.Services;
using Eco.ViewModel.Runtime;
using HtmlTags;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Html;

namespace Eco.MVC
{
    public static class HtmlHelpersForAngularJS
    {
        /// <summary>
        /// A null model yields an empty string. Otherwise three divs are emitted that repeat over
        /// the Errors, Warnings and Infos lists, and each div is hidden while its list is empty.
        /// "track by $index" lets the same message text appear more than once, which plain
        /// ng-repeat refuses.
        /// </summary>
        public static HtmlString DisplayErrorsWarningsInfos(this IHtmlHelper<AngularModel> htmlHelper, AngularModel model)
        {
            var sb = new StringBuilder();

            if (model != null)
            {
                var errortag = new HtmlTag("div")
                    .AddClasses("validation__item", "danger")
                    .Attr("ng-show", "ViewData.DataErrors.DataErrors().Errors.length > 0")
                    .Attr("ng-repeat", "message in ViewData.DataErrors.DataErrors().Errors track by $index")
                    .Text("{{message}}");

                sb.AppendLine(errortag.ToHtmlString());

                var warningtag = new HtmlTag("div")
                    .AddClasses("validation__item", "warning")
                    .Attr("ng-show", "ViewData.DataErrors.DataErrors().Warnings.length > 0")
                    .Attr("ng-repeat", "message in ViewData.DataErrors.DataErrors().Warnings track by $index")
                    .Text("{{message}}");

                sb.AppendLine(warningtag.ToHtmlString());

                var infotag = new HtmlTag("div")
                    .AddClasses("validation__item", "info")
                    .Attr("ng-show", "ViewData.DataErrors.DataErrors().Infos.length > 0")
                    .Attr("ng-repeat", "message in ViewData.DataErrors.DataErrors().Infos track by $index")
                    .Text("{{message}}");

                sb.AppendLine(infotag.ToHtmlString());
                return new HtmlString(sb.ToString());
            }

            return new HtmlString("");
        }


        /// <summary>
        /// Builds the header and button into a throwaway div so the tag overload can be reused. It
        /// then writes both children into sb as pretty-printed, HTML-decoded text, so any entities
        /// the tag writer emitted (for example around the quoted group name) read as literal
        /// source.
        /// </summary>
        private static void DoActionGroup(StringBuilder sb, string groupName)
        {
            var a = new HtmlTag("div");
            DoActionGroup(a, groupName);
            // Index 0 is the header div and index 1 the button, matching the order in which the
            // tag overload appends them.
            sb.AppendLine(HttpUtility.HtmlDecode(a.Children[0].ToPrettyString()));
            sb.AppendLine(HttpUtility.HtmlDecode(a.Children[1].ToPrettyString()));
        }

        /// <summary>
        /// Appends two elements to appendToTag. The first is a header shown only when the group has
        /// actions, titled with the first action's GroupHeader. The second is a button repeated for
        /// each action, sorted ascending by SortKey. Clicking it calls Execute with the group name
        /// and the action, and it is disabled whenever the action's Enable is false.
        /// </summary>
        private static void DoActionGroup(HtmlTag appendToTag, string groupName)
        {
            new HtmlTag("div", appendToTag)
                .AddClasses("list-group-item", "active", "vmSideMenuHeader")
                .Attr("ng-show", "root.VM.ActionsByGroup('" + groupName + "').length>0")
                .Text("{{root.VM.ActionsByGroup('" + groupName + "')[0].GroupHeader}}");

            new HtmlTag("button", appendToTag)
                .AddClasses("list-group-item", "vmSideMenu", "nav", "btn-block", "btn-xs", "btn")
                .Attr("ng-repeat", "oneaction in root.VM.ActionsByGroup('" + groupName + "') | orderBy:'+SortKey'")
                .Attr("ng-class", "oneaction.Class")
                .Attr("ng-click", "root.VM.Execute('" + groupName + "',oneaction.Action); ")
                .Attr("ng-disabled", "!oneaction.Enable")
                .Text("{{oneaction.SubMenuGroup}} - {{oneaction.Presentation}}");
        }

        /// <summary>
        /// Same output as the Angular variant but produced with the Razor renderer. Afterwards
        /// every &lt;razorcurlybrace&gt; and &lt;/razorcurlybrace&gt; in the text becomes a literal
        /// { or }.
        /// </summary>
        public static HtmlString SuggestedMVCRazorUsage(this IHtmlHelper html, DevelopmentInfoModel model)
        {
            var sb = SuggestedUsageGeneric(html, model, () => new RazorControlRenderer());
            return new HtmlString(sb.ToString().Replace("<razorcurlybrace>", "{").Replace("</razorcurlybrace>", "}"));
        }


        /// <summary>
        /// Recurses through associations. Each member becomes an li with its name, its type without
        /// the "System." prefix and a "?" when null is allowed; for example, a nullable
        /// System.Int32 shows as "Int32?". Actions get a bold label. Associations get 0..* or 0..1
        /// followed by the nested list of the target descriptor.
        /// </summary>
        public static HtmlString RenderSelectedViewModelItems(this IHtmlHelper<DevelopmentInfoModel> htmlHelper, VMClassDescriptor vdesc)
        {
            var sb = new StringBuilder();

            if (vdesc == null)
            {
                return new HtmlString("");
            }

            sb.AppendLine("<ul>");
            foreach (var aVMDescriptorMember in vdesc)
            {
                sb.AppendLine("<li class='docrow'>");
                sb.AppendLine(aVMDescriptorMember.Value.Name);
                if (aVMDescriptorMember.Value.MemberType != null)
                {
                    var nullq = "?";
                    if (!aVMDescriptorMember.Value.AllowNull)
                        nullq = "";
                    sb.AppendLine("<span> : " + aVMDescriptorMember.Value.MemberType.Name.Replace("System.", "") + nullq + "</span>");
                }

                if (aVMDescriptorMember.Value.VMMemberKind == VMMemberKind.Action)
                {
                    sb.AppendLine("<span> <b>Action</b></span>");
                }

                if (aVMDescriptorMember.Value.TargetDescriptorForAssociation != null)
                {
                    if (aVMDescriptorMember.Value.VMMemberKind == VMMemberKind.ManyAssociation)
                    {
                        sb.AppendLine("<span> 0..*</span>");
                    }
                    else
                    {
                        sb.AppendLine("<span> 0..1 </span>");
                    }
                    var s = RenderSelectedViewModelItems(htmlHelper, aVMDescriptorMember.Value.TargetDescriptorForAssociation);

                    sb.AppendLine(s.Value);
                }
                sb.AppendLine("</li>");
            }
            sb.AppendLine("</ul>");

            return new HtmlString(sb.ToString());
        }

        public static HtmlString SuggestedAngularJsUsage(this IHtmlHelper<DevelopmentInfoModel> htmlHelper,
            DevelopmentInfoModel model)
        {
            return new HtmlString(SuggestedUsageGeneric(htmlHelper, model, () => new AngularControlRenderer()).ToString());
        }

        /// <summary>
        /// Returns an empty builder when no view model is selected or the name resolves to nothing.
        /// A null model throws when SelectedViewModel is read. Each RenderingDevInfo entry becomes
        /// a header plus an xmp block, which the browser shows as raw text rather than rendering
        /// it.
        /// </summary>
        public static StringBuilder SuggestedUsageGeneric(this IHtmlHelper html, DevelopmentInfoModel model,
            Func<HTMLControlRenderer> rendererCreatorFunc)
        {
            var sb = new StringBuilder();
            var target = "";

            if (model.SelectedViewModel != null)
            {
                target = model.SelectedViewModel;

                var creator = ViewModelDefinitionsInApplication.ViewModelFromName(model.SelectedViewModel, model.EcoSpace);

                if (creator != null)
                {
                    var RenderingDevInfo = new List<RenderingDevInfo>();

                    var renderer = rendererCreatorFunc.Invoke();
                    // The renderer is created fresh per call through the factory, and the list is
                    // handed to the creator, which fills it.
                    var viewuicreator = new Eco.CSSGridLayout.CSSGridViewUICreator(renderer, RenderingDevInfo, creator);

                    // The list is populated as a side effect of this iteration, so it is read only
                    // after the call returns.
                    creator.Iterate(null, viewuicreator, model.EcoSpace.GetType().Name, model.EcoSpace.GetType(), model.EcoSpace, null,
                        model.EcoSpace, false);

                    foreach (var info in RenderingDevInfo)
                    {
                        sb.AppendLine("<h2 class='docheader'>" + info.headerText + "</h2>");
                        sb.AppendLine("<xmp class='prettyprint'>" + info.html + "</xmp>");
                    }

                    sb.AppendLine(
                        "<script src='https://google-code-prettify.googlecode.com/svn/loader/run_prettify.js'></script>");
                }
            }
            return sb;
        }

        /// <summary>
        /// Emits sample action-menu markup. The GLOBAL group comes first, then one block per
        /// qualifying view model class. An empty string is returned when nothing is selected or the
        /// name does not resolve.
        /// </summary>
        public static HtmlString SuggestedAngularJsUsageAction(this IHtmlHelper<DevelopmentInfoModel> htmlHelper,
            DevelopmentInfoModel model)
        {
            var target = "";

            if (model.SelectedViewModel != null)
            {
                target = model.SelectedViewModel;
                StringBuilder sb = new StringBuilder();

                var creator = ViewModelDefinitionsInApplication.ViewModelFromName(model.SelectedViewModel, model.EcoSpace);

                // Iterated with no UI creator just to obtain the runtime view model. vm stays null
                // when creator is null and is used only inside the branch below.
                var vm = creator?.Iterate(null, null, model.EcoSpace.GetType().Name, model.EcoSpace.GetType(), model.EcoSpace, null,
                    model.EcoSpace, false);

                if (creator != null)
                {
                    StringBuilder sb2 = new StringBuilder();

                    sb2.AppendLine("<h2 class='docheader'>Global actions like save,cancel,undo and redo</h2>");
                    sb2.AppendLine("<xmp class='prettyprint'>");
                    DoActionGroup(sb2, "GLOBAL");
                    sb2.AppendLine("</xmp>");

                    foreach (var aViewModelClass in vm.AllViewModelClasses.Values)
                    {
                        // Admin classes are always skipped. Any other class qualifies if it is the
                        // root, is displayed as a grid, or has AlwaysShowActions set.
                        if ((aViewModelClass.IsAdmin == false)
                            && ((vm.RootViewModelClass == aViewModelClass) || (aViewModelClass.DisplayAsGrid == true) || (aViewModelClass.AlwaysShowActions)))
                        {
                            sb2.AppendLine("<h2 class='docheader'>Actions for " + aViewModelClass.RuntimeName + "</h2>");
                            sb2.AppendLine("<xmp class='prettyprint'>");
                            DoActionGroup(sb2, aViewModelClass.RuntimeName);
                            sb2.AppendLine("</xmp>");
                        }
                    }

                    
                    sb2.AppendLine("<script src='https://google-code-prettify.googlecode.com/svn/loader/run_prettify.js'></script>");
                    return new HtmlString(sb2.ToString());
                }
                else
                    return new HtmlString("");
            }
            return new HtmlString("");
        }
    }
}
