using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;
using Eco.UmlCodeAttributes;
using TelmeVan;
using System;
using System.CodeDom.Compiler;

namespace TelmeVan
{
    [UmlElement(Id = "e6cace48-fe00-4163-a75b-b7cd820a1496")]
    [UmlTaggedValue("Eco.DefaultColor", "-922748211")]
    [Preserve]
    [Checksum(-2094030565)]
    public class RootedPoint : BaseViaPoint
    {
        public DiagramPlaced ResolvePlaced()
        {
            if (this is GeneralizationConnection)
                return (this as GeneralizationConnection).PlacedClass;

            if (this is SpecializationConnection)
                return (this as SpecializationConnection).PlacedClass;

            if (this is AssociationConnection)
                return (this as AssociationConnection).PlacedClass;

            if (this is AssociationEndConnection)
                return (this as AssociationEndConnection).PlacedClass;

            if (this is TransitionSource)
                return (this as TransitionSource).PlacedState;

            if (this is TransitionTarget)
                return (this as TransitionTarget).PlacedState;

            return null;
        }

        public override PointNoUI GetScreenPos()
        {
            var placed = this.ResolvePlaced();
            if (placed != null)
            {
                var conestedPoint = placed.GetXYNestingSafe();
                var point = new PointNoUI(conestedPoint.X + this.x, conestedPoint.Y + this.y);
                return point;
            }
            else
            {
                return new PointNoUI();
            }
        }

        [GeneratedCode("ECO", "7.1.0.0")]
        public RootedPoint(IEcoServiceProvider serviceProvider) : base(serviceProvider)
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
        public RootedPoint(IContent content) : base(content)
        {
        }

        [GeneratedCode("ECO", "7.1.0.0")]
        public RootedPoint()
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

        [UmlElement(Id = "{22f92adc-ac14-4443-baa7-bfa8ee4c20ac}", Index = 9, IsAssociation = false)]
        [UmlTaggedValue("ModelLayer.DefaultValue", "0")]
        [GeneratedCode("ECO", "7.1.0.0")]
        
        public Double LabelAngle
        {
            get
            { return (Double)eco_Content.get_MemberByIndex_OfflineAware(9, typeof(Double)); }
            set
            { eco_Content.set_MemberByIndex_OfflineAware(9, value, "LabelAngle"); }
        }
        
        [UmlElement(Id = "{6e2ca67b-caa1-4e8c-b24f-a294b1dd4416}", Index = 10, IsAssociation = false)]
        [UmlTaggedValue("ModelLayer.DefaultValue", "0")]
        [GeneratedCode("ECO", "7.1.0.0")]
        
        public Double LabelDistance
        {
            get
            { return (Double)eco_Content.get_MemberByIndex_OfflineAware(10, typeof(Double)); }
            set
            { eco_Content.set_MemberByIndex_OfflineAware(10, value, "LabelDistance"); }
        }
        
        [UmlElement(Id = "48a9769e-25a0-4a5e-9286-ff4962d585c4", Index = 11, IsAssociation = false)]
        [GeneratedCode("ECO", "7.1.0.0")]
        
        public Boolean ViaPointsStartsHere
        {
            get
            { return (Boolean)eco_Content.get_MemberByIndex_OfflineAware(11, typeof(Boolean)); }
            set
            { eco_Content.set_MemberByIndex_OfflineAware(11, value, "ViaPointsStartsHere"); }
        }
        
        [UmlElement(Id = "fd8935e9-4b40-4648-9177-13fb9ea95801", Index = 12, IsAssociation = false)]
        [GeneratedCode("ECO", "7.1.0.0")]
        
        public Int32 SideToUse
        {
            get
            { return (Int32)eco_Content.get_MemberByIndex_OfflineAware(12, typeof(Int32)); }
            set
            { eco_Content.set_MemberByIndex_OfflineAware(12, value, "SideToUse"); }
        }

        public struct Eco_LoopbackIndices
        {
            public const int Eco_FirstMember = 9;
            public const int LabelAngle = 9;
            public const int LabelDistance = 10;
            public const int ViaPointsStartsHere = 11;
            public const int SideToUse = 12;
            public const int Eco_MemberCount = 13;
        }
    }
}
