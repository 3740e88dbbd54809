namespace Eco.ModelLayer
{
  using System.CodeDom.Compiler;
  using System.Linq.Expressions;
  using Eco.ObjectRepresentation;
  using Eco.ObjectImplementation;
  using Eco.UmlCodeAttributes;
  using Eco.UmlRt;
  using Eco.UmlRt.Filter;

  [UmlElement("Package", Id="d1158503-5b6a-4f80-87a7-d08d41e2ef31")]
  [UmlTaggedValue("Eco.DefaultSuperClass", "MdrSuper")]
  [UmlTaggedValue("Eco.DefaultSuperClass", "MdrSuper")]
  [UmlTaggedValue("Eco.ModeledName", "StateMachines")]
  [GeneratedCode("ECO", "7.1.0.0")]
  [UmlMetaAttribute("ownedElement", typeof(ModelLayer.MethodTrigger))]
  [UmlMetaAttribute("ownedElement", typeof(Trigger))]
  [UmlMetaAttribute("ownedElement", typeof(Activity))]
  [UmlMetaAttribute("ownedElement", typeof(PseudoState))]
  [UmlMetaAttribute("ownedElement", typeof(Vertex))]
  [UmlMetaAttribute("ownedElement", typeof(StateMachine))]
  [UmlMetaAttribute("ownedElement", typeof(Transition))]
  [UmlMetaAttribute("ownedElement", typeof(State))]
  [UmlMetaAttribute("ownedElement", typeof(Region))]
  [UmlMetaAttribute("ownedElement", typeof(FinalState))]
  public abstract class StateMachinesPackage
  {
    [UmlElement("Association", Id="cc91d933-4e29-4276-9acf-3795416da969")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public class A_11
    {
      public A_11()
      {
      }
    }

    [UmlElement("Association", Id="eb9ee3c2-814a-4d2f-91f4-2ff7c7ee883a")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public class A_10
    {
      public A_10()
      {
      }
    }
    [UmlElement("Association", Id="c1a0cd13-d927-4724-a248-3e0eb04b85d2")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public class A_15
    {
      public A_15()
      {
      }
    }

    [UmlElement("Association", Id="e8c52f28-768a-461c-af1b-2720b22abefc")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public class A_14
    {
      public A_14()
      {
      }
    }

    [UmlElement("Association", Id="2cbf76e4-1d91-477c-86ea-964bc0627111")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public class A_12
    {
      public A_12()
      {
      }
    }

    [UmlElement("Association", Id="65bfab92-0e5b-4f72-ae5f-d2cf49b8b28d")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public class A_19
    {
      public A_19()
      {
      }
    }

    [UmlElement("Association", Id="789dce8f-7371-4983-b833-2c8b84382759")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public class A_13
    {
      public A_13()
      {
      }
    }

    [UmlElement("Association", Id="ca1b0081-3406-4811-b8f7-3dce884b43f4")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public class A_16
    {
      public A_16()
      {
      }
    }

    [UmlElement("Association", Id="3c2a99d8-2ccd-4ee5-8efd-b6743e5ff713")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public class A_18
    {
      public A_18()
      {
      }
    }

    [UmlElement("Association", Id="253bbed7-87b6-4766-9260-35bfda211ed2")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public class A_17
    {
      public A_17()
      {
      }
    }

    [UmlElement("Association", Id="ab28b521-a22a-4548-ba5e-120ddc86e1ea")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public class A_9
    {
      public A_9()
      {
      }
    }

    /// <summary>
    /// Aggregates to all regions in stateMachine, not not including
    /// the regions of sub statemachines
    /// </summary>
    [UmlElement("Association", Id="8555c65c-8bae-4c9c-91cc-31ff2af515f7")]
    [UmlTaggedValue("derived", "True")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public class RegionAllDescendantRegionsRegionRegion_parent
    {
      public RegionAllDescendantRegionsRegionRegion_parent()
      {
      }
    }

    [UmlElement("Association", Id="6e874eeb-b750-467a-beb1-43d71ef0c5c5")]
    [UmlTaggedValue("derived", "True")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public class ClassOwningClassTransitionTransitionOwningClass
    {
      public ClassOwningClassTransitionTransitionOwningClass()
      {
      }
    }

    /// <summary>
    /// This is what makes this a stastemachine diagram - enables
    /// transitions, regions etc
    /// </summary>
    [UmlElement("Association", Id="779d6758-868d-44ca-a85a-c6563cd4faef")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public class ClassStateMachine
    {
      public ClassStateMachine()
      {
      }
    }

    /// <summary>
    /// Aggreagtes all the regions in the state machine
    /// </summary>
    [UmlElement("Association", Id="861318c3-107a-4748-9e06-17978bb20986")]
    [UmlTaggedValue("derived", "True")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public class StateMachineStateMachine2RegionAllRegionsInStateMachine
    {
      public StateMachineStateMachine2RegionAllRegionsInStateMachine()
      {
      }
    }

    /// <summary>
    /// A region that corresponds to a state attribute in the class must have the eternal 
    /// state name (same as the enum); this enables us
    /// to identify them when handling transitions etc to the attribute
    /// </summary>
    [UmlElement("Association", Id="c0154b83-cb27-4d2a-89e2-ef5cff317a72")]
    [GeneratedCode("ECO", "7.1.0.0")]
    public class RegionStateAttributeForAttributeStateAttribute
    {
      public RegionStateAttributeForAttributeStateAttribute()
      {
      }
    }

  }
}
