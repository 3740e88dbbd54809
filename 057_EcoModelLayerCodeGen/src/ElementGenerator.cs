using System.CodeDom;
using System.Text;

namespace Eco.ModelLayer.CodeGen
{
	/// <summary>
	/// Base of the generators: the language the code is generated for, the model element it is
	/// generated from, and what every generator writes in that language (type names, visibility,
	/// the Uml* attributes of the element, parameters and partial method declarations).
	/// </summary>
	internal abstract class ElementGenerator
	{
		private readonly TargetLanguage targetLanguage;

		protected ElementGenerator(TargetLanguage targetLanguage)
		{
			this.targetLanguage = targetLanguage;
		}

		public TargetLanguage TargetLanguage
		{
			get { return targetLanguage; }
		}

		public abstract ModelElement Element { get; }

		protected string GetFQN(ModelElement element)
		{
			return CodegenUtils.GetFQN(element);
		}

		/// <summary>The full name is used wherever the code is, so the package the reference is made from does not change it.</summary>
		protected string GetFQN(ModelElement element, Package fromPackage)
		{
			return CodegenUtils.GetFQN(element);
		}

		protected static MemberAttributes GenerateVisibility(VisibilityKind visibility)
		{
			switch (visibility)
			{
				case VisibilityKind.Protected: return MemberAttributes.Family;
				case VisibilityKind.Private: return MemberAttributes.Private;
				case VisibilityKind.Package: return MemberAttributes.Assembly;
				default: return MemberAttributes.Public;
			}
		}

		protected CodeAttributeDeclaration GenerateUmlElementAttribute(string kind)
		{
			return CodegenUtils.GenerateUmlElementAttribute(Element, kind);
		}

		protected CodeAttributeDeclaration GenerateUmlElementAttribute(string kind, CodeExpression index)
		{
			CodeAttributeDeclaration result = CodegenUtils.GenerateUmlElementAttribute(Element, kind);
			if (index != null)
				result.Arguments.Add(new CodeAttributeArgument("Index", index));
			return result;
		}

		protected CodeAttributeDeclaration GenerateUmlAttribute(string name, CodeExpression value)
		{
			return CodegenUtils.GenerateUmlAttribute(name, value);
		}

		protected CodeAttributeDeclaration GenerateUmlAttribute(string name, CodeExpression value, int index)
		{
			return CodegenUtils.GenerateUmlAttribute(name, value, index);
		}

		/// <summary>
		/// One parameter as the language writes it; with no type it is the argument that passes
		/// the parameter on (C# "ref res").
		/// </summary>
		protected string GenerateParameterSignature(bool byRef, string typeName, string name)
		{
			bool typed = !string.IsNullOrEmpty(typeName);
			switch (targetLanguage)
			{
				case TargetLanguage.VisualBasic:
					return (byRef ? "ByRef " : "ByVal ") + name + (typed ? " As " + typeName : "");
				case TargetLanguage.Oxygene:
					return (byRef ? "var " : "") + name + (typed ? ": " + typeName : "");
				default:
					return (byRef ? "ref " : "") + (typed ? typeName + " " : "") + name;
			}
		}

		protected CodeTypeMember GeneratePartialMethodDeclaration(string name, string doc)
		{
			return GeneratePartialMethodDeclaration(name, new string[0], doc);
		}

		protected CodeTypeMember GeneratePartialMethodDeclaration(string name, string parameter, string doc)
		{
			return GeneratePartialMethodDeclaration(name, new string[] { parameter }, doc);
		}

		/// <summary>A partial method the user code may implement (calls to it vanish when it does not).</summary>
		protected CodeTypeMember GeneratePartialMethodDeclaration(string name, string[] parameters, string doc)
		{
			string indent = CodegenUtils.Indent(2);
			string paramList = string.Join(targetLanguage == TargetLanguage.Oxygene ? "; " : ", ", parameters);
			StringBuilder sb = new StringBuilder();
			switch (targetLanguage)
			{
				case TargetLanguage.VisualBasic:
					sb.Append(indent).Append("''' <summary>").Append(doc).AppendLine("</summary>");
					sb.Append(indent).Append("Partial Private Sub ").Append(name).Append('(').Append(paramList).AppendLine(")");
					sb.Append(indent).Append("End Sub");
					break;
				case TargetLanguage.Oxygene:
					sb.Append(indent).Append("method ").Append(name).Append('(').Append(paramList).Append("); partial; empty;");
					break;
				default:
					sb.Append(indent).Append("/// <summary>").Append(System.Security.SecurityElement.Escape(doc)).AppendLine("</summary>");
					sb.Append(indent).Append("partial void ").Append(name).Append('(').Append(paramList).Append(");");
					break;
			}
			return new CodeSnippetTypeMember(sb.ToString());
		}
	}
}
