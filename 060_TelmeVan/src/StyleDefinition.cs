using System;
using System.CodeDom.Compiler;
using System.Xml.Serialization;
using Eco.Gui.ImplementorQuery;
using Eco.Interfaces.LayerC;
using Eco.LinqExtender;
using Eco.ModelLayer;
using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;
using Eco.UmlCodeAttributes;
using ExtendedModelLayerPackage;

namespace TelmeVan
{
	[UmlElement(Id = "b4cb38b9-8ec2-4f5d-aecb-c4f317fe23bf")]
	[UmlTaggedValue("Eco.DefaultStringRepresentation", "self.Name")]
	[Preserve][Checksum(-1579535976)]
	public class StyleDefinition : StylesInModelAbstract
	{

		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public StyleDefinition(IEcoServiceProvider serviceProvider) : base(serviceProvider)
		{
			try
			{
			}
			catch (System.Exception)
			{
				Deinitialize(serviceProvider);
				throw;
			}
		}
		
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public StyleDefinition(IContent content) : base(content)
		{
		}
		
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public StyleDefinition()
		{
			eco_Content = new EcoOfflineValues();
		}
		
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public override void set_MemberByIndex(int index, object value)
		{
			switch (index)
			{
			}
			base.set_MemberByIndex(index, value);
		}

		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public override object get_MemberByIndex(int index)
		{
			return base.get_MemberByIndex(index);
		}

		/// <summary> Abstract ECO member. </summary>
		[UmlElement(Id = "24f9af38-4a29-4c38-933b-eea783177f81", Index=3)]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
		public string Name
		{
			get
			{
				return (string)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Name,typeof(string));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.Name,value,"Name");
			}
		}

		/// <summary> Abstract ECO member. </summary>
		[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")][UmlMetaAttribute("association", typeof(StyleDefinitionStyleDefinitionsStylesInModelStylesInModel), Index=0)]
		[UmlMetaAttribute("multiplicity", "0..1")]
		[UmlElement("AssociationEnd", Id = "1202caf3-9083-417e-a169-d8af23b74ac9", Index=4)]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
	public StylesInModel StylesInModel
		{
			get
			{
				return (StylesInModel)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.StylesInModel,typeof(StylesInModel));
			}
			set
			{
				eco_Content.set_MemberByIndex_OfflineAware(Eco_LoopbackIndices.StylesInModel,value,"StylesInModel");
			}
		}

		/// <summary> Abstract ECO list member. </summary>
		[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")][UmlMetaAttribute("association", typeof(StyleTargetStyleTargetsStyleDefinitionStyleDefinition), Index=1)]
		[UmlMetaAttribute("multiplicity", "0..*")]
		[UmlMetaAttribute("aggregation", Eco.UmlRt.AggregationKind.Composite)]
		[UmlElement("AssociationEnd", Id = "dad5c460-f835-4c8f-96d1-1a2f8476365a", Index=5)]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.1.0.0")]
	public IEcoList<StyleTarget> StyleTargets
		{
			get
			{
				return (IEcoList<StyleTarget>)eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.StyleTargets,typeof(IEcoList<StyleTarget>));
			}
		}

    /// <summary> Index constants. </summary>
    public new struct Eco_LoopbackIndices
    {
      /// <summary> Index of ECO first member (= 3) in this type, if any. If this type is the most derived type,
	  /// this is equivalent to Eco_NewMemberFirst. </summary>
      public new const int Eco_FirstMember = 3;
      /// <summary> Name ECO property (abstract) index. </summary>
      public const int Name = 3;
      /// <summary> StylesInModel ECO reference property (abstract) index. </summary>
      public const int StylesInModel = 4;
      /// <summary> StyleTargets ECO reference property (abstract) index. </summary>
      public const int StyleTargets = 5;
      /// <summary> Index of ECO last member (abstract or concrete) in this type, if any. 
	  /// If this type is the most derived type and has non-abstract members, this is equivalent to 
      /// Eco_NewMemberLast. </summary>
      public new const int Eco_MemberCount = 6;
    }
	}
	
}
