using Eco.ModelLayer;
using Eco.UmlCodeAttributes;
using Eco.UmlRt;
using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;
using System;
using System.CodeDom.Compiler;
namespace TelmeVan { 
  /// <summary>
  /// Witin the Report each background will be a box that is being colored to differenciate between reports and report groups
  /// </summary>
  [UmlElement(Id = "adfd37b7-1730-4314-8970-4e57eeaaab15")]
  [Preserve()]
  [Checksum(195623271)]
  public class ReportBand : Eco.ModelLayer.MdrSuper
  {
    [GeneratedCode("ECO", "7.1.0.0")]
    public ReportBand(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) : 
        base(serviceProvider)
    {
            try {
                    }
            catch (System.Exception) {
                Deinitialize(serviceProvider);
                throw;
            }
    }

    [GeneratedCode("ECO", "7.1.0.0")]
    public ReportBand(Eco.ObjectImplementation.IContent content) : 
            base(content)
    {
    }

    [GeneratedCode("ECO", "7.1.0.0")]
    public ReportBand() : 
            base()
    {
        eco_Content = new Eco.ObjectImplementation.EcoOfflineValues();
    }
    
    /// <summary>
    /// Function for setting a value at a member variable index.
    /// </summary>
    [GeneratedCode("ECO", "7.1.0.0")]
    public override void set_MemberByIndex(int index, object value)
    {
        switch (index)
        {
                    case Eco_LoopbackIndices.Eco_FirstMember + 0:
                        this.SpaceBelow = ((int)(value));
                        return;
                    case Eco_LoopbackIndices.Eco_FirstMember + 1:
                        return;
                    case Eco_LoopbackIndices.Eco_FirstMember + 2:
                        return;
                    case Eco_LoopbackIndices.Eco_FirstMember + 3:
                        return;
                    case Eco_LoopbackIndices.Eco_FirstMember + 4:
                        this.AssignedIfFooter = ((ReportGroup)(value));
                        return;
                    case Eco_LoopbackIndices.Eco_FirstMember + 5:
                        this.AssignedIfContent = ((ReportGroup)(value));
                        return;
                    case Eco_LoopbackIndices.Eco_FirstMember + 6:
                        this.AssignedIfHeader = ((ReportGroup)(value));
                        return;
                    case Eco_LoopbackIndices.Eco_FirstMember + 7:
                        return;
                    case Eco_LoopbackIndices.Eco_FirstMember + 8:
                        return;
                    case Eco_LoopbackIndices.Eco_FirstMember + 9:
                        this.AssignedIfMainHeader = ((Report)(value));
                        return;
                    case Eco_LoopbackIndices.Eco_FirstMember + 10:
                        this.AssignedIfMainFooter = ((Report)(value));
                        return;
                    case Eco_LoopbackIndices.Eco_FirstMember + 11:
                        this.AssignedIfRepeatingHeader = ((ReportGroup)(value));
                        return;
        }
        base.set_MemberByIndex(index, value);
    }
    
    /// <summary>
    /// Function for getting a value from a member variable index.
    /// </summary>
    [GeneratedCode("ECO", "7.1.0.0")]
    public override object get_MemberByIndex(int index)
    {
        switch (index)
        {
                    case Eco_LoopbackIndices.Eco_FirstMember + 0:
                        return this.SpaceBelow;
                    case Eco_LoopbackIndices.Eco_FirstMember + 1:
                        return this.SpanOrNestingName;
                    case Eco_LoopbackIndices.Eco_FirstMember + 2:
                        return this.Height;
                    case Eco_LoopbackIndices.Eco_FirstMember + 3:
                        return this.TypeOfBand;
                    case Eco_LoopbackIndices.Eco_FirstMember + 4:
                        return this.AssignedIfFooter;
                    case Eco_LoopbackIndices.Eco_FirstMember + 5:
                        return this.AssignedIfContent;
                    case Eco_LoopbackIndices.Eco_FirstMember + 6:
                        return this.AssignedIfHeader;
                    case Eco_LoopbackIndices.Eco_FirstMember + 7:
                        return this.ReportColumns;
                    case Eco_LoopbackIndices.Eco_FirstMember + 8:
                        return this.OwningReportGroup;
                    case Eco_LoopbackIndices.Eco_FirstMember + 9:
                        return this.AssignedIfMainHeader;
                    case Eco_LoopbackIndices.Eco_FirstMember + 10:
                        return this.AssignedIfMainFooter;
                    case Eco_LoopbackIndices.Eco_FirstMember + 11:
                        return this.AssignedIfRepeatingHeader;
        }
        return base.get_MemberByIndex(index);
    }
    /// <summary>
    /// Used to store the last known down position of the mouse
    /// </summary>
    private PointNoUI _LastKnownMouseDown = new PointNoUI();
    
    /// <summary>
    /// Stores the point
    /// </summary>
    [UmlElement(Id = "dcba212f-c144-42db-81f9-4249b939103b")]
    public void SetLastKnownDownPoint(PointNoUI aPoint)
    {
            _LastKnownMouseDown = aPoint;
    }

    /// <summary>
    /// Returns the X Coordinated of the LastKnown
    /// </summary>
    [UmlElement(Id = "d36da4e8-321f-4b3c-9df3-9176242ffd90")]
    [UmlMetaAttribute("isQuery", true)]
    public int GetLastKnownX()
    {
      return (int)_LastKnownMouseDown.X;
    }

    /// <summary>
    /// Returns the Y Coordinated of the LastKnown
    /// </summary>
    [UmlElement(Id = "539142e2-964a-41c0-a605-81bfab1a7ce2")]
    [UmlMetaAttribute("isQuery", true)]
    public int GetLastKnownY()
    {
      return (int)_LastKnownMouseDown.Y;
    }

    public Report GetReport()
    {
      if (this.AssignedIfContent != null) return this.AssignedIfContent.GetReport();
      else if (this.AssignedIfFooter != null) return this.AssignedIfFooter.GetReport();
      else if (this.AssignedIfHeader != null) return this.AssignedIfHeader.GetReport();
      else if (this.AssignedIfMainFooter != null) return AssignedIfMainFooter;
      else if (this.AssignedIfMainHeader != null)return AssignedIfMainHeader;
      else if (this.AssignedIfRepeatingHeader != null) return AssignedIfRepeatingHeader.GetReport();
      else return null;

    }

    public struct Eco_LoopbackIndices
    {
      public const int Eco_FirstMember = 2;
      public const int SpaceBelow = 2;
      public const int SpanOrNestingName = 3;
      public const int Height = 4;
      public const int TypeOfBand = 5;
      public const int AssignedIfFooter = 6;
      public const int AssignedIfContent = 7;
      public const int AssignedIfHeader = 8;
      public const int ReportColumns = 9;
      public const int OwningReportGroup = 10;
      public const int AssignedIfMainHeader = 11;
      public const int AssignedIfMainFooter = 12;
      public const int AssignedIfRepeatingHeader = 13;
      public const int Eco_MemberCount = 14;
    }

                /// <summary>
    /// Space to the bottom
    /// </summary>
    [UmlElement(Id = "05c9eebf-23c4-49a8-8295-dfb7c732a7a8", Index = 2)]
    [UmlMetaAttribute("initialValue", "20")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public int SpaceBelow
    {
      get
      {
        return ((int)(this.eco_Content.get_MemberByIndex_OfflineAware(2, typeof(int))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(2, ((object)(value)), "SpaceBelow");
      }
    }

    /// <ocl>self.AssignedIfMainFooter.Span.Name+
    /// self.AssignedIfMainHeader.Span.Name+
    /// self.OwningReportGroup.DefiningColumn.OwningNesting.Name+
    /// self.OwningReportGroup.DefiningColumn.Span.Name</ocl>
    [UmlElement(Id = "3ff0f71f-4dce-4df0-9a8d-8b080184c449", Index = 3)]
    [UmlTaggedValue("persistence", "transient")]
    [UmlTaggedValue("derived", "True")]
    [UmlTaggedValue("Eco.DerivationOCL", "self.AssignedIfMainFooter.Span.Name+\r\nself.AssignedIfMainHeader.Span.Name+\r\nself.OwningReportGroup.DefiningColumn.OwningNesting.Name+\r\nself.OwningReportGroup.DefiningColumn.Span.Name")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public string SpanOrNestingName
    {
      get
      {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(3, typeof(string))));
      }
    }

                /// <summary>
    /// Genrated by the Columns Heigt
    /// </summary>
    [UmlElement(Id = "9d38fef7-8e02-4936-951a-3e9ab38f669a", Index = 4)]
    [UmlTaggedValue("derived", "True")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public int Height
    {
      get
      {
        return ((int)(this.eco_Content.get_MemberByIndex_OfflineAware(4, typeof(int))));
      }
    }

    private void HeightDerive(ref int res)
    {
                                  res = SpaceBelow;
                foreach (ReportColumn column in this.ReportColumns)
                {
                  int b = column.YPos + column.Height + SpaceBelow;
                  if (b > res) res = b;
                }
    }
    [UmlElement(Id = "f222dca7-5966-4f9e-8771-83cd9cbf92ae", Index = 5)]
    [UmlTaggedValue("derived", "True")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public ReportTypeEnum TypeOfBand
    {
      get
      {
        return ((ReportTypeEnum)(this.eco_Content.get_MemberByIndex_OfflineAware(5, typeof(ReportTypeEnum))));
      }
    }

    /// <summary>
    /// Derived from the associations AssignedIf...
    /// </summary>
    private void TypeOfBandDerive(ref ReportTypeEnum res)
    {
            if (this.AssignedIfContent != null) res = ReportTypeEnum.BandContent;
            else if (this.AssignedIfFooter != null) res = ReportTypeEnum.BandFooter;
            else if (this.AssignedIfMainFooter != null) res = ReportTypeEnum.ReportFooter;
            else if (this.AssignedIfMainHeader != null) res = ReportTypeEnum.ReportHeader;
            else if (this.AssignedIfHeader != null) res = ReportTypeEnum.BandHeader;
            else if (this.AssignedIfRepeatingHeader != null) res = ReportTypeEnum.BandHeaderRepeating;
    }
                /// <summary>
    /// The report group thats this one belongs to in the footer area
    /// </summary>
    [UmlElement("AssociationEnd", Id = "0c79bbea-1cfd-4e37-b304-53b6b5495d19", Index = 6)]
    [UmlMetaAttribute("association", typeof(TelmeVan.ExtendedModelLayerPackage.ReportBandFooterReportGroupAssignedIfFooter), Index = 0)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public TelmeVan.ReportGroup AssignedIfFooter
    {
      get
      {
        return ((TelmeVan.ReportGroup)(this.eco_Content.get_MemberByIndex_OfflineAware(6, typeof(TelmeVan.ReportGroup))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(6, ((object)(value)), "AssignedIfFooter");
      }
    }

    /// <summary>
    /// The report group thats this one belongs to in the contnet area
    /// </summary>
    [UmlElement("AssociationEnd", Id = "1595cbce-e1ca-44ef-9391-5b6c77660dbd", Index = 7)]
    [UmlMetaAttribute("association", typeof(TelmeVan.ExtendedModelLayerPackage.ReportBandContentReportGroupAssignedIfContent), Index = 0)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public TelmeVan.ReportGroup AssignedIfContent
    {
      get
      {
        return ((TelmeVan.ReportGroup)(this.eco_Content.get_MemberByIndex_OfflineAware(7, typeof(TelmeVan.ReportGroup))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(7, ((object)(value)), "AssignedIfContent");
      }
    }

    /// <summary>
    /// The report group thats this one belongs to in the header area of a band
    /// </summary>
    [UmlElement("AssociationEnd", Id = "35413acd-c2fd-4fc4-9029-2d3752824676", Index = 8)]
    [UmlMetaAttribute("association", typeof(TelmeVan.ExtendedModelLayerPackage.ReportBandHeaderReportGroupAssignedIfHeader), Index = 0)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public TelmeVan.ReportGroup AssignedIfHeader
    {
      get
      {
        return ((TelmeVan.ReportGroup)(this.eco_Content.get_MemberByIndex_OfflineAware(8, typeof(TelmeVan.ReportGroup))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(8, ((object)(value)), "AssignedIfHeader");
      }
    }

    /// <summary>
    /// A list of all the columns
    /// </summary>
    [UmlElement("AssociationEnd", Id = "5e09daac-d1fe-414c-b59d-643d0e2a39f2", Index = 9)]
    [UmlMetaAttribute("aggregation", AggregationKind.Composite)]
    [UmlMetaAttribute("association", typeof(TelmeVan.ExtendedModelLayerPackage.ReportColumnReportColumnsReportBandReportBand), Index = 1)]
    [UmlMetaAttribute("multiplicity", "0..*")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public Eco.ObjectImplementation.IEcoList<TelmeVan.ReportColumn> ReportColumns
    {
      get
      {
        return ((Eco.ObjectImplementation.IEcoList<TelmeVan.ReportColumn>)(this.eco_Content.get_MemberByIndex_OfflineAware(9, typeof(Eco.ObjectImplementation.IEcoList<TelmeVan.ReportColumn>))));
      }
    }

    /// <ocl>self.AssignedIfContent-&gt;union(
    /// self.AssignedIfFooter)-&gt;union(
    /// self.AssignedIfHeader)-&gt;union(
    /// self.AssignedIfRepeatingHeader)-&gt;first()</ocl>
    [UmlElement("AssociationEnd", Id = "724d7689-d2ba-45e6-8e7a-98636e27a5cc", Index = 10)]
    [UmlMetaAttribute("association", typeof(TelmeVan.ExtendedModelLayerPackage.ReportGroupOwningReportGroupReportBandReportBandOwningReportGroup), Index = 0)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    [UmlTaggedValue("Eco.DerivationOCL", "self.AssignedIfContent->union(\r\nself.AssignedIfFooter)->union(\r\nself.AssignedIfHeader)->union(\r\nself.AssignedIfRepeatingHeader)->first()")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public TelmeVan.ReportGroup OwningReportGroup
    {
      get
      {
        return ((TelmeVan.ReportGroup)(this.eco_Content.get_MemberByIndex_OfflineAware(10, typeof(TelmeVan.ReportGroup))));
      }
    }

    /// <summary>
    /// Assigned if this Band is part of the main report header
    /// </summary>
    [UmlElement("AssociationEnd", Id = "975ad67b-9ca2-468e-bed7-d145426b63a4", Index = 11)]
    [UmlMetaAttribute("association", typeof(TelmeVan.ExtendedModelLayerPackage.ReportAssignedIfMainHeaderReportBandHeader), Index = 0)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public TelmeVan.Report AssignedIfMainHeader
    {
      get
      {
        return ((TelmeVan.Report)(this.eco_Content.get_MemberByIndex_OfflineAware(11, typeof(TelmeVan.Report))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(11, ((object)(value)), "AssignedIfMainHeader");
      }
    }

    /// <summary>
    /// Assigned if this Band is part of the main reports footer
    /// </summary>
    [UmlElement("AssociationEnd", Id = "a77ea90d-8361-46eb-90de-d5aa5d64a1f2", Index = 12)]
    [UmlMetaAttribute("association", typeof(TelmeVan.ExtendedModelLayerPackage.ReportBandFooterReportAssignedIfMainFooter), Index = 0)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public TelmeVan.Report AssignedIfMainFooter
    {
      get
      {
        return ((TelmeVan.Report)(this.eco_Content.get_MemberByIndex_OfflineAware(12, typeof(TelmeVan.Report))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(12, ((object)(value)), "AssignedIfMainFooter");
      }
    }

    /// <summary>
    /// The Repeating header groups get there own band to not produce overlapping of report group
    /// </summary>
    [UmlElement("AssociationEnd", Id = "c7fc291b-e41b-4951-9afc-af628e2e8b46", Index = 13)]
    [UmlMetaAttribute("association", typeof(TelmeVan.ExtendedModelLayerPackage.ReportBandRepeatingHeaderReportGroupAssignedIfRepeatingHeader), Index = 0)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public TelmeVan.ReportGroup AssignedIfRepeatingHeader
    {
      get
      {
        return ((TelmeVan.ReportGroup)(this.eco_Content.get_MemberByIndex_OfflineAware(13, typeof(TelmeVan.ReportGroup))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(13, ((object)(value)), "AssignedIfRepeatingHeader");
      }
    }
  }
}
