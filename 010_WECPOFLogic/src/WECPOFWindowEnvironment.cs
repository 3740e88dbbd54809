namespace WECPOFLogic
{
  /// <summary>
  /// The texts the WECPOF shell shows (buttons, questions, messages); a host sets them in its own
  /// language. With ButtonContentAssignedByStyle the button styles give the buttons their content.
  /// </summary>
  public static class WECPOFWindowEnvironment
  {
    static WECPOFWindowEnvironment()
    {
      Text_DiscardChanges_Message = "Discard changes?";
      Text_DeleteOfObjectInDatabase_Warning = "Objects will be deleted from the database.";
      Text_SaveBeforeClose_Question = "Save changes before closing?";
      Text_Loading_Message = "Loading...";
      Content_Styles_Menu = "Styles";
      Content_Save_Button = "Save";
      Content_Back_Button = "Back";
      Content_Cancel_Button = "Cancel";
      Content_Ok_Button = "Ok";
      Content_ReadOnlyModeToggle_Button = "Write";
    }

    public static bool ButtonContentAssignedByStyle { get; set; }
    public static string Text_DiscardChanges_Message { get; set; }
    public static string Text_DeleteOfObjectInDatabase_Warning { get; set; }
    public static string Text_SaveBeforeClose_Question { get; set; }
    public static string Text_Loading_Message { get; set; }
    public static string Content_Styles_Menu { get; set; }
    public static string Content_Save_Button { get; set; }
    public static string Content_Back_Button { get; set; }
    public static string Content_Cancel_Button { get; set; }
    public static string Content_Ok_Button { get; set; }
    public static string Content_ReadOnlyModeToggle_Button { get; set; }
  }
}
