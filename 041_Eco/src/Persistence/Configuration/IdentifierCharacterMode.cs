/*
 * Three modes for handling characters in identifiers, from permissive Unicode through mapped
 * national characters to strict ASCII.
 */
namespace Eco.Persistence.Configuration {
    public enum IdentifierCharacterMode {
        AllowUnicode,
        MapNationalChars,
        StrictAscii,
    }
}
