/*
 * Database backend kinds with fixed numeric values; BuiltInSqlCE is 0, so it is the enum's default
 * value.
 */
namespace AppCompleteGeneric {
    public enum ConnectionType {
        MSSqlServer = 1,
        BuiltInSqlCE = 0,
        MSSqlServerLegacyECOMapping = 3,
        MSSqlServerOceanMgrECOMapping = 4,
        MySQL = 2,
        PostgreSQL=5
    }
}
