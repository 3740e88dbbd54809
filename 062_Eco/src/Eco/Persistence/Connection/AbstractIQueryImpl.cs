/*
 * Query object that serves both reading (Open, Next, Eof, FieldByName) and executing (ExecSql)
 * over one IDbCommand tied to a connection adapter. ParamByName gathers parameters in a private
 * list. Before each execution the adapter's HandleCommandParameters rewrites the ":name" SQL and
 * may rename or reorder that list, and then the parameters are copied onto the command. Open may
 * start an implicit read transaction on the adapter, which InternalClose ends; Open, Close and
 * ExecSql update the adapter's counters. The expected order is AssignSqlText, then ParamByName,
 * then either Open, Next and Close, or ExecSql; Dispose runs when the adapter releases the query.
 */
using System;
using System.Collections;
using System.Data;
using Eco.Persistence;
using Eco.Logging;
using System.Text;
using System.Globalization;

namespace Eco.Persistence.Connection
{
  /// <summary>
  /// Common functionality for IQuery implementations
  /// </summary>
  public abstract class AbstractIQueryImpl : IQuery, IExecQuery
  {
    /// <summary>
    /// Holds the ExecuteNonQuery count from the last successful ExecSql; RowsAffected returns it.
    /// </summary>
    private int m_LastRowsAffected = 0;

    #region State
    /// <summary>
    /// Next sets this when Read returns false, so Eof is true right after Open on an empty result.
    /// </summary>
    private bool m_EndOfQuery;
    #endregion

    /// <summary>
    /// A view of one column of the reader's current row. It reads the record on each access, so its
    /// values follow the reader as Next moves it.
    /// </summary>
    public class DataRecordAdapter : IField
    {
      private readonly int m_FieldIndex;
      private readonly IDataRecord m_DataRecord;
      public DataRecordAdapter(int fieldIndex, IDataRecord dataRecord)
      {
        this.m_DataRecord = dataRecord;
        this.m_FieldIndex = fieldIndex;
      }
      public string DataTypeName
      {
        get
        {
          return this.m_DataRecord.GetDataTypeName(this.m_FieldIndex);
        }
      }
      public Type DataType
      {
        get
        {
          return this.m_DataRecord.GetFieldType(this.m_FieldIndex);
        }
      }
      object IField.Value
      {
        get
        {
          object lValue = m_DataRecord.GetValue(m_FieldIndex);
          // A database NULL is returned as null rather than DBNull.
          if (lValue == System.DBNull.Value)
            return null;
          else
            return lValue;
        }
      }
      Int16 IField.AsInt16
      {
        get
        {
          // Decimal columns go through Decimal.ToInt16, which drops the fraction (3.9 gives 3) and
          // throws OverflowException outside the Int16 range.
          if (m_DataRecord.GetFieldType(m_FieldIndex) == typeof(System.Decimal))
            return Decimal.ToInt16(m_DataRecord.GetDecimal(m_FieldIndex));
          else
            return m_DataRecord.GetInt16(m_FieldIndex);
        }
      }
      Int32 IField.AsInt32
      {
        get
        {
          if (m_DataRecord.GetFieldType(m_FieldIndex) == typeof(System.Decimal))
            return Decimal.ToInt32(m_DataRecord.GetDecimal(m_FieldIndex));
          else
            return m_DataRecord.GetInt32(m_FieldIndex);
        }
      }
      Int64 IField.AsInt64
      {
        get
        {
          if (m_DataRecord.GetFieldType(m_FieldIndex) == typeof(System.Decimal))
            return Decimal.ToInt64(m_DataRecord.GetDecimal(m_FieldIndex));
          else
          {
            Int64 lResult;
            // If GetInt64 fails, the value is read with GetInt32 and widened; an exception from
            // that second read propagates.
            try
            {
              lResult = m_DataRecord.GetInt64(m_FieldIndex);
            }
            catch
            {
              // Sqlclient driver returns Int64, even if stored proc expects Int32, try with Int32 and convert.
              int lTryAgain = m_DataRecord.GetInt32(m_FieldIndex);
              lResult = lTryAgain;
            }
            return lResult;
          }
        }
      }
    }
    #region IQuery Members
    /// <summary>
    /// Starts at -1, so the first FieldByName guesses ordinal 0.
    /// </summary>
    private int m_LastFieldFetched = -1;
    //FieldByName Optimized to not require the field name parameter in original order
    IField IDataSet.FieldByName(string fieldName)
    {
      // The method guesses the next ordinal and calls GetOrdinal only when the name at that
      // position differs, using a case-sensitive comparison. Example: for SELECT a,b,c, asking for
      // a, b and c hits 0, 1 and 2. On the next row, asking for a guesses 3, which is at least
      // FieldCount, so GetOrdinal returns 0.
      m_LastFieldFetched++;
      // Optimize for the case where fields are fetched in the same order as the are specified in the sql
      // meaning m_DataRecord.GetName(m_LastFieldFetched) == fieldname
      if(m_LastFieldFetched >= DataRecord.FieldCount || DataRecord.GetName(m_LastFieldFetched) != fieldName)
        m_LastFieldFetched = DataRecord.GetOrdinal(fieldName);
      return new DataRecordAdapter(m_LastFieldFetched, DataRecord);
    }
    /// <summary>
    /// The finally block commits an implicit transaction even when releasing the reader or clearing
    /// the parameters throws.
    /// </summary>
    protected virtual void InternalClose()
    {
      try
      {
        ReleaseReader();
        DbCommand.CommandText = String.Empty;
        ClearParameters();
      }
      finally
      {
        if (InImplicitTransaction)
          EndImplicitTransaction();
      }
    }
    /// <summary>
    /// Counts the query as closed; Dispose calls InternalClose directly and does not touch this
    /// counter.
    /// </summary>
    public void Close()
    {
      m_ConnectionAdapter.m_ClosedQueries++;
      InternalClose();
    }
    public void Next()
    {
      m_EndOfQuery = !DataReader.Read();
    }
    /// <summary>
    /// A read transaction is started only when neither transaction slot is in use and the adapter
    /// requires reads in transactions, and it is attached to this command. The open counter rises
    /// before CreateReader, so a failed open still counts as opened. Next places the reader on the
    /// first row.
    /// </summary>
    void IDataSet.Open()
    {
      if (!m_ConnectionAdapter.InTransaction && !m_ConnectionAdapter.InImplicitTransaction && m_ConnectionAdapter.AlwaysReadInTransactions)
      {
        // Mssql2005 version counter tracks only updates not reads
        // Transactions are normally not used when only issuing selects, but required to be able to use the versioncounter
        m_DbCommand.Transaction = m_ConnectionAdapter.StartImplicitTransaction();
      }
      try
      {
        m_ConnectionAdapter.m_OpenedQueries++;
        CreateReader();
        Next();
      }
      catch
      {
        if (InImplicitTransaction)
          EndImplicitTransaction();
        throw;
      }
    }
    /// <summary>
    /// Advances at most distance rows, stops at Eof and returns the number of Next calls made.
    /// Example: on row 1 of 3, MoveBy(5) calls Next three times (to row 2, to row 3, then to Eof)
    /// and returns 3.
    /// </summary>
    int IDataSet.MoveBy(int distance)
    {
      if (distance < 0)
        throw new ArgumentException(PersistenceStringRes.sNegativeDistanceNotAllowed, "distance");
      int result = 0;
      for (int i = 0; i < distance && !Eof; i++)
      {
        Next();
        result++;
      }
      return result;
    }
    public bool Eof
    {
      get { return m_EndOfQuery; }
    }
    int IDataSet.FieldCount
    {
      get { return DataRecord.FieldCount; }
    }
    /// <summary>
    /// The index is not checked here; an out-of-range index fails when the adapter reads the
    /// record.
    /// </summary>
    IField IDataSet.this[int index]
    {
      get { return new DataRecordAdapter(index, DataRecord); }
    }
    #endregion

    #region IParameterized Members
    /// <summary>
    /// Clears only the local list; the command's own Parameters collection is left as it is.
    /// </summary>
    void IParameterized.ClearParams()
    {
      m_Parameters.Clear();
    }
    #region PCL
    /// <summary>
    /// Looks up names with a linear, case-sensitive search. Setting a name to null removes it,
    /// setting a missing name to null is ignored, and RemoveAt(string) goes through that setter.
    /// </summary>
    private class ParameterCollection : ArrayList, IDataParameterCollection
    {
      #region IDataParameterCollection Members
      public override int Add(object value)
      {
        System.Diagnostics.Debug.Assert(value is IDataParameter);
        return base.Add(value);
      }
      public bool Contains(string parameterName)
      {
        return IndexOf(parameterName) != -1;
      }
      public int IndexOf(string parameterName)
      {
        for (int i = 0; i < Count; i++)
        {
          IDataParameter lParam = this[i] as IDataParameter;
          if (lParam.ParameterName == parameterName)
            return i;
        }
        return -1;
      }
      void IDataParameterCollection.RemoveAt(string parameterName)
      {
        this[parameterName] = null;
      }
      public Object this[string parameterName]
      {
        get
        {
          int lIndex = IndexOf(parameterName);
          if (lIndex != -1)
            return this[lIndex];
          else
            return null;
        }
        set
        {
          System.Diagnostics.Debug.Assert((value == null) || (value is IDataParameter));
          int lIndex = IndexOf(parameterName);
          if (lIndex != -1)
          {
            if (value != null)
              this[lIndex] = value;
            else
              RemoveAt(lIndex);
          }
          else
          {
            if (value != null)
              Add(value);
            // else Ignored
          }
        }
      }
      #endregion
    }
    #endregion
    private ParameterCollection m_Parameters = new ParameterCollection();
    /// <summary>
    /// Returns the existing parameter for the name or creates one and appends it, so repeated calls
    /// for a name share one object. The list keeps the order of first requests, which question-mark
    /// conversion may change.
    /// </summary>
    public virtual IDataParameter ParamByName(string value)
    {
      IDataParameter lResult = m_Parameters[value] as IDataParameter;
      if (lResult == null)
      {
        lResult = CreateParam(value);
        m_Parameters.Add(lResult);
      }
      return lResult;
    }
    #endregion
    #region IExecQuery Members
    string IQueryBase.SqlText
    {
      get { return m_SQL; }
    }

    /// <summary>
    /// Called for stacking inserts into one string
    /// </summary>
    public virtual void StartSqlBatch()
    {
    }

    /// <summary>
    /// Called for stacking inserts into one string
    /// </summary>
    public virtual void EndSqlBatch()
    {
    }

    /// <summary>
    /// Called for stacking inserts into one string
    /// </summary>
    public virtual void FailSqlBatch()
    {
    }

    protected virtual string GetParameterTypeDescription(IDataParameter p)
    {
      if(p == null)
        throw new ArgumentNullException("p");
      return string.Format("(DbType: {0})", p.DbType.ToString());
    }

    /// <summary>
    /// Each parameter is written as a new line "name=value (Type) (DbType: ...)". Values longer
    /// than 30 characters are cut: a 45-character value shows its first 30 characters followed by
    /// "... (length=45)". An exception while reading a value is replaced by a resource message.
    /// </summary>
    private void BuildParameterInfoString(IList paramList, StringBuilder sb)
    {
        foreach (IDataParameter lParam in paramList)
        {
          sb.Append(string.Format(CultureInfo.InvariantCulture, "\r\n {0}=", lParam.ParameterName));
          try
          {
            if (lParam.Value != null)
            {
              String lValue = lParam.Value.ToString();
              if (lValue != null && lValue.Length > 30)
              {
                sb.Append(lValue.Substring(0, 30));
                sb.Append(String.Format(CultureInfo.InvariantCulture, "... (length={0})", lValue.Length));
              }
              else
              {
                sb.Append(lParam.Value.ToString());
              }
              sb.Append(" (");
              sb.Append(lParam.Value.GetType());
              sb.Append(")");
            }
            else
              sb.Append("null");
          }
          catch
          {
            sb.Append(PersistenceStringRes.UnabletoReadParameterValue);
          }
          sb.Append(" " + GetParameterTypeDescription(lParam));
        }
    }
    /// <summary>
    /// Writes only when EcoLogSwitches.LogSql is on, with the SQL under the "Eco.Sql" category and
    /// the parameters under "Eco.SqlParams".
    /// </summary>
    private void LogSqlStatement(String sql, TimeSpan time)
    {
      if (EcoLogSwitches.LogSql)
      {
        System.Diagnostics.Trace.WriteLine(time.ToString() + ": " + sql.Trim(), "Eco.Sql");

        if (m_Parameters.Count > 0)
        {
          StringBuilder lMessage = new StringBuilder();
          this.BuildParameterInfoString(m_Parameters, lMessage);
          System.Diagnostics.Trace.WriteLine(lMessage.ToString(), "Eco.SqlParams");
        }
      }
    }
    /// <summary>
    /// The command's collection is expected to be empty here, because ClearParameters runs after
    /// each exec and each close; debug builds assert this. The same parameter objects are added to
    /// the command.
    /// </summary>
    private void TransferParametersToCommand()
    {
      System.Diagnostics.Debug.Assert(DbCommand.Parameters.Count == 0);
      foreach (IDataParameter lParam in m_Parameters)
        DbCommand.Parameters.Add(lParam);
    }
    /// <summary>
    /// Clears both the local list and the command's collection, but only when the local list is not
    /// empty.
    /// </summary>
    private void ClearParameters()
    {
      if (m_Parameters.Count != 0)
      {
        m_Parameters.Clear();
        DbCommand.Parameters.Clear();
      }
	}

	/// <summary>
	/// The parameters are handled, the command text is set, the parameters are transferred and the
	/// command is executed. Any failure is wrapped in DatabaseOperationFailedException with the
	/// command text and a parameter dump, and in that case the parameters stay in the list. The
	/// exec counter rises only after success.
	/// </summary>
	public virtual void ExecSql()
    {
      try
      {
        String lNewCommand = m_SQL;
        if (m_Parameters.Count > 0)
          lNewCommand = m_ConnectionAdapter.HandleCommandParameters(lNewCommand, m_Parameters);
        if (lNewCommand != DbCommand.CommandText)
        {
          DbCommand.CommandText = lNewCommand;
        }
        TransferParametersToCommand();
        DateTime start = DateTime.Now;

        m_LastRowsAffected = DbCommand.ExecuteNonQuery();

        TimeSpan time = DateTime.Now - start;
        LogSqlStatement(lNewCommand, time);
        ClearParameters();
      }
      catch (Exception ex)
      {
        IList lParamList = m_Parameters;
            StringBuilder sb = new StringBuilder();
            sb.Append(PersistenceStringRes.sExecSqlError(ex.Message, DbCommand.CommandText, lParamList.Count));
            this.BuildParameterInfoString(lParamList, sb);
            throw new DatabaseOperationFailedException(sb.ToString(), ex);
      }
      m_ConnectionAdapter.m_ExecedQueries++;
    }
    int IExecQuery.RowsAffected
    {
      get { return m_LastRowsAffected; }
    }
    #endregion
    private IDbCommand m_DbCommand;
    private IDataReader m_DataReader;
    private IDataRecord m_DataRecord;
    /// <summary>
    /// Readonly; it stays null only when the parameterless constructor is used, which is why
    /// InImplicitTransaction checks for null.
    /// </summary>
    private readonly AbstractIDatabaseImpl m_ConnectionAdapter;
    private String m_SQL;
    protected AbstractIQueryImpl()
      : base()
    {
    }
    protected AbstractIQueryImpl(IDbCommand dbCommand, AbstractIDatabaseImpl connectionAdapter)
    {
      m_DbCommand = dbCommand;
      m_ConnectionAdapter = connectionAdapter;
    }
    private bool IsOpen
    {
      get
      {
        return m_DataReader != null;
      }
    }
    protected IDbCommand DbCommand
    {
      get
      {
        return m_DbCommand;
      }
    }
    protected IDataRecord DataRecord
    {
      get
      {
        return m_DataRecord;
      }
    }
    protected IDataReader DataReader
    {
      get
      {
        return m_DataReader;
      }
    }
    protected abstract IDataParameter CreateParam(string paramName);
    void IQueryBase.AssignSqlText(string sql)
    {
      m_SQL = sql;
    }

    private bool InImplicitTransaction
    {
      get { return m_ConnectionAdapter != null && m_ConnectionAdapter.InImplicitTransaction;}
    }

    protected void EndImplicitTransaction()
    {
      m_ConnectionAdapter.EndImplicitTransaction();
    }
    #region IDisposable Members
    /// <summary>
    /// The command is set to null after disposal, so the query cannot run again; ReleaseQuery and
    /// ReleaseExecQuery call this.
    /// </summary>
    internal void Dispose()
    {
      InternalClose();
      m_DbCommand.Dispose();
      m_DbCommand = null;
    }
    #endregion
    /// <summary>
    /// Error handling has two phases: a failure while handling parameters reports the original SQL,
    /// and a failure while executing reports the rewritten CommandText. The reader also serves as
    /// the current record for field access.
    /// </summary>
    protected virtual void CreateReader()
    {
        String lNewSql = m_SQL;
        try
        {
            if (m_Parameters.Count > 0)
                lNewSql = m_ConnectionAdapter.HandleCommandParameters(lNewSql, m_Parameters);
            if (lNewSql != DbCommand.CommandText)
            {
                DbCommand.CommandText = lNewSql;
            }
            TransferParametersToCommand();
        }
        catch (Exception e)
        {
            string lMessage = PersistenceStringRes.sErrorHandlingSql(e.Message, m_SQL);
                throw new DatabaseOperationFailedException(lMessage, e);
        }
        try
        {
            DateTime start = DateTime.Now;
            m_DataReader = DbCommand.ExecuteReader();
            TimeSpan time = DateTime.Now - start;
            LogSqlStatement(lNewSql, time);
            m_DataRecord = m_DataReader;
        }
        catch (Exception e)
        {
            string lMessage = PersistenceStringRes.sErrorExecutingSql(e.Message, DbCommand.CommandText);
                throw new DatabaseOperationFailedException(lMessage, e);
        }
    }
    /// <summary>
    /// Both references are cleared, so DataRecord is null after a close.
    /// </summary>
    protected void ReleaseReader()
    {
      if (m_DataReader != null)
        m_DataReader.Close();
      m_DataReader = null;
      m_DataRecord = null;
    }
  }
}
