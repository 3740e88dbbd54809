/*
 * Prints an OCL node tree as compact debug text: two-argument operations as parenthesized infix,
 * integer literals as digits, and anything else as X.
 */
using Eco.Ocl.Impl;
using System;
using System.Linq;

namespace BoldOclParserCoreBackend.Units
{
	public class BoldOclParserCoreBackend
	{
        public static string PrintExpr(OclNode node)
        {
            string S = "";
            if (node is OclOperation)
            {
                var nn = (OclOperation)node;
                // An operation named + over literals 1 and 2 prints (1+2); an operation with any
                // other argument count prints only [op: name].
                if (nn.Args.Count() == 2)
                    S = S + "(" + PrintExpr(nn.Args[0]) + nn.OperationName + PrintExpr(nn.Args[1]) + ")";
                else
                    S = "[op: " + nn.OperationName + "]";
            }
            else if (node is TBoldOclIntLiteral)
                S = (((TBoldOclIntLiteral)node).IntValue).ToString();
            else
                S = "X";
            return S;
        }
	}
}
