/*
 * Sets up an ECO object space whose persistence mapper, built in InitializeComponent, is an XML
 * mapper with a replaceable file name. All instances share one type system, built lazily on first
 * request, and UpdateDatabase writes every dirty object on demand.
 */
using System.CodeDom.Compiler;
using System.CodeDom.Compiler;
using Eco.Handles;
using System.ComponentModel;
using Eco.Handles;
using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.UmlCodeAttributes;
using Eco.Persistence;
using ModelMeta;

namespace ModelMeta
{
  [EcoSpace()]
  [UmlTaggedValue("Eco.InitializeNullableStringsToNull","true")]
  [UmlTaggedValue("Eco.GenerateMultiplicityConstraints","true")]
  public class ModelMetaEcoSpace : DefaultEcoSpace
  {
    /// <summary>
    /// Shared by all instances and assigned only inside GetTypeSystemService.
    /// </summary>
    private static Eco.Services.ITypeSystemService typeSystemProvider;
    protected ModelMetaPackage IncludeEcoPackage_ModelMeta_ModelMetaPackage = ((ModelMetaPackage)(null));
    private Eco.Persistence.PersistenceMapperXml persistenceMapperXml2;
    private System.ComponentModel.Container components = null;
    public ModelMetaEcoSpace()
    {
      InitializeComponent();
    }
    public void UpdateDatabase()
    {
      // When no persistence service or dirty list exists, nothing is written.
      if (base.Persistence != null
        && base.DirtyList != null) {
        base.Persistence.UpdateDatabaseWithList<Eco.ObjectRepresentation.IObjectInstance>(base.DirtyList.AllDirtyObjects());
      }
      }
    public static Eco.Services.ITypeSystemService GetTypeSystemService()
    {
      // Double-checked locking: the outer test skips the lock once the type system exists, and the
      // inner test stops two threads that both passed it from building it twice.
      if (typeSystemProvider == null) {
        lock(typeof(ModelMetaEcoSpace)) {
          if (typeSystemProvider == null)
            typeSystemProvider = MakeTypeService(typeof(ModelMetaEcoSpace));
          }
        }
      return typeSystemProvider;
      }
    protected override Eco.Services.ITypeSystemService GetTypeSystemProvider()
    {
      return GetTypeSystemService();
      }
    public void SetFilename(string fileName)
    {
      this.persistenceMapperXml2.FileName = fileName;
      }
    protected override void Dispose(bool disposing)
    {
      if (disposing) {
        // The space is deactivated before its components are disposed.
        this.Active = false;
        if(components != null) {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }
    /// <summary>
    /// The file name starts as "ModelMetaData" until SetFilename replaces it.
    /// </summary>
    private void InitializeComponent()
    {
      this.persistenceMapperXml2 = new Eco.Persistence.PersistenceMapperXml();
      // 
      // persistenceMapperXml2
      // 
      this.persistenceMapperXml2.DebugMode = false;
      this.persistenceMapperXml2.FileName = "ModelMetaData";
      this.persistenceMapperXml2.MultiUser = false;
      // 
      // ModelMetaEcoSpace
      // 
      this.PersistenceMapper = this.persistenceMapperXml2;
    }
  }
}
