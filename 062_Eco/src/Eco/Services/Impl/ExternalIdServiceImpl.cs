using System;
using System.Globalization;
using Eco.Cache;
using Eco.DataRepresentation;
using Eco.ObjectRepresentation;
using Eco.UmlRt;

namespace Eco.Services.Impl
{
    /// <summary>
    /// The default external id service: the class part of an external id is the class id of the
    /// object's id (the index of its class in the type system), e.g. "3!17".
    /// </summary>
    public class ExternalIdServiceImpl : ExternalIdServiceBase
    {
        public ExternalIdServiceImpl(IEcoTypeSystem typeSystem) : base(typeSystem)
        {
        }

        protected override string GetExternalClassId(IObject obj, Locator loc, ObjectId id)
        {
            return id.ClassId.ToString(CultureInfo.InvariantCulture);
        }

        protected override int GetTopSortedIndex(string externalClassId)
        {
            int index;
            if (!int.TryParse(externalClassId, NumberStyles.Integer, CultureInfo.InvariantCulture, out index) ||
                index < 0 || index >= TypeSystem.AllClasses.Count)
                throw new ArgumentException(externalClassId + " is not a class id of the model", "externalClassId");
            return index;
        }
    }
}
