/*
 * Collects a wider set of message texts as string constants. They cover link fetching, persistence
 * and update, region definitions and their parser, cache links, object creation and deletion, and
 * state machine triggers and transitions. Many entries have the same name and text as in
 * BORepresentationConst, and a few have the same name with other text, so a caller gets the
 * wording of the class it names. Templates with {n} placeholders are meant for string.Format, and
 * the rest are used as they are.
 */
using System;
using System.Collections.Generic;

namespace BORepresentationConst.Units
{
	public class BORepresentationConstxx
	{
        /// <summary>
        /// Link fetching messages; sNoSuchRoleInClass takes the class in {0} and the role in {1}.
        /// </summary>
        public const string sRoleNotQualified = "object list does not have a member index or role is not qualified";
        public const string sNoCommonSuperClass = "FetchLinksWithObjects: Objects have no common superClass";
        public const string sNoSuchRoleInClass = "FetchLinksWithObjects: class {0} has no role called {1}";

        /// <summary>
        /// Persistence messages for fetching ids, updating the database, synchronization,
        /// optimistic locking and version info; none of them take placeholders.
        /// </summary>
        public const string sNoPersistenceControllerAvailable = "Unable to fetch object IDs. No PersistenceController...";
        public const string sForeignObjectsInUpdateDatabase = "UpdateDatabase called with object that does not belong to the same EcoSpace";
        public const string sSupportsSyncIsNotEnabled = "Either your PersistenceMapper does not support synchronization, or it is currently disabled";
        public const string sOptimisticLockingConflict = "Optimistic locking conflict on update";
        public const string sListContainsNullLocator = "List Containes null locator";
        public const string sCantUpdateTransientObject = "Can't update transient object";
        public const string sCantAccessVersionInfoWithoutAPersistenceMapper = "Can't access version-info on a transient system";
        /// <summary>
        /// {0} is the region and {1} the class it should have as its root.
        /// </summary>
        public const string sRegionHasWrongRootClass = "Erroneous region definitions. The region {0} does not have {1} as root class.";
        /// <summary>
        /// Log line template: {0} and {1} are joined by a dot, then {2} follows after Added
        /// Regions:. For example A, B and C give A.B Added Regions: C.
        /// </summary>
        public const string sRegionLogAddedRegions = "{0}.{1} Added Regions: {2}";
        public const string sRegionLogExpandingParents = "Expanding parent regions" ;
        public const string sRegionLogExpandingSubregions = "Expanding sub-regions" ;

        /// <summary>
        /// Prefix for parse errors: {0} in double quotes, {1} in parentheses, then a colon and a
        /// space, so one of the sParse messages below can be appended. With abc and 4 it gives
        /// "abc" (4): .
        /// </summary>
        public const string sParseErrorMessage = "\"{0}\" ({1}): ";
        /// <summary>
        /// {0} is the token that was expected, shown in single quotes.
        /// </summary>
        public const string sParseWrongToken = "Expected '{0}'";
        public const string sParseClassNameExpected = "Class name expected";
        public const string sParseMemberNameExpected = "Member name expected";
        public const string sParseRegionNameExpected = "Region name expected";
        public const string sParseXNotaMemberOfY = "{0} is not a member of {1}";
        public const string sParseMemberNotARole = "Member {0}.{1} is not a role, unable to navigate";
        /// <summary>
        /// Two placeholders shown as {0}[{1}], the same form sParseUndefinedReference uses for the
        /// place where a region is used.
        /// </summary>
        public const string sParseMultipleDefinitions = "Multiple definitions of {0}[{1}]";
        public const string sParseUnknownClassName = "Unknown class name: '{0}'";
        /// <summary>
        /// {0} is the referenced region that has no definition, {1}[{2}] is where it is used and
        /// {3} is the role.
        /// </summary>
        public const string sParseUndefinedReference = "Referenced region ({0}) not defined. Used by {1}[{2}], role {3}";

        /// <summary>
        /// Cache link messages; none of them take placeholders.
        /// </summary>
        public const string sMultiLinksNotModifiableInICache = "Multi-end links are not modifiable in ICache";
        public const string sCannotSetLinkObjectReference = "Cannot set a link object reference directly";
        /// <summary>
        /// Same text as sCannotLinkAssignedSingleLink on the next line, so the two cases read alike
        /// to the user.
        /// </summary>
        public const string sCannotLinkLinkedSingleLink = "Cannot link this single link. It is already assigned.";
        public const string sCannotLinkAssignedSingleLink = "Cannot link this single link. It is already assigned.";
        public const string sCannotSetOrderNumOnUnassignedLink = "Cannot set the order number when the link is not assigned";
        public const string sCannotSetValueOfNonembeddedLinkInCache = "Cannot set value of non-embedded link in cache";
        public const string sCacheContentMismatch = "Cache contents do not match";

        public const string sIllegalArrayDimension = "The dimensionality of the array is not valid";

        /// <summary>
        /// Text for an AllowObjectDestruction call that has no earlier matching
        /// DelayObjectDestruction call.
        /// </summary>
        public const string sAllowObjectDestructionMatchingCallMissing = "AllowObjectDestruction called without a previous matching call to DelayObjectDestruction";

        public const string sObjectNotDestroyable = "object is not destroyable. It is either modified or existing.";
        /// <summary>
        /// {0} is placed in front of .InitializeObject in the message.
        /// </summary>
        public const string sCantInstansiateAbstract = "{0}.InitializeObject: Can't instantiate abstract class";
        public const string sCannotDestroyDirectly = "Cannot destroy an Object directly. Call Id.Unload to unload from memory or Delete to delete object" ;
        public const string sNoMemberWithName = "{0}: No member named {1}";
        /// <summary>
        /// {0} comes before the colon in this message and in the next one.
        /// </summary>
        public const string sCannotMakePersistent = "{0}: Can't make object persistent";
        public const string sCannotMakeLinkPersistent = "{0}: Can't make link object persistent. Linked object is transient.";
    
        /// <summary>
        /// Three placeholders: {0}.{1} first, then {2} in parentheses.
        /// </summary>
        public const string sObjectIDIsInternal = "Internal error {0}.{1} ({2}): Owning object has internal ID";
        public const string sObjectNotAssigned = "The referenced object is null";
        public const string sElementNotObject = "Element is not an object";
        public const string sNoSuitableConstructorFound = "No suitable constructor found";
		public const string sElementIsReadOnly = "Element is ReadOnly";
		public const string sListIsReadOnly = "list is read only";
		/// <summary>
		/// Same name as in BORepresentationConst, but with the wording that class uses for
		/// sPreDeleteRaisedException.
		/// </summary>
		public const string sPreDeleteFailed = "object cannot be deleted because PreDelete raised an exception";
        public const string sParameterNotReferingAnEcoObject = "Does not refer to a Eco object";
        public const string sCannotDeleteDeletedObject = "Cannot delete an object that is already deleted";
        /// <summary>
        /// Unlike the BORepresentationConst text, this one ends after the quoted {0}.{1} and does
        /// not name OnDeleteReasonSolve.
        /// </summary>
        public const string sCannotDeleteObject = "Cannot delete object, the relation \"{0}.{1}\" is not empty";
        public const string sCannotSetAssociationEndDirectly = "Cannot set this association end directly";
        public const string sCannotSetOrderNo_NotAReference = "Cannot set order number. Member is not an object reference.";
        public const string sIncompatibleAssignment = "Tried to assign a value to {0}.{1} that is not compatible with the model (was: {2}, expected {3})";
        public const string sNoObjectsInParameter = "No objects in parameter";
        public const string sClassNotVersioned = "Class {0} is not versioned";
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
     
        public const string sEcoTypeLacksNetClass = "Eco type {0} lacks corresponding .NET class";
        public const string sInvalidCallToInternalConstructor = "Invalid call to internal constructor. Call Create(ServiceProvider) instead";
        public const string sUnknownMethodOnClass = "Class {0} has no method called {1}";
        public const string sCannotSetStateAttributeDirectly = "Cannot set State attribute directly";
        public const string sAttributeDoesNotAllowNull = "Attribute {0}.{1} does not allow NULL values";
		public const string CacheNotActive = "The cache is not active";
		public const string sIncompatibleTypesInSetAsObject = "Trying to set {0}.{1} to a {2} (value: {3}), but it is declared as a {4}";

        /// <summary>
        /// Trigger argument checks: {0} is the trigger, then the found and the expected parameter
        /// counts. For example: Trigger Ship: found 1 parameters, expected 2.
        /// </summary>
        public const string sWrongParamCount = "Trigger {0}: found {1} parameters, expected {2}";
        /// <summary>
        /// {0} is the trigger, {1}[{2}] the parameter, {3} the expected type and {4} the found
        /// type. The order is expected before found, the reverse of the line above.
        /// </summary>
        public const string sInvalidParamType = "Trigger {0} Parameter {1}[{2}], Expected {3}, found {4}";
        
        /// <summary>
        /// State machine lookups; each takes the state, region or trigger name that was not found
        /// in {0}.
        /// </summary>
        public const string sUnknownStateName = "Statemachine contains no state named {0}";
        public const string sUnknownRegionName = "Statemachine contains no region named {0}";
        public const string sUnknownTriggerName = "Statemachine contains no trigger named {0}";
        /// <summary>
        /// {0} is the state, {1} the trigger, and {2} and {3} are the two guard expressions that
        /// were both valid.
        /// </summary>
        public const string sAmbiguousTransitionsForTrigger = "State {0} has ambiguous transitions for trigger {1}, guards \"{2}\", \"{3}\" both valid";
        public const string sNoValidInitialTransition = "No valid initial transition from State {0} in class {1}";
        /// <summary>
        /// Placeholders in order: {0} is the trigger, {1} the state and {2} the class.
        /// </summary>
        public const string sNoTransition = "Unable to find a transition for trigger {0} from state {1} in class {2}";

	}
}
