/*
 * Holds the identifiers of the package, its command set, its image strip and its editor factory.
 * Each is kept both as a Guid and as a string constant. The string forms can be used in attribute
 * arguments, where a Guid value cannot, so each pair must stay identical. PackageIds holds the
 * integer ids of the menu group, the command and the bitmap.
 */
using System;

namespace Eco.Modlr.IdeIntegration
{
    /// <summary>
    /// Contains identifiers changed by NorviRen7.1
    /// </summary>
    sealed class PackageGuids
    {
        /// <summary>
        /// Matches guidModlrVS3PkgString below; changing one requires changing the other.
        /// </summary>
        public static Guid guidModlrVS3Pkg = new Guid("7fa302b6-dfaf-49b3-b417-69f20e3590b0");
        public static Guid guidModlrVS3CmdSet = new Guid("10a79dae-b33c-4fdb-8922-b056628858a1");
   
        public static Guid guidImages = new Guid("4ae33d82-3ec5-4edd-8373-173a65a890be");
        public static Guid guidModlrVS3EditorFactory = new Guid("a4ba1f37-67b1-4e11-8949-3fbaa9ed6d8b");
        
        public const string guidModlrVS3PkgString = "7fa302b6-dfaf-49b3-b417-69f20e3590b0";
        public const string guidModlrVS3CmdSetString = "10a79dae-b33c-4fdb-8922-b056628858a1";
        public const string guidImagesString = "4ae33d82-3ec5-4edd-8373-173a65a890be";

        public const string guidModlrVS3EditorFactoryString = "a4ba1f37-67b1-4e11-8949-3fbaa9ed6d8b";
    }
    /// <summary>
    /// Contains identifiers changed by NorviRen7.1
    /// </summary>
    sealed class PackageIds
    {
        /// <summary>
        /// Command and group ids are numbers within the guidModlrVS3CmdSet command set.
        /// </summary>
        public const int MyMenuGroup = 0x0001;
        public const int MyCommand = 0x0100;
        /// <summary>
        /// The ID of the embedded bitmap
        /// </summary>
        public const int bmpPic1 = 0x0001;
    }
}
