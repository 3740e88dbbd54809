/*
 * Models a state-machine vertex, including the PseudoState and FinalState subtypes, as an ECO
 * object whose own members sit at indices 11 to 15. Each newly created vertex gets a GUID string
 * as its id. Transitions attach through the Outgoing and Incoming lists, which are the opposite
 * ends of Transition.Source and Transition.Target. PreDelete deletes every attached transition,
 * and PresentationString builds a display label from the name, the subtype and the enclosing
 * region.
 */
using System;
using System.ComponentModel;

using Eco;
using Eco.ObjectRepresentation;
using Eco.ObjectImplementation;
using Eco.Services;
using Eco.Handles;

using Eco.UmlRt;



namespace Eco.ModelLayer
{
    /// <summary>
    /// A model constraint reported as an error: within the containing region, exactly one vertex
    /// may carry this vertex's name, so two vertices with the same name in one region fail
    /// validation.
    /// </summary>
    [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id="a05ffda9-3882-4702-8aa1-57a935c8e782")]
    [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("constraint", value="duplicate state name=self.Container.vertex->select(v|v.Name = self.name)->size = 1@Error@@False@1fd25ba1-0aad-46da-a79b-fb45c0df598a@")]
    [global::Eco.UmlCodeAttributes.PreserveAttribute()]
    [global::Eco.UmlCodeAttributes.ChecksumAttribute(-115910973)]
    public class Vertex : ModelElement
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
            /// Indices below 11 are not declared in this class. Each constant here must match the
            /// Index on its property and the literal in its accessors.
            /// </summary>
            public const int Eco_FirstMember = 11;
            public const int CodeComment = 11;
            public const int id = 12;
            public const int Container = 13;
            public const int Outgoing = 14;
            public const int Incoming = 15;
            /// <summary>
            /// The <c cref="Eco_MemberCount">Eco_MemberCount</c> constant equals the total number of members on this class.
            /// </summary>
            public const int Eco_MemberCount = 16;
        }
        
        /// <summary>
        /// Deletes every transition leaving or entering this vertex. Each pass deletes item 0 and
        /// then re-reads Count, so the loop relies on each delete dropping that transition from the
        /// list; otherwise it would not end. Deleting by position avoids enumerating a list that
        /// changes underneath the loop.
        /// </summary>
        public void PreDelete()
        {
            while (Outgoing.Count>0)
                Outgoing[0].AsIObject().Delete();
            while (Incoming.Count>0)
                Incoming[0].AsIObject().Delete();
        }

        public string PresentationString
        {
            get
            {
                // Starts from Name. PseudoState is tested before FinalState, and either subtype
                // replaces the name with a fixed label.
                string res = Name;
                if (this is PseudoState)
                    res= "Start";
                else if (this is FinalState)
                    res= "Final";
                // A vertex whose region has no StateMachine gets the region name as a prefix. For
                // example, Idle in region Sub gives Sub.Idle, and a PseudoState there gives
                // Sub.Start. A null Container leaves the bare label.
                if (this.Container!=null && this.Container.StateMachine == null)
                    res = this.Container.Name + "." + res;
                return res;
            }
        }
        
        #region Ctors

        /// <summary>
        /// Runs ObjectCreated to stamp an id. On failure it passes the provider to Deinitialize and
        /// rethrows the original exception.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public Vertex(global::Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) : 
                base(serviceProvider)
        {
            try
            {
                this.ObjectCreated();
            }
            catch (global::System.Exception)
            {
                Deinitialize(serviceProvider);
                throw ;
            }
        }
        
        /// <summary>
        /// Wraps existing content and skips ObjectCreated, so a stored id is kept.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public Vertex(global::Eco.ObjectImplementation.IContent content) : 
                base(content)
        {
        }
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public Vertex()
        {
            // The offline store must exist before ObjectCreated writes id through it.
            this.eco_Content = new global::Eco.ObjectImplementation.EcoOfflineValues();
            this.ObjectCreated();
        }
        #endregion

        private void ObjectCreated()
        {
            // Each created vertex gets a new random GUID string.
            id = global::System.Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Both index accessors delegate unchanged to ModelElement.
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

        #region Eco properties

        /// <summary>
        /// The member with name CodeComment at index 11.
        /// </summary>
        [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id="0a34736a-dd1b-4154-b8d9-01dedd88cf80", Index=11)]
        [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.AllowNULL", value="True")]
        [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.Length", value="-1")]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public string CodeComment
        {
            get
            {
                return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(11, typeof(string))));
            }
            set
            {
                this.eco_Content.set_MemberByIndex_OfflineAware(11, value, "CodeComment");
            }
        }
        
        /// <summary>
        /// The member with name id at index 12.
        /// </summary>
        [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id="0ffede07-f715-453a-bca4-d4e382d91112", Index=12)]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public string id
        {
            // Written by ObjectCreated on creation and stored at index 12, matching
            // Eco_LoopbackIndices.id.
            get
            {
                return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(12, typeof(string))));
            }
            set
            {
                this.eco_Content.set_MemberByIndex_OfflineAware(12, value, "id");
            }
        }
        
        /// <summary>
        /// The member with name Container at index 13.
        /// </summary>
        [global::Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="15fcc605-9a65-4c23-b3b4-7a5b11ccc7da", Index=13)]
        [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(Eco.ModelLayer.StateMachinesPackage.A_13), Index=1)]
        [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", value="1")]
        [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", value="NeedNotBeEmptyNoWarning")]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public Eco.ModelLayer.Region Container
        {
            // End 1 of A_13 with multiplicity 1. Both the duplicate-name constraint and
            // PresentationString read it, and PresentationString allows it to be null.
            get
            {
                return ((Eco.ModelLayer.Region)(this.eco_Content.get_MemberByIndex_OfflineAware(13, typeof(Eco.ModelLayer.Region))));
            }
            set
            {
                this.eco_Content.set_MemberByIndex_OfflineAware(13, value, "Container");
            }
        }
        
        /// <summary>
        /// The member with name Outgoing at index 14.
        /// </summary>
        [global::Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="186ad040-451a-4079-b997-49bfc0252825", Index=14)]
        [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(Eco.ModelLayer.StateMachinesPackage.A_14), Index=0)]
        [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", value="0..*")]
        [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", value="NeedNotBeEmptyNoWarning")]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public global::Eco.ObjectImplementation.IEcoList<Eco.ModelLayer.Transition> Outgoing
        {
            // A getter-only list at end 0 of A_14, opposite Transition.Source; PreDelete empties
            // it by deleting its items.
            get
            {
                return ((global::Eco.ObjectImplementation.IEcoList<Eco.ModelLayer.Transition>)(this.eco_Content.get_MemberByIndex_OfflineAware(14, typeof(global::Eco.ObjectImplementation.IEcoList<Eco.ModelLayer.Transition>))));
            }
        }
        
        /// <summary>
        /// The member with name Incoming at index 15.
        /// </summary>
        [global::Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="1eebfbdc-f2c3-453a-8f70-7efe1ac0e781", Index=15)]
        [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(Eco.ModelLayer.StateMachinesPackage.A_15), Index=0)]
        [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", value="0..*")]
        [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", value="NeedNotBeEmptyNoWarning")]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public global::Eco.ObjectImplementation.IEcoList<Eco.ModelLayer.Transition> Incoming
        {
            // A getter-only list at end 0 of A_15, opposite Transition.Target; PreDelete empties
            // it after Outgoing.
            get
            {
                return ((global::Eco.ObjectImplementation.IEcoList<Eco.ModelLayer.Transition>)(this.eco_Content.get_MemberByIndex_OfflineAware(15, typeof(global::Eco.ObjectImplementation.IEcoList<Eco.ModelLayer.Transition>))));
            }
        }

        #endregion
    }
}
