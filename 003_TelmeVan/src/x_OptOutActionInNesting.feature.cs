namespace TelmeVan
{
using System;
using System.CodeDom.Compiler;
using Eco.Handles;
using Eco.ObjectRepresentation;
using Eco.ObjectImplementation;
using Eco.ModelLayer;
using Eco.UmlCodeAttributes;


  [UmlElement(Id="75621713-d0c4-470e-901e-7531de8b4884")]
  [Checksum(1498131364)]
  [Preserve]
  public class OptOutActionInNesting : OptOutAction
  {

    [GeneratedCode("ECO", "7.2.0.0")]
    public OptOutActionInNesting(IEcoServiceProvider serviceProvider) : base(serviceProvider)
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
    public OptOutActionInNesting(IContent content) : base(content)
    {
    }


    [GeneratedCode("ECO", "7.2.0.0")]
    public OptOutActionInNesting() 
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
      public const int Eco_FirstMember = Nesting;
      public const int Nesting = 5;
      public const int Eco_MemberCount = 6;
    }

    #region Nesting
    [UmlElement("AssociationEnd", Index = 5, Id = "1815bcf3-6824-4f98-9734-e688c01b27ba")]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.OptOutActionInNestingOptOutActionInNestingNestingNesting), Index = 0)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.2.0.0")]
    public Nesting Nesting {
      get {
        return (Nesting)(this.eco_Content.get_MemberByIndex_OfflineAware(5, typeof(Nesting)));
      }
      set {
        this.eco_Content.set_MemberByIndex_OfflineAware(5, value, "Nesting");
      }
    }
    #endregion
    #endregion

  }
}
