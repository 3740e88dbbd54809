/*
 * Produces AngularJS-bound HTML for Eco view models: validation message lists read from
 * ViewData.DataErrors, side-menu action groups, and developer pages that list a selected view
 * model's members and show suggested Razor or AngularJS markup. Markup is built with HtmlTags or
 * plain string concatenation, and every binding expression is text evaluated later in the browser,
 * so the only server-side model work is the view model lookup and iteration. Razor and AngularJS
 * suggestions share SuggestedUsageGeneric and differ only by the renderer its factory returns.
 * Action samples reuse the DoActionGroup overloads, where the StringBuilder one delegates to the
 * HtmlTag one.
 */
using Eco.BootstrapLayout;
using Eco.CSSGridLayout;
using Eco.ViewModel.Runtime;
using HtmlTags;
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;
using System.Web.Mvc;

namespace Eco.MVC
{
    public static class HtmlHelpersForAngularJS
    {
        /// <summary>
        /// Emits three div templates, for errors, warnings and infos in that order, each repeated
        /// per message by ng-repeat and hidden by ng-show when its list is empty; a null model
        /// yields an empty string.
        /// </summary>
        public static System.Web.Mvc.MvcHtmlString DisplayErrorsWarningsInfos(this System.Web.Mvc.HtmlHelper<AngularModel> htmlHelper, AngularModel model)
        {
            StringBuilder sb = new StringBuilder();

            if (model != null)
            {
                // track by $index lets the same message text appear twice without AngularJS
                // rejecting duplicate keys.
                HtmlTag dataerrors = new HtmlTag("div").AddClasses("validation__item", "danger").Attr("ng-show", "ViewData.DataErrors.DataErrors().Errors.length > 0")
                    .Attr("ng-repeat", "message in ViewData.DataErrors.DataErrors().Errors track by $index")
                    .Text("{{message}}");

                sb.AppendLine(dataerrors.ToHtmlString());
                HtmlTag dataWarnings = new HtmlTag("div").AddClasses("validation__item", "warning").Attr("ng-show", "ViewData.DataErrors.DataErrors().Warnings.length > 0")
                    .Attr("ng-repeat", "message in ViewData.DataErrors.DataErrors().Warnings track by $index")
                .Text("{{message}}");
                sb.AppendLine(dataWarnings.ToHtmlString());
                HtmlTag datainfos = new HtmlTag("div").AddClasses("validation__item", "info").Attr("ng-show", "ViewData.DataErrors.DataErrors().Infos.length > 0")
                     .Attr("ng-repeat", "message in ViewData.DataErrors.DataErrors().Infos track by $index")
                     .Text("{{message}}");
                sb.AppendLine(datainfos.ToHtmlString());

                return new MvcHtmlString(sb.ToString());
            }
            else
                return new MvcHtmlString("");
        }

        /// <summary>
        /// Relies on the other overload adding exactly two children, the header then the button;
        /// decoding turns any entities in the output back into plain characters, so the quotes and
        /// '&gt;' in the expressions read as written in the sample.
        /// </summary>
        private static void DoActionGroup(StringBuilder sb, String groupName)
        {
            HtmlTag appendToTag = new HtmlTag("div");
            DoActionGroup(appendToTag, groupName);
            sb.AppendLine(HttpUtility.HtmlDecode(appendToTag.Children[0].ToPrettyString()));
            sb.AppendLine(HttpUtility.HtmlDecode(appendToTag.Children[1].ToPrettyString()));
        }

        /// <summary>
        /// The header shows the group's header text taken from its first action and only appears
        /// when the group has any action; the button repeats once per action, sorted ascending by
        /// SortKey, and calls root.VM.Execute with the group name and that action. groupName is
        /// inserted verbatim between single quotes, e.g. GLOBAL gives ActionsByGroup('GLOBAL').
        /// </summary>
        private static void DoActionGroup(HtmlTag appendToTag, String groupName)
        {
            HtmlTag hth = new HtmlTag("div", appendToTag);
            hth.AddClasses("list-group-item", "active", "vmSideMenuHeader").Attr("ng-show", "root.VM.ActionsByGroup('" + groupName + "').length>0").Text("{{root.VM.ActionsByGroup('" + groupName + "')[0].GroupHeader}}");
            HtmlTag hta = new HtmlTag("button", appendToTag);
            hta.AddClasses("list-group-item", "vmSideMenu", "nav", "btn-block", "btn-xs", "btn").Attr("ng-repeat", "oneaction in root.VM.ActionsByGroup('" + groupName + "') | orderBy:'+SortKey'")
                .Attr("ng-class", "oneaction.Class")
                .Attr("ng-click", "root.VM.Execute('" + groupName + "',oneaction.Action); ")
                .Attr("ng-disabled", "!oneaction.Enable")
                .Text("{{oneaction.SubMenuGroup}} - {{oneaction.Presentation}}");
        }

        /// <summary>
        /// Suggested Razor markup for the selected view model
        /// </summary>
        /// <param name="html"></param>
        /// <param name="model"></param>
        /// <returns></returns>
        public static System.Web.Mvc.MvcHtmlString SuggestedMVCRazorUsage(this System.Web.Mvc.HtmlHelper html, DevelopmentInfoModel model)
        {
            // The generated text holds razorcurlybrace tags where braces belong; they are swapped
            // for literal braces here so the sample reads as Razor code.
            StringBuilder sb = SuggestedUsageGeneric(html, model, () => { return new RazorControlRenderer(); });
            return new MvcHtmlString(sb.ToString().Replace($"<razorcurlybrace>", "{").Replace("</razorcurlybrace>", "}"));
        }
        /// <summary>
        /// Used in page for listing contents of Vm selected by user in view to help generating HTML
        /// </summary>
        /// <param name="htmlHelper"></param>
        /// <param name="vdesc"></param>
        /// <returns></returns>
        public static MvcHtmlString RenderSelectedViewModelItems(this System.Web.Mvc.HtmlHelper<DevelopmentInfoModel> htmlHelper, VMClassDescriptor vdesc)
        {
            StringBuilder sb = new StringBuilder();
            // A null descriptor, including one reached through the recursion below, renders
            // nothing.
            if (vdesc == null)
            {
                return new MvcHtmlString("");
            }
            sb.AppendLine("<ul>");
            foreach (VMMemberDescriptor memdesc in vdesc.Values)
            {
                sb.AppendLine("<li class='docrow'>");
                sb.AppendLine(memdesc.Name);
                if (memdesc.MemberType != null)
                {
                    string optional = "?";
                    if (!memdesc.AllowNull)
                        optional = "";
                   // The type name loses any "System." text, and a "?" suffix marks members that
                   // allow null.
                   sb.AppendLine("<span> : " + memdesc.MemberType.Name.Replace("System.","") + optional + "</span>");
                }
                if (memdesc.VMMemberKind == VMMemberKind.Action)
                {
                    sb.AppendLine("<span> <b>Action</b></span>");
                }
                // Associations show their multiplicity, 0..* for many and 0..1 otherwise, then
                // nest the target descriptor's members as an inner list by calling this method
                // again, so output depth follows the association chain.
                if (memdesc.TargetDescriptorForAssociation != null)
                {
                    if (memdesc.VMMemberKind == VMMemberKind.ManyAssociation)
                    {
                        sb.AppendLine("<span> 0..*</span>");
                    }
                    else
                    {
                        sb.AppendLine("<span> 0..1 </span>");
                    }
                    System.Web.Mvc.MvcHtmlString s = RenderSelectedViewModelItems(htmlHelper, memdesc.TargetDescriptorForAssociation);
                    sb.AppendLine(s.ToHtmlString());
                }
                sb.AppendLine("</li>");
            }
            sb.AppendLine("</ul>");
            return new MvcHtmlString(sb.ToString());
        }
        public static MvcHtmlString SuggestedAngularJsUsage(this System.Web.Mvc.HtmlHelper<DevelopmentInfoModel> htmlHelper, DevelopmentInfoModel model)
        {
            return new MvcHtmlString(SuggestedUsageGeneric(htmlHelper, model, () => { return new AngularControlRenderer(); }).ToString());
        }
        /// <summary>
        /// Returns an empty builder when no view model is selected or the name matches none; model
        /// itself must not be null.
        /// </summary>
        public static StringBuilder SuggestedUsageGeneric(this System.Web.Mvc.HtmlHelper html, DevelopmentInfoModel model,Func<HTMLControlRenderer> rendererCreatorFunc)
        {
            StringBuilder sb = new StringBuilder();
            if (model.SelectedViewModel != null)
            {
                ViewModelRTCreator vm = ViewModelDefinitionsInApplication.ViewModelFromName(model.SelectedViewModel, model.EcoSpace);
                if (vm != null)
                {
                    List<RenderingDevInfo> devinfolist = new List<RenderingDevInfo>();
                    HTMLControlRenderer renderer = rendererCreatorFunc();
                    CSSGridViewUICreator creator = new CSSGridViewUICreator(renderer, devinfolist, vm);
                    // devinfolist, handed to the creator above, is read right after this call, and
                    // each entry becomes one heading and one code block.
                    vm.Iterate(null, creator, model.EcoSpace.GetType().Name, model.EcoSpace.GetType(), model.EcoSpace, null, model.EcoSpace, false);
                    foreach (RenderingDevInfo info in devinfolist)
                    {
                        sb.AppendLine("<h2 class='docheader'>" + info.headerText + "</h2>");
                        // xmp shows its content as literal text, so the generated markup is
                        // displayed rather than rendered.
                        sb.AppendLine("<xmp class='prettyprint'>" + info.html + "</xmp>");
                    }
                    // The prettify loader is added once after all blocks, and only when a view
                    // model was found.
                    sb.AppendLine("<script src='https://google-code-prettify.googlecode.com/svn/loader/run_prettify.js'></script>");
                }
            }
            return sb;
        }

        /// <summary>
        /// Builds action-menu samples: the GLOBAL group first, then one group per qualifying view
        /// model class; an unselected or unknown view model gives an empty string.
        /// </summary>
        public static MvcHtmlString SuggestedAngularJsUsageAction(this System.Web.Mvc.HtmlHelper<DevelopmentInfoModel> htmlHelper, DevelopmentInfoModel model)
        {
            if (model.SelectedViewModel != null)
            {
                ViewModelRTCreator vm = ViewModelDefinitionsInApplication.ViewModelFromName(model.SelectedViewModel, model.EcoSpace);

                if (vm != null)
                {
                    // Iterating without a creator is used here only for its result, whose classes
                    // supply the group names.
                    var sourcevm = vm.Iterate(null, null, model.EcoSpace.GetType().Name, model.EcoSpace.GetType(), model.EcoSpace, null, model.EcoSpace, false);
                    StringBuilder sbglob = new StringBuilder();
                    sbglob.AppendLine("<h2 class='docheader'>Global actions like save,cancel,undo and redo</h2>");
                    sbglob.AppendLine("<xmp class='prettyprint'>");
                    DoActionGroup(sbglob, "GLOBAL");
                    sbglob.AppendLine("</xmp>");

                foreach (ViewModelClass vmc in sourcevm.AllViewModelClasses.Values)
                {
                    // Admin classes are always skipped; the root class is kept unless admin; other
                    // classes are kept only when shown as a grid or marked AlwaysShowActions.
                    // Example: a non-root class with DisplayAsGrid false and AlwaysShowActions
                    // false is skipped, but with DisplayAsGrid true it is kept.
                    if (vmc.IsAdmin || ((sourcevm.RootViewModelClass != vmc && !vmc.DisplayAsGrid) && !vmc.AlwaysShowActions))
                            continue;
                        sbglob.AppendLine("<h2 class='docheader'>Actions for " + vmc.RuntimeName + "</h2>");
                        sbglob.AppendLine("<xmp class='prettyprint'>");
                        // The class's RuntimeName serves as its action group name.
                        DoActionGroup(sbglob, vmc.RuntimeName);
                        sbglob.AppendLine("</xmp>");
                    }
                    sbglob.AppendLine("<script src='https://google-code-prettify.googlecode.com/svn/loader/run_prettify.js'></script>");
                    return new MvcHtmlString(sbglob.ToString());
                }
            }
            return new MvcHtmlString("");
        }
    }
}
