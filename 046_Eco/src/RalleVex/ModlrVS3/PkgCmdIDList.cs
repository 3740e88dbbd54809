namespace RalleVex.ModlrVS3
{
    /// <summary>
    /// The IDs must match the symbols declared in the package's command table; a mismatch leaves
    /// menu commands unbound.
    /// </summary>
    static class PkgCmdIDList
    {
        public const uint cmdidModlrToolCommand = 0x100;
        public const uint cmdidModlrModelsTool = 0x101;

        // NOTE All of the RTF IDs in this file are related to the 
        //      integrated RTF edit control solution codeplex project.
        //      http://rtfeditvspackage3.codeplex.com/

        public const int IDM_TLB_RTF = 0x0001;          // Toolbar ID.
        /// <summary>
        /// The menu, group and command IDs are separate ranges, so the same value may appear in
        /// more than one category.
        /// </summary>
        public const int IDMX_RTF = 0x0002;             // Main menu ID.
        public const int IDM_RTFMNU_ALIGN = 0x0004;     // Submenu ID for alignment options.
        public const int IDM_RTFMNU_SIZE = 0x0005;      // Submenu ID for font size options.

        /// <summary>
        /// Group IDs start at 0x1000 to stay apart from the menu and toolbar IDs below it.
        /// </summary>
        public const int IDG_RTF_FMT_FONT1 = 0x1000;
        public const int IDG_RTF_FMT_FONT2 = 0x1001;
        public const int IDG_RTF_FMT_INDENT = 0x1002;
        public const int IDG_RTF_FMT_BULLET = 0x1003;

        public const int IDG_RTF_TLB_FONT1 = 0x1004;
        public const int IDG_RTF_TLB_FONT2 = 0x1005;
        public const int IDG_RTF_TLB_INDENT = 0x1006;
        public const int IDG_RTF_TLB_BULLET = 0x1007;
        public const int IDG_RTF_TLB_FONT_COMBOS = 0x1008;

        public const int IDG_RTF_CTX_EDIT = 0x1009;
        public const int IDG_RTF_CTX_PROPS = 0x100A;

        public const int IDG_RTF_EDITOR_CMDS = 0x100B;

        /// <summary>
        /// Command ID for strike-through formatting, within the RTF editor commands.
        /// </summary>
        public const int icmdStrike = 0x4;
    }
}
