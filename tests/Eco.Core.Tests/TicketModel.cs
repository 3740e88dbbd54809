// A class with a state machine, as generated code gives it, and its EcoSpace; also compiled into the net48 tests
// of 047's and 008's state pages (tests/Eco.Windows.Forms.Tests, tests/Eco.Web.Tests).
using Eco.Handles;
using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.UmlCodeAttributes;
using ObjectSpaceDemo;

namespace Eco.Core.Tests.States
{
  /// <summary>
  /// Marker package whose UmlMetaAttribute makes Ticket one of its elements. TicketEcoSpace names
  /// it through a field.
  /// </summary>
  [UmlElement("Package")]
  [UmlMetaAttribute("ownedElement", typeof(Ticket))]
  public abstract class TicketPackage
  {
  }

  /// <summary>
  /// A class with a state machine as generated code gives it: initial -> New; New --Activate [self.Approved] / effect--> Active;
  /// Active --Close--> Closed (entry action); the state in the attribute State.
  /// </summary>
  [UmlElement]
  [StateMachine("Life", "<?xml version=\"1.0\" encoding=\"utf-16\"?><StateMachineTransport><Name>Life</Name><StateAttribute>State</StateAttribute>"
    + "<Vertexes><VertexTransport><Name>Initial</Name><Kind>InitialState</Kind></VertexTransport>"
    + "<VertexTransport><Name>New</Name><Kind>RegularState</Kind></VertexTransport>"
    + "<VertexTransport><Name>Active</Name><Kind>RegularState</Kind></VertexTransport>"
    + "<VertexTransport><Name>Closed</Name><Kind>FinalState</Kind><Entry>self.Log := self.Log + ',closed'</Entry></VertexTransport></Vertexes>"
    + "<Transitions><TransitionTransport><Source>Initial</Source><Target>New</Target></TransitionTransport>"
    + "<TransitionTransport><Source>New</Source><Target>Active</Target><Trigger>Activate</Trigger><Guard>self.Approved</Guard><Effect>self.Log := 'activated'</Effect></TransitionTransport>"
    + "<TransitionTransport><Source>Active</Source><Target>Closed</Target><Trigger>Close</Trigger></TransitionTransport></Transitions></StateMachineTransport>")]
  public class Ticket : DemoObject
  {
    /// <summary>
    /// Creates a new Ticket in the given space. The other constructor wraps content that already
    /// exists, as when objects are loaded.
    /// </summary>
    public Ticket(IEcoServiceProvider serviceProvider) : base(serviceProvider) { }
    public Ticket(IContent content) : base(content) { }

    /// <summary>Constants to be used with IObjectStateMachine.IsInState(IStateName stateName)</summary>
    public class Eco_StateMachineConsts
    {
      /// <summary>
      /// These names match the vertex names in the StateMachine XML, and IsInState is asserted
      /// against them.
      /// </summary>
      public static IStateName New = new StateName("New");
      public static IStateName Active = new StateName("Active");
      public static IStateName Closed = new StateName("Closed");
    }

    /// <summary>
    /// State is the StateAttribute of the XML. It has no setter, so only the state machine changes
    /// it.
    /// </summary>
    [UmlElement(Index = 0)]
    [UmlTaggedValue("Eco.IsStateAttribute", "True")]
    public string State
    {
      // Each property reads its value by its UmlElement index, here 0.
      get { return (string)eco_Content.get_MemberByIndex_OfflineAware(0, typeof(string)); }
    }

    [UmlElement(Index = 1)]
    public bool Approved
    {
      get { return (bool)eco_Content.get_MemberByIndex_OfflineAware(1, typeof(bool)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(1, value, "Approved"); }
    }

    [UmlElement(Index = 2)]
    public string Log
    {
      get { return (string)eco_Content.get_MemberByIndex_OfflineAware(2, typeof(string)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(2, value, "Log"); }
    }

    /// <summary>
    /// Fires the trigger by name through the object. If the trigger cannot fire, the call throws
    /// InvalidOperationException, as the tests show.
    /// </summary>
    [UmlElement]
    [UmlTaggedValue("Eco.IsTrigger", "True")]
    public void Activate() { AsIObject().Invoke("Activate", new object[0]); }

    /// <summary>
    /// Asks whether the trigger could fire, guard included, without firing it.
    /// </summary>
    public bool Activate_CanTrigger() { return (bool)(object)AsIObject().StateMachine.CanTrigger("Activate", new object[0]); }

    [UmlElement]
    [UmlTaggedValue("Eco.IsTrigger", "True")]
    public void Close() { AsIObject().Invoke("Close", new object[0]); }
  }

  [EcoSpace]
  public class TicketEcoSpace : DefaultEcoSpace
  {
    /// <summary>
    /// One type system, built once and shared by every TicketEcoSpace.
    /// </summary>
    private static ITypeSystemService typeSystemProvider;

    /// <summary>
    /// The field's type names the package to include in the model, which brings Ticket in.
    /// </summary>
    protected TicketPackage IncludeEcoPackage_Eco_Core_Tests_States_TicketPackage;

    public static ITypeSystemService GetTypeSystemService()
    {
      // Double-checked locking: the outer test skips the lock once the type system is built, and
      // the inner test stops two threads from building it twice.
      if (typeSystemProvider == null)
        lock (typeof(TicketEcoSpace))
          if (typeSystemProvider == null)
            typeSystemProvider = MakeTypeService(typeof(TicketEcoSpace));
      return typeSystemProvider;
    }

    /// <summary>
    /// Each instance returns the shared type system rather than building its own.
    /// </summary>
    protected override ITypeSystemService GetTypeSystemProvider()
    {
      return GetTypeSystemService();
    }
  }
}
