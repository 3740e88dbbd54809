/*
 * Wraps a base collection type so it can be presented as one specific collection kind.
 * CollectionTypeAdapter forwards element type, features, constraints, object type, type system,
 * conformance and conversion to the wrapped type. It answers the remaining members itself:
 * classifier type Collection, no nested collection type, not abstract, and no super- or subtypes.
 * Each sealed subclass derives its name from the base type's name and reports its own Kind.
 */
using System;

namespace Eco.UmlRt.Impl {
	abstract class CollectionTypeAdapter : SimpleUmlRtElement, IEcoClassifier, ICollectionType {
		private readonly ICollectionType m_BaseType;
		private readonly string m_Name;

		/// <summary>
		/// The name passed here is the kind-specific name returned by Name below.
		/// </summary>
		protected CollectionTypeAdapter(ICollectionType baseType, string name) : base(name) {
			m_BaseType = baseType;
			m_Name = name;
		}

		/// <summary>
		/// Conformance, IsA and LeastCommonType defer to the wrapped type, so a bag and a sequence
		/// over the same base type answer alike; the adapter's Kind plays no part in them.
		/// </summary>
		public bool ConformsTo(IClassifier Classifier) {
			return m_BaseType.ConformsTo(Classifier);
		}

		public object ConvertAsObject(object value, IClassifier toType) {
			return m_BaseType.ConvertAsObject(value, toType);
		}

		public ClassifierType ClassifierType { get { return ClassifierType.Collection; } }

		public ICollectionKinds CollectionKinds { get { return m_BaseType.CollectionKinds; } }

		/// <summary>
		/// Returns null, so no further collection type can be reached from an adapter.
		/// </summary>
		public ICollectionType CollectionType { get { return null; } }

		public override IConstraintCollection Constraints { get { return m_BaseType.Constraints; } }

		public IEcoClassifier EcoClassifier { get { return this; } }

		public IClassifier ElementType { get { return m_BaseType.ElementType; } }

		public IFeatureCollection Features { get { return m_BaseType.Features; } }

		public bool IsAbstract { get { return false; } }

		public override string Name { get { return m_Name; } }

		public Type ObjectType { get { return m_BaseType.ObjectType; } }

		/// <summary>
		/// Empty in both directions: adapters stand outside any inheritance tree, whatever the
		/// wrapped type reports.
		/// </summary>
		public IClassifierCollection SubTypes { get { return ClassCollection.Empty; } }

		public IClassifierCollection SuperTypes { get { return ClassCollection.Empty; } }

		public IEcoTypeSystem TypeSystem { get { return m_BaseType.TypeSystem; } }

		public abstract CollectionTypeKind Kind { get; }

		public bool IsA(IClassifier classifier) {
			return m_BaseType.IsA(classifier);
		}

		public IClassifier LeastCommonType(IClassifier classifier) {
			return m_BaseType.LeastCommonType(classifier);
		}
	}

	sealed class BagTypeAdapter : CollectionTypeAdapter, IBagType {
		/// <summary>
		/// string.Replace swaps every occurrence of "Collection" in the base name; a base name
		/// without that word passes through unchanged, and the adapter then carries the same name
		/// as its base.
		/// </summary>
		public BagTypeAdapter(ICollectionType BaseType) : base(BaseType, BaseType.Name.Replace("Collection", "Bag")) { ;}

		public override CollectionTypeKind Kind { get { return CollectionTypeKind.Bag; } }
	}

	sealed class SetTypeAdapter : CollectionTypeAdapter, ISetType {
		public SetTypeAdapter(ICollectionType BaseType) : base(BaseType, BaseType.Name.Replace("Collection", "Set")) { ;}

		public override CollectionTypeKind Kind { get { return CollectionTypeKind.Set; } }
	}

	sealed class OrderedSetTypeAdapter : CollectionTypeAdapter, IOrderedSetType {
		public OrderedSetTypeAdapter(ICollectionType BaseType) : base(BaseType, BaseType.Name.Replace("Collection", "OrderedSet")) { ;}

		public override CollectionTypeKind Kind { get { return CollectionTypeKind.OrderedSet; } }
	}

	sealed class SequenceTypeAdapter : CollectionTypeAdapter, ISequenceType {
		public SequenceTypeAdapter(ICollectionType BaseType) : base(BaseType, BaseType.Name.Replace("Collection", "Sequence")) { ;}

		public override CollectionTypeKind Kind { get { return CollectionTypeKind.Sequence; } }
	}

}
