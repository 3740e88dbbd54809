using System.CodeDom;
using System.Collections.Generic;

using Eco.UmlRt;
using static Eco.UmlRt.UmlTaggedValues;
using Eco.UmlRt.Impl;
using System;

namespace Eco.ModelLayer.CodeGen { 
   /// <summary>
   /// Generates outer links
   /// </summary>
   internal class OuterLinkGenerator : PropertyGenerator {
      private AssociationEnd assocEnd;

      /// <summary>
      /// Generates outer links
      /// </summary>
      /// <param name="targetLanguage">The target programming language</param>
      /// <param name="assocEnd">The association end</param>
      /// <param name="imports">The namespace imports</param>
      /// <param name="fxCopCompliant">If true, output is FxCop compliant</param>
      public OuterLinkGenerator(AssociationEnd assocEnd, TargetLanguage targetLanguage, IList<string> imports, bool fxCopCompliant)
         : base(targetLanguage, imports, fxCopCompliant) {
         this.assocEnd = assocEnd;
      }

      /// <summary>
      /// Name of this link property
      /// </summary>
      public override string PropertyName {
         get {
            string link_role_name = assocEnd.GetTaggedValue(EcoTaggedValues.LinkRoleName.Tag);
            // Any value other than "<Default>" is taken directly as the property name.
            if(link_role_name != "<Default>")
               return link_role_name; //EA - modeling tool uses Link_Role as a means of specifying property name
            else { //violation on Uml standard are now corrected in NorviRen generateder code, handling case where rolealias from a type is same as class name on other side(typealias from multiplicity). suffixes Type to roleAlias
               link_role_name = assocEnd.Association.Class.RuntimeName;
               // When the two participants are related by inheritance, the association class name
               // alone could clash between the two sides, so the end's own name is prefixed. For
               // example, role "Parent" and class "Link" give "ParentLink".
               if(assocEnd.Participant.IsA(assocEnd.OtherEnd.Participant) || assocEnd.OtherEnd.Participant.IsA(assocEnd.Participant))
                  link_role_name = assocEnd.RuntimeName + link_role_name;
               return link_role_name;
            }
         }
      }

      /// <summary>
      /// Returns the association end
      /// </summary>
      public override ModelElement Element {
         get { return assocEnd; }
      }

      /// <summary>
      /// Returns false
      /// </summary>
      public override bool IsDerived {
         get { return false; }
      }

      /// <summary>
      /// Returns false
      /// </summary>
      public override bool IsReverseDerived {
         get { return false; }
      }

      /// <summary>
      /// Returns false
      /// </summary>
      public override bool IsSettable {
         get { return false; }
      }

      // There is no member index for outer links
      /// <summary>
      /// Returns false
      /// </summary>
      public override bool IncludeInGetMemberByIndex {
         get { return false; }
      }

      // There is no member index for outer links
      /// <summary>
      /// Returns false
      /// </summary>
      public override bool IncludeInSetMemberByIndex {
         get { return false; }
      }

      public override bool HasDerivationOCL {
         get { return false; }
      }

      /// <summary>
      /// Generates the Getter for an Association End.
      /// </summary>
      private void GenerateAssociationEndGetter( AssociationEnd assocEnd, CodeMemberProperty prop ) {
         CodeExpression indexExpr = GenerateGetMemberByIndex(PropertyName, OuterLinkPropertyType);
         var returnStmt = new CodeMethodReturnStatement(indexExpr);
         prop.GetStatements.Add(returnStmt);
      }

      private CodeTypeReference OuterLinkPropertyType {
         get {
            IMultiplicity mult = MultiplicityImpl.GetMultiplicity( assocEnd.Multiplicity );
            var typeReferenceExpr = new CodeTypeReference( GetFQN( assocEnd.Association.Class, AssocEndOwner.Package_ ) );
            // A multi-valued end gives IEcoList<AssocClass>, and a single end gives the
            // association class itself.
            if ( !mult.IsSingle ) {
               var target = new CodeTypeReference( "IEcoList" );
               target.TypeArguments.Add( typeReferenceExpr );
               typeReferenceExpr = target;
            }
            return typeReferenceExpr;
         }
      }

      /// <summary>
      /// Generate the OuterLink code.
      /// </summary>
      public override CodeTypeMember GenerateMember() {
         var prop = new CodeMemberProperty();
         prop.Name = PropertyName;
         // The link property is always non-virtual and read-only, with only a getter.
         prop.Attributes = GenerateVisibility(assocEnd.Visibility) | MemberAttributes.Final;
         prop.Type = OuterLinkPropertyType;
         GenerateAssociationEndGetter(assocEnd, prop);
         // The attribute ties the property back to the other end's participant by this property
         // name, so it must use the same PropertyName as the getter.
         prop.CustomAttributes.Add(GenerateUmlAttribute("AssociationEndOuter", GenerateLoopbackIndexRef(assocEnd.OtherEnd.Participant.RuntimeName, PropertyName)));
         return prop;
      }

      /// <summary>
      /// Always returns false
      /// </summary>
      public override bool HasUserCode {
         get { return false; }
      }

      /// <summary>
      /// Owner of this link
      /// </summary>
      private Class AssocEndOwner {
         get { return assocEnd.OtherEnd.Participant; }
      }

      protected override Classifier PropertyType {
         get { return assocEnd.Association.Class; }
      }

   }
}
