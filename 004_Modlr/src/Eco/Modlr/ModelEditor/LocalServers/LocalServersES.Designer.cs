namespace Eco.Modlr.ModelEditor.LocalServers
{
  using System.ComponentModel;
  using Eco.UmlCodeAttributes;
  using Eco.Services;
  using Eco.ObjectRepresentation;
  using Eco.Handles;
  using Eco.Persistence;
  
  /// <summary>
/// The public interface for the LocalServersES Ecospace
/// </summary>
[Eco.UmlCodeAttributes.EcoSpaceAttribute()]
[Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.InitializeNullableStringsToNull", "true")]
[Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.GenerateMultiplicityConstraints", "true")]
public class LocalServersES : Eco.Handles.DefaultEcoSpace {
        
        private static Eco.Services.ITypeSystemService typeSystemProvider;
        private Eco.Persistence.PersistenceMapperXml persistenceMapperXml1;

    protected global::PackageLocalServers.PackageLocalServersPackage IncludeEcoPackage_PackageLocalServers_PackageLocalServersPackage;

        private System.ComponentModel.Container components = null;

    /// <summary>
/// The constructor for the LocalServersES Ecospace
/// </summary>
public LocalServersES() {
            InitializeComponent();
        }
        
        internal void SetFile(string v)
        {
            persistenceMapperXml1.FileName = v;
        }

        public void UpdateDatabase()
        { if (this.Persistence == null || this.DirtyList == null) return;
                      this.Persistence.UpdateDatabaseWithList(this.DirtyList.AllDirtyObjects());
        }

        /// <summary>
/// Accessor to the TypeSystemService for this Ecospace.
/// </summary>
/// <returns>The shared TypeSystemService.</returns>
/// <remarks>Subclasses may override this method if they want to
/// return a specific TypeSystemService.</remarks>
public static Eco.Services.ITypeSystemService GetTypeSystemService() {
            if ((typeSystemProvider == null)) {
                lock(typeof(Eco.Modlr.ModelEditor.LocalServers.LocalServersES)) {
                    if ((typeSystemProvider == null)) {
                        typeSystemProvider = Eco.Handles.DefaultEcoSpace.MakeTypeService(typeof(Eco.Modlr.ModelEditor.LocalServers.LocalServersES));
                    }
                }
            }
            return typeSystemProvider;
        }
        
        /// <summary>
/// Derived classes should override GetTypeSystemProvider()
/// instead of hiding the static method GetTypeSystemService().
/// </summary>
/// <returns>The shared TypeSystemService</returns>
protected override Eco.Services.ITypeSystemService GetTypeSystemProvider() {
            return GetTypeSystemService();
        }
        
        /// <summary>
/// Releases the unmanaged resources used by the LocalServersES and optionally releases the managed resources
/// </summary>
/// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
protected override void Dispose(bool disposing) {
            if (disposing) {
                this.Active = false;
                if ((components != null)) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        
        /// <summary>
/// Required method for Designer support. Modification of the contents
/// of this method is not supported.
/// </summary>
private void InitializeComponent() {
            this.persistenceMapperXml1 = new Eco.Persistence.PersistenceMapperXml();
            this.PersistenceMapper = this.persistenceMapperXml1;
        }
    }
}
