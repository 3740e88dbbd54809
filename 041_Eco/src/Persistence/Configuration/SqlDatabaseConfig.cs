/*
 * Holds the settings that describe one SQL dialect to the persistence layer: DDL templates,
 * quoting characters, name-length limits, script delimiters, isolation levels, a reserved-word
 * list and the persistence and key mapper collections. The constructor calls
 * SetInitialValuesForBasicProperties to fill defaults before anything else runs. Most properties
 * are plain field wrappers; a few setters normalise input (an empty not-null clause becomes a
 * marker, an empty table prefix becomes "ECO"). Reserved words live as comma-joined chunks in
 * ReservedWordsList, and ReservedWordsHash is an uppercased lookup built lazily from them and
 * reset by AddReservedWord and ClearReservedWords. The quoting helpers and the Get...Query methods
 * read the quote and template settings to build identifiers, string literals and drop statements.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Reflection;
using System.Globalization;
using Eco.Globalization;
using System.Text;
using Eco;
using System.Security.Cryptography;

namespace Eco.Persistence.Configuration
{
	[TypeConverter(typeof(Eco.Persistence.Configuration.SqlDatabaseConfigConverter))]
	public sealed class SqlDatabaseConfig
	{
	
		/// <summary>
		/// Sentinel kept in m_SQLforNotNull when SQLforNotNull is set to null or empty; the getter
		/// hands the marker back as is, and EffectiveSQLForNotNull turns it into an empty string,
		/// so DDL code should read the effective property.
		/// </summary>
		const string EmptyMarker = "[.[E.m.p.t.y].]";
		#region Member fields
		bool m_UseSQL92Joins;
		int m_FetchBlockSize;
		int m_DefaultStringLength;
		string m_DropColumnTemplate;
		string m_DropIndexTemplate;
		string m_DropTableTemplate;
		string m_BooleanTrueLiteral;
		string m_SQLforNotNull;
		string m_SQLforAllowNull;
		bool m_SupportsConstraintsInCreateTable;
		int m_MaxParamsInIdList;
		int m_MaxIndexNameLength;
		int m_MaxDbIdentifierLength;
		int m_MaxAliasNameLength;
		string m_DateTimeFormat;
		string m_GuidFormat;
		DateTime m_DefaultDateTime;
		bool m_AllowMetadataChangesInTransaction;
		string m_SystemTablePrefix;
		bool m_UseTimestampColumn;
		bool m_UseTimestampTable;
		bool m_UseClockLog;
		bool m_SupportsDefaultColumnValues;
		string m_SqlScriptCommentStart;
		string m_SqlScriptStartTransaction;
		string m_SqlScriptTerminator;
		string m_SqlScriptCommentStop;
		string m_SqlScriptSeparator;
		string m_SqlScriptRollBackTransaction;
		string m_SqlScriptCommitTransaction;
		string m_SqlQuoteChar;
		string m_SqlPreQuoteChar;
		string m_SqlPostQuoteChar;
		string m_SqlStringQuoteChar;
		string m_SqlTopKeyword;
		string m_SqlTopQuerySuffix;
		string m_SqlQuoteCharInString;
		bool m_QuoteSqlNames;
		bool m_ForceUpperCase;
		IdentifierCharacterMode m_IdentifierCharacterMode;
		string m_UpperCaseFunctionName;
		string m_LengthFunctionName;
		System.Data.IsolationLevel m_UpdateIsolationLevel;
		System.Data.IsolationLevel m_FetchIsolationLevel;
		string m_MultiTenantPrefix;
		bool m_TablesTableHasIndex;
		PersistenceMapperDefinitionCollection m_PersistenceMappers;
		KeyMapperDefinitionCollection m_KeyMappers;
		/// <summary>
		/// Each entry is a chunk of comma-separated words that AddReservedWord grows until adding
		/// the next word would reach 65 characters; the chunking is what ReservedWords and
		/// ReservedWordsHash split apart again.
		/// </summary>
		private IList<string> m_ReservedWordsList = new List<string>();
		/// <summary>
		/// Null means the lookup must be rebuilt; ReservedWordsHash builds it on first read after
		/// AddReservedWord or ClearReservedWords clears it.
		/// </summary>
		Hashtable m_ReservedWordsHash;
		/// <summary>
		/// Starts true here and SetInitialValuesForBasicProperties does not touch it, so a reset
		/// keeps whatever value was last assigned.
		/// </summary>
		bool _SupportsFilteredIndex = true;
		#endregion Member fields
		#region Public Design Time Properties
		[LocalizableCategory("Eco.Persistence.Configuration.SqlDatabaseConfig", "sCategorySQLTweaks")]
		[LocalizableDescription("Eco.Persistence.Configuration.SqlDatabaseConfig", "sPropertyUseSQL92Joins")]
		public bool UseSQL92Joins
		{
			get
			{
				return m_UseSQL92Joins;
			}
			set
			{
				m_UseSQL92Joins = value;
			}
		}
		/// <summary>
		/// Initialised to 250 by SetInitialValuesForBasicProperties; no DefaultValue attribute is
		/// declared for it.
		/// </summary>
		[LocalizableCategory("Eco.Persistence.Configuration.SqlDatabaseConfig", "sCategoryPersistenceTuning")]
		[LocalizableDescription("Eco.Persistence.Configuration.SqlDatabaseConfig", "sPropertyFetchBlockSize")]
		public int FetchBlockSize
		{
			get
			{
				return m_FetchBlockSize;
			}
			set
			{
				m_FetchBlockSize = value;
			}
		}

		[LocalizableCategory("Eco.Persistence.Configuration.SqlDatabaseConfig", "sCategorySQLTweaks")]
		[LocalizableDescription("Eco.Persistence.Configuration.SqlDatabaseConfig", "sPropertyDefaultStringLength")]
		public int DefaultStringLength
		{
			get
			{
				return m_DefaultStringLength;
			}
			set
			{
				m_DefaultStringLength = value;
			}
		}
		/// <summary>
		/// Initialised to 20 by SetInitialValuesForBasicProperties.
		/// </summary>
		[LocalizableCategory("Eco.Persistence.Configuration.SqlDatabaseConfig", "sCategoryPersistenceTuning")]
		[LocalizableDescription("Eco.Persistence.Configuration.SqlDatabaseConfig", "sPropertyMaxParamsInIdList")]
		public int MaxParamsInIdList
		{
			get
			{
				return m_MaxParamsInIdList;
			}
			set
			{
				m_MaxParamsInIdList = value;
			}
		}

		/// <summary>
		/// GetDropColumnQuery fills &lt;TableName&gt;, &lt;ColumnName&gt;, their NoBrackets forms
		/// with quotes stripped by DeQuoteName, and then {0} through string.Format.
		/// </summary>
		[LocalizableCategory("Eco.Persistence.Configuration.SqlDatabaseConfig", "sCategorySQLTweaks")]
		[LocalizableDescription("Eco.Persistence.Configuration.SqlDatabaseConfig", "sPropertyDropColumnTemplate")]
		public string DropColumnTemplate
		{
			get
			{
				return m_DropColumnTemplate;
			}
			set
			{
				m_DropColumnTemplate = value;
			}
		}

		/// <summary>
		/// Auto-property with no initial value, so it stays null until assigned;
		/// SetInitialValuesForBasicProperties does not reset it and GetDropColumnQuery does not
		/// read it.
		/// </summary>
		[LocalizableCategory("Eco.Persistence.Configuration.SqlDatabaseConfig", "sCategorySQLTweaks")]
		[LocalizableDescription("Eco.Persistence.Configuration.SqlDatabaseConfig", "SQLite does not allow drop of single columns - we can recreate the table instead")]
		public string DropColumnsByRecreateTableTemplate { get; set; }

		/// <summary>
		/// GetDropTableQuery substitutes only the &lt;TableName&gt; token into this template.
		/// </summary>
		[LocalizableCategory("Eco.Persistence.Configuration.SqlDatabaseConfig", "sCategorySQLTweaks")]
		[LocalizableDescription("Eco.Persistence.Configuration.SqlDatabaseConfig", "sPropertyDropTableTemplate")]
		public string DropTableTemplate
		{
			get
			{
				return m_DropTableTemplate;
			}
			set
			{
				m_DropTableTemplate = value;
			}
		}
		[LocalizableCategory("Eco.Persistence.Configuration.SqlDatabaseConfig", "sCategorySQLTweaks")]
		[LocalizableDescription("Eco.Persistence.Configuration.SqlDatabaseConfig", "sPropertyBooleanTrueLiteral")]
		public string BooleanTrueLiteral
		{
			get
			{
				return m_BooleanTrueLiteral;
			}
			set
			{
				m_BooleanTrueLiteral = value;
			}
		}
		/// <summary>
		/// GetDropIndexQuery substitutes &lt;TableName&gt; and &lt;IndexName&gt; as given, without
		/// dequoting; the initial template uses only &lt;IndexName&gt;.
		/// </summary>
		[LocalizableCategory("Eco.Persistence.Configuration.SqlDatabaseConfig", "sCategorySQLTweaks")]
		[LocalizableDescription("Eco.Persistence.Configuration.SqlDatabaseConfig", "sPropertyDropIndexTemplate")]
		public string DropIndexTemplate
		{
			get
			{
				return m_DropIndexTemplate;
			}
			set
			{
				m_DropIndexTemplate = value;
			}
		}
		/// <summary>
		/// SetInitialValuesForBasicProperties sets -1, matching the declared default.
		/// </summary>
		[LocalizableCategory("Eco.Persistence.Configuration.SqlDatabaseConfig", "sCategorySQLTweaks")]
		[LocalizableDescription("Eco.Persistence.Configuration.SqlDatabaseConfig", "sPropertyMaxDbIdentifierLength")]
		[DefaultValue(-1)]
		public int MaxDbIdentifierLength
		{
			get
			{
				return m_MaxDbIdentifierLength;
			}
			set
			{
				m_MaxDbIdentifierLength = value;
			}
		}
		[LocalizableCategory("Eco.Persistence.Configuration.SqlDatabaseConfig", "sCategorySQLTweaks")]
		[LocalizableDescription("Eco.Persistence.Configuration.SqlDatabaseConfig", "sPropertyMaxAliasNameLength")]
		[DefaultValue(12)]
		public int MaxAliasNameLength
		{
			get
			{
				return m_MaxAliasNameLength;
			}
			set
			{
				m_MaxAliasNameLength = value;
			}
		}
		[LocalizableCategory("Eco.Persistence.Configuration.SqlDatabaseConfig", "sCategorySQLTweaks")]
		[LocalizableDescription("Eco.Persistence.Configuration.SqlDatabaseConfig", "sPropertyDateTimeFormat")]
		[DefaultValue("")]
		public string DateTimeFormat
		{
			get
			{
				return m_DateTimeFormat;
			}
			set
			{
				m_DateTimeFormat = value;
			}
		}
		[LocalizableCategory("Eco.Persistence.Configuration.SqlDatabaseConfig", "sCategorySQLTweaks")]
		[LocalizableDescription("Eco.Persistence.Configuration.SqlDatabaseConfig", "sPropertyGuidFormat")]
		[DefaultValue("N")]
		public string GuidFormat
		{
			get
			{
				return m_GuidFormat;
			}
			set
			{
				m_GuidFormat = value;
			}
		}
		[LocalizableCategory("Eco.Persistence.Configuration.SqlDatabaseConfig", "sCategorySQLTweaks")]
		[LocalizableDescription("Eco.Persistence.Configuration.SqlDatabaseConfig", "sPropertyDefaultDateTime")]
		public DateTime DefaultDateTime
		{
			get
			{
				return m_DefaultDateTime;
			}
			set
			{
				m_DefaultDateTime = value;
			}
		}
		[LocalizableCategory("Eco.Persistence.Configuration.SqlDatabaseConfig", "sCategorySQLTweaks")]
		[LocalizableDescription("Eco.Persistence.Configuration.SqlDatabaseConfig", "sPropertyMaxIndexNameLength")]
		[DefaultValue(18)]
		public int MaxIndexNameLength
		{
			get
			{
				return m_MaxIndexNameLength;
			}
			set
			{
				m_MaxIndexNameLength = value;
			}
		}
		[LocalizableCategory("Eco.Persistence.Configuration.SqlDatabaseConfig", "sCategorySQLTweaks")]
		[LocalizableDescription("Eco.Persistence.Configuration.SqlDatabaseConfig", "sPropertyQuoteSqlNames")]
		[DefaultValue(false)]
		public bool QuoteSqlNames
		{
			get
			{
				return m_QuoteSqlNames;
			}
			set
			{
				m_QuoteSqlNames = value;
			}
		}
		[LocalizableCategory("Eco.Persistence.Configuration.SqlDatabaseConfig", "sCategorySQLTweaks")]
		[LocalizableDescription("Eco.Persistence.Configuration.SqlDatabaseConfig", "sSqlQuoteChar")]
		[DefaultValue("\"")]
		public string SqlQuoteChar
		{
			get
			{
				return m_SqlQuoteChar;
			}
			set
			{
				m_SqlQuoteChar = value;
			}
		}
		/// <summary>
		/// Used only together with SqlPostQuoteChar: when either of the two is empty,
		/// ForceQuoteName and DeQuoteName fall back to SqlQuoteChar on both sides.
		/// </summary>
		[LocalizableCategory("Eco.Persistence.Configuration.SqlDatabaseConfig", "sCategorySQLTweaks")]
		[LocalizableDescription("Eco.Persistence.Configuration.SqlDatabaseConfig", "sSqlPreQuoteChar")]
		[DefaultValue("")]
		public string SqlPreQuoteChar
		{
			get
			{
				return m_SqlPreQuoteChar;
			}
			set
			{
				m_SqlPreQuoteChar = value;
			}

		}
		[LocalizableCategory("Eco.Persistence.Configuration.SqlDatabaseConfig", "sCategorySQLTweaks")]
		[LocalizableDescription("Eco.Persistence.Configuration.SqlDatabaseConfig", "sSqlPostQuoteChar")]
		[DefaultValue("")]
		public string SqlPostQuoteChar
		{
			get
			{
				return m_SqlPostQuoteChar;
			}
			set
			{
				m_SqlPostQuoteChar = value;
			}
		}
		/// <summary>
		/// Replaces each SqlStringQuoteChar inside a value when MakeStringLiteral or
		/// ForcedMakeStringLiteral builds a literal; with the initial values a single quote becomes
		/// two.
		/// </summary>
		[LocalizableCategory("Eco.Persistence.Configuration.SqlDatabaseConfig", "sCategorySQLTweaks")]
		[LocalizableDescription("Eco.Persistence.Configuration.SqlDatabaseConfig", "sSqlQuoteCharInString")]
		[DefaultValue("''")]
		public string SqlQuoteCharInString
		{
			get
			{
				return m_SqlQuoteCharInString;
			}
			set
			{
				m_SqlQuoteCharInString = value;
			}
		}
		[LocalizableCategory("Eco.Persistence.Configuration.SqlDatabaseConfig", "sCategorySQLTweaks")]
		[LocalizableDescription("Eco.Persistence.Configuration.SqlDatabaseConfig", "sSqlStringQuoteChar")]
		[DefaultValue("'")]
		public string SqlStringQuoteChar
		{
			get
			{
				return m_SqlStringQuoteChar;
			}
			set
			{
				m_SqlStringQuoteChar = value;
			}
		}
		[LocalizableCategory("Eco.Persistence.Configuration.SqlDatabaseConfig", "sCategorySQLTweaks")]
		[DefaultValue("Top")]
		public string SqlTopKeyword
		{
			get
			{
				return m_SqlTopKeyword;
			}
			set
			{
				m_SqlTopKeyword = value;
			}
		}
		[LocalizableCategory("Eco.Persistence.Configuration.SqlDatabaseConfig", "sCategorySQLTweaks")]
		[DefaultValue("")]
		public string SqlTopQuerySuffix
		{
			get
			{
				return m_SqlTopQuerySuffix;
			}
			set
			{
				m_SqlTopQuerySuffix = value;
			}
		}

		[LocalizableCategory("Eco.Persistence.Configuration.SqlDatabaseConfig", "sCategorySQLTweaks")]
		[LocalizableDescription("Eco.Persistence.Configuration.SqlDatabaseConfig", "sPropertySQLForNotNull")]
		public string SQLforNotNull
		{
			get
			{
				return m_SQLforNotNull;
			}
			set
			{
				// An empty value is stored as the marker rather than as "": after SQLforNotNull =
				// "" this getter returns the marker text while EffectiveSQLForNotNull returns "".
				if(value == null || value.Length==0)
					m_SQLforNotNull = EmptyMarker;
				else
					m_SQLforNotNull = value; 
			}
		}
		[LocalizableCategory("Eco.Persistence.Configuration.SqlDatabaseConfig", "sCategorySQLTweaks")]
		[LocalizableDescription("Eco.Persistence.Configuration.SqlDatabaseConfig", "sPropertySQLForAllowNull")]
		[DefaultValue("")]
		public string SQLforAllowNull
		{
			get
			{
				return m_SQLforAllowNull;
			}
			set
			{
				m_SQLforAllowNull = value;
			}
		}
		[LocalizableCategory("Eco.Persistence.Configuration.SqlDatabaseConfig", "sCategorySQLTweaks")]
		[LocalizableDescription("Eco.Persistence.Configuration.SqlDatabaseConfig", "sPropertySupportsConstraintsInCreateTable")]
		public bool SupportsConstraintsInCreateTable
		{
			get
			{
				return m_SupportsConstraintsInCreateTable;
			}
			set
			{
				m_SupportsConstraintsInCreateTable = value;
			}
		}
		[LocalizableCategory("Eco.Persistence.Configuration.SqlDatabaseConfig", "sCategorySQLTweaks")]
		[LocalizableDescription("Eco.Persistence.Configuration.SqlDatabaseConfig", "sPropertyAllowMetadataChangesInTransaction")]
		[DefaultValue(true)]
		public bool AllowMetadataChangesInTransaction
		{
			get
			{
				return m_AllowMetadataChangesInTransaction;
			}
			set
			{
				m_AllowMetadataChangesInTransaction = value;
			}
		}
		[LocalizableCategory("Eco.Persistence.Configuration.SqlDatabaseConfig", "sCategoryPersistenceTuning")]
		[LocalizableDescription("Eco.Persistence.Configuration.SqlDatabaseConfig", "sPropertySystemTablePrefix")]
		public string SystemTablePrefix
		{
			get
			{
				return m_SystemTablePrefix;
			}
			set
			{
				// A blank prefix is replaced by "ECO", so this property never holds null or ""
				// through the setter; assigning "" and reading back gives "ECO".
				if(value == null || value.Length==0)
					m_SystemTablePrefix = "ECO";
				else
					m_SystemTablePrefix = value; 
			}
		}
		[Editor("CollectionEditor", "ITypeEditor"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[LocalizableCategory("Eco.Persistence.Configuration.SqlDatabaseConfig", "sCategoryPersistence")]
		[LocalizableDescription("Eco.Persistence.Configuration.SqlDatabaseConfig", "sPropertyPersistenceMappers")]
		public PersistenceMapperDefinitionCollection PersistenceMappers
		{
			get
			{
				// Created on first read with this config as owner; later reads return the same
				// instance, so additions through SetPMapper persist.
				if(m_PersistenceMappers == null)
					m_PersistenceMappers = new PersistenceMapperDefinitionCollection(this);
				return m_PersistenceMappers;
			}
		}
		[Editor("CollectionEditor", "ITypeEditor"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[LocalizableCategory("Eco.Persistence.Configuration.SqlDatabaseConfig", "sCategoryPersistence")]
		[LocalizableDescription("Eco.Persistence.Configuration.SqlDatabaseConfig", "sPropertyIdMappers")]
		public KeyMapperDefinitionCollection KeyMappers
		{
			get
			{
				// Lazily created the same way as PersistenceMappers; IdMappers below returns this
				// same collection.
				if(m_KeyMappers == null)
					m_KeyMappers = new KeyMapperDefinitionCollection(this);
				return m_KeyMappers;
			}
		}
		[
		Browsable(false),
		Obsolete("The property has been renamed 'KeyMappers'.")]
		public KeyMapperDefinitionCollection IdMappers
		{
			get
			{
				return KeyMappers;
			}
		}
		[LocalizableCategory("Eco.Persistence.Configuration.SqlDatabaseConfig", "sCategoryPersistence")]
		[LocalizableDescription("Eco.Persistence.Configuration.SqlDatabaseConfig", "sPropertyUseTimestampColumn")]
		[DefaultValue(false)]
		public bool UseTimestampColumn
		{
			get
			{
				return m_UseTimestampColumn;
			}
			set
			{
				m_UseTimestampColumn = value;
			}
		}
		[Browsable(false)]
		[Obsolete("Use UseTimestampColumn and UseTimeStampTable instead")]
		public bool UseTimestamp
		{
			// Write-only: assigning it sets both UseTimestampTable and UseTimestampColumn to the
			// same value, and there is no getter to read it back.
			set
			{
				UseTimestampTable = value;
				UseTimestampColumn = value;
			}
		}
		[LocalizableCategory("Eco.Persistence.Configuration.SqlDatabaseConfig", "sCategoryPersistence")]
		[LocalizableDescription("Eco.Persistence.Configuration.SqlDatabaseConfig", "sPropertyUseTimestampTable")]
		[DefaultValue(false)]
		public bool UseTimestampTable
		{
			get
			{
				return m_UseTimestampTable;
			}
			set
			{
				m_UseTimestampTable = value;
			}
		}
		[LocalizableCategory("Eco.Persistence.Configuration.SqlDatabaseConfig", "sCategoryPersistence")]
		[LocalizableDescription("Eco.Persistence.Configuration.SqlDatabaseConfig", "sPropertyUseClockLog")]
		[DefaultValue(false)]
		public bool UseClockLog
		{
			get
			{
				return m_UseClockLog;
			}
			set
			{
				m_UseClockLog = value;
			}
		}
		[LocalizableCategory("Eco.Persistence.Configuration.SqlDatabaseConfig", "sCategoryPersistence")]
		[LocalizableDescription("Eco.Persistence.Configuration.SqlDatabaseConfig", "sSqlScriptCommentStart")]
		public string SqlScriptCommentStart
		{
			get
			{
				return m_SqlScriptCommentStart;
			}
			set
			{
				m_SqlScriptCommentStart = value;
			}
		}
		[LocalizableCategory("Eco.Persistence.Configuration.SqlDatabaseConfig", "sCategoryPersistence")]
		[LocalizableDescription("Eco.Persistence.Configuration.SqlDatabaseConfig", "sSqlScriptStartTransaction")]
		public string SqlScriptStartTransaction
		{
			get
			{
				return m_SqlScriptStartTransaction;
			}
			set
			{
				m_SqlScriptStartTransaction = value;
			}
		}
		[LocalizableCategory("Eco.Persistence.Configuration.SqlDatabaseConfig", "sCategoryPersistence")]
		[LocalizableDescription("Eco.Persistence.Configuration.SqlDatabaseConfig", "sSqlScriptTerminator")]
		public string SqlScriptTerminator
		{
			get
			{
				return m_SqlScriptTerminator;
			}
			set
			{
				m_SqlScriptTerminator = value;
			}
		}
		[LocalizableCategory("Eco.Persistence.Configuration.SqlDatabaseConfig", "sCategoryPersistence")]
		[LocalizableDescription("Eco.Persistence.Configuration.SqlDatabaseConfig", "sSqlScriptCommentStop")]
		public string SqlScriptCommentStop
		{
			get
			{
				return m_SqlScriptCommentStop;
			}
			set
			{
				m_SqlScriptCommentStop = value;
			}
		}
		[LocalizableCategory("Eco.Persistence.Configuration.SqlDatabaseConfig", "sCategoryPersistence")]
		[LocalizableDescription("Eco.Persistence.Configuration.SqlDatabaseConfig", "sSqlScriptSeparator")]
		public string SqlScriptSeparator
		{
			get
			{
				return m_SqlScriptSeparator;
			}
			set
			{
				m_SqlScriptSeparator = value;
			}
		}

		[LocalizableCategory("Eco.Persistence.Configuration.SqlDatabaseConfig", "sCategoryPersistence")]
		[LocalizableDescription("Eco.Persistence.Configuration.SqlDatabaseConfig", "sSqlScriptRollBackTransaction")]
		public string SqlScriptRollBackTransaction
		{
			get
			{
				return m_SqlScriptRollBackTransaction;
			}
			set
			{
				m_SqlScriptRollBackTransaction = value;
			}
		}
		[LocalizableCategory("Eco.Persistence.Configuration.SqlDatabaseConfig", "sCategoryPersistence")]
		[LocalizableDescription("Eco.Persistence.Configuration.SqlDatabaseConfig", "sSqlScriptCommitTransaction")]
		public string SqlScriptCommitTransaction
		{
			get
			{
				return m_SqlScriptCommitTransaction;
			}
			set
			{
				m_SqlScriptCommitTransaction = value;
			}
		}
		
		[LocalizableCategory("Eco.Persistence.Configuration.SqlDatabaseConfig", "sCategoryPersistence")]
		[LocalizableDescription("Eco.Persistence.Configuration.SqlDatabaseConfig", "sPropertyUpdateIsolationLevel")]
		[DefaultValue(System.Data.IsolationLevel.ReadCommitted)]
		public System.Data.IsolationLevel UpdateIsolationLevel
		{
			get
			{
				return m_UpdateIsolationLevel;
			}
			set
			{
				m_UpdateIsolationLevel = value;
			}
		}
		[LocalizableCategory("Eco.Persistence.Configuration.SqlDatabaseConfig", "sCategoryPersistence")]
		[LocalizableDescription("Eco.Persistence.Configuration.SqlDatabaseConfig", "sFetchIsolationLevel")]
		[DefaultValue(System.Data.IsolationLevel.Unspecified)]
		public System.Data.IsolationLevel FetchIsolationLevel
		{
			get
			{
				return m_FetchIsolationLevel;
			}
			set
			{
				m_FetchIsolationLevel = value;
			}
		}
		[LocalizableCategory("Eco.Persistence.Configuration.SqlDatabaseConfig", "sCategoryPersistence")]
		[LocalizableDescription("Eco.Persistence.Configuration.SqlDatabaseConfig", "sForceUpperCase")]
		[DefaultValue(false)]
		public bool ForceUpperCase
		{
			get
			{
				return m_ForceUpperCase;
			}
			set
			{
				m_ForceUpperCase = value;
			}
		}
		[LocalizableCategory("Eco.Persistence.Configuration.SqlDatabaseConfig", "sCategoryPersistence")]
		[LocalizableDescription("Eco.Persistence.Configuration.SqlDatabaseConfig", "sIdentifierCharacterMode")]
		[DefaultValue(IdentifierCharacterMode.StrictAscii)]
		public IdentifierCharacterMode IdentifierCharacterMode
		{
			get
			{
				return m_IdentifierCharacterMode;
			}
			set
			{
				m_IdentifierCharacterMode = value;
			}
		}
		[LocalizableCategory("Eco.Persistence.Configuration.SqlDatabaseConfig", "sCategoryPersistence")]
		[LocalizableDescription("Eco.Persistence.Configuration.SqlDatabaseConfig", "sUpperCaseFunctionName")]
		[DefaultValue("UPPER")]
		public string UpperCaseFunctionName
		{
			get
			{
				return m_UpperCaseFunctionName;
			}
			set
			{
				m_UpperCaseFunctionName = value;
			}
		}
		[LocalizableCategory("Eco.Persistence.Configuration.SqlDatabaseConfig", "sCategoryPersistence")]
		[LocalizableDescription("Eco.Persistence.Configuration.SqlDatabaseConfig", "sLengthFunctionName")]
		[DefaultValue("Length")]
		public string LengthFunctionName
		{
			get
			{
				return m_LengthFunctionName;
			}
			set
			{
				m_LengthFunctionName = value;
			}
		}
		[LocalizableCategory("Eco.Persistence.Configuration.SqlDatabaseConfig", "sCategoryPersistence")]
		public string MultiTenantPrefix
		{
			get
			{
				// The stored value is kept untrimmed; readers get "" for null or empty and a
				// trimmed copy otherwise, so "  T1 " reads back as "T1".
				if (string.IsNullOrEmpty(m_MultiTenantPrefix))
					return "";
				return m_MultiTenantPrefix.Trim();
			}
			set
			{
				m_MultiTenantPrefix = value;
			}
		}

        [LocalizableCategory("Eco.Persistence.Configuration.SqlDatabaseConfig", "sCategoryPersistence")]
        public bool TablesTableHasIndex
        {
            get
            {
                return m_TablesTableHasIndex;
            }
            set
            {
                m_TablesTableHasIndex = value;
            }
        }

		[LocalizableCategory("Eco.Persistence.Configuration.SqlDatabaseConfig", "sCategoryPersistence")]
		[LocalizableDescription("Eco.Persistence.Configuration.SqlDatabaseConfig", "sPropertySupportsDefaultColumnValues")]
		[DefaultValue(true)]
		public bool SupportsDefaultColumnValues
		{
			get
			{
				return m_SupportsDefaultColumnValues;
			}
			set
			{
				m_SupportsDefaultColumnValues = value;
			}
		}

		[LocalizableCategory("Eco.Persistence.Configuration.SqlDatabaseConfig", "sCategoryPersistence")]
		[LocalizableDescription("Eco.Persistence.Configuration.SqlDatabaseConfig", "sReservedWords")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Editor("System.ComponentModel.Design.MultilineStringEditor, System.Design", "System.Drawing.Design.UITypeEditor")]
		public string ReservedWords
		{
			// Rebuilds one display string from the chunks, re-splitting each on commas;
			// currentLength counts characters since the last break, and a newline goes in before a
			// word once it exceeds 50. With ten-letter words, after five words and a comma the
			// count is 55, so the sixth word starts a new line and the comma stays at the end of
			// the previous line.
			get
			{
				StringBuilder sb = new StringBuilder();
				int currentLength=0;
				foreach(string splits in ReservedWordsList)
				{
					string[] words = splits.Split(new char[]{','});
					foreach(string word in words)
					{
						if(sb.Length!=0)
						{
							sb.Append(",");
							currentLength++;
						}
						if(currentLength>50)
						{
							sb.Append(Environment.NewLine);
							currentLength = 0;
						}
						sb.Append(word);
						currentLength+=word.Length;
					}
				}
				return sb.ToString();
			}
			set
			{
				// Replaces the whole list: clears it, uppercases with the invariant culture, turns
				// Environment.NewLine into commas, splits, trims and drops empty pieces, so
				// "select, from" plus a line break plus "where" yields SELECT, FROM and WHERE; a
				// null value leaves the list empty.
				ClearReservedWords();
				if(value!=null)
				{
					string[] words = value.ToUpper(System.Globalization.CultureInfo.InvariantCulture).Replace(Environment.NewLine,",").Split(new char[]{','});
					foreach(string word in words)
					{
						string newWord = word.Trim();
						if(newWord.Length > 0)
							AddReservedWord(newWord);
					}
					
				}
			}
		}

		/// <summary>
		/// Appends to the last chunk while the two lengths sum to under 65, otherwise starts a new
		/// chunk; the added comma is not counted, so a 60-character chunk plus "AND" becomes 64
		/// characters, while plus "ORDER" (sum 65) opens a new chunk. Words are neither uppercased
		/// nor checked for duplicates here.
		/// </summary>
		public void AddReservedWord(string word)
		{
			if(word == null) 
				throw new System.ArgumentNullException("word");
			m_ReservedWordsHash = null;
			if(ReservedWordsList.Count==0)
			{
				ReservedWordsList.Add(word);
			}
			else
			{
				string bf = ReservedWordsList[ReservedWordsList.Count-1];
				if(bf.Length+word.Length<65)
				{
					// An empty last chunk takes the word without a leading comma, so no empty word
					// is produced when the chunk is later split.
					if(bf.Length>0)
						bf += ",";
					bf+=word;
					ReservedWordsList[ReservedWordsList.Count-1] = bf;
				}
				else
				{
					ReservedWordsList.Add(word);
				}
			}
		}

		public void ClearReservedWords()
		{
			// Both the cached lookup and the list are reset so the next ReservedWordsHash read
			// rebuilds from an empty list.
			m_ReservedWordsHash = null;
			ReservedWordsList.Clear();
		}

		/// <summary>
		/// This is the live list, not a copy; editing it directly leaves any already built
		/// ReservedWordsHash as it was, whereas AddReservedWord and ClearReservedWords reset the
		/// cache.
		/// </summary>
		[Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public IList<string> ReservedWordsList
		{
			get
			{
				return m_ReservedWordsList;
			}
		}
		[Browsable(false)]
		public Hashtable ReservedWordsHash
		{
			get
			{
				// Each chunk is uppercased with the invariant culture, split on commas and
				// trimmed, and each word is stored as both key and value, so repeated words
				// collapse into one entry; lookups must use uppercased text.
				if(m_ReservedWordsHash == null) //build list if it is not built
				{
					m_ReservedWordsHash = new Hashtable();
					foreach(string splits in ReservedWordsList)
					{
						string[] words = splits.ToUpper(System.Globalization.CultureInfo.InvariantCulture).Split(new char[]{','});
						foreach(string word in words)
						{
							string newWord=word.Trim();
							m_ReservedWordsHash[newWord] = newWord;
						}
					}
				}
				return m_ReservedWordsHash;
			}
		}

		public bool SupportsFilteredIndex
		{
			get
			{
				return _SupportsFilteredIndex;
			}
			set
			{
				_SupportsFilteredIndex = value;
			}
		}
		public string ForceQuoteName(string unquotedName)
		{
			// A null or empty name, or one already starting with SqlPreQuoteChar, comes back
			// unchanged; since every string starts with "", an empty SqlPreQuoteChar makes this
			// branch return every name as is.
			if(!string.IsNullOrEmpty(unquotedName) && !unquotedName.StartsWith(SqlPreQuoteChar))
			{
				// With a pair such as "[" and "]", "Order" becomes "[Order]"; if only one of the
				// pair is set, SqlQuoteChar is put on both sides instead.
				if(!string.IsNullOrEmpty(SqlPreQuoteChar) && !string.IsNullOrEmpty(SqlPostQuoteChar))
					return SqlPreQuoteChar+unquotedName+SqlPostQuoteChar;
				return SqlQuoteChar+unquotedName+SqlQuoteChar;
			}
			else
			{
				return unquotedName;
			}
		}
		public string DeQuoteName(string quotedName)
		{
			// For the paired form the outer characters are cut off and any remaining pre or post
			// characters inside are removed too, so "[dbo].[T]" becomes "dbo.T". A null name
			// throws NullReferenceException once this test reaches StartsWith.
			if(!string.IsNullOrEmpty(SqlPreQuoteChar) && !string.IsNullOrEmpty(SqlPostQuoteChar) && quotedName.StartsWith(SqlPreQuoteChar) && quotedName.EndsWith(SqlPostQuoteChar))
				return quotedName.Substring(SqlPreQuoteChar.Length,quotedName.Length-SqlPreQuoteChar.Length-SqlPostQuoteChar.Length).Replace(SqlPreQuoteChar,"").Replace(SqlPostQuoteChar,"");
			else
				if(!string.IsNullOrEmpty(SqlQuoteChar) && quotedName.StartsWith(SqlQuoteChar) && quotedName.EndsWith(SqlQuoteChar))
				return quotedName.Substring(SqlQuoteChar.Length,quotedName.Length-SqlQuoteChar.Length*2);
			else
				return quotedName;
		}

		public string QuoteName(string unquotedName)
		{
			if (unquotedName == null)
				throw new ArgumentNullException("unquotedName");
			// Names are quoted when they contain a space or when QuoteSqlNames is on; otherwise
			// they are returned unchanged, even if they match a reserved word.
			if (unquotedName.IndexOf(' ') != -1 || QuoteSqlNames)
			{
				// ForceQuoteName keeps every name as it is when SqlPreQuoteChar is empty, so the
				// symmetric SqlQuoteChar is added here.
				if (string.IsNullOrEmpty(SqlPreQuoteChar) && !string.IsNullOrEmpty(SqlQuoteChar) && unquotedName != "" && !unquotedName.StartsWith(SqlQuoteChar))
					return SqlQuoteChar+unquotedName+SqlQuoteChar;
				// Reached when a bracket pair is configured, or SqlQuoteChar is empty, or the name
				// already starts with SqlQuoteChar; with a pair, "Order Line" becomes "[Order
				// Line]".
				return ForceQuoteName(unquotedName);
			}
			return unquotedName;
		}
		public string MakeStringLiteral(string s)
		{
			// Null or empty input gives an empty literal made of two quote characters, "''" with
			// the initial values.
			if(string.IsNullOrEmpty(s))
				return SqlStringQuoteChar+SqlStringQuoteChar;
			// Text already wrapped in the quote character is assumed to be a literal and passed
			// through, so "'abc'" is not quoted again; a lone "'" also matches and is returned as
			// is. Use ForcedMakeStringLiteral when the value itself may start and end with a
			// quote.
			if(s.StartsWith(SqlStringQuoteChar) && s.EndsWith(SqlStringQuoteChar))
				return s;
			// Inner quotes are escaped before wrapping: O'Brien becomes 'O''Brien' with the
			// initial settings.
			return SqlStringQuoteChar+s.Replace(SqlStringQuoteChar,SqlQuoteCharInString)+SqlStringQuoteChar;
		}
		public string ForcedMakeStringLiteral(string s)
		{
			if(string.IsNullOrEmpty(s))
				return SqlStringQuoteChar+SqlStringQuoteChar; 
			// Unlike MakeStringLiteral this wraps unconditionally, so 'x' becomes '''x'''.
			return SqlStringQuoteChar+s.Replace(SqlStringQuoteChar,SqlQuoteCharInString)+SqlStringQuoteChar;
		}
		#endregion Public Design Time Properties

		#region Public Members

		/// <summary>
		/// Component passed to the constructor; its Site is the fallback source for
		/// TypeResolutionService.
		/// </summary>
		Component owner=null;
		ITypeResolutionService typeResolutionService;

		public ITypeResolutionService TypeResolutionService
		{
			get
			{
				// An explicitly assigned service wins; otherwise the owner's site is queried on
				// every read, nothing is cached, and null comes back when there is no owner or
				// site.
				if (typeResolutionService != null)
					return typeResolutionService;
				if (owner != null && owner.Site != null)
					return owner.Site.GetService(typeof(ITypeResolutionService)) as ITypeResolutionService;
				return null;
			}
			set
			{
				typeResolutionService = value;
			}
		}

		/// <summary>
		/// Defaults are applied before the owner is stored; the owner may be null, in which case
		/// TypeResolutionService depends only on an assigned value.
		/// </summary>
		public SqlDatabaseConfig(Component owner)
		{
			SetInitialValuesForBasicProperties();
			this.owner=owner;
		}
		public void AddKeywordsFromResource(Assembly assembly,string resourceName)
		{
			System.IO.Stream st=assembly.GetManifestResourceStream(resourceName);
			// Retries with the assembly's simple name and a dot prefixed; if neither name exists,
			// st stays null and the StreamReader constructor throws ArgumentNullException.
			if(st==null) //revert to resource name with assemblyname prefix
			{
				resourceName=assembly.GetName().Name+"."+resourceName;
				st=assembly.GetManifestResourceStream(resourceName);
			}
			// ht is the table as it stood before the loop: AddReservedWord clears the cached field
			// but this local still points to the old table, so the check filters words present
			// beforehand while a word repeated within the resource is added again.
			Hashtable ht = ReservedWordsHash;
			using(System.IO.StreamReader sr = new System.IO.StreamReader(st))
			{
				string line;
				while((line = sr.ReadLine())!=null)
				{
					// One word per line; blank lines are skipped and the duplicate test uppercases
					// with the current culture, but the line is stored without trimming or
					// uppercasing, which ReservedWordsHash applies when it rebuilds.
					if(line.Trim().Length != 0 && !ht.ContainsKey(line.ToUpper()))
						AddReservedWord(line);
				}
			}
		}
		#endregion Public Members
		
		#region public functions
		/// <summary>
		/// Writes the fields directly, bypassing the setters' normalisation, and ends by clearing
		/// the reserved words. It leaves the mapper collections, UseSQL92Joins, the timestamp and
		/// clock-log flags, TablesTableHasIndex, SupportsFilteredIndex,
		/// DropColumnsByRecreateTableTemplate and the type resolution service untouched.
		/// </summary>
		public void SetInitialValuesForBasicProperties()
		{
			m_DefaultStringLength =255;
			m_MaxParamsInIdList = 20;
			m_MaxIndexNameLength =18;
			m_MaxDbIdentifierLength =-1;
			m_MaxAliasNameLength =12;
			m_SystemTablePrefix ="ECO";
			m_AllowMetadataChangesInTransaction =true;
			m_DropColumnTemplate="ALTER TABLE <TableName> DROP <ColumnName>";
			m_DropTableTemplate="DROP TABLE <TableName>";
			m_DropIndexTemplate="DROP INDEX <IndexName>";
			m_BooleanTrueLiteral = "";
			m_SQLforNotNull="NOT NULL";
			m_SQLforAllowNull = string.Empty;
			m_SupportsConstraintsInCreateTable = true;
			m_FetchBlockSize = 250;
			m_SqlScriptCommentStart = "/* ";
			m_SqlScriptStartTransaction = "START TRANSACTION";
			m_SqlScriptTerminator = ";";
			m_SqlScriptCommentStop = " */";
			m_SqlScriptSeparator = "";
			m_SqlScriptRollBackTransaction ="ROLLBACK";
			m_SqlScriptCommitTransaction ="COMMIT";

			m_UpdateIsolationLevel = System.Data.IsolationLevel.ReadCommitted;
			m_FetchIsolationLevel = System.Data.IsolationLevel.Unspecified;
			
			m_ForceUpperCase=false;
			m_IdentifierCharacterMode = IdentifierCharacterMode.StrictAscii;

			m_UpperCaseFunctionName="UPPER";
			m_LengthFunctionName="LENGTH";
			
			m_DateTimeFormat=string.Empty;
			m_GuidFormat="N";

			m_QuoteSqlNames=false;
			m_SqlQuoteChar="\"";
			m_SqlPreQuoteChar="";
			m_SqlPostQuoteChar="";
			m_SqlStringQuoteChar="'";
			m_SqlQuoteCharInString="''";
			
			m_DefaultDateTime=DateTime.MinValue;
			m_SupportsDefaultColumnValues = true;
			
			m_SqlTopKeyword = "TOP";
			m_SqlTopQuerySuffix = "";

			m_MultiTenantPrefix = "";
			ClearReservedWords();
		}

		/// <summary>
		/// Substitutes the names, then their dequoted forms, then runs string.Format with {0} set
		/// to the dequoted table and column joined with dots and spaces removed. For table "\"Sales
		/// Order\"" and column "Total", {0} is "SalesOrderTotal"; the initial template has no {0}.
		/// Because Format runs after substitution, a brace in the template or a name is read as a
		/// format item and an unmatched one throws FormatException.
		/// </summary>
		public string GetDropColumnQuery(string tableName, string columnName)
		{
			string s = DropColumnTemplate;
			s = s.Replace(sTableNameToken,tableName);
			s = s.Replace(sColumnNameToken,columnName);
			s = s.Replace(sTableNameTokenNoBrackets,DeQuoteName(tableName));
			s = s.Replace(sColumnNameTokenNoBrackets,DeQuoteName(columnName));
			string fixName = (DeQuoteName(tableName)+DeQuoteName(columnName)).Replace(".","");
			fixName =	fixName.Replace(" ","");
			return string.Format(s,fixName);
		}
		
		/// <summary>
		/// Names go in as passed, with no dequoting and no string.Format step, unlike
		/// GetDropColumnQuery.
		/// </summary>
		public string GetDropIndexQuery(string tableName, string indexName)
		{
			string s = DropIndexTemplate;
			s = s.Replace(sTableNameToken,tableName);
			s = s.Replace(sIndexNameToken,indexName);
			return s;
		}

		public string GetDropTableQuery(string tableName)
		{
			string s = DropTableTemplate;
			s = s.Replace(sTableNameToken,tableName);
			return s;
		}
		/// <summary>
		/// The tokens do not overlap: "&lt;TableName&gt;" cannot match inside
		/// "&lt;TableNameNoBrackets&gt;", so the replacement order in GetDropColumnQuery does not
		/// change the result.
		/// </summary>
		const string sTableNameToken = "<TableName>";
		const string sColumnNameToken = "<ColumnName>";
		const string sTableNameTokenNoBrackets = "<TableNameNoBrackets>";
		const string sColumnNameTokenNoBrackets = "<ColumnNameNoBrackets>";
		const string sIndexNameToken = "<IndexName>";
		#endregion public functions

		#region misc functions
		
		/// <summary>
		/// Updates the mapper type of an existing definition found by name, or adds a new named
		/// definition first; calling twice with one name leaves one entry holding the second type.
		/// </summary>
		public void SetPMapper(string name,Type mapper)
		{
			PersistenceMapperDefinition d = this.PersistenceMappers.FindByName(name);
			if(d==null)
			{
				d=new PersistenceMapperDefinition();
				d.Name = name;
				this.PersistenceMappers.Add(d);
			}
			d.Mapper = mapper;
		}
		/// <summary>
		/// Same find-or-add pattern as SetPMapper, applied to the key mapper collection.
		/// </summary>
		public void SetKeyMapper(string name,Type mapper)
		{
			KeyMapperDefinition d = this.KeyMappers.FindByName(name);
			if(d==null)
			{
				d=new KeyMapperDefinition();
				d.Name = name;
				this.KeyMappers.Add(d);
			}
			d.Mapper = mapper;
		}

		[Browsable(false)]
		public bool ConfigValid
		{
			get
			{
				// Counts only persistence mappers; key mappers and other settings do not affect
				// the result, and reading it creates the collection if it does not exist yet.
				return (this.PersistenceMappers.Count>0);
			}
		}
		[Browsable(false)]
		public string EffectiveSQLForNotNull
		{
			get
			{
				// Compares against the sentinel stored by the SQLforNotNull setter, so a cleared
				// clause yields "" and any other value passes through unchanged.
				if(SQLforNotNull == EmptyMarker)
					return string.Empty;
				return SQLforNotNull;
			}
		}
		#endregion misc functions
	}

	
}
