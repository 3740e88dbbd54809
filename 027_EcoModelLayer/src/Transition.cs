/*
 * Models a state-machine transition as an ECO object whose values all live in eco_Content,
 * addressed by member index from id at 2 to Effect at 11. A newly created object, whether built
 * through a service provider or offline with EcoOfflineValues, gets a fresh GUID string as its id.
 * Wrapping existing content keeps the stored id. Source and Target tie the transition to vertices,
 * Region places it, and Trigger and Effect are composite parts. OwningClassDerive climbs nested
 * regions from the source to find the class whose state attribute holds the machine.
 */
using System;
using Eco;
using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;

namespace Eco.ModelLayer
{
    /// <summary>
    /// The default string representation is an OCL expression joining the source and target names;
    /// for example, a transition from Idle to Busy shows as Idle-&gt;Busy.
    /// </summary>
    [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id="cb0dc54d-e04a-4e8f-8c39-ad3ec1222e23")]
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.DefaultStringRepresentation", value="self.Source.Name+'->'+self.Target.Name")]
    [global::Eco.UmlCodeAttributes.PreserveAttribute()]
    [global::Eco.UmlCodeAttributes.ChecksumAttribute(113232389)]
    public class Transition : MdrSuper
    {
    
        /// <summary>
        /// This is a member index constants struct.
        /// Use this struct when you access members by index.
        /// E.g.: obj.get_MemberByIndex(obj.Eco_LoopbackIndices.SomeMemberName);
        /// It is recommended to use this constants struct instead of calling a member by a number (obj.get_MemberByIndex(3))
        /// except for loopback members at index 0 and 1
        /// </summary>
        public struct Eco_LoopbackIndices
        {
    
            /// <summary>
            /// Each constant must equal the Index in the matching property's attribute and the
            /// literal used in its getter and setter. Changing one without the others makes
            /// by-index access reach the wrong member.
            /// </summary>
            public const int Eco_FirstMember = 2;
            public const int id = 2;
            public const int GuardConstraints = 3;
            public const int Guard = 4;
            public const int Region = 5;
            public const int Trigger = 6;
            public const int Constraints = 7;
            public const int OwningClass = 8;
            public const int Target = 9;
            public const int Source = 10;
            /// <summary>
            /// Effect at 11 is the last member, so the member count is 11 + 1 = 12.
            /// </summary>
            public const int Effect = 11;
            /// <summary>
            /// The <c cref="Eco_MemberCount">Eco_MemberCount</c> constant equals the total number of members on this class.
            /// </summary>
            public const int Eco_MemberCount = 12;
        }
        
        /// <summary>
        /// Runs ObjectCreated after the base constructor. If that throws, the same provider is
        /// passed to Deinitialize before the exception is rethrown.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public Transition(global::Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) : 
                base(serviceProvider)
        {
            try
            {
                this.ObjectCreated();
            }
            catch (global::System.Exception)
            {
                Deinitialize(serviceProvider);
                // A bare throw keeps the original exception and its stack trace.
                throw ;
            }
        }
        
        /// <summary>
        /// Wraps content that already exists and skips ObjectCreated, so an id held in that content
        /// is not replaced by a new GUID.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public Transition(global::Eco.ObjectImplementation.IContent content) : 
                base(content)
        {
        }
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public Transition()
        {
            // The content store must be assigned before ObjectCreated, because the id setter
            // writes through eco_Content.
            this.eco_Content = new global::Eco.ObjectImplementation.EcoOfflineValues();
            this.ObjectCreated();
        }

        private void ObjectCreated()
        {
            // Each creation stores a new random GUID string as the id.
            id = global::System.Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Both index accessors only delegate to the base class, so all index handling is inherited
        /// from MdrSuper.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public override void set_MemberByIndex(int index, object value)
        {
            base.set_MemberByIndex(index, value);
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public override object get_MemberByIndex(int index)
        {
            return base.get_MemberByIndex(index);
        }
        
        /// <summary>
        /// Index 2 here, the literal 2 in both accessors and Eco_LoopbackIndices.id must stay
        /// equal.
        /// </summary>
        [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id="2c973d61-ea6c-44b1-8175-8bc4991e95b2", Index=2)]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public string id
        {
            get
            {
                return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(2, typeof(string))));
            }
            set
            {
                this.eco_Content.set_MemberByIndex_OfflineAware(2, value, "id");
            }
        }
        
        /// <summary>
        /// Derived through OCL as a comma-separated list of the names in Constraints, so it has
        /// only a getter and follows whatever that list holds.
        /// </summary>
        [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id="f969004f-3220-4d70-b4b2-56c2e37ff454", Index=3)]
        [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("derived", value="True")]
        [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.DerivationOCL", value="self.Constraints.Name->asCommaList")]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public string GuardConstraints
        {
            get
            {
                return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(3, typeof(string))));
            }
        }
        
        /// <summary>
        /// A single-valued expression member at index 4 with no association metadata.
        /// </summary>
        [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id="fc911db6-adab-416e-bb8e-643a8fa10bdd", Index=4)]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public Eco.ModelLayer.Expression Guard
        {
            get
            {
                return ((Eco.ModelLayer.Expression)(this.eco_Content.get_MemberByIndex_OfflineAware(4, typeof(Eco.ModelLayer.Expression))));
            }
            set
            {
                this.eco_Content.set_MemberByIndex_OfflineAware(4, value, "Guard");
            }
        }
        
        /// <summary>
        /// End 0 of A_19 with multiplicity 1, so every transition is expected to belong to one
        /// region.
        /// </summary>
        [global::Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="143fbf65-6fc6-4526-9d0f-b0b6f879d59b", Index=5)]
        [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(Eco.ModelLayer.StateMachinesPackage.A_19), Index=0)]
        [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", value="1")]
        [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", value="NeedNotBeEmptyNoWarning")]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public Eco.ModelLayer.Region Region
        {
            get
            {
                return ((Eco.ModelLayer.Region)(this.eco_Content.get_MemberByIndex_OfflineAware(5, typeof(Eco.ModelLayer.Region))));
            }
            set
            {
                this.eco_Content.set_MemberByIndex_OfflineAware(5, value, "Region");
            }
        }
        
        /// <summary>
        /// Composite end 0 of A_10, so the transition owns its optional trigger; Trigger.Transition
        /// is the opposite end.
        /// </summary>
        [global::Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="266e1cb4-7dd8-4072-b947-c9323883acc7", Index=6)]
        [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("aggregation", global::Eco.UmlRt.AggregationKind.Composite)]
        [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(Eco.ModelLayer.StateMachinesPackage.A_10), Index=0)]
        [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", value="0..1")]
        [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", value="NeedNotBeEmptyNoWarning")]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public Eco.ModelLayer.Trigger Trigger
        {
            get
            {
                return ((Eco.ModelLayer.Trigger)(this.eco_Content.get_MemberByIndex_OfflineAware(6, typeof(Eco.ModelLayer.Trigger))));
            }
            set
            {
                this.eco_Content.set_MemberByIndex_OfflineAware(6, value, "Trigger");
            }
        }
        
        /// <summary>
        /// A getter-only list at index 7 that is tagged DoNotPersist; the names of its items feed
        /// GuardConstraints.
        /// </summary>
        [global::Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="7656060b-bcde-44ba-a7ab-d2e6684f9641", Index=7)]
        [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(Eco.ModelLayer.CorePackage.ConstraintConstraintsTransitionTransitions), Index=0)]
        [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", value="0..*")]
        [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("DoNotPersist", value="true")]
        [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", value="NeedNotBeEmptyNoWarning")]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public global::Eco.ObjectImplementation.IEcoList<Eco.ModelLayer.Constraint> Constraints
        {
            get
            {
                return ((global::Eco.ObjectImplementation.IEcoList<Eco.ModelLayer.Constraint>)(this.eco_Content.get_MemberByIndex_OfflineAware(7, typeof(global::Eco.ObjectImplementation.IEcoList<Eco.ModelLayer.Constraint>))));
            }
        }
        
        /// <summary>
        /// End 1 of the derived owning-class association, so it has no setter. OwningClassDerive
        /// below walks the Source-to-class path.
        /// </summary>
        [global::Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="99a69576-33d4-4fda-abc7-68e013341a3c", Index=8)]
        [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(Eco.ModelLayer.StateMachinesPackage.ClassOwningClassTransitionTransitionOwningClass), Index=1)]
        [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", value="1")]
        [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", value="NeedNotBeEmptyNoWarning")]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public Eco.ModelLayer.Class OwningClass
        {
            get
            {
                return ((Eco.ModelLayer.Class)(this.eco_Content.get_MemberByIndex_OfflineAware(8, typeof(Eco.ModelLayer.Class))));
            }
        }
        
        /// <summary>
        /// End 1 of A_15, opposite Vertex.Incoming, so the target vertex and this transition refer
        /// to each other through one link.
        /// </summary>
        [global::Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="c8c2d94c-0dbe-4148-a6ac-2ca28056f2a7", Index=9)]
        [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(Eco.ModelLayer.StateMachinesPackage.A_15), Index=1)]
        [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", value="1")]
        [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", value="NeedNotBeEmptyNoWarning")]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public Eco.ModelLayer.Vertex Target
        {
            get
            {
                return ((Eco.ModelLayer.Vertex)(this.eco_Content.get_MemberByIndex_OfflineAware(9, typeof(Eco.ModelLayer.Vertex))));
            }
            set
            {
                this.eco_Content.set_MemberByIndex_OfflineAware(9, value, "Target");
            }
        }
        
        /// <summary>
        /// End 1 of A_14, opposite Vertex.Outgoing; OwningClassDerive starts its climb from this
        /// vertex.
        /// </summary>
        [global::Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="e2945063-570f-4ce2-a8da-d68b3a23c4cb", Index=10)]
        [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(Eco.ModelLayer.StateMachinesPackage.A_14), Index=1)]
        [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", value="1")]
        [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", value="NeedNotBeEmptyNoWarning")]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public Eco.ModelLayer.Vertex Source
        {
            get
            {
                return ((Eco.ModelLayer.Vertex)(this.eco_Content.get_MemberByIndex_OfflineAware(10, typeof(Eco.ModelLayer.Vertex))));
            }
            set
            {
                this.eco_Content.set_MemberByIndex_OfflineAware(10, value, "Source");
            }
        }
        
        /// <summary>
        /// Composite 0..1 end of A_9, so the transition owns at most one effect activity.
        /// </summary>
        [global::Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="f1c1cc0b-10e8-4b1e-8a2c-4dc067334c33", Index=11)]
        [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("aggregation", global::Eco.UmlRt.AggregationKind.Composite)]
        [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(Eco.ModelLayer.StateMachinesPackage.A_9), Index=1)]
        [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", value="0..1")]
        [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", value="NeedNotBeEmptyNoWarning")]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public Eco.ModelLayer.Activity Effect
        {
            get
            {
                return ((Eco.ModelLayer.Activity)(this.eco_Content.get_MemberByIndex_OfflineAware(11, typeof(Eco.ModelLayer.Activity))));
            }
            set
            {
                this.eco_Content.set_MemberByIndex_OfflineAware(11, value, "Effect");
            }
        }

        /// <summary>
        /// Computes the owning class into res by climbing out of nested states. For example, take a
        /// source in region R2 that belongs to state S, where S sits in region R1 with no State and
        /// R1.StateAttribute is attribute A owned by class C. The climb goes R2, then R1, then
        /// A.Owner, which gives C.
        /// </summary>
        private void OwningClassDerive(ref Eco.ModelLayer.Class res)
        {
            // Null is the result when the source is missing, when the climb ends at a region
            // without a state attribute, or when that attribute's owner is not a Class.
            res = null;
            if (Source != null)
            {
                Eco.ModelLayer.ModelElement el = Source.Container;
                // Each pass moves from a region owned by a state to the region containing that
                // state. The loop stops at the first region with no State, or when a container is
                // null or not a Region.
                while (el is Eco.ModelLayer.Region && (el as Eco.ModelLayer.Region).State != null)
                    el = (el as Eco.ModelLayer.Region).State.Container;
                // Only the outermost region reached is checked for a state attribute; regions
                // passed on the way are not.
                if (el is Eco.ModelLayer.Region && (el as Eco.ModelLayer.Region).StateAttribute != null)
                {
                    el = (el as Eco.ModelLayer.Region).StateAttribute.Owner;
                    // The as cast yields null, rather than throwing, when the owner is not a
                    // Class.
                    res = el as Eco.ModelLayer.Class;
                }
            }
        }
    }
}
