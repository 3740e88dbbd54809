using System;
using System.Linq;
using System.Text;
using Eco.UmlCodeAttributes;
using Eco.UmlRt;
using Eco.ObjectRepresentation;
using Eco.ObjectImplementation;

namespace Eco.ModelLayer
{
	/// <summary>(c4f76923-05fd-4ee6-932d-0b85f29adfb7)
	/// </summary>
	[UmlElement(Id = "1bf9f623-9020-458a-866d-83669bae307b")]
	[UmlMetaAttribute("constraint", "Attributes can't have the same name as their class=self.Name <> self.owner.name@Error@@False@45067a6b-ee95-486e-a299-b98f48b68112@")]
	[UmlMetaAttribute("constraint", "Attribute needs name=self.Name <> ''@Error@@False@54e881ea-9bb5-4b7b-b9d9-9c0eae0c1bc0@")]
	[UmlMetaAttribute("constraint", "Attributes can't have classes as types=Class.allInstances->dictionary(c|c.name ,self.AttributeType)->isEmpty@Error@@False@7bff922a-8396-4c1a-914b-b72573eee623@")]
	[UmlTaggedValue("Eco.DerivationExpressions", "SemiColonListOfTagsToFilter='Eco.AllowNULL'")]
	[Preserve]
	public class Attribute // (IsRootNode=False, IsMapped=False, IsComplete=True)
		: StructuralFeature 
	{
		public override void Renamed(string oldName)
		{
			base.Renamed(oldName);            
			if (StateAttributeFor != null)
			{
				if (StateAttributeFor.StateMachine != null)
				{
					StateAttributeFor.StateMachine.StateAttributeRenamed(oldName, Name);
				}
				else
				{
					StateAttributeFor.StateAttributeRenamed(oldName, Name);
				}
			}

			if (UmlTaggedValues.AsBool(GetTaggedValue(EcoTaggedValues.IsStateAttribute.Tag)))
			{
				Class cl = Owner as Class;
				foreach(StateMachine machine in cl.StateMachine)
				{
					machine.StateAttributeRenamed(oldName, Name);
				}
			}
		}

		/// <summary>
		/// Inserted Code
		/// </summary>
		/// <param name="value"></param>
		protected override void PreNameChange(ref string value)
		{
		}


		/// <summary>
		/// Returns true if this is a derived property
		/// </summary>
		public bool IsDerived
		{
			get
			{
				return GetTaggedValueBool(UmlTaggedValues.Derived.Tag);
			}
		}

		/// <summary>
		/// Returns true if this is a derived property that can be set
		/// </summary>
		public bool IsDerivedSettable
		{
			get
			{
				return GetTaggedValueBool(EcoTaggedValues.DerivedSettable.Tag);
			}
		}
		/// <summary>
		/// Returns true if this is a transient property
		/// </summary>
		public bool IsTransient
		{
			get
			{
				return (GetTaggedValue(UmlTaggedValues.Persistence.Tag) == UmlTaggedValues.PersistenceTV.Transient);
			}
		}
        #region Persistence framework implementation code
        #region Generic Constructors
        /// <summary>
        /// [For internal use] Constructor for proxy object const´ruction
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCode("ECO", "7.0.0.0")]
        public Attribute(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider)
            : base(serviceProvider)
        {
            // Has backward specialization => no invariants

            try
            {
                // No statements to execute
            }
            catch (Exception)
            {
                Deinitialize(serviceProvider);
                throw;
            }
        }

        /// <summary>
        /// [For internal use] Constructor for backward specialisation
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCode("ECO", "7.0.0.0")]
        public Attribute(Eco.ObjectImplementation.IContent content)
            : base(content)
        {
        }

        /// <summary>
        /// Constructor for IsRoot(true)
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCode("ECO", "7.0.0.0")]
        public Attribute()
        {
            eco_Content = new Eco.ObjectImplementation.EcoOfflineValues();
        }

        #endregion

        #region MemberByIndex methods

        /// <summary>
        /// Item-setting function which takes an integer as argument.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCode("ECO", "7.0.0.0")]
        public override void set_MemberByIndex(int index, object value)
        {
            switch (index)
            {
                case 17:
                    this.AttributeType = (string)value;
                    break;
                case 18:
                    this.HasUserCode = (bool)value;
                    break;
                case 21:
                    this.EditablePresentation = (string)value;
                    break;
                case 22:
                    this.AttributeMode = (AttributeModeEnum)value;
                    break;
                case 24:
                    this.AttributeTypeNullable = (string)value;
                    break;
                default:
                    base.set_MemberByIndex(index, value);
                    break;
            }
        }

        /// <summary>
        /// Item-getting function which takes an integer as argument.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCode("ECO", "7.0.0.0")]
	    public override object get_MemberByIndex(int index)
	    {
			switch (index)
			{
				case 18:
					return this.HasUserCode;
				case 21:
					return this.EditablePresentation;
				case 22:
					return this.AttributeMode;
				case 24:
					return this.AttributeTypeNullable;
				default:
					return base.get_MemberByIndex(index);
			}
	    }

        public struct Eco_LoopbackIndices
        {
            public const int Eco_FirstMember = 16;
	 
		    public const int AllowNull = 16;
		    public const int AttributeType = 17;
		    public const int HasUserCode = 18;
		    public const int InitialValue = 19;
		    public const int SetterVisibility = 20;
		    public const int EditablePresentation = 21;
		    public const int AttributeMode = 22;
		    public const int CodeComment = 23;
		    public const int AttributeTypeNullable = 24;
		    public const int ConstrainedBy = 25;
		    public const int StateAttributeFor = 26;

            public const int Eco_MemberCount = 27;
        }

        #endregion
        #endregion
		/// <summary>
		/// Allow the attribute be NULL. Derived to be bound to tagged value
		/// </summary>
		[UmlElement(Id = "0a8e4731-7431-4c99-8960-d57de5f39373", Index = 16)]
		[UmlTaggedValue("derived", "True")]
		[UmlTaggedValue("Eco.DerivationOCL", "self.GetTaggedValue( 'Eco.AllowNULL').tolower()='true'")]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.0.0.0")]
		public bool AllowNull
		{
			get
			{
				return (bool)(this.eco_Content.get_MemberByIndex_OfflineAware(16, typeof(bool)));
			}
		}



		/// <summary>
		/// The type of the attribute. This is a derived attribute whose value is generated based on Type <br/>
		/// Setter is declared
		/// </summary>
		[UmlElement(Id = "0bf5d9ed-345d-4b84-8a3c-ef762ce04a80", Index = 17)]
		[UmlTaggedValue("derived", "True")]
		[UmlTaggedValue("persistence", "transient")]
		[UmlTaggedValue("Eco.DerivationOCL", "self.Type.Name")]
		[UmlTaggedValue("Eco.DerivedSettable", "True")]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.0.0.0")]
		public string AttributeType
		{
			get
			{
				return (string)(this.eco_Content.get_MemberByIndex_OfflineAware(17, typeof(string)));
			}
			set
			{
				this.AttributeTypeReverseDeriving((string)value); 
			}
		}



		/// <summary>
		/// Declares whether the attribute has user defined code, default value or/and body, or not. This is a derived setter whose value is generated by a derivation expression. 
		/// </summary>
		[UmlElement(Id = "2e2a3c47-cf6c-4a17-a456-b74b971f65bd", Index = 18)]
		[UmlTaggedValue("derived", "True")]
		[UmlTaggedValue("persistence", "transient")]
		[UmlTaggedValue("Eco.DerivedSettable", "True")]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.0.0.0")]
		public bool HasUserCode
		{
			get
			{
				bool val = (bool)(this.eco_Content.get_MemberByIndex_OfflineAware(18, typeof(bool)));
				this.HasUserCodeDerive(ref val);
				return val;
			}
			set
			{
				this.HasUserCodeReverseDeriving((bool)value); 
			}
		}



		/// <summary>
		/// The initial (default) value for the attribute
		/// </summary>
		[UmlElement(Id = "388b1037-d404-4309-80a1-de87cadb5c82", Index = 19)]
		[UmlTaggedValue("ModelLayer.DefaultValue", "")]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.0.0.0")]
		public string InitialValue
		{
			get
			{
				return (string)(this.eco_Content.get_MemberByIndex_OfflineAware(19, typeof(string)));
			}
			set
			{
				this.eco_Content.set_MemberByIndex_OfflineAware(19, value, "InitialValue");
			}
		}



		/// <summary>
		/// Defines whether setters are available publicly, with protection, in sub classes of just privately. 
		/// </summary>
		[UmlElement(Id = "520cd383-064e-483e-b34c-6244fa93e1ee", Index = 20)]
		[UmlTaggedValue("ModelLayer.DefaultValue", "Default")]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.0.0.0")]
		public SetterVisibilityKind SetterVisibility
		{
			get
			{
				return (SetterVisibilityKind)(this.eco_Content.get_MemberByIndex_OfflineAware(20, typeof(SetterVisibilityKind)));
			}
			set
			{
				this.eco_Content.set_MemberByIndex_OfflineAware(20, value, "SetterVisibility");
			}
		}



		/// <summary>
		/// A presentation of the Name, Type and InitialValue, the latter two conditionally. (";" can be replaced by "\n" in multiple line edit boxes) <br/>
		/// Has derived setter
		/// </summary>
		[UmlTaggedValue("Eco.AllowNULL", "True")]
		[UmlElement(Id = "5ffd195d-d213-4ca2-acd8-179243b9f757", Index = 21)]
		[UmlTaggedValue("derived", "True")]
		[UmlTaggedValue("persistence", "transient")]
		[UmlTaggedValue("Eco.DerivedSettable", "True")]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.0.0.0")]
		public string EditablePresentation
		{
			get
			{
				string val = (string)(this.eco_Content.get_MemberByIndex_OfflineAware(21, typeof(string)));
				this.EditablePresentationDerive(ref val);
				return val;
			}
			set
			{
				this.EditablePresentationReverseDeriving((string)value); 
			}
		}



		/// <summary>
		/// Declares whether the attribute is persistent, transient or derived. This is a derived setter whose value is generated by a derivation expression. 
		/// </summary>
		[UmlElement(Id = "c7f36c79-ab06-45ea-ac85-aa428ac23e43", Index = 22)]
		[UmlTaggedValue("persistence", "transient")]
		[UmlTaggedValue("derived", "True")]
		[UmlTaggedValue("Eco.DerivedSettable", "True")]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.0.0.0")]
		public AttributeModeEnum AttributeMode
		{
			get
			{
				AttributeModeEnum val = (AttributeModeEnum)(this.eco_Content.get_MemberByIndex_OfflineAware(22, typeof(AttributeModeEnum)));
				this.AttributeModeDerive(ref val);
				return val;
			}
			set
			{
				this.AttributeModeReverseDeriving((AttributeModeEnum)value); 
			}
		}



		/// <summary>
		/// Optional comment attached to the attribute which  will be  included in the generated source and inspected in the OCL Debugger
		/// </summary>
		[UmlElement(Id = "dc791717-4265-4961-8001-11507c3fe1d7", Index = 23)]
		[UmlTaggedValue("Eco.Length", "-1")]
		[UmlTaggedValue("ModelLayer.DefaultValue", "")]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.0.0.0")]
		public string CodeComment
		{
			get
			{
				return (string)(this.eco_Content.get_MemberByIndex_OfflineAware(23, typeof(string)));
			}
			set
			{
				this.eco_Content.set_MemberByIndex_OfflineAware(23, value, "CodeComment");
			}
		}



		/// <summary>
		/// The attribute type; optionally with ? appened to signal allow NULL. This is a derived setter whose value is generated by a derivation expression. 
		/// </summary>
		[UmlTaggedValue("Eco.AllowNULL", "True")]
		[UmlElement(Id = "f9c257a7-ea2e-4e80-a425-21954d20774b", Index = 24)]
		[UmlTaggedValue("derived", "True")]
		[UmlTaggedValue("persistence", "transient")]
		[UmlTaggedValue("Eco.DerivedSettable", "True")]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.0.0.0")]
		public string AttributeTypeNullable
		{
			get
			{
				string val = (string)(this.eco_Content.get_MemberByIndex_OfflineAware(24, typeof(string)));
				this.AttributeTypeNullableDerive(ref val);
				return val;
			}
			set
			{
				this.AttributeTypeNullableReverseDeriving((string)value); 
			}
		}



		/// <summary>
		/// Constraints: Attributes can't have the same name as their class (<!-- Local File -->Error!) and  Attribute needs name (<!-- Local File -->Error!) and  Attributes can't have classes as types (<!-- Local File -->Error) <br/>
		/// Association: A named constraint the Attribute is constrained by. <br/>
		/// The multiplicity of this navigation is 0..*
		/// On delete: Never delete when emptied
		/// </summary>
		[UmlElement("AssociationEnd", Id = "4ce667cd-9874-4bdf-b60f-c1bb8737e781", Index = 25)]
		[UmlMetaAttribute("association", typeof(CorePackage.AttributeConstrainedTargetConstraintConstrainedBy), Index = 1)]
		[UmlMetaAttribute("multiplicity", "0..*")]
		[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.0.0.0")]
		public Eco.ObjectImplementation.IEcoList<Eco.ModelLayer.Constraint> ConstrainedBy
		{
			get
			{
				return (Eco.ObjectImplementation.IEcoList<Eco.ModelLayer.Constraint>)this.eco_Content.get_MemberByIndex_OfflineAware(25, typeof(Eco.ObjectImplementation.IEcoList<Eco.ModelLayer.Constraint>));            
			}
		}
		

		/// <summary>
		/// Association: Target for an attribute that's part of the data for a region 'state'. <br/>
		/// The multiplicity of this navigation is 0..1
		/// On delete: Never delete when emptied
		/// </summary>
		[UmlTaggedValue("Eco.Embed", "False")]
		[UmlElement("AssociationEnd", Id = "85cc53c5-cbba-4bf2-94e2-a8ec539f4abf", Index = 26)]
		[UmlMetaAttribute("association", typeof(StateMachinesPackage.RegionStateAttributeForAttributeStateAttribute), Index = 0)]
		[UmlMetaAttribute("multiplicity", "0..1")]
		[UmlTaggedValue("Eco.BusinessDeleteRule", "NeedNotBeEmptyNoWarning")]
		[System.CodeDom.Compiler.GeneratedCode("ECO", "7.0.0.0")]
		public Eco.ModelLayer.Region StateAttributeFor
		{
			get
			{
				return (Eco.ModelLayer.Region)this.eco_Content.get_MemberByIndex_OfflineAware(26, typeof(Eco.ModelLayer.Region));            
			}
			set
			{
				this.eco_Content.set_MemberByIndex_OfflineAware(26, value, "StateAttributeFor");
			}
		}
        
		/// <summary>
		/// Reverse derivation of: AttributeType <br/>
		/// Parameter is String but setter depends on member HasUserCode
		/// </summary>
		private void AttributeTypeReverseDeriving(string value)
		{
			string oldValue = this.AttributeType;
			
			if (value==oldValue) return;
		{
			this.Type = TypeDictionary.LookupDatatype(value, this.AsIObject().ServiceProvider);
		}
			
		}
	
		/// <summary>
		/// Derivation of: HasUserCode <br/>
		/// Parameter is Boolean but setter depends on member HasUserCode.BoundValue
		/// </summary>
		private void HasUserCodeDerive(ref bool res)
		{
			res = this.HasUserCodeDeriveImpl();
		}
		
		/// <summary>
		/// Reverse derivation of: HasUserCode <br/>
		/// Parameter is Boolean but setter depends on member HasUserCode.BoundValue
		/// </summary>
		private void HasUserCodeReverseDeriving(bool value)
		{
			this.SetHasUserCode(value);
		}
	
		/// <summary>
		/// Derivation of: EditablePresentation <br/>
		/// Parameter is String but setter depends on member EditablePresentation
		/// </summary>
		private void EditablePresentationDerive(ref string res)
		{
			StringBuilder typePresentation = new StringBuilder();			
			if (this.IsDerived) typePresentation.Append("/");			
			typePresentation.Append(this.Name + ": " + this.AttributeTypeNullable);
			
			if (this.InitialValue.Trim() != "") typePresentation.Append(" = " + this.InitialValue);
			res = typePresentation.ToString();
		
		}
		
		/// <summary>
		/// Reverse derivation of: EditablePresentation <br/>
		/// Parameter is String but setter depends on member EditablePresentation
		/// </summary>
		private void EditablePresentationReverseDeriving(string value)
		{
			if (value.Trim()=="")
			{	
				if (this.AsIObject().IsDeletable)
					this.AsIObject().Delete();
				return;
			}
		    // Check for "/"
			if (value.StartsWith("/"))
			{
				this.SetTaggedValue(UmlTaggedValues.Derived.Tag, "True");
				value = value.Substring(1);
			}
			else if (this.IsDerived)
			{
				this.SetTaggedValue(UmlTaggedValues.Derived.Tag, "False");
				this.SetTaggedValue(UmlTaggedValues.Persistence.Tag, UmlTaggedValues.PersistenceTV.Persistent);
			}
			
			// Split into: Name : Typename = Default
			string[] splitName = value.Split(new char[] { ':' });
			if (splitName.Length != 0)
			{
				string varName = splitName[0].Trim();
				varName = this.ExtractVisibility(varName);
				this.Name = varName;
			}

			if (splitName.Length > 1)
			{
				// Split into type and default
				string[] splitType = splitName[1].Split('=');
				if (splitType.Length > 1)
				{
					this.AttributeTypeNullable = splitType[0].Trim();
					this.InitialValue = splitType[1].Trim();
				}
				else
				{
					this.AttributeTypeNullable = splitName[1].Trim();
					this.InitialValue = "";
				}
			}
		}
	
		/// <summary>
		/// Derivation of: AttributeMode <br/>
		/// Parameter is AttributeModeEnum but setter depends on member AttributeMode
		/// </summary>
		private void AttributeModeDerive(ref AttributeModeEnum res)
		{
			if(IsDerived)
			{                
				if(GetTaggedValueBool(EcoTaggedValues.DerivedSettable.Tag))
					res = AttributeModeEnum.DerivedSettable;
				else
				    res = AttributeModeEnum.Derived;
			}
			else if (GetTaggedValue(UmlTaggedValues.Persistence.Tag) == UmlTaggedValues.PersistenceTV.Persistent)
			    res = AttributeModeEnum.Persistent; 
			else
			    res = AttributeModeEnum.Transient;    
		}
		
		/// <summary>
		/// Reverse derivation of: AttributeMode <br/>
		/// Parameter is AttributeModeEnum but setter depends on member AttributeMode
		/// </summary>
		private void AttributeModeReverseDeriving(AttributeModeEnum value)
		{
			AttributeModeEnum v=value;
			bool isPers   = v==AttributeModeEnum.Persistent;
			bool isDerSet = v==AttributeModeEnum.DerivedSettable;
			bool isDer    = (v==AttributeModeEnum.Derived || isDerSet);
			SetTaggedValue(UmlTaggedValues.Persistence.Tag, isPers ? UmlTaggedValues.PersistenceTV.Persistent : UmlTaggedValues.PersistenceTV.Transient);
			SetTaggedValue(UmlTaggedValues.Derived.Tag, isDer.ToString());
			SetTaggedValue(EcoTaggedValues.DerivedSettable.Tag, isDerSet.ToString());
		}
	
		/// <summary>
		/// Derivation of: AttributeTypeNullable <br/>
		/// Parameter is String but setter depends on member Type
		/// </summary>
		private void AttributeTypeNullableDerive(ref string res)
		{
			if(Type==null)
			{
				res="";
				return;
			}
			string var = Type.Name.TrimEnd( new char[] {'?'});
			if (GetTaggedValueBool(EcoTaggedValues.AllowNULL.Tag))
				res = var + "?";
			else
				res = var;
		
		}
		
		/// <summary>
		/// Reverse derivation of: AttributeTypeNullable <br/>
		/// </summary>
		private void AttributeTypeNullableReverseDeriving(string value)
		{
			string oldVal = AttributeTypeNullable;
			while(oldVal.EndsWith("?"))
				oldVal=oldVal.Substring(0, oldVal.Length-1);
			if (GetTaggedValueBool(EcoTaggedValues.AllowNULL.Tag))
				oldVal += "?";
			if (value==oldVal)
			    return;
			Type=null;
			value=value.Trim(new char[] {';'});
			if (value.EndsWith("?"))
			{
				SetTaggedValue(EcoTaggedValues.AllowNULL.Tag, "True");
				while(value.EndsWith("?"))
				    value=value.Substring(0, value.Length-1);
			}
			else 
			    SetTaggedValue(EcoTaggedValues.AllowNULL.Tag, "False");
			Type=TypeDictionary.LookupDatatype(value, this.AsIObject().ServiceProvider);			
		}
	}
}
