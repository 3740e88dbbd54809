using System.CodeDom.Compiler;
using Eco.UmlRt;
using Eco.UmlCodeAttributes;
using Eco.ObjectImplementation;
namespace Eco.ModelLayer
{
    /// <summary>
    /// Common base presenting identity for the things defined inside a model.
    /// </summary>
    public partial class ModelElement
    {
			#region Stereotype (AttributeProperty)
			[UmlElement(Id = "148de9ec-dfbb-4a65-93eb-c3c09556e7c2", Index = 2)]
      [UmlTaggedValue("ModelLayer.DefaultValue", "")]
			[GeneratedCode("ECO", "7.2.0.0")]
			public string Stereotype {
				get {
					return (string)eco_Content.get_MemberByIndex_OfflineAware(2, typeof(string));
				}
				set {
					eco_Content.set_MemberByIndex_OfflineAware(2, value, "Stereotype");
				}
			}



			#endregion
			#region IsPersistent (PropertyElement)
			[UmlElement(Id = "6842b795-4e12-43b7-9947-f0a08ee11343", Index = 3)]
      [UmlTaggedValue("persistence", "transient")]
      [UmlTaggedValue("derived", "True")]
      [UmlTaggedValue("Eco.DerivedSettable", "True")]
			[GeneratedCode("ECO", "7.2.0.0")]
			public bool IsPersistent {
				get {
					return (bool)eco_Content.get_MemberByIndex_OfflineAware(3, typeof(bool));
				}
				set {
					IsPersistentReverseDeriving(value);
				}
			}


				#region Derivation of IsPersistent
				/// <summary>
				/// derived 
				/// </summary>
				private void IsPersistentDerive(ref bool res) {
          res = UmlTaggedValues.PersistenceTV.Persistent.Equals(GetTaggedValue(UmlTaggedValues.Persistence.Tag));
				}
				#endregion

				#region Reverse derivation of IsPersistent
				/// <summary>
				/// reverse derived 
				/// </summary>
				private void IsPersistentReverseDeriving(bool value) {
          SetTaggedValue(UmlTaggedValues.Persistence.Tag, value.Equals(true) ? UmlTaggedValues.PersistenceTV.Persistent : UmlTaggedValues.PersistenceTV.Transient);
				}
				#endregion

			#endregion
			#region Name (AttributeProperty)
			[UmlElement(Id = "cba71f9b-6f75-468c-8de6-84e6cc4a6c62", Index = 4)]
      [UmlTaggedValue("Eco.HasUserCode", "True")]
			[GeneratedCode("ECO", "7.2.0.0")]
			public string Name {
				get {
					string value = (string)eco_Content.get_MemberByIndex_OfflineAware(4, typeof(string));

					return value;
				}
				set {
					string oldValue = Name;
					#region Replace operation:base
					string newValue = value;
					bool abortModification = false;
					NameChanging(ref value, ref abortModification);
					if (abortModification)
						return;
					#endregion
					eco_Content.set_MemberByIndex_OfflineAware(4, value, "Name");
					NameChanged(oldValue, newValue, value);
				}
			}



			#endregion
			#region SemiColonListOfTagsToFilter (PropertyElement)
			[UmlElement(Id = "e66ad512-f0aa-4e54-a832-dfc712726de5", Index = 5)]
      [UmlTaggedValue("derived", "True")]
      [UmlTaggedValue("Eco.DerivationOCL", "''")]
			[GeneratedCode("ECO", "7.2.0.0")]
			public string SemiColonListOfTagsToFilter {
				get {
					return (string)eco_Content.get_MemberByIndex_OfflineAware(5, typeof(string));
				}
			}



			#endregion
			#region RuntimeName (PropertyElement)
			[UmlElement(Id = "e861722b-ac42-4e9b-882f-3583b4827352", Index = 6)]
      [UmlTaggedValue("derived", "True")]
      [UmlTaggedValue("persistence", "transient")]
			[GeneratedCode("ECO", "7.2.0.0")]
			public string RuntimeName {
				get {
					return (string)eco_Content.get_MemberByIndex_OfflineAware(6, typeof(string));
				}
			}



			#endregion
			#region FilteredTVs (PropertyElement)
			[UmlElement("AssociationEnd", Id = "9a175a3f-b439-423a-ada1-9467bf75df2c", Index = 7)]
      [UmlMetaAttribute("association", typeof(CorePackage.TaggedValueFilteredTVsModelElementModelElement2), Index = 1)]
      [UmlMetaAttribute("multiplicity", "0..*")]
      [UmlTaggedValue("Eco.DerivationOCL", "self.TaggedValue->reject(x|self.SemiColonListOfTagsToFilter.Contains(x.Tag))")]
			[GeneratedCode("ECO", "7.2.0.0")]
			public IEcoList<TaggedValue> FilteredTVs {
				get {
					return (IEcoList<TaggedValue>)eco_Content.get_MemberByIndex_OfflineAware(7, typeof(IEcoList<TaggedValue>));
				}
			}



			#endregion
			#region OwningPackage (AssociationEndProperty)
			/// <summary>
			/// One way association, when Package doesn't point back a list of container ModelElements
			/// </summary>
			[UmlElement("AssociationEnd", Id = "e6ece780-a49e-4c15-8ab3-0ff3859d19b0", Index = 8)]
      [UmlMetaAttribute("association", typeof(CorePackage.PackageOwningPackageModelElementModelElementOwningPackage), Index = 1)]
      [UmlMetaAttribute("multiplicity", "0..1")]
      [UmlTaggedValue("Eco.Embed", "False")]
      [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
			[GeneratedCode("ECO", "7.2.0.0")]
			public Package OwningPackage {
				get {
					return (Package)eco_Content.get_MemberByIndex_OfflineAware(8, typeof(Package));
				}
			}


				#region Derivation of OwningPackage
				/// <summary>
				/// derived 
				/// </summary>
				private void OwningPackageDerive(ref Package res) {
          res = Package.GetOwningPackage(this.AsIObject());
				}
				#endregion

			#endregion
			#region TaggedValue (AssociationEndProperty)
			/// <summary>
			/// Collection of name value pair objects associated with this ModelElement
			/// </summary>
			[UmlElement("AssociationEnd", Id = "ef86e4ee-fdcf-489f-aeb9-a0e26ce08248", Index = 9)]
      [UmlMetaAttribute("aggregation", AggregationKind.Composite)]
      [UmlMetaAttribute("association", typeof(ExtensionMechanismsPackage.TaggedValueTaggedValueModelElementModelElement), Index = 0)]
      [UmlMetaAttribute("multiplicity", "0..*")]
      [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
			[GeneratedCode("ECO", "7.2.0.0")]
			public IEcoList<TaggedValue> TaggedValue {
				get {
					return (IEcoList<TaggedValue>)eco_Content.get_MemberByIndex_OfflineAware(9, typeof(IEcoList<TaggedValue>));
				}
			}



			#endregion
			#region Package_ (AssociationEndProperty)
			/// <summary>
			/// Owns me in the MOF metamodel, used to construct the package hierarchy
			/// </summary>
			[UmlElement("AssociationEnd", Id = "f2e66032-a11f-4ce8-a738-d4dbf9f0ba4f", Index = 10)]
      [UmlMetaAttribute("association", typeof(ModelManagementPackage.ME_Pa), Index = 1)]
      [UmlMetaAttribute("multiplicity", "0..1")]
      [UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
			[GeneratedCode("ECO", "7.2.0.0")]
			public Package Package_ {
				get {
					return (Package)eco_Content.get_MemberByIndex_OfflineAware(10, typeof(Package));
				}
				set {
					eco_Content.set_MemberByIndex_OfflineAware(10, value, "Package_");
				}
			}



			#endregion
        #region NameChanging (OperationSuper)
        /// <summary>
        /// Used when changing value of property Name
        /// </summary>
        private void NameChanging(ref string value, ref bool abortModification) {
          value = value.Trim();
 PreNameChange(ref value);

        }
        #endregion
        #region NameChanged (OperationSuper)
        /// <summary>
        /// Used when changing value of property Name
        /// </summary>
        private void NameChanged(string oldValue, string newValue, string finalValue) {
          Renamed(oldValue);

        }
        #endregion

		public struct Eco_LoopbackIndices
		{
			public const int Eco_FirstMember = 2;
			public const int Stereotype = 2;
			public const int IsPersistent = 3;
			public const int Name = 4;
			public const int SemiColonListOfTagsToFilter = 5;
			public const int RuntimeName = 6;
			public const int FilteredTVs = 7;
			public const int OwningPackage = 8;
			public const int TaggedValue = 9;
			public const int Package_ = 10;
			public const int Eco_MemberCount = 11;
		}
    }
}
