/*
 * Builds a tree of menu nodes from each action's submenu-group path, such as "Reports/Monthly".
 * ActionMenuList keeps its children in a dictionary keyed by path segment.
 * FindOrCreateMenuListForAction trims and splits the path, and SplitSubMenuGroup then walks or
 * creates one level per segment and returns the deepest list. ActionMenuItem is the leaf node that
 * holds an action and a link to its parent list.
 */
using System;
using System.Collections.Generic;
using Eco.UmlRt;
using Eco.Handles;
using Eco.Framework.Impl.Frontside;
using Eco.ObjectRepresentation;
using Eco.ViewModel.Runtime;
using System.Web.Mvc;
using HtmlTags;
using System.Web.Mvc.Html;
using Extender.Linq;
using Eco.ParserApi;
using Eco.Actions;
using Eco.Services;
using System.Web;
using Eco.Actions.Runtime;
using Eco.Gui;
using Eco.Gui.Runtime;

namespace Eco.MVC
{
    public abstract class ActionMenuNode
    {
        internal string SubMenuGroupSortKey;
        public string DividerGroupTag = null;
        internal string DividerGroupTagSortKey = null;
        internal bool Enabled = false;
        public string Presentation;
    }

    public class ActionMenuList : ActionMenuNode
    {
        public VMClass vmClassContext;
        public ViewModelClass ViewModelClassContext;

        internal ActionMenuList()
        {
            ActionMenuItems = new Dictionary<string, ActionMenuNode>();
        }

        public Dictionary<string, ActionMenuNode> ActionMenuItems = null;


        /// <summary>
        /// Leading and trailing slashes are trimmed first, so "/Reports/Monthly/" gives
        /// ["Reports","Monthly"]. A path that is empty after trimming returns this list itself.
        /// </summary>
        internal ActionMenuList FindOrCreateMenuListForAction(IEcoServiceProvider es, Eco.Actions.Runtime.AbstractActionRuntime aa)
        {
            string path = aa.ResolvedAction().GetSubMenuGroupWithTranslation(es).Trim(new[] {'/'});
            if (string.IsNullOrEmpty(path)) return this;
            string[] parts = path.Split(new[] {'/'});
            //Now split all the subpaths individually
            return this.SplitSubMenuGroup(parts, 0, aa);
        }

        /// <summary>
        /// Recurses once per segment until the last one. A segment list is created by the first
        /// action that needs it, and it copies that action's sort key, divider tag and divider sort
        /// key. Later actions on the same segment reuse the node without changing it.
        /// </summary>
        internal ActionMenuList SplitSubMenuGroup(string[] parts, int level, AbstractActionRuntime aResolvedAction)
        {
            ActionMenuNode anode;
            ActionMenuList retval;
            string segment = parts[level];
            if (!this.ActionMenuItems.TryGetValue(segment, out anode))
            {
                retval = new ActionMenuList();
                retval.SubMenuGroupSortKey = aResolvedAction.SubMenuGroupSortKey;
                retval.DividerGroupTag = aResolvedAction.DividerGroupTag;
                retval.DividerGroupTagSortKey = aResolvedAction.DividerGroupTagSortKey;
                this.ActionMenuItems.Add(segment, retval);
            }
            else
                retval = anode as ActionMenuList;
            if (level < parts.Length - 1)
                return retval.SplitSubMenuGroup(parts, level + 1, aResolvedAction);
            else
                return retval;
        }
    }

    public class ActionMenuItem : ActionMenuNode
    {
        public ActionMenuList parentMenuGroup;
        public Eco.Actions.Runtime.AbstractActionRuntime AbstractAction;
    }
}
