using System;
using System.Collections.Generic;
using System.Linq;
using System.CodeDom.Compiler;
using Eco.Pal;
using Eco.ObjectRepresentation;
using Eco.Collections;
using Eco.Handles;
using Eco.ModelLayer;
using Eco.UmlCodeAttributes;
using Eco.UmlRt;
using Eco.UmlRt.UmlTaggedValues;
using Persistence = Eco.Persistence.Configuration;
using Eco.UmlRt.Impl;

namespace Eco.ModelLayer
{
	[UmlElement(Id = "9f54a980-77dc-47bd-8f91-3a9421fd345b")]
	[UmlMetaAttribute("constraint", "ClassNeedsPackage=self.Package_->notEmpty or not self.OclIsKindOf(Class)@Error@@False@845079e6-eae1-4a1c-9575-42574fde8316@")]
	[UmlTaggedValue("Eco.DefaultStringRepresentation", "self.Name")]
	[Preserve()]
	public class ModelElement : MdrSuper
	{
		private TaggedValue GetTV(string tag)
		{
			if (this.TaggedValue != null)
			{
                for (int i=0; i<this.TaggedValue.Count; i++)
                {
                    if (this.TaggedValue[i] != null)
                        if (this.TaggedValue[i].Tag == tag)
                            return (TaggedValue) (this.TaggedValue[i]);
                }
			}
			return null;
		}

		[UmlElement(Id = "8f13bbfe-ce13-4470-b5cf-2311bd59998a")]
		[UmlMetaAttribute("isQuery", true)]
		public bool HasTV(string tag)
		{
			return GetTV(tag) != null;
		}
		
		private ITaggedValue DefaultTaggedValue(string tag)
		{
			if (AsIObject() == null || (AsIObject() as IObjectContainer).UmlClass == null)
				return null;
			ITaggedValueCollection tvCol = DefaultTaggedValues.GetDefaultForUmlClassName((AsIObject() as IObjectContainer).UmlClass.Name);
			if (tvCol != null)
				return tvCol.GetItemByTag(tag);
			return null;
		}
		
		[UmlElement(Id = "d095b617-e74c-4c0e-9b71-0e82036d1c24")]
		[UmlMetaAttribute("isQuery", true)]
		public string GetTaggedValue(string tag)
		{
			TaggedValue tv = GetTV(tag);
			if (tv != null)
				return tv.Value;
			ITaggedValue defaultTV = DefaultTaggedValue(tag);
			if (defaultTV != null)
				return defaultTV.Value;
			else
				return "";

		}

		public bool GetTaggedValueBool(string tag)
		{
			return GetTaggedValueBool(tag, false);
		}

		public bool GetTaggedValueBool(string tag, bool defaultValue)
		{
			TaggedValue tv = GetTV(tag);
			if (tv == null || string.IsNullOrEmpty(tv.Value))
			{
				ITaggedValueCollection tvcol = DefaultTaggedValues.GetDefaultForUmlClassName((this.AsIObject() as IObjectContainer).UmlClass.Name);
				if (tvcol != null)
				{
					ITaggedValue defaultTV= tvcol.GetItemByTag(tag);
					if (defaultTV != null) 
						return UmlTaggedValues.AsBool(defaultTV.Value);
					else
						return defaultValue;
				}
				else
					return defaultValue;
			}
			else 
				return UmlTaggedValues.AsBool(tv.Value);
		}
		
		private void AddTaggedValue(string tag, string value)
		{
			TaggedValue tv = new TaggedValue(AsIObject().ServiceProvider);
			tv.Tag = tag;
			tv.Value = value;
			TaggedValue.Add(tv);
		}
		
		[UmlElement(Id = "b7d818c7-204c-4711-8a8d-91d7de9ae7fa")]
		public void SetTaggedValue(string tag, string value)
		{
			TaggedValue tv = GetTV(tag);

			if (tv != null)
			{
				var defaultTV = DefaultTaggedValue(tag);
				if (defaultTV == null && String.IsNullOrEmpty(value))
					tv.AsIObject().Delete();
				else if (defaultTV != null && defaultTV.Value == value)
					tv.AsIObject().Delete();
				else if (tv.Value != value)
					tv.Value = value;
			}
			else
			{
				var defaultTV = DefaultTaggedValue(tag);
				if (defaultTV == null || defaultTV.Value != value)
					AddTaggedValue(tag, value);
			}
		}
		
		public void RemoveTaggedValue(string tag)
		{
			TaggedValue tv = GetTV(tag);
			if (tv != null)
				tv.AsIObject().Delete();
		}
		
		public void ExpandTaggedValues()
		//the opposite of shrink
		{
			ITaggedValueCollection tvCol = DefaultTaggedValues.GetDefaultForUmlClassName((this.AsIObject() as IObjectContainer).UmlClass.Name);

            if (tvCol != null)
            {
                foreach (ITaggedValue defaultTV in tvCol)
                    if (GetTV(defaultTV.Tag) == null)
                        AddTaggedValue(defaultTV.Tag, defaultTV.Value);
            }
		}
		
		public void ShrinkTaggedValues()
		{
			ITaggedValueCollection tvCol = DefaultTaggedValues.GetDefaultForUmlClassName((this.AsIObject() as IObjectContainer).UmlClass.Name);

            if (tvCol != null)
            {
                foreach (ITaggedValue defaultTV in tvCol)
                {
                    TaggedValue actualTV = GetTV(defaultTV.Tag);
                    if (actualTV != null && actualTV.Value == defaultTV.Value)
                        actualTV.AsIObject().Delete();
                }
            }
		}
		
		protected bool HasUserCodeDeriveImpl()
		{
			TaggedValue tag = GetTV(EcoTaggedValues.HasUserCode.Tag);
			if (tag != null)
			{
				return UmlTaggedValues.AsBool(tag.Value);
			}
			else
				return false;
		}
		
		protected void SetHasUserCode(bool value)
		{
			SetTaggedValue(EcoTaggedValues.HasUserCode.Tag, UmlTaggedValues.BoolAsString(value));
		}
		
		public virtual ModelElement GetOwner()
		{
			IObject ownerIO = this.AsIObject();
			IClass ownerClass = ownerIO.UmlClass;
			
			foreach (IStructuralFeature f in ownerClass.AllStructuralFeatures)
			{
				if (f is IAssociationEnd)
				{
					IAssociationEnd ae = f as IAssociationEnd;
					if (ae.IsDerived == false && ae.OppositeEnd.Aggregation == AggregationKind.Composite && ae.Multiplicity.IsSingle)
					{

						IObjectReference objRef = ownerIO.Properties[ae.Name] as IObjectReference;
						if (objRef.ObjectInstance != null && objRef.ObjectInstance.AsObject is ModelElement)
							return objRef.ObjectInstance.AsObject as ModelElement;

					}
				}
			}
			return null;
		}
		
		//return the name, but replace characters that may not be used in the code
		protected string GenerateValidRuntimeName(string name)
		{
			return GenerateValidRuntimeNameForDataType(name).Replace('.', '_');
		}

		protected string GenerateValidRuntimeNameForDataType(string name)
		{
			string result = name.Replace(' ', '_');
			result = result.Replace('-', '_');
			result = result.Replace('(', '_');
			result = result.Replace(')', '_');
			result = result.Replace('&', '_');

			if (OwningPackage != null)
				result = Persistence.Common.MapCharacters(result, OwningPackage.CodeGenCharacterMode);

			return result;
		}
		
		//Used for code generation and there is no optimal algorithm for name generation
		public virtual string RuntimeNameDerive()
		{
            return GenerateValidRuntimeName(this.Name);
		}
		
		public virtual void Renamed(string oldName)
		{
		}

		protected virtual void PreNameChange(ref string value)
		{
		}
		
		public string GetPresentationIdentityForDoc()
		{
			//produces something like "Domain.Validation.ModelElement"
			string result = "";
			if ((this is Feature) && ((this as Feature).Owner != null))
				result = (this as Feature).Owner.Name + "." + this.Name;
			else
				result = this.Name;
			
			if (OwningPackage != null)
				result = OwningPackage.Name + "." + result;
			
			//add UML class to result
			result = result + " (" + AsIObject().UmlClass.ModeledName + ")";
			
			return result;
		}

		internal static Func<string, string> _iconNameToIconFontResolver;
		
		//This is to allow frameworks like Avalonia to channel their symbol lookup functions through our framework, 
		// to give us the right icon characters when dealing with IconName
		public static void IconFontIconNameResolverInstall(Func<string, string> iconNameToIconFontResolver)
		{
			_iconNameToIconFontResolver = iconNameToIconFontResolver;
		}

		[UmlElement(Id = "3d6417ed-d491-4cd4-b128-075ba617f35e")]
		[UmlMetaAttribute("isQuery", true)]
		public string GetIconCharValueFromIconNameInTV()
		{
			//See comment above about how this is resolved downstream, 

            string tvValue = GetTaggedValue("Icon");
			if (!string.IsNullOrEmpty(tvValue) && (_iconNameToIconFontResolver != null))
			{
				return _iconNameToIconFontResolver(tvValue);
			}

			return "";	
		}

		public virtual void LateUniqify()
		{
			Name = Name + "_Copy";
		}
		
		//This does not take into account whether the name is valid. That is done elsewhere.
		public string GetUniqueNameInListAvoidClashWithSelf(IObjectList asIObjectList)
		{
			HashSet<string> hashSet = new HashSet<string>();
			
			foreach (IObjectInstance o in asIObjectList)
			{
				ModelElement me = o.GetValue<ModelElement>();
				
				if (me != null && (me != this))
				{
					if (!hashSet.Contains(me.Name))
					{
						hashSet.Add(me.Name); 
					}
				}
			}
			string postFixName = "";
			int appendNr = 1;

			while (true)
			{
				if (!hashSet.Contains(Name + postFixName)) 
				{
					return Name + postFixName;
				}
				postFixName = appendNr.ToString();
				appendNr++;
			}
		}

		#region Eco
		#region Constructors
		[GeneratedCode("ECO", "7.0.0.0")]
		public ModelElement(IEcoServiceProvider serviceProvider)
			: base(serviceProvider)
		{
		try {
		}
		catch (System.Exception)
		{
			this.Deinitialize(serviceProvider);
			throw;
		}
}

		[GeneratedCode("ECO", "7.0.0.0")]
		public ModelElement(Eco.ObjectImplementation.IContent content)
			: base(content)
		{
		}

		[GeneratedCode("ECO", "7.0.0.0")]
		public ModelElement()
		{
			this.eco_Content = new Eco.ObjectImplementation.EcoOfflineValues() ;
		}		
		#endregion

		#region Methods
		[GeneratedCode("ECO", "7.0.0.0")]
		public override void set_MemberByIndex(int index, object value)
		{
			switch (index)
			{
				case Eco_LoopbackIndices.IsPersistent:
					this.IsPersistent = (bool)value;
					break;
				case Eco_LoopbackIndices.Name:
					this.Name = (string)value;
					break;
				default:
					base.set_MemberByIndex(index, value);
					break;
			}
		}

		[GeneratedCode("ECO", "7.0.0.0")]
		public override object get_MemberByIndex(int index)
		{
			switch (index)
			{
				case Eco_LoopbackIndices.Name:
					return this.Name;
				default:
					return base.get_MemberByIndex(index);
			}
		}
		#endregion

		#region Properties
		[GeneratedCode("ECO", "7.0.0.0")]
		[UmlElement(Id = "148de9ec-dfbb-4a65-93eb-c3c09556e7c2", Index = Eco_LoopbackIndices.Stereotype)]
		[UmlTaggedValue("ModelLayer.DefaultValue", "")]
		public string Stereotype
		{
			get
			{
				return (string)this.eco_Content.get_MemberByIndex_OfflineAware(2, typeof(string));
			}
			set
			{
				this.eco_Content.set_MemberByIndex_OfflineAware(2, value, "Stereotype");
			}
		}

		[GeneratedCode("ECO", "7.0.0.0")]
		[UmlElement(Id = "6842b795-4e12-43b7-9947-f0a08ee11343", Index = Eco_LoopbackIndices.IsPersistent)]
		[UmlTaggedValue("Eco.DerivedSettable", "True")]
		[UmlTaggedValue("derived", "True")]
		[UmlTaggedValue("persistence", "transient")]
		public bool IsPersistent
		{
			get
			{
				return (bool)this.eco_Content.get_MemberByIndex_OfflineAware(3, typeof(bool));
			}
			set
			{
				this.IsPersistentReverseDeriving(value);
			}
		}

		[GeneratedCode("ECO", "7.0.0.0")]
		[UmlElement(Id = "cba71f9b-6f75-468c-8de6-84e6cc4a6c62", Index = Eco_LoopbackIndices.Name)]
		[UmlTaggedValue("Eco.HasUserCode", "True")]
		public string Name
		{
			get
			{
				var result = (string)this.eco_Content.get_MemberByIndex_OfflineAware(4, typeof(string));
				return result;
			}
			set
			{
				var oldNameAsName = Name;
				var newValue = value;
				var abortModification = false;
				NameChanging(ref value, out abortModification);
				if (abortModification) return;
				
				this.eco_Content.set_MemberByIndex_OfflineAware(4, value, "Name");
				NameChanged(oldNameAsName, newValue, value);
			}
		}

		[GeneratedCode("ECO", "7.0.0.0")]
		[UmlElement(Id = "e66ad512-f0aa-4e54-a832-dfc712726de5", Index = Eco_LoopbackIndices.SemiColonListOfTagsToFilter)]
		[UmlTaggedValue("derived", "True")]
		[UmlTaggedValue("Eco.DerivationOCL", "''")]
		public string SemiColonListOfTagsToFilter
		{
			get
			{
				return (string)this.eco_Content.get_MemberByIndex_OfflineAware(5, typeof(string));
			}
		}

		[GeneratedCode("ECO", "7.0.0.0")]
		[UmlElement(Id = "e861722b-ac42-4e9b-882f-3583b4827352", Index = Eco_LoopbackIndices.RuntimeName)]
		[UmlTaggedValue("derived", "True")]
		[UmlTaggedValue("persistence", "transient")]
		public string RuntimeName
		{
			get
			{
				return (string)this.eco_Content.get_MemberByIndex_OfflineAware(6, typeof(string));
			}
		}

		[GeneratedCode("ECO", "7.0.0.0")]
		[UmlElement("AssociationEnd", Id = "9a175a3f-b439-423a-ada1-9467bf75df2c", Index = Eco_LoopbackIndices.FilteredTVs)]
		[UmlMetaAttribute("association", typeof(CorePackage.TaggedValueFilteredTVsModelElementModelElement2), Index = 1)]
		[UmlMetaAttribute("multiplicity", "0..*")]
		[UmlTaggedValue("Eco.DerivationOCL", "self.TaggedValue->reject(x|self.SemiColonListOfTagsToFilter.Contains(x.Tag))")]
		public Eco.ObjectImplementation.IEcoList<TaggedValue> FilteredTVs
		{
			get
			{
				return (Eco.ObjectImplementation.IEcoList<TaggedValue>)this.eco_Content.get_MemberByIndex_OfflineAware(7, typeof(Eco.ObjectImplementation.IEcoList<TaggedValue>));
			}
		}

		[GeneratedCode("ECO", "7.0.0.0")]
		[UmlElement("AssociationEnd", Id = "e6ece780-a49e-4c15-8ab3-0ff3859d19b0", Index = Eco_LoopbackIndices.OwningPackage)]
		[UmlMetaAttribute("association", typeof(CorePackage.PackageOwningPackageModelElementModelElementOwningPackage), Index = 1)]
		[UmlMetaAttribute("multiplicity", "0..1")]
		[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
		[UmlTaggedValue("Eco.Embed", "False")]
		public Package OwningPackage
		{
			get
			{
				return (Package)this.eco_Content.get_MemberByIndex_OfflineAware(8, typeof(Package));
			}
		}

		[GeneratedCode("ECO", "7.0.0.0")]
		[UmlElement("AssociationEnd", Id = "ef86e4ee-fdcf-489f-aeb9-a0e26ce08248", Index = Eco_LoopbackIndices.TaggedValue)]
		[UmlMetaAttribute("aggregation", AggregationKind.Composite)]
		[UmlMetaAttribute("association", typeof(ExtensionMechanismsPackage.TaggedValueTaggedValueModelElementModelElement), Index = 0)]
		[UmlMetaAttribute("multiplicity", "0..*")]
		[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
		public Eco.ObjectImplementation.IEcoList<TaggedValue> TaggedValue
		{
			get
			{
				return (Eco.ObjectImplementation.IEcoList<TaggedValue>)this.eco_Content.get_MemberByIndex_OfflineAware(9, typeof(Eco.ObjectImplementation.IEcoList<TaggedValue>));
			}
		}

		[GeneratedCode("ECO", "7.0.0.0")]
		[UmlElement("AssociationEnd", Id = "f2e66032-a11f-4ce8-a738-d4dbf9f0ba4f", Index = Eco_LoopbackIndices.Package_)]
		[UmlMetaAttribute("association", typeof(ModelManagementPackage.ME_Pa), Index = 1)]
		[UmlMetaAttribute("multiplicity", "0..1")]
		[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
		public Package Package_
		{
			get
			{
				return (Package)this.eco_Content.get_MemberByIndex_OfflineAware(10, typeof(Package));
			}
			set
			{
				this.eco_Content.set_MemberByIndex_OfflineAware(10, value, "Package_");
			}
		}
		#endregion

		#region Derived properties and related
		private void IsPersistentDerive(ref bool res)
		{
				res = UmlTaggedValues.PersistenceTV.Persistent.Equals(GetTaggedValue(UmlTaggedValues.Persistence.Tag));
		}

		private void IsPersistentReverseDeriving(bool value)
		{
				SetTaggedValue(UmlTaggedValues.Persistence.Tag, value.Equals(true)?UmlTaggedValues.PersistenceTV.Persistent:UmlTaggedValues.PersistenceTV.Transient);
		}

		private void NameChanging(ref string value, out bool abortModification)
		{
				value = value.Trim();                
abortModification = false;
				PreNameChange(ref value);
				
				return;
		}

		private void NameChanged(string oldValue, string newValue, string finalValue)
		{
				Renamed(oldValue);
		}


		private void OwningPackageDerive(ref Package res)
		{
				res = Package.GetOwningPackage(this.AsIObject());
		}
		#endregion

		public struct Eco_LoopbackIndices
		{
			#region Member indices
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
			#endregion
		}
		#endregion Eco
	}
}
