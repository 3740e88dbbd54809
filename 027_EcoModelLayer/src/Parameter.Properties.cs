using System.CodeDom.Compiler;
using Eco.UmlCodeAttributes;
namespace Eco.ModelLayer
{
    /// <summary>
    /// Formal argument of operation/method
    /// </summary>
    public partial class Parameter
    {
			#region Kind (AttributeProperty)
			[UmlElement(Id = "885ad646-01de-4eea-b159-2063cc8b816e", Index = 11)]
			[GeneratedCode("ECO", "7.2.0.0")]
			public ParameterDirectionKind Kind {
				get {
					return (ParameterDirectionKind)eco_Content.get_MemberByIndex_OfflineAware(11, typeof(ParameterDirectionKind));
				}
				set {
					eco_Content.set_MemberByIndex_OfflineAware(11, value, "Kind");
				}
			}



			#endregion
			#region Type (AssociationEndProperty)
			[UmlElement("AssociationEnd", Id = "53c167e8-0229-4704-9196-f5b7813e07cc", Index = 12)]
      [UmlMetaAttribute("association", typeof(CorePackage.A_6), Index = 0)]
      [UmlMetaAttribute("multiplicity", "1")]
      [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
			[GeneratedCode("ECO", "7.2.0.0")]
			public Classifier Type {
				get {
					return (Classifier)eco_Content.get_MemberByIndex_OfflineAware(12, typeof(Classifier));
				}
				set {
					eco_Content.set_MemberByIndex_OfflineAware(12, value, "Type");
				}
			}



			#endregion
			#region ReturnOfBehavioralFeature (AssociationEndProperty)
			[UmlElement("AssociationEnd", Id = "5a5b1865-d262-4049-a555-503016e80b43", Index = 13)]
      [UmlMetaAttribute("association", typeof(CorePackage.ReturnParameterOf), Index = 0)]
      [UmlMetaAttribute("multiplicity", "0..1")]
      [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
			[GeneratedCode("ECO", "7.2.0.0")]
			public Method ReturnOfBehavioralFeature {
				get {
					return (Method)eco_Content.get_MemberByIndex_OfflineAware(13, typeof(Method));
				}
				set {
					eco_Content.set_MemberByIndex_OfflineAware(13, value, "ReturnOfBehavioralFeature");
				}
			}



			#endregion
			#region BehavioralFeature (AssociationEndProperty)
			[UmlElement("AssociationEnd", Id = "f26d6a9e-e962-4f4b-9f29-19d692d2568a", Index = 14)]
      [UmlMetaAttribute("association", typeof(CorePackage.A_3), Index = 1)]
      [UmlMetaAttribute("multiplicity", "0..1")]
      [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
			[GeneratedCode("ECO", "7.2.0.0")]
			public BehavioralFeature BehavioralFeature {
				get {
					return (BehavioralFeature)eco_Content.get_MemberByIndex_OfflineAware(14, typeof(BehavioralFeature));
				}
				set {
					eco_Content.set_MemberByIndex_OfflineAware(14, value, "BehavioralFeature");
				}
			}



			#endregion
		public struct Eco_LoopbackIndices
		{
			public const int Eco_FirstMember = 11;
			public const int Kind = 11;
			public const int Type = 12;
			public const int ReturnOfBehavioralFeature = 13;
			public const int BehavioralFeature = 14;
			public const int Eco_MemberCount = 15;
		}
    }
}
