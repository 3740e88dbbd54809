#nullable disable annotations

using System.Collections.Generic;
using System.Linq;
using Eco.ObjectRepresentation;
using Eco.UmlCodeAttributes;

namespace TelmeVan
{
  [UmlElement(Id = "{0fcd7cf4-9b5f-4e22-9e79-b3a84b8e9ccb}")]
  [UmlTaggedValue("Eco.DefaultStringRepresentation", "self.Span.Name+'.'+self.Name")]
  [Preserve]
  [Checksum(-589484116)]
  public class Nesting : SpanNestingBase
  {

  [Eco.UmlCodeAttributes.UmlElementAttribute(Id="2eb8ca43-6cb5-4275-9473-c2b4826c8001")]
  [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("isQuery", true)]
  public bool ShouldNestingShowActions ()
  {
        bool result;
        result = ReferedByColumn != null && (ReferedByColumn.IsSingleLinkReference() == false || this.GetTaggedValueBool(((Eco.UmlRt.UmlTaggedValues.TaggedValue)Eco.UmlRt.EcoTaggedValues.AlwaysShowActions).Tag));
        if (result)
        {
            if (ReferedByColumn != null && ReferedByColumn.UsedForPickedListFromColumns != null && ReferedByColumn.UsedForPickedListFromColumns.Count == 1)
            {
                Column other;
                other = ReferedByColumn.UsedForPickedListFromColumns[0];
                if (other.IsColumnRenderedAsGridCell())
                    result = false;
            }
        }
        return result;
  }

  public string GetUniqueNestingName(Span span, string suggestedName)
  {
    // ensure unique name
    if (span.Nesting.Where(n => n.Name == suggestedName).Count() == 0)
      return suggestedName;
    int i = 2;
    while (span.Nesting.Where(n => n.Name == suggestedName + i.ToString()).Count() > 0)
      i++;

    return suggestedName + i.ToString();
  }

  public void GetExpressionThatDerivesType (out string classname, out List<string> expressionThatDerivesType)
  {
    classname = "";
    expressionThatDerivesType = new List<string>();
    if (Class != null)
    {
      classname = Class.RuntimeName;
    }
    else if (ReferedByColumn != null)
    {
      if (ReferedByColumn.IsPSExpression())
        expressionThatDerivesType.Add("PSEXPRESSION:" + ReferedByColumn.Expression);
      else
        expressionThatDerivesType.Add(ReferedByColumn.Expression);
      if (ReferedByColumn.OwningNesting != null)
      {
        if (ReferedByColumn.OwningNesting.Class != null)
        {
          classname = ReferedByColumn.OwningNesting.Class.RuntimeName;
        }
        else
        {
          List<string> exp;
          ReferedByColumn.OwningNesting.GetExpressionThatDerivesType(out classname, out exp);
          expressionThatDerivesType.InsertRange(0, exp);
        }
      }
      else
      {
        if (ReferedByColumn.Span != null && ReferedByColumn.Span.Class != null)
        {
          classname = ReferedByColumn.Span.Class.RuntimeName;
        }
      }
    }
  }


  public void CleanColumnsThatWherePartOfPCTreeButParentPCWasRemoved()
  {
    foreach (var c in OwnedColumns.ToArray())
    {
      if (c.PlacingContainer != null && c.PlacingContainer.IsGhost())
      {
        ((Eco.ObjectRepresentation.IObject)((Eco.ModelLayer.MdrSuper)c).AsIObject()).Delete();
      }
    }
  }

  public Eco.ObjectRepresentation.IExternalVariableList RemoveVCurrentVSelectedVarsForThisLevelAndBelow(
    Eco.ObjectRepresentation.IExternalVariableList vars
    )
  {
    var vl = Eco.Services.EcoServiceHelper.GetVariableFactoryService(this.ServiceProvider()).CreateVariableList();
    foreach (Eco.ObjectRepresentation.IExternalVariable c in vars)
      if (IsOkVarOnThisLevel(c))
        vl.Add(c);
    return vl;
  }

  private bool IsOkVarOnThisLevel(Eco.ObjectRepresentation.IExternalVariable v)
  {
    bool result = true;

    if (v.Name == "vCurrent_" + this.Name)
      return false;

    if (v.Name == "vSelected_" + this.Name)
      return false;

    foreach (var c in OwnedColumns)
      if (c.ReferedNesting != null)
      {
        if (c.ReferedNesting == this)
        {
          return false;
        }
        else
          if (!c.ReferedNesting.IsOkVarOnThisLevel(v))
        {
          return false;
        }
      }

    return result;

  }

  public override string? GetSearchRepCol(int col)
  {
    if (col == 1)
      return OwningSpan?.Name + "." + Name;
    if (col == 2)
      return "";

    return base.GetSearchRepCol(col);
  }

  [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
  public Nesting(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) : base(serviceProvider)
  {
    try
    {
      ObjectCreated();
    }
    catch (System.Exception)
    {
      this.Deinitialize(serviceProvider);
      throw;
    }
  }

  [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
  public Nesting(Eco.ObjectImplementation.IContent content) : base(content)
  {
  }

  [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
  public Nesting()
  {
    eco_Content = new Eco.ObjectImplementation.EcoOfflineValues();
    ObjectCreated();
  }

  private void ObjectCreated()
  {
    id = System.Guid.NewGuid().ToString();
  }

  [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
  public override void set_MemberByIndex(int index, object value)
  {
    switch (index)
    {
      case Eco_LoopbackIndices.NavigateOnSingleClickEnable:
        NavigateOnSingleClickEnable = (bool)value;
        return;
    }
    base.set_MemberByIndex(index, value);
  }

  [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
  public override object get_MemberByIndex(int index)
  {
    return base.get_MemberByIndex(index);
  }

  [UmlElement(Id = "92ca53da-dcbc-49fa-a6fd-da76597a7579", Index = Eco_LoopbackIndices.UsedForSeekerColumns)]
  [UmlTaggedValue("ModelLayer.DefaultValue", "False")]
  [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
  public bool UsedForSeekerColumns
  {
    get
    {
      return (bool)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.UsedForSeekerColumns, typeof(bool));
    }
    set
    {
      eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.UsedForSeekerColumns, value, "UsedForSeekerColumns");
    }
  }

  [UmlElement(Id = "de3e4c3c-04ad-4122-a1d0-2c30a48476bd", Index = Eco_LoopbackIndices.Level)]
  [UmlTaggedValue("persistence", "transient")]
  [UmlTaggedValue("derived", "True")]
  [UmlTaggedValue("Eco.DerivationOCL", "if (self.ReferedByColumn.OwningNesting->notEmpty) then\r\n  self.ReferedByColumn.OwningNesting.Level+1\r\nelse\r\n  1\r\nendif")]
  [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
  public int Level
  {
    get
    {
      return (int)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Level, typeof(int));
    }
  }

  [UmlElement(Id = "e890780c-d82b-4190-a220-1dafb609a7cc", Index = Eco_LoopbackIndices.NavigateOnSingleClickEnable)]
  [UmlTaggedValue("persistence", "transient")]
  [UmlTaggedValue("derived", "True")]
  [UmlTaggedValue("Eco.DerivedSettable", "True")]
  [UmlTaggedValue("Eco.DerivationOCL", "self.GetTaggedValue( 'NavigateOnSingleClickEnable' ).tolower='true'")]
  [UmlTaggedValue("Eco.DerivationOCLSet", "self.SetTaggedValue( 'NavigateOnSingleClickEnable',vInputParameter.asstring.tolower )")]
  [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
  public bool NavigateOnSingleClickEnable
  {
    get
    {
      return (bool)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.NavigateOnSingleClickEnable, typeof(bool));
    }
    set
    {
      eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.NavigateOnSingleClickEnable, value, "NavigateOnSingleClickEnable");
    }
  }

  [UmlElement("AssociationEnd", Id = "{0bd4e4a2-6147-4688-ae03-216ce67af399}", Index = Eco_LoopbackIndices.ReferedByColumn)]
  [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.ColumnNesting), Index = 0)]
  [UmlMetaAttribute("multiplicity", "0..1")]
  [UmlTaggedValue("Eco.Embed", "False")]
  [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
  [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
  public Column ReferedByColumn
  {
    get
    {
      return (Column)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ReferedByColumn, typeof(Column));
    }
    set
    {
      eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ReferedByColumn, value, "ReferedByColumn");
    }
  }

  [UmlElement("AssociationEnd", Id = "{53d26cf6-807b-4691-a781-3b0d66c596f9}", Index = Eco_LoopbackIndices.Span)]
  [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.SpanNesting), Index = 0)]
  [UmlMetaAttribute("multiplicity", "0..1")]
  [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
  [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
  public Span Span
  {
    get
    {
      return (Span)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Span, typeof(Span));
    }
    set
    {
      eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Span, value, "Span");
    }
  }

  [UmlElement("AssociationEnd", Id = "{67caf16c-27ca-4915-8b27-479a2f845d26}", Index = Eco_LoopbackIndices.Class)]
  [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.NestingClass), Index = 1)]
  [UmlMetaAttribute("multiplicity", "0..1")]
  [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
  [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
  public Eco.ModelLayer.Class Class
  {
    get
    {
      return (Eco.ModelLayer.Class)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Class, typeof(Eco.ModelLayer.Class));
    }
    set
    {
      eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Class, value, "Class");
    }
  }

  [UmlElement("AssociationEnd", Id = "{98b7e467-fdab-477f-97ef-40f4c0964aaf}", Index = Eco_LoopbackIndices.OwnedColumns)]
  [UmlMetaAttribute("aggregation", Eco.UmlRt.AggregationKind.Composite)]
  [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.NestingColumn), Index = 1)]
  [UmlMetaAttribute("multiplicity", "0..*")]
  [UmlTaggedValue("Eco.Ordered", "True")]
  [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
  [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
  public Eco.ObjectImplementation.IEcoList<Column> OwnedColumns
  {
    get
    {
      return (Eco.ObjectImplementation.IEcoList<Column>)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.OwnedColumns, typeof(Eco.ObjectImplementation.IEcoList<Column>));
    }
  }

  [UmlElement("AssociationEnd", Id = "1df9dfc6-673f-43ce-a2ed-d6736ca8a66a", Index = Eco_LoopbackIndices.OptOutActionInNesting)]
  [UmlMetaAttribute("aggregation", Eco.UmlRt.AggregationKind.Composite)]
  [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.OptOutActionInNestingOptOutActionInNestingNestingNesting), Index = 1)]
  [UmlMetaAttribute("multiplicity", "0..*")]
  [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
  [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
  public Eco.ObjectImplementation.IEcoList<OptOutActionInNesting> OptOutActionInNesting
  {
    get
    {
      return (Eco.ObjectImplementation.IEcoList<OptOutActionInNesting>)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.OptOutActionInNesting, typeof(Eco.ObjectImplementation.IEcoList<OptOutActionInNesting>));
    }
  }

  [UmlElement("AssociationEnd", Id = "f9742070-2d32-4da1-94ad-3ab24a36842e", Index = Eco_LoopbackIndices.PossibleActions)]
  [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.AbstractActionPossibleActionsNestingNestingPossibleActions), Index = 1)]
  [UmlMetaAttribute("multiplicity", "0..*")]
  [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
  [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
  public Eco.ObjectImplementation.IEcoList<AbstractAction> PossibleActions
  {
    get
    {
      return (Eco.ObjectImplementation.IEcoList<AbstractAction>)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.PossibleActions, typeof(Eco.ObjectImplementation.IEcoList<AbstractAction>));
    }
  }

  private void PossibleActionsDerive(ref List<AbstractAction> res)
  {
    res = new List<AbstractAction>();
    if (ShouldNestingShowActions())
    {
      if (Class != null)
      {
        foreach (Eco.ModelLayer.Class superClass in Class.AllSuperClassesAndSelf)
        {
          foreach (ClassAction classAction in Eco.ModelLayer.Class_ClassActions_Extender.ClassActions(superClass))
          {
            if (!classAction.IsDragAction)
              res.Add(classAction);
          }
        }
      }
      if (this.Span != null)
      {
        foreach (ContextAction contextAction in this.Span.ContextActions)
          res.Add(contextAction);
      }
    }
    foreach (Column column in OwnedColumns)
      if (column.IsAction && column.ActionToExecute != null)
        res.Add(column.ActionToExecute);
  }

  public struct Eco_LoopbackIndices
  {
    public const int Eco_FirstMember = 26;
    public const int UsedForSeekerColumns = 26;
    public const int Level = 27;
    public const int NavigateOnSingleClickEnable = 28;
    public const int ReferedByColumn = 29;
    public const int Span = 30;
    public const int Class = 31;
    public const int OwnedColumns = 32;
    public const int OptOutActionInNesting = 33;
    public const int PossibleActions = 34;
    public const int Eco_MemberCount = 35;
  }

}
}
