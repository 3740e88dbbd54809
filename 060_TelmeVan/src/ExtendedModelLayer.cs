namespace TelmeVan
{
  using System;
  using System.Security.Cryptography;
  using System.Drawing.Drawing2D;
  using Eco.Handles;
  using Eco;
  using Eco.Services;
  using Eco.ObjectRepresentation;
  using Eco.ObjectImplementation;
  using Eco.PropertyMapper;
  using Eco.Persistence.FileBased;
  using Eco.ValueConverter;
  using Eco.UmlCodeAttributes;
  using Eco.Diagrams;
  using Eco.ComponentConnect;
  using Eco.LinqExtender;
  using Eco.ModelLayer;
  using Eco.ServiceProvider;
  using Eco.ServiceProvider.Proxy;
  using Eco.UtilityClasses;
  using System.CodeDom.Compiler;
  using System.ComponentModel;
  using TelmeVan;

  [UmlElement("545c4daf-a53c-4107-b34f-eeb23beccccb")]
  [UmlTaggedValue("Eco.IsSingleton", "True")]
  [Preserve]
  [Checksum(753984342)]
  public class RenameOperation : MdrSuper
  {
    [GeneratedCode("ECO", "7.1.0.0")]
    public RenameOperation(IEcoServiceProvider serviceProvider) : 
        base(serviceProvider)
    {
      try{
      // Here you can put extra code that runs after creation. 
    }catch(System.Exception )
      {
        Deinitialize(serviceProvider);
        throw;
      }
    }
    
    [GeneratedCode("ECO", "7.1.0.0")]
    public RenameOperation(IContent content) : 
        base(content)
    {
    }
    
    [GeneratedCode("ECO", "7.1.0.0")]
    public RenameOperation()
    {
      this.eco_Content = new EcoOfflineValues();
    }
    
    [GeneratedCode("ECO", "7.1.0.0")]
    public override void set_MemberByIndex(int index,
            object value)
    {
      base.set_MemberByIndex(index, value);
    }
    
    [GeneratedCode("ECO", "7.1.0.0")]
    public override object get_MemberByIndex(int index)
    {
      return base.get_MemberByIndex(index);
    }
    [UmlElement("067da30b-dca7-43ac-980d-acc1826e9e2b", Index=2)]
    [UmlTaggedValue("Eco.AllowNULL", "True")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public string NewName
    {
      get
      {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(2, typeof(string))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(2, value, "NewName");
      }
    }
    [UmlElement("7319ccd3-925e-4cbe-8a2c-0c44842ea013", Index=3)]
    [UmlTaggedValue("Eco.AllowNULL", "True")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public string FormerName
    {
      get
      {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(3, typeof(string))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(3, value, "FormerName");
      }
    }
    [UmlElement("82e6657b-e662-425a-9135-1a00c3c612c4", Index=4)]
    [UmlTaggedValue("Eco.AllowNULL", "True")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public string UsingObjectId
    {
      get
      {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(4, typeof(string))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(4, value, "UsingObjectId");
      }
    }
    [UmlElement("8500eb7b-6d5a-48cc-a5d8-7d7a06bfd6e9", Index=5)]
    [GeneratedCode("ECO", "7.1.0.0")]
    public bool SetFormerName
    {
      get
      {
        return ((bool)(this.eco_Content.get_MemberByIndex_OfflineAware(5, typeof(bool))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(5, value, "SetFormerName");
      }
    }
    [UmlElement("bec4832b-c080-4e95-b7d0-7d8835976df3", Index=6)]
    [UmlTaggedValue("Eco.AllowNULL", "True")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public string OriginalName
    {
      get
      {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(6, typeof(string))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(6, value, "OriginalName");
      }
    }
    [UmlMetaAttribute("multiplicity", "0..*")]
    [UmlMetaAttribute("association", typeof(TelmeVan.ExtendedModelLayerPackage.RenameOperationRenameOperationRenameThouchedExpressionRenameThouchedExpression), Index=1)]
    [UmlElement("75edf833-2dd3-4252-b675-3169864b93cc", "AssociationEnd", Index=7)]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public IEcoList<RenameThouchedExpression> RenameThouchedExpression
    {
      get
      {
        return ((IEcoList<RenameThouchedExpression>)(this.eco_Content.get_MemberByIndex_OfflineAware(7, typeof(IEcoList<RenameThouchedExpression>))));
      }
    }
    
    public struct Eco_LoopbackIndices
    {	
      public const int Eco_FirstMember = 2;
      
      public const int NewName = 2;
      
      public const int FormerName = 3;
      
      public const int UsingObjectId = 4;
      
      public const int SetFormerName = 5;
      
      public const int OriginalName = 6;
      
      public const int RenameThouchedExpression = 7;
      
      public const int Eco_MemberCount = 8;
    }
  }
  
  [UmlElement("7d02c9e9-946c-46b5-8dd7-ba093256c2c7")]
  [Preserve]
  [Checksum(-1179566027)]
  public class RenameThouchedExpression : MdrSuper
  {
    [GeneratedCode("ECO", "7.1.0.0")]
    public RenameThouchedExpression(IEcoServiceProvider serviceProvider) : 
        base(serviceProvider)
    {
      try{
      // Here you can put extra code that runs after creation. 
    }catch(System.Exception )
      {
        Deinitialize(serviceProvider);
        throw;
      }
    }
    
    [GeneratedCode("ECO", "7.1.0.0")]
    public RenameThouchedExpression(IContent content) : 
        base(content)
    {
    }
    
    [GeneratedCode("ECO", "7.1.0.0")]
    public RenameThouchedExpression()
    {
      this.eco_Content = new EcoOfflineValues();
    }
    
    [GeneratedCode("ECO", "7.1.0.0")]
    public override void set_MemberByIndex(int index,
            object value)
    {
      base.set_MemberByIndex(index, value);
    }
    
    [GeneratedCode("ECO", "7.1.0.0")]
    public override object get_MemberByIndex(int index)
    {
      return base.get_MemberByIndex(index);
    }
    [UmlElement("1e2806f8-6529-4a07-b839-62ff07758a78", Index=2)]
    [UmlTaggedValue("Eco.Length", "-1")]
    [UmlTaggedValue("Eco.PMapper", "StringAsText")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public string UpdatedExpression
    {
      get
      {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(2, typeof(string))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(2, value, "UpdatedExpression");
      }
    }
    [UmlElement("4afb88f1-36d9-4195-b6e7-76b4a7a92c38", Index=3)]
    [UmlTaggedValue("Eco.AllowNULL", "True")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public string UsingObjectId
    {
      get
      {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(3, typeof(string))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(3, value, "UsingObjectId");
      }
    }
    [UmlElement("5ae4388d-9b1b-4a27-98aa-1c96a726dc36", Index=4)]
    [UmlTaggedValue("Eco.AllowNULL", "True")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public string Presentation
    {
      get
      {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(4, typeof(string))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(4, value, "Presentation");
      }
    }
    [UmlElement("a7c2c3b6-8321-40c7-b70d-bda3a80fe19a", Index=5)]
    [UmlTaggedValue("derived", "True")]
    [UmlTaggedValue("Eco.DerivationOCL", "self.UpdatedExpression.Replace('¤¤¤',self.RenameOperation.NewName)")]
    [UmlTaggedValue("persistence", "transient")]
    [UmlTaggedValue("Eco.Length", "-1")]
    [UmlTaggedValue("Eco.PMapper", "StringAsText")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public string UpdatedExpressionDerived
    {
      get
      {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(5, typeof(string))));
      }
    }
    [UmlElement("b8e4518d-96a4-44c7-9c54-b8492ab4035b", Index=6)]
    [UmlTaggedValue("Eco.Length", "-1")]
    [UmlTaggedValue("Eco.PMapper", "StringAsText")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public string OriginalExpression
    {
      get
      {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(6, typeof(string))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(6, value, "OriginalExpression");
      }
    }
    [UmlElement("bf30f675-aeca-4951-8a1b-da013e18d6b7", Index=7)]
    [GeneratedCode("ECO", "7.1.0.0")]
    public bool Apply
    {
      get
      {
        return ((bool)(this.eco_Content.get_MemberByIndex_OfflineAware(7, typeof(bool))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(7, value, "Apply");
      }
    }
    [UmlElement("c7a866d3-4812-4587-8ef6-4fa0ce0abbd1", Index=8)]
    [UmlTaggedValue("Eco.AllowNULL", "True")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public string ExpressionType
    {
      get
      {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(8, typeof(string))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(8, value, "ExpressionType");
      }
    }
    [UmlMetaAttribute("multiplicity", "0..1")]
    [UmlMetaAttribute("association", typeof(TelmeVan.ExtendedModelLayerPackage.RenameOperationRenameOperationRenameThouchedExpressionRenameThouchedExpression), Index=0)]
    [UmlElement("d6e6ce59-ef2b-4098-adda-28270c2517b8", "AssociationEnd", Index=9)]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public RenameOperation RenameOperation
    {
      get
      {
        return ((RenameOperation)(this.eco_Content.get_MemberByIndex_OfflineAware(9, typeof(RenameOperation))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(9, value, "RenameOperation");
      }
    }
    
    public struct Eco_LoopbackIndices
    {	
      public const int Eco_FirstMember = 2;
      
      public const int UpdatedExpression = 2;
      
      public const int UsingObjectId = 3;
      
      public const int Presentation = 4;
      
      public const int UpdatedExpressionDerived = 5;
      
      public const int OriginalExpression = 6;
      
      public const int Apply = 7;
      
      public const int ExpressionType = 8;
      
      public const int RenameOperation = 9;
      
      public const int Eco_MemberCount = 10;
    }
  }
  
  [UmlElement("e2e1f03c-7a49-456d-93c9-e7371d57a02d")]
  [Preserve]
  [Checksum(2008074691)]
  public class Replacer : MdrSuper
  {
    [GeneratedCode("ECO", "7.1.0.0")]
    public Replacer(IEcoServiceProvider serviceProvider) : 
        base(serviceProvider)
    {
      try{
      // Here you can put extra code that runs after creation. 
    }catch(System.Exception )
      {
        Deinitialize(serviceProvider);
        throw;
      }
    }
    
    [GeneratedCode("ECO", "7.1.0.0")]
    public Replacer(IContent content) : 
        base(content)
    {
    }
    
    [GeneratedCode("ECO", "7.1.0.0")]
    public Replacer()
    {
      this.eco_Content = new EcoOfflineValues();
    }
    
    [GeneratedCode("ECO", "7.1.0.0")]
    public override void set_MemberByIndex(int index,
            object value)
    {
      base.set_MemberByIndex(index, value);
    }
    
    [GeneratedCode("ECO", "7.1.0.0")]
    public override object get_MemberByIndex(int index)
    {
      return base.get_MemberByIndex(index);
    }
    [UmlElement("7377812e-14cd-457f-ab17-728a479074e6", Index=2)]
    [UmlTaggedValue("Eco.AllowNULL", "True")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public string UserValue
    {
      get
      {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(2, typeof(string))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(2, value, "UserValue");
      }
    }
    [UmlElement("77186a35-e894-47cf-8c29-f2171dbbc209", Index=3)]
    [GeneratedCode("ECO", "7.1.0.0")]
    public string Match
    {
      get
      {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(3, typeof(string))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(3, value, "Match");
      }
    }
    [UmlElement("9ef8c739-e428-4f0f-a2ef-3ab236ee4215", Index=4)]
    [UmlTaggedValue("Eco.AllowNULL", "True")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public string Description
    {
      get
      {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(4, typeof(string))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(4, value, "Description");
      }
    }
    [UmlElement("b67b0576-7ad9-442e-84b3-b98e0f5d415d", Index=5)]
    [UmlTaggedValue("Eco.AllowNULL", "True")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public string Presentation
    {
      get
      {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(5, typeof(string))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(5, value, "Presentation");
      }
    }
    [UmlMetaAttribute("multiplicity", "0..1")]
    [UmlMetaAttribute("association", typeof(TelmeVan.ExtendedModelLayerPackage.ReplacerReplacersSnippetSnippet), Index=0)]
    [UmlElement("0980fb20-46b6-4cae-90b4-b81dc97207de", "AssociationEnd", Index=6)]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public Snippet Snippet
    {
      get
      {
        return ((Snippet)(this.eco_Content.get_MemberByIndex_OfflineAware(6, typeof(Snippet))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(6, value, "Snippet");
      }
    }
    
    public struct Eco_LoopbackIndices
    {	
      public const int Eco_FirstMember = 2;
      
      public const int UserValue = 2;
      
      public const int Match = 3;
      
      public const int Description = 4;
      
      public const int Presentation = 5;
      
      public const int Snippet = 6;
      
      public const int Eco_MemberCount = 7;
    }
  }
}
