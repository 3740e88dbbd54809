/*
 * Builds runtime view model definitions for a model class by assembling view model XML, parsing it
 * into an XDocument, wrapping it in a ViewModelRTCreator and registering it with
 * ViewModelDefinitionsInApplication under a name for the ecospace's type. There are three public
 * builders: a general form of attributes, single links, multi-link buttons and a Constraints grid;
 * a form of state attributes and trigger actions; and a multi-link form that lists the linked
 * objects in a grid with action buttons. Every column comes from GetColumnXElement, which stamps
 * the shared _row counter as the column's YPos and advances it. The private helpers move _row back
 * or forward to put extra buttons on the same row or to reserve height. Each builder resets _row
 * to zero, but only CreateAndReturnName sets _readOnly, so the other builders use whatever value
 * the last CreateAndReturnName call left on the same instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Eco.UmlRt;
using Eco.Handles;
using System.Dynamic;
using System.Xml.Linq;

namespace Eco.ViewModel.Runtime
{
    public class ViewModelXmlSimplifiedBasedOnType
    {
        public ViewModelXmlSimplifiedBasedOnType()
        {

        }

        /// <summary>
        /// YPos for the next column that GetColumnXElement creates; each creation adds one, and
        /// helpers subtract one so that a companion column shares the previous row, or add more to
        /// reserve rows for tall columns.
        /// </summary>
        int _row = 0;
        /// <summary>
        /// When true, columns are written as static, and enum pickers, value-store comboboxes and
        /// the Unlink and seek buttons for single links are left out. Only the five-argument
        /// CreateAndReturnName assigns it.
        /// </summary>
        bool _readOnly = false;

        /// <summary>
        /// Builds an editable form with no feature limit; -1 is the value the loops treat as
        /// unlimited.
        /// </summary>
        public string CreateAndReturnName(IClass theclass, DefaultEcoSpace es, string vmname)
        {
            return CreateAndReturnName(theclass, es, vmname, false, -1);
        }

        /// <summary>
        /// Because each pass checks the limit after counting, a pass stops after limitAttributes +
        /// 1 items. For example, with limitAttributes = 2 the count reaches 1, 2 and then 3, which
        /// is greater than 2, so three attributes are emitted. Each pass counts from zero on its
        /// own, so the limit applies to each of the three passes separately.
        /// </summary>
        public string CreateAndReturnName(IClass theclass, DefaultEcoSpace es, string vmname, bool readOnlyView, int limitAttributes)
        {
            // Both fields are reset first, so that row numbering starts at the top and the
            // read-only mode of an earlier call does not carry over.
            _readOnly = readOnlyView;
            _row = 0;
            if (string.IsNullOrEmpty(vmname))
                vmname = "SimpleAutoForm_" + theclass.Name;

            // The features are copied and sorted by name, so that within each pass the columns
            // come out in alphabetical order. Because features is a deferred OrderBy query, each
            // of the three loops sorts it again.
            List<IStructuralFeature> featuresl = new List<IStructuralFeature>();
            foreach (IStructuralFeature item in theclass.AllStructuralFeatures)
            {
                featuresl.Add(item);
            }
            var features = featuresl.OrderBy(x => x.Name);

            // order of processing:
            // attributes
            // single association ends
            // multi association ends
            List<XElement> theitemsForColumns = new List<XElement>();
            // Receives the standalone Nesting elements that the enum pickers need. It is written
            // into the nesting section only when the form is editable, and the picker branch in
            // GetFeatureAsViewModelXml fills it only in that case anyway.
            List<XElement> thenestingsForEnumPickersEtcNull = new List<XElement>();

            // Here xpos counts processed features so the limit can be checked; it is not a screen
            // position.
            int xpos = 0;
            foreach (var item in features)
            {
                if (item is IAttribute)
                {
                    // Attributes may carry the dirty style and keep their State button; the shared
                    // nesting list lets enum attributes add their picker nestings.
                    GetFeatureAsViewModelXml(item as IAttribute, theitemsForColumns, thenestingsForEnumPickersEtcNull, false, true);
                    xpos++;
                    if (limitAttributes > -1 && xpos > limitAttributes)
                        break;
                }
            }
            
            // Collects the text of the combobox nestings that AddNestingToXmlString writes for
            // value-store single links, and later the enum picker nestings.
            StringBuilder thenestings = new StringBuilder();

            xpos = 0;
            foreach (var item in features)
            {
                if (item is IAssociationEnd && (item as IAssociationEnd).Multiplicity.IsSingle)
                {
                    // include action buttons...
                    GetSingleAssociationEndViewModelXml(item as IAssociationEnd, theitemsForColumns, true, thenestings,true,true);
                    xpos++;
                    if (limitAttributes > -1 && xpos > limitAttributes)
                        break;
                }
            }

            xpos = 0;
            foreach (var item in features)
            {
                if (item is IAssociationEnd && !(item as IAssociationEnd).Multiplicity.IsSingle)
                {
                    // Each multi-valued end becomes a single action button; its tagged value names
                    // the separate multi-link form the button refers to.
                    GetMultiAssociationEndButtonXml(item as IAssociationEnd, theitemsForColumns);
                    xpos++;
                    if (limitAttributes > -1 && xpos > limitAttributes)
                        break;
                }
            }

            StringBuilder thenestingsFromEnums = new StringBuilder();

            // The Constraints grid is read-only (rw false) and takes the current _row as its YPos,
            // so it is placed below every feature column. The ReferedNesting points it at the
            // Constraints nesting written just below, and it spans 4 rows by 10 columns from XPos
            // 0.
            XElement thisxe = GetColumnXElement("Constraints", "ConstraintsId", false);
            theitemsForColumns.Add(thisxe);
            XElement constraintsreferednesting = new XElement("ReferedNesting");
            XElement constraintsnesting = new XElement("Nesting");
            constraintsnesting.SetAttributeValue("Name", "Constraints");
            constraintsreferednesting.Add(constraintsnesting);
            thisxe.Add(constraintsreferednesting);
            thisxe.SetAttributeValue("RowSpan", "4");
            thisxe.SetAttributeValue("XPos", "0");
            thisxe.SetAttributeValue("ColSpan", "10");
            // The Constraints nesting holds five read-only columns. Its id matches the
            // ConstraintsId passed for the grid column above. Each GetColumnXElement call here
            // still advances _row.
            thenestingsFromEnums.Append($@"  <Nesting Name='Constraints' id='ConstraintsId'>
<OwnedColumns>
");
            thenestingsFromEnums.AppendLine(GetColumnXElement("Broken", "Brokenid", false).ToString());
            thenestingsFromEnums.AppendLine(GetColumnXElement("Name", "Nameid", false).ToString());
            thenestingsFromEnums.AppendLine(GetColumnXElement("Description", "Descriptionid", false).ToString());
            thenestingsFromEnums.AppendLine(GetColumnXElement("IsDeleteConstraint", "IsDeleteConstraintid", false).ToString());
            thenestingsFromEnums.AppendLine(GetColumnXElement("ErrorLevel", "ErrorLevelid", false).ToString());

            thenestingsFromEnums.Append(@"</OwnedColumns>
  </Nesting>
");
            // Enum picker nestings are serialized after the combobox nestings, so the nesting
            // section reads: combobox nestings, enum nestings, then Constraints.
            if (!_readOnly)
            {
                foreach (XElement xe in thenestingsForEnumPickersEtcNull)
                {
                    thenestings.AppendLine(xe.ToString());
                }
            }
            // The class name and id and vmname are concatenated directly into the attribute text.
            // The Nesting section must come before OwnedColumns because the string is built
            // strictly in order.
            StringBuilder thexml = new StringBuilder(
@"<?xml version='1.0' encoding='utf - 8'?>
<Span Name='" + vmname + "' ColCount='7' ColWidth='50' ExpressionActAsForActions='' ExpressionForAccess='' RowCount='10' RowHeight='20' TabOrder='DisplayOrderYBeforeX' id='" + vmname + "' AllowDefaultTypeSafeDragDrop='True'>\r\n<Class>\r\n<Class Name='" + theclass.Name + "' idref='" + theclass.Id + "' />\r\n</Class>\r\n<Nesting>\r\n" + thenestings.ToString() + thenestingsFromEnums.ToString() + "</Nesting>\r\n<OwnedColumns>\r\n");
            foreach (XElement xe in theitemsForColumns)
            {
                thexml.AppendLine(xe.ToString());
            }
            // The MVCAutoForm tagged value marks the Span as a generated auto form.
            thexml.Append(
@"</OwnedColumns>
      <TaggedValue>
        <TaggedValue Tag='MVCAutoForm' Value='true' />
      </TaggedValue>
</Span>
");
            // XDocument.Parse throws XmlException if the assembled text is not well-formed XML, in
            // which case nothing is registered.
            var x = XDocument.Parse(thexml.ToString());

            var vm = new ViewModelRTCreator(x);
            // The view model is registered under vmname and the ecospace's runtime type; the
            // caller gets the name back so it can look the view model up.
            ViewModelDefinitionsInApplication.InjectViewModelWithName(vmname, vm, es.GetType());
            return vmname;
        }


        /// <summary>
        /// Builds a form with one column per state attribute and one action per trigger method. A
        /// non-empty suggestedname replaces the default name. _readOnly keeps its earlier value, so
        /// IsStatic on these columns follows the last CreateAndReturnName call.
        /// </summary>
        public string CreateAndReturnNameForStates(IClass theclass, DefaultEcoSpace es, string suggestedname)
        {
            string vmname = "SimpleAutoForm_StateAndTriggers_" + theclass.Name;
            if (!String.IsNullOrEmpty(suggestedname))
                vmname = suggestedname;
            _row = 0;
            StringBuilder thexml = new StringBuilder(
@"<?xml version='1.0' encoding='utf - 8'?>
<Span Name='" + vmname + "' ColCount='6' ColWidth='50' ExpressionActAsForActions='' ExpressionForAccess='' RowCount='10' RowHeight='20' TabOrder='DisplayOrderYBeforeX' id='" + vmname + "' AllowDefaultTypeSafeDragDrop='True'>\r\n<Class>\r\n<Class Name='" + theclass.Name + "' idref='" + theclass.Id + "' />\r\n</Class>\r\n<OwnedColumns>\r\n");

            List<XElement> theitemsForColumns = new List<XElement>();
            foreach (var item in theclass.AllStructuralFeatures)
            {
                // skipStateButton is true, so the state attribute does not get a State button that
                // points back at a state form. The null nesting list suppresses enum pickers.
                if (item is IAttribute && (item as IAttribute).IsStateAttribute)
                {
                    GetFeatureAsViewModelXml(item as IAttribute, theitemsForColumns, null, true);
                }
            }
            foreach (var item in theclass.AllMethods)
            {
                if (item.IsTrigger)
                {
                    // A trigger column starts from the method's own name and id, then gets id name
                    // + "_Trigger". The action calls the trigger and is read-only while the
                    // expression "not self.<name>?" holds.
                    XElement thisxe = GetColumnXElement(item, false);
                    thisxe.SetAttributeValue("Name", item.Name);
                    thisxe.SetAttributeValue("id", item.Name + "_Trigger");
                    thisxe.SetAttributeValue("IsAction", "True");
                    thisxe.SetAttributeValue("Expression", "self." + item.Name + "()");
                    thisxe.SetAttributeValue("ExpressionForReadOnly", "not self." + item.Name + "?");
                    thisxe.SetAttributeValue("XPos", "0");
                    thisxe.SetAttributeValue("ColSpan", "5");
                    theitemsForColumns.Add(thisxe);
                }
            }
            foreach (XElement xe in theitemsForColumns)
            {
                thexml.AppendLine(xe.ToString());
            }
            thexml.Append(@"</OwnedColumns>
");
            thexml.Append(
@"      <TaggedValue>
        <TaggedValue Tag='MVCAutoForm' Value='true' />
      </TaggedValue>
");
            thexml.Append(@"</Span>
");
            var x = XDocument.Parse(thexml.ToString());
            var vm = new ViewModelRTCreator(x);
            ViewModelDefinitionsInApplication.InjectViewModelWithName(vmname, vm, es.GetType());
            return vmname;
        }

        /// <summary>
        /// Builds a form for one multi-valued link of theclass: a row of buttons at YPos 0 and
        /// below it a grid of the target class's objects through the nesting named "NestingName".
        /// The multilinkname must name an association end of theclass; otherwise the as-cast gives
        /// null and the next line throws NullReferenceException.
        /// </summary>
        public string CreateAndReturnNameForMultiLink(IClass theclass, DefaultEcoSpace es, string multilinkname, string vmname)
        {
            _row = 0;
            if (string.IsNullOrEmpty(vmname))
                vmname = "SimpleAutoForm_" + theclass.Name + "_ML_" + multilinkname;
            List<IStructuralFeature> featuresl = new List<IStructuralFeature>();
            var thelink = theclass.AllStructuralFeatures.GetItemByName(multilinkname) as IAssociationEnd;
            var targetclass = thelink.Class_;
            foreach (IStructuralFeature item in targetclass.AllStructuralFeatures)
            {
                featuresl.Add(item);
            }
            var features = featuresl.OrderBy(x => x.Name);

            List<XElement> theitemsForColumnsL = new List<XElement>();

            // columns to be filled from target values
            foreach (var item in features)
            {
                // Only persistent attributes of the target class become grid columns, and no enum
                // pickers are made because the nesting list is null.
                if (item is IAttribute && item.Persistent)
                    GetFeatureAsViewModelXml(item as IAttribute, theitemsForColumnsL, null);
            }
            // columns to be filled from target values - single links
            
            foreach (var item in features)
            {
                if (item is IAssociationEnd && (item as IAssociationEnd).Multiplicity.IsSingle && item.Persistent)
                    GetSingleAssociationEndViewModelXml(item as IAssociationEnd, theitemsForColumnsL, false,null,false);
            }

            StringBuilder thexml = new StringBuilder(
@"<?xml version='1.0' encoding='utf - 8'?>
<Span Name='" + vmname + "' ColCount='6' ColWidth='50' ExpressionActAsForActions='' ExpressionForAccess='' RowCount='10' RowHeight='20' TabOrder='DisplayOrderYBeforeX' id='" + vmname + "' AllowDefaultTypeSafeDragDrop='True'>\r\n<Class>\r\n<Class Name='" + theclass.Name + "' idref='" + theclass.Id + "' />\r\n</Class>\r\n<OwnedColumns>\r\n");

            // The five columns all start as copies of the link column. Each one advances _row, but
            // every one gets YPos 0 explicitly below, which places them on one row at XPos 0, 4,
            // 6, 8 and 9.
            XElement thePres = GetColumnXElement(thelink, false);
            XElement theaddnew = GetColumnXElement(thelink, false);
            XElement theUnlink = GetColumnXElement(thelink, false);
            XElement theSeek = GetColumnXElement(thelink, false);
            XElement theDelete = GetColumnXElement(thelink, false);


            thePres.SetAttributeValue("Name", "ThePres");
            thePres.SetAttributeValue("id", "ThePresId");
            thePres.SetAttributeValue("IsStatic", "True");
            thePres.SetAttributeValue("Expression", "'0..* " + thelink.Name + " - " + thelink.Class_.Name + "'");
            thePres.SetAttributeValue("PresentationString", "");
            thePres.SetAttributeValue("XPos", "0");
            thePres.SetAttributeValue("ColSpan", "3");
            thePres.SetAttributeValue("YPos", "0");

            // Add New, Unlink and seek are only emitted when the target class is not an
            // association class and the link is not derived. Delete is emitted in every case.
            if (thelink.Class_.Association == null)
            {
                // action area for multi link
                if (!thelink.IsDerived)
                {
                    theaddnew.SetAttributeValue("Name", "TheAddNew");
                    theaddnew.SetAttributeValue("id", theclass.Id + "_AddNew");
                    theaddnew.SetAttributeValue("IsAction", "True");
                    theaddnew.SetAttributeValue("Expression", "self." + thelink.Name + ".Add(" + thelink.Class_.Name + ".Create)");
                    theaddnew.SetAttributeValue("PresentationString", "Add New");
                    theaddnew.SetAttributeValue("XPos", "4");
                    theaddnew.SetAttributeValue("ColSpan", "2");
                    theaddnew.SetAttributeValue("YPos", "0");
                    thexml.Append(theaddnew.ToString());


                    theUnlink.SetAttributeValue("Name", "TheUnlink");
                    theUnlink.SetAttributeValue("id", theclass.Id + "_Unlink");
                    theUnlink.SetAttributeValue("IsAction", "True");
                    // The expression uses the variable vSelected_NestingName, whose suffix equals
                    // the nesting name "NestingName" used by GetColumnToTargetNesting and
                    // AddNestingToXmlString, so renaming one means renaming the others.
                    theUnlink.SetAttributeValue("Expression", "vSelected_NestingName->foreach(x|self." + thelink.Name + ".Remove(x))");
                    theUnlink.SetAttributeValue("PresentationString", "Unlink selected");
                    theUnlink.SetAttributeValue("XPos", "6");
                    theUnlink.SetAttributeValue("ColSpan", "2");
                    theUnlink.SetAttributeValue("YPos", "0");
                    thexml.Append(theUnlink.ToString());

                    theSeek.SetAttributeValue("Name", "Seek");
                    theSeek.SetAttributeValue("id", theclass.Id + "_Seek");
                    theSeek.SetAttributeValue("IsAction", "True");
                    theSeek.SetAttributeValue("Expression", "self." + thelink.Name);
                    theSeek.SetAttributeValue("PresentationString", "...");
                    theSeek.SetAttributeValue("XPos", "8");
                    theSeek.SetAttributeValue("ColSpan", "1");
                    theSeek.SetAttributeValue("YPos", "0");
                    thexml.Append(theSeek.ToString());
                }

            }



            theDelete.SetAttributeValue("Name", "Delete");
            theDelete.SetAttributeValue("id", theclass.Id + "_Delete");
            theDelete.SetAttributeValue("IsAction", "True");
            // Deletes every selected object in the grid, not just its link to self.
            theDelete.SetAttributeValue("Expression", "vSelected_NestingName->foreach(x|x.Delete)");
            theDelete.SetAttributeValue("PresentationString", "Delete");
            theDelete.SetAttributeValue("XPos", "9");
            theDelete.SetAttributeValue("ColSpan", "2");
            theDelete.SetAttributeValue("YPos", "0");
            thexml.Append(theDelete.ToString());

            thexml.Append(thePres.ToString());

            // last the nestings
            List<XElement> nestings = new List<XElement>();
            // The grid column refers to the nesting named "NestingName" and is resized to 12 by 12
            // at row 1, directly under the button row.
            GetColumnToTargetNesting(thelink, "NestingName", nestings);
            foreach (var item in nestings)
            {
                item.SetAttributeValue("YPos", "1");
                item.SetAttributeValue("XPos", "0");
                item.SetAttributeValue("RowSpan", "12");
                item.SetAttributeValue("ColSpan", "12");
                item.SetAttributeValue("PresentationString", "");
                thexml.Append(item.ToString());
            }


            thexml.Append(@"</OwnedColumns>
");
            // Every target column is made read-only in the grid, overriding the value
            // GetColumnXElement gave it.
            foreach (XElement xe in theitemsForColumnsL)
            {
                xe.SetAttributeValue("ExpressionForReadOnly", "true");
            }
            thexml.Append(@"<Nesting>
");
            // The nesting is written after OwnedColumns and binds the grid rows to the target
            // class, with the read-only columns built above.
            AddNestingToXmlString(thexml, "NestingName", targetclass, theitemsForColumnsL);
            thexml.Append(@"</Nesting>
");
            thexml.Append(
@"      <TaggedValue>
        <TaggedValue Tag='MVCAutoForm' Value='true' />
      </TaggedValue>
");
            thexml.Append(@"</Span>
");
            var x = XDocument.Parse(thexml.ToString());

            var vm = new ViewModelRTCreator(x);
            ViewModelDefinitionsInApplication.InjectViewModelWithName(vmname, vm, es.GetType());
            return vmname;
        }

        /// <summary>
        /// Appends a Nesting with id theNestingName + "Id", a reference to the class, the given
        /// columns and a MultiSelect tag. Value-store comboboxes reference this id as x.Name +
        /// "Id", so the id pattern must stay in step with them.
        /// </summary>
        private void AddNestingToXmlString(StringBuilder thexml, string theNestingName, IClass classfornesting, List<XElement> columnelements)
        {
            thexml.Append("  <Nesting Name='" + theNestingName + "' id='" + theNestingName + "Id'>\r\n<Class>\r\n<Class Name='" + classfornesting.Name + "' idref='" + classfornesting.Id + "' />\r\n</Class>\r\n<OwnedColumns>\r\n");
            foreach (XElement xe in columnelements)
            {
                thexml.AppendLine(xe.ToString());
            }
            thexml.Append(@"</OwnedColumns>
      <TaggedValue>
        <TaggedValue Tag='MultiSelect' Value='true' />
      </TaggedValue>
  </Nesting>
");
        }

        /// <summary>
        /// Makes a column for the link that refers by name to a nesting and adds it to elements;
        /// the caller sets its position and size.
        /// </summary>
        private void GetColumnToTargetNesting(IAssociationEnd assend, string nestingname, List<XElement> elements)
        {
            XElement xe = GetColumnXElement(assend, false);

            XElement referednestingnode = new XElement("ReferedNesting");
            XElement nestingnode = new XElement("Nesting");
            nestingnode.SetAttributeValue("Name", nestingname);
            referednestingnode.Add(nestingnode);
            xe.Add(referednestingnode);

            xe.SetElementValue("RowSpan", "12");

            elements.Add(xe);
        }

        /// <summary>
        /// Makes an action button for a multi-valued end. The caption drops the target class when
        /// it equals the link name or is longer than 20 characters: link Orders to class Order
        /// gives "0..* Orders -&gt; Order", while link Order to class Order gives "0..* Order".
        /// </summary>
        private void GetMultiAssociationEndButtonXml(IAssociationEnd x, List<XElement> elements)
        {
            XElement xe = GetColumnXElement(x, false);
            xe.SetAttributeValue("XPos", "0");
            xe.SetAttributeValue("ColSpan", "6");
            xe.SetAttributeValue("IsAction", true);
            xe.SetAttributeValue("Expression", "self--" + x.Name);
            if (x.Name == x.Class_.Name || x.Class_.Name.Length > 20)
                xe.SetAttributeValue("PresentationString", "0..* " + x.Name);
            else
                xe.SetAttributeValue("PresentationString", "0..* " + x.Name + " -> " + x.Class_.Name);
            elements.Add(xe);

            XElement tv = new XElement("TaggedValue");
            XElement tv1 = new XElement("TaggedValue");
            tv1.SetAttributeValue("Tag", "MVCAutoForm");
            tv1.SetAttributeValue("Value", "MultiLink_" + x.Owner.Name + "_ML_" + x.Name);
            xe.Add(tv);
            tv.Add(tv1);
        }

        /// <summary>
        /// Two layouts depend on the target class's AutoFormClass tagged value. For
        /// ValueStorePattern on an editable, non-derived link, the link is shown as a combobox fed
        /// by a picklist column. Otherwise it is shown as a read-only text column with buttons to
        /// its right on the same row.
        /// </summary>
        private void GetSingleAssociationEndViewModelXml(IAssociationEnd x, List<XElement> elements, bool addNesting, StringBuilder theNestingsForCombos, bool addactions, bool canhavestyle = false)
        {
            // a titlerowelement
            XElement xe = GetColumnXElement(x, canhavestyle);
            elements.Add(xe);

            var ataggedvalue = x.Class_.TaggedValues.GetItemByTag("AutoFormClass");
            if (ataggedvalue != null && ataggedvalue.Value == "ValueStorePattern" && !_readOnly && !x.IsDerived)
            {
                // we have a combobox
                _row--;
                // The picklist column lists every instance of the target class ordered by string
                // form, and the main column refers to it through ColumnForPickList. NullRowMode
                // First adds an empty entry, shown as the unlink text, so the link can be cleared.
                XElement xecombo = GetColumnXElement(x, false);
                XElement cfpl = new XElement("ColumnForPickList");
                XElement cfplcol = new XElement("Column");
                cfpl.Add(cfplcol);
                xe.Add(cfpl);
                cfplcol.SetAttributeValue("Name", x.Name + "picklist");
                xecombo.SetAttributeValue("Name", x.Name + "picklist");
                xecombo.SetAttributeValue("Expression", x.Class_.Name + ".allinstances->orderby(x|x.asstring)");
                xe.SetAttributeValue("NullRowMode", "First");
                xe.SetAttributeValue("NullRowRepresentation", "<Unlink single association>");

                // The row is stepped back again so that the picklist column does not take a row of
                // its own.
                _row--;
                elements.Add(xecombo);
                if (addNesting)
                {
                    XElement referednestingnode = new XElement("ReferedNesting");
                    XElement nestingnode = new XElement("Nesting");
                    xecombo.Add(referednestingnode);
                    referednestingnode.Add(nestingnode);
                    nestingnode.SetAttributeValue("Name", x.Name);
                    // The idref x.Name + "Id" matches the id that AddNestingToXmlString gives the
                    // nesting named x.Name.
                    nestingnode.SetAttributeValue("idref", x.Name + "Id");

                    var colstr = new List<XElement>();
                    colstr.Add(GetColumnXElement(x, false));
                    colstr[0].SetAttributeValue("Expression", "self.ocltype.asstring+' - '+self.ExternalId+' - '+self.asstring");

                    if (theNestingsForCombos != null)
                        AddNestingToXmlString(theNestingsForCombos, x.Name, x.Class_, colstr);
                }
            }
            else
            {
                // a link-traversing column
                xe.SetAttributeValue("ColSpan", "5");
                xe.SetAttributeValue("ExpressionForReadOnly", "true");
                // Shows the link as "<Class> - <ExternalId> - <asstring>" and makes it read-only,
                // since it is changed only through the buttons.
                xe.SetAttributeValue("Expression", "'" + x.Class_.Name + " - '+self." + x.Name + ".ExternalId+' - '+self." + x.Name + ".asstring");

                XElement x2 = null;
                XElement x3 = null;
                // Each _row-- puts the next column on the text column's row. Tracing from _row =
                // r: the text column takes r and _row becomes r+1; back to r, Unlink takes r; back
                // to r, seek takes r; back to r, Open takes r; and _row ends at r+1. In read-only
                // mode only Open is added.
                if (!_readOnly)
                {
                    _row--;
                    x2 = GetColumnXElement(x, false);
                    elements.Add(x2);
                    _row--;
                    x3 = GetColumnXElement(x, false);
                    elements.Add(x3);
                }
                _row--;
                XElement x4 = GetColumnXElement(x, false);
                elements.Add(x4);

                // edit row of buttons
                bool hideaction = false;

                if (addactions)
                {
                    if (x2 != null)
                    {
                        x2.SetAttributeValue("ColSpan", "1");
                        x2.SetAttributeValue("XPos", "6");
                        x2.SetAttributeValue("id", x.Id + "_Unlink");
                        x2.SetAttributeValue("Name", x.Name + "_Unlink");
                        x2.SetAttributeValue("IsAction", "True");
                        // Unlink assigns the target class's nullvalue, and it is disabled while
                        // the link is empty. For a derived link the expression becomes "self" and
                        // the button is always read-only.
                        x2.SetAttributeValue("Expression", "self." + x.Name + ":=" + x.Class_.Name + ".nullvalue");
                        if (hideaction || x.IsDerived)
                        {
                            x2.SetAttributeValue("Expression", "self");
                            x2.SetAttributeValue("ExpressionForReadOnly", "true");
                        }
                        else
                            x2.SetAttributeValue("ExpressionForReadOnly", "self." + x.Name + "->isempty");

                        x2.SetAttributeValue("PresentationString", "Unlink");
                    }
                    if (x3 != null)
                    {
                        x3.SetAttributeValue("ColSpan", "1");
                        x3.SetAttributeValue("XPos", "7");
                        x3.SetAttributeValue("id", x.Id + "_Seek");
                        x3.SetAttributeValue("Name", x.Name + "_Seek");
                        x3.SetAttributeValue("IsAction", "True");
                        // The seek button's expression is the linked object itself; it is
                        // read-only only for derived links.
                        x3.SetAttributeValue("Expression", "self." + x.Name);
                        if (hideaction || x.IsDerived)
                            x3.SetAttributeValue("ExpressionForReadOnly", "true");
                        x3.SetAttributeValue("PresentationString", "...");
                    }

                    x4.SetAttributeValue("ColSpan", "1");
                    x4.SetAttributeValue("XPos", "8");
                    x4.SetAttributeValue("id", x.Id + "_Open");
                    x4.SetAttributeValue("Name", x.Name + "_Open");
                    x4.SetAttributeValue("IsAction", "True");
                    x4.SetAttributeValue("Expression", "self." + x.Name);
                    // Open is disabled while the link is empty, and its tagged value
                    // SingleLink-<name> identifies which link it opens.
                    x4.SetAttributeValue("ExpressionForReadOnly", "self." + x.Name + "->isempty");
                    x4.SetAttributeValue("PresentationString", "Open");

                    XElement tv = new XElement("TaggedValue");
                    XElement tv1 = new XElement("TaggedValue");
                    tv1.SetAttributeValue("Tag", "MVCAutoForm");
                    tv1.SetAttributeValue("Value", "SingleLink-" + x.Name);
                    x4.Add(tv);
                    tv.Add(tv1);
                }
            }
        }

        /// <summary>
        /// Adds the attribute's column. Editable enum-typed attributes, given a nesting list, also
        /// get a picklist column, a picklist nesting and a ColumnForPickList reference. Long
        /// strings and image or XamlSymbol blobs are made five rows tall. State attributes also get
        /// a State button unless skipStateButton is set.
        /// </summary>
        private void GetFeatureAsViewModelXml(IAttribute x, List<XElement> elements, List<XElement> nestingsForEnumPickersNullIfNotWanted, bool skipStateButton = false, bool canhavestyle = false)
        {
            XElement xe = GetColumnXElement(x, canhavestyle);
            elements.Add(xe);

            // enum pickers
            if (!_readOnly && x.Type_ != null && x.Type_.ObjectType != null && (x.Type_.ObjectType.IsEnum || x.Type_.ClassifierType == ClassifierType.Enumeration))
            {
                // pick A
                if (nestingsForEnumPickersNullIfNotWanted != null)
                {
                    // The picklist column gets a fresh GUID as its id, and the main column's
                    // ColumnForPickList points to it by idref, so the generated XML differs on
                    // every call.
                    XElement xeforid = GetColumnXElement(x, false);
                    _row--;
                    xeforid.SetAttributeValue("id", System.Guid.NewGuid().ToString());
                    XElement cfpl = new XElement("ColumnForPickList");
                    XElement cfplcol = new XElement("Column");
                    cfpl.Add(cfplcol);
                    xe.Add(cfpl);
                    cfplcol.SetAttributeValue("Name", x.Name + "picklist");
                    cfplcol.SetAttributeValue("idref", xeforid.Attribute("id").Value);
                    xeforid.SetAttributeValue("Name", x.Name + "picklist");
                    string enumtypename = x.Type_.Name;
                    // For enumerations reflected from a CLR enum, the CLR type's name is used in
                    // the allinstances expression instead of the model type name.
                    if (x.Type_ is Eco.UmlRt.Impl.ReflectedEnumerationType)
                        if (x.Type_.ObjectType != null)
                            enumtypename = x.Type_.ObjectType.Name;
                    xeforid.SetAttributeValue("Expression",  enumtypename + ".allinstances");
                    elements.Add(xeforid);

                    XElement referednestingnode = new XElement("ReferedNesting");
                    XElement nestingnode = new XElement("Nesting");
                    xeforid.Add(referednestingnode);
                    referednestingnode.Add(nestingnode);
                    nestingnode.SetAttributeValue("Name", x.Name + enumtypename);
                    // The nesting's id is a second GUID, copied from this idref below, so the
                    // ReferedNesting and the nesting element always match.
                    nestingnode.SetAttributeValue("idref", System.Guid.NewGuid().ToString());

                    // generate nesting and xe
                    XElement nestingelement = new XElement("Nesting");
                    nestingsForEnumPickersNullIfNotWanted.Add(nestingelement);
                    nestingelement.SetAttributeValue("Name", x.Name + enumtypename);
                    nestingelement.SetAttributeValue("id", nestingnode.Attribute("idref").Value);

                    XElement colsforownedcolumns = new XElement("OwnedColumns");
                    nestingelement.Add(colsforownedcolumns);

                    // The single column of the picklist nesting shows each enum value's string
                    // form; _row is stepped back so it does not push later columns down.
                    XElement xecolsForOwnedColumns = GetColumnXElement(x, false);
                    _row--;
                    colsforownedcolumns.Add(xecolsForOwnedColumns);
                    xecolsForOwnedColumns.SetAttributeValue("Name", "asstring");
                    xecolsForOwnedColumns.SetAttributeValue("Expression", "self.asstring");
                    xecolsForOwnedColumns.SetAttributeValue("id", System.Guid.NewGuid().ToString());
                }
            }
            else
            {
                var blobatv = x.TaggedValues.GetItemByTag("Eco.BlobType");
                // Image and XamlSymbol blobs, and strings with Length -1 or over 255, are given
                // five rows. For example, a column at r leaves _row at r+1, and += 4 moves it to
                // r+5, so the next column starts below the tall one.
                if ((blobatv != null && (blobatv.Value == "Image" || blobatv.Value == "XamlSymbol")) || (x.Type_.ObjectType == typeof(string) && (x.Length == -1 || x.Length>255)) )
                {
                    xe.SetAttributeValue("RowSpan", 5);
                    _row += 4;
                }
            }

            // state button
            if (!skipStateButton)
            {
                // intentionally no check for nonreadonly, as we want to see state even in readonly forms
                if (x != null && x.IsStateAttribute)
                {
                    // Stepping _row back puts the State button on the attribute's row at XPos 6.
                    // Its tagged value names the state and trigger form for the owning class.
                    _row--;
                    XElement xe2 = GetColumnXElement(x, false);
                    elements.Add(xe2);
                    xe2.SetAttributeValue("Name", x.Name + "_States");
                    xe2.SetAttributeValue("id", x.Owner.Name + "_" + x.Name + "_StateButtons");
                    xe2.SetAttributeValue("IsAction", "True");
                    xe2.SetAttributeValue("Expression", "");
                    xe2.SetAttributeValue("PresentationString", "State");
                    xe2.SetAttributeValue("XPos", "6");
                    xe2.SetAttributeValue("ColSpan", "2");

                    XElement tv = new XElement("TaggedValue");
                    XElement tv1 = new XElement("TaggedValue");
                    tv1.SetAttributeValue("Tag", "MVCAutoForm");
                    tv1.SetAttributeValue("Value", "StateButtons_StateAndTriggers_" + x.Owner.Name);
                    xe2.Add(tv);
                    tv.Add(tv1);
                }
            }
        }

        /// <summary>
        /// Feature columns are always editable by default (rw true) and use the feature's own name
        /// and id.
        /// </summary>
        private XElement GetColumnXElement(IFeature x, bool canhavestyle = false)
        {
            return GetColumnXElement(x.Name, x.Id, true, x, canhavestyle);
        }

        /// <summary>
        /// With no feature passed, these columns never receive the dirty style.
        /// </summary>
        private XElement GetColumnXElement(string name, string id, bool rw)
        {
            return GetColumnXElement(name, id, rw, null);
        }

        /// <summary>
        /// The default column sits at XPos 1 with ColSpan 5, RowSpan 1 and YPos equal to the
        /// current _row, then increments _row. When rw is false, ExpressionForReadOnly is set to
        /// "true". IsStatic follows _readOnly.
        /// </summary>
        private XElement GetColumnXElement(string name, string id, bool rw, IFeature feat, bool canhavestyle = false)
        {
            XElement xe = new XElement("Column");
            xe.SetAttributeValue("Name", name);
            if (_readOnly)
                xe.SetAttributeValue("IsStatic", "True");
            else
                xe.SetAttributeValue("IsStatic", "False");
            xe.SetAttributeValue("YPos", _row.ToString());
            _row++;
            xe.SetAttributeValue("RowSpan", "1");
            xe.SetAttributeValue("ActionPeriodicityMillisec", "-1");
            xe.SetAttributeValue("ColSpan", "5");
            xe.SetAttributeValue("ColSpanWhenInGrid", "1");
            xe.SetAttributeValue("Expression", "self." + name);
            if (rw)
                xe.SetAttributeValue("ExpressionForReadOnly", "");
            else
                xe.SetAttributeValue("ExpressionForReadOnly", "true");
            xe.SetAttributeValue("ExpressionForVisible", "");
            xe.SetAttributeValue("IsAction", "False");
            xe.SetAttributeValue("NullRowMode", "None");
            xe.SetAttributeValue("NullRowRepresentation", "");
            xe.SetAttributeValue("PresentationString", name);
            xe.SetAttributeValue("PresentationStringColSpan", "1");
            xe.SetAttributeValue("StyleRef", "");
            xe.SetAttributeValue("XPos", "1");
            xe.SetAttributeValue("id", id);

            // The dirty style is applied only when requested, for an editable attribute or
            // single-valued end. It is an expression that yields dirty_style while the member is
            // dirty and an empty string otherwise.
            if (canhavestyle && rw &&
                (feat is IAttribute || (feat is IAssociationEnd && (feat as IAssociationEnd).Multiplicity.IsSingle)))
            {
                xe.SetAttributeValue("StyleRef", "self." + name + ".IsDirtyMember->casetruefalse('dirty_style','')");
                xe.SetAttributeValue("StyleRefIsExpression", "true");
            }

            return xe;
        }
    }
}
