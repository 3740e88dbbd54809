/*
 * Builds CodeDOM fragments for one model property of a generated class: case clauses that dispatch
 * indexed get and set calls to the property, expressions that read or write the member through
 * get_MemberByIndex_OfflineAware and set_MemberByIndex_OfflineAware on the content object, and
 * partial-method hook declarations (Reading, Read, Derive, Changing, Changed, ReverseDeriving).
 * Concrete subclasses supply the property name, its Classifier type and the behaviour flags. The
 * generators use these to build type names and member names. Where CodeDOM has no construct, raw
 * snippet text is written for C#, Visual Basic or Oxygene. The stored imports list is used to
 * resolve type names for every signature.
 */
using System.CodeDom;
using System.Collections.Generic;

namespace Eco.ModelLayer.CodeGen
{
    internal abstract class PropertyGenerator : MemberGenerator
    {
        /// <summary>
        /// Passed to the CodegenUtils naming helpers, so it changes the names of the loopback index
        /// class and the content property. When true, GeneratePostSetterDeclaration also adds
        /// analysis suppressions.
        /// </summary>
        protected readonly bool _fxCopCompliant;
        protected PropertyGenerator(TargetLanguage targetLanguage, IList<string> imports, bool fxCopCompliant) :
            base(targetLanguage)
        {
            // Kept for every later GenerateLanguageSpecificType and
            // GenerateLanguageSpecificTypeName call, so type names resolve against the generated
            // file's imports.
            this.imports = imports;
            _fxCopCompliant = fxCopCompliant;
        }

        /// <summary>
        /// Nothing in this class reads these abstract flags; code that uses the generator decides
        /// from them which clauses and hooks to request.
        /// </summary>
        public abstract bool IncludeInGetMemberByIndex { get; }

        public abstract bool IncludeInSetMemberByIndex { get; }

        public abstract bool IsDerived { get; }

        public abstract bool IsReverseDerived { get; }

        public abstract bool IsSettable { get; }

        public abstract bool HasDerivationOCL { get; }

        public abstract bool HasUserCode { get; }

        protected IList<string> imports;

        /// <summary>
        /// Emits one switch branch of the indexed getter: a language-specific label, then a return
        /// of this.PropertyName. Because each branch returns, C# needs no break here. For a
        /// property named Age in C#, the label is "case &lt;loopback index class&gt;.Age:" at
        /// indent level 3. For any other language value no label is written, but the return is
        /// still added.
        /// </summary>
        public void GenerateGetMemberByIndexSwitchClause(CodeStatementCollection stmts)
        {
            switch (TargetLanguage)
            {
                case TargetLanguage.CSharp:
                    stmts.Add(new CodeSnippetStatement(CodegenUtils.Indent(3) + "case " + CodegenUtils.GetNameOfLoopbackIndexClass(_fxCopCompliant) + "." + PropertyName + ":"));
                    break;
                case TargetLanguage.VisualBasic:
                    stmts.Add(new CodeSnippetStatement(CodegenUtils.Indent(3) + "Case " + CodegenUtils.GetNameOfLoopbackIndexClass(_fxCopCompliant) + "." + PropertyName));
                    break;
                case TargetLanguage.Oxygene:
                    stmts.Add(new CodeSnippetStatement(CodegenUtils.Indent(2) + CodegenUtils.GetNameOfLoopbackIndexClass(_fxCopCompliant) + "." + PropertyName + ":" + System.Environment.NewLine));
                    break;
            }

            stmts.Add(new CodeMethodReturnStatement(new CodePropertyReferenceExpression(new CodeThisReferenceExpression(), PropertyName)));
        }

        /// <summary>
        /// Emits one switch branch of the indexed setter: a label, an assignment and a
        /// language-specific terminator. Oxygene gets a begin/end pair so that the branch holds the
        /// assignment as a single block. C# gets "break;" because, unlike the getter, the branch
        /// does not return.
        /// </summary>
        public void GenerateSetMemberByIndexSwitchClause(CodeStatementCollection stmts)
        {
            switch (TargetLanguage)
            {
                case TargetLanguage.CSharp:
                    stmts.Add(new CodeSnippetStatement(CodegenUtils.Indent(3) + "case " + CodegenUtils.GetNameOfLoopbackIndexClass(_fxCopCompliant) + "." + PropertyName + ":"));
                    break;
                case TargetLanguage.VisualBasic:
                    stmts.Add(new CodeSnippetStatement(CodegenUtils.Indent(3) + "Case " + CodegenUtils.GetNameOfLoopbackIndexClass(_fxCopCompliant) + "." + PropertyName));
                    break;
                case TargetLanguage.Oxygene:
                    stmts.Add(new CodeSnippetStatement(CodegenUtils.Indent(2) + CodegenUtils.GetNameOfLoopbackIndexClass(_fxCopCompliant) + "." + PropertyName + ":" + System.Environment.NewLine));
                    stmts.Add(new CodeSnippetStatement(CodegenUtils.Indent(2) + "begin" + System.Environment.NewLine));
                    break;
            }

            // Casts the argument named "value" to the property type. The generated method that
            // encloses this switch must therefore declare a parameter with exactly that name.
            stmts.Add(new CodeAssignStatement(new CodePropertyReferenceExpression(new CodeThisReferenceExpression(), PropertyName),
                new CodeCastExpression(PropertyTypeCodeTypeRef, new CodeArgumentReferenceExpression("value"))));

            switch (TargetLanguage)
            {
                case TargetLanguage.CSharp:
                    stmts.Add(new CodeSnippetStatement(CodegenUtils.Indent(4) + "break;"));
                    break;
                case TargetLanguage.VisualBasic:
                    //break not required
                    break;
                case TargetLanguage.Oxygene:
                    stmts.Add(new CodeSnippetStatement(CodegenUtils.Indent(2) + "end;" + System.Environment.NewLine));
                    break;
            }
        }

        /// <summary>
        /// Returns the expression &lt;index class&gt;.propName. The prefix is used only for
        /// Oxygene, and only when it is non-empty. For example, with prefix "Person" and property
        /// "Age", Oxygene gets Person.&lt;index class&gt;.Age, while C# and VB get &lt;index
        /// class&gt;.Age and ignore the prefix.
        /// </summary>
        protected CodeExpression GenerateLoopbackIndexRef(string nestedClassPrefix, string propName)
        {
            string firstPartand;

            var second = CodegenUtils.GetNameOfLoopbackIndexClass(_fxCopCompliant);
            if (TargetLanguage == TargetLanguage.Oxygene && !string.IsNullOrEmpty(nestedClassPrefix))
                firstPartand = nestedClassPrefix + "." + second;
            else
                firstPartand = second;

            var typeRefEx = new CodeTypeReferenceExpression(firstPartand);
            var x = new CodePropertyReferenceExpression(typeRefEx, propName);
            return x;
        }

        /// <summary>
        /// Passes an empty prefix, so the reference is never qualified, even for Oxygene.
        /// </summary>
        protected CodeExpression GenerateLoopbackIndexRef(string propName)
        {
            return GenerateLoopbackIndexRef("", propName);
        }

        /// <summary>
        /// Builds (T)this.&lt;content&gt;.get_MemberByIndex_OfflineAware(&lt;index
        /// class&gt;.propName, typeof(T)), where T is typeRef. The same type reference serves both
        /// as the typeof argument and as the cast target of the untyped result.
        /// </summary>
        protected CodeExpression GenerateGetMemberByIndex(string propName, CodeTypeReference typeRef)
        {
            var thisRef = new CodeThisReferenceExpression();
            var mcRef = new CodePropertyReferenceExpression(thisRef, CodegenUtils.GetNameOfecoContent(_fxCopCompliant));
            var m = new CodeMethodInvokeExpression
            (
               new CodeMethodReferenceExpression(mcRef, "get_MemberByIndex_OfflineAware")
            );

            var r = GenerateLoopbackIndexRef(propName);
            m.Parameters.Add(r);
            m.Parameters.Add(new CodeTypeOfExpression(typeRef));
            var x = new CodeCastExpression(typeRef, m);
            return x;
        }

        /// <summary>
        /// Builds this.&lt;content&gt;.set_MemberByIndex_OfflineAware(&lt;index class&gt;.propName,
        /// (object)value, "propName"). Unlike the set switch clause, "value" is a variable
        /// reference here. The property name is also passed as a string literal. The invocation is
        /// returned without a cast.
        /// </summary>
        protected CodeExpression GenerateSetMemberByIndex(string propName)
        {
            var thisRef = new CodeThisReferenceExpression();
            var mcRef = new CodePropertyReferenceExpression(thisRef, CodegenUtils.GetNameOfecoContent(_fxCopCompliant));
            var m = new CodeMethodInvokeExpression
            (
                new CodeMethodReferenceExpression(mcRef, "set_MemberByIndex_OfflineAware")
            );
            var r = GenerateLoopbackIndexRef(propName);
            m.Parameters.Add(r);
            var exprToBeAssignedToValue = new CodeCastExpression(typeof(object), new CodeVariableReferenceExpression("value"));
            m.Parameters.Add(exprToBeAssignedToValue);
            m.Parameters.Add(new CodePrimitiveExpression(propName));
            return m;
        }

        /// <summary>
        /// The hook takes no parameters and is named by appending "Reading" to the property name.
        /// </summary>
        public CodeTypeMember GeneratePreGetterDeclaration()
        {
            return GeneratePartialMethodDeclaration(PropertyName + "Reading", "This method is called before the attribute " + PropertyName + " is read");
        }

        /// <summary>
        /// The first argument to GenerateParameterSignature is true here, as it is for the Read and
        /// Changing hooks. The parameter type comes from DeriveMethodParamTypeName, which a
        /// subclass can override apart from PropertyTypeName.
        /// </summary>
        public CodeTypeMember GenerateDeriveDeclaration()
        {
            var signature = GenerateParameterSignature(true, DeriveMethodParamTypeName, "res");
            return GeneratePartialMethodDeclaration(PropertyName + "Derive", signature, "This method is called when " + PropertyName + " needs to be calculated");
        }

        /// <summary>
        /// Emits a public, final wrapper method that takes res by reference and calls the Derive
        /// hook. The call's argument name is the text returned by GenerateParameterSignature for an
        /// empty type name and "res", used verbatim. The parameter type is resolved straight from
        /// PropertyType.RuntimeName.
        /// </summary>
        public CodeTypeMember GenerateDeriveDeclaration_SLProxy()
        {
            var signature = GenerateParameterSignature(true, "", "res");
            var member = new CodeMemberMethod();
            member.Name = $"{PropertyName}Derive_SLProxy";
            member.Attributes = MemberAttributes.Public | MemberAttributes.Final;
            member.Parameters.Add(new CodeParameterDeclarationExpression { Direction = FieldDirection.Ref, Name = "res", Type = GenerateLanguageSpecificType(PropertyType.RuntimeName, false, imports) });
            var expr = new CodeMethodInvokeExpression(new CodeThisReferenceExpression(), $"{PropertyName}Derive", new CodeArgumentReferenceExpression(signature));
            member.Statements.Add(expr);
            return member;
        }

        /// <summary>
        /// C# and Oxygene mark by-reference arguments at the call site, with "ref" and "var"
        /// respectively. VB passes the bare name. Unlike the switch clause generators, which skip
        /// unknown languages silently, this method throws for them.
        /// </summary>
        protected CodeExpression CreateRefParameter(string paramName)
        {
            CodeExpression result = null;
            switch (TargetLanguage)
            {
                case TargetLanguage.CSharp:
                    result = new CodeSnippetExpression("ref " + paramName);
                    break;
                case TargetLanguage.VisualBasic:
                    result = new CodeSnippetExpression(paramName);
                    break;
                case TargetLanguage.Oxygene:
                    result = new CodeSnippetExpression("var " + paramName);
                    break;
                default:
                    throw new System.InvalidOperationException("Unhandled language: " + TargetLanguage.ToString());
            }
            return result;
        }

        /// <summary>
        /// This is the default cast target used by GenerateSetMemberByIndexSwitchClause; subclasses
        /// may override it.
        /// </summary>
        protected virtual CodeTypeReference PropertyTypeCodeTypeRef => GenerateLanguageSpecificType(PropertyType.RuntimeName, false, imports);

        protected abstract Classifier PropertyType { get; }

        protected virtual string PropertyTypeName => GenerateLanguageSpecificTypeName(PropertyType.RuntimeName, false, imports);

        protected virtual string DeriveMethodParamTypeName => PropertyTypeName;

        /// <summary>
        /// The hook is named &lt;PropertyName&gt;Read and takes the value just read.
        /// </summary>
        public CodeTypeMember GeneratePostGetterDeclaration()
        {
            var paramType = PropertyTypeName;
            var signature = GenerateParameterSignature(true, paramType, "value");
            return GeneratePartialMethodDeclaration(PropertyName + "Read", signature, "This method is called after " + PropertyName + " is read. It is possible to change the value here.");
        }

        public abstract string PropertyName { get; }

        /// <summary>
        /// The first argument to GenerateParameterSignature is false here, unlike the Read, Derive
        /// and Changing hooks.
        /// </summary>
        public CodeTypeMember GenerateReverseDerivingDeclaration()
        {
            var paramType = PropertyTypeName;
            var signature = GenerateParameterSignature(false, paramType, "value");
            return GeneratePartialMethodDeclaration(PropertyName + "ReverseDeriving", signature, "This method is called when " + PropertyName + " is modified. A corresponding value should be stored in non-derived attributes");
        }

        /// <summary>
        /// The second parameter's type is the target language's spelling of Boolean, resolved
        /// through the same imports as the value type.
        /// </summary>
        public CodeTypeMember GeneratePreSetterDeclaration()
        {
            var paramType = PropertyTypeName;
            var signature1 = GenerateParameterSignature(true, paramType, "value");
            var signature2 = GenerateParameterSignature(true, GenerateLanguageSpecificTypeName("Boolean", false, imports), "abortModification");
            return GeneratePartialMethodDeclaration(PropertyName + "Changing", new[] { signature1, signature2 }, "This method is called before " + PropertyName + " is modified, it is possible to change the value that is stored here or abort the modification");
        }

        /// <summary>
        /// The doc text is a format string whose {0} becomes the property name. For example, "the
        /// value that {0} had" for Age gives "the value that Age had". Any other braces in the text
        /// would make string.Format throw. The true flag makes CodeDOM emit it as a documentation
        /// comment.
        /// </summary>
        private CodeCommentStatement GenerateParamDoc(string paramName, string doc)
        {
            var txt = $"<param name=\"{paramName}\">{string.Format(doc, PropertyName)}</param>";
            return new CodeCommentStatement(txt, true);
        }

        /// <summary>
        /// All three parameters share the property's type name and are declared with false as the
        /// first signature argument.
        /// </summary>
        public CodeTypeMember GeneratePostSetterDeclaration()
        {
            var paramType = PropertyTypeName;
            var signature1 = GenerateParameterSignature(false, paramType, "oldValue");
            var signature2 = GenerateParameterSignature(false, paramType, "newValue");
            var signature3 = GenerateParameterSignature(false, paramType, "finalValue");
            var member = GeneratePartialMethodDeclaration(PropertyName + "Changed", new[] { signature1, signature2, signature3 }, "This method is called after " + PropertyName + " is modified");
            member.Comments.Add(GenerateParamDoc("oldValue", "This is the value that {0} had before the modification"));
            member.Comments.Add(GenerateParamDoc("newValue", "This is the value that someone tried to set"));
            member.Comments.Add(GenerateParamDoc("finalValue", "This is the value that {0} has after the modification"));

            // Suppressions are added only for oldValue and newValue; finalValue gets none.
            if (_fxCopCompliant)
            {
                CodegenUtils.AddSuppression(member, "Microsoft.Performance", "CA1804:RemoveUnusedLocals", "MessageId", "oldValue");
                CodegenUtils.AddSuppression(member, "Microsoft.Performance", "CA1804:RemoveUnusedLocals", "MessageId", "newValue");
            }
            return member;
        }
   }
}
