/*
 * Keeps an ordered, growable list of TBoldOLWNode items in an ArrayList that the constructor
 * creates; Add appends to the end and the indexer reads or replaces by position.
 */
using System;

namespace Eco.Ocl.Impl
{
    [System.Serializable]
    public class TBoldOLWNodeList
    {
        public TBoldOLWNode this[Int32 index]
        {
            // An index below zero or at or past Count makes ArrayList throw
            // ArgumentOutOfRangeException.
            get { return fList[index] as TBoldOLWNode; }
            set { fList[index] = value; }
        }
        public Int32 Count
        {
            get { return fList.Count; }
        }
        public void Add(TBoldOLWNode Item)
        {
            fList.Add(Item);
        }

        private System.Collections.ArrayList fList = null;

        public TBoldOLWNodeList()
        {
            fList = new System.Collections.ArrayList();
        }
    }
}
