namespace TelmeVan
{
  using Eco.ModelLayer;
  using Eco.ObjectImplementation;
  using Eco.ObjectRepresentation;
  using Eco.UmlCodeAttributes;
  using System.Collections.Generic;

  [UmlElement(Id="5069ad3f-7785-498e-85b5-495eb51f14b7")]
  [UmlTaggedValue("Eco.DerivationExpressions", "\"ListPresentationTypedDetails=if self.IsDragAction then\r\n  'DRAG '+self.DraggedArgumentClass.Name+' DROP On class '+self.ClassToPerformActionOn.Name\r\nelse\r\nif self.BringUpViewModel->isempty then\r\n 'NONAV On class '+self.ClassToPerformActionOn.Name+' executes '+self.ExecuteExpression\r\nelse\r\n 'NAVIG On class '+self.ClassToPerformActionOn.Name+' shows '+self.BringUpViewModel.Name\r\nendif\r\n  \r\nendif\",\"PresentationInFind=self.Name+' on Class '+self.ClassToPerformActionOn.Name\"")]
  [Preserve]
  [Checksum(1974996971)]
  public class ClassAction : AbstractAction
  {
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public ClassAction(IEcoServiceProvider serviceProvider) : 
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

    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public ClassAction(IContent content) : 
        base(content)
    {
    }

    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public ClassAction()
    {
      this.eco_Content = new EcoOfflineValues();
    }

    [UmlElement(Index=50, Id="8c9bd360-6f9e-4fb5-bd1e-33e37524fcd5")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public bool IsDragAction
    {
      get
      {
        return (bool)this.eco_Content.get_MemberByIndex_OfflineAware(50, typeof(bool));
      }

      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(50, value, "IsDragAction");
      }
    }

    [UmlElement("AssociationEnd", Index=51, Id="862e01b8-ab1c-4db0-b362-b36b5119e3b8")]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.ClassDraggedArgumentClassClassActionDropAction), Index=0)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public Eco.ModelLayer.Class DraggedArgumentClass
    {
      get
      {
        return (Eco.ModelLayer.Class)this.eco_Content.get_MemberByIndex_OfflineAware(51, typeof(Eco.ModelLayer.Class));
      }

      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(51, value, "DraggedArgumentClass");
      }
    }

    [UmlElement("AssociationEnd", Index=52, Id="8a7c68e3-b6cf-46c1-8681-38044e835f83")]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.SpanNestingBaseAllPossibleActionPositionsWithOptOutClassActionClassActionAllPossibleActionPositionsWithOptOut), Index=1)]
    [UmlMetaAttribute("multiplicity", "0..*")]
    [UmlTaggedValue("Eco.DerivationOCL", "self.AllPossibleActionPositions->select(nest|nest.OptOutActions->exists(oa|oa=self))")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public IEcoList<SpanNestingBase> AllPossibleActionPositionsWithOptOut
    {
      get
      {
        return (IEcoList<SpanNestingBase>)this.eco_Content.get_MemberByIndex_OfflineAware(52, typeof(IEcoList<SpanNestingBase>));
      }
    }

    [UmlElement("AssociationEnd", Index=53, Id="a5063487-f068-44e9-ae36-d526981113b6")]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.ClassClassToPerformActionOnClassActionClassActions), Index=0)]
    [UmlMetaAttribute("multiplicity", "1")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public Eco.ModelLayer.Class ClassToPerformActionOn
    {
      get
      {
        return (Eco.ModelLayer.Class)this.eco_Content.get_MemberByIndex_OfflineAware(53, typeof(Eco.ModelLayer.Class));
      }

      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(53, value, "ClassToPerformActionOn");
      }
    }

    [UmlElement("AssociationEnd", Index=54, Id="c4ea6438-15e9-4d60-b597-efc407951ca6")]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.SpanNestingBaseAllPossibleActionPositionsClassActionClassActionAllPossibleActionPositions), Index=1)]
    [UmlMetaAttribute("multiplicity", "0..*")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public IEcoList<SpanNestingBase> AllPossibleActionPositions
    {
      get
      {
        return (IEcoList<SpanNestingBase>)this.eco_Content.get_MemberByIndex_OfflineAware(54, typeof(IEcoList<SpanNestingBase>));
      }
    }

    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public override void set_MemberByIndex(int index, object value)
    {
      base.set_MemberByIndex(index, value);
    }

    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public override object get_MemberByIndex(int index)
    {
      return base.get_MemberByIndex(index);
    }

    private void AllPossibleActionPositionsDerive(ref List<SpanNestingBase> res)
    {
      res = new List<SpanNestingBase>();
      if (ClassToPerformActionOn != null)
      {
        Dictionary<string, Eco.ModelLayer.Class> al = new Dictionary<string, Eco.ModelLayer.Class>();
        ClassToPerformActionOn.AddSubClassesRecursive(al);
        foreach (Eco.ModelLayer.Class cl in ClassToPerformActionOn.AllSuperClassesAndSelf)
        {
          if (!al.ContainsKey(cl.Name)) al.Add(cl.Name, cl);
        }

        foreach (Eco.ModelLayer.Class cl in al.Values)
        {
          foreach (Nesting n in cl.Nesting())
          {
            if (n.ShouldNestingShowActions()) res.Add(n);
          }
          foreach (Span s in cl.Span())
            res.Add(s);
        }
      }
    }

    public struct Eco_LoopbackIndices
    {
      public const int Eco_FirstMember=50;
      public const int IsDragAction=50;
      public const int DraggedArgumentClass=51;
      public const int AllPossibleActionPositionsWithOptOut=52;
      public const int ClassToPerformActionOn=53;
      public const int AllPossibleActionPositions=54;
      public const int Eco_MemberCount=55;
    }
  }
}
