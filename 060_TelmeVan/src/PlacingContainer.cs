/*
 * Models one node in a tree of layout containers that hold columns. Nodes are linked through
 * Parent and the ordered ChildContainers list, and a node may point to a SpanNestingBase. Each
 * property reads and writes the ECO content store at a fixed slot from Eco_LoopbackIndices, and
 * several string properties are derived from OCL expressions instead of being stored. The
 * hand-written methods walk the tree: a recursive pair first saves each container's column order
 * into Column.PCIndex and later rebuilds that order from it, while the upward walks stop at the
 * root, where Parent is null. Methods with model bodies are dispatched by name through
 * AsIObject().Invoke.
 */
using System;
using System.Linq;
using ExtendedModelLayerPackage;
using Eco.Gui;
using System.ComponentModel;
using Eco.UmlCodeAttributes;
using Eco.UmlGeneratedCodeSupport;
using Eco.ObjectRepresentation;
using Eco.ObjectImplementation;

namespace TelmeVan
{
    // UmlCode ModelElement
    [UmlElement(Id="4982011e-c37c-4c68-b71b-a1ba44b406d4")]
    [Preserve]
	[Checksum(1716478367)]
    public class PlacingContainer : Eco.ModelLayer.ModelElement
	{
		/// <summary>
		/// Numbers this container's columns 0, 1, 2 and so on in their current list order, then
		/// does the same in every descendant, with each container counting from 0 on its own. For
		/// columns [A, B, C] this sets A.PCIndex=0, B.PCIndex=1 and C.PCIndex=2.
		/// SortColumnsAccordingToPCIndexRecurse reads these values back, so calling this first and
		/// the sort later restores the order saved here.
		/// </summary>
		public void UpdatePCIndexFromColumnOrderRecurse()
		{
			int pcIndexCounter = 0;
			foreach (Column c in Columns)
			{
				c.PCIndex = pcIndexCounter;
				pcIndexCounter++;
			}
			// Children are numbered after this container's own columns, but since each call starts
			// its own counter at 0, the order of visits does not change any result.
			foreach (PlacingContainer subchildpc in ChildContainers) 
				subchildpc.UpdatePCIndexFromColumnOrderRecurse();
		}

        /// <summary>
        /// Does the reverse of UpdatePCIndexFromColumnOrderRecurse: it rebuilds each container's
        /// column list from the saved PCIndex values, handling this container before its
        /// descendants.
        /// </summary>
        public void SortColumnsAccordingToPCIndexRecurse()
        {
            // The comparison subtracts one index from the other, so a negative result puts a
            // first. With PCIndex values 2, 0, 1 the sorted sequence is the column holding 0, then
            // 1, then 2.
            var columns = Columns.Sort((a, b) => (a.PCIndex.HasValue ? a.PCIndex.Value : 0) - (b.PCIndex.HasValue ? b.PCIndex.Value : 0));
            // Each column is re-inserted at its own PCIndex, so the indices are expected to run
            // 0..Count-1 with no gaps. A column with a null PCIndex is counted as 0 here too, as
            // in the sort above.
            foreach (var c in columns)
            {
                Columns.Insert(c.PCIndex.HasValue ? c.PCIndex.Value : 0, c);
            }
            // Each child is sorted only against its own columns' indices, which match the
            // per-container numbering that UpdatePCIndexFromColumnOrderRecurse writes.
            foreach (PlacingContainer subchildpc in ChildContainers)
                subchildpc.SortColumnsAccordingToPCIndexRecurse();
        }

        /// <summary>
        /// Walks from this container up through the Parent links and returns true as soon as
        /// movedpc is met. A true result means movedpc is this container or one of its ancestors.
        /// In that case, making movedpc a child of this container would close a loop in the Parent
        /// chain, and recursive walks such as GetDepth would never reach a null Parent. Reaching
        /// the root without a match gives false.
        /// </summary>
        public bool DoesThisExistAsParent(PlacingContainer movedpc)
        {
            // This is checked before moving up, so passing this container itself also returns
            // true.
            if (this == movedpc)
                return true;
            else if (Parent != null)
                return Parent.DoesThisExistAsParent(movedpc);
            else
                return false;
        }
        /// <summary>
        /// Returns the SpanNestingBase of the tree's root, found by following Parent until it is
        /// null. A SpanNestingBase set on this container or on any ancestor below the root is
        /// ignored. GetOwningSpanNestingBase differs by stopping at the nearest container that has
        /// one.
        /// </summary>
        public SpanNestingBase TopSpanNestingBase()
        {
            if (Parent != null)
                return Parent.TopSpanNestingBase();
            else
                return SpanNestingBase;
        }
        /// <summary>
        /// Counts levels from the root, which has depth 1. A container two Parent links below the
        /// root returns 1 + 1 + 1 = 3.
        /// </summary>
        public int GetDepth()
        {
            if (Parent != null)
                return 1 + Parent.GetDepth();
            else
                return 1;
        }
        /// <summary>
        /// Decides by the root alone. The whole tree counts as a ghost when the root has no
        /// SpanNestingBase, even if this container or an ancestor below the root has one set.
        /// </summary>
        internal bool IsGhost()
        {
            if (Parent != null)
                return Parent.IsGhost();
            else if (SpanNestingBase == null)
                return true;
            else
                return false;
        }

        [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
        public PlacingContainer(IEcoServiceProvider serviceProvider) : base(serviceProvider)
        {
            try
            {
            }
            catch (Exception)
            {
                // If the initialization block throws, Deinitialize undoes the base setup with the
                // same service provider before the exception is rethrown to the caller.
                this.Deinitialize(serviceProvider);
                throw;
            }
        }

        /// <summary>
        /// Wraps content the framework already holds and adds no setup of its own.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
        public PlacingContainer(IContent content) : base(content)
        {
        }

        [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
        public PlacingContainer()
        {
            // Without a service provider, the object keeps its member values in this local
            // EcoOfflineValues store. Every OfflineAware accessor below reads and writes through
            // eco_Content.
            eco_Content = new EcoOfflineValues();
        }

        /// <summary>
        /// Both index-based accessors pass straight through to the base class, so this class adds
        /// no special handling for any member slot.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
        public override void set_MemberByIndex(int index, object value)
        {
            base.set_MemberByIndex(index, value);
        }

        [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
        public override object get_MemberByIndex(int index)
        {
            return base.get_MemberByIndex(index);
        }

        [UmlElement(Id="1bbf1c5d-004c-4bad-b85f-29739c3a821f", Index=Eco_LoopbackIndices.MarginTop)]
        [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
        public int? MarginTop
        {
            // Every stored property follows this pattern: the getter casts the value read from its
            // Eco_LoopbackIndices slot to the declared type, and the setter passes the new value
            // along with the member name. The margins and sizes are declared int?, so the cast
            // also admits a null value.
            get { return (int?)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.MarginTop, typeof(int?)); }
            set { eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.MarginTop, value, "MarginTop"); }
        }

        /// <summary>
        /// Marked AllowNULL in the model, as are StyleDesign, StyleExpression and id, so null is an
        /// accepted value for these strings.
        /// </summary>
        [UmlTaggedValue("Eco.AllowNULL", "True")]
        [UmlElement(Id="22b72606-5f59-48e3-83b0-ece0e40a0b2e", Index=Eco_LoopbackIndices.VisibleExpression)]
        [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
        public string VisibleExpression
        {
            get { return (string)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.VisibleExpression, typeof(string)); }
            set { eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.VisibleExpression, value, "VisibleExpression"); }
        }

        [UmlTaggedValue("Eco.AllowNULL", "True")]
        [UmlElement(Id="25fb9f6c-57a3-4da9-ba01-7012c41528d8", Index=Eco_LoopbackIndices.StyleDesign)]
        [UmlTaggedValue("ModelLayer.DefaultValue", "")]
        [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
        public string StyleDesign
        {
            get { return (string)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.StyleDesign, typeof(string)); }
            set { eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.StyleDesign, value, "StyleDesign"); }
        }

        [UmlElement(Id="295f22ea-01cb-4c83-8cf3-0f18f5d39bd2", Index=Eco_LoopbackIndices.MaxSize)]
        [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
        public int? MaxSize
        {
            get { return (int?)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.MaxSize, typeof(int?)); }
            set { eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.MaxSize, value, "MaxSize"); }
        }

        [UmlTaggedValue("Eco.AllowNULL", "True")]
        [UmlElement(Id="2e4882de-51af-4b30-87d3-41653c20bfa3", Index=Eco_LoopbackIndices.StyleExpression)]
        [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
        public string StyleExpression
        {
            get { return (string)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.StyleExpression, typeof(string)); }
            set { eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.StyleExpression, value, "StyleExpression"); }
        }

        [UmlElement(Id="3a8d2b6f-7e54-4f7a-b86a-dbca2e4b6183", Index=Eco_LoopbackIndices.Grow)]
        [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
        public int? Grow
        {
            get { return (int?)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Grow, typeof(int?)); }
            set { eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Grow, value, "Grow"); }
        }

        [UmlTaggedValue("Eco.AllowNULL", "True")]
        [UmlElement(Id="3c539b10-bde7-43ef-a144-3f7d6de7919d", Index=Eco_LoopbackIndices.DirExpPrimary)]
        [UmlTaggedValue("derived", "True")]
        [UmlTaggedValue("Eco.DerivationOCL", "(self.Type='Row')->casetruefalse('X-Direction','Y-Direction')")]
        [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
        public string DirExpPrimary
        {
            // This property is read-only because it is derived from the OCL on it. It gives
            // 'X-Direction' when Type is Row and 'Y-Direction' for any other Type. DirExpSecondary
            // uses the same test with the results swapped, so the two always name different axes.
            get { return (string)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.DirExpPrimary, typeof(string)); }
        }

        [UmlElement(Id="40b23024-ab5d-424f-bb07-dcd13d3d1c3f", Index=Eco_LoopbackIndices.Type)]
        [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
        public PlacingContainerType Type
        {
            // Type drives DirExpPrimary, DirExpSecondary and the first word of TypePresentation,
            // and through the Parent-based properties it also drives the children's values.
            // Changing Type therefore changes all of these derived values.
            get { return (PlacingContainerType)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Type, typeof(PlacingContainerType)); }
            set { eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Type, value, "Type"); }
        }

        [UmlElement(Id="4103ce2c-4bc0-49d5-b396-d1b11edd2d0b", Index=Eco_LoopbackIndices.MarginBottom)]
        [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
        public int? MarginBottom
        {
            get { return (int?)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.MarginBottom, typeof(int?)); }
            set { eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.MarginBottom, value, "MarginBottom"); }
        }

        [UmlElement(Id="4b01f980-38c0-4c87-8010-5d93fc29ca7e", Index=Eco_LoopbackIndices.MinSize)]
        [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
        public int? MinSize
        {
            get { return (int?)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.MinSize, typeof(int?)); }
            set { eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.MinSize, value, "MinSize"); }
        }

        [UmlElement(Id="4b66fbde-34a9-4f3d-9089-c4f730c7fe6c", Index=Eco_LoopbackIndices.SelfAlign)]
        [UmlTaggedValue("ModelLayer.DefaultValue", "")]
        [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
        public AlignItemType SelfAlign
        {
            get { return (AlignItemType)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.SelfAlign, typeof(AlignItemType)); }
            set { eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.SelfAlign, value, "SelfAlign"); }
        }

        [UmlTaggedValue("Eco.AllowNULL", "True")]
        [UmlElement(Id="540eda82-9757-41f1-b2e8-1f03401f405c", Index=Eco_LoopbackIndices.DirExpSecondary)]
        [UmlTaggedValue("derived", "True")]
        [UmlTaggedValue("Eco.DerivationOCL", "(self.Type='Row')->casetruefalse('Y-Direction','X-Direction')")]
        [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
        public string DirExpSecondary
        {
            get { return (string)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.DirExpSecondary, typeof(string)); }
        }

        [UmlElement(Id="5f92f8f5-e1ba-4842-ba1e-60b3d5d8e0a9", Index=Eco_LoopbackIndices.HideInDesign)]
        [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
        public bool HideInDesign
        {
            get { return (bool)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.HideInDesign, typeof(bool)); }
            set { eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.HideInDesign, value, "HideInDesign"); }
        }

        [UmlTaggedValue("Eco.AllowNULL", "True")]
        [UmlElement(Id="64fe9a30-3c8a-4d41-b450-6d6582b7cd45", Index=Eco_LoopbackIndices.DirExpPrimaryParent)]
        [UmlTaggedValue("Eco.DerivationOCL", "self.Parent->isempty->casetruefalse('Not applicable on root',self.Parent.DirExpPrimary)")]
        [UmlTaggedValue("derived", "True")]
        [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
        public string DirExpPrimaryParent
        {
            // Copies the parent's DirExpPrimary. On the root, where Parent is empty, it returns
            // the text 'Not applicable on root' instead. A child of a Row container therefore
            // reads 'X-Direction' here.
            get { return (string)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.DirExpPrimaryParent, typeof(string)); }
        }

        [UmlElement(Id="6a65bb6c-14b4-45b7-aa20-47330d9fa523", Index=Eco_LoopbackIndices.MarginRight)]
        [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
        public int? MarginRight
        {
            get { return (int?)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.MarginRight, typeof(int?)); }
            set { eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.MarginRight, value, "MarginRight"); }
        }

        [UmlElement(Id="7059cf2e-6ff9-4b22-89d8-30e72d2dc264", Index=Eco_LoopbackIndices.CanScroll)]
        [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
        public bool CanScroll
        {
            get { return (bool)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.CanScroll, typeof(bool)); }
            set { eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.CanScroll, value, "CanScroll"); }
        }

        [UmlElement(Id="763f77aa-8d4c-497f-b321-e5f3ca233438", Index=Eco_LoopbackIndices.Reverse)]
        [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
        public bool Reverse
        {
            get { return (bool)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Reverse, typeof(bool)); }
            set { eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Reverse, value, "Reverse"); }
        }

        [UmlTaggedValue("Eco.AllowNULL", "True")]
        [UmlElement(Id="7e7051ad-1f62-4397-8fb0-060c74b463fa", Index=Eco_LoopbackIndices.id)]
        [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
        public string id
        {
            // OnCreate assigns a freshly generated Guid string to this property, so each container
            // that runs it gets its own id value.
            get { return (string)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.id, typeof(string)); }
            set { eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.id, value, "id"); }
        }

        [UmlElement(Id="8ad443f9-6848-4e8a-a474-83fe62a5bda4")]
        [UmlTaggedValue("Eco.Body", "self.Columns->foreach(c|\r\n  aSpanNestingBase->safecast(Span).OwnedColumns.Add(c); -- one of these will have effect\r\n  aSpanNestingBase->safecast(Nesting).OwnedColumns.Add(c)\r\n);\r\nself.ChildContainers->foreach(pc|pc.EnsureAllColumnsFromPCTreeIsInSpanNestingBase(aSpanNestingBase ))")]
        [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
        public void EnsureAllColumnsFromPCTreeIsInSpanNestingBase(SpanNestingBase aSpanNestingBase)
        {
            // The body runs in the model, not in C#. For each of this container's columns, it adds
            // the column to the OwnedColumns of aSpanNestingBase, once cast to Span and once cast
            // to Nesting. safecast yields nothing for the cast that does not match, so only one of
            // the two adds takes effect. The body then calls itself on every child container, so
            // the columns of the whole subtree end up in the one target.
            this.AsIObject().Invoke("EnsureAllColumnsFromPCTreeIsInSpanNestingBase", new object[] { aSpanNestingBase });
        }

        [UmlElement(Id="95195439-b7e8-4bf3-9e72-b3486ee5ce84", Index=Eco_LoopbackIndices.AlignItem)]
        [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
        public AlignItemType AlignItem
        {
            get { return (AlignItemType)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.AlignItem, typeof(AlignItemType)); }
            set { eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.AlignItem, value, "AlignItem"); }
        }

        [UmlElement(Id="a379ebf8-bdc1-4608-8836-432548c471e3")]
        [UmlTaggedValue("Eco.Body", "self.id:=Guid.NewGuid.asstring")]
        [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
        public virtual void OnCreate()
        {
            // The model body sets id to a new Guid string. This C# method only forwards the call
            // by name with an empty argument array.
            this.AsIObject().Invoke("OnCreate", new object[0]);
        }

        [UmlTaggedValue("Eco.AllowNULL", "True")]
        [UmlElement(Id="b3ee3fd2-104d-45f5-85c6-5b8a877693aa", Index=Eco_LoopbackIndices.DirExpSecondaryParent)]
        [UmlTaggedValue("Eco.DerivationOCL", "self.Parent->isempty->casetruefalse('Not applicable on root',self.Parent.DirExpSecondary)")]
        [UmlTaggedValue("derived", "True")]
        [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
        public string DirExpSecondaryParent
        {
            // Mirrors DirExpPrimaryParent using the parent's DirExpSecondary, and gives the same
            // root text when there is no parent.
            get { return (string)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.DirExpSecondaryParent, typeof(string)); }
        }

        [UmlElement(Id="bbd8b193-2844-4c82-99fd-9a3b3585da7f")]
        [UmlTaggedValue("Eco.Body", "self.SpanNestingBase->notempty->casetruefalse(self.SpanNestingBase,self.Parent.GetOwningSpanNestingBase())")]
        [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
        public SpanNestingBase GetOwningSpanNestingBase()
        {
            // The model body returns this container's own SpanNestingBase when one is set and
            // otherwise asks the parent, so the nearest container up the chain that has one wins.
            // Invoke returns an untyped object, which is cast back here.
            object result = this.AsIObject().Invoke("GetOwningSpanNestingBase", new object[0]);
            return (SpanNestingBase)result;
        }

        [UmlTaggedValue("Eco.AllowNULL", "True")]
        [UmlElement(Id="c3ee54ca-f7eb-4770-91f7-0c311480fab4", Index=Eco_LoopbackIndices.TypePresentation)]
        [UmlTaggedValue("derived", "True")]
        [UmlTaggedValue("Eco.DerivationOCL", "self.Type.asstring+' '+self.FloatInParent->casetruefalse('Float ','')+self.Reverse->casetruefalse('Reverse ','')+self.HideInDesign->casetruefalse('DesignHidden ','')")]
        [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
        public string TypePresentation
        {
            // Derived label made of the text of Type and a space, followed by 'Float ', 'Reverse '
            // and 'DesignHidden ' for each of FloatInParent, Reverse and HideInDesign that is
            // true. A Row container with FloatInParent and HideInDesign set reads 'Row Float
            // DesignHidden ', trailing space included.
            get { return (string)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.TypePresentation, typeof(string)); }
        }

        [UmlElement(Id="c49273f2-2f47-4a14-a29d-5dea995bdbf5", Index=Eco_LoopbackIndices.AlignContent)]
        [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
        public AlignContentType AlignContent
        {
            get { return (AlignContentType)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.AlignContent, typeof(AlignContentType)); }
            set { eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.AlignContent, value, "AlignContent"); }
        }

        [UmlElement(Id="d19ba857-3ebd-4c6f-a55d-e30293d3f0b7", Index=Eco_LoopbackIndices.MarginLeft)]
        [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
        public int? MarginLeft
        {
            get { return (int?)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.MarginLeft, typeof(int?)); }
            set { eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.MarginLeft, value, "MarginLeft"); }
        }

        [UmlElement(Id="d5eab200-0efb-4186-a7ef-03fa9133c06b", Index=Eco_LoopbackIndices.JustifyContent)]
        [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
        public JustifyContentType JustifyContent
        {
            get { return (JustifyContentType)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.JustifyContent, typeof(JustifyContentType)); }
            set { eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.JustifyContent, value, "JustifyContent"); }
        }

        [UmlElement(Id="e217d41c-bc03-4fe2-b71d-75724afb24ef", Index=Eco_LoopbackIndices.SizePercent)]
        [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
        public int? SizePercent
        {
            get { return (int?)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.SizePercent, typeof(int?)); }
            set { eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.SizePercent, value, "SizePercent"); }
        }

        [UmlElement(Id="f0a34074-9dce-4153-91b2-d97d6bf433a6", Index=Eco_LoopbackIndices.HideOverflow)]
        [UmlTaggedValue("ModelLayer.DefaultValue", "false")]
        [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
        public bool HideOverflow
        {
            get { return (bool)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.HideOverflow, typeof(bool)); }
            set { eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.HideOverflow, value, "HideOverflow"); }
        }

        [UmlElement(Id="fe79845e-4e5f-4874-9aa3-3483693e4bcb", Index=Eco_LoopbackIndices.FloatInParent)]
        [UmlTaggedValue("ModelLayer.DefaultValue", "False")]
        [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
        public bool FloatInParent
        {
            get { return (bool)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.FloatInParent, typeof(bool)); }
            set { eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.FloatInParent, value, "FloatInParent"); }
        }

        [UmlElement(Id="fe7c6a61-2c85-400a-835f-c4d4bb25a357", Index=Eco_LoopbackIndices.Wrap)]
        [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
        public bool Wrap
        {
            get { return (bool)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Wrap, typeof(bool)); }
            set { eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Wrap, value, "Wrap"); }
        }

        [UmlElement("AssociationEnd", Id="1a06a1c4-6c6e-44b2-bbb3-44799c752183", Index=Eco_LoopbackIndices.Parent)]
        [UmlMetaAttribute("association", typeof(PlacingContainerChildContainersPlacingContainerParent), Index=0)]
        [UmlMetaAttribute("multiplicity", "0..1")]
        [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
        [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
        public PlacingContainer Parent
        {
            // Parent is 0..1 and is null on the root, and every upward walk in this class stops on
            // that null. Parent and ChildContainers are the two ends of the same association, at
            // index 0 and 1.
            get { return (PlacingContainer)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Parent, typeof(PlacingContainer)); }
            set { eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Parent, value, "Parent"); }
        }

        [UmlElement("AssociationEnd", Id="76eeb581-c6e3-4972-b9ed-e94b505c0b27", Index=Eco_LoopbackIndices.Columns)]
        [UmlMetaAttribute("association", typeof(ColumnColumnsPlacingContainerPlacingContainer), Index=1)]
        [UmlMetaAttribute("multiplicity", "0..*")]
        [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
        [UmlTaggedValue("Eco.Ordered", "True")]
        [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
        public IEcoList<Column> Columns
        {
            // The list is ordered and has no setter, so callers change it in place, as the sort
            // and insert above do. Its order is what UpdatePCIndexFromColumnOrderRecurse records.
            get { return (IEcoList<Column>)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Columns, typeof(IEcoList<Column>)); }
        }

        [UmlElement("AssociationEnd", Id="79921586-a2e7-455f-bdea-a8a2f3a97a6e", Index=Eco_LoopbackIndices.ColumnsInGroupBoxOrder)]
        [UmlMetaAttribute("association", typeof(PlacingContainerPlacingContainer2ColumnColumnsInGroupBoxOrder), Index=1)]
        [UmlMetaAttribute("multiplicity", "0..*")]
        [UmlTaggedValue("Eco.DerivationOCL", "self.Columns->select(c|not c.HideDueToSubColumn)->orderby(x|x.SorterWhenConsideringGroupBox)")]
        [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
        public IEcoList<Column> ColumnsInGroupBoxOrder
        {
            // A derived view of Columns that drops the columns whose HideDueToSubColumn is true
            // and orders the rest by SorterWhenConsideringGroupBox. It can therefore differ from
            // Columns in both its members and their order.
            get { return (IEcoList<Column>)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ColumnsInGroupBoxOrder, typeof(IEcoList<Column>)); }
        }

        [UmlElement("AssociationEnd", Id="9d4f515d-549f-44ef-ae41-93f11bd5a5f9", Index=Eco_LoopbackIndices.ChildContainers)]
        [UmlMetaAttribute("aggregation", Eco.UmlRt.AggregationKind.Composite)]
        [UmlMetaAttribute("association", typeof(PlacingContainerChildContainersPlacingContainerParent), Index=1)]
        [UmlMetaAttribute("multiplicity", "0..*")]
        [UmlTaggedValue("Eco.Ordered", "True")]
        [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
        [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
        public IEcoList<PlacingContainer> ChildContainers
        {
            // With composite aggregation, the child containers belong to this container. This
            // ordered list is what each recursive method above iterates.
            get { return (IEcoList<PlacingContainer>)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ChildContainers, typeof(IEcoList<PlacingContainer>)); }
        }

        [UmlElement("AssociationEnd", Id="cb4c4a01-8d46-448a-bdf5-d8ddd46c6820", Index=Eco_LoopbackIndices.SpanNestingBase)]
        [UmlMetaAttribute("association", typeof(SpanNestingBaseSpanNestingBasePlacingContainerPlacingContainer), Index=0)]
        [UmlMetaAttribute("multiplicity", "0..1")]
        [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
        [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
        public SpanNestingBase SpanNestingBase
        {
            // IsGhost and TopSpanNestingBase look only at the root's value of this link.
            // GetOwningSpanNestingBase uses the first value found going up from this container.
            get { return (SpanNestingBase)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.SpanNestingBase, typeof(SpanNestingBase)); }
            set { eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.SpanNestingBase, value, "SpanNestingBase"); }
        }

        /// <summary>
        /// Slot numbers for each member. Both the UmlElement Index attributes and the accessors use
        /// these constants, so a property and its attribute always point at the same slot.
        /// </summary>
        public struct Eco_LoopbackIndices
        {
            /// <summary>
            /// This class's own members use slots 11 through 43. Eco_FirstMember is the first slot,
            /// and Eco_MemberCount is one past the last (43 + 1 = 44).
            /// </summary>
            public const int Eco_FirstMember = 11;
            public const int MarginTop = 11;
            public const int VisibleExpression = 12;
            public const int StyleDesign = 13;
            public const int MaxSize = 14;
            public const int StyleExpression = 15;
            public const int Grow = 16;
            public const int DirExpPrimary = 17;
            public const int Type = 18;
            public const int MarginBottom = 19;
            public const int MinSize = 20;
            public const int SelfAlign = 21;
            public const int DirExpSecondary = 22;
            public const int HideInDesign = 23;
            public const int DirExpPrimaryParent = 24;
            public const int MarginRight = 25;
            public const int CanScroll = 26;
            public const int Reverse = 27;
            public const int id = 28;
            public const int AlignItem = 29;
            public const int DirExpSecondaryParent = 30;
            public const int TypePresentation = 31;
            public const int AlignContent = 32;
            public const int MarginLeft = 33;
            public const int JustifyContent = 34;
            public const int SizePercent = 35;
            public const int HideOverflow = 36;
            public const int FloatInParent = 37;
            public const int Wrap = 38;
            public const int Parent = 39;
            public const int Columns = 40;
            public const int ColumnsInGroupBoxOrder = 41;
            public const int ChildContainers = 42;
            public const int SpanNestingBase = 43;
            public const int Eco_MemberCount = 44;
        }

    }

}
