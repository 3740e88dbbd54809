using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;

using Eco.Interfaces;
using Eco.ObjectRepresentation;
using Eco.UmlRt;
using Eco.Services;
using Eco.Globalization;
 namespace Eco.Handles {
   #region documentation
  /// <summary>
  /// Nesting is the definition of a tuple which can be embedded recursively in another tuple.
  /// </summary>
  #endregion
  [Serializable]
  [TypeConverter (typeof (NestingConverter))]
  public sealed class Nesting: INesting, Eco.Services.IStaticContext, IHasTypeSystem {

    private NestingCollection m_Owner;

    #region documentation
    /// <summary>
    /// Returns the Root <see cref="StaticContext"/> in <see cref="P:Owner"/>.
    /// </summary>
    /// <value>Root <see cref="StaticContext"/>.</value>
    /// <monitor>
    /// Invalid state: Thrown whenever this instance hasn't a valid <see cref="P:Owner"/> set.
    /// The exception message is set to 'RootContextNotSet'.
    /// </monitor>
    /// <exception cref="InvalidOperationException">If this instance hasn't a valid <see cref="P:Owner"/> set
    /// or the root <see cref="StaticContext"/> is not set.</exception>
    #endregion
    [Browsable (false),
    DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)]
    public IStaticContext RootContext {
      get {
        // Without an owner there is no root context, so access throws rather than returning null.
        if (m_Owner != null)
          return m_Owner.StaticContext;
        else
          throw new InvalidOperationException (HandlesStringRes.sOwnerNotSet);
      }
    }

    internal IStaticContext AssertedRootContext {
      get {
        IStaticContext context = RootContext;
        if (context != null)
          return context;
        throw new InvalidOperationException (HandlesStringRes.sRootContextNotSet);
      }
    }

    #region documentation
    /// <summary>The <see cref="NestingCollection"/> that owns this <see cref="Nesting"/>.</summary>
    ///
    #endregion
    internal NestingCollection Owner { set {
      // A Nesting may belong to only one collection; re-assigning the same owner or setting it for
      // the first time is allowed.
      if (m_Owner != null && m_Owner != value)
        throw new NotSupportedException ();
      m_Owner = value;
    }}
    #region documentation
    /// <summary>Tells the NestingCollection that something changed.</summary>
    ///
    #endregion
    private void Changed() {
      // An unowned Nesting has nobody to notify, so changes are silently accepted.
      if (m_Owner != null)
        m_Owner.Changed();
    }
    private void ColumnsChanged(object dummy1, EventArgs dummy2) {
      Changed();
    }
    private string m_Name = "";

    private string m_TypeName = "";

    /// <summary>Gets or sets null handling mode on tuple level.</summary>
  /// <value>The <see cref="P:NullRowMode"/>. </value>
  public NullRowMode NullRowMode {
      get { return m_NullRowMode; }
      set {
        if (m_NullRowMode != value) {
          m_NullRowMode = value;
          Changed ();
        }
      }
    }
    private NullRowMode m_NullRowMode = NullRowMode.None;

    private bool m_AddDefaultProperties = true;

    private bool m_AddDefaultNestings = true;

    private ColumnCollection m_Columns;

    #region documentation
    /// <summary>
    /// The standard empty constructor.
    /// </summary>
    #endregion
    public Nesting () {
    }

    [EditorAttribute ("CollectionEditor", "UITypeEditor"),
    DesignerSerializationVisibility (DesignerSerializationVisibility.Content),
    Globalization.LocalizableDescriptionAttribute (typeof (HandlesStringRes), "sPropertyColumns")]
    public ColumnCollection Columns {
      get {
        // Created on first access so the change handler is attached exactly once.
        if (m_Columns == null) {
          m_Columns = new ColumnCollection (this);
          m_Columns.OnChange += new EventHandler (ColumnsChanged);
        }
        return m_Columns;
      }
    }
    System.Collections.IEnumerable INesting.Columns {
      get {
        // Returns the field directly, so this is null until the public Columns property has been
        // read once.
        return m_Columns;
      }
    }

    ///<summary>Determines whether to add the nesting's default properties to the end of
    ///the tuple.</summary>
  [DefaultValue(true), Globalization.LocalizableDescriptionAttribute(typeof(HandlesStringRes), "sPropertyAddDefaultProperties")]
  public bool AddDefaultProperties {
      get { return m_AddDefaultProperties; }
      // Unlike the other properties, changing this does not notify the owner.
      set { m_AddDefaultProperties = value; }
    }
     public bool AddDefaultPropertiesSkipDelayedFetch {
       get;
       set;
     }

    ///<summary>Determines whether to add the components default nestings to the end of
    ///the tuple.</summary>
  [DefaultValue(true)]
  public bool AddDefaultNestings {
      get { return m_AddDefaultNestings; }
      set { m_AddDefaultNestings = value; }
    }

    /// <summary>
    /// Uniqueness is only checked once owned; names set before joining a collection are not checked
    /// here.
    /// </summary>
    private void CheckUniqueName (string name) {
      if (m_Owner == null)
        return;
      if (!m_Owner.NameIsUnique (name))
        throw new InvalidOperationException (HandlesStringRes.sNameNotUnique (name));
    }

    ///<summary>Gets or sets the Name.</summary>
  /// <value>Must be:
  /// An unique name</value>
  public string Name {get {return m_Name;}
      set {
        // Validity and uniqueness are checked before the assignment, so a rejected name leaves the
        // old one intact.
        if (m_Name != value) {
          NameValidator.AssertNameIsValid (value);
          CheckUniqueName (value);
          m_Name = value;
          Changed();
        }
      }}

    #region documentation
    /// <summary>Gets or sets the values of type name.</summary>
    /// <value>The TypeName.</value>
    #endregion
    [EditorAttribute ("Eco.Handles.Design.NonCollectionTypeNameSelectorEditor, Eco.Handles.Design, Version=7.1.0.0, Culture=neutral, PublicKeyToken=46a833be9e90de8c", "UITypeEditor")]
    public string TypeName {
      get { return m_TypeName; }
      set {
        if (m_TypeName != value) {
          m_TypeName = value;
          Changed ();
        }
      }
    }

    IEcoTypeSystem IHasTypeSystem.TypeSystem { get { return AssertedRootContext.TypeSystem; } }

    bool IHasTypeSystem.IsHookedUp {
      // RootContext throws instead of returning null when there is no owner, so this property also
      // throws in that case.
      get { return RootContext != null && AssertedRootContext.TypeSystem != null; }
    }

    #region documentation
    /// <summary>The TypeSystem where <see cref="P:StaticUmlType"/> should be looked for.</summary>
    /// <value>TypeSystem.</value>
    #endregion
    IEcoTypeSystem IStaticContext.TypeSystem { get { return AssertedRootContext.TypeSystem; } }

    #region documentation
    /// <summary>Service to use for calculation of static types for OCL expressions.</summary>
    /// <value>OclTypeService.</value>
    #endregion
    [Browsable(false),
    DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
    public Eco.Services.IOclTypeService OclTypeService { get { return AssertedRootContext.OclTypeService; } }

    #region documentation
    /// <summary>Service to use for calculation of static types for OCL in PS expressions.</summary>
    /// <value>OclPsTypeService.</value>
    #endregion
    [Browsable(false),
    DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
    public Eco.Services.IOclPsTypeService OclPsTypeService { get { return AssertedRootContext.OclPsTypeService; } }

    #region documentation
    /// <summary>Service to use for calculation of static types for action language expressions.</summary>
    /// <value>ActionLanguageTypeService.</value>
    #endregion
    [Browsable(false),
    DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
    public IActionLanguageTypeService ActionLanguageTypeService { get { return AssertedRootContext.ActionLanguageTypeService; } }
    #region documentation
    /// <summary>Contains <see cref="OclVariable"/> objects for this context.
    /// Will be looked for before any base StaticContext.</summary>
    /// <value>VariableList.</value>
    #endregion
    [Browsable(false),
    DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
    public IExternalVariableList VariableList { get { return AssertedRootContext.VariableList; } }

    #region documentation
    /// <summary>The static <see cref="P:IClassifier"/> for instances of this context.</summary>
    /// <value><see cref="P:IClassifier"/>.</value>
    #endregion
    IClassifier IStaticContext.StaticUmlType {
      get {
        if (AssertedRootContext.TypeSystem != null) {
          try {
            // An unknown or empty type name yields null instead of an exception.
            return AssertedRootContext.TypeSystem.GetClassifierByName(TypeName);
          } catch {
            return null;
          }
        }
        return null;
      }
    }
  }
}
