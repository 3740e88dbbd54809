/*
 * Supports OCL sorting. CompareElements orders two rows of sort keys. DoSortList pairs each
 * element with its key row, sorts the pairs with TBoldInternalSortWrapper and appends the elements
 * to the iteration node's result collection in the new order.
 */
using Eco.FrameworkImpl.Ocl;
using Eco.ObjectRepresentation;
using Eco.Ocl.Impl;
using Eco.Ocl.Support;
using System;
using System.Collections.Generic;
using System.Globalization;
using BoldOclConst.Units;

namespace Units
{
	public class BoldOclEvaluator
	{
        /// <summary>
        /// Compares position by position over List1's length, so List2 must be at least as long; an
        /// empty List1 gives 0.
        /// </summary>
        public static int CompareElements(List<IElement> List1, List<IElement> List2)
        {
            int I = 0;
            int Result = 0;
            while ((Result == 0) && (I < List1.Count))
            {
                object elem1 = List1[I].AsObject;
                object elem2 = List2[I].AsObject;
                // Nulls sort first: null against 5 gives -1, 5 against null gives 1, and two nulls
                // tie.
                if (elem1 == null && elem2 == null)
                    Result = 0;
                else if (elem1 == null)
                    Result = -1;
                else if (elem2 == null)
                    Result = 1;
                else if (!(elem1 is IComparable))
                {
                    // Eco objects without IComparable are compared by DefaultStringRepresentation
                    // with string.Compare; any other such value raises EBoldOCLError.
                    if (elem1 is IEcoObject && elem2 is IEcoObject)
                        Result = string.Compare(((IEcoObject)elem1).AsIObject().DefaultStringRepresentation, ((IEcoObject)elem2).AsIObject().DefaultStringRepresentation);
                    else
                    {
                        throw new EBoldOCLError(string.Format(CultureInfo.CurrentCulture, BoldOclConst.Units.BoldOclConst.sIComparableNotImplemented, elem1.GetType().ToString()));
                    }
                }
                else
                    Result = ((IComparable)elem1).CompareTo(elem2);
                // Only List1's entry is checked for a descending SortElement. In that case -1
                // becomes 1, so larger keys come first.
                if ((List1[I] is SortElement) && (((SortElement)List1[I]).Direction == OclSortDirection.descending))
                    Result = -Result;
                // The first key that differs decides the order; later keys only break ties.
                if (Result != 0)
                    return Result;
                I = I + 1;
            }
            return Result;
        }

        public static void DoSortList(TBoldOclIteration Node, IElementCollection BoldList, 
                                      List<List<IElement>> SortKeys, TBoldOCLIteratorSpecifier Order)
        {
            List<TBoldOCLSortClass> SortList = new List<TBoldOCLSortClass>();
            int Count = SortKeys.Count;
            IElementCollection BoldResult;

            // Move the result objectsAndSortvalues to a list first!
            for (int I = 0; I < Count; I++)
            {
                TBoldOCLSortClass SortObj = new TBoldOCLSortClass();
                SortObj.SortArg = SortKeys[I];
                SortObj.SortObj = BoldList[I];
                SortList.Add(SortObj);
            }
            // Call CLR sort with the comparer as param
             try
            {
                SortList.Sort(new TBoldInternalSortWrapper());
            }
            catch
            {
                // Any exception from the sort is handed to HandleMissingData with this message. If
                // that call returns, the pairs are copied in whatever order they hold.
                NorviRenOclEvaluatorVisitor.HandleMissingData("Orderby - changed during sort");
            }
            // Node.Element must be an IElementCollection; the sorted elements are appended to it.
            BoldResult = (IElementCollection)Node.Element;
            // move to the result
            
            for (int I = 0; I < Count; I++)
                BoldResult.Add(SortList[I].SortObj);
        }
	}
}
