using System;
using System.Linq;
using System.Windows;
using Eco.ModelLayer;
using Modlr.Logic;
using TelmeVan;

/// <summary>
/// ModlrLogic's model work for the diagram's named actions (TelmeVan.DiagramActions): placing
/// classes, notes and states at the point clicked, the states the toolbox names (a new start,
/// plain or final state), regions, a diagram's stable flag, and focusing an element in the model
/// tree.
/// </summary>
public static partial class ModlrLogicUI
{
	extension(ModlrLogic)
	{
		public static void FocusInTree(object element)
		{
			GA.Singleton.FocusInTree(element);
		}

		/// <summary>Toggles the diagram between stable (kept as laid out) and dynamic.</summary>
		public static void SetStableOrDynamicOnDiagram(EcoModelLayerSpace es, Diagram diagram)
		{
			diagram.Stable = !diagram.Stable;
		}

		/// <summary>The class on the diagram at p: its placement there when it has one, else a new one.</summary>
		public static PlacedClass PlaceClassOnDiagram(EcoModelLayerSpace es, Diagram diagram, Class cls, Point p)
		{
			PlacedClass pc = cls.PlacedClass().FirstOrDefault(x => x.Diagram == diagram && !x.AsIObject().Deleted);
			if (pc == null)
			{
				pc = new PlacedClass(es);
				pc.Diagram = diagram;
				pc.Color = PlacedClass.GetDefaultColor();
				cls.PlacedClass().Add(pc);
			}
			pc.x = p.X;
			pc.y = p.Y;
			return pc;
		}

		/// <summary>A new, empty note on the diagram at p.</summary>
		public static PlacedNote PlaceNewNoteOnAbstractDiagram(EcoModelLayerSpace es, AbstractDiagram diagram, Point p)
		{
			var note = new PlacedNote(es);
			note.AbstractDiagram = diagram;
			note.x = p.X;
			note.y = p.Y;
			return note;
		}

		/// <summary>
		/// The vertex with that id in the diagram's state machine; DragActionData.ADDSTARTSTATE,
		/// ADDSTATE and FINALSTATE ask for a new start (pseudo), plain or final state, put in the
		/// machine's first region (made when it has none).
		/// </summary>
		public static Vertex FindStateFromId(EcoModelLayerSpace es, string id, AttributeStateDiagram diagram)
		{
			StateMachine sm = diagram.StateMachine;
			Vertex v;
			switch (id)
			{
				case DragActionData.ADDSTARTSTATE: v = new PseudoState(es) { Name = "Start" }; break;
				case DragActionData.ADDSTATE: v = new State(es) { Name = ModlrLogic.UniqifyName(es, "State", "State1", "") }; break;
				case DragActionData.FINALSTATE: v = new FinalState(es) { Name = "Final" }; break;
				default:
					return sm == null ? null : sm.AllRegionsInStateMachine.SelectMany(r => r.Vertex).FirstOrDefault(x => x.id == id);
			}
			if (sm != null)
			{
				if (sm.Region.Count == 0)
					sm.Region.Add(new Region(es));
				v.Container = sm.Region[0];
			}
			return v;
		}

		/// <summary>The vertex placed on the state diagram at p; inside a region, the vertex is moved into it.</summary>
		public static PlacedState PlaceStateOnDiagram(EcoModelLayerSpace es, AttributeStateDiagram diagram, Vertex v, Point p, Region region)
		{
			if (v == null)
				return null;
			if (region != null)
				v.Container = region;
			var ps = new PlacedState(es);
			ps.Vertex = v;
			ps.ClassStateDiagram = diagram;
			ps.x = p.X;
			ps.y = p.Y;
			return ps;
		}

		/// <summary>A new region in the state (a state with regions is a composite state).</summary>
		public static void AddStateRegion(EcoModelLayerSpace es, State state)
		{
			state.Region.Add(new Region(es));
		}
	}
}
