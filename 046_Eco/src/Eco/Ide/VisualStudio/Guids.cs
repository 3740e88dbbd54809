/*
 * Holds three identifiers as string constants, which attributes can use, and as Guid values parsed
 * once when the class is first used. The package string matches the Guid attribute on
 * EcoVsPackage.
 */
using System;

namespace Eco.Ide.VisualStudio
{
   static class Guids
   {
      public const string ecoVsPackagePkgString  = "ef9f1a85-25e2-4110-816b-62f4131b6544";    
      public const string ecoTabString           = "af204382-0deb-4ce6-96ab-ddd62847ff09";
      public const string ecoVsToolsMenuCmdSetString    = "7ecf6efb-6c2e-4186-81af-463180d7b716";

      public static readonly Guid ecoVsPackagePkg      = new Guid(ecoVsPackagePkgString);      
      public static Guid ecoTab                          = new Guid(ecoTabString);
      public static readonly Guid ecoVsToolsMenuCmdSet = new Guid(ecoVsToolsMenuCmdSetString);
   }
}
