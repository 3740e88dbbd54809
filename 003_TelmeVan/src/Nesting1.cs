namespace TelmeVan
{
    using System;
    using System.CodeDom.Compiler;
    using Eco.ObjectImplementation;
    using Eco.ObjectRepresentation;
    using Eco.ModelLayer;
    using Eco.UmlCodeAttributes;

    [UmlElement(Id= "34602e75-349e-4761-9d20-7b313b9d1114")]
    [Preserve]
    [Checksum(-2054803742)]
    public class Nesting1 : MdrSuper
    {
        [GeneratedCode("ECO", "7.2.0.0")]
        public Nesting1(IEcoServiceProvider serviceProvider) : base(serviceProvider)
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
        public Nesting1(IContent content) : base(content)
        {
        }

        [GeneratedCode("ECO", "7.2.0.0")]
        public Nesting1()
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
        [UmlElement(Id = "3c2ccc97-6c8a-401e-857f-85cc21342bc5", Index = Eco_LoopbackIndices.Name)]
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

        [UmlElement("AssociationEnd", Id = "173005cb-b052-49b9-b894-0dc5e042b75a", Index = Eco_LoopbackIndices.VibeVMContent)]
        [UmlMetaAttribute("association", typeof(PackageForStuffWithoutMdrSuper.PackageForStuffWithoutMdrSuperPackage.VibeVMContentVibeVMContentNesting1Nesting), Index = 0)]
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

        [UmlElement("AssociationEnd", Id = "8056f129-a15e-4937-9aea-8063e87698ee", Index = Eco_LoopbackIndices.OwnedColumns)]
        [UmlMetaAttribute("aggregation", Eco.UmlRt.AggregationKind.Composite)]
        [UmlMetaAttribute("association", typeof(PackageForStuffWithoutMdrSuper.PackageForStuffWithoutMdrSuperPackage.OwnedColumns1OwnedColumnsNesting1Nesting1), Index = 1)]
        [UmlMetaAttribute("multiplicity", "0..*")]
        [GeneratedCode("ECO", "7.2.0.0")]
        public IEcoList<OwnedColumns1> OwnedColumns
        {
            get
            {
                return (IEcoList<OwnedColumns1>)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.OwnedColumns, typeof(IEcoList<OwnedColumns1>));
            }
        }

        public struct Eco_LoopbackIndices
        {
            public const int Eco_FirstMember = 2;
            public const int Name = 2;
            public const int VibeVMContent = 3;
            public const int OwnedColumns = 4;
            public const int Eco_MemberCount = 5;
        }
    }
}
