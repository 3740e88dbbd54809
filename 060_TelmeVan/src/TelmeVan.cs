using System.Linq;

namespace TelmeVan {
    
    
    /// <summary>
    /// This Source Code file is a part of the Analysis Layer. Located: Model(Diagram Designer). (Generated code file identifier: 5936bd01-bf00-4839-a495-713ae8a1951b)
    /// </summary>
    [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id="5936bd01-bf00-4839-a495-713ae8a1951b")]
    [global::Eco.UmlCodeAttributes.PreserveAttribute()]
    [global::Eco.UmlCodeAttributes.ChecksumAttribute(1197356101)]
    public abstract class SpanNestingBase : global::Eco.ModelLayer.ModelElement {
        
        /// <summary>
        /// Tool-generated. Only modify contents inside the section designated by your team tags.
        /// </summary>
        #region ECO#
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        protected SpanNestingBase(global::Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) : 
                base(serviceProvider) {
            // If anything inside the try throws, Deinitialize undoes the setup the base
            // constructor did with serviceProvider and the exception is rethrown unchanged, so
            // construction fails as a whole.
            try {
            }
            catch (System.Exception ) {
                this.Deinitialize(serviceProvider);
                throw;
            }
        }
        
        /// <summary>
        /// Used when the object is built around an existing content object; nothing beyond the base
        /// call runs.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        protected SpanNestingBase(global::Eco.ObjectImplementation.IContent content) : 
                base(content) {
        }
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public SpanNestingBase() : 
                base() {
            // With no service provider there is no backing store, so an EcoOfflineValues instance
            // is supplied; every property accessor below reads and writes through eco_Content with
            // the OfflineAware calls, which is what lets a parameterless instance hold values.
            this.eco_Content = new global::Eco.ObjectImplementation.EcoOfflineValues();
        }
        #endregion
        #region Set properties
        /// <summary>
        /// Tool-generated. Only modify contents inside the section designated by your team tags.
        /// </summary>
        #region Eco set property
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public override void set_MemberByIndex(int index, object value) {
            // Only ClassDerived, index 18, is written by index in this override; every other
            // index, including this class's other settable members such as id or PlacingContainer,
            // goes to the base implementation.
            switch (index) {
                case 18:
                    // The cast throws InvalidCastException when value is neither null nor a Class;
                    // null passes through the cast.
                    this.ClassDerived = ((Eco.ModelLayer.Class)(value));
                    return;
                default:
                    base.set_MemberByIndex(index, value);
                    return;
            }
        }
        #endregion
        #endregion
        #region Get properties
        /// <summary>
        /// Tool-generated. Only modify contents inside the section designated by your team tags.
        /// </summary>
        #region Eco get properties
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public override object get_MemberByIndex(int index) {
            // No member is resolved here; every index, this class's own included, goes to the base
            // implementation.
            return base.get_MemberByIndex(index);
        }
        #endregion
        #endregion
        #region Event sinks
        #region Variables
        /// <summary>
        /// Holds the useSubColumnDisplay argument of the previous refresh. It starts false, so a
        /// first call with false does nothing; after a call with true, the next false call still
        /// runs once to clear the sub-columns, and only later false calls are skipped.
        /// </summary>
        private bool _useSubColumnDisplayOnLastRun;
        
        /// <summary>
        /// One request gathered during a single refresh: the column that caused it, the reason, and
        /// whether an existing sub-column already satisfies it. Instances live only inside one
        /// RefreshTransientSubColumnsBase call.
        /// </summary>
        internal class ShortLivedGroupRow {
            /// <summary>
            /// Either a lowercase suffix such as _visible, including its underscore, or one of
            /// STYLESTANDARD, VISIBLESTANDARD or READONLYSTANDARD; it is copied to a new
            /// sub-column's _ReasonForAdd and later compared with it by StillValidFit.
            /// </summary>
            internal string ReasonForAdd;
            internal Column Column;
            /// <summary>
            /// Set when an existing sub-column fits this request; requests still false after that
            /// check cause a new TransientSubCol to be created.
            /// </summary>
            internal bool Handled;
        }
        #endregion
        /// <summary>
        /// Tool-generated. Only modify contents inside the section designated by your team tags.
        /// </summary>
        #region  RuntimeNameDerive
        public override string RuntimeNameDerive() {
            // The runtime name is the inherited Name with its characters mapped by the ECO
            // persistence configuration under the StandardASCII identifier mode.
            return global::Eco.Persistence.Configuration.Common.MapCharacters(base.Name, global::Eco.Persistence.Configuration.IdentifierCharacterMode.StandardASCII);
        }
        #endregion
        /// <summary>
        /// Tool-generated. Only modify contents inside the section designated by your team tags.
        /// </summary>
        #region  GetColumns
        private System.Collections.Generic.IList<Column> GetColumns() {
            // Span and Nesting each own their own column list, so the type test picks which
            // OwnedColumns to return.
            if (this is Nesting) {
                return (this as Nesting).OwnedColumns;
            } else {
                if (this is Span) {
                    return (this as Span).OwnedColumns;
                }
                else {
                    return null;
                }
            }
        }
        #endregion
        /// <summary>
        /// Tool-generated. Only modify contents inside the section designated by your team tags.
        /// </summary>
        #region  RefreshTransientSubColumnsBase
        public void RefreshTransientSubColumnsBase(bool useSubColumnDisplay) {
            // Nothing to do when display was off on the previous call and is still off: either the
            // earlier off call already cleared the columns, or this is the first call.
            if (!_useSubColumnDisplayOnLastRun && !useSubColumnDisplay) {
                return;
            }
            // Stored before any work so the next call can tell whether this one turned display on
            // or off.
            _useSubColumnDisplayOnLastRun = useSubColumnDisplay;
            // Turning display off unlinks AsTransientSubCol and empties TransientSubCols on every
            // column; here the sub-columns are only removed from the collection, whereas the on
            // branch deletes stale ones as objects.
            if (!useSubColumnDisplay) {
                foreach (Column col in GetColumns()) {
                    col.AsTransientSubCol = null;
                    col.TransientSubCols.Clear();
                }
            }
            else {
                var colsdict = new System.Collections.Generic.Dictionary<string, Column>();
                // Keyed by lowercase column name; each value lists every request aimed at that
                // column. For example, columns Price with ExpressionForVisible set and
                // Price_Visible give key price two rows: (_visible, Price_Visible) and
                // (VISIBLESTANDARD, Price).
                var colsdictOfGroup = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<ShortLivedGroupRow>>();
                //first enter all requests into colsdictofgroup, so we have all names with their list of requests
                foreach (Column col in GetColumns()) {
                    // Names are compared lowercase, so Price_Visible and price_visible both count
                    // as the _visible suffix for price; ToLower follows the current culture.
                    string lowname = col.Name.ToLower();
                    colsdict[lowname] = col;
                    // A name ending with a suffix files a request under the name minus that
                    // suffix, even if no column has that base name; such a request is never looked
                    // up in the second pass and so has no effect.
                    CheckPostFix(colsdictOfGroup, col, lowname, "_visible");
                    CheckPostFix(colsdictOfGroup, col, lowname, "_readonly");
                    CheckPostFix(colsdictOfGroup, col, lowname, "_label");
                    CheckPostFix(colsdictOfGroup, col, lowname, "_style");
                    //now, analyze if we should add additional columns due to referencing expressions where subname is us
                    //all one by one except the Label/style that can only be overriden with their own expressions
                    if (!string.IsNullOrEmpty(col.StyleRef)) {
                        // Standard requests are filed under the column's own name and carry the
                        // column itself, which is how MergeExistingTransientSubColsWithNewList
                        // later tells them apart from suffix requests. No standard request exists
                        // for labels, so a label sub-column only comes from a column ending in
                        // _label.
                        EnsureGroupListAndAdd(colsdictOfGroup, col, lowname, "STYLESTANDARD");
                    }
                    if (!string.IsNullOrEmpty(col.ExpressionForVisible)) {
                        EnsureGroupListAndAdd(colsdictOfGroup, col, lowname, "VISIBLESTANDARD");
                    }
                    if (!string.IsNullOrEmpty(col.ExpressionForReadOnly)) {
                        EnsureGroupListAndAdd(colsdictOfGroup, col, lowname, "READONLYSTANDARD");
                    }
                }
                //update grouped entries according to requests, so we have an overview of if we need to add, skip, or delete
                foreach (Column col in GetColumns()) {
                    // A separate second pass is needed because requests for a column can come from
                    // columns that appear later in the list, so no column can be reconciled until
                    // every column has been scanned.
                    string lowname = col.Name.ToLower();
                    System.Collections.Generic.List<ShortLivedGroupRow> grouplist;
                    // The lookup uses the same lowercase key, so two columns whose names differ
                    // only by case share one request list, including its Handled flags.
                    if (colsdictOfGroup.TryGetValue(lowname, out grouplist)) {
                        //merge old with new list
                        MergeExistingTransientSubColsWithNewList(col, grouplist);
                    }
                    else {
                        //delete all, these are old
                        foreach (var sublet in col.TransientSubCols.ToArray()) {
                            // ToArray takes a snapshot so the loop does not walk the live
                            // collection while objects from it are deleted.
                            sublet.AsIObject().Delete();
                        }
                    }
                }
            }
        }
        #endregion
        /// <summary>
        /// Tool-generated. Only modify contents inside the section designated by your team tags.
        /// </summary>
        #region  MergeExistingTransientSubColsWithNewList
        private void MergeExistingTransientSubColsWithNewList(Column col, System.Collections.Generic.List<ShortLivedGroupRow> grouplist) {
            //check if some still fit
            foreach (TransientSubCol sublet in col.TransientSubCols.ToArray()) {
                //look if still exist in new shortlived list of entries to add/update
                bool found = false;
                // Every request is tested against every existing sub-column without stopping at
                // the first match, so one sub-column can mark several requests handled and one
                // request can keep several sub-columns alive.
                foreach (ShortLivedGroupRow glist in grouplist) {
                    if (StillValidFit(col, glist, sublet)) {
                        found = true;
                        glist.Handled = true;
                    }
                }
                // A sub-column that fits no request is stale, for example its expression was
                // cleared or its suffix column was renamed, and it is deleted.
                if (!found) {
                    //delete
                    sublet.AsIObject().Delete();
                }
            }
            //Handle those that were not handled above
            foreach (var ghandle1 in grouplist) {
                // Each request no existing sub-column satisfied gets a new TransientSubCol,
                // created in this object's service provider and attached to col before its fields
                // are filled in.
                if (!ghandle1.Handled) {
                    TransientSubCol addnew = new TransientSubCol(global::Eco.ObjectRepresentation.EcoObjectExtensions.ServiceProvider(this));
                    col.TransientSubCols.Add(addnew);
                    addnew._ReasonForAdd = ghandle1.ReasonForAdd;
                    // The used column's name is captured at creation so StillValidFit can later
                    // detect a rename.
                    addnew._columnNameOnCreation = ghandle1.Column.Name;
                    // Standard requests carry the owning column itself, while suffix requests
                    // carry a different column whose name ends in the suffix, so this comparison
                    // picks the branch.
                    if (col == ghandle1.Column) {
                        //Standard
                        var r = ghandle1.ReasonForAdd;
                        // Each standard reason sets its one matching flag; a request carrying col
                        // with any other reason matches no flag, and the sub-column just added is
                        // deleted again.
                        if (r == "STYLESTANDARD") addnew.IsStdStyle = true;
                        else if (r == "VISIBLESTANDARD") addnew.IsStdVis = true;
                        else if (r == "READONLYSTANDARD") addnew.IsStdRO = true;
                        else addnew.AsIObject().Delete();
                    } else {
                        //suffix standard
                        addnew.UsedColumn = ghandle1.Column;
                        // The suffix column is moved into the same PlacingContainer as the column
                        // it modifies, so both share one container.
                        addnew.UsedColumn.PlacingContainer = col.PlacingContainer;
                    }
                }
            }
        }
        #endregion
        /// <summary>
        /// Tool-generated. Only modify contents inside the section designated by your team tags.
        /// </summary>
        #region  StillValidFit
        private bool StillValidFit(Column col, ShortLivedGroupRow shortlived, TransientSubCol existing) {
            // A fit needs equal reasons. A standard sub-column fits only if it belongs to col and
            // the request comes from col itself. A suffix sub-column fits while its used column
            // keeps the exact, case-sensitive name it had at creation: renaming Price_Visible to
            // Price_VISIBLE keeps the request under price, but the name check fails, so the old
            // sub-column is deleted and a new one is made with the new name.
            if (shortlived.ReasonForAdd == existing._ReasonForAdd) {
                // A standard sub-column (no used column) fits only a request for the column that owns it.
                if (existing.UsedColumn == null && existing.OwningColumn == col && shortlived.Column == col)
                    return true;
                else if (existing.UsedColumn != null)
                    return (existing.UsedColumn.Name == existing._columnNameOnCreation);
                else
                    return false;
            }
            // Different reasons never fit, for example a _visible sub-column tested against a
            // VISIBLESTANDARD request.
            return false;
        }
        #endregion
        /// <summary>
        /// Tool-generated. Only modify contents inside the section designated by your team tags.
        /// </summary>
        #region  EnsureGroupListAndAdd
        private void EnsureGroupListAndAdd(System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<ShortLivedGroupRow>> colsdictOfGroup, Column col, string lowname, string reason) {
            // Appends the request to the list for lowname, creating the list on first use;
            // duplicates are kept, so the same column and reason added twice give two rows.
            if (colsdictOfGroup.ContainsKey(lowname)) {
                //add to list
                colsdictOfGroup[lowname].Add(new ShortLivedGroupRow() { Column = col, ReasonForAdd = reason});
            } else {
                //add new list with one entry
                var addRow = new System.Collections.Generic.List<ShortLivedGroupRow>();
                addRow.Add(new ShortLivedGroupRow() { Column = col, ReasonForAdd = reason });
                colsdictOfGroup.Add(lowname, addRow);
            }
        }
        #endregion
        /// <summary>
        /// Tool-generated. Only modify contents inside the section designated by your team tags.
        /// </summary>
        #region  CheckPostFix
        private void CheckPostFix(System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<ShortLivedGroupRow>> colsdictOfGroup, Column col, string lowname, string postfix) {
            // The suffix is matched against the already lowercased name, and the suffix itself,
            // underscore included, becomes the reason.
            if (lowname.EndsWith(postfix)) {
                // For amount_readonly with _readonly, length 15 minus 9 leaves 6, so the base name
                // is amount; a column named just _readonly gives an empty base name.
                string basename = lowname.Substring(0, lowname.Length - postfix.Length);
                EnsureGroupListAndAdd(colsdictOfGroup, col, basename, postfix);
            }
        }
        #endregion
        #endregion
        /// <summary>
        /// Tool-generated. Only modify contents inside the section designated by your team tags.
        /// </summary>
        #region  ActionsAvailableForActionButtonDerive
        #region Eco DeriveMethod body
        private void ActionsAvailableForActionButtonDerive(ref global::System.Collections.Generic.List<AbstractAction> res) {
            // The ref argument is replaced with a fresh list, so whatever the caller passed in is
            // discarded; when no class is found, the result stays empty.
            res = new global::System.Collections.Generic.List<AbstractAction>();
            Eco.ModelLayer.Class cl = null;
            // The class comes from Span.Class or Nesting.Class; the two type tests are
            // independent, and for any other subtype cl stays null.
            if (this is Span) cl = (this as Span).Class;

            if (this is Nesting) cl = (this as Nesting).Class;
            if (cl != null) {
                // Walks the class and its ancestors, so actions defined on a superclass are
                // offered too; each class's non-drag actions are added in the order the sequences
                // yield them.
                foreach (Eco.ModelLayer.Class superclass in cl.AllSuperClassesAndSelf) {
                    foreach (ClassAction ca in global::Eco.ModelLayer.Class_ClassActions_Extender.ClassActions(superclass)) {
                        if (!ca.IsDragAction)
                            res.Add(ca);
                    }
                }
                // The owning span's context actions follow the class actions, but only inside the
                // cl check, so a span or nesting without a class gets none of them either.
                if (OwningSpan != null) {
                    foreach (ContextAction ca in OwningSpan.ContextActions) res.Add(ca);
                }
            }
        }
        #endregion
        #endregion
        #region Get/set implementation
        /// <summary>
        /// Tool-generated. Only modify contents inside the section designated by your team tags.
        /// </summary>
        #region id
        [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id="1480b1aa-1af0-442c-909f-924d1e7483b4", Index=11)]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public string id {
            #region get property implementation
            get {
                // Index 11 matches Eco_LoopbackIndices.id. Each accessor below reads its slot from
                // eco_Content and, on write, also passes the member name, so every index has to
                // stay in step with the constants at the end of the class.
                return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(11, typeof(string))));
            }
            #endregion
            #region set property implementation
            set {
                this.eco_Content.set_MemberByIndex_OfflineAware(11, value, "id");
            }
            #endregion
        }
        #endregion
        
        /// <summary>
        /// Tool-generated. Only modify contents inside the section designated by your team tags.
        /// </summary>
        #region ExpressionActAsForActions
        [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.AllowNULL", "True")]
        [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.Length", "-1")]
        [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id="b5210649-47c2-40c2-a1d2-f00b02f5d58a", Index=12)]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public string ExpressionActAsForActions {
            #region get property implementation
            get {
                // Index 12; AllowNULL is tagged True, and a stored null comes back as null through
                // the string cast.
                return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(12, typeof(string))));
            }
            #endregion
            #region set property implementation
            set {
                this.eco_Content.set_MemberByIndex_OfflineAware(12, value, "ExpressionActAsForActions");
            }
            #endregion
        }
        #endregion
        
        /// <summary>
        /// Tool-generated. Only modify contents inside the section designated by your team tags.
        /// </summary>
        #region CodeComment
        [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("ModelLayer.DefaultValue", "")]
        [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.Length", "-1")]
        [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id="e844ca3c-f447-41d2-a4b4-d2f761b307a8", Index=13)]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public string CodeComment {
            #region get property implementation
            get {
                // Index 13; the tags give an empty default value and an unbounded length of -1.
                return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(13, typeof(string))));
            }
            #endregion
            #region set property implementation
            set {
                this.eco_Content.set_MemberByIndex_OfflineAware(13, value, "CodeComment");
            }
            #endregion
        }
        #endregion
        
        /// <summary>
        /// Tool-generated. Only modify contents inside the section designated by your team tags.
        /// </summary>
        #region Presentation
        [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.DerivationOCL", "if self.oclType=Span then\r\n self.safecast(Span).Category.Name+\':\'+self.safecast(Span).Name \r\nelse\r\n self.safecast(Nesting).OwningSpan.Category.Name+\':\'+self.safecast(Nesting).OwningSpan.Name+\'.\'+self.safecast(Nesting).Name\r\nendif")]
        [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("derived", "True")]
        [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("persistence", "transient")]
        [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.AllowNULL", "True")]
        [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id="f53c4838-4abd-437a-97df-e25c0894b4a6", Index=14)]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public string Presentation {
            #region get property implementation
            get {
                // Get-only; the tag's OCL defines the value. A span gives category name, colon,
                // span name, for example Sales:Orders, and a nesting gives its owning span's form
                // plus a dot and its own name, for example Sales:Orders.Lines.
                return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(14, typeof(string))));
            }
            #endregion
        }
        #endregion
        
        /// <summary>
        /// Tool-generated. Only modify contents inside the section designated by your team tags.
        /// </summary>
        #region OptOutActions
        [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
        [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.DerivationOCL", "self.safeCast(Span).OptOutActionInSpan.AbstractAction->union(self.safeCast(Nesting).OptOutActionInNesting.AbstractAction)->asSet")]
        [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..*")]
        [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(ExtendedModelLayerPackage.SpanNestingBaseSpanNestingBaseOptOutActionsAbstractActionOptOutActions), Index=1)]
        [global::Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="17169971-9b9d-4544-b344-deab7af9e8f3", Index=15)]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public global::Eco.ObjectImplementation.IEcoList<AbstractAction> OptOutActions {
            #region get property implementation
            get {
                // Get-only; the OCL unions the opt-out actions of a span or of a nesting and turns
                // the result into a set, so each action appears once.
                return ((global::Eco.ObjectImplementation.IEcoList<AbstractAction>)(this.eco_Content.get_MemberByIndex_OfflineAware(15, typeof(global::Eco.ObjectImplementation.IEcoList<AbstractAction>))));
            }
            #endregion
        }
        #endregion
        
        /// <summary>
        /// Tool-generated. Only modify contents inside the section designated by your team tags.
        /// </summary>
        #region PlacingContainer
        [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.Embed", "False")]
        [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
        [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..1")]
        [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("aggregation", global::Eco.UmlRt.AggregationKind.Composite)]
        [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(ExtendedModelLayerPackage.SpanNestingBaseSpanNestingBasePlacingContainerPlacingContainer), Index=1)]
        [global::Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="2fdea5a7-36e7-45f5-8f55-80c68604e7d0", Index=16)]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public PlacingContainer PlacingContainer {
            #region get property implementation
            get {
                // The container this span or nesting sits in: zero or one, tagged as a composite,
                // non-embedded association end.
                return ((PlacingContainer)(this.eco_Content.get_MemberByIndex_OfflineAware(16, typeof(PlacingContainer))));
            }
            #endregion
            #region set property implementation
            set {
                this.eco_Content.set_MemberByIndex_OfflineAware(16, value, "PlacingContainer");
            }
            #endregion
        }
        #endregion
        
        /// <summary>
        /// Tool-generated. Only modify contents inside the section designated by your team tags.
        /// </summary>
        #region OwningSpan
        [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
        [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.DerivationOCL", "if self.OclType=Span then\r\n self.safeCast(Span)\r\nelse\r\n  self.safeCast(Nesting).Span\r\nendif")]
        [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "1")]
        [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(ExtendedModelLayerPackage.SpanOwningSpanSpanNestingBaseSpanNestingBaseOwningSpan), Index=1)]
        [global::Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="442a5054-3993-4ed5-a16c-a3b97923a93f", Index=17)]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public Span OwningSpan {
            #region get property implementation
            get {
                // Per the OCL, a span is its own owning span and a nesting gives its Span;
                // ActionsAvailableForActionButtonDerive still tests the result for null despite
                // the multiplicity of 1.
                return ((Span)(this.eco_Content.get_MemberByIndex_OfflineAware(17, typeof(Span))));
            }
            #endregion
        }
        #endregion
        
        /// <summary>
        /// Tool-generated. Only modify contents inside the section designated by your team tags.
        /// </summary>
        #region ClassDerived
        [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
        [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.DerivationOCL", "if self.oclType=Span then\r\n  self.safecast(Span).Class\r\nelse\r\n  self.safecast(Nesting).Class\r\nendif\r\n")]
        [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.DerivationOCLSet", "if self.oclType=Span then\r\n  self.safecast(Span).Class:=vInputParameter\r\nelse\r\n  self.safecast(Nesting).Class:=vInputParameter\r\nendif\r\n")]
        [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..1")]
        [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(ExtendedModelLayerPackage.SpanNestingBaseSpanNestingBaseClassDerivedClassClassDerived), Index=0)]
        [global::Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="4693cd7a-cd9a-4a15-922f-2163dd57151c", Index=18)]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public global::Eco.ModelLayer.Class ClassDerived {
            #region get property implementation
            get {
                // Getter and setter are both tied by OCL to the Class of the span or nesting;
                // set_MemberByIndex case 18 writes through the setter here.
                return ((global::Eco.ModelLayer.Class)(this.eco_Content.get_MemberByIndex_OfflineAware(18, typeof(global::Eco.ModelLayer.Class))));
            }
            #endregion
            #region set property implementation
            set {
                // The set OCL assigns the incoming value to Span.Class or Nesting.Class, depending
                // on the concrete type.
                this.eco_Content.set_MemberByIndex_OfflineAware(18, value, "ClassDerived");
            }
            #endregion
        }
        #endregion
        
        /// <summary>
        /// Tool-generated. Only modify contents inside the section designated by your team tags.
        /// </summary>
        #region ColumnsUnFiltered
        [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.DerivationOCL", "if self.OclIsTypeOf(Span) then\r\n  self.safecast(Span).OwnedColumns\r\nelse\r\n  self.safecast(Nesting).OwnedColumns\r\nendif\r\n")]
        [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..*")]
        [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(ExtendedModelLayerPackage.ColumnColumnsUnFilteredSpanNestingBaseSpanNestingBase2), Index=1)]
        [global::Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="783cd806-3bd7-4b1a-a5c9-bad00039301c", Index=19)]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public global::Eco.ObjectImplementation.IEcoList<Column> ColumnsUnFiltered {
            #region get property implementation
            get {
                // All owned columns of the span or nesting, unfiltered, in contrast to
                // ColumnsInGroupBoxOrder.
                return ((global::Eco.ObjectImplementation.IEcoList<Column>)(this.eco_Content.get_MemberByIndex_OfflineAware(19, typeof(global::Eco.ObjectImplementation.IEcoList<Column>))));
            }
            #endregion
        }
        #endregion
        
        /// <summary>
        /// Tool-generated. Only modify contents inside the section designated by your team tags.
        /// </summary>
        #region ActionsAvailableForActionButton
        [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
        [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..*")]
        [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(ExtendedModelLayerPackage.SpanNestingBaseSpanNestingBaseActionsAvailableForActionButtonAbstractActionActionsAvailableForActionButton), Index=1)]
        [global::Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="7ac5f792-4e33-4c92-b77e-8079529a50a6", Index=20)]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public global::Eco.ObjectImplementation.IEcoList<AbstractAction> ActionsAvailableForActionButton {
            #region get property implementation
            get {
                return ((global::Eco.ObjectImplementation.IEcoList<AbstractAction>)(this.eco_Content.get_MemberByIndex_OfflineAware(20, typeof(global::Eco.ObjectImplementation.IEcoList<AbstractAction>))));
            }
            #endregion
        }
        #endregion
        
        /// <summary>
        /// Tool-generated. Only modify contents inside the section designated by your team tags.
        /// </summary>
        #region ContextAction
        [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
        [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..*")]
        [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(ExtendedModelLayerPackage.SpanNestingBaseOnlyInThisContextActionContextAction), Index=1)]
        [global::Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="7ed2e41a-130d-40fb-a373-34eb437a2461", Index=21)]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public global::Eco.ObjectImplementation.IEcoList<ContextAction> ContextAction {
            #region get property implementation
            get {
                return ((global::Eco.ObjectImplementation.IEcoList<ContextAction>)(this.eco_Content.get_MemberByIndex_OfflineAware(21, typeof(global::Eco.ObjectImplementation.IEcoList<ContextAction>))));
            }
            #endregion
        }
        #endregion
        
        /// <summary>
        /// Tool-generated. Only modify contents inside the section designated by your team tags.
        /// </summary>
        #region ColumnsInGroupBoxOrder
        [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.DerivationOCL", "if self.OclIsTypeOf(Span) then\r\n  self.safecast(Span).OwnedColumns->select(c|not c.HideDueToSubColumn)->select(c|c.PlacingContainer->isempty)->orderby(x|x.SorterWhenConsideringGroupBox)\r\nelse\r\n  self.safecast(Nesting).OwnedColumns->select(c|not c.HideDueToSubColumn)->select(c|c.PlacingContainer->isempty)->orderby(x|x.SorterWhenConsideringGroupBox)\r\nendif")]
        [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
        [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..*")]
        [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(ExtendedModelLayerPackage.SpanNestingBaseSpanNestingBaseColumnColumnsInGroupBoxOrder), Index=0)]
        [global::Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="9fcb25e1-080e-438c-b5c3-bc43a4cc8bd3", Index=22)]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public global::Eco.ObjectImplementation.IEcoList<Column> ColumnsInGroupBoxOrder {
            #region get property implementation
            get {
                // Per the OCL: owned columns that are neither hidden by a sub-column nor placed in
                // a container, ordered by SorterWhenConsideringGroupBox; a suffix column that
                // MergeExistingTransientSubColsWithNewList moves into a non-empty container drops
                // out of this list.
                return ((global::Eco.ObjectImplementation.IEcoList<Column>)(this.eco_Content.get_MemberByIndex_OfflineAware(22, typeof(global::Eco.ObjectImplementation.IEcoList<Column>))));
            }
            #endregion
        }
        #endregion
        #endregion
        #region Name constants
        /// <summary>
        /// Tool-generated. Only modify contents inside the section designated by your team tags.
        /// </summary>
        public struct Eco_LoopbackIndices {
            
            /// <summary>
            /// This class's members occupy indices 11 to 22; lower indices belong to the base
            /// class, which is why the by-index overrides pass them on.
            /// </summary>
            public const int Eco_FirstMember = 11;

            public const int id = 11;

            public const int ExpressionActAsForActions = 12;

            public const int CodeComment = 13;

            public const int Presentation = 14;

            public const int OptOutActions = 15;

            public const int PlacingContainer = 16;

            public const int OwningSpan = 17;

            public const int ClassDerived = 18;

            public const int ColumnsUnFiltered = 19;

            public const int ActionsAvailableForActionButton = 20;

            public const int ContextAction = 21;

            public const int ColumnsInGroupBoxOrder = 22;

            /// <summary>
            /// One past the last index, 22, so 23 indexed members exist when inherited ones are
            /// counted.
            /// </summary>
            public const int Eco_MemberCount = 23;
        }
        #endregion
    }

    /// <summary>
    /// This Source Code file is a part of the Analysis Layer. Located: Model(Diagram Designer). (Generated code file identifier: 9737a9e0-c687-40ee-a01f-19213793d16e)
    /// </summary>
    [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id="9737a9e0-c687-40ee-a01f-19213793d16e")]
    [global::Eco.UmlCodeAttributes.PreserveAttribute()]
    [global::Eco.UmlCodeAttributes.ChecksumAttribute(428857511)]
    public class SpanValidationRule : global::Eco.ModelLayer.MdrSuper {
        
        /// <summary>
        /// Tool-generated. Only modify contents inside the section designated by your team tags.
        /// </summary>
        #region ECO#
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public SpanValidationRule(global::Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) : 
                base(serviceProvider) {
            // Same construction pattern as the base class above: a failure inside the try
            // deinitializes the object and rethrows.
            try {
            }
            catch (System.Exception ) {
                this.Deinitialize(serviceProvider);
                throw;
            }
        }
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public SpanValidationRule(global::Eco.ObjectImplementation.IContent content) : 
                base(content) {
        }
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public SpanValidationRule() : 
                base() {
            // Offline store for instances made without a service provider; every accessor below
            // goes through it.
            this.eco_Content = new global::Eco.ObjectImplementation.EcoOfflineValues();
        }
        #endregion
        #region Set properties
        /// <summary>
        /// Tool-generated. Only modify contents inside the section designated by your team tags.
        /// </summary>
        #region Eco set property
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public override void set_MemberByIndex(int index, object value) {
            // Every index, this class's own 2 to 6 included, is passed to the base implementation
            // unchanged.
            base.set_MemberByIndex(index, value);
        }
        #endregion
        #endregion
        #region Get properties
        /// <summary>
        /// Tool-generated. Only modify contents inside the section designated by your team tags.
        /// </summary>
        #region Eco get properties
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public override object get_MemberByIndex(int index) {
            // Reads by index also go entirely to the base implementation.
            return base.get_MemberByIndex(index);
        }
        #endregion
        #endregion
        #region Get/set implementation
        /// <summary>
        /// Tool-generated. Only modify contents inside the section designated by your team tags.
        /// </summary>
        #region Expression
        [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id="2982ec18-2ee9-4ff0-946f-d2578c9264af", Index=2)]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public string Expression {
            #region get property implementation
            get {
                // Expression sits at index 2; the indices used by these accessors must match
                // Eco_LoopbackIndices below.
                return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(2, typeof(string))));
            }
            #endregion
            #region set property implementation
            set {
                this.eco_Content.set_MemberByIndex_OfflineAware(2, value, "Expression");
            }
            #endregion
        }
        #endregion
        
        /// <summary>
        /// Tool-generated. Only modify contents inside the section designated by your team tags.
        /// </summary>
        #region Message
        [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id="8a39b681-64e1-4087-a990-cfdd19fcc34f", Index=3)]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public string Message {
            #region get property implementation
            get {
                // Message is stored at index 3 and read back through the string cast.
                return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(3, typeof(string))));
            }
            #endregion
            #region set property implementation
            set {
                this.eco_Content.set_MemberByIndex_OfflineAware(3, value, "Message");
            }
            #endregion
        }
        #endregion
        
        /// <summary>
        /// Tool-generated. Only modify contents inside the section designated by your team tags.
        /// </summary>
        #region Name
        [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id="d2e5a1ad-d3e6-4f28-8296-b953ca4318da", Index=4)]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public string Name {
            #region get property implementation
            get {
                // Name is stored at index 4 of this class.
                return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(4, typeof(string))));
            }
            #endregion
            #region set property implementation
            set {
                this.eco_Content.set_MemberByIndex_OfflineAware(4, value, "Name");
            }
            #endregion
        }
        #endregion
        
        /// <summary>
        /// Tool-generated. Only modify contents inside the section designated by your team tags.
        /// </summary>
        #region ValidatesColumns
        [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
        [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..*")]
        [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(ExtendedModelLayerPackage.SpanValidationRuleRulesColumnValidatesColumns), Index=1)]
        [global::Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="843821ec-a1f3-4daa-aa0a-ff2f5b3917c9", Index=5)]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public global::Eco.ObjectImplementation.IEcoList<Column> ValidatesColumns {
            #region get property implementation
            get {
                // Get-only list of the columns this rule applies to, zero or more.
                return ((global::Eco.ObjectImplementation.IEcoList<Column>)(this.eco_Content.get_MemberByIndex_OfflineAware(5, typeof(global::Eco.ObjectImplementation.IEcoList<Column>))));
            }
            #endregion
        }
        #endregion
        
        /// <summary>
        /// Tool-generated. Only modify contents inside the section designated by your team tags.
        /// </summary>
        #region Span
        [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
        [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..1")]
        [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(ExtendedModelLayerPackage.SpanSpanSpanValidationRuleSpanValidations), Index=0)]
        [global::Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="863d75d5-282b-481d-bf89-c5704b54ec7f", Index=6)]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public Span Span {
            #region get property implementation
            get {
                // The span this rule belongs to, zero or one, and settable directly.
                return ((Span)(this.eco_Content.get_MemberByIndex_OfflineAware(6, typeof(Span))));
            }
            #endregion
            #region set property implementation
            set {
                this.eco_Content.set_MemberByIndex_OfflineAware(6, value, "Span");
            }
            #endregion
        }
        #endregion
        #endregion
        #region Name constants
        /// <summary>
        /// Tool-generated. Only modify contents inside the section designated by your team tags.
        /// </summary>
        public struct Eco_LoopbackIndices {
            
            /// <summary>
            /// This class's members start at index 2, so indices 0 and 1 belong to the base class.
            /// </summary>
            public const int Eco_FirstMember = 2;

            public const int Expression = 2;

            public const int Message = 3;

            public const int Name = 4;

            public const int ValidatesColumns = 5;

            public const int Span = 6;

            /// <summary>
            /// One past Span at index 6, giving seven indexed members in all.
            /// </summary>
            public const int Eco_MemberCount = 7;
        }
        #endregion
    }
}
