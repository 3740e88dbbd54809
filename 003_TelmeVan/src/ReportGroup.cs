namespace TelmeVan
{
  using Eco.ModelLayer;
  using Eco.ObjectRepresentation;
  using Eco.ObjectImplementation;
  using System.CodeDom.Compiler;
  
  
  [Eco.UmlCodeAttributes.UmlElementAttribute(Id="6e3b6503-04fc-4f45-a0bc-6e0845f3d006")]
  [Eco.UmlCodeAttributes.PreserveAttribute()]
  [Eco.UmlCodeAttributes.ChecksumAttribute(800095146)]
  public class ReportGroup : MdrSuper
  {
    
    // Structure to introduce an enumerated list of all changeable members of this class.
    public struct Eco_LoopbackIndices
    {
      public const int Eco_FirstMember = 2;
      public const int SubGroups = 2;
      public const int Report = 3;
      public const int DefiningColumn = 4;
      public const int Header = 5;
      public const int OwningReportGroup = 6;
      public const int Footer = 7;
      public const int RepeatingHeader = 8;
      public const int Content = 9;
      public const int Eco_MemberCount = 10;
    }
    
    public bool AllowColumnOnThis(Column col, bool useParentContext)
    {
        if(useParentContext)
        {
            if(DefiningColumn != null && DefiningColumn.ReferedNesting != null && DefiningColumn.ReferedNesting.ReferedByColumn != null)
            {
                Nesting nesting = DefiningColumn.ReferedNesting.ReferedByColumn.OwningNesting;
                Span span = DefiningColumn.ReferedNesting.ReferedByColumn.Span;
                if(span != null && span == col.Span) return true;
                if(nesting != null && nesting == col.OwningNesting) return true;
            }
        }
        else
        {
            if(DefiningColumn != null)
            {
                if(DefiningColumn.ReferedNesting == col.OwningNesting) return true;
            }
        }
        return false;
    }

    internal Report GetReport()
    {
        if (this.OwningReportGroup != null)
            return OwningReportGroup.GetReport();

        return this.Report;
    }


    /// Constructor that takes a service provider as argument
    [GeneratedCode("ECO", "7.2.0.0")]
    public ReportGroup(IEcoServiceProvider serviceProvider) : 
            base(serviceProvider)
    {
        try
        {
        }
        catch (System.Exception)
        {
          this.Deinitialize(serviceProvider);
          throw;
        }
    }
    
    /// Constructor that takes an IContent as argument (needed by ECO)
    [GeneratedCode("ECO", "7.2.0.0")]
    public ReportGroup(IContent content) : 
            base(content)
    {
    }
    
    /// Default constructor (needed by ECO)
    [GeneratedCode("ECO", "7.2.0.0")]
    public ReportGroup()
    {
      this.eco_Content = new EcoOfflineValues();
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
    
    /// AssociationEnd property for property SubGroups
    /// 
    /// Original UML property name = SubGroups
    [Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="0f7383fa-658d-448c-9fde-a2447fc0002f", Index=2)]
    [Eco.UmlCodeAttributes.UmlMetaAttribute("aggregation", Eco.UmlRt.AggregationKind.Composite)]
    [Eco.UmlCodeAttributes.UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.ReportGroupOwningReportGroupReportGroupSubGroups), Index=1)]
    [Eco.UmlCodeAttributes.UmlMetaAttribute("multiplicity", "0..*")]
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.2.0.0")]
    public IEcoList<ReportGroup> SubGroups
    {
      get
      {
        return ((IEcoList<ReportGroup>)(this.eco_Content.get_MemberByIndex_OfflineAware(2, typeof(IEcoList<ReportGroup>))));
      }
    }
    
    /// AssociationEnd property for property Report
    /// 
    /// Original UML property name = Report
    [Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="15c5021c-28d3-40a5-b6eb-39b04b82cdaf", Index=3)]
    [Eco.UmlCodeAttributes.UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.ReportGroupMainGroupsReportReport), Index=0)]
    [Eco.UmlCodeAttributes.UmlMetaAttribute("multiplicity", "0..1")]
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.2.0.0")]
    public Report Report
    {
      get
      {
        return ((Report)(this.eco_Content.get_MemberByIndex_OfflineAware(3, typeof(Report))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(3, value, "Report");
      }
    }
    
    /// AssociationEnd property for property DefiningColumn
    /// 
    /// Original UML property name = DefiningColumn
    [Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="76e600c2-533a-478e-9b7f-bc222c9d89f0", Index=4)]
    [Eco.UmlCodeAttributes.UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.ColumnDefiningColumnReportGroupReportGroup), Index=1)]
    [Eco.UmlCodeAttributes.UmlMetaAttribute("multiplicity", "1")]
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.2.0.0")]
    public Column DefiningColumn
    {
      get
      {
        return ((Column)(this.eco_Content.get_MemberByIndex_OfflineAware(4, typeof(Column))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(4, value, "DefiningColumn");
      }
    }
    
    /// AssociationEnd property for property Header
    /// 
    /// Original UML property name = Header
    [Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="803e02a1-abf7-4a37-9659-2f70c86824f5", Index=5)]
    [Eco.UmlCodeAttributes.UmlMetaAttribute("aggregation", Eco.UmlRt.AggregationKind.Composite)]
    [Eco.UmlCodeAttributes.UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.ReportBandHeaderReportGroupAssignedIfHeader), Index=1)]
    [Eco.UmlCodeAttributes.UmlMetaAttribute("multiplicity", "1")]
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.Embed", "False")]
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.2.0.0")]
    public ReportBand Header
    {
      get
      {
        return ((ReportBand)(this.eco_Content.get_MemberByIndex_OfflineAware(5, typeof(ReportBand))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(5, value, "Header");
      }
    }
    
    /// AssociationEnd property for property OwningReportGroup
    /// 
    /// Original UML property name = OwningReportGroup
    [Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="a5eed061-b9ad-42a2-8131-0da952794d44", Index=6)]
    [Eco.UmlCodeAttributes.UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.ReportGroupOwningReportGroupReportGroupSubGroups), Index=0)]
    [Eco.UmlCodeAttributes.UmlMetaAttribute("multiplicity", "0..1")]
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.2.0.0")]
    public ReportGroup OwningReportGroup
    {
      get
      {
        return ((ReportGroup)(this.eco_Content.get_MemberByIndex_OfflineAware(6, typeof(ReportGroup))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(6, value, "OwningReportGroup");
      }
    }
    
    /// AssociationEnd property for property Footer
    /// 
    /// Original UML property name = Footer
    [Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="c19d5581-f806-4aeb-8d00-f1b8961c29a2", Index=7)]
    [Eco.UmlCodeAttributes.UmlMetaAttribute("aggregation", Eco.UmlRt.AggregationKind.Composite)]
    [Eco.UmlCodeAttributes.UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.ReportBandFooterReportGroupAssignedIfFooter), Index=1)]
    [Eco.UmlCodeAttributes.UmlMetaAttribute("multiplicity", "1")]
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.Embed", "False")]
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.2.0.0")]
    public ReportBand Footer
    {
      get
      {
        return ((ReportBand)(this.eco_Content.get_MemberByIndex_OfflineAware(7, typeof(ReportBand))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(7, value, "Footer");
      }
    }
    
    /// AssociationEnd property for property RepeatingHeader
    /// 
    /// Original UML property name = RepeatingHeader
    [Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="d21e3048-c747-40dc-88df-b42846865b7a", Index=8)]
    [Eco.UmlCodeAttributes.UmlMetaAttribute("aggregation", Eco.UmlRt.AggregationKind.Composite)]
    [Eco.UmlCodeAttributes.UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.ReportBandRepeatingHeaderReportGroupAssignedIfRepeatingHeader), Index=1)]
    [Eco.UmlCodeAttributes.UmlMetaAttribute("multiplicity", "1")]
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.Embed", "False")]
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.2.0.0")]
    public ReportBand RepeatingHeader
    {
      get
      {
        return ((ReportBand)(this.eco_Content.get_MemberByIndex_OfflineAware(8, typeof(ReportBand))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(8, value, "RepeatingHeader");
      }
    }
    
    /// AssociationEnd property for property Content
    /// 
    /// Original UML property name = Content
    [Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="fc056a2d-de39-4aca-943c-3f10f3d8d0b0", Index=9)]
    [Eco.UmlCodeAttributes.UmlMetaAttribute("aggregation", Eco.UmlRt.AggregationKind.Composite)]
    [Eco.UmlCodeAttributes.UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.ReportBandContentReportGroupAssignedIfContent), Index=1)]
    [Eco.UmlCodeAttributes.UmlMetaAttribute("multiplicity", "1")]
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.Embed", "False")]
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.2.0.0")]
    public ReportBand Content
    {
      get
      {
        return ((ReportBand)(this.eco_Content.get_MemberByIndex_OfflineAware(9, typeof(ReportBand))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(9, value, "Content");
      }
    }
  }
}
