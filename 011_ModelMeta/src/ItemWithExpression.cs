using System;
using System.CodeDom.Compiler;
using Eco.ObjectImplementation;
using Eco.Handles;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.UmlRt;
using Eco.UmlCodeAttributes;
///Place your solution specific using statements here

namespace ModelMeta
{
  /// <summary>
  /// Code representation of the <c><a href="ecoNetGeneratedCode://ItemWithExpression">ItemWithExpression</a></c> class.
  /// </summary>
  [UmlElement(Id = "8b614c03-fe14-4dc3-8139-70230df61a5a")]
  [UmlTaggedValue("AutoFormClass", "Skip")]
  [Preserve]
  public class ItemWithExpression : BaseClass
  {
    #region Code body
    /// <summary>
    /// This code will run inside a while loop until all dirty objects are deleted and handled
    /// </summary>
    [UmlElement(Id = "3bbae407-67b4-43c9-8f3a-e524ac449724")]
    public void DeleteAndChunkedSave()
    {
      AsIObject().Delete();
      var undoService = EcoServiceHelper.GetUndoService(this.ServiceProvider());
      var persistencesService = EcoServiceHelper.GetPersistenceService(this.ServiceProvider());
      var dirtyListService = EcoServiceHelper.GetDirtyListService(this.ServiceProvider());
      var transactionCounter = 0;
      while (undoService.IsInTransaction)
      {
        transactionCounter++;
        undoService.CommitTransaction();
      }
      while (dirtyListService.AllDirtyObjects().Count > 0)
      {
        var chunk = EcoServiceHelper.GetOclService(this.ServiceProvider()).Evaluate(dirtyListService.AllDirtyObjects(), "self->subsequence(0,1000)") as IObjectList;
        persistencesService.UpdateDatabaseWithList<IObjectInstance>(chunk);
      }
      for (int i = 0; i < transactionCounter; i++)
      {
        undoService.StartTransaction();
      }
    }
    #endregion //Code body
    #region Constructors
    /// <summary>
    /// Creation constructor used to create object from another serviceprovider as in;
    /// var object = new <c>ItemWithExpression</c>(serviceProvider);
    /// </summary>
    /// <param name="serviceProvider">The IEcoServiceProvider from where the object will be created</param>
    [GeneratedCode("ECO", "7.0.0.0")]
    public ItemWithExpression(IEcoServiceProvider serviceProvider) : 
        base(serviceProvider)
    {
      ///Add your code to the constructor here
      try
      {
      }
      catch (System.Exception)
      {
        ///Remove the call to <c>Deinitialize</c> if the rollback of the creation is not wanted
        Deinitialize(serviceProvider);
        throw;
      }
    }    
    /// <summary>
    /// Creation constructor is used internally by the <c>ResolveIObject</c>.
    /// </summary>
    /// <param name="content">The backing content for the object.</param>
    [GeneratedCode("ECO", "7.0.0.0")]
    public ItemWithExpression(Eco.ObjectImplementation.IContent content) : 
        base(content)
    {
    }    
    [GeneratedCode("ECO", "7.0.0.0")]
    public ItemWithExpression() : 
        base()
    {
      this.eco_Content = new Eco.ObjectImplementation.EcoOfflineValues();
    }
    #endregion Constructors
    #region Properties
    /// <summary>
    /// Gets or sets the value of the <c>Name</c> property.
    /// </summary>
    [UmlTaggedValue("Eco.AllowNULL", "True")]
    [UmlElement(Id = "0a7eed5e-63bb-44f2-a9a6-cdab9e07ca17", Index = 1)]
    [GeneratedCode("ECO", "7.0.0.0")]
    public string Name
    {
      get
      {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(1, typeof(string))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(1, value, "Name");
      }
    }
    /// <summary>
    /// Gets the value of the <c>Presentation</c> property.
    /// </summary>
    [UmlTaggedValue("Eco.AllowNULL", "True")]
    [UmlElement(Id = "1f2a773f-f681-4496-88fe-51561fc58ece", Index = 2)]
    [UmlTaggedValue("derived", "True")]
    [UmlTaggedValue("Eco.DerivationOCL", "self.Name")]
    [GeneratedCode("ECO", "7.0.0.0")]
    public string Presentation
    {
      get
      {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(2, typeof(string))));
      }
    }
    /// <summary>
    /// Gets or sets the value of the <c>NameDeCamel</c> property.
    /// </summary>
    [UmlTaggedValue("Eco.AllowNULL", "True")]
    [UmlElement(Id = "24abfc21-ab00-4303-827a-d5acf0726f7e", Index = 3)]
    [GeneratedCode("ECO", "7.0.0.0")]
    public string NameDeCamel
    {
      get
      {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(3, typeof(string))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(3, value, "NameDeCamel");
      }
    }
    /// <summary>
    /// Gets or sets the value of the <c>CodeComment</c> property.
    /// </summary>
    [UmlTaggedValue("Eco.AllowNULL", "True")]
    [UmlElement(Id = "780661f9-00f8-4667-9375-73f976ea5eb1", Index = 4)]
    [GeneratedCode("ECO", "7.0.0.0")]
    public string CodeComment
    {
      get
      {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(4, typeof(string))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(4, value, "CodeComment");
      }
    }
    /// <summary>
    /// Gets or sets the value of the <c>DocumentationAsHtml</c> property.
    /// </summary>
    [UmlElement(Id = "960abd66-90de-4de0-a953-858f107d7466", Index = 5)]
    [UmlTaggedValue("Eco.PMapper", "StringAsText")]
    [UmlTaggedValue("Eco.Length", "-1")]
    [UmlTaggedValue("Eco.AllowNULL", "True")]
    [GeneratedCode("ECO", "7.0.0.0")]
    public string DocumentationAsHtml
    {
      get
      {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(5, typeof(string))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(5, value, "DocumentationAsHtml");
      }
    }
    /// <summary>
    /// Gets or sets the value of the <c>Documentation</c> property.
    /// </summary>
    [UmlElement(Id = "ad7ccbb4-f92b-4b71-8324-3ad3b0918ba8", Index = 6)]
    [UmlTaggedValue("Eco.PMapper", "StringAsText")]
    [UmlTaggedValue("Eco.Length", "-1")]
    [UmlTaggedValue("Eco.BlobType", "RichText")]
    [GeneratedCode("ECO", "7.0.0.0")]
    public string Documentation
    {
      get
      {
        return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(6, typeof(string))));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(6, value, "Documentation");
      }
    }
    /// <summary>
    /// Gets the value of the <c>Expressions</c> property.
    /// </summary>
    [UmlElement("AssociationEnd", Id = "9d879365-2eac-4140-9598-0b65ac48eae3", Index = 7)]
    [UmlMetaAttribute("aggregation", AggregationKind.Composite)]
    [UmlMetaAttribute("association", typeof(ModelMetaPackage.ItemWithExpressionItemWithExpressionExpressionExpressions), Index = 1)]
    [UmlMetaAttribute("multiplicity", "0..*")]
    [UmlTaggedValue("AutoFormMultiLink", "EmbedInDocument")]
    [GeneratedCode("ECO", "7.0.0.0")]
    public Eco.ObjectImplementation.IEcoList<Expression> Expressions
    {
      get
      {
        return ((Eco.ObjectImplementation.IEcoList<Expression>)(this.eco_Content.get_MemberByIndex_OfflineAware(7, typeof(Eco.ObjectImplementation.IEcoList<Expression>))));
      }
    }
    #endregion Properties
    #region Operations
    #endregion Operations
    #region Statepart
    #region Statics
    #endregion Statics
    #region Events
    #endregion Events
    #endregion Statepart
    /// <summary>
    /// Utility struct to access loopback information about this class.
    /// </summary>
    public new struct Eco_LoopbackIndices
    {
      /// <summary>
      /// The index of the first member declared in this class.
      /// </summary>
      public const Int32 Eco_FirstMember = 1;
      /// <summary>
      /// The index of the property <c>ItemWithExpression.Name</c>
      /// </summary>
      public const Int32 Name = 1;
      /// <summary>
      /// The index of the property <c>ItemWithExpression.Presentation</c>
      /// </summary>
      public const Int32 Presentation = 2;
      /// <summary>
      /// The index of the property <c>ItemWithExpression.NameDeCamel</c>
      /// </summary>
      public const Int32 NameDeCamel = 3;
      /// <summary>
      /// The index of the property <c>ItemWithExpression.CodeComment</c>
      /// </summary>
      public const Int32 CodeComment = 4;
      /// <summary>
      /// The index of the property <c>ItemWithExpression.DocumentationAsHtml</c>
      /// </summary>
      public const Int32 DocumentationAsHtml = 5;
      /// <summary>
      /// The index of the property <c>ItemWithExpression.Documentation</c>
      /// </summary>
      public const Int32 Documentation = 6;
      /// <summary>
      /// The index of the property <c>ItemWithExpression.Expressions</c>
      /// </summary>
      public const Int32 Expressions = 7;
      /// <summary>
      /// The member count including all inherited members.
      /// </summary>
      public const Int32 Eco_MemberCount = 8;
    }
    [GeneratedCode("ECO", "7.0.0.0")]
    public override void set_MemberByIndex(int index, object value)
    {
      base.set_MemberByIndex(index, value);
    }
    [GeneratedCode("ECO", "7.0.0.0")]
    public override object get_MemberByIndex(int index)
    {
      return base.get_MemberByIndex(index);
    }
  }
}
