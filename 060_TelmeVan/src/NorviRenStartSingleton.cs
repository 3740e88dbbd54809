namespace TelmeVan {
	using System;
	using Eco.UmlCodeAttributes;

	[UmlElement(Id="fb2348bf-f120-4e3c-9e00-2497e1274aa8")]
	[UmlTaggedValue("Eco.IsSingleton", "True")]
	[UmlTaggedValue("persistence", "transient")]
	[Preserve]
	[Checksum(60787401)]
	public class NorviRenStartSingleton : Eco.ModelLayer.MdrSuper, Eco.Services.ISingleLinkCatcher
	{
		/// <summary>
		///SingleLinkChanged-method called by EcoEventSubscriptionHandler
		/// </summary>
		/// <param name="ae"></param>
		/// <param name="oldValue"></param>
		/// <param name="newValue"></param>
		public void SingleLinkModified(Eco.UmlRt.IAssociationEnd ae, Eco.ObjectRepresentation.IEcoObject oldValue, Eco.ObjectRepresentation.IEcoObject newValue)
		{
			if (ae.Name == "ClassToWorkOn")
			{
				if (newValue != null && !newValue.IsNull())
				{
					if (_SkipNavigationOnNextClassToWorkOnUpdate)
					{
						_SkipNavigationOnNextClassToWorkOnUpdate = false;
						return;
					}
					this.AsIObject().ServiceProvider.GetEcoService<IModlrUIEvents>().ShowModlrAutoClassDiagram(newValue.AsIObject().AsObject as Eco.ModelLayer.Class);
				}
			}
			else if (ae.Name == "ViewModelToWorkOn")
			{
				if (newValue != null && !newValue.IsNull())
				{
					if (_SkipNavigationOnNextClassToWorkOnUpdate)
					{
						_SkipNavigationOnNextClassToWorkOnUpdate = false;
						return;
					}
					this.AsIObject().ServiceProvider.GetEcoService<IModlrUIEvents>().ShowModlrAutoClassDiagram((newValue.AsIObject().AsObject as Span).Class);
				}
			}
			else if (ae.Name == "DiagramToWorkOn")
			{
				if (newValue != null && !newValue.IsNull())
				{
					this.AsIObject().ServiceProvider.GetEcoService<IModlrUIEvents>().ShowAbstractDiagram(newValue.AsIObject().AsObject as Diagram);
				}
			}
			else if (ae.Name == "AttributeToWorkOn")
			{
				if (newValue != null && !newValue.IsNull())
				{
					if (_SkipNavigationOnNextClassToWorkOnUpdate)
					{
						_SkipNavigationOnNextClassToWorkOnUpdate = false;
						return;
					}
					Eco.ModelLayer.Attribute asd=( newValue.AsIObject().AsObject as  Eco.ModelLayer.Attribute);
					if (asd!=null&&asd.GetAttributeStateDiagram()!=null)
					this.AsIObject().ServiceProvider.GetEcoService<IModlrUIEvents>().ShowAbstractDiagram(asd.GetAttributeStateDiagram());
				}
			}
			if (newValue != null && !newValue.IsNull())
			{
				this.AsIObject().ServiceProvider.GetEcoService<IModlrUIEvents>().SelectInObjectInspectorAndTree(newValue.AsIObject().AsObject);
			}
		}

		/// <summary>
		///Updates all forms if the updateNotDrop parameter is true, drops all forms if set to false. Useful to refresh all forms if there eg are changes done directly in the model.
		/// </summary>
		/// <param name="updateNotDrop">&quot;if the updateNotDrop parameter is true, drops all forms if set to false&quot;</param>
		[UmlElement(Id="a76e196a-94ec-445c-87c3-458906d47d0a")]
		public void AutoFormsRefresh(bool updateNotDrop) 
		{
			this.AsIObject().ServiceProvider.GetEcoService<IModlrUIEvents>().AutoFormsRefresh(updateNotDrop);
		}

		/// <summary>
		///Adds a new state Attribute to onclass (returns it to edit name type etc by user). 
		/// </summary>
		/// <param name="onclass"></param>
		/// <returns></returns>
		[UmlElement(Id="da6636d1-8a2c-4e62-bc7b-5b95e6b23ae8")]
		public Eco.ModelLayer.Attribute AddStateAttribute(Eco.ModelLayer.Class onclass) 
		{
			return this.AsIObject().ServiceProvider.GetEcoService<IModlrUIEvents>().AddStateAttribute(onclass);
		}

		/// <summary>
		///Brings up the ViewModel that ViewModelToWorkOn depends upon. Also sets ClassToWorkOn to that view models class. 
		/// </summary>
		/// <returns></returns>
		[UmlElement(Id="8a1377bc-a0e6-4135-9286-3bd298bfee43")]
		public TelmeVan.Span AdoptViewModelToWorkOn() 
		{
			return this.AsIObject().ServiceProvider.GetEcoService<IModlrUIEvents>().AdoptViewModelToWorkOn(this.ViewModelToWorkOn);
		}
		private bool _SkipNavigationOnNextClassToWorkOnUpdate;

		/// <summary>
		///Skips the next navigation caused by ClassToWorkOn update.
		/// </summary>
		[UmlElement(Id="fa472903-3425-4b0b-905e-11c837dc1c6f")]
		public void SkipNavigationOnNextClassToWorkOnUpdate()
		{
			this._SkipNavigationOnNextClassToWorkOnUpdate = true;
		}

		/// <summary>
		///shows the main access group editor
		/// </summary>
		[UmlElement(Id="0eaa17bf-77cd-467f-816e-4cf8813d5ac1")]
		public void ShowAccessGroupEditor()
		{
			this.AsIObject().ServiceProvider.GetEcoService<IModlrUIEvents>().BringUpMainAccessGroupEditor();
		}

		/// <summary>
		///shows the ocl editor for SpanValidationRuleToWorkOn
		/// </summary>
		[UmlElement(Id="11f5b62a-b2dd-4509-a5ea-e7520c57d1e6")]
		public void BringUpOCLEditorForSpanValidationRule()
		{
			this.AsIObject().ServiceProvider.GetEcoService<IModlrUIEvents>().BringUpOCLEditorForSpanValidationRule(this.SpanValidationRuleToWorkOn);
		}

		/// <summary>
		///shows the editor for SpanVariableToWorkOn
		/// </summary>
		[UmlElement(Id="dbbc79f5-ccbb-4e0b-972e-1df44a147979")]
		public void EditVariable()
		{
			this.AsIObject().ServiceProvider.GetEcoService<IModlrUIEvents>().BringUpEditVariable(this.SpanVariableToWorkOn);
		}

		/// <summary>
		///shows the validation dialog for SpanValidationRuleToWorkOn
		/// </summary>
		[UmlElement(Id="64cd2975-006e-4d2c-95de-17660afc8fb6")]
		public void EditValidation()
		{
			this.AsIObject().ServiceProvider.GetEcoService<IModlrUIEvents>().BringUpOneSpanValidationDialog(this.SpanValidationRuleToWorkOn);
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

		///<summary>
		///NorviRenStartSingleton: MdrSuper.GiveNextAssociationEndThisName
		///</summary>
		[UmlElement(Id="02671655-b008-4c96-ac84-1e8a34986796", Index=2)]
		[UmlTaggedValue("Eco.AllowNULL", "True")]
		[System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
		public string GiveNextAssociationEndThisName
		{
			get
			{
				return ((string)(eco_Content.get_MemberByIndex_OfflineAware(2, typeof(string))));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(2, value, "GiveNextAssociationEndThisName");
			}
		}

		///<summary>
		///from NorviRenStartSingleton to SpanValidationRuleToWorkOn
		///AssociationEnd SpanValidationRuleToWorkOn(NorviRenStartSingleton.SpanValidationRuleToWorkOn_SpanValidationRule_SpanValidationRuleToWorkOn)
		///</summary>
		[UmlElement("AssociationEnd", Id="3bf48bc3-1ea1-48cb-9981-25f76b6c7d2c", Index=3)]
		[UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.NorviRenStartSingletonNorviRenStartSingletonSpanValidationRuleToWorkOnSpanValidationRuleSpanValidationRuleToWorkOn), Index=0)]
		[UmlMetaAttribute("multiplicity", "0..1")]
		[System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
		public TelmeVan.SpanValidationRule SpanValidationRuleToWorkOn
		{
			get
			{
				return ((TelmeVan.SpanValidationRule)(eco_Content.get_MemberByIndex_OfflineAware(3, typeof(TelmeVan.SpanValidationRule))));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(3, value, "SpanValidationRuleToWorkOn");
			}
		}

		///<summary>
		///from NorviRenStartSingleton to MethodToWorkOn
		///AssociationEnd MethodToWorkOn(NorviRenStartSingleton.NorviRenStartSingleton_MethodToWorkOn_MethodToWorkOn)
		///</summary>
		[UmlElement("AssociationEnd", Id="3f16a9f7-05ed-4439-8ec5-6ce4602c14ec", Index=4)]
		[UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.NorviRenStartSingletonNorviRenStartSingletonMethodToWorkOnMethodMethodToWorkOn), Index=0)]
		[UmlMetaAttribute("multiplicity", "0..1")]
		[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
		[System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
		public Eco.ModelLayer.Method MethodToWorkOn
		{
			get
			{
				return ((Eco.ModelLayer.Method)(eco_Content.get_MemberByIndex_OfflineAware(4, typeof(Eco.ModelLayer.Method))));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(4, value, "MethodToWorkOn");
			}
		}

		///<summary>
		///from AbstractAction to ActionToWorkOn
		///AssociationEnd ActionToWorkOn(AbstractAction.AbstractAction_ActionToWorkOn_NorviRenStartSingleton_ActionToWorkOn)
		///</summary>
		[UmlElement("AssociationEnd", Id="4e47e4b1-8dbf-4067-aacf-7e325e6bd571", Index=5)]
		[UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.AbstractActionActionToWorkOnNorviRenStartSingletonNorviRenStartSingletonActionToWorkOn), Index=1)]
		[UmlMetaAttribute("multiplicity", "0..1")]
		[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
		[System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
		public TelmeVan.AbstractAction ActionToWorkOn
		{
			get
			{
				return ((TelmeVan.AbstractAction)(eco_Content.get_MemberByIndex_OfflineAware(5, typeof(TelmeVan.AbstractAction))));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(5, value, "ActionToWorkOn");
			}
		}

		///<summary>
		///from NorviRenStartSingleton to AssociationEndToWorkOn
		///AssociationEnd AssociationEndToWorkOn(NorviRenStartSingleton.AssociationEndToWorkOn_AssociationEnd_AssociationEnd)
		///</summary>
		[UmlElement("AssociationEnd", Id="58b6ff4c-5b5d-4c44-8410-4e4fb30e0a20", Index=6)]
		[UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.NorviRenStartSingletonNorviRenStartSingletonAssociationEndAssociationEndAssociationEndToWorkOn), Index=0)]
		[UmlMetaAttribute("multiplicity", "0..1")]
		[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
		[System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
		public Eco.ModelLayer.AssociationEnd AssociationEndToWorkOn
		{
			get
			{
				return ((Eco.ModelLayer.AssociationEnd)(eco_Content.get_MemberByIndex_OfflineAware(6, typeof(Eco.ModelLayer.AssociationEnd))));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(6, value, "AssociationEndToWorkOn");
			}
		}

		///<summary>
		///from NorviRenStartSingleton to ClassToWorkOn
		///AssociationEnd ClassToWorkOn(NorviRenStartSingleton.ClassToWorkOn_Class_ClassToWorkOn)
		///</summary>
		[UmlElement("AssociationEnd", Id="66cb88ba-4a95-45e0-a1df-498dce14fb8d", Index=7)]
		[UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.NorviRenStartSingletonNorviRenStartSingletonClassToWorkOnClassClassToWorkOn), Index=0)]
		[UmlMetaAttribute("multiplicity", "0..1")]
		[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
		[System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
		public Eco.ModelLayer.Class ClassToWorkOn
		{
			get
			{
				return ((Eco.ModelLayer.Class)(eco_Content.get_MemberByIndex_OfflineAware(7, typeof(Eco.ModelLayer.Class))));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(7, value, "ClassToWorkOn");
			}
		}

		///<summary>
		///from NorviRenStartSingleton to AttributeToWorkOn
		///AssociationEnd AttributeToWorkOn(NorviRenStartSingleton.AttributeToWorkOn_Attribute_AttributeToWorkOn)
		///</summary>
		[UmlElement("AssociationEnd", Id="6c3852d0-58ce-4ba4-b29e-aedb47804b41", Index=8)]
		[UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.NorviRenStartSingletonNorviRenStartSingletonAttributeToWorkOnAttributeAttributeToWorkOn), Index=0)]
		[UmlMetaAttribute("multiplicity", "0..1")]
		[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
		[System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
		public Eco.ModelLayer.Attribute AttributeToWorkOn
		{
			get
			{
				return ((Eco.ModelLayer.Attribute)(eco_Content.get_MemberByIndex_OfflineAware(8, typeof(Eco.ModelLayer.Attribute))));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(8, value, "AttributeToWorkOn");
			}
		}

		///<summary>
		///from Diagram to DiagramToWorkOn
		///AssociationEnd DiagramToWorkOn(Diagram.Diagram_DiagramToWorkOn_NorviRenStartSingleton_DiagramToWorkOn)
		///</summary>
		[UmlElement("AssociationEnd", Id="8f8310b5-4114-4912-8a43-0e4d1f23c6fa", Index=9)]
		[UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.DiagramDiagramToWorkOnNorviRenStartSingletonNorviRenStartSingletonDiagramToWorkOn), Index=0)]
		[UmlMetaAttribute("multiplicity", "0..1")]
		[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
		[System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
		public TelmeVan.Diagram DiagramToWorkOn
		{
			get
			{
				return ((TelmeVan.Diagram)(eco_Content.get_MemberByIndex_OfflineAware(9, typeof(TelmeVan.Diagram))));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(9, value, "DiagramToWorkOn");
			}
		}

		///<summary>
		///from SpanVariable to SpanVariableToWorkOn
		///AssociationEnd SpanVariableToWorkOn(SpanVariable.SpanVariableToWorkOn_SpanVariable_SpanVariableToWorkOn)
		///</summary>
		[UmlElement("AssociationEnd", Id="9eb05654-adb4-491d-af5d-1ed13cd02913", Index=10)]
		[UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.SpanVariableSpanVariableToWorkOnNorviRenStartSingletonNorviRenStartSingletonSpanVariableToWorkOn), Index=0)]
		[UmlMetaAttribute("multiplicity", "0..1")]
		[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
		[System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
		public TelmeVan.SpanVariable SpanVariableToWorkOn
		{
			get
			{
				return ((TelmeVan.SpanVariable)(eco_Content.get_MemberByIndex_OfflineAware(10, typeof(TelmeVan.SpanVariable))));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(10, value, "SpanVariableToWorkOn");
			}
		}

		///<summary>
		///from Span to ViewModelToWorkOn
		///AssociationEnd ViewModelToWorkOn(Span.Span_ViewModelToWorkOn_NorviRenStartSingleton_ViewModelToWorkOn)
		///</summary>
		[UmlElement("AssociationEnd", Id="cf5101d8-bafa-4b65-8cbf-30a8dbf3599e", Index=11)]
		[UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.SpanViewModelToWorkOnNorviRenStartSingletonNorviRenStartSingletonViewModelToWorkOn), Index=0)]
		[UmlMetaAttribute("multiplicity", "0..1")]
		[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
		[System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
		public TelmeVan.Span ViewModelToWorkOn
		{
			get
			{
				return ((TelmeVan.Span)(eco_Content.get_MemberByIndex_OfflineAware(11, typeof(TelmeVan.Span))));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(11, value, "ViewModelToWorkOn");
			}
		}

		///<summary>
		///from NorviRenStartSingleton to PackageToWorkOn
		///AssociationEnd PackageToWorkOn(NorviRenStartSingleton.NorviRenStartSingleton_PackageToWorkOn_PackageToWorkOn)
		///</summary>
		[UmlElement("AssociationEnd", Id="fb304741-6bfe-4cf8-b636-04257cb67a0b", Index=12)]
		[UmlMetaAttribute("association", typeof(ExtendedModelLayerPackage.PackagePackageToWorkOnNorviRenStartSingletonNorviRenStartSingletonPackageToWorkOn), Index=0)]
		[UmlMetaAttribute("multiplicity", "0..1")]
		[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
		[System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
		public Eco.ModelLayer.Package PackageToWorkOn
		{
			get
			{
				return ((Eco.ModelLayer.Package)(eco_Content.get_MemberByIndex_OfflineAware(12, typeof(Eco.ModelLayer.Package))));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(12, value, "PackageToWorkOn");
			}
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
		public NorviRenStartSingleton(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider) : 
				base(serviceProvider)
		{
			try
			{
			}
			catch (System.Exception)
			{
				this.Deinitialize(serviceProvider);
				throw;
			}
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
		public NorviRenStartSingleton(Eco.ObjectImplementation.IContent content) : 
				base(content)
		{
		}

		[System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
		public NorviRenStartSingleton()
		{
			eco_Content = new Eco.ObjectImplementation.EcoOfflineValues();
		}

		public struct Eco_LoopbackIndices
		{
			public const int Eco_FirstMember = 2;
			public const int GiveNextAssociationEndThisName = 2;
			public const int SpanValidationRuleToWorkOn = 3;
			public const int MethodToWorkOn = 4;
			public const int ActionToWorkOn = 5;
			public const int AssociationEndToWorkOn = 6;
			public const int ClassToWorkOn = 7;
			public const int AttributeToWorkOn = 8;
			public const int DiagramToWorkOn = 9;
			public const int SpanVariableToWorkOn = 10;
			public const int ViewModelToWorkOn = 11;
			public const int PackageToWorkOn = 12;
			public const int Eco_MemberCount = 13;
		}

	}
}
