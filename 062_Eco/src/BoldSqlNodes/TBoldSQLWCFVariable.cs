/*
 * Renders an external variable as a named SQL parameter, created on first use and refreshed with
 * the variable's value each time the text is built.
 */
using System;
using Eco.Persistence.Impl;
using Eco.Persistence.ORMapping;
using Eco.Persistence;

namespace BoldSqlNodes
{
    public class TBoldSQLWCFVariable : BoldSQLQuery.TBoldSqlWCF 
    {
        BoldSQLQuery.TBoldSqlQueryParameter fParam = null;
        TBoldSqlVariableBinding fVariableBinding = null;
        TBoldSqlVariableReference fVariableReference = null;

        public TBoldSQLWCFVariable(TBoldSqlVariableBinding VariableBinding, TBoldSqlVariableReference VariableReference)
            : base()
        {
            fVariableBinding = VariableBinding;
            fVariableReference = VariableReference;
        }

        public override string GetAsString(BoldSQLQuery.TBoldSQLQuery Query)
        {
            string result;
            if (fParam == null)
            {
                string s = fVariableBinding.Name;
                // Adds the reference's use number so repeated uses get distinct names: binding "x"
                // with RefCount 3 gives ":x_3", RefCount 1 gives ":x".
                if (fVariableReference.RefCount > 1)
                {
                    s += "_" + fVariableReference.RefCount.ToString();
                }
                fParam = Query.AddParam(s, System.Data.DbType.String);
            }
            fParam.Value = fVariableBinding.ExternalVarvalue;
            result = ":" + fParam.Name;

            return result;
        }
    }
}
