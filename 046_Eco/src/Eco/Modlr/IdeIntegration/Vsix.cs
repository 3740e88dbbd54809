/*
 * Holds the descriptive constants of the extension: its identifier, display name, description,
 * language, version, author and tags. All are compile-time constants, and Tags is empty.
 */
namespace Eco.Modlr.IdeIntegration
{
    /// <summary>
    /// Contains strings changed by Norviren7.1
    /// </summary>
    sealed class Vsix
    {
        public const string Id = "ZalreLix.c1c1f469-7452-429f-a11b-2d3415f30b53";
        public const string Name = "ZalreLix";
        public const string Description = @"NorviRen - Model driven development that works";
        public const string Language = "en-US";

        public const string Version = "7.0.0.124";

        public const string Author = "Example Software Vendor";

        public const string Tags = "";
    }
}
