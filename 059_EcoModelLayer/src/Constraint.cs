using System.CodeDom.Compiler;
using Eco.UmlCodeAttributes;

namespace Eco.ModelLayer
{
  /// <summary>
  /// A constraint as defined in the UML home pages.
  /// </summary>  
  [UmlElement(Id = "c5888cfb-026a-4125-92a7-3533d502d349")]
  [UmlTaggedValue("Eco.DefaultColor", "-939458561")]
  [Preserve]
  public class Constraint : ModelElement
  {


    #region EditConstraintExpressionListener
    public static System.Action<Constraint> OnEditConstraintExpression;
    [UmlElement(Id = "f5575f15-463f-4ac8-aca4-295e1a664315")]
    public void BringUpOclEditor()
    {
      OnEditConstraintExpression?.Invoke(this);
    }
    #endregion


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
    public Constraint(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) : 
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
    public Constraint(Eco.ObjectImplementation.IContent content) : 
            base(content)
    {
      ObjectFetched();
    }

    /// <summary>
    /// Initializes a new instance of the <code>Constraint</code> class.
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
    public Constraint()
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
    
    /// <summary>
    /// This method is automatically called when the object is fetched from storage.
    /// </summary>
    private void ObjectFetched()
    {
      if (string.IsNullOrEmpty(id)) // no id yet, fetched from old data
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

    [UmlElement(Id = "0529c370-808f-4270-b79b-4929ddf29124", Index = Eco_LoopbackIndices.Description)]
    [UmlTaggedValue("Eco.Length", "500")]
    [GeneratedCode("ECO", "7.0.0.0")]
    public string Description
    {
      get
      {
        return (string)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Description, typeof(string));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Description, value, "Description");
      }
    }

    [UmlElement(Id = "54e960c4-011f-4c1e-b7cb-496f8b0b1256", Index = Eco_LoopbackIndices.Body)]
    [GeneratedCode("ECO", "7.0.0.0")]
    public Expression Body
    {
      get
      {
        return (Expression)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Body, typeof(Expression));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Body, value, "Body");
      }
    }

    [UmlElement(Id = "83bdaeb2-e223-4fd8-b880-b793c76b51fe", Index = Eco_LoopbackIndices.id)]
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

    [UmlElement(Id = "bcf6d237-c4a9-4d70-875c-d70db8e0510f", Index = Eco_LoopbackIndices.ErrorLevel)]
    [GeneratedCode("ECO", "7.0.0.0")]
    public Eco.Ocl.Support.ErrorLevel ErrorLevel
    {
      get
      {
        return (Eco.Ocl.Support.ErrorLevel)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ErrorLevel, typeof(Eco.Ocl.Support.ErrorLevel));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ErrorLevel, value, "ErrorLevel");
      }
    }

    [UmlElement(Id = "d3f67f19-b158-4b56-93cc-b8e53a338b5f", Index = Eco_LoopbackIndices.IsDeleteConstraint)]
    [UmlMetaAttribute("initialValue", "False")]
    [GeneratedCode("ECO", "7.0.0.0")]
    public bool IsDeleteConstraint
    {
      get
      {
        return (bool)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.IsDeleteConstraint, typeof(bool));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.IsDeleteConstraint, value, "IsDeleteConstraint");
      }
    }

    [UmlElement(Id = "e22c0cbf-13c4-4171-bb89-320118d5d92f", Index = Eco_LoopbackIndices.UsedByGuards)]
    [UmlTaggedValue("derived", "True")]
    [UmlTaggedValue("Eco.DerivationOCL", "self.Transitions->size>0")]
    [GeneratedCode("ECO", "7.0.0.0")]
    public bool UsedByGuards
    {
      get
      {
        return (bool)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.UsedByGuards, typeof(bool));
      }
    }

    [UmlElement("AssociationEnd", Id = "6292c44b-9466-4128-9946-fc0ba7a0d004", Index = Eco_LoopbackIndices.Transitions)]
    [UmlMetaAttribute("association", typeof(CorePackage.ConstraintConstraintsTransitionTransitions), Index = 1)]
    [UmlMetaAttribute("multiplicity", "0..*")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.0.0.0")]
    public Eco.ObjectImplementation.IEcoList<Transition> Transitions
    {
      get
      {
        return (Eco.ObjectImplementation.IEcoList<Transition>)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Transitions, typeof(Eco.ObjectImplementation.IEcoList<Transition>));
      }
    }

    [UmlElement("AssociationEnd", Id = "7ac06bd2-dc68-41fd-9e62-a9ffa8321f85", Index = Eco_LoopbackIndices.ConstrainedTarget)]
    [UmlMetaAttribute("association", typeof(CorePackage.AttributeConstrainedTargetConstraintConstrainedBy), Index = 0)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.0.0.0")]
    public Attribute ConstrainedTarget
    {
      get
      {
        return (Attribute)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ConstrainedTarget, typeof(Attribute));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ConstrainedTarget, value, "ConstrainedTarget");
      }
    }

    [UmlElement("AssociationEnd", Id = "b5678720-031a-46a8-80d1-9633dca5c300", Index = Eco_LoopbackIndices.ConstrainedElement)]
    [UmlMetaAttribute("association", typeof(CorePackage.A_8), Index = 1)]
    [UmlMetaAttribute("multiplicity", "1")]
    [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
    [GeneratedCode("ECO", "7.0.0.0")]
    public Class ConstrainedElement
    {
      get
      {
        return (Class)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ConstrainedElement, typeof(Class));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ConstrainedElement, value, "ConstrainedElement");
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
      /// Comment  => Description
      /// </summary>
      public const int Description = 11;

      /// <summary>
      /// Body
      /// </summary>
      public const int Body = 12;

      /// <summary>
      /// id  => UmlAttribute_ID
      /// </summary>
      public const int id = 13;

      /// <summary>
      /// errorLevel  => ErrorLevel
      /// </summary>
      public const int ErrorLevel = 14;

      /// <summary>
      /// deleteConstraint  => IsDeleteConstraint
      /// </summary>
      public const int IsDeleteConstraint = 15;

      /// <summary>
      /// usedByGuards  => UsedByGuards
      /// </summary>
      public const int UsedByGuards = 16;

      /// <summary>
      /// transitions  => Transitions
      /// </summary>
      public const int Transitions = 17;

      /// <summary>
      /// constraintConstraintsTransition  => ConstrainedTarget
      /// </summary>
      public const int ConstrainedTarget = 18;

      /// <summary>
      /// constraint  => ConstrainedElement
      /// </summary>
      public const int ConstrainedElement = 19;

      /// <summary>
      /// Count of members.
      /// </summary>
      public const int Eco_MemberCount = 20;
    }
  }
}
