namespace TelmeVan
{
  using Eco.ModelLayer;
  using Eco.ObjectImplementation;
  using Eco.ObjectRepresentation;
  using System.CodeDom.Compiler;
  using System;
  
  
  [Eco.UmlCodeAttributes.UmlElementAttribute(Id="9e5b8a6c-dcf1-4575-8059-08e7621cbad4")]
  [Eco.UmlCodeAttributes.PreserveAttribute()]
  [Eco.UmlCodeAttributes.ChecksumAttribute(-744249432)]
  public class Snippet : MdrSuper
  {
    
    // Structure to introduce an enumerated list of all changeable members of this class.
    public struct Eco_LoopbackIndices
    {
      public const int Eco_FirstMember = 2;
      public const int Author = 2;
      public const int HasClass = 3;
      public const int HasClassFeatures = 4;
      public const int HasViewColumns = 5;
      public const int Description = 6;
      public const int id = 7;
      public const int HasAction = 8;
      public const int Name = 9;
      public const int HasViewModel = 10;
      public const int SnippetParts = 11;
      public const int Replacers = 12;
      public const int Eco_MemberCount = 13;
    }
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id="ebd95b27-664d-4563-9261-dc9c991656cb")]
    public void ApplySnippet() {
        AsIObject().ServiceProvider.GetEcoService<IModlrUIEvents>().ApplySnippetApplyButtonPressed(this);
    }
    
    /// Constructor that takes a service provider as argument
    [GeneratedCode("ECO", "7.2.0.0")]
    public Snippet(IEcoServiceProvider serviceProvider) : 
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
    
    /// Constructor that takes an IContent as argument (needed by ECO)
    [GeneratedCode("ECO", "7.2.0.0")]
    public Snippet(IContent content) : 
            base(content)
    {
    }
    
    /// Default constructor (needed by ECO)
    [GeneratedCode("ECO", "7.2.0.0")]
    public Snippet()
    {
      this.eco_Content = new EcoOfflineValues();
      this.ObjectCreated();
    }

    private void ObjectCreated()
    {
        this.id = Guid.NewGuid().ToString();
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
    
    /// Attribute property for property Author
    /// 
    /// Original UML property name = Author
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id="1a223d4b-6bca-4dcd-b73e-d93db969e97d", Index=2)]
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.AllowNULL", "True")]
    [GeneratedCode("ECO", "7.2.0.0")]
    public string Author
    {
      get
      {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(2, typeof(string))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(2, value, "Author");
      }
    }
    
    /// Attribute property for property HasClass
    /// 
    /// Original UML property name = HasClass
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id="2cab2c2a-79e9-4be9-9698-8429e133af6d", Index=3)]
    [GeneratedCode("ECO", "7.2.0.0")]
    public bool HasClass
    {
      get
      {
        return ((bool)(this.eco_Content.get_MemberByIndex_OfflineAware(3, typeof(bool))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(3, value, "HasClass");
      }
    }
    
    /// Attribute property for property HasClassFeatures
    /// 
    /// Original UML property name = HasClassFeatures
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id="3acaedf2-12a1-4e03-b977-f8176110b58c", Index=4)]
    [GeneratedCode("ECO", "7.2.0.0")]
    public bool HasClassFeatures
    {
      get
      {
        return ((bool)(this.eco_Content.get_MemberByIndex_OfflineAware(4, typeof(bool))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(4, value, "HasClassFeatures");
      }
    }
    
    /// Attribute property for property HasViewColumns
    /// 
    /// Original UML property name = HasViewColumns
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id="4fe9044c-c50b-41c1-8807-a42ca3cc1303", Index=5)]
    [GeneratedCode("ECO", "7.2.0.0")]
    public bool HasViewColumns
    {
      get
      {
        return ((bool)(this.eco_Content.get_MemberByIndex_OfflineAware(5, typeof(bool))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(5, value, "HasViewColumns");
      }
    }
    
    /// Attribute property for property Description
    /// 
    /// Original UML property name = Description
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id="721a6e99-8423-4287-bcd4-73f377c52863", Index=6)]
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.Length", "-1")]
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.PMapper", "StringAsText")]
    [GeneratedCode("ECO", "7.2.0.0")]
    public string Description
    {
      get
      {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(6, typeof(string))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(6, value, "Description");
      }
    }
    
    /// Attribute property for property id
    /// 
    /// Original UML property name = id
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id="d444c8e2-2e3d-49d8-b369-b332127597d7", Index=7)]
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.AllowNULL", "True")]
    [GeneratedCode("ECO", "7.2.0.0")]
    public string id
    {
      get
      {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(7, typeof(string))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(7, value, "id");
      }
    }
    
    /// Attribute property for property HasAction
    /// 
    /// Original UML property name = HasAction
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id="dadd5f2a-76dc-460a-b660-3fb36bc15a3d", Index=8)]
    [GeneratedCode("ECO", "7.2.0.0")]
    public bool HasAction
    {
      get
      {
        return ((bool)(this.eco_Content.get_MemberByIndex_OfflineAware(8, typeof(bool))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(8, value, "HasAction");
      }
    }
    
    /// Attribute property for property Name
    /// 
    /// Original UML property name = Name
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id="f0936e06-160b-473a-be82-2fe866a12a1d", Index=9)]
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.AllowNULL", "True")]
    [GeneratedCode("ECO", "7.2.0.0")]
    public string Name
    {
      get
      {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(9, typeof(string))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(9, value, "Name");
      }
    }
    
    /// Attribute property for property HasViewModel
    /// 
    /// Original UML property name = HasViewModel
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id="f54d0dbe-6f28-4ef5-8017-a08fd8a34f30", Index=10)]
    [GeneratedCode("ECO", "7.2.0.0")]
    public bool HasViewModel
    {
      get
      {
        return ((bool)(this.eco_Content.get_MemberByIndex_OfflineAware(10, typeof(bool))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(10, value, "HasViewModel");
      }
    }
    
    /// AssociationEnd property for property SnippetParts
    /// 
    /// Original UML property name = SnippetParts
    [Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="253adba5-cbba-4aab-a577-01fbf914c772", Index=11)]
    [Eco.UmlCodeAttributes.UmlMetaAttribute("aggregation", Eco.UmlRt.AggregationKind.Composite)]
    [Eco.UmlCodeAttributes.UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.SnippetSnippetSnippetPartSnippetParts), Index=1)]
    [Eco.UmlCodeAttributes.UmlMetaAttribute("multiplicity", "0..*")]
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.2.0.0")]
    public IEcoList<SnippetPart> SnippetParts
    {
      get
      {
        return ((IEcoList<SnippetPart>)(this.eco_Content.get_MemberByIndex_OfflineAware(11, typeof(IEcoList<SnippetPart>))));
      }
    }
    
    /// AssociationEnd property for property Replacers
    /// 
    /// Original UML property name = Replacers
    [Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="8ede4d0a-9de1-4240-89a7-972d5bed25d3", Index=12)]
    [Eco.UmlCodeAttributes.UmlMetaAttribute("aggregation", Eco.UmlRt.AggregationKind.Composite)]
    [Eco.UmlCodeAttributes.UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.ReplacerReplacersSnippetSnippet), Index=1)]
    [Eco.UmlCodeAttributes.UmlMetaAttribute("multiplicity", "0..*")]
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.2.0.0")]
    public IEcoList<Replacer> Replacers
    {
      get
      {
        return ((IEcoList<Replacer>)(this.eco_Content.get_MemberByIndex_OfflineAware(12, typeof(IEcoList<Replacer>))));
      }
    }
  }
}
