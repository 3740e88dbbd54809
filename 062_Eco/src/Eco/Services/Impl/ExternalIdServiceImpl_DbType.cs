using System;
using Eco.Services;
using Eco.UmlRt;
using Eco.Cache;
using Eco.DataRepresentation;
using Eco.ObjectRepresentation;
using Eco.Persistence.ORMapping;
using Eco.Persistence;

namespace Eco.Services.Impl
{
    /// <summary>This is an implementation of the ExternalIdService that uses discriminator information
    /// defined in the ORMapping to calculate a classificator string id and object id from an ObjectId.</summary>
    public class ExternalIdServiceImpl_DbType : ExternalIdServiceBase
    {
        /// <summary>
        /// Requires a non-null mapping provider; its Mapping may still be null here and is only
        /// checked when a discriminator is needed.
        /// </summary>
        public ExternalIdServiceImpl_DbType(IEcoTypeSystem typeSystem, IORMappingProvider mappingProvider)
            : base(typeSystem)
        {
            if (mappingProvider == null) throw new ArgumentNullException("mappingProvider");
            m_mappingProvider = mappingProvider;
        }

        // Returns the external class id from an object.
        // Uses the discriminator field of the objects root class to achieve the id.
        // The method must be quick/smart in the case that the object is a ghost.
        protected override string GetExternalClassId(IObject obj, Locator loc, ObjectId id)
        {
            // The id's ClassId is looked up directly, so a ghost object's class never has to be
            // loaded.
            DiscriminatorDef discriminatorDef = GetDiscriminatorDef();
            DiscriminatorValue discriminatorValue = discriminatorDef.DiscriminatorValuesByClassId(id.ClassId);
            if (discriminatorValue == null) throw new InvalidOperationException(PersistenceStringRes.ClassHasNoDiscriminatorValueDefined);
            // A final discriminator value may only belong to a leaf class; a class with subtypes
            // would make one value ambiguous.
            if (discriminatorValue.IsFinal && obj.UmlClass.SubTypes.Count > 0)
                throw new InvalidOperationException(PersistenceStringRes.DiscriminatorIsFinal);
            return discriminatorValue.Value;
        }

        // Returns the index of the class given by the external id.
        // Uses the discriminator field of the objects root class to achieve the id.
        // If the discriminator value of the external id has final set to true
        // and the class has subtypes, this implementation throws an exception.
        protected override int GetTopSortedIndex(string externalClassId)
        {
            DiscriminatorDef discriminatorDef = GetDiscriminatorDef();
            // Reverse lookup from the stored discriminator string to its definition; an unknown
            // string fails with the value in the message.
            DiscriminatorValue discriminatorValue = discriminatorDef.Values.FindByValue(externalClassId);
            if (discriminatorValue == null) throw new InvalidOperationException(PersistenceStringRes.DiscriminatorValueNotDefined(externalClassId));

            // The mapped class is matched to the type system by name, so class names must agree
            // between the mapping and the model.
            IClass cls = this.TypeSystem.AllClasses.GetItemByName(discriminatorValue.Class_.Name);
            if (discriminatorValue.IsFinal && cls.SubTypes.Count > 0)
                throw new InvalidOperationException(PersistenceStringRes.DiscriminatorIsFinal);
            return cls.InternalIndex;
        }

        /// <summary>
        /// Reads the discriminators of the class at AllClasses[0], taken to be the root class whose
        /// discriminator covers every type.
        /// </summary>
        private DiscriminatorDef GetDiscriminatorDef()
        {
            if (m_mappingProvider.Mapping == null) throw new InvalidOperationException(PersistenceStringRes.MappingProviderNotInitialized);
            ClassDefinition classDef = m_mappingProvider.Mapping.Classes[TypeSystem.AllClasses[0].Name];
            if (classDef.Discriminators.Count == 0) throw new InvalidOperationException(PersistenceStringRes.RootclassHasNoDiscriminatorDefined);
            DiscriminatorDef discriminatorDef = null;
            // With several discriminators defined, the loop keeps the last one enumerated.
            foreach (DiscriminatorDef di in classDef.Discriminators)
            {
                discriminatorDef = di;
            }
            return discriminatorDef;
        }

        /// <summary>
        /// Builds the combined id as discriminator value, "!", then the object id, and resolves it
        /// through the public service.
        /// </summary>
        public override IObjectInstance ObjectForIdSeperateClassInfo(string id, IClass theclass)
        {
            // A null class yields a null result rather than an exception.
            if (theclass == null) return null;
            DiscriminatorDef discriminatorDef = GetDiscriminatorDef();
            // Unlike GetExternalClassId, a missing discriminator value is not checked here, so it
            // fails when Value is read.
            DiscriminatorValue discriminatorValue = discriminatorDef.DiscriminatorValuesByClassId(theclass.InternalIndex);
            return ((IExternalIdService)this).ObjectForId(discriminatorValue.Value + "!" + id);
        }

        private IORMappingProvider m_mappingProvider = null;
    }
}
