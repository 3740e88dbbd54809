using System;
using Eco.DataRepresentation;

namespace Eco.Persistence
{
    /// <summary>
    /// CommitBlock is used to transport changes between Serializations, or to another Persistence Provider.    
    /// </summary>
    public class CommitBlock : IDisposable
    {
        public CommitBlock(Datablock changes, Datablock oldValues)
        {
            m_Changes = changes;
            m_OldValues = oldValues;
        }

        private DataRepresentation.Datablock m_Changes;
        /// <summary>
        /// The datablock to store
        /// </summary>
        public DataRepresentation.Datablock Changes { get { return m_Changes; } }

        private DataRepresentation.Datablock m_OldValues;
        /// <summary>
        /// The datablock referring to the precondition for the storage, if applicable
        /// </summary>
        public DataRepresentation.Datablock OldValues { get { return m_OldValues; } }

        #region IDisposable Support

        private bool disposedValue = false; // To detect redundant calls

        /// <summary>
        /// Disposing the commit block also disposes both Datablocks it was given, so they must not
        /// be used elsewhere afterwards. Repeated calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    m_Changes?.Dispose();
                    m_OldValues?.Dispose();
                }

                disposedValue = true;
            }
        }

        // This code added to correctly implement the disposable pattern.
        public void Dispose()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

    }
}
