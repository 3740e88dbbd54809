namespace TelmeVan
{
  using Eco;
  using System;
  using Eco.ModelLayer;
  using System.CodeDom.Compiler;
  using Eco.Handles;
  using Eco.ObjectImplementation;
  using Eco.ObjectRepresentation;
  using Eco.UmlRt;
  using System.Collections.Generic;
  using System.Runtime.CompilerServices;
  using System.Linq;
  using Eco.LinqExtender;
  using System.Linq.Expressions;
  using Eco.UmlCodeAttributes;
  
  
  /// <summary>
  /// Class Report.<br/>
  /// <br/>
  /// <b>Type</b>: Class<br/>
  /// <b>Derives</b>: ModelElement<br/>
  /// </summary>
  [UmlElement(Id="55eb8d67-62fe-43ab-84c7-d7aac7f8fae7")]
  [PreserveAttribute()]
  [ChecksumAttribute(-149635636)]
  public class Report : ModelElement
  {
    /// <summary>
    /// Defines the members of the structure Eco_Loopback for the Report class.
    /// </summary>
    public struct Eco_LoopbackIndices
    {
      /// <summary>
      /// The index of the first PropertyDescriptor stored in Eco_Intrinsic.
      /// </summary>
      public const int Eco_FirstMember = 11;
      
      /// <summary>
      /// The index of the property PaperWidth in Eco_Intrinsic.
      /// </summary>
      public const int PaperWidth = 11;
      
      /// <summary>
      /// The index of the property PaperHeight in Eco_Intrinsic.
      /// </summary>
      public const int PaperHeight = 12;
      
      /// <summary>
      /// The index of the property id in Eco_Intrinsic.
      /// </summary>
      public const int id = 13;
      
      /// <summary>
      /// The index of the property ShownByActions in Eco_Intrinsic.
      /// </summary>
      public const int ShownByActions = 14;
      
      /// <summary>
      /// The index of the property Header in Eco_Intrinsic.
      /// </summary>
      public const int Header = 15;
      
      /// <summary>
      /// The index of the property MainGroups in Eco_Intrinsic.
      /// </summary>
      public const int MainGroups = 16;
      
      /// <summary>
      /// The index of the property AllReportGroups in Eco_Intrinsic.
      /// </summary>
      public const int AllReportGroups = 17;
      
      /// <summary>
      /// The index of the property AllAvailableColumns in Eco_Intrinsic.
      /// </summary>
      public const int AllAvailableColumns = 18;
      
      /// <summary>
      /// The index of the property AllReportBandsInOrder in Eco_Intrinsic.
      /// </summary>
      public const int AllReportBandsInOrder = 19;
      
      /// <summary>
      /// The index of the property Span in Eco_Intrinsic.
      /// </summary>
      public const int Span = 20;
      
      /// <summary>
      /// The index of the property Footer in Eco_Intrinsic.
      /// </summary>
      public const int Footer = 21;
      
      /// <summary>
      /// The count of directly owned members for the type Report.
      /// </summary>
      public const int Eco_MemberCount = 22;
    }
    
    /// <summary>
    /// Gets/sets LastKnownFileName.
    /// </summary>
    public string LastKnownFileName
    {
      get;
      set;
    }
    
    private void DoChildNestings(Nesting nesting, Dictionary<Column,ReportGroup> suggested)
    {
      foreach (var q in nesting.OwnedColumns)
      if (q.ReferedNesting != null)
      {
        suggested.Add(q, null);
        DoChildNestings(q.ReferedNesting, suggested);
      }
    }
    
    private void DoChildGroups(ReportGroup rp,  Dictionary<Column,ReportGroup> existing)
    {
      foreach (var q in rp.SubGroups)
      if (q.DefiningColumn!=null)
      {
        existing.Add(q.DefiningColumn,q);
        DoChildGroups(q, existing);          
      }     
    }

    private void DoDetailsAddToTopAndBottomForGroup(ReportGroup x, List<ReportBand> fromtop, List<ReportBand> frombottom)
    {
      if(x.Header==null)
          x.Header=new ReportBand(this.ServiceProvider());
      fromtop.Add(x.Header);
      
      if(x.RepeatingHeader==null)
          x.RepeatingHeader=new ReportBand(this.ServiceProvider());
      fromtop.Add(x.RepeatingHeader);

      if(x.Content==null)
          x.Content=new ReportBand(this.ServiceProvider());
          fromtop.Add(x.Content);
          
      if (x.SubGroups.Count == 0)
      {
      }
      else
      {
        foreach (var j in x.SubGroups)
          DoDetailsAddToTopAndBottomForGroup(j, fromtop, frombottom);
      }
                
      if(x.Footer==null)
          x.Footer=new ReportBand(this.ServiceProvider());
          fromtop.Add(x.Footer);
    }

    private void AddAllAvailableColumnsFromColumnList(IEcoList<Column> theColumnsToFilter, List<Column> theResultingAvailableColumns)
    {
      foreach(Column column in theColumnsToFilter)
      {
        if(column.UsedForPickedListFromColumns.Count==0 && column.ReferedNesting==null)
        {
          if(!column.IsAction)
          {
            theResultingAvailableColumns.Add(column);
          }
        }
        else if (column.ReferedNesting != null && column.IsSingleLinkReference())
        {
          AddAllAvailableColumnsFromColumnList(column.ReferedNesting.OwnedColumns, theResultingAvailableColumns);
        }
      }
    }
    
    /// <summary>
    /// Initializes a new instance of the <see cref="Report"/> class.
    /// </summary>
    /// <param name="serviceProvider">The <see cref="ModelLayer"/> where the new object should be stored.</param>
    [GeneratedCode("ECO", "7.1.0.0")]
    public Report(IEcoServiceProvider serviceProvider) : 
        base(serviceProvider)
    {
      try
      {
        ObjectCreated();
      }
      catch (Exception)
      {
        this.Deinitialize(serviceProvider);
        throw ;
      }
    }
    
    /// <summary>
    /// Initializes a new instance of the <see cref="Report"/> class.
    /// </summary>
    /// <param name="content">The <see cref="Content"/> object that should be contained by the new object.</param>
    [GeneratedCode("ECO", "7.1.0.0")]
    public Report(IContent content) : 
        base(content)
    {
    }
    
    /// <summary>
    /// Creates a non persistent instance of the class <see cref="Report"/>. The instance created this way cannot store data and should only be used for calling methods and properties. 
    /// </summary>
    [GeneratedCode("ECO", "7.1.0.0")]
    public Report() : 
        base()
    {
      eco_Content = new EcoOfflineValues();
        ObjectCreated();
    }

    /// <summary>
    /// Called when this object has been completely initialized into a valid state, ready for use.
    /// This method is called after the constructor.
    /// </summary>
    private void ObjectCreated()
    {
       id = Guid.NewGuid().ToString();
    }
    
    /// <summary>
    /// Sets an element via member index.
    /// </summary>
    [GeneratedCode("ECO", "7.1.0.0")]
    public override void set_MemberByIndex(int index, object value)
    {
      base.set_MemberByIndex(index, value);
    }
    
    /// <summary>
    /// Gets an element via member index.
    /// </summary>
    [GeneratedCode("ECO", "7.1.0.0")]
    public override object get_MemberByIndex(int index)
    {
      return base.get_MemberByIndex(index);
    }
    
    /// <summary>
    /// Gets/sets PaperWidth.
    /// </summary>
    [UmlElement(Index=11, Id="7f981a19-494b-4188-8490-66412d31cd09")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public double PaperWidth
    {
      get
      {
        return ((double)(eco_Content.get_MemberByIndex_OfflineAware(11, typeof(double))));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(11, value, "PaperWidth");
      }
    }

    /// <summary>
    /// Gets/sets PaperHeight.
    /// </summary>
    [UmlElement(Index=12, Id="8cb333cf-ac42-42c4-879a-5192ce76d14c")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public double PaperHeight
    {
      get
      {
        return ((double)(eco_Content.get_MemberByIndex_OfflineAware(12, typeof(double))));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(12, value, "PaperHeight");
      }
    }

    /// <summary>
    /// Gets/sets id.
    /// </summary>
    [UmlElement(Index=13, Id="ddd8cf46-74f7-4e07-9cfe-c5b321201b4e")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public string id
    {
      get
      {
        return ((string)(eco_Content.get_MemberByIndex_OfflineAware(13, typeof(string))));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(13, value, "id");
      }
    }

    /// <summary>
    /// Gets ShownByActions.
    /// </summary>
    [UmlElement("AssociationEnd", Index=14, Id="30950713-4d41-4d7b-8fe0-8f00b4995a0a")]
    [UmlMetaAttribute("association", typeof(TelmeVan.ExtendedModelLayerPackage.ReportBringUpReportAbstractActionShownByActions), Index=1)]
    [UmlMetaAttribute("multiplicity", "0..*")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public IEcoList<AbstractAction> ShownByActions
    {
      get
      {
        return ((IEcoList<AbstractAction>)(eco_Content.get_MemberByIndex_OfflineAware(14, typeof(IEcoList<AbstractAction>))));
      }
    }

    /// <summary>
    /// Gets/sets Header.
    /// </summary>
    [UmlElement("AssociationEnd", Index=15, Id="311e8bc8-b519-43d5-9de2-b493458e5390")]
    [UmlMetaAttribute("aggregation", AggregationKind.Composite)]
    [UmlMetaAttribute("association", typeof(TelmeVan.ExtendedModelLayerPackage.ReportAssignedIfMainHeaderReportBandHeader), Index=1)]
    [UmlMetaAttribute("multiplicity", "1")]
    [UmlTaggedValue("Eco.Embed", "False")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public ReportBand Header
    {
      get
      {
        return ((ReportBand)(eco_Content.get_MemberByIndex_OfflineAware(15, typeof(ReportBand))));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(15, value, "Header");
      }
    }

    /// <summary>
    /// Gets MainGroups.
    /// </summary>
    [UmlElement("AssociationEnd", Index=16, Id="47bc1a25-1c54-4f51-bbb9-51c2eda934d6")]
    [UmlMetaAttribute("aggregation", AggregationKind.Composite)]
    [UmlMetaAttribute("association", typeof(TelmeVan.ExtendedModelLayerPackage.ReportGroupMainGroupsReportReport), Index=1)]
    [UmlMetaAttribute("multiplicity", "0..*")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public IEcoList<ReportGroup> MainGroups
    {
      get
      {
        return ((IEcoList<ReportGroup>)(eco_Content.get_MemberByIndex_OfflineAware(16, typeof(IEcoList<ReportGroup>))));
      }
    }

    /// <summary>
    /// Gets AllReportGroups.
    /// </summary>
    [UmlElement("AssociationEnd", Index=17, Id="5b7fb8b7-09f7-4e2e-ba42-b772d8947590")]
    [UmlMetaAttribute("association", typeof(TelmeVan.ExtendedModelLayerPackage.ReportGroupAllReportGroupsReportReport2), Index=1)]
    [UmlMetaAttribute("multiplicity", "0..*")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public IEcoList<ReportGroup> AllReportGroups
    {
      get
      {
        return ((IEcoList<ReportGroup>)(eco_Content.get_MemberByIndex_OfflineAware(17, typeof(IEcoList<ReportGroup>))));
      }
    }

    /// <summary>
    /// Gets AllAvailableColumns.
    /// </summary>
    [UmlElement("AssociationEnd", Index=18, Id="82ef36c0-18e1-46fe-b040-6c827952b68a")]
    [UmlMetaAttribute("association", typeof(TelmeVan.ExtendedModelLayerPackage.ColumnAllAvailableColumnsReportReportAllAvailableColumns), Index=1)]
    [UmlMetaAttribute("multiplicity", "0..*")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public IEcoList<Column> AllAvailableColumns
    {
      get
      {
        return ((IEcoList<Column>)(eco_Content.get_MemberByIndex_OfflineAware(18, typeof(IEcoList<Column>))));
      }
    }

    /// <summary>
    /// Gets AllReportBandsInOrder.
    /// </summary>
    [UmlElement("AssociationEnd", Index=19, Id="91d2fb6c-f674-4fbb-a732-0d3eb5b44cfc")]
    [UmlMetaAttribute("association", typeof(TelmeVan.ExtendedModelLayerPackage.ReportBandAllReportBandsInOrderReportReportAllReportBandsInOrder), Index=1)]
    [UmlMetaAttribute("multiplicity", "0..*")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public IEcoList<ReportBand> AllReportBandsInOrder
    {
      get
      {
        return ((IEcoList<ReportBand>)(eco_Content.get_MemberByIndex_OfflineAware(19, typeof(IEcoList<ReportBand>))));
      }
    }

    /// <summary>
    /// Gets/sets Span.
    /// </summary>
    [UmlElement("AssociationEnd", Index=20, Id="b95d52fe-4baa-4858-af65-f2554fed40e3")]
    [UmlMetaAttribute("association", typeof(TelmeVan.ExtendedModelLayerPackage.ReportReportsSpanSpan), Index=0)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public Span Span
    {
      get
      {
        return ((Span)(eco_Content.get_MemberByIndex_OfflineAware(20, typeof(Span))));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(20, value, "Span");
      }
    }

    /// <summary>
    /// Gets/sets Footer.
    /// </summary>
    [UmlElement("AssociationEnd", Index=21, Id="c7fcd7a4-e2fc-43d1-b865-b3cd608e3fd7")]
    [UmlMetaAttribute("aggregation", AggregationKind.Composite)]
    [UmlMetaAttribute("association", typeof(TelmeVan.ExtendedModelLayerPackage.ReportBandFooterReportAssignedIfMainFooter), Index=1)]
    [UmlMetaAttribute("multiplicity", "1")]
    [UmlTaggedValue("Eco.Embed", "False")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public ReportBand Footer
    {
      get
      {
        return ((ReportBand)(eco_Content.get_MemberByIndex_OfflineAware(21, typeof(ReportBand))));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(21, value, "Footer");
      }
    }

    /// <summary>
    /// Derives AllReportGroups.
    /// </summary>
    private void AllReportGroupsDerive(ref List<ReportGroup> res)
    {
        res = new List<ReportGroup>();
        Dictionary<Column,ReportGroup> existing = new Dictionary<Column,ReportGroup>();
        foreach(var k in this.MainGroups)
          if(k.DefiningColumn!=null)
          {
            existing.Add(k.DefiningColumn,k);
            DoChildGroups(k,existing);
          }
    
        Dictionary<Column,ReportGroup> suggested = new Dictionary<Column,ReportGroup>();        
        if(this.Span!=null)
            foreach (Column j in this.Span.OwnedColumns)
              if(j.ReferedNesting!=null)
              {
                suggested.Add(j, null);
                DoChildNestings(j.ReferedNesting, suggested);
              }       
        
        foreach(var j in existing)
        {
          if(suggested.ContainsKey(j.Key) )
            suggested[j.Key]=j.Value;
          else if(!j.Value.AsIObject().Deleted)
            j.Value.AsIObject().Delete();
        }
        Column[] temparray = new Column[suggested.Count];
        suggested.Keys.CopyTo(temparray, 0);
        foreach(Column j in temparray)
        {
          ReportGroup rp = suggested[j];
          if (rp == null)
          {
            rp = new ReportGroup(this.ServiceProvider()) {DefiningColumn = j};
            suggested[j]=rp;
          }       
          if(j.Span != null)
          {
            if (!this.MainGroups.Contains(rp))
            {
              MainGroups.Add(rp);
            }
          }
          else if (j.OwningNesting!=null)
          {
            if (suggested.ContainsKey(j.OwningNesting.ReferedByColumn))
            {
               suggested[j].OwningReportGroup = suggested[j.OwningNesting.ReferedByColumn];
            }
          }       
        }
        
        foreach (ReportGroup x in suggested.Values)  
          res.Add(x);                
    }
    
    /// <summary>
    /// Derives AllAvailableColumns.
    /// </summary>
    private void AllAvailableColumnsDerive(ref List<Column> res)
    {
      res = new List<Column>();
      if (this.Span != null)
      {
        AddAllAvailableColumnsFromColumnList(this.Span.OwnedColumns, res);

        foreach (ReportGroup group in this.AllReportGroups)
        {
          if (group.DefiningColumn != null && group.DefiningColumn.ReferedNesting != null)
          {
            AddAllAvailableColumnsFromColumnList(group.DefiningColumn.ReferedNesting.OwnedColumns, res);
          }
        }
      }
    }
    
    /// <summary>
    /// Derives AllReportBandsInOrder.
    /// </summary>
    private void AllReportBandsInOrderDerive(ref List<ReportBand> res)
    {
        List<ReportBand> fromtop = new List<ReportBand>();
        List<ReportBand> frombottom = new List<ReportBand>();
        
        if(AsIObject().Deleted)
        {
          res = fromtop;
          return;
        }

        if(Header==null)
          Header=new ReportBand(this.ServiceProvider());
        fromtop.Add(Header);

        foreach(var j in AllReportGroups)
        {
          if(j.Report!=null)
            DoDetailsAddToTopAndBottomForGroup(j, fromtop, frombottom);
        }
        
        if(Footer==null)
          Footer=new ReportBand(this.ServiceProvider());
        fromtop.Add(Footer);
          
        res=fromtop;
          
        foreach(ReportBand j in frombottom)
          res.Add(j);
    }
  }
}
