// Stand-in for VistaDB.Provider.VistaDBDataReader (the VistaDB provider, served by no registry): a reader over an
// SQLiteDataReader that gives each column the CLR type VistaDB gives for its declared SQL type (INT and INTEGER are
// Int32, SMALLINT Int16, TINYINT Byte, BIT Boolean, DATETIME DateTime...), where SQLite would give its own (Int64).
using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.Globalization;

namespace VistaDB.Provider
{
  public sealed class VistaDBDataReader : DbDataReader
  {
    readonly SQLiteDataReader inner;

    internal VistaDBDataReader(SQLiteDataReader inner)
    {
      this.inner = inner;
    }

    /// <summary>The CLR type VistaDB reads a column of this declared type as; null for a type it has no column of.</summary>
    static Type ClrType(string declaredType)
    {
      string name = (declaredType ?? "").ToUpperInvariant();
      int bracket = name.IndexOf('(');
      switch ((bracket < 0 ? name : name.Substring(0, bracket)).Trim())
      {
        case "BIGINT": return typeof(long);
        case "INT": case "INTEGER": return typeof(int);
        case "SMALLINT": return typeof(short);
        case "TINYINT": return typeof(byte);
        case "BIT": return typeof(bool);
        case "REAL": return typeof(float);
        case "FLOAT": return typeof(double);
        case "DECIMAL": case "NUMERIC": case "MONEY": case "SMALLMONEY": return typeof(decimal);
        case "DATETIME": case "SMALLDATETIME": case "DATE": case "DATETIME2": return typeof(DateTime);
        case "UNIQUEIDENTIFIER": return typeof(Guid);
        case "CHAR": case "NCHAR": case "VARCHAR": case "NVARCHAR": case "TEXT": case "NTEXT": return typeof(string);
        case "IMAGE": case "VARBINARY": case "BINARY": return typeof(byte[]);
        default: return null;
      }
    }

    public override object GetValue(int ordinal)
    {
      object value = inner.GetValue(ordinal);
      Type type = ClrType(inner.GetDataTypeName(ordinal));
      if (value is DBNull || type == null || type.IsInstanceOfType(value))
        return value;
      if (type == typeof(Guid))
        return value is byte[] bytes ? new Guid(bytes) : new Guid(value.ToString());
      return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
    }

    public override Type GetFieldType(int ordinal)
    {
      return ClrType(inner.GetDataTypeName(ordinal)) ?? inner.GetFieldType(ordinal);
    }

    public override int GetValues(object[] values)
    {
      int count = Math.Min(values.Length, FieldCount);
      for (int i = 0; i < count; i++)
        values[i] = GetValue(i);
      return count;
    }

    public override object this[int ordinal] { get { return GetValue(ordinal); } }
    public override object this[string name] { get { return GetValue(GetOrdinal(name)); } }
    public override bool GetBoolean(int ordinal) { return (bool)GetValue(ordinal); }
    public override byte GetByte(int ordinal) { return Convert.ToByte(GetValue(ordinal)); }
    public override char GetChar(int ordinal) { return Convert.ToChar(GetValue(ordinal)); }
    public override DateTime GetDateTime(int ordinal) { return (DateTime)GetValue(ordinal); }
    public override decimal GetDecimal(int ordinal) { return Convert.ToDecimal(GetValue(ordinal)); }
    public override double GetDouble(int ordinal) { return Convert.ToDouble(GetValue(ordinal)); }
    public override float GetFloat(int ordinal) { return Convert.ToSingle(GetValue(ordinal)); }
    public override Guid GetGuid(int ordinal) { return (Guid)GetValue(ordinal); }
    public override short GetInt16(int ordinal) { return Convert.ToInt16(GetValue(ordinal)); }
    public override int GetInt32(int ordinal) { return Convert.ToInt32(GetValue(ordinal)); }
    public override long GetInt64(int ordinal) { return Convert.ToInt64(GetValue(ordinal)); }
    public override string GetString(int ordinal) { return Convert.ToString(GetValue(ordinal), CultureInfo.InvariantCulture); }
    public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) { return inner.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length); }
    public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) { return inner.GetChars(ordinal, dataOffset, buffer, bufferOffset, length); }
    public override string GetDataTypeName(int ordinal) { return inner.GetDataTypeName(ordinal); }
    public override string GetName(int ordinal) { return inner.GetName(ordinal); }
    public override int GetOrdinal(string name) { return inner.GetOrdinal(name); }
    public override bool IsDBNull(int ordinal) { return inner.IsDBNull(ordinal); }
    public override int FieldCount { get { return inner.FieldCount; } }
    public override bool HasRows { get { return inner.HasRows; } }
    public override bool IsClosed { get { return inner.IsClosed; } }
    public override int RecordsAffected { get { return inner.RecordsAffected; } }
    public override int Depth { get { return inner.Depth; } }
    public override bool NextResult() { return inner.NextResult(); }
    public override bool Read() { return inner.Read(); }
    public override DataTable GetSchemaTable() { return inner.GetSchemaTable(); }
    public override IEnumerator GetEnumerator() { return new DbEnumerator(this); }
    public override void Close() { inner.Close(); }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
        inner.Dispose();
      base.Dispose(disposing);
    }
  }
}
