namespace TelmeVan
{
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Linq;
  using Eco.Handles;
  using Eco.ModelLayer;
  using Eco.ObjectImplementation;
  using Eco.ObjectRepresentation;
  using Eco.PropertyHandling;
  using Eco.UmlCodeAttributes;
  using Eco.UmlRt;
  using Eco.UmlRt.UmlTaggedValues;


  [UmlElement(Id="{0fcd7cf4-9b5f-4e22-9e79-b3a84b8e9ccb}")]
  [UmlTaggedValue("Eco.DefaultStringRepresentation", "self.Span.Name+'.'+self.Name")]
  [Preserve]
  [Checksum(-1744202600)]
  public class Nesting : SpanNestingBase
  {
    public string GetUniqueNestingName(Span span, string suggestedName) {
      if (span.Nesting.Where(n => n.Name == suggestedName).Count() == 0)
        return suggestedName;
      else {
        int i=2;
        while (span.Nesting.Where(n => n.Name == suggestedName + i.ToString()).Count()>0)
          i++;
        return suggestedName + i.ToString();
        }
    }

    public void GetExpressionThatDerivesType(out string classname, out List<string> expressionThatDerivesType)
    {
      classname = "";
      expressionThatDerivesType = new List<string>();

      if (this.Class != null)
      {
        classname = this.Class.RuntimeName;

      }
      else if (this.ReferedByColumn != null)
      {
        
          if (this.ReferedByColumn.IsPSExpression())
            expressionThatDerivesType.Add("PSEXPRESSION:" + this.ReferedByColumn.Expression);
        else
          expressionThatDerivesType.Add(this.ReferedByColumn.Expression);

        if (this.ReferedByColumn.OwningNesting != null)
        {
          if (this.ReferedByColumn.OwningNesting.Class != null)
          {
            classname = this.ReferedByColumn.OwningNesting.Class.RuntimeName;

          }
          else
          {
            List<string> x;
            this.ReferedByColumn.OwningNesting.GetExpressionThatDerivesType(out classname, out x);
            expressionThatDerivesType.InsertRange(0,x);
          }

        }
        else
        {
          if (this.ReferedByColumn.Span != null && this.ReferedByColumn.Span.Class != null)
          {
            classname = this.ReferedByColumn.Span.Class.RuntimeName;

          }

        }


      }




    }


    [UmlMetaAttribute("isQuery", true)]
    [UmlElement(Id = "2eb8ca43-6cb5-4275-9473-c2b4826c8001")]
    public bool ShouldNestingShowActions()
    {
      bool res = this.ReferedByColumn != null && (this.ReferedByColumn.IsSingleLinkReference()==false || this.GetTaggedValueBool(EcoTaggedValues.AlwaysShowActions.Tag) == true); 
      if (res == true)
      {
        if (this.ReferedByColumn != null && this.ReferedByColumn.UsedForPickedListFromColumns!=null && this.ReferedByColumn.UsedForPickedListFromColumns.Count==1)
        {
          Column pickedListColumn = this.ReferedByColumn.UsedForPickedListFromColumns[0];
          if (pickedListColumn.IsColumnRenderedAsGridCell() == true)
            res = false;
          
        }
      }

      return res;
    }

    public void CleanColumnsThatWherePartOfPCTreeButParentPCWasRemoved()
    {
      foreach (Column c in this.OwnedColumns.ToArray())
      {
        // check if it was part of pc that is deleted, in that case it is a "ghost"
        if (c.PlacingContainer != null && c.PlacingContainer.IsGhost())
        { // then delete it...
          c.AsIObject().Delete();
        }
      }
    }




    [UmlMetaAttribute("isQuery", true)]
    [UmlElement(Id = "bf3c76a1-b1d9-42bb-8796-e26bf2622058")]
    public bool RendersAsList()
    {
      return this.ReferedByColumn != null && this.ReferedByColumn.IsSingleLinkReference() == false;
    }
  
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public Nesting(IEcoServiceProvider serviceProvider) : 
        base(serviceProvider)
    {
      try
      {
        this.ObjectCreated();
      }
      catch (System.Exception)
      {
        this.Deinitialize(serviceProvider);
        throw;
      }
    }
    
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public Nesting(Eco.ObjectImplementation.IContent content) : 
            base(content)
    {
    }
    
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public Nesting()
    {
      this.eco_Content = new Eco.ObjectImplementation.EcoOfflineValues();
      this.ObjectCreated();
    }
    
    private void ObjectCreated()
    {
      this.id = System.Guid.NewGuid().ToString();
    }
    
    public struct Eco_LoopbackIndices
    {

      public const int Eco_FirstMember = 23;
      
      public const int UsedForSeekerColumns = 23;
      
      public const int Level = 24;
      
      public const int NavigateOnSingleClickEnable = 25;
      
      public const int ReferedByColumn = 26;
      
      public const int Span = 27;
      
      public const int Class = 28;
      
      public const int OwnedColumns = 29;
      
      public const int OptOutActionInNesting = 30;
      
      public const int PossibleActions = 31;
      
      public const int Eco_MemberCount = 32;
    }

    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public override void set_MemberByIndex(int index, object value)
    {
      switch (index)
      {
        case 25:
          this.NavigateOnSingleClickEnable = ((bool)(value));
          break;
        default:
          base.set_MemberByIndex(index, value);
          break;
      }
    }
    
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    public override object get_MemberByIndex(int index)
    {
      switch (index)
      {
        default:
          return base.get_MemberByIndex(index);
      }
    }
    
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    [UmlElement(Id="92ca53da-dcbc-49fa-a6fd-da76597a7579", Index = 23)]
    [UmlTaggedValue("ModelLayer.DefaultValue", "False")]
    public bool UsedForSeekerColumns
    {
      get
      {
        return ((bool)(this.eco_Content.get_MemberByIndex_OfflineAware(23, typeof(bool))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(23, value, "UsedForSeekerColumns");
      }
    }
    
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    [UmlElement(Id="de3e4c3c-04ad-4122-a1d0-2c30a48476bd", Index = 24)]
    [UmlTaggedValue("persistence", "transient")]
    [UmlTaggedValue("derived", "True")]
    [UmlTaggedValue("Eco.DerivationOCL", "if (self.ReferedByColumn.OwningNesting->notEmpty) then\r\n  self.ReferedByColumn.OwningNesting.Level+1\r\nelse\r\n  1\r\nendif")]
    public int Level
    {
      get
      {
        return ((int)(this.eco_Content.get_MemberByIndex_OfflineAware(24, typeof(int))));
      }
    }
    
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    [UmlElement(Id="e890780c-d82b-4190-a220-1dafb609a7cc", Index = 25)]
    [UmlTaggedValue("persistence", "transient")]
    [UmlTaggedValue("derived", "True")]
    [UmlTaggedValue("Eco.DerivedSettable", "True")]
    [UmlTaggedValue("Eco.DerivationOCL", "self.GetTaggedValue( \'NavigateOnSingleClickEnable\' ).tolower=\'true\'")]
    [UmlTaggedValue("Eco.DerivationOCLSet", "self.SetTaggedValue( \'NavigateOnSingleClickEnable\',vInputParameter.asstring.tolower )")]
    public bool NavigateOnSingleClickEnable
    {
      get
      {
        return ((bool)(this.eco_Content.get_MemberByIndex_OfflineAware(25, typeof(bool))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(25, value, "NavigateOnSingleClickEnable");
      }
    }
    
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    [UmlElement("AssociationEnd", Id="{0bd4e4a2-6147-4688-ae03-216ce67af399}", Index = 26)]
    [UmlTaggedValue("Eco.Embed", "False")]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.ColumnNesting), Index = 0)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    public Column ReferedByColumn
    {
      get
      {
        return ((Column)(this.eco_Content.get_MemberByIndex_OfflineAware(26, typeof(Column))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(26, value, "ReferedByColumn");
      }
    }
    
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    [UmlElement("AssociationEnd", Id="{53d26cf6-807b-4691-a781-3b0d66c596f9}", Index = 27)]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.SpanNesting), Index = 0)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    public Span Span
    {
      get
      {
        return ((Span)(this.eco_Content.get_MemberByIndex_OfflineAware(27, typeof(Span))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(27, value, "Span");
      }
    }
    
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    [UmlElement("AssociationEnd", Id="{67caf16c-27ca-4915-8b27-479a2f845d26}", Index = 28)]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.NestingClass), Index = 1)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    public Eco.ModelLayer.Class Class
    {
      get
      {
        return ((Eco.ModelLayer.Class)(this.eco_Content.get_MemberByIndex_OfflineAware(28, typeof(Eco.ModelLayer.Class))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(28, value, "Class");
      }
    }
    
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    [UmlElement("AssociationEnd", Id="{98b7e467-fdab-477f-97ef-40f4c0964aaf}", Index = 29)]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.NestingColumn), Index = 1)]
    [UmlMetaAttribute("multiplicity", "0..*")]
    [UmlMetaAttribute("aggregation", Eco.UmlRt.AggregationKind.composite)]
    [UmlTaggedValue("Eco.Ordered", "True")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    public IEcoList<Column> OwnedColumns
    {
      get
      {
        return ((IEcoList<Column>)(this.eco_Content.get_MemberByIndex_OfflineAware(29, typeof(IEcoList<Column>))));
      }
    }
    
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    [UmlElement("AssociationEnd", Id="1df9dfc6-673f-43ce-a2ed-d6736ca8a66a", Index = 30)]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.OptOutActionInNestingOptOutActionInNestingNestingNesting), Index = 1)]
    [UmlMetaAttribute("multiplicity", "0..*")]
    [UmlMetaAttribute("aggregation", Eco.UmlRt.AggregationKind.composite)]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    public IEcoList<OptOutActionInNesting> OptOutActionInNesting
    {
      get
      {
        return ((IEcoList<OptOutActionInNesting>)(this.eco_Content.get_MemberByIndex_OfflineAware(30, typeof(IEcoList<OptOutActionInNesting>))));
      }
    }
    
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
    [UmlElement("AssociationEnd", Id="f9742070-2d32-4da1-94ad-3ab24a36842e", Index = 31)]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.AbstractActionPossibleActionsNestingNestingPossibleActions), Index = 1)]
    [UmlMetaAttribute("multiplicity", "0..*")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    public IEcoList<AbstractAction> PossibleActions
    {
      get
      {
        return ((IEcoList<AbstractAction>)(this.eco_Content.get_MemberByIndex_OfflineAware(31, typeof(IEcoList<AbstractAction>))));
      }
    }
    
    private void PossibleActionsDerive(ref List<AbstractAction> res)
    {
      res = new List<AbstractAction>();
      if (ShouldNestingShowActions())
      {
        if (Class != null)
          foreach (var u in Class.AllSuperClassesAndSelf)
            foreach (var s in u.ClassActions())
              if (!s.IsDragAction)
                res.Add(s);

            if (Span != null)
                foreach (var v in Span.ContextActions)
                    res.Add(v);
        }

      foreach (var v in OwnedColumns)
        if (v.IsAction && v.ActionToExecute != null)
          res.Add(v.ActionToExecute);

    }
  }
}
