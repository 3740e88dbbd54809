namespace TelmeVan
{
  [Eco.UmlCodeAttributes.UmlElementAttribute(Id = "2806cb15-bbec-4a24-a591-666ac715600c")]
  [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("persistence", "transient")]
  [Eco.UmlCodeAttributes.PreserveAttribute()]
  [Eco.UmlCodeAttributes.ChecksumAttribute(-552872645)]
  public class TransientSubCol : Eco.ModelLayer.MdrSuper
  {
    internal string _ReasonForAdd;
    internal string _columnNameOnCreation;
    
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public TransientSubCol(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) : 
        base(serviceProvider)
    {
      try 
      {
      }
      catch (System.Exception)
      {
        Deinitialize(serviceProvider);
        throw;
      }
    }
    
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public TransientSubCol(Eco.ObjectImplementation.IContent content) : 
        base(content)
    {
    }
    
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public TransientSubCol() : 
        base()
    {
      eco_Content = new Eco.ObjectImplementation.EcoOfflineValues();
    }
    
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public override void set_MemberByIndex(int index, object value)
    {
      switch (index)
      {
      case 4:
        this.Expression = ((string)(value));
        return;
      default:
        break;
      }
      base.set_MemberByIndex(index, value);
    }
    
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public override object get_MemberByIndex(int index)
    {
      return base.get_MemberByIndex(index);
    }
    
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.AllowNULL", "True")]
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id = "3f8d058a-f134-4207-8cd9-0009f47e1ba8", Index = 2)]
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("derived", "True")]
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.DerivationOCL", "self.isStdRo->casetruefalse(self.OwningColumn.IsAction->casetruefalse(\'Dis" +
        "able(Std)\',\'ReadOnly(Std)\'),\r\n    self.isStdVis->casetruefalse(\'Visible(Std)\'" +
        ",\r\n       self.IsStdStyle->casetruefalse(self.OwningColumn.StyleRefIsExpr" +
        "ession->casetruefalse(\'Style(Std)\',\'StyleRef\'),\r\n        self.UsedColumn" +
        ".Name.Replace(self.OwningColumn.Name+\'_\',\'\')\r\n)))")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public string Name
    {
      get
      {
        return ((string)(eco_Content.get_MemberByIndex_OfflineAware(2, typeof(string))));
      }
    }
    
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id = "71e1dec4-3088-4d2a-852b-f77bcc18e68e", Index = 3)]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public bool IsStdVis
    {
      get
      {
        return ((bool)(eco_Content.get_MemberByIndex_OfflineAware(3, typeof(bool))));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(3, value, "IsStdVis");
      }
    }
    
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.AllowNULL", "True")]
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id = "a823557a-a503-4787-890b-2d865cf77568", Index = 4)]
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("persistence", "transient")]
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("derived", "True")]
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.DerivedSettable", "True")]
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.DerivationOCL", "self.isStdRo->casetruefalse(self.OwningColumn.ExpressionForReadOnly,\r\n    s" +
        "elf.isStdVis->casetruefalse(self.OwningColumn.ExpressionForVisible,\r\n     " +
        "  self.IsStdStyle->casetruefalse(self.OwningColumn.StyleRef,\r\n        self" +
        ".UsedColumn.Expression\r\n)))")]
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.DerivationOCLSet", "self.isStdRo->casetruefalse(self.OwningColumn.ExpressionForReadOnly:=vI" +
        "nputParameter,\r\n    self.isStdVis->casetruefalse(self.OwningColumn.Expressi" +
        "onForVisible:=vInputParameter,\r\n       self.IsStdStyle->casetruefalse(self" +
        ".OwningColumn.StyleRef:=vInputParameter,\r\n        self.UsedColumn.Expressio" +
        "n:=vInputParameter\r\n)))")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public string Expression
    {
      get
      {
        return ((string)(eco_Content.get_MemberByIndex_OfflineAware(4, typeof(string))));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(4, value, "Expression");
      }
    }
    
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id = "d3e99139-e64d-4559-95e4-3100f5c977c9", Index = 5)]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public bool IsStdRO
    {
      get
      {
        return ((bool)(eco_Content.get_MemberByIndex_OfflineAware(5, typeof(bool))));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(5, value, "IsStdRO");
      }
    }
    
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id = "e8250b59-23d2-45fb-8f3c-8bd7e3b9160e", Index = 6)]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public bool IsStdStyle
    {
      get
      {
        return ((bool)(eco_Content.get_MemberByIndex_OfflineAware(6, typeof(bool))));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(6, value, "IsStdStyle");
      }
    }
    
    [Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id = "7e7bcddf-bcf7-4a03-9966-b2bba2159ef4", Index = 7)]
    [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(ExtendedModelLayerPackage.ColumnUsedColumnTransientSubColAsTransientSubCol), Index=1)]
    [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..1")]
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public TelmeVan.Column UsedColumn
    {
      get
      {
        return ((TelmeVan.Column)(eco_Content.get_MemberByIndex_OfflineAware(7, typeof(TelmeVan.Column))));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(7, value, "UsedColumn");
      }
    }
    
    [Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id = "bdcefe2b-a03d-45a9-a3ff-acc984ff5b63", Index = 8)]
    [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(ExtendedModelLayerPackage.ColumnOwningColumnTransientSubColTransientSubCols), Index=0)]
    [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..1")]
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public TelmeVan.Column OwningColumn
    {
      get
      {
        return ((TelmeVan.Column)(eco_Content.get_MemberByIndex_OfflineAware(8, typeof(TelmeVan.Column))));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(8, value, "OwningColumn");
      }
    }
    
    public struct Eco_LoopbackIndices
    {
      
      public const int Eco_FirstMember = 2;
      
      public const int Name = 2;
      
      public const int IsStdVis = 3;
      
      public const int Expression = 4;
      
      public const int IsStdRO = 5;
      
      public const int IsStdStyle = 6;
      
      public const int UsedColumn = 7;
      
      public const int OwningColumn = 8;
      
      public const int Eco_MemberCount = 9;
    }
  }
}
