namespace Modlr.Logic
{
    /// <summary>
    /// The model editor's static facade. Here only what the UI-free logic calls: the file the
    /// current model was loaded from or saved to (UISeparator.ModlrLogicSetLoadedFile reaches it
    /// through the host's ISeparator). Its UI members come with the editor.
    /// </summary>
    public static partial class ModlrLogic
    {
        private static string _loadedFile = "";

        public static string GetLoadedFile()
        {
            return _loadedFile;
        }

        public static void SetLoadedFile(string fileName)
        {
            _loadedFile = fileName ?? "";
        }
    }
}
