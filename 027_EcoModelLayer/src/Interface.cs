namespace Eco.ModelLayer
{
  using System.CodeDom.Compiler;

  [Eco.UmlCodeAttributes.UmlElementAttribute(Id="c763a524-26a7-4b90-91d4-eb79787d05a0")]
  [Eco.UmlCodeAttributes.PreserveAttribute()]
  [Eco.UmlCodeAttributes.ChecksumAttribute(-1994047456)]
  public partial class Interface : Classifier
  {
    public struct Eco_LoopbackIndices
    {
      public const int Eco_FirstMember = 16;
      public const int ImplementedBy = 16;
      public const int Eco_MemberCount = 17;
    }

    [GeneratedCode("ECO", "7.2.0.0")]
    public Interface(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) : 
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
    public Interface(Eco.ObjectImplementation.IContent content) : 
        base(content)
    {
    }

    [GeneratedCode("ECO", "7.2.0.0")]
    public Interface()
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

    [Eco.UmlCodeAttributes.UmlElementAttribute(Id="ca13cc1e-8760-4952-a4bf-b5376f65ff68", Index=16)]
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(CorePackage.ClassImplementedByInterfaceImplements), Index=0)]
    [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..*")]
    [GeneratedCode("ECO", "7.2.0.0")]
    public Eco.ObjectImplementation.IEcoList<Class> ImplementedBy
    {
      get
      {
        return ((Eco.ObjectImplementation.IEcoList<Class>)(this.eco_Content.get_MemberByIndex_OfflineAware(16, typeof(Eco.ObjectImplementation.IEcoList<Class>))));
      }
    }
  }
}
