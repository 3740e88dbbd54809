/*
 * Builds action menu trees and renders them as navigation markup. RenderGlobalNavigatingActions
 * keeps global actions that bring up a view model, sorts them, and expands their submenu groups
 * through CreateMenuAndExpandMenuGroups. It then writes nested navbar and dropdown lists, where
 * each level reports whether any entry in it is shown. For a view, CreateLeftMenu groups each
 * qualifying view model class's actions under a header, and RenderActionsAsSideMenu writes them as
 * flat sidebar buttons, showing only those whose OCL enable expression holds. Dividers come from
 * comparing each entry's divider tag with the previous one through a shared ref variable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Eco.ViewModel.Runtime;
using Eco.UmlRt;
using Eco.Services;
using Eco.Handles;
using Eco.Actions.Runtime;
using Eco.Persistence;
using HtmlTags;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Html;
using System.Xml.Linq;
using Eco.ObjectRepresentation;

namespace Eco.MVC
{
    public class BootstrapMenuRenderer
    {


        /// <summary>
        /// Each action goes into the list named by its submenu group path, under its translated
        /// presentation. When two actions in one list share a presentation, the first added stays
        /// and later ones are dropped; a null list from FindOrCreateMenuListForAction also drops
        /// the action.
        /// </summary>
        public ActionMenuList CreateMenuAndExpandMenuGroups(EcoSpace es, List<AbstractActionRuntime> actions)
        {

            var result = new ActionMenuList();

            foreach (var aa in actions)
            {
                var menuList = result.FindOrCreateMenuListForAction(es, aa);
                var presString = aa.ResolvedAction().GetPresentationWithTranslation(es);
                if (menuList != null && !menuList.ActionMenuItems.ContainsKey(presString))
                {
                    menuList.ActionMenuItems.Add(presString, new ActionMenuItem { AbstractAction = aa, parentMenuGroup = menuList});
                    
                }
            }
            
            return result;
        }

        /// <summary>
        /// A divider li goes in only when the tag differs from a previous entry's tag, so the first
        /// entry never gets one. Tags A, A, B give a divider before the third entry. lastGroup is
        /// overwritten even with null, so for A, null, B the divider comes before the null entry
        /// and not before B.
        /// </summary>
        private void RenderMenuGroupDividerIfNeeded(HtmlTag menuTag, string thisGroup, ref string lastGroup)
        {
            if (lastGroup != null && lastGroup != thisGroup)
            {
                var htmlliTag = new HtmlTag("li").AddClass("divider");
                menuTag.Append(htmlliTag);
            }
            lastGroup = thisGroup;
        }

        /// <summary>
        /// Applies the same rule as RenderMenuGroupDividerIfNeeded but returns the decision instead
        /// of appending. The finally block stores thisGroup after the result is computed, on both
        /// return paths.
        /// </summary>
        private bool RenderMenuGroupDividerIfNeededXml(string thisGroup, ref string lastGroup)
        {
            try
            {
                if (lastGroup != null && lastGroup != thisGroup)
                {
                    return true;
                }
                return false;
            }
            finally
            {
                lastGroup = thisGroup;
            }
        }

        /// <summary>
        /// Writes each level as "mi" elements nested in their parent's element, with "divider"
        /// elements between divider groups. Empty submenus are left out, and action entries carry
        /// their unique name in the glaction attribute.
        /// </summary>
        public void RenderMenuListAsGlobalMenuXml(ActionMenuList menuList, XElement xelement, EcoSpace es)
        {
            string lastGroup = null;
            foreach (var menuName in menuList.ActionMenuItems.Keys)
            {
                var actionMenuNode = menuList.ActionMenuItems[menuName];
                if (actionMenuNode is ActionMenuList)
                {
                    var nmenuList = actionMenuNode as ActionMenuList;
                    if (nmenuList.ActionMenuItems.Keys.Count > 0) //add nonempty submenus only
                    {
                        if (RenderMenuGroupDividerIfNeededXml(nmenuList.DividerGroupTag, ref lastGroup))
                        {
                            xelement.Add(new XElement("divider"));
                        }
                        var nMItag = new XElement("mi");
                        xelement.Add(nMItag);
                        nMItag.SetAttributeValue("name", menuName);
                        var presStringAfterTranslation = menuName;
                        var translator = es.GetEcoService<INorviRenUITranslation>();
                        if (translator != null)
                            presStringAfterTranslation = translator.Translate(menuName);
                        nMItag.SetAttributeValue("presentation", menuName);
                        RenderMenuListAsGlobalMenuXml(nmenuList, nMItag, es);
                    }
                }
                else //AbstractActionRuntime
                {
                    var aa = (actionMenuNode as ActionMenuItem).AbstractAction;
                    if (RenderMenuGroupDividerIfNeededXml(aa.DividerGroupTag, ref lastGroup))
                    {
                        xelement.Add(new XElement("divider"));
                    }
                    var aItag = new XElement("mi");
                    xelement.Add(aItag);
                    aItag.SetAttributeValue("name", menuName);
                    aItag.SetAttributeValue("presentation", aa.GetPresentationWithTranslation(es));
                    aItag.SetAttributeValue("glaction", aa.UniqifiedName);
                }
            }
        }


        /// <summary>
        /// Returns true when some action anywhere below this list is left visible by the flag from
        /// Enable; the caller uses this to hide or show the submenu's link. hideAll adds the hidden
        /// class to every link but the return value is still computed.
        /// </summary>
        bool RenderMenuListAsGlobalMenu(HttpContext HttpContext_Current, ActionMenuList menuList, int menuLevel, HtmlTag menuTag, string _controllerName, EcoSpace es, bool hideAll)
        {
            bool ret = false;
            string lastGroup = null;
            foreach (string menuName in menuList.ActionMenuItems.Keys)
            {
                var actionMenuNode = menuList.ActionMenuItems[menuName];
                // Sets Presentation from the key, which the submenu link text and refname read
                // below.
                actionMenuNode.Presentation = menuName;
                if (actionMenuNode is ActionMenuList)
                {
                    var nmenuList = actionMenuNode as ActionMenuList;
                    if (nmenuList.ActionMenuItems.Keys.Count > 0) //add nonempty submenus only
                    {
                        // The divider is placed before checking whether the submenu produces any
                        // children, so it stays even when the submenu is then skipped.
                        RenderMenuGroupDividerIfNeeded(menuTag, nmenuList.DividerGroupTag, ref lastGroup);
                        var htmlListAll = new HtmlTag("ul");
                        htmlListAll.AddClass("dropdown__menu");
                        // Level 0 is the navbar itself; lists opened from a dropdown get the
                        // nested class.
                        if (menuLevel >= 1) htmlListAll.AddClasses("dropdown--nested");

                        // The nested result decides this submenu link's visibility and is OR-ed
                        // into ret.
                        var nestedVisible = RenderMenuListAsGlobalMenu(HttpContext_Current, nmenuList, menuLevel + 1, htmlListAll, _controllerName, es, hideAll);
                        if (nestedVisible) ret = true;

                        // Only submenus that produced at least one li get a toggle link; a nested
                        // list made only of empty submenus leaves nothing.
                        if (htmlListAll.Children.Count > 0) {
                            var htmlLi = new HtmlTag("li");
                            if (menuLevel == 0) htmlLi.AddClass("navbar__item");
                            if (menuLevel > 0) htmlLi.AddClass("dropdown__item");
                            htmlLi.AddClass("dropdown");
                            menuTag.Append(htmlLi);


                            var htmlLiA = new HtmlTag("a");
                            if (menuLevel == 0) htmlLiA.AddClasses("navbar__link", "ripple-effect");
                            if (menuLevel > 0) htmlLiA.AddClass("dropdown__link");
                            htmlLi.Append(htmlLiA);
                            htmlLiA.Attr("href", "#");
                            htmlLiA.Attr("data-toggle", "dropdown");
                            htmlLiA.Attr("refname", nmenuList.Presentation.ToLower());
                            htmlLiA.Text(nmenuList.Presentation);
                            // This is a non-short-circuit OR of two bools: the link is hidden when
                            // nothing below is visible or when hideAll is set.
                            if (!nestedVisible | hideAll) htmlLiA.AddClass("hidden");

                            if (menuLevel == 0) {        
                                // Draw caret only at root items.
                                var caret = new HtmlTag("span").AddClass("mi");

                                caret.AddClass("caret");
                                caret.Text("arrow_drop_down");
                                htmlLiA.Append(caret);
                            }

                            htmlLi.Append(htmlListAll);

                        }
                    }
                }
                else //AbstractActionRuntime
                {
                    var aa = (actionMenuNode as ActionMenuItem).AbstractAction;
                    RenderMenuGroupDividerIfNeeded(menuTag, aa.DividerGroupTag, ref lastGroup);
                    var htmlLi = new HtmlTag("li");
                    var htmlLIA = new HtmlTag("a");
                    if (menuLevel >= 1) {
                        htmlLi.AddClass("dropdown__item");
                        htmlLIA.AddClasses("dropdown__link", "ripple-effect");
                    } else {
                        htmlLi.AddClass("navbar__item");
                        htmlLIA.AddClasses("navbar__link", "ripple-effect");
                    }
                    menuTag.Append(htmlLi);
                    htmlLi.Append(htmlLIA);
                    htmlLIA.Attr("glaction", aa.UniqifiedName);
                    htmlLIA.Attr("refname", aa.UniqifiedName.ToLower());
                    // A false result from Enable only marks the link disabled. Visibility is
                    // decided separately by the out flag: false hides the link, and true makes
                    // this method return true.
                    if (!aa.Enable(es, null, null, out bool Invis))
                        htmlLIA.Attr("disabled", "disabled");
                    if (!Invis | hideAll) htmlLIA.AddClass("hidden");
                    if (Invis) ret = true;

                    // Builds the base path with one trailing slash: PathBase "/app" gives "/app/"
                    // and an empty PathBase gives "/", so the href becomes e.g.
                    // "/app/Home/WAct?actionref=X".
                    var path = (string)HttpContext_Current.Request.PathBase;
                    var myUrl = (path + "/").Replace("//", "/");

                    htmlLIA.Attr("href", String.Format("{0}{1}/WAct?actionref={2}", myUrl, _controllerName, aa.UniqifiedName));
                    htmlLIA.Text(actionMenuNode.Presentation);
                }
            }
            return ret;
        }

        /// <summary>
        /// Returns an empty HtmlString when no actions runtime exists for the EcoSpace type.
        /// Otherwise the menu is built and rendered inside the callback passed to
        /// PerformTaskAsyncWaitUntilFinished, which fills navTag before it is serialized.
        /// </summary>
        public static HtmlString RenderGlobalNavigatingActions(HttpContext HttpContext_Current, EcoSpace ecoSpace, string _controllerName, bool hideAll = false)
        {
            var globalActionRuntime = ViewModelDefinitionsInApplication.GetActionsRuntime(ecoSpace.GetType());
            if (globalActionRuntime != null)
            {
                HtmlTag navTag;
                var x = navTag = new HtmlTag("ul").AddClass("navbar__list");
                
                EcoServiceHelper.GetAsyncSupportService(ecoSpace).PerformTaskAsyncWaitUntilFinished(() =>
                {
                    // Only global actions with a BringUpViewModel_RuntimeName are kept, ordered
                    // with AbstractActionRuntime.CompareAA, so insertion into the tree follows
                    // that order.
                    var globalModalityActions = globalActionRuntime.GlobalActions.Where(aa=>!string.IsNullOrEmpty(aa.BringUpViewModel_RuntimeName)).OrderBy(aa => aa, Comparer<GlobalActionRuntime>.Create(AbstractActionRuntime.CompareAA)).ToList();
                    var renderer = new BootstrapMenuRenderer();
                
                    var mmi = renderer.CreateMenuAndExpandMenuGroups(ecoSpace, globalModalityActions.Cast<AbstractActionRuntime>().ToList());
                    renderer.RenderMenuListAsGlobalMenu(HttpContext_Current, mmi, 0, navTag, _controllerName, ecoSpace, hideAll);

                });
                return new HtmlString(navTag.ToPrettyString());
            }
            else
                return new HtmlString("");
        }

        /// <summary>
        /// The "Eco.Presentation" tagged value overrides the root column's presentation string, and
        /// the class name is used only when the result is still empty. Root column "Orders" with
        /// tag "Sales" gives "Sales"; a tag whose value is empty falls back to the class name.
        /// </summary>
        private static string GetGroupHeaderForVMClass(ViewModelClass viewmodelclass)
        {
            string result = "";
            if (viewmodelclass.RootColumn != null && !string.IsNullOrEmpty(viewmodelclass.RootColumn.PresentationString))
                result = viewmodelclass.RootColumn.PresentationString;
            if (viewmodelclass.TaggedValues.GetItemByTag("Eco.Presentation") != null)
                result = viewmodelclass.TaggedValues.GetItemByTag("Eco.Presentation").Value.ToString();
            if (string.IsNullOrEmpty(result) && viewmodelclass.IClass != null)
                result = viewmodelclass.IClass.Name;
            return result;
        }
        /// <summary>
        /// Produces two levels: one list per qualifying view model class under its header, holding
        /// that class's actions as items. Submenu group paths are not expanded here.
        /// </summary>
        public ActionMenuList CreateLeftMenu(Eco.ViewModel.Runtime.ViewModel vm, VMClass vmRootClass)
        {
            var viewmodel = vmRootClass.ViewModelClass.ViewModel;
            var ecoSpace = EcoServiceHelper.GetEcoSpaceService(vmRootClass.Sp).GetEcoSpace() as EcoSpace;
            var TopLevelMenuList = new ActionMenuList();
            foreach (var viewmodelclass in vm.AllViewModelClasses.Values)
            {
                // A class qualifies when it is not admin and is the root, shown as a grid, or
                // marked to always show actions.
                if (!viewmodelclass.IsAdmin
                    &&
                    (
                     (vm.RootViewModelClass == viewmodelclass || viewmodelclass.DisplayAsGrid) ||
                     viewmodelclass.AlwaysShowActions)
                   )
                {
                    var elem = vmRootClass.GetvCurrentVMClassFromViewModelClass(viewmodelclass);
                   // Classes with no current VMClass under this root are skipped.
                   if(elem==null) continue;

                    List<AbstractActionRuntime> subActions, actions;
                    actions = ViewModelDefinitionsInApplication.GetActionsRuntime(ecoSpace.GetType()).GetActionsBasedOnViewModelClass(viewmodelclass, elem.Element as IEcoObject, out subActions);
                    actions.Sort(AbstractActionRuntime.CompareAA);
                    var vmcGroupHeader = GetGroupHeaderForVMClass(viewmodelclass);
                    // Duplicate headers get trailing spaces, so a second "Orders" becomes "Orders
                    // ". Each class therefore gets its own list, and the lookup below always
                    // creates a new one.
                    while (TopLevelMenuList.ActionMenuItems.ContainsKey(vmcGroupHeader))
                        vmcGroupHeader = (vmcGroupHeader + " ");
                    ActionMenuNode smenuList;
                    if (!TopLevelMenuList.ActionMenuItems.TryGetValue(vmcGroupHeader, out smenuList))
                    {
                        smenuList = new ActionMenuList();
                        TopLevelMenuList.ActionMenuItems.Add(vmcGroupHeader, smenuList);
                    }
                    (smenuList as ActionMenuList).ViewModelClassContext = viewmodelclass;
                    (smenuList as ActionMenuList).vmClassContext = elem;
                    smenuList.DividerGroupTagSortKey = vmcGroupHeader;

                    foreach (AbstractActionRuntime aa in actions)
                    {
                        ActionMenuNode smenu;
                        var presString = aa.ResolvedAction().GetPresentationWithTranslation(ecoSpace);
                        // Unlike CreateMenuAndExpandMenuGroups, a repeated presentation reuses the
                        // existing item, and the later action replaces the earlier one.
                        if (!(smenuList as ActionMenuList).ActionMenuItems.TryGetValue(presString, out smenu))
                        {
                            smenu = new ActionMenuItem();
                            (smenuList as ActionMenuList).ActionMenuItems.Add(presString, smenu);
                        }
                        (smenu as ActionMenuItem).AbstractAction = aa;
                        smenu.SubMenuGroupSortKey = aa.SubMenuGroupSortKey;
                        smenu.DividerGroupTag = aa.DividerGroupTag;
                        smenu.DividerGroupTagSortKey = aa.DividerGroupTagSortKey;
                        (smenu as ActionMenuItem).parentMenuGroup = (smenuList as ActionMenuList);
                    }
                }
            }
            return TopLevelMenuList;
        }
        public void RenderActionsAsSideMenu(EcoSpace ecoSpace, string _controllerName, ActionMenuList TopLevelMenuList, VMClass vmRootClass, Eco.ViewModel.Runtime.ViewModel vm, HtmlTag addToTag)
        {
            RenderMenuListAsSideMenu(ecoSpace, _controllerName, TopLevelMenuList, vmRootClass, vm, "", 0, addToTag);
        }

        /// <summary>
        /// Output is flat: nested lists recurse into the same addToTag with their presentation as
        /// menuName. The top call passes an empty menuName, so no header is written for the top
        /// list.
        /// </summary>
        void RenderMenuListAsSideMenu(EcoSpace ecoSpace, string _controllerName, ActionMenuList menuList, VMClass vmClass, Eco.ViewModel.Runtime.ViewModel vm, string menuName, int menuLevel, HtmlTag addToTag)
        {
            ViewModelClass vmc = vmClass.ViewModelClass;
            if (menuList.ActionMenuItems.Keys.Count == 0)
                return;
            string lastGroup = "";
            // first is cleared after the first key whether or not its button was written. Both
            // header buttons therefore appear only when the list's first entry is enabled, and the
            // divider-group header only for that entry's group.
            bool first = true;
            foreach (string skey in menuList.ActionMenuItems.Keys)
            {
                var actionMenuNode = menuList.ActionMenuItems[skey];
                actionMenuNode.Presentation = skey;
                string theGroup = "";
                if (actionMenuNode is ActionMenuList)
                {
                    theGroup = (actionMenuNode as ActionMenuList).DividerGroupTag;
                }
                else
                {
                    var aa = (actionMenuNode as ActionMenuItem).AbstractAction;
                    theGroup = aa.DividerGroupTag;
                    // When the view model class has a FunctionToFindCurrent, the label comes from
                    // the action's presentation for the current object instead of the key.
                    if (vmc != null && vmc.FunctionToFindCurrent != null)
                        actionMenuNode.Presentation = aa.PresentationBasedOnContext(vmc.FunctionToFindCurrent(vmc) as IEcoObject);
                }

                if (actionMenuNode is ActionMenuList)
                {
                    RenderMenuListAsSideMenu(ecoSpace, _controllerName, actionMenuNode as ActionMenuList, vmClass, vm, actionMenuNode.Presentation, menuLevel + 1, addToTag);
                }
                else
                {
                    var aitem = actionMenuNode as ActionMenuItem;
                    var parentMenuList = aitem.parentMenuGroup;

                    var aa = aitem.AbstractAction;
                    bool enabled = true;
                    var vmClass1 = vmClass;
                    var enableExp = aa.EnableExpression;
                    //ByDefault the enable expression is for the VMClass. not for the action
                    if (aa.ResolvedAction() is ClassActionRuntime && string.IsNullOrEmpty(enableExp))
                        enableExp = "not self->isnull";
                    if (!string.IsNullOrEmpty(enableExp))
                    {
                        // Class actions evaluate against the VMClass that CreateLeftMenu stored on
                        // their parent group list; other actions evaluate against the current
                        // VMClass for this view model class. The OCL result is cast to bool.
                        if (aa.ResolvedAction() is ClassActionRuntime)
                        {
                            vmClass1 = parentMenuList.vmClassContext;
                        }
                        else
                            vmClass1 =
                                vmClass.GetvCurrentVMClassFromViewModelClass(vmc);

                        enabled = (bool)EcoServiceHelper.GetOclService(ecoSpace).Evaluate(vmClass1.Element, enableExp, vmClass1.Variables).AsObject;
                    }
                    if (enabled)
                    {
                        if (!string.IsNullOrEmpty(menuName) && first)
                        {
                            HtmlTag htmlButtonMenuGroup = new HtmlTag("button")
                                .Attr("type", "button")
                                .AddClass("tk-sidebar__group-header").Text(menuName);
                            addToTag.Append(htmlButtonMenuGroup);
                        }
                        if (lastGroup != theGroup && first && !string.IsNullOrEmpty(theGroup))
                        {
                            HtmlTag htmlButtonDividerGroup = new HtmlTag("button")
                                .Attr("type", "button")
                                .AddClass("tk-sidebar__group-header").Text(theGroup);
                            addToTag.Append(htmlButtonDividerGroup);
                        }

                        // May replace aa through ref, so the unique name and question below come
                        // from the resolved action. root is the object whose external id goes into
                        // the URL.
                        IEcoObject root = aa.ResolveProxyActAsActionsRootObject(vmClass1.Element as IEcoObject, ref aa, vm);

                        // Missing external ids become empty strings in the URL.
                        string rootid = EcoServiceHelper.GetExternalIdService(vmClass.Sp).IdForObject(vmClass.Element as IEcoObject)??"";
                        string id = EcoServiceHelper.GetExternalIdService(vmClass.Sp).IdForObject(root) ?? ""; ;
                        var buttonWrapper = new HtmlTag("button").AddClasses("tk-sidebar__item", "ripple-effect").Attr("type", "button");

                        string navigate = $"./{_controllerName}/WAct/{id}?actionref={aa.UniqifiedName}&rootid={rootid}&viewname={vm.Name}";
                        // Backslashes are doubled before single quotes are escaped, so the added
                        // escape characters are not doubled: It's becomes It\'s inside the
                        // single-quoted JavaScript argument. A null question yields an empty
                        // argument.
                        buttonWrapper.Attr("onclick", $"NavigateTo(event, this, '{navigate}', '{aa.GetAreYouSureQuestionWithTranslation(vm.EcoServiceProvider)?.Replace("\\", "\\\\").Replace("'", "\\'")}')");
                        buttonWrapper.Text(actionMenuNode.Presentation);
                        addToTag.Append(buttonWrapper);
                    }
                }
                lastGroup = theGroup;
                first = false;
            }

        }


        /// <summary>
        /// Seeker view models get no buttons. A ModalityCookie on the VMClass gives Ok and Cancel
        /// buttons that call SubmitAction with ModalOk URLs carrying the cookie's context view, id
        /// and action name. Otherwise a Submit button of type submit and a Cancel button with
        /// translated labels are added.
        /// </summary>
        public void AddSubmitOkCancelButtons(VMClass vmc, string _controllerName, HtmlTag addToTag, bool renderAsSeperateButtons = false)
        {
            if (!vmc.ViewModelClass.ViewModel.IsSeeker())
                if (vmc.Tag is ModalityCookie)
                {
                    var sb = new StringBuilder();
                    ModalityCookie mc = vmc.Tag as ModalityCookie;
                    var submitButton = new HtmlTag("button").Attr("type", "button").Attr("onclick", "SubmitAction($(this),\"/" + _controllerName + "/ModalOk/Ok/?contextView=" + mc.ContextView + "&contextId=" + mc.ContextId + "&contextAction=" + mc.Action.UniqifiedName + "\")").Value("Ok");
                    var cancelButton = new HtmlTag("button").Attr("type", "button").Attr("onclick", "SubmitAction($(this),\"/" + _controllerName + "/ModalOk/Cancel/?contextView=" + mc.ContextView + "&contextId=" + mc.ContextId + "&contextAction=" + mc.Action.UniqifiedName + "\")").Value("Cancel");
                    // renderAsSeperateButtons chooses plain button classes; otherwise the modal
                    // buttons are styled as list-group side menu entries.
                    if (renderAsSeperateButtons)
                    {
                        submitButton.AddClasses("btn", "btn-default");
                        cancelButton.AddClasses("btn");
                    }
                    else
                    {
                        submitButton.AddClasses("list-group-item", "list-group-item-action", "btn-xs", "vmSideMenu", "actionButton");
                        cancelButton.AddClasses("list-group-item", "list-group-item-action", "btn-xs", "vmSideMenu", "actionButton");
                    }
                    addToTag.Append(submitButton);
                    addToTag.Append(cancelButton);
                }
                else
                {
                    var cancelButton = new HtmlTag("button").Id("CancelButton").Attr("type", "button").Value("Cancel").AddClass("tk-state-action").AddClass("ripple-effect").AddClass("cancel-action").Text(vmc.ViewModelClass.ViewModel.GetTranslatedText("Cancel"));
                    var submitButton = new HtmlTag("button").Id("SubmitButton").Attr("type", "submit").Value("Submit").AddClass("tk-state-action").AddClass("ripple-effect").AddClass("update-action").Text(vmc.ViewModelClass.ViewModel.GetTranslatedText("Update"));
                    if (renderAsSeperateButtons)
                    {
                        submitButton.AddClasses("btn", "btn-block");
                        cancelButton.AddClasses("btn", "btn-block");
                    }

                    addToTag.Append(submitButton);
                    addToTag.Append(cancelButton);
                }
        }
    }

}
