/*
 * Holds the message texts of the object layer as string constants. Several are composite format
 * templates whose numbered placeholders callers fill through string.Format. The class has no state
 * and no methods, so each message is read as BORepresentationConst.BORepresentationConst followed
 * by its name.
 */
using System;
using System.Collections.Generic;

namespace BORepresentationConst.Units
{
	public class BORepresentationConst
	{
        /// <summary>
        /// Two placeholders: {0} is the class and {1} the role. Class Order with role Lines gives
        /// FetchLinksWithObjects: class Order has no role called Lines.
        /// </summary>
        public const string sNoSuchRoleInClass = "FetchLinksWithObjects: class {0} has no role called {1}";
        public const string sIllegalArrayDimension = "The dimensionality of the array is not valid";
        /// <summary>
        /// {0} comes before the colon and {1} is the member name that was not found.
        /// </summary>
        public const string sNoMemberWithName = "{0}: No member named {1}";
        public const string sObjectNotAssigned = "The referenced object is null";
        public const string sElementNotObject = "Element is not an object";
        public const string sNoSuitableConstructorFound = "No suitable constructor found";
		public const string sElementIsReadOnly = "Element is ReadOnly";
		public const string sListIsReadOnly = "list is read only";
		/// <summary>
		/// Paired with sPreDeleteFailed on the next line: this text covers PreDelete throwing, the
		/// other covers PreDelete failing.
		/// </summary>
		public const string sPreDeleteRaisedException = "object cannot be deleted because PreDelete raised an exception";
        public const string sPreDeleteFailed = "object cannot be deleted because PreDelete failed";
        public const string sParameterNotReferingAnEcoObject = "Does not refer to a Eco object";
        public const string sCannotDeleteDeletedObject = "Cannot delete an object that is already deleted";
        /// <summary>
        /// {0} and {1} are joined by a dot inside escaped double quotes, giving for example
        /// "Order.Lines". The text also names OnDeleteReasonSolve as the way to control this case.
        /// </summary>
        public const string sCannotDeleteObject = "Cannot delete object, the relation \"{0}.{1}\" is not empty (implement OnDeleteReasonSolve for control)";
        public const string sCannotSetOrderNo_NotAReference = "Cannot set order number. Member is not an object reference.";
        /// <summary>
        /// Four placeholders: owner and member form {0}.{1}, then {2} is the type that was given
        /// and {3} the type the model expects.
        /// </summary>
        public const string sIncompatibleAssignment = "Tried to assign a value to {0}.{1} that is not compatible with the model (was: {2}, expected {3})";
		public const string sListOfLinkObjectsIsReadOnly = "List of link objects is read-only";
		public const string sEndOfLinkObjectIsReadOnly = "End of link object is read-only";
		public const string sMemberIsDerived = "Member is derived";
		public const string sDerivedAssociationIsReadOnly = "derived association is read-only";
		public const string sEnumeratorIsPositionedBeforeFirstElement = "Enumerator is positioned before first element";
		public const string sEnumeratorIsPositionedAfterLastElement = "Enumerator is positioned after last element";
		public const string sClassIsNotInModel = "Class {0} is not a part of the runtime model. Check your packages";
        public const string sStringTooLong = "String length exceeds maximum value";
		public const string sMemberFailureMessage = "Operation {0} failed for {1}.{2}";
			// Parameterized with (the action that was done, the class name, the member name)
        public const string sClassFailureMessage = "Operation {0} failed for {1}";
			// Parameterized with (the action that was done, the class name)
        public const string sObjectsBelongToDifferentEcoSpace = "Objects belong to different EcoSpaces";
        public const string ObjectIsAlreadyDeleted = "Object is already deleted";
 
        public const string sEcoTypeLacksNetClass = "Eco type {0} lacks corresponding .NET class";
        public const string sInvalidCallToInternalConstructor = "Invalid call to internal constructor. Call Create(ServiceProvider) instead";
        public const string sUnknownMethodOnClass = "Class {0} has no method called {1}";
        public const string sCannotSetStateAttributeDirectly = "Cannot set State attribute directly";
        public const string sAttributeDoesNotAllowNull = "Attribute {0}.{1} does not allow NULL values";
		public const string CacheNotActive = "The cache is not active";
		/// <summary>
		/// Five placeholders: {0}.{1} is the member, {2} the type of the value, {3} the value
		/// itself and {4} the declared type.
		/// </summary>
		public const string sIncompatibleTypesInSetAsObject = "Trying to set {0}.{1} to a {2} (value: {3}), but it is declared as a {4}";
	}
}
