/*
 * Builds Eco element wrappers (variables, constants, object lists, element collections and
 * variable lists) from a CLR Type, a type name, a runtime value or a classifier. Public entry
 * points first resolve their argument to an IClassifier through the GetEnsured helpers, which
 * throw ArgumentException when the type system has no match. They then switch on ClassifierType to
 * choose the implementation class. Each element created here receives this instance as its
 * IElementImplContext, which gives it the type system, this factory and the current
 * auto-subscriber. Activation requires AutoSubscriptionService and ServiceProvider to be set, and
 * CleanForFree clears all three service properties before the base cleanup.
 */
using System;
using Eco.Framework;
using Eco.ObjectRepresentation;
using Eco.Subscription;
using Eco.ObjectRepresentation.Impl;
using Eco.UmlRt;

namespace Eco.Services.Impl;


	public sealed class VariableFactoryServiceImpl : EcoSpacePartWithTypeSystem, IVariableFactoryService, IElementImplContext
	{
		/// <summary>
		/// Untyped null object, built once in the constructor and returned on every read of
		/// NullReference; typed nulls come from CreateTypedNullReference or from a Class constant
		/// whose value is null.
		/// </summary>
		private readonly IObjectInstance m_NullReference;

		public IObjectFactoryService ObjectFactoryService { get; set; }
		public IAutoSubscriptionService AutoSubscriptionService { get; set; }
		public IEcoServiceProvider ServiceProvider { get; set; }

		/// <summary>
		/// Looks up the classifier for a CLR type; when there is no match, the ArgumentException
		/// carries the type's full name.
		/// </summary>
		private IClassifier GetEnsuredClassifier(Type type)
		{
			var found = this.TypeSystem.GetClassifierByType(type);
			if (found == null)
				throw new ArgumentException(Interfaces.InterfacesStringRes.sNotEcoType(type.FullName), "type");
			else
				return found;
		}

		/// <summary>
		/// Like the classifier lookup, but it only accepts types that map to a class; the Type
		/// overload of CreateTypedObjectList depends on this.
		/// </summary>
		private IClass GetEnsuredClass(Type type)
		{
			var found = this.TypeSystem.GetClassByType(type);
			if (found == null)
				throw new ArgumentException(Interfaces.InterfacesStringRes.sNotEcoType(type.FullName), "type");
			else
				return found;
		}

		/// <summary>
		/// Looks up by name, with two fallbacks that are tried only after the exact name fails.
		/// </summary>
		private IClassifier GetEnsuredClassifier(string typeName)
		{
			var found = this.TypeSystem.GetClassifierByName(typeName);
			if (found == null)
			{
				// A trailing "?" is stripped and the bare name is looked up; that second result is
				// returned directly and never reaches the Collection check or the exception below.
				if (typeName.EndsWith("?"))
				{
					found = this.TypeSystem.GetClassifierByName(typeName.Substring(0, typeName.Length - 1));
					return found;
				}
				// Example: "Collection(Person)" has "Collection(" and ")" removed, giving
				// "Person"; if that classifier exists, its CollectionType is returned.
				if (typeName.StartsWith("Collection("))
				{
					var attemptElementName = typeName.Replace("Collection(", "").Replace(")", "");
					found = this.TypeSystem.GetClassifierByName(attemptElementName);
					if (found != null)
					{
						return found.CollectionType;
					}
				}
				// Reached when neither fallback applies, or when the collection's element name is
				// also unknown.
				throw new ArgumentException(Interfaces.InterfacesStringRes.sNotEcoType(typeName), "typeName");
			}
			else
				return found;
		}

		public VariableFactoryServiceImpl(IEcoTypeSystem typeSystem) : base(typeSystem)
		{
			m_NullReference = new ObjectNullImpl(this);
		}

		IElement IVariableFactoryService.CreateVariable(Type type)
		{
			if (type == null)
				throw new ArgumentNullException("type");
			return this.CreateVariable(GetEnsuredClassifier(type));
		}

		IElement IVariableFactoryService.CreateVariable(string typeName)
		{
			return this.CreateVariable(GetEnsuredClassifier(typeName));
		}

		IElement IVariableFactoryService.CreateConstant(object asObject)
		{
			if (asObject == null)
				throw new ArgumentNullException("asObject");
			// The classifier comes from the value's runtime type, so a null value cannot be typed
			// and is rejected here; use CreateConstant(classifier, null) for a typed null.
			return this.CreateConstant(GetEnsuredClassifier(asObject.GetType()), asObject);
		}

		/// <summary>
		/// Class gives an object reference, Enumeration and Primitive share the data-type variable,
		/// Tuple gives a tuple, and Collection switches again on its element type.
		/// </summary>
		public IElement CreateVariable(IClassifier classifier)
		{
			if (classifier == null)
				throw new ArgumentNullException("classifier");
			switch (classifier.ClassifierType)
			{
				case ClassifierType.Class:
					// object reference
					return new ObjectRefVariableImpl(this, (IClass) classifier);

				case ClassifierType.Enumeration:
				case ClassifierType.Primitive:
					// variable of primtive type
					return new PrimitiveVariableImpl(this, (IDataType) classifier);

                case ClassifierType.Tuple:
                    // tuple variable
                    return new TupleImpl(this, (ITupleType)classifier, null, false, false);

                case ClassifierType.Collection:
					ICollectionType coll = (ICollectionType) classifier;
					// A collection without an element type is rejected before the nested switch
					// reads ElementType.ClassifierType.
					if (coll.ElementType == null)
						throw new ArgumentException("collectionType.ElementType==null - " + classifier.Name);
					// Elements of class type get an object collection; enumeration, primitive and
					// tuple elements share the generic element collection.
					switch (coll.ElementType.ClassifierType)
					{
						case ClassifierType.Class:
							// 'IObjectCollection' of object references
							return new ObjectCollectionVariableImpl(this, coll);
						case ClassifierType.Enumeration:
						case ClassifierType.Primitive:
						case ClassifierType.Tuple:
							// 'IPrimitiveCollection', 'IEnumerationCollection' or 'ITupleCollection'
							return new ElementCollectionVariableImpl(this, coll);
						default:
							throw new ArgumentException(Interfaces.InterfacesStringRes.sUnknownClassifierTypeForElement);
					}
				default:
					throw new ArgumentException(Interfaces.InterfacesStringRes.sUnknownClassifierType);
			}
		}

		/// <summary>
		/// Follows the same dispatch as CreateVariable but holds the given value; for a class, no
		/// wrapper is made and the object's existing instance is returned.
		/// </summary>
		public IElement CreateConstant(IClassifier classifier, object asObject)
		{
			if (classifier == null)
				throw new ArgumentNullException("classifier");
			switch (classifier.ClassifierType)
			{
				case ClassifierType.Class:
					// object reference
					if (asObject == null)
						return new ObjectNullImpl(this, classifier as UmlRt.IClass);
					else
					{
						var ecoObj = asObject as IEcoObject;
						if (ecoObj == null)
							throw new ArgumentTypeException(typeof (IEcoObject));

						IElement result = ecoObj.AsIObject().ObjectInstance;

						// Example: an object of a subclass passed with its base-class classifier
						// passes; an object of an unrelated class throws with both types.
						if (!result.UmlType.ConformsTo(classifier))
							throw new ArgumentTypeException(result.UmlType.ObjectType, classifier.ObjectType);
						return result;
					}
				case ClassifierType.Enumeration:
				case ClassifierType.Primitive:
					// variable of primtive type
					return new PrimitiveConstantImpl(this, (IDataType) classifier, asObject);

                case ClassifierType.Tuple:
                    // tuple variable
                    return TupleImpl.CreateTupleImpl(this, (ITupleType) classifier, asObject, true);

                case ClassifierType.Collection:
					ICollectionType coll = (ICollectionType) classifier;
					switch (coll.ElementType.ClassifierType)
					{
						case ClassifierType.Class:
							// 'IObjectCollection' of object references
							return new ObjectCollectionConstantImpl(this, coll, asObject);
						case ClassifierType.Enumeration:
						case ClassifierType.Primitive:
						case ClassifierType.Tuple:
							// 'IPrimitiveCollection', 'IEnumerationCollection' or 'ITupleCollection'
							return new ElementCollectionConstantImpl(this, coll, asObject);
						default:
							throw new ArgumentException(Interfaces.InterfacesStringRes.sUnknownClassifierTypeForElement);
					}
				default:
					throw new ArgumentException(Interfaces.InterfacesStringRes.sUnknownClassifierType);
			}
		}

		/// <summary>
		/// An untyped list is a typed list over the root class, so it accepts any object.
		/// </summary>
		public IObjectList CreateUntypedObjectList(bool allowDuplicates)
		{
			return this.CreateTypedObjectList(this.TypeSystem.PredefinedTypes.RootClassType, allowDuplicates);
		}

		public IObjectList CreateTypedObjectList(IClass umlClass, bool allowDuplicates)
		{
			if (umlClass == null)
				throw new ArgumentNullException("umlClass");
			ICollectionType listType;
			// allowDuplicates picks the class's Sequence collection kind, which keeps duplicates,
			// or its OrderedSet kind, which holds each object once.
			if (allowDuplicates)
				listType = umlClass.CollectionType.CollectionKinds.SequenceType;
			else
				listType = umlClass.CollectionType.CollectionKinds.OrderedSetType;
			return new ObjectCollectionVariableImpl(this, listType, null);
		}

		public IObjectList CreateTypedObjectList(Type type, bool allowDuplicates)
		{
			if (type == null)
				throw new ArgumentNullException("type");
			return CreateTypedObjectList(this.GetEnsuredClass(type), allowDuplicates);
		}

		public IElementCollection CreateUntypedElementCollection(bool allowDuplicates)
		{
			// Typed by the predefined generic collection type, not by any one element type.
			return new ElementCollectionVariableImpl(this, this.TypeSystem.PredefinedTypes.GenericCollectionType, null);
		}

		public IElementCollection CreateTypedElementCollection(Type type, bool allowDuplicates)
		{
			// The type is resolved through the classifier lookup, so an unknown type throws
			// ArgumentException; the collection is typed as that classifier's CollectionType.
			return new ElementCollectionVariableImpl(this, GetEnsuredClassifier(type).CollectionType, null);
		}

		IModifiableVariableList IVariableFactoryService.CreateVariableList()
		{
			return new VariableListImpl(this);
		}

		/// <summary>
		/// Each of these overloads returns a fresh list holding one entry, declared by classifier,
		/// by Type, by constant value or by an existing element.
		/// </summary>
		IModifiableVariableList IVariableFactoryService.CreateVariableList(string name, IClassifier classifier)
		{
			IModifiableVariableList result = new VariableListImpl(this);
			result.Add(name, classifier);
			return result;
		}

		IModifiableVariableList IVariableFactoryService.CreateVariableList(string name, Type type)
		{
			IModifiableVariableList result = new VariableListImpl(this);
			result.Add(name, type);
			return result;
		}

		IModifiableVariableList IVariableFactoryService.CreateVariableList(string name, object valueAsObject)
		{
			IModifiableVariableList result = new VariableListImpl(this);
			result.AddConstant(name, valueAsObject);
			return result;
		}

		IModifiableVariableList IVariableFactoryService.CreateVariableList(string name, IElement value)
		{
			IModifiableVariableList result = new VariableListImpl(this);
			result.Add(name, value);
			return result;
		}

		IExternalVariableList IVariableFactoryService.EmptyVariableList
		{
			get
			{
				// Returns the shared EmptyVariableListImpl.Empty instance instead of a new list on
				// each call.
				return EmptyVariableListImpl.Empty;
			}
		}

		IObjectInstance IVariableFactoryService.NullReference
		{
			get { return this.m_NullReference; }
		}

		protected override void DoActivate()
		{
			// EnsurePropertySet is applied to these two services; ObjectFactoryService is not
			// checked here.
			EnsurePropertySet(this.AutoSubscriptionService, "AutoSubscriptionService");
			EnsurePropertySet(this.ServiceProvider, "ServiceProvider");
		}

		public ISubscriber CurrentAutoSubscriber
		{
			// Null when no auto-subscription service is set, such as after CleanForFree; otherwise
			// the service's active subscriber, read again on each access.
			get { return this.AutoSubscriptionService == null ? null : this.AutoSubscriptionService.ActiveSubscriber; }
		}

		IVariableFactoryService IElementImplContext.VariableFactoryService
		{
			get { return this; }
		}

		public IObjectInstance CreateTypedNullReference(IClass umlClass)
		{
			return new ObjectNullImpl(this, umlClass);
		}

		public override void CleanForFree()
		{
			// Drops the service references before the base cleanup runs.
			ObjectFactoryService = null;
			AutoSubscriptionService = null;
			ServiceProvider = null;
			base.CleanForFree();
		}

		/// <summary>
		/// Explicit implementation that gives elements the inherited type system.
		/// </summary>
		IEcoTypeSystem IElementImplContext.TypeSystem => TypeSystem;
	}
