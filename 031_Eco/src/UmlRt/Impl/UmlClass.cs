/*
 * Runtime model of a UML class. It stores the superclass, subclasses, own features, an optional
 * association and a state machine. After Ecoify it also holds derived data: the inherited-first
 * feature and method lists, tag-based settings, derivation OCL and a loopback index table. Ecoify
 * reads its superclass's guarded getters, so a superclass must be ecoified before its subclasses.
 * EcoifyAllMembers, InitializeDerivationExpressions, InitializeLoopBackIndexLookup and
 * AddMultiplicityConstraints fill the rest. Every getter that calls EnsureEcoified throws
 * InvalidOperationException until Ecoify has run.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text;

using Eco.UmlRt;
using Eco.Persistence;
using Eco.Support;
using Eco.Collections;

namespace Eco.UmlRt.Impl
{
  public class UmlClass : UmlRtElementWithSystem, IEcoClass
  {
    public UmlClass(string name, IEcoTypeSystem typeSystem) : base(name, typeSystem)
    {
      // The collection type describing lists of this class is built at once, so CollectionType is
      // never null after construction.
      m_ListTypeInfo = new CollectionTypeImpl(this, typeSystem);
    }

    /// <summary>Builds the list type info again, after ObjectType was changed (a class dressed with compiled code).</summary>
    public void ReCreateListTypeInfo(IEcoTypeSystem typeSystem)
    {
      m_ListTypeInfo = new CollectionTypeImpl(this, typeSystem);
    }

    public System.Type ObjectType
    {
      get
      {
        return m_ObjectType;
      }
      set
      {
        m_ObjectType = value;
      }
    }

    #region IClassifier Members

    /// <summary>
    /// Set only through SetSuperClass; null marks a root class.
    /// </summary>
    public IClass SuperClass
    {
      get { return m_SuperClassImpl; }
    }

    /// <summary>
    /// A root returns the shared Empty collection, which callers must not add to. Otherwise each
    /// call builds a new one-element collection, so changing the result does not touch the class.
    /// </summary>
    public IClassifierCollection SuperTypes
    {
      get
      {
        if (SuperClass == null)
          return ClassCollection.Empty;
        else
        {
          ClassCollection result = new ClassCollection();
          result.Add(SuperClass);
          return result;
        }
      }
    }

    /// <summary>
    /// This is the live list filled by subclasses' SetSuperClass calls, not a copy.
    /// </summary>
    public IClassifierCollection SubTypes
    {
      get { return m_SubClasses; }
    }

    public ClassCollection SubClassesImpl
    {
      get { return m_SubClasses; }
    }

    /// <summary>
    /// Holds own features only, as added by AddFeature; inherited members appear in
    /// AllStructuralFeatures and AllMethods once Ecoify has run.
    /// </summary>
    public IFeatureCollection Features
    {
      get { return m_Features; }
    }

    public ClassifierType ClassifierType
    {
      get { return ClassifierType.Class; }
    }

    public IEcoClassifier EcoClassifier
    {
      get { return this; }
    }

    public IEcoClass EcoClass
    {
      get { return this; }
    }

    public ICollectionType CollectionType
    {
      get { return m_ListTypeInfo; }
    }

    /// <summary>
    /// True once AssociationInfo has been set to a non-null association; IsLinkClass reports the
    /// same value.
    /// </summary>
    public bool IsAssociationClass
    {
      get
      {
        return m_Association != null;
      }
    }

    public IAssociation Association
    {
      get
      {
        return m_Association;
      }
    }

    /// <summary>
    /// Typed access to the same field that Association exposes, and the only way to set it.
    /// </summary>
    public UmlAssociation AssociationInfo
    {
      get
      {
        return m_Association;
      }
      set
      {
        m_Association = value;
      }
    }

    public IStateMachine StateMachine
    {
      get
      {
        return m_StateMachine;
      }
      set
      {
        m_StateMachine = value;
      }
    }

    #endregion

    #region IClass Members

    public bool IsAbstract
    {
      get { return m_IsAbstract; }
      set { m_IsAbstract = value; }
    }

    #endregion

    #region IEcoClass implementation

    /// <summary>
    /// Reads the value Ecoify computed, so it throws before Ecoify, like the other getters below
    /// that call EnsureEcoified.
    /// </summary>
    public string DefaultStringRepresentation
    {
      get
      {
        EnsureEcoified();
        return m_DefaultStringRepresentation;
      }
    }

    public bool Versioned
    {
      get
      {
        EnsureEcoified();
        return m_Versioned;
      }
    }

    public IStructuralFeatureCollection AllStructuralFeatures
    {
      get
      {
        EnsureEcoified();
        return m_AllStructuralFeatures;
      }
    }

    public IMethodCollection AllMethods
    {
      get
      {
        EnsureEcoified();
        return m_AllMethods;
      }
    }

    /// <summary>
    /// Equals the superclass's AllStructuralFeatures count, since inherited features come first;
    /// e.g. a superclass with 3 features puts this class's own features from index 3. It is 0 for a
    /// root.
    /// </summary>
    public int FirstOwnStructuralFeatureIndex
    {
      get
      {
        EnsureEcoified();
        return m_FirstOwnStructuralFeatureIndex;
      }
    }

    public bool Persistent
    {
      get
      {
        EnsureEcoified();
        return m_Persistent;
      }
    }

    public bool IsLinkClass
    {
      get
      {
        return IsAssociationClass;
      }
    }

    /// <summary>
    /// Not guarded by EnsureEcoified; FixupVersioned reads it to decide whether an association
    /// class inherits versioning from its ends.
    /// </summary>
    public bool IsImplicit
    {
      get
      {
        return m_IsImplicit;
      }
      set
      {
        m_IsImplicit = value;
      }
    }

    /// <summary>
    /// The number passed to Ecoify; NullType passes -1.
    /// </summary>
    public int InternalIndex
    {
      get
      {
        EnsureEcoified();
        return m_InternalIndex;
      }
    }

    public bool GenerateDefaultRegion
    {
      get
      {
        EnsureEcoified();
        return m_GenerateDefaultRegion;
      }
    }

    public OptimisticLockingMode OptimisticLockingMode
    {
      get
      {
        EnsureEcoified();
        return m_OptimisticLockingMode;
      }
    }

    /// <summary>
    /// Walks up the superclass chain recursively. For C : B : A, C.IsA(A) checks C, then B.IsA(A),
    /// then A.IsA(A), which returns true; a root that does not match returns false.
    /// </summary>
    public virtual bool IsA(IClassifier classifier)
    {
      if (classifier.IsSame(this))
        return true;
      else if (SuperClass != null)
        return SuperClass.IsA(classifier);
      else
        return false;
    }

    /// <summary>
    /// Returns this when the argument is this class or a descendant, and the argument when this
    /// class descends from it. Otherwise it retries from the superclass. For B and C both deriving
    /// from A, B.LeastCommonType(C) fails both tests and returns A.LeastCommonType(C), which is A.
    /// The result is null for a null argument or when no ancestor matches.
    /// </summary>
    public IClassifier LeastCommonType(IClassifier classifier)
    {
      if (classifier == null)
        return null;
      else if (classifier.IsA(this))
        return this;
      else if (IsA(classifier))
        return classifier;
      else
        return SuperClass == null ? null : SuperClass.LeastCommonType(classifier);
    }

    public bool ConformsTo(IClassifier compareElement)
    {
      return IsA(compareElement);
    }

    /// <summary>
    /// Never converts: the value is returned unchanged once this class is known to conform to
    /// toType.
    /// </summary>
    public object ConvertAsObject(object value, IClassifier toType)
    {
      if (toType == null)
        throw new ArgumentNullException("toType");
      if (!IsA(toType))
        throw new Eco.ObjectRepresentation.ArgumentNonConformException(Name, toType.Name);
      return value;
    }

    /// <summary>
    /// Indexes the array by the feature's position in AllStructuralFeatures. An empty string comes
    /// back when the array is still null or the position lies past its last derived member. Slots
    /// of non-derived members inside the range were never assigned and hold null.
    /// </summary>
    public string GetDerivationOcl(IStructuralFeature feature)
    {
      EnsureEcoified();
      int i = feature.IndexInAllStructuralFeatures;
      if (m_DerivationExpressions != null && i < m_DerivationExpressions.Length)
        return m_DerivationExpressions[i];
      else
        return "";
    }

    /// <summary>
    /// Uses the table from InitializeLoopBackIndexLookup: a loopback index no feature claims gives
    /// -1, and one outside the table throws IndexOutOfRangeException.
    /// </summary>
    public int GetStructuralFeatureIndexByLoopbackIndex(int loopbackIndex)
    {
      EnsureEcoified();
      return m_MemberIndexByLoopbackIndex[loopbackIndex];
    }

    /// <summary>
    /// The OCL that sets the feature when a derived member is assigned (tag Eco.DerivationOCLSet of
    /// the feature); empty when there is none.
    /// </summary>
    public string GetDerivationOclSettable(IStructuralFeature feature)
    {
      // Reads the tag directly without EnsureEcoified, so it also works before Ecoify.
      return EcoTaggedValues.DerivationOCLSet.GetValue(feature.TaggedValues, "");
    }

    /// <summary>
    /// Tag Eco.VersionedStopTimeOnAllTables; a class without the tag follows its superclass.
    /// </summary>
    public bool VersionedStopTimeOnAllTables
    {
      get
      {
        // The default passed for a missing tag is the superclass's value, so the setting is
        // inherited down the chain and is false at a root.
        return EcoTaggedValues.VersionedStopTimeOnAllTables.GetValue(TaggedValues, SuperClass != null && SuperClass.VersionedStopTimeOnAllTables);
      }
    }

    /// <summary>
    /// Tag Eco.Presentation with "&lt;Name&gt;" replaced by the class name; the name when the tag
    /// is empty.
    /// </summary>
    public string Presentation
    {
      get
      {
        string presentation = EcoTaggedValues.Presentation.GetValue(TaggedValues, "");
        if (string.IsNullOrEmpty(presentation))
          return Name;
        return presentation.Replace(EcoTaggedValues.Name, Name);
      }
    }

    #endregion

    #region Internals

    /// <summary>
    /// Names must be unique across inherited and own structural features. A duplicate is reported
    /// through InitializationError and not added, so a subclass cannot add a feature under an
    /// inherited name.
    /// </summary>
    private void AddToAllStructralFeatures(IStructuralFeature feature)
    {
      if (m_AllStructuralFeatures.GetItemByName(feature.Name) == null)
        m_AllStructuralFeatures.Add(feature);
      else
        InitializationError(true, Eco.Interfaces.InterfacesStringRes.sMultipleClassFeaturesSameName(Name, feature.Name));
    }

    private void EnsureEcoified()
    {
      if (!m_IsEcoified)
        throw new System.InvalidOperationException(Eco.Interfaces.InterfacesStringRes.sModelNotEcoified);
    }

    protected override string GetUmlClassName()
    {
      return "Class";
    }

    /// <summary>
    /// Fills the derived data in order: tag settings with superclass fallbacks, inherited features
    /// and methods, own features, then inner links for an association class. Building the inherited
    /// lists reads the superclass's guarded getters, so the superclass must already be ecoified.
    /// </summary>
    public void Ecoify(int internalIndex)
    {
      m_InternalIndex = internalIndex;
      m_DefaultStringRepresentation = EcoTaggedValues.DefaultStringRepresentation.GetValue(TaggedValues, "");
      // An empty tag inherits the superclass's representation, which was itself resolved the same
      // way.
      if (m_DefaultStringRepresentation == "" && SuperClass != null)
        m_DefaultStringRepresentation = SuperClass.DefaultStringRepresentation;
      m_Versioned = EcoTaggedValues.Versioned.GetValue(TaggedValues, SuperClass != null && SuperClass.Versioned);
      m_GenerateDefaultRegion = EcoTaggedValues.GenerateDefaultRegion.GetValue(TaggedValues, false);
      // Locking mode starts from the superclass's or ModifiedMembers at a root; the class's own
      // tag overrides it at the step after persistence is computed.
      if (SuperClass!=null)
        m_OptimisticLockingMode = SuperClass.OptimisticLockingMode;
      else
        m_OptimisticLockingMode = OptimisticLockingMode.ModifiedMembers;
      // For an abstract class this looks at subclasses through SubTypes, so subclasses must
      // already be linked by SetSuperClass for the answer to count them.
      m_Persistent = UmlRtSupport.IsEffectivePersistent(this);
      m_OptimisticLockingMode = EcoTaggedValues.OptimisticLocking.GetValue(TaggedValues, m_OptimisticLockingMode);

      if (SuperClass != null)
      {
        // Inherited features are copied first in the superclass's order, so each keeps the index
        // it has in the superclass and own features start after them.
        m_FirstOwnStructuralFeatureIndex = SuperClass.AllStructuralFeatures.Count;
        foreach (IStructuralFeature feature in SuperClass.AllStructuralFeatures)
        {
          AddToAllStructralFeatures(feature);          
        }
        foreach (IMethod allMethod in SuperClass.AllMethods)
        {
          // An own method with the same name takes the inherited method's slot, so an override
          // keeps the inherited position; the Contains check further down then skips it.
          IMethod myMethod = Features.GetItemByName(allMethod.Name) as IMethod;
          // Enter myMethod if it exists, other wise enter inherited core
          m_AllMethods.Add(myMethod != null ? myMethod : allMethod);
        }
      }
      else
        m_FirstOwnStructuralFeatureIndex = 0;
      // Collect from the features list
      foreach (IFeature feature in Features)
      {
        if (feature.FeatureType == FeatureType.Attribute)
          AddToAllStructralFeatures((IStructuralFeature)feature);
        else if (feature.FeatureType == FeatureType.AssociationEnd)
        {
          // Ends of non-derived associations are always included, and ends of derived ones only
          // when navigable; the excluded ends get Ecoify(-1) in EcoifyAllMembers.
          IAssociationEnd end = (AssociationEndNormal)feature;
          if (end.IsNavigable || !end.Association.IsDerived)
          {
            AddToAllStructralFeatures(end);
            // A non-derived association with an association class gets an extra feature leading to
            // the link object.
            if (end.Association.AssociationClass != null && !end.Association.IsDerived)
            {
              string nameInCode;
              // When either end's owner IsA the other (including a self-association), the end name
              // is prefixed to keep names apart. For example, end "Manager" with association class
              // "Employment" becomes "ManagerEmployment"; otherwise the name is plain
              // "Employment".
              if (end.Owner.IsA(end.OppositeEnd.Owner) || ((AssociationEndNormal)end.OppositeEnd).Owner.IsA(end.Owner))
                nameInCode = end.Name + end.Association.AssociationClass.Name; // End name included in case of circularity
              else
                nameInCode = end.Association.AssociationClass.Name;
              AddToAllStructralFeatures(new AssociationEndToLinkObject(nameInCode, end, this));
            }
          }
        }
        else if (feature.FeatureType == FeatureType.Method)
        {
          // An own method is added only if the inherited-method pass did not already place it as
          // an override.
          if (!m_AllMethods.Contains((IMethod)feature)) // Prevents overloading since Methods are not properly Ecoified.
          m_AllMethods.Add((IMethod)feature);
        }
      }
      // Add link objects i relation to inner links
      if (Association != null)
      {
        // An association class gets two inner-link features, one for each association end. End 1
        // is added before end 0, and this order fixes their indexes.
        AddToAllStructralFeatures(new AssociationEndInnerLink(this, this.Association, Association[1]));
        AddToAllStructralFeatures(new AssociationEndInnerLink(this, this.Association, Association[0]));
      }

      // Set last, so the guarded getters of this class throw while Ecoify is still running; the
      // body uses fields and Features instead.
      m_IsEcoified = true;
    }

    /// <summary>
    /// Gives each own structural feature its index by calling Ecoify(i), leaving inherited ones to
    /// the superclass's call. Non-navigable ends of derived associations are not in that list, so
    /// they get Ecoify(-1) separately.
    /// </summary>
    public void EcoifyAllMembers()
    {
      // Then member objects
      for (int i = FirstOwnStructuralFeatureIndex; i < AllStructuralFeatures.Count; i++)
        (AllStructuralFeatures[i] as StructuralFeature).Ecoify(i);

      foreach (IFeature feature in Features)
      {
        IAssociationEnd end = feature as IAssociationEnd;
        if (end != null && end.Association.IsDerived && !end.IsNavigable)
        {
          ((AssociationEndBase)end).Ecoify(-1);
        }
      }
    }

    // Called after Memebers have been Ecoified.
    public void FixupVersioned()
    {
      // An implicit association class becomes versioned when both end classes are versioned. This
      // only ever sets true and reads the end classes' ecoified Versioned value.
      if (IsImplicit && Association != null)
      {
        if (((IClass)Association[0].Owner).Versioned && ((IClass)Association[1].Owner).Versioned)
          m_Versioned = true;
      }
    }

    public void InitializeDerivationExpressions() // Must have called any To-One association target calss Ecoify before calling this or DerivationExpressions will be wrong in any subclasses.
    {
      // The tag is comma text whose items have the form name=ocl.
      var overrideExpressions = CommaTextSupport.CommaTextToStringCollection(EcoTaggedValues.DerivationExpressions.GetValue(TaggedValues, ""));
      // Collect Override Expression
      Dictionary<string, string> overrideHash = new Dictionary<string, string>();

      foreach (string s in overrideExpressions)
      {
        // The split stops at the first '=', so OCL may contain '='. For example, "Total = a = b"
        // gives key "Total" and value "a = b". Items without '=' are reported, and a repeated name
        // keeps its last value.
        string[] r = s.Trim().Split(new char[] { '=' }, 2);
        if (r.Length == 2)
          overrideHash[r[0].Trim()] = r[1].Trim();
        else
          this.InitializationError(true, Eco.Interfaces.InterfacesStringRes.sNotValidOclDerivationOverride(s));
      }
      // Reads the superclass's array length, so the superclass's InitializeDerivationExpressions
      // must have run. A root starts at -1.
      int superClassOclExpressionsEndIndex = SuperClass == null ? -1 : m_SuperClassImpl.m_DerivationExpressions.Length - 1;
      // Extend OCL Array
      int lastDerivedMemberIndex = superClassOclExpressionsEndIndex;
      // The array ends at the last derived member. If the superclass array ends at 1 and this
      // class's only new derived feature sits at 3, the size is 4: slots 0-1 are copied, slot 3
      // gets its OCL and slot 2 stays null. With no derived members anywhere the array is empty.
      for (int i = superClassOclExpressionsEndIndex + 1; i < AllStructuralFeatures.Count; i++)
        if (AllStructuralFeatures[i].IsDerived)
          lastDerivedMemberIndex = i;


      m_DerivationExpressions = new string[lastDerivedMemberIndex + 1];
      // Inherited expressions keep their positions because inherited features keep their indexes.
      if (m_SuperClassImpl != null)
        m_SuperClassImpl.m_DerivationExpressions.CopyTo(m_DerivationExpressions, 0);
      // Find OCL for new one's in this element
      for (int i = superClassOclExpressionsEndIndex + 1; i <= lastDerivedMemberIndex; i++)
        if (AllStructuralFeatures[i].IsDerived)
          m_DerivationExpressions[i] = EcoTaggedValues.DerivationOCL.GetValue(AllStructuralFeatures[i].TaggedValues, "");
      // Apply overrides
      foreach (string name in overrideHash.Keys)
      {
        // Overrides may replace inherited derivations too; a name that matches no feature, or only
        // a non-derived one, is ignored.
        IStructuralFeature feature = m_AllStructuralFeatures.GetItemByName(name);
        if (feature != null && feature.IsDerived)
          m_DerivationExpressions[feature.IndexInAllStructuralFeatures] = overrideHash[name];
      }
    }

    /// <summary>
    /// Builds the reverse table from loopback index to position in AllStructuralFeatures, with -1
    /// for unused slots. Positions 0, 1 and 2 with loopback indexes 2, -1 and 0 give the table [2,
    /// -1, 0]. Negative loopback indexes are skipped.
    /// </summary>
    public void InitializeLoopBackIndexLookup()
    {
      int size = AllStructuralFeatures.Count;
      m_MemberIndexByLoopbackIndex = new int[size];
      for (int i = 0; i < size; i++)
        m_MemberIndexByLoopbackIndex[i] = -1;      
      for (int i = 0; i < size; i++)
      {
        IStructuralFeature feature = m_AllStructuralFeatures[i];
        int loopbackIndex = feature.LoopbackIndex;
        if (loopbackIndex >= 0)
        {
          // A loopback index at or past the feature count, or one claimed by two features, throws
          // InvalidOperationException naming the features involved.
          if (loopbackIndex >= size)
            throw new System.InvalidOperationException(Eco.Interfaces.InterfacesStringRes.sInvalidLoopbackIndex(this.Name, feature.Name, loopbackIndex, m_MemberIndexByLoopbackIndex.Length));
          if (m_MemberIndexByLoopbackIndex[loopbackIndex] != -1)
            throw new System.InvalidOperationException(Eco.Interfaces.InterfacesStringRes.sConflictingLoopbackIndexes(feature.Name, m_AllStructuralFeatures[m_MemberIndexByLoopbackIndex[loopbackIndex]].Name, this.Name, loopbackIndex));
          m_MemberIndexByLoopbackIndex[loopbackIndex] = i;
        }
      }
    }

    private void AddMultiplicityConstraint(IAssociationEnd Role, string exprFragment, string moreless, int limit)
    {
      string constraintName = Eco.Interfaces.InterfacesStringRes.sAutoMultiplicityConstraintModelName(Role.Name) + " [" + exprFragment + "]";
      // The OCL text reads self.<role>->size <op> <limit> and is formatted with the invariant
      // culture. The " [<=]" or " [>=]" name suffix keeps upper and lower constraints on one role
      // distinct.
      Constraint constraint =
        new Constraint(constraintName,
        String.Format(System.Globalization.CultureInfo.InvariantCulture, "self.{0}->size {1} {2}", Role.Name, exprFragment, limit),
        Eco.Interfaces.InterfacesStringRes.sAutoMultiplicityConstraintDesc(Role.Name, moreless, limit, Role.Type_.Name), true);
      this.AddConstraint(constraint, this);
    }

    private void AddMandatoryConstraint(IAssociationEnd Role)
    {
      string constraintName = Eco.Interfaces.InterfacesStringRes.sAutoMultiplicityConstraintModelName(Role.Name);
      // Exactly-one ends get a notEmpty test instead of a size comparison.
      Constraint constraint =
        new Constraint(constraintName,
        String.Format(System.Globalization.CultureInfo.InvariantCulture, "self.{0}->notEmpty", Role.Name),
        Eco.Interfaces.InterfacesStringRes.sAutoMandatoryConstraintDesc(Role.Name), true);
      this.AddConstraint(constraint, this);
    }

    public void AddMultiplicityConstraints()
    {
      // Covers inherited navigable ends as well as own ones. Examples: 0..5 gets only "<= 5"; 1..1
      // gets only notEmpty; 1..3 gets "<= 3" and ">= 1"; 0..1 gets nothing; an upper bound of
      // Int32.MaxValue adds no upper constraint.
      foreach (IStructuralFeature feature in AllStructuralFeatures)
      {
        IAssociationEnd Role = feature as IAssociationEnd;
        if (Role != null && Role.IsNavigable)
        {
          int upper = Role.Multiplicity.Upper;
          int lower = Role.Multiplicity.Lower;
          if ((upper > 1) && (upper < Int32.MaxValue))
            AddMultiplicityConstraint(Role, "<=", Eco.Interfaces.InterfacesStringRes.sAtMost, upper);
          if (lower == 1 && upper == 1)
            this.AddMandatoryConstraint(Role);
          else if (lower > 0)
            AddMultiplicityConstraint(Role, ">=", Eco.Interfaces.InterfacesStringRes.sAtLeast, lower);
        }
      }
    }
    #endregion

    /// <summary>
    /// Own feature names must be unique; a duplicate is reported through InitializationError and
    /// not added.
    /// </summary>
    public void AddFeature(IFeature feature)
    {
      if (m_Features.GetItemByName(feature.Name) == null)
        m_Features.Add(feature);
      else
        InitializationError(true, Eco.Interfaces.InterfacesStringRes.sMultipleClassFeaturesSameName(this.Name, feature.Name));
    }

    /// <summary>
    /// Passing null makes this a root. Otherwise the class is also added to the parent's subclass
    /// list, which backs SubTypes and the abstract-class persistence check.
    /// </summary>
    public void SetSuperClass(UmlClass SuperClass)
    {
      m_SuperClassImpl = SuperClass;
      if (m_SuperClassImpl != null)
        SuperClass.m_SubClasses.Add(this);
    }

    /// <summary>
    /// Appends a text fingerprint of the class. Features are walked via OrderedByName, so insertion
    /// order does not matter. The guarded getters require Ecoify, and the loop over derivation
    /// expressions needs InitializeDerivationExpressions to have filled the array.
    /// </summary>
    public override void CollectCheckSumData(StringBuilder sb)
    {
      base.CollectCheckSumData(sb);

      foreach (Feature f in m_Features.OrderedByName())
        f.CollectCheckSumData(sb);

      if (SuperClass != null)
        sb.Append(" SuperClass=" + SuperClass.Name);

      sb.Append(" DefaultStringRepresentation=" + DefaultStringRepresentation);
      foreach (string expr in m_DerivationExpressions)
        sb.Append(" DerivExpr=" + expr);
      sb.Append(" GenerateDefaultRegion=" + GenerateDefaultRegion.ToString());
      sb.Append(" IsAbstract=" + IsAbstract.ToString());
      sb.Append(" OptimisticLockingMode=" + OptimisticLockingMode.ToString());
      sb.Append(" Persistent=" + Persistent.ToString());
      sb.Append(" Versioned=" + Versioned.ToString());
      sb.Append(" IsLinkClass=" + IsLinkClass.ToString());
    }

    #region Private assets

    private UmlAssociation m_Association;

    private MethodCollection m_AllMethods = new MethodCollection();
    private StructuralFeatureCollection m_AllStructuralFeatures = new StructuralFeatureCollection();

    private string m_DefaultStringRepresentation;
    /// <summary>
    /// Stays null until InitializeDerivationExpressions; GetDerivationOcl treats null as no
    /// expressions.
    /// </summary>
    private string[] m_DerivationExpressions = null;
    private int m_FirstOwnStructuralFeatureIndex;
    private bool m_GenerateDefaultRegion;
    private int m_InternalIndex;
    private FeatureCollection m_Features = new FeatureCollection();
    private bool m_IsAbstract;
    private bool m_IsEcoified;
    private bool m_IsImplicit;
    private ICollectionType m_ListTypeInfo;
    private int[] m_MemberIndexByLoopbackIndex;
    private OptimisticLockingMode m_OptimisticLockingMode;
    private bool m_Persistent;
    private ClassCollection m_SubClasses = new ClassCollection();
    private System.Type m_ObjectType;
    /// <summary>
    /// Typed as UmlClass so InitializeDerivationExpressions can read the superclass's private
    /// expression array.
    /// </summary>
    private UmlClass m_SuperClassImpl;
    private bool m_Versioned;
    private IStateMachine m_StateMachine;

    #endregion
  }


  /// <summary>
  /// Class named "&lt;nil&gt;" that is ecoified on construction with index -1 and no superclass, so
  /// its inherited lists stay empty.
  /// </summary>
  public sealed class NullType : UmlClass
  {

    public NullType(EcoTypeSystem typeSystem) : base("<nil>", typeSystem)
    {
      this.Ecoify(-1);
    }

    public override bool IsA(IClassifier C2)
    {
      // Every class of the same type system passes, so for any class X, X.LeastCommonType(nil)
      // returns X because nil.IsA(X) is true.
      return C2.ClassifierType == ClassifierType.Class && C2.TypeSystem == TypeSystem;
    }
  }
}
