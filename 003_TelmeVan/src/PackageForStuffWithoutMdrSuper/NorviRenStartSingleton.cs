/*
 * Holds, as one transient ECO singleton, what the UI is currently working on: a class, view model,
 * diagram, attribute, method, action, association end, package, variable and validation rule. It
 * also turns changes to those links into UI actions. Every property reads and writes through
 * eco_Content at a fixed index listed in Eco_LoopbackIndices. SingleLinkModified reacts to a
 * changed link by calling the TelmeVan.IModlrUIEvents service to open a diagram and select the new
 * object. SkipNavigationOnNextClassToWorkOnUpdate arms a one-shot flag that suppresses both steps
 * for the next qualifying change. The remaining public methods pass the current selection to that
 * same service.
 */
using System;
using Eco.ObjectRepresentation;
using Eco.ObjectImplementation;
using Eco.Services;
using Eco.Handles;
using Eco.UmlRt;
using Eco.ModelLayer;
using PackageForStuffWithoutMdrSuper;
using Eco.UmlCodeAttributes;

namespace PackageForStuffWithoutMdrSuper
{
#pragma warning disable 0219 // disable unused variable warning

  /// <summary>
  /// The tagged values mark the class as transient and as a singleton in the ECO model, and the
  /// Checksum and Id link it to its model element.
  /// </summary>
  [UmlElement(Id = "fb2348bf-f120-4e3c-9e00-2497e1274aa8")]
  [UmlTaggedValue("persistence","transient")]
  [UmlTaggedValue("Eco.IsSingleton","True")]
  [Preserve]
  [Checksum(-911076191)]
  public class NorviRenStartSingleton: ISingleLinkCatcher, ILoopBack3, ILoopBack2, ILoopBack, IObjectProvider, IEcoObject, System.ComponentModel.INotifyPropertyChanged
  {

    /// <summary>
    /// One-shot flag armed by SkipNavigationOnNextClassToWorkOnUpdate. Only a non-null change to
    /// ClassToWorkOn, ViewModelToWorkOn or AttributeToWorkOn reads it and clears it, so it stays
    /// armed through any number of cleared links or DiagramToWorkOn changes.
    /// </summary>
    private bool _SkipNavigationOnNextClassToWorkOnUpdate;
    /// <summary>
    /// Dispatches on the changed association end's name. Four ends may open a diagram first, and
    /// then any non-null new value is selected in the object inspector and tree. The two early
    /// returns for the skip flag bypass that final selection as well. Example: after the flag is
    /// armed, setting ClassToWorkOn to X clears the flag and does nothing else; setting it to Y
    /// afterwards opens Y's diagram and selects Y.
    /// </summary>
    public void SingleLinkModified(IAssociationEnd ae,IEcoObject oldValue, IEcoObject newValue)
    {
      // Names are compared as exact strings, so renaming an association end in the model makes its
      // branch unreachable and leaves only the final selection step.
      if (ae.Name=="ClassToWorkOn")
      {
        // A cleared link (null or IsNull) skips this branch and also the selection at the end, and
        // it leaves the skip flag unchanged.
        if (newValue!=null && !newValue.IsNull())
        {
          if (_SkipNavigationOnNextClassToWorkOnUpdate)
          {
            _SkipNavigationOnNextClassToWorkOnUpdate=false;
            return;
          }
          // The `as` cast passes null to the service when the linked object is not an
          // Eco.ModelLayer.Class.
          AsIObject().ServiceProvider.GetEcoService<TelmeVan.IModlrUIEvents>().ShowModlrAutoClassDiagram(newValue.AsIObject().AsObject as Eco.ModelLayer.Class);
        }
      }
      else if (ae.Name=="ViewModelToWorkOn")
      {
        if (newValue!=null && !newValue.IsNull())
        {
          if (_SkipNavigationOnNextClassToWorkOnUpdate)
          {
            _SkipNavigationOnNextClassToWorkOnUpdate=false;
            return;
          }
          // A view model has no diagram of its own here, so the auto class diagram of the Span's
          // Class is shown instead.
          AsIObject().ServiceProvider.GetEcoService<TelmeVan.IModlrUIEvents>().ShowModlrAutoClassDiagram((newValue.AsIObject().AsObject as TelmeVan.Span).Class);
        }
      }
      else if (ae.Name=="DiagramToWorkOn")
      {
        // This branch never checks the skip flag, so a pending skip survives a diagram change and
        // applies to the next class, view model or attribute change.
        if (newValue!=null && !newValue.IsNull())
        {
          AsIObject().ServiceProvider.GetEcoService<TelmeVan.IModlrUIEvents>().ShowAbstractDiagram(newValue.AsIObject().AsObject as TelmeVan.Diagram);
        }
      }
      else if (ae.Name=="AttributeToWorkOn")
      {
        if (newValue!=null && !newValue.IsNull())
        {
          if (_SkipNavigationOnNextClassToWorkOnUpdate)
          {
            _SkipNavigationOnNextClassToWorkOnUpdate=false;
            return;
          }
          // Only attributes that have a state diagram open one; any other new value still falls
          // through to the selection below.
          Eco.ModelLayer.Attribute aa=newValue.AsIObject().AsObject as Eco.ModelLayer.Attribute;
          if (aa!=null &&  aa.GetAttributeStateDiagram()!=null)
            AsIObject().ServiceProvider.GetEcoService<TelmeVan.IModlrUIEvents>().ShowAbstractDiagram(aa.GetAttributeStateDiagram());
        }
      }
      // Runs for every end name, including ends with no branch above such as MethodToWorkOn or
      // PackageToWorkOn, unless a skip return has already left the method.
      if (newValue!=null && !newValue.IsNull())
      {
        AsIObject().ServiceProvider.GetEcoService<TelmeVan.IModlrUIEvents>().SelectInObjectInspectorAndTree(newValue.AsIObject().AsObject);
      }
    }
        [UmlElement( Id = "a76e196a-94ec-445c-87c3-458906d47d0a")]
    public void AutoFormsRefresh(bool updateNotDrop)
    {
      // Passes updateNotDrop through unchanged; all the work happens in the UI events service.
      AsIObject().ServiceProvider.GetEcoService<TelmeVan.IModlrUIEvents>().AutoFormsRefresh(updateNotDrop);
    }
        [UmlElement( Id = "da6636d1-8a2c-4e62-bc7b-5b95e6b23ae8")]
    public Eco.ModelLayer.Attribute AddStateAttribute(Eco.ModelLayer.Class onclass)
    {
      // Returns whatever attribute the service creates on onclass; this class does not keep or
      // link it.
      return AsIObject().ServiceProvider.GetEcoService<TelmeVan.IModlrUIEvents>().AddStateAttribute(onclass);
    }
        [UmlElement( Id = "8a1377bc-a0e6-4135-9286-3bd298bfee43")]
    public TelmeVan.Span AdoptViewModelToWorkOn()
    {
      // Hands the current ViewModelToWorkOn to the service, which may be null, and returns the
      // service's Span without storing it back into ViewModelToWorkOn.
      return AsIObject().ServiceProvider.GetEcoService<TelmeVan.IModlrUIEvents>().AdoptViewModelToWorkOn(ViewModelToWorkOn);
    }
        [UmlElement( Id = "fa472903-3425-4b0b-905e-11c837dc1c6f")]
    public void SkipNavigationOnNextClassToWorkOnUpdate()
    {
      // Arms the flag read in SingleLinkModified. Call it before assigning ClassToWorkOn,
      // ViewModelToWorkOn or AttributeToWorkOn when that assignment must not navigate or change
      // the selection.
      _SkipNavigationOnNextClassToWorkOnUpdate=true;
    }
        [UmlElement( Id = "0eaa17bf-77cd-467f-816e-4cf8813d5ac1")]
    public void ShowAccessGroupEditor()
    {
      AsIObject().ServiceProvider.GetEcoService<TelmeVan.IModlrUIEvents>().BringUpMainAccessGroupEditor();
    }
        [UmlElement( Id = "11f5b62a-b2dd-4509-a5ea-e7520c57d1e6")]
    public void BringUpOCLEditorForSpanValidationRule()
    {
      // Uses the current SpanValidationRuleToWorkOn as is, so callers set that link before
      // calling; EditValidation below reads the same link.
      AsIObject().ServiceProvider.GetEcoService<TelmeVan.IModlrUIEvents>().BringUpOCLEditorForSpanValidationRule(SpanValidationRuleToWorkOn);
    }
        [UmlElement( Id = "dbbc79f5-ccbb-4e0b-972e-1df44a147979")]
    public void EditVariable()
    {
      // Reads SpanVariableToWorkOn at call time; setting that link alone triggers nothing, because
      // SingleLinkModified has no branch for it beyond the generic selection.
      AsIObject().ServiceProvider.GetEcoService<TelmeVan.IModlrUIEvents>().BringUpEditVariable(SpanVariableToWorkOn);
    }
        [UmlElement( Id = "64cd2975-006e-4d2c-95de-17660afc8fb6")]
    public void EditValidation()
    {
      AsIObject().ServiceProvider.GetEcoService<TelmeVan.IModlrUIEvents>().BringUpOneSpanValidationDialog(SpanValidationRuleToWorkOn);
    }

    /// <summary>
    /// Index 0 in eco_Content; the tagged value lets this string be null.
    /// </summary>
    [UmlTaggedValue("Eco.AllowNULL","True")]
    [UmlElement(Id = "02671655-b008-4c96-ac84-1e8a34986796", Index=0)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public string GiveNextAssociationEndThisName
    {
      get
      {
        return (string)eco_Content.get_MemberByIndex_OfflineAware(0, typeof(string));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(0, value,"GiveNextAssociationEndThisName");
      }
    }

    [UmlElement(Id = "8df4b39f-8771-4e17-acb4-6c9bfe4a86b9", Index=1)]
    [UmlTaggedValue("Eco.Length","-1")]
    [UmlTaggedValue("Eco.PMapper","StringAsText")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public string TheStylingPromptToLLM
    {
      get
      {
        return (string)eco_Content.get_MemberByIndex_OfflineAware(1, typeof(string));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(1, value,"TheStylingPromptToLLM");
      }
    }

    /// <summary>
    /// Each association-end property below follows one pattern: a 0..1 link stored at the index
    /// given in its UmlElement, which must equal the matching constant in Eco_LoopbackIndices.
    /// </summary>
    [UmlMetaAttribute("association", typeof(TelmeVan.ExtendedModelLayerPackage.NorviRenStartSingletonNorviRenStartSingletonSpanValidationRuleToWorkOnSpanValidationRuleSpanValidationRuleToWorkOn),Index=0)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    [UmlElement("AssociationEnd", Id = "3bf48bc3-1ea1-48cb-9981-25f76b6c7d2c", Index=2)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public TelmeVan.SpanValidationRule SpanValidationRuleToWorkOn
    {
      get
      {
        return (TelmeVan.SpanValidationRule)eco_Content.get_MemberByIndex_OfflineAware(2, typeof(TelmeVan.SpanValidationRule));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(2, value,"SpanValidationRuleToWorkOn");
      }
    }

    [UmlMetaAttribute("association", typeof(TelmeVan.ExtendedModelLayerPackage.NorviRenStartSingletonNorviRenStartSingletonMethodToWorkOnMethodMethodToWorkOn),Index=0)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    [UmlTaggedValue("Eco.BusinessDeleteRule","NeedNotBeEmptyNoWarning")]
    [UmlElement("AssociationEnd", Id = "3f16a9f7-05ed-4439-8ec5-6ce4602c14ec", Index=3)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public Eco.ModelLayer.Method MethodToWorkOn
    {
      get
      {
        return (Eco.ModelLayer.Method)eco_Content.get_MemberByIndex_OfflineAware(3, typeof(Eco.ModelLayer.Method));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(3, value,"MethodToWorkOn");
      }
    }

    [UmlMetaAttribute("association", typeof(TelmeVan.ExtendedModelLayerPackage.AbstractActionActionToWorkOnNorviRenStartSingletonNorviRenStartSingletonActionToWorkOn),Index=1)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    [UmlTaggedValue("Eco.BusinessDeleteRule","NeedNotBeEmptyNoWarning")]
    [UmlElement("AssociationEnd", Id = "4e47e4b1-8dbf-4067-aacf-7e325e6bd571", Index=4)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public TelmeVan.AbstractAction ActionToWorkOn
    {
      get
      {
        return (TelmeVan.AbstractAction)eco_Content.get_MemberByIndex_OfflineAware(4, typeof(TelmeVan.AbstractAction));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(4, value,"ActionToWorkOn");
      }
    }

    [UmlMetaAttribute("association", typeof(TelmeVan.ExtendedModelLayerPackage.NorviRenStartSingletonNorviRenStartSingletonAssociationEndAssociationEndAssociationEndToWorkOn),Index=0)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    [UmlTaggedValue("Eco.BusinessDeleteRule","NeedNotBeEmptyNoWarning")]
    [UmlElement("AssociationEnd", Id = "58b6ff4c-5b5d-4c44-8410-4e4fb30e0a20", Index=5)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public Eco.ModelLayer.AssociationEnd AssociationEndToWorkOn
    {
      get
      {
        return (Eco.ModelLayer.AssociationEnd)eco_Content.get_MemberByIndex_OfflineAware(5, typeof(Eco.ModelLayer.AssociationEnd));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(5, value,"AssociationEndToWorkOn");
      }
    }

    /// <summary>
    /// A 0..* link, so there is no setter; changes are made through the returned IEcoList. It is
    /// tagged DoNotPersist and names BookMark as its link role.
    /// </summary>
    [UmlMetaAttribute("association", typeof(TelmeVan.ExtendedModelLayerPackage.NorviRenStartSingletonNorviRenStartSingletonBookMarkedMdrSuperBookMarked),Index=1)]
    [UmlMetaAttribute("multiplicity", "0..*")]
    [UmlTaggedValue("DoNotPersist","true")]
    [UmlTaggedValue("Eco.LinkRoleName", "BookMark")]
    [UmlElement("AssociationEnd", Id = "5f87fe8e-ae56-4dcd-bc92-b08ee9d9a75a", Index=6)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public IEcoList<MdrSuper> BookMarked
    {
      get
      {
        return (IEcoList<MdrSuper>)eco_Content.get_MemberByIndex_OfflineAware(6, typeof(IEcoList<MdrSuper>));
      }
    }

    /// <summary>
    /// Index 7 sits between BookMarked (6) and ClassToWorkOn (8). Because it is declared by
    /// AssociationEndOuter index rather than its own UmlElement, it has no separate association
    /// attributes.
    /// </summary>
    [UmlMetaAttribute("AssociationEndOuter", 7)]
    public IEcoList<BookMark> BookMark
    {
      get
      {
        return (IEcoList<BookMark>)eco_Content.get_MemberByIndex_OfflineAware(7, typeof(IEcoList<BookMark>));
      }
    }

    [UmlMetaAttribute("association", typeof(TelmeVan.ExtendedModelLayerPackage.NorviRenStartSingletonNorviRenStartSingletonClassToWorkOnClassClassToWorkOn),Index=0)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    [UmlTaggedValue("Eco.BusinessDeleteRule","NeedNotBeEmptyNoWarning")]
    [UmlElement("AssociationEnd", Id = "66cb88ba-4a95-45e0-a1df-498dce14fb8d", Index=8)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public Eco.ModelLayer.Class ClassToWorkOn
    {
      get
      {
        return (Eco.ModelLayer.Class)eco_Content.get_MemberByIndex_OfflineAware(8, typeof(Eco.ModelLayer.Class));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(8, value,"ClassToWorkOn");
      }
    }

    [UmlMetaAttribute("association", typeof(TelmeVan.ExtendedModelLayerPackage.NorviRenStartSingletonNorviRenStartSingletonAttributeToWorkOnAttributeAttributeToWorkOn),Index=0)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    [UmlTaggedValue("Eco.BusinessDeleteRule","NeedNotBeEmptyNoWarning")]
    [UmlElement("AssociationEnd", Id = "6c3852d0-58ce-4ba4-b29e-aedb47804b41", Index=9)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public Eco.ModelLayer.Attribute AttributeToWorkOn
    {
      get
      {
        return (Eco.ModelLayer.Attribute)eco_Content.get_MemberByIndex_OfflineAware(9, typeof(Eco.ModelLayer.Attribute));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(9, value,"AttributeToWorkOn");
      }
    }

    [UmlMetaAttribute("association", typeof(TelmeVan.ExtendedModelLayerPackage.DiagramDiagramToWorkOnNorviRenStartSingletonNorviRenStartSingletonDiagramToWorkOn),Index=0)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    [UmlTaggedValue("Eco.BusinessDeleteRule","NeedNotBeEmptyNoWarning")]
    [UmlElement("AssociationEnd", Id = "8f8310b5-4114-4912-8a43-0e4d1f23c6fa", Index=10)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public TelmeVan.Diagram DiagramToWorkOn
    {
      get
      {
        return (TelmeVan.Diagram)eco_Content.get_MemberByIndex_OfflineAware(10, typeof(TelmeVan.Diagram));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(10, value,"DiagramToWorkOn");
      }
    }

    [UmlMetaAttribute("association", typeof(TelmeVan.ExtendedModelLayerPackage.SpanVariableSpanVariableToWorkOnNorviRenStartSingletonNorviRenStartSingletonSpanVariableToWorkOn),Index=0)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    [UmlTaggedValue("Eco.BusinessDeleteRule","NeedNotBeEmptyNoWarning")]
    [UmlElement("AssociationEnd", Id = "9eb05654-adb4-491d-af5d-1ed13cd02913", Index=11)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public TelmeVan.SpanVariable SpanVariableToWorkOn
    {
      get
      {
        return (TelmeVan.SpanVariable)eco_Content.get_MemberByIndex_OfflineAware(11, typeof(TelmeVan.SpanVariable));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(11, value,"SpanVariableToWorkOn");
      }
    }

    [UmlMetaAttribute("association", typeof(TelmeVan.ExtendedModelLayerPackage.SpanViewModelToWorkOnNorviRenStartSingletonNorviRenStartSingletonViewModelToWorkOn),Index=0)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    [UmlTaggedValue("Eco.BusinessDeleteRule","NeedNotBeEmptyNoWarning")]
    [UmlElement("AssociationEnd", Id = "cf5101d8-bafa-4b65-8cbf-30a8dbf3599e", Index=12)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public TelmeVan.Span ViewModelToWorkOn
    {
      get
      {
        return (TelmeVan.Span)eco_Content.get_MemberByIndex_OfflineAware(12, typeof(TelmeVan.Span));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(12, value,"ViewModelToWorkOn");
      }
    }

    [UmlMetaAttribute("association", typeof(TelmeVan.ExtendedModelLayerPackage.PackagePackageToWorkOnNorviRenStartSingletonNorviRenStartSingletonPackageToWorkOn),Index=0)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    [UmlTaggedValue("Eco.BusinessDeleteRule","NeedNotBeEmptyNoWarning")]
    [UmlElement("AssociationEnd", Id = "fb304741-6bfe-4cf8-b636-04257cb67a0b", Index=13)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public Eco.ModelLayer.Package PackageToWorkOn
    {
      get
      {
        return (Eco.ModelLayer.Package)eco_Content.get_MemberByIndex_OfflineAware(13, typeof(Eco.ModelLayer.Package));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(13, value,"PackageToWorkOn");
      }
    }

    // Refuse to assign a value to a member with index out of range
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public virtual void set_MemberByIndex(int index, object value)
    {
      // Throws for every index, 0 to 13 included; the typed properties reach members through
      // eco_Content, not through this method.
      throw new IndexOutOfRangeException();
    }
    // Refuse to return a value of a member with index out of range
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public virtual object get_MemberByIndex(int index)
    {
      throw new IndexOutOfRangeException();
    }
    #region Loopback code
    /// <summary>
    /// Backing store for all 14 members. A constructor, SetContent or Initialize fills it, and
    /// every property and AsIObject dereferences it.
    /// </summary>
    protected IContent eco_Content;

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    IObject IObjectProvider.AsIObject()
    {
      return eco_Content.AsIObject();
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    void ILoopBack2.SetContent(IContent content)
    {
      // Makes the content write-once, so a second SetContent, or one after a constructor has
      // already assigned content, throws InvalidOperationException.
      if (eco_Content != null)
      {
        throw new InvalidOperationException();
      }
      eco_Content = content;
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    IContent ILoopBack3.GetContent()
    {
      return eco_Content;
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public virtual IObjectInstance AsIObject()
    {
      return eco_Content.AsIObject();
    }

    /// <summary>
    /// Index table for eco_Content. Eco_FirstMember and Eco_MemberCount bound the valid range 0 to
    /// 13, and each constant equals the literal used by the property of the same name.
    /// </summary>
    public struct Eco_LoopbackIndices
    {
      public const int Eco_FirstMember = 0;
      public const int GiveNextAssociationEndThisName = 0;
      public const int TheStylingPromptToLLM = 1;
      public const int SpanValidationRuleToWorkOn = 2;
      public const int MethodToWorkOn = 3;
      public const int ActionToWorkOn = 4;
      public const int AssociationEndToWorkOn = 5;
      public const int BookMarked = 6;
      public const int BookMark = 7;
      public const int ClassToWorkOn = 8;
      public const int AttributeToWorkOn = 9;
      public const int DiagramToWorkOn = 10;
      public const int SpanVariableToWorkOn = 11;
      public const int ViewModelToWorkOn = 12;
      public const int PackageToWorkOn = 13;
      public const int Eco_MemberCount = 14;
    }

    /// <summary>
    /// Subscriptions go straight to eco_Content, so change notifications come from the content
    /// object. The cast throws InvalidCastException if that content does not implement
    /// INotifyPropertyChanged.
    /// </summary>
    event System.ComponentModel.PropertyChangedEventHandler System.ComponentModel.INotifyPropertyChanged.PropertyChanged
    {
      add
      {
        ((System.ComponentModel.INotifyPropertyChanged)eco_Content).PropertyChanged += value;
      }
      remove
      {
        ((System.ComponentModel.INotifyPropertyChanged)eco_Content).PropertyChanged -= value;
      }
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public NorviRenStartSingleton(IEcoServiceProvider serviceProvider)
    {
      // Creates the content through the service provider's content factory unless eco_Content is
      // already set.
      Initialize(serviceProvider);
      try
      {
      }
      catch (Exception)
      {
        Deinitialize(serviceProvider);
        throw;
      }
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public NorviRenStartSingleton(IContent content)
    {
        // The field is assigned before AssertLoopbackUnassigned is called on the same content.
        eco_Content = content;
        content.AssertLoopbackUnassigned();
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public NorviRenStartSingleton()
    {
      // Without a service provider, the object starts on an EcoOfflineValues store instead of
      // factory-made content.
      eco_Content = new EcoOfflineValues();
    }


    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    protected virtual void Initialize(IEcoServiceProvider serviceProvider)
    {
        if (eco_Content == null)
        {
          IInternalObjectContentFactory factory=serviceProvider.GetEcoService<IInternalObjectContentFactory>();
          factory.CreateContent(this);
          eco_Content.LoopbackValid();
        }
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    protected virtual void Deinitialize(IEcoServiceProvider serviceProvider)
    {
        if (eco_Content == null)
        {
          IInternalObjectContentFactory factory=serviceProvider.GetEcoService<IInternalObjectContentFactory>();
          factory.CreateContentFailed(eco_Content,this);
          eco_Content = null;
        }
    }
    #endregion
  }

#pragma warning restore 0219 // restore unused variable warning
} // end of namespace
