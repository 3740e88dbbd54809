namespace Eco.ModelLayer
{
  using System.CodeDom.Compiler;

  [Eco.UmlCodeAttributes.UmlElementAttribute(Id="641a76b7-b486-43a6-a7e9-5453c22db7db")]
  [Eco.UmlCodeAttributes.PreserveAttribute()]
  [Eco.UmlCodeAttributes.ChecksumAttribute(5275286)]
  public partial class Feature : ModelElement
  {
    public struct Eco_LoopbackIndices
    {
      public const int Eco_FirstMember = 11;
      public const int Visibility = 11;
      public const int id = 12;
      public const int Owner = 13;
      public const int Eco_MemberCount = 14;
    }

    [GeneratedCode("ECO", "7.2.0.0")]
    public Feature(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) : 
        base(serviceProvider)
    {
      try
      {
        this.ObjectCreated();
      }
      catch (System.Exception)
      {
        Deinitialize(serviceProvider);
        throw;
      }
    }

    [GeneratedCode("ECO", "7.2.0.0")]
    public Feature(Eco.ObjectImplementation.IContent content) : 
        base(content)
    {
    }

    [GeneratedCode("ECO", "7.2.0.0")]
    public Feature()
    {
      this.eco_Content = new Eco.ObjectImplementation.EcoOfflineValues();
      ObjectCreated();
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

    [Eco.UmlCodeAttributes.UmlElementAttribute(Id="a5e34942-ebe6-4224-afb7-ccdbe094fdc3", Index=11)]
    [GeneratedCode("ECO", "7.2.0.0")]
    public VisibilityKind Visibility
    {
      get
      {
        return ((VisibilityKind)(this.eco_Content.get_MemberByIndex_OfflineAware(11, typeof(VisibilityKind))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(11, value, "Visibility");
      }
    }

    [Eco.UmlCodeAttributes.UmlElementAttribute(Id="c27d7b74-88ea-48ca-b2eb-b0715b3d2e30", Index=12)]
    [GeneratedCode("ECO", "7.2.0.0")]
    public string id
    {
      get
      {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(12, typeof(string))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(12, value, "id");
      }
    }

    [Eco.UmlCodeAttributes.UmlElementAttribute(Id="09a7c7b8-388c-48ad-a323-6f47bf6f7185", Index=13)]
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(CorePackage.A_1), Index=0)]
    [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "1")]
    [GeneratedCode("ECO", "7.2.0.0")]
    public Classifier Owner
    {
      get
      {
        return ((Classifier)(this.eco_Content.get_MemberByIndex_OfflineAware(13, typeof(Classifier))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(13, value, "Owner");
      }
    }
  }
}
