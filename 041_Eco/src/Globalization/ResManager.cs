using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Resources;
using System.Reflection;

namespace Eco.Globalization
{
	/// <summary>
	/// Name of the resource. This allow the implicit naming of the resource in the resource assembly.
	/// The recommended way of defining a resource name for the assembly is to use this attribute.
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly)]
	public sealed class ResourceNameAttribute : Attribute
	{
		private string resourceName;

		public ResourceNameAttribute(string resourceName)
		{
			this.resourceName = resourceName;
		}

		/// <summary>
		/// Name of the resource file that should be used.
		/// </summary>
		public string ResourceName
		{
			get
			{
				return resourceName;
			}
		}
	}

	/// <summary>
	/// Handles resource file access
	/// </summary>
	public sealed class ResManager
	{
    private ResManager()
    {
    }

    // support for per assembly strings that applications can access using their naming convention
    private static readonly Dictionary<System.Reflection.Assembly, ResourceManager> assemblyDictionary = new Dictionary<Assembly, ResourceManager>();

    private static int _uniqueRes = 0;

    /// <summary>
    /// Creates one ResourceManager per assembly and caches it; lookup and creation happen under one
    /// lock. The name comes from ResourceNameAttribute, or else from the assembly's simple name. A
    /// missing resource shows up only at GetString time, as MissingManifestResourceException.
    /// </summary>
    private static ResourceManager EnsuredResMgr(System.Reflection.Assembly asm)
    {
      ResourceManager resMan;
      // thread safe as we lock the loading of the resource asembly
      lock (assemblyDictionary)
      {
        if (!assemblyDictionary.TryGetValue(asm, out resMan))
        {
           string resourceName = null;
      		 var customAttributes = asm.GetCustomAttributes(typeof(ResourceNameAttribute), false);
      		 if (customAttributes.Length != 0)
      			resourceName = ((ResourceNameAttribute)customAttributes[0]).ResourceName;
						if (resourceName == null) 
							{
								resourceName = asm.GetName().Name;
							}
           resMan = new ResourceManager(resourceName, asm);
           assemblyDictionary.Add(asm, resMan);
        }
      }
      return resMan;
    }

		public static string GetStringFromObject(object requestingObject, string key)
		{
			if (requestingObject != null)
				return GetString(requestingObject.GetType(), key);
			// A null requester gets this fixed text instead of an exception.
			return "null object in GetString";
		}
    /// <summary>
    /// Translation from resource key to string
    /// </summary>
    /// <param name="requestingType">Type of object requesting translation</param>
    /// <param name="key">resource key</param>
    /// <returns>translated text</returns>
    public static string GetString(Type requestingType, string key)
    {
      var resMan = EnsuredResMgr(requestingType.Assembly);
      if (resMan == null)
        return "Resource missing. Cannot translate [" + key + "]";
      string res=null;
    	try
    		{ 
    		res = resMan.GetString(key);
    		// A key missing from existing resources yields a visible placeholder. For example, key
    		// "Save" in assembly "App" gives "[Save - App]".
    		if (res == null)
    			{
    				res = "[" + key + " - " + requestingType.Assembly.GetName().Name + "]";
    			}
    		}
    	catch (MissingManifestResourceException)  
    		{ // ignore and return empty text
					// When the resources themselves are missing, a public static string property
					// named after the key is tried instead. If that fails, the result is an empty
					// string.
					try 
	          { // try get static property {key} from text object
							PropertyInfo info = requestingType.GetProperty(key);
							if (info != null)
							{
			          	MethodInfo infoGet = info.GetGetMethod();
							  if (infoGet != null && infoGet.IsStatic)
							  {
							  	 string prop = infoGet.Invoke(null, new object[] {}) as string;
							  	 if (prop != null)
							  	  return prop;
							  }
							}
					  } 
			      catch 
					  {
						  // ignore exceptions coming from propertyinfo.Get, 
						  // like reflectiontypeloadexception when object in property is resource object
						  // that is outside the updated assembly and is then not resolved.
						}
				// Counts lookups that fell back to empty text.
				_uniqueRes++;
    			res = "";
    		}
      return res;
    }

    /// <summary>
    /// Attempts to see if we can reasonably guess if this type is from our assembly, by checking the PublicKeyToken used.
    /// In case the type is not available the default is false
    /// </summary>
    /// <param name="t"></param>
    /// <returns></returns>
    public static bool IsTypeOurs(Type t)
    {
      string longname = t.AssemblyQualifiedName;
      // Plain substring test on the assembly-qualified name.
      return longname.Contains("PublicKeyToken=46a833be9e90de8c");
    }

    /// <summary>
    /// Translation from resource key and args to string
    /// </summary>
    /// <param name="requestingObject">Object requesting translation</param>
    /// <param name="key">resource key</param>
    /// <param name="args">any arguments needed for formating</param>
    /// <returns>translated text</returns>
    public static string GetString(object requestingObject, string key, params object[] args)
    {
      string label = GetStringFromObject(requestingObject, key);
      if (args != null && args.Length > 0)
        return String.Format(CultureInfo.CurrentCulture, label, args);
      return label;
    }
  }

    /// <summary>
    /// Adds support for a descriptive text attribute
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public class LocalizableDescriptionAttribute : DescriptionAttribute
    {
      private bool localized;
			private Type m_classType;
			string _classTypeAsString;
			public LocalizableDescriptionAttribute(string classTypeAsString, string description) : base(description)
			{
				_classTypeAsString = classTypeAsString;
			}
       public LocalizableDescriptionAttribute(Type classType, string description) : base(description)
      	{
        	m_classType = classType;
      	}
		    [Eco.UmlCodeAttributes.Preserve(true, true)]
				public override string Description
        {
            get
            {
                // The translation is computed once and stored in DescriptionValue; after that the
                // translated text is returned.
                if (!localized)
                {
                	if (!String.IsNullOrEmpty(_classTypeAsString) && m_classType == null)
                	{
                		// If the type name cannot be resolved, the untranslated text is returned
                		// and nothing is cached, so resolution is retried on the next read.
                		Type t = Type.GetType(_classTypeAsString);
                		if (t != null)
                			m_classType = t;
                		else
                			return base.DescriptionValue;
                	}
                    // The original description text serves as the resource key.
                    DescriptionValue = ResManager.GetString(m_classType, base.DescriptionValue);
                    localized = true;
                }
                return base.DescriptionValue;
            }
        }

		    [Eco.UmlCodeAttributes.Preserve(true, true)]
      	public Type ClassType
      	{
        	get
        	{
          	return m_classType;
        	}
      	}

    }

    /// <summary>
    /// Adds support for a descriptive group classification attribute
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public class LocalizableCategoryAttribute : CategoryAttribute
    {
      private string m_key;
      private string m_description;
			private Type m_classType;
			string _classTypeAsString;
			public LocalizableCategoryAttribute(string classTypeAsString, string key)
			{
				m_key = key;
					_classTypeAsString = classTypeAsString;
			}
      public LocalizableCategoryAttribute(Type classType, string key)
      {
        m_key = key;
        m_classType = classType;
      }
      protected override string GetLocalizedString(string value)
      {
        // The result is cached in m_description. An unresolvable type name returns the key itself,
        // uncached, so resolution is retried on later calls.
        if (m_description==null)
        {
        	if ((m_classType==null) && !String.IsNullOrEmpty(_classTypeAsString))
        		{
        			Type t = Type.GetType(_classTypeAsString);
        				if (t!=null)
        					m_classType = t;
        					else
        						return m_key;         		
        		}
          m_description = ResManager.GetString(m_classType, m_key);
        }
        return m_description;
      }
      public Type ClassType
      {
        get
        {
          return m_classType;
        }
      }

    }


	/// <summary>
	/// StringResources as a convenient base class
	/// </summary>
	public abstract class StringResources
	{
		/// <summary>
		/// Retrieve text from resources. Should only be used if no other option.
		/// </summary>
		/// <param name="classType"></param>
		/// <param name="key"></param>
		/// <returns></returns>
		public static string GetString(Object classType, string key)
		{
			// Goes through the object overload, so the lookup uses the assembly of classType's
			// runtime type, not of a Type passed in.
			return ResManager.GetString(classType, key);
		}
	}
}
