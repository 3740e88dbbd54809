using System;
using Eco.Handles;
using Eco.ObjectRepresentation;
using Eco.Services;

namespace Eco.Web
{
	/// <summary>
	/// The object actions of the auto form pages: create, delete, link and unlink. Objects are named
	/// by their external ids as they stand in the query string; each action (and a create when asked
	/// to) saves the space, as the page redirects afterwards.
	/// </summary>
	public static class ActionExecutor
	{
		public static IObject CreateObject(EcoSpace ecoSpace, string className, bool updateDatabase)
		{
			IObject obj = ecoSpace.GetEcoService<IObjectFactoryService>().CreateNewObject(className);
			if (updateDatabase)
				WebUtils.SaveSpace(ecoSpace);
			return obj;
		}

		public static void Delete(EcoSpace ecoSpace, string id)
		{
			Delete(ecoSpace, WebUtils.ObjectForId(ecoSpace, id));
		}

		public static void Delete(EcoSpace ecoSpace, IObject obj)
		{
			if (obj == null)
				return;
			obj.Delete();
			WebUtils.SaveSpace(ecoSpace);
		}

		/// <summary>
		/// Adds the object to the owner's association end at propertyIndex (a list), or sets it (a
		/// single end).
		/// </summary>
		public static void Link(EcoSpace ecoSpace, IObject owner, int propertyIndex, string id)
		{
			IObject obj = WebUtils.ObjectForId(ecoSpace, id);
			if (owner == null || obj == null || propertyIndex < 0)
				return;
			IProperty property = owner.Properties[propertyIndex];
			IObjectList list = property as IObjectList;
			if (list != null)
			{
				if (!list.Contains(obj))
					list.Add(obj);
			}
			else
				property.AsObject = obj.AsObject;
			WebUtils.SaveSpace(ecoSpace);
		}

		/// <summary>
		/// Removes the object from the owner's association end at propertyIndex.
		/// </summary>
		public static void Unlink(EcoSpace ecoSpace, IObject owner, int propertyIndex, string id)
		{
			IObject obj = WebUtils.ObjectForId(ecoSpace, id);
			if (owner == null || obj == null || propertyIndex < 0)
				return;
			IProperty property = owner.Properties[propertyIndex];
			IObjectList list = property as IObjectList;
			if (list != null)
				list.Remove(obj);
			else if (Equals(property.AsObject, obj.AsObject))
				property.AsObject = null;
			WebUtils.SaveSpace(ecoSpace);
		}
	}
}
