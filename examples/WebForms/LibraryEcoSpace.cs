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
  /// The site's EcoSpace: the library model, kept in an XML file (App_Data/library.xml of the site, or
  /// the file LibraryEcoSpace.FileName names).
  /// </summary>
  [EcoSpace]
  public class LibraryEcoSpace : DefaultEcoSpace
  {
    private static ITypeSystemService typeSystemProvider;

    public static string FileName;

    protected LibraryPackage IncludeEcoPackage_WebFormsDemo_LibraryPackage;

    public LibraryEcoSpace()
    {
      string file = FileName ?? Path.Combine(HostingEnvironment.MapPath("~/App_Data") ?? ".", "library.xml");
      PersistenceMapper = new PersistenceMapperXml { FileName = file };
    }

    public static ITypeSystemService GetTypeSystemService()
    {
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
