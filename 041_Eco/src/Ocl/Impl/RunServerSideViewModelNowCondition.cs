using System;
using System.Runtime.Serialization;
using Eco.Persistence;

namespace Eco.Ocl.Impl
{
    /// <summary>
    /// Condition that makes the server run the named server-side view model at once; it fetches
    /// nothing. It belongs to no class (ClassId -1).
    /// </summary>
    [Serializable]
    [DataContract]
    public sealed class RunServerSideViewModelNowCondition : AbstractCondition
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="nameOfServerSideViewModel">Name of the server-side view model to run.</param>
        public RunServerSideViewModelNowCondition(string nameOfServerSideViewModel)
            : base(-1)
        {
            m_NameOfServerSideViewModel = nameOfServerSideViewModel;
        }

        /// <summary>
        /// Name of the server-side view model to run.
        /// </summary>
        [DataMember]
        public string NameOfServerSideViewModel
        {
            get { return m_NameOfServerSideViewModel; }
            set { m_NameOfServerSideViewModel = value; }
        }
        private string m_NameOfServerSideViewModel;
    }
}
