using System;
using Eco.Persistence;

namespace Eco.Ocl.Impl
{
    /// <summary>
    /// Binding of a variable of the expression: self, an external variable or the loop variable of
    /// an iteration. ClassId is the class id of the variable's type, or -1 when it is no class;
    /// ClassifierName is the name of that type. ExternalVarvalue is the value of an external
    /// variable (an ObjectId, a list of them or a simple value) that the mapper puts into the SQL.
    /// The bindings in TBoldOclCondition.Env are its external variables.
    /// </summary>
    [Serializable]
    public class TBoldOLWVariableBinding : TBoldOLWNode, OclCondition.IExternalVariable
    {
        private string fName;

        public string Name
        {
            get { return fName; }
        }

        private int fClassId;

        public int ClassId
        {
            get { return fClassId; }
        }

        private string fClassifierName;

        public string ClassifierName
        {
            get { return fClassifierName; }
        }

        private object fExternalVarvalue;

        public object ExternalVarvalue
        {
            get { return fExternalVarvalue; }
            set { fExternalVarvalue = value; }
        }

        object OclCondition.IExternalVariable.Value
        {
            get { return fExternalVarvalue; }
        }

        public TBoldOLWVariableBinding(int Position, string Name, int ClassId, string ClassifierName)
            : base(Position)
        {
            fName = Name;
            fClassId = ClassId;
            fClassifierName = ClassifierName;
        }

        public override void AcceptVisitor(TBoldOLWNodeVisitor V)
        {
            base.AcceptVisitor(V);
            V.VisitTBoldOLWVariableBinding(this);
        }
    }
}
