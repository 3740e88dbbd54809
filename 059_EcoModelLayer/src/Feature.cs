using System.CodeDom.Compiler;
using Eco.UmlCodeAttributes;

namespace Eco.ModelLayer
{
  /// <summary>
  /// A feature as defined in the UML homepage.
  /// </summary>
  [UmlElement(Id = "641a76b7-b486-43a6-a7e9-5453c22db7db")]
  [Preserve]
  public class Feature : ModelElement {

    /// <summary>
    /// Finds the visibilitystring ("+", "#" or "-") in the front of name and extracts it. Sets visibility.
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public string ExtractVisibility(string name)
    {
      if (name.StartsWith("+"))
      {
        this.Visibility = VisibilityKind.Public;
        name = name.Remove(0, 1);
      }
      if (name.StartsWith("#"))
      {
        this.Visibility = VisibilityKind.Protected;
        name = name.Remove(0, 1);
      }
      if (name.StartsWith("-"))
      {
        this.Visibility = VisibilityKind.Private;
        name = name.Remove(0, 1);
      }

      return name.Trim();
    }

    /// <summary>
    /// Get search result data for display in search dialog.
    /// </summary>
    /// <param name="col">Colum index. </param>
    /// <returns></returns>
    public override string GetSearchRepCol(int col)
    {
      switch (col)
      {
        case 1:
          return Owner?.Name;
        case 2:
          return this.Name;
      }

      return base.GetSearchRepCol(col);
    }

    // We need to override to handle name duplications (where we can get "testname" == "testname", not testname1 which LateUniqify thought was our new name) 
    public override void LateUniqify()
    {
      ModelElement owner = GetOwner();
      if (owner is Class)
      {
        // Hack to keep our class's current name out of the way so that ourselves are not a conflict when we uniqify.
        string tmp = Name;
        Name += "_TempUnlikelyNameToAvoidClashWithSelf";
        Name = ((Class)owner).GetUniqueName(tmp);
      }
    }
    
    [GeneratedCode("ECO", "7.0.0.0")]
    public Feature(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) : 
            base(serviceProvider)
    {
      try
      {
        ObjectCreated();
      }
      catch (System.Exception)
      {
        Deinitialize(serviceProvider);
        throw;
      }
    }
    
    [GeneratedCode("ECO", "7.0.0.0")]
    public Feature(Eco.ObjectImplementation.IContent content) : 
            base(content)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <code>Feature</code> class.
    /// </summary>
    /// <remarks>
    /// Called by ECO at creation time, both for
    /// objects that are created new in the system
    /// and for objects that are created as wrappers
    /// for existing records in the database.<p/>
    /// This constructor is the preferred place to
    /// put initialization code.
    /// </remarks>
    [GeneratedCode("ECO", "7.0.0.0")]
    public Feature()
    {
      eco_Content = new Eco.ObjectImplementation.EcoOfflineValues();
      ObjectCreated();
    }

    /// <summary>
    /// This method is automatically called at creation time.
    /// Note that at this time the direct member variables may not be initialized.
    /// </summary>
    private void ObjectCreated()
    {
      // Assign an unique id
      id = System.Guid.NewGuid().ToString();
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

    [UmlElement(Id = "a5e34942-ebe6-4224-afb7-ccdbe094fdc3", Index = Eco_LoopbackIndices.Visibility)]
    [GeneratedCode("ECO", "7.0.0.0")]
    public VisibilityKind Visibility
    {
      get
      {
        return (VisibilityKind)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Visibility, typeof(VisibilityKind));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Visibility, value, "Visibility");
      }
    }

    [UmlElement(Id = "c27d7b74-88ea-48ca-b2eb-b0715b3d2e30", Index = Eco_LoopbackIndices.id)]
    [GeneratedCode("ECO", "7.0.0.0")]
    public string id
    {
      get
      {
        return (string)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.id, typeof(string));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.id, value, "id");
      }
    }

    [UmlElement("AssociationEnd", Id = "09a7c7b8-388c-48ad-a323-6f47bf6f7185", Index = Eco_LoopbackIndices.Owner)]
    [UmlMetaAttribute("association", typeof(CorePackage.A_1), Index = 0)]
    [UmlMetaAttribute("multiplicity", "1")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.0.0.0")]
    public Classifier Owner
    {
      get
      {
        return (Classifier)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Owner, typeof(Classifier));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Owner, value, "Owner");
      }
    }
    
    //==========================================================================================
    // 
    // Initialization of loopback indices
    // 
    // ECO has generated the following a struct containing indices for all members in this class.
    // This allows for performant implementation of get_MemberByIndex and set_MemberByIndex.
    //==========================================================================================
    /// <summary>
    /// Containing minimum and maximum index values.
    /// </summary>
    [GeneratedCode("ECO", "7.0.0.0")]
    public struct Eco_LoopbackIndices
    {
      /// <summary>
      /// First index.
      /// </summary>
      public const int Eco_FirstMember = 11;

      /// <summary>
      /// visibility  => Visibility
      /// </summary>
      public const int Visibility = 11;
      
      /// <summary>
      /// id  => UmlAttribute_ID
      /// </summary>
      public const int id = 12;

      /// <summary>
      /// owner  => Owner
      /// </summary>
      public const int Owner = 13;

      /// <summary>
      /// Count of members.
      /// </summary>
      public const int Eco_MemberCount = 14;
    }
  }
}
