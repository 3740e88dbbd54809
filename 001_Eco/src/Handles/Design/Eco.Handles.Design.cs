/*
 * Keeps the IDE's option settings as name/value strings and supplies property manipulators that
 * fill in designer property values. The options are static: the static constructor seeds defaults,
 * overlays whatever the per-user registry key holds, and writes the merged set back, so later
 * reads need no registry access. Typed getters parse the stored strings and fall back to a default
 * when a value is empty. Each manipulator overrides SetPropertyValue. Some build a
 * "<Name>.allInstances" expression from a model feature; others find an earlier component through
 * a filter, set it on the owning component, and log the change.
 */
using System;using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Reflection;
using System.Collections.Specialized;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using Eco.Handles;
using Eco.UmlRt;
using Eco.UmlCodeAttributes;
using Eco.Ide;
using Eco.Services;
using Eco.WinForm;
namespace Eco.Handles.Design
{
  public sealed class EcoIdeOptions
  {
    /// <summary>
    /// StringDictionary stores its keys in lowercase, so lookups here ignore case.
    /// </summary>
    private static StringDictionary settings; // Name->Value
    /// <summary>
    /// Records the casing a name was last written with, so the registry gets readable names back,
    /// since settings.Keys only yields lowercase.
    /// </summary>
    private static StringDictionary settingsName; // Name(Lowercase)->Name(SameCase)
    private EcoIdeOptions()
    {
    }

    /// <summary>
    /// The order matters. Registry values replace the defaults because they are loaded after
    /// SetDefaults, and saving afterwards writes any default the registry did not yet hold.
    /// </summary>
    static EcoIdeOptions()
    {
      settings = new StringDictionary();
      settingsName = new StringDictionary();
      SetDefaults();
      LoadSettingsFromRegistry();
      SaveSettingsToRegistry();
    }

    /// <summary>
    /// Writes only when the name is new or its value differs, so SettingsChanged runs only on a
    /// real change. The casing of the latest caller's name replaces the stored casing.
    /// </summary>
    private static void SetInternalValue(string name,string value)
    {
      if (!settings.ContainsKey(name) || settings[name] != value)
      {
        settings[name] = value;
        settingsName[name] = name;
        SettingsChanged();
      }
    }

    /// <summary>
    /// Maps a lowercase key such as "designerautocompile" back to "DesignerAutoCompile". An unknown
    /// name comes back unchanged.
    /// </summary>
    private static string GetSettingName(string name)
    {
      if (settingsName.ContainsKey(name))
        return settingsName[name];
      return name;
    }

    /// <summary>
    /// Booleans are stored as "true"/"false" text and parsed later by Boolean.TryParse, which
    /// ignores case.
    /// </summary>
    private static void SetDefaults()
    {
      SetInternalValue("DesignerAutoCompile","true");
      SetInternalValue("DesignerAutoHookup","false");
      SetInternalValue("DesignerShowTaskHints","false");
      SetInternalValue("EcoMaxClassesInHint","20");
      SetInternalValue("ContextAgentLog","true");
      SetInternalValue("ContextValidation","true");
      SetInternalValue("AlwaysShowEcoMenu","true");
      SetInternalValue("ModelValidationNodes","true");
      SetInternalValue("EnableContextAgent","true");
      SetInternalValue("ValidatePostCompile","false");
      SetInternalValue("CSharpFilePerClass", "true");
      SetInternalValue("DelphiFilePerClass", "false");
      SetInternalValue("UnitNamePattern", "{0}Unit");
      SetInternalValue("SyncOnIdle", "false");
      SetInternalValue("SyncOnCompile", "true");
      SetInternalValue("SyncOnGoto", "true");
      SetInternalValue("DebugCodeGen", "false");
      SetInternalValue("DefaultPluralSuffix", "s");
    }

    /// <summary>
    /// These names must match the strings used in SetDefaults for the typed getters to find a
    /// seeded value. LastWizardPreset has no default, so it reads as "" until it is set.
    /// </summary>
    public sealed class Constants
    {
      public const string OptionAutoCompile = "DesignerAutoCompile";
      public const string OptionAutoHookup = "DesignerAutoHookup";
      public const string OptionShowTaskHints = "DesignerShowTaskHints";
      public const string OptionMaxClasses = "EcoMaxClassesInHint";
      public const string OptionContextAgentLog = "ContextAgentLog";
      public const string OptionContextValidation = "ContextValidation";
      public const string OptionAlwaysShowEcoMenu = "AlwaysShowEcoMenu";
      public const string OptionModelValidationNodes = "ModelValidationNodes";
      public const string OptionEnableContextAgent = "EnableContextAgent";
      public const string OptionValidatePostCompile = "ValidatePostCompile";
      public const string OptionCSharpFilePerClass = "CSharpFilePerClass";
      public const string OptionDelphiFilePerClass = "DelphiFilePerClass";
      public const string OptionUnitNamePattern = "UnitNamePattern";
      public const string OptionSyncOnIdle = "SyncOnIdle";
      public const string OptionSyncOnCompile = "SyncOnCompile";
      public const string OptionSyncOnGoto = "SyncOnGoto";
      public const string OptionGenerateDebugCode = "DebugCodeGen";
      public const string OptionDefaultPluralSuffix = "DefaultPluralSuffix";

      public const string LastWizardPreset = "LastWizardPreset";

      private Constants()
      {
      }

    }

    /// <summary>
    /// Writes every setting as a string value under the per-user key, using the casing recorded in
    /// settingsName.
    /// </summary>
    public static void SaveSettingsToRegistry()
    {
      using (Microsoft.Win32.RegistryKey key=EcoRegistry.GetEcoUserKey())
      {
        foreach (string setting in settings.Keys)
          key.SetValue(GetSettingName(setting),settings[setting]);
      }
    }

    private static void LoadSettingsFromRegistry()
    {
      using (Microsoft.Win32.RegistryKey key=EcoRegistry.GetEcoUserKey())
      {
        // Every value name under the key is imported, including names that have no default.
        // ToString turns non-string registry values into text.
        foreach (string valueName in key.GetValueNames())
          SetInternalValue(valueName,key.GetValue(valueName).ToString());
      }
    }

		/// <summary>
		/// Returns false only when a compile was attempted and failed. In every other case,
		/// including when no rebuild is needed, it returns true.
		/// </summary>
		internal static bool AutoCompileProject(IServiceProvider site)
		{
		  bool doCompile;
      bool unresolved=false;
			bool result=true;
			IIdeService ide=(IIdeService) EcoIdeIntegration.GetService(typeof(IIdeService));
			IIdeProject project=ide.GetOwningProject(site);
		  try
		  {
		    doCompile=GetOptionBool(Constants.OptionAutoCompile);
		  }
		  catch
		  {
		    unresolved=true;
		    doCompile=false;
		  }
      if (IdeHelper.ProjectNeedsRebuild(project))
			{
        if (unresolved)
        {
          // The user is asked only when the option was unresolved and the project needs a rebuild.
          // Answering No leads to the recommendation message below.
          doCompile=MessageBox.Show(
              DesignStringRes.sBinariesWrong,
              DesignStringRes.sAutoCompileRecommended,
              MessageBoxButtons.YesNo)==DialogResult.Yes;
			  }
			  if (doCompile)
			  {
			    result=project.CompileProject();
			    if (!result)
			    {
            IMessageService ims=(IMessageService) EcoIdeIntegration.GetService(typeof(IMessageService));
            ims.AddMessage(DesignStringRes.sAutoCompileFailed);
			    }
			  }
        else
          MessageHelper.AddMessage(DesignStringRes.sAutoCompileRecommended);
			}
		  return result;
		}

    /// <summary>
    /// An unknown name yields "" instead of null, so the typed getters then return their default.
    /// </summary>
    public static string GetOptionValue(string name)
    {
      if (settings.ContainsKey(name))
        return settings[name];
      return "";
    }
    
    public static bool GetOptionBool(string name)
    {
      return GetOptionBool(name,false);
    }

    public static int GetOptionInt(string name)
    {
      return GetOptionInt(name,0);
    }

    /// <summary>
    /// For example, "20" gives 20 and a missing value gives defaultValue. Text like "abc" gives 0,
    /// because TryParse sets its out value to 0 on failure and overwrites the default.
    /// </summary>
    public static int GetOptionInt(string name,int defaultValue)
    {
      int i=defaultValue;
      string s=GetOptionValue(name);
      if (s!=null && s.Length>0)
        Int32.TryParse(s,out i);
      return i;
    }

    /// <summary>
    /// A missing value gives defaultValue. Text that TryParse cannot read gives false, since
    /// TryParse sets the out value to false on failure.
    /// </summary>
    public static bool GetOptionBool(string name,bool defaultValue)
    {
      bool b=defaultValue;
      string s=GetOptionValue(name);
      if (s!=null && s.Length>0)
        Boolean.TryParse(s,out b);
      return b;
    }

    /// <summary>
    /// bool.ToString writes "True"/"False", which Boolean.TryParse reads back despite the casing
    /// difference.
    /// </summary>
    public static void SetOptionBool(string name,bool value)
    {
      SetInternalValue(name,value.ToString());
    }

    public static void SetOptionInt(string name,int value)
    {
      SetInternalValue(name,value.ToString());
    }

    public static void SetOptionValue(string name,string value)
    {
      SetInternalValue(name,value);
    }

    /// <summary>
    /// Called by SetInternalValue after each real change. It has no body, so changes only update
    /// memory until SaveSettingsToRegistry runs.
    /// </summary>
    private static void SettingsChanged()
    {
    }

    /// <summary>
    /// Gives the seeded "20" unless it is overridden. It returns 0 only if the value is empty.
    /// </summary>
    internal static int MaxClassesInHint()
    {
      return GetOptionInt(Constants.OptionMaxClasses);
    }

    internal static bool AutoHookupComponents()
    {
      return GetOptionBool(Constants.OptionAutoHookup);
    }

    internal static bool ShowTaskHints()
    {
      return GetOptionBool(Constants.OptionShowTaskHints);
    }

    /// <summary>
    /// The fallback true applies only when the stored value is empty, because SetDefaults always
    /// seeds this name.
    /// </summary>
    internal static bool ContextAgentLog()
    {
      return GetOptionBool(Constants.OptionContextAgentLog,true);
    }

    internal static bool ContextValidation()
    {
      return GetOptionBool(Constants.OptionContextValidation,false);
    }

    public static bool AlwaysShowEcoMenu()
    {
      return GetOptionBool(Constants.OptionAlwaysShowEcoMenu,false);
    }
    public static bool ModelValidationNodes()
    {
      return GetOptionBool(Constants.OptionModelValidationNodes,false);
    }

    public static bool EnableContextAgent()
    {
      return GetOptionBool(Constants.OptionEnableContextAgent,true);
    }

    public static string DefaultPluralSuffix()
    {
      return GetOptionValue(Constants.OptionDefaultPluralSuffix);
    }
    
    public static bool ValidatePostCompile()
    {
      return GetOptionBool(Constants.OptionValidatePostCompile,false);
    }
  }
  /// <summary>
  /// GetNamedFeature goes from the invoking component, as IStaticContext, to its static UML type,
  /// passes that through HandleUtils.ItemType, and looks up the feature named by the property. A
  /// null at any step returns null.
  /// </summary>
  public abstract class EcoManipulator : AbstractManipulator
  {
    protected IFeature GetNamedFeature(PropertyParams propertyParams)
    {
      IStaticContext staticContext = propertyParams.InvokingComponent as IStaticContext;
      if (staticContext==null)
        return null;
      IClassifier contextType=staticContext.StaticUmlType;
      if (contextType==null)
        return null;
      contextType=HandleUtils.ItemType(contextType);
      if (contextType==null)
        return null;
      return contextType.Features.GetItemByName(propertyParams.Name);
    }
  }
  /// <summary>
  /// Fills the property with an expression over the feature's type. The cast throws
  /// InvalidCastException when the named feature is not an IStructuralFeature.
  /// </summary>
  sealed internal class EnumExpressionManipulator : EcoManipulator
  {
    public override void SetPropertyValue(PropertyParams propertyParams)
    {
      if (propertyParams==null) throw new ArgumentNullException("propertyParams");
      IStructuralFeature feature =
        (IStructuralFeature) GetNamedFeature(propertyParams);
      if (feature==null)
        return;
      string expr = feature.Type_.Name;
      // Keeps the text after the last dot, so "Model.Color" gives "Color.allInstances". With no
      // dot, LastIndexOf returns -1, and -1 + 1 keeps the whole name.
      expr = expr.Substring(expr.LastIndexOf('.') + 1);
      string expression=expr + ".allInstances";
      propertyParams.SetValue(expression);
    }
  }

  sealed internal class AllInstancesExpressionManipulator : EcoManipulator
  {
    public override void SetPropertyValue(PropertyParams propertyParams)
    {
      if (propertyParams == null)  throw new ArgumentNullException("propertyParams");
      IFeature feature = GetNamedFeature(propertyParams);
      if (feature==null)
        return;
      // The feature must be an association end, or the cast throws. The class name is used as it
      // is, with no dot stripping.
      IAssociationEnd assocEnd = (IAssociationEnd) feature;
      string expression=assocEnd.Class_.Name + ".allInstances";
      propertyParams.SetValue(expression);
    }
  }

  /// <summary>
  /// Builds the expression straight from the property name, with no model lookup.
  /// </summary>
  sealed internal class ClassAllInstancesExpressionManipulator:EcoManipulator
  {
    public override void SetPropertyValue(PropertyParams propertyParams)
    {
      if (propertyParams == null)  throw new ArgumentNullException("propertyParams");
      string expression=  propertyParams.Name + ".allInstances";
      propertyParams.SetValue(expression);
    }
  }

  /// <summary>
  /// Does nothing when PreviousComponent finds no EcoActionExtender.
  /// </summary>
  sealed internal class EcoActionManipulator : AbstractManipulator
  {
    private class ActionExtenderFilter : IComponentFilter
    {
      public bool CheckFilter(IComponent component)
      {
        return component is EcoActionExtender;
      }
    }

    public override void SetPropertyValue(PropertyParams propertyParams) 
    {
      if (propertyParams==null) throw new ArgumentNullException("propertyParams");
      EcoActionExtender actionExtender = PreviousComponent(propertyParams,new ActionExtenderFilter()) as EcoActionExtender;
      if (actionExtender!=null)
      {
        // Enum.Parse is case-sensitive here and throws on a name that is not a member of
        // EcoAction.
        EcoAction ea=(EcoAction)Enum.Parse(typeof(EcoAction),propertyParams.PropVal);
        actionExtender.SetEcoAction((Component)propertyParams.OwningComponent,ea);
        ContextAgentLogger.LogAction(DesignStringRes.PropertyChanged(ContextAgentLogger.ComponentName(propertyParams.OwningComponent),"EcoAction",ea.ToString()));
      }
    }
  }

  /// <summary>
  /// Shared by the list-action, root-handle and binding-context manipulators.
  /// </summary>
  internal class ListActionExtenderFilter:IComponentFilter
  {
    public bool CheckFilter(IComponent component)
    {
      return component is EcoListActionExtender;
    }
  }

  sealed internal class EcoListActionManipulator : AbstractManipulator
  {
    public override void SetPropertyValue(PropertyParams propertyParams) 
    {
      if (propertyParams==null) throw new ArgumentNullException("propertyParams");
      EcoListActionExtender listActionExtender = PreviousComponent(propertyParams,new ListActionExtenderFilter()) as EcoListActionExtender;
      if (listActionExtender!=null)
      {
        ListAction la=(ListAction)Enum.Parse(typeof(ListAction),propertyParams.PropVal);
        listActionExtender.SetEcoListAction((Component)propertyParams.OwningComponent,la);
        ContextAgentLogger.LogAction(DesignStringRes.PropertyChanged(ContextAgentLogger.ComponentName(propertyParams.OwningComponent),"EcoListAction",la.ToString()));
      }
    }
  }

  sealed internal class ExtendedRootHandleManipulator :AbstractManipulator
  {
    /// <summary>
    /// Returns the first data binding whose source is an ElementHandle, or null when none is.
    /// </summary>
    private ElementHandle ExtractDataSource(Control control)
    {
      foreach (Binding binding in control.DataBindings)
      {
        ElementHandle h=binding.DataSource as ElementHandle;
        if (h!=null)
          return h;
      }
      return null;
    }

    public override void SetPropertyValue(PropertyParams propertyParams) 
    {
      if (propertyParams==null) throw new ArgumentNullException("propertyParams");
      EcoListActionExtender listActionExtender = PreviousComponent(propertyParams,new ListActionExtenderFilter()) as EcoListActionExtender;
      if (listActionExtender!=null)
      {
        Control control=propertyParams.InvokingComponent as Control;
        // The handle from ConnectedHandle is preferred. The data bindings are searched only when
        // it gives null.
        ElementHandle h=EcoWinFormHelper.ConnectedHandle(control);
        if (h==null)
          h=ExtractDataSource(control);
        listActionExtender.SetRootHandle((Component)propertyParams.OwningComponent,h);
        ContextAgentLogger.LogAction(DesignStringRes.PropertyChanged(ContextAgentLogger.ComponentName(propertyParams.OwningComponent),"RootHandle",ContextAgentLogger.ComponentName(h)));
      }
    }
  }
  sealed internal class BindingContextManipulator : AbstractManipulator
  {
    public override void SetPropertyValue(PropertyParams propertyParams) 
    {
      if (propertyParams==null) throw new ArgumentNullException("propertyParams");
      EcoListActionExtender listActionExtender = PreviousComponent(propertyParams,new ListActionExtenderFilter()) as EcoListActionExtender;
      if (listActionExtender!=null)
      {
        // The invoking component becomes the binding context. It is null when the component is not
        // a Control.
        listActionExtender.SetBindingContext((Component)propertyParams.OwningComponent,propertyParams.InvokingComponent as Control);
        ContextAgentLogger.LogAction(DesignStringRes.PropertyChanged(ContextAgentLogger.ComponentName(propertyParams.OwningComponent),"BindingContext",ContextAgentLogger.ComponentName(propertyParams.InvokingComponent)));
      }
    }
  }

  sealed internal class HandleNameManipulator : NameManipulator
  {
    /// <summary>
    /// The types are checked in this order and the first match wins. Any other component gets an
    /// empty prefix.
    /// </summary>
    protected override string GetPrefix(IComponent component)
    {
      if (component is ExpressionHandle)
        return "eh";
      if (component is ReferenceHandle)
        return "rh";
      if (component is CurrencyManagerHandle)
        return "cmh";
      if (component is OclPSHandle)
        return "psh";
      return string.Empty;
    }
  }

  sealed internal class EcoSpaceTypeNameManipulator : AbstractManipulator
  {
    #region Inner type: Filter
    private class Filter:ITypeFilter
    {
      #region ITypeFilter Members
      public bool Accept(Type type)
      {
        // Accepts only types that carry EcoSpaceAttribute.
        return Attribute.GetCustomAttribute(type,typeof(EcoSpaceAttribute))!=null;
      }
			#endregion
    }
    #endregion
     
    public override void SetPropertyValue(PropertyParams propertyParams) 
    {
      if (propertyParams==null)
        throw new ArgumentNullException("propertyParams");
      // When no type passes the filter, the loop body never runs and the property keeps its value.
      IIdeService ide=(IIdeService)EcoIdeIntegration.GetService(typeof(IIdeService));
			// In the unlikely case that we have more than one class attributed as an EcoSpace, take the first one returned from GetFilteredTypes
			foreach (Type type in ide.GetFilteredTypes(propertyParams.InvokingComponent.Site,new Filter()))
			{	
				propertyParams.SetValue(type.FullName);
				break;
			}
    }
  }

  sealed internal class PreviousElementHandleAsRootHandleManipulator : AbstractManipulator
  {
    private class ElementHandleFilter : IComponentFilter
    {
      public bool CheckFilter(IComponent component)
      {
        return (component is ElementHandle);
      }
    }

    public override void SetPropertyValue(PropertyParams propertyParams) 
    {
      if (propertyParams==null) throw new ArgumentNullException("propertyParams");
      // The property is left unchanged when no earlier ElementHandle is found.
      ElementHandle previousElementHandle= PreviousComponent(propertyParams,new ElementHandleFilter()) as ElementHandle;
      if (previousElementHandle!=null)
        propertyParams.SetValue(previousElementHandle);
    }

  }
}
