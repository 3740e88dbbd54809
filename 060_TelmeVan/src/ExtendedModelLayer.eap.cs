using System;
using System.Collections.Generic;
using Eco.ModelLayer;
using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;
using Eco.UmlCodeAttributes;
using Eco.UmlRt;

namespace TelmeVan
{
    [UmlElement(Id = "{8a797aec-4cc6-4fd5-acf8-6f5d23e892e3}")]
    [UmlTaggedValue("Eco.DefaultStringRepresentation", "if self.Category->isempty then\r\n self.StateMachine.Owner.Name + '.' + self.StateMachine.name\r\nelse\r\n self.Category.Name+' : '+self.StateMachine.Owner.Name + '.' + self.StateMachine.name\r\nendif\r\n")]
    [UmlTaggedValue("Eco.DerivationExpressions", @"PresentationName='State: '+self.Attribute.Owner.Name.asstring+'.'+self.Attribute.Name.asstring")]
    [Preserve()]
    [Checksum(821448971)]
    public class AttributeStateDiagram : AbstractDiagram
    {
        protected void PreDelete()
        {
            if (StateMachine != null)
                StateMachine.AsIObject().Delete();
        }

        public override string DiagramName()
        {
            if (StateMachine == null)
                return "Orphan StateDiagram";
            else
                return StateMachine.Owner.Name + "." + StateMachine.Name;
        }
        public override void CleanUpAndRemoveNonsense()
        {
            var toBeDeleted = new List<IEcoObject>();

            // traverse state nodes
            foreach (PlacedState ps in PlacedState)
            {
                // traverse outgoing transition edges
                foreach (TransitionSource ts in ps.TransitionSource)
                {
                    if (ts.Transition != null)
                    {
                        // Check if transition has no tails (target nodes) and mark for deletion
                        foreach (var em in ts.Transition.TransitionTarget())
                        {
                            if (em.PlacedState == null)
                            {
                                toBeDeleted.Add(ts.Transition);
                                break;
                            }
                        }
                        if (((ICollection<TransitionTarget>)ts.Transition.TransitionTarget()).Count == 0)
                            toBeDeleted.Add(ts.Transition);
                    }

                }
                // traverse incoming transition edges
                foreach (TransitionTarget tt in ps.TransitionTarget)
                {
                    if (tt.Transition != null)
                    {
                        // Check if transition has no heads (source nodes) and mark for deletion
                        foreach (var em in tt.Transition.TransitionSource())
                        {
                            if (em.PlacedState == null)
                            {
                                toBeDeleted.Add(tt.Transition);
                                break;
                            }
                        }
                        if (((ICollection<TransitionSource>)tt.Transition.TransitionSource()).Count == 0)
                            toBeDeleted.Add(tt.Transition);
                    }
                }
            }
            foreach (var del in toBeDeleted)
            {
                if (!del.AsIObject().Deleted)
                {
                    // delete the object
                    del.AsIObject().Delete();
                }
            }
            base.CleanUpAndRemoveNonsense();
        }

        protected override List<DiagramPlaced> GetDiagramSubClassSpecifics()
        {
            var list = new List<DiagramPlaced>();
            list.AddRange(PlacedState);
            return list;
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public AttributeStateDiagram(IEcoServiceProvider serviceProvider)
                : base(serviceProvider)
        {
            try
            {
            }
            catch (Exception)
            {
                this.Deinitialize(serviceProvider);
                throw;
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public AttributeStateDiagram(IContent content)
                : base(content)
        {
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public AttributeStateDiagram()
        {
            this.eco_Content = new EcoOfflineValues();
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public override void set_MemberByIndex(int index, object value)
        {
            base.set_MemberByIndex(index, value);
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public override object get_MemberByIndex(int index)
        {
            return base.get_MemberByIndex(index);
        }

        #region Properties

        #region PlacedState
        /// <summary> 
        /// Property PlacedState
        /// </summary>
        [UmlElement("AssociationEnd", Id = "{2d2e2b0c-b65e-4d56-baa6-5706c793577f}", Index = 17)]
        [UmlMetaAttribute("aggregation", AggregationKind.Composite)]
        [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.ClassStateDiagramPlacedState), Index = 1)]
        [UmlMetaAttribute("multiplicity", "0..*")]
        [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public IEcoList<PlacedState> PlacedState
        {
            get
            {
                return ((IEcoList<PlacedState>)(eco_Content.get_MemberByIndex_OfflineAware(17, typeof(IEcoList<PlacedState>))));
            }
        }
        #endregion PlacedState
        #region Attribute
        /// <summary> 
        /// Property Attribute
        /// </summary>
        [UmlElement("AssociationEnd", Id = "{af047c55-2ae6-4415-9f24-dde96b88ca18}", Index = 18)]
        [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.ClassStateDiagramClass), Index = 1)]
        [UmlMetaAttribute("multiplicity", "0..1")]
        [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public Eco.ModelLayer.Attribute Attribute
        {
            get
            {
                return ((Eco.ModelLayer.Attribute)(eco_Content.get_MemberByIndex_OfflineAware(18, typeof(Eco.ModelLayer.Attribute))));
            }
            set
            {
                eco_Content.set_MemberByIndex_OfflineAware(18, value, "Attribute");
            }
        }
        #endregion Attribute
        #region StateMachine
        /// <summary> 
        /// Property StateMachine
        /// </summary>
        [UmlElement("AssociationEnd", Id = "{cf22c760-202c-4b1e-9bb9-a027e6e49c54}", Index = 19)]
        [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.AttributeStateDiagramStateMachine), Index = 1)]
        [UmlMetaAttribute("multiplicity", "0..1")]
        [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
        [UmlTaggedValue("Eco.Embed", "False")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public Eco.ModelLayer.StateMachine StateMachine
        {
            get
            {
                return ((Eco.ModelLayer.StateMachine)(eco_Content.get_MemberByIndex_OfflineAware(19, typeof(Eco.ModelLayer.StateMachine))));
            }
            set
            {
                eco_Content.set_MemberByIndex_OfflineAware(19, value, "StateMachine");
            }
        }
        #endregion StateMachine

        #endregion Properties

        public struct Eco_LoopbackIndices
        {
            public const int Eco_FirstMember = 17;
            public const int PlacedState = (Eco_FirstMember + 0);
            public const int Attribute = (Eco_FirstMember + 1);
            public const int StateMachine = (Eco_FirstMember + 2);
            public const int Eco_MemberCount = 20;
        }
    }

    [UmlElement(Id = "d20d2831-31f6-469d-b779-12195a54c904")]
    [UmlTaggedValue("Eco.DefaultColor", "-922748211")]
    [Preserve()]
    [Checksum(-899354168)]
    public class BaseViaPoint : Eco.ModelLayer.MdrSuper
    {
        [UmlElement(Id = "70973f3d-74ab-4442-99d8-28484a476da0")]
        [UmlMetaAttribute("isQuery", true)]
        public BaseViaPoint FollowToOtherEnd()
        {
            BaseViaPoint otherEndTarget = null;
            if (next != null)
            {
                otherEndTarget = next;
                while (otherEndTarget.next != null)
                    otherEndTarget = otherEndTarget.next;
            }
            else if (prev != null)
            {
                otherEndTarget = prev;
                while (otherEndTarget.prev != null)
                    otherEndTarget = otherEndTarget.prev;
            }
            return otherEndTarget;
        }

        public virtual PointNoUI GetScreenPos()
        {
            return new PointNoUI(x, y);
        }
        [UmlElement(Id = "0b4051d3-590f-4d3e-864f-942bdc804645")]
        [UmlMetaAttribute("isQuery", true)]
        public double ScreenX()
        {
            return GetScreenPos().X;
        }
        [UmlElement(Id = "d7f3a476-2615-41a1-ad1d-4cde8c21e337")]
        [UmlMetaAttribute("isQuery", true)]
        public double ScreenY()
        {
            return GetScreenPos().Y;
        }
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public BaseViaPoint(IEcoServiceProvider serviceProvider)
            : base(serviceProvider)
        {
            try
            {
                this.ObjectCreated();
            }
            catch (Exception)
            {
                this.Deinitialize(serviceProvider);
                throw;
            }
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public BaseViaPoint(IContent content)
            : base(content)
        {
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public BaseViaPoint()
        {
            this.eco_Content = new EcoOfflineValues();
            this.ObjectCreated();
        }

        private void ObjectCreated()
        {
            id = System.Guid.NewGuid().ToString();
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public override void set_MemberByIndex(int index, object value)
        {
            base.set_MemberByIndex(index, value);
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public override object get_MemberByIndex(int index)
        {
            return base.get_MemberByIndex(index);
        }

        #region Properties

        #region id
        /// <summary> 
        /// Property id
        /// </summary>
        [UmlElement(Id = "{5949a433-e6fc-4e7f-a15b-826f8c0fe42b}", Index = 2)]
        [UmlTaggedValue("_ECO.initialValue", "<NULL>")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public string id
        {
            get
            {
                return ((string)(eco_Content.get_MemberByIndex_OfflineAware(2, typeof(string))));
            }
            set
            {
                eco_Content.set_MemberByIndex_OfflineAware(2, value, "id");
            }
        }
        #endregion id
        #region x
        /// <summary> 
        /// Property x
        /// </summary>
        [UmlElement(Id = "24f0dc78-efbc-4efc-986b-8a43d015f651", Index = 3)]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public double x
        {
            get
            {
                return ((double)(eco_Content.get_MemberByIndex_OfflineAware(3, typeof(double))));
            }
            set
            {
                eco_Content.set_MemberByIndex_OfflineAware(3, value, "x");
            }
        }
        #endregion x
        #region NextLegDrawKind
        /// <summary> 
        /// Property NextLegDrawKind
        /// </summary>
        [UmlElement(Id = "2502b10d-573f-40d0-b37c-a0fb29de0460", Index = 4)]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public int NextLegDrawKind
        {
            get
            {
                return ((int)(eco_Content.get_MemberByIndex_OfflineAware(4, typeof(int))));
            }
            set
            {
                eco_Content.set_MemberByIndex_OfflineAware(4, value, "NextLegDrawKind");
            }
        }
        #endregion NextLegDrawKind
        #region y
        /// <summary> 
        /// Property y
        /// </summary>
        [UmlElement(Id = "3a39378d-364d-4a50-a531-cf37a18daa35", Index = 5)]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public double y
        {
            get
            {
                return ((double)(eco_Content.get_MemberByIndex_OfflineAware(5, typeof(double))));
            }
            set
            {
                eco_Content.set_MemberByIndex_OfflineAware(5, value, "y");
            }
        }
        #endregion y
        #region next
        /// <summary> 
        /// Property next
        /// </summary>
        [UmlElement("AssociationEnd", Id = "18ddc29e-8b37-4664-9623-3bcf4e513eef", Index = 6)]
        [UmlMetaAttribute("aggregation", AggregationKind.Composite)]
        [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.BaseViaPointprevBaseViaPointnext), Index = 0)]
        [UmlMetaAttribute("multiplicity", "1")]
        [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public TelmeVan.BaseViaPoint next
        {
            get
            {
                return ((TelmeVan.BaseViaPoint)(eco_Content.get_MemberByIndex_OfflineAware(6, typeof(TelmeVan.BaseViaPoint))));
            }
            set
            {
                eco_Content.set_MemberByIndex_OfflineAware(6, value, "next");
            }
        }
        #endregion next
        #region prev
        /// <summary> 
        /// Property prev
        /// </summary>
        [UmlElement("AssociationEnd", Id = "3c0b8671-6009-4762-9254-5191af936fa5", Index = 7)]
        [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.BaseViaPointprevBaseViaPointnext), Index = 1)]
        [UmlMetaAttribute("multiplicity", "0..1")]
        [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public TelmeVan.BaseViaPoint prev
        {
            get
            {
                return ((TelmeVan.BaseViaPoint)(eco_Content.get_MemberByIndex_OfflineAware(7, typeof(TelmeVan.BaseViaPoint))));
            }
            set
            {
                eco_Content.set_MemberByIndex_OfflineAware(7, value, "prev");
            }
        }
        #endregion prev
        #region LinkClassConnectViaPoint
        /// <summary> 
        /// Property LinkClassConnectViaPoint
        /// </summary>
        [UmlElement("AssociationEnd", Id = "c62c4f3c-bf79-4623-91e3-11bb44371cda", Index = 8)]
        [UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.BaseViaPointBaseViaPointLinkClassConnectViaPointLinkClassConnectViaPoint), Index = 0)]
        [UmlMetaAttribute("multiplicity", "1")]
        [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
        public TelmeVan.LinkClassConnectViaPoint LinkClassConnectViaPoint
        {
            get
            {
                return ((TelmeVan.LinkClassConnectViaPoint)(eco_Content.get_MemberByIndex_OfflineAware(8, typeof(TelmeVan.LinkClassConnectViaPoint))));
            }
            set
            {
                eco_Content.set_MemberByIndex_OfflineAware(8, value, "LinkClassConnectViaPoint");
            }
        }
        #endregion LinkClassConnectViaPoint

        #endregion Properties

        public struct Eco_LoopbackIndices
        {
            public const int Eco_FirstMember = 2;
            public const int id = (Eco_FirstMember + 0);
            public const int x = (Eco_FirstMember + 1);
            public const int NextLegDrawKind = (Eco_FirstMember + 2);
            public const int y = (Eco_FirstMember + 3);
            public const int next = (Eco_FirstMember + 4);
            public const int prev = (Eco_FirstMember + 5);
            public const int LinkClassConnectViaPoint = (Eco_FirstMember + 6);
            public const int Eco_MemberCount = 9;
        }
    }
}
