namespace Eco.ModelLayer
{
	using System;
	using Eco.ObjectImplementation;
	using Eco.ObjectRepresentation;
	
	/// <summary>
	/// A definition of a set of values which may have string representations.
	/// </summary>
	[Eco.UmlCodeAttributes.UmlElementAttribute(Id="a3929799-6c53-47ad-8c03-d9b59f2ccd44")]
	[Eco.UmlCodeAttributes.PreserveAttribute()]
	[Eco.UmlCodeAttributes.ChecksumAttribute(2020191328)]
	public class Enumeration : Datatype
	{
		
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
		public Enumeration(IEcoServiceProvider serviceProvider) : 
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
		public Enumeration(IContent content) : 
				base(content)
		{
		}
		
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
		public Enumeration()
		{
			this.eco_Content = new Eco.ObjectImplementation.EcoOfflineValues();
			this.ObjectCreated();
		}
		
		private void ObjectCreated()
		{
			this.id = System.Guid.NewGuid().ToString();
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
		/// If true, include in code generation.
		/// </summary>
		[Eco.UmlCodeAttributes.UmlElementAttribute(Id="5ee7c149-e4c0-41ac-b553-0d1cb359211f", Index=18)]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
		public bool IncludeInCodeGen
		{
			get
			{
				return ((bool)(this.eco_Content.get_MemberByIndex_OfflineAware(18, typeof(bool))));
			}
			set
			{
				this.eco_Content.set_MemberByIndex_OfflineAware(18, value, "IncludeInCodeGen");
			}
		}
		
		/// <summary>
		/// Ecoengine id.
		/// </summary>
		[Eco.UmlCodeAttributes.UmlElementAttribute(Id="7907b806-49b0-40c2-89ef-ab5fee49266a", Index=19)]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
		public string id
		{
			get
			{
				return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(19, typeof(string))));
			}
			set
			{
				this.eco_Content.set_MemberByIndex_OfflineAware(19, value, "id");
			}
		}
		
		/// <summary>
		/// Comment included in ECO generated code.
		/// </summary>
		[Eco.UmlCodeAttributes.UmlElementAttribute(Id="f63b7d91-c55b-406f-b208-40da65038d14", Index=20)]
		[Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.Length", "-1")]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
		public string CodeComment
		{
			get
			{
				return ((string)(this.eco_Content.get_MemberByIndex_OfflineAware(20, typeof(string))));
			}
			set
			{
				this.eco_Content.set_MemberByIndex_OfflineAware(20, value, "CodeComment");
			}
		}
		
		/// <summary>
		/// A pseudotable containing the unique values of an enumeration.
		/// </summary>
		[Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="cc8a53bf-49c3-48be-a263-dd92eb8df5b9", Index=21)]
		[Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("aggregation", Eco.UmlRt.AggregationKind.Composite)]
		[Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(Eco.ModelLayer.CorePackage.EnumValueEnumValuesEnumerationEnumeration), Index=1)]
		[Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "1..*")]
		[Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.Ordered", "True")]
		[Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
		public Eco.ObjectImplementation.IEcoList<EnumValue> EnumValues
		{
			get
			{
				return ((Eco.ObjectImplementation.IEcoList<EnumValue>)(this.eco_Content.get_MemberByIndex_OfflineAware(21, typeof(Eco.ObjectImplementation.IEcoList<EnumValue>))));
			}
		}
		
		/// <summary>
		/// This is an index type define. It is used to loop through all members. Note that the underlying database implementation depends on the exact values, so different type of indices cannot be used!
		/// </summary>
		public struct Eco_LoopbackIndices
		{
			
			public const int Eco_FirstMember = 18;
			
			public const int IncludeInCodeGen = 18;
			
			public const int id = 19;
			
			public const int CodeComment = 20;
			
			public const int EnumValues = 21;
			
			public const int Eco_MemberCount = 22;
		}
	}
}
