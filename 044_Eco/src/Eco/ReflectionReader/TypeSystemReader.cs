/*
 * Turns .NET types marked with Uml* attributes into an EcoTypeSystem in fixed passes. Each public
 * entry point gathers package types or loose classes and hands them to Read, which makes a private
 * reader whose dictionaries map each Type to the model element built for it, so a type becomes an
 * element only once. ReadAll first collects classes from packages, the loose list and their
 * modelled base types. It then links superclasses and reads properties and methods, and pairs ends
 * into associations only once every end is known. Ecoify, state machines and type converters come
 * last.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using Eco.UmlCodeAttributes;
using Eco.UmlRt;
using Eco.UmlRt.Impl;

namespace Eco.ReflectionReader
{
	/// <summary>
	/// Builds an EcoTypeSystem from .NET types that carry the Uml* attributes: package classes
	/// ([UmlElement("Package")], listing their classes with [UmlMetaAttribute("ownedElement", typeof(C))]
	/// and holding the associations as nested [UmlElement("Association")] classes), model classes and
	/// their attribute and association end properties. The result is ecoified.
	/// State machines in [StateMachine] attributes are installed by StateMachineReader.
	/// </summary>
	public sealed class TypeSystemReader
	{
		private const string KindPackage = "Package";
		private const string KindAssociation = "Association";
		private const string MetaOwnedElement = "ownedElement";
		private const string MetaAssociation = "association";
		private const string MetaMultiplicity = "multiplicity";
		private const string MetaAggregation = "aggregation";
		private const string MetaInitialValue = "initialValue";
		private const string MetaConstraint = "constraint";
		/// <summary>
		/// DeclaredOnly makes each GetProperties, GetFields and GetMethods call return only the
		/// members of that one type; inherited members are read through the base class's own
		/// UmlClass, and ReadFromEcoSpaceType walks BaseType itself to see the fields of each
		/// level.
		/// </summary>
		private const BindingFlags MemberFlags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		private readonly EcoTypeSystem m_Model;
		/// <summary>
		/// One entry per class Type, so a class listed by two packages or reached as a base type is
		/// built once; EnsureClass is the only writer.
		/// </summary>
		private readonly Dictionary<Type, ClassData> m_Classes = new Dictionary<Type, ClassData>();
		/// <summary>
		/// The order in which classes were found; the passes in ReadAll walk this list rather than
		/// the dictionary, so each pass sees classes in the same order.
		/// </summary>
		private readonly List<Type> m_ClassOrder = new List<Type>();
		private readonly Dictionary<Type, Package> m_Packages = new Dictionary<Type, Package>();
		private readonly Dictionary<Type, UmlAssociation> m_Associations = new Dictionary<Type, UmlAssociation>();
		/// <summary>
		/// Ends waiting to be paired, each carrying its association's FullName; filled by
		/// ReadAssociationEnd and consumed by ConnectAssociations after all members are read.
		/// </summary>
		private readonly List<AssociationLink> m_AssociationLinks = new List<AssociationLink>();
		/// <summary>
		/// Classes that named an association type in their own meta attributes; resolved by
		/// FullName in ConnectAssociations and consulted in ReadMembers to spot link classes.
		/// </summary>
		private readonly List<AssociationClassLink> m_AssociationClassLinks = new List<AssociationClassLink>();
		/// <summary>
		/// The type each end points at, kept so ConnectAssociations can give an association with
		/// one coded end a hidden end owned by that class.
		/// </summary>
		private readonly Dictionary<AssociationEndNormal, Type> m_EndTargets = new Dictionary<AssociationEndNormal, Type>();

		private TypeSystemReader(string name)
		{
			m_Model = new EcoTypeSystem(name);
		}

		/// <summary>
		/// Reads the packages named by the [EcoSpacePackage] attributes of an EcoSpace class (its own and
		/// inherited ones) and by its IncludeEcoPackage_ fields.
		/// </summary>
		public static EcoTypeSystem ReadFromEcoSpaceType(Type ecoSpaceType)
		{
			if (ecoSpaceType == null)
				throw new ArgumentNullException("ecoSpaceType");
			// A list checked with Contains keeps first-seen order and drops a package named both
			// by an attribute and by a field, or inherited twice.
			List<Type> packages = new List<Type>();
			foreach (EcoSpacePackageAttribute a in ecoSpaceType.GetCustomAttributes(typeof(EcoSpacePackageAttribute), true))
				if (a.Package != null && !packages.Contains(a.Package))
					packages.Add(a.Package);
			// Generated EcoSpaces name their packages by fields "IncludeEcoPackage_<namespace>_<package>".
			for (Type t = ecoSpaceType; t != null; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(MemberFlags))
					if (f.Name.StartsWith("IncludeEcoPackage_", StringComparison.Ordinal) && !packages.Contains(f.FieldType))
						packages.Add(f.FieldType);
			return Read(ecoSpaceType.Name, packages, new Type[0]);
		}

		/// <summary>
		/// Reads the given package classes and the classes they own.
		/// </summary>
		public static EcoTypeSystem ReadFromPackages(string name, IEnumerable<Type> packageTypes)
		{
			return Read(name, packageTypes, new Type[0]);
		}

		/// <summary>
		/// Reads model classes given directly, without package classes; they are put in one package
		/// named <paramref name="name"/>. Their associations are the classes named by the
		/// [UmlMetaAttribute("association", ...)] attributes of their ends.
		/// </summary>
		public static EcoTypeSystem ReadFromClasses(string name, IEnumerable<Type> classTypes)
		{
			return Read(name, new Type[0], classTypes);
		}

		private static EcoTypeSystem Read(string name, IEnumerable<Type> packageTypes, IEnumerable<Type> looseClasses)
		{
			if (name == null)
				throw new ArgumentNullException("name");
			// Each call gets a fresh reader, so the maps never carry state from one type system to
			// another.
			TypeSystemReader reader = new TypeSystemReader(name);
			reader.ReadAll(packageTypes, looseClasses);
			return reader.m_Model;
		}

		private void ReadAll(IEnumerable<Type> packageTypes, IEnumerable<Type> looseClasses)
		{
			foreach (Type packageType in packageTypes)
				ReadPackage(packageType);

			// Copied into a list so the sequence is enumerated once and its count is known first;
			// with no loose classes no extra package is added.
			List<Type> loose = new List<Type>(looseClasses);
			if (loose.Count > 0)
			{
				Package package = new Package(m_Model.Name, m_Model);
				m_Model.AddPackage(package);
				m_Model.AddToAllPackages(package);
				foreach (Type t in loose)
					EnsureClass(t, package, true);
			}

			// Superclasses that carry [UmlElement] belong to the model even when no package lists them.
			for (int i = 0; i < m_ClassOrder.Count; i++)
			{
				// m_ClassOrder.Count is read on each pass, so a base class added here is itself
				// visited and its own base in turn; for loose C : B : A, B is appended, then A
				// when B is reached. A base already known is only returned.
				Type baseType = m_ClassOrder[i].BaseType;
				if (baseType != null && IsModelClass(baseType))
					EnsureClass(baseType, null, false);
			}

			foreach (Type t in m_ClassOrder)
			{
				ClassData data = m_Classes[t];
				// Superclasses are linked only after every class exists, since a base may be found
				// after its subclass; a base outside the model leaves the class without a
				// superclass.
				if (t.BaseType != null && m_Classes.ContainsKey(t.BaseType))
					data.UmlClass.SetSuperClass(m_Classes[t.BaseType].UmlClass);
			}

			// Members are read after all classes exist, because ReadMembers asks
			// m_AssociationClassLinks whether a class is a link class and ClassifierFor resolves
			// parameter types through m_Classes.
			foreach (Type t in m_ClassOrder)
				ReadMembers(t, m_Classes[t].UmlClass);

			// Pairing waits until every class's ends are read, since the two ends of an
			// association sit on different properties, often of different classes.
			ConnectAssociations();

			m_Model.Ecoify();
			// State machines are read after Ecoify; StateMachineReader looks up state attributes
			// and trigger methods by name in AllStructuralFeatures and AllMethods. Classes without
			// transports are skipped.
			foreach (Type t in m_ClassOrder)
				if (m_Classes[t].StateMachineTransports.Count > 0)
					StateMachineReader.Read(t.Name, m_Classes[t].StateMachineTransports, m_Classes[t].UmlClass);
			m_Model.PropagateStateMachines();
			StdTypeConverterInstaller.Install(m_Model);
		}

		private static bool IsModelClass(Type t)
		{
			UmlElementAttribute element = GetElement(t);
			// A [UmlElement] of any kind other than package or association marks a model class; a
			// type with none is not one, which ends the base class walk at plain .NET types.
			return element != null && element.Kind != KindPackage && !IsAssociationElement(element);
		}

		private static bool IsAssociationElement(UmlElementAttribute element)
		{
			return element.Kind == KindAssociation || element.IsAssociation;
		}

		private static UmlElementAttribute GetElement(MemberInfo member)
		{
			// inherit is false, so a subclass without its own [UmlElement] is not taken for a
			// model element because its base has one.
			object[] attributes = member.GetCustomAttributes(typeof(UmlElementAttribute), false);
			return attributes.Length == 0 ? null : (UmlElementAttribute)attributes[0];
		}

		private static string PackageName(Type packageType)
		{
			const string suffix = "Package";
			string name = packageType.Name;
			// A trailing Package is cut only when something is left: OrderPackage gives Order, but
			// a type named just Package keeps its name.
			if (name.Length > suffix.Length && name.EndsWith(suffix, StringComparison.Ordinal))
				return name.Substring(0, name.Length - suffix.Length);
			return name;
		}

		private void ReadPackage(Type packageType)
		{
			// A package type given twice is read once.
			if (m_Packages.ContainsKey(packageType))
				return;
			CustomAttributeCracker cracker = new CustomAttributeCracker(packageType);
			// A type without [UmlElement("Package")] is reported on the model and skipped, and its
			// owned classes are not read.
			if (cracker.UmlElement == null || cracker.UmlElement.Kind != KindPackage)
			{
				m_Model.InitializationError(false, string.Format(CultureInfo.InvariantCulture, "{0} is not a package class: it lacks [UmlElement(\"Package\")]", packageType.FullName));
				return;
			}
			Package package = new Package(PackageName(packageType), m_Model);
			package.Id = cracker.UmlElement.Id;
			TransferTaggedValues(package, cracker);
			m_Packages.Add(packageType, package);
			m_Model.AddPackage(package);
			m_Model.AddToAllPackages(package);

			// Only ownedElement entries that are model classes become classes here; association
			// types are reached later through the ends that name them.
			foreach (UmlMetaAttributeAttribute meta in cracker.MetaAttributes)
			{
				Type owned = meta.Key == MetaOwnedElement ? meta.Value as Type : null;
				if (owned != null && IsModelClass(owned))
					EnsureClass(owned, package, true);
			}
		}

		private ClassData EnsureClass(Type t, Package package, bool foundInPackage)
		{
			ClassData data;
			// Found again: a class first reached as a base with no package joins the first package
			// that lists it; a second package listing it does not add it again.
			if (m_Classes.TryGetValue(t, out data))
			{
				if (package != null && !data.FoundInPackage)
				{
					package.AddClass(data.UmlClass);
					data.FoundInPackage = true;
				}
				return data;
			}
			CustomAttributeCracker cracker = new CustomAttributeCracker(t);
			UmlClass umlClass = new UmlClass(t.Name, m_Model);
			umlClass.ObjectType = t;
			umlClass.IsAbstract = t.IsAbstract;
			if (cracker.UmlElement != null)
				umlClass.Id = cracker.UmlElement.Id;
			TransferTaggedValues(umlClass, cracker);
			// The class's meta attributes are read here, before any member, so link class entries
			// exist by the time ReadMembers checks them.
			foreach (UmlMetaAttributeAttribute meta in cracker.MetaAttributes)
				if (meta.Key == MetaConstraint && meta.Value is string)
					AddConstraint(umlClass, (string)meta.Value);
				else if (meta.Key == MetaAssociation && meta.Value is Type)
					// [UmlMetaAttribute("association", typeof(A))] on a class: it is A's association class.
					m_AssociationClassLinks.Add(new AssociationClassLink(((Type)meta.Value).FullName, umlClass));

			data = new ClassData(umlClass, cracker.StateMachines);
			// A base class reached from ReadAll passes null and false, so a later package listing
			// can still claim it.
			data.FoundInPackage = package != null && foundInPackage;
			m_Classes.Add(t, data);
			m_ClassOrder.Add(t);
			m_Model.AddClass(umlClass);
			if (package != null)
				package.AddClass(umlClass);
			return data;
		}

		/// <summary>
		/// A constraint is written "name=body@errorLevel@description@isDeleteConstraint@id@".
		/// </summary>
		private void AddConstraint(UmlClass umlClass, string text)
		{
			// Example: Positive=self.x > 0@Error@must be positive@False@c1@ splits after the first
			// = into six parts; the last five are fixed fields, and parts[n-1] is the empty text
			// after the final @.
			int eq = text.IndexOf('=');
			string[] parts = (eq < 0 ? "" : text.Substring(eq + 1)).Split('@');
			if (eq < 0 || parts.Length < 6)
			{
				umlClass.InitializationError(true, string.Format(CultureInfo.InvariantCulture, "Constraint of {0} not understood: {1}", umlClass.Name, text));
				return;
			}
			int n = parts.Length;
			// All parts before the last five are joined back with @, so a body that itself
			// contains @ survives: seven parts give a body made of parts 0 and 1.
			string body = string.Join("@", parts, 0, n - 5);
			ErrorLevel errorLevel;
			// An unknown or empty level falls back to Error; an unparseable delete flag leaves
			// isDelete false.
			if (!Enum.TryParse(parts[n - 5], true, out errorLevel))
				errorLevel = ErrorLevel.Error;
			bool isDelete;
			bool.TryParse(parts[n - 3], out isDelete);
			Constraint constraint = new Constraint(text.Substring(0, eq), body, parts[n - 4], errorLevel, false, isDelete, parts[n - 2], "");
			umlClass.AddConstraint(constraint, m_Model);
		}

		private static void TransferTaggedValues(UmlRtElement element, CustomAttributeCracker cracker)
		{
			foreach (UmlTaggedValueAttribute tv in cracker.TaggedValues)
				element.TaggedValueImpl.SetValue(tv.Key, tv.Value != null ? tv.Value.Trim() : tv.Value);
		}

		private static VisibilityKind VisibilityOf(MethodBase accessor)
		{
			// A property without a getter counts as public; protected internal maps to Protected
			// and private protected to Package.
			if (accessor == null || accessor.IsPublic)
				return VisibilityKind.Public;
			if (accessor.IsFamily || accessor.IsFamilyOrAssembly)
				return VisibilityKind.Protected;
			if (accessor.IsAssembly || accessor.IsFamilyAndAssembly)
				return VisibilityKind.Package;
			return VisibilityKind.Private;
		}

		private sealed class MemberEntry
		{
			public PropertyInfo Property;
			public CustomAttributeCracker Cracker;
			/// <summary>
			/// Position in the order GetProperties returned the kept properties; it breaks ties in
			/// the sort, which List.Sort alone would not keep stable.
			/// </summary>
			public int Order;
		}

		private void ReadMembers(Type t, UmlClass umlClass)
		{
			List<MemberEntry> entries = new List<MemberEntry>();
			foreach (PropertyInfo property in t.GetProperties(MemberFlags))
			{
				CustomAttributeCracker cracker = new CustomAttributeCracker(property);
				if (cracker.UmlElement != null)
					entries.Add(new MemberEntry { Property = property, Cracker = cracker, Order = entries.Count });
			}
			// Members are added in the order of their loopback indexes, which the generated code gives
			// as positions in AllStructuralFeatures; members without one follow in declaration order.
			entries.Sort(delegate(MemberEntry a, MemberEntry b)
			{
				// Example: indexes 2, -1 and 0 sort to 0, 2 and then the -1 entry, since a
				// negative index is treated as int.MaxValue.
				int ia = a.Cracker.UmlElement.Index < 0 ? int.MaxValue : a.Cracker.UmlElement.Index;
				int ib = b.Cracker.UmlElement.Index < 0 ? int.MaxValue : b.Cracker.UmlElement.Index;
				return ia != ib ? ia.CompareTo(ib) : a.Order.CompareTo(b.Order);
			});

			// Every link class is known here because EnsureClass recorded each class's association
			// meta attribute before any ReadMembers ran.
			bool isLinkClass = m_AssociationClassLinks.Exists(l => l.Class_ == umlClass);
			foreach (MemberEntry entry in entries)
			{
				if (IsAssociationEnd(entry.Cracker))
				{
					// A link class's ends to the two participants name no association: Ecoify makes them.
					if (!isLinkClass || HasAssociation(entry.Cracker))
						ReadAssociationEnd(umlClass, entry.Property, entry.Cracker);
				}
				else
					ReadAttribute(umlClass, entry.Property, entry.Cracker);
			}

			foreach (MethodInfo method in t.GetMethods(MemberFlags))
			{
				CustomAttributeCracker cracker = new CustomAttributeCracker(method);
				// IsSpecialName leaves out accessors and operator methods even when they carry
				// [UmlElement].
				if (cracker.UmlElement != null && !method.IsSpecialName)
					ReadMethod(umlClass, method, cracker);
			}
		}

		private static bool IsAssociationEnd(CustomAttributeCracker cracker)
		{
			// An end is recognized by its kind or by an association meta attribute, so a property
			// of another kind that names an association is still an end.
			return cracker.UmlElement.Kind == UmlConstants.AssociationEnd || HasAssociation(cracker);
		}

		private static bool HasAssociation(CustomAttributeCracker cracker)
		{
			foreach (UmlMetaAttributeAttribute meta in cracker.MetaAttributes)
				if (meta.Key == MetaAssociation)
					return true;
			return false;
		}

		private void ReadAttribute(UmlClass umlClass, PropertyInfo property, CustomAttributeCracker cracker)
		{
			// A property not taken as an end gets a simple type from its .NET type through
			// GetEnsuredSimpleType.
			IClassifier type = m_Model.GetEnsuredSimpleType(property.PropertyType);
			UmlAttribute attribute = new UmlAttribute(umlClass, property.Name, type);
			attribute.Id = cracker.UmlElement.Id;
			attribute.LoopbackIndex = cracker.UmlElement.Index;
			attribute.PropertyInfo = property;
			attribute.Visibility = VisibilityOf(property.GetGetMethod(true));
			// Either accessor decides whether the attribute is static, since a property may have
			// only a setter.
			if ((property.GetGetMethod(true) ?? property.GetSetMethod(true)).IsStatic)
				attribute.OwnerScope = ScopeKind.Classifier;
			foreach (UmlMetaAttributeAttribute meta in cracker.MetaAttributes)
				if (meta.Key == MetaInitialValue && meta.Value != null)
					attribute.InitialValue = new OclExpression(Convert.ToString(meta.Value, CultureInfo.InvariantCulture));
			TransferTaggedValues(attribute, cracker);
		}

		/// <summary>
		/// The class a multi-valued end property holds: the element type of IEcoList&lt;T&gt;,
		/// IList&lt;T&gt;, ICollection&lt;T&gt; or IEnumerable&lt;T&gt;, or of an array.
		/// </summary>
		private static Type ElementTypeOf(Type propertyType, out bool isCollection)
		{
			isCollection = false;
			// An array is a collection of its element type.
			if (propertyType.IsArray)
			{
				isCollection = true;
				return propertyType.GetElementType();
			}
			// string is excluded because it implements IEnumerable<char> and would otherwise be
			// read as a collection of char.
			if (propertyType == typeof(string))
				return propertyType;
			Type candidate = null;
			List<Type> types = new List<Type>(propertyType.GetInterfaces());
			// The property type itself is tried first, because GetInterfaces on an interface type
			// such as IList<T> does not list that type; the first matching generic gives T.
			types.Insert(0, propertyType);
			foreach (Type i in types)
			{
				if (i.IsGenericType && i.GetGenericArguments().Length == 1)
				{
					Type def = i.GetGenericTypeDefinition();
					if (def == typeof(IEnumerable<>) || def == typeof(IList<>) || def == typeof(ICollection<>) || def.Name == "IEcoList`1")
					{
						isCollection = true;
						candidate = i.GetGenericArguments()[0];
						break;
					}
				}
			}
			// A non-collection type is its own target: a single-valued end of type Order targets
			// Order.
			return candidate ?? propertyType;
		}

		private void ReadAssociationEnd(UmlClass umlClass, PropertyInfo property, CustomAttributeCracker cracker)
		{
			Type associationType = null;
			int endIndex = -1;
			string multiplicity = null;
			AggregationKind aggregation = AggregationKind.None;
			foreach (UmlMetaAttributeAttribute meta in cracker.MetaAttributes)
			{
				if (meta.Key == MetaAssociation)
				{
					associationType = meta.Value as Type;
					// meta.Index says which of the two association ends this one is; it stays -1
					// when no association is named.
					endIndex = meta.Index;
				}
				else if (meta.Key == MetaMultiplicity && meta.Value != null)
					multiplicity = meta.Value.ToString();
				else if (meta.Key == MetaAggregation && meta.Value != null)
				{
					// The aggregation may come as the enum or as text; text is parsed
					// case-insensitively, and unknown text is reported and leaves aggregation at
					// default(AggregationKind).
					if (meta.Value is AggregationKind)
						aggregation = (AggregationKind)meta.Value;
					else if (!Enum.TryParse(meta.Value.ToString(), true, out aggregation))
						umlClass.InitializationError(true, string.Format(CultureInfo.InvariantCulture, "{0}.{1}: unknown aggregation {2}", umlClass.Name, property.Name, meta.Value));
				}
			}

			bool isCollection;
			Type target = ElementTypeOf(property.PropertyType, out isCollection);

			AssociationEndNormal end = new AssociationEndNormal(umlClass, property.Name);
			end.Id = cracker.UmlElement.Id;
			end.LoopbackIndex = cracker.UmlElement.Index;
			end.PropertyInfo = property;
			end.IsNavigable = true;
			end.Visibility = VisibilityOf(property.GetGetMethod(true));
			end.OwnerScope = ScopeKind.ObjectScope;
			end.Aggregation = aggregation;
			// Without a multiplicity meta attribute a collection end gets 0..* and a single end
			// 0..1.
			end.Multiplicity = MultiplicityImpl.GetMultiplicity(multiplicity ?? (isCollection ? "0..*" : "0..1"));
			TransferTaggedValues(end, cracker);
			if (EcoTaggedValues.Ordered.GetValue(end.TaggedValues, false))
				end.Ordering = OrderingKind.Ordered;
			// The target is recorded before the association check, so it is kept even for an end
			// that names no association.
			m_EndTargets[end] = target;

			if (associationType == null)
			{
				umlClass.InitializationError(false, string.Format(CultureInfo.InvariantCulture, "{0}.{1}: association end without [UmlMetaAttribute(\"association\", typeof(...))]", umlClass.Name, property.Name));
				return;
			}
			// Links carry the association's FullName; ConnectAssociations groups them by it.
			m_AssociationLinks.Add(new AssociationLink(associationType.FullName, end, endIndex));
			EnsureAssociation(associationType);
		}

		private UmlAssociation EnsureAssociation(Type associationType)
		{
			UmlAssociation association;
			// Each association type is built once, by whichever end reaches it first.
			if (m_Associations.TryGetValue(associationType, out association))
				return association;
			CustomAttributeCracker cracker = new CustomAttributeCracker(associationType);
			association = new UmlAssociation(associationType.Name, m_Model);
			if (cracker.UmlElement != null)
				association.Id = cracker.UmlElement.Id;
			TransferTaggedValues(association, cracker);
			m_Associations.Add(associationType, association);

			// An association declared inside a package class belongs to that package; a modelled class
			// named as the association is its association class.
			Package package;
			if (associationType.DeclaringType != null && m_Packages.TryGetValue(associationType.DeclaringType, out package))
				package.AddAssociation(association);
			ClassData linkClass;
			// Only a class already in m_Classes is found here; a link class that names its
			// association through its own meta attribute is attached in ConnectAssociations
			// instead.
			if (m_Classes.TryGetValue(associationType, out linkClass))
			{
				association.AssociationClass = linkClass.UmlClass;
				linkClass.UmlClass.AssociationInfo = association;
			}
			return association;
		}

		/// <summary>
		/// Sets the ends of every association. An association with one end in code gets its other,
		/// non-navigable end made here, owned by the class the known end points to.
		/// </summary>
		private void ConnectAssociations()
		{
			foreach (AssociationClassLink link in m_AssociationClassLinks)
			{
				UmlAssociation association = null;
				// Association types are matched by FullName against every built association; a
				// link class whose association no end names is reported and left unlinked.
				foreach (KeyValuePair<Type, UmlAssociation> pair in m_Associations)
					if (pair.Key.FullName == link.Association)
						association = pair.Value;
				if (association == null)
					link.Class_.InitializationError(false, string.Format(CultureInfo.InvariantCulture, "{0}: link class of {1}, which no association end names", link.Class_.Name, link.Association));
				else
				{
					association.AssociationClass = link.Class_;
					link.Class_.AssociationInfo = association;
				}
			}
			Dictionary<string, List<AssociationLink>> byAssociation = new Dictionary<string, List<AssociationLink>>();
			foreach (AssociationLink link in m_AssociationLinks)
			{
				List<AssociationLink> links;
				if (!byAssociation.TryGetValue(link.Association, out links))
					byAssociation.Add(link.Association, links = new List<AssociationLink>());
				links.Add(link);
			}

			foreach (KeyValuePair<Type, UmlAssociation> pair in m_Associations)
			{
				UmlAssociation association = pair.Value;
				// Each key in m_Associations was added by EnsureAssociation right after a link for
				// it, so the group exists and holds at least one link.
				List<AssociationLink> links = byAssociation[pair.Key.FullName];
				if (links.Count > 2)
				{
					association.InitializationError(false, string.Format(CultureInfo.InvariantCulture, "Association {0} has {1} ends in code", association.Name, links.Count));
					continue;
				}
				AssociationEndNormal[] ends = new AssociationEndNormal[2];
				foreach (AssociationLink link in links)
				{
					int index = link.Index;
					// An index outside 0..1, or one already taken, moves the end into the first
					// free slot: two ends that both say 0 fill slots 0 and 1 in the order they
					// were read.
					if (index < 0 || index > 1 || ends[index] != null)
						index = ends[0] == null ? 0 : 1;
					if (ends[index] != null)
					{
						association.InitializationError(false, string.Format(CultureInfo.InvariantCulture, "Association {0}: two ends claim the same index", association.Name));
						break;
					}
					ends[index] = link.AssociationEnd;
				}
				if (links.Count == 1)
				{
					AssociationEndNormal known = links[0].AssociationEnd;
					// The generated end takes the free slot. Example: association A whose only
					// coded end sits in slot 0 gets an end named A_1 on the target class, not
					// navigable and 0..*.
					int other = ends[0] == known ? 1 : 0;
					ClassData target;
					// If the known end points at a type outside the model, no class can own the
					// hidden end, so the association is reported and left without ends.
					if (!m_Classes.TryGetValue(m_EndTargets[known], out target))
					{
						association.InitializationError(false, string.Format(CultureInfo.InvariantCulture, "{0}.{1}: {2} is not a class of the model", known.Owner.Name, known.Name, m_EndTargets[known].FullName));
						continue;
					}
					AssociationEndNormal hidden = new AssociationEndNormal(target.UmlClass, association.Name + "_" + other.ToString(CultureInfo.InvariantCulture));
					hidden.IsNavigable = false;
					hidden.Multiplicity = MultiplicityImpl.GetMultiplicity("0..*");
					hidden.OwnerScope = ScopeKind.ObjectScope;
					ends[other] = hidden;
				}
				// Ends are set only when both slots are filled; otherwise the association stays
				// without ends.
				if (ends[0] != null && ends[1] != null)
				{
					association.SetEnd(0, ends[0]);
					association.SetEnd(1, ends[1]);
				}
			}
		}

		private IClassifier ClassifierFor(Type type)
		{
			// void gives null, which ReadMethod accepts as a return type.
			if (type == typeof(void))
				return null;
			ClassData data;
			if (m_Classes.TryGetValue(type, out data))
				return data.UmlClass;
			bool isCollection;
			Type element = ElementTypeOf(type, out isCollection);
			// A collection of a model class maps to that class's CollectionType; IList<Order>
			// gives Order's collection type.
			if (isCollection && m_Classes.TryGetValue(element, out data))
				return data.UmlClass.CollectionType;
			// Value types and string become simple types; any other type gives null, which makes a
			// method using it not callable from Eco.
			if (type.IsValueType || type == typeof(string))
				return m_Model.GetEnsuredSimpleType(type);
			return null;
		}

		private void ReadMethod(UmlClass umlClass, MethodInfo methodInfo, CustomAttributeCracker cracker)
		{
			Method method = new Method(umlClass, methodInfo.Name);
			method.Id = cracker.UmlElement.Id;
			method.MethodInfo = methodInfo;
			method.Visibility = VisibilityOf(methodInfo);
			if (methodInfo.IsStatic)
				method.OwnerScope = ScopeKind.Classifier;
			bool callable = true;
			method.ReturnType = ClassifierFor(methodInfo.ReturnType);
			// A non-void return type that maps to no classifier makes the method not callable;
			// void does not.
			if (method.ReturnType == null && methodInfo.ReturnType != typeof(void))
				callable = false;
			foreach (UmlMetaAttributeAttribute meta in cracker.MetaAttributes)
				if (meta.Key == "isQuery" && meta.Value is bool)
					method.IsQuery = (bool)meta.Value;
			foreach (ParameterInfo p in methodInfo.GetParameters())
			{
				Eco.UmlRt.Impl.Parameter parameter = new Eco.UmlRt.Impl.Parameter(p.Name);
				// out parameters are by-ref too, so IsOut is tested first; other by-ref parameters
				// are InOut.
				parameter.Kind = p.IsOut ? ParameterDirectionKind.Out : p.ParameterType.IsByRef ? ParameterDirectionKind.InOut : ParameterDirectionKind.In;
				parameter.Type = ClassifierFor(p.ParameterType);
				// The method stays callable only if every parameter is an in parameter of a known
				// type; all parameters are still added.
				if (parameter.Type == null || parameter.Kind != ParameterDirectionKind.In)
					callable = false;
				method.AddParameter(parameter);
			}
			method.IsEcoCallable = callable;
			TransferTaggedValues(method, cracker);
		}
	}
}
