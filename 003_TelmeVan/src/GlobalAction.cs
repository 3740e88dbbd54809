/*
 * Makes sure a standard menu skeleton exists. It finds four menu groups by name or creates them
 * with fixed sort keys, then puts Save, Refresh and Exit under File and Undo and Redo under Edit.
 * The groups come first because EnsureGlobalAction needs a group to compare against and to take a
 * service provider from. A repeat run creates nothing once matching groups and actions exist,
 * since each lookup creates only on a miss.
 */
#pragma warning disable 0109

namespace TelmeVan
{
  using Eco.Services;
  using Eco.ObjectRepresentation;
  #pragma warning disable 1591
  
  /// <summary>
  /// Intentional comment to be picked up by Eco
  /// </summary>
  /// <eco:keyword-stereotypes>
  /// <eco:keyword-stereotype name="metaclass" keyword="Class" is-multiple="false" name-lowercase="true" />
  /// <eco:keyword-stereotype name="interface" keyword="Interface" is-multiple="false" name-lowercase="true" />
  /// </eco:keyword-stereotypes>
  [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id = "700ebb3f-c544-4e5a-a230-2916e113d23f")]
  [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.DerivationExpressions", @"""ListPresentationTypedDetails=if self.BringUpViewModel->isempty then
 'NONAV Main menu executes '+self.ExecuteExpression
else
 'NAVIG from Main menu - shows '+self.BringUpViewModel.Name
endif

"",""PresentationInFind=self.Name+' in GlobalMenu '+self.MenuGroup.Name""")]
  [global::Eco.UmlCodeAttributes.Preserve]
  [global::Eco.UmlCodeAttributes.Checksum(-213180729)]
  public class GlobalAction : global::TelmeVan.AbstractAction
  {
  
    [global::Eco.UmlCodeAttributes.UmlElement(Id = "51ec0da0-6e64-40ad-818d-831815011183")]
    public static void CreateStandardActions(global::TelmeVan.ModlrSingleton singl)
    {
      // New menu groups are created with this service provider.
      var sp = singl.ServiceProvider();
      // isFilterFound records whether a group named File exists, and each flag pairs with one of
      // the four group variables below.
      bool isFilterFound = false;
      bool isEditFound = false;
      bool isFindFound = false;
      bool isViewsFound = false;
      global::TelmeVan.MenuGroup mFile = null;
      global::TelmeVan.MenuGroup mEdit = null;
      global::TelmeVan.MenuGroup mFind = null;
      global::TelmeVan.MenuGroup mViews = null;
      var menugroups = sp.GetExtentService().AllInstances<MenuGroup>();
      // If two groups share a name, the one enumerated last is kept, because each match overwrites
      // the variable.
      foreach (var mg in menugroups)
      {
        if (mg.Name == "File")
        {
          isFilterFound = true;
          mFile = mg;
        }
        if (mg.Name == "Edit")
        {
          isEditFound = true;
          mEdit = mg;
        }
        if (mg.Name == "Seekers")
        {
          isFindFound = true;
          mFind = mg;
        }
        if (mg.Name == "Views")
        {
          isViewsFound = true;
          mViews = mg;
        }
      }

      // Missing groups get sort keys 001 to 004 in the order File, Edit, Seekers, Views, and
      // existing groups keep their own keys.
      if (!isFilterFound) mFile = new MenuGroup(sp) { Name = "File", SortKey = "001" };
      if (!isEditFound) mEdit = new MenuGroup(sp) { Name = "Edit", SortKey = "002" };
      if (!isFindFound) mFind = new MenuGroup(sp) { Name = "Seekers", SortKey = "003" };
      if (!isViewsFound) mViews = new MenuGroup(sp) { Name = "Views", SortKey = "004" };

      // Read once, after the groups exist, and shared by the five checks below.
      var galist = sp.GetExtentService().AllInstances<GlobalAction>();

      // Seekers and Views are ensured as groups but get no actions here.
      EnsureGlobalAction(galist, "Save", mFile, FrameworkRuntimeAction.Save);
      EnsureGlobalAction(galist, "Refresh", mFile, FrameworkRuntimeAction.Refresh);
      EnsureGlobalAction(galist, "Exit", mFile, FrameworkRuntimeAction.Exit);

      EnsureGlobalAction(galist, "Undo", mEdit, FrameworkRuntimeAction.Undo);
      EnsureGlobalAction(galist, "Redo", mEdit, FrameworkRuntimeAction.Redo);
    }
    /// <summary>
    /// Scans for an action that matches name, group and framework action all at once, and returns
    /// at the first hit; otherwise it makes a new action. An existing Save under File bound to
    /// another framework action does not match, so a second Save is added.
    /// </summary>
    private static void EnsureGlobalAction(System.Collections.Generic.IList<GlobalAction> galist, string ActionName, MenuGroup MenuGroup, FrameworkRuntimeAction frameworkRuntimeAction)
    {
      foreach (var item in galist)
      {
        if (item.Name == ActionName && item.MenuGroup == MenuGroup &&
          item.ExecuteFrameworkRuntimeAction == frameworkRuntimeAction)
          return;

      }
      //not found, create it
      var ga = new GlobalAction(MenuGroup.ServiceProvider());
      // The new action takes its service provider from the group, not from the caller.
      ga.Name = ActionName;
      ga.MenuGroup = MenuGroup;
      ga.ExecuteFrameworkRuntimeAction = frameworkRuntimeAction;

    
    }
    // Constructors
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public GlobalAction(global::Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) :
        base(serviceProvider)
    {
      try
      {
      }
      catch (global::System.Exception)
      {
        // If the constructor body throws, the partly built object goes to Deinitialize before the
        // exception is rethrown.
        this.Deinitialize(serviceProvider);
        throw;
      }
    }

    /// <summary>
    /// This constructor is made for efficient internal use,
    /// it cannot be recommended for user classes.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public GlobalAction(global::Eco.ObjectImplementation.IContent content) :
        base(content)
    {
    }

    /// <summary>
    /// Creates a standalone instance (do not use this for Content-managed objects, instead use the
    /// normal constructor with arguments (classname)(IEcoService, RelationInfo)).
    /// Mainly useful for serialization purposes or other special circumstances.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public GlobalAction():
        base()
    {
      // A standalone instance has no managed content, so it gets an EcoOfflineValues store for its
      // member values.
      eco_Content = new global::Eco.ObjectImplementation.EcoOfflineValues();
    }

    #region Eco generated
    
    // Setters and getters
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public override void set_MemberByIndex(int index, object value)
    {
      base.set_MemberByIndex(index, value);
    }
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public override object get_MemberByIndex(int index)
    {
      return base.get_MemberByIndex(index);
    }
  
    /// <summary>
    /// Eco loopback indices
    /// </summary>
    public struct Eco_LoopbackIndices
    {
      /// <summary>Index number of the first stored Eco member</summary>
      public const int Eco_FirstMember = 50;
      /// <summary>
      /// GlobalAction adds no stored members: its first index, 50, equals its member count, and
      /// slots below 50 belong to inherited members.
      /// </summary>
      public const int Eco_MemberCount = Eco_FirstMember +  0;
    }
    #endregion
  }
}
