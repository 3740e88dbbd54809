using System;
using System.Runtime.Serialization;
using Eco.DataRepresentation;
using Eco.UmlRt;

namespace Eco.Persistence
{
    /// <summary>
    /// Base class for condition that is based on Ocl (Object Constraint Language)
    /// </summary>
    [Serializable]
    [DataContract]
    public abstract class OclCondition : AbstractCondition
    {
        /// <summary>
        /// Ocl expression evaluated by condition
        /// </summary>
        [DataMember]
        public string Expression
        {
            get { return m_Expression; }
            set { m_Expression = value; }
        }
        private string m_Expression;

        /// <summary>
        /// Context of Ocl expression (self)
        /// </summary>
        [DataMember]
        public ObjectIdList Context
        {
            get { return m_Context; }
            set { m_Context = value; }
        }
        private ObjectIdList m_Context;


        /// <summary>
        /// Constructor that makes up a condition with expression and classid.
        /// </summary>
        /// <param name="classId">Class id</param>
        /// <param name="expression">Ocl expression</param>
        public OclCondition(int classId, string expression)
            : base(classId)
        {
            m_Expression = expression;
            // The context starts as an empty list rather than null, so callers can add ids without
            // checking.
            m_Context = new ObjectIdList();
        }

      /// <summary>
      /// For faster getting of values than reflection on the Members field/
      /// </summary>
      public interface IExternalVariable
      {
        /// <summary>
        /// Name of variable
          /// </summary>
        string Name { get;}
        /// <summary>
        /// value of variable
        /// </summary>
        object Value { get;}
        /// <summary>
        /// ClassId
        /// </summary>
        int ClassId { get;}
        /// <summary>
        /// Name of the classifier of variable
        /// </summary>
        string ClassifierName { get;}
      }

      /// <summary>
      /// The number of externalVariables
      /// </summary>
      public abstract int ExternalVariableCount
      {
        // The count bounds the index range of GetExternalVariable, from 0 to ExternalVariableCount
        // - 1.
        get;
      }

      /// <summary>
      /// Get an externalVariable via index
      /// </summary>
      /// <param name="index"></param>
      /// <returns></returns>
      public abstract IExternalVariable GetExternalVariable(int index);

    }
}
