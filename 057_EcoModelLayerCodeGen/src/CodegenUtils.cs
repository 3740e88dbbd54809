using System;
using System.CodeDom;
using System.Collections.Generic;
using Eco.ObjectRepresentation;
using Eco.UmlCodeAttributes;

namespace Eco.ModelLayer.CodeGen
{
	/// <summary>
	/// Helpers shared by the generators: the names of the generated helper members, the Uml*
	/// attributes that carry the model into the code, doc comments and code-analysis suppressions.
	/// </summary>
	internal static class CodegenUtils
	{
		public const string GeneratorName = "ECO";
		public const string GeneratorVersion = "7.2.0.0";

		public static string Indent(int level)
		{
			return new string(' ', 4 * level);
		}

		// FxCop-compliant code avoids underscores in the names of the generated helper members.
		public static string GetNameOfecoContent(bool fxCopCompliant)
		{
			return fxCopCompliant ? "ecoContent" : "eco_Content";
		}

		public static string GetNameOfLoopbackIndexClass(bool fxCopCompliant)
		{
			return fxCopCompliant ? "EcoLoopbackIndices" : "Eco_LoopbackIndices";
		}

		public static string GetNameOfmemberCount(bool fxCopCompliant)
		{
			return fxCopCompliant ? "EcoMemberCount" : "Eco_MemberCount";
		}

		public static string GetNameOfFirstMember(bool fxCopCompliant)
		{
			return fxCopCompliant ? "EcoFirstMember" : "Eco_FirstMember";
		}

		public static string GetNameOfStateMachineConsts(bool fxCopCompliant)
		{
			return fxCopCompliant ? "EcoStateMachineConsts" : "Eco_StateMachineConsts";
		}

		/// <summary>A package asks for FxCop-compliant code with the tagged value Eco.FxCopCompliant=True.</summary>
		public static bool GetFxCopCompliant(Package package)
		{
			return package != null && package.GetTaggedValueBool("Eco.FxCopCompliant", false);
		}

		/// <summary>The full name of the generated type of a class, package or association (associations are nested in their package's class).</summary>
		public static string GetFQN(ModelElement element)
		{
			Association association = element as Association;
			if (association != null)
				return GetFQN(association.Package_) + "." + association.RuntimeName;
			Package package = element as Package;
			if (package != null)
				return package.EffectiveNameSpace + "." + package.RuntimeName;
			Package owner = element.Package_;
			if (owner == null || string.IsNullOrEmpty(owner.EffectiveNameSpace))
				return element.RuntimeName;
			return owner.EffectiveNameSpace + "." + element.RuntimeName;
		}

		public static string GetElementId(ModelElement element)
		{
			IProperty id = element.AsIObject().Properties.TryGetName("id");
			return id == null ? null : id.AsObject as string;
		}

		public static CodeAttributeDeclaration GenerateUmlElementAttribute(ModelElement element)
		{
			return GenerateUmlElementAttribute(element, null);
		}

		public static CodeAttributeDeclaration GenerateUmlElementAttribute(ModelElement element, string kind)
		{
			CodeAttributeDeclaration result = new CodeAttributeDeclaration(new CodeTypeReference(typeof(UmlElementAttribute)));
			if (kind != null)
				result.Arguments.Add(new CodeAttributeArgument(new CodePrimitiveExpression(kind)));
			string id = element == null ? null : GetElementId(element);
			if (!string.IsNullOrEmpty(id))
				result.Arguments.Add(new CodeAttributeArgument("Id", new CodePrimitiveExpression(id)));
			return result;
		}

		public static CodeAttributeDeclaration GenerateUmlAttribute(string name, CodeExpression value)
		{
			return new CodeAttributeDeclaration(new CodeTypeReference(typeof(UmlMetaAttributeAttribute)),
				new CodeAttributeArgument(new CodePrimitiveExpression(name)), new CodeAttributeArgument(value));
		}

		/// <summary>A meta attribute with an Index (the position of an association end in its association).</summary>
		public static CodeAttributeDeclaration GenerateUmlAttribute(string name, CodeExpression value, int index)
		{
			CodeAttributeDeclaration result = GenerateUmlAttribute(name, value);
			result.Arguments.Add(new CodeAttributeArgument("Index", new CodePrimitiveExpression(index)));
			return result;
		}

		public static CodeAttributeDeclaration GenerateOwnedElementAttribute(ModelElement element)
		{
			return GenerateUmlAttribute("ownedElement", new CodeTypeOfExpression(GetFQN(element)));
		}

		public static CodeAttributeDeclaration GenerateTaggedValue(string tag, string value)
		{
			return new CodeAttributeDeclaration(new CodeTypeReference(typeof(UmlTaggedValueAttribute)),
				new CodeAttributeArgument(new CodePrimitiveExpression(tag)), new CodeAttributeArgument(new CodePrimitiveExpression(value)));
		}

		public static void GenerateTaggedValues(ModelElement element, CodeAttributeDeclarationCollection attributes)
		{
			foreach (TaggedValue tv in element.TaggedValue)
				attributes.Add(GenerateTaggedValue(tv.Tag, tv.Value));
		}

		public static CodeExpression GenerateEnumValueExpression(Enum value)
		{
			return new CodeFieldReferenceExpression(new CodeTypeReferenceExpression(value.GetType()), value.ToString());
		}

		public static void GenerateGeneratedCodeAttribute(CodeAttributeDeclarationCollection attributes)
		{
			attributes.Add(new CodeAttributeDeclaration(new CodeTypeReference(typeof(System.CodeDom.Compiler.GeneratedCodeAttribute)),
				new CodeAttributeArgument(new CodePrimitiveExpression(GeneratorName)), new CodeAttributeArgument(new CodePrimitiveExpression(GeneratorVersion))));
		}

		/// <summary>The element's CodeComment (the model elements that have one) as a summary doc comment.</summary>
		public static void GenerateDocComment(ModelElement element, CodeCommentStatementCollection comments)
		{
			IProperty codeComment = element.AsIObject().Properties.TryGetName("CodeComment");
			if (codeComment != null)
				GenerateDocComment(codeComment.AsObject as string, "", comments);
		}

		public static void GenerateDocComment(string summary, string remarks, CodeCommentStatementCollection comments)
		{
			if (!string.IsNullOrEmpty(summary))
			{
				comments.Add(new CodeCommentStatement("<summary>", true));
				foreach (string line in summary.Replace("\r\n", "\n").Split('\n'))
					comments.Add(new CodeCommentStatement(System.Security.SecurityElement.Escape(line), true));
				comments.Add(new CodeCommentStatement("</summary>", true));
			}
			if (!string.IsNullOrEmpty(remarks))
				comments.Add(new CodeCommentStatement("<remarks>" + System.Security.SecurityElement.Escape(remarks) + "</remarks>", true));
		}

		public static void AddSuppression(CodeTypeMember member, string category, string checkId)
		{
			member.CustomAttributes.Add(new CodeAttributeDeclaration("System.Diagnostics.CodeAnalysis.SuppressMessage",
				new CodeAttributeArgument(new CodePrimitiveExpression(category)), new CodeAttributeArgument(new CodePrimitiveExpression(checkId))));
		}

		public static void AddSuppression(CodeTypeMember member, string category, string checkId, string argumentName, string argumentValue)
		{
			AddSuppression(member, category, checkId);
			CodeAttributeDeclaration attr = member.CustomAttributes[member.CustomAttributes.Count - 1];
			attr.Arguments.Add(new CodeAttributeArgument(argumentName, new CodePrimitiveExpression(argumentValue)));
		}

		/// <summary>
		/// The .NET type of a canonical type name: the type the type dictionary gives it, else the
		/// name as a type of the loaded assemblies, bare or in one of the imported namespaces;
		/// null when none is found (the name is then used as written).
		/// </summary>
		public static Type GetTypeFromCanonicalName(string canonicalName, IList<string> imports, TypeDictionary dictionary)
		{
			TypeDictionaryEntry entry = dictionary == null ? null : dictionary.GetType(canonicalName);
			if (entry != null && entry.Type != null)
				return entry.Type;
			Type t = FindType(canonicalName);
			if (t == null && imports != null)
				foreach (string import in imports)
					if ((t = FindType(import + "." + canonicalName)) != null)
						break;
			return t;
		}

		private static Type FindType(string name)
		{
			Type t = Type.GetType(name, false);
			if (t != null)
				return t;
			foreach (System.Reflection.Assembly a in AppDomain.CurrentDomain.GetAssemblies())
				if ((t = a.GetType(name, false)) != null)
					return t;
			return null;
		}
	}
}
