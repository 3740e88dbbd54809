namespace Eco.ModelLayer
{
	using System;
	using Eco.ObjectImplementation;
	using Eco.ObjectRepresentation;
	
	/// <summary>
	/// A constructor of a class, i.e. a routine which can create new instances of the class.
	/// </summary>
	[Eco.UmlCodeAttributes.UmlElementAttribute(Id="6926b774-fe2f-4850-9892-4290d14c7c95")]
	[Eco.UmlCodeAttributes.PreserveAttribute()]
	[Eco.UmlCodeAttributes.ChecksumAttribute(-1391344390)]
	public class Constructor : Eco.ModelLayer.BehavioralFeature
	{
		
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
		public Constructor(IEcoServiceProvider serviceProvider) : 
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
		public Constructor(IContent content) : 
				base(content)
		{
		}
		
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
		public Constructor()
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
		
		/// <summary>
		/// This is an index type define. It is used to loop through all members. Note that the underlying database implementation depends on the exact values, so different type of indices cannot be used!
		/// </summary>
		public struct Eco_LoopbackIndices
		{
			
			public const int Eco_FirstMember = 24;
			
			public const int Eco_MemberCount = 24;
		}
	}
}
