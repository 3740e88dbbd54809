using System;
using Eco.DataRepresentation;

namespace Eco.Framework
{
    /// <summary>
    /// Carries a data block that has been fetched from storage and is about to be applied to the
    /// cache.
    /// </summary>
    public class PreviewFetchedDataBlockArgs : EventArgs
    {
        private readonly Datablock m_Datablock;

        public PreviewFetchedDataBlockArgs(Datablock datablock)
        {
            if (datablock == null)
                throw new ArgumentNullException("datablock");
            m_Datablock = datablock;
        }

        public Datablock Datablock
        {
            get { return m_Datablock; }
        }
    }
}
