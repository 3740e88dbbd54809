/*
 * Builds view-model layout objects (nestings, columns, span variables and placing-container
 * entries) for editor actions, and generates the expression strings that bind them to model
 * classes, links and variables. Most entry points first pass the clicked object through
 * ResolveRealOwnerAndPlacingContainer, which yields the Span or Nesting that will own the new
 * columns and the PlacingContainer they belong to. Columns are then attached with
 * AddColumnToThisSpan or AddColumnToThisNesting, which place each new column on the row below the
 * lowest existing non-nesting column through InitiateColumnfromTemplate. Composite builders such
 * as AddGridWithAddAndDelete and GridAndComboWithAddRemoveButtons call AddNestingAndColumn,
 * AddColumnsForComboBox and CreateActionColumn in turn, then move the returned columns relative to
 * each other. New objects are created in the space from Singleton.GetCurrentEcoSpace or with the
 * service provider of an object that already exists.
 */
using System;
using System.Linq;
using Eco.ModelLayer;
using Eco.ObjectRepresentation;
using Eco.UmlRt;
using Eco.UmlRt.Impl;
using static Eco.UmlRt.UmlTaggedValues;
using TelmeVan;
using Modlr.Logic;
using static Modlr.Logic.GA;
using TaggedValue = Eco.UmlRt.UmlTaggedValues.TaggedValue;
using Attribute = Eco.ModelLayer.Attribute;

namespace Eco.Modlr.ModelEditor.Logic
{
    /// <summary>
    /// The class has no fields; each method works only on the objects passed to it and on the
    /// current Eco space.
    /// </summary>
    public static class ComplexViewModelColumnCreation
    {
        /// <summary>
        /// Adds a nesting named SearchExpression that holds a Crit1 criteria column and is flagged
        /// for seeker columns. When the span is not already a seeker, it also adds a search field,
        /// a Search action, a result grid nesting and a column that shows that grid. For class
        /// Person with string attribute Name, Crit1 becomes
        /// "Person.allinstances-&gt;select(a|a.Name.sqllikecaseinsensitive(vSeekParam+'%'))", which
        /// is a prefix match.
        /// </summary>
        public static void AddSearchExpressionNesting(Span thespan)
        {
            Nesting cf = new Nesting(Singleton.GetCurrentEcoSpace());
            cf.Name = "SearchExpression";
            cf.Span = thespan; //Ref
            // Seeker mode is read before anything is added, so the columns added below cannot
            // affect which branch is taken.
            var seekermode = cf.Span.IsSeeker();
            cf.Class = cf.Span.Class;
            cf.UsedForSeekerColumns = true;

            // These placeholders stay in the generated expression when the span has no class, so
            // the user gets an expression to edit rather than none.
            string theClassOrKind = "<someclass>";
            Class SeekerClass = null;
            String attrName = "<someattribute>";
            if (cf.Class != null)
            {
                theClassOrKind = cf.Class.RuntimeName;
                SeekerClass = cf.Class;
                // Only attributes whose AttributeType, lowercased, equals "string" qualify, and
                // the first one in AllFeatures order is used. If none qualifies, the attribute
                // placeholder is kept.
                var attr = cf.Class.AllFeatures.Where(x => x is Attribute && ((x as Attribute).AttributeType.ToLower() == "string")).ToArray();
                if (attr.Count() > 0)
                {
                    attrName = attr[0].Name;
                }
            }

            // vSeekParam as a span variable
            if (cf.Span.SpanVariables.Where(vv => vv.Name == "vSeekParam").ToArray().Length == 0)
                cf.Span.SpanVariables.Add(new SpanVariable(cf.AsIObject().ServiceProvider) { Name = "vSeekParam", TypeName = "String" });

            // Add an Emty column that will contain the search expression used to find match
            cf.OwnedColumns.Add(new Column(cf.AsIObject().ServiceProvider)
            {
                Name = "Crit1",
                Expression = theClassOrKind + ".allinstances->select(a|a." + attrName + ".sqllikecaseinsensitive(vSeekParam+'%'))",
            });
            // Layout on row 0: the SeekValue field sits at x 2 with a two-wide label and a
            // two-wide input, and the Search action sits at x 4. The results column starts at row
            // 1, x 0, and spans 5 columns and 4 rows.
            if (seekermode == false)
            {
                // On the span add a field for the search value and button for "find"
                cf.Span.OwnedColumns.Add(new Column(cf.AsIObject().ServiceProvider)
                {
                    Name = "SeekValue",
                    PresentationString = "Search for",
                    Expression = "vSeekParam",
                    XPos = 2,
                    YPos = 0,
                    ColSpan = 2,
                    PresentationStringColSpan = 2
                });


                // The action expression calls Search through selfVM. It is the button that pairs
                // with the SeekValue field bound to vSeekParam.
                cf.Span.OwnedColumns.Add(new Column(cf.AsIObject().ServiceProvider)
                {
                    Name = "Search",
                    Expression = "selfVM.Search",
                    IsAction = true,
                    XPos = 4,
                    YPos = 0,
                });


                // Add a grid (nesting) for the result
                var SubSearchResultGrid = new Nesting(cf.AsIObject().ServiceProvider) { Name = "SearchResultGrid", Class = SeekerClass };
                // The tagged value is the only thing that marks this nesting as the seeker's
                // result grid, apart from its name.
                SubSearchResultGrid.SetTaggedValue("IsSeekerResultGrid", "true");
                // The result grid is added to the span's nestings, so it belongs to the span and
                // not to the SearchExpression nesting.
                cf.Span.Nesting.Add(SubSearchResultGrid);

                // Each result row shows only the object's AsString.
                SubSearchResultGrid.OwnedColumns.Add(new Column(cf.AsIObject().ServiceProvider)
                {
                    Name = "AsString",
                    Expression = "self.AsString",
                });


                // Add such a grid onto the span
                cf.Span.OwnedColumns.Add(new Column(cf.AsIObject().ServiceProvider)
                {
                    Name = "SearchResults",
                    Expression = "vSeekerResult",
                    XPos = 0,
                    YPos = 1,
                    ColSpan = 5,
                    RowSpan = 4,
                    ReferedNesting = SubSearchResultGrid
                });
            }
        }



        /// <summary>
        /// Builds a static header column, a Create action, a Delete action and, below them, a grid
        /// column that refers to a new nesting for the link. Positions are first copied from the
        /// layout template and then shifted relative to one another.
        /// </summary>
        public static void AddGridWithAddAndDelete(ArgumentsToAddSomethingNestingLike x)
        {
            AssociationEnd thelink = x.AEThatGotTheCall;
            Span thespan = null;

            object owneruntyped = null;

            object objectthatwascalled = x.OriginalObjectThatWasCalled.AsObject;

            // resolve
            PlacingContainer pc;
            // Turns a clicked column or placing container into the Span or Nesting that really
            // owns columns, and picks up the placing container to use.
            ResolveRealOwnerAndPlacingContainer(ref objectthatwascalled, out pc);

            // A Span owns the new columns itself. For a Nesting, the nesting owns the columns but
            // its Span is still needed for the nesting that AddNestingAndColumn creates.
            if (objectthatwascalled is Span)
            {
                thespan = objectthatwascalled as Span;
                owneruntyped = thespan;
            }
            else if (objectthatwascalled is Nesting)
            {
                thespan = (objectthatwascalled as Nesting).Span;
                owneruntyped = objectthatwascalled;
            }

            // When the called object resolves to neither a Span nor a Nesting, nothing is added.
            if (thespan != null)
            {
                // this is the header that will act as a container for the rest
                var co = AddColumn(objectthatwascalled, pc);
                co.IsStatic = true;
                // For a link whose other end is named Orders, the header gets the name
                // OrdersHeader and the expression 'OrdersHeader', a quoted literal. Without an
                // other end, the name is empty and the column is deleted at the end.
                co.Name = thelink?.OtherEnd != null ? (thelink.OtherEnd.RuntimeName + "Header") : "";
                co.PresentationString = "";
                co.Expression = "'" + co.Name + "'";
                co.ColSpan = 2;

                // create
                var ca = CreateActionColumn(owneruntyped, pc);
                ca.Name = x.LinkRoleName + "_Create";
                ca.PresentationString = "<Name>";
                // Create goes one column right of where the template placed it and on the header's
                // row.
                ca.XPos = ca.XPos + 1;
                ca.YPos = co.YPos;
                var newx = ca.XPos;
                ca.ColSpan = 1;
                // When TargetTypeForAssociation is null, the Create expression is left unset.
                // Otherwise the cases are: a plain link gives "self.Lines.add(OrderLine.Create)",
                // a variable gives its name in front of ".add", and an explicit expression is used
                // as the receiver.
                if (x.TargetTypeForAssociation != null)
                {
                    if (string.IsNullOrEmpty(x.Expression) && !x.IsVariable)
                        ca.Expression = "self." + x.LinkRoleName + ".add(" + x.TargetTypeForAssociation.Name + ".Create)";
                    else
                        if (x.IsVariable) ca.Expression = x.VariableThatGotTheCall.Name + ".add(" + x.TargetTypeForAssociation.Name + ".Create)";
                    else
                        ca.Expression = x.Expression + ".add(" + x.TargetTypeForAssociation.Name + ".Create)";
                }
                // delete
                var cd = CreateActionColumn(owneruntyped, pc);
                cd.Name = x.LinkRoleName + "_Delete";
                cd.PresentationString = "<Name>";
                // Delete sits directly to the right of Create on the same row.
                cd.XPos = newx + ca.ColSpan;
                cd.YPos = ca.YPos;

                var newc = AddNestingAndColumn(x, x.AEThatGotTheCall, thespan, owneruntyped, pc);
                newc.Name = newc.Name;
                // The grid goes one row below the buttons and starts two columns left of Create.
                // Its width is 2 plus the Create and Delete spans. For example, Create at x 3 with
                // span 1 and Delete with span 1 give a grid at x 1 with span 4.
                newc.YPos = ca.YPos + 1;
                newc.XPos = ca.XPos - 2;
                newc.ColSpan = 2 + ca.ColSpan + cd.ColSpan;
                newc.PresentationString = "";

                // The variable name is vCurrent_ followed by the referred nesting's name, falling
                // back to the column name. Delete is read-only while that variable IsNull.
                var ref1 = "vCurrent_" + (newc.ReferedNesting != null ? newc.ReferedNesting.Name : newc.Name);
                cd.Expression = ref1 + ".Delete";
                cd.ExpressionForReadOnly = ref1 + ".IsNull";

                // The header moves one column left only after the Create, Delete and grid
                // positions have been computed from the unshifted values.
                co.XPos = co.XPos - 1;

                // cleanup
                if (string.IsNullOrEmpty(co.Name)) co.AsIObject().Delete();
            }
        }


        /// <summary>
        /// Adds one column, and no nesting, that reads an attribute across a single link. For link
        /// Customer and attribute Name, the column is named Customer_Name (from EffectiveName) and
        /// its expression is "self.Customer.Name" (from RuntimeName).
        /// </summary>
        public static void AddColumnAndNesting(IObject context, AssociationEnd singlelink, Attribute attr)
        {
            var o = context.AsObject;

            // resolve
            PlacingContainer pc;
            ResolveRealOwnerAndPlacingContainer(ref o, out pc);

            var c = new Column(Singleton.GetCurrentEcoSpace());
            c.Name = singlelink.EffectiveName + "_" + attr.Name;
            c.PresentationString = attr.GetTaggedValue(EcoTaggedValues.Presentation.Tag);
            // An empty presentation tag falls back to "<Name>".
            if (c.PresentationString == "") c.PresentationString = "<Name>";

            c.Expression = "self." + singlelink.RuntimeName + "." + attr.RuntimeName;

            // If the resolved owner is neither a Span nor a Nesting, the column is created but
            // attached to nothing.
            if (o is Span)
                AddColumnToThisSpan(o as Span, c, pc);
            else if (o is Nesting)
                AddColumnToThisNesting(o as Nesting, c, pc);
        }

        /// <summary>
        /// Adds a column bound to "self." plus the attribute's runtime name and named after the
        /// attribute, with the same "&lt;Name&gt;" fallback for the presentation.
        /// </summary>
        public static void AddEmptyDefaultColumn(IObject io, Attribute attr)
        {
            var o = io.AsObject;

            // resolve
            PlacingContainer pc;
            ResolveRealOwnerAndPlacingContainer(ref o, out pc);

            var c = new Column(Singleton.GetCurrentEcoSpace());
            c.Name = attr.Name;
            c.PresentationString = attr.GetTaggedValue(EcoTaggedValues.Presentation.Tag);
            if (c.PresentationString == "") c.PresentationString = "<Name>";

            c.Expression = "self." + attr.RuntimeName;

            if (o is Span)
                AddColumnToThisSpan(o as Span, c, pc);
            else if (o is Nesting)
                AddColumnToThisNesting(o as Nesting, c, pc);
        }

        /// <summary>
        /// Same as the attribute overload, but the caller gives the name and the full expression,
        /// and no presentation string is set.
        /// </summary>
        public static void AddEmptyDefaultColumn(IObject io, string name, string expression)
        {
            var o = io.AsObject;

            // resolve
            PlacingContainer pc;
            ResolveRealOwnerAndPlacingContainer(ref o, out pc);

            var c = new Column(Singleton.GetCurrentEcoSpace());
            c.Name = name;

            c.Expression = expression;

            if (o is Span)
                AddColumnToThisSpan(o as Span, c, pc);
            else if (o is Nesting)
                AddColumnToThisNesting(o as Nesting, c, pc);
        }


        #region Very complex ViewModel

        /// <summary>
        /// The called object is resolved only to find the placing container. The owner of the new
        /// column is then taken from x.OwnerOfNewColumn when it is a Span or a Nesting.
        /// </summary>
        public static void AddComplexViewModelColumn(ArgumentsToAddSomethingNestingLike x)
        {
            AssociationEnd ae = x.AEThatGotTheCall;
            IExternalVariable v = x.VariableThatGotTheCall;
            // here we kind of do the same as in NestedColumnToTable but this is for the complex ViewModels
            Span sp = null;

            // The null-conditional lets a missing called object through; the resolve then leaves
            // it null and pc null.
            object ownerofnewcolumn = x.OriginalObjectThatWasCalled?.AsObject;

            // resolve
            PlacingContainer pc;
            ResolveRealOwnerAndPlacingContainer(ref ownerofnewcolumn, out pc);


            if (x.OwnerOfNewColumn.AsObject is Span)
            {
                sp = x.OwnerOfNewColumn.AsObject as Span;
                ownerofnewcolumn = sp;
            }
            else if (x.OwnerOfNewColumn.AsObject is Nesting)
            {
                sp = (x.OwnerOfNewColumn.AsObject as Nesting).Span;
                ownerofnewcolumn = x.OwnerOfNewColumn.AsObject;
            }

            // When OwnerOfNewColumn is neither a Span nor a Nesting, sp stays null and nothing is
            // added.
            if (sp != null)
            {
                AddNestingAndColumn(x, ae, sp, ownerofnewcolumn, pc);
            }
        }

        /// <summary>
        /// Creates a nesting for x and, when an owner is given, a column in that owner that refers
        /// to the nesting. Returns that column, or null when ownerofnewcolumn is null. The cases
        /// are checked in this order: variable, self, allInstances, explicit expression, then the
        /// association end.
        /// </summary>
        public static Column AddNestingAndColumn(ArgumentsToAddSomethingNestingLike x, AssociationEnd ae, Span sp, object ownerofnewcolumn, PlacingContainer pc)
        {
            Column ret = null;
            var n1 = new Nesting(Singleton.GetCurrentEcoSpace());
            string exp;
            string clsname = "";

            string LinkPrefix;

            if (x.IsVariable && x.VariableThatGotTheCall != null)
            {
                // A collection-typed variable gives the element class, looked up by name. A
                // class-typed variable gives its class, looked up by Id. Any other type leaves
                // Class null.
                if (x.VariableThatGotTheCall.StaticUmlType is ICollectionType)
                    n1.Class = ModlrLogic.FindClassFromName(Singleton.GetCurrentEcoSpace(), ((x.VariableThatGotTheCall.StaticUmlType as ICollectionType).ElementType).Name);
                else
                    if (x.VariableThatGotTheCall.StaticUmlType is Eco.UmlRt.IClass)
                    n1.Class = ModlrLogic.FindClassFromId(Singleton.GetCurrentEcoSpace(), (x.VariableThatGotTheCall.StaticUmlType as Eco.UmlRt.IClass).Id);
                exp = x.VariableThatGotTheCall.Name;
                LinkPrefix = x.VariableThatGotTheCall.Name;
            }
            else if (x.IsSelf || x.Expression == "self")
            {
                n1.Class = x.TargetTypeForAssociation;
                exp = "self";
                // For target class Order, the prefix for the column name is ThisOrder.
                LinkPrefix = "This" + x.TargetTypeForAssociation.Name;
            }
            else if (x.IsAllInstances)
            {
                n1.Class = x.TargetTypeForAssociation;
                // For class Order, the prefix is AllOrder. clsname is reused below to build
                // "Order.allInstances".
                clsname = n1.Class?.Name;
                exp = "allInstances";
                LinkPrefix = "All" + clsname;
            }
            else if (!string.IsNullOrEmpty(x.Expression))
            {
                n1.Class = x.TargetTypeForAssociation;
                clsname = n1.Class?.Name;
                exp = x.Expression;
                LinkPrefix = ae.EffectiveName;
                if (x.LinkToAssociationClass) LinkPrefix = x.LinkRoleName;
            }
            else
            {

                // By default the nesting shows the other end's class through the other end's
                // runtime name. A link to an association class switches to that class, and an
                // inner link from one switches to this end's participant; both use LinkRoleName as
                // the expression.
                n1.Class = ae.OtherEnd.Participant;
                exp = ae.OtherEnd.RuntimeName;
                if (x.LinkToAssociationClass && ae.Association != null)
                {
                    n1.Class = ae.Association.Class;
                    exp = x.LinkRoleName;
                }
                else if (x.InnerLinkFromAssociationClass)
                {
                    n1.Class = ae.Participant;
                    exp = x.LinkRoleName;
                }
                LinkPrefix = exp;
            }

            // n1.Class must be resolved by this point, because its RuntimeName seeds the nesting
            // name.
            n1.Name = n1.GetUniqueNestingName(sp, n1.Class.RuntimeName);
            n1.Span = sp;

            // Each nesting created here starts with one asString column.
            n1.OwnedColumns.Add(new Column(Singleton.GetCurrentEcoSpace()) { Name = "asString", Expression = "self.asString" });


            //-- make a reference from the owner to the nesting
            if (ownerofnewcolumn != null)
            {
                var colref = new Column(Singleton.GetCurrentEcoSpace());
                ret = colref;
                // The reference expression is chosen in a slightly different order from above:
                // variable, allInstances, self, explicit expression, then "self." plus the link
                // name. For example, link Lines gives "self.Lines".
                if (x.IsVariable) colref.Expression = x.VariableThatGotTheCall.Name;
                else
                    if (x.IsAllInstances) colref.Expression = clsname + "." + exp;
                else
                    if (x.IsSelf) colref.Expression = "self";
                else
                    if (!string.IsNullOrEmpty(x.Expression)) colref.Expression = x.Expression;
                else
                    colref.Expression = "self." + exp;
                colref.ReferedNesting = n1;

                // Here the template is simply the owner's last column in list order, whatever its
                // YPos or kind, unlike AddColumnToThisSpan.
                if (ownerofnewcolumn is Span && (ownerofnewcolumn as Span).OwnedColumns.Count > 0)
                    InitiateColumnfromTemplate((ownerofnewcolumn as Span).OwnedColumns[(ownerofnewcolumn as Span).OwnedColumns.Count - 1], colref);
                if (ownerofnewcolumn is Nesting && (ownerofnewcolumn as Nesting).OwnedColumns.Count > 0)
                    InitiateColumnfromTemplate((ownerofnewcolumn as Nesting).OwnedColumns[(ownerofnewcolumn as Nesting).OwnedColumns.Count - 1], colref);


                // Multi-valued links, or calls without an association end, get a three-row grid;
                // single links keep the template's row span.
                if (ae == null || !MultiplicityImpl.GetMultiplicity(ae.OtherEnd.Multiplicity).IsSingle)
                    colref.RowSpan = 3;

                if (ownerofnewcolumn is Span) (ownerofnewcolumn as Span).OwnedColumns.Add(colref);
                if (ownerofnewcolumn is Nesting) (ownerofnewcolumn as Nesting).OwnedColumns.Add(colref);
                // The name is chosen after the column has been added to its owner, using
                // LinkPrefix as the base.
                colref.Name = colref.GetUniqueColumnName(ownerofnewcolumn, LinkPrefix);
                // The passed container overwrites whatever the template copied, even when pc is
                // null.
                colref.PlacingContainer = pc;
            }

            return ret;
        }

        /// <summary>
        /// Places c directly below the template with the same width settings. RowSpan 0 counts as
        /// 1. For example, a template at y 2 with RowSpan 3 puts c at y 5. RowSpan is not copied,
        /// and the placing container is copied only when c has none.
        /// </summary>
        public static void InitiateColumnfromTemplate(Column template, Column c)
        {
            c.XPos = template.XPos;
            c.YPos = template.YPos + Math.Max(template.RowSpan, 1);
            c.ColSpan = template.ColSpan;
            c.ColSpanWhenInGrid = template.ColSpanWhenInGrid;
            c.PresentationStringColSpan = template.PresentationStringColSpan;
            if (c.PlacingContainer == null) c.PlacingContainer = template.PlacingContainer;
        }

        public static void AddColumnToThisSpan(Span span, Column c, PlacingContainer targetpc)
        {
            // Setting the target container first means the template cannot overwrite it unless
            // targetpc is null.
            c.PlacingContainer = targetpc;
            if (span.OwnedColumns.Count > 0)
            {


                Column templ = null;
                // The template is the non-nesting column with the greatest YPos, taken from the
                // target container when one is given and otherwise from the span. On equal YPos,
                // OrderBy is stable, so the later one in the list wins. An empty span skips this
                // step even when the container has columns, and c keeps its default position.
                if (targetpc != null)
                    templ = targetpc.Columns.Where(cc => cc.ReferedNesting == null).OrderBy(cc2 => cc2.YPos).LastOrDefault();
                else
                    templ = span.OwnedColumns.Where(cc => cc.ReferedNesting == null).OrderBy(cc2 => cc2.YPos).LastOrDefault();

                if (templ != null) InitiateColumnfromTemplate(templ, c);
            }
            // The column is added only after positioning, so it cannot be chosen as its own
            // template.
            span.OwnedColumns.Add(c);
        }

        /// <summary>
        /// Same placement rules as AddColumnToThisSpan, applied to a nesting's columns.
        /// </summary>
        public static void AddColumnToThisNesting(Nesting nesting, Column c, PlacingContainer targetpc)
        {
            c.PlacingContainer = targetpc;
            if (nesting.OwnedColumns.Count > 0)
            {
                Column templ = null;
                if (targetpc != null)
                    templ = targetpc.Columns.Where(cc => cc.ReferedNesting == null).OrderBy(cc2 => cc2.YPos).LastOrDefault();
                else
                    templ = nesting.OwnedColumns.Where(cc => cc.ReferedNesting == null).OrderBy(cc2 => cc2.YPos).LastOrDefault();

                if (templ != null) InitiateColumnfromTemplate(templ, c);
            }
            nesting.OwnedColumns.Add(c);
            // After adding, a non-action column shown as a grid cell is made read-only with the
            // expression "true".
            if (c.IsColumnRenderedAsGridCell() && ((!c.IsAction))) c.ExpressionForReadOnly = "true";
        }

        /// <summary>
        /// Creates an action column placed by the usual template rule, with presentation
        /// "&lt;ActionName&gt;" and a name built from the prefix ActionColumn. Callers usually
        /// overwrite both.
        /// </summary>
        public static Column CreateActionColumn(object owneruntyped, PlacingContainer pc)
        {
            var ca = new Column(Singleton.GetCurrentEcoSpace());
            ca.IsAction = true;
            if (owneruntyped is Span)
            {
                AddColumnToThisSpan(owneruntyped as Span, ca, pc);
            }
            else
                if (owneruntyped is Nesting)
            {
                AddColumnToThisNesting(owneruntyped as Nesting, ca, pc);
            }


            ca.PresentationString = "<ActionName>";
            ca.Name = ca.GetUniqueColumnName(owneruntyped, "ActionColumn");
            return ca;
        }
        #endregion

        #region comboboox


        /// <summary>
        /// Builds a combo bound to a new span variable, an Add button that links the picked object,
        /// a Remove button and, below them, a grid of the linked objects.
        /// </summary>
        public static void GridAndComboWithAddRemoveButtons(ArgumentsToAddSomethingNestingLike x)
        {
            var thelink = x.AEThatGotTheCall;

            Span thespan = null;

            object owneruntyped = null;

            // The owner comes from OwnerOfNewColumn, not from the called object, before being
            // resolved.
            object x2 = x.OwnerOfNewColumn.AsObject;

            // resolve
            PlacingContainer pc;
            ResolveRealOwnerAndPlacingContainer(ref x2, out pc);

            if (x2 is Span)
            {
                thespan = x2 as Span;
                owneruntyped = thespan;
            }
            else if (x2 is Nesting)
            {
                thespan = (x2 as Nesting).Span;
                owneruntyped = x2;
            }

            if (thespan != null)
            {
                var combo = AddColumnsForComboBox(x, x.AEThatGotTheCall, thespan, owneruntyped, x.Expression, pc, null);

                // The variable is named "v" plus the combo's name, for example vProduct for a
                // combo named Product. Its type is the target class's runtime name.
                var varname = "v" + combo.Name;

                thespan.SpanVariables.Add(
                 new SpanVariable(Singleton.GetCurrentEcoSpace())
                 {
                     Name = varname,
                     TypeName = x.TargetTypeForAssociation.RuntimeName
                 });

                // The combo is renamed from the variable's name, and its expression is bound to
                // the variable, so picking a value fills vProduct.
                combo.Name = combo.GetUniqueColumnName(thespan, varname);
                combo.PresentationString = "Pick " + x.TargetTypeForAssociation.RuntimeName;
                combo.Expression = varname;
                // The pick list leaves out objects that are already linked, for example
                // "Product.allInstances->difference(self.Products)", or the difference with
                // x.Expression when one is given.
                if (string.IsNullOrEmpty(x.Expression)) combo.ColumnForPickList.Expression =
                        x.TargetTypeForAssociation.RuntimeName + ".allInstances->difference(self." + x.LinkRoleName + ")";
                else
                    combo.ColumnForPickList.Expression =
                        x.TargetTypeForAssociation.RuntimeName + ".allInstances->difference(" + x.Expression + ")";

                // The combo is at most three columns wide, so the buttons fit after it.
                if (combo.ColSpan > 3) // MagicNumber! :)
                    combo.ColSpan = 3;
                var newx = combo.XPos + combo.ColSpan;

                // add
                var coladd = CreateActionColumn(
                    owneruntyped,
                    pc);
                // Add links the picked object, for example "self.Products.add(vProduct)", and is
                // read-only while "vProduct.isNull".
                coladd.Name = coladd.GetUniqueColumnName(owneruntyped, x.LinkRoleName + "_Add");
                coladd.PresentationString = "<Name>";
                coladd.XPos = newx;
                coladd.YPos = combo.YPos;
                if (string.IsNullOrEmpty(x.Expression)) coladd.Expression =
                    "self." + x.LinkRoleName + ".add(" + varname + ")";
                else coladd.Expression = x.Expression + ".add(" + varname + ")";
                coladd.ExpressionForReadOnly = varname + ".isNull";

                // delete
                var coldel = CreateActionColumn(
                    owneruntyped,
                    pc);
                coldel.Name = coldel.GetUniqueColumnName(owneruntyped, x.LinkRoleName + "_Remove");
                coldel.PresentationString = "<Name>";
                // Remove sits right after Add on the combo's row.
                coldel.XPos = coladd.XPos + coladd.ColSpan;
                coldel.YPos = combo.YPos;

                var newc = AddNestingAndColumn(x, x.AEThatGotTheCall, thespan, owneruntyped, pc);
                newc.YPos = combo.YPos + 1;
                // The grid goes one row below the combo and two columns left, but not below 0. Its
                // width covers the label, combo and both buttons. For example, a combo at x 2 with
                // label span 2, span 2 and buttons of span 1 each gives x 0 and span 6.
                newc.XPos = Math.Max(combo.XPos - 2, 0);
                newc.ColSpan = combo.PresentationStringColSpan + combo.ColSpan + coladd.ColSpan + coldel.ColSpan;
                newc.PresentationString = "";

                // Remove unlinks the object held in vCurrent_ plus the grid nesting's name, and is
                // read-only while that is null.
                var ref1 = "vCurrent_" + newc.ReferedNesting.Name;
                if (string.IsNullOrEmpty(x.Expression)) coldel.Expression =
                    "self." + x.LinkRoleName + ".remove(" + ref1 + ")";
                else coldel.Expression = x.Expression + ".remove(" + ref1 + ")";
                coldel.ExpressionForReadOnly = ref1 + ".isNull";

            }
        }


        public static Column AddColumnsForComboBox(ArgumentsToAddSomethingNestingLike x, AssociationEnd ae, Span sp, object ownerofnewcolumn, string overridingexpression, PlacingContainer pc, IExternalVariable v)
        //-------- make  a combobox than you may pick a reference from. presupposes that no 'with' has taken place!					
        {
            // The class and base name come from the first case that applies: association end,
            // variable on x, variable v, association-class link. If none applies, the class stays
            // null and the name is empty.
            Column ret = null;
            if (sp != null)
            {
                Class cls = null;
                string trname = "";
                if (ae != null)
                {
                    cls = ae.OtherEnd.Participant;
                    trname = ae.OtherEnd.RuntimeName;
                }
                else if (x != null && x.VariableThatGotTheCall != null)
                {
                    cls = x.TargetTypeForAssociation;
                    trname = x.LinkRoleName;
                    // In the variable case, the given overriding expression is replaced by
                    // LinkRoleName.
                    overridingexpression = x.LinkRoleName;
                }
                else if (v != null)
                {
                    cls = ModlrLogic.FindClassFromName(Singleton.GetCurrentEcoSpace(), v.StaticUmlType.Name);
                    trname = v.Name;
                    overridingexpression = v.Name;
                }
                else if (x != null && x.LinkToAssociationClass)
                {
                    cls = x.TargetTypeForAssociation;
                    trname = x.LinkRoleName;
                }

                var n1 = new Nesting(Singleton.GetCurrentEcoSpace());
                n1.Class = cls;
                n1.Span = sp;
                // The pick-list nesting is named from the base name plus PickList.
                n1.Name = n1.GetUniqueNestingName(sp, trname + "PickList");

                // the presentation as string-column on the class								
                var pres = new Column(Singleton.GetCurrentEcoSpace());
                pres.Name = "Presentation";
                pres.Expression = "self.asString";
                // The Presentation column is attached by setting its owning nesting rather than by
                // adding it to OwnedColumns.
                pres.OwningNesting = n1;

                if (ownerofnewcolumn != null)
                {
                    var treffcol = new Column(Singleton.GetCurrentEcoSpace());
                    // The reference column is named before it is added to the owner.
                    treffcol.Name = treffcol.GetUniqueColumnName(ownerofnewcolumn, trname);
                    if (string.IsNullOrEmpty(overridingexpression))
                        treffcol.Expression = "self." + trname;
                    else
                        treffcol.Expression = overridingexpression;
                    treffcol.ReferedNesting = n1;
                    // These fixed values only hold when the owner has no non-nesting column.
                    // Otherwise AddColumnToThisSpan or AddColumnToThisNesting overwrites XPos,
                    // ColSpan and PresentationStringColSpan from the template.
                    treffcol.XPos = 2;
                    treffcol.ColSpan = 2;
                    treffcol.PresentationStringColSpan = 2;

                    // return this value. It may be used in the imoplementing method (calling this method) to implement methods such as "Create" etc
                    ret = treffcol;

                    if (ownerofnewcolumn is Span)
                        AddColumnToThisSpan(ownerofnewcolumn as Span, ret, pc);
                    else if (ownerofnewcolumn is Nesting)
                        AddColumnToThisNesting(ownerofnewcolumn as Nesting, ret, pc);


                    // now lets add the collection too..
                    var collcol = new Column(Singleton.GetCurrentEcoSpace());
                    collcol.Name = collcol.GetUniqueColumnName(ownerofnewcolumn, trname + "PickList");
                    // The collection lists all instances of the class, so cls must be non-null
                    // here.
                    collcol.Expression = cls.RuntimeName + ".allInstances";

                    collcol.ReferedNesting = n1;

                    // The collection column is added directly, without template placement, so it
                    // keeps its default position.
                    if (ownerofnewcolumn is Span)
                        (ownerofnewcolumn as Span).OwnedColumns.Add(collcol);
                    if (ownerofnewcolumn is Nesting)
                        (ownerofnewcolumn as Nesting).OwnedColumns.Add(collcol);


                    // Linking the pick list to the reference column is what makes it a combo.
                    // HideThenNull sets how its null row is shown.
                    treffcol.ColumnForPickList = collcol;
                    treffcol.NullRowMode = SpanColNullRowModeEnum.HideThenNull;
                    // Both columns are also added to the container's column list. treffcol has
                    // already had its PlacingContainer set to pc during placement.
                    if (pc != null)
                    {
                        pc.Columns.Add(treffcol);
                        pc.Columns.Add(collcol);
                    }
                }

            }
            return ret;
        }

        #endregion




        //---------- resolves the real owner and also the placing entity

        public static void ResolveRealOwnerAndPlacingContainer(ref object owner, out PlacingContainer pc)
        {
            // A Column resolves to its owning nesting, or its Span when it has none, together with
            // the column's container. A PlacingContainer resolves to its owning SpanNestingBase
            // and to itself. A SpanNestingBase keeps itself and gives its own container. Anything
            // else stays unchanged with pc null.
            pc = null;
            if (owner is Column)
            {
                var c = owner as Column;
                pc = c.PlacingContainer;
                owner = c.OwningNesting;
                if (owner == null)
                    owner = c.Span;
            }
            else
                if (owner is PlacingContainer)
            {
                pc = owner as PlacingContainer;
                owner = pc.GetOwningSpanNestingBase();
            }
            else
                    if (owner is SpanNestingBase)
            {
                pc = (owner as SpanNestingBase).PlacingContainer;
                owner = owner as SpanNestingBase;
            }

        }

        /// <summary>
        /// Adds a column to some owning span or Nesting.
        /// </summary>
        /// <param name="owner"></param>
        /// <returns></returns>
        public static Column AddColumn(object owner, PlacingContainer pc)
        {
            // The column is placed by the template rule and then named from the prefix NewColumn.
            // If the owner is neither a Span nor a Nesting, it is returned without being attached.
            var colwording = new Column(Singleton.GetCurrentEcoSpace());
            if (owner is Span)
            {
                var sp = owner as Span;
                AddColumnToThisSpan(sp, colwording, pc);
            }
            else
                if (owner is Nesting)
            {
                var pn = owner as Nesting;
                AddColumnToThisNesting(pn, colwording, pc);
            }

            colwording.Name = colwording.GetUniqueColumnName(owner, "NewColumn");
            return colwording;
        }


        /// <summary>
        /// Adds the two columns used for publising report ('TemplateUrl' and 'ReportFileName')
        /// </summary>
        /// <param name="untyped">can handle if called on a Span,Column or PlacingContainer</param>
        public static void AddReportColumns(object untyped)
        {
            //adds the columns for reportgeneration
            Span sp = null;
            // A Column gives its Span. A PlacingContainer only counts when its owning base is a
            // Span, so one inside a nesting adds nothing.
            if (untyped is Span)
                sp = untyped as Span;
            else
                if (untyped is Column)
                {
                    sp = (untyped as Column).Span;
                }
                else
                    if (untyped is PlacingContainer)
                {
                    // get span or nesting
                    sp = (untyped as PlacingContainer).GetOwningSpanNestingBase() as Span;
                }

            if (sp != null)
            {

                // Both columns use the span's own columns as template, with no container.
                // TemplateUrl lands below the lowest existing column, and ReportFileName then
                // lands below TemplateUrl, even on an empty span.
                var colurl = new Column(Singleton.GetCurrentEcoSpace());
                colurl.Name = "TemplateUrl";
                AddColumnToThisSpan(sp, colurl, null);

                var filename = new Column(Singleton.GetCurrentEcoSpace());
                filename.Name = "ReportFileName";
                AddColumnToThisSpan(sp, filename, null);
            }
        }










        public static void AddComboOnSingleLink(IObject
            orginalCaller,
            AssociationEnd ae,
            object ownerofnewcolumntemp,
            string overridingexpression,
            IExternalVariable v)
        {
            // The original caller is resolved only to get the placing container.
            var originalCaller = orginalCaller.AsObject;

            // resolve
            PlacingContainer pc;
            ResolveRealOwnerAndPlacingContainer(ref originalCaller, out pc);

            Span sp = null;
            object ownerofnewcolumn = null;
            // A column passed as the owner is replaced by its SpanNestingBase before the Span or
            // Nesting check.
            if (ownerofnewcolumntemp is Column)
                ownerofnewcolumntemp = (ownerofnewcolumntemp as Column).SpanNestingBase;
            if (ownerofnewcolumntemp is Span)
            {
                sp = ownerofnewcolumntemp as Span;
                ownerofnewcolumn = sp;
            }
            else
                if (ownerofnewcolumntemp is Nesting)
            {
                sp = (ownerofnewcolumntemp as Nesting).Span;
                ownerofnewcolumn = ownerofnewcolumntemp;
            }

            // x is passed as null, so the association end decides the picked class, or else the
            // variable v. With neither, the combo gets no class.
            AddColumnsForComboBox(null, ae, sp, ownerofnewcolumn, overridingexpression, pc, v);

        }
    }

}
