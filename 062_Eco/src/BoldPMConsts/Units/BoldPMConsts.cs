/*
 * Holds the message texts of the persistence-mapping layer as constants. They cover invalid
 * OR-mappings, key and alias problems, fetch and update failures and optimistic locking, plus log
 * lines for creating, cleaning and validating the database. Most are composite format strings
 * whose numbered placeholders are filled by string.Format or by a formatter such as BoldPMLogFmtx,
 * so the number and order of arguments must match the braces in each text. Three texts begin with
 * "//", which marks them as comment-style lines.
 */
namespace BoldPMConsts.Units {
	
	public class BoldPMConsts {

		/// <summary>
		/// Both texts take the alias name as their only argument, {0}.
		/// </summary>
		public const string sAliasHasNoIdKey = "Alias {0} has no id-key. Required for this operation";
		public const string sAliasHasCompositeKey = "Alias {0} has a composite key. Not supported for this operation";
		public const string sUnknownTypeOfExternalVarValue = "Unhandled type of ExternalVarValue: {0}";
		/// <summary>
		/// {0} and {1} are joined by a dot, so a type name Mapper and a method name Fetch give
		/// "Mapper.Fetch: Abstract error".
		/// </summary>
		public const string sAbstractError = "{0}.{1}: Abstract error";
		public const string sCallToAbstractMethodOnCustomMapper = "This method is abstract, implement custom method as {0}.{1}";
		/// <summary>
		/// {0} goes in front of the method name PMFetchClassWithCondition, and {1} is the name of
		/// the condition type that was actually received.
		/// </summary>
		public const string sConditionWrongType = "{0}.PMFetchClassWithCondition: Condition must be a ConditionWithClass, not a {1}";
		
		/// <summary>
		/// In both texts {0} is the subclass and {1} its super class, so swapping the arguments
		/// reverses the meaning.
		/// </summary>
		public const string sSuperClassNotVersioned = "Class {0} is versioned, but not its super class {1}";
		public const string sSuperClassNotPersistent = "Class {0} has a non-persistent super class {1}";
		/// <summary>
		/// It has no placeholders, so string.Format ignores any arguments passed with it.
		/// </summary>
		public const string sObjectListIsEmpty = "ObjectIdList is empty";
		/// <summary>
		/// The ids share the single placeholder {0} inside the parentheses, so they must arrive
		/// already joined into one string.
		/// </summary>
		public const string sInvalidMapping_TypeForAbstractIndeterminable = "Invalid mapping, Unable to determine the type of the following IDs ({0}) of approx (abstract) type {1}";
		/// <summary>
		/// The escaped quotes put literal double quotes around the words stray pointer.
		/// </summary>
		public const string sInvalidMapping_UnableToDetermineTypeForSecondaryKey = "Unable to determine the type of the following secondary key ({0}) of approx type {1}. This is probably a \"stray pointer\"";
		public const string sInvalidMapping_DiscriminatorHasNoDefinedValueForClass = "Discriminator {0} has no defined value for class {1}";
		public const string sKeyHasMultipleImplementationsMappedToAttributes = "Key {0}.{1} is implemented in multiple aliases where more than one key implementation is mapped to attributes";

		/// <summary>
		/// The sInvalidMapping_ texts that follow mostly name a member as {0}.{1}, owner before
		/// member, and add any further arguments after that.
		/// </summary>
		public const string sInvalidMapping_MappingMissingForConcreteMember = "Member {0}.{1} does not have any persistence mapping defined";
		public const string sInvalidMapping_MissingClassDef = "Missing persistence mapping definition for class {0}";
		/// <summary>
		/// Takes three arguments: {0}.{1} is the attribute and {2} the id it is mapped to.
		/// </summary>
		public const string sInvalidMapping_MultiColumnAttributesNotSupportedForIdColumns = "Attribute {0}.{1} has more than one column, and is mapped to an id ({2})";
		/// <summary>
		/// Takes five arguments: {0}.{1} is the attribute, {2} the key, and {3} and {4} the two
		/// conflicting mappings, written as "{3} vs {4}".
		/// </summary>
		public const string sInvalidMapping_IncompatibleAttributeMappingsForKey = "Attribute {0}.{1} and key {2} have incompatible attribute mappings ({3} vs {4})";
		public const string sKeyHasNoImplementationMappedToAttributes = "Key {0} in class {1} has to be mapped to the same columns as some attribute";
		/// <summary>
		/// Takes class {0}, alias {1} and key {2}, and the text also spells out the supported shape
		/// of a secondary key.
		/// </summary>
		public const string sInvalidMapping_UnsupportedComplexityInSecondaryKey = "In class {0}, alias {1} the complexity of the secondary key {2} is unsupported. Currently, secondary keys must be single column, and no discriminators or constant columns";
		/// <summary>
		/// Takes four arguments: {0} and {3} are both alias names, {1} is the main alias and {2} is
		/// the class.
		/// </summary>
		public const string sInvalidMapping_UnableToFindJoinToMainAlias = "Unable to find join between alias {0} and main alias {1} in class {2}. Main alias must implement one of the keys in alias {3}";
		/// <summary>
		/// {0} and {1} are the two members, {2} the class and {3} the column they share.
		/// </summary>
		public const string sInvalidMapping_TwoMembersStoredInSameColumn = "Two members ({0} and {1}) for class {2} are stored in the same column ({3})";
		public const string sInvalidMapping_NoMappingForAttribute = "Attribute {0}.{1} has no persistence mapping";
		public const string sInvalidMapping_NoMappingForSingleLink = "Single link {0}.{1} has no persistence mapping";
		public const string sInvalidMapping_NoMappingForLinkObjectLink = "Link object single link {0}.{1} has no persistence mapping";
		/// <summary>
		/// {2} is the alias name that could not be found.
		/// </summary>
		public const string sInvalidMapping_UnknownAliasForMember = "Persistence mapping for member {0}.{1} refers to an alias that does not exist ({2})";
		public const string sInvalidMapping_NoKeysForConcreteClass = "Class {0} does not define any keys";
		public const string sInvalidMapping_NoIdKeyForConcreteClass = "Class {0} does not define any of its keys as id";
		/// <summary>
		/// {2} is the quoted key and {3} the class searched. The next text splits the key into
		/// {2}.{3} and adds {4} for the missing class, so it takes five arguments.
		/// </summary>
		public const string sInvalidMapping_InvalidSingleLinkKeyDef = "Single link {0}.{1} refers to a key \"{2}\", but this key does not exist in {3}";
		public const string sInvalidMapping_InvalidSingleLinkKeyDefClass = "Single link {0}.{1} refers to a key \"{2}.{3}\", but the class \"{4}\" does not exist in the model";
		public const string sInvalidMapping_NonStoredMemberHasMapping = "Member {0}.{1} is not stored in the object, and should not have a mapping defined";
		public const string sInvalidMapping_AttributesUsedAsKeysCanNotAllowNull = "Attribute {0}.{1} is used as a key. It must not allow NULL";
		public const string sInvalidMapping_TemporalDbWithSecondaryKeyIndices = "Temporal databases can not have single links that refer to secondary keys";
		/// <summary>
		/// Together the three AutoInc texts cover every failing case. An AutoInc id mapper needs
		/// exactly one IsAutoInc key implementation: none gives the first text, two or more give
		/// the second, and IsAutoInc implementations without such a mapper give the third.
		/// </summary>
		public const string sInvalidMapping_ClassWithAutoIncMapperButNoAutoIncKeyImpl = "Class {0} has an AutoInc id mapper but none of the key implementations defines \"IsAutoInc\"";
		public const string sInvalidMapping_ClassWithAutoIncMapperandMultipleAutoIncKeyImpls = "Class {0} has an AutoInc id mapper and more than one key implementation defines \"IsAutoInc\"";
		/// <summary>
		/// The key comes first in {0} and its class second in {1}, the reverse of the two texts
		/// above.
		/// </summary>
		public const string sInvalidMapping_ClassWithAutoIncKeyImplsButNoAutoIncKeyMapper = "Key {0} (in class {1}) has key implementations that are \"IsAutoInc\", but the id mapper is not an AutoInc key mapper";
		public const string sInvalidMapping_AttributeThatIsIdIsNotMarkedAsFreezeInModel = "{0}.{1} is mapped to the same column as the key \"{1}\". {0}.{1} must have \"SaveAction = Freeze\" set in the model";
		/// <summary>
		/// {0} is the repeated alias name, shown in quotes.
		/// </summary>
		public const string sInvalidMapping_DuplicateAliasName = "Duplicate alias name \"{0}\" in mapping file";
		/// <summary>
		/// {0} is the quoted name that has no key mapper. The next text adds {1} for the configured
		/// mapper that does not implement IKeyMapper.
		/// </summary>
		public const string sNoKeyMapperFound = "No key mapper found for \"{0}\". Please update your persistence handle (property SqlDatabaseConfig.KeyMappers)";
		public const string sIdMapperHasInvalidType = "The key mapper configured for {0} ({1}) does not implement the interface IKeyMapper";
		

		/// <summary>
		/// Both texts end with a colon and a space, so the errors can be appended right after them.
		/// </summary>
		public const string sModelErrors = "Model errors: ";
		public const string sMappingErrors = "Mapping errors: ";
		/// <summary>
		/// Neither text takes an argument, and the "Internal:" prefix sets them apart from the user
		/// mapping errors above.
		/// </summary>
		public const string sMappingIsNotResolved = "Internal: ORMapping is not resolved";
		public const string sMappingIsNotValidated = "Internal: ORMapping is not validated";
		public const string sTriedUpdateColumnMappedAsKey = "Tried to update data in an attribute {0}.{1} in a column that is also mapped to a key";
		/// <summary>
		/// Takes four arguments: {0}.{1} names the caller, and {2}:{3} fill the parentheses,
		/// separated by a colon.
		/// </summary>
		public const string sSomeColumnsNotFoundInTable = "{0}.{1}: Some columns not found in table ({2}:{3})";
		public const string sCyclicReferencesInUpdateBlock = "Cyclic references between objects in update block";
		public const string sUnknownMember = "Unknown Member: {0}.{1}";
		public const string sClockLogIsNotEnabled = "Clocklog is not enabled, unable to perform time/version conversions";
		/// <summary>
		/// {0} goes in front of the method name CompareFields.
		/// </summary>
		public const string sCannotCompareNonStoredLink = "{0}.CompareFields: Can not be called for this class, it is not stored";
		
		/// <summary>
		/// The text refers to objects but has no placeholder for them, only the link {0}.{1}.
		/// </summary>
		public const string sOptimisticLockingOnLinkFailed = "Optimistic Locking failed for {0}.{1} for the following objects";
		/// <summary>
		/// In both texts {0} goes in front of PMFetch; they reject an object list that mixes
		/// classes or mixes timestamps.
		/// </summary>
		public const string sObjectListNotHomogenous = "{0}.PMFetch: Not homogenous Object-list";
		public const string sObjectListContainsMultipleTimeStamps = "{0}.PMFetch: Object list contains multiple timestamps";
		/// <summary>
		/// Takes four arguments. With 10, 3, Order and Lines it reads "Fetched 10 ids for 3
		/// non-embedded links Order.Lines".
		/// </summary>
		public const string sLogFetchedIDsForNonEmbeddedLinks = "Fetched {0} ids for {1} non-embedded links {2}.{3}";
		public const string sUnableToFindAJoinBetweenAliases = "Alias {0} and {1} does not share any common key implementation";
		/// <summary>
		/// The two texts differ only in the "Internal Error" prefix and in the advice to mark the
		/// link as constrained; both take the link as {0}.{1}.
		/// </summary>
		public const string sInternalIdInSingleLink = "Internal Error: When storing link {0}.{1}, the link referred to an internal object id. The object at the other end must be stored first.";
		public const string sInternalIdInSingleLink2 = "When storing link {0}.{1}, the link referred to an internal object id. The object at the other end must be stored first. Please mark the link as a constrained link in the OR-mapping";
		/// <summary>
		/// This is the write counterpart of the next text, which reports the same unassigned link
		/// {0}.{1} on reading.
		/// </summary>
		public const string sInnerLinkWriteNull = "Attempt to store Link object with link {0}.{1} unassigned";
		public const string sInnerLinkReadNull = "Read Link object with link {0}.{1} unassigned";

		/// <summary>
		/// Log lines for setting up and cleaning storage. The table texts take only the table name
		/// {0}, except sLogErrorDeletingTable, which adds the error text in {1}.
		/// </summary>
		public const string sLogWritingTableNames = "Writing TableNames";
		public const string sLogInitializingDefaultPS = "Initializing Default Persistent Storage";
		public const string sLogCommittingInitialData = "Committing changes to initial data";
		public const string sLogCreatingTables = "Creating tables";
		public const string sLogCleaningPS = "Cleaning Persistent Storage";
		public const string sLogDeletingTable = "Deleting Table: {0}";
		public const string sLogKeepingTable = "Keeping Table: {0}";
		public const string sLogErrorDeletingTable = "Error Deleting Table {0}: {1}";
		public const string sLogCreatingTable = "Creating Table: {0}";
		public const string sLogCommitingMetaDataChanges = "Committing changes to metadata";
		public const string sLogRollBackMetaDataChanges = "Rolling back changes to metadata";


		/// <summary>
		/// {0} is the quoted name in both texts, and both point to
		/// SqlDatabaseConfig.PersistenceMappers; they differ only in which kind of mapping was
		/// missing.
		/// </summary>
		public const string sNoAttributeMapperFound = "No attribute mapper found for \"{0}\". Please update your persistence handle (property SqlDatabaseConfig.PersistenceMappers)";
		public const string sNoSingleColumnMappingFound = "No single column mapping found for \"{0}\". Please update your persistence handle (property SqlDatabaseConfig.PersistenceMappers)";
		public const string sNoTablesDefined = "The schema to be produced contains no tables. Possible causes: Model is empty, all classes are transient or no packages selected.";
		public const string sColumnHasNoType = "{0}.{1} has no column type";
		public const string sChildMappedClassesNotSupported = "ChildMapped classes not supported: {0}";
		/// <summary>
		/// {1} is enclosed in square brackets, while {0} stands alone.
		/// </summary>
		public const string sUnableToJoinAliases = "Unable to find a (one step) join between alias {0} and [{1}]";
		public const string sCannotFindSQLSymbol = "Unable to find SqlSymbol for \"{0}\"";
		public const string sOrderByArgumentMustBeMember = "Argument to OrderBy must be a Member";
		/// <summary>
		/// Together with the text above, this sets the two rules for an OrderBy argument: it must
		/// be a member, and that member must have exactly one column.
		/// </summary>
		public const string sOrderByArgumentMustHaveOneColumn = "Argument to OrderBy must have exactly 1 column";
		/// <summary>
		/// Spells out the four accepted sort forms, two enum literals and two symbols.
		/// </summary>
		public const string sUnknownSortDirection = "OrderByGeneric requires the ordering-criteria to be one of OclSortDirection::ascending, OclSortDirection::descending, #ascending or #descending";
		public const string sAliasesDoesNotShareIdKey = "Aliases {0} and {1} can not be joined on an id-key";

		/// <summary>
		/// Both this text and the next report a database that is not opened; the next one begins
		/// with "//" and takes no argument.
		/// </summary>
		public const string sDBMustBeOpened = "Database must be opened before structure validation is performed!";
		public const string sDBNotOpened = "// Database is not opened. Unable to perform any validation!";
		public const string sLogProcessingClass = "Processing class {0}";
		/// <summary>
		/// Begins with "//", as the next text does; {0} is the list of required columns.
		/// </summary>
		public const string sRemedyUnsupportedTypes = "// Required column(s) {0} has unsupported type(s)";
		public const string sRemedyAddMissingEntries = "// add missing entries into {0}";
		/// <summary>
		/// Headers for the validation report. This text and sLogNotFoundInChildTable take table {0}
		/// and a parent or child table {1}, and sLogTypeMismatch takes two table names.
		/// </summary>
		public const string sLogNotFoundInParentTable = "The following objects exists in {0}, but not in parent table {1}";
		public const string sLogTypeMismatch = "The following objects have different type in table {0} and {1}";
		public const string sLogNotFoundInChildTable = "The following objects exists in {0}, but not in child table {1}";
		/// <summary>
		/// This text takes no argument, while the next two take the link class {0}; all three end
		/// with a colon, so the rows found can follow.
		/// </summary>
		public const string sLogLinkObjectDuplicates = "The following link objects are duplicates:";
		public const string sLogDanglingLinkObjects = "The following link objects (class {0}) have links to non-existing objects:";
		public const string sLogHalfDanglingLinkObjects = "The following link objects (class {0}) have empty links in one direction:";
		/// <summary>
		/// Takes class {0} and location {1}; the next text takes the class and the link names.
		/// </summary>
		public const string sLogObjectsHaveInvalidLinks = "The following objects of class {0} have invalid links in {1}:";
		public const string sLogLinkDirectionMissing = "The following objects of class {0} have single links ({1}) pointing to objects that do not point back (they might point elsewhere):";
		public const string sLogTypeIsWrong = "The following objects are in table {0}, but with an illegal type:";
		public const string sLogCheckingTable = "Checking table {0}";
		/// <summary>
		/// Takes three arguments: table {0} and column {1} joined by a dot, then the SQL type {2}
		/// in parentheses.
		/// </summary>
		public const string sLogColumnMissing = "Column missing: {0}.{1} (SQLType: {2})";
		/// <summary>
		/// With table ORDERS and column list ID the text reads "Index missing: ORDERS.(ID)".
		/// </summary>
		public const string sLogIndexMissing = "Index missing: {0}.({1})";
		/// <summary>
		/// The count {0} comes first, and the text ends with a colon and a space so the values can
		/// follow.
		/// </summary>
		public const string sLogNullValuesFound = "{0} Null-values found in Table {1}, Column {2}: ";
		public const string sLogTableDoesNotExist = "Table {0} does not exist";
		public const string sLogDatabaseValidation = "Database validation";
		public const string sLogInconsistenciesFound = "Inconsistencies found";
		public const string sLogValidationFailed = "Database validation failed: {0}";

		/// <summary>
		/// Optimistic-locking texts: this one takes no argument, the next takes type {0}, and
		/// sOptimisticLockingFailedOnColumn takes owner {0}, member {1} and id {2}.
		/// </summary>
		public const string sOptimisticLockingFailedOnTimeStamp = "Optimistic Locking failed on timestamp for the following Objects";
		public const string sOptimisticLockingFailedOnMissing = "Optimistic Locking failed for the following objects of type {0} because they did not exist in the database:";
		public const string sOptimisticLockingFailedOnColumn = "Optimistic Locking Failed for {0}.{1} (ID: {2})";
		/// <summary>
		/// This text pairs a name {0} with id {1}, while the next one shows the id alone.
		/// </summary>
		public const string sFailureIDs = "{0}: Id {1}";
		public const string sShortFailingIDs = "Id: {0}";
		/// <summary>
		/// In all three fetch log texts the count comes first in {0} and the class second in {1}.
		/// </summary>
		public const string sPMLogFetch = "Fetched {0} objects of class {1}";
		public const string sPMLogFetchIDs = "Fetched {0} IDs in class {1}";
		public const string sPMLogFetchMissing = "{0} objects of type {1} were missing";
		public const string sUnknownConditionType = "Unknown type of condition ({0})";
		/// <summary>
		/// {0} goes in front of the method name GetChangePoints.
		/// </summary>
		public const string sGetChangePointsNotSupported = "{0}.GetChangePoints: not supported on this member";
		public const string sLinkInAliasWithoutIDKeyNotSupported = "Links in aliases that does not contain an ID key is not yet supported";
		/// <summary>
		/// These are singular and plural pairs for reading query fields and for setting query
		/// parameters; all four take {0}.{1}.
		/// </summary>
		public const string sErrorReadingQueryField = "An error occurred when reading query field value for {0}.{1}";
		public const string sErrorSettingQueryParam = "An error occurred when setting query parameter value for {0}.{1}";
		public const string sErrorReadingQueryFields = "An error occurred when reading query field values for {0}.{1}";
		public const string sErrorSettingQueryParams = "An error occurred when setting query parameter values for {0}.{1}";

		/// <summary>
		/// Each text takes one argument and puts a label in front of it.
		/// </summary>
		public const string sErrorString = "Error: {0}";
		public const string sMessageString = "Message: {0}";
	}
}
