using System;
using System.Runtime.Serialization;
using Eco.Persistence;

namespace Eco.Ocl.Impl
{
    /// <summary>
    /// OCL condition that the persistence mapper runs as SQL: RootNode is the expression as a light
    /// OCL tree, Env holds the variable bindings of the expression (self and the external
    /// variables, whose values the mapper puts into the SQL), PSMode tells what the result is.
    /// A ClassId of -1 means the expression has no class of its own. The bindings of Env are
    /// declared as a known type because the list holds them as plain objects.
    /// </summary>
    [Serializable]
    [DataContract]
    [KnownType(typeof(TBoldOLWVariableBinding))]
    public class TBoldOclCondition : OclCondition
    {
        /// <summary>
        /// Constructor for the expression over the class with id classId. Env starts empty.
        /// </summary>
        /// <param name="classId">Class id, or -1.</param>
        /// <param name="expression">Ocl expression.</param>
        public TBoldOclCondition(int classId, string expression)
            : base(classId, expression)
        {
            m_Env = new TBoldOLWNodeList();
        }

        /// <summary>
        /// What the result of the query is: objects, a single element or tuples.
        /// </summary>
        [DataMember]
        public PsMode PSMode
        {
            get { return m_PSMode; }
            set { m_PSMode = value; }
        }
        private PsMode m_PSMode;

        /// <summary>
        /// Root of the light OCL tree of Expression.
        /// </summary>
        [DataMember]
        public TBoldOLWNode RootNode
        {
            get { return m_RootNode; }
            set { m_RootNode = value; }
        }
        private TBoldOLWNode m_RootNode;

        /// <summary>
        /// Variable bindings visible to the expression, visited before RootNode.
        /// </summary>
        [DataMember]
        public TBoldOLWNodeList Env
        {
            get { return m_Env; }
            set { m_Env = value; }
        }
        private TBoldOLWNodeList m_Env;

        /// <summary>
        /// The number of variable bindings in Env.
        /// </summary>
        public override int ExternalVariableCount
        {
            get { return m_Env == null ? 0 : m_Env.Count; }
        }

        /// <summary>
        /// The variable binding at index in Env; the bindings implement IExternalVariable.
        /// </summary>
        public override IExternalVariable GetExternalVariable(int index)
        {
            if (m_Env == null)
                throw new ArgumentOutOfRangeException("index");
            return (IExternalVariable)m_Env[index];
        }
    }
}
