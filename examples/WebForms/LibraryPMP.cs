using System.IO;
using System.Web.Hosting;
using Eco.Persistence;

namespace WebFormsDemo
{
  /// <summary>
  /// The site's one persistence mapper (the XML file App_Data/library.xml), shared by its EcoSpaces and by
  /// the Web API 2 persistence controller.
  /// </summary>
  public class LibraryPMP : PersistenceMapperProvider
  {
    public LibraryPMP()
    {
      EcoSpaceType = typeof(LibraryEcoSpace);
      PersistenceMapper = new PersistenceMapperXml { FileName = Path.Combine(HostingEnvironment.MapPath("~/App_Data") ?? "App_Data", "library.xml") };
    }
  }
}
