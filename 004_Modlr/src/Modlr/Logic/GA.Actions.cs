using System.Linq;
using System.Windows.Controls;
using Eco.ModelLayer;
using Eco.NamedActions;
using TelmeVan;

namespace Modlr.Logic
{
	/// <summary>
	/// The state-diagram transition actions ("STATES"), the action list's copy/paste/delete
	/// ("ACTIONS") and the search result and bookmark actions ("SEARCH").
	/// </summary>
	public partial class GA
	{
		/// <summary>The name of the method that triggers the transition; null when it has no method trigger.</summary>
		private static string TriggerNameOf(Transition t)
		{
			return ((t?.Trigger as MethodTrigger)?.Method)?.Name;
		}

		/// <summary>
		/// "Add Class Action for Trigger": a class action on the transition's class that fires the trigger
		/// (enabled when the trigger may fire); the action editor is opened on it.
		/// </summary>
		static void A_AddClassActionForTrigger(NamedObjectAction nac)
		{
			Transition t = (nac.ObjectToPerformActionOn.AsObject as TransitionTarget).Transition;
			string trigger = TriggerNameOf(t);
			nac.Enabled = trigger != null && t.OwningClass != null;
			if (!nac.InitPass && nac.Enabled)
			{
				var es = Singleton.GetCurrentEcoSpace();
				ClassAction ca = new ClassAction(es)
				{
					ClassToPerformActionOn = t.OwningClass,
					Name = ModlrLogic.UniqifyName(es, "ClassAction", trigger, ""),
					ExecuteExpression = "self." + trigger,
					EnableExpression = "self." + trigger + "?"
				};
				nac.ResultFromAction = ca;
				ModlrLogic.ShowActionEditorForAction(es, ca);
			}
		}

		/// <summary>
		/// "Edit GuardConstraints": a submenu of the class's constraints, each checked when it guards the
		/// transition; clicking one adds or removes it.
		/// </summary>
		static void A_EditGuardConstraints(NamedObjectAction nac)
		{
			Transition t = (nac.ObjectToPerformActionOn.AsObject as TransitionTarget).Transition;
			nac.Enabled = t != null && t.OwningClass != null && t.OwningClass.Constraint.Count > 0;
			if (nac.InitPass && nac.Enabled)
			{
				nac.InitSubMenuList();
				nac.NativePopulateAction = (menuitemtypedasobject) =>
				{
					MenuItem mi = menuitemtypedasobject as MenuItem;
					if (mi == null) return;
					foreach (Constraint c in t.OwningClass.Constraint)
						mi.Items.Add(ToggleMenuItem(c.Name, t.Constraints, c));
				};
			}
		}

		/// <summary>Copy action: the action raises AbstractAction.OnCopy, which GA handles.</summary>
		static void A_ActionCopy(NamedObjectAction nac)
		{
			nac.CreateUndoBlock = false;
			if (!nac.InitPass)
				(nac.ObjectToPerformActionOn.AsObject as AbstractAction).Copy();
		}

		/// <summary>Paste action: the action raises AbstractAction.OnPaste, which GA handles.</summary>
		static void A_ActionPaste(NamedObjectAction nac)
		{
			if (!nac.InitPass)
				(nac.ObjectToPerformActionOn.AsObject as AbstractAction).Paste();
		}

		static void A_ActionDelete(NamedObjectAction nac)
		{
			AbstractAction action = nac.ObjectToPerformActionOn.AsObject as AbstractAction;
			if (!nac.InitPass && System.Windows.Forms.MessageBox.Show("Delete action " + action.Name + "?", "Delete", System.Windows.Forms.MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
				action.AsIObject().Delete();
		}

		/// <summary>What a search row found: its model element, else its diagram.</summary>
		private static MdrSuper FoundElementOf(FoundRow row)
		{
			return (MdrSuper)row.ModelElement ?? row.AbstractDiagram;
		}

		/// <summary>"Open" on a search row: shows the found element as a double click in the find window does.</summary>
		static void A_FoundRowOpen(NamedObjectAction nac)
		{
			FoundRow row = nac.ObjectToPerformActionOn.AsObject as FoundRow;
			nac.Enabled = FoundElementOf(row) != null;
			nac.CreateUndoBlock = false;
			if (!nac.InitPass && nac.Enabled)
			{
				var es = Singleton.GetCurrentEcoSpace();
				ModlrLogic.HandleStandardNavigationForObject(es, FoundElementOf(row), row.FindInModelSingleton?.SeekParam);
			}
		}

		/// <summary>"Bookmark this" on a search row: the found element is bookmarked, commented with the row's text.</summary>
		static void A_FoundRowBookmark(NamedObjectAction nac)
		{
			FoundRow row = nac.ObjectToPerformActionOn.AsObject as FoundRow;
			nac.Enabled = FoundElementOf(row) != null;
			if (!nac.InitPass && nac.Enabled)
			{
				var bookmarks = ModlrLogic.GetTheNorviRenStartSingleton(Singleton.GetCurrentEcoSpace());
				MdrSuper found = FoundElementOf(row);
				if (!bookmarks.BookMarked.Contains(found))
					bookmarks.BookMarked.Add(found);
				bookmarks.BookMark[bookmarks.BookMarked.IndexOf(found)].Comment = row.Presentation;
			}
		}

		/// <summary>"Bookmark this" on any model element: checked when it is bookmarked; toggles the bookmark.</summary>
		static void A_VMBookmarkMdrSuper(NamedObjectAction nac)
		{
			MdrSuper element = nac.ObjectToPerformActionOn.AsObject as MdrSuper;
			var es = Singleton.GetCurrentEcoSpace();
			if (nac.InitPass)
			{
				// Only looked up here: the bookmark holder is made on the first bookmark, not while the menu is built.
				nac.Checkable = true;
				nac.Checked = es.AllInstances<PackageForStuffWithoutMdrSuper.NorviRenStartSingleton>().Any(s => s.BookMarked.Contains(element));
				return;
			}
			var bookmarks = ModlrLogic.GetTheNorviRenStartSingleton(es);
			if (bookmarks.BookMarked.Contains(element))
				bookmarks.BookMarked.Remove(element);
			else
				bookmarks.BookMarked.Add(element);
		}
	}
}
