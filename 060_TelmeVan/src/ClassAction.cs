namespace TelmeVan
{
  using Eco.ModelLayer;
  using Eco.ObjectRepresentation;
  using Eco.ObjectImplementation;
  using System;
  using System.CodeDom.Compiler;
  using System.Collections.Generic;
  using Eco.UmlCodeAttributes;

  [UmlElementAttribute(Id = "5069ad3f-7785-498e-85b5-495eb51f14b7")]
  [UmlTaggedValueAttribute("Eco.DerivationExpressions", "\"ListPresentationTypedDetails=if self.IsDragAction then\r\n  \'DRAG \'+self.DraggedArgumentClass.Name+\' DROP On class \'+self.ClassToPerformActionOn.Name\r" +
      "\nelse\r\nif self.BringUpViewModel->isempty then\r\n \'NONAV On class \'+self.ClassToPerformActionOn.Name+\' executes \'+self.ExecuteExpression\r\nelse\r\n" +
      " \'NAVIG On class \'+self.ClassToPerformActionOn.Name+\' shows \'+self.BringUpViewModel.Name\r\nendif\r\n  \r\nendif\",\"PresentationInFind=self.Name+\' o" +
      "n Class \'+self.ClassToPerformActionOn.Name\"")]
  [Eco.UmlCodeAttributes.PreserveAttribute]
  [ChecksumAttribute(1368984351)]
  public class ClassAction : AbstractAction
  {
    [GeneratedCode("ECO", "7.1.0.0")]
    public ClassAction(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) : 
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
    
    [GeneratedCode("ECO", "7.1.0.0")]
    public ClassAction(IContent content) : 
        base(content)
    {
    }
    
    [GeneratedCode("ECO", "7.1.0.0")]
    public ClassAction()
    {
      this.eco_Content = new Eco.ObjectImplementation.EcoOfflineValues();
    }
    
    public struct Eco_LoopbackIndices
    {
      public const int Eco_FirstMember = 50;
      
      public const int IsDragAction = 50;
      
      public const int DraggedArgumentClass = 51;
      
      public const int AllPossibleActionPositionsWithOptOut = 52;
      
      public const int ClassToPerformActionOn = 53;
      
      public const int AllPossibleActionPositions = 54;
      
      public const int Eco_MemberCount = 55;
    }
    
    [GeneratedCode("ECO", "7.1.0.0")]
    public override void set_MemberByIndex(int index, object value)
    {
      base.set_MemberByIndex(index, value);
    }
    
    [GeneratedCode("ECO", "7.1.0.0")]
    public override object get_MemberByIndex(int index)
    {
      return base.get_MemberByIndex(index);
    }
    
    [UmlElementAttribute(Id = "8c9bd360-6f9e-4fb5-bd1e-33e37524fcd5", Index = 50)]
    [GeneratedCode("ECO", "7.1.0.0")]
    public bool IsDragAction
    {
      get
      {
        return ((bool)(this.eco_Content.get_MemberByIndex_OfflineAware(50, typeof(bool))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(50, value, "IsDragAction");
      }
    }
    
    [UmlElementAttribute("AssociationEnd", Id = "862e01b8-ab1c-4db0-b362-b36b5119e3b8", Index = 51)]
    [UmlMetaAttributeAttribute("association", typeof(ExtendedModelLayerPackage.ClassDraggedArgumentClassClassActionDropAction), Index=0)]
    [UmlMetaAttributeAttribute("multiplicity", "0..1")]
    [UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public Eco.ModelLayer.Class DraggedArgumentClass
    {
      get
      {
        return ((Eco.ModelLayer.Class)(this.eco_Content.get_MemberByIndex_OfflineAware(51, typeof(Eco.ModelLayer.Class))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(51, value, "DraggedArgumentClass");
      }
    }
    
    [UmlElementAttribute("AssociationEnd", Id = "8a7c68e3-b6cf-46c1-8681-38044e835f83", Index = 52)]
    [UmlMetaAttributeAttribute("association", typeof(ExtendedModelLayerPackage.SpanNestingBaseAllPossibleActionPositionsWithOptOutClassActionClassActionAllPossibleActionPositionsWithOptOut), 
        Index=1)]
    [UmlMetaAttributeAttribute("multiplicity", "0..*")]
    [UmlTaggedValueAttribute("Eco.DerivationOCL", "self.AllPossibleActionPositions->select(nest|nest.OptOutActions->exists(oa|oa=self))")]
    [UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public Eco.ObjectImplementation.IEcoList<SpanNestingBase> AllPossibleActionPositionsWithOptOut
    {
      get
      {
        return ((Eco.ObjectImplementation.IEcoList<SpanNestingBase>)(this.eco_Content.get_MemberByIndex_OfflineAware(52, typeof(Eco.ObjectImplementation.IEcoList<SpanNestingBase>))));
      }
    }
    
    [UmlElementAttribute("AssociationEnd", Id = "a5063487-f068-44e9-ae36-d526981113b6", Index = 53)]
    [UmlMetaAttributeAttribute("association", typeof(ExtendedModelLayerPackage.ClassClassToPerformActionOnClassActionClassActions), Index=0)]
    [UmlMetaAttributeAttribute("multiplicity", "1")]
    [UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public Eco.ModelLayer.Class ClassToPerformActionOn
    {
      get
      {
        return ((Eco.ModelLayer.Class)(this.eco_Content.get_MemberByIndex_OfflineAware(53, typeof(Eco.ModelLayer.Class))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(53, value, "ClassToPerformActionOn");
      }
    }
    
    [UmlElementAttribute("AssociationEnd", Id = "c4ea6438-15e9-4d60-b597-efc407951ca6", Index = 54)]
    [UmlMetaAttributeAttribute("association", typeof(ExtendedModelLayerPackage.SpanNestingBaseAllPossibleActionPositionsClassActionClassActionAllPossibleActionPositions), 
        Index=1)]
    [UmlMetaAttributeAttribute("multiplicity", "0..*")]
    [UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public Eco.ObjectImplementation.IEcoList<SpanNestingBase> AllPossibleActionPositions
    {
      get
      {
        return ((Eco.ObjectImplementation.IEcoList<SpanNestingBase>)(this.eco_Content.get_MemberByIndex_OfflineAware(54, typeof(Eco.ObjectImplementation.IEcoList<SpanNestingBase>))));
      }
    }
    
    private void AllPossibleActionPositionsDerive(ref System.Collections.Generic.List<SpanNestingBase> res)
    {
      res = new System.Collections.Generic.List<SpanNestingBase>();
      if ((this.ClassToPerformActionOn != null))
      {
        System.Collections.Generic.Dictionary<string, Eco.ModelLayer.Class> allPossibleClasses_SubAndSelfs = new System.Collections.Generic.Dictionary<string, Eco.ModelLayer.Class>();
        this.ClassToPerformActionOn.AddSubClassesRecursive(allPossibleClasses_SubAndSelfs);
        // add self and all super
        foreach (Eco.ModelLayer.Class aClass in this.ClassToPerformActionOn.AllSuperClassesAndSelf)
        {
          if (!allPossibleClasses_SubAndSelfs.ContainsKey(aClass.Name))
          {
            allPossibleClasses_SubAndSelfs.Add(aClass.Name, aClass);
          }
        }
        foreach (Eco.ModelLayer.Class aClass in allPossibleClasses_SubAndSelfs.Values)
        {
          foreach (Nesting nest in aClass.Nesting())
          {
            if (nest.ShouldNestingShowActions())
            {
              res.Add(nest);
            }
          }
          foreach (Span span in aClass.Span())
          {
            res.Add(span);
                    }
        }
      }
    }
  }
}
