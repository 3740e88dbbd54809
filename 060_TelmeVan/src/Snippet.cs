/*
 * Models a snippet as an ECO object. It holds a name, an author, a description, an id, five Has
 * flags, and composite lists of SnippetPart and Replacer children. Both constructors that build a
 * new object call ObjectCreated, which gives the snippet a fresh GUID string in id. The
 * content-based constructor does not, so it keeps whatever id the content holds. ApplySnippet does
 * no work itself; it hands the snippet to the IModlrUIEvents service found through the object's
 * service provider. Every property goes through eco_Content at a slot number that must match
 * Eco_LoopbackIndices.
 */
namespace TelmeVan
{
  using System;
  using Eco.ObjectImplementation;
  using Eco.ModelLayer;
  using Eco.ObjectRepresentation;
	using Eco.PersistenceLayer;
using Eco.UmlCodeAttributes;

/// <summary>
	/// ECO class TelmeVan.Snippet (id=9e5b8a6c-dcf1-4575-8059-08e7621cbad4)
	/// </summary>
  [global::Eco.UmlCodeAttributes.ChecksumAttribute(-398658344)]
  [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id = "9e5b8a6c-dcf1-4575-8059-08e7621cbad4")]
  [global::Eco.UmlCodeAttributes.PreserveAttribute]
  public class Snippet : MdrSuper
  {
    /// <summary>
    /// Model operation whose only job is to notify the UI event service. The snippet itself is
    /// passed, so the handler reads its parts, replacers and flags directly from this object.
    /// </summary>
    [UmlElement(Id = "ebd95b27-664d-4563-9261-dc9c991656cb")]
    public void ApplySnippet()
    {
      // Works only when the object is attached to a service provider that supplies IModlrUIEvents.
      // The service is looked up again on every call and not cached.
      this.AsIObject().ServiceProvider.GetEcoService<IModlrUIEvents>().ApplySnippetApplyButtonPressed(this);
    }

    #region Contructors and initializers

    /// <summary>
    /// Constructor for a new object attached to a service provider; it assigns the id inside the
    /// try block.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    public Snippet(IEcoServiceProvider serviceProvider) : 
        base(serviceProvider)
    {
      // Only ObjectCreated runs here, so a failure while assigning the id is the case the catch
      // handles.
      try
      {
                  // Initialize all complex attributes.
        this.ObjectCreated();
      }
      catch (Exception __ex)
      {
        // Deinitializes the partly built snippet against the same provider, and the bare throw
        // rethrows the original exception unchanged.
        this.Deinitialize(serviceProvider);
        throw;
      }
    }
    
    /// <summary>
    /// Wraps existing content without calling ObjectCreated, so no new id is generated and the id
    /// already in the content stays as it is.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    public Snippet(IContent content) : 
        base(content)
    {
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    public Snippet() : 
        base()
    {
      // Gives the object its EcoOfflineValues store first. ObjectCreated writes id through
      // eco_Content, so the store must exist before that call.
      this.eco_Content = new EcoOfflineValues();
      // Called after the store is set, so the id setter has somewhere to write.
      this.ObjectCreated();
    }

    /// <summary>
    /// Sets id to Guid.NewGuid().ToString(), the 36-character hyphenated form, for example
    /// "xxxxxxxx-xxxx-xxxx-xxxx-xxxxxxxxxxxx". Every call overwrites the previous id, so two
    /// snippets created one after the other get different ids.
    /// </summary>
    private void ObjectCreated()
    {
      id = System.Guid.NewGuid().ToString();
    }
    #endregion

    #region Eco_LoopbackIndicies

    /// <summary>
    /// Slot numbers for each member; these must stay equal to the literal indices in the property
    /// accessors.
    /// </summary>
    public struct Eco_LoopbackIndices {
      /// <summary>
      /// Members start at slot 2, so slots 0 and 1 are not used by this class's own members.
      /// </summary>
      public const int Eco_FirstMember  = 2;
      public const int Author  = 2;
      public const int HasClass  = 3;
      public const int HasClassFeatures  = 4;
      public const int HasViewColumns  = 5;
      public const int Description  = 6;
      /// <summary>
      /// The lowercase name matches the property id and its slot 7.
      /// </summary>
      public const int id  = 7;
      public const int HasAction  = 8;
      public const int Name  = 9;
      public const int HasViewModel  = 10;
      public const int SnippetParts  = 11;
      public const int Replacers  = 12;
      /// <summary>
      /// The members fill slots 2 through 12, so the count is 13.
      /// </summary>
      public const int Eco_MemberCount  = 13;
    }
    #endregion

    #region Get and Set Members by index

    /// <summary>
    /// Both index overrides only forward to the base class, which holds the storage.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    public override void set_MemberByIndex  (Int32 index, Object value)
    {
      base.set_MemberByIndex(index, value);
    }
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    public override Object get_MemberByIndex(Int32 index)
    {
      return base.get_MemberByIndex(index);
    }
    #endregion

    #region ECO Properties

    /// <summary>
    /// ECO property TelmeVan.Snippet.Author (id=1a223d4b-6bca-4dcd-b73e-d93db969e97d)
    /// </summary>
    [global::Eco.UmlCodeAttributes.UmlTaggedValue("Eco.AllowNULL", "True")]
    [global::Eco.UmlCodeAttributes.UmlElement(Id = "1a223d4b-6bca-4dcd-b73e-d93db969e97d", Index = 2)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    public string Author
    {
      get
      {
        // Slot 2. Tagged to allow null, so a snippet may have no author.
        return (string)this.eco_Content.get_MemberByIndex_OfflineAware(2, typeof(string));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(2, value, "Author");
      }
    }
                
    /// <summary>
    /// ECO property TelmeVan.Snippet.HasClass (id=2cab2c2a-79e9-4be9-9698-8429e133af6d)
    /// </summary>
    [global::Eco.UmlCodeAttributes.UmlElement(Id = "2cab2c2a-79e9-4be9-9698-8429e133af6d", Index = 3)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    public bool HasClass
    {
      get
      {
        // Slot 3, the first of five boolean flags. The value is unboxed with a direct cast from
        // what the store returns.
        return (bool)this.eco_Content.get_MemberByIndex_OfflineAware(3, typeof(bool));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(3, value, "HasClass");
      }
    }
                
    /// <summary>
    /// ECO property TelmeVan.Snippet.HasClassFeatures (id=3acaedf2-12a1-4e03-b977-f8176110b58c)
    /// </summary>
    [global::Eco.UmlCodeAttributes.UmlElement(Id = "3acaedf2-12a1-4e03-b977-f8176110b58c", Index = 4)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    public bool HasClassFeatures
    {
      get
      {
        return (bool)this.eco_Content.get_MemberByIndex_OfflineAware(4, typeof(bool));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(4, value, "HasClassFeatures");
      }
    }
                
    /// <summary>
    /// ECO property TelmeVan.Snippet.HasViewColumns (id=4fe9044c-c50b-41c1-8807-a42ca3cc1303)
    /// </summary>
    [global::Eco.UmlCodeAttributes.UmlElement(Id = "4fe9044c-c50b-41c1-8807-a42ca3cc1303", Index = 5)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    public bool HasViewColumns
    {
      get
      {
        return (bool)this.eco_Content.get_MemberByIndex_OfflineAware(5, typeof(bool));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(5, value, "HasViewColumns");
      }
    }
                
    /// <summary>
    /// ECO property TelmeVan.Snippet.Description (id=721a6e99-8423-4287-bcd4-73f377c52863)
    /// </summary>
    [global::Eco.UmlCodeAttributes.UmlTaggedValue("Eco.Length", "-1")]
    [global::Eco.UmlCodeAttributes.UmlTaggedValue("Eco.PMapper", "StringAsText")]
    [global::Eco.UmlCodeAttributes.UmlElement(Id = "721a6e99-8423-4287-bcd4-73f377c52863", Index = 6)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    public string Description
    {
      get
      {
        // Slot 6. Its tags give the length and persistence mapping for the stored text.
        return (string)this.eco_Content.get_MemberByIndex_OfflineAware(6, typeof(string));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(6, value, "Description");
      }
    }
                
    /// <summary>
    /// ECO property TelmeVan.Snippet.id (id=d444c8e2-2e3d-49d8-b369-b332127597d7)
    /// </summary>
    [global::Eco.UmlCodeAttributes.UmlTaggedValue("Eco.AllowNULL", "True")]
    [global::Eco.UmlCodeAttributes.UmlElement(Id = "d444c8e2-2e3d-49d8-b369-b332127597d7", Index = 7)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    public string id
    {
      get
      {
        // Slot 7. It is filled automatically by ObjectCreated for new objects, and the setter also
        // lets callers replace it.
        return (string)this.eco_Content.get_MemberByIndex_OfflineAware(7, typeof(string));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(7, value, "id");
      }
    }
                
    /// <summary>
    /// ECO property TelmeVan.Snippet.HasAction (id=dadd5f2a-76dc-460a-b660-3fb36bc15a3d)
    /// </summary>
    [global::Eco.UmlCodeAttributes.UmlElement(Id = "dadd5f2a-76dc-460a-b660-3fb36bc15a3d", Index = 8)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    public bool HasAction
    {
      get
      {
        return (bool)this.eco_Content.get_MemberByIndex_OfflineAware(8, typeof(bool));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(8, value, "HasAction");
      }
    }
                
    /// <summary>
    /// ECO property TelmeVan.Snippet.Name (id=f0936e06-160b-473a-be82-2fe866a12a1d)
    /// </summary>
    [global::Eco.UmlCodeAttributes.UmlTaggedValue("Eco.AllowNULL", "True")]
    [global::Eco.UmlCodeAttributes.UmlElement(Id = "f0936e06-160b-473a-be82-2fe866a12a1d", Index = 9)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    public string Name
    {
      get
      {
        // Slot 9. Tagged to allow null, like Author and id.
        return (string)this.eco_Content.get_MemberByIndex_OfflineAware(9, typeof(string));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(9, value, "Name");
      }
    }
                
    /// <summary>
    /// ECO property TelmeVan.Snippet.HasViewModel (id=f54d0dbe-6f28-4ef5-8017-a08fd8a34f30)
    /// </summary>
    [global::Eco.UmlCodeAttributes.UmlElement(Id = "f54d0dbe-6f28-4ef5-8017-a08fd8a34f30", Index = 10)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    public bool HasViewModel
    {
      get
      {
        return (bool)this.eco_Content.get_MemberByIndex_OfflineAware(10, typeof(bool));
      }
      set
      {
        this.eco_Content.set_MemberByIndex_OfflineAware(10, value, "HasViewModel");
      }
    }
                
    /// <summary>
    /// ECO property TelmeVan.Snippet.SnippetParts (id=253adba5-cbba-4aab-a577-01fbf914c772)
    /// </summary>
    [global::Eco.UmlCodeAttributes.UmlMetaAttribute("multiplicity", "0..*")]
    [global::Eco.UmlCodeAttributes.UmlMetaAttribute("association", typeof(global::ExtendedModelLayerPackage.SnippetSnippetSnippetPartSnippetParts), Index = 1)]
    [global::Eco.UmlCodeAttributes.UmlMetaAttribute("aggregation", global::Eco.UmlRt.AggregationKind.Composite)]
    [global::Eco.UmlCodeAttributes.UmlElement("AssociationEnd", Id = "253adba5-cbba-4aab-a577-01fbf914c772", Index = 11)]
    [global::Eco.UmlCodeAttributes.UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    public global::Eco.ObjectImplementation.IEcoList<SnippetPart> SnippetParts
    {
      get
      {
        // Read-only composite list at slot 11. It shares its association type with
        // SnippetPart.Snippet, so adding a part here and setting that part's Snippet describe the
        // same link.
        return (global::Eco.ObjectImplementation.IEcoList<SnippetPart>)this.eco_Content.get_MemberByIndex_OfflineAware(11, typeof(global::Eco.ObjectImplementation.IEcoList<SnippetPart>));
      }
    }
                
    /// <summary>
    /// ECO property TelmeVan.Snippet.Replacers (id=8ede4d0a-9de1-4240-89a7-972d5bed25d3)
    /// </summary>
    [global::Eco.UmlCodeAttributes.UmlMetaAttribute("multiplicity", "0..*")]
    [global::Eco.UmlCodeAttributes.UmlMetaAttribute("association", typeof(global::ExtendedModelLayerPackage.ReplacerReplacersSnippetSnippet), Index = 1)]
    [global::Eco.UmlCodeAttributes.UmlMetaAttribute("aggregation", global::Eco.UmlRt.AggregationKind.Composite)]
    [global::Eco.UmlCodeAttributes.UmlElement("AssociationEnd", Id = "8ede4d0a-9de1-4240-89a7-972d5bed25d3", Index = 12)]
    [global::Eco.UmlCodeAttributes.UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    public global::Eco.ObjectImplementation.IEcoList<Replacer> Replacers
    {
      get
      {
        // Read-only composite list at slot 12, the last member slot, owning this snippet's
        // Replacer objects.
        return (global::Eco.ObjectImplementation.IEcoList<Replacer>)this.eco_Content.get_MemberByIndex_OfflineAware(12, typeof(global::Eco.ObjectImplementation.IEcoList<Replacer>));
      }
    }
    #endregion
  }
}
