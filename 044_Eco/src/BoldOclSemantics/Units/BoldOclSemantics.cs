/*
 * Folds an actual argument index back by RepeatParameters until it is below
 * FormalParameters.Length: with 3 formals and RepeatParameters 2, index 5 becomes 3, then 1.
 */
using Eco.Ocl.Support;

namespace BoldOclSemantics.Units
{
	public class BoldOclSemantics
	{
        public static int GetFormArgIndex(int ActArgIndex, IOclOperation op)
        {
            int X = ActArgIndex;
            while (X >= op.FormalParameters.Length)
                X = X - (op.RepeatParameters);
            return X;
        }
	}
}
