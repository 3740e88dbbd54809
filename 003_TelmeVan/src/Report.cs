using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Linq;
using Eco.ModelLayer;
using Eco;
using Eco.ObjectRepresentation;
using Eco.ObjectImplementation;
using Eco.UmlCodeAttributes;
using Eco.UmlRt;

namespace TelmeVan
{
    [UmlElement(Id = "55eb8d67-62fe-43ab-84c7-d7aac7f8fae7")]
    [Preserve]
    [Checksum(719105042)]
    public class Report : ModelElement
    {
        public string LastKnownFileName { get; set; }
        private void DoChildNestings(Nesting nesting, Dictionary<Column, ReportGroup> suggested) {
            foreach (var item in nesting.OwnedColumns) {
                if (item.ReferedNesting != null) {
                    suggested.Add(item, null);
                    DoChildNestings(item.ReferedNesting, suggested);
                }
            }
        }
        private void DoChildGroups(ReportGroup rp, Dictionary<Column,ReportGroup> existing) {
            foreach (var item in rp.SubGroups) {
                if (item.DefiningColumn != null) {
                    existing.Add(item.DefiningColumn, item);
                    DoChildGroups(item, existing);
                }
            }
        }

        private void DoDetailsAddToTopAndBottomForGroup(ReportGroup x, List<ReportBand> fromtop, List<ReportBand> frombottom) {

            if (x.Header == null) x.Header = new ReportBand(this.ServiceProvider());
            fromtop.Add(x.Header);
            if (x.RepeatingHeader == null) x.RepeatingHeader = new ReportBand(this.ServiceProvider());
            fromtop.Add(x.RepeatingHeader);
            if (x.Content == null) x.Content = new ReportBand(this.ServiceProvider());
            fromtop.Add(x.Content);

            if (x.SubGroups.Count == 0) {
            } else {
                foreach (var item in x.SubGroups) DoDetailsAddToTopAndBottomForGroup(item, fromtop, frombottom);
            }
            if (x.Footer == null) x.Footer = new ReportBand(this.ServiceProvider());
            fromtop.Add(x.Footer);

        }

        private void AddAllAvailableColumnsFromColumnList(IEcoList<Column> theColumnsToFilter, List<Column> theResultingAvailableColumns) {
            foreach (var c in theColumnsToFilter) {
                if (c.UsedForPickedListFromColumns.Count == 0 && c.ReferedNesting == null) {
                    if (c.IsAction == false) theResultingAvailableColumns.Add(c);
                } else {
                    if (c.ReferedNesting != null && c.IsSingleLinkReference()) {
                        AddAllAvailableColumnsFromColumnList(c.ReferedNesting.OwnedColumns, theResultingAvailableColumns);
                    }
                }
            }
        }

        [GeneratedCode("ECO", "7.2.0.0")]
        public Report(IEcoServiceProvider serviceProvider) : base(serviceProvider)
        {
            try
            {
                ObjectCreated();
            }
            catch (Exception)
            {
                this.Deinitialize(serviceProvider);
                throw;
            }
        }

        [GeneratedCode("ECO", "7.2.0.0")]
        public Report(IContent content) : base(content)
        {
        }

        [GeneratedCode("ECO", "7.2.0.0")]
        public Report()
        {
            eco_Content = new EcoOfflineValues();
            ObjectCreated();
        }

        private void ObjectCreated()
        {
            id = Guid.NewGuid().ToString();
        }

        [GeneratedCode("ECO", "7.2.0.0")]
        public override void set_MemberByIndex(int index, object value)
        {
            base.set_MemberByIndex(index, value);
        }

        [GeneratedCode("ECO", "7.2.0.0")]
        public override object get_MemberByIndex(int index)
        {
            return base.get_MemberByIndex(index);
        }

        [UmlElement(Id = "7f981a19-494b-4188-8490-66412d31cd09", Index = Eco_LoopbackIndices.PaperWidth)]
        [GeneratedCode("ECO", "7.2.0.0")]
        public double PaperWidth
        {
            get { return (double)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.PaperWidth, typeof(double)); }
            set { eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.PaperWidth, value, "PaperWidth"); }
        }

        [UmlElement(Id = "8cb333cf-ac42-42c4-879a-5192ce76d14c", Index = Eco_LoopbackIndices.PaperHeight)]
        [GeneratedCode("ECO", "7.2.0.0")]
        public double PaperHeight
        {
            get { return (double)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.PaperHeight, typeof(double)); }
            set { eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.PaperHeight, value, "PaperHeight"); }
        }

        [UmlElement(Id = "ddd8cf46-74f7-4e07-9cfe-c5b321201b4e", Index = Eco_LoopbackIndices.id)]
        [GeneratedCode("ECO", "7.2.0.0")]
        public string id
        {
            get { return (string)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.id, typeof(string)); }
            set { eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.id, value, "id"); }
        }

        [UmlElement("AssociationEnd", Id = "30950713-4d41-4d7b-8fe0-8f00b4995a0a", Index = Eco_LoopbackIndices.ShownByActions)]
        [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.ReportBringUpReportAbstractActionShownByActions), Index = 1)]
        [UmlMetaAttribute("multiplicity", "0..*")]
        [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
        [GeneratedCode("ECO", "7.2.0.0")]
        public IEcoList<AbstractAction> ShownByActions
        {
            get { return (IEcoList<AbstractAction>)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ShownByActions, typeof(IEcoList<AbstractAction>)); }
        }

        [UmlElement("AssociationEnd", Id = "311e8bc8-b519-43d5-9de2-b493458e5390", Index = Eco_LoopbackIndices.Header)]
        [UmlMetaAttribute("aggregation", AggregationKind.Composite)]
        [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.ReportAssignedIfMainHeaderReportBandHeader), Index = 1)]
        [UmlMetaAttribute("multiplicity", "1")]
        [UmlTaggedValue("Eco.Embed", "False")]
        [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
        [GeneratedCode("ECO", "7.2.0.0")]
        public ReportBand Header
        {
            get { return (ReportBand)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Header, typeof(ReportBand)); }
            set { eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Header, value, "Header"); }
        }

        [UmlElement("AssociationEnd", Id = "47bc1a25-1c54-4f51-bbb9-51c2eda934d6", Index = Eco_LoopbackIndices.MainGroups)]
        [UmlMetaAttribute("aggregation", AggregationKind.Composite)]
        [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.ReportGroupMainGroupsReportReport), Index = 1)]
        [UmlMetaAttribute("multiplicity", "0..*")]
        [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
        [GeneratedCode("ECO", "7.2.0.0")]
        public IEcoList<ReportGroup> MainGroups
        {
            get { return (IEcoList<ReportGroup>)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.MainGroups, typeof(IEcoList<ReportGroup>)); }
        }

        [UmlElement("AssociationEnd", Id = "5b7fb8b7-09f7-4e2e-ba42-b772d8947590", Index = Eco_LoopbackIndices.AllReportGroups)]
        [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.ReportGroupAllReportGroupsReportReport2), Index = 1)]
        [UmlMetaAttribute("multiplicity", "0..*")]
        [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
        [GeneratedCode("ECO", "7.2.0.0")]
        public IEcoList<ReportGroup> AllReportGroups
        {
            get { return (IEcoList<ReportGroup>)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.AllReportGroups, typeof(IEcoList<ReportGroup>)); }
        }

        [UmlElement("AssociationEnd", Id = "82ef36c0-18e1-46fe-b040-6c827952b68a", Index = Eco_LoopbackIndices.AllAvailableColumns)]
        [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.ColumnAllAvailableColumnsReportReportAllAvailableColumns), Index = 1)]
        [UmlMetaAttribute("multiplicity", "0..*")]
        [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
        [GeneratedCode("ECO", "7.2.0.0")]
        public IEcoList<Column> AllAvailableColumns
        {
            get { return (IEcoList<Column>)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.AllAvailableColumns, typeof(IEcoList<Column>)); }
        }

        [UmlElement("AssociationEnd", Id = "91d2fb6c-f674-4fbb-a732-0d3eb5b44cfc", Index = Eco_LoopbackIndices.AllReportBandsInOrder)]
        [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.ReportBandAllReportBandsInOrderReportReportAllReportBandsInOrder), Index = 1)]
        [UmlMetaAttribute("multiplicity", "0..*")]
        [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
        [GeneratedCode("ECO", "7.2.0.0")]
        public IEcoList<ReportBand> AllReportBandsInOrder
        {
            get { return (IEcoList<ReportBand>)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.AllReportBandsInOrder, typeof(IEcoList<ReportBand>)); }
        }

        [UmlElement("AssociationEnd", Id = "b95d52fe-4baa-4858-af65-f2554fed40e3", Index = Eco_LoopbackIndices.Span)]
        [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.ReportReportsSpanSpan), Index = 0)]
        [UmlMetaAttribute("multiplicity", "0..1")]
        [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
        [GeneratedCode("ECO", "7.2.0.0")]
        public Span Span
        {
            get { return (Span)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Span, typeof(Span)); }
            set { eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Span, value, "Span"); }
        }

        [UmlElement("AssociationEnd", Id = "c7fcd7a4-e2fc-43d1-b865-b3cd608e3fd7", Index = Eco_LoopbackIndices.Footer)]
        [UmlMetaAttribute("aggregation", AggregationKind.Composite)]
        [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.ReportBandFooterReportAssignedIfMainFooter), Index = 1)]
        [UmlMetaAttribute("multiplicity", "1")]
        [UmlTaggedValue("Eco.Embed", "False")]
        [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
        [GeneratedCode("ECO", "7.2.0.0")]
        public ReportBand Footer
        {
            get { return (ReportBand)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Footer, typeof(ReportBand)); }
            set { eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Footer, value, "Footer"); }
        }

        private void AllReportGroupsDerive(ref List<ReportGroup> res)
        {
            res = new List<ReportGroup>();
            {
                // First we collect, existing groups owned by defining columns, since they "rule"
                Dictionary<Column, ReportGroup> existing = new Dictionary<Column, ReportGroup>();
                foreach (var item in this.MainGroups) {
                    if (item.DefiningColumn!=null) {
                        existing.Add(item.DefiningColumn, item);
                        DoChildGroups(item, existing);
                    }
                }

                // Now we traverse the nesting tree to see which columnes can be used (and where)
                Dictionary<Column, ReportGroup> suggested = new Dictionary<Column, ReportGroup>();
                if (this.Span != null) {
                    foreach (var item in this.Span.OwnedColumns) {
                        if (item.ReferedNesting != null) {
                            suggested.Add(item, null);
                            DoChildNestings(item.ReferedNesting, suggested);
                        }
                    }
                }

                // Now there's two situtations: a groups project does not exist as a nesting and...
                foreach (var item in existing)
                {
                    if (suggested.ContainsKey(item.Key))
                        suggested[item.Key] = item.Value; // jup - slot in the existing instead
                    else {
                        // remove this group
                        if (!item.Value.AsIObject().Deleted) item.Value.AsIObject().Delete();
                    }
                }

                // Now to another situation: a nesting refered by a column that doesnt have a group
                Column[] tmp = new Column[suggested.Count];
                suggested.Keys.CopyTo(tmp, 0); // Just to be able to modify suggested[k] inside the foreach...

                foreach (var item in tmp)
                {
                    if (suggested[item] == null){
                        var rg = new ReportGroup(this.ServiceProvider()) { DefiningColumn = item };
                        suggested[item] = rg;
                    }
                    // Determine if this is a main group or not
                    if (item.Span != null) {
                        // It is a main group, since it exists in a nesting below the span
                        if (!MainGroups.Contains(suggested[item])) {
                            MainGroups.Add(suggested[item]);
                        }
                    } else if (item.OwningNesting != null) {
                        if (suggested.ContainsKey(item.OwningNesting.ReferedByColumn)) {
                            suggested[item].OwningReportGroup = suggested[item.OwningNesting.ReferedByColumn];
                        }
                    }
                }

                foreach (var item in suggested.Values)
                    res.Add(item);

            }
        }
        private void AllAvailableColumnsDerive(ref List<Column> res) {
            res = new List<Column>();
            if(this.Span != null) {
                this.AddAllAvailableColumnsFromColumnList(this.Span.OwnedColumns, res);
                // Now find every columns that can be used as parent...
                foreach (var reportGroup in AllReportGroups) {
                    if (reportGroup.DefiningColumn != null && reportGroup.DefiningColumn.ReferedNesting != null) {
                        this.AddAllAvailableColumnsFromColumnList(reportGroup.DefiningColumn.ReferedNesting.OwnedColumns, res);
                    }
                }
            }
        }

        private void AllReportBandsInOrderDerive(ref List<ReportBand> res)
        {

            List<ReportBand> fromtop = new List<ReportBand>();
            List<ReportBand> frombottom = new List<ReportBand>();

            // No children, but this report is being deleted...
            if (this.AsIObject().Deleted)
            {
                res = fromtop;
                return;
            }



            if (this.Header == null) this.Header = new ReportBand(this.ServiceProvider());

            fromtop.Add(this.Header);
            foreach (var item in this.AllReportGroups)
            {
                if (item.Report != null)
                    DoDetailsAddToTopAndBottomForGroup(item, fromtop, frombottom);
            }

            if (this.Footer == null) this.Footer = new ReportBand(this.ServiceProvider());

            fromtop.Add(this.Footer);

            res = fromtop;
            foreach (var item in frombottom)
                res.Add(item);


        }

        public struct Eco_LoopbackIndices
        {
            public const int Eco_FirstMember = 11;
            public const int PaperWidth = 11;
            public const int PaperHeight = 12;
            public const int id = 13;
            public const int ShownByActions = 14;
            public const int Header = 15;
            public const int MainGroups = 16;
            public const int AllReportGroups = 17;
            public const int AllAvailableColumns = 18;
            public const int AllReportBandsInOrder = 19;
            public const int Span = 20;
            public const int Footer = 21;
            public const int Eco_MemberCount = 22;
        }
    }
}
