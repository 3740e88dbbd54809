/*
 * Holds the fixed text of the persistence layer's messages, designer property descriptions,
 * category labels and tool captions as static members, so the text is fetched by member name
 * rather than repeated as literals. Members with no arguments are read-only properties that return
 * constant literals. Members that take arguments are static methods that insert them into a
 * composite format with string.Format. No format provider is passed, so the current culture
 * formats the inserted values. No state is shared between members, and no call order matters.
 */
using System;
using Eco.Persistence;
using Eco.Handles;
namespace Eco.Persistence
{
    /// <summary>
    /// Every member is static, so an instance made through the public constructor holds nothing and
    /// offers nothing beyond what the type itself exposes.
    /// </summary>
    public sealed class PersistenceStringRes
    {
        // Constructor.
        public PersistenceStringRes()
        {
        }
        /// <summary>
        /// Forwards to sCategoryPersistence, so both names yield the same text, and editing that
        /// literal changes both.
        /// </summary>
        public static string ComponentCategoryPersistence { get { return PersistenceStringRes.sCategoryPersistence; } }

        /// <summary>
        /// The argument fills {0}, so sInt32AsNumber_CannotConvert("abc") gives "Int32AsNumber:
        /// Unable to convert value: abc"; string.Format renders a null argument as empty, so the
        /// text then ends after the colon and space.
        /// </summary>
        public static string sInt32AsNumber_CannotConvert(object param0) { return string.Format("Int32AsNumber: Unable to convert value: {0}", param0); }
        public static string sInt16AsNumber_CannotConvert(object param0) { return string.Format("Int16AsNumber: Unable to convert value: {0}", param0); }
        /// <summary>
        /// From here to sPropertyMaxPooledConnections, descriptions of configurable settings are
        /// interleaved with error texts about a busy database, an unfinished transaction, inactive
        /// sync, pool membership and changes to an active mapper.
        /// </summary>
        public static string sPropertyClockLogGranularity { get { return "Granularity of the clock log file."; } }
        public static string sPropertyEvolutionSupport { get { return "Determines if the database supports evolution."; } }
        public static string sPropertyRunTimeMappingProvider { get { return "Specify a component to provide Runtime O/R mapping configuration (no setting will derive mapping from model)."; } }
        public static string sPropertySyncHandler { get { return "Specify a SyncHandler component if Sync is to be active"; } }
        public static string sPropertySyncActive { get { return "Synchronization active."; } }
        public static string sPropertyHistoryLength { get { return "Number of updates to Sync."; } }
        public static string sDatabaseAlreadyBusy { get { return "Database already busy"; } }
        public static string sTransactionNotFinished { get { return "Transaction not finished"; } }
        public static string sSyncNotActive { get { return "Sync not active"; } }
        public static string sDatabaseNotFromPool { get { return "Database not from this pool"; } }
        public static string sNoValueChangeOnActivePersistenceMapper { get { return "Can't change value on active PersistenceMapper"; } }
        /// <summary>
        /// Holds exactly the same literal as sPropertyConnection, but each member has its own copy,
        /// so editing one leaves the other unchanged.
        /// </summary>
        public static string sPropertySqlDatabaseConfig { get { return "Specify the connection to use for the handle."; } }
        public static string sPropertyNewMappingProvider { get { return "Specify a component to provide new O/R mapping configuration for DbEvolution (no setting will derive mapping from model)."; } }
        public static string sPropertyOldMappingProvider { get { return "Specify a component to provide old O/R mapping configuration for DbEvolution (no setting will load mapping from database)."; } }
        public static string sPropertyMaxOpenConnections { get { return "The max number of open connections."; } }
        public static string sPropertyMaxPooledConnections { get { return "The max number of connections that will be pooled."; } }
        /// <summary>
        /// Together with sMappingDefinesMultipleDatabases, covers both invalid database counts in
        /// an O/R mapping: none here, more than one on the next line.
        /// </summary>
        public static string sMappingDoesNotDefineAnyDatabase { get { return ("O/R mapping does not define any database"); } }
        public static string sMappingDefinesMultipleDatabases { get { return ("O/R mapping defines more than one database"); } }
        /// <summary>
        /// The validation detail is appended after the colon and space, for example
        /// sORMappingValidationFailed("no id") gives "O/R mapping validation failed: no id".
        /// </summary>
        public static string sORMappingValidationFailed(object param0) { return string.Format("O/R mapping validation failed: {0}", param0); }
        public static string sPropertyConnection { get { return "Specify the connection to use for the handle."; } }
        public static string sConnectionNotSetInPMapper { get { return "PersistenceMapper has no connection"; } }
        public static string sCannotConvertImageToString { get { return ("Can't convert a string to an image"); } }
        /// <summary>
        /// Each of these texts names its type and method inside the literal, so it stays accurate
        /// only while those type and method names stay the same.
        /// </summary>
        public static string sDoNotCallDecimalAsAutoIncValueToParameter { get { return ("DecimalAsAutoInc.ValueToParameter should never be called..."); } }
        public static string sDoNotCallDecimalAsAutoIncStringToParameter { get { return ("DecimalAsAutoInc.StringToParameter should never be called..."); } }
        public static string sDoNotCallInt16AsAutoIncValueToParameter { get { return ("Int16AsAutoInc.ValueToParameter should never be called..."); } }
        public static string sDoNotCallInt16AsAutoIncStringToParameter { get { return ("Int16AsAutoInc.StringToParameter should never be called..."); } }
        public static string sCannotConvertInt64ToTimestamp { get { return ("Can't convert an Int64 to a TimeStamp"); } }
        public static string sCannotConvertStringToTimestamp { get { return ("Can't convert a string to a TimeStamp"); } }
        public static string sCannotConvertStringToByteArray { get { return ("Can't convert a string to a byte array"); } }
        public static string sDoNotCallInt32AsAutoIncValueToParameter { get { return ("Int32AsAutoInc.ValueToParameter should never be called..."); } }
        public static string sDoNotCallInt32AsAutoIncStringToParameter { get { return ("Int32AsAutoInc.StringToParameter should never be called..."); } }

        /// <summary>
        /// Every sCategory label except sCategoryEco joins a shared prefix and a group name with a
        /// pipe. For example, sCategoryPooling gives the prefix, a pipe, then Pooling. sMapping
        /// further down uses the same prefix form.
        /// </summary>
        public static string sCategoryPersistence { get { return "NorviRen|Persistence"; } }
        public static string sCategoryVersioning { get { return "NorviRen|Object Versioning"; } }
        public static string sCategoryEvolution { get { return "NorviRen|Schema Evolution"; } }
        public static string sCategoryMapping { get { return "NorviRen|OR Mapping"; } }
        public static string sCategoryPooling { get { return "NorviRen|Pooling"; } }
        public static string sCategorySynchronization { get { return "NorviRen|Synchronization"; } }
        public static string sCategoryTypes { get { return "NorviRen|Types"; } }
        public static string sCategoryEco { get { return "ECO"; } }
        public static string sCategoryRemoting { get { return "NorviRen|Remoting"; } }
        /// <summary>
        /// Descriptions for naming and key settings: the names of the type list and table list
        /// tables and their columns, the id key and type discriminator by definition name and data
        /// type, the id column and auto-increment switch, and the key mapper name.
        /// </summary>
        public static string sPropertyTypeTableName { get { return "Name of the table containing the list of types in the model."; } }
        public static string sPropertyTypeColumnName { get { return "Name of the column containing the type names."; } }
        public static string sPropertyClassNameColumnName { get { return "Name of the column containing the class names."; } }
        public static string sPropertyTablesTableName { get { return "Name of the table containing the list of tables."; } }
        public static string sPropertyTablesColumnName { get { return "Name of the column containing the table names."; } }
        public static string sPropertyIdKeyName { get { return "Name of key definition in XML file."; } }
        public static string sPropertyIdKeySignature { get { return "Data type of key."; } }
        public static string sPropertyIdColumnName { get { return "Name of column containing ID."; } }
        public static string sPropertyIdIsAutoInc { get { return "If true, IDs will be generated through auto-incremental fields."; } }
        public static string sPropertyTypeDiscriminatorName { get { return "Name of discriminator definition in XML file."; } }
        public static string sPropertyTypeDiscriminatorSignature { get { return "Data type of discriminator."; } }
        public static string sPropertyIdMapperName { get { return "Name of the key mapper to use for the id in the XML file."; } }
        /// <summary>
        /// The two reserved-word texts differ only in "table" versus "column", so keep them
        /// parallel when one is edited.
        /// </summary>
        public static string sReservedWordTableSuffix { get { return "Suffix to add to table names to avoid collisions with reserved words"; } }
        public static string sReservedWordColumnSuffix { get { return "Suffix to add to column names to avoid collisions with reserved words"; } }
        public static string sPropertyDatabase { get { return ("The database the mapping builder handles (only for use with multiple data sources)."); } }
        public static string sPropertyClassNameSignature { get { return "Datatype or name of mapper to read class names from ECOTYPES table."; } }
        /// <summary>
        /// The default named in this description is text only; nothing in this class sets or checks
        /// that value.
        /// </summary>
        public static string sPropertyRootTableName { get { return "Name of the table of the model's implicit root class (defaults to EcoModelRoot)."; } }
        public static string sRootclassIsNotPersistent { get { return ("Rootclass is not persistent"); } }
        /// <summary>
        /// The arguments fill the slots in order, subclass first then superclass:
        /// sSuperclassIsNotPersistent("Order", "Base") gives "Class Order is persistent, but
        /// superclass Base is transient".
        /// </summary>
        public static string sSuperclassIsNotPersistent(object param0, object param1) { return string.Format("Class {0} is persistent, but superclass {1} is transient", param0, param1); }
        public static string NoTypeSystem { get { return ("No TypeSystem available"); } }
        public static string TypeSystemHasNoClasses { get { return ("TypeSystem has no classes defined"); } }
        /// <summary>
        /// The first argument is the class and the second the offending column text, which is
        /// appended after the colon at the end.
        /// </summary>
        public static string sUnknownPrimaryKeyCol(object param0, object param1) { return string.Format("Class {0} has a column in the PrimaryKey specification that isn't used by any attribute or embedded singlelink: {1}", param0, param1); }
        /// <summary>
        /// The type fills {0} mid-sentence, and the fixed advice about SqlDatabaseConfig always
        /// follows it unchanged.
        /// </summary>
        public static string sAttributeMapperNotDefinedForType(object param0) { return string.Format("There is no attribute mapper defined for the type {0}. Please update your PersistenceHandle.SqlDatabaseConfig", param0); }
        public static string sFailedToGetORMapping(object param0) { return string.Format("Failed to retrieve O/R mapping information from the database: {0}", param0); }
        public static string sFailedToStoreMappingInfo { get { return ("Failed to store the O/R mapping information in the database. Please check the BlobSize of your connection"); } }
        public static string UnknownMapperTypeForOrMappingProvider(object param0) { return string.Format("Unknown mapper type for OrMappingProvider ({0})", param0); }
        /// <summary>
        /// The first argument names the table and the second is the unrecognised value type, shown
        /// in parentheses: ("T", "X") gives "Unknown valuetype in T table (X)".
        /// </summary>
        public static string UnknownValueTypeInEcoOrMappingTable(object param0, object param1) { return string.Format("Unknown valuetype in {0} table ({1})", param0, param1); }
        public static string sPropertyXmlFileName { get { return "Name of file containing O/R Mapping information."; } }
        public static string sPropertyResourceName { get { return "Name of resource containing O/R Mapping information."; } }
        /// <summary>
        /// sUnableToLoadFromResource and sUnableToLoadFromFile share one wording and differ only in
        /// the word before the name; sMissingFileAndResourceName covers the case where neither name
        /// is set.
        /// </summary>
        public static string sUnableToLoadFromResource(object param0) { return string.Format("Unable to load O/R mapping from resource {0}", param0); }
        public static string sUnableToLoadFromFile(object param0) { return string.Format("Unable to load O/R mapping from file {0}", param0); }
        public static string sMissingFileAndResourceName { get { return ("FileMappingProvider has no filename and no resource name defined"); } }
        public static string sSharerInUse { get { return ("Sharer in use"); } }
        public static string sMapping { get { return "NorviRen|PersistenceMapper sharing"; } }
        public static string sMapperProviderTypeName { get { return "The name of the type of shared Persistence Mapper"; } }
        /// <summary>
        /// The escaped quotes put literal quotation marks around the inserted type name, so leading
        /// or trailing spaces in that name stay visible in the message.
        /// </summary>
        public static string UnableToResolveMapperProviderType(object param0) { return string.Format("Unable to resolve PersistenceMapperSharer.MapperProviderType: \"{0}\". Does the PersistenceMapperProvider have a \"RuntimeRequiredAttribute\" defined?", param0); }
        public static string sPMapperInUse { get { return ("PersistenceMapper in use"); } }
        public static string sEcoSpaceTypeNameNotSetInPMP { get { return ("EcoSpaceTypeName not set in PersistenceMapperProvider"); } }
        /// <summary>
        /// Like the line before it, this quotes the inserted name with escaped quotation marks;
        /// CompilingTheProjectMightHelp below is a separate sentence with no arguments.
        /// </summary>
        public static string EcoSpaceTypeNameCouldNotBeResolved(object param0) { return string.Format("EcoSpaceTypeName (\"{0}\") could not be resolved to a type-reference", param0); }
        public static string CompilingTheProjectMightHelp { get { return ("Compiling the project might help."); } }
        /// <summary>
        /// The argument is inserted through its string form, so passing a type or object shows
        /// whatever its ToString returns.
        /// </summary>
        public static string sGetTypeSystemServiceMissing(object param0) { return string.Format("{0} lacks GetTypeSystemService method.", param0); }
        public static string sNotATypeSystemProvider(object param0) { return string.Format("{0} is not ITypeSystemProvider.", param0); }
        public static string sPersistenceMapperNotSetInPMP { get { return ("PersistenceMapper not set in PersistenceMapperProvider"); } }
        public static string sProviderUsedWithOtherTypeSystem { get { return ("Provider already in use with other type system"); } }
        public static string sPropertyEcoSpaceTypeName { get { return ("The type of the ECO Space to be persisted."); } }
        public static string sPropertyPersistenceMapper { get { return ("The persistence mapper that should be used to persist the data."); } }
        public static string sMapperTypeNotInHierarchy { get { return ("Parameter is not a valid type. Must inherit from PersistenceMapperProvider."); } }
        /// <summary>
        /// Environment.NewLine is passed first, so {0} is the line break and the two parameters
        /// shift to {1} and {2}. MismatchingModelChecksums("A1", "B2") puts "Server checksum: A1"
        /// and "Client checksum: B2" on separate lines, server value first.
        /// </summary>
        public static string MismatchingModelChecksums(object param0, object param1) { return string.Format("Model checksum from client does not match the checksum on the server, please verify that the client and server uses the same model. {0}Server checksum: {1} {0}Client checksum: {2}", System.Environment.NewLine, param0, param1); }
        /// <summary>
        /// The argument is formatted with the current culture, because no format provider is given.
        /// </summary>
        public static string ServerEcoSpaceBuildTime(object param0) { return string.Format("The EcoSpace on the server was compiled {0}", param0); }
        public static string sPersistenceMapperInUseWithOtherTypeSystem { get { return ("Persistence mapper already in use with other type system"); } }
        /// <summary>
        /// The address in this description is example text only; nothing here parses it or uses it
        /// as a default.
        /// </summary>
        public static string sPropertyUrl { get { return ("URL for server, e.g. tcp://localhost:4243/PersistenceServer"); } }
        /// <summary>
        /// The format indexes differ from the argument order: the URL fills {0}, the line break
        /// fills {1} and the message fills {2}. So ("addr", "refused") prints "Message: refused" on
        /// the second line and "Server URL: addr" on the third, although the URL is the first
        /// argument.
        /// </summary>
        public static string sPersistenceMapperClientFailedToConnect(object param0, object param1) { return string.Format("PersistenceMapperClient failed to connect to the server. {1}Message: {2}{1}Server URL: {0}", param0, System.Environment.NewLine, param1); }
        /// <summary>
        /// The four transaction texts cover a second start of an implicit read or explicit
        /// transaction, and a Commit or Rollback with no transaction open.
        /// </summary>
        public static string sImplicitReadTransactionInProgress { get { return ("An implicit read transaction is already in progress"); } }
        public static string sTransactionInProgress { get { return ("A transaction is already in progress"); } }
        public static string sNoTransactionToCommit { get { return ("No transaction to Commit"); } }
        public static string sNoTransactionToRollback { get { return ("No transaction to Rollback"); } }
        /// <summary>
        /// The message fills {0}, the line break {1} and the SQL {2}, so
        /// sErrorHandlingSql("timeout", "SELECT 1") gives "Error handling query: timeout " with
        /// "SQL: SELECT 1" on the next line; sErrorExecutingSql has the same layout.
        /// </summary>
        public static string sErrorHandlingSql(object param0, object param1) { return string.Format("Error handling query: {0} {1}SQL: {2}", param0, System.Environment.NewLine, param1); }
        public static string sErrorExecutingSql(object param0, object param1) { return string.Format("Error executing query: {0} {1}SQL: {2}", param0, System.Environment.NewLine, param1); }
        /// <summary>
        /// The third argument lands just before " Parameters:" on a new line, so ("deadlock",
        /// "UPDATE T", "2") ends with "2 Parameters:". The parameter values themselves are not part
        /// of this text.
        /// </summary>
        public static string sExecSqlError(object param0, object param1, object param2) { return string.Format("ExecSQL error: {0} {1}SQL: {2}{1}{3} Parameters:", param0, System.Environment.NewLine, param1, param2); }
        /// <summary>
        /// The two texts differ only in naming allocated queries versus allocated ExecQueries as
        /// what blocks StartTransaction.
        /// </summary>
        public static string sAllocatedQueriesNotAllowedWhenStartingTransaction { get { return ("There are allocated queries that have not been returned. StartTransaction not allowed"); } }
        public static string sAllocatedExecQueriesNotAllowedWhenStartingTransaction { get { return ("There are allocated ExecQueries that have not been returned. StartTransaction not allowed"); } }
        public static string sNotConnected { get { return ("Not Connected"); } }
        public static string sNegativeDistanceNotAllowed { get { return ("Negative distances not allowed"); } }
        /// <summary>
        /// Places its four arguments as "a: b(c) - d", so ParamLogLine("P1", "Int32", 4, 42) gives
        /// "P1: Int32(4) - 42".
        /// </summary>
        public static string ParamLogLine(object param0, object param1, object param2, object param3) { return string.Format("{0}: {1}({2}) - {3}", param0, param1, param2, param3); }
        public static string UnabletoReadParameterValue { get { return ("Unable to read parameter value"); } }
        /// <summary>
        /// The argument order is the transforming component, the expected type, the value and then
        /// the value's actual type. The closing advice naming SqlDatabaseConfig.PersistenceMappers
        /// is fixed.
        /// </summary>
        public static string sInvalidType(object param0, object param1, object param2, object param3) { return string.Format("Invalid type encountered while transforming data using {0}. Expected {1} but the value ({2}) was {3}. Check your settings in PersistenceMapper.SqlDatabaseConfig.PersistenceMappers", param0, param1, param2, param3); }
        /// <summary>
        /// Each help text names a single setting that has to be filled in.
        /// </summary>
        public static string sHelpSqlDatabaseConfig { get { return ("Specify SqlDatabaseConfig (available from context menu)"); } }
        public static string sHelpOldMapperProvider { get { return ("Set the NewMappingProvider"); } }
        public static string sHelpNewMapperProvider { get { return ("Set the OldMappingProvider"); } }
        public static string sHelpRunTimeMapperProvider { get { return ("Set the RunTimeMappingProvider"); } }
        public static string sHelpSpecifyConnection { get { return ("Set the Connection property"); } }
        /// <summary>
        /// Captions for the compatibility-name and key-type setup choices; unlike the database
        /// setup captions after them, none of these contains an ampersand.
        /// </summary>
        public static string sEcoISetup { get { return ("EcoI compatibility names"); } }
        public static string sEcoIISetup { get { return ("EcoII compatibility names"); } }
        public static string sEcoIIISetup { get { return ("EcoIII compatibility names"); } }
        public static string sAutoIncIdSetup { get { return ("Setup Autoinc keys"); } }
        public static string sGuidIdSetup { get { return ("Setup Guid keys"); } }
        public static string sInt32IdSetup { get { return ("Setup Int32 keys"); } }
        public static string sInt64IdSetup { get { return ("Setup Int64 keys"); } }
        /// <summary>
        /// From here to sMySql5Setup, each caption marks one character with a preceding ampersand,
        /// except sMimerSetup and sFirebirdSetup. Ignoring case, no two marked characters are the
        /// same, so a new entry needs an unused one.
        /// </summary>
        public static string sANSI92Setup { get { return ("Generic &ANSI92 setup"); } }
        public static string sDB2MBCSSetup { get { return ("D&B2 setup (MBCS)"); } }
        public static string sOracleMBCSSetup { get { return ("Ora&cle setup (MBCS)"); } }
        public static string sDB2Setup { get { return ("&DB2 setup"); } }
        public static string sSqlServerMBCSSetup { get { return ("SQL S&erver 2k/2k5/2k8 setup (MBCS)"); } }
        public static string sInterbase3Setup { get { return ("&InterBase [dialect3] setup"); } }
        public static string sSqlServer7Setup { get { return ("SQ&L Server 7 setup"); } }
        public static string sInterbase3MBCSSetup { get { return ("InterBase [dialect3] setup (&MBCS)"); } }
        public static string sInformixSetup { get { return ("I&nformix setup"); } }
        public static string sOracleSetup { get { return ("&Oracle setup"); } }
        public static string sMimerSetup { get { return ("Mimer setup"); } }
        public static string sFirebirdSetup { get { return ("Firebird setup"); } }
        public static string sBlackfishSetup { get { return ("Blackfish setu&p"); } }
        public static string sSqlServerSetup { get { return ("S&QL Server 2k/2k5/2k8 setup"); } }
        public static string sSqlServer7MBCSSetup { get { return ("SQL Se&rver 7 setup (MBCS)"); } }
        public static string sSybaseSetup { get { return ("&Sybase setup"); } }
        public static string sAccessSetup { get { return ("MS Access se&tup"); } }
        public static string sMySql4Setup { get { return ("M&ySQL 4.0 setup"); } }
        public static string sMySql5Setup { get { return ("MySQL &5.0 setup"); } }
        /// <summary>
        /// sSaveMappingInfo and sSaveMappingInfoCaption are separate literals with different
        /// wording, "Info" versus "Information".
        /// </summary>
        public static string sSaveMappingInfo { get { return "Save Mapping Info"; } }
        public static string sSQLConfigDesignerTransactionName { get { return ("Updating DB settings"); } }
        public static string sSchemaGenerationCaption { get { return ("Schema Generation"); } }
        public static string sPersistenceHandleCaption { get { return ("PersistenceMapper"); } }
        public static string sModelValidationCaption { get { return ("Model Validation"); } }
        public static string sEvolutionCaption { get { return ("Schema Evolution"); } }
        public static string sModelError { get { return ("Error in reflected model:"); } }
        /// <summary>
        /// The operation name is appended after the colon and space at the end of the fixed
        /// sentence.
        /// </summary>
        public static string sPersistenceHandleDoesNotSupportOperation(object param0) { return string.Format("The persistence mapper connected to the ECO Space does not support operation: {0}", param0); }
        public static string sOperationMustBePerformedFromPersistenceMapperProvider { get { return ("This operation must be performed from your PersistenceMapperProvider"); } }
        /// <summary>
        /// The five tool captions each mark a different character with an ampersand: V, E, G, X and
        /// S.
        /// </summary>
        public static string sEcoToolValidateModelHint { get { return ("&Validate Model"); } }
        public static string sEcoToolEvolveSchemaHint { get { return ("&Evolve Schema"); } }
        public static string sEcoToolGenerateSchemaHint { get { return ("&Generate Schema"); } }
        public static string sEcoToolGenerateDefaultMappingXmlHint { get { return ("Generate default mapping &XML"); } }
        public static string sEcoToolSaveMappingInfoHint { get { return ("&Save OR mapping information to DB"); } }

        /// <summary>
        /// Holds the same text as sOperationGenerateMappingXml, but each member keeps its own
        /// literal.
        /// </summary>
        public static string sGenerateDefaultMappingXmlCaption { get { return ("Generate default mapping XML"); } }
        public static string sOperationCreateDatabase { get { return ("Create Database"); } }
        public static string sOperationEvolveDB { get { return ("DbEvolution"); } }
        public static string sOperationGenerateMappingXml { get { return ("Generate default mapping XML"); } }
        public static string sSchemaCreated { get { return ("Database schema created"); } }
        public static string sPersistenceHandleMissing { get { return ("The ECO Space has no persistence mapper"); } }
        public static string sModelValidatedOK { get { return ("Model validated OK!"); } }
        public static string sOldMappingProviderIsNotDb { get { return ("PersistenceHandle.OldMappingProvider is not a DbMappingProvider"); } }
        public static string sSaveMappingInfoCaption { get { return ("Save Mapping Information"); } }
        /// <summary>
        /// The three texts are successive sentences of one question, and only the third ends with a
        /// question mark.
        /// </summary>
        public static string sDatabaseContainsMappingTable1 { get { return ("The database already contains a table for mapping info."); } }
        public static string sDatabaseContainsMappingTable2 { get { return ("This operation only has to be performed to upgrade EcoI databases to EcoII format."); } }
        public static string sDatabaseContainsMappingTable3 { get { return ("Do you want to continue anyway?"); } }
        public static string sMappingInformationStored { get { return ("Mapping information stored in database. You may now modify the model and perform Database Evolution"); } }
        public static string sModelErrors { get { return ("Model errors:"); } }
        /// <summary>
        /// The argument names what lacks a connection and fills the slot before "is not set".
        /// </summary>
        public static string sConnectionMissing(object param0) { return string.Format("The Connection of {0} is not set.", param0); }
        public static string sNoPMapper { get { return ("Persistence mapper not available. Cannot perform operation."); } }
        /// <summary>
        /// The quoted tool name matches the text of sSaveMappingInfoCaption; if that caption
        /// changes, this message no longer names the tool as shown.
        /// </summary>
        public static string sDatabaseHasNoMappingInfo(object param0) { return string.Format("Database ({0}) has no mapping information. Use the \"Save Mapping Information\" tool (with a model and mapping that matches the current database) to insert mapping information in the database", param0); }
        public static string sCouldNotLoadAssembly(object param0) { return string.Format("Could not load {0}", param0); }
        /// <summary>
        /// These two texts cover both invalid counts of versioned databases: more than one, and
        /// none.
        /// </summary>
        public static string sMultipleVersionedDatabasesNotAllowed { get { return ("Multiple versioned databases is not allowed"); } }
        public static string sNoDatabaseMarkedAsVersioned { get { return ("There is no database in the collection that is marked as versioned"); } }
        public static string ConnectionNotSet { get { return "Connection not set."; } }
        public static string SqlDatabaseConfigNotValid { get { return "SqlDatabaseConfig is not properly configured."; } }
        public static string ConnectionStringNotSet { get { return "Connection string not specified."; } }
        /// <summary>
        /// The quoted call forms in this text and in UnsupportedColumnToValueCall are plain text,
        /// so they must be edited by hand if the method signatures change.
        /// </summary>
        public static string UnsupportedStringToParameterCall { get { return ("This mapper only supports 'StringToParameter(parameter, expectedType)'"); } }
        public static string EnumExpected { get { return ("Expected an enum type"); } }
        public static string UnsupportedColumnToValueCall { get { return ("This mapper only supports 'ColumnToValue(columnValue, expectedType)'"); } }
        /// <summary>
        /// Returns the same text as MappingProviderNotInitialized, but each member keeps its own
        /// literal.
        /// </summary>
        public static string ProviderNotInitialized { get { return ("MappingProvider has not been initialized"); } }
        /// <summary>
        /// These three discriminator texts take no arguments; DiscriminatorValueNotDefined below
        /// appends the missing value after the colon.
        /// </summary>
        public static string RootclassHasNoDiscriminatorDefined { get { return ("Rootclass has no discriminator defined"); } }
        public static string ClassHasNoDiscriminatorValueDefined { get { return ("Class has no discriminator value defined"); } }
        public static string DiscriminatorIsFinal { get { return ("Discriminator value for class is final"); } }
        public static string MappingProviderNotInitialized { get { return ("MappingProvider has not been initialized"); } }
        public static string DiscriminatorValueNotDefined(object param0) { return string.Format("Discriminator does not define this value: {0}", param0); }
        public static string sConnectionDoesntSupportInterface { get { return ("Connection does not support IDistributedTransactionParticipant."); } }
        /// <summary>
        /// The database name is inserted at the end with no quotes, so an empty name leaves the
        /// sentence ending after "name".
        /// </summary>
        public static string sNoDatabaseWithName(object param0) { return string.Format("There is no database configured with the name {0}", param0); }
        /// <summary>
        /// The type name System.Int64 is part of the literal, not an argument.
        /// </summary>
        public static string sCantFindInt64Mapper { get { return ("Can't find attributemapping for System.Int64, check your SqlDatabaseConfig"); } }
    }
}
