/*
 * Holds the SQL dialect settings that the persistence layer reads when it generates SQL: quoting
 * characters, DDL templates, name-length limits, script framing, isolation levels and a
 * reserved-word list. The constructor fills every basic setting through
 * SetInitialValuesForBasicProperties. The property setters then override those values
 * individually, and a few setters normalise empty input. Reserved words are stored as comma-joined
 * lines in ReservedWordsList, and ReservedWordsHash is a lookup built lazily from those lines.
 * AddReservedWord and ClearReservedWords throw that lookup away so it is rebuilt on the next read.
 * The quoting, literal and drop-query helpers combine these settings into finished SQL text.
 */
using System;
using System.Collections;

using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

using Eco.Persistence;
using Eco.Globalization;

namespace Eco.Persistence.Configuration {

  /// <summary>
  /// The settings are exposed to a property grid through the category and description attributes.
  /// The DefaultValue attributes only tell the designer what counts as a default. The values an
  /// instance actually starts with come from SetInitialValuesForBasicProperties.
  /// </summary>
  [TypeConverter(typeof(SqlDatabaseConfigConverter))]
  public sealed class SqlDatabaseConfig {

    private bool m_UseSQL92Joins;
    private int m_FetchBlockSize;
    private int m_DefaultStringLength;
    private string m_DropColumnTemplate;
    private string m_DropIndexTemplate;
    private string m_DropTableTemplate;
    private string m_BooleanTrueLiteral;
    /// <summary>
    /// Sentinel that the SQLforNotNull setter stores in place of null or empty input.
    /// EffectiveSQLForNotNull turns it back into an empty string.
    /// </summary>
    private const string EmptyMarker = "[.[E.m.p.t.y].]";
    private string m_SQLforNotNull;
    private string m_SQLforAllowNull;
    private bool m_SupportsConstraintsInCreateTable;
    /// <summary>
    /// Starts at 20 in SetInitialValuesForBasicProperties.
    /// </summary>
    private int m_MaxParamsInIdList;
    private int m_MaxIndexNameLength;
    /// <summary>
    /// Starts at -1, which matches its DefaultValue attribute.
    /// </summary>
    private int m_MaxDbIdentifierLength;
    private int m_MaxAliasNameLength;

    private string m_DateTimeFormat;
    private string m_GuidFormat;

    private DateTime m_DefaultDateTime ;
    private bool m_AllowMetadataChangesInTransaction;
    private string m_SystemTablePrefix;
    private bool m_UseTimestampColumn;
    private bool m_UseTimestampTable;
    private bool m_UseClockLog;

    private bool m_SupportsDefaultColumnValues;

    private string m_SqlScriptCommentStart;
    private string m_SqlScriptStartTransaction;
    private string m_SqlScriptTerminator;
    private string m_SqlScriptCommentStop;
    private string m_SqlScriptSeparator;
    private string m_SqlScriptRollBackTransaction;
    private string m_SqlScriptCommitTransaction;
    private string m_SqlQuoteChar;
    private string m_SqlPreQuoteChar;
    private string m_SqlPostQuoteChar;
    private string m_SqlStringQuoteChar;
    private string m_SqlTopKeyword;
    private string m_SqlTopQuerySuffix;
    private string m_SqlQuoteCharInString;
    private bool m_QuoteSqlNames;
    private bool m_ForceUpperCase;
    /// <summary>
    /// Starts as StrictAscii.
    /// </summary>
    private IdentifierCharacterMode m_IdentifierCharacterMode;
    private string m_UpperCaseFunctionName;
    private string m_LengthFunctionName;
    private IsolationLevel m_UpdateIsolationLevel;
    private IsolationLevel m_FetchIsolationLevel;
    private string m_MultiTenantPrefix;

    private bool m_TablesTableHasIndex;

    /// <summary>
    /// The mapper collections stay null until their getters first run. Each getter creates its
    /// collection with this config as the owner.
    /// </summary>
    private PersistenceMapperDefinitionCollection m_PersistenceMappers;
    private KeyMapperDefinitionCollection m_KeyMappers;

    [LocalizableCategory(typeof(SqlDatabaseConfig), "sCategorySQLTweaks")]
    [LocalizableDescription(typeof(SqlDatabaseConfig), "sPropertyUseSQL92Joins")]
    public bool UseSQL92Joins
    {
      get { return m_UseSQL92Joins; }
      set { m_UseSQL92Joins = value; }
    }

    [LocalizableCategory(typeof(SqlDatabaseConfig), "sCategoryPersistenceTuning")]
    [LocalizableDescription(typeof(SqlDatabaseConfig), "sPropertyFetchBlockSize")]
    public int FetchBlockSize
    {
      get { return m_FetchBlockSize; }
      set { m_FetchBlockSize = value; }
    }

    [LocalizableCategory(typeof(SqlDatabaseConfig), "sCategorySQLTweaks")]
    [LocalizableDescription(typeof(SqlDatabaseConfig), "sPropertyDefaultStringLength")]
    public int DefaultStringLength
    {
      get { return m_DefaultStringLength; }
      set { m_DefaultStringLength = value; }
    }

    [LocalizableCategory(typeof(SqlDatabaseConfig), "sCategoryPersistenceTuning")]
    [LocalizableDescription(typeof(SqlDatabaseConfig), "sPropertyMaxParamsInIdList")]
    public int MaxParamsInIdList
    {
      get { return m_MaxParamsInIdList; }
      set { m_MaxParamsInIdList = value; }
    }

    [LocalizableCategory(typeof(SqlDatabaseConfig), "sCategorySQLTweaks")]
    [LocalizableDescription(typeof(SqlDatabaseConfig), "sPropertyDropColumnTemplate")]
    public string DropColumnTemplate
    {
      get { return m_DropColumnTemplate; }
      set { m_DropColumnTemplate = value; }
    }

    /// <summary>
    /// Auto-property that SetInitialValuesForBasicProperties never sets, so it stays null until
    /// assigned.
    /// </summary>
    [LocalizableCategory(typeof(SqlDatabaseConfig), "sCategorySQLTweaks")]
    [LocalizableDescription(typeof(SqlDatabaseConfig), "SQLite does not allow drop of single columns - we can recreate the table instead")]
    public string DropColumnsByRecreateTableTemplate { get; set; }

    [LocalizableCategory(typeof(SqlDatabaseConfig), "sCategorySQLTweaks")]
    [LocalizableDescription(typeof(SqlDatabaseConfig), "sPropertyDropTableTemplate")]
    public string DropTableTemplate
    {
      get { return m_DropTableTemplate; }
      set { m_DropTableTemplate = value; }
    }

    [LocalizableCategory(typeof(SqlDatabaseConfig), "sCategorySQLTweaks")]
    [LocalizableDescription(typeof(SqlDatabaseConfig), "sPropertyBooleanTrueLiteral")]
    public string BooleanTrueLiteral
    {
      get { return m_BooleanTrueLiteral; }
      set { m_BooleanTrueLiteral = value; }
    }

    [LocalizableCategory(typeof(SqlDatabaseConfig), "sCategorySQLTweaks")]
    [LocalizableDescription(typeof(SqlDatabaseConfig), "sPropertyDropIndexTemplate")]
    public string DropIndexTemplate
    {
      get { return m_DropIndexTemplate; }
      set { m_DropIndexTemplate = value; }
    }

    /// <summary>
    /// Plain field pass-through. The -1 set by SetInitialValuesForBasicProperties is the starting
    /// value, and the attribute only mirrors it for the designer.
    /// </summary>
    [LocalizableCategory(typeof(SqlDatabaseConfig), "sCategorySQLTweaks")]
    [LocalizableDescription(typeof(SqlDatabaseConfig), "sPropertyMaxDbIdentifierLength")]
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

    [LocalizableCategory(typeof(SqlDatabaseConfig), "sCategorySQLTweaks")]
    [LocalizableDescription(typeof(SqlDatabaseConfig), "sPropertyMaxAliasNameLength")]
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

    /// <summary>
    /// Empty by default.
    /// </summary>
    [LocalizableCategory(typeof(SqlDatabaseConfig), "sCategorySQLTweaks")]
    [LocalizableDescription(typeof(SqlDatabaseConfig), "sPropertyDateTimeFormat")]
    [DefaultValue("")]
    public string DateTimeFormat
    {
      get { return m_DateTimeFormat; }
      set { m_DateTimeFormat = value; }
    }

    [LocalizableCategory(typeof(SqlDatabaseConfig), "sCategorySQLTweaks")]
    [LocalizableDescription(typeof(SqlDatabaseConfig), "sPropertyGuidFormat")]
    [DefaultValue("N")]
    public string GuidFormat
    {
      get { return m_GuidFormat; }
      set { m_GuidFormat = value; }
    }
    
    /// <summary>
    /// SetInitialValuesForBasicProperties sets this to DateTime.MinValue.
    /// </summary>
    [LocalizableCategory(typeof(SqlDatabaseConfig), "sCategorySQLTweaks")]
    [LocalizableDescription(typeof(SqlDatabaseConfig), "sPropertyDefaultDateTime")]
    public DateTime DefaultDateTime
    {
      get { return m_DefaultDateTime; }
      set { m_DefaultDateTime = value; }
    }
    [LocalizableCategory(typeof(SqlDatabaseConfig), "sCategorySQLTweaks")]
    [LocalizableDescription(typeof(SqlDatabaseConfig), "sPropertyMaxIndexNameLength")]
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

    [LocalizableCategory(typeof(SqlDatabaseConfig), "sCategorySQLTweaks")]
    [LocalizableDescription(typeof(SqlDatabaseConfig), "sPropertyQuoteSqlNames")]
    [DefaultValue(false)]
    public bool QuoteSqlNames
    {
      get { return m_QuoteSqlNames; }
      set { m_QuoteSqlNames = value; }
    }

    /// <summary>
    /// Used on both sides of a name by ForceQuoteName unless SqlPreQuoteChar and SqlPostQuoteChar
    /// are both non-empty. It is also the opening-quote test when SqlPreQuoteChar is empty.
    /// </summary>
    [LocalizableCategory(typeof(SqlDatabaseConfig), "sCategorySQLTweaks")]
    [LocalizableDescription(typeof(SqlDatabaseConfig), "sSqlQuoteChar")]
    [DefaultValue("\"")]
    public string SqlQuoteChar
    {
      get { return m_SqlQuoteChar; }
      set { m_SqlQuoteChar = value; }
    }

    [LocalizableCategory(typeof(SqlDatabaseConfig), "sCategorySQLTweaks")]
    [LocalizableDescription(typeof(SqlDatabaseConfig), "sSqlPreQuoteChar")]
    [DefaultValue("")]
    public string SqlPreQuoteChar
    {
      get { return m_SqlPreQuoteChar; }
      set { m_SqlPreQuoteChar = value; }
    }

    [LocalizableCategory(typeof(SqlDatabaseConfig), "sCategorySQLTweaks")]
    [LocalizableDescription(typeof(SqlDatabaseConfig), "sSqlPostQuoteChar")]
    [DefaultValue("")]
    public string SqlPostQuoteChar
    {
      get { return m_SqlPostQuoteChar; }
      set { m_SqlPostQuoteChar = value; }
    }

    /// <summary>
    /// MakeStringLiteral replaces every SqlStringQuoteChar inside a value with this text. With the
    /// defaults, O'Brien becomes 'O''Brien'.
    /// </summary>
    [LocalizableCategory(typeof(SqlDatabaseConfig), "sCategorySQLTweaks")]
    [LocalizableDescription(typeof(SqlDatabaseConfig), "sSqlQuoteCharInString")]
    [DefaultValue("''")]
    public string SqlQuoteCharInString
    {
      get { return m_SqlQuoteCharInString; }
      set { m_SqlQuoteCharInString = value; }
    }

    [LocalizableCategory(typeof(SqlDatabaseConfig), "sCategorySQLTweaks")]
    [LocalizableDescription(typeof(SqlDatabaseConfig), "sSqlStringQuoteChar")]
    [DefaultValue("'")]
    public string SqlStringQuoteChar
    {
      get { return m_SqlStringQuoteChar; }
      set { m_SqlStringQuoteChar = value; }
    }

    [LocalizableCategory(typeof(SqlDatabaseConfig), "sCategorySQLTweaks")]
    [DefaultValue("Top")]
    public string SqlTopKeyword
    {
      get { return m_SqlTopKeyword; }
      set { m_SqlTopKeyword = value; }
    }

    [LocalizableCategory(typeof(SqlDatabaseConfig), "sCategorySQLTweaks")]
    [DefaultValue("")]
    public string SqlTopQuerySuffix
    {
      get { return m_SqlTopQuerySuffix; }
      set { m_SqlTopQuerySuffix = value; }
    }


    /// <summary>
    /// The getter returns the stored value unchanged, which may be EmptyMarker. Code that writes
    /// the value into SQL should read EffectiveSQLForNotNull instead.
    /// </summary>
    [LocalizableCategory(typeof(SqlDatabaseConfig), "sCategorySQLTweaks")]
    [LocalizableDescription(typeof(SqlDatabaseConfig), "sPropertySQLForNotNull")]
    public string SQLforNotNull
    {
      get
      {
        return m_SQLforNotNull;
      }
      set
      {
        // Null and empty input are both stored as EmptyMarker, so the field never holds an empty
        // string.
        if (value == null || value.Length == 0)
          m_SQLforNotNull = EmptyMarker;
        else
          m_SQLforNotNull = value;
      }
    }

    [LocalizableCategory(typeof(SqlDatabaseConfig), "sCategorySQLTweaks")]
    [LocalizableDescription(typeof(SqlDatabaseConfig), "sPropertySQLForAllowNull")]
    [DefaultValue("")]
    public string SQLforAllowNull
    {
      get { return m_SQLforAllowNull; }
      set { m_SQLforAllowNull = value; }
    }

    [LocalizableCategory(typeof(SqlDatabaseConfig), "sCategorySQLTweaks")]
    [LocalizableDescription(typeof(SqlDatabaseConfig), "sPropertySupportsConstraintsInCreateTable")]
    public bool SupportsConstraintsInCreateTable
    {
      get { return m_SupportsConstraintsInCreateTable; }
      set { m_SupportsConstraintsInCreateTable = value; }
    }

    [LocalizableCategory(typeof(SqlDatabaseConfig), "sCategorySQLTweaks")] 
    [LocalizableDescription(typeof(SqlDatabaseConfig), "sPropertyAllowMetadataChangesInTransaction")]
    [DefaultValue(true)]
    public bool AllowMetadataChangesInTransaction
    {
      get { return m_AllowMetadataChangesInTransaction; }
      set { m_AllowMetadataChangesInTransaction = value; }
    }

    [LocalizableCategory(typeof(SqlDatabaseConfig), "sCategoryPersistenceTuning")] 
    [LocalizableDescription(typeof(SqlDatabaseConfig), "sPropertySystemTablePrefix")]
    public string SystemTablePrefix
    {
      get { return m_SystemTablePrefix; }
      // Null or empty input falls back to "ECO", the same value SetInitialValuesForBasicProperties
      // uses.
      set
      {
        if (value == null || value.Length == 0)
          m_SystemTablePrefix = "ECO";
        else 
          m_SystemTablePrefix = value;
      }
    }

    [Editor("CollectionEditor", "ITypeEditor")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    [LocalizableCategory(typeof(SqlDatabaseConfig), "sCategoryPersistence")]
    [LocalizableDescription(typeof(SqlDatabaseConfig), "sPropertyPersistenceMappers")]
    public PersistenceMapperDefinitionCollection PersistenceMappers
    {
      get
      {
        // Lazy creation means the first read of this getter, and of ConfigValid and SetPMapper,
        // allocates the collection.
        if (m_PersistenceMappers == null)
          m_PersistenceMappers = new PersistenceMapperDefinitionCollection(this);
        return m_PersistenceMappers;
      }
    }

    [Editor("CollectionEditor", "ITypeEditor")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    [LocalizableCategory(typeof(SqlDatabaseConfig), "sCategoryPersistence")]
    [LocalizableDescription(typeof(SqlDatabaseConfig), "sPropertyIdMappers")]
    public KeyMapperDefinitionCollection KeyMappers
    {
      get
      {
        if (m_KeyMappers == null)
          m_KeyMappers = new KeyMapperDefinitionCollection(this);
        return m_KeyMappers;
      }
    }

    [Browsable(false)]
    [Obsolete("The property has been renamed 'KeyMappers'.")]
    public KeyMapperDefinitionCollection IdMappers
    {
      get
      {
        // Forwards to KeyMappers, so both names share one collection.
        return KeyMappers;
      }
    }

    [LocalizableCategory(typeof(SqlDatabaseConfig), "sCategoryPersistence")]
    [LocalizableDescription(typeof(SqlDatabaseConfig), "sPropertyUseTimestampColumn")]
    [DefaultValue(false)]
    public bool UseTimestampColumn
    {
      get { return m_UseTimestampColumn; }
      set { m_UseTimestampColumn = value; }
    }

    [Browsable(false)]
    [Obsolete("Use UseTimestampColumn and UseTimeStampTable instead")]
    public bool UseTimestamp
    {
      // Write-only. Assigning it sets UseTimestampTable and UseTimestampColumn to the same value.
      set
      {
        UseTimestampTable = value;
        UseTimestampColumn = value;
      }
    }

    [LocalizableCategory(typeof(SqlDatabaseConfig), "sCategoryPersistence")]
    [LocalizableDescription(typeof(SqlDatabaseConfig), "sPropertyUseTimestampTable")]
    [DefaultValue(false)]
    public bool UseTimestampTable
    {
      get { return m_UseTimestampTable; }
      set { m_UseTimestampTable = value; }
    }

    [LocalizableCategory(typeof(SqlDatabaseConfig), "sCategoryPersistence")]
    [LocalizableDescription(typeof(SqlDatabaseConfig), "sPropertyUseClockLog")]
    [DefaultValue(false)]
    public bool UseClockLog
    {
      get { return m_UseClockLog; }
      set { m_UseClockLog = value; }
    }

    [LocalizableCategory(typeof(SqlDatabaseConfig), "sCategoryPersistence")]
    [LocalizableDescription(typeof(SqlDatabaseConfig), "sSqlScriptCommentStart")]
    public string SqlScriptCommentStart
    {
      get { return m_SqlScriptCommentStart; }
      set { m_SqlScriptCommentStart = value; }
    }

    [LocalizableCategory(typeof(SqlDatabaseConfig), "sCategoryPersistence")]
    [LocalizableDescription(typeof(SqlDatabaseConfig), "sSqlScriptStartTransaction")]
    public string SqlScriptStartTransaction
    {
      get { return m_SqlScriptStartTransaction; }
      set { m_SqlScriptStartTransaction = value; }
    }

    [LocalizableCategory(typeof(SqlDatabaseConfig), "sCategoryPersistence")]
    [LocalizableDescription(typeof(SqlDatabaseConfig), "sSqlScriptTerminator")]
    public string SqlScriptTerminator
    {
      get { return m_SqlScriptTerminator; }
      set { m_SqlScriptTerminator = value; }
    }

    [LocalizableCategory(typeof(SqlDatabaseConfig), "sCategoryPersistence")]
    [LocalizableDescription(typeof(SqlDatabaseConfig), "sSqlScriptCommentStop")]
    public string SqlScriptCommentStop
    {
      get { return m_SqlScriptCommentStop; }
      set { m_SqlScriptCommentStop = value; }
    }

    [LocalizableCategory(typeof(SqlDatabaseConfig), "sCategoryPersistence")]
    [LocalizableDescription(typeof(SqlDatabaseConfig), "sSqlScriptSeparator")]
    public string SqlScriptSeparator
    {
      get { return m_SqlScriptSeparator; }
      set { m_SqlScriptSeparator = value; }
    }

    [LocalizableCategory(typeof(SqlDatabaseConfig), "sCategoryPersistence")]
    [LocalizableDescription(typeof(SqlDatabaseConfig), "sSqlScriptRollBackTransaction")]
    public string SqlScriptRollBackTransaction
    {
      get { return m_SqlScriptRollBackTransaction; }
      set { m_SqlScriptRollBackTransaction = value; }
    }

    [LocalizableCategory(typeof(SqlDatabaseConfig), "sCategoryPersistence")]
    [LocalizableDescription(typeof(SqlDatabaseConfig), "sSqlScriptCommitTransaction")]
    public string SqlScriptCommitTransaction
    {
      get { return m_SqlScriptCommitTransaction; }
      set { m_SqlScriptCommitTransaction = value; }
    }

    [LocalizableCategory(typeof(SqlDatabaseConfig), "sCategoryPersistence")]
    [LocalizableDescription(typeof(SqlDatabaseConfig), "sPropertyUpdateIsolationLevel")]
    [DefaultValue(IsolationLevel.ReadCommitted)]
    public IsolationLevel UpdateIsolationLevel
    {
      get { return m_UpdateIsolationLevel; }
      set { m_UpdateIsolationLevel = value; }
    }

    [LocalizableCategory(typeof(SqlDatabaseConfig), "sCategoryPersistence")]
    [LocalizableDescription(typeof(SqlDatabaseConfig), "sFetchIsolationLevel")]
    [DefaultValue(IsolationLevel.Unspecified)]
    public IsolationLevel FetchIsolationLevel
    {
      get { return m_FetchIsolationLevel; }
      set { m_FetchIsolationLevel = value; }
    }


    [LocalizableCategory(typeof(SqlDatabaseConfig), "sCategoryPersistence")]
    [LocalizableDescription(typeof(SqlDatabaseConfig), "sForceUpperCase")]
    [DefaultValue(false)]
    public bool ForceUpperCase
    {
      get { return m_ForceUpperCase; }
      set { m_ForceUpperCase = value; }
    }

    [LocalizableCategory(typeof(SqlDatabaseConfig), "sCategoryPersistence")]
    [LocalizableDescription(typeof(SqlDatabaseConfig), "sIdentifierCharacterMode")]
    [DefaultValue(IdentifierCharacterMode.StrictAscii)]
    public IdentifierCharacterMode IdentifierCharacterMode
    {
      get { return m_IdentifierCharacterMode; }
      set { m_IdentifierCharacterMode = value; }
    }

    [LocalizableCategory(typeof(SqlDatabaseConfig), "sCategoryPersistence")]
    [LocalizableDescription(typeof(SqlDatabaseConfig), "sUpperCaseFunctionName")]
    [DefaultValue("UPPER")]
    public string UpperCaseFunctionName
    {
      get { return m_UpperCaseFunctionName; }
      set { m_UpperCaseFunctionName = value; }
    }

    [LocalizableCategory(typeof(SqlDatabaseConfig), "sCategoryPersistence")]
    [LocalizableDescription(typeof(SqlDatabaseConfig), "sLengthFunctionName")]
    [DefaultValue("Length")]
    public string LengthFunctionName
    {
      get { return m_LengthFunctionName; }
      set { m_LengthFunctionName = value; }
    }

    /// <summary>
    /// Do not set this unless you need multi-tenancy support, and then after migrating old tables.
    /// </summary>
    [LocalizableCategory(typeof(SqlDatabaseConfig), "sCategoryPersistence")]
    public string MultiTenantPrefix
    {
      // Null or empty reads back as "". Any other value is returned trimmed while the raw text
      // stays stored, so " T1 " reads as "T1".
      get
      {
        if (string.IsNullOrEmpty(m_MultiTenantPrefix))
        {
          return "";
        }
        else
        {
          return m_MultiTenantPrefix.Trim();
        }
      }
      set { m_MultiTenantPrefix = value; }
    }

    /// <summary>
    /// Each entry is one comma-joined line of words packed by AddReservedWord, not a single word.
    /// </summary>
    private List<string> m_ReservedWordsList = new List<string>();
    private bool _SupportsFilteredIndex = true;

    [LocalizableCategory(typeof(SqlDatabaseConfig), "sCategoryPersistence")]
    public bool TablesTableHasIndex
    {
      get { return m_TablesTableHasIndex; }
      set { m_TablesTableHasIndex = value; }
    }

    [LocalizableCategory(typeof(SqlDatabaseConfig), "sCategoryPersistence")]
    [LocalizableDescription(typeof(SqlDatabaseConfig), "sPropertySupportsDefaultColumnValues")]
    [DefaultValue(true)]
    public bool SupportsDefaultColumnValues
    {
      get { return m_SupportsDefaultColumnValues; }
      set { m_SupportsDefaultColumnValues = value; }
    }


    [LocalizableCategory(typeof(SqlDatabaseConfig), "sCategoryPersistence")]
    [LocalizableDescription(typeof(SqlDatabaseConfig), "sReservedWords")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Editor("System.ComponentModel.Design.MultilineStringEditor, System.Design", typeof(System.Drawing.Design.UITypeEditor))]
    public string ReservedWords
    {
      // Flattens every stored line into one comma-separated list and wraps the output for the
      // multiline editor.
      get
      {
        StringBuilder sb = new StringBuilder();
        int lineLength = 0;
        foreach (string commaSeparatedWords in ReservedWordsList)
        {
          string[] words = commaSeparatedWords.Split(',');
          foreach(string word in words) 
          {
            if (sb.Length != 0)
            {
              sb.Append(",");
              lineLength += 1;
            }
            // The comma is counted before this check, so a break lands after the comma. For
            // example, if 50 characters are on the line, the comma makes 51, a newline follows,
            // and the next word starts a new line.
            if (lineLength > 50)
            {
              sb.Append(Environment.NewLine);
              lineLength = 0;
            }
            sb.Append(word);
            lineLength += word.Length;
          }
        }
        return sb.ToString();
      }
      // Replaces the whole list. Text from the getter round-trips because its newlines are turned
      // back into commas here.
      set
      {
        ClearReservedWords();
        if (value != null)
        {
          // Words entered through this property are upper-cased with the invariant culture. Words
          // added directly through AddReservedWord keep their case.
          string[] lines = value.ToUpper(CultureInfo.InvariantCulture).Replace(Environment.NewLine, ",").Split(',');
          foreach (string line in lines)
          {
            string trimmedLine = line.Trim();
            if (trimmedLine.Length > 0)
              AddReservedWord(trimmedLine);
          }
        }
      }
    }

    /// <summary>
    /// Appends one word without checking for duplicates. Words are packed into the last stored line
    /// while that line's length plus the word's length is below 65; otherwise the word starts a new
    /// line. For example, a 60-character line plus "SELECT" (6) gives 66, so "SELECT" becomes a new
    /// entry.
    /// </summary>
    public void AddReservedWord(string word)
    {
      if (word == null)
        throw new ArgumentNullException("word");
      // Drops the cached lookup so the next ReservedWordsHash read includes the new word.
      m_ReservedWordsHash = null;
      if (ReservedWordsList.Count == 0)
        ReservedWordsList.Add(word);
      else
      {
        string lastLine = ReservedWordsList[ReservedWordsList.Count - 1];
        if (lastLine.Length + word.Length < 65)
        {
          // Guards against a leading comma when the last line is empty.
          if (lastLine.Length > 0)
            lastLine += ",";
          lastLine += word;
          ReservedWordsList[ReservedWordsList.Count - 1] = lastLine;
        }
        else
          ReservedWordsList.Add(word);
      }
    }

    /// <summary>
    /// Clears the cached lookup together with the list.
    /// </summary>
    public void ClearReservedWords()
    {
      m_ReservedWordsHash = null;
      ReservedWordsList.Clear();
    }


    /// <summary>
    /// Only AddReservedWord and ClearReservedWords reset the cached ReservedWordsHash. Editing this
    /// list directly leaves a hash that was already built in place.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public IList<string> ReservedWordsList
    {
      get { return m_ReservedWordsList; }
    }

    private Hashtable m_ReservedWordsHash;

    /// <summary>
    /// Built on first read from every stored line. Each word is upper-cased with the invariant
    /// culture and trimmed, and is used as both key and value, so lookups must use upper-case keys.
    /// </summary>
    [Browsable(false)]
    public Hashtable ReservedWordsHash 
    {
      get
      {
        if (m_ReservedWordsHash == null)
        {
          m_ReservedWordsHash = new Hashtable();
          foreach (string line in ReservedWordsList)
          {
            string[] words = line.ToUpper(CultureInfo.InvariantCulture).Split(',');
            foreach (string w in words)
            {
              {
                string trimmedWord = w.Trim();
                m_ReservedWordsHash[trimmedWord] = trimmedWord;
              }
            }
          }
        }
        return m_ReservedWordsHash;
      }
    }

    //--- methods...
    public void AddKeywordsFromResource(Assembly assembly, string resourceName)
    {
      // GetManifestResourceStream returns null for an unknown resource name, and the StreamReader
      // constructor then throws.
      Stream stream = assembly.GetManifestResourceStream(resourceName);
      // The lookup is taken once before the loop. AddReservedWord resets the field, but this local
      // reference still points at the table built here.
      Hashtable hash = ReservedWordsHash;
      using (StreamReader reader = new StreamReader(stream))
      {
        string line;
        while ((line = reader.ReadLine()) != null)
        {
          // Each non-blank resource line is treated as one word and is skipped when its
          // upper-cased form is already a key.
          if (line.Trim().Length != 0 && !hash.ContainsKey(line.ToUpper()))
            AddReservedWord(line);
        }
      }
    }

    public bool SupportsFilteredIndex
    {
      get { return _SupportsFilteredIndex; }
      set { _SupportsFilteredIndex = value; }
    }

    /// <summary>
    /// Returns null, empty or already-quoted names unchanged. Whether a name is already quoted is
    /// judged by the opening quote: SqlPreQuoteChar when set, otherwise SqlQuoteChar. For example,
    /// with the defaults, Person becomes "Person" in double quotes; with pre and post quotes [ and
    /// ], My Table becomes [My Table].
    /// </summary>
    public string ForceQuoteName(string unquotedName)
    {
      if (!string.IsNullOrEmpty(unquotedName) && !(!string.IsNullOrEmpty(SqlPreQuoteChar) ? unquotedName.StartsWith(SqlPreQuoteChar) : (!string.IsNullOrEmpty(SqlQuoteChar) && unquotedName.StartsWith(SqlQuoteChar))))
      {
        // A matching pre/post pair wins. If only one of the two is set, the name is wrapped in
        // SqlQuoteChar on both sides.
        if (!string.IsNullOrEmpty(SqlPreQuoteChar) && !string.IsNullOrEmpty(SqlPostQuoteChar))
          return SqlPreQuoteChar + unquotedName + SqlPostQuoteChar;
        else
          return SqlQuoteChar + unquotedName + SqlQuoteChar;
      }
      else
      {
        return unquotedName;
      }
    }

    /// <summary>
    /// Strips the outer quotes that ForceQuoteName would add and returns unquoted names unchanged.
    /// </summary>
    public string DeQuoteName(string quotedName)
    {
      // With a pre/post pair, the outer pair is removed and then every inner pre or post character
      // too. For example, [dbo].[T] becomes dbo].[T after the outer strip and dbo.T after the
      // removals.
      if (!string.IsNullOrEmpty(SqlPreQuoteChar) && !string.IsNullOrEmpty(SqlPostQuoteChar)
        && quotedName.StartsWith(SqlPreQuoteChar) && quotedName.EndsWith(SqlPostQuoteChar))
        return quotedName.Substring(SqlPreQuoteChar.Length, quotedName.Length - SqlPreQuoteChar.Length - SqlPostQuoteChar.Length).Replace(SqlPreQuoteChar, "").Replace(SqlPostQuoteChar, "");

      // With a single quote character, only the outer pair is removed and inner occurrences stay.
      if (!string.IsNullOrEmpty(SqlQuoteChar) && quotedName.StartsWith(SqlQuoteChar) && quotedName.EndsWith(SqlQuoteChar))
        return quotedName.Substring(SqlQuoteChar.Length, quotedName.Length - SqlQuoteChar.Length*2);

      return quotedName;
    }

    /// <summary>
    /// Null throws. A name is quoted only if it contains a space or QuoteSqlNames is on, and
    /// ForceQuoteName leaves already-quoted names alone.
    /// </summary>
    public string QuoteName(string unquotedName)
    {
      if (unquotedName == null)
        throw new ArgumentNullException("unquotedName");
     
      if (unquotedName.IndexOf(' ') != -1 || QuoteSqlNames)
        return ForceQuoteName(unquotedName);
      else
        return unquotedName;
    }

    /// <summary>
    /// Null or empty gives two quote characters, an empty SQL string. Text that already begins and
    /// ends with SqlStringQuoteChar is treated as a finished literal and returned without escaping.
    /// </summary>
    public string MakeStringLiteral(string s)
    {
      if (string.IsNullOrEmpty(s))
        return SqlStringQuoteChar + SqlStringQuoteChar;
      else 
        if (s.StartsWith(SqlStringQuoteChar) && s.EndsWith(SqlStringQuoteChar))
          return s;
        else
          return SqlStringQuoteChar + s.Replace(SqlStringQuoteChar, SqlQuoteCharInString) + SqlStringQuoteChar;
    }

    /// <summary>
    /// Like MakeStringLiteral but always escapes and wraps. For example, 'a' becomes ''a'' after
    /// the replacement and is then wrapped into '''a'''.
    /// </summary>
    public string ForcedMakeStringLiteral(string s)
    {
      if (string.IsNullOrEmpty(s))
        return SqlStringQuoteChar + SqlStringQuoteChar;
      else
        return SqlStringQuoteChar + s.Replace(SqlStringQuoteChar, SqlQuoteCharInString) + SqlStringQuoteChar;
    }


   /// <summary>
   /// Excluded from serialization. Used only by TypeResolutionService to reach the owner's site.
   /// </summary>
   [NonSerialized]
   private System.ComponentModel.Component owner = null;
   /// <summary>
   /// Defaults are applied before the owner is stored. The owner may be null, in which case
   /// TypeResolutionService can only return an explicitly assigned service.
   /// </summary>
   public SqlDatabaseConfig(System.ComponentModel.Component owner)
   {
     SetInitialValuesForBasicProperties();
     this.owner = owner;
   }

    //--- properties

    public ITypeResolutionService TypeResolutionService
    {
      // An explicitly assigned service takes precedence. Otherwise the service is requested from
      // the owner's site, which gives null when the site lacks it or the owner or site is missing.
      get
      {
        if (typeResolutionService!=null)
          return typeResolutionService;
        else
          if (owner!=null && owner.Site!=null)
            return owner.Site.GetService(typeof(ITypeResolutionService)) as ITypeResolutionService;
          else 
            return null;
     }

      set
      {
        typeResolutionService = value;
      }
    }



    /// <summary>
    /// Public, so it can also reset a live instance. It leaves the mapper collections,
    /// DropColumnsByRecreateTableTemplate, UseSQL92Joins, UseTimestampColumn, UseTimestampTable,
    /// UseClockLog, TablesTableHasIndex, SupportsFilteredIndex, the owner and the type resolution
    /// service unchanged.
    /// </summary>
    public void SetInitialValuesForBasicProperties()
    {
      {
        m_DefaultStringLength = 255;
        m_MaxParamsInIdList = 20;
        m_MaxIndexNameLength = 18;
        m_MaxDbIdentifierLength = -1;
        m_MaxAliasNameLength = 12;

        // Assigned to the fields directly, bypassing setters such as SQLforNotNull and
        // SystemTablePrefix.
        m_SystemTablePrefix = "ECO";
        m_AllowMetadataChangesInTransaction = true;
        // The tokens match the constants at the end of the class that the GetDrop...Query methods
        // replace.
        m_DropColumnTemplate = "ALTER TABLE <TableName> DROP <ColumnName>";
        m_DropTableTemplate = "DROP TABLE <TableName>";
        m_DropIndexTemplate = "DROP INDEX <IndexName>";
        m_BooleanTrueLiteral = "";
        m_SQLforNotNull = "NOT NULL";
        m_SQLforAllowNull = String.Empty;
        m_SupportsConstraintsInCreateTable = true;
        m_FetchBlockSize = 250;
        m_SqlScriptCommentStart = "/* ";
        m_SqlScriptStartTransaction = "START TRANSACTION";
        m_SqlScriptTerminator = ";";
        m_SqlScriptCommentStop = " */";
        m_SqlScriptSeparator = "";
        m_SqlScriptRollBackTransaction = "ROLLBACK";
        m_SqlScriptCommitTransaction = "COMMIT";

        m_UpdateIsolationLevel = IsolationLevel.ReadCommitted;
        m_FetchIsolationLevel = IsolationLevel.Unspecified;

        m_ForceUpperCase = false;
        m_IdentifierCharacterMode = IdentifierCharacterMode.StrictAscii;
        m_UpperCaseFunctionName = "UPPER";
        m_LengthFunctionName = "LENGTH";

        m_DateTimeFormat = string.Empty;
        m_GuidFormat = "N";

        m_QuoteSqlNames = false;
        m_SqlQuoteChar = "\"";
        m_SqlPreQuoteChar = "";
        m_SqlPostQuoteChar = "";
        m_SqlStringQuoteChar = "'";
        m_SqlQuoteCharInString = "''";

        m_DefaultDateTime = DateTime.MinValue;

        m_SupportsDefaultColumnValues = true;
        m_SqlTopKeyword = "TOP";
        m_SqlTopQuerySuffix = "";

        m_MultiTenantPrefix = "";

        // Also discards the cached reserved-word lookup.
        ClearReservedWords();
      }
    }

    /// <summary>
    /// Substitutes the table and column tokens, both as passed and de-quoted. The four tokens do
    /// not overlap as substrings, so the replacement order does not change the result.
    /// </summary>
    public string GetDropColumnQuery(string tableName, string columnName)
    {
      string baseQuery = DropColumnTemplate;
      baseQuery = baseQuery.Replace(sTableNameToken, tableName);
      baseQuery = baseQuery.Replace(sColumnNameToken, columnName);
      baseQuery = baseQuery.Replace(sTableNameTokenNoBrackets, DeQuoteName(tableName));
      baseQuery = baseQuery.Replace(sColumnNameTokenNoBrackets, DeQuoteName(columnName));

      //The template may refer to the concatenated table and column name, e.g. for a constraint name.
      //That name is built without quotes, dots and spaces.
      string shortenedName = (DeQuoteName(tableName) + DeQuoteName(columnName)).Replace(".", "");
      shortenedName = shortenedName.Replace(" ", "");
      // The template then goes through string.Format with the shortened name as {0}. Any other
      // brace in the template or in the substituted names is parsed as format syntax. For example,
      // "dbo.Person" with column Name gives dbo.PersonName, and with dots removed dboPersonName.
      return string.Format(baseQuery, shortenedName);
    }

    /// <summary>
    /// Only the table and index tokens are replaced, with no string.Format step. The default
    /// template uses only the index token.
    /// </summary>
    public string GetDropIndexQuery(string tableName, string indexName)
    {
      string baseQuery = DropIndexTemplate;
      baseQuery = baseQuery.Replace(sTableNameToken, tableName);
      baseQuery = baseQuery.Replace(sIndexNameToken, indexName);
      return baseQuery;
    }

    public string GetDropTableQuery(string tableName)
    {
      string baseQuery = DropTableTemplate;
      baseQuery = baseQuery.Replace(sTableNameToken, tableName);
      return baseQuery;
    }

    /// <summary>
    /// Updates the definition found under the name, or creates and adds one, so repeated calls with
    /// one name keep a single entry.
    /// </summary>
    public void SetPMapper(string name, Type mapper)
    {
      PersistenceMapperDefinition def = PersistenceMappers.FindByName(name);
      if (def == null)
      {
        def = new PersistenceMapperDefinition();
        def.Name = name;
        PersistenceMappers.Add(def);        
      }
      def.Mapper = mapper;
    }

    /// <summary>
    /// Same upsert by name as SetPMapper, but against KeyMappers.
    /// </summary>
    public void SetKeyMapper(string name, Type mapper)
    {
      KeyMapperDefinition def = KeyMappers.FindByName(name);
      if (def == null)
      {
        def = new KeyMapperDefinition();
        def.Name = name;
        KeyMappers.Add(def);        
      }
      def.Mapper = mapper;
    }

    [Browsable(false)]
    public bool ConfigValid
    {
      get
      {
        // True as soon as at least one persistence mapper is registered. Reading it creates the
        // collection if needed.
        return  (this.PersistenceMappers.Count > 0);
      }
    }

    [Browsable(false)]
    public string EffectiveSQLForNotNull
    {
      get
      {
        // Compares against the sentinel that the setter stores for empty input.
        if (this.SQLforNotNull == SqlDatabaseConfig.EmptyMarker)
          return String.Empty;
        else
          return this.SQLforNotNull;
      }
    }



    /// <summary>
    /// The placeholders that the drop templates use. The NoBrackets variants receive names that
    /// have passed through DeQuoteName.
    /// </summary>
    const string sTableNameToken = "<TableName>";
    const string sColumnNameToken = "<ColumnName>";
    const string sTableNameTokenNoBrackets = "<TableNameNoBrackets>";
    const string sColumnNameTokenNoBrackets = "<ColumnNameNoBrackets>";
    const string sIndexNameToken = "<IndexName>";

    /// <summary>
    /// Assigned through the TypeResolutionService setter and excluded from serialization like the
    /// owner.
    /// </summary>
    [NonSerialized]
    private ITypeResolutionService typeResolutionService;

  }
}
