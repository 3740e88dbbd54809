namespace TelmeVan
{
  using Eco.ModelLayer;
  using Eco.ObjectImplementation;
  using Eco.ObjectRepresentation;
  using Eco.UmlCodeAttributes;

  /// <summary>
  /// The type of a style target (component, componentcontent, gridheader...); StylesInModel.EnsureStyleTargets creates one a name, with the name as id.
  /// </summary>
  [UmlElement(Id="919b4917-b12c-464e-be70-11876ef63c53")]
  [Preserve]
  public class StyleTargetType : StylesInModelAbstract
  {
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public StyleTargetType(IEcoServiceProvider serviceProvider) : 
        base(serviceProvider)
    {
    }

    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public StyleTargetType(IContent content) : 
        base(content)
    {
    }

    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public StyleTargetType()
    {
      this.eco_Content = new EcoOfflineValues();
    }

    [UmlElement(Index=3, Id="183cb6fd-aabf-414c-9fe9-482624a6de24")]
    [UmlTaggedValue("Eco.AllowNULL", "True")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public string Name
    {
      get
      {
        return (string)this.eco_Content.get_MemberByIndex_OfflineAware(3, typeof(string));
      }

      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(3, value, "Name");
      }
    }

    [UmlElement("AssociationEnd", Index=4, Id="02d8a0c2-9003-4138-918a-0ba622a33e89")]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.StylesInModelStylesInModelStyleTargetTypeStyleTargetTypes), Index=0)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public StylesInModel StylesInModel
    {
      get
      {
        return (StylesInModel)this.eco_Content.get_MemberByIndex_OfflineAware(4, typeof(StylesInModel));
      }

      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(4, value, "StylesInModel");
      }
    }

    [UmlElement("AssociationEnd", Index=5, Id="adb5e1f9-623f-4aed-9c2e-cf7b7d27c994")]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.StyleTargetTypeStyleTargetTypeStyleTargetStyleTargets), Index=1)]
    [UmlMetaAttribute("multiplicity", "0..*")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public IEcoList<StyleTarget> StyleTargets
    {
      get
      {
        return (IEcoList<StyleTarget>)this.eco_Content.get_MemberByIndex_OfflineAware(5, typeof(IEcoList<StyleTarget>));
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

    public struct Eco_LoopbackIndices
    {
      public const int Eco_FirstMember=3;
      public const int Name=3;
      public const int StylesInModel=4;
      public const int StyleTargets=5;
      public const int Eco_MemberCount=6;
    }
  }
}
