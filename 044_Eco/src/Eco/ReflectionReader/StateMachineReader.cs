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
	/// region a transport. Vertex names in transitions are full names (see UmlState.FullName); a
	/// trigger names a method of the class, which gets the trigger in its Triggers. A region
	/// without state attribute or initial state is kept, but an object has no state in it; the
	/// tagged values IsStateAttribute and IsTrigger are not required (the editor sets neither when
	/// it links a state attribute or a trigger). Wrong names are logged to the type system.
	/// </summary>
	public static class StateMachineReader
	{
		public static void Read(string name, IList<StateMachineTransport> transports, UmlClass umlClass)
		{
			if (transports == null || transports.Count == 0 || umlClass == null)
				return;
			try
			{
				UmlStateMachine stateMachine = new UmlStateMachine(name);
				Dictionary<string, UmlMethodTrigger> triggers = new Dictionary<string, UmlMethodTrigger>();
				foreach (StateMachineTransport transport in transports)
				{
					Dictionary<string, UmlState> vertices = new Dictionary<string, UmlState>();
					List<KeyValuePair<UmlRegion, RegionTransport>> regions = new List<KeyValuePair<UmlRegion, RegionTransport>>();
					UmlRegion region = ReadRegion(transport.Name, transport, stateMachine, "", umlClass, vertices, regions);
					stateMachine.AddRegion(region);
					foreach (KeyValuePair<UmlRegion, RegionTransport> r in regions)
						ReadTransitions(r.Key, r.Value, umlClass, vertices, triggers);
				}
				umlClass.StateMachine = stateMachine;
			}
			catch (Exception e)
			{
				umlClass.InitializationError(true, InterfacesStringRes.sErrorInitializingStateMachine(umlClass.Name) + ": " + e.Message);
			}
		}

		private static UmlRegion ReadRegion(string name, RegionTransport transport, IRegionContainer container, string prefix,
			UmlClass umlClass, Dictionary<string, UmlState> vertices, List<KeyValuePair<UmlRegion, RegionTransport>> regions)
		{
			UmlRegion region = new UmlRegion(name, container);
			regions.Add(new KeyValuePair<UmlRegion, RegionTransport>(region, transport));
			if (!string.IsNullOrEmpty(transport.StateAttribute))
			{
				IAttribute attribute = umlClass.AllStructuralFeatures.GetItemByName(transport.StateAttribute) as IAttribute;
				if (attribute == null)
					umlClass.InitializationError(true, InterfacesStringRes.sStateAttributeNotAnAttributeOnClass(transport.StateAttribute, umlClass.Name));
				region.StateAttribute = attribute;
			}
			if (transport.Vertexes == null)
				return region;
			foreach (VertexTransport v in transport.Vertexes)
			{
				string fullName = prefix.Length > 0 ? prefix + "." + v.Name : (v.Name ?? string.Empty);
				UmlState state = new UmlState(v.Name, fullName, v.Kind, region, v.Entry, v.Exit);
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

		private static void ReadTransitions(UmlRegion region, RegionTransport transport, UmlClass umlClass,
			Dictionary<string, UmlState> vertices, Dictionary<string, UmlMethodTrigger> triggers)
		{
			if (transport.Transitions == null)
				return;
			foreach (TransitionTransport t in transport.Transitions)
			{
				UmlState source;
				UmlState target;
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
				UmlMethodTrigger trigger = null;
				if (!string.IsNullOrEmpty(t.Trigger))
				{
					if (source.Kind == VertexKind.InitialState)
						umlClass.InitializationError(true, InterfacesStringRes.sTriggersNotAllowedFromInitialState(umlClass.Name, t.Trigger));
					if (!triggers.TryGetValue(t.Trigger, out trigger))
					{
						IMethod method = umlClass.AllMethods.GetItemByName(t.Trigger);
						if (method == null)
							umlClass.InitializationError(true, InterfacesStringRes.sTriggerIsNotAMethodOnClass(t.Trigger, umlClass.Name));
						trigger = new UmlMethodTrigger(t.Trigger, method);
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
				UmlTransition transition = new UmlTransition(region, source, target, trigger, t.Guard, t.Effect, guardConstraints);
				region.AddTransition(transition);
				source.AddOutgoing(transition);
			}
		}
	}
}
