/*
 * Builds the CodeDom property for one UML attribute of a model class. The output has a type mapped
 * to the target language, UML and tagged-value custom attributes, a getter and, when the rules
 * allow, a setter. GenerateMember works in a fixed order: type, element attributes, doc comment,
 * tagged values, getter, setter, and last the setter-visibility marker. Nullability comes from the
 * AllowNULL tagged value together with the package's GenerateNullableTypes flag. Settability comes
 * from the Derived, DerivedSettable, IsStateAttribute and SaveAction tagged values. Attributes
 * with user code get accessor bodies that call hook methods named after the attribute around the
 * by-index access.
 */
using System;
using System.CodeDom;
using System.Collections;
using System.Collections.Generic;
using Eco.ObjectRepresentation;
using Eco.UmlRt;
using Attribute = Eco.ModelLayer.Attribute;

namespace Eco.ModelLayer.CodeGen
{
	/// <summary>
	/// Wraps one model attribute. Its runtime name becomes the property name, and its AttributeType
	/// is mapped to a type in the target language.
	/// </summary>
	internal class AttributePropertyGenerator : PropertyGenerator
	{
		private readonly Attribute attr;

		public AttributePropertyGenerator(Attribute attr, TargetLanguage targetLanguage, IList<string> imports, bool fxCopCompliant) : base(targetLanguage, imports, fxCopCompliant)
		{
			this.attr = attr;
		}

		public override string PropertyName
		{
			get { return attr.RuntimeName; }
		}

		public override ModelElement Element
		{
			get { return attr; }
		}

		public override bool IncludeInGetMemberByIndex
		{
			// The attribute must be in the get-member-by-index method if this attribute has user code
			get { return HasUserCode; }
		}

		public override bool IncludeInSetMemberByIndex
		{
			// The attribute must be in the set-member-by-index method if this attribute is settable
			// and has user code, or is reverse derived; only then has its property a setter
			get { return (IsSettable && HasUserCode) | IsReverseDerived; }
		}

		public bool AllowNull
		{
			get
			{
				return attr.GetTaggedValueBool(EcoTaggedValues.AllowNULL.Tag);
			}
		}
		/// <summary>
		/// A nullable type is generated only when the attribute allows null and its package opts
		/// into nullable types. When only AllowNULL holds, GenerateMember emits AllowNULL as a
		/// tagged value instead, so the setting still reaches the output.
		/// </summary>
		public bool GenerateNullable
		{
			get
			{
				return AllowNull && attr.OwningPackage.GenerateNullableTypes;
			}
		}
		private void GenerateAttributeGetter(CodeMemberProperty prop)
		{
			CodeTypeReference propTypeRef =  PropertyTypeCodeTypeRef;
			CodeExpression res = GenerateGetMemberByIndex(attr.RuntimeName, propTypeRef);

			// With user code, the getter calls the Reading hook before the value is fetched and
			// stores the by-index read in a local res. It then hands res to the Read hook through
			// CreateRefParameter, so the hook can replace it, and returns res.
			if (attr.HasUserCode)
			{
				prop.GetStatements.Add(new CodeMethodInvokeExpression(
					                       new CodeThisReferenceExpression(),
					                       attr.RuntimeName + "Reading"));
				prop.GetStatements.Add(new CodeVariableDeclarationStatement(
					                       propTypeRef, "res", res));
				prop.GetStatements.Add(new CodeMethodInvokeExpression(
					                       new CodeThisReferenceExpression(),
					                       attr.RuntimeName + "Read", CreateRefParameter("res")));

				prop.GetStatements.Add(new CodeMethodReturnStatement(
					                       new CodeVariableReferenceExpression("res")));
			}
			else
			{
				CodeMethodReturnStatement methRets = new CodeMethodReturnStatement(res);
				prop.GetStatements.Add(methRets);
			}
		}

		private void GenerateAttributeSetter(CodeMemberProperty prop)
		{

			// The derived-settable branch is tested without IsSettable. A reverse-derived
			// attribute therefore gets a setter body even when IsSettable is false, for instance
			// when it is also a state attribute.
			if (IsReverseDerived)
			{
				string tgValue = attr.GetTaggedValue(EcoTaggedValues.DerivationOCLSet.Tag);
				if (!string.IsNullOrEmpty(tgValue))
				{
					// Let the tgValue set this derived attribute
					CodeExpression setMemberByIndex = GenerateSetMemberByIndex(attr.RuntimeName);
					prop.SetStatements.Add(setMemberByIndex);
				}
				else
				{
					// Call the ReverseDeriving method to set this derived-settable attribute
					prop.SetStatements.Add(new CodeMethodInvokeExpression(
											   new CodeThisReferenceExpression(),
											   attr.RuntimeName + "ReverseDeriving",
											   new CodeArgumentReferenceExpression("value")));
				}
			}
			else if (IsSettable && attr.HasUserCode)
			{
				// When FxCop compliance is requested, CA1804 suppressions for the oldValue and
				// newValue locals are attached to the property.
				if (_fxCopCompliant)
				{
					CodegenUtils.AddSuppression(prop, "Microsoft.Performance", "CA1804:RemoveUnusedLocals", "MessageId", "newValue");
					CodegenUtils.AddSuppression(prop, "Microsoft.Performance", "CA1804:RemoveUnusedLocals", "MessageId", "oldValue");
				}

                CodeTypeReference propertyType = this.PropertyTypeCodeTypeRef;

                // oldValue is read through the property itself, so it passes through the getter
                // and any Reading and Read hooks. It is taken before anything is stored.
                prop.SetStatements.Add(new CodeVariableDeclarationStatement(
                                           propertyType, "oldValue",
										   new CodePropertyReferenceExpression(
											   new CodeThisReferenceExpression(),
											   attr.RuntimeName)));

                // newValue keeps the incoming value as it was before the Changing hook, which
                // receives value by reference and may alter it.
                prop.SetStatements.Add(new CodeVariableDeclarationStatement(
                                            propertyType, "newValue",
                                       new CodeArgumentReferenceExpression("value")));


                prop.SetStatements.Add(new CodeVariableDeclarationStatement(new CodeTypeReference(typeof(bool)),
																			"abortModification",
																			new CodePrimitiveExpression(false)));

				prop.SetStatements.Add(new CodeMethodInvokeExpression(
										   new CodeThisReferenceExpression(),
										   attr.RuntimeName + "Changing",
										   CreateRefParameter("value"), CreateRefParameter("abortModification")));

				// If the Changing hook sets abortModification, the setter returns before storing
				// and before Changed is called.
				prop.SetStatements.Add(new CodeConditionStatement(
										   new CodeVariableReferenceExpression("abortModification"),
										   new CodeMethodReturnStatement()));


				CodeExpression setMemberByIndex = GenerateSetMemberByIndex(attr.RuntimeName);
				prop.SetStatements.Add(setMemberByIndex);

				// Changed receives the old value, the value originally passed in, and the value
				// actually stored.
				prop.SetStatements.Add(new CodeMethodInvokeExpression(
										   new CodeThisReferenceExpression(),
										   attr.RuntimeName + "Changed",
										   new CodeVariableReferenceExpression("oldValue"),
										   new CodeVariableReferenceExpression("newValue"),
										   new CodeArgumentReferenceExpression("value")));
			}
			else if (IsSettable)
			{
				// A settable attribute without user code gets a plain by-index store. When no
				// branch matches, the setter gets no statements.
				CodeExpression setMemberByIndex = GenerateSetMemberByIndex(attr.RuntimeName);
				prop.SetStatements.Add(setMemberByIndex);
			}
		}

		/// <summary>
		/// This is the type used for the getter's local and the setter's locals. GenerateMember
		/// uses an overload that also receives the property.
		/// </summary>
		protected override CodeTypeReference PropertyTypeCodeTypeRef
		{
			get { return GenerateLanguageSpecificType(attr.AttributeType, GenerateNullable, imports); }
		}

		protected override string PropertyTypeName
		{
			get
			{
				return GenerateLanguageSpecificTypeName(attr.AttributeType, GenerateNullable, imports);
			}
		}

		public override CodeTypeMember GenerateMember()
		{
			CodeMemberProperty prop = new CodeMemberProperty();

			// Generate common attributes of associations and attributes
			prop.Name = attr.RuntimeName;
			prop.Attributes = GenerateVisibility(attr.Visibility) | MemberAttributes.Final;

			// Create the type reference for the property, it also generates generic attributes for the type
			prop.Type = GenerateLanguageSpecificType(attr.AttributeType, GenerateNullable, prop, imports);

			CodeAttributeDeclaration attrDecl = GenerateUmlElementAttribute(null, GenerateLoopbackIndexRef(attr.Owner.RuntimeName, attr.RuntimeName));
			prop.CustomAttributes.Add(attrDecl);

			// The initialValue attribute is added only for a non-null, non-empty initial value.
			if (this.attr.InitialValue != null && this.attr.InitialValue.Length > 0)
			{
				prop.CustomAttributes.Add(GenerateUmlAttribute("initialValue", new CodePrimitiveExpression(this.attr.InitialValue)));
			}

			// Generate doccomment for the property from the model
			CodegenUtils.GenerateDocComment(attr, prop.Comments);

			GenerateAttributeTypeTaggedValues(attr, prop.CustomAttributes);

			CodegenUtils.GenerateTaggedValues(attr, prop.CustomAttributes);

			if (this.AllowNull && !GenerateNullable)
				prop.CustomAttributes.Add(CodegenUtils.GenerateTaggedValue(
					EcoTaggedValues.AllowNULL.Tag, "True"));

			GenerateAttributeGetter(prop);
			GenerateAttributeSetter(prop);


			// This runs after the setter body is built, so inserting at index 0 puts the marker
			// comment before all set statements.
			if (IsSettable && attr.SetterVisibility != SetterVisibilityKind.Default && attr.SetterVisibility.ToString() != attr.Visibility.ToString())
			{
				prop.SetStatements.Insert(0, new CodeSnippetStatement(string.Format("// SetterVisibility[{0}]", MemberGenerator.GetCorrectSetterVisibilityString(attr.SetterVisibility))));
			}

			return prop;
		}

		/// <summary>
		/// Copies the tagged values defined on the attribute's type in the TypeDictionary service,
		/// skipping any tag the attribute sets itself. For example, if the type has Length and
		/// Format and the attribute has Length, only Format is added here. StringDictionary
		/// lower-cases its keys, so the tag match ignores case.
		/// </summary>
		private void GenerateAttributeTypeTaggedValues(Attribute attr, CodeAttributeDeclarationCollection attributes)
		{
			var typeDictionary = attr.AsIObject().ServiceProvider.GetEcoService<TypeDictionary>();
			var typeRow = typeDictionary.GetType(attr.AttributeType);
			// Nothing is added when the type has no dictionary row or no tagged values.
			if (typeRow != null)
			{
				ITaggedValue[] typeTaggedValues = typeRow.AllTaggedValues();
				if (typeTaggedValues.Length > 0)
				{
					var typeTaggedValueDictionary = new System.Collections.Specialized.StringDictionary();
					foreach (var tv in attr.TaggedValue)
						typeTaggedValueDictionary[tv.Tag] = tv.Value;

					foreach (var tv in typeTaggedValues)
						if (!typeTaggedValueDictionary.ContainsKey(tv.Tag))
							attributes.Add(CodegenUtils.GenerateTaggedValue(tv.Tag, tv.Value));
				}
			}
		}

		public override bool HasUserCode
		{
			get { return attr.HasUserCode; }
		}

		public override bool HasDerivationOCL
		{
			get { return !string.IsNullOrEmpty(attr.GetTaggedValue(EcoTaggedValues.DerivationOCL.Tag)); }
		}

		public override bool IsDerived
		{
			get
			{
				return UmlTaggedValues.AsBool(attr.GetTaggedValue(UmlTaggedValues.Derived.Tag));
			}
		}

		public override bool IsReverseDerived
		{
			get 
			{
				return UmlTaggedValues.AsBool(attr.GetTaggedValue(EcoTaggedValues.DerivedSettable.Tag));
			}
		}

		public bool IsStateAttribute
		{
			get 
			{
				return UmlTaggedValues.AsBool(attr.GetTaggedValue(EcoTaggedValues.IsStateAttribute.Tag));
			}
		}

		public bool IsDbAssign
		{
			get
			{
				// The comparison uses ==, so only the exact string DbAssign counts.
				return attr.GetTaggedValue(EcoTaggedValues.SaveAction.Tag) == "DbAssign";
			}
		}

		public override bool IsSettable
		{
			// For example, a non-derived attribute whose SaveAction is DbAssign is read-only, and
			// so is any state attribute.
			get { return (!IsDerived || IsReverseDerived) && !IsStateAttribute && !IsDbAssign; }
		}

		protected override Classifier PropertyType
		{
			get { return attr.Type; }
		}
	}
}
