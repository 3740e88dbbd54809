/*
 * Declares a model object under ClassOwned that belongs to at most one StateMachine and holds any
 * number of Trigger objects. StateMachine is the Index=0 end of
 * StateStatesStateMachineStateMachine, matched by StateMachine.States. Triggers is the Index=1 end
 * of TriggerTriggersStateState, matched by Trigger.State. Reads and writes go through eco_Content
 * by the index constants below, and the index overrides forward to ClassOwned.
 */
namespace ModelMeta
{
  using System;
  using System.Timers;
  

  using Eco.Handles;
  
  using Eco.UmlCodeAttributes;
  using Eco.UmlRt;

  using Eco.ObjectImplementation;
  
  using Eco.ObjectRepresentation;

  #region Eco generated

  /// <summary>
  /// Class State
  /// </summary>
  [UmlElementAttribute(Id="20bdaa26-4a8c-4e9a-a753-1dbba527fd9e")]
  public class State: ModelMeta.ClassOwned
  {
    /// <summary>
    /// Own members start at 13, after the inherited slots, and Eco_MemberCount 15 counts all of
    /// them. These literals must stay equal to the Index values on the properties and be renumbered
    /// by hand if ClassOwned's member count changes.
    /// </summary>
    public struct Eco_LoopbackIndices
    {
      public const int Eco_FirstMember = 13;
      public const int StateMachine = 13;
      public const int Triggers = 14;
      public const int Eco_MemberCount = 15;
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.0.0.0")]
    public State(IEcoServiceProvider serviceProvider)
      : base(serviceProvider)
    {
      try
      {
      }
      catch (Exception)
      {      
        Deinitialize(serviceProvider);
        throw;
      }
    }
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.0.0.0")]
    public State(IContent content): base(content)
    {
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.0.0.0")]
    public State(): base()
    {
      // With no provider or content, a new EcoOfflineValues becomes the store that every accessor
      // below uses. It is assigned after base() has run.
      eco_Content = new EcoOfflineValues();
    }

    

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.0.0.0")]
    public override void set_MemberByIndex(int index, object value)
    {
      base.set_MemberByIndex(index, value);
    }
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.0.0.0")]
    public override object get_MemberByIndex(int index)
    {
      return base.get_MemberByIndex(index);
    }
    
    [UmlElementAttribute("AssociationEnd", Id="22cfff22-0559-41db-9521-a46390fb3472", Index=13)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.0.0.0")]
    [UmlMetaAttributeAttribute("association", typeof(ModelMetaPackage.StateStatesStateMachineStateMachine), Index=0)]
    [UmlMetaAttributeAttribute("multiplicity", "0..1")]
    public StateMachine StateMachine
    {
        get
        {
                return (StateMachine) eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.StateMachine, typeof(StateMachine));
        }
        set
        {
                eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.StateMachine, value, "StateMachine");
        }
    }
    
    [UmlElementAttribute("AssociationEnd", Id="8afe7e95-4a78-41ac-a63a-7ed298e5f2e8", Index=14)]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.0.0.0")]
    [UmlMetaAttributeAttribute("association", typeof(ModelMetaPackage.TriggerTriggersStateState), Index=1)]
    [UmlMetaAttributeAttribute("multiplicity", "0..*")]
    [UmlTaggedValueAttribute("AutoFormMultiLink", "EmbedInDocument")]
    public IEcoList<Trigger> Triggers
    {
        // There is no setter, so the list reference cannot be replaced through this property.
        get
        {
            return  (IEcoList<Trigger>)this.eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Triggers, typeof(IEcoList<Trigger>));
        }
    }
  }

  #endregion
}
