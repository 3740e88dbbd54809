/*
 * Resets a symbol parameter record to null: its eleven value slots at indices 0 to 10, its result
 * and its subscriber block.
 */
using Eco.Ocl.Impl;

namespace Units
{
	public class BoldOclClasses
	{
        public static void BoldClearOclSymbolParameters(ref TBoldOclSymbolParameters p)
        {
            for (int X = 0; X <= 10; X++)
                p.Values[X] = null;
            p.Result = null;
            p.SubscriberBlock = null;
        }
	}
}
