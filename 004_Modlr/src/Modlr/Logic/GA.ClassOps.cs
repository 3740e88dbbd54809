using System.Collections.Generic;
using System.Linq;
using Eco.ModelLayer;
using Eco.NamedActions;
using Eco.ObjectRepresentation;
using Eco.Support;
using Modlr.ModelEditor.Wrappers;
using TelmeVan;

namespace Modlr.Logic
{
	/// <summary>
	/// GA's class operations and diagram actions: showing diagrams, adding features, state machines,
	/// actions, view models and constraints to a class, deleting, removing from a diagram, via points
	/// and notes. Each runs twice (see NamedObjectAction): the init pass sets Enabled/Checked, the
	/// second does the work.
	/// </summary>
	public partial class GA
	{
		private static Feature _copiedFeature;

		/// <summary>The class acted on; a placed class, attribute or method is converted by GA's ObjectConvert list.</summary>
		private static Class ClassOf(NamedObjectAction nac)
		{
			return nac.ObjectToPerformActionOn?.AsObject as Class;
		}

		/// <summary>New features are not added to classes of read-only (referenced) packages.</summary>
		private static bool ClassIsEditable(Class c)
		{
			return c != null && !Singleton.GetCurrentEcoSpace().IsReferencedPackage(c.OwningPackage);
		}

		static void A_ShowClassDiagram(NamedObjectAction nac)
		{
			if (!nac.InitPass)
				ModlrLogic.OnShowClassDiagram?.Invoke(Singleton.GetCurrentEcoSpace(), nac.ObjectToPerformActionOn.AsObject as Diagram);
		}

		static void A_StableOrDynamicDiagram(NamedObjectAction nac)
		{
			Diagram d = nac.ObjectToPerformActionOn.AsObject as Diagram;
			nac.Checkable = true;
			nac.Checked = d.Stable;
			if (!nac.InitPass)
				d.Stable = !d.Stable;
		}

		static void A_Method(NamedObjectAction nac)
		{
			Class c = ClassOf(nac);
			nac.Enabled = ClassIsEditable(c);
			if (!nac.InitPass)
			{
				Method m = new Method(Singleton.GetCurrentEcoSpace()) { Name = c.GetUniqueName("NewMethod") };
				c.Feature.Add(m);
				nac.ResultFromAction = m;
			}
		}

		static void A_AddAttribute(NamedObjectAction nac)
		{
			Class c = ClassOf(nac);
			nac.Enabled = ClassIsEditable(c);
			if (!nac.InitPass)
			{
				Eco.ModelLayer.Attribute a = new Eco.ModelLayer.Attribute(Singleton.GetCurrentEcoSpace()) { Name = c.GetUniqueName("NewAttribute") };
				a.AttributeTypeNullable = "String";
				c.Feature.Add(a);
				nac.ResultFromAction = a;
			}
		}

		/// <summary>
		/// A state machine with one region, whose state attribute (a String attribute of the class,
		/// named as the machine) holds the current state; its state diagram is shown.
		/// </summary>
		static void A_AddStateMachine(NamedObjectAction nac)
		{
			Class c = ClassOf(nac);
			nac.Enabled = ClassIsEditable(c);
			if (!nac.InitPass)
			{
				var es = Singleton.GetCurrentEcoSpace();
				Eco.ModelLayer.Attribute stateAttribute = new Eco.ModelLayer.Attribute(es) { Name = c.GetUniqueName("State") };
				stateAttribute.AttributeTypeNullable = "String";
				c.Feature.Add(stateAttribute);
				StateMachine sm = new StateMachine(es) { Name = stateAttribute.Name };
				c.StateMachine.Add(sm);
				Region region = new Region(es);
				sm.Region.Add(region);
				region.StateAttribute = stateAttribute;
				nac.ResultFromAction = sm;
				ModlrLogic.OnShowStateDiagram?.Invoke(es, sm, stateAttribute, "");
			}
		}

		static void A_AddClassAction(NamedObjectAction nac)
		{
			Class c = ClassOf(nac);
			nac.Enabled = ClassIsEditable(c);
			if (!nac.InitPass)
			{
				var es = Singleton.GetCurrentEcoSpace();
				ClassAction ca = new ClassAction(es) { Name = ModlrLogic.UniqifyName(es, "AbstractAction", c.Name + "Action", ""), ClassToPerformActionOn = c };
				nac.ResultFromAction = ca;
				ModlrLogic.ShowActionEditorForAction(es, ca);
			}
		}

		/// <summary>A view model of the class that requires a root object, opened in the view model editor.</summary>
		static void A_AddRootedViewModel(NamedObjectAction nac)
		{
			Class c = ClassOf(nac);
			nac.Enabled = c != null;
			if (!nac.InitPass)
			{
				var es = Singleton.GetCurrentEcoSpace();
				Span span = ModlrLogic.CreateViewModel(es);
				span.Name = ModlrLogic.UniqifyName(es, "Span", c.Name, "");
				span.Class = c;
				span.RequiresRootObject = true;
				nac.ResultFromAction = span;
				ModlrLogic.ShowViewModelEditor(span, "");
			}
		}

		/// <summary>A constraint on the class, its boolean expression written in the OCL editor.</summary>
		static void A_AddConstraint(NamedObjectAction nac)
		{
			Class c = ClassOf(nac);
			nac.Enabled = ClassIsEditable(c);
			if (!nac.InitPass)
			{
				var es = Singleton.GetCurrentEcoSpace();
				Constraint constraint = new Constraint(es) { Name = c.GetUniqueName("NewConstraint"), ConstrainedElement = c, Body = new Expression("") };
				nac.ResultFromAction = constraint;
				bool ok = true;
				StaticContextProviderForClass cp = ModlrLogic.CheckModelAndReturnContext_Efficient(c.Name, null, ref ok);
				if (!ok)
					return;
				string result = ModlrLogic.BringUpOCLEditor("Constraints", OclEditorKind.ocl, "", cp, null,
					es.TypeSystem.GetClassifierByType(typeof(bool)), cp.Classifier, null, (res) => { constraint.Body = new Expression(res); });
				constraint.Body = new Expression(result);
			}
		}

		static void A_ShowStateDiagramForClass(NamedObjectAction nac)
		{
			Class c = ClassOf(nac);
			nac.Enabled = c != null && c.StateMachine.Count > 0;
			if (!nac.InitPass)
				ModlrLogic.OnShowStateDiagram?.Invoke(Singleton.GetCurrentEcoSpace(), c.StateMachine[0], null, "");
		}

		/// <summary>"Placed on:" lists the diagrams that show the class as a submenu; picking one shows it.</summary>
		static void A_DiagramsForClass(NamedObjectAction nac)
		{
			Class c = ClassOf(nac);
			var diagrams = c == null ? new List<Diagram>() : Singleton.GetCurrentEcoSpace().AllInstances<PlacedClass>()
				.Where(pc => pc.Class == c && pc.Diagram != null).Select(pc => pc.Diagram).Distinct().ToList();
			nac.Enabled = diagrams.Count > 0;
			if (nac.InitPass)
			{
				nac.InitSubMenuList();
				int i = 0;
				foreach (Diagram d in diagrams)
					nac.SubMenuActions.Add(SubAction(d.Name, d.AsIObject(), (i++).ToString("00"), A_ShowClassDiagram));
			}
		}

		/// <summary>A submenu entry acting on target; it is shown and enabled as it is.</summary>
		private static NamedObjectAction SubAction(string name, IObject target, string sortLabel, NameObjectActionCallback callback)
		{
			NamedObjectAction sub = new NamedObjectAction("", "", name, callback, "", "", sortLabel);
			sub.ObjectToPerformActionOn = target;
			sub.AddToMenu = true;
			sub.Enabled = true;
			sub.CreateUndoBlock = true;
			return sub;
		}

		static void A_ShowAutoClassDiagram(NamedObjectAction nac)
		{
			if (!nac.InitPass)
				ModlrLogic.ShowAutoClassDiagram(Singleton.GetCurrentEcoSpace(), ClassOf(nac), null, "");
		}

		/// <summary>Remembers the attribute or method; Paste adds a copy of it to a class.</summary>
		static void A_CopyFromAutoClass(NamedObjectAction nac)
		{
			Feature f = nac.ObjectToPerformActionOn.AsObject as Feature;
			nac.Enabled = f is Eco.ModelLayer.Attribute || f is Method;
			if (!nac.InitPass)
			{
				_copiedFeature = f;
				System.Windows.Clipboard.SetText(f.Name);
			}
		}

		/// <summary>Adds a copy of the copied attribute (name, type) or method (name, body) to the selected feature's class.</summary>
		static void A_PasteFromAutoClass(NamedObjectAction nac)
		{
			Class c = (nac.ObjectToPerformActionOn.AsObject as Feature)?.Owner as Class;
			nac.Enabled = _copiedFeature != null && !_copiedFeature.AsIObject().Deleted && ClassIsEditable(c);
			if (!nac.InitPass)
			{
				var es = Singleton.GetCurrentEcoSpace();
				Feature copy;
				if (_copiedFeature is Method m)
					copy = new Method(es) { Name = c.GetUniqueName(m.Name), Body = m.Body };
				else
				{
					Eco.ModelLayer.Attribute a = new Eco.ModelLayer.Attribute(es) { Name = c.GetUniqueName(_copiedFeature.Name) };
					a.AttributeTypeNullable = ((Eco.ModelLayer.Attribute)_copiedFeature).AttributeTypeNullable;
					copy = a;
				}
				c.Feature.Add(copy);
				nac.ResultFromAction = copy;
			}
		}

		/// <summary>Deletes the model element: a placed class's class, a placed view model's view model, else the object itself.</summary>
		static void A_Delete(NamedObjectAction nac)
		{
			object o = nac.ObjectToPerformActionOn?.AsObject;
			if (o is PlacedClass pc)
				o = pc.Class;
			else if (o is PlacedViewModel pvm)
				o = pvm.Span;
			nac.Enabled = o != null;
			if (!nac.InitPass)
				DiagramPlaced.Delete(o);
		}

		/// <summary>
		/// Removes the placed element (class, note, view model...) from the diagram; the model element
		/// stays. A placed state is the state diagram's own model and is not offered.
		/// </summary>
		static void A_RemoveFromDiagram(NamedObjectAction nac)
		{
			object o = nac.ObjectToPerformActionOn?.AsObject;
			nac.Enabled = o is DiagramPlaced && !(o is PlacedState);
			if (!nac.InitPass)
				((IEcoObject)o).AsIObject().Delete();
		}

		static void A_DeleteViaPoint(NamedObjectAction nac)
		{
			if (!nac.InitPass)
				DiagramPlaced.DeleteSingleFreeAirViaPoint(nac.ObjectToPerformActionOn.AsObject as FreeAirViaPoint);
		}

		/// <summary>Lays out again all lines on the side of the placed element where the clicked line ends.</summary>
		static void A_ReThinkThisSide(NamedObjectAction nac)
		{
			RootedPoint rp = nac.ObjectToPerformActionOn?.AsObject as RootedPoint;
			nac.Enabled = rp != null && rp.ResolvePlaced() != null;
			if (!nac.InitPass)
				DiagramPlaced.ReThinkWholePlacedClassSide(rp.ResolvePlaced(), (RootedPointSideEnum)rp.SideToUse);
		}

		/// <summary>Removes the via points of the clicked line, so it is drawn straight again.</summary>
		static void A_ReThinkThisLine(NamedObjectAction nac)
		{
			BaseViaPoint bvp = nac.ObjectToPerformActionOn?.AsObject as BaseViaPoint;
			nac.Enabled = bvp != null;
			if (!nac.InitPass)
				DiagramPlaced.ReThinkWholeLine(bvp);
		}

		/// <summary>
		/// A note at the clicked point of the diagram; on a placed class it shows that class's
		/// documentation.
		/// </summary>
		static void A_AddPlaceDocNote(NamedObjectAction nac)
		{
			object o = nac.ObjectToPerformActionOn?.AsObject;
			AbstractDiagram diagram = o as AbstractDiagram ?? (o as DiagramPlaced)?.AbstractDiagramGeneric;
			nac.Enabled = diagram != null;
			if (!nac.InitPass)
			{
				PlacedNote note = new PlacedNote(Singleton.GetCurrentEcoSpace());
				note.AbstractDiagram = diagram;
				note.x = nac.NamedObjectActionCollection.Downpointx;
				note.y = nac.NamedObjectActionCollection.Downpointy;
				note.ShowDocumentationForModelElement = (o as PlacedClass)?.Class;
				nac.ResultFromAction = note;
			}
		}

		/// <summary>A new (orthogonal) region inside the placed state, which makes it a composite state.</summary>
		static void A_AddStateRegion(NamedObjectAction nac)
		{
			State state = (nac.ObjectToPerformActionOn.AsObject as PlacedState)?.Vertex as State;
			nac.Enabled = state != null;
			if (!nac.InitPass)
			{
				Region region = new Region(Singleton.GetCurrentEcoSpace());
				state.Region.Add(region);
				nac.ResultFromAction = region;
			}
		}
	}
}
