using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Eco.Exceptions;
using Eco.Globalization;
using Eco.Subscription;
using Eco.ObjectRepresentation;
using Eco.Persistence;
using Eco.Services;
using Eco.UmlRt;
 namespace Eco.Handles {
   #region documentation
  /// <summary>
  /// Defines a type of Hybrid object Handle, which uses an Ocl-Variable.
  /// </summary>
  #endregion
  [TypeConverter("Eco.Handles.Design.OclVariableConverter, Eco.Handles.Design, Version=7.1.0.0, Culture=neutral, PublicKeyToken=46a833be9e90de8c")]
  [Serializable()]
  public sealed class OclVariable {

    /// <summary>
    /// The definition is replaced on every change rather than mutated, so it never shows a
    /// half-updated name and handle pair.
    /// </summary>
    private sealed class VariableDefinition : IExternalVariable
    {
      private ElementHandle elementHandle;
      private string variableName;

      Eco.ObjectRepresentation.IElement IExternalVariable.Element
      {
        get { return elementHandle != null ? elementHandle.Element : null; }
      }

      public Eco.Services.IStaticContext StaticContext
      {
        get {return elementHandle;}
      }

      void IExternalVariable.Subscribe(ISubscriber subscriber)
      {
        if (elementHandle != null)
          elementHandle.SubscribeToElement(subscriber);
      }

      IClassifier IExternalVariable.StaticUmlType
      {
        get
        {
          if (StaticContext == null)
            return null;
          else
            return StaticContext.StaticUmlType;
        }
      }

      public string Name {
        get { return variableName; }
      }

      public VariableDefinition(string aVariableName, ElementHandle aHandle) {
        variableName = aVariableName;
        elementHandle = aHandle;
      }

      public ElementHandle ElementHandle {
        get { return elementHandle; }
      }
    }

    /// <summary>
    /// Not serialized, so after deserialization this field and the owner are null until set again.
    /// </summary>
    [NonSerialized]
    private VariableDefinition variableDefinition;
    [NonSerialized]
    private OclVariableCollection m_Owner;

    ///<summary>
    ///The method LinksToHandle returns true if some variable links to handle.
    ///</summary>
    ///<param name="handle">The handle to test.</param>
    ///<returns>
    ///True if handle belongs to any of the VariableCollection's variables, false otherwise.
    ///</returns>
    public bool LinksToHandle(ElementHandle handle) {
      bool result = ElementHandle != null && handle == ElementHandle;
      // If the handle is a rooted handle, test all root links, to see if the handle is involved.
      if (!result && ElementHandle is RootedHandle) {
        result = (ElementHandle as RootedHandle).IsRootLinkedTo(handle);
      }
      return result;
    }

    internal void SetOwner(OclVariableCollection value) {
      m_Owner = value;
    }

    #region documentation
    /// <summary>
    /// The empty constructor.
    /// </summary>
    #endregion
    public OclVariable () {
      SetDefinition(string.Empty, null);
    }

    #region documentation
    /// <summary>
    /// The single constructor.
    /// </summary>
    /// <param name="variableName">Variable Name.</param>
    /// <param name="elementHandle">Element Handle.</param>
    #endregion
    public OclVariable (string variableName, ElementHandle elementHandle) {
      SetDefinition(variableName, elementHandle);
    }

    #region documentation
    /// <summary>
    /// The copy constructor - creates a new instance of OclVariable,
    /// pointing to the same <see cref="ElementHandle"/> and using the same
    /// variable name.
    /// </summary>
    /// <param name="oclVariable">The OclVariable to copy.</param>
    #endregion
    public OclVariable (OclVariable oclVariable) {
      // Shares the same definition object; the copy gets no owner.
      variableDefinition = oclVariable.variableDefinition;
    }

    internal bool CanSetHandleTo (ElementHandle value) {
      // A null handle is always allowed, and so is any handle while the variable has no owning
      // collection.
      return !(m_Owner != null && m_Owner.Owner != null && value != null && value.UsesVariables (m_Owner.Owner));
    }

    private void SetDefinition(string variableName, ElementHandle elementHandle)
    {
      // The check runs before the new definition is created, so a rejected handle leaves the old
      // definition in place.
      if (!CanSetHandleTo(elementHandle))
        throw new EcoException (HandlesStringRes.sCircularReference);
      variableDefinition = new VariableDefinition (variableName, elementHandle);
      if (m_Owner != null)
        m_Owner.Changed();
    }

    #region documentation
    /// <summary>
    /// The method <c>Variable</c> return a <see cref="IExternalVariable"/>
    /// referring to this instance of OclVariable.
    /// </summary>
    /// <returns>The associated IExternalVariable.</returns>
    #endregion
    [Browsable(false),
    DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    internal IExternalVariable Variable {get {return variableDefinition;}}

    public override string ToString() {
      string res = variableDefinition.Name;
      if (Support.TypeSupport.IsRunningInIDE) {
        if (variableDefinition.ElementHandle != null && variableDefinition.ElementHandle.Site != null)
          res = res + ": " + variableDefinition.ElementHandle.Site.Name;
        else
          res = res + ": " + HandlesStringRes.sNotConnected;
      }
      if (variableDefinition.ElementHandle != null && variableDefinition.ElementHandle.StaticUmlType != null)
        res = res + ": " + variableDefinition.ElementHandle.StaticUmlType.Name;
      return res;
    }

    private void CheckUniqueName (string name) {
      if (m_Owner == null)
        return;
      if (!m_Owner.NameIsUnique (name))
        throw new InvalidOperationException (HandlesStringRes.sNameNotUnique (name));
    }

    #region documentation
    /// <summary>Gets or sets the variable name.</summary>
    /// <value>The VariableName.</value>
    #endregion
    [Globalization.LocalizableCategoryAttribute(typeof(HandlesStringRes), "sCategoryOCL"), Globalization.LocalizableDescriptionAttribute(typeof(HandlesStringRes), "sPropertyVariableName")]
    public string VariableName {
      get { return variableDefinition.Name; }
      set {
        // Uniqueness is checked even when the name is unchanged, so re-assigning the same name can
        // fail if the collection counts this variable itself as a duplicate.
        CheckUniqueName (value);
        SetDefinition(value, variableDefinition.ElementHandle);
      }
    }

    #region documentation
    /// <summary>
    /// Gets or sets the Element the name refers to.
    /// Defaults to <c>null</c>.
    /// </summary>
    /// <value>ElementHandle. </value>
    #endregion
    [Globalization.LocalizableCategoryAttribute(typeof(HandlesStringRes), "sCategoryConnections"), Globalization.LocalizableDescriptionAttribute(typeof(HandlesStringRes), "sPropertyElementHandle")]
    [TypeConverter(typeof(OclVariableHandleConverter))]
    public ElementHandle ElementHandle
    {
      get { return variableDefinition.ElementHandle; }
      set {SetDefinition(variableDefinition.Name, value);}
    }
  }
}
