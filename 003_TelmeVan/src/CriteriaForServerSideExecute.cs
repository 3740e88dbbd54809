using Eco.Handles;
using Eco.ModelLayer;
using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;
using Eco.UmlCodeAttributes;
using System;
using System.Collections.Generic;

namespace TelmeVan
{
  #region Eco UmlElement(id=b190a1e2-8b07-4b39-b90c-0c9380ce4c86)
  [UmlElement(Id="b190a1e2-8b07-4b39-b90c-0c9380ce4c86")]
  [Preserve]
  [Checksum(1076514031)]
  public class CriteriaForServerSideExecute : MdrSuper
  {
    #region UmlOperation BringUpOCLPSEdit()
    [UmlElement(Id="75c047af-878e-4662-b850-3e196bd973b5")]
    public void BringUpOCLPSEdit()
    {
			((IElement)this.AsIObject()).ServiceProvider.GetEcoService<IModlrUIEvents>().BringUpOCLPSEdit(this);
    }
    #endregion
    #region UmlOperation BringUpPreEALEdit()
    [UmlElement(Id="0a0e4af0-c769-43c9-8d65-944c9994b739")]
    public void BringUpPreEALEdit()
    {
			((IElement)this.AsIObject()).ServiceProvider.GetEcoService<IModlrUIEvents>().BringUpPreEALEdit(this);
    }
    #endregion
    #region Eco IEcoConstructor
#pragma warning disable
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public CriteriaForServerSideExecute(IEcoServiceProvider serviceProvider) : base(serviceProvider) 
    {
      try {
			
			} catch (Exception) {
				Deinitialize(serviceProvider);
				throw ;
			}
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public CriteriaForServerSideExecute(IContent content) : base(content) 
    {
      
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public CriteriaForServerSideExecute()
    {
      this.eco_Content = new EcoOfflineValues();
    }
#pragma warning restore
    #endregion
    #region Eco MemberByIndex
#pragma warning disable
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public override void set_MemberByIndex(int index, object value) 
    {
      base.set_MemberByIndex(index, value);
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public override object get_MemberByIndex(int index) 
    {
      return base.get_MemberByIndex(index);
    }
#pragma warning restore
    #endregion

    #region Eco Attribute SerializedBlocking : bool
    /// <summary>
    /// Property SerializedBlocking.  If true then dirty results are stored in the Queue when they arrive, AND processed after any running timers.&#xD;
    ///If false then the results are displayed as they arrive using the ordinary callback mechanism
    /// </summary>
    [UmlElement(Id="2105c8bb-e739-41c2-9df3-7411b65ed789", Index=2)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public bool SerializedBlocking {
      get {
				return (bool) eco_Content.get_MemberByIndex_OfflineAware(2, typeof(bool));
      }
      set {
        eco_Content.set_MemberByIndex_OfflineAware(2, value, "SerializedBlocking");
      }
    }
    #endregion

    #region Eco Attribute MaxAnswers : int
    /// <summary>
    /// Property MaxAnswers.  Each new event triggers exactly one serverside execution, unless the clients event is ignored due to MaxAnswers being already exceeded. If MaxAnswers=-1 then no maximum is active.
    /// </summary>
    [UmlElement(Id="2de43f00-3e5f-4791-975f-510a945e925e", Index=3)]
    [UmlMetaAttribute("initialValue", "-1")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public int? MaxAnswers {
      get {
				return (int?) eco_Content.get_MemberByIndex_OfflineAware(3, typeof(int?));
      }
      set {
        eco_Content.set_MemberByIndex_OfflineAware(3, value, "MaxAnswers");
      }
    }
    #endregion
    
    #region Eco Attribute PreEAL : string
    /// <summary>
    /// Property PreEAL.
    /// </summary>
    [UmlElement(Id="48c3e75c-1a27-455e-b2f4-f1d7eff80d25", Index=4)]
    [UmlTaggedValue("Eco.Length", "1000")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public string PreEAL {
      get {
				return (string) eco_Content.get_MemberByIndex_OfflineAware(4, typeof(string));
      }
      set {
        eco_Content.set_MemberByIndex_OfflineAware(4, value, "PreEAL");
      }
    }
    #endregion

    #region Eco Attribute PSOcl : string
    /// <summary>
    /// Property PSOcl.  The expression that is to be executed on the server.
    /// </summary>
    [UmlElement(Id="6c4bdd60-204d-4125-96cb-dca1756acdd5", Index=5)]
    [UmlTaggedValue("Eco.Length", "1000")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public string PSOcl {
      get {
				return (string) eco_Content.get_MemberByIndex_OfflineAware(5, typeof(string));
      }
      set {
        eco_Content.set_MemberByIndex_OfflineAware(5, value, "PSOcl");
      }
    }
    #endregion

    #region Eco Attribute Interval : int
    /// <summary>
    /// Property Interval.  Occasional recalculate interval in seconds . Defaults to 20 seconds.
    /// </summary>
    [UmlElement(Id="7abf3c5e-9a78-47c1-b991-eb169093d4d5", Index=6)]
    [UmlMetaAttribute("initialValue", "20")]
    [UmlTaggedValue("Eco.PresentationUnit", "Seconds")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public int? Interval {
      get {
				return (int?) eco_Content.get_MemberByIndex_OfflineAware(6, typeof(int?));
      }
      set {
        eco_Content.set_MemberByIndex_OfflineAware(6, value, "Interval");
      }
    }
    #endregion

    #region Eco Attribute CachedAndAutoUpdated : bool
    /// <summary>
    /// Property CachedAndAutoUpdated.  If false then this CriteriaForServerSideExecute object will do nothing, and CriterisForSSE will in turn be inactive.
    /// </summary>
    [UmlElement(Id="ef37f3fd-0388-4fc4-8470-2e49ffa27254", Index=7)]
    [UmlTaggedValue("ModelLayer.DefaultValue", "False")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public bool CachedAndAutoUpdated {
      get {
				return (bool) eco_Content.get_MemberByIndex_OfflineAware(7, typeof(bool));
      }
      set {
        eco_Content.set_MemberByIndex_OfflineAware(7, value, "CachedAndAutoUpdated");
      }
    }
    #endregion

    #region Eco Role end Span
    /// <summary>
    /// Role end Span.  Null means no connection to any PViewModel. If a view does not supply PViewModel as a Span, then this CriteriaForServerSideExecute have no value.
    /// </summary>
    [UmlElement(UmlConstants.AssociationEnd, Id="cd922d94-f4ec-4767-bbb6-7dc95f4c498c", Index=8)]
    [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.SpanSpanCriteriaForServerSideExecuteCriteriaForServerSideExecute), Index=0)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    [UmlTaggedValue("Eco.Embed", "False")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public TelmeVan.Span Span {
      get {
				return (TelmeVan.Span) eco_Content.get_MemberByIndex_OfflineAware(8, typeof(TelmeVan.Span));
      }
      set {
        eco_Content.set_MemberByIndex_OfflineAware(8, value, "Span");
      }
    }
    #endregion

      #region Loopback Index Definition
      public struct Eco_LoopbackIndices {
        public const int Eco_FirstMember = 2;
        /** Loopback model element index for member SerializedBlocking. */ 
        public const int SerializedBlocking = 2;
        
        public const int MaxAnswers = 3;
        
        public const int PreEAL = 4;
        
        public const int PSOcl = 5;
        
        public const int Interval = 6;
        
        public const int CachedAndAutoUpdated = 7;
        
        public const int Span = 8;
        /** Member count is the index after the last member index. */ 
        public const int Eco_MemberCount = 9;
      }
      #endregion
  }
  #endregion
}
