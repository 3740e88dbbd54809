/*
 * Models one database table as an ECO object whose values all live in eco_Content, the backing
 * content, rather than in fields of its own. Each property reads or writes that content by a fixed
 * member index, 0 to 8, which matches the constants in Eco_LoopbackIndices. Three constructors
 * decide where the content comes from: an ECO service's content factory, a caller-supplied
 * content, or a detached offline store. Once set, the content cannot be replaced through
 * ILoopBack2.SetContent, and property change subscriptions are forwarded to it.
 */
namespace Eco.Modlr.DbReverse
{
    ///<summary>
    ///Represents a table in a database.
    ///</summary>
    [global::Eco.UmlCodeAttributes.UmlElement(Id = "8433b941-c55b-437e-975b-ecddb891cabe")]
    [global::Eco.UmlCodeAttributes.UmlTaggedValue("Eco.DefaultStringRepresentation", "self.Name")]
    public class Table : global::Eco.ObjectImplementation.ILoopBack3, global::Eco.ObjectImplementation.ILoopBack2, global::Eco.ObjectImplementation.ILoopBack, global::Eco.ObjectRepresentation.IObjectProvider, global::Eco.ObjectRepresentation.IEcoObject, global::System.ComponentModel.INotifyPropertyChanged
    {
        ///<summary>
        ///Implements the object, carries the data and all methods related to persistence management etc.
        ///</summary>
        protected global::Eco.ObjectImplementation.IContent eco_Content;
        
        ///<summary>
        ///Initializes a new instance of the <see cref="global::Eco.Modlr.DbReverse.Table"/> class.
        ///</summary>
        ///<param name="serviceProvider">Source of Eco services.</param>
        [global::System.CodeDom.Compiler.GeneratedCode(@"ECO", @"7.0.0.0")]
        public Table(global::Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider)
        {
            // Initialize builds content only when eco_Content is still null, so it must run before
            // any property is read or written.
            this.Initialize(serviceProvider);
            try
            {
            }
            catch (global::System.Exception)
            {
                // If anything fails after Initialize, Deinitialize lets the factory know, and the
                // bare throw rethrows the exception with its original stack trace.
                this.Deinitialize(serviceProvider);
                throw;
            }
        }
        
        ///<summary>
        ///Initializes a new instance of the <see cref="global::Eco.Modlr.DbReverse.Table"/> class.
        ///</summary>
        ///<param name="content">Will provide backing store for the new instance.</param>
        [global::System.CodeDom.Compiler.GeneratedCode(@"ECO", @"7.0.0.0")]
        public Table(global::Eco.ObjectImplementation.IContent content)
        {
            // The supplied content is stored before AssertLoopbackUnassigned is called on it; an
            // exception from that call escapes this constructor.
            this.eco_Content = content;
            content.AssertLoopbackUnassigned();
        }
        
        /// <summary>
        /// With no service provider, EcoOfflineValues serves as the backing store, and the
        /// properties still work because they use the OfflineAware accessors on it.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode(@"ECO", @"7.0.0.0")]

        public Table()
        {
            this.eco_Content = new global::Eco.ObjectImplementation.EcoOfflineValues();
        }
        
        ///<summary>
        ///The index used to access members using indices.
        ///</summary>
        public partial struct Eco_LoopbackIndices
        {
            ///<summary>
            ///First member. Used when addressing members by index.
            ///</summary>
            public const int Eco_FirstMember = 0; 
            
            ///<summary>SystemTable</summary>
            public const int SystemTable = 0;
            ///<summary>IsLinkTable</summary>
            public const int IsLinkTable = 1;
            ///<summary>Name</summary>
            public const int Name = 2;
            ///<summary>ForeignKeys</summary>
            public const int ForeignKeys = 3;
            ///<summary>Schema</summary>
            public const int Schema = 4;
            ///<summary>Indexes</summary>
            public const int Indexes = 5;
            ///<summary>PrimaryKey</summary>
            public const int PrimaryKey = 6;
            ///<summary>Database</summary>
            public const int Database = 7;
            ///<summary>Columns</summary>
            public const int Columns = 8;
            
            ///<summary>
            ///Number of members for this object. Used when addressing members by index.
            ///</summary>
            public const int Eco_MemberCount = 9; // Number of attributes plus number of roles, there are no methods here
        }

        /// <summary>
        /// Throws IndexOutOfRangeException for every index; the properties below bypass it by
        /// calling the content directly.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode(@"ECO", @"7.0.0.0")]
        public virtual void set_MemberByIndex(int index, object value)
        {
            throw new global::System.IndexOutOfRangeException();
        }
        
        /// <summary>
        /// Throws IndexOutOfRangeException for every index, like set_MemberByIndex, so members are
        /// read only through the typed properties.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode(@"ECO", @"7.0.0.0")]
        public virtual object get_MemberByIndex(int index)
        {
            throw new global::System.IndexOutOfRangeException();
        }
        
        /// <summary>
        /// Member index 0 must equal Eco_LoopbackIndices.SystemTable; the getter unboxes the stored
        /// value as bool, and the setter passes the member name along with the index.
        /// </summary>
        [global::Eco.UmlCodeAttributes.UmlElement(Id = "66689c74-4b7a-4b9d-b6ae-fbaa703a4efa", Index = 0)]
        [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.0.0.0")]
        public bool SystemTable
        {
            get
            {
                return ((global::System.Boolean)(this.eco_Content.get_MemberByIndex_OfflineAware(0, typeof(global::System.Boolean))));
            }
            set
            {
                this.eco_Content.set_MemberByIndex_OfflineAware(0, value, "SystemTable");
            }
        }

        /// <summary>
        /// Member index 1 must equal Eco_LoopbackIndices.IsLinkTable; it is read and written
        /// through the content like SystemTable.
        /// </summary>
        [global::Eco.UmlCodeAttributes.UmlElement(Id = "ae8357e2-d963-4f24-a92d-b91dcea8896c", Index = 1)]
        [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.0.0.0")]
        public bool IsLinkTable
        {
            get
            {
                return ((global::System.Boolean)(this.eco_Content.get_MemberByIndex_OfflineAware(1, typeof(global::System.Boolean))));
            }
            set
            {
                this.eco_Content.set_MemberByIndex_OfflineAware(1, value, "IsLinkTable");
            }
        }

        /// <summary>
        /// Member index 2; the class-level tagged value self.Name makes this the object's default
        /// string representation.
        /// </summary>
        [global::Eco.UmlCodeAttributes.UmlElement(Id = "e0f7f4bc-6115-47c3-922b-3c88fa494ba9", Index = 2)]
        [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.0.0.0")]
        public global::System.String Name
        {
            get
            {
                return ((global::System.String)(this.eco_Content.get_MemberByIndex_OfflineAware(2, typeof(global::System.String))));
            }
            set
            {
                this.eco_Content.set_MemberByIndex_OfflineAware(2, value, "Name");
            }
        }

        /// <summary>
        /// Member index 3; there is no setter, so foreign keys are added or removed through the
        /// returned list, whose contents the content keeps.
        /// </summary>
        [global::Eco.UmlCodeAttributes.UmlElement("AssociationEnd", Id = "08ca8169-95ed-4c9d-8595-5c02e7e7e85e", Index = 3)]
        [global::Eco.UmlCodeAttributes.UmlMetaAttribute("association", typeof(global::Eco.Modlr.DbReverse.DbReversePackage.TableTableForeignKeyForeignKeys), Index = 1)]
        [global::Eco.UmlCodeAttributes.UmlMetaAttribute("multiplicity", "1..*")]
        [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.0.0.0")]
        public global::Eco.ObjectImplementation.IEcoList<global::Eco.Modlr.DbReverse.ForeignKey> ForeignKeys
        {
            get
            {
                return ((global::Eco.ObjectImplementation.IEcoList<global::Eco.Modlr.DbReverse.ForeignKey>)(this.eco_Content.get_MemberByIndex_OfflineAware(3, typeof(global::Eco.ObjectImplementation.IEcoList<global::Eco.Modlr.DbReverse.ForeignKey>))));
            }
        }

        /// <summary>
        /// Member index 4, the only settable association; Database is derived from it, so changing
        /// Schema also changes what Database returns.
        /// </summary>
        [global::Eco.UmlCodeAttributes.UmlElement("AssociationEnd", Id = "2e59f751-dd3a-4912-8fc2-985b49c0d6da", Index = 4)]
        [global::Eco.UmlCodeAttributes.UmlMetaAttribute("association", typeof(global::Eco.Modlr.DbReverse.DbReversePackage.TableTablesSchemaSchema), Index = 1)]
        [global::Eco.UmlCodeAttributes.UmlMetaAttribute("multiplicity", "1")]
        [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.0.0.0")]
        public global::Eco.Modlr.DbReverse.Schema Schema
        {
            get
            {
                return ((global::Eco.Modlr.DbReverse.Schema)(this.eco_Content.get_MemberByIndex_OfflineAware(4, typeof(global::Eco.Modlr.DbReverse.Schema))));
            }
            set
            {
                this.eco_Content.set_MemberByIndex_OfflineAware(4, value, "Schema");
            }
        }

        /// <summary>
        /// Member index 5; read-only list like ForeignKeys, and PrimaryKey is derived by searching
        /// it.
        /// </summary>
        [global::Eco.UmlCodeAttributes.UmlElement("AssociationEnd", Id = "70d276f2-c8cb-4ab1-b3e6-907d1cfe45e0", Index = 5)]
        [global::Eco.UmlCodeAttributes.UmlMetaAttribute("association", typeof(global::Eco.Modlr.DbReverse.DbReversePackage.TableTableIndexIndexes), Index = 1)]
        [global::Eco.UmlCodeAttributes.UmlMetaAttribute("multiplicity", "1..*")]
        [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.0.0.0")]
        public global::Eco.ObjectImplementation.IEcoList<global::Eco.Modlr.DbReverse.Index> Indexes
        {
            get
            {
                return ((global::Eco.ObjectImplementation.IEcoList<global::Eco.Modlr.DbReverse.Index>)(this.eco_Content.get_MemberByIndex_OfflineAware(5, typeof(global::Eco.ObjectImplementation.IEcoList<global::Eco.Modlr.DbReverse.Index>))));
            }
        }

        /// <summary>
        /// Member index 6, derived by OCL as the first of Indexes whose primaryKey is true, and
        /// null when there is none under multiplicity 0..1. For example, with indexes IX_name (not
        /// primary) and PK_id (primary), it returns PK_id.
        /// </summary>
        [global::Eco.UmlCodeAttributes.UmlElement("AssociationEnd", Id = "8d19b822-f335-4fda-a30b-0c2af253f65d", Index = 6)]
        [global::Eco.UmlCodeAttributes.UmlMetaAttribute("association", typeof(global::Eco.Modlr.DbReverse.DbReversePackage.IndexPrimaryKeyTablePKTable), Index = 1)]
        [global::Eco.UmlCodeAttributes.UmlMetaAttribute("multiplicity", "0..1")]
        [global::Eco.UmlCodeAttributes.UmlTaggedValue("Eco.DerivationOCL", "self.Indexes->select(i|i.primaryKey)->first")]
        [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.0.0.0")]
        public global::Eco.Modlr.DbReverse.Index PrimaryKey
        {
            get
            {
                return ((global::Eco.Modlr.DbReverse.Index)(this.eco_Content.get_MemberByIndex_OfflineAware(6, typeof(global::Eco.Modlr.DbReverse.Index))));
            }
        }

        /// <summary>
        /// Member index 7, derived by OCL as self.Schema.Database; there is no setter, so set
        /// Schema to change it.
        /// </summary>
        [global::Eco.UmlCodeAttributes.UmlElement("AssociationEnd", Id = "a91bcb9d-ff10-4efc-8f69-eb54c31a6f6f", Index = 7)]
        [global::Eco.UmlCodeAttributes.UmlMetaAttribute("association", typeof(global::Eco.Modlr.DbReverse.DbReversePackage.TableAllTablesDatabaseDatabase), Index = 0)]
        [global::Eco.UmlCodeAttributes.UmlMetaAttribute("multiplicity", "1")]
        [global::Eco.UmlCodeAttributes.UmlTaggedValue("Eco.DerivationOCL", "self.Schema.Database")]
        [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.0.0.0")]
        public global::Eco.Modlr.DbReverse.Database Database
        {
            get
            {
                return ((global::Eco.Modlr.DbReverse.Database)(this.eco_Content.get_MemberByIndex_OfflineAware(7, typeof(global::Eco.Modlr.DbReverse.Database))));
            }
        }

        /// <summary>
        /// Member index 8, the last one; Eco_MemberCount of 9 equals this index plus one.
        /// </summary>
        [global::Eco.UmlCodeAttributes.UmlElement("AssociationEnd", Id = "f95ded54-bfb2-4068-b626-d1b46c14cfe6", Index = 8)]
        [global::Eco.UmlCodeAttributes.UmlMetaAttribute("association", typeof(global::Eco.Modlr.DbReverse.DbReversePackage.ColumnColumnsTableTable), Index = 1)]
        [global::Eco.UmlCodeAttributes.UmlMetaAttribute("multiplicity", "1..*")]
        [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.0.0.0")]
        public global::Eco.ObjectImplementation.IEcoList<global::Eco.Modlr.DbReverse.Column> Columns
        {
            get
            {
                return ((global::Eco.ObjectImplementation.IEcoList<global::Eco.Modlr.DbReverse.Column>)(this.eco_Content.get_MemberByIndex_OfflineAware(8, typeof(global::Eco.ObjectImplementation.IEcoList<global::Eco.Modlr.DbReverse.Column>))));
            }
        }
        
        #region IObjectProvider implementation
        
        /// <summary>
        /// Explicit interface version; it returns the same content object as the public AsIObject
        /// below.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.0.0.0")]
        global::Eco.ObjectRepresentation.IObject global::Eco.ObjectRepresentation.IObjectProvider.AsIObject()
        {
            return this.eco_Content.AsIObject();
        }
        
        #endregion

        #region ILoopBack2 implementation
        
        /// <summary>
        /// Allows content to be set only once: a second call, or a call on a Table built with
        /// content already in place, throws InvalidOperationException.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.0.0.0")]
        void global::Eco.ObjectImplementation.ILoopBack2.SetContent(global::Eco.ObjectImplementation.IContent content)
        {
            if (this.eco_Content != null)
            {
                throw new global::System.InvalidOperationException();
            }
            
            this.eco_Content = content;
        }
        
        #endregion

        #region ILoopBack3 implementation
        
        /// <summary>
        /// Returns the backing content, which is null if Initialize has not yet assigned it.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode("ECO", "7.0.0.0")]
        global::Eco.ObjectImplementation.IContent global::Eco.ObjectImplementation.ILoopBack3.GetContent()
        {
            return this.eco_Content;
        }
        
        #endregion

        #region IEcoObject implementation
        
        [global::System.CodeDom.Compiler.GeneratedCode(@"ECO", @"7.0.0.0")]
        public virtual global::Eco.ObjectRepresentation.IObjectInstance AsIObject()
        {
            return this.eco_Content.AsIObject();
        }
        #endregion
        
        /// <summary>
        /// Handlers are attached to the content, not to this object, so the content must implement
        /// INotifyPropertyChanged or the cast throws InvalidCastException.
        /// </summary>
        event global::System.ComponentModel.PropertyChangedEventHandler global::System.ComponentModel.INotifyPropertyChanged.PropertyChanged
        {
            add
            {
                ((global::System.ComponentModel.INotifyPropertyChanged)this.eco_Content).PropertyChanged += value;
            }
            remove
            {
                ((global::System.ComponentModel.INotifyPropertyChanged)this.eco_Content).PropertyChanged -= value;
            }
        }
        
        /// <summary>
        /// Does nothing when content already exists. Otherwise it asks the service provider for the
        /// content factory and passes this object to CreateContent. LoopbackValid is then called on
        /// eco_Content, so CreateContent must have assigned it, for example through SetContent.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCode(@"ECO", @"7.0.0.0")]
        protected virtual void Initialize(global::Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider)
        {
            if (this.eco_Content == null)
            {
                global::Eco.ObjectImplementation.IInternalObjectContentFactory contentFactory = serviceProvider.GetEcoService<global::Eco.ObjectImplementation.IInternalObjectContentFactory>();
                contentFactory.CreateContent(this);
                this.eco_Content.LoopbackValid();
            }
        }
        
        [global::System.CodeDom.Compiler.GeneratedCode(@"ECO", @"7.0.0.0")]
        protected virtual void Deinitialize(global::Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider)
        {
            // If the content has been assigned this loopback is valid and there is nothing to do
            // If the content has not been assigned, we have to notify the factory that content creation has failed
            if (this.eco_Content == null)
            {
                // The factory is looked up again from the same service provider, because
                // Initialize keeps no reference to it.
                global::Eco.ObjectImplementation.IInternalObjectContentFactory contentFactory = serviceProvider.GetEcoService<global::Eco.ObjectImplementation.IInternalObjectContentFactory>();
                contentFactory.CreateContentFailed(this.eco_Content, this);
                this.eco_Content = null;
            }
        } 
    }
}
