using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using TelmeVan;
using Eco.ObjectRepresentation;


using System.Windows.Forms;

namespace Modlr.ModelEditor
{
    /// <summary>
    /// Holds the state of one search over the model editor's searchable tree views, from the
    /// criteria and its prepared index to the per-entry results.
    /// </summary>
    public class SearchInfo
    { //this class holds info needed to keep track of a search in the searchable tree views of the model editor
        public string _searchcrit; //the string criteria for this search 
        public DateTime _searchIndexTime; // indicates what time it was prepared
        public Collection<string> _searchindex; //the index holding the segmented _searchcrit strings
        public List<Tuple<string, string, IObject>> _searchindexNew;
        public Collection<bool> _result; //result of a search... same length as _searchindex
        public List<Tuple<string, string, IObject>> _resultNew;
        public static int LatestSearchNumber; //this number just counts latest search number overall
        public int ThisSearchNumber; //here we number all individual searches
        /// <summary>
        /// Stays at -1 until segmented display of results begins; after that it tracks the next
        /// segment shown while counting down.
        /// </summary>
        public int StartCountDownIndexForSegmentedUpdates=-1; //This number is set to the number that now is the next displayed counting down segment... 
    }
}
