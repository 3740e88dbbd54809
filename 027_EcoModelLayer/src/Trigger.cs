using System;
using Eco.ObjectRepresentation;
using Eco.ObjectImplementation;

namespace Eco.ModelLayer
{

    /// <summary>
    /// The trigger's only member is the back link to the transition that owns it through the
    /// composite A_10 association.
    /// </summary>
    [global::Eco.UmlCodeAttributes.UmlElementAttribute(Id="330fb87c-78f0-44a0-995b-88b8030a12a2")]
    [global::Eco.UmlCodeAttributes.PreserveAttribute()]
    [global::Eco.UmlCodeAttributes.ChecksumAttribute(1825205792)]
    public class Trigger : MdrSuper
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
            /// Indices 0 and 1 are loopback members, so Transition is at index 2 and the count is
            /// 3. These must match the Index value in the attribute.
            /// </summary>
            public const int Eco_FirstMember = 2;
            public const int Transition = 2;
            /// <summary>
            /// The <c cref="Eco_MemberCount">Eco_MemberCount</c> constant equals the total number of members on this class.
            /// </summary>
            public const int Eco_MemberCount = 3;
        }
        
        #region  Eco Runtime

        /// <summary>
        /// The try block is empty because Trigger has no ObjectCreated step. The catch is kept to
        /// match the other constructors and is never reached.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public Trigger(global::Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) : 
                base(serviceProvider)
        {
            try
            {
            }
            catch (global::System.Exception)
            {
                Deinitialize(serviceProvider);
                throw ;
            }
        }
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public Trigger(global::Eco.ObjectImplementation.IContent content) : 
                base(content)
        {
        }
        
        /// <summary>
        /// Offline constructor. Unlike Transition and Vertex, no id is generated here, because
        /// Trigger has no id member.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public Trigger()
        {
            this.eco_Content = new global::Eco.ObjectImplementation.EcoOfflineValues();
        }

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
        
    
        #endregion
        #region Eco properties

        /// <summary>
        /// The member with name Transition at index 2.
        /// </summary>
        [global::Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="c1a0dbf5-d073-4ec7-93c8-e243c205a3d1", Index=2)]
        [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(Eco.ModelLayer.StateMachinesPackage.A_10), Index=1)]
        [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", value="0..1")]
        [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", value="NeedNotBeEmptyNoWarning")]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public Eco.ModelLayer.Transition Transition
        {
            get
            {
                return ((Eco.ModelLayer.Transition)(this.eco_Content.get_MemberByIndex_OfflineAware(2, typeof(Eco.ModelLayer.Transition))));
            }
            set
            {
                this.eco_Content.set_MemberByIndex_OfflineAware(2, value, "Transition");
            }
        }

        #endregion
    }
}
