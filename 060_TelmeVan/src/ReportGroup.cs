/*
 * Models a report group as one node in a tree of groups. Each group has an optional parent
 * (OwningReportGroup), a composite list of children (SubGroups), a defining column and four report
 * bands. Every property reads and writes through eco_Content by a fixed member index, and that
 * index must match the constants in Eco_LoopbackIndices. GetReport climbs the parent chain to the
 * top group to find the report. AllowColumnOnThis decides, by object identity, whether a column
 * fits this group, either directly through the defining column's nesting or through the column
 * that refers to that nesting.
 */
namespace TelmeVan
{
  using System;
  using Eco.ObjectImplementation;
  using Eco.ModelLayer;
  using Eco.ObjectRepresentation;
	using Eco.PersistenceLayer;

  /// <summary>
	/// ECO class TelmeVan.ReportGroup (id=6e3b6503-04fc-4f45-a0bc-6e0845f3d006)
	/// </summary>
  [global::Eco.UmlCodeAttributes.ChecksumAttribute(1378444336)]
  [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id = "6e3b6503-04fc-4f45-a0bc-6e0845f3d006")]
  [global::Eco.UmlCodeAttributes.PreserveAttribute]
  public class ReportGroup : MdrSuper
  {
    /// <summary>
    /// Returns true when col shares an object with this group's column structure, comparing by
    /// reference identity only and never by value. With useParentContext set, it walks
    /// DefiningColumn, then ReferedNesting, then ReferedByColumn, and accepts col if col has the
    /// same Span or the same OwningNesting as that referring column. Without it, col must sit
    /// directly in the nesting the defining column refers to. The method only reads properties and
    /// changes no state. col is dereferenced in every branch that gets past the null checks, so it
    /// must not be null there.
    /// </summary>
    public bool AllowColumnOnThis(Column col, bool useParentContext)
    {
      // The two modes are exclusive: the parent-context path never falls back to the direct
      // nesting test below, and the direct test is never tried when useParentContext is true.
      if (useParentContext)
      {
        // Each link in the chain is optional, so a group with no defining column, or a column
        // whose nesting has no referring column, gives false instead of a null dereference.
        if (DefiningColumn != null && DefiningColumn.ReferedNesting != null && DefiningColumn.ReferedNesting.ReferedByColumn != null)
        {
          // Example: if group G's defining column C refers to nesting N, and N is referred to by
          // column P, then referingColumn is P, and col is accepted when it has P's Span or lies
          // in P's owning nesting.
          var referingColumn = DefiningColumn.ReferedNesting.ReferedByColumn;
          Nesting owningNesting = referingColumn.OwningNesting;
          Span span = referingColumn.Span;
          // A null Span on the referring column never matches, even if col.Span is also null,
          // because the null test comes before the identity test.
          if (span != null && object.ReferenceEquals(span, col.Span))
            return true;
          // Checked after the Span test, so a column that fails on Span can still be accepted by
          // sharing the referring column's owning nesting. As with Span, a null owning nesting
          // never matches.
          if (owningNesting != null && object.ReferenceEquals(owningNesting, col.OwningNesting))
            return true;
        }
      }
      else if (DefiningColumn != null && object.ReferenceEquals(DefiningColumn.ReferedNesting, col.OwningNesting))
      {
        // Direct mode matches when col's owning nesting is the very object the defining column
        // refers to. ReferenceEquals is true for two nulls, so a defining column without a
        // referred nesting also accepts a column without an owning nesting.
        return true;
      }
      // Reached when no branch matched, including the case where DefiningColumn is null in either
      // mode.
      return false;
    }

    /// <summary>
    /// Recurses up OwningReportGroup and returns the Report of the top group, the first one found
    /// without an owner. Example: for a chain grand-child → child → top, both inner calls defer,
    /// and the result is top.Report. The Report links of the inner groups are never read. The
    /// recursion ends only when a group without an owner is reached.
    /// </summary>
    internal Report GetReport()
    {
      // Any group that has an owner defers to it, even if it has its own Report set.
      if (OwningReportGroup != null)
        return OwningReportGroup.GetReport();
      // Only the root of the tree answers directly, and it returns null if no Report is linked.
      return this.Report;
    }

#region Contructors and initializers

    /// <summary>
    /// Constructor for a new object attached to a service provider. The base constructor runs
    /// first, then the try block for member initialization.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    public ReportGroup(IEcoServiceProvider serviceProvider) : 
        base(serviceProvider)
    {
      // The try block has no statements of its own; only the catch path below does any work.
      try
      {
                  // Initialize all complex attributes.
      }
      catch (Exception __ex)
      {
        // If initialization throws, the partly built object is deinitialized against the same
        // service provider. The bare throw then passes the original exception on with its stack
        // trace intact.
        this.Deinitialize(serviceProvider);
        throw;
      }
    }
    
    /// <summary>
    /// Builds the object around existing content passed to the base constructor and runs no
    /// initialization of its own.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    public ReportGroup(IContent content) : 
        base(content)
    {
    }

    /// <summary>
    /// The parameterless constructor gives the object an EcoOfflineValues store, which every
    /// property accessor below then reads and writes through eco_Content.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    public ReportGroup() : 
        base()
    {
      this.eco_Content = new EcoOfflineValues();
    }
#endregion

#region Eco_LoopbackIndicies

    /// <summary>
    /// Maps each member name to the slot number used by the accessors; the literal indices in the
    /// properties must stay equal to these constants.
    /// </summary>
    public struct Eco_LoopbackIndices {
      /// <summary>
      /// Slots below 2 are not used by this class's own members; its first member is at 2.
      /// </summary>
      public const int Eco_FirstMember  = 2;
      public const int SubGroups  = 2;
      public const int Report  = 3;
      public const int DefiningColumn  = 4;
      public const int Header  = 5;
      public const int OwningReportGroup  = 6;
      public const int Footer  = 7;
      public const int RepeatingHeader  = 8;
      public const int Content  = 9;
      /// <summary>
      /// One past the last slot: the members fill 2 through 9, so the count is 10.
      /// </summary>
      public const int Eco_MemberCount  = 10;
    }
#endregion

#region Get and Set Members by index

    /// <summary>
    /// Forwards to the base class unchanged; all members are stored by index in the base
    /// implementation.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    public override void set_MemberByIndex  (Int32 index, Object value)
    {
      base.set_MemberByIndex(index, value);
    }
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    public override Object get_MemberByIndex(Int32 index)
    {
      return base.get_MemberByIndex(index);
    }
#endregion

#region ECO Properties

    /// <summary>
    /// ECO property TelmeVan.ReportGroup.SubGroups (id=0f7383fa-658d-448c-9fde-a2447fc0002f)
    /// </summary>
    [global::Eco.UmlCodeAttributes.UmlMetaAttribute("multiplicity", "0..*")]
    [global::Eco.UmlCodeAttributes.UmlMetaAttribute("association", typeof(global::ExtendedModelLayerPackage.ReportGroupOwningReportGroupReportGroupSubGroups), Index = 1)]
    [global::Eco.UmlCodeAttributes.UmlMetaAttribute("aggregation", global::Eco.UmlRt.AggregationKind.Composite)]
    [global::Eco.UmlCodeAttributes.UmlElement("AssociationEnd", Id = "0f7383fa-658d-448c-9fde-a2447fc0002f", Index = 2)]
    [global::Eco.UmlCodeAttributes.UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    public global::Eco.ObjectImplementation.IEcoList<ReportGroup> SubGroups
    {
      get
      {
        // Read-only list at slot 2; callers add or remove children through the returned list
        // rather than by assigning it. It shares its association type with OwningReportGroup, so
        // the two are the two ends of the same parent and child link.
        return (global::Eco.ObjectImplementation.IEcoList<ReportGroup>)this.eco_Content.get_MemberByIndex_OfflineAware(2, typeof(global::Eco.ObjectImplementation.IEcoList<ReportGroup>));
      }
    }
                
    /// <summary>
    /// ECO property TelmeVan.ReportGroup.Report (id=15c5021c-28d3-40a5-b6eb-39b04b82cdaf)
    /// </summary>
    [global::Eco.UmlCodeAttributes.UmlMetaAttribute("multiplicity", "0..1")]
    [global::Eco.UmlCodeAttributes.UmlMetaAttribute("association", typeof(global::ExtendedModelLayerPackage.ReportGroupMainGroupsReportReport), Index = 0)]
    [global::Eco.UmlCodeAttributes.UmlElement("AssociationEnd", Id = "15c5021c-28d3-40a5-b6eb-39b04b82cdaf", Index = 3)]
    [global::Eco.UmlCodeAttributes.UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    public Report Report
    {
      get
      {
        // Slot 3, multiplicity 0..1. GetReport reads it only on a group without an owner.
        return (Report)this.eco_Content.get_MemberByIndex_OfflineAware(3, typeof(Report));
      }
      set
      {
        // The member name is passed together with the slot index; the same name-and-slot pairing
        // repeats in every setter below.
        this.eco_Content.set_MemberByIndex_OfflineAware(3, value, "Report");
      }
    }
                
    /// <summary>
    /// ECO property TelmeVan.ReportGroup.DefiningColumn (id=76e600c2-533a-478e-9b7f-bc222c9d89f0)
    /// </summary>
    [global::Eco.UmlCodeAttributes.UmlMetaAttribute("multiplicity", "1")]
    [global::Eco.UmlCodeAttributes.UmlMetaAttribute("association", typeof(global::ExtendedModelLayerPackage.ColumnDefiningColumnReportGroupReportGroup), Index = 1)]
    [global::Eco.UmlCodeAttributes.UmlElement("AssociationEnd", Id = "76e600c2-533a-478e-9b7f-bc222c9d89f0", Index = 4)]
    [global::Eco.UmlCodeAttributes.UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    public Column DefiningColumn
    {
      get
      {
        // Slot 4. AllowColumnOnThis starts every check from this column and still handles it being
        // null, even though its multiplicity is 1.
        return (Column)this.eco_Content.get_MemberByIndex_OfflineAware(4, typeof(Column));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(4, value, "DefiningColumn");
      }
    }
                
    /// <summary>
    /// ECO property TelmeVan.ReportGroup.Header (id=803e02a1-abf7-4a37-9659-2f70c86824f5)
    /// </summary>
    [global::Eco.UmlCodeAttributes.UmlMetaAttribute("multiplicity", "1")]
    [global::Eco.UmlCodeAttributes.UmlMetaAttribute("association", typeof(global::ExtendedModelLayerPackage.ReportBandHeaderReportGroupAssignedIfHeader), Index = 1)]
    [global::Eco.UmlCodeAttributes.UmlMetaAttribute("aggregation", global::Eco.UmlRt.AggregationKind.Composite)]
    [global::Eco.UmlCodeAttributes.UmlElement("AssociationEnd", Id = "803e02a1-abf7-4a37-9659-2f70c86824f5", Index = 5)]
    [global::Eco.UmlCodeAttributes.UmlTaggedValue("Eco.Embed", "False")]
    [global::Eco.UmlCodeAttributes.UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    public ReportBand Header
    {
      get
      {
        // Slot 5, a composite band owned by this group. The Header, Footer, RepeatingHeader and
        // Content bands each use a different association type.
        return (ReportBand)this.eco_Content.get_MemberByIndex_OfflineAware(5, typeof(ReportBand));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(5, value, "Header");
      }
    }
                
    /// <summary>
    /// ECO property TelmeVan.ReportGroup.OwningReportGroup (id=a5eed061-b9ad-42a2-8131-0da952794d44)
    /// </summary>
    [global::Eco.UmlCodeAttributes.UmlMetaAttribute("multiplicity", "0..1")]
    [global::Eco.UmlCodeAttributes.UmlMetaAttribute("association", typeof(global::ExtendedModelLayerPackage.ReportGroupOwningReportGroupReportGroupSubGroups), Index = 0)]
    [global::Eco.UmlCodeAttributes.UmlElement("AssociationEnd", Id = "a5eed061-b9ad-42a2-8131-0da952794d44", Index = 6)]
    [global::Eco.UmlCodeAttributes.UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    public ReportGroup OwningReportGroup
    {
      get
      {
        // Slot 6, the parent end of the SubGroups association; null marks a top-level group in
        // GetReport.
        return (ReportGroup)this.eco_Content.get_MemberByIndex_OfflineAware(6, typeof(ReportGroup));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(6, value, "OwningReportGroup");
      }
    }
                
    /// <summary>
    /// ECO property TelmeVan.ReportGroup.Footer (id=c19d5581-f806-4aeb-8d00-f1b8961c29a2)
    /// </summary>
    [global::Eco.UmlCodeAttributes.UmlMetaAttribute("multiplicity", "1")]
    [global::Eco.UmlCodeAttributes.UmlMetaAttribute("association", typeof(global::ExtendedModelLayerPackage.ReportBandFooterReportGroupAssignedIfFooter), Index = 1)]
    [global::Eco.UmlCodeAttributes.UmlMetaAttribute("aggregation", global::Eco.UmlRt.AggregationKind.Composite)]
    [global::Eco.UmlCodeAttributes.UmlElement("AssociationEnd", Id = "c19d5581-f806-4aeb-8d00-f1b8961c29a2", Index = 7)]
    [global::Eco.UmlCodeAttributes.UmlTaggedValue("Eco.Embed", "False")]
    [global::Eco.UmlCodeAttributes.UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    public ReportBand Footer
    {
      get
      {
        // Slot 7, a composite band with its own association, separate from the header bands.
        return (ReportBand)this.eco_Content.get_MemberByIndex_OfflineAware(7, typeof(ReportBand));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(7, value, "Footer");
      }
    }
                
    /// <summary>
    /// ECO property TelmeVan.ReportGroup.RepeatingHeader (id=d21e3048-c747-40dc-88df-b42846865b7a)
    /// </summary>
    [global::Eco.UmlCodeAttributes.UmlMetaAttribute("multiplicity", "1")]
    [global::Eco.UmlCodeAttributes.UmlMetaAttribute("association", typeof(global::ExtendedModelLayerPackage.ReportBandRepeatingHeaderReportGroupAssignedIfRepeatingHeader), Index = 1)]
    [global::Eco.UmlCodeAttributes.UmlMetaAttribute("aggregation", global::Eco.UmlRt.AggregationKind.Composite)]
    [global::Eco.UmlCodeAttributes.UmlElement("AssociationEnd", Id = "d21e3048-c747-40dc-88df-b42846865b7a", Index = 8)]
    [global::Eco.UmlCodeAttributes.UmlTaggedValue("Eco.Embed", "False")]
    [global::Eco.UmlCodeAttributes.UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    public ReportBand RepeatingHeader
    {
      get
      {
        // Slot 8, a composite band distinct from Header at slot 5.
        return (ReportBand)this.eco_Content.get_MemberByIndex_OfflineAware(8, typeof(ReportBand));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(8, value, "RepeatingHeader");
      }
    }
                
    /// <summary>
    /// ECO property TelmeVan.ReportGroup.Content (id=fc056a2d-de39-4aca-943c-3f10f3d8d0b0)
    /// </summary>
    [global::Eco.UmlCodeAttributes.UmlMetaAttribute("multiplicity", "1")]
    [global::Eco.UmlCodeAttributes.UmlMetaAttribute("association", typeof(global::ExtendedModelLayerPackage.ReportBandContentReportGroupAssignedIfContent), Index = 1)]
    [global::Eco.UmlCodeAttributes.UmlMetaAttribute("aggregation", global::Eco.UmlRt.AggregationKind.Composite)]
    [global::Eco.UmlCodeAttributes.UmlElement("AssociationEnd", Id = "fc056a2d-de39-4aca-943c-3f10f3d8d0b0", Index = 9)]
    [global::Eco.UmlCodeAttributes.UmlTaggedValue("Eco.Embed", "False")]
    [global::Eco.UmlCodeAttributes.UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    public ReportBand Content
    {
      get
      {
        // Slot 9, the last member slot, which is why Eco_MemberCount is 10.
        return (ReportBand)this.eco_Content.get_MemberByIndex_OfflineAware(9, typeof(ReportBand));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(9, value, "Content");
      }
    }
#endregion
  }
}
