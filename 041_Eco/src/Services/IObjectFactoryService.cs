/*
 * Creates objects by model class, .NET type or class name. It also creates link objects between
 * two ends, optionally for a given association or association-class type, and deletes a sequence
 * of objects. The Type overload of CreateNewObject is hidden from COM.
 */
using System;
using System.Collections.Generic;
using Eco.UmlRt;
using Eco.ObjectRepresentation;
using System.Runtime.InteropServices;

namespace Eco.Services
{
	/// <summary>
	/// Interface to enable support for a ObjectFactoryService.
	/// </summary>
	[ComVisible(true)]
	[Guid("68739D28-86C9-41C7-A884-0A769528CACF")]
	public interface IObjectFactoryService
	{
		IObjectInstance CreateNewObject(IClass c);
		[ComVisible(false)]
		IObjectInstance CreateNewObject(Type t);
		IObjectInstance CreateNewObject(string className);

		IObjectInstance CreateNewLinkObject(IEcoObject end1,IEcoObject end2);
		IObjectInstance CreateNewLinkObject(IEcoObject end1,IEcoObject end2, IAssociation assoc);
		/// <summary>
		/// Unlike its sibling overloads, this one returns a plain object rather than an
		/// IObjectInstance.
		/// </summary>
		object CreateNewLinkObject(IEcoObject end1, IEcoObject end2, Type assocClass);    

		void DeleteObjects(IEnumerable<IEcoObject> list);
	}
}
