/*
 * Base for runtime model types backed by a single CLR type, such as primitives and reflected .NET
 * enums. It keeps the CLR type, a default value, a collection type built over itself, and a table
 * of converters to other classifiers keyed with a classifier equality comparer. String input
 * becomes a value through sentinel strings, Enum.Parse or the type's own Parse method. Conformance
 * unwraps Nullable<T> on both sides, and conversion unwraps it on the target, before the converter
 * table is consulted.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;

namespace Eco.UmlRt.Impl {
	public abstract class SimpleType : SimpleUmlRtElementWithSystem, IEcoSimpleType {
		private readonly ICollectionType m_CollectionTypeInfo;
		private readonly object m_DefaultContent;
		private readonly Dictionary<IClassifier, ITypeConverter> m_TypeConverters = new Dictionary<IClassifier, ITypeConverter>(ModelElementSameHash.ClasssifierEqualityComparer);
		private readonly Type m_ObjectType;

		public SimpleType(string name, Type objectType, IEcoTypeSystem typeSystem, object defaultContent) : base(name, typeSystem) {
			// A null default is allowed only when UmlRtSupport.IsNullable accepts the CLR type.
			if (defaultContent == null && !UmlRtSupport.IsNullable(objectType))
				throw new ArgumentNullException("defaultContent");

			m_ObjectType = objectType;
			m_CollectionTypeInfo = new CollectionTypeImpl(this, typeSystem);
			m_DefaultContent = defaultContent;
		}

		public void AddConversion(IClassifier toType, ITypeConverter converter) {
			// A later converter for the same target replaces the earlier one.
			m_TypeConverters[toType] = converter;
		}

		public object AsObjectFromString(string value) {
			try {
				// Checks run in order: "<NULL>" in any letter case gives null, null or empty gives
				// the default, "<NOW>" gives local time but only for DateTime, enumerations use
				// Enum.Parse, and anything else goes to CreateBoxedFromString. Any exception,
				// including a failed parse, is rethrown as ArgumentException with the original as
				// inner exception.
				if (String.Compare(value, "<NULL>", true, CultureInfo.InvariantCulture) == 0)
					return null;
				if (String.IsNullOrEmpty(value))
					return m_DefaultContent;
				if (ObjectType == typeof(DateTime) && String.Compare(value, "<NOW>", true, CultureInfo.InvariantCulture) == 0)
					return DateTime.Now;
				if (ClassifierType == ClassifierType.Enumeration)
					return Enum.Parse(ObjectType, value);
				return CreateBoxedFromString(ObjectType, value, true);
			} catch (Exception ex) {
				throw new ArgumentException(Interfaces.InterfacesStringRes.sCannotSetElementToValue(this.Name, value), ex);
			}
		}

		public bool ConformsTo(IClassifier CompareElement) {
			IClassifier us = this;
			IClassifier that = CompareElement;
			// Both sides are unwrapped first, so a Nullable<int> type is compared as the
			// classifier the type system returns for int.
			if (UmlRtSupport.IsNullable(us.ObjectType))
				us = TypeSystem.GetClassifierByType(UmlRtSupport.GetNullableParameterType(us.ObjectType));
			if (UmlRtSupport.IsNullable(that.ObjectType))
				that = TypeSystem.GetClassifierByType(UmlRtSupport.GetNullableParameterType(that.ObjectType));

			if (us.IsSame(that))
				return true;
			// The lookup uses the unwrapped form of the argument.
			return m_TypeConverters.ContainsKey(that);
		}

		public object ConvertAsObject(object value, IClassifier toType) {
			if (toType == null)
				throw new ArgumentNullException("toType");
			if (value == null)
				return null;
			// The value is returned unchanged when the target is this type. A Nullable target is
			// unwrapped before the converter lookup. Without a converter, Convert.ChangeType does
			// the work and throws if the value is not IConvertible or cannot be converted.
			if (toType.IsSame(this))
				return value;

			if (UmlRtSupport.IsNullable(toType.ObjectType))
				toType = TypeSystem.GetClassifierByType(UmlRtSupport.GetNullableParameterType(toType.ObjectType));

			ITypeConverter converter = GetTypeConverter(toType);
			if (converter != null)
				return converter.Convert(value);
			else
				return Convert.ChangeType(value, toType.ObjectType);
		}

		public ICollectionType CollectionType { get { return m_CollectionTypeInfo; } }

		public abstract ClassifierType ClassifierType { get; }

		public object DefaultContent { get { return m_DefaultContent; } }

		public IEcoClassifier EcoClassifier { get { return this; } }
	
		public IEcoSimpleType EcoSimpleType { get { return this; } }

		public IFeatureCollection Features { get { return FeatureCollection.Empty; } }

		public bool IsAbstract { get { return false; } }

		public Type ObjectType { get { return m_ObjectType; } }

		public IClassifierCollection SubTypes { get { return ClassifierCollection.Empty; } }

		public IClassifierCollection SuperTypes { get { return ClassifierCollection.Empty; } }


		/// <summary>
		/// Returns null when no converter is registered for toType, because TryGetValue leaves
		/// result at its default.
		/// </summary>
		protected ITypeConverter GetTypeConverter(IClassifier toType) {
			ITypeConverter result;
			m_TypeConverters.TryGetValue(toType, out result);
			return result;
		}

		/// <summary>
		/// The same type, or a simple type of the same CLR type: the type system makes a new
		/// Nullable&lt;T&gt; type at each request (GetEnsuredSimpleType), so int? values of two
		/// attributes carry two such types.
		/// </summary>
		public bool IsA(IClassifier classifier) {
			// A classifier that is not a simple type never matches, even when it has the same
			// ObjectType.
			return IsSame(classifier) || (classifier is ISimpleType && classifier.ObjectType != null && classifier.ObjectType == ObjectType);
		}

		public IClassifier LeastCommonType(IClassifier classifier) {
			// Any classifier outside IsA yields null rather than a wider type.
			if (IsA(classifier))
				return this;
			else
				return null;
		}

		private static object CreateBoxedFromString(Type objectType, string value, bool invariantCulture) {
			if (objectType == typeof(string)) {
				return value;
			} else {
				MethodInfo method = null;
				if (invariantCulture) {
					// The (string, IFormatProvider) overload is tried first with the invariant
					// culture, so "1.5" parses as a double whatever the thread's culture. Types
					// without that overload fall back to Parse(string), which uses the current
					// culture, and then to the TypeDescriptor converter. Exceptions from Invoke
					// arrive wrapped in TargetInvocationException.
					method = objectType.GetMethod("Parse", new Type[2] { typeof(string), typeof(IFormatProvider) });
					if (method != null)
						return method.Invoke(null, new object[2] { value, CultureInfo.InvariantCulture });
				}

				method = objectType.GetMethod("Parse", new Type[1] { typeof(string) });
				if (method != null)
					return method.Invoke(null, new object[1] { value });

				// will/should probably not work, but it will at least give us a StringConversionError
				return TypeDescriptor.GetConverter(objectType).ConvertFrom(value);
			}
		}
	}

	public sealed class ReflectedEnumerationType : SimpleType, IEnumerationType {
		private readonly EnumerationLiteralCollection m_Litterals;

		public ReflectedEnumerationType(string name, Type objectType, IEcoTypeSystem typeSystem, object defaultContent) : base(name, objectType, typeSystem, defaultContent) {
			// The literal list is read from the CLR enum once, at construction.
			m_Litterals = new EnumerationLiteralCollection(objectType);
		}

		public override ClassifierType ClassifierType { get { return ClassifierType.Enumeration; } }

		public IEnumerationLiteralCollection Literals { get { return m_Litterals; } }
	}

}
