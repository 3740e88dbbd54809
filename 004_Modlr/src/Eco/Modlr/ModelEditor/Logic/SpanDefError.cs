/*
 * Validates a span definition and its nestings, and collects each problem as a SpanDefError
 * holding a message and the offending object instead of throwing. UpdateWarnings checks span and
 * nesting names and class references, then passes each owned column list to CheckColumns. All of
 * those calls share one position dictionary, so a span column and a nesting column that occupy the
 * same cell are reported against each other. CheckColumns builds a static context for the
 * containing class and a variable list through FillVariables, then type-checks each column's
 * expressions and records its grid cells. Exceptions are caught per variable, per context and per
 * column, so one failure does not stop the rest of the validation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Eco.UmlRt;
using TelmeVan;

namespace Eco.Modlr.ModelEditor.Logic
{
    /// <summary>
    /// The offender is left null for context failures and for errors raised while creating
    /// variables.
    /// </summary>
    public class SpanDefError
    {
        internal string error;
        internal object offender;
    }

    public partial class SpanDefErrorHelper
    {
        /// <summary>
        /// Creates one variable per span variable from its type name. A variable whose creation
        /// throws is left out and reported only when errors is non-null, so the returned list can
        /// be partial.
        /// </summary>
        public static Eco.ObjectRepresentation.IModifiableVariableList FillVariables(Eco.Services.IVariableFactoryService varserv, TelmeVan.Span span, List<SpanDefError> errors)
        {
            var list = varserv.CreateVariableList();
            foreach (var varelem in span.SpanVariables)
            {
                try
                {
                    list.Add(varelem.Name, varserv.CreateVariable(varelem.TypeName));
                }
                catch (Exception ex)
                {
                    if (errors != null)
                        errors.Add(new SpanDefError { error = "Variable " + varelem.Name + " " + ex.Message });

                }
            }
            return list;
        }

        /// <summary>
        /// A null span gives an empty list.
        /// </summary>
        public static List<SpanDefError> UpdateWarnings(TelmeVan.Span sp)
        {
            List<SpanDefError> errors = new List<SpanDefError>();

            if (sp != null)
            {
                Dictionary<string, object> namecheck = new Dictionary<string, object>();
                Dictionary<int, Column> uniquepositions = new Dictionary<int, Column>();
                            // The span's own name is registered first, so a nesting that reuses it
                            // is reported as not unique.
                            namecheck.Add(sp.Name, sp);

                if (sp.Name.Trim() == "")
                errors.Add(new SpanDefError { error = "Name cannot be empty " + sp.Name, offender = sp });

                if (sp.Class == null)
                errors.Add(new SpanDefError { error = "Must have a class reference " + sp.Name, offender = sp });
                CheckColumns(sp.OwnedColumns, errors, uniquepositions);

                foreach (var nesting in sp.Nesting)
                {
                    // The duplicate test runs before the empty test, so an empty name that matches
                    // an earlier one is reported as not unique. An empty name is never registered,
                    // so a second empty nesting is again reported as empty.
                    if (namecheck.ContainsKey(nesting.Name))
                        errors.Add(new SpanDefError { error = "Name is not unique " + nesting.Name, offender = nesting });
                    else if (nesting.Name.Trim() == "")
                        errors.Add(new SpanDefError { error = ("Name cannot be empty " + nesting.Name), offender = nesting });
                    else 
                        namecheck.Add(nesting.Name, nesting);

                    if (nesting.Class == null)
                        errors.Add(new SpanDefError { error = "Must have a class reference " + nesting.Name, offender = nesting });

                    // The same position dictionary is passed for every nesting, so overlap is
                    // checked across the whole span.
                    CheckColumns(nesting.OwnedColumns, errors, uniquepositions);
                }
            }

            return errors;
         }

        /// <summary>
        /// Names are checked even when no context can be built. The type checks and position checks
        /// run only when a context exists.
        /// </summary>
        internal static void CheckColumns
            (Eco.ObjectImplementation.IEcoList<Column> iEcoList,
            List<SpanDefError> errors,
            Dictionary<int,Column> uniquepositions)
        {
            // Local to one call, so column names only need to be unique within a single list.
            Dictionary<string, object> namecheck = new Dictionary<string, object>();
            Eco.ObjectRepresentation.IModifiableVariableList varlist = null;
            global::Modlr.ModelEditor.Wrappers.StaticContextProviderForClass context = null;

            // The owner is taken from the first column only, and it is used for every column in
            // the list.
            if (iEcoList.Count > 0)
            {
                string containingclassname = "";
                var spanForVar = (TelmeVan.Span)null;
                if (iEcoList[0].Span != null && iEcoList[0].Span.Class != null)
                {
                    containingclassname = iEcoList[0].Span.Class.RuntimeName;
                    spanForVar = iEcoList[0].Span;
                }

                // When the first column has both a span and an owning nesting with classes, the
                // nesting's class wins. Variables still come from the nesting's span.
                if (iEcoList[0].OwningNesting != null && iEcoList[0].OwningNesting.Class != null)
                {
                    containingclassname = iEcoList[0].OwningNesting.Class.RuntimeName;
                    spanForVar = iEcoList[0].OwningNesting.Span;
                }

                // When no class was found, context stays null and each column's type checks are
                // skipped.
                if (containingclassname != "")
                {
                    try
                    {
                        context = new global::Modlr.ModelEditor.Wrappers.StaticContextProviderForClass(containingclassname);
                        if (spanForVar != null)
                        {
                            varlist = SpanDefErrorHelper.FillVariables(context.VariableFactoryService, spanForVar, errors);
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failure to build the context or the variables is recorded with no
                        // offender.
                        errors.Add(new SpanDefError { error = "Model issue: " + ex.Message, offender = null });
                    }
                }

            }
            foreach (var column in iEcoList)
            {
                if (!Eco.Handles.NameValidator.CheckNameIsValid(column.Name))
                    errors.Add(new SpanDefError { error = "Column name is invalid " + column.Name, offender = column });

                if (namecheck.ContainsKey(column.Name))
                    errors.Add(new SpanDefError { error = "Column name is not unique " + column.Name, offender = column });
                else if (column.Name.Trim() == "")
                    errors.Add(new SpanDefError { error = "Column name cannot be empty " + column.Expression, offender = column });
                else
                    namecheck.Add(column.Name, column);
                try
                {
                    // Cleared on every pass so that a result type from an earlier check does not
                    // linger. It is set again only when the referred-nesting check is reached.
                    column.VeryTemporaryInfoAboutResultTypeFromLastErrorCheck = null;
                    if (context == null)
                    {
                        // Skips everything below for this column, including the grid position
                        // check.
                        continue;
                    }
                    IClassifier exprtype;
                    // Action columns are typed through the action language service and all others
                    // through OCL. varlist may be null here if variable creation was not reached.
                    if (column.IsAction)
                        exprtype = context.ActionLanguageTypeService.ExpressionType(column.Expression,
                            context.Classifier,
                            true,
                            varlist);
                    else
                        exprtype = context.OclTypeService.ExpressionType(column.Expression,
                            context.Classifier,
                            true,
                            varlist);

                    // A type check against a referred nesting happens only when that nesting has a
                    // class.
                    if (exprtype != null && column.ReferedNesting != null && column.ReferedNesting.Class != null)
                    {
                        column.VeryTemporaryInfoAboutResultTypeFromLastErrorCheck = exprtype;
                        IClassifier expected = context.TypeSystem.GetClassifierByName(column.ReferedNesting.Class.RuntimeName);
                        // A collection result is compared by its element type, and a single object
                        // is compared directly. Any other result type is not checked against the
                        // nesting.
                        if (exprtype is ICollectionType)
                        {
                            if (!((exprtype as ICollectionType).ElementType.ConformsTo(expected)))
                            {
                                errors.Add(new SpanDefError
                                {
                                    error = "The column referred from " + column.Name + " has type " + expected.Name +
                                    " but expected type was " + (exprtype as ICollectionType).ElementType.Name,
                                    offender = column
                                });
                            }
                        }
                        else if (exprtype is IClass)
                        {
                            if (!((exprtype as IClass).ConformsTo(expected)))
                            {
                                errors.Add(new SpanDefError
                                {
                                    error = "The column referred from " + column.Name + " has type " + expected.Name +
                                    " but expected type was " + (exprtype as IClass).Name,
                                    offender = column
                                });
                            }
                        }

                    }

                    // The pick list expression must evaluate to a collection whose element type
                    // conforms to this column's type.
                    if (exprtype != null && column.ColumnForPickList != null && column.ColumnForPickList.Expression.Trim() != "")
                    {
                        var listtype = context.OclTypeService.ExpressionType(column.ColumnForPickList.Expression,
                            context.Classifier,
                            false,
                            varlist);
                        if (listtype != null)
                        {
                            if (listtype is ICollectionType)
                            {
                                if (!((listtype as ICollectionType).ElementType.ConformsTo(exprtype)))
                                {
                                    errors.Add(new SpanDefError
                                    {
                                        error = "The column used as pick list for " + column.Name + " does not evaluate to a collection of type " + exprtype.Name + ", but a "
                                        + listtype.Name,
                                        offender = column
                                    });
                                }
                            }
                            else
                            {
                                errors.Add(new SpanDefError
                                {
                                    error = "The column used as pick list for " + column.Name + " does not evaluate to a collection,"
                                        + " but a "
                                        + listtype.Name,
                                    offender = column
                                });
             
                            }
                        }


                    }

                    // A null type counts as a failure, just like a non-bool type.
                    if (column.ExpressionForReadOnly.Trim() != "")
                    {
                        var boolexprtype = context.OclTypeService.ExpressionType(column.ExpressionForReadOnly,
                            context.Classifier,
                            false,
                            varlist);
                        if (boolexprtype != null && boolexprtype.ObjectType == typeof(bool))
                        {
                        }
                        else
                        {
                            errors.Add(new SpanDefError
                            {
                                error = "The column " + column.Name + " has an ExpressionForReadOnly that does not evaluate to bool",
                                offender = column
                            });
                        }
                    }
                    if (column.ExpressionForVisible.Trim() != "")
                    {
                        var boolexprtype = context.OclTypeService.ExpressionType(column.ExpressionForVisible,
                            context.Classifier,
                            false,
                            varlist);
                        if (boolexprtype != null && boolexprtype.ObjectType == typeof(bool))
                        {
                        }
                        else
                        {
                            errors.Add(new SpanDefError
                            {
                                error = "The column " + column.Name + " has an ExpressionForVisible that does not evaluate to bool",
                                offender = column
                            });
                        }
                    }

                    // Only columns that are neither a pick-list source for other columns nor
                    // rendered as grid cells take part in the overlap check.
                    if (column.UsedForPickedListFromColumns.Count == 0)
                    {
                        if (!column.IsColumnRenderedAsGridCell())
                        {
                            // Math.Max(1, ...) makes a zero or negative span still occupy one
                            // cell.
                            for (int i = 0; i < Math.Max(1, column.ColSpan); i++)
                            {
                                for (int j = 0; j < Math.Max(1, column.RowSpan); j++)
                                {
                                    // Each cell is encoded as x*1000 + y. For example, XPos 2,
                                    // YPos 3 and ColSpan 2 give keys 2003 and 3003. Keys stay
                                    // distinct only while YPos + j stays within 0 to 999.
                                    int val = (column.XPos + i) * 1000 + (column.YPos + j);
                                    // The first column to claim a cell keeps it, and each later
                                    // one is reported against that column.
                                    if (uniquepositions.ContainsKey(val))
                                    {
                                        errors.Add(new SpanDefError
                                        {
                                            error = "The column " + column.Name + " occupies the same space as " + uniquepositions[val].Name,
                                            offender = column
                                        });
                                    }
                                    else
                                    {
                                        uniquepositions.Add(val, column);
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any exception while checking a column becomes one error, and the loop moves
                    // on to the next column. Errors already added for this column remain.
                    errors.Add(new SpanDefError
                    {
                        error = "Invalid expression " + column.Name + " " + column.Expression + " " + ex.Message,
                        offender = column
                    });
                }
            }
        }
    }
}
