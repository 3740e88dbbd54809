/*
 * Holds a UML model's classes, simple types, associations and packages, and turns them into a
 * usable type system through Ecoify. Building code first adds classes, packages, simple types and
 * associations. Ecoify then creates implicit link classes and a root class, and orders the classes
 * breadth-first from that root. It also ecoifies each class, sets loopback indexes on link-class
 * ends, and builds the type and name lookup tables. Problems are collected in an initialization
 * log rather than thrown: an empty log means runnable, and a non-browsable error stops Ecoify
 * before classes are ecoified. Name and type lookups and the AllClasses and AllDatatypes views
 * throw until Ecoify has completed.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Globalization;
using Eco.Exceptions;
using Eco.UmlRt;
using Eco.Support;
using Eco.Interfaces;
using CIL = Eco.Interfaces.InterfacesStringRes;


namespace Eco.UmlRt.Impl
{
  /// <summary>High level interface to a type system defined in UML</summary>
  public sealed class EcoTypeSystem : UmlRtElement, IEcoTypeSystem, IErrorLogger, IModelElement
  {
    /// <summary>
    /// Sentinel stored in the short-name map when two classifiers share a short name; the "as
    /// IClassifier" cast in GetClassifierByName turns it into null.
    /// </summary>
    private static object C_AmbigousTypeMarker = new object();
    /// <summary>
    /// Representative value used for char types in GetEnsuredSimpleType.
    /// </summary>
    private static char C_SpaceCharacter = ' ';
    /// <summary>
    /// Full-name map, created near the end of Ecoify; it stays null before that, so lookups rely on
    /// EnsureEcoified.
    /// </summary>
    private Dictionary<string, IClassifier> m_AllClassifiersByName;

    /// <summary>
    /// Maps the part after the last dot to the classifier, or to the ambiguity marker when several
    /// share it; for example "A.Person" and "B.Person" both yield "Person", which then maps to the
    /// marker.
    /// </summary>
    private Dictionary<string, Object> m_AllClassifiersByShortName;

    /// <summary>
    /// Distinct by name: AddToAllPackages silently ignores duplicates, unlike AddPackage, which
    /// logs them.
    /// </summary>
    private PackageCollection m_AllPackages = new PackageCollection();

    private readonly AssociationCollection m_Associations = new AssociationCollection();

    /// <summary>
    /// Every entry makes IsRunnable false; the entries are exposed through NonRunnableReason and
    /// Errors.
    /// </summary>
    private readonly List<string> m_InitializationLog = new List<string>();

    /// <summary>
    /// Set only as the last step of Ecoify, after PostEcoifySanityCheck.
    /// </summary>
    private bool m_IsEcoified;

    /// <summary>
    /// -1 means the checksum has not been computed yet.
    /// </summary>
    private int m_CheckSum = -1;

    public EcoTypeSystem(string name)
      : base(name)
    {
      m_PreDefinedTypes = new PredefinedTypes(this);
    }

    /// <summary>Defines the name of the generated class.</summary>
    protected override string GetUmlClassName()
    {
      return "Model";
    }

    #region IErrorLogger Members

    /// <summary>
    /// A non-browsable error clears m_IsBrowsable permanently; the message is logged in both cases,
    /// so any call also makes the model non-runnable.
    /// </summary>
    public void InitializationError(bool browsable, string message)
    {
      if (!browsable)
        m_IsBrowsable = false;
      m_InitializationLog.Add(message);
    }

    public void InitializationError(bool browsable, string message, params Object[] args)
    {
      // The message is formatted with the current culture before it is logged.
      InitializationError(browsable, string.Format(CultureInfo.CurrentCulture, message, args));
    }
    #endregion

    /// <summary>
    /// Guards every lookup that needs Ecoify's tables; when the model is not browsable, the logged
    /// reasons are appended to the exception text.
    /// </summary>
    private void EnsureEcoified()
    {
      if (!m_IsEcoified)
      {
        string msg = CIL.sModelNotEcoified;
        if (!this.IsBrowsable)
          msg += Environment.NewLine + NonRunnableReason;
        throw new InvalidOperationException(msg);
      }
    }

    /// <summary>Gets the class with the specified name in the type system.</summary>
    public IClassifier GetClassifierByName(string name)
    {
      EnsureEcoified();

      IClassifier classifier;
      // Full names are tried first and short names second; an ambiguous short name yields null.
      if (m_AllClassifiersByName.TryGetValue(name, out classifier))
        return classifier;

      object obj;
      if (m_AllClassifiersByShortName.TryGetValue(name, out obj))
        return obj as IClassifier;

      return null;
    }


    private Dictionary<Type, IClassifier> m_TypeIndex;

    public IClassifier GetClassifierByType(Type t)
    {
      EnsureEcoified();
      IClassifier result;
      // TryGetValue leaves result null when the type is not indexed.
      m_TypeIndex.TryGetValue(t, out result);
      return result;
    }

    /// <summary>Indexes the classes whose ObjectType was set after the type system was made (classes dressed with compiled code).</summary>
    public void AddCodeGenClassTypesToTypeIndex()
    {
      // Uses the index Ecoify creates, so it must run after Ecoify; types that are already indexed
      // are skipped, which avoids a duplicate-key exception.
      foreach (IClassifier t in this.TopSortedClasses)
        if (t.ObjectType != null && !m_TypeIndex.ContainsKey(t.ObjectType))
          m_TypeIndex.Add(t.ObjectType, t);
    }

    /// <summary>Drops the lookup tables, so a type system of a finished prototype run keeps no types alive.</summary>
    public void CleanForFree()
    {
      // The null check lets this run before Ecoify; afterwards GetClassifierByType returns null
      // for every type.
      if (m_TypeIndex != null)
        m_TypeIndex.Clear();
    }

    public IClass GetClassByType(Type t)
    {
      // Yields null for classifiers that are not classes, such as simple types.
      return GetClassifierByType(t) as IClass;
    }


    /// <summary>True if the generated repository can be used.</summary>
    public bool IsRunnable
    {
      // Any logged error, browsable or not, makes this false.
      get { return m_InitializationLog.Count == 0; }
    }

    /// <summary>
    /// Cleared only by a non-browsable InitializationError and never set back.
    /// </summary>
    private bool m_IsBrowsable = true;

    /// <summary>True if the generated repository can be browsed, but not necessarily be used in Run-mode.</summary>
    public bool IsBrowsable
    {
      get
      {
        return m_IsBrowsable;
      }
    }

    /// <summary>A string describing the reason for <c>IsRunnable</c> being <c>false</c>, if that is the case.</summary>
    public string NonRunnableReason
    {
      get
      {
        // Joins the log entries into lines.
        return EcoSupport.StringsToLines(m_InitializationLog);
      }
    }

    /// <summary>The problems with model so far.</summary>
    public string[] Errors
    {
      get
      {
        // Returns a copy of the log, so callers cannot alter it.
        return m_InitializationLog.ToArray();
      }
    }

    /// <summary>
    /// Before Ecoify this holds classes in insertion order; Ecoify replaces it with the root-first,
    /// breadth-first order.
    /// </summary>
    private ClassCollection m_TopSortedClasses = new ClassCollection();

    /// <summary>Gets the classes in the type system.</summary>
    /// <seealso cref="AllClasses"/>
    public ClassCollection TopSortedClasses
    {
      get
      {
        return m_TopSortedClasses;
      }
    }

    public IClassCollection AllClasses
    {
      get
      {
        EnsureEcoified();
        // Same collection as TopSortedClasses, but only available once Ecoify has finished.
        return m_TopSortedClasses;
      }
    }

    private readonly SimpleTypeCollection m_SimpleTypes = new SimpleTypeCollection();

    /// <summary>
    ///   Write/read access to all simple types of this typesystem.
    /// </summary>
    public SimpleTypeCollection SimpleTypes
    {
      get
      {
        return m_SimpleTypes;
      }
    }


    public IClassifierCollection AllDatatypes
    {
      get
      {
        EnsureEcoified();
        // Exposes the simple types as data types after the Ecoify check.
        return m_SimpleTypes;
      }
    }


    /// <summary>Collection of all associations in the model. This collection can also be found in <c>AllAssociations</c>.</summary>
    public AssociationCollection Associations
    {
      get { return m_Associations; }
    }

    /// <summary>
    /// Unlike AllClasses this has no Ecoify check, so Ecoify itself can iterate it.
    /// </summary>
    public IAssociationCollection AllAssociations
    {
      get
      {
        return m_Associations;
      }
    }

    private IEcoPredefinedTypes m_PreDefinedTypes;

    public IEcoPredefinedTypes PredefinedTypes
    {
      get { return m_PreDefinedTypes; }
    }

    public bool GenerateDefaultRegions
    {
      // Read from the model's tagged values, defaulting to false.
      get { return EcoTaggedValues.GenerateDefaultRegions.GetValue(TaggedValues, false); }
    }

    /// <summary>
    /// Filled by Ecoify from a tagged value, defaulting to an empty string; null before Ecoify.
    /// </summary>
    private string m_RegionDefinitions;

    /// <summary>Regex definitions of named regions.</summary>
    public string RegionDefinitions
    {
      get { return m_RegionDefinitions; }
    }

    // Package handling

    #region Package handling


    private readonly PackageCollection m_Packages = new PackageCollection();

    public IPackageCollection Packages
    {
      get
      {
        return m_Packages;
      }
    }

    public IPackageCollection AllPackages
    {
      get
      {
        return m_AllPackages;
      }
    }

    public void AddPackage(IPackage package)
    {
      // A duplicate name is logged as a browsable error and the package is not added.
      if (m_Packages.GetItemByName(package.Name) == null)
        m_Packages.Add(package);
      else
        InitializationError(true, CIL.sMultiplePacakgesSameName(package.Name));
    }

    public void AddToAllPackages(IPackage package)
    {
      if (m_AllPackages.GetItemByName(package.Name) == null)
        m_AllPackages.Add(package);
    }

    #endregion

    /// <summary>Sanity check before doing ecoification to capture misbuilt models.</summary>
    public void PreEcoifySanityCheck()
    {
      // Every association end must belong to an association; otherwise a non-browsable error is
      // logged, which makes Ecoify stop before ecoifying classes.
      foreach (UmlClass c in m_TopSortedClasses)
        foreach (IFeature f in c.Features)
          if (f.FeatureType == FeatureType.AssociationEnd)
            if (((IAssociationEnd)f).Association == null)
              InitializationError(false, CIL.sAssociationEndNotAssociation(c.Name, f.Name));
    }

    /// <summary>Sanity check after ecoification to capture inconsistent models.</summary>
    public void PostEcoifySanityCheck()
    {
      // Marks both a free usage slot and a member without a loopback index.
      const int noValue = -1;

      foreach (IClass c in m_TopSortedClasses)
      {
        // A) All loopback indexes must be unique and within bounds
        int cnt = c.AllStructuralFeatures.Count;
        // usage[k] holds the IndexInAllStructuralFeatures of the member that claimed loopback k;
        // for example, with cnt 4 and two members both at loopback 2, the second logs a conflict
        // naming the first.
        int[] usage = new int[cnt];
        for (int i = 0; i < cnt; ++i)
          usage[i] = noValue;

        foreach (IStructuralFeature mem in c.AllStructuralFeatures)
        {
          int loopback = mem.LoopbackIndex;
          if (loopback != noValue)
          {
            if (loopback >= cnt)
              InitializationError(true, CIL.sInvalidLoopbackIndex(c.Name, mem.Name, loopback, cnt));
            else if (usage[loopback] == noValue)
              usage[loopback] = mem.IndexInAllStructuralFeatures;
            else
              InitializationError(true, CIL.sConflictingLoopbackIndexes(mem.Name, c.AllStructuralFeatures[usage[loopback]].Name, c.Name, loopback));
          }
        }
      }

      // Each association needs two typed ends with opposite ends (derived ones excepted), and its
      // link class must not inherit from either end type.
      foreach (IAssociation association in AllAssociations)
      {

        // Associations must have two typed ends with navigable roles unless derived
        if (association[0] == null || association[1] == null || association[0].Type_ == null || association[1].Type_ == null || (association[0].OppositeEnd == null || association[1].OppositeEnd == null) && !UmlTaggedValues.Derived.GetValue(association.TaggedValues, false))
        {
          InitializationError(false, CIL.sNot2Ends(association.Name));
        }
        else if (association.AssociationClass != null && (association.AssociationClass.IsA(association[0].Type_) || association.AssociationClass.IsA(association[1].Type_)))
        {
          InitializationError(true, CIL.sLinkInherits(association.AssociationClass.Name));
        }
      }

      // A feature whose name already exists among the superclass's structural features is a
      // non-browsable collision.
      foreach (IClass c in m_TopSortedClasses)
        if (c.SuperClass != null)
          foreach (IFeature feat in c.Features)
            if (c.SuperClass.AllStructuralFeatures.GetItemByName(feat.Name) != null)
              InitializationError(false, CIL.sMemberNameCollision(c.Name, feat.Name));
    }

    private static bool EmbedAndNotMulti(IAssociationEnd ae)
    {
      // True for a single-valued end tagged as embedded; such an end needs no link class.
      return ae.Multiplicity.IsSingle && EcoTaggedValues.Embed.GetValue(ae.TaggedValues);
    }

    private void AddClassifier(IClassifier classifier)
    {
      string key = classifier.Name;
      // Dictionary.Add throws on a duplicate full name.
      m_AllClassifiersByName.Add(key, classifier);
      // Only dotted names get a short key, taken after the last dot, so "A.B.Person" gives
      // "Person"; undotted names are found by full name only.
      int idx = key.IndexOf('.');
      if (idx != -1)
      {
        string shortKeyString = key.Substring(key.LastIndexOf('.') + 1);
        if (m_AllClassifiersByShortName.ContainsKey(shortKeyString))
          m_AllClassifiersByShortName[shortKeyString] = C_AmbigousTypeMarker;
        else
          m_AllClassifiersByShortName.Add(shortKeyString, classifier);
      }
    }

    /// <summary>
    /// Steps must run in order: sanity check, implicit link and root classes, sorting, class and
    /// member ecoification, link-end loopbacks, lookup tables, post check.
    /// </summary>
    public void Ecoify()
    {
      PreEcoifySanityCheck();

      m_RegionDefinitions = EcoTaggedValues.RegionDefinitions.GetValue(TaggedValues, "");

      // Create implicit classes for each association having no association class and not embed n:1
      UmlAssociation assoc;
      bool derived;
      UmlClass p, rootClass;

      foreach (IAssociation ia in this.AllAssociations)
      {
        assoc = (UmlAssociation)ia;
        derived = assoc.IsDerived;
        if (!derived)
        {
          assoc = (UmlAssociation)ia;
          // A link class is created only when neither end is single and embedded and none exists
          // yet; in an n:1 association with an embedded single end, no link class is made.
          if (!EmbedAndNotMulti(assoc[0]) && !EmbedAndNotMulti(assoc[1]) && assoc.AssociationClass == null)
          {
            // The implicit class takes the association's name and copies its FormerNames tag.
            p = new UmlClass(assoc.Name, this);

            assoc.AssociationClass = p;
            p.AssociationInfo = assoc;
            p.TaggedValueImpl.SetValue(EcoTaggedValues.FormerNames.Tag, EcoTaggedValues.FormerNames.GetValue(assoc.TaggedValues));
            p.IsImplicit = true;

            // Add to TopSortedClasses as a preliminary list of classes.
            ClassCollection allClasses = this.TopSortedClasses;
            // On a name clash the error is logged and the class is not listed, though the
            // association still points at it.
            if (allClasses.GetItemByName(p.Name) == null)
              allClasses.Add(p);
            else
              InitializationError(true, CIL.sMultipleClassesSameName(p.Name));
          }
        }
        // A derived association must not have a link class; this is logged as a non-browsable
        // error.
        if (derived && assoc.AssociationClass != null)
        {
          InitializationError(false, CIL.sDerivedAssociationWithLinkClass(assoc.Name, assoc.AssociationClass.Name));
        }
      }

      // Check for/add root class; sorted list NOT yet created
      rootClass = null;
      // Counts classes without a superclass; the first one found is the root candidate.
      int topLevelClasses = 0;

      foreach (UmlClass c in this.TopSortedClasses)
      {
        if (c.SuperClass == null)
        {
          topLevelClasses++;
          if (rootClass == null)
            rootClass = c;
        }
      }
      // Exactly one top-level class becomes the root; with zero or several, an abstract implicit
      // "<Name>Root" is added, for example "ShopRoot" for a model named "Shop".
      if (topLevelClasses != 1)
      {
        rootClass = new UmlClass(string.Format(CultureInfo.InvariantCulture, "{0}Root", this.Name), this);
        rootClass.IsImplicit = true;
        rootClass.IsAbstract = true;
        TopSortedClasses.Add(rootClass);
      }

      // Set baseclass to rootClass for classes where none is specified.
      foreach (UmlClass c in this.TopSortedClasses)
      {
        // ReferenceEquals keeps the root from becoming its own superclass.
        if (c.SuperClass == null && !ReferenceEquals(c, rootClass))
          c.SetSuperClass(rootClass);
      }

      // An implicit root is tagged Versioned when any class is versioned.
      if (rootClass.IsImplicit)
      {
        foreach (UmlClass c in this.TopSortedClasses)
        {
          if (EcoTaggedValues.Versioned.GetValue(c.TaggedValues, false))
            rootClass.TaggedValueImpl.SetValue(EcoTaggedValues.Versioned.Tag, "True");
        }
      }

      // At this point all classes should be connected under the rootclass, and implicit classes are inserted where necessary.
      // Next step, create a sorted list of the classes, with linkclasses
      // where appropriate. Sorting is first on level in hierarchy, then
      // on names.
      this.m_TopSortedClasses = new ClassCollection();
      // Reset and seeded with the root; the loop below then appends each class's subclasses as it
      // reaches it, so parents precede children and siblings are sorted by name.
      this.TopSortedClasses.Add(rootClass);

      // Use sorted list as iteration variable rather than the internal
      // subclass collection, since that list may be altered in the loop
      for (int i = 0; i < this.TopSortedClasses.Count; i++)
      {
        ClassCollection subClasses = ((UmlClass)this.TopSortedClasses[i]).SubClassesImpl;
        // Sorts the subclass collection in place by name.
        subClasses.Sort(new ClassNameComparer());

        foreach (UmlClass subClass in subClasses)
        {
          this.m_TopSortedClasses.Add(subClass);
        }
      }

      // Ecoify classes and features.
      // Stop if the model is not browsable.
      if (!IsBrowsable)
        return;

      // A non-browsable model returned just before this, leaving m_IsEcoified false and the lookup
      // tables null; each class receives its position in the sorted list.
      for (int i = 0; i < this.TopSortedClasses.Count; i++)
        ((UmlClass)this.TopSortedClasses[i]).Ecoify(i);

      // Members are ecoified only after every class has its index.
      foreach (UmlClass c in this.TopSortedClasses)
      {
        c.EcoifyAllMembers();
        c.InitializeDerivationExpressions();
      }

      foreach (UmlClass c in this.TopSortedClasses)
      {
        // Only link classes, which have an association, are handled here.
        if (c.Association == null) continue;

        c.FixupVersioned();

        int count = c.AllStructuralFeatures.Count;
        // A link class's last two structural features must be its two association ends; otherwise
        // an internal error is thrown.
        if (count < 2 || !(c.AllStructuralFeatures[count - 2] is AssociationEndBase) || !(c.AllStructuralFeatures[count - 1] is AssociationEndBase))
        {
          throw new EcoInternalErrorException(String.Format("AssocClass {0}: innterlink error)", c.Name));
        }
        // The ends get the next two loopback indexes after the highest of the other features; for
        // example, a maximum of 3 gives 4 and 5, and no loopbacks (max -1) gives 0 and 1.
        int max = -1;
        for (int i = 0; i <= count - 3; i++)
          if (c.AllStructuralFeatures[i].LoopbackIndex > max)
            max = c.AllStructuralFeatures[i].LoopbackIndex;
        ((StructuralFeature)c.AllStructuralFeatures[count - 2]).LoopbackIndex = max + 1;
        ((StructuralFeature)c.AllStructuralFeatures[count - 1]).LoopbackIndex = max + 2;
      }

      foreach (UmlClass c in this.TopSortedClasses)
      {
        // Built only after the link-end loopbacks are set.
        c.InitializeLoopBackIndexLookup();
      }

      // Multiplicity constraints are added only when the model's tagged value requests them.
      if (EcoTaggedValues.GenerateMultiplicityConstraints.GetValue(this.TaggedValues, false))
      {
        foreach (UmlClass c in this.TopSortedClasses)
        {
          c.AddMultiplicityConstraints();
        }
      }

      // Associations are validated only when no error has been logged.
      if (IsRunnable)
        foreach (UmlAssociation ua in this.Associations)
          ua.Validate();

      // Classes without an ObjectType are skipped here; AddCodeGenClassTypesToTypeIndex adds them
      // later, and Add throws on a duplicate type.
      m_TypeIndex = new Dictionary<Type, IClassifier>();

      foreach (IClassifier t in this.TopSortedClasses)
        if (t.ObjectType != null)
          m_TypeIndex.Add(t.ObjectType, t);

      // Every simple type is indexed by its ObjectType without a null check.
      foreach (IClassifier t in this.SimpleTypes)
        m_TypeIndex.Add(t.ObjectType, t);


      // Set up indexing table for name lookup
      m_AllClassifiersByName = new Dictionary<string, IClassifier>();
      m_AllClassifiersByShortName = new Dictionary<string, Object>();

      // Reference all classes in the repository by name
      foreach (IClassifier c in this.TopSortedClasses)
        AddClassifier(c);

      // Reference all simple types in the repository by name
      foreach (IClassifier t in this.SimpleTypes)
        AddClassifier(t);

      // Collection types of the generic collection, each class and each simple type also become
      // name lookups.
      AddClassifier(this.PredefinedTypes.GenericCollectionType);

      foreach (IClassifier c in this.TopSortedClasses)
        AddClassifier(c.CollectionType);

      foreach (IClassifier t in this.SimpleTypes)
        AddClassifier(t.CollectionType);

      // Post-check errors are only logged; the model is still marked ecoified.
      PostEcoifySanityCheck();
      m_IsEcoified = true;
    }

    /// <summary>
    /// Gives each subclass without a state machine its superclass's one and logs subclasses that
    /// define their own; chains propagate through several levels only when parents precede
    /// children, as in Ecoify's order.
    /// </summary>
    public void PropagateStateMachines()
    {
      foreach (UmlClass c in m_TopSortedClasses)
        if (c.SuperClass != null)
          if (c.StateMachine != null && c.SuperClass.StateMachine != null)
            InitializationError(true, CIL.sInheritedStateMachinesCanNotBeModifiedYet(c.Name));
          else if (c.StateMachine == null && c.SuperClass.StateMachine != null)
            c.StateMachine = c.SuperClass.StateMachine;
    }

    #region IEcoTypeSystem Members

    public void InstallAssignConverter(Type fromType, Type toType, ITypeConverter converter)
    {
      // Assign conversions need a PrimitiveType source, whereas InstallConverter accepts any
      // SimpleType.
      PrimitiveType from = m_SimpleTypes[fromType] as PrimitiveType;
      if (from == null)
        throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, CIL.sTypeNotFound(this.GetType().Name, "InstallAssignConverter", fromType.FullName)));

      ISimpleType to = m_SimpleTypes[toType];
      if (to == null)
        throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, CIL.sTypeNotFound(this.GetType().Name, "InstallAssignConverter", toType.FullName)));

      from.AddAssignConversion(to, converter);
    }

    public void InstallConverter(Type fromType, Type toType, ITypeConverter converter)
    {
      SimpleType from = m_SimpleTypes[fromType] as SimpleType;
      if (from == null)
        throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, CIL.sTypeNotFound(this.GetType().Name, "InstallConverter", fromType.FullName)));

      ISimpleType to = m_SimpleTypes[toType];
      if (to == null)
        throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, CIL.sTypeNotFound(this.GetType().Name, "InstallConverter", toType.FullName)));

      from.AddConversion(to, converter);
    }

    /// <summary>Adds a simple type built outside the reflection reader (a model's dynamic enumeration).</summary>
    public void AddSimpleType(ISimpleType simpleType)
    {
      m_SimpleTypes.Add(simpleType);
    }

    public ISimpleType GetEnsuredSimpleType(Type type_)
    {
      // A type that is already registered is returned as is.
      ISimpleType result = m_SimpleTypes[type_];
      if (result != null)
        return result;

      // Automatically define Nullables
      if (UmlRtSupport.IsNullable(type_))
      {
        // Nullables are named after their argument, for example "Nullable<System.Int32>", and have
        // no representative value.
        result = new PrimitiveType("Nullable<" + type_.GetGenericArguments()[0].FullName + ">", type_, this, null);
      }
      else // Something else ...
      {
        object rep;
        // The representative value is an empty array, an empty string, a space character or a
        // default struct.
        if (type_.IsArray)
          rep = Array.CreateInstance(type_.GetElementType(), 0);
        else if (type_ == typeof(String))
          rep = "";
        else if (type_ == typeof(Char))
          rep = C_SpaceCharacter;
        else if (type_.IsValueType)
          rep = Activator.CreateInstance(type_);
        else
        {
          // Other reference types are logged as non-browsable and the int simple type is returned
          // instead.
          InitializationError(false, CIL.sTypeIsNotAValidSimpleType(type_));
          return GetEnsuredSimpleType(typeof(int));            // A bad bad default indeed...
        }
        // Enums get a ReflectedEnumerationType; everything else gets a PrimitiveType.
        if (type_.IsEnum)
          result = new ReflectedEnumerationType(type_.FullName, type_, this, rep);
        else
          result = new PrimitiveType(type_.FullName, type_, this, rep);
        m_SimpleTypes.Add(result);
      }
      return result;
    }

    #endregion

    #region IEcoTypeSystem Members

    public void AddClass(IClass class_)
    {
      // A duplicate name is logged and the class is not added.
      if (m_TopSortedClasses.GetItemByName(class_.Name) == null)
        m_TopSortedClasses.Add(class_);
      else
        InitializationError(true, CIL.sMultipleClassesSameName(class_.Name));
    }

    #endregion

    public string GetCheckSumData()
    {
      // The type system's data comes first, then the packages sorted by name, so the order in
      // which packages were added does not change the result.
      var checkSumParts = new System.Text.StringBuilder();
      // Typesystem
      this.CollectCheckSumData(checkSumParts);

      // Addition of all packages (sorted)
      foreach (Package package in this.m_Packages.OrderedByName())
        package.CollectCheckSumData(checkSumParts);

      string checkSumData = checkSumParts.ToString();
      return checkSumData;
    }

    public int CheckSum
    {
      get
      {
        // Computed on first read and cached; later model changes do not alter the value.
        if (m_CheckSum == -1) // Compute and cache
          m_CheckSum = Eco.Support.EcoSupport.GetHashCode(GetCheckSumData());
        return m_CheckSum;
      }
    }
  }

}
