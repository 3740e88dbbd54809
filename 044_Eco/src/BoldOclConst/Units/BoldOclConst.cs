/*
 * Provides the OCL evaluator's texts as string constants. They include error templates for
 * evaluation and for turning OCL into SQL, one help line per OCL operation, and short phrases on
 * how an operation's result type is deduced from its arguments. Templates with {n} placeholders go
 * through string.Format, as CompareElements in BoldOclEvaluator does with
 * sIComparableNotImplemented. The class keeps no state.
 */
using System;
using System.Collections.Generic;

namespace BoldOclConst.Units
{
	public class BoldOclConst
	{
        /// <summary>
        /// {0} comes before the colon and {1} names what could not be assigned.
        /// </summary>
        public const string sAssignNotSupported = "{0}: Cannot assign a {1}";
        public const string sSetAsObjectNotSupported = "set_asObject not supported";
        /// <summary>
        /// {0} is a type name. CompareElements fills it with elem1.GetType().ToString() when it
        /// meets a value that is neither IComparable nor one of a pair of Eco objects.
        /// </summary>
        public const string sIComparableNotImplemented = "OCL evaluator tried to compare values not implementing IComparable ({0})";
        /// <summary>
        /// {0} holds the member kind that was not recognized, in this message and in the next one.
        /// </summary>
        public const string sUnknownTypeOfMemberOf = "unknown type of memberof: {0}";
        public const string sUnknownTypeOfMember = "unknown type of member: {0}";
        /// <summary>
        /// {0} and {1} are the two types that do not conform.
        /// </summary>
        public const string sTypesDoNotConform = "Types {0} and {1} do not conform";

        /// <summary>
        /// Help texts start here, each describing in prose what one OCL operation returns or does.
        /// Several also name the .NET call that implements the operation.
        /// </summary>
        public const string OclHelpAbs = "Returns the absolute value of the numeric value operated on.";
        public const string OclHelpAllInstances = "Returns the list of all instances of the type operated on.";
        /// <summary>
        /// The versioning texts (this one, OclHelpAtTime, OclHelpObjectTimeStamp and the two time
        /// stamp converters) refer to historic states of objects; the converters name
        /// IVersionService methods.
        /// </summary>
        public const string OclHelpAllInstancesAtTime = "Using Versioning - get all instances specific to a historic time";
		public const string OclHelpAllLoadedObjects = "All the currently loaded objects of the type";
        public const string OclHelpAllSubClasses = "Returns a list containing all descendant types of the type operated on all the way to the leaf classes.";
        public const string OclHelpAllSuperTypes = "Returns a list containing the chain of ancestor types of the type operated on.";
        public const string OclHelpAppend = "Returns the list with the object appended to the end.";
        public const string OclHelpAsBag = "Returns the list as a bag, including duplicates.";
        public const string OclHelpAsOrderedSet = "";
        public const string OclHelpAsSequence = "Returns the list in undefined order as a sequence.";
        public const string OclHelpAsSet = "Returns the list as a set, with duplicates removed.";
        public const string OclHelpAssociationEnds = "Returns the list of names of all association ends owned by the class operated on.";
        public const string OclHelpasString = "Returns the string representation of the element operated on.";
        public const string OclHelpat = "Returns the element in the requested position from the list operated on.";
        public const string OclHelpAtTime = "using Versioning, get the object at a specific historic time";
        public const string OclHelpAttributes = "Returns the list of names of all attributes owned by the class operated on.";
        public const string OclHelpAverage = "Returns the average of the list of numeric values operated on.";
        public const string OclHelpcollect = "Returns the list of elements resulting from applying the expression to all elements in the list.";
        public const string OclHelpconcat = "Returns the string operated on concatenated with the parameter.";
        public const string OclHelpCount = "Returns the number of elements in the list that matches the parameter.";
        public const string OclHelpCreate = "Creates a new instance of the type.";
        public const string OclHelpDelete = "Deletes the object.";
        /// <summary>
        /// Set subtraction: the elements of collection1 that are not in collection2 remain, so
        /// {a,b,c} minus {b} gives {a,c}.
        /// </summary>
        public const string OclHelpdifference = "collection1 minus collection2 - the rest is returned";
        public const string OclHelpEmptyList = "A typed empty list";
		public const string OclHelpexcluding = "Returns the list with the element in the parameter excluded.";
        public const string OclHelpExisting = "Returns true if any item in the collection evaluates to true";
        public const string OclHelpExists = "Returns true if any element in the list matches the parameter.";
        public const string OclHelpExternalId = "Returns the external ID for the object operated on. Implemented with IExternalIdService.IdForObject()";
        public const string OclHelpFilterOnType = "Returns the objects that are of the type";
        public const string OclHelpfirst = "Returns the first element in the list operated on. The operand will be converted to a list prior to evaluating the operation.";
        /// <summary>
        /// Names Math.Floor() as the implementation; that call gives 2 for 2.7 and -3 for -2.3.
        /// </summary>
        public const string OclHelpFloor = "Returns the largest integer strictly lower than the numeric value operated on. Implemented by Math.Floor()";
        public const string OclHelpForAll = "Returns true if the expression evaluates to true for all";
        /// <summary>
        /// The parameter is passed as the format to DateTime.ToString, so the format yyyy-MM-dd
        /// gives the year, month and day joined by dashes.
        /// </summary>
        public const string OclHelpFormatDateTime = "Formats the date operated on using the string passed as parameter. Implemented with DateTime.ToString(<format>).";
        public const string OclHelpFormat = "";
        /// <summary>
        /// Logical implication: a implies b is false only when a is true and b is false.
        /// </summary>
        public const string OclHelpimplies = "if a is true, then b must also be true for the entire expression to be true";
        public const string OclHelpincludes = "Returns true of the parameter element is an element in the list.";
        /// <summary>
        /// The index is zero-based: in the list (x, y, z), y has index 1, and an element that is
        /// not in the list gives -1.
        /// </summary>
        public const string OclHelpindexOf = "Returns index of the parameter element in the list (zero-based index), or -1 of element not in list. ";
        public const string OclHelpIncludesAll = "Returns true if all the elements in the parameter list are included in the list.";
        public const string OclHelpIncluding = "Returns the list with the element in the parameter included.";
        public const string OclHelpInDateRange = "Returns true of the date operated on is in the range starting with the first parameter ending with the second parameter.";
        public const string OclHelpIntersection = "Returns the list of all elements in the list and the parameter list.";
        public const string OclHelpInTimeRange = "Returns true of the time operated on is in the range starting with the first parameter ending with the second parameter.";
        public const string OclHelpisEmpty = "Returns true of the list is the empty list.";
		public const string OclHelpisNull = "returns true of the attribute has no value set (is null)";
        public const string OclHelplast = "Returns the last element in the list operated on. The operand will be converted to a list prior to evaluating the operation.";
        public const string OclHelpLength = "Returns the length of the string operated on.";
        /// <summary>
        /// let binds the result of an expression to a name that can be used inside the in part, as
        /// in let x = ... in (x-&gt;size).
        /// </summary>
        public const string OclHelpLet = "catch the result in a temporary argument you can use within the statement; let x=someexpressionresulinginacollection in (x->size) ";
        public const string OclHelpListAdd = "Adds the parameter element to the list.";
        public const string OclHelpListClear = "Clears the list operated on.";
        public const string OclHelpListRemove = "Removes the element passed as parameter from the list operated on.";
        public const string OclHelpListRemoveAt = "Removes the element on the position specified by the parameter from the list operated on.";
        public const string OclHelpMax = "Returns the largest numeric value in the list of numeric values operated on.";
        public const string OclHelpMaxLength = "Returns the largest length that can be held by the attribute operated on.";
        public const string OclHelpMaxvalue = "Returns the largest element of the list of numeric values operated on.";
        public const string OclHelpMin = "Returns the smallest numeric value in the list of numeric values operated on.";
        public const string OclHelpMinValue = "Returns the smallest element of the list of numeric values operated on.";
        public const string OclHelpNotEmpty = "Returns true of the list is not the empty list.";
		public const string OclHelpObjectTimeStamp = "Returns the timestamp of the object operated on. Implemented with IVersionService.ElementVersion()";
        public const string OclHelpOclAsType = "Returns the element typed as the type in the parameter.";
        public const string OclHelpoclGetStates = "List the Current state(s) of this object";
        public const string OclHelpoclGetTriggers = "List triggers available from the current state(s) of this object";
        public const string OclHelpoclIsInState = "Returns true of the object is in the specified state.";
        public const string OclHelpoclIsKindOf = "Returns true of the object is of the parameter type or a subclass thereof.";
        public const string OclHelpOclIsTypeOf = "Returns true of the object is exactly the type in the parameter.";
        public const string OclHelpoclType = "Returns the Type of the expression";
        public const string OclHelporderby = "Returns an immutable version of the list sorted on the member in the parameter in ascending order.";
        public const string OclHelporderDescending = "Returns an immutable version of the list sorted on the member in the parameter in descending order.";
        /// <summary>
        /// The arguments alternate between a sort expression and an OclSortDirection value. In
        /// BoldOclEvaluator.CompareElements, a key whose SortElement direction is descending has
        /// its comparison result negated.
        /// </summary>
        public const string OclHelporderGeneric = "Returns a sorted immutable version of the list. Arguments should be (expr1, OclSortDirection::ascending, expr2, OclSortDirection::descending...)";
        /// <summary>
        /// Pre-padding example: abc padded to 8 with xy needs five characters, so two whole copies
        /// and one cut copy give xyxyxabc.
        /// </summary>
        public const string OclHelpPad = "Returns the string operated on (pre)padded up to the length of the value of the first parameter, with as many copies of the second parameter as fits. The second parameter may be cut in the last copy of it.";
        /// <summary>
        /// Same as OclHelpPad, but the filler goes after the string: abc padded to 8 with xy gives
        /// abcxyxyx.
        /// </summary>
        public const string OclHelpPostPad = "Returns the string operated on (post)padded up to the length of the value of the first parameter, with as many copies of the second parameter as fits. The second parameter may be cut in the last copy of it.";
		public const string OclHelpPrepend = "Returns the list with the element in the parameter in the beginning.";
        public const string OclHelpRegExpMatch = "Use regExp to pattern match a string";
        public const string OclHelpreject = "Returns the list of elements not matching the expression.";
        public const string OclHelpRound = "Returns the closest integer to the numeric value operated on";
        public const string OclHelpsafeCast = "expressionThatResultsInASuperclass->safecast(SubClass)";
        /// <summary>
        /// The example shows the loop variable form: select keeps the elements for which
        /// loopvar.SomeBoolean is true.
        /// </summary>
        public const string OclHelpSelect = "Returns the subset of the list where parameter expression is true. ->select(loopvar|loopvar.SomeBoolean)";
        public const string OclHelpSize = "Returns the number of elements in the list operated on. The operand will be converted to a list prior to evaluating the operation.";
        /// <summary>
        /// SQL LIKE patterns: % stands for any run of characters, so %mid% matches any string that
        /// contains mid. The next entry is the case-insensitive variant.
        /// </summary>
        public const string OclHelpSQLLike = "One string argument with pattern matching as in SQL, try ->sqlLike('%textinthemiddle%')";
        public const string OclHelpSQLLikeCaseInsensitive = "One string argument with pattern matching as in SQL, try ->sqlLikeCaseInsensitive, try ->sqlLike('%texTiNtHeMiddle%')";
        /// <summary>
        /// Both date conversions name System.Convert.ToDateTime, so the string is read using the
        /// current culture's date format.
        /// </summary>
        public const string OclHelpStrToDate = "Returns the string operated on converted to a DateTime. Implemented using System.Convert.ToDateTime().";
        public const string OclHelpStrToDateTime = "Returns the string operated on converted to a DateTime. Implemented using System.Convert.ToDateTime().";
        public const string OclHelpstrToInt = "Returns the integer expressed by the string operated on.";
        /// <summary>
        /// TimeSpan.Parse reads forms such as 1:30:00, which gives one hour and thirty minutes.
        /// </summary>
        public const string OclHelpStrToTime = "Returns the string operated on converted to a TimeSpan. Implemented using TimeSpan.Parse().";
        /// <summary>
        /// Both bounds are included, so the result has upper - lower + 1 elements; 2 to 4 gives
        /// three elements.
        /// </summary>
        public const string OclHelpSubSequence = "The sub-sequence of sequence starting at number lower, up to and including element number upper.";
        /// <summary>
        /// Positions count from 1, so position 1 is the first character, unlike the zero-based
        /// start index of .NET Substring.
        /// </summary>
        public const string OclHelpSubString = "Returns the substring of the string operated on. The substring starts at parameter 1 and ends at parameter 2. The counting is 1-based.";
        public const string OclHelpSum = "Returns the sum of the list of numeric elements operated on.";
        public const string OclHelpSumDecimal = "Returns the sum of the list of decimal elements operated on.";
		public const string OclHelpsumTime = "Returns the sum of the list of timespan elements operated on.";
        public const string OclHelpSuperTypes = "Returns the set of all direct supertypes of the type.";
        /// <summary>
        /// Symmetric difference example: {a,b} and {b,c} give {a,c}.
        /// </summary>
        public const string OclHelpSymmetricDifference = "The sets containing all the elements that are in set or set2, but not in both.";
        public const string OclHelpTaggedValue = "Returns the value of the tagged value.";
		public const string OclHelpTimeStampToTime = "Returns the time that corresponds to the timestamp. Implemented using IVersionService.TimeForVersion.";
		public const string OclHelpTimeToTimeStamp = "Returns the timestamp that corresponds to the time. Implemented using IVersionService.VersionAtTime.";
        public const string OclHelptoLower = "Returns the string it operates on converted to lower case.";
        public const string OclHelpToUpper = "Returns the string it operates on converted to upper case.";
        public const string OclHelpTypeName = "Returns the name of the type of the expression";
        public const string OclHelpunion = "Returns the union of the list and the list in the parameter.";
        public const string OclHelpModifiedSinceTimeStamp = "Returns true if the object has been modified since the timestamp. Only valid in OclPS.";
        /// <summary>
        /// Describes operations that go through to a method of the underlying .NET (CLR) object.
        /// </summary>
        public const string OclHelpTypeMethod = "calls through to CLR";

        /// <summary>
        /// State machine errors: {0} comes before the colon, then {1} is the class or the unknown
        /// state.
        /// </summary>
        public const string sClassHasNoStateMachine = "{0}:Class {1} has no statemachine";
        public const string sUnknownState = "{0}:Unknown state: {1}";
        /// <summary>
        /// PS-evaluation and OclPS messages, used when an expression is turned into a database
        /// query; here {0} is the type the result actually had.
        /// </summary>
        public const string sResultMustBeObjectList = "Result of PS-evaluation must be an object list (was type: {0})";
        public const string sCannotPerformPSEvalWithoutSystem = "PS-evaluation can not be performed without a system";
        public const string sCollectionLiteralsNotSupported = "OclPS does not support CollectionLiterals";
        /// <summary>
        /// {0} lists the members that are not persistent; only stored members may appear in OclPS.
        /// </summary>
        public const string sPersistentMembersRequired = "Non persistent members ({0}) can not be used in OclPS";
        /// <summary>
        /// Both boolean messages ask for boolean operations instead of = or &lt;&gt; or a literal
        /// when comparing booleans.
        /// </summary>
        public const string sBooleanOperatorRequired = "Can not compare two booleans to each other with \"=\" or \"<>\", use boolean operations instead";
        public const string sCannotCompareBooleanToLiteral = "Can not compare boolean values to literals when converting to SQL, use boolean operations instead";
        /// <summary>
        /// {0} is the enum name that was given and {1} is what it was checked against.
        /// </summary>
        public const string sEnumNameNotValid = "EnumName ({0}) not valid for {1}";
        public const string sTypeNotSupportedOnOLW = "OclPS does not support the type {0}";
        public const string sIllegalTypeForLoopVar = "Loop variables can only have class type, not {0}";
        /// <summary>
        /// {0} comes before the colon in both qualifier messages; sRoleNotQualified adds the role
        /// as {1}.{2}.
        /// </summary>
        public const string sOnlyRolesMayBeQualified = "{0}: Only roles may be qualified";
        public const string sRoleNotQualified = "{0}: {1}.{2} is not a qualified role";
        /// <summary>
        /// From here to sSymbolCalculated, the texts are short phrases on how an operation's result
        /// type follows from its arguments. The type can come from the loop variable, from arg1 to
        /// arg3 or their element types, from a least common supertype, or it can be a fixed type or
        /// a cast.
        /// </summary>
        public const string sNoDeduceMethod = "No DeduceMethod";
        public const string sSameTypeAsLoopVar = "Same type as loop variable";
        public const string sSameTypeAsArg1 = "Same type as arg1";
        public const string sSameTypeAsListElemOfArg1 = "Same type as list element of arg1";
        public const string sSameTypeAsArg2 = "Same type as arg2";
        public const string sSameTypeAsArg3 = "Same type as arg3";
        /// <summary>
        /// Least common supertype: for arguments of two subclasses of one parent class, the result
        /// has the parent class type.
        /// </summary>
        public const string sLeastCommonSuperTypeArg1Arg2 = "Least common super type of arg1 and arg2";
        public const string sLeastCommonSuperTypeArg2Arg3 = "Least common super type of arg2 and arg3";
        public const string sSameTypeAsListElemOfArg2 = "Same type as list element of arg2";
        public const string sTypeIsObjectList = "Type is ObjectList";
        public const string sTypeIsObject = "Type is Object";
        public const string sTypeIsMetaType = "Type is Metatype";
        /// <summary>
        /// Typecast case: the result takes the type given as the second argument.
        /// </summary>
        public const string sTypeIsArg2 = "Type is arg2 (typecast)";
        /// <summary>
        /// Collection conversions: the result holds arg1's elements in the named collection kind,
        /// matching the help texts above for asBag, asSequence and asSet.
        /// </summary>
        public const string sArg1AsaOrderedSet = "Arg1 as a OrderedSet";
        public const string sArg1AsaBag = "Arg1 as a Bag";
        public const string sArg1AsaSequence = "Arg1 as a Sequence";
        public const string sArg1AsaSet = "Arg1 as a Set";
        public const string sListWithTypeOfArg2 = "A list with the type of Arg2";
        /// <summary>
        /// The two parameters must both be types, both objects or both values, which are the three
        /// domains the text names.
        /// </summary>
        public const string sBoolean_TypesMustShareDomain = "The two parameters must belong to the same domain (type, object, value)";
        public const string sSymbolCalculated = "Custom calculation by the symbol";
        /// <summary>
        /// {0} comes before the message text in this template and in the next one.
        /// </summary>
        public const string sExpressionNotComplete = "{0} Expression not complete";
        public const string sOclSyntaxError = "{0} Syntax error";
        public const string sEvaluatorUnfitForEvaluation = "This evaluator can not be used for evaluation, since some types are missing";
        public const string sVariablelacksType = "Variable {0} lacks type";
        /// <summary>
        /// Four placeholders: {0} comes first, {1} is the operation in double quotes, and {2} and
        /// {3} are the two argument types, such as Integer and String.
        /// </summary>
        public const string sArgumentsDoNotConform = "{0}: In \"{1}\", one of the arguments must conform to the other ({2} and {3} does not)";
        public const string sOperationsCannotHaveQualifiers = "{0}: Operations can not have qualifiers ({1})";
        /// <summary>
        /// {0} is the class and {1} follows after the colon.
        /// </summary>
        public const string sInvalidConstraint = "Invalid constraint for class {0}: {1}";
	}
}
