namespace Eco.ModelLayer
{
  using System.CodeDom.Compiler;

  [Eco.UmlCodeAttributes.UmlElementAttribute(Id="76d44d83-d471-429e-8fa0-d0812af57c29")]
  [Eco.UmlCodeAttributes.PreserveAttribute()]
  [Eco.UmlCodeAttributes.ChecksumAttribute(-1963170617)]
  public partial class EnumValue : MdrSuper
  {
    public struct Eco_LoopbackIndices
    {
      public const int Eco_FirstMember = 2;
      public const int Name = 2;
      public const int IntValue = 3;
      public const int CodeComment = 4;
      public const int Enumeration = 5;
      public const int Eco_MemberCount = 6;
    }

    [GeneratedCode("ECO", "7.2.0.0")]
    public EnumValue(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) : 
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

    [GeneratedCode("ECO", "7.2.0.0")]
    public EnumValue(Eco.ObjectImplementation.IContent content) : 
        base(content)
    {
    }

    [GeneratedCode("ECO", "7.2.0.0")]
    public EnumValue()
    {
      this.eco_Content = new Eco.ObjectImplementation.EcoOfflineValues();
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

    [Eco.UmlCodeAttributes.UmlElementAttribute(Id="410a6b2e-43cf-420f-bf21-e77417dc39a9", Index=2)]
    [GeneratedCode("ECO", "7.2.0.0")]
    public string Name
    {
      get
      {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(2, typeof(string))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(2, value, "Name");
      }
    }

    [Eco.UmlCodeAttributes.UmlElementAttribute(Id="70f869c8-782f-4ff2-9744-0efd11a59348", Index=3)]
    [GeneratedCode("ECO", "7.2.0.0")]
    public System.Nullable<int> IntValue
    {
      get
      {
        return ((System.Nullable<int>)(this.eco_Content.get_MemberByIndex_OfflineAware(3, typeof(System.Nullable<int>))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(3, value, "IntValue");
      }
    }

    [Eco.UmlCodeAttributes.UmlElementAttribute(Id="a6f147c8-5d66-4a17-abfa-a8057877730e", Index=4)]
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.Length", "-1")]
    [GeneratedCode("ECO", "7.2.0.0")]
    public string CodeComment
    {
      get
      {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(4, typeof(string))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(4, value, "CodeComment");
      }
    }

    [Eco.UmlCodeAttributes.UmlElementAttribute(Id="0bc9c0bc-8c26-4528-9567-7be0adb31405", Index=5)]
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(CorePackage.EnumValueEnumValuesEnumerationEnumeration), Index=0)]
    [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "1")]
    [GeneratedCode("ECO", "7.2.0.0")]
    public Enumeration Enumeration
    {
      get
      {
        return ((Enumeration)(this.eco_Content.get_MemberByIndex_OfflineAware(5, typeof(Enumeration))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(5, value, "Enumeration");
      }
    }
  }
}
