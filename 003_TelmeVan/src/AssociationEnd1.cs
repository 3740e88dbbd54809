namespace TelmeVan
{
    using System;
    using System.CodeDom.Compiler;
    using Eco.ObjectImplementation;
    using Eco.ObjectRepresentation;
    using Eco.ModelLayer;
    using Eco.UmlCodeAttributes;

    [UmlElement(Id= "113c222c-4f00-4aab-b69f-78b705cf9c9b")]
    [Preserve]
    [Checksum(-1356055622)]
    public class AssociationEnd1 : MdrSuper
    {
        [UmlElement(Id= "8753bdc4-d26b-481c-97d5-cb4bd6bdeccb")]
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
                DoNestingOnColumn(root, c);
            } else if (rootNeedsColumn != null) {
                // if there is no nesting, but root exists, add column on root with a nesting.
                Column c = new Column(this.ServiceProvider()){Name = this.Name, Expression = "self." + this.Name};
                rootNeedsColumn.OwnedColumns.Add(c);
                AddToLeafPC(rootNeedsColumn.PlacingContainer, c);
                DoNestingOnColumn(root, c);
            }
        }
        private void DoNestingOnColumn(Span sp, Column c)
        {
            c.ReferedNesting = new Nesting(this.ServiceProvider());
            sp.Nesting.Add(c.ReferedNesting);
            c.ReferedNesting.Name = this.PointingToClass;
            c.ReferedNesting.OwnedColumns.Add(new Column(this.ServiceProvider()){Name = "AsString", Expression = "self.asstring"});
            //Get the class
            foreach (Class cls in this.ServiceProvider().GetEcoService<Eco.Services.IExtentService>().AllInstances<Class>())
            {
                if (cls.Name == this.PointingToClass)
                {
                    c.ReferedNesting.Class = cls;
                    break;
                }
            }
            if (c.PlacingContainer != null)
            {
                c.ReferedNesting.PlacingContainer = new PlacingContainer(this.ServiceProvider());
                c.ReferedNesting.OwnedColumns[0].PlacingContainer = c.ReferedNesting.PlacingContainer;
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
        public AssociationEnd1(IEcoServiceProvider serviceProvider) : base(serviceProvider)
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
        public AssociationEnd1(IContent content) : base(content)
        {
        }

        [GeneratedCode("ECO", "7.2.0.0")]
        public AssociationEnd1()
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

        [UmlElement(Id = "13fea06a-b15d-43c8-a318-24e93ce0c0cb", Index = Eco_LoopbackIndices.IsSingleLink)]
        [GeneratedCode("ECO", "7.2.0.0")]
        public bool? IsSingleLink
        {
            get
            {
                return (bool?)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.IsSingleLink, typeof(bool?));
            }
            set
            {
                eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.IsSingleLink, value, "IsSingleLink");
            }
        }

        [UmlTaggedValue("Eco.AllowNULL", "True")]
        [UmlElement(Id = "37db35bf-b61f-4ce3-a2f9-43ca0953f77b", Index = Eco_LoopbackIndices.SuggestReason)]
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
        [UmlElement(Id = "4eab75b2-d374-4cac-b2c0-efadb3325dc1", Index = Eco_LoopbackIndices.PointingToClass)]
        [GeneratedCode("ECO", "7.2.0.0")]
        public string PointingToClass
        {
            get
            {
                return (string)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.PointingToClass, typeof(string));
            }
            set
            {
                eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.PointingToClass, value, "PointingToClass");
            }
        }

        [UmlTaggedValue("Eco.AllowNULL", "True")]
        [UmlElement(Id = "9b4cfd18-c0cf-4e9b-930e-12cf1139811b", Index = Eco_LoopbackIndices.SuggestInclude)]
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
        [UmlElement(Id = "9fa5bf33-7d4c-4913-b166-7ef5dc3f5710", Index = Eco_LoopbackIndices.Name)]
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
        [UmlElement(Id = "a943d364-eee1-4a1b-9f1a-a046df624ef5", Index = Eco_LoopbackIndices.CodeComment)]
        [GeneratedCode("ECO", "7.2.0.0")]
        public string CodeComment
        {
            get
            {
                return (string)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.CodeComment, typeof(string));
            }
            set
            {
                eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.CodeComment, value, "CodeComment");
            }
        }

        [UmlElement("AssociationEnd", Id = "642b047b-522e-4348-ba02-9ca4e0215145", Index = Eco_LoopbackIndices.Neighbourhood1)]
        [UmlMetaAttribute("association", typeof(PackageForStuffWithoutMdrSuper.PackageForStuffWithoutMdrSuperPackage.AssociationEnd1AssociationEndNeighbourhood1Neighbourhood1), Index = 0)]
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
            public const int IsSingleLink = 2;
            public const int SuggestReason = 3;
            public const int PointingToClass = 4;
            public const int SuggestInclude = 5;
            public const int Name = 6;
            public const int CodeComment = 7;
            public const int Neighbourhood1 = 8;
            public const int Eco_MemberCount = 9;
        }
    }
}
