/*
 * Builds the CodeDom property that exposes one UML association end on a generated class, taking
 * its type, custom attributes, getter and setter from the model element. GenerateMember is the
 * entry point. It sets the name, visibility and type, adds the doc comment and custom attributes,
 * always adds a getter, and adds a setter only when IsSettable holds. Multiplicity decides between
 * a single reference to the participant class and an IEcoList of it. The Derived and
 * DerivedSettable tagged values on the owning association decide whether the property is settable
 * and how its setter stores the value.
 */
using System;
using System.CodeDom;
using System.Collections.Generic;
using Eco.UmlRt;
using Eco.UmlRt.Impl;

namespace Eco.ModelLayer.CodeGen
{
	/// <summary>
	/// Wraps one association end. The end's participant is the property's type, and the participant
	/// on the other end is the class that owns the property.
	/// </summary>
	internal class AssociationEndPropertyGenerator : PropertyGenerator 
	{
		private readonly AssociationEnd assocEnd;

		public AssociationEndPropertyGenerator(AssociationEnd assocEnd, TargetLanguage targetLanguage,
		                                       IList<string> imports, bool fxCopCompliant) : base(targetLanguage, imports, fxCopCompliant)
		{
			this.assocEnd = assocEnd;
			// The check runs in the constructor, so a model with HasUserCode set on an association
			// end fails before any code is generated for that end. The message names the owning
			// class and the end.
			if (assocEnd.GetTaggedValueBool(EcoTaggedValues.HasUserCode.Tag))
				throw new InvalidOperationException(string.Format("HasUserCode for associationends is not supported anymore: {0}.{1}. Please update your model. Use the class Eco.Services.LinkOperationCache to achieve side effects for associations", assocEnd.OtherEnd.Participant.Name, assocEnd.EffectiveName));
		}

		public override string PropertyName
		{
			get { return assocEnd.RuntimeName; }
		}

		/// <summary>
		/// Builds the type as text: the participant's package namespace joined to its runtime name,
		/// wrapped in the given generic list type when the multiplicity is not single. For example,
		/// a many-valued end to class Order in namespace Shop gives IEcoList&lt;Shop.Order&gt; for
		/// PropertyTypeName and List&lt;Shop.Order&gt; for DeriveMethodParamTypeName.
		/// </summary>
		private string GetTypeName(string listType)
		{
			var mult = MultiplicityImpl.GetMultiplicity(assocEnd.Multiplicity);
			string typeName = assocEnd.Participant.Package_.EffectiveNameSpace + "." + assocEnd.Participant.RuntimeName;
			if (!mult.IsSingle)
				typeName = $"{listType}<{typeName}>";
			return typeName;
		}

		protected override string PropertyTypeName
		{
			get
			{
				return GetTypeName("IEcoList");
			}
		}

		protected override string DeriveMethodParamTypeName
		{
			get
			{
				return GetTypeName("List");
			}
		}

		public override ModelElement Element
		{
			get { return assocEnd; }
		}

		public bool IsMulti
		{
			// The multiplicity is parsed again from the end's multiplicity string on every call.
			get { return !MultiplicityImpl.GetMultiplicity(assocEnd.Multiplicity).IsSingle; }
		}

		/// <summary>
		/// Derived is read from the owning association rather than from this end, so both ends of
		/// an association share it. DerivationOCL, by contrast, is read from the end itself.
		/// </summary>
		public override bool IsDerived
		{
			get
			{
				return UmlTaggedValues.AsBool(assocEnd.Association.GetTaggedValue(UmlTaggedValues.Derived.Tag));
			}
		}

		public override bool IsReverseDerived
		{
			get 
			{
				return UmlTaggedValues.AsBool(assocEnd.Association.GetTaggedValue(EcoTaggedValues.DerivedSettable.Tag));
			}
		}

		public override bool HasDerivationOCL
		{
			get { return !string.IsNullOrEmpty(assocEnd.GetTaggedValue(EcoTaggedValues.DerivationOCL.Tag)); }
		}

		public override bool IsSettable
		{
			// A many-valued end is never settable. A single end is settable when it is not
			// derived, or when it is derived-settable; for example, a derived single end without
			// DerivedSettable yields false.
			get { return !IsMulti && (!IsDerived || IsReverseDerived); }
		}

		public override bool IncludeInGetMemberByIndex
		{
			// The property must be in the get-member-by-index method if this association end has user code
			get { return HasUserCode; }
		}

		public override bool IncludeInSetMemberByIndex
		{
			// The property must be in the set-member-by-index method if this association end was settable and
			// it was either reverse derived or has user code
			get { return IsSettable && (HasUserCode || IsReverseDerived); }
		}

		private void GenerateAssociationEndGetter(CodeMemberProperty prop)
		{
			// The by-index read expression, typed as the property's type, becomes the value the
			// getter returns.
			CodeExpression res = GenerateGetMemberByIndex(assocEnd.RuntimeName, prop.Type);
			if (HasUserCode)
			{
				prop.GetStatements.Add(new CodeMethodInvokeExpression(
					                       new CodeThisReferenceExpression(),
					                       assocEnd.RuntimeName + "Reading"));
				prop.GetStatements.Add(new CodeVariableDeclarationStatement(
					                       prop.Type, "res", res));
				prop.GetStatements.Add(new CodeMethodInvokeExpression(
					                       new CodeThisReferenceExpression(),
					                       assocEnd.RuntimeName + "Read", CreateRefParameter("res")));

				res = new CodeVariableReferenceExpression("res");
			}

			CodeMethodReturnStatement methRets = new CodeMethodReturnStatement(res);
			prop.GetStatements.Add(methRets);
		}

		private void GenerateAssociationEndSetter(CodeMemberProperty prop)
		{
			// The setter-visibility marker is a comment snippet, emitted only when an explicit
			// SetterVisibility differs by enum name from the property's visibility. It is inserted
			// at index 0 before any store is added, so it heads the setter body.
			if (IsSettable && assocEnd.SetterVisibility != SetterVisibilityKind.Default && assocEnd.SetterVisibility.ToString() != assocEnd.Visibility.ToString())
			{
				prop.SetStatements.Insert(0, new CodeSnippetStatement(string.Format("// SetterVisibility[{0}]", MemberGenerator.GetCorrectSetterVisibilityString(assocEnd.SetterVisibility))));
			}

			// The derived-settable case is checked first. With a non-empty DerivationOCLSet tagged
			// value the setter stores by index. Otherwise it forwards the incoming value to a
			// method named after the end plus ReverseDeriving on the same object.
			if (IsReverseDerived)
			{
				string tgValue = assocEnd.GetTaggedValue(EcoTaggedValues.DerivationOCLSet.Tag);
				if (!string.IsNullOrEmpty(tgValue))
				{
					// Let the tgValue set this derived association end
					CodeExpression setMemberByIndex = GenerateSetMemberByIndex(assocEnd.RuntimeName);
					prop.SetStatements.Add(setMemberByIndex);
				}
				else
				{
					// Call the ReverseDeriving method to set this derived-settable association end
					prop.SetStatements.Add(new CodeMethodInvokeExpression(
											   new CodeThisReferenceExpression(),
											   assocEnd.RuntimeName + "ReverseDeriving",
											   new CodeArgumentReferenceExpression("value")));
				}
			}
			else if(HasUserCode) 
			{
				prop.SetStatements.Add(new CodeVariableDeclarationStatement(PropertyTypeName, "oldValue",
				                                                            new CodePropertyReferenceExpression
				                                                            	(
				                                                            		new CodeThisReferenceExpression(),
				                                                            		assocEnd.RuntimeName)));

				prop.SetStatements.Add(new CodeVariableDeclarationStatement(PropertyTypeName, "newValue",
				                                                            new CodeArgumentReferenceExpression("value")));

				prop.SetStatements.Add(new CodeVariableDeclarationStatement(new CodeTypeReference(typeof(bool)),
				                                                            "abortModification",
				                                                            new CodePrimitiveExpression(false)));

				prop.SetStatements.Add(new CodeMethodInvokeExpression(
					                       new CodeThisReferenceExpression(),
					                       assocEnd.RuntimeName + "Changing",
					                       CreateRefParameter("value"), CreateRefParameter("abortModification")));

				prop.SetStatements.Add(new CodeConditionStatement(
					                       new CodeVariableReferenceExpression("abortModification"),
					                       new CodeMethodReturnStatement()));

				CodeExpression setMemberByIndex = GenerateSetMemberByIndex(assocEnd.RuntimeName);
				prop.SetStatements.Add(setMemberByIndex);

				prop.SetStatements.Add(new CodeMethodInvokeExpression(
					                       new CodeThisReferenceExpression(),
					                       assocEnd.RuntimeName + "Changed",
					                       new CodeVariableReferenceExpression("oldValue"),
					                       new CodeVariableReferenceExpression("newValue"),
					                       new CodeArgumentReferenceExpression("value")));
			}
			else
			{
				// An ordinary settable end gets a plain by-index store of value.
				CodeExpression setMemberByIndex = GenerateSetMemberByIndex(assocEnd.RuntimeName);
				prop.SetStatements.Add(setMemberByIndex);
			}
		}

		private void GenerateAssociationEndAttributes(CodeAttributeDeclarationCollection attrs)
		{
			// Generate other aoronostatic attributes
			if (assocEnd.Aggregation != AggregationKind.None)
				attrs.Add(GenerateUmlAttribute(
							  "aggregation", CodegenUtils.GenerateEnumValueExpression(assocEnd.Aggregation)));

			// The association attribute carries the association's type, resolved through GetFQN
			// against the owning class's package, together with this end's position in the
			// association's end list as returned by IndexOf.
			attrs.Add(GenerateUmlAttribute(
						  "association", new CodeTypeOfExpression(GetFQN(assocEnd.Association, AssocEndOwner.Package_)),
						  assocEnd.Association.AssociationEnd.IndexOf(assocEnd)));

			// The multiplicity is emitted as the model's raw multiplicity string.
			attrs.Add(GenerateUmlAttribute(
						  "multiplicity", new CodePrimitiveExpression(assocEnd.Multiplicity)));
		}

		public override CodeTypeMember GenerateMember()
		{
			CodeMemberProperty prop = new CodeMemberProperty();

			// Generate common attributes of associations and attributes
			prop.Name = assocEnd.RuntimeName;
			// Final is combined with the model visibility, so the generated property is
			// non-virtual.
			prop.Attributes = GenerateVisibility(assocEnd.Visibility) | MemberAttributes.Final;

			IMultiplicity mult = MultiplicityImpl.GetMultiplicity(assocEnd.Multiplicity);
			// The property type is in the opposite namespace
			CodeTypeReference propTypeRef =
				new CodeTypeReference(GetFQN(AssocEndPropertyType, AssocEndOwner.Package_));
			// Unlike the text form from GetTypeName, this CodeDom reference uses the
			// GetFQN-resolved participant type. For non-single multiplicities it is wrapped as the
			// type argument of IEcoList.
			if (!mult.IsSingle)
			{
				CodeTypeReference listTypeRef = new CodeTypeReference("IEcoList");
				listTypeRef.TypeArguments.Add(propTypeRef);
				propTypeRef = listTypeRef;
			}
			prop.Type = propTypeRef;

			// Generate doccomment for the property from the model
			CodegenUtils.GenerateDocComment(assocEnd, prop.Comments);

			// The AssociationEnd attribute points back to this member through a loopback index
			// built from the owning class's runtime name and this end's runtime name.
			prop.CustomAttributes.Add(GenerateUmlElementAttribute(
										  "AssociationEnd",
										  GenerateLoopbackIndexRef(assocEnd.OtherEnd.Participant.RuntimeName,
																   assocEnd.RuntimeName)));

			// Generate other aoronostatic attributes
			GenerateAssociationEndAttributes(prop.CustomAttributes);

			CodegenUtils.GenerateTaggedValues(assocEnd, prop.CustomAttributes);

			GenerateAssociationEndGetter(prop);
			// The getter is always emitted, but the setter only when IsSettable holds, so a
			// many-valued end or a plain derived end becomes read-only.
			if (IsSettable) GenerateAssociationEndSetter(prop);

			return prop;
		}

		public override bool HasUserCode
		{
			get { return false; }
		}

		/// <summary>
		/// The owning class is the participant on the opposite end, which is why the type names in
		/// GenerateMember and the attributes are resolved against its package.
		/// </summary>
		private Class AssocEndOwner
		{
			get { return assocEnd.OtherEnd.Participant; }
		}

		private Class AssocEndPropertyType
		{
			get { return assocEnd.Participant; }
		}

		/// <summary>
		/// The end's participant class is reported to the base class as the property type.
		/// </summary>
		protected override Classifier PropertyType
		{
			get { return AssocEndPropertyType; }
		}
	}
}
