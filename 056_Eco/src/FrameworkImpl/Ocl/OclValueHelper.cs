using System;
using System.Collections.Generic;
using System.Globalization;
using Eco.ObjectRepresentation;
using Eco.Ocl.Impl;
using Eco.Ocl.Support;
using Eco.Services;
using Eco.UmlRt;

namespace Eco.FrameworkImpl.Ocl
{
	/// <summary>
	/// What the standard OCL operations share: reading argument values (a missing element, a null
	/// value and a null object all count as null), comparing values the OCL way (numbers by value,
	/// objects by identity) and setting results of the result node's type.
	/// </summary>
	internal static class OclValueHelper
	{
		/// <summary>
		/// The value of the node; null for no element, a null value or a null object.
		/// </summary>
		public static object Value(OclNode node)
		{
			return node == null ? null : Value(node.Element);
		}

		/// <summary>
		/// The value an equality compares: a type (Span in x.oclType = Span) stands for its name.
		/// </summary>
		public static object ComparedValue(OclNode node)
		{
			return node != null && node.IsTypeNode && TypeArgument(node) != null ? TypeArgument(node).Name : Value(node);
		}

		public static object Value(IElement element)
		{
			if (element == null)
				return null;
			IObjectInstance instance = element as IObjectInstance;
			if (instance != null && instance.IsNullInstance)
				return null;
			return element.AsObject;
		}

		/// <summary>
		/// The type of the element's value, null for null: an object's own class (a navigated value
		/// is typed by its end, which may name a superclass), else the element's type.
		/// </summary>
		public static IClassifier ValueType(IElement element)
		{
			object value = Value(element);
			if (value == null)
				return null;
			IObject obj = element as IObject ?? Eco.Framework.Impl.Frontside.SingleLinkPropertyImpl.ToIObject(value);
			return obj != null && obj.UmlClass != null ? obj.UmlClass : element.UmlType;
		}

		/// <summary>
		/// The node's value as a collection; null when it has none.
		/// </summary>
		public static IElementCollection List(OclNode node)
		{
			if (node == null || node.Element == null)
				return null;
			IElementCollection result = node.Element.GetAsCollection();
			if (result != null && result.Count > 0)
				result.EnsureRange(0, result.Count - 1);
			return result;
		}

		/// <summary>
		/// The elements of the node's collection, none for null.
		/// </summary>
		public static List<IElement> Elements(OclNode node)
		{
			List<IElement> result = new List<IElement>();
			IElementCollection list = List(node);
			if (list != null)
			{
				for (int i = 0; i < list.Count; i++)
					result.Add(list[i]);
			}
			return result;
		}

		public static bool IsNumber(object value)
		{
			return value is int || value is long || value is short || value is byte || value is sbyte || value is ushort ||
				value is uint || value is ulong || value is float || value is double || value is decimal;
		}

		public static bool IsIntegerValue(object value)
		{
			return value is int || value is long || value is short || value is byte || value is sbyte || value is ushort ||
				value is uint || value is ulong;
		}

		/// <summary>
		/// True when the OCL type is an integer type (of any width).
		/// </summary>
		public static bool IsIntegerType(IOclType type)
		{
			if (type == null || !type.HasUmlType() || type.UMLType == null)
				return false;
			Type clr = type.UMLType.ObjectType;
			if (clr == null)
				return false;
			clr = Nullable.GetUnderlyingType(clr) ?? clr;
			return clr == typeof(int) || clr == typeof(long) || clr == typeof(short) || clr == typeof(byte) ||
				clr == typeof(sbyte) || clr == typeof(ushort) || clr == typeof(uint) || clr == typeof(ulong);
		}

		public static decimal ToDecimal(object value)
		{
			return Convert.ToDecimal(value, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// OCL equality: both null, equal numbers of any numeric type, the same object, or equal values
		/// (an enum value and a string by the literal's name, as in SQL).
		/// </summary>
		public static bool ValuesEqual(object a, object b)
		{
			if (a == null || b == null)
				return a == null && b == null;
			if (a is Enum && b is string || a is string && b is Enum)
				return a.ToString() == b.ToString();
			if (IsNumber(a) && IsNumber(b))
			{
				if (a is double || a is float || b is double || b is float)
					return Convert.ToDouble(a, CultureInfo.InvariantCulture) == Convert.ToDouble(b, CultureInfo.InvariantCulture);
				return ToDecimal(a) == ToDecimal(b);
			}
			if (a is IElement && b is IElement)
				return ((IElement)a).IsEqual((IElement)b);
			return a.Equals(b);
		}

		/// <summary>
		/// Orders two non-null values: numbers by value, others through IComparable.
		/// </summary>
		public static int Compare(object a, object b, int position)
		{
			if (IsNumber(a) && IsNumber(b))
			{
				if (a is double || a is float || b is double || b is float)
					return Convert.ToDouble(a, CultureInfo.InvariantCulture).CompareTo(Convert.ToDouble(b, CultureInfo.InvariantCulture));
				return ToDecimal(a).CompareTo(ToDecimal(b));
			}
			IComparable comparable = a as IComparable;
			if (comparable == null || a.GetType() != b.GetType())
				throw new EBoldOclRunTimeError(string.Format(CultureInfo.InvariantCulture, "{0}:Values of type {1} and {2} can not be compared", position, a.GetType().Name, b.GetType().Name));
			return comparable.CompareTo(b);
		}

		/// <summary>
		/// Sets a new constant of the result node's type (converted to it) as the result; a null
		/// object result becomes the null reference.
		/// </summary>
		public static void SetResult(OclSupport support, IOclOperationParameters parameters, object value)
		{
			IOclType type = parameters.Result.OclType;
			if (value == null && type != null && type.IsObjectType())
			{
				parameters.Result.SetReferenceElement(support.VariableFactory.NullReference);
				return;
			}
			if (value != null && type != null && type.HasUmlType() && type.IsSimpleType())
			{
				Type target = type.UMLType.ObjectType;
				target = target == null ? null : (Nullable.GetUnderlyingType(target) ?? target);
				if (target != null && !target.IsInstanceOfType(value) && value is IConvertible && !target.IsEnum)
					value = Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
			}
			parameters.Result.SetOwnedElement(support.CreateNewConstant(type, value));
		}

		/// <summary>
		/// Sets the element as the result, or the null value of the result type for null.
		/// </summary>
		public static void SetElementResult(OclSupport support, IOclOperationParameters parameters, IElement element)
		{
			if (element == null)
				SetResult(support, parameters, null);
			else
				parameters.Result.SetReferenceElement(element);
		}

		/// <summary>
		/// A new empty collection of the result node's type, set as the result.
		/// </summary>
		public static IElementCollection NewResultList(OclSupport support, IOclOperationParameters parameters)
		{
			IElementCollection result = (IElementCollection)support.CreateNewVariable(parameters.Result.OclType);
			IObjectList objects = result as IObjectList;
			if (objects != null)
				objects.RemoveDeletedObjects = false;
			parameters.Result.SetOwnedElement(result);
			return result;
		}

		public static bool Contains(IEnumerable<IElement> list, IElement element)
		{
			object value = Value(element);
			foreach (IElement e in list)
			{
				if (ValuesEqual(Value(e), value))
					return true;
			}
			return false;
		}

		/// <summary>
		/// The classifier named by a type argument (Person in x.oclIsKindOf(Person)).
		/// </summary>
		public static IClassifier TypeArgument(OclNode node)
		{
			OclTypeNode typeNode = node as OclTypeNode;
			if (typeNode != null && typeNode.ClassifierValue != null)
				return typeNode.ClassifierValue;
			return node != null && node.OclType != null && node.OclType.HasUmlType() ? node.OclType.UMLType : null;
		}

		/// <summary>
		/// The service of the EcoSpace; a run-time error when the space has none.
		/// </summary>
		public static T Service<T>(OclSupport support, IOclOperationParameters parameters) where T : class
		{
			T service = support.ServiceProvider == null ? null : support.ServiceProvider.GetEcoService<T>();
			if (service == null)
				throw Error(parameters, typeof(T).Name + " is not available in this EcoSpace");
			return service;
		}

		/// <summary>
		/// Raises a run-time error when the action language has its model side effects turned off.
		/// </summary>
		public static void EnsureSideEffectsAllowed(OclSupport support, IOclOperationParameters parameters, string operationName)
		{
			IActionLanguageService actions = support.ServiceProvider == null ? null : support.ServiceProvider.GetEcoService<IActionLanguageService>();
			if (actions != null && actions.SideEffectsTurnedOff)
				throw Error(parameters, operationName + " changes the model, and model side effects are turned off");
		}

		/// <summary>
		/// The source value as an object; a run-time error when it is null or not an object.
		/// </summary>
		public static IObject SourceObject(OclNode node, IOclOperationParameters parameters, string operationName)
		{
			IObject obj = node.Element as IObject;
			if (obj == null || Value(node) == null)
				throw Error(parameters, operationName + " needs an object, not null");
			return obj;
		}

		/// <summary>
		/// A run-time error at the position of the operation.
		/// </summary>
		public static EBoldOclRunTimeError Error(IOclOperationParameters parameters, string message)
		{
			TBoldOclSymbolParameters symbolParameters = parameters as TBoldOclSymbolParameters;
			int position = symbolParameters != null ? symbolParameters.Pos : (parameters.Result != null ? parameters.Result.Position : 0);
			return new EBoldOclRunTimeError(string.Format(CultureInfo.InvariantCulture, "{0}:{1}", position, message));
		}
	}
}
