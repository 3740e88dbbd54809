namespace TelmeVan
{
  using Eco.ModelLayer;
  using Eco.ObjectImplementation;
  using Eco.ObjectRepresentation;
  using System.CodeDom.Compiler;
  
  
  [Eco.UmlCodeAttributes.UmlElementAttribute(Id="9ff41af5-71ac-4eff-934f-01114d2747df")]
  [Eco.UmlCodeAttributes.PreserveAttribute()]
  [Eco.UmlCodeAttributes.ChecksumAttribute(-1573474445)]
  public class SnippetPart : MdrSuper
  {
    
    // Structure to introduce an enumerated list of all changeable members of this class.
    public struct Eco_LoopbackIndices
    {
      public const int Eco_FirstMember = 2;
      public const int Content = 2;
      public const int Snippet = 3;
      public const int Eco_MemberCount = 4;
    }
    public const string ModlrClipContent = "Modlr";
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id="ce033c20-4dd4-45c6-a759-11811997d93a")]
    public void GetModlrDataFromClipboard()
    {
    }
    
    /// Constructor that takes a service provider as argument
    [GeneratedCode("ECO", "7.2.0.0")]
    public SnippetPart(IEcoServiceProvider serviceProvider) : 
            base(serviceProvider)
    {
    }
    
    /// Constructor that takes an IContent as argument (needed by ECO)
    [GeneratedCode("ECO", "7.2.0.0")]
    public SnippetPart(IContent content) : 
            base(content)
    {
    }
    
    /// Default constructor (needed by ECO)
    [GeneratedCode("ECO", "7.2.0.0")]
    public SnippetPart()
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
    
    /// Attribute property for property Content
    /// 
    /// Original UML property name = Content
    [Eco.UmlCodeAttributes.UmlElementAttribute(Id="f99d7dac-b892-4083-bdb9-a8b8c3594682", Index=2)]
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.Length", "-1")]
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.PMapper", "StringAsText")]
    [GeneratedCode("ECO", "7.2.0.0")]
    public string Content
    {
      get
      {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(2, typeof(string))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(2, value, "Content");
      }
    }
    
    /// AssociationEnd property for property Snippet
    /// 
    /// Original UML property name = Snippet
    [Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="dffec50c-36a7-4546-a144-165856e24d4b", Index=3)]
    [Eco.UmlCodeAttributes.UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.SnippetSnippetSnippetPartSnippetParts), Index=0)]
    [Eco.UmlCodeAttributes.UmlMetaAttribute("multiplicity", "0..1")]
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.2.0.0")]
    public Snippet Snippet
    {
      get
      {
        return ((Snippet)(this.eco_Content.get_MemberByIndex_OfflineAware(3, typeof(Snippet))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(3, value, "Snippet");
      }
    }
  }
}
