/*
 * Holds log lines, warnings and progress labels for evolving a database from an old mapping to a
 * new one. The log texts cover added tables, columns and instances, moved data, and dropped
 * indexes, columns and tables. The warnings describe data loss and changes that are not carried
 * out, and the labels at the end name the analysis phases. Placeholders are filled by
 * string.Format, so the argument count must match each text.
 */
namespace DBEvolutorConst.Units {
		
	public class DBEvolutorConst {

		public const string sLogAddTable = "Add table {0}";
		public const string sLogAddColumn = "Add column {0}.{1}";
		public const string sLogCommittingChanges = "Committing changes to database";
		public const string sLogRollbackChanges = "Rolling back database changes";
		
		public const string sLogAddInstances = "Add Instances of class {0} to table {1}";
		/// <summary>
		/// Takes five arguments: source {0}.{1}, target {2}.{3}, then the target class {4}.
		/// </summary>
		public const string sLogMoveData = "Move data from {0}.{1} to {2}.{3} (Target class: {4})";
		public const string sLogDeleteInstances = "Delete instances of {0} from table {1}";
		public const string sLogWarning_UnsafeDelete = "Deleting instances of {0} from table {1} with insufficient discriminators. Please inspect manually!!!";
		public const string sLogDropIndex = "Drop index {0}";
		public const string sLogDropColumn = "Drop column {0}.{1}";
		public const string sLogDropTable = "Drop table {0}";
		public const string sCannotCompareTypes = "Cannot compare types";
		
		public const string sLogHeader = "Initializing Script";
		
		/// <summary>
		/// Takes ten arguments, and their order differs from the reading order. {0}.{1} is the
		/// member, {2} and {3} are the old and new mappers, the dropped column is {6}.{4} with {5},
		/// and the created one is {8}.{7} with {9}.
		/// </summary>
		public const string sMapperChangedDataLoss = "Member {0}.{1} changed mapper ({2} -> {3}). Column {6}.{4} ({5}) will be dropped and {8}.{7} ({9}) will be created, data loss!";
		public const string sColumnDataLoss = "Data stored in column {0}.{1} for member {2}.{3} will be lost";
		/// <summary>
		/// Both texts begin with a space so they can be appended directly to another message; only
		/// the renamed form takes an argument.
		/// </summary>
		public const string sClassNoLongerExists = " (class no longer exists)";
		public const string sClassIsRenamed = " (class now called {0})";
		public const string sNotNullWithNoDefaultValue = "Column {0}.{1} specifies \"NOT NULL\" but attribute has no default DB value";
		/// <summary>
		/// The three "will not be evolved" texts each take the member {0}.{1} and the old and new
		/// values as {2}-&gt;{3}.
		/// </summary>
		public const string sMapperChangedAllowNull = "Member {0}.{1} changed nullability ({2}->{3}). This change will not be evolved.";
		public const string sMapperChangedLength = "Member {0}.{1} changed length ({2}->{3}). This change will not be evolved.";
		public const string sMapperChangedDefaultValue = "Member {0}.{1} changed default value ({2}->{3}). This change will not be evolved.";
		public const string sAddingAutoIncOnEvolve = "Column {0}.{1} is marked as auto-increment. Adding auto-increment columns during evolve may result in data inconsistency, and is not supported for all databases!";
		public const string sChangedVersionedSettingForClassOnEvolve = "Class {0} has changed its setting for Versioning. This is not supported during evolve!";

		public const string sNewStateAttributeWithNoDefaultDbValue = "New state attribute {0}.{1} does not have a DefaultDbValue";
		public const string sNewAttributeWithInitialValueButNoDefaultDbValue = "New attribute {0}.{1} has an InitialValue, but no DefaultDbValue";
		public const string sNewStateAttributeWithAllowNull = "New state attributes can't have \"AllowNULL\"";
		
		/// <summary>
		/// These are phase labels that end in an ellipsis and take no arguments.
		/// </summary>
		public const string sAddingTables = "Analyzing new tables...";
		public const string sAddingColumns = "Analyzing new columns...";
		public const string sAddingInstances = "Analyzing new instances...";
		public const string sMovingData = "Analyzing data movement...";
		public const string sDeletingOldInstances = "Analyzing old instances...";
		public const string sDroppingOldColumns = "Analyzing old columns...";		
		public const string sDroppingOldTables = "Analyzing old tables...";
		public const string sOptimizingScript = "Optimizing script...";
		public const string sDetectingTypeClash = "Detecting type clashes...";
	}
}
