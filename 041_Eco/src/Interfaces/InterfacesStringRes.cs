/*
 * Holds the fixed English text for messages raised by the Eco interfaces layer. It covers O/R
 * mapping and XML mapping validation errors, SQL database configuration property descriptions,
 * model and package consistency errors, OCL and type errors, and state machine errors. Every
 * member is static and the class keeps no state. Messages without inputs are read-only properties
 * that return a literal. Messages with inputs are methods that pass their object arguments to
 * String.Format and fill placeholders by index. No call order is required and nothing is cached or
 * looked up at run time, so editing a literal changes that message at once for every caller.
 */
namespace Eco.Interfaces
{
    using System;

	/// <summary>
	/// Declares no fields and no instance members, so a message depends only on the literal and the
	/// arguments passed in. The class is sealed, which stops subclasses from extending the message
	/// set. It keeps the default public constructor, but an instance would expose nothing beyond
	/// the members of object, because static members cannot be reached through an instance in C#.
	/// </summary>
	public sealed class InterfacesStringRes
	{
		/// <summary>
		/// Each parameterless message is a get-only static property with the literal inside the
		/// getter, so callers read it like a field. Every read returns the same interned literal,
		/// so comparing two reads by reference or by value gives the same result.
		/// </summary>
		static public string sConnectionNotOpen { get { return "Connection not open"; } }
		/// <summary>
		/// The leading number is part of the literal and is not a format placeholder, so it appears
		/// verbatim in the returned text.
		/// </summary>
		static public string sUMVUseTimeStampRequired { get { return "148 Model has versioned classes, but the SQLDatabaseConfig does not have UseTimeStamp set to true"; } }
		/// <summary>
		/// Each parameterized message takes object arguments, so strings, numbers, types or model
		/// elements can all be passed. String.Format calls ToString on each argument, and a null
		/// argument becomes an empty string instead of throwing. Example: sDoesNotConform("Person",
		/// "IObject") returns "Person does not conform to IObject".
		/// </summary>
		static public string sDoesNotConform(object param0, object param1) { return String.Format("{0} does not conform to {1}",param0, param1); }
		/// <summary>
		/// The argument order decides the meaning: {0} is the value being tested and {1} is the
		/// expected kind. Example: sIsNotA(5, "String") returns "5 is not a String".
		/// </summary>
		static public string sIsNotA(object param0, object param1) { return String.Format("{0} is not a {1}",param0, param1); }
		/// <summary>
		/// Passing a System.Type prints its full name through Type.ToString. For example,
		/// typeof(string) gives "Argument is not a System.String".
		/// </summary>
		static public string sArgumentIsNotA(object param0) { return String.Format("Argument is not a {0}",param0); }
		static public string sElementIsReadOnly { get { return "Element is readonly"; } }
		/// <summary>
		/// The text "GetAsCollection&lt;T&gt;" is plain literal text. The property does no
		/// formatting, so the angle brackets need no escaping.
		/// </summary>
		static public string sUseGetAsCollection { get { return "Operation not implemented for collections, use GetAsCollection<T> instead."; } }
		static public string sReadBeforeSet { get { return "Attempt to read value before setting it"; } }
		static public string sObjectRefIsNull { get { return "Object reference is null"; } }
		static public string sMustBeACollectionType { get { return "Must be a Collection(IObject) type"; } }
		static public string sUnknownClassifierTypeForElement { get { return "unknown classifier type for element"; } }
		static public string sUnknownClassifierType { get { return "unknown classifier type"; } }
		/// <summary>
		/// Example: sNotEcoType(typeof(int)) returns "System.Int32 is not a type in the ECO
		/// typesystem". A null argument yields the text with an empty leading name.
		/// </summary>
		static public string sNotEcoType(object param0) { return String.Format("{0} is not a type in the ECO typesystem",param0); }
		static public string sListIsNull { get { return "List is null"; } }
		/// <summary>
		/// sWarning and sError are bare prefixes that end in a colon with no trailing space.
		/// Whatever joins them to a message has to supply its own separator.
		/// </summary>
		static public string sWarning { get { return "WARNING:"; } }
		static public string sError { get { return "ERROR:"; } }
		static public string sClassMappingWithNoName { get { return "Class mapping found with no name"; } }
		/// <summary>
		/// The duplicate-definition messages for classes, tables and columns each report the
		/// repeated name as {0}. The column variants also take the table name as a further
		/// argument.
		/// </summary>
		static public string sDuplicateClassDefinitions(object param0) { return String.Format("The class {0} is defined multiple times",param0); }
		static public string sDuplicateTableDefinitions(object param0) { return String.Format("The table {0} is defined multiple times",param0); }
		/// <summary>
		/// The column name is {0} and the table is {1}, the opposite of the order in
		/// sDuplicateColumnsWithDifferentCase on the next line.
		/// </summary>
		static public string sDuplicateColumnDefinitions(object param0, object param1) { return String.Format("The Column {0} is defined multiple times in table {1}",param0, param1); }
		/// <summary>
		/// The table comes first, then the two names that differ only by case. Example: ("PERSON",
		/// "Name", "NAME") returns "Duplicate columns with different case in table PERSON: Name,
		/// NAME".
		/// </summary>
		static public string sDuplicateColumnsWithDifferentCase(object param0, object param1, object param2) { return String.Format("Duplicate columns with different case in table {0}: {1}, {2}",param0, param1, param2); }
		/// <summary>
		/// The escaped \" sequences put real double quotes around the name. Example:
		/// sClassNotInModel("Foo") returns: There is no class called "Foo" in the model.
		/// </summary>
		static public string sClassNotInModel(object param0) { return String.Format("There is no class called \"{0}\" in the model",param0); }
		static public string sNoMappingForPersistentClass(object param0) { return String.Format("No mapping defined for persistent class {0}",param0); }
		static public string sClassContainsAliasWithNoName(object param0) { return String.Format("Class {0} contains an alias definition with no name",param0); }
		/// <summary>
		/// The alias messages print {0} and {1} as one dotted pair. Example:
		/// sAliasDoesNotSpecifyTable("Person", "Default") returns "Alias Person.Default does not
		/// specify a table".
		/// </summary>
		static public string sAliasDoesNotSpecifyTable(object param0, object param1) { return String.Format("Alias {0}.{1} does not specify a table",param0, param1); }
		static public string sAliasDoesNotSpecifyKeys(object param0, object param1) { return String.Format("Alias {0}.{1} does not specify any keys",param0, param1); }
		static public string sAliasContainsKeyWithNoName(object param0, object param1) { return String.Format("Alias {0}.{1} contains a key implementation with no name",param0, param1); }
		/// <summary>
		/// The key-implementation messages print a three-part dotted path {0}.{1}.{2}. Here the
		/// literal also wraps the attribute name ImplementsKey in escaped double quotes.
		/// </summary>
		static public string sKeyImplementationMissingImplementsKey(object param0, object param1, object param2) { return String.Format("Key implementation {0}.{1}.{2} does not specify the \"ImplementsKey\" attribute",param0, param1, param2); }
		static public string sKeyRefersToNonExistingKey(object param0, object param1, object param2) { return String.Format("Key implementation {0}.{1}.{2} refers to a non-existing key definition",param0, param1, param2); }
		/// <summary>
		/// The fourth argument, the key definition, is printed separately after the dotted path.
		/// Example: ("Person", "Default", "Id", "PK") returns "Key implementation Person.Default.Id
		/// and key definition PK differs in column count".
		/// </summary>
		static public string sKeyColumnCountDiffers(object param0, object param1, object param2, object param3) { return String.Format("Key implementation {0}.{1}.{2} and key definition {3} differs in column count",param0, param1, param2, param3); }
		/// <summary>
		/// The fourth argument, the discriminator column, is placed in parentheses after the dotted
		/// path. Passing null leaves the parentheses empty: "()".
		/// </summary>
		static public string sKeyImplementationHasUndefinedDiscriminatorColumn(object param0, object param1, object param2, object param3) { return String.Format("Key implementation {0}.{1}.{2} references a discriminator column ({3}) that is not defined by a discriminator implementation",param0, param1, param2, param3); }
		static public string sKeyHasConstantColumnWithNoName(object param0, object param1, object param2) { return String.Format("Key implementation {0}.{1}.{2} contains a constant column with no column name",param0, param1, param2); }
		static public string sKeyHasConstantColumnWithNoValue(object param0, object param1, object param2) { return String.Format("Key implementation {0}.{1}.{2} contains a constant column with no value",param0, param1, param2); }
		static public string sTypeConditionRefersToUndefinedDiscriminator(object param0, object param1) { return String.Format("Type condition in class {0} refers to a discriminator {1}), that is not defined",param0, param1); }
		/// <summary>
		/// The third argument, the discriminator, appears in parentheses. The first two arguments
		/// form the dotted alias path.
		/// </summary>
		static public string sTypeDiscriminatorImplementationRefersToUnknownDiscriminator(object param0, object param1, object param2) { return String.Format("Type discriminator in alias {0}.{1} refers to a type discriminator ({2}) that is not defined in any superclass",param0, param1, param2); }
		/// <summary>
		/// This takes four arguments: the dotted alias path from {0} and {1}, the unknown column
		/// from {2} in parentheses, and the table from {3} at the end.
		/// </summary>
		static public string sTypeDiscriminatorImplementationRefersToUnknownColumn(object param0, object param1, object param2, object param3) { return String.Format("Type discriminator in alias {0}.{1} refers to an unknown column ({2}) in table {3}",param0, param1, param2, param3); }
		static public string sAttributeNotInModel(object param0, object param1) { return String.Format("Attribute {0}.{1} does not exist in model",param0, param1); }
		/// <summary>
		/// Unlike sAttributeNotInModel on the previous line, this reports a name that does exist in
		/// the model but is not an attribute. Both take the same two arguments in the same order.
		/// </summary>
		static public string sAttributeDefinedButNotInModel(object param0, object param1) { return String.Format("{0}.{1} is defined as an attribute, but it is not an attribute in the model",param0, param1); }
		static public string sFeatureHasNoName(object param0) { return String.Format("Feature definition in class {0} does not have a name",param0); }
		static public string sSingleLinkNotInModel(object param0, object param1) { return String.Format("Single link {0}.{1} does not exist in model",param0, param1); }
		/// <summary>
		/// This is the single-link counterpart of sAttributeDefinedButNotInModel and takes the same
		/// dotted pair of arguments.
		/// </summary>
		static public string sSingleLinkDefinedButNotInModel(object param0, object param1) { return String.Format("{0}.{1} is defined as a single link, but it is not an association end in the model",param0, param1); }
		static public string sFeatureDoesNotSpecifyAlias(object param0, object param1) { return String.Format("Feature definition {0}.{1} does not specify an alias",param0, param1); }
		static public string sInvalidSuperClassReference(object param0, object param1) { return String.Format("Invalid super class reference in class {0} (refers to {1})",param0, param1); }
		/// <summary>
		/// The third argument is the invalid alias and is printed as-is after the dotted feature
		/// path, with no quotes.
		/// </summary>
		static public string sFeatureHasInvalidAlias(object param0, object param1, object param2) { return String.Format("Feature definition {0}.{1} refers to an invalid alias {2}",param0, param1, param2); }
		static public string sFeatureDoesNotSpecifyColumns(object param0, object param1) { return String.Format("Feature definition {0}.{1} does not specify any columns",param0, param1); }
		static public string sSingleLinkDoesNotSpecifyKey(object param0, object param1) { return String.Format("Single link definition {0}.{1} does not specify a valid key",param0, param1); }
		/// <summary>
		/// The class that the key points at is {2}, in parentheses. Example: ("Order", "Customer",
		/// "Client") returns "Key in single link definition Order.Customer refers to a class
		/// (Client) that does not exist in model".
		/// </summary>
		static public string sSingleLinkKeyRefersToUndefinedClass(object param0, object param1, object param2) { return String.Format("Key in single link definition {0}.{1} refers to a class ({2}) that does not exist in model",param0, param1, param2); }
		/// <summary>
		/// {2} is the key name and {3} is the class it was looked up in, in that order, printed as
		/// separate words rather than a dotted path.
		/// </summary>
		static public string sSingleLinkKeyRefersToUndefinedKey(object param0, object param1, object param2, object param3) { return String.Format("Key in single link definition {0}.{1} refers to a key ({2}) in class {3}, but such a key is not defined",param0, param1, param2, param3); }
		/// <summary>
		/// This forms two dotted paths: {0}.{1} for the link and {2}.{3} for the key. Example:
		/// ("Order", "Customer", "Customer", "Id") returns "... Order.Customer does not have the
		/// same number of columns as key Customer.Id".
		/// </summary>
		static public string sSingleLinkKeyColumnCountDiffers(object param0, object param1, object param2, object param3) { return String.Format("Single link definition {0}.{1} does not have the same number of columns as key {2}.{3}",param0, param1, param2, param3); }
		static public string sKeyHasNoName(object param0) { return String.Format("Key definition in class {0} does not have a name",param0); }
		/// <summary>
		/// The key name is wrapped in escaped double quotes. The class is printed bare after it.
		/// </summary>
		static public string sInvalidMapping_DuplicateKeyDefs(object param0, object param1) { return String.Format("Key \"{0}\" is defined in class {1} but it is already defined in a superclass",param0, param1); }
		/// <summary>
		/// This has the same layout as sInvalidMapping_DuplicateKeyDefs, with the discriminator
		/// name in quotes as {0} and the class as {1}.
		/// </summary>
		static public string sInvalidMapping_DuplicateDiscriminatorDefs(object param0, object param1) { return String.Format("Discriminator \"{0}\" is defined in class {1} but it is already defined in a superclass",param0, param1); }
		static public string sInvalidMapping_DuplicateAutoIncImplForKeyDef(object param0) { return String.Format("KeyDefinition {0} has multiple implementations marked as IsAutoInc",param0); }
		static public string sInvalidMapping_AliasDefinesNoKeys(object param0, object param1) { return String.Format("The alias \"{0}\" defined in class {1}, does not implement any keys",param0, param1); }
		/// <summary>
		/// {0} is the discriminator and {1} is the class whose value conflicts with a value marked
		/// final higher up.
		/// </summary>
		static public string sInvalidMapping_TypeCondOverridesFinalValue(object param0, object param1) { return String.Format("A discriminator value for discriminator {0} is defined in class {1} but it is marked as final in a superclass",param0, param1); }
		/// <summary>
		/// This takes four arguments. The last two, the conflicting aliases, appear together in
		/// parentheses joined by "and".
		/// </summary>
		static public string sInvalidMapping_DuplicateAutoIncKeyImpl(object param0, object param1, object param2, object param3) { return String.Format("The key definition {0} for class {1} has multiple autoinc key implementations (in alias {2} and {3})",param0, param1, param2, param3); }
		static public string sKeyHasEmptySignature(object param0, object param1) { return String.Format("Key definition {0}.{1} has an empty signature",param0, param1); }
		/// <summary>
		/// The placeholders are used out of order: {2}, the signature, appears first in quotes and
		/// {0}.{1} follows. Because String.Format resolves by index, arguments are still passed in
		/// index order. Example: ("Person", "Id", "Int32") returns: There is no persistence mapper
		/// defined for "Int32" in key definition Person.Id, check your SqlDatabaseConfig.
		/// </summary>
		static public string sKeyHasUnknownSignature(object param0, object param1, object param2) { return String.Format("There is no persistence mapper defined for \"{2}\" in key definition {0}.{1}, check your SqlDatabaseConfig",param0, param1, param2); }
		static public string sDiscriminatorDefSignatureEmpty(object param0, object param1) { return String.Format("Discriminator definition {0}.{1} has an empty signature",param0, param1); }
		/// <summary>
		/// {1} is the ancestor class and is printed in parentheses after the class given as {0}.
		/// </summary>
		static public string sClassCannotDefineID(object param0, object param1) { return String.Format("Class {0} can not define an id because an ancestor class ({1}) already defines an id",param0, param1); }
		static public string sClassIDRefersToUndefinedKey(object param0, object param1) { return String.Format("Class {0} defines an id that refers to a key ({1}) that does not exist",param0, param1); }
		static public string sMissingMappingForFeature(object param0, object param1) { return String.Format("There is no persistence mapping defined for {0}.{1}",param0, param1); }
		/// <summary>
		/// This takes three arguments: the discriminator name in quotes, then the two places where
		/// values were found, joined by "and".
		/// </summary>
		static public string sMultipleDiscriminatorValuesForClass(object param0, object param1, object param2) { return String.Format("Discriminator value for discriminator \"{0}\" is defined in both {1} and {2}",param0, param1, param2); }
		/// <summary>
		/// After the formatted part, the literal appends a fixed hint sentence about evolving the
		/// database, so the result is always two sentences.
		/// </summary>
		static public string sMissingDiscriminatorValuesForClass(object param0, object param1) { return String.Format("There is no discriminator value defined for discriminator \"{0}\" in class {1}. Most common reason is that you forgot to evolve the database.",param0, param1); }
		static public string sMissingIdForClass(object param0) { return String.Format("Class {0} does not define any id",param0); }
		static public string sMissingValueForDiscriminatorValue(object param0, object param1) { return String.Format("DiscriminatorValue {0} for class {1} does not specify a value",param0, param1); }
		static public string sMissingNameForDiscriminatorValue(object param0) { return String.Format("Class {0} specifies a DiscriminatorValue that has no name",param0); }
		static public string sMissingDiscriminatorForDiscriminatorImpl(object param0, object param1) { return String.Format("DiscriminatorImpl in alias {0}.{1} has no Discriminator",param0, param1); }
		/// <summary>
		/// {2} is printed first, before the dotted alias path {0}.{1}, even though it is the last
		/// argument.
		/// </summary>
		static public string sMissingColumnNameForDiscriminatorImpl(object param0, object param1, object param2) { return String.Format("DiscriminatorImpl {2} in alias {0}.{1} has no column name",param0, param1, param2); }
		/// <summary>
		/// Unlike the dotted messages above, this prints key implementation, alias and class as
		/// three separate words, in argument order {0}, {1}, {2}.
		/// </summary>
		static public string sAliasKeyRefersToNonExistingKey(object param0, object param1, object param2) { return String.Format("Key implementation {0} in alias {1} in class {2} refers to a key that is not defined",param0, param1, param2); }
		/// <summary>
		/// The XML element name {0} goes in parentheses, followed by the owning class {1} in a
		/// second pair of parentheses.
		/// </summary>
		static public string sUnknownElementInClass(object param0, object param1) { return String.Format("Unknown XML element ({0}) in class definition (class: {1})",param0, param1); }
		static public string sUnknownElementInTable(object param0, object param1) { return String.Format("Unknown XML element ({0}) in table definition (table: {1})",param0, param1); }
		/// <summary>
		/// This uses three arguments: the element as {0}, then the alias as the dotted pair
		/// {1}.{2}.
		/// </summary>
		static public string sUnknownElementInAlias(object param0, object param1, object param2) { return String.Format("Unknown XML element ({0}) in alias definition (alias: {1}.{2})",param0, param1, param2); }
		/// <summary>
		/// {3}, the key, is printed before {1}.{2}, the alias. Example: ("Foo", "Person",
		/// "Default", "Id") returns "Unknown XML element (Foo) in key implementation (key: Id in
		/// alias Person.Default)".
		/// </summary>
		static public string sUnknownElementInKey(object param0, object param1, object param2, object param3) { return String.Format("Unknown XML element ({0}) in key implementation (key: {3} in alias {1}.{2})",param0, param1, param2, param3); }
		static public string sMultipleIDsForClass(object param0) { return String.Format("Multiple id definitions for class {0}",param0); }
		static public string sFeatureAlsoDefinedInSuperclass(object param0, object param1) { return String.Format("The feature {0} in class {1} is already defined in a super class",param0, param1); }
		/// <summary>
		/// The word Children is inside escaped double quotes in the literal, so it is printed
		/// quoted.
		/// </summary>
		static public string sChildMappedConcreteClass(object param0) { return String.Format("Class {0} has table mapping \"Children\" but is not defined to be abstract",param0); }
		/// <summary>
		/// This member name has no leading "s", unlike most members here, so references use it
		/// exactly as spelled.
		/// </summary>
		static public string ParentMappedClassIsSubclassToChildMappedClass(object param0, object param1) { return String.Format("Class {0} is parentmapped, but subclass of a childmapped class ({1})",param0, param1); }
		/// <summary>
		/// This takes four arguments: the attribute as the dotted pair {0}.{1}, the persistence
		/// mapper name in quotes as {2}, and the type as {3}.
		/// </summary>
		static public string sUnableToFindMapperForAttribute(object param0, object param1, object param2, object param3) { return String.Format("Unable to find a mapper for attribute {0}.{1}, PMapper: \"{2}\", Type: {3}, please update your SqlDatabaseConfig.PersistenceMappers.",param0, param1, param2, param3); }
		static public string sOtherEndOfOrderedMultiLinkHasNoOrderColumn(object param0, object param1, object param2) { return String.Format("The single link end ({0}.{1}) of an ordered association {2} lacks an OrderColumn",param0, param1, param2); }
		static public string sClassDefinedInMultipleConfigs(object param0) { return String.Format("O/R mapping for class {0} is defined in multiple configurations",param0); }
		static public string sNoClassDefinitionsInDocument { get { return "Could not find any class definitions in XML document"; } }
		static public string sDuplicateAliasInClass(object param0, object param1) { return String.Format("Duplicate alias definitions ({0}) in class {1}",param0, param1); }
		static public string sDuplicateKeysInClass(object param0, object param1) { return String.Format("Duplicate key definitions ({0}) in class {1}",param0, param1); }
		static public string sDuplicateKeysInAlias(object param0, object param1, object param2) { return String.Format("Duplicate key implementation definitions ({0}) in alias {1}.{2}",param0, param1, param2); }
		static public string sMultipleTypeConditionsForClass(object param0) { return String.Format("Multiple type conditions for class {0}",param0); }
		/// <summary>
		/// The text "&lt;class&gt;.&lt;key&gt;" is literal and is printed unchanged. String.Format
		/// treats only braces as special, so angle brackets pass through.
		/// </summary>
		static public string sInvalidSyntaxForKeyInSingleLink(object param0, object param1) { return String.Format("Invalid syntax in key reference for single link {0}.{1}. Key references should be <class>.<key>",param0, param1); }
		static public string sDuplicateFeatureDefinitionsInClass(object param0, object param1) { return String.Format("The feature {0} in class {1} is defined multiple times",param0, param1); }
		static public string sUnknownDatabaseInAlias(object param0, object param1, object param2) { return String.Format("Unknown database {0} in alias {1}.{2}",param0, param1, param2); }
		static public string sUnknownDatabaseInClass(object param0, object param1) { return String.Format("Unknown database \"{0}\" in class \"{1}\"",param0, param1); }
		static public string sUnknownTableInAlias(object param0, object param1, object param2) { return String.Format("Unknown table {0} in alias {1}.{2}",param0, param1, param2); }
		static public string sUnknownColumnInSingleLink(object param0, object param1, object param2) { return String.Format("Unknown Column {0} in single link {1}.{2}",param0, param1, param2); }
		static public string sUnknownColumnInAttribute(object param0, object param1, object param2) { return String.Format("Unknown Column {0} in attribute {1}.{2}",param0, param1, param2); }
		static public string sMissingTableInAlias(object param0, object param1) { return String.Format("Missing table in alias {0}.{1}",param0, param1); }
		static public string sNoFileNameForXmlMappingFile { get { return "No file name specified for XML OR-Mapping file"; } }
		static public string sUnknownColumnNameInDiscriminatorColumn(object param0, object param1, object param2) { return String.Format("Unknown DiscriminatorColumn name ({0}) in alias {1}.{2}",param0, param1, param2); }
		static public string sUnknownColumnNameInKeyImpl(object param0, object param1, object param2) { return String.Format("Unknown column name ({0}) for KeyImpl in alias {1}.{2}",param0, param1, param2); }
		/// <summary>
		/// This member also has no "s" prefix. It formats the column as the dotted pair {0}.{1}.
		/// </summary>
		static public string MissingTypeForColumn(object param0, object param1) { return String.Format("Missing type for column: {0}.{1}",param0, param1); }
		/// <summary>
		/// From here on, many members are descriptive help texts for configuration properties
		/// rather than errors. The example names quoted inside them are plain literal text.
		/// </summary>
		static public string PropertyMapperTypeName { get { return "Name of persistence mapper (FQN, e.g. Eco.Persistence.Default.StringAsVarChar)."; } }
		static public string PropertyName { get { return "Name of attribute or type (e.g. Person.FirstName or System.String)."; } }
		/// <summary>
		/// The category literals contain a vertical bar character, which is returned verbatim
		/// because the getter does no processing.
		/// </summary>
		static public string sCategoryPersistenceTuning { get { return "NorviRen|Performance tuning"; } }
		static public string sCategorySQLTweaks { get { return "NorviRen|SQL Tweaks"; } }
		static public string sPropertyKeyMapperTypeName { get { return "Name of key mapper (FQN, ie; Eco.Persistence.AttributeKeyMapper)."; } }
		static public string sMappingIsNotSingleColumn(object param0, object param1) { return String.Format("The mapping defined for \"{0}\" ({1}) does not implement ISingleColumnAttributemapping",param0, param1); }
		static public string sUnableToFindSingleColumnMapping(object param0) { return String.Format("Unable to find a mapping for \"{0}\", please check your SqlDatabaseConfig.",param0); }
		/// <summary>
		/// The sSqlScript texts describe one script token each: comment start and stop, statement
		/// terminator, command separator, and the start, commit and rollback of a transaction.
		/// </summary>
		static public string sSqlScriptCommentStart { get { return "Token that starts a comment in a Sql script."; } }
		static public string sSqlScriptStartTransaction { get { return "Command that starts a transaction in a Sql script."; } }
		/// <summary>
		/// The terminator description says it is appended at the end of commands. The separator
		/// description says it goes on its own line between commands.
		/// </summary>
		static public string sSqlScriptTerminator { get { return "Token that terminates a command in a Sql script (will be placed at the end of commands)."; } }
		static public string sSqlScriptCommentStop { get { return "Token that ends a comment in a Sql script."; } }
		static public string sSqlScriptSeparator { get { return "Token that separates two commands in a Sql script (will be placed on separate lines between commands)."; } }
		static public string sSqlScriptRollBackTransaction { get { return "Command that rolls back a transaction in a Sql script."; } }
		static public string sSqlScriptCommitTransaction { get { return "Command that commits a transaction in a Sql script."; } }
		static public string sForceUpperCase { get { return "Forces identifiers for tables/columns to use upper case"; } }
		static public string sIdentifierCharacterMode { get { return "Indicates how non-ascii characters in table and columns names should be handled"; } }
		/// <summary>
		/// The escaped quotes put double quotes around the function names inside the description.
		/// </summary>
		static public string sUpperCaseFunctionName { get { return "In most databases, this should be \"UPPER\", in MSAccess, this should be \"UCASE\""; } }
		static public string sLengthFunctionName { get { return "In most databases, this should be \"Length\", in Sql Server, this should be \"LEN\""; } }
		static public string sPropertyAllowMetadataChangesInTransaction { get { return "Specifies DB backend allows meta data changes within transactions."; } }
		static public string sPropertyDefaultStringLength { get { return "Default length of strings."; } }
		static public string sPropertyDropColumnTemplate { get { return "SQL template for dropping column."; } }
		static public string sPropertyDropIndexTemplate { get { return "SQL template for dropping an index."; } }
		static public string sPropertyDropTableTemplate { get { return "SQL template for dropping a table."; } }
		static public string sPropertyFetchBlockSize { get { return "Maximum number of objects to fetch in one select statement."; } }
		static public string sPropertyMaxDbIdentifierLength { get { return "Maximum length of identifier allowed by DB backend."; } }
		static public string sPropertyMaxIndexNameLength { get { return "Maximum length of index name allowed by DB backend."; } }
		/// <summary>
		/// The description states a threshold: past a maximum count of IDs, literal IDs are used
		/// instead of parameters.
		/// </summary>
		static public string sPropertyMaxParamsInIdList { get { return "Maximum number of IDs before switching to literal IDs instead of parameters."; } }
		static public string sPropertyPersistenceMappers { get { return "Definitions for the persistence mappers to be used."; } }
		static public string sPropertyIdMappers { get { return "Definitions for the ID mappers to be used."; } }
		static public string sPropertyQuoteSqlNames { get { return "Indicates if SQL names should be quoted."; } }
		static public string sPropertySupportsDefaultColumnValues { get { return "Indicates if the backends supports default values on columns."; } }
		static public string sPropertySQLForNotNull { get { return "SQL template for specifying NOT NULL."; } }
		static public string sPropertySQLForAllowNull { get { return "SQL template for specifying that an attribute allows NULL"; } }
		static public string sPropertySupportsConstraintsInCreateTable { get { return "Specifies if constraints can be specified in CREATE TABLE statements."; } }
		static public string sPropertySystemTablePrefix { get { return "Prefix prepended to ECO system tables."; } }
		static public string sPropertyUseClockLog { get { return "Add table that logs the actual time of timestamps."; } }
		static public string sPropertyUseGlobalId { get { return "Add Globally Unique Ids to XFiles table."; } }
		static public string sPropertyUseReadOnly { get { return "Add column to root class table, allowing objects to be marked as Read Only."; } }
		static public string sPropertyUseSQL92Joins { get { return "Specifies if SQL92 style JOINs are used."; } }
		static public string sPropertyUseTimestamp { get { return "Add timestamp column to XFiles table."; } }
		static public string sPropertyUseXFiles { get { return "Add extra table where the ids of deleted objects are not removed."; } }
		static public string sPropertyDefaultDateTime { get { return "The default DateTime value to be used when creating DateTime columns."; } }
		/// <summary>
		/// The text DateTime.ToString(string format) is literal description text and is not called
		/// here.
		/// </summary>
		static public string sPropertyDateTimeFormat { get { return "Format used by DateTime.ToString(string format) to set default value for DateTime columns (be careful with your quotes, and server settings)."; } }
		static public string sReservedWords { get { return "A list of reserved words that should be avoided when generating table and column names."; } }
		static public string sPropertyUpdateIsolationLevel { get { return "Defines transaction level used in updates."; } }
		static public string sSqlQuoteChar { get { return "The character to use when quoting table and column names in sql commands"; } }
		/// <summary>
		/// sSqlPreQuoteChar and sSqlPostQuoteChar describe a pair of quote characters. Both show
		/// the same bracket example. Square brackets are literal text here.
		/// </summary>
		static public string sSqlPreQuoteChar { get { return "Used with SqlPostQuoteChar to quote table and column names like: [My Name]"; } }
		static public string sSqlPostQuoteChar { get { return "Used with SqlPreQuoteChar to quote table and column names like: [My Name]"; } }
		static public string sSqlStringQuoteChar { get { return "This will be used to surround string literals in sql commands"; } }
		static public string sSqlQuoteCharInString { get { return "Replacement string to represent quote characters inside a string literal in a sql command"; } }
		static public string sPropertyUseTimestampColumn { get { return "Use a column to store time stamps."; } }
		/// <summary>
		/// This text ties the timestamp table to versioned classes, the same condition that the
		/// message in sUMVUseTimeStampRequired reports.
		/// </summary>
		static public string sPropertyUseTimestampTable { get { return "Use a table to store time stamps. Required if versioned classes are used."; } }
		static public string sPropertyBooleanTrueLiteral { get { return "The value representing a true boolean value during SQL comparison"; } }
		/// <summary>
		/// {0} is the mapper. Passing a Type prints its full name.
		/// </summary>
		static public string sUnableToInstantiateMapper(object param0) { return String.Format("Unable to instantiate mapper {0}",param0); }
		/// <summary>
		/// The two arguments are printed side by side, separated by a slash and wrapped in
		/// parentheses.
		/// </summary>
		static public string sMapperDoesNotSupportMappingInterfaces(object param0, object param1) { return String.Format("Mapper ({0}/{1}) does not support mapping interfaces.",param0, param1); }
		/// <summary>
		/// The literal names a property path for the user to check. No formatting takes place.
		/// </summary>
		static public string sMapperDefinitionHasNoName { get { return "There is an entry in the PersistenceMapper collection that has no name (check PersistenceMapper.SqlDatabaseConfig.PersistenceMappers)"; } }
		static public string sMapperDefinitionHasNoMapper(object param0) { return String.Format("The persistence mapper definition for {0} has no type defined (check PersistenceMapper.SqlDatabaseConfig.PersistenceMappers)",param0); }
		/// <summary>
		/// This also lacks the "s" prefix. The implementing name {0} is quoted and the interface
		/// {1} is printed bare.
		/// </summary>
		static public string MapperDoesntImplementInterface(object param0, object param1) { return String.Format("\"{0}\" doesn't implement {1}",param0, param1); }
		/// <summary>
		/// This has the same layout as MapperDoesntImplementInterface but lists two interfaces, {1}
		/// and {2}.
		/// </summary>
		static public string MapperDoesntImplementInterfaces(object param0, object param1, object param2) { return String.Format("\"{0}\" doesn't implement neither {1} nor {2}",param0, param1, param2); }
		static public string sSQLConfigEmpty { get { return "Unable to perform requested operation. The SqlDatabaseConfig.PersistenceMappers property is empty, please update your persistence mapper (right click component for preconfigured settings)."; } }
		/// <summary>
		/// sCannotApplyWithUndecidedAction and the two "Keep" messages below state the rules for
		/// applying a change: an action must be decided, and Keep is valid only for modified
		/// members or for deleted objects.
		/// </summary>
		static public string sCannotApplyWithUndecidedAction { get { return "Cannot apply a change with an undecided action"; } }
		static public string sKeepOnlyValidForModifiedMembers { get { return "Action 'Keep' is only valid for modified members"; } }
		static public string sKeepOnlyValidForDeletedObjects { get { return "Action 'Keep' is only valid if the object is deleted."; } }
		static public string sInternalIdEncountered { get { return "Internal error. NewIdFromAttributes found an internal id."; } }
		static public string sKeyAttributeHasNoValue { get { return "An attribute is defined to be the source for the primary key for the object, but it has no value"; } }
		static public string sAutoIncNotSupportingVersionedDBs { get { return "AutoInc Id does not support versioned databases..."; } }
		static public string sUnableToFindImplementor { get { return "Unable to find IAutoIncAttributeMapping for \"AutoInc\", please update your SqlDatabaseConfig.PersistenceMappers"; } }
		/// <summary>
		/// Both arguments appear inside parentheses separated by a colon, and the literal ends with
		/// an exclamation mark.
		/// </summary>
		static public string sCantGetID(object param0, object param1) { return String.Format("Can't get ID ({0}: {1})!",param0, param1); }
		/// <summary>
		/// An integer argument is formatted with its default ToString, so no group separators are
		/// added. Example: sOptimisticLockingFailed(1200) returns "Optimistic locking failed for
		/// 1200 objects".
		/// </summary>
		static public string sOptimisticLockingFailed(object param0) { return String.Format("Optimistic locking failed for {0} objects",param0); }
		/// <summary>
		/// Example: ("Mode", "0..3", 5) returns "Mode must be in 0..3, actual value was 5".
		/// </summary>
		static public string sEnumValueNotInRange(object param0, object param1, object param2) { return String.Format("{0} must be in {1}, actual value was {2}",param0, param1, param2); }
		/// <summary>
		/// All three values are wrapped in quotes. Example: ("yes", "True", "False") returns:
		/// Boolean tagged value is "yes" must be "True" or "False".
		/// </summary>
		static public string sBooleanValueMustBe(object param0, object param1, object param2) { return String.Format("Boolean tagged value is \"{0}\" must be \"{1}\" or \"{2}\"",param0, param1, param2); }
		/// <summary>
		/// The offending tagged value is quoted as {0}. A non-string argument is converted with
		/// ToString first.
		/// </summary>
		static public string sInvalidIntegerTVValue(object param0) { return String.Format("Integer tagged value is \"{0}\" must be a valid integer",param0); }
		static public string sLeftSideMustBeProperty { get { return "Left hand side must be a property"; } }
		static public string TypeIsNotAValidForOclOperationAttribute(object param0) { return String.Format("Type {0} does not implement IOclOperation, and does not define any static operations that can be used as OCL operations",param0); }
		static public string sNameNotUnique(object param0) { return String.Format("Name {0} is not unique.",param0); }
		static public string sNameNotDefined(object param0) { return String.Format("Name {0} is not defined.",param0); }
		static public string sNameAmbiguous(object param0, object param1) { return String.Format("Name {0} is ambiguous, can be any of {1}",param0, param1); }
		/// <summary>
		/// The escaped \' sequences produce ordinary single quotes. Example:
		/// sNoValueForTag("Derived") returns: No value for tag 'Derived'.
		/// </summary>
		static public string sNoValueForTag(object param0) { return String.Format("No value for tag \'{0}\'",param0); }
		static public string sCannotCompareNullValues { get { return "Cannot compare if either is null."; } }
		static public string sCantGetEcoSpaceProvider(object param0) { return String.Format("Cant get an EcoServiceProvider from \'{0}\'",param0); }
		static public string sDerivedMemberHasNoDerivation(object param0, object param1) { return String.Format("Derived member {0}.{1} has no derivation defined",param0, param1); }
		static public string sDeriveAndSubscribeReturnedNull(object param0, object param1) { return String.Format("DeriveAndSubscribe for {0}.{1} returned an unexpected null value",param0, param1); }
		/// <summary>
		/// The name {0} is followed by a fixed request to activate the EcoSpace.
		/// </summary>
		static public string sNotActive(object param0) { return String.Format("{0} not Active. Please activate the EcoSpace.",param0); }
		/// <summary>
		/// Only a single space separates the argument from the word. Example:
		/// sPropertyNull("Owner") returns "Owner null".
		/// </summary>
		static public string sPropertyNull(object param0) { return String.Format("{0} null",param0); }
		/// <summary>
		/// The angle brackets here are part of the returned text and are not a format placeholder.
		/// </summary>
		static public string sNoElementType { get { return "<no elementType>"; } }
		static public string sNoLocator { get { return "The LocatorEventArgs did not contain a Locator"; } }
		static public string sUnknownMember(object param0, object param1) { return String.Format("Class {0} has no member called {1}",param0, param1); }
		static public string sUnknownClassifier(object param0) { return String.Format("Model has no class called {0}",param0); }
		static public string sClassifierIsNotAClass(object param0) { return String.Format("The classifier {0} is not a class",param0); }
		static public string sGetKeyNotValidForUnsavedObjects { get { return "GetKey is not a valid operation for unsaved objects"; } }
		/// <summary>
		/// This member has no "s" prefix. It returns a fixed help sentence with no placeholders.
		/// </summary>
		static public string OclHelpTypeMethod { get { return "This method is is just a passthrough to the corresponding CLR-operation, please refer to the .net SDK online help"; } }
		/// <summary>
		/// UnknownKeyType and UnknownIdType also lack the "s" prefix. Each prints a single value
		/// after a colon.
		/// </summary>
		static public string UnknownKeyType(object param0) { return String.Format("Unknown KeyType: {0}",param0); }
		static public string UnknownIdType(object param0) { return String.Format("Unknown IdType: {0}",param0); }
		static public string sCannotSetElementToValue(object param0, object param1) { return String.Format("Can't set element of type {0} to value {1}",param0, param1); }
		static public string sArgumentNotICollection { get { return "Argument is not ICollection"; } }
		static public string sMultipleAssociationsSameName(object param0) { return String.Format("System contains multiple associations named {0}",param0); }
		/// <summary>
		/// The square brackets are literal. Example: ("Orders", 2) returns "Orders[2] already set".
		/// </summary>
		static public string sAssociationEndAlreadySet(object param0, object param1) { return String.Format("{0}[{1}] already set",param0, param1); }
		/// <summary>
		/// This takes five arguments: the association as {0}, then two dotted ends, {1}.{2} and
		/// {3}.{4}.
		/// </summary>
		static public string sBothEndsEmbedded(object param0, object param1, object param2, object param3, object param4) { return String.Format("Both ends of association {0} are single and embedded ({1}.{2} and {3}.{4})",param0, param1, param2, param3, param4); }
		static public string sMultiplePacakgesSameName(object param0) { return String.Format("System contains multiple packages named {0}",param0); }
		static public string sModelNotEcoified { get { return "Model not Ecoified"; } }
		static public string sClassAlreadyBelongsToPackage(object param0, object param1) { return String.Format("Class {0} already belongs to Package {1}",param0, param1); }
		static public string sPackageAlreadyBelongsToPackage(object param0, object param1) { return String.Format("Package {0} already belongs to Package {1}",param0, param1); }
		static public string sAssociationAlreadyBelongsToPackage(object param0, object param1) { return String.Format("Association {0} already belongs to Package {1}",param0, param1); }
		static public string sMultiplePackageElementsSameName(object param0, object param1) { return String.Format("Package {0} contains multiple elements named {1}",param0, param1); }
		static public string sMultipleClassFeaturesSameName(object param0, object param1) { return String.Format("Class {0} contains multiple features named {1}",param0, param1); }
		static public string sNotValidOclDerivationOverride(object param0) { return String.Format("{0} is not a valid OCL derivation override",param0); }
		/// <summary>
		/// Index {0} is used twice. String.Format lets one argument fill several placeholders, so
		/// the class name is printed at both positions from a single value.
		/// </summary>
		static public string sInvalidLoopbackIndex(object param0, object param1, object param2, object param3) { return String.Format("Property {0}.{1} has in invalid loopback index {2}. Class {0} has only {3} known properties.",param0, param1, param2, param3); }
		/// <summary>
		/// This takes four arguments: two member names, the class, and the shared index printed in
		/// parentheses at the end.
		/// </summary>
		static public string sConflictingLoopbackIndexes(object param0, object param1, object param2, object param3) { return String.Format("Members have conflicting loopback indexes: {0} and {1} on class {2} (index {3})",param0, param1, param2, param3); }
		static public string sAutoMultiplicityConstraintModelName(object param0) { return String.Format("{0} multiplicity constraint",param0); }
		/// <summary>
		/// The placeholders are separated only by single spaces. For example, ("Orders", sAtLeast,
		/// 1, "item") returns "Role Orders must have at least 1 item", because sAtLeast has no
		/// surrounding spaces of its own.
		/// </summary>
		static public string sAutoMultiplicityConstraintDesc(object param0, object param1, object param2, object param3) { return String.Format("Role {0} must have {1} {2} {3}",param0, param1, param2, param3); }
		static public string sAutoMandatoryConstraintDesc(object param0) { return String.Format("Role {0} must not be empty",param0); }
		/// <summary>
		/// sAtMost and sAtLeast are lowercase phrases with no leading or trailing spaces, so they
		/// fit between space-separated placeholders.
		/// </summary>
		static public string sAtMost { get { return "at most"; } }
		static public string sAtLeast { get { return "at least"; } }
		/// <summary>
		/// {1} is the type of the end and {2} is what the other end belongs to.
		/// </summary>
		static public string sAssociationEndTypeMismatch(object param0, object param1, object param2) { return String.Format("Association end {0} is of type {1}, but other end is part of {2}",param0, param1, param2); }
		/// <summary>
		/// The invalid value {2} is printed as-is after a colon, with no quotes.
		/// </summary>
		static public string sInvalidInitialValue(object param0, object param1, object param2) { return String.Format("Attribute {0}.{1} has an invalid initial value: {2}",param0, param1, param2); }
		static public string sMultipleParametersSameName(object param0, object param1) { return String.Format("Method {0} contains multiple parameters named {1}",param0, param1); }
		static public string sAssociationEndNotAssociation(object param0, object param1) { return String.Format("AssociationEnd {0}.{1} not part of association. Probably due to incorrect or missing UmlElement attribute",param0, param1); }
		static public string sNot2Ends(object param0) { return String.Format("Association {0} doesn\'\'t have 2 ends",param0); }
		static public string sLinkInherits(object param0) { return String.Format("AssociationClass {0} inherits from one of its ends",param0); }
		static public string sMemberNameCollision(object param0, object param1) { return String.Format("Member name {0}.{1} collides with a member of a superclass",param0, param1); }
		static public string sMultipleClassesSameName(object param0) { return String.Format("System contains multiple classes named {0}",param0); }
		static public string sDerivedAssociationWithLinkClass(object param0, object param1) { return String.Format("Association {0} is derived and has an association class ({1}))",param0, param1); }
		/// <summary>
		/// The dotted pair {0}.{1} goes in parentheses at the end.
		/// </summary>
		static public string sInheritedStateMachinesMustHaveUniqueNames(object param0, object param1) { return String.Format("Inherited statemachines must have unique region names ({0}.{1})",param0, param1); }
		static public string sInheritedStateMachinesCanNotBeModifiedYet(object param0) { return String.Format("An inherited state machine can not be modified yet ({0})",param0); }
		/// <summary>
		/// This prints the dotted member {0}.{1} followed by the type name {2}.
		/// </summary>
		static public string sTypeNotFound(object param0, object param1, object param2) { return String.Format("{0}.{1}, type {2} not found",param0, param1, param2); }
		/// <summary>
		/// The escaped quotes wrap the word SimpleType. The remaining text lists the allowed kinds
		/// of type.
		/// </summary>
		static public string sTypeIsNotAValidSimpleType(object param0) { return String.Format("Type {0} is not a valid \"SimpleType\", only valuetypes, strings, enums and arrays are allowed.",param0); }
		static public string sInvalidAssociation(object param0, object param1) { return String.Format("Invalid association: {0}.{1} does not point to a class",param0, param1); }
		/// <summary>
		/// The placeholders are reversed in the dotted path: {1}.{0}. So ("State", "Order") prints
		/// "StateAttribute: Order.State ...".
		/// </summary>
		static public string sIsStateAttributeNotSet(object param0, object param1) { return String.Format("StateAttribute: {1}.{0} does not have the IsStateAttribute tagged value set",param0, param1); }
		static public string sStateAttributeNotAnAttributeOnClass(object param0, object param1) { return String.Format("StateAttribute: {0} is not an attribute on class {1}",param0, param1); }
		static public string sTriggerIsNotAMethodOnClass(object param0, object param1) { return String.Format("Trigger {0} is not a method on class {1}",param0, param1); }
		static public string sIsTriggerNotSet(object param0, object param1) { return String.Format("Method {0}.{1} is used as trigger, but IsTrigger is not true",param0, param1); }
		static public string sErrorInitializingStateMachine(object param0) { return String.Format("Error initializing state machine for class {0}",param0); }
		static public string sRegionHasMultipleInitialStates(object param0) { return String.Format("Region \"{0}\" has more than one initial state",param0); }
		static public string sRegionHasNoInitialState(object param0) { return String.Format("Region \"{0}\" has no initial state",param0); }
		static public string sNoUnguardedExitStateFromRegionToFinal(object param0, object param1) { return String.Format("Region \"{0}\" has Final state but owning state {1} lacks unguarded outgoing transition",param0, param1); }
		static public string sTransitionCrossesRegionBoundary(object param0, object param1) { return String.Format("Transition from: {0} to {1} crosses boundary to sibling region",param0, param1); }
		static public string sMultipleUnguardedTransitionsForTrigger(object param0, object param1) { return String.Format("Vertex \"{0}\" has multiple outgoing transitions with same trigger \"{1}\", where at least one lacks Guard",param0, param1); }
		static public string sTransitionsWithAndWithoutTriggers(object param0) { return String.Format("Vertex \"{0}\" has outgoing transitions both with and without triggers (without guards)",param0); }
		/// <summary>
		/// The invalid value is quoted. Example: ("Order", "Open", "Status") returns: Order: "Open"
		/// is not a valid value for state variable Status.
		/// </summary>
		static public string sInvalidValueForStateVariable(object param0, object param1, object param2) { return String.Format("{0}: \"{1}\" is not a valid value for state variable {2}",param0, param1, param2); }
		static public string sNoStateAttributeForRegionContainingState(object param0) { return String.Format("No StateAttribute defined for region containing state {0}",param0); }
		static public string sTriggersNotAllowedFromInitialState(object param0, object param1) { return String.Format("Triggers not allowed on transition from initial state {0}:{1}",param0, param1); }
		static public string sStatemachineMultipleRegionsSameName(object param0, object param1) { return String.Format("Statemachine {0} has multiple Regions named {1}",param0, param1); }
		static public string sStateMultipleRegionsSameName(object param0, object param1) { return String.Format("State {0} has multiple Regions named {1}",param0, param1); }
		static public string sMultipleVertextesSameName(object param0, object param1) { return String.Format("Region{0} has multiple vertexes named {1}",param0, param1); }
		static public string sNoMethodInfoFound(object param0, object param1) { return String.Format("Unable to find a MethodInfo for {0}.{1}",param0, param1); }
		static public string sStringTooLong { get { return "String too long to be converted to a char"; } }
		static public string sTriggerlessTransitionsFormLoopFromState(object param0) { return String.Format("Invalid loop of triggerless transitions from state {0} back to itself",param0); }
		/// <summary>
		/// {0} and {1} are adjacent with no text between them, so any spacing or line break between
		/// the two parts has to come from the arguments.
		/// </summary>
		static public string sInitializationError(object param0, object param1) { return String.Format("Unable to activate system. Initialization errors in StaticSystemTypeInfo:{0}{1}",param0, param1); }
		static public string sIOclOperationNotImplemented(object param0) { return String.Format("Type {0} does not implement IOclOperation",param0); }
		static public string sAssociationNotMarkedWithAttribute(object param0) { return String.Format("AssociationEnd {0} lacks association attribute",param0); }
		static public string sDuplicateAssociationName(object param0, object param1) { return String.Format("Two Associations with same unqualified name {0}, {1}",param0, param1); }
		static public string sTypenotAnEcoAssociation(object param0) { return String.Format("Type {0} is not an EcoAssociation",param0); }
		static public string sInvalidOwnedElementAttribute(object param0) { return String.Format("Invalid UmlMetaAttribute \"ownedElement\" for package {0}",param0); }
		static public string sTypeNotAnEcoClass(object param0) { return String.Format("Type {0} is not an EcoClass",param0); }
		static public string sDuplicateClassName(object param0, object param1) { return String.Format("Two classes with same unqualified name {0}, {1}",param0, param1); }
		static public string sDuplicateUmlElementAttribute(object param0) { return String.Format("Duplicate UmlElementAttribute on {0}",param0); }
		/// <summary>
		/// The dotted end {0}.{1} comes first, then the unknown association {2} in parentheses.
		/// </summary>
		static public string sAssociationEndRefersToUnknownAssociation(object param0, object param1, object param2) { return String.Format("AssociationEnd {0}.{1} refers to an association ({2}) that is unknown",param0, param1, param2); }
		static public string sClassRefersToUnknownAssociation(object param0, object param1) { return String.Format("Class {0} refers to an association ({1}) that is unknown",param0, param1); }
		static public string sAssociationHasNoEnds(object param0) { return String.Format("Association {0} has no ends",param0); }
		static public string sClassNotInIncludedPackage(object param0, object param1) { return String.Format("Referred class {0} is not in an Eco package included in the EcoSpace {1}",param0, param1); }
		static public string sAssociationNotInIncludedPackage(object param0, object param1) { return String.Format("Association {0} is not in an Eco package included in the EcoSpace {1}",param0, param1); }
		static public string sAssociationOnlyHasOneNonnavigableEnd(object param0) { return String.Format("Association {0} has only one nonnavigable end (and no navigable ends)",param0); }
		/// <summary>
		/// This takes three arguments. The invalid type {2} is followed by a fixed sentence listing
		/// the allowed kinds.
		/// </summary>
		static public string sInvalidAttributeType(object param0, object param1, object param2) { return String.Format("Attribute {0}.{1} has an invalid type: {2}. Only arrays, enums, strings and valuetypes are allowed",param0, param1, param2); }
		static public string sInvalidAttributeTypeDomainClass(object param0, object param1, object param2) { return String.Format("The type of attribute {0}.{1} is a domain class ({2}). Please use an association instead",param0, param1, param2); }
		static public string UnknownTypeOfOtherEnd(object param0, object param1, object param2) { return String.Format("AssociationEnd {0}.{1} has an unknown type: {2}. Must be a class in the model",param0, param1, param2); }
		static public string sOwnedElementWithNoUmlElementAttribute(object param0, object param1) { return String.Format("Package {0} contains a class ({1}) that doesnt have the [UmlElement] attribute",param0, param1); }
		/// <summary>
		/// As in sInitializationError, {0}{1} are adjacent with no separator. sTargetIsNotAVertex
		/// on the next line has the same layout.
		/// </summary>
		static public string sSourceIsNotAVertex(object param0, object param1) { return String.Format("Source: {0}{1} is not the the name of a vertex in the State Machine",param0, param1); }
		static public string sTargetIsNotAVertex(object param0, object param1) { return String.Format("Target: {0}{1} is not the the name of a vertex in the State Machine",param0, param1); }
		static public string sErrorBuildingStateMachineFromTransportFormat(object param0) { return String.Format("Error building state machine from transport format {0}",param0); }
		/// <summary>
		/// Example: ("Submit", 1, 2) returns "Trigger Submit: found 1 parameters, expected 2".
		/// </summary>
		static public string sWrongParamCount(object param0, object param1, object param2) { return String.Format("Trigger {0}: found {1} parameters, expected {2}",param0, param1, param2); }
		/// <summary>
		/// This takes five arguments: the trigger, then the parameter as {1}[{2}] with literal
		/// brackets, then the expected type and the found type.
		/// </summary>
		static public string sInvalidParamType(object param0, object param1, object param2, object param3, object param4) { return String.Format("Trigger {0} Parameter {1}[{2}], Expected {3}, found {4}",param0, param1, param2, param3, param4); }
		static public string sUnknownStateName(object param0) { return String.Format("Statemachine contains no state named {0}",param0); }
		static public string sUnknownRegionName(object param0) { return String.Format("Statemachine contains no region named {0}",param0); }
		static public string sUnknownTriggerName(object param0) { return String.Format("Statemachine contains no trigger named {0}",param0); }
		/// <summary>
		/// The two guards are printed in quotes. The state and the trigger come before them.
		/// </summary>
		static public string sAmbiguousTransitionsForTrigger(object param0, object param1, object param2, object param3) { return String.Format("State {0} has ambiguous transitions for trigger {1}, guards \"{2}\", \"{3}\" both valid",param0, param1, param2, param3); }
		static public string sNoValidInitialTransition(object param0, object param1) { return String.Format("No valid initial transition from State {0} in class {1}",param0, param1); }
		/// <summary>
		/// This takes three arguments in the order trigger, state, class.
		/// </summary>
		static public string sNoTransition(object param0, object param1, object param2) { return String.Format("Unable to find a transition for trigger {0} from state {1} in class {2}",param0, param1, param2); }
		static public string sInternalIDFromOtherEcoSpace { get { return "Internal id from other EcoSpace instance"; } }
		static public string sClassIsAbstract(object param0) { return String.Format("Class \"{0}\" is abstract",param0); }
		/// <summary>
		/// Like sIsStateAttributeNotSet, the dotted path is reversed as {1}.{0} and is quoted.
		/// Example: ("State", "Order") returns: Root state attribute "Order.State" must not allow
		/// NULL.
		/// </summary>
		static public string sRootStateAttributeAllowsNull(object param0, object param1) { return String.Format("Root state attribute \"{1}.{0}\" must not allow NULL",param0, param1); }
	}
}
