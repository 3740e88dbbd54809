namespace PackageForStuffWithoutMdrSuper {
   using System;
   using System.CodeDom.Compiler;
   using System.Linq;
   using System.ComponentModel;
   using System.Diagnostics;
   using Eco.Handles;
   using Eco.ModelLayer;
   using Eco.ObjectImplementation;
   using Eco.ObjectRepresentation;
   using Eco.Services;
   using Eco.UmlCodeAttributes;

   [UmlElement(Id = "df7aed8f-e31a-4df7-babd-284bca35aa05")]
   [UmlMetaAttribute("association", typeof(TelmeVan.ExtendedModelLayerPackage.NorviRenStartSingletonNorviRenStartSingletonBookMarkedMdrSuperBookMarked))]
   [Preserve]
   [Checksum(828450626)]
   public class BookMark: ILoopBack3 {
      #region Created from C# template for extending Composite with idm properties

      public struct Eco_LoopbackIndices {
          public const int Eco_FirstMember = 0;
          public const int Comment = 0;
          public const int Done = 1;
          public const int BookMarked = 2;
          public const int NorviRenStartSingletonBookMarked = 3;
          public const int Eco_MemberCount = 4;
      }

      /// <summary>
      /// The content of the object
      /// </summary>
      protected IContent eco_Content;
      /// <summary>
      /// Initializes a newly created object from a <see cref="IEcoServiceProvider">service provider</see>.
      /// </summary>
      /// <param name="serviceProvider">The service provider</param>
      /// <remarks>This method exists to initialize transient and local (unpersisted) objects.</remarks>
      [GeneratedCode("ECO", "7.2.0.0")]
      public BookMark(IEcoServiceProvider serviceProvider) {
         Initialize(serviceProvider);
         try {
         } catch (Exception) {
            Deinitialize(serviceProvider);
            throw;
         }
      }
      /// <summary>
      /// Initializes a newly fetched object with the <see cref="IContent">content</see> from a persistence service.
      /// </summary>
      /// <param name="content">Content from a <see cref="IPersistenceService">persistence service</see></param>
      [GeneratedCode("ECO", "7.2.0.0")]
      public BookMark(IContent content) {
         eco_Content = content;
         content.AssertLoopbackUnassigned();
      }
      /// <summary>
      /// Initializes a default object.
      /// </summary>
      [GeneratedCode("ECO", "7.2.0.0")]
      public BookMark() {
         eco_Content = new EcoOfflineValues();
      }

      /// <summary>
      /// Access to a member by index.
      /// Use <see cref="IObjectInstance.Members"/> instead.
      /// </summary>
      [GeneratedCode("ECO", "7.2.0.0")]
      public virtual void set_MemberByIndex(int index, Object value) {
         throw new IndexOutOfRangeException();
      }
      /// <summary>
      /// Access to a member by index.
      /// Use <see cref="IObjectInstance.Members"/> instead;
      /// </summary>
      [GeneratedCode("ECO", "7.2.0.0")]
      public virtual Object get_MemberByIndex(int index) {
         throw new IndexOutOfRangeException();
      }
      /// <summary>
      /// Access to content as IObject.
      /// </summary>
      [GeneratedCode("ECO", "7.2.0.0")]
      IObject IObjectProvider.AsIObject() {
         return eco_Content.AsIObject();
      }
      /// <summary>
      /// Sets the content.
      /// </summary>
      [GeneratedCode("ECO", "7.2.0.0")]
      void ILoopBack2.SetContent(IContent content) {
         if (eco_Content != null) { throw new InvalidOperationException(); }
         eco_Content = content;
      }
      /// <summary>
      /// Gets the content
      /// </summary>
      [GeneratedCode("ECO", "7.2.0.0")]
      IContent ILoopBack3.GetContent() {
         return eco_Content;
      }

      /// <summary>
      /// Access to content as IObject.
      /// The content may be internal, so <see cref="IObjectInstance"/> is returned to avoid security issues.
      /// <see cref="ILoopBack"/> and <see cref="ILoopBack3"/> are not available for the same reason
      /// </summary>
      [GeneratedCode("ECO", "7.2.0.0")]
      public virtual IObjectInstance AsIObject() {
         return eco_Content.AsIObject();
      }
      event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged {
         add {
            ((INotifyPropertyChanged)eco_Content).PropertyChanged += value;
         }
         remove {
            ((INotifyPropertyChanged)eco_Content).PropertyChanged -= value;
         }
      }

      /// <summary>
      /// Initialization after new, local or transient construction. Also see corresponding Deinitialize.
      /// </summary>
      [GeneratedCode("ECO", "7.2.0.0")]
      protected virtual void Initialize(IEcoServiceProvider serviceProvider) {
         if (eco_Content == null) {
            IInternalObjectContentFactory eco_factory = serviceProvider.GetEcoService<IInternalObjectContentFactory>();
            eco_factory.CreateContent(this);
            eco_Content.LoopbackValid();
         }
      }
      /// <summary>
      /// Initialization in case of constructor failure. Also see corresponding Deinitialize.
      /// </summary>
      [GeneratedCode("ECO", "7.2.0.0")]
      protected virtual void Deinitialize(IEcoServiceProvider serviceProvider) {
         if (eco_Content == null) {
            IInternalObjectContentFactory eco_factory = serviceProvider.GetEcoService<IInternalObjectContentFactory>();
            eco_factory.CreateContentFailed(eco_Content, this);
            eco_Content = null;
         }
      }
      #endregion

      #region Methods
      [UmlElement(Id = "9a90e235-06e4-4b88-a1c4-da9c45bd089f")]
      public void Open(string filter) {
         if(BookMarked!=null)
            Eco.Services.EcoServiceHelper.GetEcoService<TelmeVan.IModlrUIEvents>(this.AsIObject().ServiceProvider).OpenBestEditor(BookMarked,filter);
      }

      #endregion

      #region Generated Properties
       [UmlTaggedValue("Eco.AllowNULL", "True")]
       [UmlElement(Id = "11c359ad-6010-4ecc-90be-8e66c8aa10d3", Index = 0)]
       [GeneratedCode("ECO", "7.2.0.0")]
      public string Comment {
         [DebuggerStepThrough()]
         get {
            return (string)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Comment, typeof(string));
         }
         [DebuggerStepThrough()]
         set {
            eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Comment, value, "Comment");
         }
      }

       /// <summary>
       /// marks if the bookmarke is complete
       /// </summary>
       [UmlElement(Id = "5497979d-f2da-417e-a62e-d6189d870b56", Index = 1)]
       [GeneratedCode("ECO", "7.2.0.0")]
      public bool Done {
         [DebuggerStepThrough()]
         get {
            return (bool)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Done, typeof(bool));
         }
         [DebuggerStepThrough()]
         set {
            eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Done, value, "Done");
         }
      }

       [UmlMetaAttribute("AssociationEndInner", 2)]
      public MdrSuper BookMarked {
         [DebuggerStepThrough()]
         get {
            return (MdrSuper)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.BookMarked, typeof(MdrSuper));
         }
      }

       [UmlMetaAttribute("AssociationEndInner", 3)]
      public NorviRenStartSingleton NorviRenStartSingletonBookMarked {
         [DebuggerStepThrough()]
         get {
            return (NorviRenStartSingleton)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.NorviRenStartSingletonBookMarked, typeof(NorviRenStartSingleton));
         }
      }
   #endregion Generated Properties
   }
}
