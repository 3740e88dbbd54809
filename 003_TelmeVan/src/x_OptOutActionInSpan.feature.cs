namespace TelmeVan
{
using System;
using System.CodeDom.Compiler;
using Eco.Handles;
using Eco.ObjectRepresentation;
using Eco.ObjectImplementation;
using Eco.ModelLayer;
using Eco.UmlCodeAttributes;


  [UmlElement(Id="73e11805-cf6e-428d-813f-30a3eb23ff30")]
  [Checksum(1158280282)]
  [Preserve]
  public class OptOutActionInSpan : OptOutAction
  {

    [GeneratedCode("ECO", "7.2.0.0")]
    public OptOutActionInSpan(IEcoServiceProvider serviceProvider) : base(serviceProvider)
    {
      try
      {
      }
      catch (Exception)
      {
        Deinitialize(serviceProvider);
        throw;
      }
    }
    [GeneratedCode("ECO", "7.2.0.0")]
    public OptOutActionInSpan(IContent content) : base(content)
    {
    }


    [GeneratedCode("ECO", "7.2.0.0")]
    public OptOutActionInSpan() 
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

    #region Properties
    public struct Eco_LoopbackIndices
    {
      public const int Eco_FirstMember = Span;
      public const int Span = 5;
      public const int Eco_MemberCount = 6;
    }

    #region Span
    [UmlElement("AssociationEnd", Index = 5, Id = "1ca62ab5-5cc7-418e-99df-f6191192c679")]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.OptOutActionInSpanOptOutActionInSpanSpanSpan), Index = 0)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.2.0.0")]
    public Span Span {
      get {
        return (Span)(this.eco_Content.get_MemberByIndex_OfflineAware(5, typeof(Span)));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(5, value, "Span");
      }
    }
    #endregion
    #endregion

  }
}
