/*
 * Scopes a dirty-list context. When saveTouchedStuff is true, the constructor enters a context
 * keyed by a new Guid in the IDirtyListForContextService. Dispose then saves the objects that
 * context collected through the persistence service, and leaves and forgets the context. When
 * saveTouchedStuff is false, every member does nothing and GetDirtyList returns null. The context
 * is left only in Dispose, so Dispose must be called.
 */
using System;
using Eco.Services;
using Eco.ObjectRepresentation;

namespace Eco.Support
{
    public class PotentialAutoSave : IDisposable
    {
        IEcoServiceProvider _sp;
        bool _saveTouchedStuff;
        Guid _thisguid;

        public PotentialAutoSave(IEcoServiceProvider sp, bool saveTouchedStuff)
        {
            if (saveTouchedStuff)
            {
                _saveTouchedStuff = true;
                _sp = sp;
                IDirtyListForContextService dirtyService = EcoServiceHelper.GetDirtyListForContextService(_sp);

                _thisguid = Guid.NewGuid();
                dirtyService.EnterContext(_thisguid);
            }
        }

        public IObjectList GetDirtyList()
        {
            if (_saveTouchedStuff)
            {
                IDirtyListForContextService dirtyService = EcoServiceHelper.GetDirtyListForContextService(_sp);
                return dirtyService.GetContextDirtyList(_thisguid);
            }
            else
                return null;
        }

        #region IDisposable Members
        public void Dispose()
        {
            if (_saveTouchedStuff)
            {
                IDirtyListForContextService dirtyService = EcoServiceHelper.GetDirtyListForContextService(_sp);
                try
                {
                    IObjectList dirtyList = dirtyService.GetContextDirtyList(_thisguid);
                    // An empty list skips the database call. The finally block leaves and forgets
                    // the context even when the save throws.
                    if (dirtyList.Count > 0)
                    {
                        EcoServiceHelper.GetPersistenceService(_sp).UpdateDatabaseWithList(dirtyList);
                    }
                }
                finally
                {
                    dirtyService.LeaveContext(_thisguid);
                    dirtyService.ForgetAboutContext(_thisguid);
                }
            }
        }
        #endregion

    }
}
