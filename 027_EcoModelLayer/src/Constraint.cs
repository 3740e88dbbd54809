namespace Eco.ModelLayer
{
	using System;
	using Eco.ObjectImplementation;
	using Eco.ObjectRepresentation;
	
	/// <summary>
	/// A rule that specifies conditions which must always hold for a group of objects.
	/// </summary>
	[Eco.UmlCodeAttributes.UmlElementAttribute(Id="c5888cfb-026a-4125-92a7-3533d502d349")]
	[Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.DefaultColor", "-939458561")]
	[Eco.UmlCodeAttributes.PreserveAttribute()]
	[Eco.UmlCodeAttributes.ChecksumAttribute(1677485090)]
	public class Constraint : Eco.ModelLayer.ModelElement
	{
		
		/// <summary>
		/// Callback when constraint OCL Editor is shown.
		/// </summary>
		public static Action<Constraint> OnEditConstraintExpression;
		
		/// <summary>
		/// Brings up the OCL editor.
		/// </summary>
		[Eco.UmlCodeAttributes.UmlElementAttribute(Id="f5575f15-463f-4ac8-aca4-295e1a664315")]
		public void BringUpOclEditor()
		{
			if ((OnEditConstraintExpression != null))
			{
				OnEditConstraintExpression(this);
			}
		}
		
		public override void LateUniqify()
		{
			Eco.ModelLayer.ModelElement owner = this.GetOwner();
			if ((owner is Eco.ModelLayer.Class))
			{
				this.Name = this.GetUniqueNameInListAvoidClashWithSelf((owner as Eco.ModelLayer.Class).Constraint.AsIObjectList);
			}
			return;
		}
		
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
		public Constraint(IEcoServiceProvider serviceProvider) : 
				base(serviceProvider)
		{
			try
			{
				this.ObjectCreated();
			}
			catch (System.Exception _ex___)
			{
				this.Deinitialize(serviceProvider);
				throw;
			}
		}
		
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
		public Constraint(IContent content) : 
				base(content)
		{
			this.ObjectFetched();
		}
		
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
		public Constraint()
		{
			this.eco_Content = new Eco.ObjectImplementation.EcoOfflineValues();
			this.ObjectCreated();
		}
		
		private void ObjectCreated()
		{
			this.id = System.Guid.NewGuid().ToString();
		}
		
		private void ObjectFetched()
		{
			if (string.IsNullOrEmpty(this.id))
			{
				this.id = System.Guid.NewGuid().ToString();
			}
		}
		
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
		public override void set_MemberByIndex(int index, object value)
		{
			base.set_MemberByIndex(index, value);
		}
		
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
		public override object get_MemberByIndex(int index)
		{
			return base.get_MemberByIndex(index);
		}
		
		/// <summary>
		/// Constraint description.
		/// </summary>
		[Eco.UmlCodeAttributes.UmlElementAttribute(Id="0529c370-808f-4270-b79b-4929ddf29124", Index=11)]
		[Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.Length", "500")]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
		public string Description
		{
			get
			{
				return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(11, typeof(string))));
			}
			set
			{
				this.eco_Content.set_MemberByIndex_OfflineAware(11, value, "Description");
			}
		}
		
		/// <summary>
		/// Constraint expression.
		/// </summary>
		[Eco.UmlCodeAttributes.UmlElementAttribute(Id="54e960c4-011f-4c1e-b7cb-496f8b0b1256", Index=12)]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
		public Expression Body
		{
			get
			{
				return ((Expression)(this.eco_Content.get_MemberByIndex_OfflineAware(12, typeof(Expression))));
			}
			set
			{
				this.eco_Content.set_MemberByIndex_OfflineAware(12, value, "Body");
			}
		}
		
		/// <summary>
		/// Guid identifier. A unique constant identifier.
		/// </summary>
		[Eco.UmlCodeAttributes.UmlElementAttribute(Id="83bdaeb2-e223-4fd8-b880-b793c76b51fe", Index=13)]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
		public string id
		{
			get
			{
				return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(13, typeof(string))));
			}
			set
			{
				this.eco_Content.set_MemberByIndex_OfflineAware(13, value, "id");
			}
		}
		
		/// <summary>
		/// What should happen if a constraint is violated and on what levels.
		/// </summary>
		[Eco.UmlCodeAttributes.UmlElementAttribute(Id="bcf6d237-c4a9-4d70-875c-d70db8e0510f", Index=14)]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
		public Eco.UmlRt.ErrorLevel ErrorLevel
		{
			get
			{
				return ((Eco.UmlRt.ErrorLevel)(this.eco_Content.get_MemberByIndex_OfflineAware(14, typeof(Eco.UmlRt.ErrorLevel))));
			}
			set
			{
				this.eco_Content.set_MemberByIndex_OfflineAware(14, value, "ErrorLevel");
			}
		}
		
		/// <summary>
		/// True if this is a delete constraint.
		/// </summary>
		[Eco.UmlCodeAttributes.UmlElementAttribute(Id="d3f67f19-b158-4b56-93cc-b8e53a338b5f", Index=15)]
		[Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("initialValue", "False")]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
		public bool IsDeleteConstraint
		{
			get
			{
				return ((bool)(this.eco_Content.get_MemberByIndex_OfflineAware(15, typeof(bool))));
			}
			set
			{
				this.eco_Content.set_MemberByIndex_OfflineAware(15, value, "IsDeleteConstraint");
			}
		}
		
		/// <summary>
		/// Is this constraint used as guard anywhere?
		/// </summary>
		[Eco.UmlCodeAttributes.UmlElementAttribute(Id="e22c0cbf-13c4-4171-bb89-320118d5d92f", Index=16)]
		[Eco.UmlCodeAttributes.UmlTaggedValueAttribute("derived", "True")]
		[Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.DerivationOCL", "self.Transitions->size>0")]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
		public bool UsedByGuards
		{
			get
			{
				return ((bool)(this.eco_Content.get_MemberByIndex_OfflineAware(16, typeof(bool))));
			}
		}
		
		/// <summary>
		/// A constraint can act as a guard for zero or more Transitions.
		/// </summary>
		[Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="6292c44b-9466-4128-9946-fc0ba7a0d004", Index=17)]
		[Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(Eco.ModelLayer.CorePackage.ConstraintConstraintsTransitionTransitions), Index=1)]
		[Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..*")]
		[Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
		public Eco.ObjectImplementation.IEcoList<Transition> Transitions
		{
			get
			{
				return ((Eco.ObjectImplementation.IEcoList<Transition>)(this.eco_Content.get_MemberByIndex_OfflineAware(17, typeof(Eco.ObjectImplementation.IEcoList<Transition>))));
			}
		}
		
		/// <summary>
		/// Attribute, if any, constrained by this constraint.
		/// </summary>
		[Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="7ac06bd2-dc68-41fd-9e62-a9ffa8321f85", Index=18)]
		[Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(Eco.ModelLayer.CorePackage.AttributeConstrainedTargetConstraintConstrainedBy), Index=0)]
		[Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..1")]
		[Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
		public Eco.ModelLayer.Attribute ConstrainedTarget
		{
			get
			{
				return ((Eco.ModelLayer.Attribute)(this.eco_Content.get_MemberByIndex_OfflineAware(18, typeof(Eco.ModelLayer.Attribute))));
			}
			set
			{
				this.eco_Content.set_MemberByIndex_OfflineAware(18, value, "ConstrainedTarget");
			}
		}
		
		/// <summary>
		/// The class constrained.
		/// </summary>
		[Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="b5678720-031a-46a8-80d1-9633dca5c300", Index=19)]
		[Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(Eco.ModelLayer.CorePackage.A_8), Index=1)]
		[Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "1")]
		[Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
		public Eco.ModelLayer.Class ConstrainedElement
		{
			get
			{
				return ((Eco.ModelLayer.Class)(this.eco_Content.get_MemberByIndex_OfflineAware(19, typeof(Eco.ModelLayer.Class))));
			}
			set
			{
				this.eco_Content.set_MemberByIndex_OfflineAware(19, value, "ConstrainedElement");
			}
		}
		
		/// <summary>
		/// This is an index type define. It is used to loop through all members. Note that the underlying database implementation depends on the exact values, so different type of indices cannot be used!
		/// </summary>
		public struct Eco_LoopbackIndices
		{
			
			public const int Eco_FirstMember = 11;
			
			public const int Description = 11;
			
			public const int Body = 12;
			
			public const int id = 13;
			
			public const int ErrorLevel = 14;
			
			public const int IsDeleteConstraint = 15;
			
			public const int UsedByGuards = 16;
			
			public const int Transitions = 17;
			
			public const int ConstrainedTarget = 18;
			
			public const int ConstrainedElement = 19;
			
			public const int Eco_MemberCount = 20;
		}
	}
}
