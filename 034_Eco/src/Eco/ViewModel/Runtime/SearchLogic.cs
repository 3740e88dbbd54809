/*
 * Runs a view model's seeker. It reads the seeker control variables: page, page length, order
 * column, reverse state, result count and page count. It turns each seeker-column view model class
 * into one OCL search expression by intersecting its visible column expressions, then evaluates
 * one of these against the root context, either through the persistence layer or in memory.
 * Repeated calls with unchanged search values step to the next expression, using the searchbatch
 * counter and oldseekvalues snapshot the caller keeps between calls, while changed values restart
 * at the first. When a search finds nothing it retries with wildcards and with split alternatives;
 * tab-separated multi-line input instead finds or creates one object per line and writes the other
 * cells into that object's row.
 */
using System.Collections.Generic;
using System.Diagnostics;
using Eco.Actions;
using Eco.Actions.Runtime;
using Eco.UmlRt;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.Support;
using Eco.ViewModel;
using Eco.ViewModel.Runtime;
using System.Linq;
using System;
using Eco.Handles;

namespace Eco.ViewModel.Runtime
{
    /// <summary>
    /// Helper class for seeker / searchlogic
    /// </summary>
    public class SearchLogic
    {
        /// <summary>
        /// Seeker control variables that the seeker writes itself; they are skipped when building
        /// the search-value snapshot, so paging, ordering or count updates do not make the search
        /// look changed. vSeekParam is not listed, so its text does count.
        /// </summary>
        public readonly static string[] VariablesExcludedFromSeeker =
            new[]{vSeekerResult, //Names used in seeker - should not influence search
            vSeekerHiliteColumn,
            vSeekerOrderColumnName,
            vSeekerOrderReverseState,
            vSeekerPage,
            vSeekerResultCount,
            vSeekerPageCount,
            vSeekerPageLength};
        /// <summary>
        /// Collection variable that receives seeker results; the import path also uses it to pick
        /// the result class and to find the detail column whose expression mentions it.
        /// </summary>
        public const string vSeekerResult = "vSeekerResult";
        /// <summary>
        /// Free-text search parameter; vSeekParamAsGuid and vSeekParamAsInt are derived from it,
        /// and text containing a tab switches the search into the import path.
        /// </summary>
        public const string vSeekParam = "vSeekParam";
        /// <summary>
        /// Zero-based page index read before searching; after the page count is computed it is
        /// clamped to the last page.
        /// </summary>
        public const string vSeekerPage = "vSeekerPage";
        public const string vSeekerPageCount = "vSeekerPageCount";
        /// <summary>
        /// A positive value here replaces the maxFetch argument as the number of rows fetched per
        /// page.
        /// </summary>
        public const string vSeekerPageLength = "vSeekerPageLength";

        /// <summary>
        /// May be declared as int or long; AssignValueIntAndInt64Check writes the value in the
        /// declared type, and -1 is used before the first search.
        /// </summary>
        public const string vSeekerResultCount = "vSeekerResultCount";
        public const string vSeekerOrderColumnName = "vSeekerOrderColumnName";
        public const string vSeekerOrderReverseState = "vSeekerOrderReverseState";
        public const string vSeekerHiliteColumn = "vSeekerHiliteColumn";

        /// <summary>
        /// One candidate query per seeker view model class: its included column expressions, their
        /// intersection, and the order-by data taken from tagged values and the order-by-expression
        /// classes.
        /// </summary>
        private class SearchExpression
        {
            public List<string> SourceExpressions = new List<string>();
            /// <summary>
            /// Built after all classes are scanned: the first source expression followed by one
            /// -&gt;intersection(...) per further expression.
            /// </summary>
            public string CombinedExpression;
            public string OrderByexpression;
            public string OrderByColumnName;
            public string OrderByReverseState;
        }

        /// <summary>
        /// Searches from the view model's own element as root context; all state handling is in the
        /// overload below.
        /// </summary>
        public static void ExecuteSearch(IEcoServiceProvider sp, ViewModel viewModel, ref int searchbatch, ref List<object> oldseekvalues, out List<ViewModelClass> seekerVMCInEffect, int maxFetch,bool reQuery = false)
        {
            ExecuteSearch(sp,viewModel,viewModel.GetElement(), ref  searchbatch, ref oldseekvalues, out seekerVMCInEffect, maxFetch,reQuery);
        }

        /// <summary>
        /// Sets vSeekerResultCount to -1 when that variable currently holds an int or long;
        /// variables with a null value or another type are left untouched.
        /// </summary>
        public static void InitResultCountToMinus1PriorToFirstSearch(ViewModel viewModel)
        {
            foreach (IExternalVariable variable in viewModel.GetIExternalVariableList())
            {
                if (variable.Element != null && variable.Element.UmlType != null)
                {
                    if (variable.Element.AsObject is long || variable.Element.AsObject is int)
                    {
                        if (variable.Name == vSeekerResultCount)
                        {
                            AssignValueIntAndInt64Check(variable.Element,-1);
                        }
                    }
                }
            }
        }
        

        /// <summary>
        /// searchbatch and oldseekvalues are owned by the caller and carry state from one call to
        /// the next; seekerVMCInEffect returns the seeker classes that produced expressions.
        /// maxFetch is the page size, and reQuery reruns the expression at searchbatch without
        /// stepping forward.
        /// </summary>
        public static void ExecuteSearch(IEcoServiceProvider sp, ViewModel viewModel, IElement rootcontext, ref int searchbatch, ref List<object> oldseekvalues, out List<ViewModelClass> seekerVMCInEffect, int maxFetch,bool reQuery = false)
        {
            IOclService ocl = sp.GetOclService();
            IOclPsService oclps = sp.GetOclPsService();
            // The search runs in the persistence layer only when the persistence service is
            // persistent and the view model is not a memory seeker; otherwise OCL is evaluated in
            // memory and paged with subsequence.
            bool doPersistantSearch = sp.GetPersistenceService().IsPersistent && !viewModel.IsMemorySeeker();
            //create searchexpressions
            List<SearchExpression> searchExpressions = new List<SearchExpression>();
            List<ViewModelClass> seekerVMC = new List<ViewModelClass>();
            List<ViewModelClass> seekerVMCorderbyexpression = new List<ViewModelClass>();
            int page = 0;
            IExternalVariable seekerResultCountVar = null; //will be used to set result
            IExternalVariable seekerPageCount = null;
            IExternalVariable seekerOrderVariable = null; //will be used to get orderbycolumnname
            IExternalVariable seekerOrderReverseStateVariable = null; //will be used to get orderreversestate
            // An inactive view model returns an empty class list and performs no search;
            // searchbatch and oldseekvalues are not changed.
            if (!viewModel.IsStillActive())
            {
                seekerVMCInEffect = new List<ViewModelClass>();
                return;
            }
            IExternalVariableList externVarList = viewModel.GetIExternalVariableList();

            // Single pass that normalizes string variables and picks out control variables by name
            // and by the runtime type of their current value, so a control variable whose value is
            // null here is not picked up.
            foreach (IExternalVariable variable in externVarList)
            {
                if (variable.Element != null && variable.Element.UmlType != null)
                {
                    // Null values of string-typed variables become empty strings, so the trim
                    // below and later comparisons always see a string.
                    if (variable.Element.UmlType.ObjectType == typeof(string))
                    {
                        if (variable.Element.AsObject == null)
                        {
                            variable.Element.AsObject = "";
                        }
                    }
                    if (variable.Element.AsObject is string)
                    {
                        // The trimmed text is written back, so the variable itself loses leading
                        // and trailing spaces before any expression reads it.
                        variable.Element.AsObject = (variable.Element.AsObject as string).Trim();
                        if (variable.Name == vSeekerOrderColumnName)
                            seekerOrderVariable = variable;
                    }
                    if (variable.Element.AsObject is bool)
                    {
                        if (variable.Name == vSeekerOrderReverseState)
                            seekerOrderReverseStateVariable = variable;
                    }
                    if (variable.Element.AsObject is int)
                    {
                        if (variable.Name == vSeekerPage) page = (int)variable.Element.AsObject;
                        if (variable.Name == vSeekerPageLength) { 
                            int pageLength = (int)variable.Element.AsObject;
                            // Example: a page length of 25 with maxFetch 100 makes every fetch and
                            // the page-count calculation use 25; zero or negative page lengths
                            // keep maxFetch.
                            if (pageLength > 0) maxFetch = pageLength;
                        }
                        if (variable.Name == vSeekerPageCount)
                            seekerPageCount = variable;
                    }
                    // The result count is accepted whether its value is an int or a long.
                    if (variable.Element.AsObject is long || variable.Element.AsObject is int)
                    {
                        if (variable.Name == vSeekerResultCount)
                            seekerResultCountVar = variable;
                    }
                }
            }

            //Add special handling for ToGuid and ToInt search parameters
            ConsiderAsIntAsGuidSearchParams(viewModel);



            // A class can land in both lists; order-by-expression classes provide ordering only
            // and never become search expressions.
            foreach (ViewModelClass vm in viewModel.AllViewModelClasses.Values)
            {
                if (vm.UsedForSeekerColumns)
                    seekerVMC.Add(vm);
                if (vm.UsedForSeekerColumnsOrderByExpressions)
                    seekerVMCorderbyexpression.Add(vm);
            }

            // Iterates over a copy because classes without usable columns are removed from
            // seekerVMC inside the loop.
            foreach (ViewModelClass vm in seekerVMC.ToArray())
            {
                if (vm.UsedForSeekerColumnsOrderByExpressions)
                {
                    continue;
                }
                SearchExpression se = new SearchExpression();
                foreach (ViewModelColumn column in vm.Columns)
                {
                    if (string.IsNullOrEmpty(column.Expression))
                    {
                        continue;
                    }
                    bool inlude = true;
                    // A column with a visibility expression is used only when that OCL expression,
                    // evaluated against the root context with the external variables, returns
                    // true; the result is cast straight to bool.
                    if (!string.IsNullOrEmpty(column.ExpressionForVisible))
                        inlude = (bool)ocl.Evaluate(rootcontext, column.ExpressionForVisible, externVarList).AsObject;
                    if (inlude)
                    {
                        se.SourceExpressions.Add(column.Expression);
                    }
                }
                // A class with no included columns is removed from the classes in effect and gets
                // no expression, though the order-variable handling below still runs for it.
                if (se.SourceExpressions.Count > 0)
                    searchExpressions.Add(se);
                else
                    seekerVMC.Remove(vm);

                //consider tagged value
                if (seekerOrderVariable != null)
                {
                    // Default order column and reverse state come from the class's tagged values.
                    // On a normal search they always overwrite the variables (empty or false when
                    // no tag exists); on a requery they are filled only when the variable has no
                    // value. With several classes, the last one processed leaves its defaults in
                    // the variables.
                    if (!reQuery || string.IsNullOrEmpty(seekerOrderVariable.Element.GetValue<string>()))
                    {
                        ITaggedValue ordercolname = vm.TaggedValues.GetItemByTag(EcoTaggedValues.SeekerDefaultOrderColumnName.Tag);
                        if(ordercolname!=null)
                        {
                            // Only a tagged value sets OrderByColumnName; without one the
                            // expression keeps null and the value is not written back after the
                            // search.
                            se.OrderByColumnName = ordercolname.Value;
                            seekerOrderVariable.Element.SetValue<string>(ordercolname.Value);
                        }
                        else
                          seekerOrderVariable.Element.SetValue<string>("");
                    }
                    // Reverse state is handled only when the order column variable was also found.
                    if (seekerOrderReverseStateVariable != null)
                    {
                        if (!reQuery || !seekerOrderReverseStateVariable.Element.GetValue<bool?>().HasValue)
                        {
                            ITaggedValue ordercolRS = vm.TaggedValues.GetItemByTag(EcoTaggedValues.SeekerDefaultOrderReverseState.Tag);
                            if (ordercolRS != null)
                            {
                                se.OrderByReverseState = ordercolRS.Value;
                                seekerOrderReverseStateVariable.Element.SetValue<string>(ordercolRS.Value);
                            }
                            else
                                seekerOrderReverseStateVariable.Element.SetValue<bool>(false);
                        }
                    }
                }

                // The first visible, non-empty column expression over all order-by classes becomes
                // the order-by; later ones are ignored because the field is set only while empty.
                // Every search expression gets the same order-by source.
                foreach (ViewModelClass vmc in seekerVMCorderbyexpression.ToArray())
                {
                    foreach (ViewModelColumn column in vmc.Columns)
                    {
                        if (string.IsNullOrEmpty(column.Expression))
                        {
                            continue;
                        }
                        bool include = true;
                        if (!string.IsNullOrEmpty(column.ExpressionForVisible))
                            include = (bool)ocl.Evaluate(rootcontext, column.ExpressionForVisible, externVarList).AsObject;
                        if (include)
                        {
                            if (string.IsNullOrEmpty(se.OrderByexpression))
                                se.OrderByexpression = column.Expression;
                        }
                    }
                }
            }

            seekerVMCInEffect = seekerVMC;
            // Example: source expressions A, B and C combine into
            // A->intersection(B)->intersection(C); a single source expression is used as it
            // stands.
            foreach (SearchExpression se in searchExpressions)
            {
                se.CombinedExpression = se.SourceExpressions[0];
                for (int i = 1; i < se.SourceExpressions.Count; i++)
                {
                    se.CombinedExpression = se.CombinedExpression + "->intersection(" + se.SourceExpressions[i] + ")";
                }
            }

            //consider oldseekvalues
            List<KeyValuePair<string, object>> seekValues = new List<KeyValuePair<string, object>>();
            // Snapshot of the current search values in the view model's variable order, excluding
            // control variables and collection values; a variable with no element is recorded as
            // null. Comparison with the previous snapshot is positional, so the order must stay
            // stable.
            foreach (ViewModelVariable variable in viewModel.ViewModelVariables)
            {
                if (VariablesExcludedFromSeeker.Contains(variable.Name))
                    continue;

                IElement value = viewModel.GetOclVariableValueFromName(variable.Name);
                if (value != null)
                {
                //Do no include IElementCollection among search values - they are refilled anyway
                if (!(value is IElementCollection))
                    seekValues.Add(new KeyValuePair<string, object>(variable.Name, value.AsObject));
                }
                else
                    seekValues.Add(new KeyValuePair<string, object>(variable.Name, null));
            }
            // Now add some oracles
            seekValues.Add(new KeyValuePair<string, object>("maxFetch", maxFetch));
            // maxFetch, page and reQuery are appended last, so changing page size or page also
            // counts as a changed search. reQuery is false in every snapshot compared below, so
            // after a requery the next normal call always differs in that last entry.
            seekValues.Add(new KeyValuePair<string, object>("page", page));
            seekValues.Add(new KeyValuePair<string, object>("reQuery", reQuery));
            Debug.WriteLine("seekValues: "+String.Join(",",seekValues.Select(v=>v.Key+"="+v.Value)));
            // Only values are kept for the next call; the keys stay in seekValues so a difference
            // can be traced back to its variable by index.
            List<object> newseekvalues = seekValues.Select(v => v.Value).ToList();

            // Index into searchExpressions; stays 0 unless the previous snapshot matches exactly
            // or this is a requery.
            int searchexpressiontouse = 0; //Use initial

            if (!reQuery)
            {
                // Only an earlier snapshot of the same length is compared; a missing or
                // differently sized one starts at the first expression.
                if (oldseekvalues != null && oldseekvalues.Count == newseekvalues.Count) //if there are no oldseekvalues - we use initial
                {
                    bool equals = true;
                    for (int i = 0; i < oldseekvalues.Count; i++) //compare oldseekvalues with newseekvalues
                    {
                        if (!object.Equals(oldseekvalues[i], newseekvalues[i]))
                        {
                            equals = false;
                            // The first difference decides: unless it is the page entry, page is
                            // reset to 0 so a changed search starts on the first page; a page
                            // change alone keeps the requested page.
                            if (seekValues.Count > i && seekValues[i].Key != "page") //if seekvalue has changed - reset the page, except if it is page that has changed
                            {
                                page = 0;
                            }
                            break; //get out
                        }
                    }
                    // Identical values step to the next expression; e.g. with three expressions,
                    // repeated calls use 1, 2, then 3, which wraps to 0 below, and the wrapped
                    // index is stored back into searchbatch at the end.
                    if (equals) //seek values are the same - use next searchexpression
                    {
                        searchbatch += 1;
                        searchexpressiontouse = searchbatch;
                    }
                }
            }
            else
            {
                // A requery reuses the index stored by the previous call, and the snapshot is not
                // compared.
                searchexpressiontouse = searchbatch; //we want to use searchexpression again
            }

            // The wrap happens before the empty check, so with no expressions the method returns
            // here with seekerVMCInEffect set but searchbatch and oldseekvalues untouched.
            if (searchexpressiontouse >= searchExpressions.Count) searchexpressiontouse=0; //wrap back to first
            if (searchExpressions.Count == 0) return;

            Debug.WriteLine($"Search expression to use {searchexpressiontouse}");

            IObjectList result = null;
            string expr = searchExpressions[searchexpressiontouse].CombinedExpression;
            // Evaluation runs through the async support service; after the call returns,
            // searchbatch is updated from searchexpressiontouse as changed inside the lambda.
            sp.GetAsyncSupportService().PerformTaskNowIfInAsyncThread(()=>
            {       
            
                // An unsaved root object is replaced by a typed null reference of its class, so
                // the expressions are evaluated without that object as context.
                if (rootcontext is IEcoObject && sp.GetEcoService<IStateService>().IsNew(rootcontext as IEcoObject))
                    rootcontext = sp.GetEcoService<IVariableFactoryService>().CreateTypedNullReference((rootcontext as IEcoObject).AsIObject().UmlClass);

                // Tab-separated vSeekParam input takes the import path instead of a search; result
                // then holds the imported row objects.
                bool dowritethrough = ConsiderImportRows(viewModel, rootcontext, out  result);
                // The loop may move searchexpressiontouse and expr forward to the first expression
                // that returns rows, wrapping around at most once.
                if (!dowritethrough)
                    result = LoopThruAndExecuteSearchExpressionBreakOnResult(viewModel, rootcontext, ref expr, maxFetch, ocl, oclps, doPersistantSearch, searchExpressions, ref searchexpressiontouse, page, seekerResultCountVar);
                // After a non-null result, the order column and reverse state of the expression
                // actually used are written back into their variables, so they match the ordering
                // that was applied.
                if (result != null) //evaluated!
                {
                    //persist what was used;
                    if (seekerOrderVariable != null && !string.IsNullOrEmpty(searchExpressions[searchexpressiontouse].OrderByColumnName))
                        seekerOrderVariable.Element.SetValue<string>(searchExpressions[searchexpressiontouse].OrderByColumnName);
                    if (seekerOrderReverseStateVariable != null && searchExpressions[searchexpressiontouse].OrderByReverseState != null)
                        seekerOrderReverseStateVariable.Element.SetValue<string>(searchExpressions[searchexpressiontouse].OrderByReverseState);
                }

                // Becomes true only when one of the fallback retries below finds rows; it gates
                // the result-count overwrite.
                bool searchmode = false;
                // Zero hits: each string variable shorter than 200 characters is retried with its
                // spaces turned into '%'. Hits are appended into result itself, and the first
                // variable that yields rows ends the loop.
                if (result != null && result.Count == 0)
                {
                    foreach (IExternalVariable variable in viewModel.GetIExternalVariableList())
                    {
                        if (variable.Element != null && variable.Element.AsObject is string && (variable.Element.AsObject as string).Length < 200)
                        {
                            searchmode = ConsiderWildcardOnEachSpace(viewModel, rootcontext, maxFetch, ocl, oclps, doPersistantSearch, searchExpressions, ref searchexpressiontouse, result, ref expr, variable);
                            if (searchmode)
                            {
                                break;
                            }
                        }
                    }
                }
                // Still zero: each string variable, of any length, is retried as a list of
                // alternatives split on semicolons, line breaks or spaces.
                if (result != null && result.Count == 0)
                {
                    foreach (IExternalVariable variable in viewModel.GetIExternalVariableList())
                    {
                        if (variable.Element != null && variable.Element.AsObject is string)
                        {
                            searchmode = ConsiderMultiSearchSemicolon(viewModel, rootcontext, maxFetch, ocl, oclps, doPersistantSearch, searchExpressions, ref searchexpressiontouse, result, ref expr, variable);
                            if (searchmode)
                            {
                                break;
                            }
                        }
                    }
                }
                if (result != null)
                {
                    // The result count is overwritten with the merged hit count only after a
                    // successful fallback; otherwise the count set during the regular search
                    // stays.
                    if ((result.Count>-1 && seekerResultCountVar != null) && searchmode) //only if zero result in wildcard mode
                    {
                        AssignValueIntAndInt64Check(seekerResultCountVar.Element, Convert.ToInt32(result.Count));
                    }
                    // Page count is the total divided by the page size, rounded up. Example: 101
                    // results with maxFetch 25 give 4.04, truncated to 4 plus 1 = 5 pages; 100
                    // results give exactly 4; a total of 0 gives 0 pages.
                    if (seekerResultCountVar != null && seekerPageCount != null && maxFetch > 0 && seekerResultCountVar.Element != null && seekerPageCount.Element != null)
                    {
                        int totalr = 0;
                        if (seekerResultCountVar.Element.AsObject is int)
                            totalr = (int)seekerResultCountVar.Element.AsObject;
                        else if (seekerResultCountVar.Element.AsObject is long)
                            totalr = Convert.ToInt32((long)seekerResultCountVar.Element.AsObject);
                        // The float division keeps the fractional part that decides whether an
                        // extra partial page is counted.
                        float tempPages = totalr / (float)maxFetch;
                        int pages = 0;
                        if (tempPages == Math.Truncate(tempPages))
                            pages = (int)Math.Truncate(tempPages);
                        else pages = (int)(Math.Truncate(tempPages) + 1);
                        seekerPageCount.Element.AsObject = pages;
                        // At or past the last page, vSeekerPage is set to the last page index, or
                        // to 0 when there are no pages; e.g. page 7 with 5 pages becomes 4.
                        if (page + 1 >= pages)
                            viewModel.SetOclVariableValueFromName(vSeekerPage, Math.Max(0, pages - 1));
                    }
                }

                if (result != null)
                {
                    // The view model receives the result set; the requery flag is passed along
                    // with it.
                    viewModel.SeekerLogicAddResultAndEvaluateQueryPlan(result, reQuery);
                }
            });
            // Stores the index actually used, after any forward movement during evaluation, so a
            // requery or repeated search continues from it.
            searchbatch = searchexpressiontouse;
            // The snapshot becomes the baseline for the next call's comparison.
            oldseekvalues = newseekvalues;
        }

        /// <summary>
        /// Retry for a multi-word value: 'red car' becomes the single pattern 'red%car', while one
        /// word is not retried. The original text is restored afterwards, and the return value
        /// tells whether result, which SearchMany appends to, now has rows.
        /// </summary>
        private static bool ConsiderWildcardOnEachSpace(ViewModel viewModel, IElement rootcontext, int maxFetch, IOclService ocl, IOclPsService oclps,
            bool ispersistent, List<SearchExpression> searchexpressions, ref int searchexpressiontouse, IObjectList result, ref string expr, IExternalVariable v)
        {
            string varvalue = (string)v.Element.AsObject;
            // Empty entries are removed, so extra spaces alone do not count as more words; the
            // replacement below still turns every space into '%'.
            string[] varvalueparts = varvalue.Split(new[] { " " }, StringSplitOptions.RemoveEmptyEntries);
            if (varvalueparts.Length > 1)
            {
                string[] spaceSeparated = new string[] { varvalue.Replace(" ", "%") };
                SearchMany(viewModel, rootcontext, maxFetch, ocl, oclps, ispersistent, searchexpressions, ref  searchexpressiontouse, result, ref expr, v, spaceSeparated);
                v.Element.AsObject = varvalue;
            }
            return result.Count > 0;
        }

        /// <summary>
        /// Splits a value into alternatives, runs one search per alternative and merges the hits
        /// into result. Separators are tried in order: ';' first, then CRLF, then LF, then spaces;
        /// e.g. 'ab;cd' searches 'ab' and 'cd'. The original text is restored afterwards.
        /// </summary>
        private static bool ConsiderMultiSearchSemicolon(ViewModel viewModel, IElement rootcontext, int maxFetch, IOclService ocl, IOclPsService oclps,
            bool ispersistent, List<SearchExpression> searchexpressions, ref int searchexpressiontouse, IObjectList result, ref string expr, IExternalVariable v)
        {
            string varvalue = (string)v.Element.AsObject;
            string toSplit = varvalue;
            bool wildcardedSemi = false;
            // A value longer than two characters that starts and ends with '%', such as '%ab cd%',
            // has every '%' removed, is split into 'ab' and 'cd', and each part is rewrapped as
            // '%ab%' and '%cd%'.
            if (toSplit.Length > 2 && toSplit[0] == '%' && toSplit[toSplit.Length - 1] == '%')
            {
                wildcardedSemi = true;
                toSplit = toSplit.Replace("%", "");
            }
            // The semicolon split keeps empty entries; e.g. 'ab;' gives 'ab' and an empty part,
            // which counts as two parts, but SearchMany skips the empty one.
            string[] varvalueparts = toSplit.Split(';');
            if (varvalueparts.Length == 1)
            {
                varvalueparts = toSplit.Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                if (varvalueparts.Length == 1)
                    varvalueparts = toSplit.Split(new[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
            }
            if (varvalueparts.Length == 1)
            {
                varvalueparts = toSplit.Split(new[] { " " }, StringSplitOptions.RemoveEmptyEntries);
            }
            if (wildcardedSemi && varvalueparts.Length > 1)
            {
                var lst = varvalueparts.ToList();
                for (var i = 0; i < lst.Count; i++)
                {
                    lst[i] = "%" + lst[i] + "%";
                }
                varvalueparts = lst.ToArray();
            }
            // A value that does not split into several parts is not retried, and result is left as
            // it was.
            if (varvalueparts.Length > 1)
            {
                SearchMany(viewModel, rootcontext, maxFetch, ocl, oclps, ispersistent, searchexpressions, ref  searchexpressiontouse, result, ref expr, v, varvalueparts);
                v.Element.AsObject = varvalue;
            }
            return result.Count > 0;
        }

        /// <summary>
        /// Detects import input: a vSeekParam variable (name compared case-insensitively) whose
        /// text contains a tab and has at least one line. Lines are split on CRLF, or on LF when
        /// that leaves at most one line. Returns true when the import ran; result is then a new
        /// list of the result class, otherwise null.
        /// </summary>
        private static bool ConsiderImportRows(ViewModel viewModel, IElement rootcontext, out IObjectList result)
        {
            bool dowritethrough = false;
            result = null;
            if (rootcontext != null && rootcontext.UmlType is IClass)
                foreach (IExternalVariable variable in viewModel.GetIExternalVariableList())
                {
                    if (variable.Name.ToLower() == vSeekParam.ToLower() && variable.Element != null && variable.Element.AsObject is string)
                    {
                        string multilinestring = (string)variable.Element.AsObject;
                        string[] lines = multilinestring.Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                        if (lines.Length <= 1)
                            lines = multilinestring.Split(new[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
                        if (multilinestring.Contains("\t") && lines.Length != 0)
                        {
                            dowritethrough = true;
                            IClass resultClass = rootcontext.UmlType as IClass;
                            // The result class defaults to the root context's class, but is taken
                            // from the element type of vSeekerResult when that variable holds a
                            // collection.
                            OclVariable seekerResultVariable = viewModel.OclVariableFromName(vSeekerResult);
                            if (seekerResultVariable != null && seekerResultVariable.ElementHandle.Element.UmlType is ICollectionType)
                                resultClass = (seekerResultVariable.ElementHandle.Element.UmlType as ICollectionType).ElementType as IClass;
                            result = viewModel.EcoServiceProvider.GetEcoService<IVariableFactoryService>().CreateTypedObjectList(resultClass, false);
                            DoWriteThese(lines, viewModel, result);
                            break;
                        }
                    }
                }
            return dowritethrough;
        }

        /// <summary>
        /// Runs the search once per non-empty part, writing each part into the variable and
        /// refreshing the derived Guid and int parameters, then adds hits not already in result. It
        /// starts at page 0 with no count variable, so the result count is untouched. The
        /// expression index and expr moved by one part carry over to the next part.
        /// </summary>
        private static void SearchMany(ViewModel viewModel, IElement rootcontext, int maxFetch, IOclService ocl, IOclPsService oclps,
           bool ispersistent, List<SearchExpression> searchexpressions, ref int searchexpressiontouse, IObjectList result, ref string expr, IExternalVariable v, string[] varvalueparts)
        {
            foreach (string part in varvalueparts)
            {
                if (part != "")
                {
                    v.Element.AsObject = part;
                    ConsiderAsIntAsGuidSearchParams(viewModel);
                    IObjectList addThese = LoopThruAndExecuteSearchExpressionBreakOnResult(viewModel, rootcontext, ref expr, maxFetch, ocl, oclps, ispersistent, searchexpressions, ref searchexpressiontouse, 0, null);
                    if (addThese != null)
                    {
                        foreach (IObjectInstance o in addThese)
                        {
                            if (result.IndexOf(o) == -1)
                                result.Add(o);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Tries the current expression and, while it returns no rows, moves to the next one,
        /// wrapping around, at most once per expression. expr and searchexpressiontouse are left at
        /// the last expression tried. Returns the last result as an object list, or null when it is
        /// not one.
        /// </summary>
        private static IObjectList LoopThruAndExecuteSearchExpressionBreakOnResult(ViewModel viewModel, IElement rootcontext, ref string expr, int maxFetch, IOclService ocl, IOclPsService oclps,
            bool doPersistantSearch, List<SearchExpression> searchexpressions, ref int searchexpressiontouse, int page, IExternalVariable seekerResultCountVar)
        {
            IElement result = null;
            // Row offset of the page: page 2 with maxFetch 25 skips 50 rows; a negative product is
            // clamped to 0.
            int actualpage = page * maxFetch;
            if (actualpage < 0) actualpage = 0;
            // -1 means no count was obtained; the count variable is written after the loop only
            // when a count was found, and the last count obtained is the one written.
            long count = -1;

            for (int xx = 0; xx < searchexpressions.Count; xx++)
            {
                if (doPersistantSearch)
                {
                    IClassifier context = null;
                    if (rootcontext != null)
                        context = rootcontext.UmlType;
                    string orderbyarg;
                    // The order-by part is split off so the count query can use the bare
                    // expression with ->size, and the ordering can be re-appended or replaced
                    // before execution.
                    string exprwithoutorderby = oclps.ExpandDerivationsInExpressionExtractOrderBy(expr, context, false, viewModel.GetIExternalVariableList(),out orderbyarg);
                    if (seekerResultCountVar != null)
                    {
                        // The count runs as a separate persistence-layer query; both long and int
                        // answers are accepted.
                        IElement countExpressionResult = oclps.GetValue(rootcontext, viewModel.GetIExternalVariableList(), exprwithoutorderby + "->size", -1, 0);
                        if (countExpressionResult != null)
                        {
                            object resultObjectCount = countExpressionResult.AsObject;
                            if (resultObjectCount is long)
                                count = (long)resultObjectCount;
                            if (resultObjectCount is int)
                                count = (long)Convert.ChangeType(resultObjectCount, typeof(long));
                        }
                    }

                    // An order-by from the order-by-expression classes replaces the search
                    // expression's own ordering, but only when extracting it yields a non-empty
                    // order-by part.
                    if (!string.IsNullOrEmpty(searchexpressions[searchexpressiontouse].OrderByexpression))
                    {
                        string orderbypartofordersearvhvriable = "";
                        if(!string.IsNullOrEmpty(searchexpressions[searchexpressiontouse].OrderByexpression))
                          oclps.ExpandDerivationsInExpressionExtractOrderBy(searchexpressions[searchexpressiontouse].OrderByexpression, context, false, viewModel.GetIExternalVariableList(), out orderbypartofordersearvhvriable);
                        if (!string.IsNullOrEmpty(orderbypartofordersearvhvriable)){
                            orderbyarg = orderbypartofordersearvhvriable;
                        }
                    }

                    Debug.WriteLine("Search expression " + exprwithoutorderby + orderbyarg);
                    // maxFetch and the row offset are passed to Execute, so paging happens in the
                    // persistence-layer query rather than in memory.
                    result = oclps.Execute(rootcontext, viewModel.GetIExternalVariableList(), exprwithoutorderby + orderbyarg, maxFetch, actualpage);

                }
                else
                {
                    // In memory the full expression is evaluated first, and its size is written to
                    // the result count before paging cuts it down.
                    result = ocl.Evaluate(rootcontext, expr, viewModel.GetIExternalVariableList());
                    if (seekerResultCountVar != null && result is IObjectList)
                    {
                        AssignValueIntAndInt64Check(seekerResultCountVar.Element, (result as IObjectList).Count);
                    }
                    if (maxFetch > 0)
                    {
                        // Example: offset 25 with maxFetch 25 evaluates self->subsequence(25,50)
                        // on the full result; with maxFetch 0 or less the whole result is
                        // returned.
                        result = ocl.Evaluate(result, "self->subsequence(" + actualpage +"," +(actualpage + maxFetch) + ")", null);
                    }
                }

                // The first expression returning a non-empty object list ends the search; empty or
                // non-list results move on.
                if (result is IObjectList && (result as IObjectList).Count > 0)
                {
                    break;
                }
                
                // Moving to the next expression also updates expr, so the next iteration and the
                // caller use that expression's combined text.
                searchexpressiontouse = searchexpressiontouse + 1;

                if (searchexpressiontouse >= searchexpressions.Count) searchexpressiontouse = 0; //wrap back to first

                Debug.WriteLine($"Search expression to use in LoopThruAndExecuteSearchExpressionBreakOnResult() {searchexpressiontouse}");

                expr = searchexpressions[searchexpressiontouse].CombinedExpression;
            }
            if (count>-1 && seekerResultCountVar != null)
            {
                AssignValueIntAndInt64Check(seekerResultCountVar.Element, Convert.ToInt32(count));
            }
            return result as IObjectList;
        }

        /// <summary>
        /// Writes an int into an element, converting it to long when the element's declared type is
        /// long, so callers can pass an int for either declaration.
        /// </summary>
        internal static void AssignValueIntAndInt64Check(IElement element, int count)
        {
            if(element.UmlType!=null && element.UmlType.ObjectType==typeof(long))
            {
                element.AsObject = Convert.ToInt64(count);
            }
            else
                element.AsObject = count;
        }

        /// <summary>
        /// Import: the first cell of each tab-separated line is searched with page size 1 and
        /// mapped to the found object, or to one made by the CreateNew action. A fresh instance of
        /// the view model then gets the same variable values and those objects as its seeker
        /// result, and the remaining cells are written into the matching detail rows. Returns early
        /// when vSeekParam, vSeekerResult or a detail column mentioning vSeekerResult is missing,
        /// or when vSeekerResult is not an object list.
        /// </summary>
        private static void DoWriteThese(string[] linesOfTabSepDataToWrite, ViewModel vm, IObjectList result)
        {
            EcoSpace es = vm.EcoSpace;
            OclVariable seekParamVariable = vm.OclVariableFromName(vSeekParam);
            OclVariable seekerResultVariable = vm.OclVariableFromName(vSeekerResult);
            ViewModelColumn detailColumn = null;
            foreach (ViewModelColumn column in vm.RootViewModelClass.Columns)
            {
                // The detail column is the first root column with a detail association whose
                // expression mentions vSeekerResult; its rows are the targets for the imported
                // cells.
                if (column.DetailAssociation != null && column.Expression.Contains(vSeekerResult))
                {
                    detailColumn = column;
                    break;
                }
            }
            if (seekParamVariable == null || seekerResultVariable == null || detailColumn == null)
                return;
            IObjectList seeklist = seekerResultVariable.ElementHandle.Element as IObjectList;
            if (seeklist == null)
                return;

            // The list is cleared before every lookup so each nested search fills it with the hits
            // for one key only.
            seeklist.Clear();
            AbstractActionRuntime actionforCreateNew = null;
            List<AbstractActionRuntime> otherActions;
            // Only an action named exactly CreateNew among the root class's actions can create
            // missing objects; without one, unmatched keys are skipped.
            List<AbstractActionRuntime> actions = ViewModelDefinitionsInApplication.GetActionsRuntime(es.GetType()).GetActionsBasedOnViewModelClass(vm.RootViewModelClass, vm.RootObject, out otherActions);
            foreach (AbstractActionRuntime action in actions)
            {
                if (action.RuntimeName == "CreateNew")
                {
                    actionforCreateNew = action;
                    break;
                }
            }

            // Maps first-cell text to its object; a repeated key keeps its first object, so
            // duplicate lines write into the same row.
            Dictionary<string, IEcoObject> dictcrossref = new Dictionary<string, IEcoObject>();
            List<IObject> linkclasscreated = new List<IObject>();
            foreach (string line in linesOfTabSepDataToWrite)
            {
                string[] cells = line.Split('\t');
                seeklist.Clear();
                // Each lookup runs a nested ExecuteSearch on this same view model with vSeekParam
                // set to the cell; a cell cannot contain a tab, so the nested search never
                // re-enters the import path.
                LookUpPossibleCreate(es, vm, seeklist, actionforCreateNew, cells[0], dictcrossref, linkclasscreated);
            }

            // A separate instance of the same view model receives every variable value except
            // vSeekerResult, whose list is filled with all mapped objects below.
            VMClass importRoot = ViewModelHelper.CreateFromViewModel(vm.Name, es, vm.RootObject, false);
            ViewModel importViewModel = importRoot.ViewModelClass.ViewModel;
            foreach (ViewModelVariable variable in importViewModel.ViewModelVariables)
            {
                if (variable.Name != vSeekerResult)
                    importViewModel.SetOclVariableValueFromName(variable.Name, vm.GetOclVariableValueFromName(variable.Name));
            }
            IObjectList importSeekerResult = importViewModel.OclVariableFromName(vSeekerResult).ElementHandle.Element as IObjectList;
            seeklist.Clear();
            // Objects go into both the new instance's seeker result and the returned result, in
            // the order the dictionary yields them.
            foreach (KeyValuePair<string, IEcoObject> pair in dictcrossref)
            {
                importSeekerResult.Add(pair.Value);
                result.Add(pair.Value);
            }

            // Rows of the detail member are indexed by their element; when an object appears in
            // several rows, the first row wins.
            VMAbstractMember detailMember = importRoot.AsDictionary[detailColumn.RuntimeName];
            Dictionary<IObject, VMClass> vmClassForObject = new Dictionary<IObject, VMClass>();
            foreach (VMClass rowVmClass in detailMember as VMManyAssociation)
            {
                IObject rowElement = rowVmClass.Element as IObject;
                if (!vmClassForObject.ContainsKey(rowElement))
                    vmClassForObject.Add(rowElement, rowVmClass);
            }

            IStateService stateService = es.GetStateService();
            Dictionary<string, Dictionary<string, IObject>> lookupCache = new Dictionary<string, Dictionary<string, IObject>>();
            // Second pass over the lines; lookupCache is shared across all lines and cells passed
            // to the value import.
            foreach (string line in linesOfTabSepDataToWrite)
            {
                bool firstCell = true;
                IEcoObject rowObject = null;
                int columnIndex = 0;
                foreach (string cell in line.Split('\t'))
                {
                    // The first cell selects the row object; when it is not mapped, or the object
                    // has no detail row, every cell of that line is skipped.
                    if (firstCell && dictcrossref.ContainsKey(cell))
                        rowObject = dictcrossref[cell];
                    if (rowObject != null && vmClassForObject.ContainsKey(rowObject.AsIObject()))
                    {
                        VMClass rowVmClass = vmClassForObject[rowObject.AsIObject()];
                        // The first cell is written only for new objects, so an existing object's
                        // key is not overwritten; cells beyond the class's column count are
                        // ignored.
                        if (rowVmClass.ViewModelClass.Columns.Count > columnIndex && !(firstCell && !stateService.IsNew(rowObject)))
                        {
                            VMAbstractMember member = rowVmClass.AsDictionary[rowVmClass.ViewModelClass.Columns[columnIndex].RuntimeName];
                            // Skips invisible columns, columns with a pick list and
                            // detail-association columns, and these skipped columns consume no
                            // cell. Example: columns Name, Hidden and Price with line 'A<tab>10'
                            // put 10 into Price.
                            while (member != null && (!(rowVmClass.GetVisible(member.ViewModelColumn, true) && member.ViewModelColumn.PickListForColumn == null) || member.ViewModelColumn.DetailAssociation != null))
                            {
                                columnIndex++;
                                if (rowVmClass.ViewModelClass.Columns.Count > columnIndex)
                                    member = rowVmClass.AsDictionary[rowVmClass.ViewModelClass.Columns[columnIndex].RuntimeName];
                                else
                                    member = null;
                            }
                            if (member != null)
                                ImportTabSeperated.ApplyImportValueToVMMember(es, cell, member, true, lookupCache);
                        }
                    }
                    firstCell = false;
                    columnIndex++;
                }
            }
            // Link-class objects created during the lookups are passed on for their follow-up
            // handling.
            if (linkclasscreated.Count > 0)
            {
                ImportTabSeperated.HandleCreatedLinkClassAdministrationAndChecks(linkclasscreated);
            }
            // Clearing vSeekParam through the managed setter also resets the derived Guid and int
            // parameters.
            ManagedSetSeekParamValueFromName(vm, "");
        }

        /// <summary>
        /// Keeps vSeekParamAsGuid and vSeekParamAsInt in step with vSeekParam, but only when those
        /// variables exist: parseable text gives the Guid or int, otherwise Guid.Empty or -1.
        /// Example: '42' sets the int to 42 and the Guid to Guid.Empty.
        /// </summary>
        private static void ConsiderAsIntAsGuidSearchParams(ViewModel vm)
        {
            IElement val = vm.GetOclVariableValueFromName(vSeekParam);
            if (val != null && (val.AsObject is string))
            {
                string guidorintString = val.AsObject as string;
                IElement resultguid = vm.GetOclVariableValueFromName("vSeekParamAsGuid");
                IElement resultint = vm.GetOclVariableValueFromName("vSeekParamAsInt");

                if(resultguid!=null)
                {
                    Guid g;
                    if (Guid.TryParse(guidorintString, out g))
                    {
                        vm.SetOclVariableValueFromName("vSeekParamAsGuid", g);
                    }
                    else
                        vm.SetOclVariableValueFromName("vSeekParamAsGuid", Guid.Empty);
                }
                if (resultint != null)
                {
                    int i;
                    if (int.TryParse(guidorintString, out i))
                    {
                        vm.SetOclVariableValueFromName("vSeekParamAsInt", i);
                    }
                    else
                        vm.SetOclVariableValueFromName("vSeekParamAsInt", -1); 
                }
            }

        }

        /// <summary>
        /// Any change to vSeekParam should go through here so the derived Guid and int parameters
        /// are recomputed at once.
        /// </summary>
        private static void ManagedSetSeekParamValueFromName(ViewModel vm, string valueasstring)
        {
            vm.SetOclVariableValueFromName(vSeekParam, valueasstring);
            ConsiderAsIntAsGuidSearchParams(vm);
        }


        /// <summary>
        /// Finds or creates the object for one import key. A search runs with page size 1; on no
        /// hits, a CreateNew action that access groups show and enable, and that is enabled with a
        /// displayable result, evaluates its execute expression inside a PotentialAutoSave scope.
        /// An empty execute expression falls back to the root-object expression. Otherwise the
        /// first hit is recorded.
        /// </summary>
        private static void LookUpPossibleCreate(EcoSpace es, ViewModel vm, IObjectList seeklist, AbstractActionRuntime actionforCreateNew, string cell, Dictionary<string, IEcoObject> dictcrossref, List<IObject> linkclasscreated)
        {
            ManagedSetSeekParamValueFromName(vm, cell);
            int searchbatch = 0;
            List<object> oldseekvalues = new List<object>();
            List<ViewModelClass> vmc;
            // Fresh batch state, a zero counter and an empty snapshot, makes the search start at
            // the first expression; the hits land in vSeekerResult, which the caller passed in as
            // seeklist.
            ExecuteSearch(es, vm, ref searchbatch, ref oldseekvalues, out vmc, 1, false);

            if (seeklist.Count == 0 && actionforCreateNew != null)
            {
                if (actionforCreateNew.VisibleDueToAccessGroups(es) && actionforCreateNew.EnableDueToAccessGroups(es))
                {
                    bool displayActionResult;
                    if (actionforCreateNew.Enable(es, vm.RootObject, vm, out displayActionResult) && displayActionResult)
                    {
                        // When both the execute expression and the root-object expression are
                        // empty, exprToUse stays empty and that is what gets evaluated.
                        string exprToUse = actionforCreateNew.ExecuteExpression;
                        if (string.IsNullOrEmpty(exprToUse) && !string.IsNullOrEmpty(actionforCreateNew.ViewModelRootObjectExpression))
                                exprToUse = actionforCreateNew.ViewModelRootObjectExpression;
                        using (new PotentialAutoSave(es, actionforCreateNew.AutoSave))
                        {
                            IElement createdObject = es.GetActionLanguageService().Evaluate(vm.RootObject, exprToUse, vm.GetIExternalVariableList());
                            if (createdObject is IObject)
                            {
                                // A created object is mapped only when the key is new, and only
                                // results that are objects are recorded.
                                if (!dictcrossref.ContainsKey(cell))
                                    dictcrossref.Add(cell, createdObject as IEcoObject);
                                if ((createdObject as IObject).UmlClass.IsLinkClass)
                                {
                                    linkclasscreated.Add(createdObject as IObject);
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // Only the first hit is considered, and it is mapped only when the key is not
                // already in the dictionary.
                foreach (IObjectInstance resobj in seeklist)
                {
                    if (!dictcrossref.ContainsKey(cell))
                        dictcrossref.Add(cell, resobj);
                    break;
                }
            }
        }

        

    }
}
