#if !ECO5 && !COMPACT_FRAMEWORK
namespace Eco.ModelLayer
{
#if ImplInterface
#endif

  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.Collections.Specialized;
  using Eco.UmlRt;
  using System.IO;
  using System.Reflection.Emit;
  using System.Xml;
  using static Eco.UmlRt.UmlTaggedValues;

  public class ModelLayerToUmlRt
  {

    public ModelLayerToUmlRt()
    {
    }

    private Hashtable m_PackageHash;
    private Hashtable m_ClassHash;
    private Dictionary<AssociationEnd, Eco.UmlRt.Impl.AssociationEndNormal> m_AssociationEnd = new Dictionary<AssociationEnd, Eco.UmlRt.Impl.AssociationEndNormal>();

    private Eco.UmlRt.VisibilityKind ConvertVisibility(VisibilityKind value)
    {
      switch (value)
      {
        case VisibilityKind.Public:
          return Eco.UmlRt.VisibilityKind.Public;
        case VisibilityKind.Protected:
          return Eco.UmlRt.VisibilityKind.Protected;
        case VisibilityKind.Private:
          return Eco.UmlRt.VisibilityKind.Private;
        case VisibilityKind.Package:
          return Eco.UmlRt.VisibilityKind.Package;
        default:
          return Eco.UmlRt.VisibilityKind.Public;
      }
    }

    private TypeDictionary m_TypeDictionary;

    private Type MakeTypeNullableIfNecessary(Attribute a, Type nonNullable)
    {
      if (!nonNullable.IsValueType)
        return nonNullable;

      if (a.GetTaggedValueBool(EcoTaggedValues.AllowNULL.Tag))
        return typeof(Nullable<>).MakeGenericType(nonNullable);

      return nonNullable;
    }

    private void ConvertAttribute(Attribute a, Eco.UmlRt.Impl.UmlClass umlClass, Eco.UmlRt.Impl.EcoTypeSystem model)
    {
      Eco.UmlRt.ISimpleType eType;

      string typeName = "";
      if (a.Type != null)
        typeName = a.Type.Name;
      TypeDictionaryEntry typeDictEntry = m_TypeDictionary.GetType(typeName);

      if (typeDictEntry != null && typeDictEntry.Type != null)
        eType = model.GetEnsuredSimpleType(MakeTypeNullableIfNecessary(a, typeDictEntry.Type));
      else if (_enumtypes.ContainsKey(typeName))
        eType = _enumtypes[typeName];
      else
        eType = model.GetEnsuredSimpleType(m_TypeDictionary.DefaultType.Type);

      Eco.UmlRt.Impl.UmlAttribute eAttribute = new Eco.UmlRt.Impl.UmlAttribute(umlClass, a.RuntimeName_AvoidDeriveInConversion, eType);
      eAttribute.Id = a.id;
      eAttribute.Visibility = this.ConvertVisibility(a.Visibility);

      if (a.InitialValue != "")
      {
        eAttribute.InitialValue = new Eco.UmlRt.Impl.OclExpression(a.InitialValue);
      }

      this.TransferTaggedValues(eAttribute, a);

      if (typeDictEntry != null)
      {
        Eco.UmlRt.ITaggedValue[] attributeTaggedValues = typeDictEntry.AllTaggedValues();
        if (attributeTaggedValues.Length > 0)
        {
          StringDictionary existingTaggedValues = new StringDictionary();
          foreach (TaggedValue tv in a.TaggedValue)
            existingTaggedValues[tv.Tag] = (tv.Value != null) ? tv.Value.Trim() : tv.Value;

          foreach (Eco.UmlRt.ITaggedValue dictTV in attributeTaggedValues)
          {
            if (!existingTaggedValues.ContainsKey(dictTV.Tag))
              eAttribute.TaggedValueImpl.SetValue(dictTV.Tag, dictTV.Value != null ? dictTV.Value.Trim() : dictTV.Value);
          }
        }
      }
    }
    private Eco.UmlRt.IClassifier ResolveType(string name, Eco.UmlRt.Impl.EcoTypeSystem model)
    {
      if (name == "System.void")
        return null;

      Eco.UmlRt.IClassifier result = null;
      TypeDictionaryEntry typeDictEntry = m_TypeDictionary.GetType(name);
      if (typeDictEntry == null)
        typeDictEntry = m_TypeDictionary.GetTypeByCommonName(name);

      if (typeDictEntry == null && name.EndsWith("?"))
      {
        typeDictEntry = m_TypeDictionary.GetTypeByCommonName(name.Substring(0, name.Length - 1));
        if (typeDictEntry != null && typeDictEntry.Type != null)
          return model.SimpleTypes.GetItemByName(typeDictEntry.Type.FullName);
      }

      if (typeDictEntry != null && typeDictEntry.Type != null)
        result = model.SimpleTypes.GetItemByName(typeDictEntry.Type.ToString());
      else
        result = model.SimpleTypes.GetItemByName(name);

      if (result == null)
        result = model.TopSortedClasses.GetItemByName(name);
      if (result == null && name.Contains("IList<") && name[name.Length - 1] == '>')
      {
        string insideOfIList = name.Split(new char[] { '<' })[1];
        insideOfIList = insideOfIList.Substring(0, insideOfIList.Length - 1);
        result = ResolveType(insideOfIList, model);
        if (result != null)
        {
          return result.CollectionType;
        }
      }
      if (result == null && name.Contains("Collection(") && name[name.Length - 1] == ')')
      {
        string insideOfIList = name.Split(new char[] { '(' })[1];
        insideOfIList = insideOfIList.Substring(0, insideOfIList.Length - 1);
        result = ResolveType(insideOfIList, model);
        if (result != null)
        {
          return result.CollectionType;
        }
      }
      return result;
    }


    private Eco.UmlRt.ParameterDirectionKind ConvertParameterDirectionKind(ParameterDirectionKind kind)
    {
      switch (kind)
      {
        case ParameterDirectionKind.In:
          return Eco.UmlRt.ParameterDirectionKind.In;
        case ParameterDirectionKind.InOut:
          return Eco.UmlRt.ParameterDirectionKind.InOut;
        case ParameterDirectionKind.Out:
          return Eco.UmlRt.ParameterDirectionKind.Out;
        case ParameterDirectionKind.Params:
          return Eco.UmlRt.ParameterDirectionKind.In;
        default:
          return Eco.UmlRt.ParameterDirectionKind.In;
      }
    }
    private void ConvertOperation(
      ModelLayer.Method method,
      Eco.UmlRt.Impl.UmlClass umlClass,
      Eco.UmlRt.Impl.EcoTypeSystem model)
    {
      Eco.UmlRt.Impl.Method umlMethod = new Eco.UmlRt.Impl.Method(umlClass, method.RuntimeName_AvoidDeriveInConversion);
      umlMethod.IsQuery = method.IsQuery;
      umlMethod.Id = method.id;
      umlMethod.Visibility = this.ConvertVisibility(method.Visibility);

      if (!string.IsNullOrEmpty(method.Precondition))
      {
        umlMethod.Precondition = new Eco.UmlRt.Impl.OclExpression(method.Precondition);
      }

      bool methodIsValid = true;

      if (method.ReturnParameter != null && method.ReturnParameter.Type != null)
      {
        IClassifier clsReturn = ResolveType(
          method.ReturnParameter.Type.Name, model);

        if (clsReturn == null)
          methodIsValid = false;

        umlMethod.ReturnType = clsReturn;
      }

      foreach (ModelLayer.Parameter p in method.Parameter)
      {
        Eco.UmlRt.Impl.Parameter umlParameter = new Eco.UmlRt.Impl.Parameter(p.RuntimeName_AvoidDeriveInConversion);
        umlParameter.Kind = this.ConvertParameterDirectionKind(p.Kind);
        if (umlParameter.Kind != Eco.UmlRt.ParameterDirectionKind.In)
          methodIsValid = false;

        string typeName = "";
        if (p.Type != null)
          typeName = p.Type.Name;

        if (typeName.Length > 1 && typeName[typeName.Length - 1] == '?')
        {
          typeName = typeName.Substring(0, typeName.Length - 1);
        }

        Eco.UmlRt.IClassifier c = ResolveType(typeName, model);
        umlParameter.Type = c;

        if (c == null)
          methodIsValid = false;

        umlMethod.AddParameter(umlParameter);
      }

      umlMethod.IsEcoCallable = methodIsValid;
      TransferTaggedValues(umlMethod, method);
      if (method.IsStatic)
        umlMethod.OwnerScope = ScopeKind.ClassScope;
    }
    private void ConvertFeature(Feature f, Eco.UmlRt.Impl.UmlClass umlClass, Eco.UmlRt.Impl.EcoTypeSystem model)
    {
      if (f is Attribute)
        this.ConvertAttribute(f as Attribute, umlClass, model);
      else if (f is Method)
        this.ConvertOperation(f as Method, umlClass, model);
    }

    private void TransferTaggedValues(Eco.UmlRt.Impl.UmlRtElement target, ModelElement source)
    {
      foreach (TaggedValue tv in source.TaggedValue)
      {
        target.TaggedValueImpl.SetValue(tv.Tag, tv.Value != null ? tv.Value.Trim() : tv.Value);
      }
    }
    private Eco.UmlRt.Impl.AssociationEndNormal ConvertAssociationEnd(
      AssociationEnd ae,
      Eco.UmlRt.Impl.EcoTypeSystem model)
    {
      Eco.UmlRt.Impl.UmlClass umlClass = m_ClassHash[ae.OtherEnd.Participant] as Eco.UmlRt.Impl.UmlClass;

      Eco.UmlRt.Impl.AssociationEndNormal associationEnd = new Eco.UmlRt.Impl.AssociationEndNormal(umlClass, ae.RuntimeName_AvoidDeriveInConversion);

      associationEnd.Id = ae.id;
      associationEnd.OwnerScope = ScopeKind.ObjectScope;

      associationEnd.Multiplicity = Eco.UmlRt.Impl.MultiplicityImpl.GetMultiplicity(ae.Multiplicity);
      associationEnd.Aggregation = ae.Aggregation;
      associationEnd.IsNavigable = ae.IsNavigable;
      associationEnd.Visibility = this.ConvertVisibility(ae.Visibility);
      associationEnd.Ordering = ae.Ordering;
      this.TransferTaggedValues(associationEnd, ae);
      m_AssociationEnd.Add(ae, associationEnd);
      return associationEnd;
    }
    private void ConvertAssociation(
      ModelLayer.Association a,
      Eco.UmlRt.Impl.Package p,
      Eco.UmlRt.Impl.EcoTypeSystem model)
    {

      if (a.AssociationEnd.Count < 2)
      {
        return;
      }

      try
      {
        Eco.UmlRt.Impl.UmlAssociation ua = new Eco.UmlRt.Impl.UmlAssociation(a.RuntimeName_AvoidDeriveInConversion, model);
        ua.Id = a.id;
        ua.SetEnd(0, m_AssociationEnd[a.AssociationEnd[0]]);
        ua.SetEnd(1, m_AssociationEnd[a.AssociationEnd[1]]);
        if (a.Package_ != null)
          ua.Package = m_PackageHash[a.Package_] as Eco.UmlRt.IPackage;
        if (a.Class != null)
        {
          Eco.UmlRt.Impl.UmlClass cls = m_ClassHash[a.Class] as Eco.UmlRt.Impl.UmlClass;
          ua.AssociationClass = cls;
          cls.AssociationInfo = ua;
        }
        this.TransferTaggedValues(ua, a);
      }
      catch (Exception ex)
      {
        throw new Exception("Issue with Association " + a.RuntimeName_AvoidDeriveInConversion + a.id + " please check model." + ex.Message, ex);
      }
    }

    private void SaveDynamicDll()
    {
    }

#region Enumerations
    public sealed class DynamicEnumerationType : Eco.UmlRt.Impl.SimpleType, Eco.UmlRt.IEnumerationType
    {
      private readonly Eco.UmlRt.Impl.EnumerationLiteralCollection m_Literals;

      public DynamicEnumerationType(string name, Type objectType, Eco.UmlRt.IEcoTypeSystem typeSystem, object defaultContent, Eco.UmlRt.Impl.EnumerationLiteralCollection literals)
        : base(name, objectType, typeSystem, defaultContent)
      {
        m_Literals = literals;
      }
      public override Eco.UmlRt.ClassifierType ClassifierType
      {
        get { return Eco.UmlRt.ClassifierType.Enumeration; }
      }
      public Eco.UmlRt.IEnumerationLiteralCollection Literals
      {
        get { return m_Literals; }
      }
    }

    private Dictionary<string, Eco.UmlRt.ISimpleType> _enumtypes = new Dictionary<string, Eco.UmlRt.ISimpleType>();
    private void ConvertEnum(Enumeration e, Eco.UmlRt.Impl.Package owningPackage, Eco.UmlRt.Impl.EcoTypeSystem model)
    {
      var literals = new List<Eco.UmlRt.Impl.EnumerationLiteral>();
      int iLiteral = 0;
      foreach (EnumValue evalue in e.EnumValues)
      {
        literals.Add(new Eco.UmlRt.Impl.EnumerationLiteral(evalue.Name, new ObjectRepresentation.DynamicEnumString(evalue.Name) { EnumOrd = iLiteral }));
        iLiteral++;
      }
      var dynamicenumtype = typeof(ObjectRepresentation.DynamicEnumString);
      var simpleType = new DynamicEnumerationType(e.RuntimeName_AvoidDeriveInConversion, dynamicenumtype, model, 0, new Eco.UmlRt.Impl.EnumerationLiteralCollection(literals));
      model.AddSimpleType(simpleType);

      _enumtypes.Add(e.RuntimeName_AvoidDeriveInConversion, simpleType);
    }
#endregion
    private void ConvertClassPass1(Class c, Eco.UmlRt.Impl.Package owningPackage, Eco.UmlRt.Impl.EcoTypeSystem model)
    {
      Eco.UmlRt.Impl.UmlClass uc = new Eco.UmlRt.Impl.UmlClass(c.RuntimeName_AvoidDeriveInConversion, model);
      uc.Id = c.id;
      m_ClassHash[c] = uc;
      model.AddClass(uc);
      owningPackage.AddClass(uc);
      this.TransferTaggedValues(uc, c);

      foreach (Constraint con in c.Constraint)
      {
        string constrainedTargetName = "";
        if (con.ConstrainedTarget != null)
          constrainedTargetName = con.ConstrainedTarget.RuntimeName_AvoidDeriveInConversion;
        Eco.UmlRt.Impl.Constraint umlRtCon = new Eco.UmlRt.Impl.Constraint(con.Name, con.Body.Body, con.Description, con.ErrorLevel, false, con.IsDeleteConstraint, con.id, constrainedTargetName);
        uc.AddConstraint(umlRtCon, model);
      }
    }
    private void ConvertClassPass2(Class c, Eco.UmlRt.Impl.Package owningPackage, Eco.UmlRt.Impl.EcoTypeSystem model)
    {
      Eco.UmlRt.Impl.UmlClass uc = m_ClassHash[c] as Eco.UmlRt.Impl.UmlClass;

      List<Feature> features = new List<Feature>();
      features.AddRange(c.Feature);
      features.Sort(new FeatureComparer());

      foreach (Feature f in features)
        this.ConvertFeature(f, uc, model);

      List<AssociationEnd> navigableEnds = new List<AssociationEnd>();
      List<AssociationEnd> unnavigableEnds = new List<AssociationEnd>();

      foreach (AssociationEnd ae in c.AssociationEnd)
      {
        if (ae.OtherEnd != null)
        {
          if (ae.OtherEnd.IsNavigable)
            navigableEnds.Add(ae.OtherEnd);
          else
            unnavigableEnds.Add(ae.OtherEnd);
        }
      }

      navigableEnds.Sort(new AssocEndComparer());
      unnavigableEnds.Sort(new AssocEndComparer_ButThisSortsOnAssociationID_NotEndId());
      foreach (AssociationEnd ae in navigableEnds)
      {
        this.ConvertAssociationEnd(ae, model);
      }
      foreach (AssociationEnd ae in unnavigableEnds)
      {
        Eco.UmlRt.Impl.AssociationEndNormal aen = this.ConvertAssociationEnd(ae, model);
        aen.LoopbackIndex = -1;
      }

      if (c.EffectiveSuperClass != null)
        uc.SetSuperClass(m_ClassHash[c.EffectiveSuperClass] as Eco.UmlRt.Impl.UmlClass);

      uc.IsAbstract = c.IsAbstract;
    }

    private void ConvertPackagePass1(Package p, Eco.UmlRt.Impl.EcoTypeSystem model)
    {
      Eco.UmlRt.Impl.Package up = new Eco.UmlRt.Impl.Package(p.RuntimeName_AvoidDeriveInConversion, model);
      up.Id = p.id;
      m_PackageHash[p] = up;
      TransferTaggedValues(up, p);
      foreach (ModelElement m in p.OwnedElement)
      {
        if (m is Class)
          ConvertClassPass1(m as Class, up, model);
        if (m is Enumeration)
          ConvertEnum(m as Enumeration, up, model);
      }
    }
    private void ConvertPackagePass2Point6(Package p, Eco.UmlRt.Impl.EcoTypeSystem model)
    {
      if (p.DefaultSuperClass != null)
      {
        Eco.UmlRt.Impl.Package up = m_PackageHash[p] as Eco.UmlRt.Impl.Package;
        up.DefaultSuperClass = m_ClassHash[p.DefaultSuperClass] as Eco.UmlRt.Impl.UmlClass;
        if (up.DefaultSuperClass != null)
          if (up.DefaultSuperClass.TaggedValues.ValueForTagBoolean(Eco.UmlRt.EcoTaggedValues.IsSingleton.Tag, false))
          {
            throw new Exception("Having the DefaultSuperclass set to a Singleton " + up.DefaultSuperClass.Name + " will not work - please stop and think about that for a minute...");
          }
      }
    }
    private void ConvertPackagePass2(Package p, Eco.UmlRt.Impl.EcoTypeSystem model)
    {
      Eco.UmlRt.Impl.Package up = m_PackageHash[p] as Eco.UmlRt.Impl.Package;
      foreach (ModelElement m in p.OwnedElement)
      {
        if (m is Class)
          ConvertClassPass2(m as Class, up, model);
      }
    }
    private void ConvertPackagePass2Point5(Package p, Eco.UmlRt.Impl.EcoTypeSystem model)
    {
      Eco.UmlRt.Impl.Package up = m_PackageHash[p] as Eco.UmlRt.Impl.Package;
      foreach (ModelElement m in p.OwnedElement)
      {
        if (m is Association)
          ConvertAssociation(m as Association, up, model);
      }
    }
    private void ConvertPackagePass3(Package p, Eco.UmlRt.Impl.EcoTypeSystem model)
    {
      Eco.UmlRt.Impl.Package up = m_PackageHash[p] as Eco.UmlRt.Impl.Package;
      foreach (ModelElement me in p.OwnedElement)
      {
        if (me is Class)
        {
          Class cs = me as Class;
          Eco.UmlRt.Impl.UmlClass uc = m_ClassHash[cs] as Eco.UmlRt.Impl.UmlClass;

          if (cs.StateMachine.Count > 0)
          {
            string name = cs.StateMachine.Count == 1 ? cs.StateMachine[0].Name : cs.Name;
            var transports = new List<Eco.UmlRt.Impl.StateMachineTransport>();
            foreach (StateMachine sm in cs.StateMachine)
            {
              var stateMachineTransport = StateMachineToTransport.CreateTransport(sm);
              transports.Add(stateMachineTransport);
            }
            Eco.ReflectionReader.StateMachineReader.Read(name, transports, uc);
          }
        }
      }
    }

    public Eco.UmlRt.IEcoTypeSystem ConvertModel(
      EcoModelLayerSpace space,
      TypeDictionary typeDictionary,
      string pathForTempAssembly)
    {
      Eco.UmlRt.Impl.EcoTypeSystem model = null;
      try
      {
        m_PackageHash = new Hashtable();
        m_ClassHash = new Hashtable();
        model = new Eco.UmlRt.Impl.EcoTypeSystem("ECOModel");
        model.SetTaggedValue(EcoTaggedValues.InitializeNullableStringsToNull.Tag, true.ToString());
        m_TypeDictionary = typeDictionary;



        Package[] roots = space.AllPackages;
        foreach (Package mpack in roots)
          this.ConvertPackagePass1(mpack, model);

        foreach (Package mpack in roots)
          this.ConvertPackagePass2(mpack, model);

        foreach (Package mpack in roots)
          this.ConvertPackagePass2Point5(mpack, model);

        foreach (Package mpack in roots)
          this.ConvertPackagePass2Point6(mpack, model);

        foreach (Package mpack in roots)
        {
          model.AddPackage(m_PackageHash[mpack] as Eco.UmlRt.Impl.Package);
          model.AddToAllPackages(m_PackageHash[mpack] as Eco.UmlRt.Impl.Package);
        }

        model.Ecoify();

        foreach (Package mpack in roots)
          this.ConvertPackagePass3(mpack, model);

        m_PackageHash = null;
        m_ClassHash = null;
        this.SaveDynamicDll();

        model.PropagateStateMachines();
        Eco.UmlRt.Impl.StdTypeConverterInstaller.Install(model);
        return model;
      }
      catch (Exception e)
      {
        string modelErrors = "";
        if (model != null)
          modelErrors = System.Environment.NewLine + model.NonRunnableReason;
        throw new Exception(ModelLayerStringRes.FailedToConvertModel + System.Environment.NewLine + ModelLayerStringRes.ExceptionType + e.GetType().ToString() + System.Environment.NewLine + e.Message + modelErrors);
      }
    }
  }
  public abstract class StateMachineToTransport
  {
    protected StateMachineToTransport()
    {
    }
    #region Copy objects from serialize-dummy object
    private static Eco.UmlRt.Impl.VertexTransport CreateState(State state)
    {
      Eco.UmlRt.Impl.VertexTransport vertexTransport = new Eco.UmlRt.Impl.VertexTransport();
      vertexTransport.Name = state.Name;
      if (state is FinalState)
        vertexTransport.Kind = Eco.UmlRt.Impl.VertexKind.FinalState;
      else
        vertexTransport.Kind = Eco.UmlRt.Impl.VertexKind.RegularState;

      if (state.Entry != null)
        vertexTransport.Entry = state.Entry.Body;
      if (state.Exit != null)
        vertexTransport.Exit = state.Exit.Body;

      vertexTransport.Representation = state.GetTaggedValue(EcoTaggedValues.Representation.Tag);

      ArrayList realRegions = new ArrayList();
      foreach (Region r in state.Region)
        if (r.Vertex.Count > 0)
          realRegions.Add(r);

      vertexTransport.Regions = new Eco.UmlRt.Impl.RegionTransport[realRegions.Count];
      int i = realRegions.Count;
      while (i-- > 0)
        vertexTransport.Regions[i] = CreateRegion(realRegions[i] as Region);

      return vertexTransport;
    }

    private static Eco.UmlRt.Impl.VertexTransport CreateVertex(Vertex vertex)
    {
      if (vertex is State)
        return CreateState(vertex as State);

      Eco.UmlRt.Impl.VertexTransport vertexTransport = new Eco.UmlRt.Impl.VertexTransport();
      vertexTransport.Name = vertex.Name;
      vertexTransport.Kind = Eco.UmlRt.Impl.VertexKind.InitialState;

      return vertexTransport;
    }

    private static int NonEmptyRegionCount(State state)
    {
      int i = 0;
      foreach (Region r in state.Region)
        if (r.Vertex.Count > 0)
          i++;
      return i;
    }

    private static string FullStateMachineName(Region region)
    {
      if (region.State == null)
        if (region.StateMachine.Region.Count > 1)
          return region.Name;
        else
          return string.Empty;
      else
          if (NonEmptyRegionCount(region.State) > 1)
        return FullStateMachineName(region.State) + "." + region.Name;
      else
        return FullStateMachineName(region.State);
    }

    private static string FullStateMachineName(Vertex vertex)
    {
      string s = FullStateMachineName(vertex.Container);
      if (s.Length > 0)
        s = s + ".";
      return s + vertex.Name;
    }

    private static Eco.UmlRt.Impl.TransitionTransport CreateTransition(Transition transition)
    {
      Eco.UmlRt.Impl.TransitionTransport transitionTransport = new Eco.UmlRt.Impl.TransitionTransport();
      if (transition.Effect != null)
        transitionTransport.Effect = transition.Effect.Body;
      transitionTransport.Guard = transition.Guard.Body;
      if (transition.Trigger is MethodTrigger)
      {
        MethodTrigger mt = transition.Trigger as MethodTrigger;
        if (mt.Method != null)
          transitionTransport.Trigger = (transition.Trigger as MethodTrigger).Method.RuntimeName;
      }

      if (transition.Source == null)
        throw new ArgumentException(ModelLayerStringRes.TransitionHasNoSource(transition.id));
      if (transition.Target == null)
        throw new ArgumentException(ModelLayerStringRes.TransitionHasNoTarget(transition.id));

      transitionTransport.Source = FullStateMachineName(transition.Source);
      transitionTransport.Target = FullStateMachineName(transition.Target);
      if (!string.IsNullOrEmpty(transition.GuardConstraints))
        transitionTransport.GuardConstraints = transition.GuardConstraints;

      return transitionTransport;
    }

    private static Eco.UmlRt.Impl.RegionTransport InitRegion(string name, Region region, Eco.UmlRt.Impl.RegionTransport regionTransport)
    {
      regionTransport.Name = name;
      if (region.StateAttribute != null)
        regionTransport.StateAttribute = region.StateAttribute.RuntimeName;

      regionTransport.Vertexes = new Eco.UmlRt.Impl.VertexTransport[region.Vertex.Count];
      int j = region.Vertex.Count;
      while (j-- > 0)
        regionTransport.Vertexes[j] = CreateVertex(region.Vertex[j]);

      regionTransport.Transitions = new Eco.UmlRt.Impl.TransitionTransport[region.Transition.Count];
      int k = region.Transition.Count;
      while (k-- > 0)
        regionTransport.Transitions[k] = CreateTransition(region.Transition[k]);

      return regionTransport;
    }

    private static Eco.UmlRt.Impl.RegionTransport CreateRegion(Region region)
    {
      return InitRegion(region.Name, region, new Eco.UmlRt.Impl.RegionTransport());
    }

    public static Eco.UmlRt.Impl.StateMachineTransport CreateTransport(StateMachine stateMachine)
    {
      if (stateMachine == null)
        throw new ArgumentNullException("statemachine");

      if (stateMachine.Region.Count != 1)
      {
        string extrainfo = "";
        if (stateMachine.Owner != null)
          extrainfo = " " + stateMachine.Name + " " + stateMachine.Owner.Name;

        throw new ArgumentException(ModelLayerStringRes.sMustBeExactlyOneRegion, "statemachine" + extrainfo);
      }

      Eco.UmlRt.Impl.StateMachineTransport result = InitRegion(stateMachine.Name, stateMachine.Region[0], new Eco.UmlRt.Impl.StateMachineTransport()) as Eco.UmlRt.Impl.StateMachineTransport;

      return result;
    }
    #endregion
    public static string CreateTransportString(StateMachine statemachine)
    {
      System.Xml.Serialization.XmlSerializer xmls = new System.Xml.Serialization.XmlSerializer(typeof(Eco.UmlRt.Impl.StateMachineTransport));
      StringWriter sw = new StringWriter();
      XmlTextWriter xmltw = new XmlTextWriter(sw);
      xmls.Serialize(xmltw, CreateTransport(statemachine));
      return sw.ToString();
    }
  }
}
#endif
