using System;
using System.Collections;
using Eco.UmlRt;
using Eco.UmlRt.Impl;

namespace Eco.ModelLayer
{
  
  public abstract class StateMachineToTransport
  {

    private static VertexTransport CreateState(State state)
    {
      VertexTransport transport = new VertexTransport();
      transport.Name = state.Name;
      // A FinalState is still a State, so it takes this path and has its entry, exit and regions
      // copied like any other state.
      if ((state as FinalState) != null)
        transport.Kind = VertexKind.Final;
      else
        transport.Kind = VertexKind.State;
      if (state.Entry != null)
        transport.Entry = state.Entry.Body;
      if (state.Exit != null)
        transport.Exit = state.Exit.Body;
      transport.Representation = state.GetTaggedValue(EcoTaggedValues.Representation.Tag);
      // Check that the regions are not empty or a statemachine in a state may loop forever.
      ArrayList regions = new ArrayList();
      // Empty regions are dropped here, and NonEmptyRegionCount applies the same rule so that the
      // names stay consistent with the regions that are emitted.
      foreach (Region region in state.Region)
        if (region.Vertex.Count > 0)
          regions.Add(region);
      transport.Regions = new RegionTransport[regions.Count];
      int i = regions.Count;
      while (i-- > 0)
        transport.Regions[i] = CreateRegion(regions[i] as Region);
      return transport;
    }
    
    private static VertexTransport CreateVertex(Vertex vertex)
    {
      if (vertex is State)
        return CreateState(vertex as State);
      else
      {
        VertexTransport transport = new VertexTransport();
        transport.Name = vertex.Name;
        transport.Kind = VertexKind.Pseudostate;
        return transport;
      }
    }
    
	/// <summary>
	/// Count the number of non-empty regions in a state.
	/// </summary>
	/// <param name="state">The state.</param>
	/// <returns>The number of non-empty regions.</returns>
    private static int NonEmptyRegionCount(State state)
    {
      int count = 0;
      foreach(Region region in state.Region)
        if (region.Vertex.Count>0)
          count ++;
      return count;
    }
    
    /// <summary>
    /// Regions that sit directly under the state machine need no prefix when there is only one of
    /// them. Under a state, a region's name is added only when the state has two or more non-empty
    /// regions, which matches the filtering in CreateState. Example: state S with regions A and B
    /// gives "S.A"; with only A non-empty it gives "S".
    /// </summary>
    private static string FullStateMachineName(Region region)
    {
      if (region.State==null)
        // There is no state that the region belongs to.
        // If the number of regions is > 1 use the name of the region in the full name.
        // Otherwise we don't need to add it, as it's the top most region.
        if (region.StateMachine.Region.Count>1)
          return region.Name;
        else
          return string.Empty;
      else
      // The region belongs to a state.
        // If there are more than one non-empty region use the name of the region in the full name.
        if (NonEmptyRegionCount(region.State)>1)
          return FullStateMachineName(region.State)+"."+region.Name;
        else
          return FullStateMachineName(region.State);
    }
    
    /// <summary>
    /// The top-level region yields an empty prefix, so a vertex there is named plainly, for example
    /// "Idle", while a nested one becomes "S.A.Idle".
    /// </summary>
    private static string FullStateMachineName(Vertex vertex)
    {
      string fullname = FullStateMachineName(vertex.Container);
      if (fullname.Length>0)
        fullname += ".";
      return fullname + vertex.Name;
    }
    
    private static TransitionTransport CreateTransition(Transition transition)
    {
      TransitionTransport transport = new TransitionTransport();
      if (transition.Effect!=null)
        transport.Effect = transition.Effect.Body;
      // Guard is dereferenced without a null check, unlike Effect, so every transition must have a
      // guard.
      transport.Guard = transition.Guard.Body;
      // Only have trigger if we can find a method to associate it with.
      if (transition.Trigger is MethodTrigger)
      {
        MethodTrigger trigger = transition.Trigger as MethodTrigger;
        if (trigger.Method != null)
          transport.Trigger = (transition.Trigger as MethodTrigger).Method.RuntimeName;
      }

      // throw an ex if source or target state is null
      if (transition.Source == null)
        throw new ArgumentException(ModelLayerStringRes.TransitionHasNoSource(transition.id));
      if (transition.Target == null)
        throw new ArgumentException(ModelLayerStringRes.TransitionHasNoTarget(transition.id));
      transport.Source = FullStateMachineName(transition.Source);
      transport.Target = FullStateMachineName(transition.Target);
      if (!string.IsNullOrEmpty(transition.GuardConstraints))
        transport.GuardConstraints = transition.GuardConstraints;
      return transport;
    }
    
    private static RegionTransport InitRegion(string name, Region region, RegionTransport regionTransport)
    {
      regionTransport.Name = name;
      if (region.StateAttribute != null)
        regionTransport.StateAttribute = region.StateAttribute.RuntimeName;
      // The arrays are sized before filling so that the transport's element order matches the
      // model's collection order.
      regionTransport.Vertexes = new VertexTransport[region.Vertex.Count];
      int i = region.Vertex.Count;
      while(i-- > 0)
        regionTransport.Vertexes[i] = CreateVertex(region.Vertex[i] as Vertex);
      regionTransport.Transitions = new TransitionTransport[region.Transition.Count];
      int j = region.Transition.Count;
      while(j-- > 0)
        regionTransport.Transitions[j] = CreateTransition(region.Transition[j]);
      return regionTransport;
    }
    
    private static RegionTransport CreateRegion(Region region)
    {
      return InitRegion(region.Name, region, new RegionTransport());
    }
    
    public static StateMachineTransport CreateTransport(StateMachine stateMachine)
    {
      if (stateMachine == null)
        throw new ArgumentNullException("statemachine");
      // The transport is built from Region[0], so a machine with zero regions or with more than
      // one is rejected.
      if (stateMachine.Region.Count != 1)
      {
        string ownername = "";
        if (stateMachine.Owner != null)
          ownername = " " + stateMachine.Name + " " + stateMachine.Owner.Name;
        throw new ArgumentException(ModelLayerStringRes.sMustBeExactlyOneRegion, "statemachine" + ownername);
      }
      // The "as" cast only succeeds if StateMachineTransport derives from RegionTransport, because
      // InitRegion returns the same instance it was given.
      StateMachineTransport stateMachineTransport = InitRegion(stateMachine.Name, stateMachine.Region[0], new StateMachineTransport()) as StateMachineTransport;
      return stateMachineTransport;
    }
    
    public static string CreateTransportString(StateMachine statemachine)
    {
      // The serializer writes into an in-memory StringWriter, so the whole XML document is
      // returned as a single string.
      System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(StateMachineTransport));
      System.IO.StringWriter sw = new System.IO.StringWriter();
      System.Xml.XmlTextWriter writer = new System.Xml.XmlTextWriter(sw);
      serializer.Serialize(writer, CreateTransport(statemachine));
      return sw.ToString();
    }
  } // Class
} // Namespace  
