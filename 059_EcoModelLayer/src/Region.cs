using System;
using Eco.ObjectRepresentation;
using Eco.ObjectImplementation;
using Eco.ObjectStorage;
using Eco.ModelLayer;
using Eco.UmlCodeAttributes;
using Eco.Utils;
using System.CodeDom.Compiler;
using Eco.UmlRt;
using Eco.Handles;

namespace Eco.ModelLayer
{
	#region Class Region
	[UmlElement(Id = "f5e61ad7-893e-4d94-b935-b107efe7ba3e"), Preserve]
	public class Region : ModelElement
	{
		
        public double LastknownoffsetY { get; set; }
        public double LastknownoffsetX { get; set; }

		public void StateAttributeRenamed(string oldName, string newName)
		{
            if (Name == oldName) Name = newName;
            foreach (Vertex vertex in this.Vertex)
            {
                if (vertex is State)
                {
                    // Do the children
                    foreach (Region region in (vertex as State).Region)
                        region.StateAttributeRenamed(oldName, newName);
                }
            }
		}
        #region Constructors
		[GeneratedCode("ECO", "7.0.0.0")]
        public Region(IEcoServiceProvider serviceProvider)
			: base(serviceProvider)
		{
		  try
		  {
		  }
		  catch (System.Exception)
    		  {
	            Deinitialize(serviceProvider);
	            throw;
    		  }
		}

		[GeneratedCode("ECO", "7.0.0.0")]
        public Region(IContent content)
			: base(content)
		{
		}

		[GeneratedCode("ECO", "7.0.0.0")]
        public Region()
		  : base()
    		{
        			eco_Content = new EcoOfflineValues();
	        }
		#endregion

		#region Members and EnumValues
		#region Structs
		public struct Eco_LoopbackIndices
		{
		  public const int Eco_FirstMember = 11;
		  public const int Vertex = 11;
		  public const int StateAttribute = 12;
		  public const int Transition = 13;
		  public const int StateMachine = 14;
		  public const int State = 15;
		  public const int AllDescendantRegions = 16;
		  public const int Eco_MemberCount = 17;		  
		}
		#endregion
		#endregion
		#region Reference Handling
		#endregion
		
		#region Remote Procedure Calls
		#endregion
		#region Members

		[GeneratedCode("ECO", "7.0.0.0")]
        public override void set_MemberByIndex(int index, object value)
		{
		  base.set_MemberByIndex(index, value);
		}
		
		[GeneratedCode("ECO", "7.0.0.0")]
        public override object get_MemberByIndex(int index)
		{
		  return base.get_MemberByIndex(index);
		}

		[GeneratedCode("ECO", "7.0.0.0")]
        
        [UmlElement("AssociationEnd", Id = "14b0e124-e9d9-4aa6-914b-f4179c7f1072", Index = 11), UmlMetaAttribute("aggregation", AggregationKind.Composite), UmlMetaAttribute("multiplicity", "0..*"), UmlMetaAttribute("association", typeof(StateMachinesPackage.A_13), Index = 0), UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
		public IEcoList<Vertex> Vertex
		{
			get
			{
				return (IEcoList<Vertex>) eco_Content.get_MemberByIndex_OfflineAware(Region.Eco_LoopbackIndices.Vertex,typeof(IEcoList<Vertex>));
			}
		}

		[GeneratedCode("ECO", "7.0.0.0")]
        
        [UmlElement("AssociationEnd", Id = "44b63ef2-3b00-4443-9e7e-2bc2bbe15303", Index = 12), UmlMetaAttribute("multiplicity", "0..1"), UmlMetaAttribute("association", typeof(StateMachinesPackage.RegionStateAttributeForAttributeStateAttribute), Index = 1), UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
		public Attribute StateAttribute
		{
			get
			{
				return (Attribute) eco_Content.get_MemberByIndex_OfflineAware(Region.Eco_LoopbackIndices.StateAttribute,typeof(Attribute));
			}
			set
			{
			  eco_Content.set_MemberByIndex_OfflineAware(Region.Eco_LoopbackIndices.StateAttribute, value, "StateAttribute");
			}
		}

		[GeneratedCode("ECO", "7.0.0.0")]
        
        [UmlElement("AssociationEnd", Id = "89d40a8e-e26b-405b-808c-d9714f8006e7", Index = 13), UmlMetaAttribute("aggregation", AggregationKind.Composite), UmlMetaAttribute("multiplicity", "0..*"), UmlMetaAttribute("association", typeof(StateMachinesPackage.A_19), Index = 1), UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
		public IEcoList<Transition> Transition
		{
			get
			{
				return (IEcoList<Transition>) eco_Content.get_MemberByIndex_OfflineAware(Region.Eco_LoopbackIndices.Transition,typeof(IEcoList<Transition>));
			}
		}

		[GeneratedCode("ECO", "7.0.0.0")]
        
        [UmlElement("AssociationEnd", Id = "8c55494a-8604-4aab-9ced-57564b0fced7", Index = 14), UmlMetaAttribute("multiplicity", "0..1"), UmlMetaAttribute("association", typeof(StateMachinesPackage.A_12), Index = 1), UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
		public StateMachine StateMachine
		{
			get
			{
				return (StateMachine) eco_Content.get_MemberByIndex_OfflineAware(Region.Eco_LoopbackIndices.StateMachine,typeof(StateMachine));
			}
			set
			{
			  eco_Content.set_MemberByIndex_OfflineAware(Region.Eco_LoopbackIndices.StateMachine, value, "StateMachine");
			}
		}

		[GeneratedCode("ECO", "7.0.0.0")]
        
        [UmlElement("AssociationEnd", Id = "e7ed8295-745f-4ad0-a1ca-d1ebcb914225", Index = 15), UmlMetaAttribute("multiplicity", "0..1"), UmlMetaAttribute("association", typeof(StateMachinesPackage.A_16), Index = 1), UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
		public State State
		{
			get
			{
				return (State) eco_Content.get_MemberByIndex_OfflineAware(Region.Eco_LoopbackIndices.State,typeof(State));
			}
			set
			{
			  eco_Content.set_MemberByIndex_OfflineAware(Region.Eco_LoopbackIndices.State, value, "State");
			}
		}

		[GeneratedCode("ECO", "7.0.0.0")]

        [UmlElement("AssociationEnd", Id = "fd03b0c3-e5df-40c8-914a-7489349689b1", Index = 16), UmlMetaAttribute("multiplicity", "0..*"), UmlMetaAttribute("association", typeof(StateMachinesPackage.RegionAllDescendantRegionsRegionRegion_parent), Index = 1), UmlTaggedValue("Eco.DerivationOCL", "self.Vertex->filterOnType(State)->collect(state|state.Region->union(state.Region.AllDescendantRegions))") ]
        public IEcoList<Region> AllDescendantRegions
		{
			get
			{
				return (IEcoList<Region>) eco_Content.get_MemberByIndex_OfflineAware(Region.Eco_LoopbackIndices.AllDescendantRegions,typeof(IEcoList<Region>));
			}
		}
		#endregion
	}
	#endregion class Region
}
