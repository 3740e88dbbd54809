/*
 * Represents an attribute of a model class. Each of its members lives in a numbered slot (16 to
 * 26) of the shared eco_Content store, and the properties read and write those slots by index.
 * Several members are worked out from tagged values, Type and Name. Their setters do not store the
 * value; they call a ReverseDeriving method that rewrites the underlying tags, Type, Name or
 * InitialValue, so the derived value then follows. EditablePresentation packs name, type and
 * initial value into one text line and can parse that line back, while Renamed passes name changes
 * on to the state machines that use the attribute.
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

  [UmlElement(Id = "1bf9f623-9020-458a-866d-83669bae307b")]
  [UmlMetaAttribute("constraint", "Attributes can't have the same name as their class=self.Name <> self.owner.name@Error@@False@45067a6b-ee95-486e-a299-b98f48b68112@")]
  [UmlMetaAttribute("constraint", "Attribute needs name=self.Name <> ''@Error@@False@54e881ea-9bb5-4b7b-b9d9-9c0eae0c1bc0@")]
  [UmlMetaAttribute("constraint", "Attributes can't have classes as types=Class.allInstances->dictionary(c|c.name ,self.AttributeType)->isEmpty@Error@@False@7bff922a-8396-4c1a-914b-b72573eee623@")]
  [UmlTaggedValue("Eco.DerivationExpressions", "SemiColonListOfTagsToFilter='Eco.AllowNULL'")]
  [Preserve]
  [Checksum(1283364542)]
  public partial class Attribute : StructuralFeature
  { // Persistent Eco Class: Attribute
    /// <summary>
    /// Read-only slot 16. The attached OCL derives it by lowercasing the Eco.AllowNULL tagged value
    /// and comparing it to 'true', so "True" and "TRUE" both count.
    /// </summary>
    [UmlElement(Id = "0a8e4731-7431-4c99-8960-d57de5f39373", Index = 16)]
    [UmlTaggedValue("derived", "True")]
    [UmlTaggedValue("Eco.DerivationOCL", "self.GetTaggedValue( 'Eco.AllowNULL').tolower()='true'")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public bool AllowNull
    { // PrimitivePropertyMember
      get
      {
        return (bool)((IContent)eco_Content).get_MemberByIndex_OfflineAware(16, typeof(bool));
      }
    
    }
    
    
    /// <summary>
    /// The getter reads slot 17, which the OCL derives from Type.Name. The setter stores nothing;
    /// AttributeTypeReverseDeriving changes Type, and the new name is then read back from Type.
    /// </summary>
    [UmlElement(Id = "0bf5d9ed-345d-4b84-8a3c-ef762ce04a80", Index = 17)]
    [UmlTaggedValue("derived", "True")]
    [UmlTaggedValue("persistence", "transient")]
    [UmlTaggedValue("Eco.DerivationOCL", "self.Type.Name")]
    [UmlTaggedValue("Eco.DerivedSettable", "True")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public string AttributeType
    { // PrimitivePropertyMember
      get
      {
        return (string)((IContent)eco_Content).get_MemberByIndex_OfflineAware(17, typeof(string));
      }
      set
      {
        AttributeTypeReverseDeriving(value);
      }
    
    }
    
    
    /// <summary>
    /// Slot 18 is transient and derived; a write goes through HasUserCodeReverseDeriving to
    /// SetHasUserCode rather than into the slot.
    /// </summary>
    [UmlElement(Id = "2e2a3c47-cf6c-4a17-a456-b74b971f65bd", Index = 18)]
    [UmlTaggedValue("derived", "True")]
    [UmlTaggedValue("persistence", "transient")]
    [UmlTaggedValue("Eco.DerivedSettable", "True")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public bool HasUserCode
    { // PrimitivePropertyMember
      get
      {
        return (bool)((IContent)eco_Content).get_MemberByIndex_OfflineAware(18, typeof(bool));
      }
      set
      {
        HasUserCodeReverseDeriving(value);
      }
    
    }
    
    
    /// <summary>
    /// A plain stored string. EditablePresentation also reads and rewrites it, so editing the
    /// presentation text can overwrite or clear it.
    /// </summary>
    [UmlElement(Id = "388b1037-d404-4309-80a1-de87cadb5c82", Index = 19)]
    [UmlTaggedValue("ModelLayer.DefaultValue", "")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public string InitialValue
    { // PrimitivePropertyMember
      get
      {
        return (string)((IContent)eco_Content).get_MemberByIndex_OfflineAware(19, typeof(string));
      }
      set
      {
        ((IContent)eco_Content).set_MemberByIndex_OfflineAware(19, (object)value, "InitialValue");
      }
    
    }
    
    
    [UmlElement(Id = "520cd383-064e-483e-b34c-6244fa93e1ee", Index = 20)]
    [UmlTaggedValue("ModelLayer.DefaultValue", "Default")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public SetterVisibilityKind SetterVisibility
    { // PrimitivePropertyMember
      get
      {
        return (SetterVisibilityKind)((IContent)eco_Content).get_MemberByIndex_OfflineAware(20, typeof(SetterVisibilityKind));
      }
      set
      {
        ((IContent)eco_Content).set_MemberByIndex_OfflineAware(20, (object)value, "SetterVisibility");
      }
    
    }
    
    
    /// <summary>
    /// A single-line text form of the attribute, built by EditablePresentationDerive. Assigning it
    /// parses the text back into tags, Name, type and InitialValue, and an empty string can delete
    /// the attribute.
    /// </summary>
    [UmlElement(Id = "5ffd195d-d213-4ca2-acd8-179243b9f757", Index = 21)]
    [UmlTaggedValue("derived", "True")]
    [UmlTaggedValue("persistence", "transient")]
    [UmlTaggedValue("Eco.DerivedSettable", "True")]
    [UmlTaggedValue("Eco.AllowNULL", "True")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public string EditablePresentation
    { // PrimitivePropertyMember
      get
      {
        return (string)((IContent)eco_Content).get_MemberByIndex_OfflineAware(21, typeof(string));
      }
      set
      {
        EditablePresentationReverseDeriving(value);
      }
    
    }
    
    
    /// <summary>
    /// Folds the Derived, DerivedSettable and Persistence tagged values into one enum. Setting it
    /// rewrites all three tags through AttributeModeReverseDeriving.
    /// </summary>
    [UmlElement(Id = "c7f36c79-ab06-45ea-ac85-aa428ac23e43", Index = 22)]
    [UmlTaggedValue("persistence", "transient")]
    [UmlTaggedValue("derived", "True")]
    [UmlTaggedValue("Eco.DerivedSettable", "True")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public AttributeModeEnum AttributeMode
    { // PrimitivePropertyMember
      get
      {
        return (AttributeModeEnum)((IContent)eco_Content).get_MemberByIndex_OfflineAware(22, typeof(AttributeModeEnum));
      }
      set
      {
        AttributeModeReverseDeriving(value);
      }
    
    }
    
    
    [UmlElement(Id = "dc791717-4265-4961-8001-11507c3fe1d7", Index = 23)]
    [UmlTaggedValue("Eco.Length", "-1")]
    [UmlTaggedValue("ModelLayer.DefaultValue", "")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public string CodeComment
    { // PrimitivePropertyMember
      get
      {
        return (string)((IContent)eco_Content).get_MemberByIndex_OfflineAware(23, typeof(string));
      }
      set
      {
        ((IContent)eco_Content).set_MemberByIndex_OfflineAware(23, (object)value, "CodeComment");
      }
    
    }
    
    
    /// <summary>
    /// The type name with a trailing '?' when Eco.AllowNULL is set. Setting it updates both that
    /// tag and Type.
    /// </summary>
    [UmlElement(Id = "f9c257a7-ea2e-4e80-a425-21954d20774b", Index = 24)]
    [UmlTaggedValue("derived", "True")]
    [UmlTaggedValue("persistence", "transient")]
    [UmlTaggedValue("Eco.DerivedSettable", "True")]
    [UmlTaggedValue("Eco.AllowNULL", "True")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public string AttributeTypeNullable
    { // PrimitivePropertyMember
      get
      {
        return (string)((IContent)eco_Content).get_MemberByIndex_OfflineAware(24, typeof(string));
      }
      set
      {
        AttributeTypeNullableReverseDeriving(value);
      }
    
    }
    
    
    /// <summary>
    /// Read-only list of the constraints linked to this attribute, held in slot 25.
    /// </summary>
    [UmlElement("AssociationEnd", Id = "4ce667cd-9874-4bdf-b60f-c1bb8737e781", Index = 25)]
    [UmlMetaAttribute("association", typeof(CorePackage.AttributeConstrainedTargetConstraintConstrainedBy), Index = 1)]
    [UmlMetaAttribute("multiplicity", "0..*")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public IEcoList<Constraint> ConstrainedBy
    { // AssociationEnd EcoRole ConstrainedBy
      get
      {
        return (IEcoList<Constraint>)((IContent)eco_Content).get_MemberByIndex_OfflineAware(25, typeof(IEcoList<Constraint>));
      }
    }

    
    
    /// <summary>
    /// The region for which this attribute serves as state attribute, if there is one. Renamed uses
    /// it to forward name changes.
    /// </summary>
    [UmlElement("AssociationEnd", Id = "85cc53c5-cbba-4bf2-94e2-a8ec539f4abf", Index = 26)]
    [UmlMetaAttribute("association", typeof(StateMachinesPackage.RegionStateAttributeForAttributeStateAttribute), Index = 0)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    [UmlTaggedValue("Eco.Embed", "False")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public Region StateAttributeFor
    { // AssociationEnd StateAttributeFor
      get
      {
        return (Region)((IContent)eco_Content).get_MemberByIndex_OfflineAware(26, typeof(Region));
      }
      set
      {
        ((IContent)eco_Content).set_MemberByIndex_OfflineAware(26, (object)value, "StateAttributeFor");
      }
    }

    #region TransientMembers
    /// <summary>
    /// Runs the base rename first, then tells dependents about it. A linked region forwards through
    /// its state machine when it has one, and otherwise handles the rename itself. If the
    /// IsStateAttribute tag is true, every state machine of the owning class is told as well. For
    /// example, renaming "Status" to "Phase" calls StateAttributeRenamed("Status", "Phase") on each
    /// of them.
    /// </summary>
    public override void Renamed(string oldName)
    {
      base.Renamed(oldName);
      if (StateAttributeFor != null) {
        if (StateAttributeFor.StateMachine != null)
          StateAttributeFor.StateMachine.StateAttributeRenamed(oldName, Name);
        else
          StateAttributeFor.StateAttributeRenamed(oldName, Name);
      }
      if (UmlTaggedValues.AsBool(GetTaggedValue(EcoTaggedValues.IsStateAttribute.Tag)))
      {
        Class c =Owner as Class;
        foreach (StateMachine sM in c.StateMachine)
          sM.StateAttributeRenamed(oldName, Name);
      }
    }
    /// <summary>
    /// Overrides the base hook with an empty body, so a new name passes through unchanged.
    /// </summary>
    protected override void PreNameChange(ref string value)
    {
    } // Dummy, not supported

    public bool IsDerived
    { // TransientNetProperty
      get
      {
        return GetTaggedValueBool(UmlTaggedValues.Derived.Tag);
      }
    }

    public bool IsDerivedSettable
    { // TransientNetProperty
      get
      {
        return GetTaggedValueBool(EcoTaggedValues.DerivedSettable.Tag);
      }
    }

    /// <summary>
    /// True only when the persistence tag equals the Transient value exactly; Persistent or any
    /// other text gives false.
    /// </summary>
    public bool IsTransient
    { // TransientNetProperty
      get
      {
        return GetTaggedValue(UmlTaggedValues.Persistence.Tag) == UmlTaggedValues.PersistenceTV.Transient;
      }
    }
    #endregion TransientMembers

    #region NonReferenceSet
    /// <summary>
    /// Slot numbers continue after the base class's members and start at 16. Eco_MemberCount (27)
    /// is one past the last slot, which gives eleven members here; these constants must match the
    /// Index values on the properties above.
    /// </summary>
    public struct Eco_LoopbackIndices
    {
      public const int Eco_FirstMember = 16;
      public const int AllowNull = 16;
      public const int AttributeType = 17;
      public const int HasUserCode = 18;
      public const int InitialValue = 19;
      public const int SetterVisibility = 20;
      public const int EditablePresentation = 21;
      public const int AttributeMode = 22;
      public const int CodeComment = 23;
      public const int AttributeTypeNullable = 24;
      public const int ConstrainedBy = 25;
      public const int StateAttributeFor = 26;
      public const int Eco_MemberCount = 27;
    }

    /// <summary>
    /// If setup inside the try throws, Deinitialize is called with the same provider before the
    /// exception is rethrown.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public Attribute(IEcoServiceProvider serviceProvider) : 
            base(serviceProvider)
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
    
    /// <summary>
    /// Wraps an existing content object rather than creating new state.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public Attribute(IContent content) : 
            base(content)
    {
    }
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public Attribute() : 
            base()
    {
      // Gives the object a local EcoOfflineValues store, which the _OfflineAware accessors then
      // read and write.
      eco_Content = new EcoOfflineValues();
    }
    
    /// <summary>
    /// Only the five derived-settable members are routed through their property setters, so their
    /// ReverseDeriving logic runs on writes by index too. Every other index, InitialValue included,
    /// goes straight to the base.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public override void set_MemberByIndex(int index, object value)
    {
      switch (index)
      {
        case Eco_LoopbackIndices.AttributeType:
          this.AttributeType = ((string)(value));
          break;
        case Eco_LoopbackIndices.HasUserCode:
          this.HasUserCode = ((bool)(value));
          break;
        case Eco_LoopbackIndices.EditablePresentation:
          this.EditablePresentation = ((string)(value));
          break;
        case Eco_LoopbackIndices.AttributeMode:
          this.AttributeMode = ((AttributeModeEnum)(value));
          break;
        case Eco_LoopbackIndices.AttributeTypeNullable:
          this.AttributeTypeNullable = ((string)(value));
          break;
        default:
          base.set_MemberByIndex(index, value);
          break;
      }
    }
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public override object get_MemberByIndex(int index)
    {
      // No member here needs special reading, so every index is handled by the base.
      return base.get_MemberByIndex(index);
    }
    
    #region Derived Fields
    /// <summary>
    /// Does nothing when the name is unchanged. Otherwise it looks the name up as a data type and
    /// assigns Type; AttributeType then reads back the new type's name.
    /// </summary>
    private void AttributeTypeReverseDeriving(string value)
    {
      string oldValue = AttributeType;
      if((value == oldValue))
        return;
      this.Type = TypeDictionary.LookupDatatype(value, this.AsIObject().ServiceProvider);
    }
    
    private void HasUserCodeDerive(ref bool res)
    {
      // The value comes wholly from HasUserCodeDeriveImpl.
      res = HasUserCodeDeriveImpl();
    }
    
    private void HasUserCodeReverseDeriving(bool value)
    {
      this.SetHasUserCode(value);
    }
    
    /// <summary>
    /// Builds "[/]Name: TypeNullable[ = Initial]". For example, a derived attribute "Total" of
    /// nullable Decimal with initial value "0" gives "/Total: Decimal? = 0". An InitialValue of
    /// only whitespace leaves out the " = " part.
    /// </summary>
    private void EditablePresentationDerive(ref string res)
    {
      System.Text.StringBuilder str = new System.Text.StringBuilder();
      if (IsDerived)
          str.Append("/");
      str.Append(Name + ": " + AttributeTypeNullable);
      if (InitialValue.Trim() != "")
          str.Append(" = " + InitialValue);
      res = str.ToString();
    }
    
    private void EditablePresentationReverseDeriving(string value)
    {
      // Blank or whitespace-only text removes the attribute, but only if the object reports it can
      // be deleted; otherwise nothing changes.
      if (value.Trim() == "") {
          if (this.AsIObject().IsDeletable)
              this.AsIObject().Delete();
      }
      else { 
          // A leading "/" marks the attribute derived and is dropped before parsing. Without it,
          // an attribute that was derived becomes non-derived and persistent; one that was not
          // derived keeps its tags.
          if (value.StartsWith("/")) {
              SetTaggedValue(UmlTaggedValues.Derived.Tag, "True");
              value = value.Substring(1);
          }
          else {
              if (IsDerived) {
                  SetTaggedValue(UmlTaggedValues.Derived.Tag, "False");
                  SetTaggedValue(UmlTaggedValues.Persistence.Tag, UmlTaggedValues.PersistenceTV.Persistent);
              }
          }
          // Split always returns at least one element, so the name part always exists. The name
          // goes through ExtractVisibility before it is assigned.
          string[] parts = value.Split(':');
          if (parts.Length != 0) {
              string nm = parts[0].Trim();
              nm = ExtractVisibility(nm);
              Name = nm;
          }
          // Example: "Count: Integer = 5" splits into "Count" and " Integer = 5", then into
          // "Integer " and " 5", giving type "Integer" and initial value "5". Text with no ':'
          // leaves type and initial value alone; text after a second ':' or '=' is ignored.
          if (parts.Length > 1) {
              string[] parts2 = parts[1].Split('=');
              if (parts2.Length > 1) {
                  AttributeTypeNullable = parts2[0].Trim();
                  InitialValue = parts2[1].Trim();
              }
              else {
                  AttributeTypeNullable = parts[1].Trim();
                  // Without an '=' the initial value is cleared, so removing it from the text
                  // removes it from the model.
                  InitialValue = "";
              }
          }
      }
    }
    
    /// <summary>
    /// Derived with DerivedSettable gives DerivedSettable; derived without it gives Derived. A
    /// non-derived attribute is Persistent only when the persistence tag equals Persistent, and
    /// Transient otherwise.
    /// </summary>
    private void AttributeModeDerive(ref AttributeModeEnum res)
    {
      if (IsDerived) {
          if (GetTaggedValueBool(EcoTaggedValues.DerivedSettable.Tag))
              res = AttributeModeEnum.DerivedSettable;
          else
              res = AttributeModeEnum.Derived;
      }
      else {
          if (GetTaggedValue(UmlTaggedValues.Persistence.Tag) == UmlTaggedValues.PersistenceTV.Persistent)
              res = AttributeModeEnum.Persistent;
          else
              res = AttributeModeEnum.Transient;
      }
    }
    
    /// <summary>
    /// All three tags are always rewritten. Persistent gives persistent/False/False,
    /// DerivedSettable gives transient/True/True, Derived gives transient/True/False, and Transient
    /// gives transient/False/False. bool.ToString produces "True" or "False".
    /// </summary>
    private void AttributeModeReverseDeriving(AttributeModeEnum value)
    {
      AttributeModeEnum subject = value;
      bool p1 = (subject == AttributeModeEnum.Persistent);
      bool p2 = (subject == AttributeModeEnum.DerivedSettable);
      bool p3 = ((subject == AttributeModeEnum.Derived) 
                  || p2);
      this.SetTaggedValue(UmlTaggedValues.Persistence.Tag, (p1 ? UmlTaggedValues.PersistenceTV.Persistent 
                      : UmlTaggedValues.PersistenceTV.Transient));
      this.SetTaggedValue(UmlTaggedValues.Derived.Tag, p3.ToString());
      this.SetTaggedValue(EcoTaggedValues.DerivedSettable.Tag, p2.ToString());
    }
    
    private void AttributeTypeNullableDerive(ref string res)
    {
      // With no Type the result is the empty string, never null.
      if (Type == null) {
          res = "";
      }
      else {
          // Any '?' already on the type name is removed first, so exactly one is added when
          // AllowNULL is true. For example, "Int32?" with AllowNULL false gives "Int32".
          string baseType = Type.Name.TrimEnd('?');
          if (GetTaggedValueBool(EcoTaggedValues.AllowNULL.Tag))
              res = baseType + "?";
          else
              res = baseType;
      }
    }
    
    /// <summary>
    /// Normalizes the current value to the form Derive would produce (one trailing '?' only if
    /// AllowNULL). An identical input then changes nothing.
    /// </summary>
    private void AttributeTypeNullableReverseDeriving(string value)
    {
      string oldValue = AttributeTypeNullable;
      while (oldValue.EndsWith("?")) {
          oldValue = oldValue.Substring(0, (oldValue.Length - 1));
      }
      if (GetTaggedValueBool(EcoTaggedValues.AllowNULL.Tag))
          oldValue = (oldValue + "?");
      if((value == oldValue))
          return;
      // Type is cleared before the tag and lookup changes, then assigned the lookup result for the
      // bare name.
      this.Type = null;
      // Semicolons at either end are trimmed. Any number of trailing '?' sets AllowNULL true and
      // is stripped, so "String?;" sets AllowNULL and looks up "String".
      value = value.Trim(';');
      if (value.EndsWith("?")) {
          SetTaggedValue(EcoTaggedValues.AllowNULL.Tag, "True");
          while (value.EndsWith("?")) {
              value = value.Substring(0, (value.Length - 1));
          }
      }
      else
          SetTaggedValue(EcoTaggedValues.AllowNULL.Tag, "False");
      this.Type = TypeDictionary.LookupDatatype(value, this.AsIObject().ServiceProvider);
    }
    #endregion Derived Fields
    #endregion NonReferenceSet
  }
}
#pragma warning restore 1591
