/*
 * Builds CodeDOM compile units for one UML package. GeneratePackage emits only a public abstract
 * partial class named after the package. GeneratePackageEco emits the same partial class with
 * checksum, UML element, tagged-value and owned-element attributes, plus nested classes for
 * associations and their ends, top-level enums and an optional constructor-reference method. For
 * each navigable association end whose opposite participant lives in a referenced package, it also
 * adds a separate static extender class to the same compile unit, placed in the namespace of the
 * class on the other end. The _fxCopCompliant flag, read from the package once in the constructor,
 * decides whether analyzer suppressions and the System.Diagnostics.CodeAnalysis import are
 * emitted.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using Microsoft.CSharp;
using System.Reflection;

using Eco.ModelLayer;
using Eco.ModelLayer.CodeGen;
using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;
using Eco.UmlCodeAttributes;
using Eco.UmlRt;
using Eco.UmlRt.Impl;
using static Eco.UmlRt.UmlTaggedValues;

namespace Eco.ModelLayer.CodeGen {
	/// <summary>
	/// Holds one package and the model space it belongs to; the space is consulted only to decide
	/// whether an association end's opposite participant is in a referenced package.
	/// </summary>
	internal class PackageGenerator : ElementGenerator {
		private readonly Package package;
		private readonly EcoModelLayerSpace space;
        /// <summary>
        /// Read once at construction, so later changes to the package's setting do not affect this
        /// generator.
        /// </summary>
        private readonly bool _fxCopCompliant;

		public PackageGenerator(Package package, TargetLanguage targetLanguage, EcoModelLayerSpace space)
			: base(targetLanguage) {
			this.package = package;
			this.space = space;
		    _fxCopCompliant = CodegenUtils.GetFxCopCompliant(package);
		}

		public override ModelElement Element {
			get { return package; }
		}

		/// <summary>
		/// Produces an empty nested class that carries only attributes describing the end: UML
		/// element, aggregation, owning association with the end's index, multiplicity and tagged
		/// values.
		/// </summary>
		private CodeTypeDeclaration GenerateAssociationEndAsClass(AssociationEnd assocEnd) {
			CodeTypeDeclaration class_ = new CodeTypeDeclaration(assocEnd.RuntimeName);
			class_.CustomAttributes.Add(CodegenUtils.GenerateUmlElementAttribute(assocEnd, "AssociationEnd"));
			GenerateAssociationEndAttributes(assocEnd, class_.CustomAttributes);
			CodegenUtils.GenerateTaggedValues(assocEnd, class_.CustomAttributes);

            if (_fxCopCompliant)
            {
                CodegenUtils.AddSuppression(class_, "Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible");
                CodegenUtils.AddSuppression(class_, "Microsoft.Design", "CA1053:StaticHolderTypesShouldNotHaveConstructors");
            }

			return class_;
		}

		/// <summary>
		/// Produces a nested class for the association, with one nested class per selected end
		/// inside it.
		/// </summary>
		private CodeTypeMember GenerateAssociation(Association assoc) {
			CodeTypeDeclaration class_ = new CodeTypeDeclaration(assoc.RuntimeName);
			class_.CustomAttributes.Add(CodegenUtils.GenerateUmlElementAttribute(assoc, "Association"));
			CodegenUtils.GenerateTaggedValues(assoc, class_.CustomAttributes);
			foreach (AssociationEnd assocEnd in assoc.AssociationEnd) {
				// For a derived association, non-navigable ends are dropped completely.
				if (assoc.IsDerived && !assocEnd.IsNavigable) {
					continue;
				}
				// A non-navigable end of a non-derived association always gets a nested class. A
				// navigable end gets one only when the opposite participant's package is
				// referenced, which is the same condition GenerateAssocEndExtenders uses to emit
				// an extender.
				if (!assocEnd.IsNavigable || space.IsReferencedPackage(assocEnd.OtherEnd.Participant.Package_))
					class_.Members.Add(GenerateAssociationEndAsClass(assocEnd));
			}

		    if (_fxCopCompliant)
		    {
                CodegenUtils.AddSuppression(class_, "Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible");
                CodegenUtils.AddSuppression(class_, "Microsoft.Design", "CA1053:StaticHolderTypesShouldNotHaveConstructors");
		    }

			return class_;
		}

		/// <summary>
		/// Emits one extender class per navigable end whose opposite participant is in a referenced
		/// package. An association with two qualifying ends yields two extenders.
		/// </summary>
		private void GenerateAssocEndExtenders(Association assoc, CodeCompileUnit compileUnit) {
			foreach (AssociationEnd ae in assoc.AssociationEnd) {
				if (space.IsReferencedPackage(ae.OtherEnd.Participant.Package_)
					&& ae.IsNavigable)
					AddOtherEndExtender(ae, compileUnit);
			}
		}

		/// <summary>
		/// Builds static accessors on the class at the other end (backPointerCls) that reach
		/// objects of this end's participant. Every call adds a fresh CodeNamespace to the compile
		/// unit, even when one with the same name already exists there.
		/// </summary>
		private void AddOtherEndExtender(AssociationEnd ae, CodeCompileUnit compileUnit) {
			ModelElement other = ae.Participant;
			string targetType = GetFQN(other);
			Class backPointerCls = ae.OtherEnd.Participant;
			string backPointerType = GetFQN(backPointerCls);

			CodeTypeDeclaration enclosingClass = new CodeTypeDeclaration();

			// For Oxygene, extension methods are marked with the Extension attribute, and the
			// containing class is marked too.
			if (TargetLanguage == TargetLanguage.Oxygene) {
				enclosingClass.CustomAttributes.Add(new CodeAttributeDeclaration("System.Runtime.CompilerServices.Extension"));
			}

			CodeNamespace ns = new CodeNamespace(backPointerCls.Package_.EffectiveNameSpace);
			ns.Imports.Add(new CodeNamespaceImport("Eco.ObjectRepresentation"));
			ns.Imports.Add(new CodeNamespaceImport("Eco.ObjectImplementation"));
			compileUnit.Namespaces.Add(ns);
			ns.Types.Add(enclosingClass);

			enclosingClass.TypeAttributes = TypeAttributes.Public;
			// For example, back-pointer class Order and end name Lines give
			// "STATIC_%%_Order_Lines_Extender"; the literal prefix is emitted as written.
			enclosingClass.Name = "STATIC_%%_" + backPointerCls.Name + "_" + ae.EffectiveName + "_Extender";

			// The generated static field caches the member index; -1 means it has not been looked
			// up yet.
			CodeMemberField memberIndex = new CodeMemberField(typeof(int), "memberIndex");
			memberIndex.Attributes = MemberAttributes.Private | MemberAttributes.Static;
			memberIndex.InitExpression = new CodePrimitiveExpression(-1);
			enclosingClass.Members.Add(memberIndex);

			CodeMemberMethod ensureMemberIndex = new CodeMemberMethod();
			ensureMemberIndex.Name = "EnsureMemberIndex";
			enclosingClass.Members.Add(ensureMemberIndex);
			ensureMemberIndex.Attributes = MemberAttributes.Private | MemberAttributes.Static;

			CodeParameterDeclarationExpression objParam = new CodeParameterDeclarationExpression(backPointerType, "obj");
			ensureMemberIndex.Parameters.Add(objParam);

			// Generated code: if memberIndex == -1, fetch it from
			// OtherEndExtenderHelper.GetMemberIndexOfOtherEnd(obj, typeof(target),
			// target.Eco_LoopbackIndices.<other end name>). The comparison reuses the same -1
			// expression as the field initializer, so the two values cannot drift apart. If the
			// helper itself returns -1, the lookup repeats on every call.
			ensureMemberIndex.Statements.Add(new CodeConditionStatement(
				new CodeBinaryOperatorExpression(new CodeVariableReferenceExpression(memberIndex.Name), CodeBinaryOperatorType.IdentityEquality, memberIndex.InitExpression),
				new CodeAssignStatement(new CodeVariableReferenceExpression(memberIndex.Name),
					new CodeMethodInvokeExpression(
						new CodeTypeReferenceExpression("OtherEndExtenderHelper"), "GetMemberIndexOfOtherEnd",
						new CodeVariableReferenceExpression("obj"),
						new CodeTypeOfExpression(targetType),
						new CodeVariableReferenceExpression(targetType + ".Eco_LoopbackIndices." + ae.OtherEnd.EffectiveName)))));

			// A single-valued end gets a Get/Set pair; any other multiplicity gets one
			// list-returning accessor.
			IMultiplicity multiplicity = MultiplicityImpl.GetMultiplicity(ae.Multiplicity);
			if (multiplicity.IsSingle) {
				CodeMemberMethod getMethod = GetExtenderMethod(ae, "Get", targetType, backPointerType);
				enclosingClass.Members.Add(getMethod);
				getMethod.Statements.Add(new CodeMethodReturnStatement(
					new CodeMethodInvokeExpression(
						new CodeTypeReferenceExpression("OtherEndExtenderHelper"), "GetSingleLink<" + targetType + ">",
						new CodeVariableReferenceExpression("obj"),
						new CodeVariableReferenceExpression(memberIndex.Name))));

				// An empty return type leaves the CodeDOM default, so the setter returns nothing.
				CodeMemberMethod setMethod = GetExtenderMethod(ae, "Set", "", backPointerType);
				setMethod.Parameters.Add(new CodeParameterDeclarationExpression(targetType, "newValue"));
				enclosingClass.Members.Add(setMethod);
				setMethod.Statements.Add(new CodeMethodInvokeExpression(
					new CodeTypeReferenceExpression("OtherEndExtenderHelper"), "SetSingleLink<" + targetType + ">",
					new CodeVariableReferenceExpression("obj"),
					new CodeVariableReferenceExpression(memberIndex.Name),
					new CodeVariableReferenceExpression("newValue")));
			} else {
				// With an empty prefix the method is named just after the end and returns IEcoList
				// of the target type.
				CodeMemberMethod getMethodList = GetExtenderMethod(ae, "", "IEcoList<" + targetType + ">", backPointerType);
				enclosingClass.Members.Add(getMethodList);
				getMethodList.Statements.Add(new CodeMethodReturnStatement(
					new CodeMethodInvokeExpression(
						new CodeTypeReferenceExpression("OtherEndExtenderHelper"), "GetMultiLink<" + targetType + ">",
						new CodeVariableReferenceExpression("obj"),
						new CodeVariableReferenceExpression(memberIndex.Name))));
			}
		}

		/// <summary>
		/// Creates a public static method whose first parameter "obj" is the extended type. For C#,
		/// "this " is prepended to the type text so the emitted code is an extension method. For
		/// Oxygene, the Extension attribute is added instead. Other languages get an ordinary
		/// static method. The first statement is already the EnsureMemberIndex(obj) call, so
		/// callers append their statements after the index is guaranteed.
		/// </summary>
		private CodeMemberMethod GetExtenderMethod(AssociationEnd ae, string prefix, string returnType, string extendedType) {
			CodeMemberMethod method = new CodeMemberMethod();
			method.Attributes = MemberAttributes.Public | MemberAttributes.Static;

			method.Name = prefix + ae.EffectiveName;
			if (returnType != "")
				method.ReturnType = new CodeTypeReference(returnType);

			string parameterType = extendedType;
			if (TargetLanguage == TargetLanguage.CSharp) {
				parameterType = "this " + parameterType;
			} else if (TargetLanguage == TargetLanguage.Oxygene) {
				method.CustomAttributes.Add(new CodeAttributeDeclaration("System.Runtime.CompilerServices.Extension"));
			}

			CodeParameterDeclarationExpression selfParam = new CodeParameterDeclarationExpression(parameterType, "obj");
			method.Parameters.Add(selfParam);
			// A null target means the call is to the static method in the same generated class.
			method.Statements.Add(new CodeMethodInvokeExpression(null, "EnsureMemberIndex", new CodeVariableReferenceExpression("obj")));
			return method;
		}

		/// <summary>
		/// Gives a hand-editable partial class shell with the common imports; it carries none of
		/// the generated attributes or members.
		/// </summary>
		public CodeCompileUnit GeneratePackage() {
			CodeCompileUnit compileUnit = new CodeCompileUnit();
			CodeNamespace ns = new CodeNamespace(package.EffectiveNameSpace);
			compileUnit.Namespaces.Add(ns);
			ns.Imports.Add(new CodeNamespaceImport("System"));
			ns.Imports.Add(new CodeNamespaceImport("System.Collections"));
			ns.Imports.Add(new CodeNamespaceImport("System.Collections.Generic"));
			ns.Imports.Add(new CodeNamespaceImport("System.CodeDom.Compiler"));
			if (_fxCopCompliant)
				ns.Imports.Add(new CodeNamespaceImport("System.Diagnostics.CodeAnalysis"));
			ns.Imports.Add(new CodeNamespaceImport("Eco.ObjectRepresentation"));
			ns.Imports.Add(new CodeNamespaceImport("Eco.ObjectImplementation"));
			ns.Imports.Add(new CodeNamespaceImport("Eco.Services"));
			ns.Imports.Add(new CodeNamespaceImport("Eco.Subscription"));
			ns.Imports.Add(new CodeNamespaceImport("Eco.UmlCodeAttributes"));
			ns.Imports.Add(new CodeNamespaceImport("Eco.UmlRt"));

			CodeTypeDeclaration enclosingClass = new CodeTypeDeclaration(package.RuntimeName);
			enclosingClass.IsPartial = true;
			enclosingClass.TypeAttributes = TypeAttributes.Public | TypeAttributes.Abstract;
			ns.Types.Add(enclosingClass);

			return compileUnit;
		}

		/// <summary>
		/// Builds the generated half of the partial package class. The import list and class
		/// declaration must stay identical to GeneratePackage so both halves merge cleanly.
		/// </summary>
		public CodeCompileUnit GeneratePackageEco(CodeGenGoverningInfo forceRegen) {
			CodeCompileUnit compileUnit = new CodeCompileUnit();
			CodeNamespace ns = new CodeNamespace(package.EffectiveNameSpace);
			compileUnit.Namespaces.Add(ns);
			ns.Imports.Add(new CodeNamespaceImport("System"));
			ns.Imports.Add(new CodeNamespaceImport("System.Collections"));
			ns.Imports.Add(new CodeNamespaceImport("System.Collections.Generic"));
			ns.Imports.Add(new CodeNamespaceImport("System.CodeDom.Compiler"));
			if (_fxCopCompliant)
				ns.Imports.Add(new CodeNamespaceImport("System.Diagnostics.CodeAnalysis"));
			ns.Imports.Add(new CodeNamespaceImport("Eco.ObjectRepresentation"));
			ns.Imports.Add(new CodeNamespaceImport("Eco.ObjectImplementation"));
			ns.Imports.Add(new CodeNamespaceImport("Eco.Services"));
			ns.Imports.Add(new CodeNamespaceImport("Eco.Subscription"));
			ns.Imports.Add(new CodeNamespaceImport("Eco.UmlCodeAttributes"));
			ns.Imports.Add(new CodeNamespaceImport("Eco.UmlRt"));

			CodeTypeDeclaration enclosingClass = new CodeTypeDeclaration(package.RuntimeName);
			enclosingClass.IsPartial = true;
			enclosingClass.TypeAttributes = TypeAttributes.Public | TypeAttributes.Abstract;
			ns.Types.Add(enclosingClass);

			CodeAttributeDeclaration checksum = new CodeAttributeDeclaration(new CodeTypeReference(typeof(ChecksumAttribute)));
			// The checksum comes from forceRegen for this package and is written as the
			// attribute's only argument.
			checksum.Arguments.Add(new CodeAttributeArgument(new CodePrimitiveExpression(forceRegen.GetChecksum(package))));
			enclosingClass.CustomAttributes.Add(checksum);
			enclosingClass.CustomAttributes.Add(CodegenUtils.GenerateUmlElementAttribute(package, "Package"));
			CodegenUtils.GenerateTaggedValues(package, enclosingClass.CustomAttributes);

			List<ModelElement> ownedElements = new List<ModelElement>();
			ownedElements.AddRange(package.OwnedElement);
			// Sorting keeps the emitted attribute and member order stable across runs, independent
			// of model order.
			ownedElements.Sort(new ModelElementComparer());

			foreach (ModelElement me in ownedElements) {
				// Classes and subpackages only add owned-element attributes, whereas associations
				// add a nested class and may also add extender classes to the compile unit.
				if ((me is Class) || (me is Package))
					enclosingClass.CustomAttributes.Add(CodegenUtils.GenerateOwnedElementAttribute(me));

				if (me is Association) {
					enclosingClass.Members.Add(GenerateAssociation((Association)me));
					GenerateAssocEndExtenders((Association)me, compileUnit);
				}
			}

			if (package.DefaultSuperClass != null)
				enclosingClass.CustomAttributes.Add(
					CodegenUtils.GenerateTaggedValue(EcoTaggedValues.DefaultSuperClass.Tag, package.DefaultSuperClass.Name));

			// This loop reads the unsorted OwnedElement collection, so enums appear in model
			// order, not in comparer order.
			foreach (ModelElement me in package.OwnedElement) {
				Enumeration enum_me = me as Enumeration;
				// Enumerations that are excluded from code generation or have no values produce no
				// type.
				if ((enum_me != null) && enum_me.IncludeInCodeGen && (enum_me.EnumValues.Count > 0)) {
					CodeTypeDeclaration enumClass = new CodeTypeDeclaration(me.RuntimeName);
					enumClass.IsEnum = true;
					enumClass.TypeAttributes = TypeAttributes.Public;
					CodegenUtils.GenerateDocComment(enum_me.CodeComment, "", enumClass.Comments);
					foreach (EnumValue val in enum_me.EnumValues) {
						CodeMemberField enumField = new CodeMemberField(typeof(Int32).FullName, val.Name);
						// Values without an explicit integer get no initializer, so the target
						// compiler numbers them. For example, A=5, B, C gives B=6 and C=7.
						if (val.IntValue.HasValue)
							enumField.InitExpression = new CodePrimitiveExpression(val.IntValue.Value);
						enumClass.Members.Add(enumField);
						CodegenUtils.GenerateDocComment(val.CodeComment, "", enumField.Comments);
					}
					ns.Types.Add(enumClass);
				}
			}

			// The constructor-reference method is opt-in through this boolean tagged value on the
			// package.
			if (package.GetTaggedValueBool("CodeGen.GenerateConstructorReferences")) {
				enclosingClass.Members.Add(this.GenerateConstructorReferences(ownedElements));
			}

			return compileUnit;
		}

		/// <summary>
		/// Generates a public static method that refers to all three constructors (IContent,
		/// IEcoServiceProvider and no argument) of every owned non-abstract class, so the linker sees them as
		/// used.
		/// </summary>
		private CodeTypeMember GenerateConstructorReferences(List<ModelElement> ownedElements) {
			string methodName = "ConstructorReferatorToAvoidLinkerStripping";
			var method = new CodeMemberMethod();
			CodegenUtils.GenerateDocComment(
				"NorviRen needs all(3) constructors on domain objects - Mono linker strips stuff not referenced", "",
				method.Comments);
			method.Name = methodName;
			method.Attributes = MemberAttributes.Public | MemberAttributes.Static;
			// The null locals are typed so that each new expression binds to the IContent or the
			// IEcoServiceProvider constructor overload respectively.
			method.Statements.Add(new CodeVariableDeclarationStatement(typeof(IContent), "ic", new CodePrimitiveExpression(null)));
			method.Statements.Add(new CodeVariableDeclarationStatement(typeof(IEcoServiceProvider), "sp", new CodePrimitiveExpression(null)));
			// The generated guard is initialised to false, so calling the method constructs
			// nothing; the creations exist only as references in the compiled code.
			method.Statements.Add(new CodeVariableDeclarationStatement(typeof(bool), "thisIsNeverTrue", new CodePrimitiveExpression(false)));

			var createExpressions = new List<CodeStatement>();
			foreach (var element in ownedElements) {
				// Only direct, non-abstract Class elements of this package are included; abstract
				// classes cannot be created with new, and classes in nested packages are not included.
				if (element is Class && !((Class)element).IsAbstract) {
					var lv1 = new CodeObjectCreateExpression(new CodeTypeReference(element.RuntimeName), new CodeVariableReferenceExpression("ic"));
					var lv2 = new CodeObjectCreateExpression(new CodeTypeReference(element.RuntimeName), new CodeVariableReferenceExpression("sp"));
					var lv3 = new CodeObjectCreateExpression(new CodeTypeReference(element.RuntimeName));
					// Local names are suffixed with the class's runtime name so that declarations
					// for different classes in the same block do not collide.
					CodeVariableDeclarationStatement lv1_dec = new CodeVariableDeclarationStatement(new CodeTypeReference(element.RuntimeName), "lv1_" + element.RuntimeName, lv1);
					CodeVariableDeclarationStatement lv2_dec = new CodeVariableDeclarationStatement(new CodeTypeReference(element.RuntimeName), "lv2_" + element.RuntimeName, lv2);
					CodeVariableDeclarationStatement lv3_dec = new CodeVariableDeclarationStatement(new CodeTypeReference(element.RuntimeName), "lv3_" + element.RuntimeName, lv3);
					createExpressions.Add(lv1_dec);
					createExpressions.Add(lv2_dec);
					createExpressions.Add(lv3_dec);
				}
			}
			// With no eligible classes, the emitted if statement has an empty body.
			var condition = new CodeConditionStatement(new CodeVariableReferenceExpression("thisIsNeverTrue"), createExpressions.ToArray());
			method.Statements.Add(condition);
			return method;
		}

		/// <summary>
		/// Adds the aggregation attribute only when the aggregation is not None. It always adds an
		/// association attribute holding typeof(&lt;package runtime name&gt;.&lt;association
		/// runtime name&gt;) and the end's position in the association's end list, for example 1
		/// for the second end. It also adds the raw multiplicity text.
		/// </summary>
		private static void GenerateAssociationEndAttributes(AssociationEnd assocEnd, CodeAttributeDeclarationCollection attrs) {
			if (assocEnd.Aggregation != AggregationKind.None)
				attrs.Add(CodegenUtils.GenerateUmlAttribute("aggregation", CodegenUtils.GenerateEnumValueExpression(assocEnd.Aggregation)));
			attrs.Add(CodegenUtils.GenerateUmlAttribute("association",
				new CodeTypeOfExpression(assocEnd.Association.Package_.RuntimeName + "." + assocEnd.Association.RuntimeName),
				assocEnd.Association.AssociationEnd.IndexOf(assocEnd)));
			attrs.Add(CodegenUtils.GenerateUmlAttribute("multiplicity", new CodePrimitiveExpression(assocEnd.Multiplicity)));
		}

		/// <summary>
		/// Orders elements by their "id" property when the element's UML class defines one,
		/// otherwise by Name, using string.CompareTo, which is culture-sensitive.
		/// </summary>
		private class ModelElementComparer : IComparer<ModelElement> {
			int IComparer<ModelElement>.Compare(ModelElement x, ModelElement y) {
				return GetCompareString(x).CompareTo(GetCompareString(y));
			}

			private static string GetCompareString(ModelElement x) {
				// The lookup is by feature name on the element's own UML class, so elements of
				// different kinds in the same list can sort by different keys.
				IStructuralFeature idSf = x.AsIObject().UmlClass.AllStructuralFeatures.GetItemByName("id");
				return idSf != null ? x.AsIObject().Properties[idSf].AsObject.ToString() : x.Name;
			}
		}
	}
}
