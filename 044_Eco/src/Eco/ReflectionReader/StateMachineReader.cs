using System;
using System.Collections.Generic;
using Eco.Interfaces;
using Eco.UmlRt;
using Eco.UmlRt.Impl;

namespace Eco.ReflectionReader
{
	/// <summary>
	/// Reads the state machine transports of a class (the [StateMachine] attributes of generated
	/// code, or 027's StateMachineToTransport) into the runtime state machine of the class: one top
	/// region a transport. Vertex names in transitions are full names (see State.FullName); a
	/// trigger names a method of the class, which gets the trigger in its Triggers. A region
	/// without state attribute or initial state is kept, but an object has no state in it. Errors
	/// are logged to the type system.
	/// </summary>
	public static class StateMachineReader
	{
		public static void Read(string name, IList<StateMachineTransport> transports, UmlClass umlClass)
		{
			if (transports == null || transports.Count == 0 || umlClass == null)
				return;
			try
			{
				StateMachine stateMachine = new StateMachine(name);
				Dictionary<string, MethodTrigger> triggers = new Dictionary<string, MethodTrigger>();
				foreach (StateMachineTransport transport in transports)
				{
					Dictionary<string, State> vertices = new Dictionary<string, State>();
					List<KeyValuePair<Region, RegionTransport>> regions = new List<KeyValuePair<Region, RegionTransport>>();
					Region region = ReadRegion(transport.Name, transport, stateMachine, "", umlClass, vertices, regions);
					stateMachine.AddRegion(region);
					foreach (KeyValuePair<Region, RegionTransport> r in regions)
						ReadTransitions(r.Key, r.Value, umlClass, vertices, triggers);
				}
				umlClass.StateMachine = stateMachine;
			}
			catch (Exception e)
			{
				umlClass.InitializationError(true, InterfacesStringRes.sErrorInitializingStateMachine(umlClass.Name) + ": " + e.Message);
			}
		}

		private static Region ReadRegion(string name, RegionTransport transport, IRegionContainer container, string prefix,
			UmlClass umlClass, Dictionary<string, State> vertices, List<KeyValuePair<Region, RegionTransport>> regions)
		{
			Region region = new Region(name, container);
			regions.Add(new KeyValuePair<Region, RegionTransport>(region, transport));
			if (!string.IsNullOrEmpty(transport.StateAttribute))
			{
				IAttribute attribute = umlClass.AllStructuralFeatures.GetItemByName(transport.StateAttribute) as IAttribute;
				if (attribute == null)
					umlClass.InitializationError(true, InterfacesStringRes.sStateAttributeNotAnAttributeOnClass(transport.StateAttribute, umlClass.Name));
				else if (!attribute.IsStateAttribute)
					umlClass.InitializationError(true, InterfacesStringRes.sIsStateAttributeNotSet(attribute.Name, umlClass.Name));
				region.StateAttribute = attribute;
			}
			if (transport.Vertexes == null)
				return region;
			foreach (VertexTransport v in transport.Vertexes)
			{
				string fullName = prefix.Length > 0 ? prefix + "." + v.Name : (v.Name ?? string.Empty);
				State state = new State(v.Name, fullName, v.Kind, region, v.Entry, v.Exit);
				if (vertices.ContainsKey(fullName))
					umlClass.InitializationError(true, InterfacesStringRes.sMultipleVertextesSameName(region.Name, v.Name));
				vertices[fullName] = state;
				region.AddVertex(state);
				if (v.Regions == null)
					continue;
				foreach (RegionTransport inner in v.Regions)
				{
					string innerPrefix = v.Regions.Length > 1 ? fullName + "." + inner.Name : fullName;
					state.AddRegion(ReadRegion(inner.Name, inner, state, innerPrefix, umlClass, vertices, regions));
				}
			}
			return region;
		}

		private static void ReadTransitions(Region region, RegionTransport transport, UmlClass umlClass,
			Dictionary<string, State> vertices, Dictionary<string, MethodTrigger> triggers)
		{
			if (transport.Transitions == null)
				return;
			foreach (TransitionTransport t in transport.Transitions)
			{
				State source;
				State target;
				if (!vertices.TryGetValue(t.Source ?? string.Empty, out source))
				{
					umlClass.InitializationError(true, InterfacesStringRes.sSourceIsNotAVertex(t.Source, ""));
					continue;
				}
				if (!vertices.TryGetValue(t.Target ?? string.Empty, out target))
				{
					umlClass.InitializationError(true, InterfacesStringRes.sTargetIsNotAVertex(t.Target, ""));
					continue;
				}
				MethodTrigger trigger = null;
				if (!string.IsNullOrEmpty(t.Trigger))
				{
					if (source.Kind == VertexKind.InitialState)
						umlClass.InitializationError(true, InterfacesStringRes.sTriggersNotAllowedFromInitialState(umlClass.Name, t.Trigger));
					if (!triggers.TryGetValue(t.Trigger, out trigger))
					{
						IMethod method = umlClass.AllMethods.GetItemByName(t.Trigger);
						if (method == null)
							umlClass.InitializationError(true, InterfacesStringRes.sTriggerIsNotAMethodOnClass(t.Trigger, umlClass.Name));
						else if (!method.IsTrigger)
							umlClass.InitializationError(true, InterfacesStringRes.sIsTriggerNotSet(umlClass.Name, method.Name));
						trigger = new MethodTrigger(t.Trigger, method);
						triggers[t.Trigger] = trigger;
						Method m = method as Method;
						if (m != null)
							m.Triggers.Add(trigger);
					}
				}
				string[] guardConstraints = string.IsNullOrEmpty(t.GuardConstraints) ? null
					: t.GuardConstraints.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
				if (guardConstraints != null)
					for (int i = 0; i < guardConstraints.Length; i++)
						guardConstraints[i] = guardConstraints[i].Trim();
				Transition transition = new Transition(region, source, target, trigger, t.Guard, t.Effect, guardConstraints);
				region.AddTransition(transition);
				source.AddOutgoing(transition);
			}
		}
	}
}
