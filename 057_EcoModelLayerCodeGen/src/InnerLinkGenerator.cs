/*
 * Turns one association end of an association class into a typed property on the generated link
 * class. The generator reports the end as a plain, non-derived member that has no user code and
 * cannot be set. The property's getter reads the stored member through its index and returns it as
 * the participant type. An AssociationEndInner meta attribute ties the property to its loopback
 * index constant.
 */
using System.CodeDom;
using System.Collections.Generic;

namespace Eco.ModelLayer.CodeGen {
   /// <summary>
   /// Generates the inner links of an association class: on the link object, one single-valued,
   /// read-only property a participant, named as the association end that leads to it. The
   /// runtime holds them as members (AssociationEndInnerLink), so they have loopback indices.
   /// </summary>
   internal class InnerLinkGenerator : PropertyGenerator {
      private readonly AssociationEnd assocEnd;

      public InnerLinkGenerator(AssociationEnd assocEnd, TargetLanguage targetLanguage, IList<string> imports, bool fxCopCompliant)
         : base(targetLanguage, imports, fxCopCompliant) {
         this.assocEnd = assocEnd;
      }

      public override string PropertyName {
         get { return assocEnd.RuntimeName; }
      }

      public override ModelElement Element {
         get { return assocEnd; }
      }

      public override bool IsDerived {
         get { return false; }
      }

      public override bool IsReverseDerived {
         get { return false; }
      }

      public override bool IsSettable {
         get { return false; }
      }

      public override bool IncludeInGetMemberByIndex {
         get { return true; }
      }

      /// <summary>
      /// Left out of set-by-index because IsSettable is false, so the generated code has no writer
      /// for it.
      /// </summary>
      public override bool IncludeInSetMemberByIndex {
         get { return false; }
      }

      public override bool HasDerivationOCL {
         get { return false; }
      }

      public override bool HasUserCode {
         get { return false; }
      }

      protected override Classifier PropertyType {
         get { return assocEnd.Participant; }
      }

      public override CodeTypeMember GenerateMember() {
         var prop = new CodeMemberProperty();
         prop.Name = PropertyName;
         // Final keeps the generated property non-virtual.
         prop.Attributes = GenerateVisibility(assocEnd.Visibility) | MemberAttributes.Final;
         // Both GetFQN overloads give the full name, so the package argument does not change the
         // type written.
         prop.Type = new CodeTypeReference(GetFQN(assocEnd.Participant, assocEnd.Association.Package_));
         prop.GetStatements.Add(new CodeMethodReturnStatement(GenerateGetMemberByIndex(PropertyName, prop.Type)));
         // The index is referenced under the association class's runtime name and this property's
         // name.
         prop.CustomAttributes.Add(GenerateUmlAttribute("AssociationEndInner", GenerateLoopbackIndexRef(assocEnd.Association.Class.RuntimeName, PropertyName)));
         return prop;
      }
   }
}
