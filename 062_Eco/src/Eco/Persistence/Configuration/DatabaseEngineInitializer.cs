/*
 * Builds two shared lists once per process and uses them to preset a SqlDatabaseConfig for one
 * chosen database engine. Each list entry pairs a set of DataBaseEngine flags with a type or
 * mapper name and a mapper class. The static constructor fills the attribute-mapper list first and
 * then the key-mapper list. InitializeDbEngineSettings resets the config's basic values, clears
 * its persistence and key mappers and refills them with every entry whose engine set holds all
 * bits of the chosen engine, taking them in list order. It then runs each dialect preset whose
 * group mask holds that engine. The public constants are those group masks.
 */
#pragma warning disable 1591

using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Eco.Exceptions;

namespace Eco.Persistence.Configuration
{
    /// <summary>
    /// All members are static or const, and the private constructor below stops instances. Each
    /// public constant is an OR of DataBaseEngine flags used as a group mask. An engine value X
    /// belongs to mask G when (G &amp; X) == X, which means every bit of X is also set in G. Every
    /// engine check in this class uses that same subset test.
    /// </summary>
    public sealed class DatabaseEngineInitializer
    {
        /// <summary>
        /// Holds the four SQL Server 7 values over Bdp and SqlClient, in plain and MBCS forms; the
        /// Dbx SQL Server 7 values are not in it. It is the same flag set written out on the SQL
        /// Server 7 System.Decimal entry, the one that picks DecimalAsDecimal28.
        /// </summary>
        public const Eco.Persistence.Configuration.DataBaseEngine sqlServer7 = DataBaseEngine.SqlServer7Bdp | DataBaseEngine.SqlServer7SqlClient | DataBaseEngine.SqlServer7MBCSBdp | DataBaseEngine.SqlServer7MBCSSqlClient;
        /// <summary>
        /// Holds every SQL Server value reached through Bdp: plain, version 7, MBCS and version 7
        /// MBCS. InitializeDbEngineSettings tests it before running InitializeSQLServerBdp. For
        /// example, SqlServer7MBCSBdp &amp; sqlServerBdp gives SqlServer7MBCSBdp back, so it
        /// passes. SqlServerSqlClient &amp; sqlServerBdp gives 0, so it fails.
        /// </summary>
        public const Eco.Persistence.Configuration.DataBaseEngine sqlServerBdp = DataBaseEngine.SqlServerBdp | DataBaseEngine.SqlServer7Bdp | DataBaseEngine.SqlServerMBCSBdp | DataBaseEngine.SqlServer7MBCSBdp;
        /// <summary>
        /// Holds the four SQL Server values reached through Dbx. ORing it with sqlServerBdp and
        /// sqlServerSqlClient gives the twelve-value sqlServer mask; those three four-value masks
        /// share no flag.
        /// </summary>
        public const Eco.Persistence.Configuration.DataBaseEngine sqlServerDbx = DataBaseEngine.SqlServerDbx | DataBaseEngine.SqlServerMBCSDbx | DataBaseEngine.SqlServer7Dbx | DataBaseEngine.SqlServer7MBCSDbx;
        /// <summary>
        /// Holds the four SqlClient SQL Server values. An engine inside this mask gets
        /// InitializeSQLServerSqlClient, which is the common SQL Server preset plus Unicode
        /// identifiers. SqlServerSqlClient, a member of this mask, is also the engine
        /// InitializeDbEngineSettings passes on when it is given a SQL Server 2005, 2008 or 2012
        /// value.
        /// </summary>
        public const Eco.Persistence.Configuration.DataBaseEngine sqlServerSqlClient = DataBaseEngine.SqlServerSqlClient | DataBaseEngine.SqlServer7SqlClient | DataBaseEngine.SqlServerMBCSSqlClient | DataBaseEngine.SqlServer7MBCSSqlClient;
        /// <summary>
        /// Holds the three Access values, one per driver; InitializeDbEngineSettings runs
        /// InitializeAccess for any engine inside it. The Access values are also in the shared SQL
        /// Server mapper set. Access therefore gets most SQL Server attribute mappers but the
        /// Access preset, not the SQL Server one.
        /// </summary>
        public const Eco.Persistence.Configuration.DataBaseEngine msAccess = DataBaseEngine.AccessBdp | DataBaseEngine.AccessSqlClient | DataBaseEngine.AccessDbx;
        /// <summary>
        /// A mask with one flag, so only SqlCe passes its test and runs
        /// InitializeSQLServerSqlCeClient.
        /// </summary>
        public const Eco.Persistence.Configuration.DataBaseEngine sqlServerSqlCe = DataBaseEngine.SqlCe;
        /// <summary>
        /// A mask with one flag, tested to run InitializeVistaClient for VistaDB alone.
        /// </summary>
        public const Eco.Persistence.Configuration.DataBaseEngine vistaDB = DataBaseEngine.VistaDB;

        /// <summary>
        /// Holds all twelve SQL Server values, equal to sqlServerBdp | sqlServerSqlClient |
        /// sqlServerDbx. It leaves out Access, SqlCe and VistaDB; microsoftEngines adds those.
        /// </summary>
        public const Eco.Persistence.Configuration.DataBaseEngine sqlServer = DataBaseEngine.SqlServerBdp | DataBaseEngine.SqlServerSqlClient | DataBaseEngine.SqlServer7Bdp | DataBaseEngine.SqlServer7SqlClient | DataBaseEngine.SqlServerMBCSBdp | DataBaseEngine.SqlServerMBCSSqlClient | DataBaseEngine.SqlServer7MBCSBdp | DataBaseEngine.SqlServer7MBCSSqlClient
                                 | DataBaseEngine.SqlServerDbx | DataBaseEngine.SqlServerMBCSDbx | DataBaseEngine.SqlServer7Dbx | DataBaseEngine.SqlServer7MBCSDbx;
        /// <summary>
        /// Holds sqlServer plus the three Access values, SqlCe and VistaDB. These are exactly the
        /// flags written out on the shared entries of the SQL Server region in AddAttributeMappers.
        /// So an engine passes the subset test against this mask exactly when it receives those
        /// shared SQL Server mappers, such as DateTimeAsDateTime, Int32AsInt and the AutoInc names.
        /// </summary>
        public const Eco.Persistence.Configuration.DataBaseEngine microsoftEngines = DataBaseEngine.SqlServerBdp | DataBaseEngine.SqlServerSqlClient | DataBaseEngine.SqlServer7Bdp | DataBaseEngine.SqlServer7SqlClient | DataBaseEngine.SqlServerMBCSBdp | DataBaseEngine.SqlServerMBCSSqlClient | DataBaseEngine.SqlServer7MBCSBdp | DataBaseEngine.SqlServer7MBCSSqlClient
                                            | DataBaseEngine.AccessBdp | DataBaseEngine.AccessSqlClient | DataBaseEngine.AccessDbx
                                            | DataBaseEngine.SqlServerDbx | DataBaseEngine.SqlServerMBCSDbx | DataBaseEngine.SqlServer7Dbx | DataBaseEngine.SqlServer7MBCSDbx
                                            | DataBaseEngine.SqlCe | DataBaseEngine.VistaDB;
        /// <summary>
        /// Holds the dialect 3 Interbase values reached through the non-Dbx driver, in plain and
        /// MBCS forms.
        /// </summary>
        public const Eco.Persistence.Configuration.DataBaseEngine interbaseDialect3 = DataBaseEngine.InterbaseSqlDialect3 | DataBaseEngine.InterbaseSqlDialect3MBCS;
        /// <summary>
        /// Holds the dialect 3 Interbase values reached through Dbx, in plain and MBCS forms. ORed
        /// with interbaseDialect3 it gives allInterbaseDialect3.
        /// </summary>
        public const Eco.Persistence.Configuration.DataBaseEngine interbaseDialect3Dbx = DataBaseEngine.InterbaseSqlDialect3Dbx | DataBaseEngine.InterbaseSqlDialect3DbxMBCS;
        /// <summary>
        /// Holds all four dialect 3 values. This set appears on most Interbase attribute entries
        /// and on the Interbase AutoInc16 key entry, and InitializeDbEngineSettings tests it to run
        /// InitializeInterbaseSQLDialect3. InterbaseSqlDialect1 is not in it and has its own
        /// one-flag test.
        /// </summary>
        public const Eco.Persistence.Configuration.DataBaseEngine allInterbaseDialect3 = DataBaseEngine.InterbaseSqlDialect3 | DataBaseEngine.InterbaseSqlDialect3MBCS | DataBaseEngine.InterbaseSqlDialect3Dbx | DataBaseEngine.InterbaseSqlDialect3DbxMBCS;
        /// <summary>
        /// Holds the three Sybase values. This is the set named on every Sybase attribute entry,
        /// and it is tested to run InitializeSybase.
        /// </summary>
        public const Eco.Persistence.Configuration.DataBaseEngine sybase = DataBaseEngine.SybaseCommon | DataBaseEngine.SybaseBdp | DataBaseEngine.SybaseDbx;
        /// <summary>
        /// Holds Oracle through Bdp, in plain and MBCS forms. This is the engine set of the Oracle
        /// System.String entry that picks StringAsVarChar2, so OracleClient and OracleDbx do not
        /// get that mapper.
        /// </summary>
        public const Eco.Persistence.Configuration.DataBaseEngine oracleBdp = DataBaseEngine.OracleBdp | DataBaseEngine.OracleBdpMBCS;
        /// <summary>
        /// Holds Oracle through Dbx, in plain and MBCS forms.
        /// </summary>
        public const Eco.Persistence.Configuration.DataBaseEngine oracleDbx = DataBaseEngine.OracleDbx | DataBaseEngine.OracleDbxMBCS;
        /// <summary>
        /// Holds the four Oracle values written out on the Oracle attribute entries from
        /// System.Int32 onward. InitializeDbEngineSettings runs InitializeOracle for any engine
        /// inside this mask.
        /// </summary>
        public const Eco.Persistence.Configuration.DataBaseEngine oracle = DataBaseEngine.OracleBdp | DataBaseEngine.OracleBdpMBCS | DataBaseEngine.OracleClient | DataBaseEngine.OracleDbx;
        /// <summary>
        /// Holds the same three MBCS values as the Unicode region of AddAttributeMappers. The
        /// String and Char entries in that region move these engines to the N-prefixed mappers,
        /// after the generic entries for the same types.
        /// </summary>
        public const Eco.Persistence.Configuration.DataBaseEngine genericMbcs = DataBaseEngine.SqlServerMBCSBdp | DataBaseEngine.SqlServerMBCSSqlClient | DataBaseEngine.OracleBdpMBCS;
        /// <summary>
        /// Holds Blackfish over its three drivers. This is the set on every Blackfish attribute
        /// entry, and it is tested to run InitializeBlackfish.
        /// </summary>
        public const Eco.Persistence.Configuration.DataBaseEngine blackfish = DataBaseEngine.Blackfish | DataBaseEngine.BlackfishBdp | DataBaseEngine.BlackfishDbx;
        /// <summary>
        /// Holds DB2 over its three variants. It is tested to run InitializeDB2 and is written out
        /// on the DB2 Decimal, Int64 and Single entries. The DB2 String and Char entries name
        /// DB2MBCS alone.
        /// </summary>
        public const Eco.Persistence.Configuration.DataBaseEngine db2 = DataBaseEngine.DB2 | DataBaseEngine.DB2MBCS | DataBaseEngine.DB2Dbx;
        /// <summary>
        /// Holds MySQL 4 over Bdp, the Mys driver and Dbx. An engine inside it runs only
        /// InitializeMySqlCommon.
        /// </summary>
        public const Eco.Persistence.Configuration.DataBaseEngine mysql4 = DataBaseEngine.MySql4Bdp | DataBaseEngine.MySql4Mys | DataBaseEngine.MySql4Dbx;
        /// <summary>
        /// Holds MySQL 5 over the same three drivers. An engine inside it runs InitializeMySql5,
        /// which runs the common MySQL preset first.
        /// </summary>
        public const Eco.Persistence.Configuration.DataBaseEngine mysql5 = DataBaseEngine.MySql5Bdp | DataBaseEngine.MySql5Mys | DataBaseEngine.MySql5Dbx;
        /// <summary>
        /// Holds both MySQL versions reached through the Mys driver. Together with mysqlBdp and
        /// mysqlDbx it splits mysql by driver, the way mysql4 and mysql5 split it by version.
        /// </summary>
        public const Eco.Persistence.Configuration.DataBaseEngine mysqlMys = DataBaseEngine.MySql4Mys | DataBaseEngine.MySql5Mys;
        /// <summary>
        /// Holds both MySQL versions reached through Bdp.
        /// </summary>
        public const Eco.Persistence.Configuration.DataBaseEngine mysqlBdp = DataBaseEngine.MySql4Bdp | DataBaseEngine.MySql5Bdp;
        /// <summary>
        /// Holds both MySQL versions reached through Dbx.
        /// </summary>
        public const Eco.Persistence.Configuration.DataBaseEngine mysqlDbx = DataBaseEngine.MySql4Dbx | DataBaseEngine.MySql5Dbx;
        /// <summary>
        /// Holds all six MySQL values. It equals mysql4 | mysql5 and also mysqlMys | mysqlBdp |
        /// mysqlDbx, and it is the set written out on every MySQL attribute entry.
        /// </summary>
        public const Configuration.DataBaseEngine mysql = DataBaseEngine.MySql4Bdp | DataBaseEngine.MySql4Mys | DataBaseEngine.MySql5Bdp | DataBaseEngine.MySql5Mys | DataBaseEngine.MySql4Dbx | DataBaseEngine.MySql5Dbx;
        /// <summary>
        /// A mask with one flag, so only PostgreSQL passes its test and runs InitializePostgreSQL.
        /// </summary>
        public const Eco.Persistence.Configuration.DataBaseEngine postgreSQL = DataBaseEngine.PostgreSQL;
        /// <summary>
        /// Holds every engine flag that the all-engine entries of both mapper lists spell out;
        /// those entries repeat this same OR inline rather than using the constant. SqlServer2005,
        /// SqlServer2008 and SqlServer2012 are not named in it.
        /// </summary>
        public const Eco.Persistence.Configuration.DataBaseEngine allEngines = DataBaseEngine.InterbaseSqlDialect1 | DataBaseEngine.InterbaseSqlDialect3 | DataBaseEngine.GenericANSISQL92
                                                                               | DataBaseEngine.SqlServerBdp | DataBaseEngine.SqlServerSqlClient | DataBaseEngine.SqlServer7Bdp | DataBaseEngine.SqlServer7SqlClient
                                                                               | DataBaseEngine.DBISAM | DataBaseEngine.OracleBdp | DataBaseEngine.Advantage | DataBaseEngine.Informix | DataBaseEngine.DB2
                                                                               | DataBaseEngine.SqlServerMBCSBdp | DataBaseEngine.SqlServerMBCSSqlClient | DataBaseEngine.SqlServer7MBCSBdp | DataBaseEngine.SqlServer7MBCSSqlClient | DataBaseEngine.OracleBdpMBCS | DataBaseEngine.InterbaseSqlDialect3MBCS | DataBaseEngine.DB2MBCS
                                                                               | DataBaseEngine.SybaseCommon | DataBaseEngine.SybaseBdp
                                                                               | DataBaseEngine.AccessBdp | DataBaseEngine.AccessSqlClient
                                                                               | DataBaseEngine.Blackfish | DataBaseEngine.BlackfishBdp | DataBaseEngine.MySql4Bdp | DataBaseEngine.MySql4Mys | DataBaseEngine.MySql5Bdp | DataBaseEngine.MySql5Mys
                                                                               | DataBaseEngine.OracleClient
                                                                               | DataBaseEngine.OracleDbx | DataBaseEngine.AccessDbx | DataBaseEngine.InterbaseSqlDialect3Dbx | DataBaseEngine.MySql4Dbx
                                                                               | DataBaseEngine.SqlServerDbx | DataBaseEngine.SybaseDbx | DataBaseEngine.SqlServerMBCSDbx | DataBaseEngine.SqlServer7Dbx | DataBaseEngine.SqlServer7MBCSDbx | DataBaseEngine.BlackfishDbx | DataBaseEngine.MySql5Dbx | DataBaseEngine.DB2Dbx
                                                                               | DataBaseEngine.InterbaseSqlDialect3DbxMBCS
                                                                               | DataBaseEngine.SqlCe
                                                                               | DataBaseEngine.SQLite
                                                                               | DataBaseEngine.VistaDB
                                                                               | DataBaseEngine.PostgreSQL;

        /// <summary>
        /// Private and empty, so no instance can be created; callers use the static members and
        /// constants only.
        /// </summary>
        private DatabaseEngineInitializer() { }

        /// <summary>
        /// Runs once, before the first use of any static member. Reading a const does not trigger
        /// it, because a const value is compiled into the calling code. Both lists are assigned
        /// before the fills, because AddAttributeMappers and AddKeyMappers reach the lists through
        /// the properties; with the fields still null, their first Add would throw a
        /// NullReferenceException.
        /// </summary>
        static DatabaseEngineInitializer()
        {
            c_AttributeMapperList = new List<MapperDefinition>();
            c_KeyMapperList = new List<MapperDefinition>();
            // Fills the attribute list in region order: the generic all-engine entries first, then
            // one region per engine family. As a result, every engine-specific entry sits later in
            // the list than the generic entry with the same name.
            AddAttributeMappers();
            // Fills the key list in the same way: the all-engine key names first, then AutoGuid
            // for the SqlClient values and SqlCe, and an AutoInc16 entry for Interbase dialect 3.
            AddKeyMappers();
        }

        /// <summary>
        /// Backing field for the attribute definitions; the static constructor creates it and
        /// nothing in this class assigns it again.
        /// </summary>
        private static List<MapperDefinition> c_AttributeMapperList;

        /// <summary>
        /// Returns the live list, not a copy, so any code can add or remove definitions. A
        /// definition appended here takes part in the next SetPersistenceMappers call or SQL Server
        /// version overlay, after every definition already in the list.
        /// </summary>
        public static List<MapperDefinition> AttributeMapperList
        {
            get { return c_AttributeMapperList; }
        }

        /// <summary>
        /// Backing field for the key-mapper definitions, filled by AddKeyMappers during static
        /// construction.
        /// </summary>
        private static List<MapperDefinition> c_KeyMapperList;

        /// <summary>
        /// The live key list shared by every configuration; SetKeyMappers walks it in order on each
        /// initialization.
        /// </summary>
        public static List<MapperDefinition> KeyMapperList
        {
            get { return c_KeyMapperList; }
        }

        /// <summary>
        /// Appends one MapperDefinition for each (engine set, name, mapper class) triple. The name
        /// is either a CLR full type name such as System.Int32 or a bare mapper name such as
        /// AutoInc, and both kinds later go through the same SetPMapper call. The first generic
        /// entry keys the dynamic enum string type by its full name and maps it to
        /// GenericEnumAsNVarChar. The generic region names the full allEngines set; later regions
        /// narrow the set and reuse names already registered.
        /// </summary>
        private static void AddAttributeMappers()
        {
            // Generic mappers typename <-> mapperName
            #region Generic

            AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.InterbaseSqlDialect1 | DataBaseEngine.InterbaseSqlDialect3 | DataBaseEngine.GenericANSISQL92
                                                         | DataBaseEngine.SqlServerBdp | DataBaseEngine.SqlServerSqlClient | DataBaseEngine.SqlServer7Bdp | DataBaseEngine.SqlServer7SqlClient
                                                         | DataBaseEngine.DBISAM | DataBaseEngine.OracleBdp | DataBaseEngine.Advantage | DataBaseEngine.Informix | DataBaseEngine.DB2
                                                         | DataBaseEngine.SqlServerMBCSBdp | DataBaseEngine.SqlServerMBCSSqlClient | DataBaseEngine.SqlServer7MBCSBdp | DataBaseEngine.SqlServer7MBCSSqlClient | DataBaseEngine.OracleBdpMBCS | DataBaseEngine.InterbaseSqlDialect3MBCS | DataBaseEngine.DB2MBCS
                                                         | DataBaseEngine.SybaseCommon | DataBaseEngine.SybaseBdp
                                                         | DataBaseEngine.AccessBdp | DataBaseEngine.AccessSqlClient
                                                         | DataBaseEngine.Blackfish | DataBaseEngine.BlackfishBdp | DataBaseEngine.MySql4Bdp | DataBaseEngine.MySql4Mys | DataBaseEngine.MySql5Bdp | DataBaseEngine.MySql5Mys
                                                         | DataBaseEngine.OracleClient
                                                         | DataBaseEngine.OracleDbx | DataBaseEngine.AccessDbx | DataBaseEngine.InterbaseSqlDialect3Dbx | DataBaseEngine.MySql4Dbx
                                                         | DataBaseEngine.SqlServerDbx | DataBaseEngine.SybaseDbx | DataBaseEngine.SqlServerMBCSDbx | DataBaseEngine.SqlServer7Dbx | DataBaseEngine.SqlServer7MBCSDbx | DataBaseEngine.BlackfishDbx | DataBaseEngine.MySql5Dbx | DataBaseEngine.DB2Dbx
                                                         | DataBaseEngine.InterbaseSqlDialect3DbxMBCS
                                                         | DataBaseEngine.SqlCe
                                                         | DataBaseEngine.SQLite
                                                         | DataBaseEngine.VistaDB
                                                         | DataBaseEngine.PostgreSQL,
                                                         "Eco.ObjectRepresentation.DynamicEnumString",
                                                         typeof (Persistence.Default.GenericEnumAsNVarChar)));

            // System.Char gets CharAsChar for every engine in the set. Later, the Unicode region
            // adds a CharAsNChar entry for the two non-Dbx SQL Server MBCS values and
            // OracleBdpMBCS, and the DB2 region adds one for DB2MBCS. For SqlServerMBCSSqlClient
            // both entries match, and CharAsNChar reaches SetPMapper second.
            AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.InterbaseSqlDialect1 | DataBaseEngine.InterbaseSqlDialect3 | DataBaseEngine.GenericANSISQL92
                                                         | DataBaseEngine.SqlServerBdp | DataBaseEngine.SqlServerSqlClient | DataBaseEngine.SqlServer7Bdp | DataBaseEngine.SqlServer7SqlClient
                                                         | DataBaseEngine.DBISAM | DataBaseEngine.OracleBdp | DataBaseEngine.Advantage | DataBaseEngine.Informix | DataBaseEngine.DB2
                                                         | DataBaseEngine.SqlServerMBCSBdp | DataBaseEngine.SqlServerMBCSSqlClient | DataBaseEngine.SqlServer7MBCSBdp | DataBaseEngine.SqlServer7MBCSSqlClient | DataBaseEngine.OracleBdpMBCS | DataBaseEngine.InterbaseSqlDialect3MBCS  | DataBaseEngine.DB2MBCS
                                                         | DataBaseEngine.SybaseCommon | DataBaseEngine.SybaseBdp
                                                         | DataBaseEngine.AccessBdp | DataBaseEngine.AccessSqlClient
                                                         | DataBaseEngine.Blackfish | DataBaseEngine.BlackfishBdp | DataBaseEngine.MySql4Bdp | DataBaseEngine.MySql4Mys | DataBaseEngine.MySql5Bdp | DataBaseEngine.MySql5Mys
                                                         | DataBaseEngine.OracleClient
                                                         | DataBaseEngine.OracleDbx | DataBaseEngine.AccessDbx | DataBaseEngine.InterbaseSqlDialect3Dbx | DataBaseEngine.MySql4Dbx
                                                         | DataBaseEngine.SqlServerDbx | DataBaseEngine.SybaseDbx | DataBaseEngine.SqlServerMBCSDbx | DataBaseEngine.SqlServer7Dbx | DataBaseEngine.SqlServer7MBCSDbx | DataBaseEngine.BlackfishDbx | DataBaseEngine.MySql5Dbx | DataBaseEngine.DB2Dbx
                                                         | DataBaseEngine.InterbaseSqlDialect3DbxMBCS
                                                         | DataBaseEngine.SqlCe
                                                         | DataBaseEngine.SQLite
                                                         | DataBaseEngine.VistaDB
                                                         | DataBaseEngine.PostgreSQL,
                                                         typeof (System.Char).FullName,
                                                         typeof (Persistence.Default.CharAsChar)));

            // This is a name key, not a type key. A model that names StringAsChar resolves to the
            // StringAsChar class on every engine in the set, because no later region registers
            // that name again.
            AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.InterbaseSqlDialect1 | DataBaseEngine.InterbaseSqlDialect3 | DataBaseEngine.GenericANSISQL92
                                                         | DataBaseEngine.SqlServerBdp | DataBaseEngine.SqlServerSqlClient | DataBaseEngine.SqlServer7Bdp | DataBaseEngine.SqlServer7SqlClient
                                                         | DataBaseEngine.DBISAM | DataBaseEngine.OracleBdp | DataBaseEngine.Advantage | DataBaseEngine.Informix | DataBaseEngine.DB2
                                                         | DataBaseEngine.SqlServerMBCSBdp | DataBaseEngine.SqlServerMBCSSqlClient | DataBaseEngine.SqlServer7MBCSBdp | DataBaseEngine.SqlServer7MBCSSqlClient | DataBaseEngine.OracleBdpMBCS | DataBaseEngine.InterbaseSqlDialect3MBCS | DataBaseEngine.DB2MBCS
                                                         | DataBaseEngine.SybaseCommon | DataBaseEngine.SybaseBdp
                                                         | DataBaseEngine.AccessBdp | DataBaseEngine.AccessSqlClient
                                                         | DataBaseEngine.Blackfish | DataBaseEngine.BlackfishBdp | DataBaseEngine.MySql4Bdp | DataBaseEngine.MySql4Mys | DataBaseEngine.MySql5Bdp | DataBaseEngine.MySql5Mys
                                                         | DataBaseEngine.OracleClient
                                                         | DataBaseEngine.OracleDbx | DataBaseEngine.AccessDbx | DataBaseEngine.InterbaseSqlDialect3Dbx | DataBaseEngine.MySql4Dbx
                                                         | DataBaseEngine.SqlServerDbx | DataBaseEngine.SybaseDbx | DataBaseEngine.SqlServerMBCSDbx | DataBaseEngine.SqlServer7Dbx | DataBaseEngine.SqlServer7MBCSDbx | DataBaseEngine.BlackfishDbx | DataBaseEngine.MySql5Dbx | DataBaseEngine.DB2Dbx
                                                         | DataBaseEngine.InterbaseSqlDialect3DbxMBCS
                                                         | DataBaseEngine.SqlCe
                                                         | DataBaseEngine.SQLite
                                                         | DataBaseEngine.VistaDB
                                                         | DataBaseEngine.PostgreSQL,
                                                         "StringAsChar",
                                                         typeof (Persistence.Default.StringAsChar)));

            // System.String defaults to StringAsNVarChar. Later entries for the same key are
            // StringAsVarChar2 for OracleBdp and OracleBdpMBCS, StringAsNCharUnicode for
            // InterbaseSqlDialect3MBCS, and StringAsNVarChar again for the Unicode MBCS set and
            // DB2MBCS. Trace for OracleBdpMBCS: this entry, then the Oracle one, then the Unicode
            // one, so StringAsNVarChar is applied last. OracleBdp stops at StringAsVarChar2.
            AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.InterbaseSqlDialect1 | DataBaseEngine.InterbaseSqlDialect3 | DataBaseEngine.GenericANSISQL92
                                                         | DataBaseEngine.SqlServerBdp | DataBaseEngine.SqlServerSqlClient | DataBaseEngine.SqlServer7Bdp | DataBaseEngine.SqlServer7SqlClient
                                                         | DataBaseEngine.DBISAM | DataBaseEngine.OracleBdp | DataBaseEngine.Advantage | DataBaseEngine.Informix | DataBaseEngine.DB2
                                                         | DataBaseEngine.SqlServerMBCSBdp | DataBaseEngine.SqlServerMBCSSqlClient | DataBaseEngine.SqlServer7MBCSBdp | DataBaseEngine.SqlServer7MBCSSqlClient | DataBaseEngine.OracleBdpMBCS | DataBaseEngine.InterbaseSqlDialect3MBCS | DataBaseEngine.DB2MBCS
                                                         | DataBaseEngine.SybaseCommon | DataBaseEngine.SybaseBdp
                                                         | DataBaseEngine.AccessBdp | DataBaseEngine.AccessSqlClient
                                                         | DataBaseEngine.Blackfish | DataBaseEngine.BlackfishBdp | DataBaseEngine.MySql4Bdp | DataBaseEngine.MySql4Mys | DataBaseEngine.MySql5Bdp | DataBaseEngine.MySql5Mys
                                                         | DataBaseEngine.OracleClient
                                                         | DataBaseEngine.OracleDbx | DataBaseEngine.AccessDbx | DataBaseEngine.InterbaseSqlDialect3Dbx | DataBaseEngine.MySql4Dbx
                                                         | DataBaseEngine.SqlServerDbx | DataBaseEngine.SybaseDbx | DataBaseEngine.SqlServerMBCSDbx | DataBaseEngine.SqlServer7Dbx | DataBaseEngine.SqlServer7MBCSDbx | DataBaseEngine.BlackfishDbx | DataBaseEngine.MySql5Dbx | DataBaseEngine.DB2Dbx
                                                         | DataBaseEngine.InterbaseSqlDialect3DbxMBCS
                                                         | DataBaseEngine.SqlCe
                                                         | DataBaseEngine.SQLite
                                                         | DataBaseEngine.VistaDB
                                                         | DataBaseEngine.PostgreSQL,
                                                         typeof (System.String).FullName,
                                                         typeof (Persistence.Default.StringAsNVarChar)));

            // System.DateTime defaults to DateTimeAsTimeStamp. Later entries map it to the
            // SqlServer DateTimeAsDateTime for the Microsoft set, the default-namespace
            // DateTimeAsDateTime for Sybase, DateTimeAsDate for Oracle and the MySql
            // DateTimeAsDateTime for MySQL. The Access values match three entries in turn: this
            // one, the SQL Server group's, and the Access-only
            // DateTimeAsDateTimeWithoutMilliseconds, which is applied last.
            AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.InterbaseSqlDialect1 | DataBaseEngine.InterbaseSqlDialect3 | DataBaseEngine.GenericANSISQL92
                                                         | DataBaseEngine.SqlServerBdp | DataBaseEngine.SqlServerSqlClient | DataBaseEngine.SqlServer7Bdp | DataBaseEngine.SqlServer7SqlClient
                                                         | DataBaseEngine.DBISAM | DataBaseEngine.OracleBdp | DataBaseEngine.Advantage | DataBaseEngine.Informix | DataBaseEngine.DB2
                                                         | DataBaseEngine.SqlServerMBCSBdp | DataBaseEngine.SqlServerMBCSSqlClient | DataBaseEngine.SqlServer7MBCSBdp | DataBaseEngine.SqlServer7MBCSSqlClient | DataBaseEngine.OracleBdpMBCS | DataBaseEngine.InterbaseSqlDialect3MBCS | DataBaseEngine.DB2MBCS
                                                         | DataBaseEngine.SybaseCommon | DataBaseEngine.SybaseBdp
                                                         | DataBaseEngine.AccessBdp | DataBaseEngine.AccessSqlClient
                                                         | DataBaseEngine.Blackfish | DataBaseEngine.BlackfishBdp | DataBaseEngine.MySql4Bdp | DataBaseEngine.MySql4Mys | DataBaseEngine.MySql5Bdp | DataBaseEngine.MySql5Mys
                                                         | DataBaseEngine.OracleClient
                                                         | DataBaseEngine.OracleDbx | DataBaseEngine.AccessDbx | DataBaseEngine.InterbaseSqlDialect3Dbx | DataBaseEngine.MySql4Dbx
                                                         | DataBaseEngine.SqlServerDbx | DataBaseEngine.SybaseDbx | DataBaseEngine.SqlServerMBCSDbx | DataBaseEngine.SqlServer7Dbx | DataBaseEngine.SqlServer7MBCSDbx | DataBaseEngine.BlackfishDbx | DataBaseEngine.MySql5Dbx | DataBaseEngine.DB2Dbx
                                                         | DataBaseEngine.InterbaseSqlDialect3DbxMBCS
                                                         | DataBaseEngine.SqlCe
                                                         | DataBaseEngine.SQLite
                                                         | DataBaseEngine.VistaDB
                                                         | DataBaseEngine.PostgreSQL,
                                                         typeof (System.DateTime).FullName,
                                                         typeof (Persistence.Default.DateTimeAsTimeStamp)));

            // System.Guid defaults to GuidAsVarChar32. GuidAsUniqueIdentifier follows for
            // AccessSqlClient and for the four SqlClient SQL Server values, and GuidAsNVarChar32
            // follows for SqlCe. For AccessBdp, AccessDbx and the Bdp and Dbx SQL Server values,
            // this entry is their only System.Guid match.
            AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.InterbaseSqlDialect1 | DataBaseEngine.InterbaseSqlDialect3 | DataBaseEngine.GenericANSISQL92
                                                         | DataBaseEngine.SqlServerBdp | DataBaseEngine.SqlServerSqlClient | DataBaseEngine.SqlServer7Bdp | DataBaseEngine.SqlServer7SqlClient
                                                         | DataBaseEngine.DBISAM | DataBaseEngine.OracleBdp | DataBaseEngine.Advantage | DataBaseEngine.Informix | DataBaseEngine.DB2
                                                         | DataBaseEngine.SqlServerMBCSBdp | DataBaseEngine.SqlServerMBCSSqlClient | DataBaseEngine.SqlServer7MBCSBdp | DataBaseEngine.SqlServer7MBCSSqlClient | DataBaseEngine.OracleBdpMBCS | DataBaseEngine.InterbaseSqlDialect3MBCS | DataBaseEngine.DB2MBCS
                                                         | DataBaseEngine.SybaseCommon | DataBaseEngine.SybaseBdp
                                                         | DataBaseEngine.AccessBdp | DataBaseEngine.AccessSqlClient
                                                         | DataBaseEngine.Blackfish | DataBaseEngine.BlackfishBdp | DataBaseEngine.MySql4Bdp | DataBaseEngine.MySql4Mys | DataBaseEngine.MySql5Bdp | DataBaseEngine.MySql5Mys
                                                         | DataBaseEngine.OracleClient
                                                         | DataBaseEngine.OracleDbx | DataBaseEngine.AccessDbx | DataBaseEngine.InterbaseSqlDialect3Dbx | DataBaseEngine.MySql4Dbx
                                                         | DataBaseEngine.SqlServerDbx | DataBaseEngine.SybaseDbx | DataBaseEngine.SqlServerMBCSDbx | DataBaseEngine.SqlServer7Dbx | DataBaseEngine.SqlServer7MBCSDbx | DataBaseEngine.BlackfishDbx | DataBaseEngine.MySql5Dbx | DataBaseEngine.DB2Dbx
                                                         | DataBaseEngine.InterbaseSqlDialect3DbxMBCS
                                                         | DataBaseEngine.SqlCe
                                                         | DataBaseEngine.SQLite
                                                         | DataBaseEngine.VistaDB
                                                         | DataBaseEngine.PostgreSQL,
                                                         typeof (System.Guid).FullName,
                                                         typeof (Persistence.Default.GuidAsVarChar32)));

            // System.Boolean defaults to BooleanAsInteger. BooleanAsBit follows for the twelve SQL
            // Server values but not for Access, SqlCe or VistaDB, so those three keep this entry.
            // Interbase dialect 3, Sybase, Oracle and Blackfish each add their own Boolean entry
            // later.
            AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.InterbaseSqlDialect1 | DataBaseEngine.InterbaseSqlDialect3 | DataBaseEngine.GenericANSISQL92
                                                         | DataBaseEngine.SqlServerBdp | DataBaseEngine.SqlServerSqlClient | DataBaseEngine.SqlServer7Bdp | DataBaseEngine.SqlServer7SqlClient
                                                         | DataBaseEngine.DBISAM | DataBaseEngine.OracleBdp | DataBaseEngine.Advantage | DataBaseEngine.Informix | DataBaseEngine.DB2
                                                         | DataBaseEngine.SqlServerMBCSBdp | DataBaseEngine.SqlServerMBCSSqlClient | DataBaseEngine.SqlServer7MBCSBdp | DataBaseEngine.SqlServer7MBCSSqlClient | DataBaseEngine.OracleBdpMBCS | DataBaseEngine.InterbaseSqlDialect3MBCS | DataBaseEngine.DB2MBCS
                                                         | DataBaseEngine.SybaseCommon | DataBaseEngine.SybaseBdp
                                                         | DataBaseEngine.AccessBdp | DataBaseEngine.AccessSqlClient
                                                         | DataBaseEngine.Blackfish | DataBaseEngine.BlackfishBdp | DataBaseEngine.MySql4Bdp | DataBaseEngine.MySql4Mys | DataBaseEngine.MySql5Bdp | DataBaseEngine.MySql5Mys
                                                         | DataBaseEngine.OracleClient
                                                         | DataBaseEngine.OracleDbx | DataBaseEngine.AccessDbx | DataBaseEngine.InterbaseSqlDialect3Dbx | DataBaseEngine.MySql4Dbx
                                                         | DataBaseEngine.SqlServerDbx | DataBaseEngine.SybaseDbx | DataBaseEngine.SqlServerMBCSDbx | DataBaseEngine.SqlServer7Dbx | DataBaseEngine.SqlServer7MBCSDbx | DataBaseEngine.BlackfishDbx | DataBaseEngine.MySql5Dbx | DataBaseEngine.DB2Dbx
                                                         | DataBaseEngine.InterbaseSqlDialect3DbxMBCS
                                                         | DataBaseEngine.SqlCe
                                                         | DataBaseEngine.SQLite
                                                         | DataBaseEngine.VistaDB
                                                         | DataBaseEngine.PostgreSQL,
                                                         typeof (System.Boolean).FullName,
                                                         typeof (Persistence.Default.BooleanAsInteger)));

            // System.Byte, range 0 to 255, defaults to ByteAsSmallInt. Later matches are
            // ByteAsTinyInt for the Microsoft set, an Oracle-namespace ByteAsSmallInt for the
            // Oracle values, and ByteAsUnsingedTinyInt for all six MySQL values.
            AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.InterbaseSqlDialect1 | DataBaseEngine.InterbaseSqlDialect3 | DataBaseEngine.GenericANSISQL92
                                                         | DataBaseEngine.SqlServerBdp | DataBaseEngine.SqlServerSqlClient | DataBaseEngine.SqlServer7Bdp | DataBaseEngine.SqlServer7SqlClient
                                                         | DataBaseEngine.DBISAM | DataBaseEngine.OracleBdp | DataBaseEngine.Advantage | DataBaseEngine.Informix | DataBaseEngine.DB2
                                                         | DataBaseEngine.SqlServerMBCSBdp | DataBaseEngine.SqlServerMBCSSqlClient | DataBaseEngine.SqlServer7MBCSBdp | DataBaseEngine.SqlServer7MBCSSqlClient | DataBaseEngine.OracleBdpMBCS | DataBaseEngine.InterbaseSqlDialect3MBCS | DataBaseEngine.DB2MBCS
                                                         | DataBaseEngine.SybaseCommon | DataBaseEngine.SybaseBdp
                                                         | DataBaseEngine.AccessBdp | DataBaseEngine.AccessSqlClient
                                                         | DataBaseEngine.Blackfish | DataBaseEngine.BlackfishBdp | DataBaseEngine.MySql4Bdp | DataBaseEngine.MySql4Mys | DataBaseEngine.MySql5Bdp | DataBaseEngine.MySql5Mys
                                                         | DataBaseEngine.OracleClient
                                                         | DataBaseEngine.OracleDbx | DataBaseEngine.AccessDbx | DataBaseEngine.InterbaseSqlDialect3Dbx | DataBaseEngine.MySql4Dbx
                                                         | DataBaseEngine.SqlServerDbx | DataBaseEngine.SybaseDbx | DataBaseEngine.SqlServerMBCSDbx | DataBaseEngine.SqlServer7Dbx | DataBaseEngine.SqlServer7MBCSDbx | DataBaseEngine.BlackfishDbx | DataBaseEngine.MySql5Dbx | DataBaseEngine.DB2Dbx
                                                         | DataBaseEngine.InterbaseSqlDialect3DbxMBCS
                                                         | DataBaseEngine.SqlCe
                                                         | DataBaseEngine.SQLite
                                                         | DataBaseEngine.VistaDB
                                                         | DataBaseEngine.PostgreSQL,
                                                         typeof (System.Byte).FullName,
                                                         typeof (Persistence.Default.ByteAsSmallInt)));

            // System.SByte, range -128 to 127, goes to SByteAsSmallInt. No later region registers
            // System.SByte again, so every engine in the set ends with this mapper.
            AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.InterbaseSqlDialect1 | DataBaseEngine.InterbaseSqlDialect3 | DataBaseEngine.GenericANSISQL92
                                                         | DataBaseEngine.SqlServerBdp | DataBaseEngine.SqlServerSqlClient | DataBaseEngine.SqlServer7Bdp | DataBaseEngine.SqlServer7SqlClient
                                                         | DataBaseEngine.DBISAM | DataBaseEngine.OracleBdp | DataBaseEngine.Advantage | DataBaseEngine.Informix | DataBaseEngine.DB2
                                                         | DataBaseEngine.SqlServerMBCSBdp | DataBaseEngine.SqlServerMBCSSqlClient | DataBaseEngine.SqlServer7MBCSBdp | DataBaseEngine.SqlServer7MBCSSqlClient | DataBaseEngine.OracleBdpMBCS | DataBaseEngine.InterbaseSqlDialect3MBCS | DataBaseEngine.DB2MBCS
                                                         | DataBaseEngine.SybaseCommon | DataBaseEngine.SybaseBdp
                                                         | DataBaseEngine.AccessBdp | DataBaseEngine.AccessSqlClient
                                                         | DataBaseEngine.Blackfish | DataBaseEngine.BlackfishBdp | DataBaseEngine.MySql4Bdp | DataBaseEngine.MySql4Mys | DataBaseEngine.MySql5Bdp | DataBaseEngine.MySql5Mys
                                                         | DataBaseEngine.OracleClient
                                                         | DataBaseEngine.OracleDbx | DataBaseEngine.AccessDbx | DataBaseEngine.InterbaseSqlDialect3Dbx | DataBaseEngine.MySql4Dbx
                                                         | DataBaseEngine.SqlServerDbx | DataBaseEngine.SybaseDbx | DataBaseEngine.SqlServerMBCSDbx | DataBaseEngine.SqlServer7Dbx | DataBaseEngine.SqlServer7MBCSDbx | DataBaseEngine.BlackfishDbx | DataBaseEngine.MySql5Dbx | DataBaseEngine.DB2Dbx
                                                         | DataBaseEngine.InterbaseSqlDialect3DbxMBCS
                                                         | DataBaseEngine.SqlCe
                                                         | DataBaseEngine.SQLite
                                                         | DataBaseEngine.VistaDB
                                                         | DataBaseEngine.PostgreSQL,
                                                         typeof (System.SByte).FullName,
                                                         typeof (Persistence.Default.SByteAsSmallInt)));

            // System.Int16 goes to Int16AsSmallint, replaced only for the Oracle values by
            // Int16AsNumber. The SQL Server group has no Int16 type entry, only the AutoInc16
            // name.
            AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.InterbaseSqlDialect1 | DataBaseEngine.InterbaseSqlDialect3 | DataBaseEngine.GenericANSISQL92
                                                         | DataBaseEngine.SqlServerBdp | DataBaseEngine.SqlServerSqlClient | DataBaseEngine.SqlServer7Bdp | DataBaseEngine.SqlServer7SqlClient
                                                         | DataBaseEngine.DBISAM | DataBaseEngine.OracleBdp | DataBaseEngine.Advantage | DataBaseEngine.Informix | DataBaseEngine.DB2
                                                         | DataBaseEngine.SqlServerMBCSBdp | DataBaseEngine.SqlServerMBCSSqlClient | DataBaseEngine.SqlServer7MBCSBdp | DataBaseEngine.SqlServer7MBCSSqlClient | DataBaseEngine.OracleBdpMBCS | DataBaseEngine.InterbaseSqlDialect3MBCS | DataBaseEngine.DB2MBCS
                                                         | DataBaseEngine.SybaseCommon | DataBaseEngine.SybaseBdp
                                                         | DataBaseEngine.AccessBdp | DataBaseEngine.AccessSqlClient
                                                         | DataBaseEngine.Blackfish | DataBaseEngine.BlackfishBdp | DataBaseEngine.MySql4Bdp | DataBaseEngine.MySql4Mys | DataBaseEngine.MySql5Bdp | DataBaseEngine.MySql5Mys
                                                         | DataBaseEngine.OracleClient
                                                         | DataBaseEngine.OracleDbx | DataBaseEngine.AccessDbx | DataBaseEngine.InterbaseSqlDialect3Dbx | DataBaseEngine.MySql4Dbx
                                                         | DataBaseEngine.SqlServerDbx | DataBaseEngine.SybaseDbx | DataBaseEngine.SqlServerMBCSDbx | DataBaseEngine.SqlServer7Dbx | DataBaseEngine.SqlServer7MBCSDbx | DataBaseEngine.BlackfishDbx | DataBaseEngine.MySql5Dbx | DataBaseEngine.DB2Dbx
                                                         | DataBaseEngine.InterbaseSqlDialect3DbxMBCS
                                                         | DataBaseEngine.SqlCe
                                                         | DataBaseEngine.SQLite
                                                         | DataBaseEngine.VistaDB
                                                         | DataBaseEngine.PostgreSQL,
                                                         typeof (System.Int16).FullName,
                                                         typeof (Persistence.Default.Int16AsSmallint)));

            // System.UInt16 reaches 65535, which is above Int16's maximum of 32767; this entry
            // sends it to UInt16AsLongInteger rather than a small-integer mapper. The MySQL region
            // later adds UInt16AsUnsignedSmallint for all six MySQL values.
            AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.InterbaseSqlDialect1 | DataBaseEngine.InterbaseSqlDialect3 | DataBaseEngine.GenericANSISQL92
                                                         | DataBaseEngine.SqlServerBdp | DataBaseEngine.SqlServerSqlClient | DataBaseEngine.SqlServer7Bdp | DataBaseEngine.SqlServer7SqlClient
                                                         | DataBaseEngine.DBISAM | DataBaseEngine.OracleBdp | DataBaseEngine.Advantage | DataBaseEngine.Informix | DataBaseEngine.DB2
                                                         | DataBaseEngine.SqlServerMBCSBdp | DataBaseEngine.SqlServerMBCSSqlClient | DataBaseEngine.SqlServer7MBCSBdp | DataBaseEngine.SqlServer7MBCSSqlClient | DataBaseEngine.OracleBdpMBCS | DataBaseEngine.InterbaseSqlDialect3MBCS | DataBaseEngine.DB2MBCS
                                                         | DataBaseEngine.SybaseCommon | DataBaseEngine.SybaseBdp
                                                         | DataBaseEngine.AccessBdp | DataBaseEngine.AccessSqlClient
                                                         | DataBaseEngine.Blackfish | DataBaseEngine.BlackfishBdp | DataBaseEngine.MySql4Bdp | DataBaseEngine.MySql4Mys | DataBaseEngine.MySql5Bdp | DataBaseEngine.MySql5Mys
                                                         | DataBaseEngine.OracleClient
                                                         | DataBaseEngine.OracleDbx | DataBaseEngine.AccessDbx | DataBaseEngine.InterbaseSqlDialect3Dbx | DataBaseEngine.MySql4Dbx
                                                         | DataBaseEngine.SqlServerDbx | DataBaseEngine.SybaseDbx | DataBaseEngine.SqlServerMBCSDbx | DataBaseEngine.SqlServer7Dbx | DataBaseEngine.SqlServer7MBCSDbx | DataBaseEngine.BlackfishDbx | DataBaseEngine.MySql5Dbx | DataBaseEngine.DB2Dbx
                                                         | DataBaseEngine.InterbaseSqlDialect3DbxMBCS
                                                         | DataBaseEngine.SqlCe
                                                         | DataBaseEngine.SQLite
                                                         | DataBaseEngine.VistaDB
                                                         | DataBaseEngine.PostgreSQL,
                                                         typeof (System.UInt16).FullName,
                                                         typeof (Persistence.Default.UInt16AsLongInteger)));

            // System.Int32 defaults to Int32AsInteger. The Microsoft set follows with Int32AsInt,
            // and the Oracle values follow with Int32AsNumber.
            AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.InterbaseSqlDialect1 | DataBaseEngine.InterbaseSqlDialect3 | DataBaseEngine.GenericANSISQL92
                                                         | DataBaseEngine.SqlServerBdp | DataBaseEngine.SqlServerSqlClient | DataBaseEngine.SqlServer7Bdp | DataBaseEngine.SqlServer7SqlClient
                                                         | DataBaseEngine.DBISAM | DataBaseEngine.OracleBdp | DataBaseEngine.Advantage | DataBaseEngine.Informix | DataBaseEngine.DB2
                                                         | DataBaseEngine.SqlServerMBCSBdp | DataBaseEngine.SqlServerMBCSSqlClient | DataBaseEngine.SqlServer7MBCSBdp | DataBaseEngine.SqlServer7MBCSSqlClient | DataBaseEngine.OracleBdpMBCS | DataBaseEngine.InterbaseSqlDialect3MBCS | DataBaseEngine.DB2MBCS
                                                         | DataBaseEngine.SybaseCommon | DataBaseEngine.SybaseBdp
                                                         | DataBaseEngine.AccessBdp | DataBaseEngine.AccessSqlClient
                                                         | DataBaseEngine.Blackfish | DataBaseEngine.BlackfishBdp | DataBaseEngine.MySql4Bdp | DataBaseEngine.MySql4Mys | DataBaseEngine.MySql5Bdp | DataBaseEngine.MySql5Mys
                                                         | DataBaseEngine.OracleClient
                                                         | DataBaseEngine.OracleDbx | DataBaseEngine.AccessDbx | DataBaseEngine.InterbaseSqlDialect3Dbx | DataBaseEngine.MySql4Dbx
                                                         | DataBaseEngine.SqlServerDbx | DataBaseEngine.SybaseDbx | DataBaseEngine.SqlServerMBCSDbx | DataBaseEngine.SqlServer7Dbx | DataBaseEngine.SqlServer7MBCSDbx | DataBaseEngine.BlackfishDbx | DataBaseEngine.MySql5Dbx | DataBaseEngine.DB2Dbx
                                                         | DataBaseEngine.InterbaseSqlDialect3DbxMBCS
                                                         | DataBaseEngine.SqlCe
                                                         | DataBaseEngine.SQLite
                                                         | DataBaseEngine.VistaDB
                                                         | DataBaseEngine.PostgreSQL,
                                                         typeof (System.Int32).FullName,
                                                         typeof (Persistence.Default.Int32AsInteger)));

            // System.Drawing.Color, keyed by its full type name, maps to ColorAsInteger on every
            // engine in the set. The next entry registers the same class under the bare name
            // ColorAsInteger, so either key reaches the same mapper.
            AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.InterbaseSqlDialect1 | DataBaseEngine.InterbaseSqlDialect3 | DataBaseEngine.GenericANSISQL92
                                                         | DataBaseEngine.SqlServerBdp | DataBaseEngine.SqlServerSqlClient | DataBaseEngine.SqlServer7Bdp | DataBaseEngine.SqlServer7SqlClient
                                                         | DataBaseEngine.DBISAM | DataBaseEngine.OracleBdp | DataBaseEngine.Advantage | DataBaseEngine.Informix | DataBaseEngine.DB2
                                                         | DataBaseEngine.SqlServerMBCSBdp | DataBaseEngine.SqlServerMBCSSqlClient | DataBaseEngine.SqlServer7MBCSBdp | DataBaseEngine.SqlServer7MBCSSqlClient | DataBaseEngine.OracleBdpMBCS | DataBaseEngine.InterbaseSqlDialect3MBCS | DataBaseEngine.DB2MBCS
                                                         | DataBaseEngine.SybaseCommon | DataBaseEngine.SybaseBdp
                                                         | DataBaseEngine.AccessBdp | DataBaseEngine.AccessSqlClient
                                                         | DataBaseEngine.Blackfish | DataBaseEngine.BlackfishBdp | DataBaseEngine.MySql4Bdp | DataBaseEngine.MySql4Mys | DataBaseEngine.MySql5Bdp | DataBaseEngine.MySql5Mys
                                                         | DataBaseEngine.OracleClient
                                                         | DataBaseEngine.OracleDbx | DataBaseEngine.AccessDbx | DataBaseEngine.InterbaseSqlDialect3Dbx | DataBaseEngine.MySql4Dbx
                                                         | DataBaseEngine.SqlServerDbx | DataBaseEngine.SybaseDbx | DataBaseEngine.SqlServerMBCSDbx | DataBaseEngine.SqlServer7Dbx | DataBaseEngine.SqlServer7MBCSDbx | DataBaseEngine.BlackfishDbx | DataBaseEngine.MySql5Dbx | DataBaseEngine.DB2Dbx
                                                         | DataBaseEngine.InterbaseSqlDialect3DbxMBCS
                                                         | DataBaseEngine.SqlCe
                                                         | DataBaseEngine.SQLite
                                                         | DataBaseEngine.VistaDB
                                                         | DataBaseEngine.PostgreSQL,
                                                         typeof (System.Drawing.Color).FullName,
                                                         typeof (Persistence.Default.ColorAsInteger)));

            // A name key pointing at the same class as the Color type key above; no later region
            // overrides it.
            AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.InterbaseSqlDialect1 | DataBaseEngine.InterbaseSqlDialect3 | DataBaseEngine.GenericANSISQL92
                                                         | DataBaseEngine.SqlServerBdp | DataBaseEngine.SqlServerSqlClient | DataBaseEngine.SqlServer7Bdp | DataBaseEngine.SqlServer7SqlClient
                                                         | DataBaseEngine.DBISAM | DataBaseEngine.OracleBdp | DataBaseEngine.Advantage | DataBaseEngine.Informix | DataBaseEngine.DB2
                                                         | DataBaseEngine.SqlServerMBCSBdp | DataBaseEngine.SqlServerMBCSSqlClient | DataBaseEngine.SqlServer7MBCSBdp | DataBaseEngine.SqlServer7MBCSSqlClient | DataBaseEngine.OracleBdpMBCS | DataBaseEngine.InterbaseSqlDialect3MBCS | DataBaseEngine.DB2MBCS
                                                         | DataBaseEngine.SybaseCommon | DataBaseEngine.SybaseBdp
                                                         | DataBaseEngine.AccessBdp | DataBaseEngine.AccessSqlClient
                                                         | DataBaseEngine.Blackfish | DataBaseEngine.BlackfishBdp | DataBaseEngine.MySql4Bdp | DataBaseEngine.MySql4Mys | DataBaseEngine.MySql5Bdp | DataBaseEngine.MySql5Mys
                                                         | DataBaseEngine.OracleClient
                                                         | DataBaseEngine.OracleDbx | DataBaseEngine.AccessDbx | DataBaseEngine.InterbaseSqlDialect3Dbx | DataBaseEngine.MySql4Dbx
                                                         | DataBaseEngine.SqlServerDbx | DataBaseEngine.SybaseDbx | DataBaseEngine.SqlServerMBCSDbx | DataBaseEngine.SqlServer7Dbx | DataBaseEngine.SqlServer7MBCSDbx | DataBaseEngine.BlackfishDbx | DataBaseEngine.MySql5Dbx | DataBaseEngine.DB2Dbx
                                                         | DataBaseEngine.InterbaseSqlDialect3DbxMBCS
                                                         | DataBaseEngine.SqlCe
                                                         | DataBaseEngine.SQLite
                                                         | DataBaseEngine.VistaDB
                                                         | DataBaseEngine.PostgreSQL,
                                                         "ColorAsInteger",
                                                         typeof (Persistence.Default.ColorAsInteger)));

            // System.UInt32 reaches 4294967295, which is past Int32's maximum of 2147483647; this
            // entry sends it to UInt32AsLongInteger rather than the Int32 mapper. No later region
            // has a UInt32 entry.
            AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.InterbaseSqlDialect1 | DataBaseEngine.InterbaseSqlDialect3 | DataBaseEngine.GenericANSISQL92
                                                         | DataBaseEngine.SqlServerBdp | DataBaseEngine.SqlServerSqlClient | DataBaseEngine.SqlServer7Bdp | DataBaseEngine.SqlServer7SqlClient
                                                         | DataBaseEngine.DBISAM | DataBaseEngine.OracleBdp | DataBaseEngine.Advantage | DataBaseEngine.Informix | DataBaseEngine.DB2
                                                         | DataBaseEngine.SqlServerMBCSBdp | DataBaseEngine.SqlServerMBCSSqlClient | DataBaseEngine.SqlServer7MBCSBdp | DataBaseEngine.SqlServer7MBCSSqlClient | DataBaseEngine.OracleBdpMBCS | DataBaseEngine.InterbaseSqlDialect3MBCS | DataBaseEngine.DB2MBCS
                                                         | DataBaseEngine.SybaseCommon | DataBaseEngine.SybaseBdp
                                                         | DataBaseEngine.AccessBdp | DataBaseEngine.AccessSqlClient
                                                         | DataBaseEngine.Blackfish | DataBaseEngine.BlackfishBdp | DataBaseEngine.MySql4Bdp | DataBaseEngine.MySql4Mys | DataBaseEngine.MySql5Bdp | DataBaseEngine.MySql5Mys
                                                         | DataBaseEngine.OracleClient
                                                         | DataBaseEngine.OracleDbx | DataBaseEngine.AccessDbx | DataBaseEngine.InterbaseSqlDialect3Dbx | DataBaseEngine.MySql4Dbx
                                                         | DataBaseEngine.SqlServerDbx | DataBaseEngine.SybaseDbx | DataBaseEngine.SqlServerMBCSDbx | DataBaseEngine.SqlServer7Dbx | DataBaseEngine.SqlServer7MBCSDbx | DataBaseEngine.BlackfishDbx | DataBaseEngine.MySql5Dbx | DataBaseEngine.DB2Dbx
                                                         | DataBaseEngine.InterbaseSqlDialect3DbxMBCS
                                                         | DataBaseEngine.SqlCe
                                                         | DataBaseEngine.SQLite
                                                         | DataBaseEngine.VistaDB
                                                         | DataBaseEngine.PostgreSQL,
                                                         typeof (System.UInt32).FullName,
                                                         typeof (Persistence.Default.UInt32AsLongInteger)));

            // System.Int64 defaults to the Default-namespace Int64AsLongInteger. Later entries
            // give the Microsoft set the SqlServer Int64AsLongInteger, Interbase dialect 3 and
            // Oracle their own Int64AsLongInteger, and Blackfish and DB2 an Int64AsBigInt each.
            // Several of these classes share a short name, so the namespace, not the class name,
            // tells which mapper an engine receives.
            AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.InterbaseSqlDialect1 | DataBaseEngine.InterbaseSqlDialect3 | DataBaseEngine.GenericANSISQL92
                                                         | DataBaseEngine.SqlServerBdp | DataBaseEngine.SqlServerSqlClient | DataBaseEngine.SqlServer7Bdp | DataBaseEngine.SqlServer7SqlClient
                                                         | DataBaseEngine.DBISAM | DataBaseEngine.OracleBdp | DataBaseEngine.Advantage | DataBaseEngine.Informix | DataBaseEngine.DB2
                                                         | DataBaseEngine.SqlServerMBCSBdp | DataBaseEngine.SqlServerMBCSSqlClient | DataBaseEngine.SqlServer7MBCSBdp | DataBaseEngine.SqlServer7MBCSSqlClient | DataBaseEngine.OracleBdpMBCS | DataBaseEngine.InterbaseSqlDialect3MBCS | DataBaseEngine.DB2MBCS
                                                         | DataBaseEngine.SybaseCommon | DataBaseEngine.SybaseBdp
                                                         | DataBaseEngine.AccessBdp | DataBaseEngine.AccessSqlClient
                                                         | DataBaseEngine.Blackfish | DataBaseEngine.BlackfishBdp | DataBaseEngine.MySql4Bdp | DataBaseEngine.MySql4Mys | DataBaseEngine.MySql5Bdp | DataBaseEngine.MySql5Mys
                                                         | DataBaseEngine.OracleClient
                                                         | DataBaseEngine.OracleDbx | DataBaseEngine.AccessDbx | DataBaseEngine.InterbaseSqlDialect3Dbx | DataBaseEngine.MySql4Dbx
                                                         | DataBaseEngine.SqlServerDbx | DataBaseEngine.SybaseDbx | DataBaseEngine.SqlServerMBCSDbx | DataBaseEngine.SqlServer7Dbx | DataBaseEngine.SqlServer7MBCSDbx | DataBaseEngine.BlackfishDbx | DataBaseEngine.MySql5Dbx | DataBaseEngine.DB2Dbx
                                                         | DataBaseEngine.InterbaseSqlDialect3DbxMBCS
                                                         | DataBaseEngine.SqlCe
                                                         | DataBaseEngine.SQLite
                                                         | DataBaseEngine.VistaDB
                                                         | DataBaseEngine.PostgreSQL,
                                                         typeof (System.Int64).FullName,
                                                         typeof (Persistence.Default.Int64AsLongInteger)));

            // System.UInt64 reaches 18446744073709551615, which is above Int64's maximum of
            // 9223372036854775807. No signed 64-bit integer can hold its upper half, and here it
            // goes to UInt64AsDecimal; no later region overrides this.
            AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.InterbaseSqlDialect1 | DataBaseEngine.InterbaseSqlDialect3 | DataBaseEngine.GenericANSISQL92
                                                         | DataBaseEngine.SqlServerBdp | DataBaseEngine.SqlServerSqlClient | DataBaseEngine.SqlServer7Bdp | DataBaseEngine.SqlServer7SqlClient
                                                         | DataBaseEngine.DBISAM | DataBaseEngine.OracleBdp | DataBaseEngine.Advantage | DataBaseEngine.Informix | DataBaseEngine.DB2
                                                         | DataBaseEngine.SqlServerMBCSBdp | DataBaseEngine.SqlServerMBCSSqlClient | DataBaseEngine.SqlServer7MBCSBdp | DataBaseEngine.SqlServer7MBCSSqlClient | DataBaseEngine.OracleBdpMBCS | DataBaseEngine.InterbaseSqlDialect3MBCS | DataBaseEngine.DB2MBCS
                                                         | DataBaseEngine.SybaseCommon | DataBaseEngine.SybaseBdp
                                                         | DataBaseEngine.AccessBdp | DataBaseEngine.AccessSqlClient
                                                         | DataBaseEngine.Blackfish | DataBaseEngine.BlackfishBdp | DataBaseEngine.MySql4Bdp | DataBaseEngine.MySql4Mys | DataBaseEngine.MySql5Bdp | DataBaseEngine.MySql5Mys
                                                         | DataBaseEngine.OracleClient
                                                         | DataBaseEngine.OracleDbx | DataBaseEngine.AccessDbx | DataBaseEngine.InterbaseSqlDialect3Dbx | DataBaseEngine.MySql4Dbx
                                                         | DataBaseEngine.SqlServerDbx | DataBaseEngine.SybaseDbx | DataBaseEngine.SqlServerMBCSDbx | DataBaseEngine.SqlServer7Dbx | DataBaseEngine.SqlServer7MBCSDbx | DataBaseEngine.BlackfishDbx | DataBaseEngine.MySql5Dbx | DataBaseEngine.DB2Dbx
                                                         | DataBaseEngine.InterbaseSqlDialect3DbxMBCS
                                                         | DataBaseEngine.SqlCe
                                                         | DataBaseEngine.SQLite
                                                         | DataBaseEngine.VistaDB
                                                         | DataBaseEngine.PostgreSQL,
                                                         typeof (System.UInt64).FullName,
                                                         typeof (Persistence.Default.UInt64AsDecimal)));

            // System.Single defaults to SingleAsSingle. Later entries give SingleAsReal to the
            // Microsoft set, a SingleAsFloat from each engine's own namespace to Sybase, Blackfish
            // and DB2, and the Oracle SingleAsSingle to the Oracle values.
            AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.InterbaseSqlDialect1 | DataBaseEngine.InterbaseSqlDialect3 | DataBaseEngine.GenericANSISQL92
                                                         | DataBaseEngine.SqlServerBdp | DataBaseEngine.SqlServerSqlClient | DataBaseEngine.SqlServer7Bdp | DataBaseEngine.SqlServer7SqlClient
                                                         | DataBaseEngine.DBISAM | DataBaseEngine.OracleBdp | DataBaseEngine.Advantage | DataBaseEngine.Informix | DataBaseEngine.DB2
                                                         | DataBaseEngine.SqlServerMBCSBdp | DataBaseEngine.SqlServerMBCSSqlClient | DataBaseEngine.SqlServer7MBCSBdp | DataBaseEngine.SqlServer7MBCSSqlClient | DataBaseEngine.OracleBdpMBCS | DataBaseEngine.InterbaseSqlDialect3MBCS | DataBaseEngine.DB2MBCS
                                                         | DataBaseEngine.SybaseCommon | DataBaseEngine.SybaseBdp
                                                         | DataBaseEngine.AccessBdp | DataBaseEngine.AccessSqlClient
                                                         | DataBaseEngine.Blackfish | DataBaseEngine.BlackfishBdp | DataBaseEngine.MySql4Bdp | DataBaseEngine.MySql4Mys | DataBaseEngine.MySql5Bdp | DataBaseEngine.MySql5Mys
                                                         | DataBaseEngine.OracleClient
                                                         | DataBaseEngine.OracleDbx | DataBaseEngine.AccessDbx | DataBaseEngine.InterbaseSqlDialect3Dbx | DataBaseEngine.MySql4Dbx
                                                         | DataBaseEngine.SqlServerDbx | DataBaseEngine.SybaseDbx | DataBaseEngine.SqlServerMBCSDbx | DataBaseEngine.SqlServer7Dbx | DataBaseEngine.SqlServer7MBCSDbx | DataBaseEngine.BlackfishDbx | DataBaseEngine.MySql5Dbx | DataBaseEngine.DB2Dbx
                                                         | DataBaseEngine.InterbaseSqlDialect3DbxMBCS
                                                         | DataBaseEngine.SqlCe
                                                         | DataBaseEngine.SQLite
                                                         | DataBaseEngine.VistaDB
                                                         | DataBaseEngine.PostgreSQL,
                                                         typeof (System.Single).FullName,
                                                         typeof (Persistence.Default.SingleAsSingle)));

            // System.Double defaults to DoubleAsDouble. Oracle follows with DoubleAsNumber, and
            // SqlCe follows with DoubleAsNumeric, the same class that the generic DoubleAsNumeric
            // name entry uses.
            AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.InterbaseSqlDialect1 | DataBaseEngine.InterbaseSqlDialect3 | DataBaseEngine.GenericANSISQL92
                                                         | DataBaseEngine.SqlServerBdp | DataBaseEngine.SqlServerSqlClient | DataBaseEngine.SqlServer7Bdp | DataBaseEngine.SqlServer7SqlClient
                                                         | DataBaseEngine.DBISAM | DataBaseEngine.OracleBdp | DataBaseEngine.Advantage | DataBaseEngine.Informix | DataBaseEngine.DB2
                                                         | DataBaseEngine.SqlServerMBCSBdp | DataBaseEngine.SqlServerMBCSSqlClient | DataBaseEngine.SqlServer7MBCSBdp | DataBaseEngine.SqlServer7MBCSSqlClient | DataBaseEngine.OracleBdpMBCS | DataBaseEngine.InterbaseSqlDialect3MBCS | DataBaseEngine.DB2MBCS
                                                         | DataBaseEngine.SybaseCommon | DataBaseEngine.SybaseBdp
                                                         | DataBaseEngine.AccessBdp | DataBaseEngine.AccessSqlClient
                                                         | DataBaseEngine.Blackfish | DataBaseEngine.BlackfishBdp | DataBaseEngine.MySql4Bdp | DataBaseEngine.MySql4Mys | DataBaseEngine.MySql5Bdp | DataBaseEngine.MySql5Mys
                                                         | DataBaseEngine.OracleClient
                                                         | DataBaseEngine.OracleDbx | DataBaseEngine.AccessDbx | DataBaseEngine.InterbaseSqlDialect3Dbx | DataBaseEngine.MySql4Dbx
                                                         | DataBaseEngine.SqlServerDbx | DataBaseEngine.SybaseDbx | DataBaseEngine.SqlServerMBCSDbx | DataBaseEngine.SqlServer7Dbx | DataBaseEngine.SqlServer7MBCSDbx | DataBaseEngine.BlackfishDbx | DataBaseEngine.MySql5Dbx | DataBaseEngine.DB2Dbx
                                                         | DataBaseEngine.InterbaseSqlDialect3DbxMBCS
                                                         | DataBaseEngine.SqlCe
                                                         | DataBaseEngine.SQLite
                                                         | DataBaseEngine.VistaDB
                                                         | DataBaseEngine.PostgreSQL,
                                                         typeof (System.Double).FullName,
                                                         typeof (Persistence.Default.DoubleAsDouble)));

            // System.Decimal defaults to DecimalAsDecimal here. Engine-specific Decimal entries
            // follow for the Microsoft set, SQL Server 7, Interbase dialect 3, Oracle and DB2.
            // Trace for SqlServer7SqlClient: it matches this entry, then the SQL Server group's
            // DecimalAsDecimal, then DecimalAsDecimal28, so three SetPMapper calls are made for
            // one key and DecimalAsDecimal28 comes last.
            AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.InterbaseSqlDialect1 | DataBaseEngine.InterbaseSqlDialect3 | DataBaseEngine.GenericANSISQL92
                                                         | DataBaseEngine.SqlServerBdp | DataBaseEngine.SqlServerSqlClient | DataBaseEngine.SqlServer7Bdp | DataBaseEngine.SqlServer7SqlClient
                                                         | DataBaseEngine.DBISAM | DataBaseEngine.OracleBdp | DataBaseEngine.Advantage | DataBaseEngine.Informix | DataBaseEngine.DB2
                                                         | DataBaseEngine.SqlServerMBCSBdp | DataBaseEngine.SqlServerMBCSSqlClient | DataBaseEngine.SqlServer7MBCSBdp | DataBaseEngine.SqlServer7MBCSSqlClient | DataBaseEngine.OracleBdpMBCS | DataBaseEngine.InterbaseSqlDialect3MBCS | DataBaseEngine.DB2MBCS
                                                         | DataBaseEngine.SybaseCommon | DataBaseEngine.SybaseBdp
                                                         | DataBaseEngine.AccessBdp | DataBaseEngine.AccessSqlClient
                                                         | DataBaseEngine.Blackfish | DataBaseEngine.BlackfishBdp | DataBaseEngine.MySql4Bdp | DataBaseEngine.MySql4Mys | DataBaseEngine.MySql5Bdp | DataBaseEngine.MySql5Mys
                                                         | DataBaseEngine.OracleClient
                                                         | DataBaseEngine.OracleDbx | DataBaseEngine.AccessDbx | DataBaseEngine.InterbaseSqlDialect3Dbx | DataBaseEngine.MySql4Dbx
                                                         | DataBaseEngine.SqlServerDbx | DataBaseEngine.SybaseDbx | DataBaseEngine.SqlServerMBCSDbx | DataBaseEngine.SqlServer7Dbx | DataBaseEngine.SqlServer7MBCSDbx | DataBaseEngine.BlackfishDbx | DataBaseEngine.MySql5Dbx | DataBaseEngine.DB2Dbx
                                                         | DataBaseEngine.InterbaseSqlDialect3DbxMBCS
                                                         | DataBaseEngine.SqlCe
                                                         | DataBaseEngine.SQLite
                                                         | DataBaseEngine.VistaDB
                                                         | DataBaseEngine.PostgreSQL,
                                                         typeof (System.Decimal).FullName,
                                                         typeof (Persistence.Default.DecimalAsDecimal)));


            // The name key BooleanAsYN maps to BooleanAsYNChar. A model reaches it only by that
            // name, because the System.Boolean type key points at other classes.
            AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.InterbaseSqlDialect1 | DataBaseEngine.InterbaseSqlDialect3 | DataBaseEngine.GenericANSISQL92
                                                         | DataBaseEngine.SqlServerBdp | DataBaseEngine.SqlServerSqlClient | DataBaseEngine.SqlServer7Bdp | DataBaseEngine.SqlServer7SqlClient
                                                         | DataBaseEngine.DBISAM | DataBaseEngine.OracleBdp | DataBaseEngine.Advantage | DataBaseEngine.Informix | DataBaseEngine.DB2
                                                         | DataBaseEngine.SqlServerMBCSBdp | DataBaseEngine.SqlServerMBCSSqlClient | DataBaseEngine.SqlServer7MBCSBdp | DataBaseEngine.SqlServer7MBCSSqlClient | DataBaseEngine.OracleBdpMBCS | DataBaseEngine.InterbaseSqlDialect3MBCS | DataBaseEngine.DB2MBCS
                                                         | DataBaseEngine.SybaseCommon | DataBaseEngine.SybaseBdp
                                                         | DataBaseEngine.AccessBdp | DataBaseEngine.AccessSqlClient
                                                         | DataBaseEngine.Blackfish | DataBaseEngine.BlackfishBdp | DataBaseEngine.MySql4Bdp | DataBaseEngine.MySql4Mys | DataBaseEngine.MySql5Bdp | DataBaseEngine.MySql5Mys
                                                         | DataBaseEngine.OracleClient
                                                         | DataBaseEngine.OracleDbx | DataBaseEngine.AccessDbx | DataBaseEngine.InterbaseSqlDialect3Dbx | DataBaseEngine.MySql4Dbx
                                                         | DataBaseEngine.SqlServerDbx | DataBaseEngine.SybaseDbx | DataBaseEngine.SqlServerMBCSDbx | DataBaseEngine.SqlServer7Dbx | DataBaseEngine.SqlServer7MBCSDbx | DataBaseEngine.BlackfishDbx | DataBaseEngine.MySql5Dbx | DataBaseEngine.DB2Dbx
                                                         | DataBaseEngine.InterbaseSqlDialect3DbxMBCS
                                                         | DataBaseEngine.SqlCe
                                                         | DataBaseEngine.SQLite
                                                         | DataBaseEngine.VistaDB
                                                         | DataBaseEngine.PostgreSQL,
                                                         "BooleanAsYN",
                                                         typeof (Persistence.Default.BooleanAsYNChar)));

            // The name key BooleanAsInteger maps to the Default-namespace class that the
            // System.Boolean type key also uses. The Oracle region registers the same name again
            // with the Oracle-namespace class, and for Oracle values that entry is applied after
            // this one.
            AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.InterbaseSqlDialect1 | DataBaseEngine.InterbaseSqlDialect3 | DataBaseEngine.GenericANSISQL92
                                                         | DataBaseEngine.SqlServerBdp | DataBaseEngine.SqlServerSqlClient | DataBaseEngine.SqlServer7Bdp | DataBaseEngine.SqlServer7SqlClient
                                                         | DataBaseEngine.DBISAM | DataBaseEngine.OracleBdp | DataBaseEngine.Advantage | DataBaseEngine.Informix | DataBaseEngine.DB2
                                                         | DataBaseEngine.SqlServerMBCSBdp | DataBaseEngine.SqlServerMBCSSqlClient | DataBaseEngine.SqlServer7MBCSBdp | DataBaseEngine.SqlServer7MBCSSqlClient | DataBaseEngine.OracleBdpMBCS | DataBaseEngine.InterbaseSqlDialect3MBCS | DataBaseEngine.DB2MBCS
                                                         | DataBaseEngine.SybaseCommon | DataBaseEngine.SybaseBdp
                                                         | DataBaseEngine.AccessBdp | DataBaseEngine.AccessSqlClient
                                                         | DataBaseEngine.Blackfish | DataBaseEngine.BlackfishBdp | DataBaseEngine.MySql4Bdp | DataBaseEngine.MySql4Mys | DataBaseEngine.MySql5Bdp | DataBaseEngine.MySql5Mys
                                                         | DataBaseEngine.OracleClient
                                                         | DataBaseEngine.OracleDbx | DataBaseEngine.AccessDbx | DataBaseEngine.InterbaseSqlDialect3Dbx | DataBaseEngine.MySql4Dbx
                                                         | DataBaseEngine.SqlServerDbx | DataBaseEngine.SybaseDbx | DataBaseEngine.SqlServerMBCSDbx | DataBaseEngine.SqlServer7Dbx | DataBaseEngine.SqlServer7MBCSDbx | DataBaseEngine.BlackfishDbx | DataBaseEngine.MySql5Dbx | DataBaseEngine.DB2Dbx
                                                         | DataBaseEngine.InterbaseSqlDialect3DbxMBCS
                                                         | DataBaseEngine.SqlCe
                                                         | DataBaseEngine.SQLite
                                                         | DataBaseEngine.VistaDB
                                                         | DataBaseEngine.PostgreSQL,
                                                         "BooleanAsInteger",
                                                         typeof (Persistence.Default.BooleanAsInteger)));

            // A name key for DateTimeAsSmallDateTime, offered to every engine in the set and not
            // registered again by any later region.
            AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.InterbaseSqlDialect1 | DataBaseEngine.InterbaseSqlDialect3 | DataBaseEngine.GenericANSISQL92
                                                         | DataBaseEngine.SqlServerBdp | DataBaseEngine.SqlServerSqlClient | DataBaseEngine.SqlServer7Bdp | DataBaseEngine.SqlServer7SqlClient
                                                         | DataBaseEngine.DBISAM | DataBaseEngine.OracleBdp | DataBaseEngine.Advantage | DataBaseEngine.Informix | DataBaseEngine.DB2
                                                         | DataBaseEngine.SqlServerMBCSBdp | DataBaseEngine.SqlServerMBCSSqlClient | DataBaseEngine.SqlServer7MBCSBdp | DataBaseEngine.SqlServer7MBCSSqlClient | DataBaseEngine.OracleBdpMBCS | DataBaseEngine.InterbaseSqlDialect3MBCS | DataBaseEngine.DB2MBCS
                                                         | DataBaseEngine.SybaseCommon | DataBaseEngine.SybaseBdp
                                                         | DataBaseEngine.AccessBdp | DataBaseEngine.AccessSqlClient
                                                         | DataBaseEngine.Blackfish | DataBaseEngine.BlackfishBdp | DataBaseEngine.MySql4Bdp | DataBaseEngine.MySql4Mys | DataBaseEngine.MySql5Bdp | DataBaseEngine.MySql5Mys
                                                         | DataBaseEngine.OracleClient
                                                         | DataBaseEngine.OracleDbx | DataBaseEngine.AccessDbx | DataBaseEngine.InterbaseSqlDialect3Dbx | DataBaseEngine.MySql4Dbx
                                                         | DataBaseEngine.SqlServerDbx | DataBaseEngine.SybaseDbx | DataBaseEngine.SqlServerMBCSDbx | DataBaseEngine.SqlServer7Dbx | DataBaseEngine.SqlServer7MBCSDbx | DataBaseEngine.BlackfishDbx | DataBaseEngine.MySql5Dbx | DataBaseEngine.DB2Dbx
                                                         | DataBaseEngine.InterbaseSqlDialect3DbxMBCS
                                                         | DataBaseEngine.SqlCe
                                                         | DataBaseEngine.SQLite
                                                         | DataBaseEngine.VistaDB
                                                         | DataBaseEngine.PostgreSQL,
                                                         "DateTimeAsSmallDateTime",
                                                         typeof (Persistence.Default.DateTimeAsSmallDateTime)));

            // A name key for DoubleAsNumeric. SqlCe also gets this class later under the
            // System.Double type key.
            AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.InterbaseSqlDialect1 | DataBaseEngine.InterbaseSqlDialect3 | DataBaseEngine.GenericANSISQL92
                                                         | DataBaseEngine.SqlServerBdp | DataBaseEngine.SqlServerSqlClient | DataBaseEngine.SqlServer7Bdp | DataBaseEngine.SqlServer7SqlClient
                                                         | DataBaseEngine.DBISAM | DataBaseEngine.OracleBdp | DataBaseEngine.Advantage | DataBaseEngine.Informix | DataBaseEngine.DB2
                                                         | DataBaseEngine.SqlServerMBCSBdp | DataBaseEngine.SqlServerMBCSSqlClient | DataBaseEngine.SqlServer7MBCSBdp | DataBaseEngine.SqlServer7MBCSSqlClient | DataBaseEngine.OracleBdpMBCS | DataBaseEngine.InterbaseSqlDialect3MBCS | DataBaseEngine.DB2MBCS
                                                         | DataBaseEngine.SybaseCommon | DataBaseEngine.SybaseBdp
                                                         | DataBaseEngine.AccessBdp | DataBaseEngine.AccessSqlClient
                                                         | DataBaseEngine.Blackfish | DataBaseEngine.BlackfishBdp | DataBaseEngine.MySql4Bdp | DataBaseEngine.MySql4Mys | DataBaseEngine.MySql5Bdp | DataBaseEngine.MySql5Mys
                                                         | DataBaseEngine.OracleClient
                                                         | DataBaseEngine.OracleDbx | DataBaseEngine.AccessDbx | DataBaseEngine.InterbaseSqlDialect3Dbx | DataBaseEngine.MySql4Dbx
                                                         | DataBaseEngine.SqlServerDbx | DataBaseEngine.SybaseDbx | DataBaseEngine.SqlServerMBCSDbx | DataBaseEngine.SqlServer7Dbx | DataBaseEngine.SqlServer7MBCSDbx | DataBaseEngine.BlackfishDbx | DataBaseEngine.MySql5Dbx | DataBaseEngine.DB2Dbx
                                                         | DataBaseEngine.InterbaseSqlDialect3DbxMBCS
                                                         | DataBaseEngine.SqlCe
                                                         | DataBaseEngine.SQLite
                                                         | DataBaseEngine.VistaDB
                                                         | DataBaseEngine.PostgreSQL,
                                                         "DoubleAsNumeric",
                                                         typeof (Persistence.Default.DoubleAsNumeric)));

            // The name key GuidAsVarChar32. SqlCe registers the same name later with
            // GuidAsNVarChar32, so under SqlCe a model asking for GuidAsVarChar32 gets the
            // NVarChar class, which is applied after this entry.
            AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.InterbaseSqlDialect1 | DataBaseEngine.InterbaseSqlDialect3 | DataBaseEngine.GenericANSISQL92
                                                         | DataBaseEngine.SqlServerBdp | DataBaseEngine.SqlServerSqlClient | DataBaseEngine.SqlServer7Bdp | DataBaseEngine.SqlServer7SqlClient
                                                         | DataBaseEngine.DBISAM | DataBaseEngine.OracleBdp | DataBaseEngine.Advantage | DataBaseEngine.Informix | DataBaseEngine.DB2
                                                         | DataBaseEngine.SqlServerMBCSBdp | DataBaseEngine.SqlServerMBCSSqlClient | DataBaseEngine.SqlServer7MBCSBdp | DataBaseEngine.SqlServer7MBCSSqlClient | DataBaseEngine.OracleBdpMBCS | DataBaseEngine.InterbaseSqlDialect3MBCS | DataBaseEngine.DB2MBCS
                                                         | DataBaseEngine.SybaseCommon | DataBaseEngine.SybaseBdp
                                                         | DataBaseEngine.AccessBdp | DataBaseEngine.AccessSqlClient
                                                         | DataBaseEngine.Blackfish | DataBaseEngine.BlackfishBdp | DataBaseEngine.MySql4Bdp | DataBaseEngine.MySql4Mys | DataBaseEngine.MySql5Bdp | DataBaseEngine.MySql5Mys
                                                         | DataBaseEngine.OracleClient
                                                         | DataBaseEngine.OracleDbx | DataBaseEngine.AccessDbx | DataBaseEngine.InterbaseSqlDialect3Dbx | DataBaseEngine.MySql4Dbx
                                                         | DataBaseEngine.SqlServerDbx | DataBaseEngine.SybaseDbx | DataBaseEngine.SqlServerMBCSDbx | DataBaseEngine.SqlServer7Dbx | DataBaseEngine.SqlServer7MBCSDbx | DataBaseEngine.BlackfishDbx | DataBaseEngine.MySql5Dbx | DataBaseEngine.DB2Dbx
                                                         | DataBaseEngine.InterbaseSqlDialect3DbxMBCS
                                                         | DataBaseEngine.SqlCe
                                                         | DataBaseEngine.SQLite
                                                         | DataBaseEngine.VistaDB
                                                         | DataBaseEngine.PostgreSQL,
                                                         "GuidAsVarChar32",
                                                         typeof (Persistence.Default.GuidAsVarChar32)));

            // The name key Enum maps to GenericEnumAsVarChar. The later SqlCe Enum entry uses
            // GenericEnumAsNVarChar, the class that the dynamic enum string type gets in the first
            // generic entry.
            AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.InterbaseSqlDialect1 | DataBaseEngine.InterbaseSqlDialect3 | DataBaseEngine.GenericANSISQL92
                                                         | DataBaseEngine.SqlServerBdp | DataBaseEngine.SqlServerSqlClient | DataBaseEngine.SqlServer7Bdp | DataBaseEngine.SqlServer7SqlClient
                                                         | DataBaseEngine.DBISAM | DataBaseEngine.OracleBdp | DataBaseEngine.Advantage | DataBaseEngine.Informix | DataBaseEngine.DB2
                                                         | DataBaseEngine.SqlServerMBCSBdp | DataBaseEngine.SqlServerMBCSSqlClient | DataBaseEngine.SqlServer7MBCSBdp | DataBaseEngine.SqlServer7MBCSSqlClient | DataBaseEngine.OracleBdpMBCS | DataBaseEngine.InterbaseSqlDialect3MBCS | DataBaseEngine.DB2MBCS
                                                         | DataBaseEngine.SybaseCommon | DataBaseEngine.SybaseBdp
                                                         | DataBaseEngine.AccessBdp | DataBaseEngine.AccessSqlClient
                                                         | DataBaseEngine.Blackfish | DataBaseEngine.BlackfishBdp | DataBaseEngine.MySql4Bdp | DataBaseEngine.MySql4Mys | DataBaseEngine.MySql5Bdp | DataBaseEngine.MySql5Mys
                                                         | DataBaseEngine.OracleClient
                                                         | DataBaseEngine.OracleDbx | DataBaseEngine.AccessDbx | DataBaseEngine.InterbaseSqlDialect3Dbx | DataBaseEngine.MySql4Dbx
                                                         | DataBaseEngine.SqlServerDbx | DataBaseEngine.SybaseDbx | DataBaseEngine.SqlServerMBCSDbx | DataBaseEngine.SqlServer7Dbx | DataBaseEngine.SqlServer7MBCSDbx | DataBaseEngine.BlackfishDbx | DataBaseEngine.MySql5Dbx | DataBaseEngine.DB2Dbx
                                                         | DataBaseEngine.InterbaseSqlDialect3DbxMBCS
                                                         | DataBaseEngine.SqlCe
                                                         | DataBaseEngine.SQLite
                                                         | DataBaseEngine.VistaDB
                                                         | DataBaseEngine.PostgreSQL,
                                                         "Enum",
                                                         typeof (Persistence.Default.GenericEnumAsVarChar)));

            // A name key for GenericEnumAsInteger; no later region overrides it, so every engine
            // in the set resolves it the same way.
            AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.InterbaseSqlDialect1 | DataBaseEngine.InterbaseSqlDialect3 | DataBaseEngine.GenericANSISQL92
                                                         | DataBaseEngine.SqlServerBdp | DataBaseEngine.SqlServerSqlClient | DataBaseEngine.SqlServer7Bdp | DataBaseEngine.SqlServer7SqlClient
                                                         | DataBaseEngine.DBISAM | DataBaseEngine.OracleBdp | DataBaseEngine.Advantage | DataBaseEngine.Informix | DataBaseEngine.DB2
                                                         | DataBaseEngine.SqlServerMBCSBdp | DataBaseEngine.SqlServerMBCSSqlClient | DataBaseEngine.SqlServer7MBCSBdp | DataBaseEngine.SqlServer7MBCSSqlClient | DataBaseEngine.OracleBdpMBCS | DataBaseEngine.InterbaseSqlDialect3MBCS | DataBaseEngine.DB2MBCS
                                                         | DataBaseEngine.SybaseCommon | DataBaseEngine.SybaseBdp
                                                         | DataBaseEngine.AccessBdp | DataBaseEngine.AccessSqlClient
                                                         | DataBaseEngine.Blackfish | DataBaseEngine.BlackfishBdp | DataBaseEngine.MySql4Bdp | DataBaseEngine.MySql4Mys | DataBaseEngine.MySql5Bdp | DataBaseEngine.MySql5Mys
                                                         | DataBaseEngine.OracleClient
                                                         | DataBaseEngine.OracleDbx | DataBaseEngine.AccessDbx | DataBaseEngine.InterbaseSqlDialect3Dbx | DataBaseEngine.MySql4Dbx
                                                         | DataBaseEngine.SqlServerDbx | DataBaseEngine.SybaseDbx | DataBaseEngine.SqlServerMBCSDbx | DataBaseEngine.SqlServer7Dbx | DataBaseEngine.SqlServer7MBCSDbx | DataBaseEngine.BlackfishDbx | DataBaseEngine.MySql5Dbx | DataBaseEngine.DB2Dbx
                                                         | DataBaseEngine.InterbaseSqlDialect3DbxMBCS
                                                         | DataBaseEngine.SqlCe
                                                         | DataBaseEngine.SQLite
                                                         | DataBaseEngine.VistaDB
                                                         | DataBaseEngine.PostgreSQL,
                                                         "GenericEnumAsInteger",
                                                         typeof (Persistence.Default.GenericEnumAsInteger)));

            // The name key GenericAttributeMapper, the last generic entry. Every engine in the set
            // receives it, and no region registers the name again.
            AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.InterbaseSqlDialect1 | DataBaseEngine.InterbaseSqlDialect3 | DataBaseEngine.GenericANSISQL92
                                                         | DataBaseEngine.SqlServerBdp | DataBaseEngine.SqlServerSqlClient | DataBaseEngine.SqlServer7Bdp | DataBaseEngine.SqlServer7SqlClient
                                                         | DataBaseEngine.DBISAM | DataBaseEngine.OracleBdp | DataBaseEngine.Advantage | DataBaseEngine.Informix | DataBaseEngine.DB2
                                                         | DataBaseEngine.SqlServerMBCSBdp | DataBaseEngine.SqlServerMBCSSqlClient | DataBaseEngine.SqlServer7MBCSBdp | DataBaseEngine.SqlServer7MBCSSqlClient | DataBaseEngine.OracleBdpMBCS | DataBaseEngine.InterbaseSqlDialect3MBCS | DataBaseEngine.DB2MBCS
                                                         | DataBaseEngine.SybaseCommon | DataBaseEngine.SybaseBdp
                                                         | DataBaseEngine.AccessBdp | DataBaseEngine.AccessSqlClient
                                                         | DataBaseEngine.Blackfish | DataBaseEngine.BlackfishBdp | DataBaseEngine.MySql4Bdp | DataBaseEngine.MySql4Mys | DataBaseEngine.MySql5Bdp | DataBaseEngine.MySql5Mys
                                                         | DataBaseEngine.OracleClient
                                                         | DataBaseEngine.OracleDbx | DataBaseEngine.AccessDbx | DataBaseEngine.InterbaseSqlDialect3Dbx | DataBaseEngine.MySql4Dbx
                                                         | DataBaseEngine.SqlServerDbx | DataBaseEngine.SybaseDbx | DataBaseEngine.SqlServerMBCSDbx | DataBaseEngine.SqlServer7Dbx | DataBaseEngine.SqlServer7MBCSDbx | DataBaseEngine.BlackfishDbx | DataBaseEngine.MySql5Dbx | DataBaseEngine.DB2Dbx
                                                         | DataBaseEngine.InterbaseSqlDialect3DbxMBCS
                                                         | DataBaseEngine.SqlCe
                                                         | DataBaseEngine.SQLite
                                                         | DataBaseEngine.VistaDB
                                                         | DataBaseEngine.PostgreSQL,
                                                         "GenericAttributeMapper",
                                                         typeof (Persistence.Default.GenericAttributeMapper)));

            #endregion

            #region SQLServer

            // This shared engine set is the same as the microsoftEngines constant: the twelve SQL
            // Server values, three Access values, SqlCe and VistaDB. For all of them,
            // System.DateTime moves from the generic DateTimeAsTimeStamp to the SqlServer
            // DateTimeAsDateTime. The Access values get one more DateTime entry further down,
            // which comes after this one.
            AttributeMapperList.Add(new MapperDefinition(    DataBaseEngine.SqlServerBdp | DataBaseEngine.SqlServerSqlClient | DataBaseEngine.SqlServer7Bdp | DataBaseEngine.SqlServer7SqlClient
                                                           | DataBaseEngine.SqlServerMBCSBdp | DataBaseEngine.SqlServerMBCSSqlClient | DataBaseEngine.SqlServer7MBCSBdp | DataBaseEngine.SqlServer7MBCSSqlClient
                                                           | DataBaseEngine.AccessBdp | DataBaseEngine.AccessSqlClient 
                                                           | DataBaseEngine.AccessDbx
                                                           | DataBaseEngine.SqlServerDbx | DataBaseEngine.SqlServerMBCSDbx | DataBaseEngine.SqlServer7Dbx | DataBaseEngine.SqlServer7MBCSDbx
                                                           | DataBaseEngine.SqlCe
                                                           | DataBaseEngine.VistaDB, 
                                                         typeof (System.DateTime).FullName, 
                                                         typeof (Persistence.SqlServer.DateTimeAsDateTime)));

            // System.TimeSpan has no generic entry, so this is the only TimeSpan mapping the
            // Microsoft set receives. Engines outside the Microsoft set, Interbase dialect 3,
            // Sybase, Oracle, Blackfish and MySQL get no System.Timespan mapper from this list;
            // these include InterbaseSqlDialect1, DBISAM, DB2 and PostgreSQL.
            AttributeMapperList.Add(new MapperDefinition(    DataBaseEngine.SqlServerBdp | DataBaseEngine.SqlServerSqlClient | DataBaseEngine.SqlServer7Bdp | DataBaseEngine.SqlServer7SqlClient
                                                           | DataBaseEngine.SqlServerMBCSBdp | DataBaseEngine.SqlServerMBCSSqlClient | DataBaseEngine.SqlServer7MBCSBdp | DataBaseEngine.SqlServer7MBCSSqlClient
                                                           | DataBaseEngine.AccessBdp | DataBaseEngine.AccessSqlClient 
                                                           | DataBaseEngine.AccessDbx
                                                           | DataBaseEngine.SqlServerDbx | DataBaseEngine.SqlServerMBCSDbx | DataBaseEngine.SqlServer7Dbx | DataBaseEngine.SqlServer7MBCSDbx
                                                           | DataBaseEngine.SqlCe
                                                           | DataBaseEngine.VistaDB,
                                                         typeof (System.TimeSpan).FullName, 
                                                         typeof (Persistence.SqlServer.TimeSpanAsDateTime)));

            // System.Decimal moves to the SqlServer DecimalAsDecimal for the whole Microsoft set.
            // The SQL Server 7 values get one more Decimal entry near the end of this region,
            // which is applied after this one.
            AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.SqlServerBdp | DataBaseEngine.SqlServerSqlClient | DataBaseEngine.SqlServer7Bdp | DataBaseEngine.SqlServer7SqlClient
                                                         | DataBaseEngine.SqlServerMBCSBdp | DataBaseEngine.SqlServerMBCSSqlClient | DataBaseEngine.SqlServer7MBCSBdp | DataBaseEngine.SqlServer7MBCSSqlClient
                                                         | DataBaseEngine.AccessBdp | DataBaseEngine.AccessSqlClient 
                                                         | DataBaseEngine.AccessDbx
                                                         | DataBaseEngine.SqlServerDbx | DataBaseEngine.SqlServerMBCSDbx | DataBaseEngine.SqlServer7Dbx | DataBaseEngine.SqlServer7MBCSDbx
                                                         | DataBaseEngine.SqlCe
                                                         | DataBaseEngine.VistaDB, 
                                                         typeof (System.Decimal).FullName, 
                                                         typeof (Persistence.SqlServer.DecimalAsDecimal)));

            // The name key DecimalAsMoney exists only for the Microsoft set; for any other engine,
            // no definition under this name reaches SetPMapper.
            AttributeMapperList.Add(new MapperDefinition(     DataBaseEngine.SqlServerBdp | DataBaseEngine.SqlServerSqlClient | DataBaseEngine.SqlServer7Bdp | DataBaseEngine.SqlServer7SqlClient
                                                            | DataBaseEngine.SqlServerMBCSBdp | DataBaseEngine.SqlServerMBCSSqlClient | DataBaseEngine.SqlServer7MBCSBdp | DataBaseEngine.SqlServer7MBCSSqlClient
                                                            | DataBaseEngine.AccessBdp | DataBaseEngine.AccessSqlClient 
                                                            | DataBaseEngine.AccessDbx
                                                            | DataBaseEngine.SqlServerDbx | DataBaseEngine.SqlServerMBCSDbx | DataBaseEngine.SqlServer7Dbx | DataBaseEngine.SqlServer7MBCSDbx
                                                            | DataBaseEngine.SqlCe
                                                            | DataBaseEngine.VistaDB, 
                                                         "DecimalAsMoney", 
                                                         typeof (Persistence.SqlServer.DecimalAsMoney)));

            // The name key DecimalAsSmallMoney, also limited to the Microsoft set.
            AttributeMapperList.Add(new MapperDefinition(     DataBaseEngine.SqlServerBdp | DataBaseEngine.SqlServerSqlClient | DataBaseEngine.SqlServer7Bdp | DataBaseEngine.SqlServer7SqlClient
                                                            | DataBaseEngine.SqlServerMBCSBdp | DataBaseEngine.SqlServerMBCSSqlClient | DataBaseEngine.SqlServer7MBCSBdp | DataBaseEngine.SqlServer7MBCSSqlClient
                                                            | DataBaseEngine.AccessBdp | DataBaseEngine.AccessSqlClient
                                                            | DataBaseEngine.AccessDbx
                                                            | DataBaseEngine.SqlServerDbx | DataBaseEngine.SqlServerMBCSDbx | DataBaseEngine.SqlServer7Dbx | DataBaseEngine.SqlServer7MBCSDbx
                                                            | DataBaseEngine.SqlCe
                                                            | DataBaseEngine.VistaDB,
                                                         "DecimalAsSmallMoney", 
                                                         typeof (Persistence.SqlServer.DecimalAsSmallMoney)));

            // System.Single moves from the generic SingleAsSingle to SingleAsReal for the
            // Microsoft set.
            AttributeMapperList.Add(new MapperDefinition(     DataBaseEngine.SqlServerBdp | DataBaseEngine.SqlServerSqlClient | DataBaseEngine.SqlServer7Bdp | DataBaseEngine.SqlServer7SqlClient
                                                            | DataBaseEngine.SqlServerMBCSBdp | DataBaseEngine.SqlServerMBCSSqlClient | DataBaseEngine.SqlServer7MBCSBdp | DataBaseEngine.SqlServer7MBCSSqlClient
                                                            | DataBaseEngine.AccessBdp | DataBaseEngine.AccessSqlClient
                                                            | DataBaseEngine.AccessDbx
                                                            | DataBaseEngine.SqlServerDbx | DataBaseEngine.SqlServerMBCSDbx | DataBaseEngine.SqlServer7Dbx | DataBaseEngine.SqlServer7MBCSDbx
                                                            | DataBaseEngine.SqlCe
                                                            | DataBaseEngine.VistaDB, 
                                                         typeof (System.Single).FullName, 
                                                         typeof (Persistence.SqlServer.SingleAsReal)));

            // System.Int32 moves from the generic Int32AsInteger to Int32AsInt for the Microsoft
            // set.
            AttributeMapperList.Add(new MapperDefinition(     DataBaseEngine.SqlServerBdp | DataBaseEngine.SqlServerSqlClient | DataBaseEngine.SqlServer7Bdp | DataBaseEngine.SqlServer7SqlClient
                                                            | DataBaseEngine.SqlServerMBCSBdp | DataBaseEngine.SqlServerMBCSSqlClient | DataBaseEngine.SqlServer7MBCSBdp | DataBaseEngine.SqlServer7MBCSSqlClient
                                                            | DataBaseEngine.AccessBdp | DataBaseEngine.AccessSqlClient
                                                            | DataBaseEngine.AccessDbx
                                                            | DataBaseEngine.SqlServerDbx | DataBaseEngine.SqlServerMBCSDbx | DataBaseEngine.SqlServer7Dbx | DataBaseEngine.SqlServer7MBCSDbx
                                                            | DataBaseEngine.SqlCe
                                                            | DataBaseEngine.VistaDB, 
                                                         typeof (System.Int32).FullName, 
                                                         typeof (Persistence.SqlServer.Int32AsInt)));

            // System.Int64 moves to the SqlServer Int64AsLongInteger, which is a different class
            // from the Default one with the same short name.
            AttributeMapperList.Add(new MapperDefinition(     DataBaseEngine.SqlServerBdp | DataBaseEngine.SqlServerSqlClient | DataBaseEngine.SqlServer7Bdp | DataBaseEngine.SqlServer7SqlClient
                                                            | DataBaseEngine.SqlServerMBCSBdp | DataBaseEngine.SqlServerMBCSSqlClient | DataBaseEngine.SqlServer7MBCSBdp | DataBaseEngine.SqlServer7MBCSSqlClient
                                                            | DataBaseEngine.AccessBdp | DataBaseEngine.AccessSqlClient
                                                            | DataBaseEngine.AccessDbx
                                                            | DataBaseEngine.SqlServerDbx | DataBaseEngine.SqlServerMBCSDbx | DataBaseEngine.SqlServer7Dbx | DataBaseEngine.SqlServer7MBCSDbx
                                                            | DataBaseEngine.SqlCe
                                                            | DataBaseEngine.VistaDB, 
                                                         typeof (System.Int64).FullName, 
                                                         typeof (Persistence.SqlServer.Int64AsLongInteger)));

            // The name key AutoInc maps to Int32AsAutoInc for the Microsoft set; the flags here
            // are the same set, only broken across lines differently. AutoInc attribute entries
            // exist only in the SQL Server, Interbase dialect 3, Sybase, Oracle, Blackfish and
            // MySQL regions, while the key list has an AutoInc key mapper for every engine.
            AttributeMapperList.Add(new MapperDefinition(     DataBaseEngine.SqlServerBdp | DataBaseEngine.SqlServerSqlClient | DataBaseEngine.SqlServer7Bdp | DataBaseEngine.SqlServer7SqlClient
                                                            | DataBaseEngine.SqlServerMBCSBdp | DataBaseEngine.SqlServerMBCSSqlClient | DataBaseEngine.SqlServer7MBCSBdp | DataBaseEngine.SqlServer7MBCSSqlClient
                                                            | DataBaseEngine.AccessBdp | DataBaseEngine.AccessSqlClient
                                                            | DataBaseEngine.AccessDbx | DataBaseEngine.SqlServerDbx | DataBaseEngine.SqlServerMBCSDbx
                                                            | DataBaseEngine.SqlServer7Dbx | DataBaseEngine.SqlServer7MBCSDbx
                                                            | DataBaseEngine.SqlCe
                                                            | DataBaseEngine.VistaDB, 
                                                         "AutoInc", 
                                                         typeof (Persistence.SqlServer.Int32AsAutoInc)));

            // The name key AutoInc16 maps to Int16AsAutoInc. Apart from the Microsoft set, only
            // Interbase dialect 3 and MySQL register this attribute name.
            AttributeMapperList.Add(new MapperDefinition(     DataBaseEngine.SqlServerBdp | DataBaseEngine.SqlServerSqlClient | DataBaseEngine.SqlServer7Bdp | DataBaseEngine.SqlServer7SqlClient
                                                            | DataBaseEngine.SqlServerMBCSBdp | DataBaseEngine.SqlServerMBCSSqlClient | DataBaseEngine.SqlServer7MBCSBdp | DataBaseEngine.SqlServer7MBCSSqlClient
                                                            | DataBaseEngine.AccessBdp | DataBaseEngine.AccessSqlClient
                                                            | DataBaseEngine.AccessDbx
                                                            | DataBaseEngine.SqlServerDbx | DataBaseEngine.SqlServerMBCSDbx | DataBaseEngine.SqlServer7Dbx | DataBaseEngine.SqlServer7MBCSDbx
                                                            | DataBaseEngine.SqlCe
                                                            | DataBaseEngine.VistaDB, 
                                                         "AutoInc16", 
                                                         typeof (Persistence.SqlServer.Int16AsAutoInc)));

            // The name key AutoIncDecimal maps to DecimalAsAutoInc. No other region registers it,
            // so only the Microsoft set can use it.
            AttributeMapperList.Add(new MapperDefinition(     DataBaseEngine.SqlServerBdp | DataBaseEngine.SqlServerSqlClient | DataBaseEngine.SqlServer7Bdp | DataBaseEngine.SqlServer7SqlClient
                                                            | DataBaseEngine.SqlServerMBCSBdp | DataBaseEngine.SqlServerMBCSSqlClient | DataBaseEngine.SqlServer7MBCSBdp | DataBaseEngine.SqlServer7MBCSSqlClient
                                                            | DataBaseEngine.AccessBdp | DataBaseEngine.AccessSqlClient
                                                            | DataBaseEngine.AccessDbx
                                                            | DataBaseEngine.SqlServerDbx | DataBaseEngine.SqlServerMBCSDbx | DataBaseEngine.SqlServer7Dbx | DataBaseEngine.SqlServer7MBCSDbx
                                                            | DataBaseEngine.SqlCe
                                                            | DataBaseEngine.VistaDB,
                                                         "AutoIncDecimal",
                                                         typeof (Persistence.SqlServer.DecimalAsAutoInc)));

            // System.Byte moves from the generic ByteAsSmallInt to ByteAsTinyInt for the Microsoft
            // set.
            AttributeMapperList.Add(new MapperDefinition(     DataBaseEngine.SqlServerBdp | DataBaseEngine.SqlServerSqlClient | DataBaseEngine.SqlServer7Bdp | DataBaseEngine.SqlServer7SqlClient
                                                            | DataBaseEngine.SqlServerMBCSBdp | DataBaseEngine.SqlServerMBCSSqlClient | DataBaseEngine.SqlServer7MBCSBdp | DataBaseEngine.SqlServer7MBCSSqlClient
                                                            | DataBaseEngine.AccessBdp | DataBaseEngine.AccessSqlClient
                                                            | DataBaseEngine.AccessDbx
                                                            | DataBaseEngine.SqlServerDbx | DataBaseEngine.SqlServerMBCSDbx | DataBaseEngine.SqlServer7Dbx | DataBaseEngine.SqlServer7MBCSDbx
                                                            | DataBaseEngine.SqlCe
                                                            | DataBaseEngine.VistaDB,
                                                         typeof (System.Byte).FullName, 
                                                         typeof (Persistence.SqlServer.ByteAsTinyInt)));

            // The name key Int64AsTimeStamp, available only to the Microsoft set.
            AttributeMapperList.Add(new MapperDefinition(     DataBaseEngine.SqlServerBdp | DataBaseEngine.SqlServerSqlClient | DataBaseEngine.SqlServer7Bdp | DataBaseEngine.SqlServer7SqlClient
                                                            | DataBaseEngine.SqlServerMBCSBdp | DataBaseEngine.SqlServerMBCSSqlClient | DataBaseEngine.SqlServer7MBCSBdp | DataBaseEngine.SqlServer7MBCSSqlClient
                                                            | DataBaseEngine.AccessBdp | DataBaseEngine.AccessSqlClient
                                                            | DataBaseEngine.AccessDbx
                                                            | DataBaseEngine.SqlServerDbx | DataBaseEngine.SqlServerMBCSDbx | DataBaseEngine.SqlServer7Dbx | DataBaseEngine.SqlServer7MBCSDbx
                                                            | DataBaseEngine.SqlCe
                                                            | DataBaseEngine.VistaDB, 
                                                         "Int64AsTimeStamp", 
                                                         typeof (Persistence.SqlServer.Int64AsTimeStamp)));

            // The name key StringAsNVarChar points at the Default class that the System.String
            // type key already reaches for all engines. As a name, though, it exists only for the
            // Microsoft set.
            AttributeMapperList.Add(new MapperDefinition(     DataBaseEngine.SqlServerBdp | DataBaseEngine.SqlServerSqlClient | DataBaseEngine.SqlServer7Bdp | DataBaseEngine.SqlServer7SqlClient
                                                            | DataBaseEngine.SqlServerMBCSBdp | DataBaseEngine.SqlServerMBCSSqlClient | DataBaseEngine.SqlServer7MBCSBdp | DataBaseEngine.SqlServer7MBCSSqlClient
                                                            | DataBaseEngine.AccessBdp | DataBaseEngine.AccessSqlClient
                                                            | DataBaseEngine.AccessDbx
                                                            | DataBaseEngine.SqlServerDbx | DataBaseEngine.SqlServerMBCSDbx | DataBaseEngine.SqlServer7Dbx | DataBaseEngine.SqlServer7MBCSDbx
                                                            | DataBaseEngine.SqlCe
                                                            | DataBaseEngine.VistaDB, 
                                                         "StringAsNVarChar", 
                                                         typeof (Persistence.Default.StringAsNVarChar)));

            // The name key CharAsNChar uses the Default class that the Unicode and DB2MBCS entries
            // later use for System.Char. As a name, it is available only to the Microsoft set.
            AttributeMapperList.Add(new MapperDefinition(     DataBaseEngine.SqlServerBdp | DataBaseEngine.SqlServerSqlClient | DataBaseEngine.SqlServer7Bdp | DataBaseEngine.SqlServer7SqlClient
                                                            | DataBaseEngine.SqlServerMBCSBdp | DataBaseEngine.SqlServerMBCSSqlClient | DataBaseEngine.SqlServer7MBCSBdp | DataBaseEngine.SqlServer7MBCSSqlClient
                                                            | DataBaseEngine.AccessBdp | DataBaseEngine.AccessSqlClient
                                                            | DataBaseEngine.AccessDbx
                                                            | DataBaseEngine.SqlServerDbx | DataBaseEngine.SqlServerMBCSDbx | DataBaseEngine.SqlServer7Dbx | DataBaseEngine.SqlServer7MBCSDbx
                                                            | DataBaseEngine.SqlCe
                                                            | DataBaseEngine.VistaDB, 
                                                         "CharAsNChar", 
                                                         typeof (Persistence.Default.CharAsNChar)));

            // The name key StringAsNChar, offered to the Microsoft set only.
            AttributeMapperList.Add(new MapperDefinition(     DataBaseEngine.SqlServerBdp | DataBaseEngine.SqlServerSqlClient | DataBaseEngine.SqlServer7Bdp | DataBaseEngine.SqlServer7SqlClient
                                                            | DataBaseEngine.SqlServerMBCSBdp | DataBaseEngine.SqlServerMBCSSqlClient | DataBaseEngine.SqlServer7MBCSBdp | DataBaseEngine.SqlServer7MBCSSqlClient
                                                            | DataBaseEngine.AccessBdp | DataBaseEngine.AccessSqlClient
                                                            | DataBaseEngine.AccessDbx
                                                            | DataBaseEngine.SqlServerDbx | DataBaseEngine.SqlServerMBCSDbx | DataBaseEngine.SqlServer7Dbx | DataBaseEngine.SqlServer7MBCSDbx
                                                            | DataBaseEngine.SqlCe
                                                            | DataBaseEngine.VistaDB, 
                                                         "StringAsNChar", 
                                                         typeof (Persistence.Default.StringAsNChar)));

            // The name key StringAsXml maps to the SqlServer StringAsXml class. It is the last
            // entry in this region that uses the full Microsoft set.
            AttributeMapperList.Add(new MapperDefinition(     DataBaseEngine.SqlServerBdp | DataBaseEngine.SqlServerSqlClient | DataBaseEngine.SqlServer7Bdp | DataBaseEngine.SqlServer7SqlClient
                                                            | DataBaseEngine.SqlServerMBCSBdp | DataBaseEngine.SqlServerMBCSSqlClient | DataBaseEngine.SqlServer7MBCSBdp | DataBaseEngine.SqlServer7MBCSSqlClient
                                                            | DataBaseEngine.AccessBdp | DataBaseEngine.AccessSqlClient
                                                            | DataBaseEngine.AccessDbx
                                                            | DataBaseEngine.SqlServerDbx | DataBaseEngine.SqlServerMBCSDbx | DataBaseEngine.SqlServer7Dbx | DataBaseEngine.SqlServer7MBCSDbx
                                                            | DataBaseEngine.SqlCe
                                                            | DataBaseEngine.VistaDB, 
                                                         "StringAsXml", 
                                                         typeof (Persistence.SqlServer.StringAsXml)));

            // System.Boolean moves to BooleanAsBit for the twelve SQL Server values only. Access,
            // SqlCe and VistaDB are missing from this set, so for them the generic
            // BooleanAsInteger is the last Boolean mapper applied.
            AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.SqlServerBdp | DataBaseEngine.SqlServerSqlClient | DataBaseEngine.SqlServer7Bdp | DataBaseEngine.SqlServer7SqlClient
                                                         | DataBaseEngine.SqlServerMBCSBdp | DataBaseEngine.SqlServerMBCSSqlClient | DataBaseEngine.SqlServer7MBCSBdp | DataBaseEngine.SqlServer7MBCSSqlClient
                                                         | DataBaseEngine.SqlServerDbx | DataBaseEngine.SqlServerMBCSDbx | DataBaseEngine.SqlServer7Dbx | DataBaseEngine.SqlServer7MBCSDbx,
                                                         typeof (System.Boolean).FullName, 
                                                         typeof (Persistence.SqlServer.BooleanAsBit)));

            // The Access values get a third System.DateTime entry, after the generic one and the
            // SQL Server group's. So DateTimeAsDateTimeWithoutMilliseconds is the last DateTime
            // mapper applied for AccessBdp, AccessSqlClient and AccessDbx.
            AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.AccessBdp | DataBaseEngine.AccessSqlClient
                                                         | DataBaseEngine.AccessDbx, 
                                                         typeof (System.DateTime).FullName, 
                                                         typeof (Persistence.SqlServer.DateTimeAsDateTimeWithoutMilliseconds)));

            // System.Guid maps to GuidAsUniqueIdentifier for AccessSqlClient alone; AccessBdp and
            // AccessDbx keep the generic GuidAsVarChar32.
            AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.AccessSqlClient, 
                                                         typeof (System.Guid).FullName, 
                                                         typeof (Persistence.SqlServer.GuidAsUniqueIdentifier)));
            
            // The same Guid class for the four SqlClient SQL Server values. The Bdp and Dbx SQL
            // Server values are not in this set and keep the generic GuidAsVarChar32.
            AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.SqlServerSqlClient | DataBaseEngine.SqlServer7SqlClient | DataBaseEngine.SqlServerMBCSSqlClient | DataBaseEngine.SqlServer7MBCSSqlClient, 
                                                         typeof (System.Guid).FullName, 
                                                         typeof (Persistence.SqlServer.GuidAsUniqueIdentifier)));

            // The name key AutoGuid maps to GuidAsUniqueIdentifierWithDefault for the four
            // SqlClient values, the same set that has the AutoGuid key mapper. SqlCe gets its own
            // AutoGuid attribute entry in the SqlCe region.
            AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.SqlServerSqlClient | DataBaseEngine.SqlServer7SqlClient | DataBaseEngine.SqlServerMBCSSqlClient | DataBaseEngine.SqlServer7MBCSSqlClient, 
                                                         "AutoGuid", 
                                                         typeof (Persistence.SqlServer.GuidAsUniqueIdentifierWithDefault)));

            // This engine set equals the sqlServer7 constant. For these four values,
            // System.Decimal matches a third time, after the generic entry and the SQL Server
            // group's, and the last class applied is DecimalAsDecimal28.
            AttributeMapperList.Add(new MapperDefinition(     DataBaseEngine.SqlServer7Bdp | DataBaseEngine.SqlServer7SqlClient | DataBaseEngine.SqlServer7MBCSBdp | DataBaseEngine.SqlServer7MBCSSqlClient, 
                                                         typeof (System.Decimal).FullName, 
                                                         typeof (Persistence.SqlServer.DecimalAsDecimal28)));


            #endregion

            #region Interbase

            // The four dialect 3 Interbase values get the Default-namespace TimeSpanAsTimeStamp.
            // InterbaseSqlDialect1 is named in no Interbase entry, so it keeps only the generic
            // mappers.
            AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.InterbaseSqlDialect3 | DataBaseEngine.InterbaseSqlDialect3MBCS
                                                         | DataBaseEngine.InterbaseSqlDialect3Dbx | DataBaseEngine.InterbaseSqlDialect3DbxMBCS, 
                                                         typeof (System.TimeSpan).FullName, 
                                                         typeof (Persistence.Default.TimeSpanAsTimeStamp)));

            // System.Decimal moves to the Interbase DecimalAsDecimal for the four dialect 3
            // values, after the generic Decimal entry.
            AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.InterbaseSqlDialect3 | DataBaseEngine.InterbaseSqlDialect3MBCS
                                                         | DataBaseEngine.InterbaseSqlDialect3Dbx | DataBaseEngine.InterbaseSqlDialect3DbxMBCS, 
                                                         typeof (System.Decimal).FullName, 
                                                         typeof (Persistence.Interbase.DecimalAsDecimal)));

            // System.Int64 moves to the Interbase Int64AsLongInteger for the dialect 3 values.
            AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.InterbaseSqlDialect3 | DataBaseEngine.InterbaseSqlDialect3MBCS
                                                         | DataBaseEngine.InterbaseSqlDialect3Dbx | DataBaseEngine.InterbaseSqlDialect3DbxMBCS, 
                                                         typeof (System.Int64).FullName, 
                                                         typeof (Persistence.Interbase.Int64AsLongInteger)));

            // The name key AutoInc maps to the Interbase Int32AsAutoInc.
            AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.InterbaseSqlDialect3 | DataBaseEngine.InterbaseSqlDialect3MBCS
                                                         | DataBaseEngine.InterbaseSqlDialect3Dbx | DataBaseEngine.InterbaseSqlDialect3DbxMBCS, 
                                                         "AutoInc", 
                                                         typeof (Persistence.Interbase.Int32AsAutoInc)));
            
            // The name key AutoInc16 maps to the Interbase Int16AsAutoInc.
            AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.InterbaseSqlDialect3 | DataBaseEngine.InterbaseSqlDialect3MBCS
                                                         | DataBaseEngine.InterbaseSqlDialect3Dbx | DataBaseEngine.InterbaseSqlDialect3DbxMBCS, 
                                                         "AutoInc16", 
                                                         typeof (Persistence.Interbase.Int16AsAutoInc)));
            
            // System.Boolean moves from the generic BooleanAsInteger to BooleanAsBoolean for
            // dialect 3.
            AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.InterbaseSqlDialect3 | DataBaseEngine.InterbaseSqlDialect3MBCS
                                                         | DataBaseEngine.InterbaseSqlDialect3Dbx | DataBaseEngine.InterbaseSqlDialect3DbxMBCS, 
                                                         typeof (System.Boolean).FullName, 
                                                         typeof (Persistence.Interbase.BooleanAsBoolean)));
            
            // Only InterbaseSqlDialect3MBCS is named here, so it moves System.String to
            // StringAsNCharUnicode. InterbaseSqlDialect3DbxMBCS keeps the generic
            // StringAsNVarChar.
            AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.InterbaseSqlDialect3MBCS, 
                                                         typeof (System.String).FullName, 
                                                         typeof (Persistence.Interbase.StringAsNCharUnicode)));
            
            #endregion

            #region Sybase

            // Sybase, over all three drivers, maps System.Boolean to the Sybase BooleanAsBit,
            // after the generic BooleanAsInteger.
            AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.SybaseCommon | DataBaseEngine.SybaseBdp
                                                            | DataBaseEngine.SybaseDbx, 
                                                         typeof (System.Boolean).FullName, 
                                                         typeof (Persistence.Sybase.BooleanAsBit)));

            // System.Single moves to the Sybase SingleAsFloat.
            AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.SybaseCommon | DataBaseEngine.SybaseBdp
                                                            | DataBaseEngine.SybaseDbx, 
                                                         typeof (System.Single).FullName, 
                                                         typeof (Persistence.Sybase.SingleAsFloat)));

            // System.TimeSpan, which has no generic entry, gets the Default-namespace
            // TimeSpanAsDateTime here, not the SqlServer class that the Microsoft set uses.
            AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.SybaseCommon | DataBaseEngine.SybaseBdp
                                                            | DataBaseEngine.SybaseDbx, 
                                                         typeof (System.TimeSpan).FullName, 
                                                         typeof (Persistence.Default.TimeSpanAsDateTime)));

            // System.DateTime moves from DateTimeAsTimeStamp to the Default-namespace
            // DateTimeAsDateTime.
            AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.SybaseCommon | DataBaseEngine.SybaseBdp
                                                            | DataBaseEngine.SybaseDbx, 
                                                         typeof (System.DateTime).FullName, 
                                                         typeof (Persistence.Default.DateTimeAsDateTime)));

            // The name key AutoInc maps to Int32AsNumericIdentity for the three Sybase values.
            AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.SybaseCommon | DataBaseEngine.SybaseBdp
                                                            | DataBaseEngine.SybaseDbx, 
                                                         "AutoInc", 
                                                         typeof (Persistence.Sybase.Int32AsNumericIdentity)));

            #endregion

            #region Oracle

            // fewer went to oracle due to lack of unsigned data type*****
            //  System.SByte  System.UInt16 System.UInt32  System.UInt64*
            
            AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.OracleBdp | DataBaseEngine.OracleBdpMBCS, 
                                                         typeof (System.String).FullName, 
                                                         typeof (Persistence.Oracle.StringAsVarChar2)));

            // From here on, OracleClient and OracleDbx join the two Bdp values; the System.String
            // entry just above named only the Bdp values. System.Int32 moves from Int32AsInteger
            // to Int32AsNumber.
            AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.OracleBdp | DataBaseEngine.OracleBdpMBCS | DataBaseEngine.OracleClient | DataBaseEngine.OracleDbx,
                                                         typeof (System.Int32).FullName, 
                                                         typeof (Persistence.Oracle.Int32AsNumber)));

            // System.Int16 moves from Int16AsSmallint to Int16AsNumber.
            AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.OracleBdp | DataBaseEngine.OracleBdpMBCS | DataBaseEngine.OracleClient | DataBaseEngine.OracleDbx,
                                                         typeof (System.Int16).FullName, 
                                                         typeof (Persistence.Oracle.Int16AsNumber)));

            // System.Byte moves to the Oracle-namespace ByteAsSmallInt, which has the same short
            // name as the generic class it follows.
            AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.OracleBdp | DataBaseEngine.OracleBdpMBCS | DataBaseEngine.OracleClient | DataBaseEngine.OracleDbx,
                                                         typeof (System.Byte).FullName, 
                                                         typeof (Persistence.Oracle.ByteAsSmallInt)));

            // System.Double moves from DoubleAsDouble to DoubleAsNumber.
            AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.OracleBdp | DataBaseEngine.OracleBdpMBCS | DataBaseEngine.OracleClient | DataBaseEngine.OracleDbx,
                                                         typeof (System.Double).FullName, 
                                                         typeof (Persistence.Oracle.DoubleAsNumber)));

            // System.Single moves to the Oracle SingleAsSingle.
            AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.OracleBdp | DataBaseEngine.OracleBdpMBCS | DataBaseEngine.OracleClient | DataBaseEngine.OracleDbx,
                                                         typeof (System.Single).FullName, 
                                                         typeof (Persistence.Oracle.SingleAsSingle)));

            // System.DateTime moves from DateTimeAsTimeStamp to DateTimeAsDate.
            AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.OracleBdp | DataBaseEngine.OracleBdpMBCS | DataBaseEngine.OracleClient | DataBaseEngine.OracleDbx,
                                                         typeof (System.DateTime).FullName, 
                                                         typeof (Persistence.Oracle.DateTimeAsDate)));

            // System.TimeSpan gets TimeSpanAsDate; this is the only TimeSpan entry that matches
            // Oracle values.
            AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.OracleBdp | DataBaseEngine.OracleBdpMBCS | DataBaseEngine.OracleClient | DataBaseEngine.OracleDbx,
                                                         typeof (System.TimeSpan).FullName, 
                                                         typeof (Persistence.Oracle.TimeSpanAsDate)));

            // System.Boolean moves to the Oracle BooleanAsInteger.
            AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.OracleBdp | DataBaseEngine.OracleBdpMBCS | DataBaseEngine.OracleClient | DataBaseEngine.OracleDbx,
                                                         typeof (System.Boolean).FullName, 
                                                         typeof (Persistence.Oracle.BooleanAsInteger)));

            // The BooleanAsInteger name key is registered again with the Oracle class, so for
            // Oracle values the type key and the name key both end on the same Oracle mapper.
            AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.OracleBdp | DataBaseEngine.OracleBdpMBCS | DataBaseEngine.OracleClient | DataBaseEngine.OracleDbx, 
                                                         "BooleanAsInteger", 
                                                         typeof (Persistence.Oracle.BooleanAsInteger)));

            // System.Decimal moves to the Oracle DecimalAsDecimal.
            AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.OracleBdp | DataBaseEngine.OracleBdpMBCS | DataBaseEngine.OracleClient | DataBaseEngine.OracleDbx,
                                                         typeof (System.Decimal).FullName, 
                                                         typeof (Persistence.Oracle.DecimalAsDecimal)));

            // System.Int64 moves to the Oracle Int64AsLongInteger.
            AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.OracleBdp | DataBaseEngine.OracleBdpMBCS | DataBaseEngine.OracleClient | DataBaseEngine.OracleDbx,
                                                         typeof (System.Int64).FullName, 
                                                         typeof (Persistence.Oracle.Int64AsLongInteger)));

            // The name key AutoInc maps to the Oracle Int32AsAutoInc. SByte, UInt16, UInt32 and
            // UInt64 get no Oracle entry, so Oracle values keep the generic mappers for them.
            AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.OracleBdp | DataBaseEngine.OracleBdpMBCS | DataBaseEngine.OracleClient | DataBaseEngine.OracleDbx,
                                                         "AutoInc", 
                                                         typeof (Persistence.Oracle.Int32AsAutoInc)));

            #endregion

            #region Unicode

            // People targeting a unicode database indicate it via the SQLServerMbcs database engine value.
            AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.SqlServerMBCSBdp | DataBaseEngine.SqlServerMBCSSqlClient | DataBaseEngine.OracleBdpMBCS, 
                                                         typeof (System.String).FullName, 
                                                         typeof (Persistence.Default.StringAsNVarChar)));
            
            // The engine set equals the genericMbcs constant. For these three values, the generic
            // CharAsChar is followed by CharAsNChar, matching the System.String entry just above.
            AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.SqlServerMBCSBdp | DataBaseEngine.SqlServerMBCSSqlClient | DataBaseEngine.OracleBdpMBCS, 
                                                         typeof (System.Char).FullName, 
                                                         typeof (Persistence.Default.CharAsNChar)));

            #endregion

            #region Blackfish

            // Define Data Types for Blackfish

            AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.Blackfish | DataBaseEngine.BlackfishBdp | DataBaseEngine.BlackfishDbx, 
                                                         typeof (System.Int64).FullName, 
                                                         typeof (Persistence.Blackfish.Int64AsBigInt)));

            // System.Boolean moves to the Blackfish BooleanAsBoolean. The entry just above already
            // moved System.Int64 to Int64AsBigInt for the same three values.
            AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.Blackfish | DataBaseEngine.BlackfishBdp | DataBaseEngine.BlackfishDbx, 
                                                         typeof (System.Boolean).FullName, 
                                                         typeof (Persistence.Blackfish.BooleanAsBoolean)));

            // System.Single moves to the Blackfish SingleAsFloat.
            AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.Blackfish | DataBaseEngine.BlackfishBdp | DataBaseEngine.BlackfishDbx, 
                                                         typeof (System.Single).FullName, 
                                                         typeof (Persistence.Blackfish.SingleAsFloat)));

            // System.TimeSpan gets TimeSpanAsTimeStamp, the same Default class that Interbase
            // dialect 3 uses.
            AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.Blackfish | DataBaseEngine.BlackfishBdp | DataBaseEngine.BlackfishDbx, 
                                                         typeof (System.TimeSpan).FullName, 
                                                         typeof (Persistence.Default.TimeSpanAsTimeStamp)));

            // The name key AutoInc maps to the Blackfish Int32AsAutoInc.
            AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.Blackfish | DataBaseEngine.BlackfishBdp | DataBaseEngine.BlackfishDbx, 
                                                         "AutoInc", 
                                                         typeof (Persistence.Blackfish.Int32AsAutoInc)));
            #endregion

            #region MySql

            // All six MySQL values get the Default-namespace TimeSpanAsDateTime, the same class
            // Sybase gets.
            AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.MySql4Bdp | DataBaseEngine.MySql4Mys | DataBaseEngine.MySql5Bdp | DataBaseEngine.MySql5Mys
                                                         | DataBaseEngine.MySql4Dbx | DataBaseEngine.MySql5Dbx, 
                                                         typeof (System.TimeSpan).FullName, 
                                                         typeof (Persistence.Default.TimeSpanAsDateTime)));

            // The name key AutoInc maps to the MySql Int32AsAutoInc.
            AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.MySql4Bdp | DataBaseEngine.MySql4Mys | DataBaseEngine.MySql5Bdp | DataBaseEngine.MySql5Mys
                                                         | DataBaseEngine.MySql4Dbx | DataBaseEngine.MySql5Dbx, 
                                                         "AutoInc", 
                                                         typeof (Persistence.MySql.Int32AsAutoInc)));

            // The name key AutoInc16 maps to the MySql Int16AsAutoInc.
            AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.MySql4Bdp | DataBaseEngine.MySql4Mys | DataBaseEngine.MySql5Bdp | DataBaseEngine.MySql5Mys
                                                         | DataBaseEngine.MySql4Dbx | DataBaseEngine.MySql5Dbx, 
                                                         "AutoInc16", 
                                                         typeof (Persistence.MySql.Int16AsAutoInc)));

            // System.DateTime moves from DateTimeAsTimeStamp to the MySql DateTimeAsDateTime.
            AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.MySql4Bdp | DataBaseEngine.MySql4Mys | DataBaseEngine.MySql5Bdp | DataBaseEngine.MySql5Mys
                                                         | DataBaseEngine.MySql4Dbx | DataBaseEngine.MySql5Dbx, 
                                                         typeof (System.DateTime).FullName, 
                                                         typeof (Persistence.MySql.DateTimeAsDateTime)));

            // System.UInt16, range 0 to 65535, moves from the generic UInt16AsLongInteger to
            // UInt16AsUnsignedSmallint.
            AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.MySql4Bdp | DataBaseEngine.MySql4Mys | DataBaseEngine.MySql5Bdp | DataBaseEngine.MySql5Mys
                                                         | DataBaseEngine.MySql4Dbx | DataBaseEngine.MySql5Dbx, 
                                                         typeof (System.UInt16).FullName, 
                                                         typeof (Persistence.MySql.UInt16AsUnsignedSmallint)));

            // System.Byte moves from the generic ByteAsSmallInt to ByteAsUnsingedTinyInt.
            AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.MySql4Bdp | DataBaseEngine.MySql4Mys | DataBaseEngine.MySql5Bdp | DataBaseEngine.MySql5Mys
                                                         | DataBaseEngine.MySql4Dbx | DataBaseEngine.MySql5Dbx, 
                                                         typeof (System.Byte).FullName, 
                                                         typeof (Persistence.MySql.ByteAsUnsingedTinyInt)));

            #endregion

            #region DB2

            // DB2 over its three variants maps System.Decimal to the Db2 DecimalAsDecimal, after
            // the generic one.
            AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.DB2 | DataBaseEngine.DB2MBCS | DataBaseEngine.DB2Dbx, 
                                                         typeof (System.Decimal).FullName, 
                                                         typeof (Persistence.Db2.DecimalAsDecimal)));

            // System.Int64 moves to the Db2 Int64AsBigInt.
            AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.DB2 | DataBaseEngine.DB2MBCS | DataBaseEngine.DB2Dbx, 
                                                         typeof (System.Int64).FullName, 
                                                         typeof (Persistence.Db2.Int64AsBigInt)));

            // System.Single moves to the Db2 SingleAsFloat. The next two entries name DB2MBCS
            // alone, so DB2 and DB2Dbx keep the generic String and Char mappers.
            AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.DB2 | DataBaseEngine.DB2MBCS | DataBaseEngine.DB2Dbx, 
                                                         typeof (System.Single).FullName, 
                                                         typeof (Persistence.Db2.SingleAsFloat)));

            // Mapping for unicode characters
            AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.DB2MBCS,
                                                         typeof (System.String).FullName,
                                                         typeof (Persistence.Default.StringAsNVarChar)));

            // System.Char moves to CharAsNChar for DB2MBCS, as the Unicode region does for the SQL
            // Server and Oracle MBCS values.
            AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.DB2MBCS,
                                                         typeof (System.Char).FullName,
                                                         typeof (Persistence.Default.CharAsNChar)));
            #endregion

            #region SqlCe

            // SqlCe registers the Enum name again with GenericEnumAsNVarChar, applied after the
            // generic GenericEnumAsVarChar.
            AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.SqlCe, "Enum", typeof (Persistence.Default.GenericEnumAsNVarChar)));
            // The GuidAsVarChar32 name stays the same but maps to GuidAsNVarChar32 for SqlCe, so a
            // model choosing that name under SqlCe gets the NVarChar class.
            AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.SqlCe, "GuidAsVarChar32", typeof (Persistence.Default.GuidAsNVarChar32)));
            // System.Guid also maps to GuidAsNVarChar32 for SqlCe, after the generic
            // GuidAsVarChar32. SqlCe is not in the SqlClient Guid entry, so these two are its only
            // Guid matches.
            AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.SqlCe, typeof (System.Guid).FullName, typeof (Persistence.Default.GuidAsNVarChar32)));
            // Re-using SqlServer mapper since Microsoft dbs support the uniqueidentifier data typpe well.
            AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.SqlCe, "AutoGuid", typeof (Persistence.SqlServer.GuidAsUniqueIdentifierWithDefault)));
            // System.Double moves from DoubleAsDouble to DoubleAsNumeric for SqlCe; this is the
            // last entry in the attribute list.
            AttributeMapperList.Add(new MapperDefinition(DataBaseEngine.SqlCe, typeof (System.Double).FullName, typeof (Persistence.Default.DoubleAsNumeric)));
            #endregion
        }

        /// <summary>
        /// Appends key-mapper definitions keyed only by name; no CLR type names appear in this
        /// list. The first six entries use the all-engine set, so every listed engine gets them.
        /// The last three add AutoGuid for the SqlClient SQL Server values and for SqlCe, and
        /// AutoInc16 once more for Interbase dialect 3. The first entry takes its name from
        /// DefaultEcoIdMapper.DefaultKeyMapperName.
        /// </summary>
        private static void AddKeyMappers()
        {
            // All
            KeyMapperList.Add(new MapperDefinition(DataBaseEngine.InterbaseSqlDialect1 | DataBaseEngine.InterbaseSqlDialect3 | DataBaseEngine.GenericANSISQL92
                                                   | DataBaseEngine.SqlServerBdp | DataBaseEngine.SqlServerSqlClient | DataBaseEngine.SqlServer7Bdp | DataBaseEngine.SqlServer7SqlClient
                                                   | DataBaseEngine.DBISAM | DataBaseEngine.OracleBdp | DataBaseEngine.Advantage | DataBaseEngine.Informix | DataBaseEngine.DB2
                                                   | DataBaseEngine.SqlServerMBCSBdp | DataBaseEngine.SqlServerMBCSSqlClient | DataBaseEngine.SqlServer7MBCSBdp | DataBaseEngine.SqlServer7MBCSSqlClient | DataBaseEngine.OracleBdpMBCS | DataBaseEngine.InterbaseSqlDialect3MBCS | DataBaseEngine.DB2MBCS
                                                   | DataBaseEngine.SybaseCommon | DataBaseEngine.SybaseBdp
                                                   | DataBaseEngine.AccessBdp | DataBaseEngine.AccessSqlClient
                                                   | DataBaseEngine.Blackfish | DataBaseEngine.BlackfishBdp | DataBaseEngine.MySql4Bdp | DataBaseEngine.MySql4Mys | DataBaseEngine.MySql5Bdp | DataBaseEngine.MySql5Mys
                                                   | DataBaseEngine.OracleClient
                                                   | DataBaseEngine.OracleDbx | DataBaseEngine.AccessDbx | DataBaseEngine.InterbaseSqlDialect3Dbx | DataBaseEngine.MySql4Dbx
                                                   | DataBaseEngine.SqlServerDbx | DataBaseEngine.SybaseDbx | DataBaseEngine.SqlServerMBCSDbx | DataBaseEngine.SqlServer7Dbx | DataBaseEngine.SqlServer7MBCSDbx | DataBaseEngine.BlackfishDbx | DataBaseEngine.MySql5Dbx | DataBaseEngine.DB2Dbx
                                                   | DataBaseEngine.InterbaseSqlDialect3DbxMBCS
                                                   | DataBaseEngine.SqlCe
                                                   | DataBaseEngine.SQLite
                                                   | DataBaseEngine.VistaDB
                                                   | DataBaseEngine.PostgreSQL, 
                                                   DefaultEcoIdMapper.DefaultKeyMapperName, 
                                                   typeof (DefaultEcoIdMapper)));

            // The Int64 key mapper is registered under a name read from DefaultEcoInt64KeyMapper
            // itself, as the entry above does for DefaultEcoIdMapper. The list key therefore
            // follows whatever that member holds.
            KeyMapperList.Add(new MapperDefinition(DataBaseEngine.InterbaseSqlDialect1 | DataBaseEngine.InterbaseSqlDialect3 | DataBaseEngine.GenericANSISQL92
                                                   | DataBaseEngine.SqlServerBdp | DataBaseEngine.SqlServerSqlClient | DataBaseEngine.SqlServer7Bdp | DataBaseEngine.SqlServer7SqlClient
                                                   | DataBaseEngine.DBISAM | DataBaseEngine.OracleBdp | DataBaseEngine.Advantage | DataBaseEngine.Informix | DataBaseEngine.DB2
                                                   | DataBaseEngine.SqlServerMBCSBdp | DataBaseEngine.SqlServerMBCSSqlClient | DataBaseEngine.SqlServer7MBCSBdp | DataBaseEngine.SqlServer7MBCSSqlClient | DataBaseEngine.OracleBdpMBCS | DataBaseEngine.InterbaseSqlDialect3MBCS | DataBaseEngine.DB2MBCS
                                                   | DataBaseEngine.SybaseCommon | DataBaseEngine.SybaseBdp
                                                   | DataBaseEngine.AccessBdp | DataBaseEngine.AccessSqlClient
                                                   | DataBaseEngine.Blackfish | DataBaseEngine.BlackfishBdp | DataBaseEngine.MySql4Bdp | DataBaseEngine.MySql4Mys | DataBaseEngine.MySql5Bdp | DataBaseEngine.MySql5Mys
                                                   | DataBaseEngine.OracleClient
                                                   | DataBaseEngine.OracleDbx | DataBaseEngine.AccessDbx | DataBaseEngine.InterbaseSqlDialect3Dbx | DataBaseEngine.MySql4Dbx
                                                   | DataBaseEngine.SqlServerDbx | DataBaseEngine.SybaseDbx | DataBaseEngine.SqlServerMBCSDbx | DataBaseEngine.SqlServer7Dbx | DataBaseEngine.SqlServer7MBCSDbx | DataBaseEngine.BlackfishDbx | DataBaseEngine.MySql5Dbx | DataBaseEngine.DB2Dbx
                                                   | DataBaseEngine.InterbaseSqlDialect3DbxMBCS
                                                   | DataBaseEngine.SqlCe
                                                   | DataBaseEngine.SQLite
                                                   | DataBaseEngine.VistaDB
                                                   | DataBaseEngine.PostgreSQL, 
                                                   DefaultEcoInt64KeyMapper.Int64KeyMapperName, 
                                                   typeof (DefaultEcoInt64KeyMapper)));

            // The name key Attribute maps to AttributeKeyMapper for every engine in the set.
            KeyMapperList.Add(new MapperDefinition(DataBaseEngine.InterbaseSqlDialect1 | DataBaseEngine.InterbaseSqlDialect3 | DataBaseEngine.GenericANSISQL92
                                                   | DataBaseEngine.SqlServerBdp | DataBaseEngine.SqlServerSqlClient | DataBaseEngine.SqlServer7Bdp | DataBaseEngine.SqlServer7SqlClient
                                                   | DataBaseEngine.DBISAM | DataBaseEngine.OracleBdp | DataBaseEngine.Advantage | DataBaseEngine.Informix | DataBaseEngine.DB2
                                                   | DataBaseEngine.SqlServerMBCSBdp | DataBaseEngine.SqlServerMBCSSqlClient | DataBaseEngine.SqlServer7MBCSBdp | DataBaseEngine.SqlServer7MBCSSqlClient | DataBaseEngine.OracleBdpMBCS | DataBaseEngine.InterbaseSqlDialect3MBCS | DataBaseEngine.DB2MBCS
                                                   | DataBaseEngine.SybaseCommon | DataBaseEngine.SybaseBdp
                                                   | DataBaseEngine.AccessBdp | DataBaseEngine.AccessSqlClient
                                                   | DataBaseEngine.Blackfish | DataBaseEngine.BlackfishBdp | DataBaseEngine.MySql4Bdp | DataBaseEngine.MySql4Mys | DataBaseEngine.MySql5Bdp | DataBaseEngine.MySql5Mys
                                                   | DataBaseEngine.OracleClient
                                                   | DataBaseEngine.OracleDbx | DataBaseEngine.AccessDbx | DataBaseEngine.InterbaseSqlDialect3Dbx | DataBaseEngine.MySql4Dbx
                                                   | DataBaseEngine.SqlServerDbx | DataBaseEngine.SybaseDbx | DataBaseEngine.SqlServerMBCSDbx | DataBaseEngine.SqlServer7Dbx | DataBaseEngine.SqlServer7MBCSDbx | DataBaseEngine.BlackfishDbx | DataBaseEngine.MySql5Dbx | DataBaseEngine.DB2Dbx
                                                   | DataBaseEngine.InterbaseSqlDialect3DbxMBCS
                                                   | DataBaseEngine.SqlCe
                                                   | DataBaseEngine.SQLite
                                                   | DataBaseEngine.VistaDB
                                                   | DataBaseEngine.PostgreSQL, 
                                                   "Attribute", 
                                                   typeof (AttributeKeyMapper)));

            // The name key AutoInc maps to AutoIncKeyMapper for every engine in the set. That
            // includes engines such as DBISAM and PostgreSQL, which have no AutoInc attribute
            // entry in AddAttributeMappers.
            KeyMapperList.Add(new MapperDefinition(DataBaseEngine.InterbaseSqlDialect1 | DataBaseEngine.InterbaseSqlDialect3 | DataBaseEngine.GenericANSISQL92
                                                   | DataBaseEngine.SqlServerBdp | DataBaseEngine.SqlServerSqlClient | DataBaseEngine.SqlServer7Bdp | DataBaseEngine.SqlServer7SqlClient
                                                   | DataBaseEngine.DBISAM | DataBaseEngine.OracleBdp | DataBaseEngine.Advantage | DataBaseEngine.Informix | DataBaseEngine.DB2
                                                   | DataBaseEngine.SqlServerMBCSBdp | DataBaseEngine.SqlServerMBCSSqlClient | DataBaseEngine.SqlServer7MBCSBdp | DataBaseEngine.SqlServer7MBCSSqlClient | DataBaseEngine.OracleBdpMBCS | DataBaseEngine.InterbaseSqlDialect3MBCS | DataBaseEngine.DB2MBCS
                                                   | DataBaseEngine.SybaseCommon | DataBaseEngine.SybaseBdp
                                                   | DataBaseEngine.AccessBdp | DataBaseEngine.AccessSqlClient
                                                   | DataBaseEngine.Blackfish | DataBaseEngine.BlackfishBdp | DataBaseEngine.MySql4Bdp | DataBaseEngine.MySql4Mys | DataBaseEngine.MySql5Bdp | DataBaseEngine.MySql5Mys
                                                   | DataBaseEngine.OracleClient
                                                   | DataBaseEngine.OracleDbx | DataBaseEngine.AccessDbx | DataBaseEngine.InterbaseSqlDialect3Dbx | DataBaseEngine.MySql4Dbx
                                                   | DataBaseEngine.SqlServerDbx | DataBaseEngine.SybaseDbx | DataBaseEngine.SqlServerMBCSDbx | DataBaseEngine.SqlServer7Dbx | DataBaseEngine.SqlServer7MBCSDbx | DataBaseEngine.BlackfishDbx | DataBaseEngine.MySql5Dbx | DataBaseEngine.DB2Dbx
                                                   | DataBaseEngine.InterbaseSqlDialect3DbxMBCS
                                                   | DataBaseEngine.SqlCe
                                                   | DataBaseEngine.SQLite
                                                   | DataBaseEngine.VistaDB
                                                   | DataBaseEngine.PostgreSQL, 
                                                   "AutoInc", 
                                                   typeof (AutoIncKeyMapper)));
            // The name key AutoInc16 maps to AutoInc16KeyMapper for every engine in the set,
            // Interbase dialect 3 included.
            KeyMapperList.Add(new MapperDefinition(DataBaseEngine.InterbaseSqlDialect1 | DataBaseEngine.InterbaseSqlDialect3 | DataBaseEngine.GenericANSISQL92
                                                   | DataBaseEngine.SqlServerBdp | DataBaseEngine.SqlServerSqlClient | DataBaseEngine.SqlServer7Bdp | DataBaseEngine.SqlServer7SqlClient
                                                   | DataBaseEngine.DBISAM | DataBaseEngine.OracleBdp | DataBaseEngine.Advantage | DataBaseEngine.Informix | DataBaseEngine.DB2
                                                   | DataBaseEngine.SqlServerMBCSBdp | DataBaseEngine.SqlServerMBCSSqlClient | DataBaseEngine.SqlServer7MBCSBdp | DataBaseEngine.SqlServer7MBCSSqlClient | DataBaseEngine.OracleBdpMBCS | DataBaseEngine.InterbaseSqlDialect3MBCS | DataBaseEngine.DB2MBCS
                                                   | DataBaseEngine.SybaseCommon | DataBaseEngine.SybaseBdp
                                                   | DataBaseEngine.AccessBdp | DataBaseEngine.AccessSqlClient
                                                   | DataBaseEngine.Blackfish | DataBaseEngine.BlackfishBdp | DataBaseEngine.MySql4Bdp | DataBaseEngine.MySql4Mys | DataBaseEngine.MySql5Bdp | DataBaseEngine.MySql5Mys
                                                   | DataBaseEngine.OracleClient
                                                   | DataBaseEngine.OracleDbx | DataBaseEngine.AccessDbx | DataBaseEngine.InterbaseSqlDialect3Dbx | DataBaseEngine.MySql4Dbx
                                                   | DataBaseEngine.SqlServerDbx | DataBaseEngine.SybaseDbx | DataBaseEngine.SqlServerMBCSDbx | DataBaseEngine.SqlServer7Dbx | DataBaseEngine.SqlServer7MBCSDbx | DataBaseEngine.BlackfishDbx | DataBaseEngine.MySql5Dbx | DataBaseEngine.DB2Dbx
                                                   | DataBaseEngine.InterbaseSqlDialect3DbxMBCS
                                                   | DataBaseEngine.SqlCe
                                                   | DataBaseEngine.SQLite
                                                   | DataBaseEngine.VistaDB
                                                   | DataBaseEngine.PostgreSQL, 
                                                   "AutoInc16", 
                                                   typeof (AutoInc16KeyMapper)));

            // The name key Guid maps to GuidKeyMapper for every engine in the set.
            KeyMapperList.Add(new MapperDefinition(DataBaseEngine.InterbaseSqlDialect1 | DataBaseEngine.InterbaseSqlDialect3 | DataBaseEngine.GenericANSISQL92
                                                   | DataBaseEngine.SqlServerBdp | DataBaseEngine.SqlServerSqlClient | DataBaseEngine.SqlServer7Bdp | DataBaseEngine.SqlServer7SqlClient
                                                   | DataBaseEngine.DBISAM | DataBaseEngine.OracleBdp | DataBaseEngine.Advantage | DataBaseEngine.Informix | DataBaseEngine.DB2
                                                   | DataBaseEngine.SqlServerMBCSBdp | DataBaseEngine.SqlServerMBCSSqlClient | DataBaseEngine.SqlServer7MBCSBdp | DataBaseEngine.SqlServer7MBCSSqlClient | DataBaseEngine.OracleBdpMBCS | DataBaseEngine.InterbaseSqlDialect3MBCS | DataBaseEngine.DB2MBCS
                                                   | DataBaseEngine.SybaseCommon | DataBaseEngine.SybaseBdp
                                                   | DataBaseEngine.AccessBdp | DataBaseEngine.AccessSqlClient
                                                   | DataBaseEngine.Blackfish | DataBaseEngine.BlackfishBdp | DataBaseEngine.MySql4Bdp | DataBaseEngine.MySql4Mys | DataBaseEngine.MySql5Bdp | DataBaseEngine.MySql5Mys
                                                   | DataBaseEngine.OracleClient
                                                   | DataBaseEngine.OracleDbx | DataBaseEngine.AccessDbx | DataBaseEngine.InterbaseSqlDialect3Dbx | DataBaseEngine.MySql4Dbx
                                                   | DataBaseEngine.SqlServerDbx | DataBaseEngine.SybaseDbx | DataBaseEngine.SqlServerMBCSDbx | DataBaseEngine.SqlServer7Dbx | DataBaseEngine.SqlServer7MBCSDbx | DataBaseEngine.BlackfishDbx | DataBaseEngine.MySql5Dbx | DataBaseEngine.DB2Dbx
                                                   | DataBaseEngine.InterbaseSqlDialect3DbxMBCS
                                                   | DataBaseEngine.SqlCe
                                                   | DataBaseEngine.SQLite
                                                   | DataBaseEngine.VistaDB
                                                   | DataBaseEngine.PostgreSQL, 
                                                   "Guid", 
                                                   typeof (GuidKeyMapper)));

            // AutoGuid is limited to the four SqlClient SQL Server values, the same set that has
            // the AutoGuid attribute entry.
            KeyMapperList.Add(new MapperDefinition(DataBaseEngine.SqlServerSqlClient | DataBaseEngine.SqlServer7SqlClient | DataBaseEngine.SqlServerMBCSSqlClient | DataBaseEngine.SqlServer7MBCSSqlClient, 
                                                   "AutoGuid", 
                                                     typeof (AutoGuidKeyMapper)));
            // A separate AutoGuid entry for SqlCe alone, matching the SqlCe AutoGuid attribute
            // entry.
            KeyMapperList.Add(new MapperDefinition(DataBaseEngine.SqlCe, 
                                                   "AutoGuid", 
                                                     typeof (AutoGuidKeyMapper)));

            // The four dialect 3 values are already inside the all-engine set, so they match the
            // AutoInc16 entry above and then this one. SetKeyMapper is called twice for them with
            // the same name and class.
            KeyMapperList.Add(new MapperDefinition(DataBaseEngine.InterbaseSqlDialect3 | DataBaseEngine.InterbaseSqlDialect3MBCS
                                                   | DataBaseEngine.InterbaseSqlDialect3Dbx | DataBaseEngine.InterbaseSqlDialect3DbxMBCS, 
                                                   "AutoInc16", 
                                                   typeof (AutoInc16KeyMapper)));
        }

        /// <summary>
        /// Fills cfg's persistence mappers from AttributeMapperList for a single engine value. With
        /// SqlServerSqlClient, for example, the generic entries, the shared Microsoft entries,
        /// BooleanAsBit, the SqlClient Guid and AutoGuid entries and the Unicode-free rest all
        /// pass. The Access-only, Oracle and SqlCe entries fail.
        /// </summary>
        private static void SetPersistenceMappers(SqlDatabaseConfig cfg, DataBaseEngine databaseEngine)
        {
            // Clearing first means a config that is initialized again for a different engine keeps
            // no mapper from the engine it had before.
            cfg.PersistenceMappers.Clear();
            // List order sets the order of the SetPMapper calls, so for a shared name a later,
            // narrower definition reaches the config after the generic one.
            foreach (MapperDefinition c in AttributeMapperList)
            {
                // A subset test, not an overlap test. When databaseEngine is 0, every definition
                // passes. When the engine holds two bits, only definitions naming both bits pass.
                // For example, SqlServerSqlClient | AccessSqlClient passes the generic entries and
                // the shared Microsoft entries. It fails BooleanAsBit, whose set lacks
                // AccessSqlClient, and also fails the Access-only DateTime entry, whose set lacks
                // SqlServerSqlClient.
                if ((c.DatabaseEngines & databaseEngine) == databaseEngine)
                    cfg.SetPMapper(c.TypeName, c.MapperType);
            }
        }

        /// <summary>
        /// The key-mapper counterpart of SetPersistenceMappers: it reads KeyMapperList and calls
        /// SetKeyMapper under the same subset rule.
        /// </summary>
        private static void SetKeyMappers(SqlDatabaseConfig cfg, DataBaseEngine databaseEngine)
        {
            // Cleared first for the same reason as the persistence mappers: no key mapper from an
            // earlier engine survives a new initialization.
            cfg.KeyMappers.Clear();
            foreach (MapperDefinition c in KeyMapperList)
            {
                // With SqlCe, the six all-engine entries and the SqlCe AutoGuid entry pass. The
                // SqlClient AutoGuid entry and the Interbase AutoInc16 entry do not, because their
                // sets lack the SqlCe bit.
                if ((c.DatabaseEngines & databaseEngine) == databaseEngine)
                    cfg.SetKeyMapper(c.TypeName, c.MapperType);
            }
        }

        /// <summary>
        /// Always loads from this class's own assembly, so every keyword resource that a preset
        /// names has to be embedded in that assembly under the name passed here.
        /// </summary>
        private static void AddKeywordsFromResource(SqlDatabaseConfig cfg, string resourceName)
        {
            cfg.AddKeywordsFromResource(typeof (DatabaseEngineInitializer).Assembly, resourceName);
        }

        /// <summary>
        /// Calls the config's reset of its basic properties. InitializeDbEngineSettings runs this
        /// before the mapper fills and the presets, so every preset assignment is written over that
        /// base.
        /// </summary>
        private static void SetInitialValues(SqlDatabaseConfig cfg)
        {
            cfg.SetInitialValuesForBasicProperties();
        }

        /// <summary>
        /// The preset shared by the SQL Server Bdp, SqlClient and SqlCe paths. It sets bracket name
        /// quoting, SQL-92 joins, a column drop that handles default constraints, 64-character
        /// identifier and alias limits, and the SQL Server keyword list.
        /// </summary>
        private static void InitializeSQLServerCommon(SqlDatabaseConfig cfg)
        {
            // A custom .NET date format in which each double-quoted apostrophe is copied
            // literally. A date therefore renders as an eight-digit year, month and day value with
            // no separators, inside single quotes.
            cfg.DateTimeFormat = "\"'\"yyyyMMdd\"'\"";
            // Guid format specifier D: 32 hex digits in five hyphen-separated groups of 8, 4, 4, 4
            // and 12, which is 36 characters with no braces.
            cfg.GuidFormat = "D";
            // A fixed default date; the SqlCe and VistaDB presets assign the same value.
            cfg.DefaultDateTime = new DateTime(1900, 1, 1);
            // Joins are written in SQL-92 syntax; the Access preset turns this off.
            cfg.UseSQL92Joins = true;
            // The pre and post quote characters form a bracket pair around quoted names.
            cfg.SqlPreQuoteChar = "[";
            cfg.SqlPostQuoteChar = "]";
            cfg.SqlQuoteChar = "";
            // Turns on quoting of SQL names, using the bracket pair above.
            cfg.QuoteSqlNames = true;
            // The statement that opens a transaction in generated scripts, in SQL Server syntax.
            cfg.SqlScriptStartTransaction = "BEGIN TRANSACTION";
            // Drops a column in one batch. It looks up the default constraint (xtype D) on the
            // column through sysobjects, sysconstraints and syscolumns, and drops that constraint
            // with dynamic SQL before dropping the column, because SQL Server will not drop a
            // column that still has a default bound to it. The NoBrackets placeholders feed the
            // name comparisons and the dynamic command. Every variable carries {0}, so a distinct
            // value there keeps several expansions in one batch apart.
            cfg.DropColumnTemplate = "DECLARE @defname{0} VARCHAR(100), @cmd{0} VARCHAR(1000) SET @defname{0} = (SELECT name FROM sysobjects so JOIN sysconstraints sc ON so.id = sc.constid WHERE object_name(so.parent_obj) = '<TableNameNoBrackets>' AND so.xtype = 'D' AND sc.colid = (SELECT colid FROM syscolumns WHERE id = object_id('dbo.<TableNameNoBrackets>') AND name = '<ColumnNameNoBrackets>')) SET @cmd{0} = 'ALTER TABLE <TableNameNoBrackets> DROP CONSTRAINT ' + @defname{0} EXEC(@cmd{0});ALTER TABLE <TableName> DROP COLUMN <ColumnName>";
            // SQL Server's table.index form of DROP INDEX. Sybase uses the same form; Access and
            // VistaDB use the ON form.
            cfg.DropIndexTemplate = "DROP INDEX <TableName>.<IndexName>";
            // The literal written for true is 1; the Access preset writes -1 instead.
            cfg.BooleanTrueLiteral = "1";
            // SQL Server's string-length function.
            cfg.LengthFunctionName = "LEN";
            // Identifiers and aliases may each be 64 characters long.
            cfg.MaxDbIdentifierLength = 64;
            cfg.MaxAliasNameLength = 64;
            // The SQL Server keyword list is added after the property settings.
            AddKeywordsFromResource(cfg, "Sql_SqlServer.txt");
        }

        /// <summary>
        /// The Bdp path uses the common preset unchanged. Unlike SqlClient, it does not set
        /// IdentifierCharacterMode, so that keeps the value SetInitialValues gave it.
        /// </summary>
        private static void InitializeSQLServerBdp(SqlDatabaseConfig cfg)
        {
            InitializeSQLServerCommon(cfg);
        }

        /// <summary>
        /// The SqlCe preset: the common SQL Server preset first, then overrides for column drops
        /// and identifier characters.
        /// </summary>
        private static void InitializeSQLServerSqlCeClient(SqlDatabaseConfig cfg)
        {
            InitializeSQLServerCommon(cfg);
            // Replaces the default-constraint batch with a plain ALTER TABLE DROP COLUMN, so for
            // SqlCe no constraint lookup runs through sysobjects.
            cfg.DropColumnTemplate = "ALTER TABLE <TableName> DROP COLUMN <ColumnName>";
            // Allows Unicode characters in identifiers, as the SqlClient preset does.
            cfg.IdentifierCharacterMode = IdentifierCharacterMode.AllowUnicode;
            cfg.DateTimeFormat = "\"'\"yyyyMMdd\"'\"";
            cfg.GuidFormat = "D";
            cfg.DefaultDateTime = new DateTime(1900, 1, 1);
        }

        /// <summary>
        /// The SqlClient preset: the common SQL Server preset plus Unicode identifiers. SQL Server
        /// 2005, 2008 and 2012 engine values also reach it, through the SqlServerSqlClient call in
        /// InitializeDbEngineSettings.
        /// </summary>
        private static void InitializeSQLServerSqlClient(SqlDatabaseConfig cfg)
        {
            InitializeSQLServerCommon(cfg);
            cfg.IdentifierCharacterMode = IdentifierCharacterMode.AllowUnicode;
        }

        /// <summary>
        /// The Access preset. It does not build on the SQL Server preset, so bracket quoting,
        /// GuidFormat and the transaction statement keep the values SetInitialValues gave them.
        /// </summary>
        private static void InitializeAccess(SqlDatabaseConfig cfg)
        {
            cfg.DateTimeFormat = "";
            // Turns SQL-92 join syntax off for Access, which the SQL Server preset turns on.
            cfg.UseSQL92Joins = false;
            // True is written as -1 for Access, where the SQL Server and VistaDB presets use 1.
            cfg.BooleanTrueLiteral = "-1";
            // Access uses the same LEN length function as SQL Server.
            cfg.LengthFunctionName = "LEN";
            // String literals are quoted with a double-quote character for Access.
            cfg.SqlStringQuoteChar = "\"";
            // Marks default column values as unsupported for Access.
            cfg.SupportsDefaultColumnValues = false;
            // Sets UCASE as the Access upper-case function.
            cfg.UpperCaseFunctionName = "UCASE";
            // Identifiers may be 64 characters long, as for SQL Server.
            cfg.MaxDbIdentifierLength = 64;
            // Aliases are capped at 32 characters, half of the 64 allowed for identifiers.
            cfg.MaxAliasNameLength = 32;
            // A plain column drop, with no constraint handling.
            cfg.DropColumnTemplate = "ALTER TABLE <TableName> DROP COLUMN <ColumnName>";
            // DROP INDEX in the ON form: index first, then table.
            cfg.DropIndexTemplate = "DROP INDEX <IndexName> ON <TableName>";
            // The Access keyword list is added last.
            AddKeywordsFromResource(cfg, "Sql_Access.txt");
        }

        /// <summary>
        /// The ANSI SQL-92 preset only adds its keyword list. The MySQL and PostgreSQL presets call
        /// it first, so their keyword lists are added after this one.
        /// </summary>
        private static void InitializeGenericANSISQL92(SqlDatabaseConfig cfg)
        {
            AddKeywordsFromResource(cfg, "Sql_AnsiSql92.txt");
        }

        /// <summary>
        /// The Interbase dialect 3 preset, run for all four values in allInterbaseDialect3.
        /// </summary>
        private static void InitializeInterbaseSQLDialect3(SqlDatabaseConfig cfg)
        {
            // Index names and identifiers are limited to 31 characters and aliases to 25.
            cfg.MaxIndexNameLength = 31;
            cfg.MaxDbIdentifierLength = 31;
            cfg.MaxAliasNameLength = 25;
            // Dialect 3 uses SQL-92 join syntax; the dialect 1 preset does not set this.
            cfg.UseSQL92Joins = true;
            // Allows metadata changes inside a transaction for Interbase; the Sybase preset sets
            // the opposite.
            cfg.AllowMetadataChangesInTransaction = true;
            // Dates render as year-month-day with hyphens, inside single quotes; the double-quoted
            // apostrophes are copied literally.
            cfg.DateTimeFormat = "\"'\"yyyy-MM-dd\"'\"";
            // Adds the dialect 3 keyword list.
            AddKeywordsFromResource(cfg, "Sql_InterbaseSQLDialect3.txt");
        }

        /// <summary>
        /// The dialect 1 preset sets the same name limits and metadata setting as dialect 3. It
        /// sets neither SQL-92 joins nor a date format and loads its own keyword list.
        /// </summary>
        private static void InitializeInterbaseSQLDialect1(SqlDatabaseConfig cfg)
        {
            cfg.MaxIndexNameLength = 31;
            cfg.MaxDbIdentifierLength = 31;
            cfg.MaxAliasNameLength = 25;
            cfg.AllowMetadataChangesInTransaction = true;
            AddKeywordsFromResource(cfg, "Sql_InterbaseSQLDialect1.txt");
        }

        /// <summary>
        /// The DBISAM preset sets a default string length of 250 and loads the DBISAM keyword list.
        /// </summary>
        private static void InitializeDBISAM(SqlDatabaseConfig cfg)
        {
            cfg.DefaultStringLength = 250;
            AddKeywordsFromResource(cfg, "Sql_DBISAM.txt");
        }

        /// <summary>
        /// The Advantage preset writes CONSTRAINT NOT NULL as the clause for a non-nullable column.
        /// </summary>
        private static void InitializeAdvantage(SqlDatabaseConfig cfg)
        {
            cfg.SQLforNotNull = "CONSTRAINT NOT NULL";
            AddKeywordsFromResource(cfg, "Sql_Advantage.txt");
        }

        /// <summary>
        /// The Sybase preset, run for the three values in the sybase mask.
        /// </summary>
        private static void InitializeSybase(SqlDatabaseConfig cfg)
        {
            // Metadata changes are not allowed inside a transaction for Sybase.
            cfg.AllowMetadataChangesInTransaction = false;
            // Identifiers and index names are limited to 30 characters, aliases to 25.
            cfg.MaxDbIdentifierLength = 30;
            cfg.MaxIndexNameLength = 30;
            cfg.MaxAliasNameLength = 25;
            // The clause written for a nullable column is NULL.
            cfg.SQLforAllowNull = "NULL";
            // The same table.index form of DROP INDEX as SQL Server.
            cfg.DropIndexTemplate = "DROP INDEX <TableName>.<IndexName>";
            // Adds the Sybase keyword list.
            AddKeywordsFromResource(cfg, "Sql_Sybase.txt");
        }

        /// <summary>
        /// The Oracle preset, run for the four values in the oracle mask. It sets a plain column
        /// drop, 30-character identifier and index limits, 25 for aliases, and the Oracle keyword
        /// list.
        /// </summary>
        private static void InitializeOracle(SqlDatabaseConfig cfg)
        {
            cfg.DropColumnTemplate = "ALTER TABLE <TableName> DROP COLUMN <ColumnName>";
            cfg.MaxIndexNameLength = 30;
            cfg.MaxDbIdentifierLength = 30;
            cfg.MaxAliasNameLength = 25;
            AddKeywordsFromResource(cfg, "Sql_Oracle.txt");
        }

        /// <summary>
        /// The Informix preset, which has the shortest limits in this class alongside DB2: 18
        /// characters for index names and identifiers, 15 for aliases.
        /// </summary>
        private static void InitializeInformix(SqlDatabaseConfig cfg)
        {
            cfg.MaxIndexNameLength = 18;
            cfg.MaxDbIdentifierLength = 18;
            cfg.MaxAliasNameLength = 15;
            AddKeywordsFromResource(cfg, "Sql_Informix.txt");
        }

        /// <summary>
        /// The Blackfish preset, run for the three values in the blackfish mask.
        /// </summary>
        private static void InitializeBlackfish(SqlDatabaseConfig cfg)
        {
            // Name quoting is off, and a double quote is set as the quote character.
            cfg.QuoteSqlNames = false;
            cfg.SqlQuoteChar = "\"";
            // Identifiers and index names may be 128 characters long, aliases 100.
            cfg.MaxDbIdentifierLength = 128;
            cfg.MaxIndexNameLength = 128;
            cfg.MaxAliasNameLength = 100;
            // Sets CHAR_LENGTH as the Blackfish string-length function.
            cfg.LengthFunctionName = "CHAR_LENGTH";
            // Forces names to upper case.
            cfg.ForceUpperCase = true;
            AddKeywordsFromResource(cfg, "Sql_Blackfish.txt");
        }

        /// <summary>
        /// The MySQL preset shared by both versions; for MySQL 4 values it is the whole preset.
        /// </summary>
        private static void InitializeMySqlCommon(SqlDatabaseConfig cfg)
        {
            // Runs first, so the ANSI SQL-92 keyword list is added before the MySQL lists.
            InitializeGenericANSISQL92(cfg);
            // Sets the backtick, MySQL's identifier quote, as the quote character.
            cfg.SqlQuoteChar = "`";
            // Identifiers, index names and aliases may each be 64 characters long.
            cfg.MaxDbIdentifierLength = 64;
            cfg.MaxIndexNameLength = 64;
            cfg.MaxAliasNameLength = 64;
            // Adds the MySQL keyword list common to both versions.
            AddKeywordsFromResource(cfg, "Sql_MySqlCommon.txt");
        }

        /// <summary>
        /// The MySQL 5 preset: the common preset, then an extra keyword list and row-limit
        /// settings. Keyword resources are therefore added in the order ANSI SQL-92, MySQL common,
        /// MySQL 5.
        /// </summary>
        private static void InitializeMySql5(SqlDatabaseConfig cfg)
        {
            InitializeMySqlCommon(cfg);
            AddKeywordsFromResource(cfg, "Sql_MySql5.txt");
            cfg.SqlTopKeyword = "";
            // The row limit is appended as a suffix. With a limit of 10, the {0} placeholder gives
            // limit 10.
            cfg.SqlTopQuerySuffix = "limit {0}";
            // Marks filtered indexes as unsupported for MySQL 5; the MySQL 4 path does not touch
            // this setting.
            cfg.SupportsFilteredIndex = false;
        }

        /// <summary>
        /// The DB2 preset, run for DB2, DB2MBCS and DB2Dbx.
        /// </summary>
        private static void InitializeDB2(SqlDatabaseConfig cfg)
        {
            // Identifiers and index names may be 18 characters long and aliases 15, the same
            // limits as Informix.
            cfg.MaxDbIdentifierLength = 18;
            cfg.MaxAliasNameLength = 15;
            cfg.MaxIndexNameLength = 18;
            // Sets the fetch block size to 127; no other preset in this class sets it.
            cfg.FetchBlockSize = 127;
            // A plain column drop for DB2.
            cfg.DropColumnTemplate = "ALTER TABLE <TableName> DROP COLUMN <ColumnName>";
            // The DB2 keyword list is added before the row-limit settings.
            AddKeywordsFromResource(cfg, "Sql_DB2.txt");
            // The row limit is a suffix that uses {0} twice, and both get the same count. A limit
            // of 10 gives FETCH FIRST 10 ROWS ONLY OPTIMIZE FOR 10 ROWS.
            cfg.SqlTopQuerySuffix = "FETCH FIRST {0} ROWS ONLY OPTIMIZE FOR {0} ROWS";
            cfg.SqlTopKeyword = "";
        }

        /// <summary>
        /// The public entry point that presets sqlDatabaseConfig for engine. On the normal path it
        /// resets basic values, refills both mapper sets for engine, then runs, in a fixed order,
        /// each preset whose mask holds engine. When engine is 0, every subset test passes, so
        /// every definition and every preset is applied in turn and the last assignment to each
        /// property stands. An engine value that no single mask covers gets only the reset and the
        /// mappers.
        /// </summary>
        public static void InitializeDbEngineSettings(DataBaseEngine engine, SqlDatabaseConfig sqlDatabaseConfig)
        {
            // SQL Server 2005, 2008 and 2012 are SQL Server over SqlClient: its preset, then the
            // mappers registered for the version (PersistenceMapperSqlServer's) over it.
            if (engine != 0 && ((DataBaseEngine.SqlServer2005 | DataBaseEngine.SqlServer2008 | DataBaseEngine.SqlServer2012) & engine) == engine)
            {
                // Recursion with the plain SqlClient value gives a reset, the full SqlClient
                // mapper fill, its key mappers and the SqlClient preset. The engine != 0 guard
                // keeps 0 out of this branch, because 0 & anything equals 0, which would otherwise
                // pass the subset test.
                InitializeDbEngineSettings(DataBaseEngine.SqlServerSqlClient, sqlDatabaseConfig);
                // The overlay applies definitions whose engine set holds every bit of engine on
                // top of the SqlClient mappers, without clearing them first. SqlClient mappers
                // stay wherever the overlay names no replacement, and the key mappers stay those
                // of SqlServerSqlClient.
                foreach (MapperDefinition c in AttributeMapperList)
                    if ((c.DatabaseEngines & engine) == engine)
                        sqlDatabaseConfig.SetPMapper(c.TypeName, c.MapperType);
                // Returning here skips the normal path, which would clear the mappers again and
                // refill them for the version value alone.
                return;
            }
            // Resets basic values first, so the presets below write over a fresh base on every
            // call, not over settings left from an earlier engine.
            SetInitialValues(sqlDatabaseConfig);
            // Fills the persistence mappers for engine before any preset runs.
            SetPersistenceMappers(sqlDatabaseConfig, engine);
            // Fills the key mappers for engine before any preset runs.
            SetKeyMappers(sqlDatabaseConfig, engine);
            // Each check asks whether engine lies within a mask. SqlServer7MBCSBdp passes only
            // this check, so it runs the Bdp form of the SQL Server preset and no other.
            if ((sqlServerBdp & engine) == engine) InitializeSQLServerBdp(sqlDatabaseConfig);
            // SqlCe passes only this mask and gets the SqlCe preset.
            if ((sqlServerSqlCe & engine) == engine) InitializeSQLServerSqlCeClient(sqlDatabaseConfig);
            // Any of the four SqlClient SQL Server values runs the SqlClient preset.
            if ((sqlServerSqlClient & engine) == engine) InitializeSQLServerSqlClient(sqlDatabaseConfig);
            // VistaDB gets its own preset, which sets most of the SQL Server values itself rather
            // than calling InitializeSQLServerCommon.
            if ((vistaDB & engine) == engine) InitializeVistaClient(sqlDatabaseConfig);
            // GenericANSISQL92 on its own runs only the ANSI preset; the MySQL and PostgreSQL
            // presets reach the ANSI preset through their own code.
            if ((DataBaseEngine.GenericANSISQL92 & engine) == engine) InitializeGenericANSISQL92(sqlDatabaseConfig);
            // Any of the four dialect 3 values runs the dialect 3 preset; dialect 1 is checked
            // separately on the next line.
            if ((allInterbaseDialect3 & engine) == engine) InitializeInterbaseSQLDialect3(sqlDatabaseConfig);
            // InterbaseSqlDialect1 is not in allInterbaseDialect3, so it reaches only this preset.
            if ((DataBaseEngine.InterbaseSqlDialect1 & engine) == engine) InitializeInterbaseSQLDialect1(sqlDatabaseConfig);
            // A one-flag test for DBISAM.
            if ((DataBaseEngine.DBISAM & engine) == engine) InitializeDBISAM(sqlDatabaseConfig);
            // A one-flag test for Advantage.
            if ((DataBaseEngine.Advantage & engine) == engine) InitializeAdvantage(sqlDatabaseConfig);
            // The oracle mask covers OracleBdp, OracleBdpMBCS, OracleClient and OracleDbx.
            if ((oracle & engine) == engine) InitializeOracle(sqlDatabaseConfig);
            // A one-flag test for Informix.
            if ((DataBaseEngine.Informix & engine) == engine) InitializeInformix(sqlDatabaseConfig);
            // DB2, DB2MBCS and DB2Dbx run the DB2 preset.
            if ((db2 & engine) == engine) InitializeDB2(sqlDatabaseConfig);
            // The three Sybase values run the Sybase preset.
            if ((sybase & engine) == engine) InitializeSybase(sqlDatabaseConfig);
            // The Access values run only the Access preset, even though they share most SQL Server
            // attribute mappers.
            if ((msAccess & engine) == engine) InitializeAccess(sqlDatabaseConfig);
            // The three Blackfish values run the Blackfish preset.
            if ((blackfish & engine) == engine) InitializeBlackfish(sqlDatabaseConfig);
            // MySQL 4 values run only the common MySQL preset; MySQL 5 values fail this check and
            // pass the next one.
            if ((mysql4 & engine) == engine) InitializeMySqlCommon(sqlDatabaseConfig);
            // MySQL 5 values run InitializeMySql5, which runs the common and ANSI presets inside
            // it.
            if ((mysql5 & engine) == engine) InitializeMySql5(sqlDatabaseConfig);
            // PostgreSQL is checked last, so when engine is 0 its assignments are the ones left
            // for the properties it sets.
            if ((postgreSQL & engine) == engine) InitializePostgreSQL(sqlDatabaseConfig);
        }

        /// <summary>
        /// The PostgreSQL preset adds the ANSI keyword list, then assigns the same backtick quote
        /// character and 64-character limits as the common MySQL preset and the same limit suffix
        /// as MySQL 5. It adds no MySQL keyword list.
        /// </summary>
        private static void InitializePostgreSQL(SqlDatabaseConfig cfg)
        {
            InitializeGenericANSISQL92(cfg);
            cfg.SqlQuoteChar = "`";
            cfg.MaxDbIdentifierLength = 64;
            cfg.MaxIndexNameLength = 64;
            cfg.MaxAliasNameLength = 64;
            cfg.SqlTopKeyword = "";
            // The row limit is a suffix; with a limit of 25, the {0} placeholder gives limit 25.
            cfg.SqlTopQuerySuffix = "limit {0}";
        }

        /// <summary>
        /// The VistaDB preset. It matches the common SQL Server preset with the SqlCe overrides in
        /// most values. Three differences show here: dates use the hyphenated year-month-day
        /// format, filtered indexes are marked unsupported, and DROP INDEX uses the ON form, as
        /// Access does.
        /// </summary>
        private static void InitializeVistaClient(SqlDatabaseConfig cfg)
        {
            cfg.IdentifierCharacterMode = IdentifierCharacterMode.AllowUnicode;
            // The same literal-apostrophe pattern as SQL Server, but with hyphens between year,
            // month and day.
            cfg.DateTimeFormat = "\"'\"yyyy-MM-dd\"'\"";
            cfg.GuidFormat = "D";
            cfg.DefaultDateTime = new DateTime(1900, 1, 1);
            // Marks filtered indexes as unsupported, as the MySQL 5 preset does.
            cfg.SupportsFilteredIndex = false;
            cfg.UseSQL92Joins = true;
            // Uses bracket quoting, as the SQL Server preset does.
            cfg.SqlPreQuoteChar = "[";
            cfg.SqlPostQuoteChar = "]";
            cfg.SqlQuoteChar = "";
            cfg.QuoteSqlNames = true;
            cfg.SqlScriptStartTransaction = "BEGIN TRANSACTION";
            // A plain column drop, as for SqlCe.
            cfg.DropColumnTemplate = "ALTER TABLE <TableName> DROP COLUMN <ColumnName>";
            // The ON form of DROP INDEX, where the SQL Server preset uses the table.index form.
            cfg.DropIndexTemplate = "DROP INDEX <IndexName> ON <TableName>";
            // True is written as 1, as for SQL Server.
            cfg.BooleanTrueLiteral = "1";
            cfg.LengthFunctionName = "LEN";
            // Identifiers and aliases may each be 64 characters long.
            cfg.MaxDbIdentifierLength = 64;
            cfg.MaxAliasNameLength = 64;
            // The same call AddKeywordsFromResource makes, with this class's assembly, so
            // Sql_VistaDB.txt has to be embedded in that assembly.
            cfg.AddKeywordsFromResource(typeof (DatabaseEngineInitializer).Assembly, "Sql_VistaDB.txt");
        }
    }
}
