using System;
using System.Runtime.Serialization;
using Eco.Interfaces;
using Eco.DataRepresentation;

namespace Eco.Persistence
{
    /// <summary>
    /// Base class for all update preconditions or requirements e.g. optimistic locking.
    /// Classes extending this class are serializable to be al able to send 
    /// preconditions over the wire between applications.
    /// </summary>
    [Serializable]
    [DataContract]
    [KnownType(typeof(OptimisticLockingPrecondition))]
    [KnownType(typeof(ModelChecksumPrecondition))]
    public abstract class UpdatePrecondition
    {

    }

    /// <summary>
    /// Base class for all results from updates.
    /// </summary>
    [Serializable]
    [DataContract]
    [KnownType(typeof(OkResult))]
    [KnownType(typeof(OptimisticLockingResult))]
    public abstract class UpdateResult
    {
        /// <summary>
        /// Check if update failed.
        /// </summary>
        public abstract bool Failed { get; }

        /// <summary>
        /// Failure reason.
        /// </summary>
        public abstract string FailureReason { get; }
    }

    /// <summary>
    /// Update success class.
    /// </summary>
    [Serializable]
    [DataContract]
    public sealed class OkResult : UpdateResult
    {
        /// <summary>
        /// Always returns false.
        /// </summary>
        public override bool Failed
        {
            get { return false; }
        }
        /// <summary>
        /// Always returns emptry string
        /// </summary>
        public override string FailureReason
        {
            get { return String.Empty; }
        }
    }

    /// <summary>
    /// ModelChecksumPrecondition, requires checksum and can use timestamp.
    /// </summary>
    [Serializable]
    [DataContract]
    [KnownType(typeof(OptimisticLockingPrecondition))]
    public class ModelChecksumPrecondition : UpdatePrecondition
    {
        /// <summary>
        /// Checksum value.
        /// </summary>
        [DataMember]
        public int ModelChecksum
        {
            get { return m_modelChecksum; }
            set { m_modelChecksum = value; }
        }

        /// <summary>
        /// -1 is the default checksum, used when no model checksum has been set.
        /// </summary>
        private int m_modelChecksum = -1;

        /// <summary>
        /// SuspectExternalInvalidateRunNoUpdate
        /// </summary>
        [DataMember]
        public bool SuspectExternalInvalidateRunNoUpdate { get; set; }
    }



    /// <summary>
    /// Default optimistic locking precondition
    /// </summary>
    [Serializable]
    [DataContract]
    public sealed class OptimisticLockingPrecondition : ModelChecksumPrecondition
    {
        /// <summary>
        /// Datablock containing versions of objects
        /// </summary>
        [DataMember]
        public Datablock Datablock
        {
            get { return m_Datablock; }
            set { m_Datablock = value; }
        }
        /// <summary>
        /// Every instance starts with an empty Datablock, so HasOptimisticLocks is false until
        /// versions are added.
        /// </summary>
        private Datablock m_Datablock = new Datablock();

        /// <summary>
        /// Returns true if the precondition has any optimistic locks.
        /// </summary>
        public bool HasOptimisticLocks
        {
            get { return Datablock.Count > 0; }
        }
    }

    /// <summary>
    /// Default optimistic locking failure result class
    /// </summary>
    [Serializable]
    [DataContract]
    public sealed class OptimisticLockingResult : UpdateResult
    {
        /// <summary>
        /// An empty datablock with the same number of rows as there are failed objects on the persistence provider.
        /// All openInfo values that can be supplied from the database will be of the failed objects
        /// </summary>
        [DataMember]
        public Datablock Conflicts
        {
            get { return m_Conflicts; }
            set { m_Conflicts = value; }
        }
        /// <summary>
        /// An empty Conflicts block means success. Failed is true only when at least one conflict
        /// row exists.
        /// </summary>
        private Datablock m_Conflicts = new Datablock();

        /// <summary>
        /// Check if update failed.
        /// </summary>
        public override bool Failed
        {
            get { return Conflicts.Count > 0; }
        }

        /// <summary>
        /// Failure reason.
        /// </summary>
        public override string FailureReason
        {
            get { return InterfacesStringRes.sOptimisticLockingFailed(Conflicts.Count); }
        }

    }
}
