using System;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;
using Eco.Handles;
using Eco.Services;
using Eco.UmlRt;
 namespace Eco.Handles {
   #region documentation
  /// <summary>
  /// Attribute which must be present on each assembly containing classes annoted with the
  /// <see cref="MaxLengthSupportProviderAttribute"/>.
  /// </summary>
  #endregion
  [AttributeUsage(AttributeTargets.Assembly)]
  public sealed class MaxLengthSupportLibraryAttribute : Attribute {
    #region documentation
    /// <summary>
    /// The single constructor is empty.
    /// </summary>
    #endregion
    public MaxLengthSupportLibraryAttribute() {}
  }

  #region documentation
  /// <summary>
  /// Attribute annoting a class implementing <see cref="IMaxLengthSupportProvider"/>,
  /// specifying which class (or classes) the provider is meant to handle, determining its maximum length.
  /// </summary>
  #endregion
  [AttributeUsage(AttributeTargets.Class)]
  public sealed class MaxLengthSupportProviderAttribute : Attribute {
    #region documentation
    /// <summary>
    /// The supported type.
    /// </summary>
    #endregion
    public readonly Type type;

    #region documentation
    /// <summary>
    /// The single constructor specifies the class or classes to
    /// be handled by the annoted <see cref="IMaxLengthSupportProvider"/>.
    /// <param name="type"><see cref="Type"/>.</param>
    /// <exception cref="ArgumentNullException">If <paramref name="type"/> is <c>null</c>.</exception>
    /// </summary>
    #endregion
    public MaxLengthSupportProviderAttribute(Type type) {
      // A null type would register a provider under a null dictionary key and fail later, so it is
      // rejected here.
      if (type == null)
        throw new ArgumentNullException("type");
      this.type = type;
    }
  }

  #region documentation
  /// <summary>
  /// Class providing support functions to the
  /// maximum data length mechanism.
  /// </summary>
  #endregion
  public sealed class MaxLengthSupportFunctions {
    /// <summary>
    /// Private constructor: the class holds only static members and is never instantiated.
    /// </summary>
    private MaxLengthSupportFunctions() {}

    #region documentation
    /// <summary>
    /// Returns the maximum data length for the property denoted by the
    /// expression, using the static info in the handle.
    /// </summary>
    /// <param name="expression">An expression, typically a variable or a
    /// read-write property, which can also be iterated over. Cannot be <c>null</c>.</param>
    /// <param name="handle">Coupling back to the involved handle(s), typically the one
    /// currently being rendered.
    /// </param>
    /// <param name="def">If the maximum length for the property cannot be retrieved, the default value <paramref name="def"/> is returned.</param>
    /// <returns>The maximum length or <paramref name="def"/> if
    /// the maximum length could not be retrieved. <see cref="StaticContext.OclTypeService"/>
    /// and <see cref="StaticContext.VariableList"/> must be properly set for the handle.</returns>
    /// <exception cref="ArgumentNullException">If <paramref name="handle"/> is <c>null</c>.</exception>
    #endregion
    public static int GetMaxLength(string expression, IElementHandle handle, int def) {
      if (handle == null)
        throw new ArgumentNullException("handle");
      IOclTypeService oclTypeService = handle.OclTypeService;
      if (oclTypeService == null)
        return def;
      IClassifier umlType = handle.StaticUmlType;
      // For a collection-typed handle the expression is resolved against the element type, since
      // each row is one element.
      if (umlType is ICollectionType)
        umlType = (umlType as ICollectionType).ElementType;
      IStructuralFeature feature = oclTypeService.ExpressionModelInfo(expression, umlType, false, handle.VariableList);
      if (feature is IAttribute) {
        int res = (feature as IAttribute).Length;
        // A length of zero or less means no limit is set in the model, so the default is returned
        // instead.
        if (res > 0)
          return res;
      }
      return def;
    }

    #region documentation
    /// <summary>
    /// Returns the maximum data length for the property described by the
    /// <see cref="RenderedTuplePropertyDescriptor"/> and the static context in the handle.
    /// </summary>
    /// <param name="prop"><see cref="RenderedTuplePropertyDescriptor"/>. Can be <c>null</c>.</param>
    /// <param name="handle">Coupling back to the involved handle(s), typically the one
    /// currently being rendered. Cannot be <c>null</c>.</param>
    /// <param name="def">If the property descriptor or the maximum length could not be retrieved,
    /// the default value <paramref name="def"/> is returned.</param>
    /// <returns>Maximum length or <paramref name="def"/> if
    /// the maximum length could not be retrieved. <see cref="StaticContext.OclTypeService"/>
    /// and <see cref="StaticContext.VariableList"/> must be properly set for the handle.</returns>
    #endregion
    public static int GetMaxLength(RenderedTuplePropertyDescriptor prop, IElementHandle handle, int def) {
      System.Diagnostics.Debug.Assert(handle != null, "handle");
      // Event-derived columns have no expression to resolve to a model attribute, so they get the
      // default.
      if (prop != null && !prop.IsEventDerived)
        return GetMaxLength(prop.Expression, handle, def);
      return def;
    }

    #region documentation
    /// <summary>
    /// Registers a <see cref="IMaxLengthSupportProvider"/> for a given supported class.
    /// </summary>
    /// <param name="maxLengthSupportProvider"><see cref="IMaxLengthSupportProvider"/>. Cannot be <c>null</c>.</param>
    /// <param name="supportedType"><see cref="Type"/>. Cannot be <c>null</c>.></param>
    #endregion
    public static void RegisterMaxLengthSupportProvider(IMaxLengthSupportProvider maxLengthSupportProvider, Type supportedType) {
      // Indexer assignment replaces any earlier provider for the same type; the last registration
      // wins.
      MaxLengthDictionary[supportedType] = maxLengthSupportProvider;
    }

    #region documentation
    /// <summary>
    /// Mapping between a supported type and its <see cref="IMaxLengthSupportProvider"/> implementation.
    /// </summary>
    /// <remarks>Initially empty but populated on demand.
    /// </remarks>
    #endregion
    private static Dictionary<Type, IMaxLengthSupportProvider> MaxLengthDictionary = new Dictionary<Type,IMaxLengthSupportProvider>();
    #region documentation
    /// <summary>
    /// Indicates whether the mapping is initialized or not.
    /// </summary>
    #endregion
    private static bool dictionaryInitialized = false;

    #region documentation
    /// <summary>
    /// If the dictionary is not initialized, scans all currently accessible
    /// assemblies for assemblies annoted with <see cref="MaxLengthSupportLibraryAttribute"/>
    /// and registers all such occurrences.
    /// </summary>
    #endregion
    private static void EnsureDictionaryInitialized() {
      // The scan runs once per process; assemblies loaded afterwards are not scanned unless
      // registered explicitly through RegisterMaxLengthSupportLibrary.
      if (dictionaryInitialized)
        return;
      Assembly[] assemblies = System.AppDomain.CurrentDomain.GetAssemblies();
      for (int i = 0; i < assemblies.Length; i++) {
        Assembly assembly = assemblies[i];
        // Dynamic assemblies are skipped before reading attributes.
        if (!assembly.IsDynamic) {
          // Any assembly that fails while reading attributes or registering is skipped so one bad
          // assembly does not stop the scan.
          try {
            if (assembly.GetCustomAttributes(typeof(MaxLengthSupportLibraryAttribute), true).Length != 0) {
              RegisterMaxLengthSupportLibrary(assembly);
            }
          }catch {
            //Don't bother?
          }
        }
      }
      // Set only after the whole loop, so an exception escaping the loop would leave the scan to
      // run again on the next call.
      dictionaryInitialized = true;
    }

    #region documentation
    /// <summary>
    /// Scans all types of the specified assembly for occurrences of types annoted with <see cref="MaxLengthSupportProviderAttribute"/>
    /// and registers all such occurrences.
    /// </summary>
    /// <param name="assembly"><see cref="Assembly"/>.</param>
    #endregion
    public static void RegisterMaxLengthSupportLibrary(Assembly assembly) {
      foreach (Type type in assembly.GetTypes()) {
        object[] attributes = type.GetCustomAttributes(typeof(MaxLengthSupportProviderAttribute), false);
        if (attributes.Length != 0) {
          // Providers must have a public parameterless constructor; one instance is shared by
          // every type listed in its attributes.
          ConstructorInfo constructor = type.GetConstructor(new Type[0]);
          System.Diagnostics.Debug.Assert(constructor != null, "No parameterless constructor found for " + type.Name);
          IMaxLengthSupportProvider provider = (IMaxLengthSupportProvider)constructor.Invoke(new object[0]);
          foreach (MaxLengthSupportProviderAttribute attribute in attributes) {
            RegisterMaxLengthSupportProvider(provider, attribute.type);
          }
        }
      }
    }

    #region documentation
    /// <summary>
    /// Initializes the dictionary of <see cref="IMaxLengthSupportProvider"/>s if necessary and then
    /// checks the objects in the specified <paramref name="objects"/> list, using all found <see cref="IMaxLengthSupportProvider"/>s.
    /// </summary>
    /// <param name="objects"><see cref="IEnumerable"/> with objects.</param>
    #endregion
    public static void UpdateMaxLengths(IEnumerable objects) {
      if (objects != null) {
        EnsureDictionaryInitialized();
        foreach (object obj in objects) {
          // Lookup is by exact runtime type; a provider registered for a base class does not match
          // subclasses.
          if (MaxLengthDictionary.ContainsKey(obj.GetType())) {
            IMaxLengthSupportProvider provider = MaxLengthDictionary[obj.GetType()];
            provider.SetMaxLength(obj);
          }
          // Recurse into each object's own Controls so nested containers are handled at any depth.
          UpdateMaxLengths(obj);
        }
      }
    }

    #region documentation
    /// <summary>
    /// If the specified object <paramref name="obj"/> has a property called <c>"Controls"</c>,
    /// calls <see cref="UpdateMaxLengths(IEnumerable)"/> with the value of the property, which
    /// is assumed to be some sort of an <see cref="IEnumerable"/>, as argument.
    /// </summary>
    /// <param name="obj">The object <see cref="System.Object"/>.</param>
    /// <exception cref="ArgumentNullException">If <paramref name="obj"/> is <c>null</c>.</exception>
    #endregion
    public static void UpdateMaxLengths(object obj) {
      // UpdateMaxLengths(IEnumerable) calls this for every item, so a null item in a collection
      // throws here.
      if (obj == null)
        throw new ArgumentNullException("obj");
      PropertyInfo[] props;
      try {
        props = obj.GetType().GetProperties();
      } catch {
        props = null;
      }
      if (props != null) {
        foreach (PropertyInfo property in props) {
          // Matched by name through reflection rather than a control base type, so any object
          // exposing an enumerable Controls property is walked.
          if (property.Name == "Controls") {
            IEnumerable controls = property.GetValue(obj, new object[0]) as IEnumerable;
            if (controls != null)
              UpdateMaxLengths(controls);
          }
        }
      }
    }
  }
}
