using System;
using Eco.ObjectRepresentation;
using Eco.UmlRt;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Eco.Services
{    
    /// <summary>
    /// Returns an external id for any object and object for any such id
    /// The id should be possible to use outside Eco (one possibility, db logging, the id should be unique in "all of Eco")
    /// </summary>
    [ComVisible(true)]
	[Guid("62832CF2-3E97-4AE8-B432-6585C3AD80FC")]
	public interface IExternalIdService
    {
        /// <summary>
        /// Returns an external id for any object
        /// The id should be possible to use outside Eco (one possibility, db logging, the id should be unique in "all of Eco")
        /// </summary>
        string IdForObject(IEcoObject obj);
        /// <summary>
        /// returns the object belonging to the external Id
        /// </summary>
        IObjectInstance ObjectForId(string id);
        /// <summary>
        /// Same as ObjectForId but given the class extra
        /// </summary>
        IObjectInstance ObjectForIdSeperateClassInfo(string id,IClass theclass);

        /// <summary>
        /// If class has GuidAttribute, put guid id in attribute guid, otherwise pass through to ObjectForId
        /// </summary>
        IObjectInstance ObjectForGuidIfClassHasGuidProperty(string id,IClass theclass);
        /// <summary>
        /// Checks if the id corresponds to an entity that should have GUID and
        /// uses GUID logic in that case. Otherwise check if class has GUID and
        /// uses GUID logic in that case. Defaults to full explicit logic.
        /// </summary>
        IObjectInstance ObjectForUnkownId(string id, IClass theclass);
        /// <summary>
        /// Returns a list of objects for the list of ids
        /// </summary>
        /// <param name="idlist"></param>
        /// <returns></returns>
        IObjectList ObjectsForIds(List<string> idlist);
    }
}
