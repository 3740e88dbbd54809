using System.Collections.Generic;
using System.Linq;
using Eco.ObjectRepresentation;
using Eco.UmlRt;

namespace Eco.NamedActions
{
	/// <summary>
	/// The named actions of the editor. Gives, for a focused object and a set of categories, the
	/// actions that apply (also those reached through an ObjectConvert), in menu order: submenu by
	/// its sort label, then group, order label and name.
	/// </summary>
	public class NamedObjectActionCollection : List<NamedObjectAction>
	{
		/// <summary>Sort key of each submenu name ("" is the top level).</summary>
		public Dictionary<string, string> SubmenusSortLabels { get; } = new Dictionary<string, string>();

		/// <summary>Where the menu was opened (diagram coordinates); actions that create something place it there.</summary>
		public double Downpointx { get; set; }
		public double Downpointy { get; set; }

		public event OnNotifyAboutHintAndResult OnNotifyAboutHintAndResult;

		public new void Add(NamedObjectAction action)
		{
			action.SetOwner(this);
			base.Add(action);
		}

		internal void NotifyAboutHintAndResult(NamedObjectAction action, object objectActedOn, object result)
		{
			OnNotifyAboutHintAndResult?.Invoke(new NotifyAboutHintAndResultArgs(action, objectActedOn, result));
		}

		public string SubmenuSortLabel(string subMenuName)
		{
			string label;
			return SubmenusSortLabels.TryGetValue(subMenuName ?? "", out label) ? label : "9999";
		}

		/// <summary>
		/// The actions that apply to focusObject in the categories, each set up for it (init pass
		/// run); an action that applies through a conversion gets the converted object.
		/// </summary>
		public List<NamedObjectAction> ApplicableActions(IObject focusObject, string categories, object populateProvidedTag, object context, IEnumerable<ObjectConvert> converts)
		{
			var result = new List<NamedObjectAction>();
			foreach (var action in this)
			{
				if (action.ApplicableToThis(focusObject, categories, populateProvidedTag, context))
				{
					result.Add(action);
					continue;
				}
				foreach (var converted in Convert(focusObject, converts))
				{
					if (action.ApplicableToThis(converted, categories, populateProvidedTag, context))
					{
						result.Add(action);
						break;
					}
				}
			}
			return result.OrderBy(a => SubmenuSortLabel(a._subMenuName) + "#" + a.SortName).ToList();
		}

		private static bool IsOrInherits(IClass cls, string className)
		{
			for (; cls != null; cls = cls.SuperClass)
				if (cls.Name == className)
					return true;
			return false;
		}

		private static IEnumerable<IObject> Convert(IObject focusObject, IEnumerable<ObjectConvert> converts)
		{
			if (focusObject == null || converts == null)
				yield break;
			foreach (var conv in converts)
			{
				if (!IsOrInherits(focusObject.UmlClass, conv.FromClassName))
					continue;
				var member = focusObject.Properties[conv.RoleName];
				var target = member == null ? null : member.AsObject as IElement;
				if (target != null)
					yield return target.AsIObject();
			}
		}
	}
}
