using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using System.CodeDom.Compiler;

using Eco;
using Eco.ObjectRepresentation;
using Eco.UmlCodeAttributes;
using Eco.UmlRt;
using Eco.ModelLayer;
using Eco.PropertyHandling;
using Eco.ServiceConnection;
using Eco.Interfaces;
using Eco.ObjectImplementation;

using ModlrLibrary;

namespace TelmeVan
{
	#region Class Diagram path .\ExtendedModelLayer.cs

	[UmlElement(Id = "d5cb82ca-6840-4f91-99f3-36a84bb1f361")]
	[UmlTaggedValue("Eco.DefaultStringRepresentation", "self.Name")]
	[UmlTaggedValue("Eco.DerivationExpressions", "\"PresentationName=if self.Category->isempty then\r\n self.Name\r\nelse\r\n self.Category.Name+' : '+self.Name\r\nendif\"")]
	[UmlTaggedValue("Eco.DefaultColor", "-922748211")]
	[Preserve]
	[Checksum(-1881739229)]
	//Class Diagram section \ Class Diagram sectionStart !!!Don't write below this line!!!
	public class Diagram : AbstractDiagram
	{
		public override string DiagramName()
		{
			return Name;
		}

		public override void CleanUpAndRemoveNonsense()
		{
			foreach (PlacedClass placedClass in PlacedClass)
			{
				List<RootedPoint> objectsToDelete = new List<RootedPoint>();
				foreach(SpecializationConnection specializationConnection in placedClass.SpecializationConnection)
				{
					if (TrackRootedPointAndFindIfNotAttachedAtOtherSide(specializationConnection))
						objectsToDelete.Add(specializationConnection);
				}
				foreach (GeneralizationConnection generalizationConnection in placedClass.GeneralizationConnection)
				{
					if (TrackRootedPointAndFindIfNotAttachedAtOtherSide(generalizationConnection))
						objectsToDelete.Add(generalizationConnection);
				}
				foreach (AssociationEndConnection associationEndConnection in placedClass.AssociationEndConnection)
				{
					if (TrackRootedPointAndFindIfNotAttachedAtOtherSide(associationEndConnection))
						objectsToDelete.Add(associationEndConnection);
				}
				if (TrackRootedPointAndFindIfNotAttachedAtOtherSide(placedClass.AssociationConnection))
					objectsToDelete.Add(placedClass.AssociationConnection);
				foreach (RootedPoint obj in objectsToDelete)
				{
					if (!obj.AsIObject().Deleted)
						obj.AsIObject().Delete();
				}
			}
			base.CleanUpAndRemoveNonsense();
		}

		#region Class Diagram implementation path .\ExtendedModelLayer.cs

		protected override List<DiagramPlaced> GetDiagramSubClassSpecifics()
		{
			List<DiagramPlaced> result = new List<DiagramPlaced>();
			result.AddRange(PlacedClass);
			return result;
		}

		#endregion

		#region Class Diagram implementation path .\ModlrLibrary.cs
		[UmlElement(Id = "1db2ede7-2325-4f8e-aad7-3af57804f456")]
		public void RestoreAssociations()
		{
			Dictionary<Class, PlacedClass> dictionaryClassPlacedClass = new Dictionary<Class, PlacedClass>();
			foreach (PlacedClass placedClass in PlacedClass)
			{
				if (placedClass.Class != null && !dictionaryClassPlacedClass.ContainsKey(placedClass.Class))
				{
					dictionaryClassPlacedClass.Add(placedClass.Class, placedClass);
				}
				placedClass.AssociationEndConnection.Clear();
				placedClass.GeneralizationConnection.Clear();
				placedClass.SpecializationConnection.Clear();
				placedClass.AssociationConnection = null;
			}
			HashSet<AssociationEnd> iteratedAssociationEnds = new HashSet<AssociationEnd>();
			foreach (PlacedClass placedClass in PlacedClass)
			{
				Class classOfPlacedClass = placedClass.Class;
				if (classOfPlacedClass != null)
				{
					foreach (AssociationEnd associationEnd in classOfPlacedClass.AssociationEnd)
					{
						if (!iteratedAssociationEnds.Contains(associationEnd))
						{
							Class otherClass = associationEnd.OtherEnd.Participant;
							if (dictionaryClassPlacedClass.ContainsKey(otherClass))
							{
								AssociationEndConnection placeA = new AssociationEndConnection(this.ServiceProvider());
								AssociationEndConnection placeB = new AssociationEndConnection(this.ServiceProvider());
								placedClass.AssociationEndConnection.Add(placeA);
								dictionaryClassPlacedClass[otherClass].AssociationEndConnection.Add(placeB);
								placeA.SideToUse = PreferedSide.EastWest;
								placeB.SideToUse = PreferedSide.EastWest;
								placeA.AssociationEnd = associationEnd;
								placeB.AssociationEnd = associationEnd.OtherEnd;
								placeA.ViaPointsStartsHere = true;
								placeA.next = placeB;
							}
							iteratedAssociationEnds.Add(associationEnd);
							iteratedAssociationEnds.Add(associationEnd.OtherEnd);
						}
					}
					foreach (Classifier subClassifier in classOfPlacedClass.Subclasses)
					{
						if (dictionaryClassPlacedClass.ContainsKey(subClassifier as Class))
						{
							PlacedClass placedSubClass = dictionaryClassPlacedClass[subClassifier as Class];
							GeneralizationConnection placeGeneralization = new GeneralizationConnection(this.ServiceProvider());
							SpecializationConnection placeSpecialization = new SpecializationConnection(this.ServiceProvider());
							placeGeneralization.Class = subClassifier as Class;
							placeSpecialization.Class = classOfPlacedClass;
							placedClass.GeneralizationConnection.Add(placeGeneralization);
							placedSubClass.SpecializationConnection.Add(placeSpecialization);
							placeGeneralization.next = placeSpecialization;
							placeGeneralization.ViaPointsStartsHere = true;
							placeGeneralization.SideToUse = PreferedSide.EastWest;
							placeSpecialization.SideToUse = PreferedSide.EastWest;
						}
					}
				}
			}
			foreach (PlacedClass placedClass in PlacedClass)
			{
				Class classOfPlacedClass = placedClass.Class;
				if (classOfPlacedClass != null)
				{
					if (classOfPlacedClass.Association != null && classOfPlacedClass.Association.AssociationEnd.Count > 1)
					{
						Class class1 = classOfPlacedClass.Association.AssociationEnd[0].Participant;
						Class class2 = classOfPlacedClass.Association.AssociationEnd[1].Participant;
						if (dictionaryClassPlacedClass.ContainsKey(class1) && dictionaryClassPlacedClass.ContainsKey(class2))
						{
							PlacedClass placedClass1 = dictionaryClassPlacedClass[class1];
							PlacedClass placedClass2 = dictionaryClassPlacedClass[class2];
							AssociationEndConnection leftMostConnection = null;
							foreach (AssociationEndConnection connectionA in placedClass1.AssociationEndConnection)
							{
								if (connectionA.ViaPointsStartsHere && connectionA.AssociationEnd.Association == classOfPlacedClass.Association)
								{
									leftMostConnection = connectionA;
									break;
								}
							}
							if (leftMostConnection == null)
							{
								foreach (AssociationEndConnection connectionB in placedClass2.AssociationEndConnection)
								{
									if (connectionB.ViaPointsStartsHere && connectionB.AssociationEnd.Association == classOfPlacedClass.Association)
									{
										leftMostConnection = connectionB;
										break;
									}
								}
							}
							if (leftMostConnection != null)
							{
								placedClass.AssociationConnection = new AssociationConnection(this.ServiceProvider());
								placedClass.AssociationConnection.ViaPointsStartsHere = true;
								placedClass.AssociationConnection.SideToUse = PreferedSide.EastWest;
								placedClass.AssociationConnection.Association = classOfPlacedClass.Association;
								LinkClassConnectViaPoint linkClassConnectViaPoint = new LinkClassConnectViaPoint(this.ServiceProvider());
								linkClassConnectViaPoint.AssociationEndConnection = leftMostConnection;
								linkClassConnectViaPoint.PercentFromStart = 50;
								placedClass.AssociationConnection.next = linkClassConnectViaPoint;
							}
						}
					}
				}
			}
		}


		#endregion

		// This function is called by the UI when a UI event wants to place a new class on the this
		[UmlElement(Id = "ec389378-3eb4-4e52-b50e-3bf7e07f71cb")]
		public PlacedClass PlaceClassOnDiagram(Class c, int x, int y)
		{
			return this.AsIObject().ServiceProvider.GetEcoService<IModlrUIEvents>().PlaceClassOnDiagram(this, c, x, y);
		}

		[GeneratedCode("ECO", "7.1.0.0")]
		public Diagram(IEcoServiceProvider serviceProvider) : base(serviceProvider)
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

		[GeneratedCode("ECO", "7.1.0.0")]
		public Diagram(IContent content) : base(content)
		{
		}

		[GeneratedCode("ECO", "7.1.0.0")]
		public Diagram()
		{
			eco_Content = new EcoOfflineValues();
		}

		[GeneratedCode("ECO", "7.1.0.0")]
		public override void set_MemberByIndex(int index, object value)
		{
			base.set_MemberByIndex(index, value);
		}

		[GeneratedCode("ECO", "7.1.0.0")]
		public override object get_MemberByIndex(int index)
		{
			return base.get_MemberByIndex(index);
		}

		[UmlElement(Id = "{09890644-3ed3-44cb-807b-58870ed500b1}", Index = Eco_LoopbackIndices.ShowMethodSignatures)]
		[GeneratedCode("ECO", "7.1.0.0")]
		public bool ShowMethodSignatures
		{
			get { return (bool)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ShowMethodSignatures, typeof(bool)); }
			set { eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ShowMethodSignatures, value, "ShowMethodSignatures"); }
		}

		[UmlElement(Id = "{17c0eb4c-fd95-4e8a-a24d-60c88ad586f1}", Index = Eco_LoopbackIndices.ShowAssociationNames)]
		[GeneratedCode("ECO", "7.1.0.0")]
		public ShowAssociationNamesEnum ShowAssociationNames
		{
			get { return (ShowAssociationNamesEnum)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ShowAssociationNames, typeof(ShowAssociationNamesEnum)); }
			set { eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ShowAssociationNames, value, "ShowAssociationNames"); }
		}

		[UmlElement(Id = "{4f091ecb-665f-428f-bd6d-14c0ca6ee18e}", Index = Eco_LoopbackIndices.ShowVisibility)]
		[GeneratedCode("ECO", "7.1.0.0")]
		public bool ShowVisibility
		{
			get { return (bool)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ShowVisibility, typeof(bool)); }
			set { eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ShowVisibility, value, "ShowVisibility"); }
		}

		[UmlElement(Id = "{755e878e-b1c1-43b0-ba10-2c50a129852e}", Index = Eco_LoopbackIndices.SquareNewAssociations)]
		[UmlTaggedValue("_ECO.initialValue", "true")]
		[GeneratedCode("ECO", "7.1.0.0")]
		public bool SquareNewAssociations
		{
			get { return (bool)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.SquareNewAssociations, typeof(bool)); }
			set { eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.SquareNewAssociations, value, "SquareNewAssociations"); }
		}

		[UmlElement(Id = "{b7ee1455-c7ae-4009-a535-01b77c654f18}", Index = Eco_LoopbackIndices.SquareNewGeneralizations)]
		[GeneratedCode("ECO", "7.1.0.0")]
		public bool SquareNewGeneralizations
		{
			get { return (bool)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.SquareNewGeneralizations, typeof(bool)); }
			set { eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.SquareNewGeneralizations, value, "SquareNewGeneralizations"); }
		}

		[UmlElement(Id = "{bbe110b5-2462-4bc4-80a5-29cfb6cd1a4c}", Index = Eco_LoopbackIndices.ShowMethodReturnTypes)]
		[GeneratedCode("ECO", "7.1.0.0")]
		public bool ShowMethodReturnTypes
		{
			get { return (bool)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ShowMethodReturnTypes, typeof(bool)); }
			set { eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ShowMethodReturnTypes, value, "ShowMethodReturnTypes"); }
		}

		[UmlElement(Id = "bd5bf88f-c0dd-4b16-a0df-f44e7b2f81ba", Index = Eco_LoopbackIndices.Name)]
		[GeneratedCode("ECO", "7.1.0.0")]
		public string Name
		{
			get { return (string)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Name, typeof(string)); }
			set { eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Name, value, "Name"); }
		}

		[UmlElement("AssociationEnd", Id = "23a7ac6d-e3e3-46de-8918-786ecff60808", Index = Eco_LoopbackIndices.InformationNeededForSteps)]
		[UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.VACStepInformationNeededForStepsDiagramNeededInformation), Index = 0)]
		[UmlMetaAttribute("multiplicity", "0..*")]
		[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
		[GeneratedCode("ECO", "7.1.0.0")]
		public IEcoList<VACStep> InformationNeededForSteps
		{
			get { return (IEcoList<VACStep>)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.InformationNeededForSteps, typeof(IEcoList<VACStep>)); }
		}

		[UmlElement("AssociationEnd", Id = "74eda12a-c303-4487-9547-55cafcc88711", Index = Eco_LoopbackIndices.PlacedClass)]
		[UmlMetaAttribute("aggregation", AggregationKind.Composite)]
		[UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.PlacedClassPlacedClassDiagramDiagram), Index = 1)]
		[UmlMetaAttribute("multiplicity", "0..*")]
		[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
		[GeneratedCode("ECO", "7.1.0.0")]
		public IEcoList<PlacedClass> PlacedClass
		{
			get { return (IEcoList<PlacedClass>)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.PlacedClass, typeof(IEcoList<PlacedClass>)); }
		}

		[UmlElement("AssociationEnd", Id = "cb537560-8ac5-4a8a-97de-bb64eb146959", Index = Eco_LoopbackIndices.InformationUpdatedBySteps)]
		[UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.VACStepInformationUpdatedByStepsDiagramUpdatedInformation), Index = 0)]
		[UmlMetaAttribute("multiplicity", "0..*")]
		[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
		[GeneratedCode("ECO", "7.1.0.0")]
		public IEcoList<VACStep> InformationUpdatedBySteps
		{
			get { return (IEcoList<VACStep>)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.InformationUpdatedBySteps, typeof(IEcoList<VACStep>)); }
		}

		[UmlElement("AssociationEnd", Id = "ebd8e19a-4bce-473c-a50e-01159027e67c", Index = Eco_LoopbackIndices.InformationProvidedByApps)]
		[UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.AbstractAppInformationProvidedByAppsDiagramProvidesInformation), Index = 0)]
		[UmlMetaAttribute("multiplicity", "0..*")]
		[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
		[GeneratedCode("ECO", "7.1.0.0")]
		public IEcoList<AbstractApp> InformationProvidedByApps
		{
			get { return (IEcoList<AbstractApp>)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.InformationProvidedByApps, typeof(IEcoList<AbstractApp>)); }
		}

		public struct Eco_LoopbackIndices
		{
			public const int Eco_FirstMember = 17;
			public const int ShowMethodSignatures = 17;
			public const int ShowAssociationNames = 18;
			public const int ShowVisibility = 19;
			public const int SquareNewAssociations = 20;
			public const int SquareNewGeneralizations = 21;
			public const int ShowMethodReturnTypes = 22;
			public const int Name = 23;
			public const int InformationNeededForSteps = 24;
			public const int PlacedClass = 25;
			public const int InformationUpdatedBySteps = 26;
			public const int InformationProvidedByApps = 27;
			public const int Eco_MemberCount = 28;
		}
	}

	#endregion

	public struct PointNoUI
	{
		public double X;
		public double Y;

		public PointNoUI(double x, double y)
		{
			X = x;
			Y = y;
		}
	}

	public class PseudoClassLinkClassConnectViaPoint : DiagramPlaced
	{
		public LinkClassConnectViaPoint LinkClassConnectViaPoint { get; set; }
		public override int GetHashCode()
		{
			return LinkClassConnectViaPoint.GetHashCode();
		}
		public override bool Equals(object obj)
		{
			PseudoClassLinkClassConnectViaPoint other = obj as PseudoClassLinkClassConnectViaPoint;
			return other != null && LinkClassConnectViaPoint.Equals(other.LinkClassConnectViaPoint);
		}
	}
}
