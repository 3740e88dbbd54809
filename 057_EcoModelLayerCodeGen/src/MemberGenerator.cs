using System;
using System.CodeDom;
using System.Collections.Generic;
using Eco.UmlRt;

namespace Eco.ModelLayer.CodeGen {
   /// <summary>
   /// All MemberGenerators should inherit from this class.
   /// Contains helper methods plus the requirement to specifiy the type of ModelElement the ElementGenerator will generate code for.
   /// </summary>
   abstract internal class MemberGenerator : ElementGenerator {
      /// <summary>
      /// Generate a CodeTypeMember from the Element with which the MemberGenerator was initialized.
      /// </summary>
      abstract public CodeTypeMember GenerateMember();

      protected MemberGenerator(TargetLanguage targetLanguage)
         : base(targetLanguage) {
      }

      /// <summary>
      /// Convert canonical type to CodeTypeReference for nullable type
      /// </summary>
      /// <param name="canonicalName">Type to be converted to CodeTypeReference</param>
      /// <param name="nullable">Whether it should be nullable type</param>
      protected CodeTypeReference GenerateLanguageSpecificType(string canonicalName, bool nullable, IList<string> imports) {
         return GenerateLanguageSpecificType(canonicalName, nullable, null, imports);
      }
      
      /// <summary> 
      /// Returns the targetlanguage code to send to TypeDictionary when looking up the out-put-language type-name
      /// </summary> 
      private string LanguageCode {
         get {
            // These codes are the keys the TypeDictionary entries use for language-specific names.
            // An unknown language fails here instead of producing a wrong name.
            switch(this.TargetLanguage) { 
               case TargetLanguage.CSharp: return "C#";
               case TargetLanguage.VisualBasic: return "VB";
               case TargetLanguage.Oxygene: return "Oxygene";
               default: throw new InvalidOperationException("Unhandled language: " + this.TargetLanguage.ToString());
            }
         }
      }

      /// <summary>
      /// Returns the correct visibility string for C# setter visibility
      /// </summary>
      /// <param name="vis">The visibilityKind to convert to a string</param>
      public static String GetCorrectSetterVisibilityString(SetterVisibilityKind vis) {
          // Any unlisted kind, including Public, falls back to "public".
          switch (vis) {
              case SetterVisibilityKind.Private: return "private";
              case SetterVisibilityKind.Protected: return "protected";
              case SetterVisibilityKind.Package: return "internal";
              default: return "public";
          }
          }

      /// <summary>
      /// Convert typename to its nullable name
      /// </summary>
      private string MakeNullableType(string typename) {
         // C# and Visual Basic share the "?" suffix. Oxygene uses a prefix keyword instead.
         switch(this.TargetLanguage) {
            case TargetLanguage.CSharp:
            case TargetLanguage.VisualBasic: return typename + "?";
            case TargetLanguage.Oxygene: return "nullable " + typename;
            default: throw new InvalidOperationException("Unhandled language: " + this.TargetLanguage.ToString());
         }
      }

      /// <summary>
      /// Make language specific nullable wrapper type "NullAble of type
      /// </summary>
      /// <param name="typename">The name for which the fullWrapper type 'should be made</param>
      private string MakeFullNullableType(string typename) {
         switch (this.TargetLanguage) {
            case TargetLanguage.CSharp: return "Nullable<" + typename + ">";
            case TargetLanguage.VisualBasic: return "Nullable(Of " + typename + ")";
            case TargetLanguage.Oxygene: return "System.Nullable<" + typename + ">";
            default: throw new InvalidOperationException("Unhandled language: " + this.TargetLanguage.ToString());
         }
      }

      /// <summary>
      /// Lookup the typename in the cannonical list of builtin types, that should be mapped to the type in the target language
      /// </summary>
      /// <remarks>
      /// Note that after this code has been run, various more mappings might have been performed, so just checking this is not enough to 
      /// determine if a type is builtin as the type might later be put into a namespace.
      /// </remarks>
      private Type GetTypeFromCanonicalName(string canonicalName, IList<string> imports) {
         // The TypeDictionary is reached through the element's object runtime, so Element must be
         // an MdrSuper whose AsIObject gives a service provider that holds a TypeDictionary.
         var dictionary = Element.AsIObject().ServiceProvider.GetEcoService<TypeDictionary>();
         return CodegenUtils.GetTypeFromCanonicalName(canonicalName, imports, dictionary);
      }

      /// <summary>
      /// Convert canonical type to CodeTypeReference
      /// </summary>
      protected CodeTypeReference GenerateLanguageSpecificType(string canonicalName, bool nullable, CodeMemberProperty prop, IList<string> imports) {
         var dictionary = Element.AsIObject().ServiceProvider.GetEcoService<TypeDictionary>();

         //Strip off array specifiers and save them for later.
         int isArray = 0;
         // Each trailing "[]" adds one array rank, so "Int32[][]" becomes "Int32" with isArray 2.
         // The rank is added back after the base type is resolved, which lets the nullable and
         // dictionary lookups see only the element type.
         while (canonicalName.EndsWith("[]")) {
            canonicalName = canonicalName.Remove(canonicalName.Length - 2); //remove the two last characters
            isArray++;
         }

         //Generate type that's not an array
         CodeTypeReference result = GetNonArrayType(canonicalName, nullable, prop, imports, dictionary);
         //Put array back
         result.ArrayRank += isArray;
         return result;
      }

      private CodeTypeReference GetNonArrayType(string canonicalName, bool nullable, CodeMemberProperty prop, IList<string> imports, TypeDictionary td) {
         var typeEntry = td.GetType(canonicalName);
         Type t;
         t = this.GetTypeFromCanonicalName(canonicalName, imports);
         if(t != null) {
            // Only value types get a nullable wrapper. A reference type is already nullable and
            // keeps its plain type.
            if(nullable && t.IsValueType) {
               //If it's a value type we need to mark it as nullable
               //Look up language type. Assume that C# syntax can be used by default.
               String langType = (typeEntry != null) ? typeEntry.GetLanguageName(LanguageCode) : canonicalName;

               // When the dictionary has a language-specific name, it is used with the target's
               // nullable syntax, e.g. "int?" or "nullable Integer". Otherwise a generic
               // Nullable<> reference is built from the runtime type.
               if(!string.IsNullOrEmpty(langType))
                  return new CodeTypeReference(MakeNullableType(langType));
               else {
                  CodeTypeReference result = new CodeTypeReference(typeof(Nullable<>));
                  result.TypeArguments.Add(new CodeTypeReference(t));
                  return result;
               }
            }
            else {
               // A nullable reference type cannot be marked in the type name, so on a property the
               // AllowNULL tagged value is attached instead. With no property given, nothing
               // records the nullability.
               if (nullable && prop != null)
                  prop.CustomAttributes.Add(CodegenUtils.GenerateTaggedValue(EcoTaggedValues.AllowNULL.Tag, "True"));
               return new CodeTypeReference(t);
            }
         }
         else {
            // An unresolved name is passed through as written, with the nullable suffix applied
            // textually regardless of whether it is a value type.
            if(nullable)
               return new CodeTypeReference(MakeNullableType(canonicalName));
            else
               return new CodeTypeReference(canonicalName);
         }
      }

      /// <summary>
      /// Return the correct language type name for this CannonicalName and taking care of nullable 
      /// </summary>
      protected string GenerateLanguageSpecificTypeName(string canonicalName, bool nullable, IList<string> imports) {
         var dictionary = Element.AsIObject().ServiceProvider.GetEcoService<TypeDictionary>();
         var typeEntry = dictionary.GetType(canonicalName);
         Type t = this.GetTypeFromCanonicalName(canonicalName, imports);
         if(t != null) {
            string typeNameSpecialHandling = "";
            if (typeEntry != null)
               typeNameSpecialHandling = typeEntry.GetLanguageName(LanguageCode);
            // This mirrors GetNonArrayType but returns a string. When there is no language name,
            // the full wrapper form such as "Nullable<System.Int32>" is used, since t.FullName
            // carries no short alias.
            if(nullable && t.IsValueType) {
               if(!string.IsNullOrEmpty(typeNameSpecialHandling))
                  return MakeNullableType(typeNameSpecialHandling);
               else {
                  return MakeFullNullableType(t.FullName);
               }
            }
            else {
               if (!string.IsNullOrEmpty(typeNameSpecialHandling))
                  return typeNameSpecialHandling;
               else
                  return t.FullName;
            }
         }
         else {
            // An unresolved type always gets the full wrapper form when nullable, even if it is a
            // reference type.
            if(nullable)
               return MakeFullNullableType(canonicalName);
            else
               return canonicalName;
         }
      }
   }
}
