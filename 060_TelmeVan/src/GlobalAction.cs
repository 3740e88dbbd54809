namespace TelmeVan 
{
  using System;
  using Eco.ObjectRepresentation;
  using Eco.Handles;
  using System.CodeDom.Compiler;
  using Eco.Utils;
  using Eco.UmlCodeAttributes;

  [UmlElement(Id="700ebb3f-c544-4e5a-a230-2916e113d23f")]
  [UmlTaggedValue("Eco.DerivationExpressions", "\"ListPresentationTypedDetails=if self.BringUpViewModel->isempty then\r\n 'NONAV Main menu executes '+self.ExecuteExpression\r\nelse\r\n 'NAVIG from Main menu - shows '+self.BringUpViewModel.Name\r\nendif\r\n\r\n\",\"PresentationInFind=self.Name+' in GlobalMenu '+self.MenuGroup.Name\"")]
  [Preserve]
  [Checksum(-213180729)]
  public class GlobalAction : TelmeVan.AbstractAction
  {
    /// <summary>
    /// Loopback Information Class GlobalAction Constant Definitions
    /// </summary>
    public struct Eco_LoopbackIndices {
      public const int Eco_FirstMember = 50;
      public const int Eco_MemberCount = 50;
    }

    [GeneratedCode("ECO", "7.1.0.0")]
    public GlobalAction(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) : 
        base(serviceProvider)
    {
      try
      {
      }
      catch (System.Exception)
      {
        this.Deinitialize(serviceProvider);
        throw;
      }
    }

    [GeneratedCode("ECO", "7.1.0.0")]
    public GlobalAction(Eco.ObjectImplementation.IContent content) : 
        base(content)
    {
    }

    [GeneratedCode("ECO", "7.1.0.0")]
    public GlobalAction() : 
        base()
    {
      eco_Content = new Eco.ObjectImplementation.EcoOfflineValues();
    }

    [GeneratedCode("ECO", "7.1.0.0")]
    public override void set_MemberByIndex(int index, object value)
    {
      base.set_MemberByIndex(index, value);
    }

    [GeneratedCode("ECO", "7.1.0.0")]
    public override object get_MemberByIndex(int index)
    {
      return base.get_MemberByIndex(index);
    }

    [UmlElement(Id="51ec0da0-6e64-40ad-818d-831815011183")]
    public static void CreateStandardActions(TelmeVan.ModlrSingleton singl)
    {
      Eco.ObjectRepresentation.IEcoServiceProvider sp = singl.ServiceProvider();
      bool foundFile = false;
      bool foundEdit = false;
      bool foundSeekers = false;
      bool foundViews = false;
      TelmeVan.MenuGroup FileMenus = null;
      TelmeVan.MenuGroup EditMenus = null;
      TelmeVan.MenuGroup SeekersMenus = null;
      TelmeVan.MenuGroup ViewsMenus = null;

      System.Collections.Generic.IList<TelmeVan.MenuGroup> MenuGroupList = Eco.Services.EcoServiceHelper.GetExtentService(sp).AllInstances<MenuGroup>();
      
      // Check if the standard menugroups exists 

      foreach (TelmeVan.MenuGroup aMenuGroup in MenuGroupList)
      {
        if (aMenuGroup.Name=="File") {foundFile=true;FileMenus=aMenuGroup;}
        if (aMenuGroup.Name=="Edit") {foundEdit=true;EditMenus=aMenuGroup;}
        if (aMenuGroup.Name=="Seekers") {foundSeekers=true;SeekersMenus=aMenuGroup;}
        if (aMenuGroup.Name=="Views") {foundViews=true;ViewsMenus=aMenuGroup;}
      }

      // Create standard MenuGroups if they are missing
      
      if (!foundFile) FileMenus=new TelmeVan.MenuGroup(sp) {Name="File",SortKey="001"};      
      if (!foundEdit) EditMenus=new TelmeVan.MenuGroup(sp) {Name="Edit",SortKey="002"};      
      if (!foundSeekers) SeekersMenus=new TelmeVan.MenuGroup(sp) {Name="Seekers",SortKey="003"};            
      if (!foundViews) ViewsMenus=new TelmeVan.MenuGroup(sp) {Name="Views",SortKey="004"};      

      System.Collections.Generic.IList<TelmeVan.GlobalAction> GlobalActionsList = Eco.Services.EcoServiceHelper.GetExtentService(sp).AllInstances<GlobalAction>();

      EnsureGlobalAction(GlobalActionsList,"Save",FileMenus,FrameworkRuntimeAction.Save);      
      EnsureGlobalAction(GlobalActionsList,"Refresh",FileMenus,FrameworkRuntimeAction.Refresh);            
      EnsureGlobalAction(GlobalActionsList,"Exit",FileMenus,FrameworkRuntimeAction.Exit);

      EnsureGlobalAction(GlobalActionsList,"Undo",EditMenus,FrameworkRuntimeAction.Undo);      
      EnsureGlobalAction(GlobalActionsList,"Redo",EditMenus,FrameworkRuntimeAction.Redo);            
    }

    static void EnsureGlobalAction(System.Collections.Generic.IList<TelmeVan.GlobalAction> galist,string ActionName,TelmeVan.MenuGroup MenuGroup,FrameworkRuntimeAction frameworkRuntimeAction)
    {
      foreach (TelmeVan.GlobalAction aGlobalAction in galist)
      {
        if (aGlobalAction.Name==ActionName && (object)aGlobalAction.MenuGroup==(object)MenuGroup && aGlobalAction.ExecuteFrameworkRuntimeAction==frameworkRuntimeAction) return;
      }

      // Make it
      new TelmeVan.GlobalAction(MenuGroup.ServiceProvider()) {Name=ActionName,MenuGroup=MenuGroup,ExecuteFrameworkRuntimeAction=frameworkRuntimeAction};      
    }
  }
}
