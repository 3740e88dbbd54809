using System;

namespace Eco.Persistence.Configuration
{
    /// <summary>
    /// Each engine owns one bit, so engines combine with bitwise OR and are tested with HasFlag or
    /// a mask. The long base type is needed because values go past bit 31.
    /// </summary>
    [Flags]
    public enum DataBaseEngine : long
    {
        /// <summary>
        /// Zero means no engine, and every flag value contains it, so HasFlag(Unknown) is always
        /// true.
        /// </summary>
        Unknown = 0,
        InterbaseSqlDialect1 = 2,
        InterbaseSqlDialect3 = 4,
        GenericANSISQL92 = 8,
        SqlServerBdp = 0x10,
        SqlServerSqlClient = 0x20,
        SqlServer7Bdp = 0x40,
        SqlServer7SqlClient = 0x80,
        DBISAM = 0x100,
        OracleBdp = 0x200,
        Advantage = 0x400,
        Informix = 0x800,
        DB2 = 0x1000,
        SqlServerMBCSBdp = 0x2000,
        SqlServerMBCSSqlClient = 0x4000,
        SqlServer7MBCSBdp = 0x8000,
        SqlServer7MBCSSqlClient = 0x10000,
        OracleBdpMBCS = 0x20000,
        InterbaseSqlDialect3MBCS = 0x40000,
        DB2MBCS = 0x80000,
        SybaseCommon = 0x100000,
        SybaseBdp = 0x200000,
        AccessBdp = 0x400000,
        AccessSqlClient = 0x800000,
        Blackfish = 0x1000000,
        BlackfishBdp = 0x2000000,
        MySql4Bdp = 0x4000000,
        MySql4Mys = 0x8000000,
        MySql5Bdp = 0x10000000,
        MySql5Mys = 0x20000000,
        OracleClient = 0x40000000,
        /// <summary>
        /// 0x80000000 is bit 31, the first value that would not fit a signed int.
        /// </summary>
        OracleDbx = 0x80000000,
        AccessDbx = 0x100000000,
        InterbaseSqlDialect3Dbx = 0x200000000,
        MySql4Dbx = 0x400000000,
        SqlServerDbx = 0x800000000,
        SybaseDbx = 0x1000000000,
        SqlServerMBCSDbx = 0x2000000000,
        SqlServer7Dbx = 0x4000000000,
        SqlServer7MBCSDbx = 0x8000000000,
        BlackfishDbx = 0x10000000000,
        MySql5Dbx = 0x20000000000,
        DB2Dbx = 0x40000000000,
        OracleDbxMBCS = 0x80000000000,
        InterbaseSqlDialect3DbxMBCS = 0x100000000000,
        Firebird = 0x200000000000,
        SqlCe = 0x400000000000,
        ODBC = 0x800000000000,
        SQLite = 0x1000000000000,
        VistaDB = 0x2000000000000,
        PostgreSQL = 0x4000000000000,
        /// <summary>
        /// Keys only the MySQL unicode string mappers (StringAsUnicode, StringAsUnicodeText) that
        /// PersistenceMapperMySql registers; DatabaseEngineInitializer has no preset for it.
        /// </summary>
        MySqlUnicode = 0x8000000000000,
        /// <summary>
        /// SQL Server 2005, 2008 and 2012 key the mappers PersistenceMapperSqlServer registers for them
        /// (StringAsNVarCharMax, EcoOrMapping and the text and binary mappers); DatabaseEngineInitializer gives
        /// them SqlServerSqlClient's preset with those mappers over it. SQL Server 2000 is SqlServerSqlClient.
        /// </summary>
        SqlServer2005 = 0x10000000000000,
        SqlServer2008 = 0x20000000000000,
        SqlServer2012 = 0x40000000000000,
    }
}
