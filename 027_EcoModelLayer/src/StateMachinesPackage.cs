/*
 * Declares the StateMachines package as an abstract holder of empty nested classes, one per
 * association, which carry only their model Id through attributes. Members of Transition, Vertex
 * and Trigger name these classes with typeof in their association metadata, together with an end
 * Index of 0 or 1. So one association class marks the link that two opposite properties share.
 */
namespace Eco.ModelLayer
{

    // The ownedElement attributes name the ten classes grouped in this package, from MethodTrigger
    // through FinalState.
    [global::Eco.UmlCodeAttributes.ChecksumAttribute(-983735395)]
    [global::Eco.UmlCodeAttributes.UmlElementAttribute("Package", Id="d1158503-5b6a-4f80-87a7-d08d41e2ef31")]
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.DefaultSuperClass", value="MdrSuper")]
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.ModeledName", value="StateMachines")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::Eco.ModelLayer.MethodTrigger))]
    [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::Eco.ModelLayer.Trigger))]
    [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::Eco.ModelLayer.Activity))]
    [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::Eco.ModelLayer.PseudoState))]
    [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::Eco.ModelLayer.Vertex))]
    [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::Eco.ModelLayer.StateMachine))]
    [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::Eco.ModelLayer.Transition))]
    [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::Eco.ModelLayer.State))]
    [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::Eco.ModelLayer.Region))]
    [global::Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(global::Eco.ModelLayer.FinalState))]
    [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.DefaultSuperClass", value="MdrSuper")]
    public abstract class StateMachinesPackage
    {
        
        // The constructor is protected and the class is abstract, so the package itself is never
        // instantiated directly and only scopes the association classes.
        protected StateMachinesPackage()
        {
        }

        // Carries only its association Id; none of the Transition, Vertex or Trigger members refer
        // to it.
        [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="253bbed7-87b6-4766-9260-35bfda211ed2")]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class A_17
        {
    
            public A_17()
            {
            }
        }

        // Another Id-only association marker that the transition and vertex members do not
        // reference.
        [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="2cbf76e4-1d91-477c-86ea-964bc0627111")]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class A_12
        {
    
            public A_12()
            {
            }
        }

        // Holds just its association Id and is not named by any Transition, Vertex or Trigger
        // member.
        [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="3c2a99d8-2ccd-4ee5-8efd-b6743e5ff713")]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class A_18
        {
    
            public A_18()
            {
            }
        }

        // Transition.Region is end 0 of this association with multiplicity 1, so each transition
        // is expected to sit in exactly one region.
        [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="65bfab92-0e5b-4f72-ae5f-d2cf49b8b28d")]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class A_19
        {
    
            public A_19()
            {
            }
        }

        // Tagged derived; Transition.OwningClass is its end 1 and has only a getter, matching a
        // value that is computed rather than assigned.
        [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="6e874eeb-b750-467a-beb1-43d71ef0c5c5")]
        [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("derived", value="True")]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class ClassOwningClassTransitionTransitionOwningClass
        {
    
            public ClassOwningClassTransitionTransitionOwningClass()
            {
            }
        }

        // Carries only its Id; no Transition or Vertex member points at it.
        [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="779d6758-868d-44ca-a85a-c6563cd4faef")]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class ClassStateMachine
        {
    
            public ClassStateMachine()
            {
            }
        }

        // Vertex.Container is end 1 with multiplicity 1, so each vertex is expected to belong to
        // exactly one region.
        [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="789dce8f-7371-4983-b833-2c8b84382759")]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class A_13
        {
    
            public A_13()
            {
            }
        }

        // Tagged derived like the owning-class association; Transition and Vertex do not reference
        // it.
        [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="8555c65c-8bae-4c9c-91cc-31ff2af515f7")]
        [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("derived", value="True")]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class RegionAllDescendantRegionsRegionRegion_parent
        {
    
            public RegionAllDescendantRegionsRegionRegion_parent()
            {
            }
        }

        // Also tagged derived and holding only its Id; none of the transition or vertex members
        // name it.
        [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="861318c3-107a-4748-9e06-17978bb20986")]
        [global::Eco.UmlCodeAttributes.UmlTaggedValueAttribute("derived", value="True")]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class StateMachineStateMachine2RegionAllRegionsInStateMachine
        {
    
            public StateMachineStateMachine2RegionAllRegionsInStateMachine()
            {
            }
        }

        // Transition.Effect is end 1, a composite 0..1 link, so a transition owns at most one
        // effect activity.
        [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="ab28b521-a22a-4548-ba5e-120ddc86e1ea")]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class A_9
        {
    
            public A_9()
            {
            }
        }

        // Carries only its Id; Transition and Vertex do not point at it.
        [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="c0154b83-cb27-4d2a-89e2-ef5cff317a72")]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class RegionStateAttributeForAttributeStateAttribute
        {
    
            public RegionStateAttributeForAttributeStateAttribute()
            {
            }
        }

        // Joins Vertex.Incoming, which is end 0 with 0..*, and Transition.Target, which is end 1
        // with exactly one. The two properties are the opposite ends of one link.
        [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="c1a0cd13-d927-4724-a248-3e0eb04b85d2")]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class A_15
        {
    
            public A_15()
            {
            }
        }

        // An Id-only marker that no transition or vertex member refers to.
        [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="ca1b0081-3406-4811-b8f7-3dce884b43f4")]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class A_16
        {
    
            public A_16()
            {
            }
        }

        // Holds only its association Id and is unused by the Transition, Vertex and Trigger
        // members.
        [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="cc91d933-4e29-4276-9acf-3795416da969")]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class A_11
        {
    
            public A_11()
            {
            }
        }

        // Joins Vertex.Outgoing at end 0 and Transition.Source at end 1. Vertex.PreDelete walks
        // the outgoing side to delete a vertex's transitions.
        [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="e8c52f28-768a-461c-af1b-2720b22abefc")]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class A_14
        {
    
            public A_14()
            {
            }
        }

        // Joins Transition.Trigger, a composite 0..1 end 0, and Trigger.Transition, a 0..1 end 1.
        // This gives an optional one-to-one pairing that the transition owns.
        [global::Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="eb9ee3c2-814a-4d2f-91f4-2ff7c7ee883a")]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
        public class A_10
        {
    
            public A_10()
            {
            }
        }
    }
}
