namespace TurnkeyLocalModel
{
    using Eco.Handles;
    using Eco.Persistence;
    using Eco.Services;
    using Eco.UmlCodeAttributes;
#pragma warning disable 1591, 612, 618
    
    
    /// <summary>
    /// The EcoSpace of the TurnkeyLocalModel package. Its objects are kept in an XML file in the
    /// user's local application data (TurnkeyLocalModel.xml).
    /// </summary>
    [EcoSpace]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.0.0.0")]
    public class TurnkeyLocalModelEcoSpace : Eco.Handles.DefaultEcoSpace
    {
        
        private static ITypeSystemService typeSystemProvider;
        
        protected TurnkeyLocalModelPackage IncludeEcoPackage_TurnkeyLocalModel_TurnkeyLocalModelPackage;
        
        private PersistenceMapperXml persistenceMapperXml1;
        
        public TurnkeyLocalModelEcoSpace()
        {
            this.InitializeComponent();
        }
        
        private void InitializeComponent()
        {
            this.persistenceMapperXml1 = new PersistenceMapperXml();
            this.persistenceMapperXml1.FileName = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "TurnkeyLocalModel.xml");
            this.PersistenceMapper = this.persistenceMapperXml1;
        }
        
        public void UpdateDatabase()
        {
            if ((this.Persistence != null) && (this.DirtyList != null))
            {
                this.Persistence.UpdateDatabaseWithList(this.DirtyList.AllDirtyObjects());
            }
        }
        
        public static new ITypeSystemService GetTypeSystemService()
        {
            if (typeSystemProvider == null)
            {
                lock (typeof(TurnkeyLocalModelEcoSpace))
                {
                    if (typeSystemProvider == null)
                        typeSystemProvider = MakeTypeService(typeof(TurnkeyLocalModelEcoSpace));
                }
            }
            return typeSystemProvider;
        }
        
        protected override ITypeSystemService GetTypeSystemProvider()
        {
            return TurnkeyLocalModelEcoSpace.GetTypeSystemService();
        }
    }
}
