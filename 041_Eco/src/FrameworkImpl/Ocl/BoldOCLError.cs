/*
 * Message templates for OCL parse, type-check and evaluation failures, kept as string constants
 * for use with string.Format. Most begin with a "{0}:" prefix. When {0} is filled with an integer,
 * EBoldOCLError.FixError reads that number back from the text before the first colon and uses it
 * as the error Position. Templates without the prefix leave Position at 0. The other numbered
 * placeholders take names, types or values. string.Format throws FormatException if fewer
 * arguments are supplied than the highest placeholder index needs.
 */
namespace Eco.FrameworkImpl.Ocl
{

	public class BoldOclError
	{
			/// <summary>
			/// There is no "{0}:" prefix here, so {0} carries the detail text. FixError finds no
			/// colon unless that text contains one, so Position stays 0.
			/// </summary>
			public const string  sIComparableNotImplemented = "OCL evaluator tried to compare values not implementing IComparable ({0})";

		// static message strings used in the OCL part of Bold.
		// Error messages
		public const string boeOverloadNotSupportedForIterators = "{0}:Overloaded operations with the same number of parameters not supported for iterators ({1})";
		/// <summary>
		/// Example: arguments 7, "+" and 3 give "7:No overloaded operator for + with 3 parameters",
		/// from which FixError reads Position 7.
		/// </summary>
		public const string boeNoOverloadWithXParameters = "{0}:No overloaded operator for {1} with {2} parameters";
		public const string boeTimeExpressionsUnImpl =  "{0}:Timeexpressions aren't implemented";
		public const string boeUserSpecifiedEnumsUnImpl = "{0}:User specified enumerations aren't implemented";
		public const string boePackageSpecUnImpl = "{0}:Package specification in types aren't implemented";
		/// <summary>
		/// {1} is the source text being converted, shown inside escaped double quotes, and {2} is
		/// the target type.
		/// </summary>
		public const string boeConversionError = "{0}:Conversion failed in OCL parser (tried to convert \"{1}\" to {2})";
		public const string boeInvalidMemberName = "{0}:Member names may not be type path-names, only single names";
		public const string boeInvalidEnumName = "{0}:Enumeration {1} does not have a value called {2}";
		public const string boeInvalidLoopVariable = "{0}:This function ({1}) may not define a loop variable";
		public const string boeInvalidQualifier = "{0}:Qualifiers aren't legal here";
		public const string boeInvalidTimeSpecifier = "{0}:Timespecifiers aren't legal here";
		public const string boeNoConform = "{0}:{1} does not conform to {2}";
		public const string boeUndefinedOperation = "{0}:Undefined operation: {1}";
		/// <summary>
		/// {1} is the expected count and {2} the found count. Arguments 4, 2 and 1 give "4:2
		/// parameters expected, 1 found...".
		/// </summary>
		public const string boeWrongNumberOfArgs = "{0}:{1} parameters expected, {2} found...";
		public const string boeNoOverloadWithParameterCount = "{0}:There is no version of {1} that takes {2} parameters";
		public const string boeNoOverloadWithTheseParameterTypes = "{0}:There is no version of {1} that takes these parameter types ({2})";
		public const string boeUnknownClass = "{0}:\"{1}\" is not a class name in the model";
		/// <summary>
		/// Needs four arguments: position, method name, the list of known signatures and the
		/// signature of the call being resolved.
		/// </summary>
		public const string boeAmbiguousOverload = "{0}:Ambigous overload for method \"{1}\". Signatures: {2} Current call: {3}";
		public const string boeDuplicateOverload = "{0}:Duplicate overload for method \"{1}\"";
		public const string boeUnknownMember = "{0}:\"{1}\" is not a member of \"{2}\"";
		public const string boeUnknownVariable = "{0}:Can't find variable \"{1}\" in environment";
		public const string boeOperationWithLoopVar = "{0}:Only iterations may use CopyLoopVar-semantics! (tried with {1})";
		public const string boeNonListArgumentToCopyArg1Elem = "{0}:Can't take ListElement-type of a non-list";
		/// <summary>
		/// {1} and {2} are the two parameter types that were compared.
		/// </summary>
		public const string boeNoCommonSuperClass = "{0}:The parameters of this operation have no common super class ({1} and {2})";
		public const string boeExpressionNeedsContext = "{0}:This expression needs a context/model";
		public const string boeVariableNotAssigned = "{0}:This variable ({1}) has no value or type";
		public const string boeElementNotConformToCollection = "{0}:All elements in a collection literal must conform to a common type, this one doesn't";
		public const string boeRangeMustBeInt = "{0}:Ranges can only consist of integers";
		public const string boeInvalidCharacter = "{0}:Expression contains an invalid character";
		public const string boeUnmatchedParentesis = "{0}:Parenthesis are not in balance";
		public const string boeUnterminatedQuote = "{0}:Unterminated string in expression";
		public const string boeUnknownIterator = "{0}:Semantics for this iterator has not been implemented";
		public const string boeUnknownTypeOfLoopVar = "{0}:Unknown type ({1}) of loop variable";
		public const string boeInvalidTypeNameName = "{0}:This Multiple parts in type names are not implemented";
		public const string boeUnknownType = "{0}:\"{1}\" is not a type name";
		public const string boeMemberofType = "{0}:Types can not have members (tried {1}.{2})";
		public const string boeMemberofAttr = "{0}:Attributes can not have members (tried {1}.{2}) - methods must be static to appear on type";
		/// <summary>
		/// {1} and {2} are the variable counts at the start and at the end.
		/// </summary>
		public const string boeEnvSizeError = "{0}:Started with {1} vars, ended up with {2}...";
		/// <summary>
		/// The embedded \r\n pairs split the message over several lines. FixError only splits at
		/// the first colon, so the line breaks stay in the remaining text.
		/// </summary>
		public const string boeUnknownExprtypeinDeduce = "{0}:Unable to deduce type of expression\r\n Operation: {1} \r\n{2}\r\n Using deduce method: {3}";
		public const string boeOperationOnlyAllowedOnMembers = "{0}:Operation {1} only allowed on members";
		public const string boeOperationNotAllowedOnDerivedMembers = "{0}:Operation {1} not allowed on derived members";
		public const string boeOperationNotAllowedOnLoopVariables = "{0}:Operation {1} not allowed on loop-variables";
		public const string boeOperationNotAllowedOnConstants = "{0}:Operation {1} not allowed on constants";
		/// <summary>
		/// The templates from here on follow the same prefix rule. This one takes only the position
		/// argument.
		/// </summary>
		public const string borteDivisionByZero = "{0}:Division By Zero";
		public const string borteInvalidCast = "{0}:Invalid OCL-cast, tried to cast a {1} to a {2}";
		/// <summary>
		/// The three arguments are joined by spaces. Arguments 3, "Integer", "+" and "Boolean" give
		/// "3:Integer + Boolean is not defined".
		/// </summary>
		public const string borteOperationNotDefinedOnArgTypes = "{0}:{1} {2} {3} is not defined";
		public const string borteNonClassAttribute = "{0}:Can not take attributes of a non-class ({1})";
		public const string bortePadStringEmpty = "{0}:Trying to pad with an empty string doesn't really get me anywhere...";
		public const string boeArgrtIsNotList = "{0}:Argument of '{1}' is not a list";
		public const string boeArgrtIsNotType = "{0}:Argument of '{1}' is not a type";
		public const string boertRangeNotAssigned = "{0}:Invalid value of range";
		/// <summary>
		/// The space after the colon becomes part of the message text. FixError parses only the
		/// part before the colon, so the position is still read.
		/// </summary>
		public const string boertEnumLiteralComparision = "{0}: Enum literals can not be compared to other enum literals ({1} and {2})";
		public const string boertBadEnumLiteral = "{0}: {1} is not an allowed value for {2}";
		public const string boertCantGetAllInstances = "{0}: Unable to get allInstances. This evaluator has no system";
		public const string boertCantGetAllLoadedObjects = "{0}: Unable to get allLoadedObjects. This evaluator has no system";
		/// <summary>
		/// Four arguments: position, expected type, the external id (shown quoted) and the type of
		/// the object actually returned.
		/// </summary>
		public const string boertObjectFromExternalIdInvalidObject = "{0}: Invalid object. Expected an object of type {1} but ExternalId \"{2}\" returns an object of type {3}";
		public const string boertAllInstancesAtTimeOnlyOnClasses = "{0}: AllInstancesAtTime only allowed on classes";
		/// <summary>
		/// {2} is the expression text and {3} the message of the failure raised while evaluating
		/// it.
		/// </summary>
		public const string boertFailedToEvaluateDefaultStringRepresentation = "{0}: Failed to evaluate DefaultStringRepresentation for class {1}, Expression: \"{2}\", Message: {3}";
		public const string boertInvalidConstraintType = "{0}: Constraint {1} ({2}) has an invalid return type. Expected boolean but was {3}";
		public const string boeExpressionReturnsAType = "0: The expression returns a type and not a value, this is not allowed";
		/// <summary>
		/// There is no placeholder or colon, so FixError sets Position to 0 for this template and
		/// the next.
		/// </summary>
		public const string boeParameterIsNotTOclType = "Argument does not implement IInternalTypeAccess";
		public const string boeExplicitTypesNotAllowed = "Explicit types not allowed (or necessary!)";
		public const string boeDerivedMemberNotAllowed = "{0}:Derived members can not be used here ({1})";
		public const string boeTransientMemberNotAllowed = "{0}:Transient members can not be used here ({1})";
		public const string boeTransientClassesNotAllowed = "{0}:Transient classes can not be used here ({1})";
		public const string  sClassHasNoStateMachine = "{0}:Class {1} has no statemachine";
		public const string  sUnknownState = "{0}:Unknown state: {1}";
		/// <summary>
		/// Unlike the neighbouring templates this one has no position prefix. {0} and {1} are both
		/// type names.
		/// </summary>
		public const string  sTypesDoNotConform = "Types {0} and {1} do not conform";
		public const string boertElementIsNotIFeatured = "{0}: Element in collection was not an IFeatured";
		public const string sSingletonOnlyForClasses = "{0}: Singleton-operation only applicable to classes, tried {1}";
		public const string  sSingletonOnlyForSingletonClasses = "{0}: Class {1} is not marked as a singleton in the model";
		/// <summary>
		/// Takes only the position argument.
		/// </summary>
		public const string sOnlyForMembers = "{0}: Can only be used for members.";

	}

}
