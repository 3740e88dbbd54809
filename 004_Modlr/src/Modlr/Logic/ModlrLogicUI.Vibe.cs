using System;
using System.Diagnostics;
using System.Linq;
using Eco.ModelLayer;
using Modlr.Logic;
using TelmeVan;

/// <summary>
/// ModlrLogic's model work for the LLM design assistant (VibeUIDesign): classes, associations and
/// view models made and placed on a diagram, and the timed operations it shows as busy.
/// </summary>
public static partial class ModlrLogicUI
{
	private static readonly Stopwatch _timyOp = new Stopwatch();
	private static string _timyOpName;

	extension(ModlrLogic)
	{
		/// <summary>A long operation starts: the editor shows its busy animation until TimyOpStop.</summary>
		public static void TimyOpStart(string name)
		{
			_timyOpName = name;
			_timyOp.Restart();
			ModlrLogic.LoadingAnimation(true);
		}

		/// <summary>The operation of TimyOpStart ended: the busy animation goes, its time is traced.</summary>
		public static void TimyOpStop()
		{
			_timyOp.Stop();
			ModlrLogic.LoadingAnimation(false);
			Trace.WriteLine(_timyOpName + ": " + _timyOp.ElapsedMilliseconds + " ms");
		}

		/// <summary>A new class in the package new classes go to (MostLikelyIntendedPackage).</summary>
		public static Class CreateClass(EcoModelLayerSpace es)
		{
			return new Class(es) { Name = ModlrLogic.UniqifyName(es, "Class", "Class1", ""), Package_ = ModlrLogic.MostLikelyIntendedPackage(es) };
		}

		/// <summary>A new association from c1 (end ae1, 0..1) to c2 (end ae2, 0..*), both ends navigable, in c1's package.</summary>
		public static void AddRelation_Internal(EcoModelLayerSpace es, Class c1, Class c2, out AssociationEnd ae1, out AssociationEnd ae2, out Association association)
		{
			association = new Association(es) { Package_ = c1.Package_ ?? ModlrLogic.MostLikelyIntendedPackage(es) };
			ae1 = new AssociationEnd(es) { IsNavigable = true, Multiplicity = "0..1", Participant = c1, Association = association };
			ae2 = new AssociationEnd(es) { IsNavigable = true, Multiplicity = "0..*", Participant = c2, Association = association };
		}

		/// <summary>
		/// Shows the association of the end on the diagram: a connection from the placed class of the
		/// end to the placement of the other end's class there (as Diagram.RestoreAssociations makes
		/// them); nothing when the other class is not on the diagram.
		/// </summary>
		public static void ReIntroduceAssociationEndOnDiagram_internal(EcoModelLayerSpace es, Diagram diagram, PlacedClass placedClass, AssociationEnd end, object viaPoint)
		{
			PlacedClass other = diagram.PlacedClass.FirstOrDefault(x => x.Class == end.OtherEnd.Participant && !x.AsIObject().Deleted);
			if (other == null)
				return;
			var myconn = new AssociationEndConnection(es) { SideToUse = 4, AssociationEnd = end, ViaPointsStartsHere = true };
			var otherconn = new AssociationEndConnection(es) { SideToUse = 4, AssociationEnd = end.OtherEnd };
			placedClass.AssociationEndConnection.Add(myconn);
			other.AssociationEndConnection.Add(otherconn);
			myconn.next = otherconn;
		}

		/// <summary>The view model of the name (null when none has it).</summary>
		public static Span FindViewModelFromName(EcoModelLayerSpace es, string name)
		{
			return es.AllInstances<Span>().FirstOrDefault(s => s.Name == name);
		}

		/// <summary>The view model placed on the diagram at p.</summary>
		public static PlacedViewModel PlaceViewModelOnDiagram(EcoModelLayerSpace es, AbstractDiagram diagram, Span span, System.Windows.Point p)
		{
			var pvm = new PlacedViewModel(es) { AbstractDiagram = diagram, Span = span };
			pvm.x = p.X;
			pvm.y = p.Y;
			return pvm;
		}
	}
}
