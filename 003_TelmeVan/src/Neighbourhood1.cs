namespace TelmeVan
{
    using System;
    using System.CodeDom.Compiler;
    using Eco.ObjectImplementation;
    using Eco.ObjectRepresentation;
    using Eco.ModelLayer;
    using Eco.UmlCodeAttributes;

    [UmlElement(Id= "0033c554-00ea-4953-9eb7-2205c1decd8a")]
    [Preserve]
    [Checksum(-533836664)]
    public class Neighbourhood1 : MdrSuper
    {
        [GeneratedCode("ECO", "7.2.0.0")]
        public Neighbourhood1(IEcoServiceProvider serviceProvider) : base(serviceProvider)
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
        public Neighbourhood1(IContent content) : base(content)
        {
        }

        [GeneratedCode("ECO", "7.2.0.0")]
        public Neighbourhood1()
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

        [UmlTaggedValue("Eco.AllowNULL", "True")]
        [UmlElement(Id = "07360621-6be5-4c1b-974c-8d6e0e89ebcb", Index = Eco_LoopbackIndices.Name)]
        [GeneratedCode("ECO", "7.2.0.0")]
        public string Name
        {
            get
            {
                return (string)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Name, typeof(string));
            }
            set
            {
                eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Name, value, "Name");
            }
        }

        [UmlElement("AssociationEnd", Id = "3b2bdb99-3b29-4e86-b292-31c4cd07fd83", Index = Eco_LoopbackIndices.Attributes)]
        [UmlMetaAttribute("aggregation", Eco.UmlRt.AggregationKind.Composite)]
        [UmlMetaAttribute("association", typeof(PackageForStuffWithoutMdrSuper.PackageForStuffWithoutMdrSuperPackage.Neighbourhood1Neighbourhood1Attributes1Attributes), Index = 1)]
        [UmlMetaAttribute("multiplicity", "0..*")]
        [GeneratedCode("ECO", "7.2.0.0")]
        public IEcoList<Attributes1> Attributes
        {
            get
            {
                return (IEcoList<Attributes1>)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Attributes, typeof(IEcoList<Attributes1>));
            }
        }

        [UmlElement("AssociationEnd", Id = "ba0ff6f1-b2e9-4ab1-9427-d2d7e2db4679", Index = Eco_LoopbackIndices.VibeVMContent)]
        [UmlMetaAttribute("association", typeof(PackageForStuffWithoutMdrSuper.PackageForStuffWithoutMdrSuperPackage.VibeVMContentVibeVMContentNeighbourhood1Neighbourhood), Index = 0)]
        [UmlMetaAttribute("multiplicity", "0..1")]
        [GeneratedCode("ECO", "7.2.0.0")]
        public VibeVMContent VibeVMContent
        {
            get
            {
                return (VibeVMContent)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.VibeVMContent, typeof(VibeVMContent));
            }
            set
            {
                eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.VibeVMContent, value, "VibeVMContent");
            }
        }

        [UmlElement("AssociationEnd", Id = "ff303a0f-6144-4b5e-97d1-e2e3bd6c4535", Index = Eco_LoopbackIndices.AssociationEnd)]
        [UmlMetaAttribute("aggregation", Eco.UmlRt.AggregationKind.Composite)]
        [UmlMetaAttribute("association", typeof(PackageForStuffWithoutMdrSuper.PackageForStuffWithoutMdrSuperPackage.AssociationEnd1AssociationEndNeighbourhood1Neighbourhood1), Index = 1)]
        [UmlMetaAttribute("multiplicity", "0..*")]
        [GeneratedCode("ECO", "7.2.0.0")]
        public IEcoList<AssociationEnd1> AssociationEnd
        {
            get
            {
                return (IEcoList<AssociationEnd1>)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.AssociationEnd, typeof(IEcoList<AssociationEnd1>));
            }
        }

        public struct Eco_LoopbackIndices
        {
            public const int Eco_FirstMember = 2;
            public const int Name = 2;
            public const int Attributes = 3;
            public const int VibeVMContent = 4;
            public const int AssociationEnd = 5;
            public const int Eco_MemberCount = 6;
        }
    }
}
