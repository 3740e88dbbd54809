namespace TelmeVan
{
    using System;
    using System.CodeDom.Compiler;
    using Eco.ObjectImplementation;
    using Eco.ObjectRepresentation;
    using Eco.ModelLayer;
    using Eco.UmlCodeAttributes;

    [UmlElement(Id= "c8ed1da1-12c3-4e8f-9358-6d306e35a5cb")]
    [Preserve]
    [Checksum(2014970495)]
    public class Attributes1 : MdrSuper
    {
        [UmlElement(Id= "44807995-2821-4799-965b-978c3b106c12")]
        public void IncludeThis()
        {
            Span root = this.Neighbourhood1?.VibeVMContent?.VibeVMContentHead?.Span;
            Span rootNeedsColumn = null;
            Nesting sameNesting = null;
            // Is there a root already?
            if (root != null)
            {
                if(root.RequiresRootObject && root.Class?.Name == this.Neighbourhood1.Name)
                {
                    rootNeedsColumn = root;
                }
                foreach (Nesting n in root.Nesting)
                {
                    // But is there already a second nesting?
                    if (n.Class?.Name == this.Neighbourhood1.Name)
                    {
                        sameNesting = n;
                    }
                }
            }
            
            // creating:
            if(sameNesting != null)
            {
                // If there is already a nesting with this class, add it to that.
                Column c = new Column(this.ServiceProvider()){Name = this.Name, Expression = "self." + this.Name};
                sameNesting.OwnedColumns.Add(c);
                AddToLeafPC(sameNesting.PlacingContainer, c);
            } else if (rootNeedsColumn != null) {
                // if there is no nesting, but root exists, add column on root.
                Column c = new Column(this.ServiceProvider()){Name = this.Name, Expression = "self." + this.Name};
                rootNeedsColumn.OwnedColumns.Add(c);
                AddToLeafPC(rootNeedsColumn.PlacingContainer, c);
            }
        }
        private void AddToLeafPC(PlacingContainer placingContainer, Column c) {
            if(placingContainer != null)
                if(placingContainer.ChildContainers.Count == 0)
                    c.PlacingContainer = placingContainer;
                else {
                    AddToLeafPC(placingContainer.ChildContainers[0], c);
            }
        }

        [GeneratedCode("ECO", "7.2.0.0")]
        public Attributes1(IEcoServiceProvider serviceProvider) : base(serviceProvider)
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
        public Attributes1(IContent content) : base(content)
        {
        }

        [GeneratedCode("ECO", "7.2.0.0")]
        public Attributes1()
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
        [UmlElement(Id = "3d4bfe68-d911-4434-949a-5631687135bf", Index = Eco_LoopbackIndices.SuggestInclude)]
        [GeneratedCode("ECO", "7.2.0.0")]
        public string SuggestInclude
        {
            get
            {
                return (string)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.SuggestInclude, typeof(string));
            }
            set
            {
                eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.SuggestInclude, value, "SuggestInclude");
            }
        }

        [UmlTaggedValue("Eco.AllowNULL", "True")]
        [UmlElement(Id = "a3a610f3-feef-4931-8815-75302da98ba1", Index = Eco_LoopbackIndices.Name)]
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

        [UmlTaggedValue("Eco.AllowNULL", "True")]
        [UmlElement(Id = "bc698417-98e8-4634-bf0a-97f17926901a", Index = Eco_LoopbackIndices.SuggestReason)]
        [GeneratedCode("ECO", "7.2.0.0")]
        public string SuggestReason
        {
            get
            {
                return (string)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.SuggestReason, typeof(string));
            }
            set
            {
                eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.SuggestReason, value, "SuggestReason");
            }
        }

        [UmlTaggedValue("Eco.AllowNULL", "True")]
        [UmlElement(Id = "f79b69a8-5a54-4303-ad8d-e32b0f4b59d4", Index = Eco_LoopbackIndices.Type)]
        [GeneratedCode("ECO", "7.2.0.0")]
        public string Type
        {
            get
            {
                return (string)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Type, typeof(string));
            }
            set
            {
                eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Type, value, "Type");
            }
        }

        [UmlElement("AssociationEnd", Id = "d86719b9-84a6-4f16-bc48-a6402d548e4c", Index = Eco_LoopbackIndices.Neighbourhood1)]
        [UmlMetaAttribute("association", typeof(PackageForStuffWithoutMdrSuper.PackageForStuffWithoutMdrSuperPackage.Neighbourhood1Neighbourhood1Attributes1Attributes), Index = 0)]
        [UmlMetaAttribute("multiplicity", "0..1")]
        [GeneratedCode("ECO", "7.2.0.0")]
        public Neighbourhood1 Neighbourhood1
        {
            get
            {
                return (Neighbourhood1)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Neighbourhood1, typeof(Neighbourhood1));
            }
            set
            {
                eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Neighbourhood1, value, "Neighbourhood1");
            }
        }

        public struct Eco_LoopbackIndices
        {
            public const int Eco_FirstMember = 2;
            public const int SuggestInclude = 2;
            public const int Name = 3;
            public const int SuggestReason = 4;
            public const int Type = 5;
            public const int Neighbourhood1 = 6;
            public const int Eco_MemberCount = 7;
        }
    }
}
