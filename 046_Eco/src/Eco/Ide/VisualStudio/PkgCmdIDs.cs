namespace Eco.Ide.VisualStudio
{
  static class PkgCmdIDs
  {
    // Define the list a set of public static members.
    public const uint cmdidAboutEco = 0x100;
    /// <summary>
    /// These must match the command IDs in the package's command table.
    /// </summary>
    public const uint cmdidShowContextAgent = 0x104;
  };
}
