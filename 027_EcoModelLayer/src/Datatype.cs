namespace Eco.ModelLayer
{
	using System;
	using Eco.ObjectImplementation;
	using Eco.ObjectRepresentation;
	
	/// <summary>
	/// A type for a set of immutable instances of other classes with the same characteristics.
	/// </summary>
	[Eco.UmlCodeAttributes.UmlElementAttribute(Id="21998978-6010-48b3-8a60-38a0a5dad152")]
	[Eco.UmlCodeAttributes.PreserveAttribute()]
	[Eco.UmlCodeAttributes.ChecksumAttribute(163065804)]
	public class Datatype : Classifier
	{
		
		public override string RuntimeNameDerive()
		{
			return GenerateValidRuntimeNameForDataType(this.Name);
		}
		
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
		public Datatype(IEcoServiceProvider serviceProvider) : 
				base(serviceProvider)
		{
			try
			{
			}
			catch (System.Exception _ex___)
			{
				this.Deinitialize(serviceProvider);
				throw;
			}
		}
		
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
		public Datatype(IContent content) : 
				base(content)
		{
		}
		
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
		public Datatype()
		{
			this.eco_Content = new Eco.ObjectImplementation.EcoOfflineValues();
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
		
		[Eco.UmlCodeAttributes.UmlElementAttribute(Id="74f69217-c495-4fe4-8e94-77fd5338b736", Index=16)]
		[Eco.UmlCodeAttributes.UmlTaggedValueAttribute("ModelLayer.DefaultValue", "false")]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
		public bool FromDictionary
		{
			get
			{
				return ((bool)(this.eco_Content.get_MemberByIndex_OfflineAware(16, typeof(bool))));
			}
			set
			{
				this.eco_Content.set_MemberByIndex_OfflineAware(16, value, "FromDictionary");
			}
		}
		
		/// <summary>
		/// The structural features typed by this datatype.
		/// </summary>
		[Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id="7ca2b59f-d864-4f19-84ba-e52e190c75c6", Index=17)]
		[Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("association", typeof(Eco.ModelLayer.CorePackage.A_2), Index=0)]
		[Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("multiplicity", "0..*")]
		[Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
		public Eco.ObjectImplementation.IEcoList<StructuralFeature> TypedFeature
		{
			get
			{
				return ((Eco.ObjectImplementation.IEcoList<StructuralFeature>)(this.eco_Content.get_MemberByIndex_OfflineAware(17, typeof(Eco.ObjectImplementation.IEcoList<StructuralFeature>))));
			}
		}
		
		/// <summary>
		/// This is an index type define. It is used to loop through all members. Note that the underlying database implementation depends on the exact values, so different type of indices cannot be used!
		/// </summary>
		public struct Eco_LoopbackIndices
		{
			
			public const int Eco_FirstMember = 16;
			
			public const int FromDictionary = 16;
			
			public const int TypedFeature = 17;
			
			public const int Eco_MemberCount = 18;
		}
	}
}
