/*
 * Holds three public static file-name suffixes for view-override files: one for .cshtml content,
 * one for .js script and one for .css styles.
 */
namespace TurnkeyInterfaces
{
    public static class ViewOverrideConstants
    {
        public static string ViewOverride_FilePostfix_ContentInStandard = "_VO_CONTENT_IN_STD.cshtml";
        public static string ViewOverride_FilePostfix_Script = "_VO_SCRIPT.js";
        public static string ViewOverride_FilePostfix_Css = "_VO_CSS.css";
    }
}
