/*
 * Groups actions into a menu tree whose lists hold named children, either nested lists or
 * ActionMenuItem leaves for one action. FindOrCreateMenuListForAction follows an action's
 * slash-separated submenu group path, creating missing lists, and returns the list the action
 * belongs in.
 */
using System;
using System.Collections.Generic;
using Eco.Actions.Runtime;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.ViewModel.Runtime;
using HtmlTags;
using Microsoft.AspNetCore.Html;

namespace Eco.MVC
{
    public abstract class ActionMenuNode
    {
        internal string SubMenuGroupSortKey;
        public string DividerGroupTag;
        internal string DividerGroupTagSortKey;
        internal bool Enabled;
        public string Presentation;


        protected ActionMenuNode()
        {
        }
    }

    public class ActionMenuList : ActionMenuNode
    {
        public VMClass vmClassContext;
        public ViewModelClass ViewModelClassContext;
        /// <summary>
        /// Children are keyed by displayed name, so a name occurs once per level.
        /// </summary>
        public Dictionary<string, ActionMenuNode> ActionMenuItems;

        internal ActionMenuList()
        {
            ActionMenuItems = new Dictionary<string, ActionMenuNode>();
        }

        /// <summary>
        /// An empty group keeps the action in this list; "/Reports/Monthly/" trims to
        /// "Reports/Monthly" and resolves to this["Reports"]["Monthly"].
        /// </summary>
        internal ActionMenuList FindOrCreateMenuListForAction(IEcoServiceProvider es, AbstractActionRuntime aa)
        {
            var sgRaw = aa.ResolvedAction().GetSubMenuGroupWithTranslation(es).Trim('/');
            if (string.IsNullOrEmpty(sgRaw)) return this;
            var parts = sgRaw.Split('/');
            return SplitSubMenuGroup(parts, 0,aa);
            
        }

        internal ActionMenuList SplitSubMenuGroup(string[] parts, int level, AbstractActionRuntime aResolvedAction)
        {
            ActionMenuNode x;

            var s = parts[level];
            ActionMenuList al;

            // Sort keys and divider tag come from the action that first creates the list; later
            // actions leave them unchanged.
            if (!ActionMenuItems.TryGetValue(s, out x))
            {
                al = new ActionMenuList();
                al.SubMenuGroupSortKey = aResolvedAction.SubMenuGroupSortKey;
                al.DividerGroupTag = aResolvedAction.DividerGroupTag;
                al.DividerGroupTagSortKey = aResolvedAction.DividerGroupTagSortKey;
                ActionMenuItems.Add(s, al);
            }
            else
            {
                // If the key holds an ActionMenuItem the cast yields null, which
                // CreateMenuAndExpandMenuGroups checks before adding.
                al = x as ActionMenuList;
            }

            if (level < parts.Length - 1) return al.SplitSubMenuGroup(parts, level + 1,aResolvedAction);
            
            return al;
        }
        }


    public class ActionMenuItem : ActionMenuNode
    {
        public ActionMenuList parentMenuGroup;
        public AbstractActionRuntime AbstractAction;
    }
}
