namespace TelmeVan
{
  using System;
  using System.CodeDom.Compiler;
  using System.ComponentModel;
  using System.ComponentModel.Design;
  using Eco.UmlCodeAttributes;
  using Eco.ModelLayer;
  using System.Xml.Serialization;
  using Eco.ObjectImplementation;
  using Eco.ObjectRepresentation;
  using Eco.Environment;
  #region Uml ModelElement CriteriaForServerSideExecute
  [UmlElement(Id="b190a1e2-8b07-4b39-b90c-0c9380ce4c86")]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
  [Checksum(701221507)]
  [Preserve]
  public class CriteriaForServerSideExecute
  : 
  global::Eco.ModelLayer.MdrSuper
  {
    [UmlElement(Id="75c047af-878e-4662-b850-3e196bd973b5")]
    public void BringUpOCLPSEdit()
    {
      this.AsIObject().ServiceProvider.GetEcoService<IModlrUIEvents>().BringUpOCLPSEdit(this);
    }

    [UmlElement(Id="0a0e4af0-c769-43c9-8d65-944c9994b739")]
    public void BringUpPreEALEdit()
    {
      this.AsIObject().ServiceProvider.GetEcoService<IModlrUIEvents>().BringUpPreEALEdit(this);
    }

    [GeneratedCode("ECO", "7.1.0.0")]
    public CriteriaForServerSideExecute(IEcoServiceProvider serviceProvider)
    : base(serviceProvider)
    {
      try
      {
      }
      catch (System.Exception)
      {
        this.Deinitialize(serviceProvider);
        throw;
      }
    }

    [GeneratedCode("ECO", "7.1.0.0")]
    public CriteriaForServerSideExecute(IContent content)
    : base(content)
    {
    }

    [GeneratedCode("ECO", "7.1.0.0")]
    public CriteriaForServerSideExecute()
    : base()
    {
      base.eco_Content = new EcoOfflineValues();
    }

    [GeneratedCode("ECO", "7.1.0.0")]
    public override void set_MemberByIndex(int index, object value)
    {
      base.set_MemberByIndex(index, value);
    }

    [GeneratedCode("ECO", "7.1.0.0")]
    public override object get_MemberByIndex(int index)
    {
      return base.get_MemberByIndex(index);
    }

    [GeneratedCode("ECO", "7.1.0.0")]
    [UmlElement(Index=2, Id="2105c8bb-e739-41c2-9df3-7411b65ed789")]
    public bool SerializedBlocking
    {
      get
      {
        return ((bool)(eco_Content.get_MemberByIndex_OfflineAware(2, typeof(bool))));
      }

      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(2, value, "SerializedBlocking");
      }
    }

    [GeneratedCode("ECO", "7.1.0.0")]
    [UmlElement(Index=3, Id="2de43f00-3e5f-4791-975f-510a945e925e")]
    [UmlMetaAttribute("initialValue", "-1")]
    public int? MaxAnswers
    {
      get
      {
        return ((int?)(eco_Content.get_MemberByIndex_OfflineAware(3, typeof(int?))));
      }

      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(3, value, "MaxAnswers");
      }
    }

    [GeneratedCode("ECO", "7.1.0.0")]
    [UmlElement(Index=4, Id="48c3e75c-1a27-455e-b2f4-f1d7eff80d25")]
    [UmlTaggedValue("Eco.Length", "1000")]
    public string PreEAL
    {
      get
      {
        return ((string)(eco_Content.get_MemberByIndex_OfflineAware(4, typeof(string))));
      }

      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(4, value, "PreEAL");
      }
    }

    [GeneratedCode("ECO", "7.1.0.0")]
    [UmlElement(Index=5, Id="6c4bdd60-204d-4125-96cb-dca1756acdd5")]
    [UmlTaggedValue("Eco.Length", "1000")]
    public string PSOcl
    {
      get
      {
        return ((string)(eco_Content.get_MemberByIndex_OfflineAware(5, typeof(string))));
      }

      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(5, value, "PSOcl");
      }
    }

    [GeneratedCode("ECO", "7.1.0.0")]
    [UmlElement(Index=6, Id="7abf3c5e-9a78-47c1-b991-eb169093d4d5")]
    [UmlMetaAttribute("initialValue", "20")]
    [UmlTaggedValue("Eco.PresentationUnit", "Seconds")]
    public int? Interval
    {
      get
      {
        return ((int?)(eco_Content.get_MemberByIndex_OfflineAware(6, typeof(int?))));
      }

      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(6, value, "Interval");
      }
    }

    [GeneratedCode("ECO", "7.1.0.0")]
    [UmlElement(Index=7, Id="ef37f3fd-0388-4fc4-8470-2e49ffa27254")]
    [UmlTaggedValue("ModelLayer.DefaultValue", "False")]
    public bool CachedAndAutoUpdated
    {
      get
      {
        return ((bool)(eco_Content.get_MemberByIndex_OfflineAware(7, typeof(bool))));
      }

      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(7, value, "CachedAndAutoUpdated");
      }
    }

    [GeneratedCode("ECO", "7.1.0.0")]
    [UmlElement("AssociationEnd", Index=8, Id="cd922d94-f4ec-4767-bbb6-7dc95f4c498c")]
    [UmlMetaAttribute("association", typeof(TelmeVan.ExtendedModelLayerPackage.SpanSpanCriteriaForServerSideExecuteCriteriaForServerSideExecute), Index = 0)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    [UmlTaggedValue("Eco.Embed", "False")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    public TelmeVan.Span Span
    {
      get
      {
        return ((TelmeVan.Span)(eco_Content.get_MemberByIndex_OfflineAware(8, typeof(TelmeVan.Span))));
      }

      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(8, value, "Span");
      }
    }

    public struct Eco_LoopbackIndices
    {
      public const int Eco_FirstMember = 2;
      public const int SerializedBlocking = 2;
      public const int MaxAnswers = 3;
      public const int PreEAL = 4;
      public const int PSOcl = 5;
      public const int Interval = 6;
      public const int CachedAndAutoUpdated = 7;
      public const int Span = 8;
      public const int Eco_MemberCount = 9;
    }
  }
  #endregion
}
