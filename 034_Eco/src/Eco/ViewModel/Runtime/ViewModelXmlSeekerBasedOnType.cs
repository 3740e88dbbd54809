/*
 * Generates the XML definition of a seeker view model for a model class and injects it into the
 * running application. The name-returning method takes the persistent attributes and single-valued
 * associations of the class, sorts them by header and passes them to GetSeekerForListOfColumns.
 * That method writes a Span holding a result-grid nesting, a criteria nesting, input fields,
 * action buttons, layout containers and span variables. FigureOutSearchFields runs first inside it
 * and fills parallel lists of input variables, type names and captions, plus a dictionary of
 * display postfixes, and it also sets SearchWithBiggerSmaller on range columns; all of these are
 * read by the later steps. CheckType maps a member's type to a span variable type name and decides
 * whether the member can be searched.
 */
namespace Eco.ViewModel.Runtime
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Text;
    using System.Xml.Linq;

    using Eco.Handles;
    using Eco.ObjectRepresentation;
    using Eco.Services;
    using Eco.Support;
    using Eco.UmlRt;
    using Eco.UmlRt.Impl;

    /// <summary>
    /// Simple way to get a seeker for a type
    /// </summary>
    public class ViewModelXmlSeekerBasedOnType
    {
        #region Public Methods
        /// <summary>
        /// Returns the generated ViewModel (XML or valid Name).
        /// </summary>
        /// <param name="es">The es.</param>
        /// <param name="iclass">The iclass.</param>
        /// <param name="vmname">The name for the ViewModel</param>
        public string GetAutoFormSeekerForTypeReturnName(DefaultEcoSpace es, IClass iclass, string vmname)
        {
            // Passing -1 turns the member limit off, because the overload only checks the limit
            // when maxMembersToSearch is greater than -1.
            return this.GetAutoFormSeekerForTypeReturnName(es, iclass, vmname, -1);
        }

        /// <summary>   Returns the generated ViewModel (XML or valid Name). </summary>
        /// <param name="es">               The es. </param>
        /// <param name="iclass">           The iclass. </param>
        /// <param name="vmname">           The name for the ViewModel. </param>
        /// <param name="maxMembersToSearch">   Maximum Members to Search. </param>
        /// <returns>   A string. </returns>
        public string GetAutoFormSeekerForTypeReturnName(DefaultEcoSpace es, IClass iclass, string vmname, int maxMembersToSearch)
        {
            // A null or empty name falls back to the class name plus "Seeker", so a class named
            // Person yields the view model name "PersonSeeker".
            if (string.IsNullOrEmpty(vmname))
            {
                vmname = iclass.Name + "Seeker";
            }
            // The same string becomes the id attribute of the root Span element.
            string theidforvm = vmname;
            var listWithNamedProperties = new List<GeneratedSeekerColumn>();
            // Counts only the members that actually produced a column; skipped members and
            // multi-valued associations leave it unchanged.
            int count = 0;

            // AllStructuralFeatures yields both attributes and association ends, so both kinds are
            // handled in the branches below.
            foreach (IStructuralFeature memberf in iclass.AllStructuralFeatures)
            {
                // Derived, delayed-fetch and non-persistent members get no column at all. They are
                // skipped before the limit check, so they never use up the member limit.
                if (memberf.IsDerived || memberf.IsDelayedFetch || !memberf.Persistent)
                {
                    continue;
                }

                // The limit is compared before a member is added and the loop stops completely
                // once it is passed. For example, with a limit of 2, members are added while count
                // is 0, 1 and 2, so the seeker gets up to three columns.
                if (maxMembersToSearch > -1)
                {
                    if (count > maxMembersToSearch)
                    {
                        break;
                    }
                }

                // Attribute columns are marked IsAttribute, and only such columns later become
                // search criteria in FigureOutSearchFields.
                if (memberf is IAttribute)
                {
                    // The header, the expression and the searched attribute are all the plain
                    // member name, and the leading expression is left empty.
                    listWithNamedProperties.Add(
                        new GeneratedSeekerColumn() { Header = memberf.Name, Expression = memberf.Name, AttributeToSearch = memberf.Name, IsAttribute = true, ExpressionLeadingUpToExpression = string.Empty });
                    count++;
                }
                else
                {
                    // An association end is shown through its string form, but IsAttribute is
                    // false, so it appears only in the result grid and gets no search input.
                    if (memberf is IAssociationEnd)
                    {
                        // Only association ends with single multiplicity are listed; a collection
                        // of linked objects cannot be shown through ".asstring".
                        if (memberf.Multiplicity.IsSingle)
                        {
                            listWithNamedProperties.Add(
                                new GeneratedSeekerColumn()
                                     {
                                         Header = memberf.Name,
                                         Expression = memberf.Name + ".asstring",
                                         AttributeToSearch = memberf.Name,
                                         IsAttribute = false,
                                         ExpressionLeadingUpToExpression = string.Empty
                                     });
                            // Counts the association column toward the member limit in the same
                            // way as an attribute column.
                            count++;
                        }
                        else
                        {
                            // Ignore multi-valued associations
                        }
                    }
                }
            }

            // The query is deferred, so each enumeration in GetSeekerForListOfColumns sorts
            // listWithNamedProperties again by Header. Both passes there see the columns in the
            // same header order.
            var gscListOrderedByHeader = from x in listWithNamedProperties orderby x.Header select x;

            // Passes true for allowAddRemove, so this path always includes the CreateNew and
            // DeleteSelected actions.
            StringBuilder sb = this.GetSeekerForListOfColumns(es, vmname, iclass, theidforvm, gscListOrderedByHeader, true);

            // XDocument.Parse throws an XmlException if the generated text is not well-formed XML,
            // so nothing is injected in that case.
            XDocument xd = XDocument.Parse(sb.ToString());
            var vm = new ViewModelRTCreator(xd);
            // The definition is stored under vmname together with the runtime type of the eco
            // space, and vmname is returned so the caller can look the view model up by that name.
            ViewModelDefinitionsInApplication.InjectViewModelWithName(vmname, vm, es.GetType());
            return vmname;
        }

        /// <summary>
        /// Gets the Seeker for list of columns.
        /// </summary>
        public StringBuilder GetSeekerForListOfColumns(IEcoServiceProvider sp, string vmname, IClass iclass, string theidforvm, IEnumerable<GeneratedSeekerColumn> gsclist)
        {
            // Without the flag, the generated seeker offers only the Search action and no create
            // or delete buttons.
            return GetSeekerForListOfColumns(sp, vmname, iclass, theidforvm, gsclist, false);
        }

        /// <summary>
        /// Gets the Seeker for list of columns.
        /// </summary>
        public StringBuilder GetSeekerForListOfColumns(IEcoServiceProvider sp, string vmname, IClass iclass, string theidforvm, IEnumerable<GeneratedSeekerColumn> gsclist, bool allowAddRemove)
        {
            // Starts the root Span, its class reference and the outer Nesting list, followed by
            // the SearchResult nesting for the grid rows. The %THEGRIDCOLUMNS% placeholder is
            // replaced with the display columns once they are built further down. The outer
            // Nesting element stays open until the criteria nesting has been appended.
            var sb = new StringBuilder(
                "<?xml version='1.0' encoding='utf-8'?>\r\n<Span Name='" + vmname + "' ColCount='12' ColWidth='50' ExpressionActAsForActions='' ExpressionForAccess='' RowCount='10' RowHeight='20' TabOrder='DisplayOrderYBeforeX' id='" + theidforvm + "'>\r\n"
                + "  <Class>\r\n"
                + "    <Class Name='" + iclass.Name + "' idref='whatever1' />\r\n"
                + "  </Class>\r\n"
                + "  <Nesting>\r\n"
                + "    <Nesting Name='SearchResult' ExpressionActAsForActions='' id='49c755ae-83aa-414a-b098-739159d7575c'>\r\n"
                + "      <Class>\r\n"
                + "        <Class Name='" + iclass.Name + "' idref='whatever1' />\r\n"
                + "      </Class>\r\n"
                + "      <OwnedColumns>\r\n"
                + "      %THEGRIDCOLUMNS%\r\n"
                + "      </OwnedColumns>\r\n"
                + "      <ReferedByColumn>\r\n"
                + "        <Column Name='Results' idref='68a3745f-195d-42e1-b60d-3c26ae0486db' />\r\n"
                + "      </ReferedByColumn>\r\n"
                + "      <TaggedValue>\r\n"
                + "        <TaggedValue Tag='MultiSelect' Value='true' />\r\n"
                + "        <TaggedValue Tag='MVCAutoForm' Value='true' />\r\n"
                + "        <TaggedValue Tag='IsSeekerResultGrid' Value='true' />\r\n"
                + "      </TaggedValue>\r\n"
                + "    </Nesting>\r\n");

            // Opens a second nesting flagged UsedForSeekerColumns; its OwnedColumns receive the
            // criterion columns produced by FigureOutSearchFields.
            sb.AppendLine(
                "<Nesting Name='SearchExpression2' ExpressionActAsForActions='' UsedForSeekerColumns='True' id='849aeac4-8f0d-4c00-8597-0d432a531bd6'>\r\n"
                + "<Class>\r\n"
                + "<Class Name='" + iclass.Name + "' idref='whatever1' />\r\n"
                + "</Class>\r\n"
                + "<OwnedColumns>\r\n");
            // These three lists are parallel: index i in each describes one input variable, namely
            // its name, its type name and its caption.
            var searchFields = new List<string>();
            var searchFieldsType = new List<string>();
            var searchFieldsColName = new List<string>();
            // Holds the text appended to a column's display expression, keyed by the column
            // object.
            var postfixOnColumnExpression = new Dictionary<GeneratedSeekerColumn, string>();
            // Must run before the display loop and before the input fields are written, because it
            // fills the lists and the postfix dictionary and sets SearchWithBiggerSmaller on range
            // columns.
            StringBuilder newAddedColumns = FigureOutSearchFields(sp, iclass, searchFields, searchFieldsType, searchFieldsColName, postfixOnColumnExpression, gsclist);
            sb.Append(newAddedColumns);
            // Closes OwnedColumns, the criteria nesting and the outer Nesting list opened in the
            // header text.
            sb.AppendLine("</OwnedColumns>\r\n</Nesting>\r\n\r\n\r\n</Nesting>\r\n\r\n\r\n");

            // c numbers the display columns, giving names col0, col1 and so on and ids colid0,
            // colid1 and so on.
            int c = 0;
            string dispcols = string.Empty;

            // Second enumeration of gsclist. Each column shows "self." plus its expression plus
            // any postfix, so a string-collection attribute Tags becomes self.Tags->ascommalist
            // and an association Owner becomes self.Owner.asstring.
            foreach (var gsc in gsclist)
            {
                string postfix = string.Empty;
                // Columns that got no postfix, such as plain strings or numbers, keep their bare
                // expression.
                if (postfixOnColumnExpression.ContainsKey(gsc))
                {
                    postfix = postfixOnColumnExpression[gsc];
                }
                string dispcol = "<Column Name='col" + c.ToString()
                                 + @"' ActionPeriodicityMillisec='-1' ColSpan='1' ColSpanWhenInGrid='2' Expression='self."
                                 + gsc.Expression + postfix
                                 + @"' ExpressionForReadOnly='true'  PresentationString='" + gsc.Header
                                 + @"' PresentationStringColSpan='1' RowSpan='1' StyleRef='' XPos='1' YPos='0' id='colid"
                                 + c.ToString()
                                 + @"' ExpressionForVisible='' IsAction='false' IsStatic='False' NullRowMode='None' "
                                 + "NullRowRepresentation=''/>\r\n";
                dispcols += dispcol;
                c++;
            }

            // add display cols to sb
            sb = sb.Replace("%THEGRIDCOLUMNS%", dispcols);

            // Each input field takes ColSpan 3 at XPos i*4+1, which is four grid columns per
            // field, plus two extra; the results grid spans at least 13. For example, three fields
            // give 3*4+2 = 14, while two fields give 10, which is raised to 13.
            var coltouse = (searchFields.Count * 4) + 2;
            if (coltouse < 13)
            {
                coltouse = 13;
            }

            // Opens the Span-level column list, which holds the input fields, the action buttons
            // and the results grid.
            sb.AppendLine("  <OwnedColumns>\r\n");
            for (int i = 0; i < searchFields.Count; i++)
            {
                // Each input column is bound directly to the span variable named searchFields[i]
                // and allows null values. It is placed in the FIELDS container, with PCIndex i
                // keeping the inputs in list order.
                sb.AppendLine(
                    @"    <Column Name='searchCol" + i.ToString()
                    + @"' ActionPeriodicityMillisec='-1' ColSpan='3' ColSpanWhenInGrid='1' Expression='" + searchFields[i]
                    + @"' ExpressionForReadOnly='' ExpressionForVisible='' IsAction='False' IsStatic='False' NullRowMode='None' NullRowRepresentation='' PresentationString='" + searchFieldsColName[i] + @"' PresentationStringColSpan='1' RowSpan='1' StyleRef='' PCMarginRight='8' PCMinSize='100' XPos='" + (i * 4 + 1).ToString()
                    + @"' YPos='1' id='Whatever" + i.ToString() + @"' PCIndex='" + i.ToString() + "'>\r\n");
                sb.AppendLine(@"      <TaggedValue>");
                sb.AppendLine(@"        <TaggedValue Tag='Eco.AllowNULL' Value='true' />");
                sb.AppendLine(@"      </TaggedValue>");
                sb.AppendLine(@"      <PlacingContainer><PlacingContainer idref='FIELDS'/></PlacingContainer>");
                sb.AppendLine(@"    </Column>");
            }

            // The Search action carries MaxFetch as a tagged value. The value is read while the
            // text is built, so changing MaxFetch later does not affect XML that was already
            // generated.
            sb.AppendLine("    <Column Name='Search' ActionPeriodicityMillisec='-1' ColSpan='1' ColSpanWhenInGrid='1' Expression='selfVM.Search' ExpressionForReadOnly='' ExpressionForVisible='' IsAction='True' IsStatic='False' NullRowMode='None' NullRowRepresentation='' PresentationString='&lt;Name&gt;' PresentationStringColSpan='1' RowSpan='1' StyleRef='' XPos='0' YPos='0' id='57217364-d403-445e-a1a7-b0525f2154ccSearch' >\r\n"
                + "      <TaggedValue>        <TaggedValue Tag='MaxFetch' Value='" + this.MaxFetch.ToString() + "' />      </TaggedValue>      <PlacingContainer><PlacingContainer idref='BUTTONS'/></PlacingContainer>    </Column>");
            // CreateNew adds a newly created instance of the class to vSeekerResult.
            // DeleteSelected deletes every selected result row and is read-only while the
            // selection is empty.
            if (allowAddRemove)
            {
                sb.AppendLine("    <Column Name='CreateNew' ActionPeriodicityMillisec='-1' ColSpan='1' ColSpanWhenInGrid='1' Expression='vSeekerResult.Add(" + iclass.Name + ".Create)' ExpressionForReadOnly='' ExpressionForVisible='' IsAction='True' IsStatic='False' NullRowMode='None' NullRowRepresentation='' PresentationString='&lt;Name&gt;' PresentationStringColSpan='1' RowSpan='1' StyleRef='' XPos='1' YPos='0' id='57217364-d403-445e-a1a7-b0525f2154ccCreate'>\r\n"
                    + "      <PlacingContainer><PlacingContainer idref='BUTTONS'/></PlacingContainer>\r\n"
                    + "    </Column>    <Column Name='DeleteSelected' ActionPeriodicityMillisec='-1' ColSpan='1' ColSpanWhenInGrid='1' Expression='vSelected_SearchResult->collect(x|x.Delete)' ExpressionForReadOnly='vSelected_SearchResult->isempty' ExpressionForVisible='' IsAction='True' IsStatic='False' NullRowMode='None' NullRowRepresentation='' PresentationString='&lt;Name&gt;' PresentationStringColSpan='1' RowSpan='1' StyleRef='' XPos='2' YPos='0' id='57217364-d403-445e-a1a7-b0525f2154ccDelete' >\r\n"
                    + "      <PlacingContainer><PlacingContainer idref='BUTTONS'/></PlacingContainer>\r\n"
                    + "    </Column>");
            }

            // The Results column shows vSeekerResult through the SearchResult nesting and uses the
            // same id that nesting names in ReferedByColumn. It is followed by the container tree
            // whose ids, BUTTONS, FIELDS and GRID, are the targets of every PlacingContainer idref
            // written above. The text ends by opening SpanVariables.
            sb.AppendLine("    <Column Name='Results' ActionPeriodicityMillisec='-1' ColSpan='" + coltouse.ToString()
                          + "' ColSpanWhenInGrid='1' Expression='vSeekerResult' ExpressionForReadOnly='' ExpressionForVisible='' IsAction='False' IsStatic='False' NullRowMode='None' NullRowRepresentation='' PresentationString='&lt;Name&gt;' PresentationStringColSpan='1' RowSpan='10' StyleRef='' XPos='0' YPos='2' PCGrow='2' id='68a3745f-195d-42e1-b60d-3c26ae0486db'>\r\n"
                          + "      <ReferedNesting>\r\n"
                          + "        <Nesting Name='SearchResult' idref='49c755ae-83aa-414a-b098-739159d7575c' />\r\n"
                          + "      </ReferedNesting>\r\n"
                          + "      <PlacingContainer><PlacingContainer idref='GRID'/></PlacingContainer>\r\n"
                          + "    </Column>\r\n"
                          + "  </OwnedColumns>\r\n"
                          + "<PlacingContainer>\r\n"
                          + "    <PlacingContainer Name='' AlignContent='Start' AlignItem='NotSet' CanScroll='False' HideInDesign='False' HideOverflow='True' JustifyContent='Start' Reverse='False' SelfAlign='NotSet' StyleExpression='' Type='Column' VisibleExpression='' Wrap='False' id='b3e17436-563a-4207-912a-8a5d654ea25a'>\r\n"
                          + "      <ChildContainers>\r\n"
                          + "        <PlacingContainer Name='' AlignContent='Start' AlignItem='NotSet' CanScroll='False' HideInDesign='False' HideOverflow='False' JustifyContent='Start' Reverse='False' SelfAlign='NotSet' StyleExpression='' Type='Row' VisibleExpression='' Wrap='False' id='BUTTONS' />\r\n"
                          + "        <PlacingContainer Name='' AlignContent='Start' AlignItem='NotSet' CanScroll='False' HideInDesign='False' HideOverflow='False' JustifyContent='Start' Reverse='False' SelfAlign='NotSet' StyleExpression='' Type='Row' VisibleExpression='' Wrap='True' id='FIELDS' />\r\n"
                          + "        <PlacingContainer Name='' AlignContent='Start' AlignItem='NotSet' CanScroll='False' Grow='2' HideInDesign='False' HideOverflow='False' JustifyContent='Start' Reverse='False' SelfAlign='NotSet' StyleExpression='' Type='Column' VisibleExpression='' Wrap='False' id='GRID' />\r\n"
                          + "      </ChildContainers>\r\n"
                          + "    </PlacingContainer>\r\n"
                          + "  </PlacingContainer>\r\n"
                          + "  <SpanVariables>\r\n");

            // Declares one span variable for each input field, in the same order as the input
            // columns that are bound to them.
            for (int i = 0; i < searchFields.Count; i++)
            {
                string vartypename = searchFieldsType[i];
                // Every type except String is written as nullable, so Int32 becomes Int32? and
                // DateTime becomes DateTime?. This matches the Nullable<T> simple types that
                // CheckType requests from the type system for value types.
                if (vartypename != "String")
                {
                    vartypename = vartypename + "?";
                }

                sb.AppendLine("    <SpanVariable Name='" + searchFields[i] + "' InitialValue='' TypeName='"
                    + vartypename + "' UserData='' />\r\n");
            }

            // Adds the fixed paging and result variables. vSeekerPageLength starts at MaxFetch,
            // and vSeekerResult is the class-typed collection that the Results grid and CreateNew
            // use.
            sb.AppendLine("    <SpanVariable Name='vSeekerPage' InitialValue='' TypeName='Integer' UserData='' />\r\n"
                + "    <SpanVariable Name='vSeekerPageCount' InitialValue='' TypeName='Integer' UserData='' />\r\n"
                + "    <SpanVariable Name='vSeekerPageLength' InitialValue='" + this.MaxFetch.ToString() + "' TypeName='Integer' UserData='' />\r\n"
                + "    <SpanVariable Name='vSeekerResultCount' InitialValue='' TypeName='Integer' UserData='' />\r\n"
                + "    <SpanVariable Name='vSeekerResult' InitialValue='' TypeName='Collection(" + iclass.Name + ")' UserData='' />\r\n"
                + "  </SpanVariables>\r\n"
                + "      <TaggedValue>\r\n"
                + "        <TaggedValue Tag='MVCAutoForm' Value='true' />\r\n"
                + "      </TaggedValue>\r\n"
                + "</Span>");

            return sb;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets the MaxFetch.
        /// </summary>
        public int MaxFetch { get; set; } = 200; 
        #endregion

        #region Methods

        /// <summary>
        /// Builds the criterion columns for the criteria nesting and fills the caller's lists and
        /// postfix dictionary. An attribute column gets criteria only when its OCL type is known
        /// and it resolves to one non-derived member that is persistent wherever persistence
        /// applies.
        /// </summary>
        private StringBuilder FigureOutSearchFields(IEcoServiceProvider sp, IClass iclass, List<string> searchFields, List<string> searchFieldsType, List<string> searchFieldsColName, Dictionary<GeneratedSeekerColumn, string> postfixOnColumnExpression, IEnumerable<GeneratedSeekerColumn> gsclist)
        {
            // The type system is only needed by CheckType, which asks it for nullable simple
            // types.
            IEcoTypeSystem typeSys = EcoServiceHelper.GetTypeSystemService(sp).TypeSystem;
            var newAddedColumns = new StringBuilder();
            // dino counts the attribute columns whose type could be resolved and names their input
            // variables: vSeekParam, vSeekParam1, vSeekParam2 and so on. It also advances for
            // resolved columns that produce no criteria, so after one such column the next input
            // is vSeekParam1.
            int dino = 0;
            foreach (var gsc in gsclist)
            {
                string usevname = "vSeekParam";
                if (dino > 0)
                {
                    usevname = usevname + dino.ToString();
                }

                // Association columns are skipped here and do not advance dino.
                if (gsc.IsAttribute)
                {
                    // expType is the OCL type of the column expression. The expanded form replaces
                    // derived members with their derivations, so the two texts differ whenever the
                    // expression passes through a derived member.
                    var expType = EcoServiceHelper.GetOclTypeService(sp).ExpressionType("self." + gsc.Expression, iclass, false);
                    var expDerivationExpanded = EcoServiceHelper.GetOclTypeService(sp).ExpandDerivationsInExpression("self." + gsc.Expression, iclass, false, null);
                    string searchFiengTypeName = "UnKnown";
                    if (expType != null)
                    {
                        // The comparison ignores case. If the text is unchanged, for example
                        // "self.Name" stays "self.Name", the expression is treated as a single
                        // member.
                        bool expressionIsOnlyOneMember = expDerivationExpanded.ToLower() == ("self." + gsc.Expression).ToLower();
                        if (expressionIsOnlyOneMember)
                        {
                            var usedFeature = EcoServiceHelper.GetOclTypeService(sp).ExpressionFeatureInfo("self." + gsc.Expression, iclass, false);
                            // A member that is itself derived cannot be searched as a single
                            // member.
                            if (usedFeature is IStructuralFeature && (usedFeature as IStructuralFeature).IsDerived)
                            {
                                expressionIsOnlyOneMember = false;
                            }

                            // A transient member is excluded only when the persistence service
                            // reports IsPersistent.
                            if (usedFeature is IStructuralFeature && !(usedFeature as IStructuralFeature).Persistent && EcoServiceHelper.GetPersistenceService(sp).IsPersistent)
                            {
                                expressionIsOnlyOneMember = false;
                            }
                        }

                        // Parallel lists: booleanExpression[k] selects matching instances, and
                        // vexpression[k] is the condition under which that criterion is shown.
                        List<string> booleanExpression = new List<string>();
                        List<string> vexpression = new List<string>();
                        if (expressionIsOnlyOneMember)
                        {
                            // ok for multi valued properties
                            if (expType.ClassifierType == ClassifierType.Collection)
                            {
                                if (expType is ICollectionType)
                                {
                                    // For a collection, the element type decides the kind of
                                    // search, and CheckType may clear the flag for Guid or byte[]
                                    // elements.
                                    Type theElementType = Eco.Support.TypeSupport.StripNullable((expType as ICollectionType).ElementType.ObjectType);
                                    searchFiengTypeName = CheckType(ref expressionIsOnlyOneMember, theElementType, typeSys);
                                    // Collection criteria use AttributeToSearch and
                                    // ExpressionLeadingUpToExpression instead of Expression, and
                                    // test the attribute on each element of the collection with
                                    // exists.
                                    string elementMemberName = gsc.AttributeToSearch;
                                    string eproperty = gsc.ExpressionLeadingUpToExpression;
                                    if (theElementType == typeof(string))
                                    {
                                        // A contains match: an input of ann becomes
                                        // sqllike('%'+vSeekParam+'%'), so the pattern is %ann%.
                                        // The criterion is shown only when the input is not null
                                        // or empty.
                                        booleanExpression.Add(iclass.Name + ".allinstances->select(x|x." + eproperty + "->exists(x|x." + elementMemberName + "->sqllike('%'+" + usevname + "+'%')))");
                                        vexpression.Add("not " + usevname + "->isnullorempty");
                                    }
                                    else
                                    {
                                        if (theElementType == typeof(bool))
                                        {
                                            // Two criteria, one for true and one for false, and
                                            // the input value decides which of them is shown.
                                            booleanExpression.Add(iclass.Name + ".allinstances->select(x|x." + eproperty + "->exists(x|x." + elementMemberName + "))");
                                            vexpression.Add(usevname + "->notnull and " + usevname);
                                            booleanExpression.Add(iclass.Name + ".allinstances->select(x|x." + eproperty + "->exists(x|not x." + elementMemberName + "))");
                                            vexpression.Add(usevname + "->notnull and (not " + usevname + ")");
                                        }
                                        else
                                        {
                                            if (theElementType == typeof(DateTime))
                                            {
                                                // Dates are searched as a range, so the column gets
                                                // two inputs, _Bigger and _Smaller. Each bound adds
                                                // its own strict comparison and is shown only once
                                                // that bound is set.
                                                gsc.SearchWithBiggerSmaller = true;
                                                // The comparison signs are written as &gt; and &lt;
                                                // because the expression is placed inside an XML
                                                // attribute.
                                                booleanExpression.Add(iclass.Name + ".allinstances->select(x|x." + eproperty + "->exists(x|x." + elementMemberName + "&gt;" + usevname + "_Bigger))");
                                                vexpression.Add(usevname + "_Bigger->notnull");
                                                booleanExpression.Add(iclass.Name + ".allinstances->select(x|x." + eproperty + "->exists(x|x." + elementMemberName + "&lt;" + usevname + "_Smaller))");
                                                vexpression.Add(usevname + "_Smaller->notnull");
                                            }
                                            else
                                            {
                                                if (theElementType == typeof(int) || theElementType == typeof(double))
                                                {
                                                    // Int and double columns also become strict range
                                                    // searches. With bounds 10 and 20, the criteria are
                                                    // value greater than 10 and value less than 20.
                                                    gsc.SearchWithBiggerSmaller = true;
                                                    booleanExpression.Add(iclass.Name + ".allinstances->select(x|x." + eproperty + "->exists(x|x." + elementMemberName + "&gt;" + usevname + "_Bigger))");
                                                    vexpression.Add(usevname + "_Bigger->notnull");
                                                    booleanExpression.Add(iclass.Name + ".allinstances->select(x|x." + eproperty + "->exists(x|x." + elementMemberName + "&lt;" + usevname + "_Smaller))");
                                                    vexpression.Add(usevname + "_Smaller->notnull");
                                                }
                                                else
                                                {
                                                    // Any other element type falls back to an equality
                                                    // test on the input.
                                                    booleanExpression.Add(iclass.Name + ".allinstances->select(x|x." + eproperty + "->exists(x|x." + elementMemberName + "=" + usevname + "))");
                                                    vexpression.Add(usevname + "->notnull");
                                                }
                                            }
                                        }
                                    }
                                }

                                // do nothing for non-collections
                            }
                            else
                            {
                                // Single-valued members are compared directly through
                                // gsc.Expression on each instance.
                                Type theStrippedType = Eco.Support.TypeSupport.StripNullable(expType.ObjectType);
                                searchFiengTypeName = CheckType(ref expressionIsOnlyOneMember, theStrippedType, typeSys);
                                if (theStrippedType == typeof(string))
                                {
                                    // Same contains match as for string collections, but on the
                                    // member itself.
                                    booleanExpression.Add(iclass.Name + ".allinstances->select(x|x." + gsc.Expression + "->sqllike('%'+" + usevname + "+'%'))");
                                    vexpression.Add("not " + usevname + "->isnullorempty");
                                }
                                else
                                {
                                    // Enum and DynamicEnumString values are tested for equality
                                    // against the input. CheckType makes this input a String
                                    // variable, which is why the criterion is shown when the input
                                    // is not empty.
                                    if (theStrippedType.IsEnum || theStrippedType == typeof(DynamicEnumString))
                                    {
                                        booleanExpression.Add(iclass.Name + ".allinstances->select(x|x." + gsc.Expression + "=" + usevname + ")");
                                        vexpression.Add("not " + usevname + "->isnullorempty");
                                    }
                                    else
                                    {
                                        if (theStrippedType == typeof(bool))
                                        {
                                            // The boolean input is a String variable, so the
                                            // criterion is picked by comparing its lower-cased
                                            // text with 'true' or 'false'.
                                            booleanExpression.Add(iclass.Name + ".allinstances->select(x|x." + gsc.Expression + ")");
                                            vexpression.Add(usevname + ".tolower='true'");
                                            booleanExpression.Add(iclass.Name + ".allinstances->select(x|not x." + gsc.Expression + ")");
                                            vexpression.Add(usevname + ".tolower='false'");
                                        }
                                        else
                                        {
                                            if (theStrippedType == typeof(DateTime))
                                            {
                                                // Same strict range search as for date collections.
                                                gsc.SearchWithBiggerSmaller = true;
                                                booleanExpression.Add(iclass.Name + ".allinstances->select(x|x." + gsc.Expression + "&gt;" + usevname + "_Bigger)");
                                                vexpression.Add(usevname + "_Bigger->notnull");
                                                booleanExpression.Add(iclass.Name + ".allinstances->select(x|x." + gsc.Expression + "&lt;" + usevname + "_Smaller)");
                                                vexpression.Add(usevname + "_Smaller->notnull");
                                            }
                                            else
                                            {
                                                if (theStrippedType == typeof(int) || theStrippedType == typeof(double))
                                                {
                                                    gsc.SearchWithBiggerSmaller = true;
                                                    booleanExpression.Add(iclass.Name + ".allinstances->select(x|x." + gsc.Expression + "&gt;" + usevname + "_Bigger)");
                                                    vexpression.Add(usevname + "_Bigger->notnull");
                                                    booleanExpression.Add(iclass.Name + ".allinstances->select(x|x." + gsc.Expression + "&lt;" + usevname + "_Smaller)");
                                                    vexpression.Add(usevname + "_Smaller->notnull");
                                                }
                                                else
                                                {
                                                    // Types not handled above are compared for equality
                                                    // and the criterion is shown when the input is not
                                                    // null.
                                                    booleanExpression.Add(iclass.Name + ".allinstances->select(x|x." + gsc.Expression + "=" + usevname + ")");
                                                    vexpression.Add(usevname + "->notnull");
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // The postfix is set whether or not criteria were built. Dictionary.Add
                        // throws an ArgumentException if the same column object appears twice in
                        // gsclist.
                        if (expType.ClassifierType == ClassifierType.Collection)
                        {
                            if (expType is ICollectionType)
                            {
                                Type theElementType = Eco.Support.TypeSupport.StripNullable((expType as ICollectionType).ElementType.ObjectType);
                                if (theElementType == typeof(string))
                                {
                                    // String collections are shown as one comma-separated text.
                                    postfixOnColumnExpression.Add(gsc, "->ascommalist");
                                }
                                else
                                {
                                    if (theElementType == typeof(DateTime))
                                    {
                                        // The date format is written with &apos; because it sits
                                        // inside an attribute delimited by apostrophes.
                                        postfixOnColumnExpression.Add(gsc, ".tostring(&apos;yyyy-MM-dd&apos;)->ascommalist");
                                    }
                                    else
                                    {
                                        postfixOnColumnExpression.Add(gsc, ".asstring->ascommalist");
                                    }
                                }
                            }

                            // do nothing for non-collection
                        }
                        else
                        {
                            Type theStrippedType = Eco.Support.TypeSupport.StripNullable(expType.ObjectType);
                            // Enum values are turned into text for display; other single-valued
                            // types get no postfix.
                            if (theStrippedType.IsEnum || theStrippedType == typeof(DynamicEnumString))
                            {
                                postfixOnColumnExpression.Add(gsc, "->asstring");
                            }
                        }

                        // Criteria are emitted only if some were built and the member still counts
                        // as searchable, because CheckType may have cleared the flag.
                        if (booleanExpression.Count > 0 && expressionIsOnlyOneMember)
                        {
                            for (int subIndex = 0; subIndex < booleanExpression.Count; subIndex++)
                            {
                                string vcond = vexpression[subIndex];
                                string tag = dino.ToString() + "_" + subIndex.ToString();
                                // Criterion names combine dino and the criterion index, so a date
                                // as the second resolved column yields Crit1_0 and Crit1_1. The
                                // expression is wrapped in double quotes because it can contain
                                // apostrophes, such as '%' or 'true'.
                                string colAdd = "<Column Name='Crit" + tag + "' "
                                    + @"ActionPeriodicityMillisec='-1' ColSpan='1' ColSpanWhenInGrid='1' Expression=""" + booleanExpression[subIndex] + @""" ExpressionForReadOnly='' "
                                    + @"ExpressionForVisible=""" + vcond + @""" IsAction='False' IsStatic='False' NullRowMode='None' NullRowRepresentation=''   "
                                    + @"id='e52d541a-ef42-46d0-98cc-994ab6964481" + tag + @"' RowSpan='1' StyleRef='' XPos='1' YPos='0' "
                                    + @"PresentationString='&lt;Name&gt;' PresentationStringColSpan='1' />" + "\r\n";
                                newAddedColumns.AppendLine(colAdd);
                            }

                            // A range column adds two inputs sharing one type. A header Born
                            // becomes the captions "Born Bigger than" and "Born Smaller than",
                            // with the variables suffixed _Bigger and _Smaller.
                            if (gsc.SearchWithBiggerSmaller)
                            {
                                searchFields.Add(usevname + "_Bigger");
                                searchFieldsColName.Add(gsc.Header + " Bigger than");
                                searchFieldsType.Add(searchFiengTypeName);
                                searchFields.Add(usevname + "_Smaller");
                                searchFieldsColName.Add(gsc.Header + " Smaller than");
                                searchFieldsType.Add(searchFiengTypeName);
                            }
                            else
                            {
                                // Other columns add a single input named after the column's
                                // variable, using the header as its caption.
                                searchFields.Add(usevname);
                                searchFieldsColName.Add(gsc.Header);
                                searchFieldsType.Add(searchFiengTypeName);
                            }
                        }

                        dino++;
                    }
                }
            }

            // Builds the visibility condition of the all-instances criterion: every input must be
            // empty. A String field vSeekParam and an Int32 field vSeekParam1_Bigger give
            // "vSeekParam->isnullorempty and vSeekParam1_Bigger->isnull". With no inputs the
            // condition stays empty.
            string visexpression = string.Empty;
            // b marks the first term, so " and " goes only between terms.
            var b = true;
            for (int i = 0; i < searchFields.Count; i++)
            {
                if (!b)
                {
                    visexpression = visexpression + " and ";
                }

                // String inputs count as empty when null or empty, and all other inputs count as
                // empty when null. The type names compared here are the ones CheckType returned.
                if (searchFieldsType[i] == "String")
                {
                    visexpression = visexpression + searchFields[i] + "->isnullorempty";
                }
                else
                {
                    if (searchFieldsType[i] == "DateTime")
                    {
                        visexpression = visexpression + "(" + searchFields[i] + "->isnull)";
                    }
                    else
                    {
                        visexpression = visexpression + searchFields[i] + "->isnull";
                    }
                }

                b = false;
            }

            // The fallback criterion selects every instance of the class and is shown only when
            // every input is empty. Single quotes are enough around the visibility text because it
            // is built only from variable names and OCL operators.
            string nonboolCol = @"<Column Name='Crit_allinstances' "
                    + @"ActionPeriodicityMillisec='-1' ColSpan='1' ColSpanWhenInGrid='1' Expression=""" + iclass.Name + @".allinstances"" ExpressionForReadOnly='' "
                    + @"ExpressionForVisible='" + visexpression + @"' IsAction='False' IsStatic='False' NullRowMode='None' NullRowRepresentation=''   "
                    + @"id='e52d541a-ef42-46d0-98cc-994ab6964481AllIns' RowSpan='1' StyleRef='' XPos='1' YPos='0' "
                    + @"PresentationString='&lt;Name&gt;' PresentationStringColSpan='1' />" + "\r\n";
            newAddedColumns.AppendLine(nonboolCol);

            return newAddedColumns;
        }

        /// <summary>
        /// Returns the span variable type name for a member type and may change the searchable
        /// flag. Enum, DynamicEnumString and bool force the flag to true and return "String". Guid
        /// and byte[] clear the flag, and every other type returns Type.Name, for example "Int32"
        /// or "DateTime".
        /// </summary>
        private static string CheckType(ref bool isSearchable, Type typenotnull, IEcoTypeSystem typeSys)
        {
            if (typenotnull.IsEnum || typenotnull == typeof(DynamicEnumString))
            {
                isSearchable = true;
                return "String";
            }

            if (typenotnull == typeof(bool))
            {
                isSearchable = true;
                return "String";
            }

            // Guid and byte[] still return their type name, but with the flag false the caller
            // builds no criteria for the member.
            if (typenotnull == typeof(Guid))
            {
                isSearchable = false;
            }

            if (typenotnull == typeof(byte[]))
            {
                isSearchable = false;
            }

            // Value types that stay searchable get their Nullable<T> form registered as a simple
            // type. This requires typeSys to be an EcoTypeSystem.
            if (isSearchable)
            {
                if (typenotnull.IsValueType)
                {
                    (typeSys as EcoTypeSystem).GetEnsuredSimpleType(typeof(Nullable<>).MakeGenericType(typenotnull));
                }
            }

            // Type.Name is what the callers compare against "String" and "DateTime" and later
            // suffix with "?".
            string vartypename = typenotnull.Name;
            return vartypename;
        } 
        #endregion
    }
}
