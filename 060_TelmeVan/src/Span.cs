using System;
using System.Linq;
using Eco;
using Eco.Collections;
using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;
using Eco.ViewModelLayer;
using Eco.ModelLayer.ExtensionMethods;
using Eco.UmlCodeAttributes;
using LinqExtender;
using Eco.ViewModelLayer.Actions;

#pragma warning disable 0169
namespace TelmeVan
{
    [UmlElement("{254667e9-9c79-4a49-905a-8bc01fa43d37}")]
    [UmlTaggedValue("Eco.DefaultStringRepresentation", "self.Name")]
    [Preserve()]
    [Checksum(1404203112)]
    public class Span : SpanNestingBase
    {
        #region Designer properties and methods

        public string LastKnownFileName { get; set; }

        public int SawA_vCurrentWeCouldNotGetTypeOfInThisPass { get; set; }



        public bool IsMemorySeeker()
        {
            return GetTaggedValueBool("MemorySeeker", false);
        }

        public bool IsSeeker()
        {
            foreach (var n in Nesting)
                if (n.UsedForSeekerColumns)
                    return true;
            return false;
        }

        [UmlElement("e4cc84b3-d077-42c4-8bc1-e9e99447ecfa")]
        public void ShowSpanEditor()
        {
            AsIObject().ServiceProvider.GetEcoService<IModlrUIEvents>().ShowViewModelEditor(this);
        }

        [UmlElement("a0ff2f9e-3998-488e-bc39-8110a7ede260")]
        public void ShowStylesInModel()
        {
            AsIObject().ServiceProvider.GetEcoService<IModlrUIEvents>().ShowStylesInModel(this);
        }




        public void CleanColumnsThatWherePartOfPCTreeButParentPCWasRemoved()
        {
            foreach (var c in OwnedColumns.ToArray())
            {
                if (c.PlacingContainer != null && c.PlacingContainer.IsGhost())
                {
                    c.AsIObject().Delete();
                }
            }
        }

        [UmlElement("eb216e44-b9dc-4a85-aa9c-0ade7744b47c")]
        public void RefreshTransientSubColumns()
        {
            RefreshTransientSubColumnsBase(UseSubColumnDisplay);
            foreach (var n2 in Nesting)
                n2.RefreshTransientSubColumnsBase(UseSubColumnDisplay);
        }




        public override string GetSearchRepCol(int col)
        {
            if (col == 1) return Name;
            if (col == 2)
            {
                return "";
            }
            return base.GetSearchRepCol(col);

        }      
        #endregion

        private int _UseSubColumnCreationEnsurerDeriveThisIsJustADummyThatIncreaseForEachUpdate = 0;
        
        #region Auto generated skeleton from ECO

[System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
        public Span(IEcoServiceProvider serviceProvider) : base(serviceProvider)
        {
			try
			{
				ObjectCreated();
			}
			catch(Exception)
			{
				this.Deinitialize(serviceProvider);
				throw;
			}
        }
        
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
        public Span(Eco.ObjectImplementation.IContent content) : base(content)
        {
        }

		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
        public Span() : base()
        {
              eco_Content = new Eco.ObjectImplementation.EcoOfflineValues();
			  ObjectCreated();
        }

        private void ObjectCreated()
        {
               id = System.Guid.NewGuid().ToString();
        }

		#region Loopback

		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
        public new struct Eco_LoopbackIndices
        {
            public const int Eco_FirstMember = 23;
            public const int RequiresRootObject = 23;
            public const int HideSidebar = 24;
            public const int RowHeight = 25;
            public const int CodeGen = 26;
            public const int UsePlacingHints = 27;
            public const int UseSubColumnDisplay = 28;
            public const int ExpressionForAccess = 29;
            public const int TabOrder = 30;
            public const int UseSubColumnCreationEnsurer = 31;
            public const int ColCount = 32;
            public const int Savebar = 33;
            public const int PresentationName = 34;
            public const int HideMenubar = 35;
            public const int ExpressionForReadOnly = 36;
            public const int ColWidth = 37;
            public const int RowCount = 38;
            public const int Nesting = 39;
            public const int OwnedColumns = 40;
            public const int Class = 41;
            public const int ContextActions = 42;
            public const int PossibleActions = 43;
            public const int VACDefinition = 44;
            public const int SpanValidations = 45;
            public const int OptOutConstraints = 46;
            public const int AccessGroups = 47;
            public const int ShowByActions = 48;
            public const int CriteriaForServerSideExecute = 49;
            public const int ApplicationViewModel = 50;
            public const int DuckTypesTo = 51;
            public const int Category = 52;
            public const int MountedInColumn = 53;
            public const int AllPossibleActionsForCompleteViewModel = 54;
            public const int OptOutActionInSpan = 55;
            public const int IncludesMounted = 56;
            public const int RowSplitterPosition = 57;
            public const int AllNonOptOutActionsForCompleteViewModel = 58;
            public const int SpanVariables = 59;
            public const int Reports = 60;
            public const int ColumnSplitterPosition = 61;
            public const int PossibleConstraints = 62;
            public const int PlacedViewModel = 63;

            public const int Eco_MemberCount = 64; 
        }

		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
        override public void set_MemberByIndex(int index, object value)
        {
            switch(index)
            {
                case 24:
                    this.HideSidebar = (bool)value;
                    break;
                case 33:
                    this.Savebar = (bool)value;
                    break;
                case 35:
                    this.HideMenubar = (bool)value;
                    break;
                default:
                    base.set_MemberByIndex(index, value);
                    break;
            }
        }

		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
        override public object get_MemberByIndex(int index)
        {
            switch(index)
            {
                default:
                    return base.get_MemberByIndex(index);
            }
        }
		#endregion Loopback
	

        #region Members

		[UmlElement("0e8bb47a-a5e3-4a32-af4f-a9ccd4a9594e", 23)]
		[UmlMetaAttribute("initialValue", "false")]
		[UmlTaggedValue("ModelLayer.DefaultValue", "False")]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public bool RequiresRootObject
		{
			get
			{
				return (bool)this.eco_Content.get_MemberByIndex_OfflineAware(23, typeof(bool));
			}
			set
			{
				this.eco_Content.set_MemberByIndex_OfflineAware(23, value, "RequiresRootObject");
			}
		}
		[UmlElement("136d3f7e-4a88-4aee-93e0-84345df573f5", 24)]
		[UmlTaggedValue("derived", "True")]
		[UmlTaggedValue("persistence", "transient")]
		[UmlTaggedValue("Eco.DerivedSettable", "True")]
		[UmlTaggedValue("Eco.DerivationOCL", "self.GetTaggedValue( 'HideSidebar' ).tolower='true'")]
		[UmlTaggedValue("Eco.DerivationOCLSet", "self.SetTaggedValue( 'HideSidebar',(not self.HideSidebar).asstring)")]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public bool HideSidebar
		{
			get
			{
				return (bool)this.eco_Content.get_MemberByIndex_OfflineAware(24, typeof(bool));
			}
			set
			{
				this.eco_Content.set_MemberByIndex_OfflineAware(24, value, "HideSidebar");
			}
		}
		[UmlElement("156110a0-d19f-4329-90bd-15c126256704", 25)]
		[UmlMetaAttribute("initialValue", "20")]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public int RowHeight
		{
			get
			{
				return (int)this.eco_Content.get_MemberByIndex_OfflineAware(25, typeof(int));
			}
			set
			{
				this.eco_Content.set_MemberByIndex_OfflineAware(25, value, "RowHeight");
			}
		}
		[UmlElement("46433b4e-d9f9-4dfc-b432-50be5fcb541f", 26)]
		[UmlMetaAttribute("initialValue", "false")]
		[UmlTaggedValue("ModelLayer.DefaultValue", "False")]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public bool CodeGen
		{
			get
			{
				return (bool)this.eco_Content.get_MemberByIndex_OfflineAware(26, typeof(bool));
			}
			set
			{
				this.eco_Content.set_MemberByIndex_OfflineAware(26, value, "CodeGen");
			}
		}
		[UmlElement("4b37388f-0f40-4a8f-b42c-330177e6d67c", 27)]
		[UmlMetaAttribute("initialValue", "true")]
		[UmlTaggedValue("ModelLayer.DefaultValue", "True")]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public bool UsePlacingHints
		{
			get
			{
				return (bool)this.eco_Content.get_MemberByIndex_OfflineAware(27, typeof(bool));
			}
			set
			{
				this.eco_Content.set_MemberByIndex_OfflineAware(27, value, "UsePlacingHints");
			}
		}
		[UmlElement("50b8efac-ef69-4ea8-b667-51d04b96f0b6", 28)]
		[UmlTaggedValue("ModelLayer.DefaultValue", "False")]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public bool UseSubColumnDisplay
		{
			get
			{
				return (bool)this.eco_Content.get_MemberByIndex_OfflineAware(28, typeof(bool));
			}
			set
			{
				this.eco_Content.set_MemberByIndex_OfflineAware(28, value, "UseSubColumnDisplay");
			}
		}
		[UmlElement("57b5dd5f-d26f-4618-8009-2442c77a066d", 29)]
		[UmlTaggedValue("Eco.Length", "-1")]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public string ExpressionForAccess
		{
			get
			{
				return (string)this.eco_Content.get_MemberByIndex_OfflineAware(29, typeof(string));
			}
			set
			{
				this.eco_Content.set_MemberByIndex_OfflineAware(29, value, "ExpressionForAccess");
			}
		}
		[UmlElement("63650cfd-d91a-4de0-ae84-3ec022873a4c", 30)]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public SpanTabOrderEnum TabOrder
		{
			get
			{
				return (SpanTabOrderEnum)this.eco_Content.get_MemberByIndex_OfflineAware(30, typeof(SpanTabOrderEnum));
			}
			set
			{
				this.eco_Content.set_MemberByIndex_OfflineAware(30, value, "TabOrder");
			}
		}
		[UmlElement("6c5c7b4a-f191-433c-929a-58d080d84b2e", 31)]
		[UmlTaggedValue("derived", "True")]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public int UseSubColumnCreationEnsurer
		{
			get
			{
				return (int)this.eco_Content.get_MemberByIndex_OfflineAware(31, typeof(int));
			}
		}
		[UmlElement("6e1a4942-eee5-487a-8b7c-308a4e4d2917", 32)]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public int ColCount
		{
			get
			{
				return (int)this.eco_Content.get_MemberByIndex_OfflineAware(32, typeof(int));
			}
			set
			{
				this.eco_Content.set_MemberByIndex_OfflineAware(32, value, "ColCount");
			}
		}
		[UmlElement("8ca91a5e-60a2-4fbf-b068-6703be1c6c09", 33)]
		[UmlTaggedValue("derived", "True")]
		[UmlTaggedValue("persistence", "transient")]
		[UmlTaggedValue("Eco.DerivedSettable", "True")]
		[UmlTaggedValue("Eco.DerivationOCL", "self.GetTaggedValue( 'Savebar' ).tolower='true'")]
		[UmlTaggedValue("Eco.DerivationOCLSet", "self.SetTaggedValue( 'Savebar',(not self.Savebar).asstring)")]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public bool Savebar
		{
			get
			{
				return (bool)this.eco_Content.get_MemberByIndex_OfflineAware(33, typeof(bool));
			}
			set
			{
				this.eco_Content.set_MemberByIndex_OfflineAware(33, value, "Savebar");
			}
		}
		[UmlElement("a4470348-562f-4f9d-a44f-43b9e3f56cd3", 34)]
		[UmlTaggedValue("derived", "True")]
		[UmlTaggedValue("Eco.DerivationOCL", "if self.Category->isempty then\r\n self.Name\r\nelse\r\n self.Category.Name+' : '+self.Name\r\nendif")]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public string PresentationName
		{
			get
			{
				return (string)this.eco_Content.get_MemberByIndex_OfflineAware(34, typeof(string));
			}
		}
		[UmlElement("cde11795-9b38-46ae-bbbf-bafafc783b13", 35)]
		[UmlTaggedValue("derived", "True")]
		[UmlTaggedValue("persistence", "transient")]
		[UmlTaggedValue("Eco.DerivedSettable", "True")]
		[UmlTaggedValue("Eco.DerivationOCL", "self.GetTaggedValue( 'HideMenubar' ).tolower='true'")]
		[UmlTaggedValue("Eco.DerivationOCLSet", "self.SetTaggedValue( 'HideMenubar',(not self.Hidemenubar).asstring)")]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public bool HideMenubar
		{
			get
			{
				return (bool)this.eco_Content.get_MemberByIndex_OfflineAware(35, typeof(bool));
			}
			set
			{
				this.eco_Content.set_MemberByIndex_OfflineAware(35, value, "HideMenubar");
			}
		}
		[UmlElement("d6e538ee-1a7b-4e52-9f49-e75720613d15", 36)]
		[UmlTaggedValue("ModelLayer.DefaultValue", "")]
		[UmlTaggedValue("Eco.Length", "-1")]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public string ExpressionForReadOnly
		{
			get
			{
				return (string)this.eco_Content.get_MemberByIndex_OfflineAware(36, typeof(string));
			}
			set
			{
				this.eco_Content.set_MemberByIndex_OfflineAware(36, value, "ExpressionForReadOnly");
			}
		}
		[UmlElement("eb008023-d88a-49e8-acfb-f716290efd07", 37)]
		[UmlMetaAttribute("initialValue", "50")]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public int ColWidth
		{
			get
			{
				return (int)this.eco_Content.get_MemberByIndex_OfflineAware(37, typeof(int));
			}
			set
			{
				this.eco_Content.set_MemberByIndex_OfflineAware(37, value, "ColWidth");
			}
		}
		[UmlElement("ff49c5c0-9f82-4dab-8a01-d310bb1a22e9", 38)]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public int RowCount
		{
			get
			{
				return (int)this.eco_Content.get_MemberByIndex_OfflineAware(38, typeof(int));
			}
			set
			{
				this.eco_Content.set_MemberByIndex_OfflineAware(38, value, "RowCount");
			}
		}
		#endregion // Members
		#region Members based on expressions
		#endregion // Members based on expressions

		#region Methods

		#endregion // Methods

		#region Derive methods

        private void UseSubColumnCreationEnsurerDerive(ref int res)
        {
            _UseSubColumnCreationEnsurerDeriveThisIsJustADummyThatIncreaseForEachUpdate++;
            res = _UseSubColumnCreationEnsurerDeriveThisIsJustADummyThatIncreaseForEachUpdate;
            RefreshTransientSubColumns();
        }

        private void PossibleActionsDerive(ref System.Collections.Generic.List<AbstractAction> res)
        {
            res = new System.Collections.Generic.List<AbstractAction>();
            if (Class != null)
            {
                foreach (var c in Class.AllSuperClassesAndSelf)
                {
                    foreach (var ca in Eco.ModelLayer.Class_ClassActions_Extender.ClassActions(c))
                    {
                        if (!ca.IsDragAction)
                            res.Add(ca);
                    }
                }
            }
            foreach (var ctx in ContextActions)
                res.Add(ctx);
            foreach (var col in OwnedColumns)
                if (col.IsAction && col.ActionToExecute != null)
                    res.Add(col.ActionToExecute);
        }

		#endregion // Derive methods
		#region Association links

		[UmlElement("AssociationEnd", Id = "{0960d707-8ba5-44d8-baa4-a6cf0e854a09}", Index = 39)]
		[UmlMetaAttribute(Eco.UmlMetaAttributeNames.association, typeof(ExtendedModelLayerPackage.SpanNesting), Index = 1)]
		[UmlMetaAttribute(Eco.UmlMetaAttributeNames.aggregation, Eco.UmlRt.AggregationKind.Composite)]
		[UmlTaggedValue("Eco.Ordered", "True")]
		[UmlMetaAttribute(Eco.UmlMetaAttributeNames.multiplicity, "0..*")]
		[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public IEcoList<Nesting> Nesting
		{
			get
			{
				return (IEcoList<Nesting>)this.eco_Content.get_MemberByIndex_OfflineAware(39, typeof(IEcoList<Nesting>));
			}
		}

		[UmlElement("AssociationEnd", Id = "{976c7213-9032-41a9-8e41-4b2ba76c7479}", Index = 40)]
		[UmlMetaAttribute(Eco.UmlMetaAttributeNames.association, typeof(ExtendedModelLayerPackage.SpanColumn), Index = 1)]
		[UmlMetaAttribute(Eco.UmlMetaAttributeNames.aggregation, Eco.UmlRt.AggregationKind.Composite)]
		[UmlTaggedValue("Eco.Ordered", "True")]
		[UmlMetaAttribute(Eco.UmlMetaAttributeNames.multiplicity, "0..*")]
		[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public IEcoList<Column> OwnedColumns
		{
			get
			{
				return (IEcoList<Column>)this.eco_Content.get_MemberByIndex_OfflineAware(40, typeof(IEcoList<Column>));
			}
		}

		[UmlElement("AssociationEnd", Id = "{fcce9032-e065-4514-966c-15c0efc3df53}", Index = 41)]
		[UmlMetaAttribute(Eco.UmlMetaAttributeNames.association, typeof(ExtendedModelLayerPackage.SpanClass), Index = 1)]
		[UmlMetaAttribute(Eco.UmlMetaAttributeNames.multiplicity, "0..1")]
		[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public Eco.ModelLayer.Class Class
		{
			get
			{
				return (Eco.ModelLayer.Class)this.eco_Content.get_MemberByIndex_OfflineAware(41, typeof(Eco.ModelLayer.Class));
			}
			set
			{
				this.eco_Content.set_MemberByIndex_OfflineAware(41, value, "Class");
			}
		}

		[UmlElement("AssociationEnd", Id = "03dc7e4b-a1ce-40b8-9770-622909a72949", Index = 42)]
		[UmlMetaAttribute(Eco.UmlMetaAttributeNames.association, typeof(ExtendedModelLayerPackage.SpanViewModelContextContextActionContextActions), Index = 1)]
		[UmlTaggedValue("Eco.DeleteAction", "Cascade")]
		[UmlMetaAttribute(Eco.UmlMetaAttributeNames.multiplicity, "0..*")]
		[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public IEcoList<ContextAction> ContextActions
		{
			get
			{
				return (IEcoList<ContextAction>)this.eco_Content.get_MemberByIndex_OfflineAware(42, typeof(IEcoList<ContextAction>));
			}
		}

		[UmlElement("AssociationEnd", Id = "2094f705-8e26-4aa9-962b-842f175b2649", Index = 43)]
		[UmlMetaAttribute(Eco.UmlMetaAttributeNames.association, typeof(ExtendedModelLayerPackage.SpanSpanPossibleActionsAbstractActionPossibleActions), Index = 1)]
		[UmlMetaAttribute(Eco.UmlMetaAttributeNames.multiplicity, "0..*")]
		[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public IEcoList<AbstractAction> PossibleActions
		{
			get
			{
				return (IEcoList<AbstractAction>)this.eco_Content.get_MemberByIndex_OfflineAware(43, typeof(IEcoList<AbstractAction>));
			}
		}

		[UmlElement("AssociationEnd", Id = "26cba781-c9e9-4479-879f-0b269638c864", Index = 44)]
		[UmlMetaAttribute(Eco.UmlMetaAttributeNames.association, typeof(ExtendedModelLayerPackage.SpanSpansVACDefinitionVACDefinition), Index = 0)]
		[UmlMetaAttribute(Eco.UmlMetaAttributeNames.multiplicity, "0..*")]
		[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public IEcoList<VACDefinition> VACDefinition
		{
			get
			{
				return (IEcoList<VACDefinition>)this.eco_Content.get_MemberByIndex_OfflineAware(44, typeof(IEcoList<VACDefinition>));
			}
		}

		[UmlElement("AssociationEnd", Id = "2c1959a0-0c9f-4fa0-9ba0-4731b074dcfb", Index = 45)]
		[UmlMetaAttribute(Eco.UmlMetaAttributeNames.association, typeof(ExtendedModelLayerPackage.SpanSpanSpanValidationRuleSpanValidations), Index = 1)]
		[UmlMetaAttribute(Eco.UmlMetaAttributeNames.aggregation, Eco.UmlRt.AggregationKind.Composite)]
		[UmlMetaAttribute(Eco.UmlMetaAttributeNames.multiplicity, "0..*")]
		[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public IEcoList<SpanValidationRule> SpanValidations
		{
			get
			{
				return (IEcoList<SpanValidationRule>)this.eco_Content.get_MemberByIndex_OfflineAware(45, typeof(IEcoList<SpanValidationRule>));
			}
		}

		[UmlElement("AssociationEnd", Id = "3400fe56-ad4e-4df5-b0e9-ee0887a74029", Index = 46)]
		[UmlMetaAttribute(Eco.UmlMetaAttributeNames.association, typeof(ExtendedModelLayerPackage.SpanOptedOutInSpanConstraintOptOutConstraints), Index = 0)]
		[UmlMetaAttribute(Eco.UmlMetaAttributeNames.aggregation, Eco.UmlRt.AggregationKind.Shared)]
		[UmlMetaAttribute(Eco.UmlMetaAttributeNames.multiplicity, "0..*")]
		[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public IEcoList<Eco.ModelLayer.Constraint> OptOutConstraints
		{
			get
			{
				return (IEcoList<Eco.ModelLayer.Constraint>)this.eco_Content.get_MemberByIndex_OfflineAware(46, typeof(IEcoList<Eco.ModelLayer.Constraint>));
			}
		}

		[UmlElement("AssociationEnd", Id = "4709fe77-13a1-4a33-80b6-ac0f830718b8", Index = 47)]
		[UmlMetaAttribute(Eco.UmlMetaAttributeNames.association, typeof(ExtendedModelLayerPackage.SpanViewModelsAccessGroupAccessGroups), Index = 0)]
		[UmlMetaAttribute(Eco.UmlMetaAttributeNames.multiplicity, "0..*")]
		[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public IEcoList<AccessGroup> AccessGroups
		{
			get
			{
				return (IEcoList<AccessGroup>)this.eco_Content.get_MemberByIndex_OfflineAware(47, typeof(IEcoList<AccessGroup>));
			}
		}

		[UmlElement("AssociationEnd", Id = "5345ca90-b620-4058-83e9-c4b8c58bb83d", Index = 48)]
		[UmlMetaAttribute(Eco.UmlMetaAttributeNames.association, typeof(ExtendedModelLayerPackage.SpanBringUpViewModelAbstractActionShowByActions), Index = 1)]
		[UmlMetaAttribute(Eco.UmlMetaAttributeNames.multiplicity, "0..*")]
		[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public IEcoList<AbstractAction> ShowByActions
		{
			get
			{
				return (IEcoList<AbstractAction>)this.eco_Content.get_MemberByIndex_OfflineAware(48, typeof(IEcoList<AbstractAction>));
			}
		}

		[UmlElement("AssociationEnd", Id = "68bf2c59-eab6-44ae-b6cf-b6e246cbf088", Index = 49)]
		[UmlMetaAttribute(Eco.UmlMetaAttributeNames.association, typeof(ExtendedModelLayerPackage.SpanSpanCriteriaForServerSideExecuteCriteriaForServerSideExecute), Index = 1)]
		[UmlMetaAttribute(Eco.UmlMetaAttributeNames.aggregation, Eco.UmlRt.AggregationKind.Composite)]
		[UmlMetaAttribute(Eco.UmlMetaAttributeNames.multiplicity, "0..1")]
		[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public CriteriaForServerSideExecute CriteriaForServerSideExecute
		{
			get
			{
				return (CriteriaForServerSideExecute)this.eco_Content.get_MemberByIndex_OfflineAware(49, typeof(CriteriaForServerSideExecute));
			}
			set
			{
				this.eco_Content.set_MemberByIndex_OfflineAware(49, value, "CriteriaForServerSideExecute");
			}
		}

		[UmlElement("AssociationEnd", Id = "745d8276-98bf-4ecb-b7b5-3333e75faf01", Index = 50)]
		[UmlMetaAttribute(Eco.UmlMetaAttributeNames.association, typeof(ExtendedModelLayerPackage.SpanSpanApplicationViewModelApplicationViewModel), Index = 1)]
		[UmlMetaAttribute(Eco.UmlMetaAttributeNames.multiplicity, "0..*")]
		[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public IEcoList<ApplicationViewModel> ApplicationViewModel
		{
			get
			{
				return (IEcoList<ApplicationViewModel>)this.eco_Content.get_MemberByIndex_OfflineAware(50, typeof(IEcoList<ApplicationViewModel>));
			}
		}

		[UmlElement("AssociationEnd", Id = "7fddad5f-a8c2-4fe1-abb1-fe6388805aad", Index = 51)]
		[UmlMetaAttribute(Eco.UmlMetaAttributeNames.association, typeof(ExtendedModelLayerPackage.SpanDuckTypedByClassDuckTypesTo), Index = 0)]
		[UmlMetaAttribute(Eco.UmlMetaAttributeNames.multiplicity, "0..1")]
		[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public Eco.ModelLayer.Class DuckTypesTo
		{
			get
			{
				return (Eco.ModelLayer.Class)this.eco_Content.get_MemberByIndex_OfflineAware(51, typeof(Eco.ModelLayer.Class));
			}
			set
			{
				this.eco_Content.set_MemberByIndex_OfflineAware(51, value, "DuckTypesTo");
			}
		}

		[UmlElement("AssociationEnd", Id = "85896372-807f-47cb-938b-c9475e4d948f", Index = 52)]
		[UmlMetaAttribute(Eco.UmlMetaAttributeNames.association, typeof(ExtendedModelLayerPackage.SpanSpanCategoryCategory), Index = 0)]
		[UmlMetaAttribute(Eco.UmlMetaAttributeNames.multiplicity, "0..1")]
		[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public Category Category
		{
			get
			{
				return (Category)this.eco_Content.get_MemberByIndex_OfflineAware(52, typeof(Category));
			}
			set
			{
				this.eco_Content.set_MemberByIndex_OfflineAware(52, value, "Category");
			}
		}

		[UmlElement("AssociationEnd", Id = "86c954c2-148d-43c0-8763-bcc1820a0856", Index = 53)]
		[UmlMetaAttribute(Eco.UmlMetaAttributeNames.association, typeof(ExtendedModelLayerPackage.ColumnMountedInColumnSpanMountedViewModel), Index = 1)]
		[UmlMetaAttribute(Eco.UmlMetaAttributeNames.multiplicity, "0..*")]
		[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public IEcoList<Column> MountedInColumn
		{
			get
			{
				return (IEcoList<Column>)this.eco_Content.get_MemberByIndex_OfflineAware(53, typeof(IEcoList<Column>));
			}
		}

		[UmlElement("AssociationEnd", Id = "8b469ff0-daa2-4bdc-a528-2af58033a814", Index = 54)]
		[UmlMetaAttribute(Eco.UmlMetaAttributeNames.association, typeof(ExtendedModelLayerPackage.SpanSpan2AbstractActionAllPossibleActionsForCompleteViewModel), Index = 1)]
		[UmlMetaAttribute(Eco.UmlMetaAttributeNames.multiplicity, "0..*")]
		[UmlTaggedValue("Eco.DerivationOCL", "self.PossibleActions->union(self.Nesting.PossibleActions)")]
		[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public IEcoList<AbstractAction> AllPossibleActionsForCompleteViewModel
		{
			get
			{
				return (IEcoList<AbstractAction>)this.eco_Content.get_MemberByIndex_OfflineAware(54, typeof(IEcoList<AbstractAction>));
			}
		}

		[UmlElement("AssociationEnd", Id = "9a1afb45-8bae-4e62-b914-3e3edd6e001f", Index = 55)]
		[UmlMetaAttribute(Eco.UmlMetaAttributeNames.association, typeof(ExtendedModelLayerPackage.OptOutActionInSpanOptOutActionInSpanSpanSpan), Index = 1)]
		[UmlMetaAttribute(Eco.UmlMetaAttributeNames.aggregation, Eco.UmlRt.AggregationKind.Composite)]
		[UmlMetaAttribute(Eco.UmlMetaAttributeNames.multiplicity, "0..*")]
		[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public IEcoList<OptOutActionInSpan> OptOutActionInSpan
		{
			get
			{
				return (IEcoList<OptOutActionInSpan>)this.eco_Content.get_MemberByIndex_OfflineAware(55, typeof(IEcoList<OptOutActionInSpan>));
			}
		}

		[UmlElement("AssociationEnd", Id = "9af7f7c4-be41-49e6-b2dc-bab29970a1cf", Index = 56)]
		[UmlMetaAttribute(Eco.UmlMetaAttributeNames.association, typeof(ExtendedModelLayerPackage.SpanIncludesMountedSpanSpan_parent), Index = 1)]
		[UmlMetaAttribute(Eco.UmlMetaAttributeNames.multiplicity, "0..*")]
		[UmlTaggedValue("Eco.DerivationOCL", "let localmounted=self.OwnedColumns->reject(x|x.ReferedNesting->notempty).MountedViewModel->union(self.Nesting.OwnedColumns->reject(x|x.ReferedNesting->notempty).MountedViewModel)->asset in\r\n(\r\nlocalmounted->union(localmounted.IncludesMounted)->asset\r\n)")]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public IEcoList<Span> IncludesMounted
		{
			get
			{
				return (IEcoList<Span>)this.eco_Content.get_MemberByIndex_OfflineAware(56, typeof(IEcoList<Span>));
			}
		}

		[UmlElement("AssociationEnd", Id = "9edf84ea-8ef2-4320-8e3d-435afba5a33a", Index = 57)]
		[UmlMetaAttribute(Eco.UmlMetaAttributeNames.association, typeof(ExtendedModelLayerPackage.SplitterPositionRowSplitterPositionSpanSpan2), Index = 1)]
		[UmlMetaAttribute(Eco.UmlMetaAttributeNames.aggregation, Eco.UmlRt.AggregationKind.Composite)]
		[UmlMetaAttribute(Eco.UmlMetaAttributeNames.multiplicity, "0..*")]
		[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public IEcoList<SplitterPosition> RowSplitterPosition
		{
			get
			{
				return (IEcoList<SplitterPosition>)this.eco_Content.get_MemberByIndex_OfflineAware(57, typeof(IEcoList<SplitterPosition>));
			}
		}

		[UmlElement("AssociationEnd", Id = "a464af51-44ec-4a55-9a19-2c469fe6a4a8", Index = 58)]
		[UmlMetaAttribute(Eco.UmlMetaAttributeNames.association, typeof(ExtendedModelLayerPackage.AbstractActionAllNonOptOutActionsForCompleteViewModelSpanSpan3), Index = 1)]
		[UmlMetaAttribute(Eco.UmlMetaAttributeNames.multiplicity, "0..*")]
		[UmlTaggedValue("Eco.DerivationOCL", "self.PossibleActions->reject(a|a.OptOutAction->filterontype(OptOutActionInSpan)->select(ao| ao.safeCast(OptOutActionInSpan).Span=self )->size>0)\r\n->union(\r\nself.Nesting->collect(n|n,n.PossibleActions->reject(a|a.OptOutAction->filterontype(OptOutActionInNesting)->select(ao| ao.safeCast(OptOutActionInNesting).Nesting->exists(n2|n2=n) )->size>0 ))\r\n.part2)\r\n->union(self.OwnedColumns->select(IsAction)\r\n.ActionToExecute)\r\n->union(self.Nesting.OwnedColumns->select(IsAction)\r\n.ActionToExecute)")]
		[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public IEcoList<AbstractAction> AllNonOptOutActionsForCompleteViewModel
		{
			get
			{
				return (IEcoList<AbstractAction>)this.eco_Content.get_MemberByIndex_OfflineAware(58, typeof(IEcoList<AbstractAction>));
			}
		}

		[UmlElement("AssociationEnd", Id = "caa9531e-7798-4318-94f0-b11fdebe5808", Index = 59)]
		[UmlMetaAttribute(Eco.UmlMetaAttributeNames.association, typeof(ExtendedModelLayerPackage.SpanSpanSpanVariableSpanVariables), Index = 1)]
		[UmlMetaAttribute(Eco.UmlMetaAttributeNames.aggregation, Eco.UmlRt.AggregationKind.Composite)]
		[UmlMetaAttribute(Eco.UmlMetaAttributeNames.multiplicity, "0..*")]
		[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public IEcoList<SpanVariable> SpanVariables
		{
			get
			{
				return (IEcoList<SpanVariable>)this.eco_Content.get_MemberByIndex_OfflineAware(59, typeof(IEcoList<SpanVariable>));
			}
		}

		[UmlElement("AssociationEnd", Id = "d0406d90-401a-4aa6-a232-231a2668a7ba", Index = 60)]
		[UmlMetaAttribute(Eco.UmlMetaAttributeNames.association, typeof(ExtendedModelLayerPackage.ReportReportsSpanSpan), Index = 1)]
		[UmlMetaAttribute(Eco.UmlMetaAttributeNames.multiplicity, "0..*")]
		[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public IEcoList<Report> Reports
		{
			get
			{
				return (IEcoList<Report>)this.eco_Content.get_MemberByIndex_OfflineAware(60, typeof(IEcoList<Report>));
			}
		}

		[UmlElement("AssociationEnd", Id = "d8fa473a-7d4e-4c50-b941-fcc7803c8651", Index = 61)]
		[UmlMetaAttribute(Eco.UmlMetaAttributeNames.association, typeof(ExtendedModelLayerPackage.SplitterPositionColumnSplitterPositionSpanSpan), Index = 1)]
		[UmlMetaAttribute(Eco.UmlMetaAttributeNames.aggregation, Eco.UmlRt.AggregationKind.Composite)]
		[UmlMetaAttribute(Eco.UmlMetaAttributeNames.multiplicity, "0..*")]
		[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public IEcoList<SplitterPosition> ColumnSplitterPosition
		{
			get
			{
				return (IEcoList<SplitterPosition>)this.eco_Content.get_MemberByIndex_OfflineAware(61, typeof(IEcoList<SplitterPosition>));
			}
		}

		[UmlElement("AssociationEnd", Id = "e872c91b-5dd7-4c20-95da-307f93a85bbb", Index = 62)]
		[UmlMetaAttribute(Eco.UmlMetaAttributeNames.association, typeof(ExtendedModelLayerPackage.ConstraintPossibleConstraintsSpanSpanPossibleConstraints), Index = 1)]
		[UmlMetaAttribute(Eco.UmlMetaAttributeNames.multiplicity, "0..*")]
		[UmlTaggedValue("Eco.DerivationOCL", "self.Class->union(self.Nesting.Class).AllSuperClassesAndSelf.Constraint->asset")]
		[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public IEcoList<Eco.ModelLayer.Constraint> PossibleConstraints
		{
			get
			{
				return (IEcoList<Eco.ModelLayer.Constraint>)this.eco_Content.get_MemberByIndex_OfflineAware(62, typeof(IEcoList<Eco.ModelLayer.Constraint>));
			}
		}

		[UmlElement("AssociationEnd", Id = "f86fae4b-bc4a-404b-be63-0259d9db59be", Index = 63)]
		[UmlMetaAttribute(Eco.UmlMetaAttributeNames.association, typeof(ExtendedModelLayerPackage.SpanSpanPlacedViewModelPlacedViewModel), Index = 0)]
		[UmlMetaAttribute(Eco.UmlMetaAttributeNames.multiplicity, "0..*")]
		[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public IEcoList<PlacedViewModel> PlacedViewModel
		{
			get
			{
				return (IEcoList<PlacedViewModel>)this.eco_Content.get_MemberByIndex_OfflineAware(63, typeof(IEcoList<PlacedViewModel>));
			}
		}
		#endregion // Association links

		#endregion

    }
}
