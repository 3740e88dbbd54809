/*
 * Holds the library model and the membership users in one EcoSpace type, whose mapper is the
 * shared one LibraryPMP holds. The type system is built once per process and shared by every
 * instance. UpdateDatabase writes all dirty objects.
 */
using System;
using System.IO;
using System.Web.Hosting;
using Eco.Handles;
using Eco.Persistence;
using Eco.Services;
using Eco.UmlCodeAttributes;

namespace WebFormsDemo
{
  /// <summary>
  /// The site's EcoSpace: the library model, kept by the site's persistence mapper (LibraryPMP).
  /// </summary>
  [EcoSpace]
  public class LibraryEcoSpace : DefaultEcoSpace
  {
    private static ITypeSystemService typeSystemProvider;

    protected LibraryPackage IncludeEcoPackage_WebFormsDemo_LibraryPackage;
    // 020's users, for the membership provider of web.config
    protected Eco.Web.AspProviders.EcoAspProviderPackage IncludeEcoPackage_Eco_Web_AspProviders_EcoAspProviderPackage;

    public LibraryEcoSpace()
    {
      PersistenceMapper = PersistenceMapperProvider.GetInstance<LibraryPMP>().PersistenceMapper;
    }

    /// <summary>
    /// Writes nothing when the persistence or dirty-list service is missing. Otherwise all dirty
    /// objects go to the store in one call.
    /// </summary>
    public void UpdateDatabase()
    {
      if ((Persistence != null) && (DirtyList != null))
        Persistence.UpdateDatabaseWithList(DirtyList.AllDirtyObjects());
    }

    public static ITypeSystemService GetTypeSystemService()
    {
      // The second null check inside the lock keeps two first callers from both building the type
      // service.
      if (typeSystemProvider == null)
        lock (typeof(LibraryEcoSpace))
          if (typeSystemProvider == null)
            typeSystemProvider = MakeTypeService(typeof(LibraryEcoSpace));
      return typeSystemProvider;
    }

    protected override ITypeSystemService GetTypeSystemProvider()
    {
      return GetTypeSystemService();
    }
  }
}
