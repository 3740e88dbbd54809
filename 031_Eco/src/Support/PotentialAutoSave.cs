/*
 * Scopes automatic saving of objects dirtied inside a using block. When saveTouchedStuff is true,
 * the constructor opens a dirty-list context under a new Guid. GetDirtyList reads that context's
 * objects, and Dispose saves them through the persistence service. When saveTouchedStuff is false,
 * every member does nothing and GetDirtyList returns null.
 */
using System;
using Eco.ObjectRepresentation;
using Eco.Persistence;
using Eco.Services;
using Eco.Logging;

namespace Eco.Support
{
    public class PotentialAutoSave : IDisposable
    {
        Eco.ObjectRepresentation.IEcoServiceProvider _sp;
        bool _saveTouchedStuff;

        Guid _thisguid;
        public PotentialAutoSave(Eco.ObjectRepresentation.IEcoServiceProvider sp, bool saveTouchedStuff)
        {
            if (saveTouchedStuff)
            {
                _saveTouchedStuff = true;
                _sp = sp;
                IDirtyListForContextService dlfcs = EcoServiceHelper.GetDirtyListForContextService(_sp);
                _thisguid = Guid.NewGuid();
                dlfcs.EnterContext(_thisguid);
            }
        }

        public IObjectList GetDirtyList()
        {
            if (_saveTouchedStuff)
            {
                IDirtyListForContextService dlfcs = EcoServiceHelper.GetDirtyListForContextService(_sp);
                return dlfcs.GetContextDirtyList(_thisguid);
            }
            else
                return null;
        }


        #region IDisposable Members

        public void Dispose()
        {
            if (_saveTouchedStuff)
            {
                IDirtyListForContextService dlfcs = EcoServiceHelper.GetDirtyListForContextService(_sp);
                try
                {
                    IObjectList dl = dlfcs.GetContextDirtyList(_thisguid);
                    if (dl.Count > 0)
                    {
                        EcoServiceHelper.GetPersistenceService(_sp).UpdateDatabaseWithList<IObjectInstance>(dl);
                    }
                }
                finally
                {
                    // Leaving and forgetting the context in finally releases it even when the
                    // database update throws.
                    dlfcs.LeaveContext(_thisguid);
                    dlfcs.ForgetAboutContext(_thisguid);
                }
            }
        }

        #endregion
    }

}
