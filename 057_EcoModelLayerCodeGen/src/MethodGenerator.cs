/*
 * Builds a CodeDOM method declaration from a model method. Its body forwards the call at run time
 * through AsIObject().Invoke, passing the method's runtime name and an object array of its
 * non-return arguments, and casts the object result back to the declared return type. A
 * constructor flag switches to a companion method with a "_CanTrigger" suffix, which returns bool
 * from StateMachine.CanTrigger and carries no UML element attribute, doc comment or tagged values.
 * Static methods get a body that only throws. Parameter types are resolved first through the
 * model's class dictionary, then through collection syntax, then through ParameterNullableHandler,
 * and finally through the base class's language-specific type mapping.
 */
using System;
using System.CodeDom;
using System.Collections.Generic;

namespace Eco.ModelLayer.CodeGen {
   /// <summary>
   /// Generates methods
   /// </summary>   
   internal class MethodGenerator : MemberGenerator {
      /// <summary>
      /// The model method being generated; it is also returned as Element, so the base helpers for
      /// visibility, attributes and type-dictionary lookups all work on it.
      /// </summary>
      private Method method;
      private IList<String> imports;
      /// <summary>
      /// Model classes keyed by name. A parameter whose type name is a key here is referenced by
      /// its fully qualified class name instead of going through the type dictionary.
      /// </summary>
      private Dictionary<String, Class> allClasses;
      
      /// <summary>
      /// Generates a method
      /// </summary>
      /// <param name="targetLanguage">The target programming language</param>
      /// <param name="method">The method</param>
      /// <param name="imports">The namespace imports</param>
      /// <param name="DoCanTriggerMethod">If true, a CanTrigger method is generated for the method</param>
      public MethodGenerator(Method method, TargetLanguage targetLanguage, IList<String> imports, Dictionary<String, Class> allClasses, bool DoCanTriggerMethod)
        : this( method, targetLanguage, imports, allClasses ) {
        // Set after the chained constructor has stored the method, imports and classes.
        _isCanTriggerMethod = DoCanTriggerMethod;
      }
      /// <summary>
      /// When true, GenerateMember emits the bool-returning CanTrigger companion instead of the
      /// forwarding method.
      /// </summary>
      private bool _isCanTriggerMethod = false;

      public MethodGenerator(Method method, TargetLanguage targetLanguage, IList<String> imports, Dictionary<String, Class> allClasses)
         : base(targetLanguage) {
         this.method = method;
         this.imports = imports;
         this.allClasses = allClasses;
      }

      /// <summary>
      /// Generate a method
      /// </summary>
      public override CodeTypeMember GenerateMember() {
         // The suffix keeps the companion distinct from the regular method it shadows; e.g.
         // "Approve" becomes "Approve_CanTrigger".
         string methodname = method.RuntimeName;
         if (_isCanTriggerMethod)
           methodname += "_CanTrigger";
         CodeMemberMethod methodMember = new CodeMemberMethod() { 
            Name = methodname, 
            Attributes = GenerateVisibility(method.Visibility) 
         };
         if (method.IsAbstract)
            methodMember.Attributes |= MemberAttributes.Abstract;
         if (method.IsOverride)
            methodMember.Attributes |= MemberAttributes.Override;
         // A method that is neither virtual, abstract, override nor static is marked Final so the
         // emitted member is non-virtual; a sealed method is also marked Final.
         if (method.IsSealed || ( !method.IsVirtual && !method.IsAbstract && !method.IsOverride && !method.IsStatic ) )
            methodMember.Attributes |= MemberAttributes.Final;
         if (method.IsStatic)
            methodMember.Attributes |= MemberAttributes.Static;
         // The CanTrigger variant returns bool whatever the model method returns. A method without
         // a ReturnParameter keeps CodeDOM's default void return type.
         if (_isCanTriggerMethod)
           methodMember.ReturnType = new CodeTypeReference(typeof(bool));
         else if(method.ReturnParameter != null)
            methodMember.ReturnType = GenerateParameterType(method.ReturnParameter, false, imports);
         if (method.IsNew)
            methodMember.Attributes |= MemberAttributes.New;
         foreach(Parameter param in method.Parameter) {
            // Return-direction parameters are described by ReturnParameter, so they are skipped
            // here and again in the argument list below, which keeps the declaration and the
            // forwarded call in the same order.
            if (param.Kind == ParameterDirectionKind.Return)
               continue;
            methodMember.Parameters.Add(new CodeParameterDeclarationExpression( GenerateParameterType(param, false, imports), param.RuntimeName));
         }
         if (!_isCanTriggerMethod)
           methodMember.CustomAttributes.Add(GenerateUmlElementAttribute(null));

         if (method.IsQuery)
            methodMember.CustomAttributes.Add(GenerateUmlAttribute("isQuery", new CodePrimitiveExpression(method.IsQuery)));
         if (!_isCanTriggerMethod)//remove comments and tv from dynamic CanTrigger method
         {
         CodegenUtils.GenerateDocComment(method, methodMember.Comments);
         CodegenUtils.GenerateTaggedValues(method, methodMember.CustomAttributes);
      }

         // Prepare the method body
         var dispatcherCode = new CodeMethodInvokeExpression(new CodeThisReferenceExpression(), "AsIObject");
         // Collects the same parameters as the declaration, in the same order, so each argument
         // lands at the position the model defines.
         var paramList = new List<Parameter>();
         foreach ( var parameter in method.Parameter ) {
            if ( parameter.Kind == ParameterDirectionKind.Return )
               continue;
            paramList.Add( parameter );
         }
         var paramArray = new CodeExpression[paramList.Count];
         for ( var i = 0; i < paramList.Count; i++ ) {
            var arg = new CodeArgumentReferenceExpression( paramList[i].RuntimeName );
            paramArray[i] = arg;
         }
         // The arguments are boxed into new object[] { a, b, ... }; with no parameters this is an
         // empty array.
         var paramArr = new CodeArrayCreateExpression( new CodeTypeReference( typeof( object ) ), paramArray );

         // A static method has no instance to call AsIObject on, so its body is a single throw
         // statement and no invoke is emitted.
         if (method.IsStatic) {
            CodeThrowExceptionStatement exceptionExecute = new CodeThrowExceptionStatement( new CodeObjectCreateExpression( new CodeTypeReference(typeof(Exception)), new CodePrimitiveExpression("Impossible for NorviRen to execute static method from code-call if the method is implemented with ocl. Due to missing serviceprovider. Please either implement static in code - or call ocl implementation from ocl") ) );
            methodMember.Statements.Add(exceptionExecute);
            return methodMember;
         }
         else {

            var invokeMethod = new CodeMethodInvokeExpression( dispatcherCode, "Invoke", new CodePrimitiveExpression( method.RuntimeName ), paramArr );
            if (_isCanTriggerMethod) {
              // Replaces the Invoke expression built just above. CanTrigger receives the same name
              // and arguments, and its object result is cast to bool.
              invokeMethod = new CodeMethodInvokeExpression( dispatcherCode, "StateMachine.CanTrigger", new CodePrimitiveExpression( method.RuntimeName ), paramArr );
              var methodResult = new CodeVariableDeclarationStatement(typeof(object),"result",invokeMethod);
              methodMember.Statements.Add(methodResult);
              CodeExpression castExpr = new CodeCastExpression(typeof(Boolean), new CodeVariableReferenceExpression("result"));
              CodeStatement returnCasted = new CodeMethodReturnStatement(castExpr);
              methodMember.Statements.Add(returnCasted);
            } else {
              // Invoke yields object, so it is stored in a local named result and cast to the
              // return type set earlier from ReturnParameter; e.g. an int return gives "object
              // result = ...Invoke(...); return (int)result;". Without a return type, the call is
              // the body's only statement.
              if ( method.ReturnParameter != null ) {
                var methodResult = new CodeVariableDeclarationStatement( typeof( object ), "result", invokeMethod );
                methodMember.Statements.Add( methodResult );

                /* Cast result to original type */
                var castedExpr = new CodeCastExpression( methodMember.ReturnType, new CodeVariableReferenceExpression( "result" ) );
                var castedReturn = new CodeMethodReturnStatement( castedExpr );
                methodMember.Statements.Add( castedReturn );
              } else
                methodMember.Statements.Add( invokeMethod ); //last statement in method
            }
         return methodMember;
      }
      }

      /// <summary>
      /// Generate the correct type (with nullable handling) for this parameter
      /// </summary>
      /// <param name="param">The parameter</param>
      /// <param name="nullable">If true, type will be marked as nullable</param>
      /// <param name="imports">The namespace imports</param>
      private CodeTypeReference GenerateParameterType(Parameter param, bool nullable, IList<string> imports) {
         /* If it's an internal class use it as type - otherwise try drilling down 
          */
         if (param.Type == null)
            return GenerateLanguageSpecificType("System.Boolean", nullable, imports);
         // An exact name match against the model classes wins. The reference is built by GetFQN
         // relative to the owning package of the method.
         if(allClasses.ContainsKey(param.Type.Name))
            return new CodeTypeReference(GetFQN(allClasses[param.Type.Name], method.OwningPackage));
         else {
            // Matches "collection(" in any letter case and looks up the text between the first "("
            // and the following ")"; e.g. "Collection(Order)" yields IList<Ns.Order>, where Ns is
            // the class's effective namespace. If that name is not a model class, the code falls
            // through to the general mapping.
            if(param.Type.Name.ToLower().StartsWith("collection(")) {
               string[] p1 = param.Type.Name.Split('(');
               string[] p2 = p1[1].Split(')');
               string nm = p2[0];
               if(this.allClasses.ContainsKey(nm)) {
                  Class cls = this.allClasses[nm];
                  return new CodeTypeReference("IList<" + cls.Package_.EffectiveNameSpace + "."+ cls.RuntimeName + ">");
               }
            }
            string typName = param.Type.RuntimeName;
            // The element's service provider supplies the type dictionary for the nullable-aware
            // conversion, and the resulting name then goes through the base mapping.
            if (Element.AsIObject() != null) {
               typName = ParameterNullableHandler.GetParameterType_HandlesNullables(param, Element.AsIObject().ServiceProvider);
            }
            return GenerateLanguageSpecificType(typName, nullable, imports);
         }
      }

      public override ModelElement Element {
         get { return method; }
      }
   }
   /// <summary>
   /// Returns the string to use as parameter type, taking care of nullables
   /// </summary>
   public class ParameterNullableHandler {
      /// <summary>
      /// Generate the correct parameter type for this ecoparam, taking care of nullables
      /// </summary>
      public static string GetParameterType_HandlesNullables(Parameter ecoparam, Eco.ObjectRepresentation.IEcoServiceProvider sp) {
         var dictionary = sp.GetEcoService<TypeDictionary>();
         string result = "";

         TypeDictionaryEntry de = null;
         // A missing type defaults to System.Boolean, the same fallback GenerateParameterType
         // uses.
         if(ecoparam.Type == null)
            result = "System.Boolean"; //UML2 changed: Return params are often empty, because they can just be set to empty. Type must default to something on return...
         else {
            string t = ecoparam.Type.Name;
            var isNullable = false;
            // A trailing "?" marks the type as nullable. It is removed and the base name is
            // resolved through LookupDatatype; the length check leaves a lone "?" untouched.
            if(t.Length > 1 && t[t.Length - 1] == '?') {
               t = t.Substring(0, t.Length - 1);
               t = TypeDictionary.LookupDatatype(t, sp).Name;
               isNullable = true;
            }


            // A dictionary entry with a CLR type gives that type's full name. Otherwise the
            // original name, including any "?", is used with its generic separators adjusted.
            de = dictionary.GetType(t);
            if(de != null && de.Type != null)
               result = de.Type.FullName;
            else
               result = PossibleGenericTypeMassage(ecoparam.Type.Name);
            // A nullable dictionary type returns the short type name wrapped in Nullable; e.g.
            // Int32 gives "Nullable<Int32>".
            if(isNullable && de != null && de.Type != null) {
               return "Nullable<" + de.Type.Name + ">";
            }
            else {
               // A name the dictionary does not know and that is written "Collection(X)" is
               // rewritten to "IList<X>" by text replacement of every "Collection(" and ")".
               if(de == null && t.StartsWith("Collection(")) {
                  return t.Replace("Collection(", "IList<").Replace(")", ">");
               }
            }
         }
         return result;
      }

      private static string PossibleGenericTypeMassage(string p) {
         // For generic type strings every ';' becomes ','; e.g. "Dictionary<string;int>" becomes
         // "Dictionary<string,int>".
         if(IsGenericParamType(p))
            return p.Replace(';',',');
         else
            return p;
      }

      /// <summary>
      /// Detects if this typestring describes a generic type
      /// </summary>
      public static bool IsGenericParamType(string parameterType) {
         // Only checks that both angle brackets appear somewhere in the string, not their order or
         // nesting.
         if(parameterType.Contains("<")&& parameterType.Contains(">"))
            return true;
         else
            return false;
      }

   }
}
