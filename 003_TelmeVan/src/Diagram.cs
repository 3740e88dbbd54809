namespace TelmeVan
{
	using Eco;
	using Eco.ObjectRepresentation;
	using Eco.ObjectImplementation;
	using System;
	using System.Collections.Generic;
	using System.CodeDom.Compiler;
	using Eco.UmlCodeAttributes;
	using Eco.Handles;

	[UmlElement(Id="d5cb82ca-6840-4f91-99f3-36a84bb1f361")]
	[UmlTaggedValue("Eco.DefaultStringRepresentation", "self.Name")]
	[UmlTaggedValue("Eco.DerivationExpressions", "\"PresentationName=if self.Category->isempty then\r\n self.Name\r\nelse\r\n self.Category.Name+' : '+self.Name\r\nendif\"")]
	[UmlTaggedValue("Eco.DefaultColor", "-922748211")]
	[Preserve]
	[Checksum(-582937267)]
	public class Diagram : AbstractDiagram
	{
		public override string DiagramName()
		{
			return Name;
		}
		public override void CleanUpAndRemoveNonsense()
		{
			foreach (var item in PlacedClass)
			{
				var toRemove = new List<RootedPoint>();
				foreach (var rpoint in item.SpecializationConnection)
					if (TrackRootedPointAndFindIfNotAttachedAtOtherSide(rpoint))
						toRemove.Add(rpoint);
				foreach (var rpoint in item.GeneralizationConnection)
					if (TrackRootedPointAndFindIfNotAttachedAtOtherSide(rpoint))
						toRemove.Add(rpoint);
				foreach (var rpoint in item.AssociationEndConnection)
					if (TrackRootedPointAndFindIfNotAttachedAtOtherSide(rpoint))
						toRemove.Add(rpoint);
				if (TrackRootedPointAndFindIfNotAttachedAtOtherSide(item.AssociationConnection))
					toRemove.Add(item.AssociationConnection);
				foreach (var point in toRemove)
				{
					if (!point.AsIObject().Deleted)
						point.AsIObject().Delete();
				}
			}
			base.CleanUpAndRemoveNonsense();
		}
		protected override List<DiagramPlaced> GetDiagramSubClassSpecifics()
		{
			List<DiagramPlaced> ret = new List<DiagramPlaced>();
			ret.AddRange(PlacedClass);
			return ret;
		}
		[UmlElement(Id="1db2ede7-2325-4f8e-aad7-3af57804f456")]
		public void RestoreAssociations()
		{
			Dictionary<Eco.ModelLayer.Class,PlacedClass> placedclassdict = 
				new Dictionary<Eco.ModelLayer.Class, PlacedClass>();
			foreach (var item in PlacedClass)
			{
				if (item.Class != null && !placedclassdict.ContainsKey(item.Class))
				{
					placedclassdict.Add(item.Class,item);
				}
				item.AssociationEndConnection.Clear();
				item.GeneralizationConnection.Clear();
				item.SpecializationConnection.Clear();
				item.AssociationConnection=null;
			}
			HashSet<Eco.ModelLayer.AssociationEnd> alreadyprocessed = new HashSet<Eco.ModelLayer.AssociationEnd>();
			
			foreach (var item in PlacedClass)
			{
				var cl = item.Class;
				if (cl!=null)
				{
					foreach (var item2 in cl.AssociationEnd)
					{
						if (!alreadyprocessed.Contains(item2))
						{
							var othercl=item2.OtherEnd.Participant;
							if (placedclassdict.ContainsKey(othercl))
							{
								AssociationEndConnection myconn=new AssociationEndConnection(this.ServiceProvider());
								AssociationEndConnection otherconn=new AssociationEndConnection(this.ServiceProvider());
								item.AssociationEndConnection.Add(myconn);
								placedclassdict[othercl].AssociationEndConnection.Add(otherconn);
								myconn.SideToUse=4;
								otherconn.SideToUse=4;
								myconn.AssociationEnd=item2;
								otherconn.AssociationEnd=item2.OtherEnd;
								myconn.ViaPointsStartsHere=true;
								myconn.next=otherconn;
							}
							alreadyprocessed.Add(item2);
							alreadyprocessed.Add(item2.OtherEnd);
						}
					}
					foreach (var item3 in cl.Subclasses)
					{
						if (placedclassdict.ContainsKey(item3 as Eco.ModelLayer.Class))
						{
							var othercl=placedclassdict[item3 as Eco.ModelLayer.Class];
							GeneralizationConnection genConn =new GeneralizationConnection(this.ServiceProvider());
							SpecializationConnection specConn =new SpecializationConnection(this.ServiceProvider());
							genConn.Class=item3 as Eco.ModelLayer.Class;
							specConn.Class=cl;
							item.GeneralizationConnection.Add(genConn);
							othercl.SpecializationConnection.Add(specConn);
							genConn.next=specConn;
							genConn.ViaPointsStartsHere=true;
							genConn.SideToUse=4;
							specConn.SideToUse=4;
						}
					}
                }
            }
			foreach (var item in PlacedClass)
			{
				var cl = item.Class;
				if ((cl!=null) && (cl.Association!=null) && (cl.Association.AssociationEnd.Count>1))
				{
					var cl1=cl.Association.AssociationEnd[0].Participant;
					var cl2=cl.Association.AssociationEnd[1].Participant;
					if (placedclassdict.ContainsKey(cl1) && placedclassdict.ContainsKey(cl2))
					{
						var clientPlacedClass = placedclassdict[cl1];
						
						AssociationEndConnection nearend=null;
						foreach (var item1 in clientPlacedClass.AssociationEndConnection)
						{
							if(item1.ViaPointsStartsHere && item1.AssociationEnd.Association==cl.Association)
							{
								nearend=item1;
								break;
							}
						}
						if (nearend==null)
						{
							var supplierPlacedClass = placedclassdict[cl2];
							foreach (var item1 in supplierPlacedClass.AssociationEndConnection)
							{
								if(item1.ViaPointsStartsHere && item1.AssociationEnd.Association==cl.Association)
								{
									nearend=item1;
									break;
								}
							}
						}
						
						if (nearend!=null)
						{
							item.AssociationConnection=new AssociationConnection(this.ServiceProvider());
							item.AssociationConnection.ViaPointsStartsHere=true;
							item.AssociationConnection.SideToUse=4;
							item.AssociationConnection.Association=cl.Association;
							LinkClassConnectViaPoint lcClient=new LinkClassConnectViaPoint(this.ServiceProvider());
							lcClient.AssociationEndConnection=nearend;
							lcClient.PercentFromStart=50;
							item.AssociationConnection.next=lcClient;
							continue;
						}
					}
                }
            }
		}
		
		[UmlElement(Id="ec389378-3eb4-4e52-b50e-3bf7e07f71cb")]
		public PlacedClass PlaceClassOnDiagram(Eco.ModelLayer.Class c, int x, int y)
		{
			return AsIObject().ServiceProvider.GetEcoService<IModlrUIEvents>().PlaceClassOnDiagram(this,c,x,y);
		}

		public static Action<Diagram> OnVibeInformationToMatchPlanHook { get; set; }

		[UmlElement(Id="1c546933-8996-4946-a966-c8b026f11093")]
		public void VibeInformationToMatchPlan()
		{
			if (OnVibeInformationToMatchPlanHook!=null)
				OnVibeInformationToMatchPlanHook(this);
		}

		[GeneratedCode("ECO", "7.2.0.0")]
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

		[GeneratedCode("ECO", "7.2.0.0")]
		public Diagram(IContent content) : base(content)
		{
		}

		[GeneratedCode("ECO", "7.2.0.0")]
		public Diagram()
		{
			eco_Content = new EcoOfflineValues();
		}

		[GeneratedCode("ECO", "7.2.0.0")]
		public override void set_MemberByIndex(int index, object value)
		{
			base.set_MemberByIndex(index, value);
		}

		[GeneratedCode("ECO", "7.2.0.0")]
		public override object get_MemberByIndex(int index)
		{
			return base.get_MemberByIndex(index);
		}

		[UmlElement(Id="{09890644-3ed3-44cb-807b-58870ed500b1}", Index=Eco_LoopbackIndices.ShowMethodSignatures)]
		[GeneratedCode("ECO", "7.2.0.0")]
		public bool ShowMethodSignatures
		{
			get { return (bool)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ShowMethodSignatures, typeof(bool)); }
			set { eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ShowMethodSignatures, value, "ShowMethodSignatures"); }
		}

		[UmlElement(Id="{17c0eb4c-fd95-4e8a-a24d-60c88ad586f1}", Index=Eco_LoopbackIndices.ShowAssociationNames)]
		[GeneratedCode("ECO", "7.2.0.0")]
		public ShowAssociationNamesEnum ShowAssociationNames
		{
			get { return (ShowAssociationNamesEnum)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ShowAssociationNames, typeof(ShowAssociationNamesEnum)); }
			set { eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ShowAssociationNames, value, "ShowAssociationNames"); }
		}

		[UmlElement(Id="{4f091ecb-665f-428f-bd6d-14c0ca6ee18e}", Index=Eco_LoopbackIndices.ShowVisibility)]
		[GeneratedCode("ECO", "7.2.0.0")]
		public bool ShowVisibility
		{
			get { return (bool)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ShowVisibility, typeof(bool)); }
			set { eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ShowVisibility, value, "ShowVisibility"); }
		}

		[UmlElement(Id="{755e878e-b1c1-43b0-ba10-2c50a129852e}", Index=Eco_LoopbackIndices.SquareNewAssociations)]
		[UmlTaggedValue("_ECO.initialValue", "true")]
		[GeneratedCode("ECO", "7.2.0.0")]
		public bool SquareNewAssociations
		{
			get { return (bool)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.SquareNewAssociations, typeof(bool)); }
			set { eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.SquareNewAssociations, value, "SquareNewAssociations"); }
		}

		[UmlElement(Id="{b7ee1455-c7ae-4009-a535-01b77c654f18}", Index=Eco_LoopbackIndices.SquareNewGeneralizations)]
		[GeneratedCode("ECO", "7.2.0.0")]
		public bool SquareNewGeneralizations
		{
			get { return (bool)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.SquareNewGeneralizations, typeof(bool)); }
			set { eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.SquareNewGeneralizations, value, "SquareNewGeneralizations"); }
		}

		[UmlElement(Id="{bbe110b5-2462-4bc4-80a5-29cfb6cd1a4c}", Index=Eco_LoopbackIndices.ShowMethodReturnTypes)]
		[GeneratedCode("ECO", "7.2.0.0")]
		public bool ShowMethodReturnTypes
		{
			get { return (bool)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ShowMethodReturnTypes, typeof(bool)); }
			set { eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.ShowMethodReturnTypes, value, "ShowMethodReturnTypes"); }
		}

		[UmlTaggedValue("Eco.AllowNULL", "True")]
		[UmlElement(Id="6b4848a3-9509-45c2-a091-5e25cf9e9809", Index=Eco_LoopbackIndices.Plan)]
		[UmlTaggedValue("Eco.Length", "-1")]
		[UmlTaggedValue("Eco.PMapper", "StringAsText")]
		[UmlTaggedValue("ModelLayer.DefaultValue", "")]
		[GeneratedCode("ECO", "7.2.0.0")]
		public string Plan
		{
			get { return (string)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Plan, typeof(string)); }
			set { eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Plan, value, "Plan"); }
		}

		[UmlElement(Id="a366ffb1-061b-435c-bc0c-441e9fb29036")]
		[UmlTaggedValue("Eco.Body", "self.AsTajson(Diagram.ViewModels.TajsonInformationVibe,false)")]
		[GeneratedCode("ECO", "7.2.0.0")]
		public string GetTajsonInformationVibe()
		{
			object result = AsIObject().Invoke("GetTajsonInformationVibe", new object[0]);
			return (string)result;
		}

		[UmlElement(Id="b87d2448-4fe2-4447-a70b-4d1984eb00d3", Index=Eco_LoopbackIndices.Stable)]
		[UmlTaggedValue("ModelLayer.DefaultValue", "False")]
		[GeneratedCode("ECO", "7.2.0.0")]
		public bool Stable
		{
			get { return (bool)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Stable, typeof(bool)); }
			set { eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Stable, value, "Stable"); }
		}

		[UmlElement(Id="bd5bf88f-c0dd-4b16-a0df-f44e7b2f81ba", Index=Eco_LoopbackIndices.Name)]
		[GeneratedCode("ECO", "7.2.0.0")]
		public string Name
		{
			get { return (string)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Name, typeof(string)); }
			set { eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Name, value, "Name"); }
		}

		[UmlElement("AssociationEnd", Id="23a7ac6d-e3e3-46de-8918-786ecff60808", Index=Eco_LoopbackIndices.InformationNeededForSteps)]
		[UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.VACStepInformationNeededForStepsDiagramNeededInformation), Index=0)]
		[UmlMetaAttribute("multiplicity", "0..*")]
		[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
		[GeneratedCode("ECO", "7.2.0.0")]
		public IEcoList<VACStep> InformationNeededForSteps
		{
			get { return (IEcoList<VACStep>)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.InformationNeededForSteps, typeof(IEcoList<VACStep>)); }
		}

		[UmlElement("AssociationEnd", Id="74eda12a-c303-4487-9547-55cafcc88711", Index=Eco_LoopbackIndices.PlacedClass)]
		[UmlMetaAttribute("aggregation", Eco.UmlRt.AggregationKind.Composite)]
		[UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.PlacedClassPlacedClassDiagramDiagram), Index=1)]
		[UmlMetaAttribute("multiplicity", "0..*")]
		[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
		[GeneratedCode("ECO", "7.2.0.0")]
		public IEcoList<PlacedClass> PlacedClass
		{
			get { return (IEcoList<PlacedClass>)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.PlacedClass, typeof(IEcoList<PlacedClass>)); }
		}

		[UmlElement("AssociationEnd", Id="cb537560-8ac5-4a8a-97de-bb64eb146959", Index=Eco_LoopbackIndices.InformationUpdatedBySteps)]
		[UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.VACStepInformationUpdatedByStepsDiagramUpdatedInformation), Index=0)]
		[UmlMetaAttribute("multiplicity", "0..*")]
		[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
		[GeneratedCode("ECO", "7.2.0.0")]
		public IEcoList<VACStep> InformationUpdatedBySteps
		{
			get { return (IEcoList<VACStep>)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.InformationUpdatedBySteps, typeof(IEcoList<VACStep>)); }
		}

		[UmlElement("AssociationEnd", Id="ebd8e19a-4bce-473c-a50e-01159027e67c", Index=Eco_LoopbackIndices.InformationProvidedByApps)]
		[UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.AbstractAppInformationProvidedByAppsDiagramProvidesInformation), Index=0)]
		[UmlMetaAttribute("multiplicity", "0..*")]
		[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
		[GeneratedCode("ECO", "7.2.0.0")]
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
			public const int Plan = 23;
			public const int Stable = 24;
			public const int Name = 25;
			public const int InformationNeededForSteps = 26;
			public const int PlacedClass = 27;
			public const int InformationUpdatedBySteps = 28;
			public const int InformationProvidedByApps = 29;
			public const int Eco_MemberCount = 30;
		}
	}
}
