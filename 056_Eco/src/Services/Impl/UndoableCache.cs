using Eco.Cache;
using Eco.DataRepresentation;
using Eco.UmlRt;

namespace Eco.Services.Impl
{
    /// <summary>
    /// The cache the object representation writes through: it passes everything on to the next
    /// cache, and before a member value or the existence of an object changes it gives the old
    /// value (with its persistence state) to the undo service, which records it in the current
    /// undo block.
    /// </summary>
    internal sealed class UndoableCache : ChainedCacheBase
    {
        private readonly UndoImpl m_Owner;

        public UndoableCache(UndoImpl owner)
        {
            m_Owner = owner;
        }

        public override void SetCurrentValue(Locator locator, IStructuralFeature structuralFeature, object value)
        {
            m_Owner.BeforeValueChange(locator, structuralFeature);
            base.SetCurrentValue(locator, structuralFeature, value);
        }

        public override void SetExistenceState(Locator locator, ExistenceState state)
        {
            m_Owner.BeforeExistenceChange(locator, state);
            base.SetExistenceState(locator, state);
        }
    }
}
