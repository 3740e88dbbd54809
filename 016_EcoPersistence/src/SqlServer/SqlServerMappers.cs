/*
 * Maps SQL Server spatial values, SqlGeometry and SqlGeography, to GEOMETRY and GEOGRAPHY columns.
 * Each mapper marks the parameter as the matching user-defined type, writes null as DBNull, and
 * reads DBNull or null back as null. Each can also parse well-known text into a value and then
 * bind it through the same path.
 */
using System;
using System.Data;
using Eco.Persistence.Default;
using Eco.Persistence.Configuration;
using Microsoft.Data.SqlClient;

namespace Eco.Persistence.SqlServer
{
  public sealed class SqlServerStringRes
  {
    public SqlServerStringRes()
    {
    }
  }
  public sealed class SqlGeometryAsGeometry : AbstractSingleColumnAttribute, ISingleColumnAttributemapping
  {
    public Type ValueType()
    {
      return typeof(Microsoft.SqlServer.Types.SqlGeometry);
    }

    public string ColumnType(int length)
    {
      return "GEOMETRY";
    }

    public string DefaultDbValue(string modeledValue, SqlDatabaseConfig sqlDatabaseConfig)
    {
      // A null or empty default becomes the quoted SQL literal 'POINT(0 0)'; any other default is
      // used exactly as written.
      if (String.IsNullOrEmpty(modeledValue))
        return "'POINT(0 0)'";
      else
        return modeledValue;
    }

    public void ValueToParameter(object value, System.Data.IDataParameter parameter)
    {
      // The parameter must be a SqlParameter. The as-cast gives null for any other type, and
      // setting UdtTypeName on that null then throws NullReferenceException.
      if (parameter == null) throw new ArgumentNullException("parameter");
      EnsureType(value, typeof(Microsoft.SqlServer.Types.SqlGeometry));
      ((parameter) as SqlParameter).UdtTypeName = "Geometry";
      if (value == null)
        parameter.Value = DBNull.Value;
      else
        parameter.Value = value;
    }

    public void StringToParameter(string value, System.Data.IDataParameter parameter)
    {
      // Text such as "LINESTRING(0 0, 1 1)" is parsed into a SqlGeometry with SRID 0 and then
      // bound like a model value. Text that fails to parse throws from STGeomFromText before the
      // parameter is touched.
      ValueToParameter(Microsoft.SqlServer.Types.SqlGeometry.STGeomFromText(new System.Data.SqlTypes.SqlChars(new System.Data.SqlTypes.SqlString(value)), 0), parameter);
    }

    public override object ColumnToValue(object columnValue)
    {
      // A value read back is returned as it came from the reader, with no conversion.
      EnsureType(columnValue, typeof(Microsoft.SqlServer.Types.SqlGeometry));
      if (DBNull.Value.Equals(columnValue) || columnValue == null)
        return null;
      else
        return columnValue;
    }
  }
  public sealed class SqlGeographyAsGeography : AbstractSingleColumnAttribute, ISingleColumnAttributemapping
  {
    public Type ValueType()
    {
      return typeof(Microsoft.SqlServer.Types.SqlGeography);
    }

    public string ColumnType(int length)
    {
      return "GEOGRAPHY";
    }

    public string DefaultDbValue(string modeledValue, SqlDatabaseConfig sqlDatabaseConfig)
    {
      if (String.IsNullOrEmpty(modeledValue))
        return "'POINT(0 0)'";
      else
        return modeledValue;
    }

    public void ValueToParameter(object value, System.Data.IDataParameter parameter)
    {
      // As with geometry, a parameter that is not a SqlParameter fails at the UdtTypeName
      // assignment; the type name set here is Geography.
      if (parameter == null) throw new ArgumentNullException("parameter");
      EnsureType(value, typeof(Microsoft.SqlServer.Types.SqlGeography));
      ((parameter) as SqlParameter).UdtTypeName = "Geography";
      if (value == null)
        parameter.Value = DBNull.Value;
      else
        parameter.Value = value;
    }

    public void StringToParameter(string value, System.Data.IDataParameter parameter)
    {
      // Only point text is accepted here, through STPointFromText, and it is read with SRID 4326.
      ValueToParameter(Microsoft.SqlServer.Types.SqlGeography.STPointFromText(new System.Data.SqlTypes.SqlChars(new System.Data.SqlTypes.SqlString(value)), 4326), parameter);
    }

    public override object ColumnToValue(object columnValue)
    {
      EnsureType(columnValue, typeof(Microsoft.SqlServer.Types.SqlGeography));
      if (DBNull.Value.Equals(columnValue) || columnValue == null)
        return null;
      else
        return columnValue;
    }
  }  
}
