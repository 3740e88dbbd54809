/*
 * Models a method-like feature whose flags (sealed, constructor, virtual, new, override, static,
 * abstract) and code comment are stored in slots 14 to 21 of eco_Content. It also holds a list of
 * method triggers and an ordered, composite list of parameters. The constructor flag drives
 * naming: setting it calls IsConstructorChanged, which renames the feature, PreNameChange forces
 * the name "Constructor" while the flag is set, and RuntimeNameDerive then uses the owner's
 * runtime name. Writes and reads by index send IsConstructor through its property so these effects
 * happen there too. PreDelete removes the triggers before the feature goes away.
 */
#pragma warning disable 1591

namespace Eco.ModelLayer
{
  using System;
  using Eco.UmlCodeAttributes;
  using Eco.UmlRt;
  using Eco.ObjectRepresentation;
  using Eco.Handles;
  using Eco.ObjectImplementation;

  /// <summary>
  /// A named feature with behaviour. Its constraint rejects an empty Name.
  /// </summary>
  [UmlElement(Id = "31782e0c-723f-49ae-93f9-c14e5c31de02")]
  [UmlMetaAttribute("constraint", "BehavioralFeature needs name=self.Name <> ''@Error@@False@1700b4b1-1df8-481d-9627-08f7ec722a83@")]
  [Preserve]
  [Checksum(-1458225121)]
  public class BehavioralFeature : Feature
  { // Persistent Eco Class: BehavioralFeature
    [UmlElement(Id = "0ee41637-badd-472d-9eae-6572823c8279", Index = 14)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public bool IsSealed
    { // PrimitivePropertyMember
      get
      {
        return (bool)((IContent)eco_Content).get_MemberByIndex_OfflineAware(14, typeof(bool));
      }
      set
      {
        ((IContent)eco_Content).set_MemberByIndex_OfflineAware(14, (object)value, "IsSealed");
      }
    
    }
    
    
    /// <summary>
    /// Slot 15. The setter reads the old value before storing the new one and calls
    /// IsConstructorChanged afterwards. Reversing that order would pass the new value as the old
    /// one and break the constructor-to-method rename.
    /// </summary>
    [UmlElement(Id = "46062bdc-17ce-4643-bc6d-71a25b75b44b", Index = 15)]
    [UmlTaggedValue("Eco.HasUserCode", "True")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public bool IsConstructor
    { // PrimitivePropertyMember
      get
      {
        bool curValue = (bool)((IContent)eco_Content).get_MemberByIndex_OfflineAware(15, typeof(bool));
        return curValue;
      }
      set
      {
        bool oldValue = IsConstructor;
        bool curValue = value;
        ((IContent)eco_Content).set_MemberByIndex_OfflineAware(15, (object)value, "IsConstructor");
        this.IsConstructorChanged(oldValue, curValue, value);
      }
    
    }
    
    
    [UmlElement(Id = "5e990215-a2cd-4902-aa85-6779c639bb55", Index = 16)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public bool IsVirtual
    { // PrimitivePropertyMember
      get
      {
        return (bool)((IContent)eco_Content).get_MemberByIndex_OfflineAware(16, typeof(bool));
      }
      set
      {
        ((IContent)eco_Content).set_MemberByIndex_OfflineAware(16, (object)value, "IsVirtual");
      }
    
    }
    
    
    [UmlElement(Id = "61bf37d6-2cc1-4e41-9157-18c4eef76d54", Index = 17)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public bool IsNew
    { // PrimitivePropertyMember
      get
      {
        return (bool)((IContent)eco_Content).get_MemberByIndex_OfflineAware(17, typeof(bool));
      }
      set
      {
        ((IContent)eco_Content).set_MemberByIndex_OfflineAware(17, (object)value, "IsNew");
      }
    
    }
    
    
    [UmlElement(Id = "86ad01b2-9113-4d22-a3dc-1b4b646fc26a", Index = 18)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public bool IsOverride
    { // PrimitivePropertyMember
      get
      {
        return (bool)((IContent)eco_Content).get_MemberByIndex_OfflineAware(18, typeof(bool));
      }
      set
      {
        ((IContent)eco_Content).set_MemberByIndex_OfflineAware(18, (object)value, "IsOverride");
      }
    
    }
    
    
    [UmlElement(Id = "ad7fb60c-a6bc-4c17-b593-716e627d79a3", Index = 19)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public bool IsStatic
    { // PrimitivePropertyMember
      get
      {
        return (bool)((IContent)eco_Content).get_MemberByIndex_OfflineAware(19, typeof(bool));
      }
      set
      {
        ((IContent)eco_Content).set_MemberByIndex_OfflineAware(19, (object)value, "IsStatic");
      }
    
    }
    
    
    [UmlElement(Id = "ad960c9d-e2d5-4bf9-a316-44081a281187", Index = 20)]
    [UmlTaggedValue("Eco.Length", "-1")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public string CodeComment
    { // PrimitivePropertyMember
      get
      {
        return (string)((IContent)eco_Content).get_MemberByIndex_OfflineAware(20, typeof(string));
      }
      set
      {
        ((IContent)eco_Content).set_MemberByIndex_OfflineAware(20, (object)value, "CodeComment");
      }
    
    }
    
    
    [UmlElement(Id = "fe0eb251-ef4c-4e4d-a830-714c9e4bdbd9", Index = 21)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public bool IsAbstract
    { // PrimitivePropertyMember
      get
      {
        return (bool)((IContent)eco_Content).get_MemberByIndex_OfflineAware(21, typeof(bool));
      }
      set
      {
        ((IContent)eco_Content).set_MemberByIndex_OfflineAware(21, (object)value, "IsAbstract");
      }
    
    }
    
    
    /// <summary>
    /// Method triggers linked to this feature. A non-empty list makes IsAutoGenerated true, and
    /// PreDelete empties it.
    /// </summary>
    [UmlElement("AssociationEnd", Id = "3ecfe140-52f7-4895-834f-2c1f38c6b8db", Index = 22)]
    [UmlMetaAttribute("association", typeof(StateMachinesPackage.A_11), Index = 0)]
    [UmlMetaAttribute("multiplicity", "0..*")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public IEcoList<MethodTrigger> Trigger
    { // AssociationEnd EcoRole Trigger
      get
      {
        return (IEcoList<MethodTrigger>)((IContent)eco_Content).get_MemberByIndex_OfflineAware(22, typeof(IEcoList<MethodTrigger>));
      }
    }

    
    
    /// <summary>
    /// Parameters owned by this feature (composite aggregation), kept in order.
    /// </summary>
    [UmlElement("AssociationEnd", Id = "c4742f85-ddd6-42e0-b25f-491dc09c0db1", Index = 23)]
    [UmlMetaAttribute("aggregation", AggregationKind.Composite)]
    [UmlMetaAttribute("association", typeof(CorePackage.A_3), Index = 0)]
    [UmlMetaAttribute("multiplicity", "0..*")]
    [UmlTaggedValue("Eco.Ordered", "True")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public IEcoList<Parameter> Parameter
    { // AssociationEnd Parameter
      get
      {
        return (IEcoList<Parameter>)((IContent)eco_Content).get_MemberByIndex_OfflineAware(23, typeof(IEcoList<Parameter>));
      }
    }

    #region TransientMembers
    /// <summary>
    /// Deletes triggers one at a time from index 0. It relies on each Delete taking the trigger out
    /// of this list so that Count falls to zero.
    /// </summary>
    public void PreDelete()
    {
      while (Trigger.Count > 0)
        Trigger[0].AsIObject().Delete();
    }
    /// <summary>
    /// True if any one of these holds: the IsTrigger tag is true, at least one trigger is linked,
    /// or the Body tag is not the empty string.
    /// </summary>
    public virtual bool IsAutoGenerated
    { // TransientNetProperty
      get
      {
        return GetTaggedValueBool(EcoTaggedValues.IsTrigger.Tag) || Trigger.Count > 0 || GetTaggedValue(EcoTaggedValues.Body.Tag) != "";
      }
    }
    
    /// <summary>
    /// While IsConstructor is true, any assigned name is replaced with "Constructor", so a
    /// constructor cannot be renamed.
    /// </summary>
    protected override void PreNameChange(ref string value)
    { // PreNameChange
      if (IsConstructor)
        value = "Constructor";
    }

    /// <summary>
    /// A constructor takes the owner's runtime name, as C# constructors do; other features use the
    /// base derivation.
    /// </summary>
    public override string RuntimeNameDerive()
    {
      if (IsConstructor)
        return Owner.RuntimeName;
      else
        return base.RuntimeNameDerive();
    }
    #endregion TransientMembers

    #region NonReferenceSet
    /// <summary>
    /// Slots start at 14, after the base class's members. Eco_MemberCount (24) is one past the
    /// last, giving ten members here, and must match the Index values above.
    /// </summary>
    public struct Eco_LoopbackIndices
    {
      public const int Eco_FirstMember = 14;
      public const int IsSealed = 14;
      public const int IsConstructor = 15;
      public const int IsVirtual = 16;
      public const int IsNew = 17;
      public const int IsOverride = 18;
      public const int IsStatic = 19;
      public const int CodeComment = 20;
      public const int IsAbstract = 21;
      public const int Trigger = 22;
      public const int Parameter = 23;
      public const int Eco_MemberCount = 24;
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public BehavioralFeature(IEcoServiceProvider serviceProvider) : 
            base(serviceProvider)
    {
      // If setup inside the try throws, Deinitialize is called with the same provider before the
      // exception is rethrown.
      try
      {
      }
      catch (Exception)
      {
        Deinitialize(serviceProvider);
        throw;
      }
    }
    
    /// <summary>
    /// Wraps an existing content object rather than creating new state.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public BehavioralFeature(IContent content) : 
            base(content)
    {
    }
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public BehavioralFeature() : 
            base()
    {
      // Gives the object a local EcoOfflineValues store, which the _OfflineAware accessors use.
      eco_Content = new EcoOfflineValues();
    }
    
    /// <summary>
    /// IsConstructor goes through its property setter so that IsConstructorChanged renames the
    /// feature. Every other slot is written by the base.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public override void set_MemberByIndex(int index, object value)
    {
      switch (index)
      {
        case Eco_LoopbackIndices.IsConstructor:
          this.IsConstructor = ((bool)(value));
          break;
        default:
          base.set_MemberByIndex(index, value);
          break;
      }
    }
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public override object get_MemberByIndex(int index)
    {
      // IsConstructor is read through its property; every other slot is read by the base.
      switch (index)
      {
        case Eco_LoopbackIndices.IsConstructor:
          return this.IsConstructor;
        default:
          return base.get_MemberByIndex(index);
      }
    }
    
    #region Derived Fields
    #endregion Derived Fields
    #endregion NonReferenceSet
    #region ReferenceSet
    /// <summary>
    /// Turning the flag on sets Name to "Constructor". Turning it off from true sets Name to
    /// "Method". Setting false when it was already false leaves the name as it is.
    /// </summary>
    private void IsConstructorChanged(bool oldValue, bool newValue, bool finalValue)
    {
      if (finalValue)
          Name = "Constructor";
      else if (!finalValue 
                  && oldValue)
          Name = "Method";
    }
    #endregion ReferenceSet
  }
}
#pragma warning restore 1591
