/*
 * Builds the CodeDOM compile units for one modeled class, so that a code provider can write it out
 * as a partial class in C#, Visual Basic or Oxygene. The constructor gathers the namespace imports
 * once. GenerateClass emits an empty partial shell. GenerateClassEco fills in the framework side:
 * attributes taken from the model, three constructors, the index-based member accessors, loopback
 * index constants, state-name constants, content plumbing for root classes, and the members
 * produced by attribute, method and association-end generators. GetMembers and GetProperties build
 * fresh generator objects on every enumeration, and all of them share the imports list and the
 * FxCop flag. Whether the class has an effective superclass decides, throughout, whether a
 * generated member overrides and delegates to its base or is declared here for the first time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.CodeDom;
using Eco.Subscription;
using Eco.ObjectImplementation;
using System.Reflection;
using System.ComponentModel;
using Eco.ObjectRepresentation;
using static Eco.UmlRt.UmlTaggedValues;
using Eco.UmlRt;

namespace Eco.ModelLayer.CodeGen {
  /// <summary>
  /// Turns a single model Class into generated code. The target language comes from the base
  /// ElementGenerator, and the FxCop flag, read from the class's package, changes member names,
  /// method casing and suppression attributes across every method below.
  /// </summary>
  class ClassGenerator : ElementGenerator {
    enum RegionMode { start, end };
    /// <summary>
    /// The model class being generated; every name, attribute and member emitted is read from it.
    /// </summary>
    readonly Class class_;
    readonly EcoModelLayerSpace space;
    /// <summary>
    /// Handed unchanged to every MethodGenerator created in GetMembers; it is assigned last in the
    /// constructor, because nothing before that point reads it.
    /// </summary>
    Dictionary<String, Class> allClasses;
    /// <summary>
    /// Fixed at construction from the class's package. It selects the names returned by the
    /// CodegenUtils name helpers and decides whether SuppressMessage attributes are emitted.
    /// </summary>
    readonly bool _fxCopCompliant;

    public Class Class {
      get { return class_; }
    }

    public override ModelElement Element {
        get { return Class; }
    }

    /// <summary>
    /// This same list object is passed by reference to every generator built in GetMembers and
    /// GetProperties. GenerateClassEco copies it into the namespace imports before enumerating
    /// those generators, so entries added to it afterwards do not reach that compile unit.
    /// </summary>
    List<string> imports = new List<string>();

    /// <summary>
    /// Fills Imports in a fixed order: the framework namespaces, the package's own namespace, then
    /// the class's and the package's comma-separated extra namespaces. Duplicates are not removed
    /// here.
    /// </summary>
    public ClassGenerator(Class class_, TargetLanguage targetLanguage, EcoModelLayerSpace space, Dictionary<String, Class> allClasses)
      : base(targetLanguage) {
      this.class_ = class_;
      this.space = space;
      // Must be set before the conditional import below reads it.
      _fxCopCompliant = CodegenUtils.GetFxCopCompliant(Class.Package_);
      Imports.Add("System");
      Imports.Add("System.Collections");
      Imports.Add("System.Collections.Generic");
      Imports.Add("System.ComponentModel");
      Imports.Add("System.CodeDom.Compiler");
      if (_fxCopCompliant)
        Imports.Add("System.Diagnostics.CodeAnalysis");
      Imports.Add("Eco.ObjectImplementation");
      Imports.Add("Eco.ObjectRepresentation");
      Imports.Add("Eco.Services");
      Imports.Add("Eco.Subscription");
      Imports.Add("Eco.UmlCodeAttributes");
      Imports.Add("Eco.UmlRt");
      // This entry is always equal to the namespace that GenerateClass and GenerateClassEco
      // declare, so both of them skip it when copying imports.
      Imports.Add(Class.Package_.EffectiveNameSpace);
      // Each piece is trimmed, and empty pieces are dropped. For example, "A.B, ,C" splits into
      // "A.B", " " and "C"; the blank middle piece is skipped, and "A.B" and "C" are added.
      string[] imports = Class.AdditionalNamespaces.Split(',');
      foreach (string import in imports)
        if (import.Trim() != "")
          Imports.Add(import.Trim());

      // Reuses the local array variable for the package-level list; the filtering is the same as
      // for the class-level list.
      imports = Class.Package_.AdditionalNamespaces.Split(',');
      foreach (string import in imports)
        if (import.Trim() != "")
          Imports.Add(import.Trim());
      // Stored by reference, so later changes to the dictionary made by the caller are visible to
      // the method generators.
      this.allClasses = allClasses;
    }

    /// <summary>
    /// Adds a region marker as a snippet member at the current end of classType.Members. For
    /// description "Constructors", C# gets "#region *** Constructors ***" after Indent(2), and VB
    /// gets #Region "*** Constructors ***" with no indent. Targets other than these two get no
    /// marker at all, so Oxygene output has no regions. Callers pair every start with an end that
    /// uses the same description.
    /// </summary>
    private void AddRegionDirective(CodeTypeDeclaration classType, RegionMode mode, string description) {
      const string commentBorder = "*** ";
      const string commentDescription = commentBorder + "{0} ***";
      string comment = string.Format(commentDescription, description);

      // C# accepts trailing text after #region and #endregion, so the same decorated text is
      // repeated on the closing line.
      if (TargetLanguage == TargetLanguage.CSharp) {
        if (mode == RegionMode.start)
          classType.Members.Add(new CodeSnippetTypeMember(CodegenUtils.Indent(2) + "#region " + comment));
        else
          classType.Members.Add(new CodeSnippetTypeMember(CodegenUtils.Indent(2) + "#endregion " + comment));
      } else if (TargetLanguage == TargetLanguage.VisualBasic) {
        // VB requires the region name as a quoted string, so the text is wrapped in quotes.
        if (mode == RegionMode.start)
          classType.Members.Add(new CodeSnippetTypeMember("#Region \"" + comment + "\""));
        else
          classType.Members.Add(new CodeSnippetTypeMember("#End Region \"" + comment + "\""));
      }
      
    }

    /// <summary>
    /// Emits a parameterless constructor that creates an object with no service provider: it stores
    /// a new EcoOfflineValues in the content member and then calls the ObjectCreated partial
    /// method. Unlike the other two constructors, it takes its visibility from
    /// ConstructorVisibility even for abstract classes.
    /// </summary>
    public CodeConstructor GenerateOfflineConstructor() {
      CodeConstructor constructor = new CodeConstructor();
      if (_fxCopCompliant) {
        // The generated body calls ObjectCreated from a constructor, which is what the named rule
        // reports. The suppression is emitted only when the package asks for FxCop compliance.
        CodegenUtils.AddSuppression(constructor, "Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors");
      }

      // Access comes from the model's ConstructorVisibility through the base class's
      // GenerateVisibility.
      constructor.Attributes = GenerateVisibility(Class.ConstructorVisibility);
      constructor.Comments.Add(new CodeCommentStatement("<summary>", true));
      constructor.Comments.Add(new CodeCommentStatement("Creates an Offline object. Can for example be used by MVC runtime to pass values", true));
      constructor.Comments.Add(new CodeCommentStatement("This is type equivalent to the eco object in everyway - but has none of the eco services", true));
      constructor.Comments.Add(new CodeCommentStatement("It does however implement INotifyPropertyChanged and INotifyCollectionChanged", true));
      constructor.Comments.Add(new CodeCommentStatement("</summary>", true));

      // The content member's name depends on the FxCop flag, so it is always looked up through
      // CodegenUtils rather than written literally.
      CodePropertyReferenceExpression contentPropertyReferenceExpression
        = new CodePropertyReferenceExpression(new CodeThisReferenceExpression(), CodegenUtils.GetNameOfecoContent(_fxCopCompliant));

      // The type is referenced by name only; it must be resolvable through the generated file's
      // imports.
      CodeObjectCreateExpression createContent =
        new CodeObjectCreateExpression(new CodeTypeReference("EcoOfflineValues"));

      CodeAssignStatement assignment =
        new CodeAssignStatement(contentPropertyReferenceExpression, createContent);
      // The content must be assigned before ObjectCreated runs, so that user code in that partial
      // method already sees a populated content member.
      constructor.Statements.Add(assignment);

      // A bare CodeMethodInvokeExpression added to Statements is emitted as an expression
      // statement, here "this.ObjectCreated();".
      constructor.Statements.Add(new CodeMethodInvokeExpression(
                                   new CodeThisReferenceExpression(),
                                   "ObjectCreated"
                                   ));

      CodegenUtils.GenerateGeneratedCodeAttribute(constructor.CustomAttributes);
      return constructor;
    }

    /// <summary>
    /// Emits the constructor that takes an IEcoServiceProvider. For a root class in C#, the body
    /// is: Initialize(serviceProvider); try { ObjectCreated(); } catch {
    /// Deinitialize(serviceProvider); throw; }. A subclass instead passes serviceProvider to its
    /// base constructor and then wraps its own ObjectCreated call the same way, so each level's
    /// catch undoes that level's setup before the exception continues outward.
    /// </summary>
    public CodeConstructor GeneratePublicConstructor() {
      CodeConstructor constructor = new CodeConstructor();
      if (_fxCopCompliant) {
        CodegenUtils.AddSuppression(constructor, "Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors");
      }

      // The parameter name "serviceProvider" is referenced by name in the statements below, so it
      // must not be renamed on its own.
      constructor.Parameters.Add(new CodeParameterDeclarationExpression(typeof(IEcoServiceProvider), "serviceProvider"));

      // Only the root class calls Initialize directly; a subclass reaches it through the chain of
      // base constructors, which end at the root's version of this same constructor.
      if (Class.EffectiveSuperClass != null)
        constructor.BaseConstructorArgs.Add(new CodeVariableReferenceExpression("serviceProvider"));
      else
        constructor.Statements.Add(new CodeMethodInvokeExpression(
                                     new CodeThisReferenceExpression(),
                                     "Initialize",
                                     new CodeVariableReferenceExpression("serviceProvider")));

      // An abstract class cannot be instantiated directly, so its constructor is protected and is
      // callable only from subclass constructors.
      if (class_.IsAbstract)
        constructor.Attributes = MemberAttributes.Family;
      else
        constructor.Attributes = GenerateVisibility(Class.ConstructorVisibility);

      // The try block holds only ObjectCreated, so a failure in Initialize or in the base
      // constructor is not caught here.
      CodeTryCatchFinallyStatement trycatch = new CodeTryCatchFinallyStatement();
      trycatch.TryStatements.Add(new CodeMethodInvokeExpression(
                                   new CodeThisReferenceExpression(),
                                   "ObjectCreated"
                                   ));


      // The catch clause has no exception type, so it catches every exception thrown from
      // ObjectCreated.
      CodeCatchClause catchclause = new CodeCatchClause();
      catchclause.Statements.Add(new CodeMethodInvokeExpression(
                                   new CodeThisReferenceExpression(),
                                   GetNameOfDeInitializeMethod(),
                                   new CodeVariableReferenceExpression("serviceProvider")
                                   ));
      // A CodeThrowExceptionStatement without an expression emits a bare rethrow, which keeps the
      // original exception and its stack trace.
      catchclause.Statements.Add(new CodeThrowExceptionStatement());
      trycatch.CatchClauses.Add(catchclause);
      constructor.Statements.Add(trycatch);

      CodegenUtils.GenerateGeneratedCodeAttribute(constructor.CustomAttributes);
      return constructor;
    }

    /// <summary>
    /// Both the call in GeneratePublicConstructor and the declaration in GenerateDeinitialize take
    /// the name from here, so the two always match for either setting of the flag.
    /// </summary>
    string GetNameOfDeInitializeMethod() {
        if (_fxCopCompliant)
            return "DeInitialize";
        else
            return "Deinitialize";
        }

    /// <summary>
    /// Emits the constructor that receives an existing IContent and ends by calling ObjectFetched
    /// instead of ObjectCreated. The doc comment is written into the generated output, not here.
    /// </summary>
    public CodeConstructor GenerateInternalConstructor() {
      CodeConstructor constructor = new CodeConstructor();
      if (_fxCopCompliant) {
        CodegenUtils.AddSuppression(constructor, "Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors");
      }

      constructor.Comments.Add(new CodeCommentStatement("<summary>", true));
      constructor.Comments.Add(new CodeCommentStatement("For framework internal use only", true));
      constructor.Comments.Add(new CodeCommentStatement("Constructor public for one reason only; to avoid need for ReflectionPermission in reduced trust", true));
      constructor.Comments.Add(new CodeCommentStatement("</summary>", true));


      // The parameter name "content" is referenced by name in the statements below.
      constructor.Parameters.Add(new CodeParameterDeclarationExpression(typeof(IContent), "content"));

      // Subclasses hand the content to the base constructor, so only the root class assigns the
      // field and runs the check; every level still calls its own ObjectFetched afterwards.
      if (Class.EffectiveSuperClass != null)
        constructor.BaseConstructorArgs.Add(new CodeVariableReferenceExpression("content"));
      else {
        // The field must be set before AssertLoopbackUnassigned and ObjectFetched run, because
        // both operate on the object that now holds this content.
        constructor.Statements.Add(new CodeAssignStatement(
                                     new CodePropertyReferenceExpression(
                                       new CodeThisReferenceExpression(),
                                       CodegenUtils.GetNameOfecoContent(_fxCopCompliant)),
                                     new CodeVariableReferenceExpression("content")));
        // Called on the incoming content object itself, right after it has been stored in the
        // field.
        constructor.Statements.Add(new CodeMethodInvokeExpression(
                                     new CodeVariableReferenceExpression("content"),
                                     "AssertLoopbackUnassigned"));
      }
      // Added after the superclass branch, so it runs for root classes and subclasses alike.
      constructor.Statements.Add(new CodeMethodInvokeExpression(
                                   new CodeThisReferenceExpression(),
                                   "ObjectFetched"));

     

      // Non-abstract classes get a public constructor regardless of ConstructorVisibility;
      // abstract ones get a protected constructor.
      if (class_.IsAbstract)
        constructor.Attributes = MemberAttributes.Family;
      else
        constructor.Attributes = MemberAttributes.Public;

      CodegenUtils.GenerateGeneratedCodeAttribute(constructor.CustomAttributes);
      return constructor;
    }

    /// <summary>
    /// Emits set_MemberByIndex(int index, object value). The switch and its default label are
    /// emitted only when at least one property takes part; otherwise the body is only the fallback.
    /// For a C# root class with one included property, the output is "switch(index) {", that
    /// property's clause, "default:", throw new IndexOutOfRangeException(), "}". A subclass
    /// replaces the throw with base.set_MemberByIndex(index, value) followed by "break;".
    /// </summary>
    private CodeMemberMethod GenerateSetMemberByIndex() {
      // This pre-scan builds a complete set of property generators that is then discarded; they
      // are rebuilt for the real pass below.
      bool includesProps = false;
      foreach (PropertyGenerator member in GetProperties()) {
        if (member.IncludeInSetMemberByIndex) {
          includesProps = true;
          break;
        }
      }

      // A method set to Public with no Final flag is emitted by CodeDOM as virtual, which lets the
      // subclass versions below override it.
      CodeMemberMethod setMemberByIndex = new CodeMemberMethod();
      setMemberByIndex.Name = "set_MemberByIndex";
      setMemberByIndex.Attributes = MemberAttributes.Public;


      // A VB subclass method is an Overrides of a base member that already has the Implements
      // clause, so the clause is added only to root classes or to other languages.
      if (Class.EffectiveSuperClass == null || TargetLanguage != TargetLanguage.VisualBasic)
        setMemberByIndex.ImplementationTypes.Add(new CodeTypeReference(typeof(ILoopBack)));
      // With a superclass, the superclass's generated method of the same name is the one being
      // overridden.
      if (Class.EffectiveSuperClass != null)
        setMemberByIndex.Attributes |= MemberAttributes.Override;
      setMemberByIndex.Parameters.Add(new CodeParameterDeclarationExpression(typeof(int), "index"));
      setMemberByIndex.Parameters.Add(new CodeParameterDeclarationExpression(typeof(object), "value"));

      // The switch opener, the clauses and the default label all depend on includesProps, so the
      // fallback below is either the default section or the whole method body.
      if (includesProps) {
        switch (TargetLanguage) {
          case TargetLanguage.CSharp:
            setMemberByIndex.Statements.Add(new CodeSnippetStatement(CodegenUtils.Indent(3) + "switch(index) {"));
            break;
          case TargetLanguage.VisualBasic:
            setMemberByIndex.Statements.Add(new CodeSnippetStatement(CodegenUtils.Indent(3) + "Select Case index"));
            break;
          case TargetLanguage.Oxygene:
            // The Oxygene opener uses a smaller indent and an explicit newline, unlike the C# and
            // VB lines.
            setMemberByIndex.Statements.Add(new CodeSnippetStatement(CodegenUtils.Indent(1) + "case &index of" + Environment.NewLine));
            break;
        }
        foreach (PropertyGenerator member in GetProperties()) {
          if (member.IncludeInSetMemberByIndex)
            member.GenerateSetMemberByIndexSwitchClause(setMemberByIndex.Statements);
        }
        // The default label is written just before the fallback that follows, so the base call or
        // the throw becomes the body of the default section.
        switch (TargetLanguage) {
          case TargetLanguage.CSharp:
            setMemberByIndex.Statements.Add(new CodeSnippetStatement(CodegenUtils.Indent(3) + "default:"));
            break;
          case TargetLanguage.VisualBasic:
            setMemberByIndex.Statements.Add(new CodeSnippetStatement(CodegenUtils.Indent(3) + "Case Else"));
            break;
          case TargetLanguage.Oxygene:
            setMemberByIndex.Statements.Add(new CodeSnippetStatement(CodegenUtils.Indent(3) + "else" + Environment.NewLine));
            break;
      }
      }

      // Indices that this class does not handle are forwarded to the superclass, whose index range
      // comes before this class's range (see GenerateLoopbackIndices).
      if (Class.EffectiveSuperClass != null) {
        setMemberByIndex.Statements.Add(new CodeMethodInvokeExpression(
                                          new CodeBaseReferenceExpression(), "set_MemberByIndex",
                                          new CodeArgumentReferenceExpression("index"),
                                          new CodeArgumentReferenceExpression("value")));
      } else {
        // IndexOutOfRangeException is one of the exception types that the named rule reports when
        // code throws it.
        if (_fxCopCompliant) {
          CodegenUtils.AddSuppression(setMemberByIndex, "Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes");
        }
        setMemberByIndex.Statements.Add(
          new CodeThrowExceptionStatement(
            new CodeObjectCreateExpression(typeof(IndexOutOfRangeException))));
      }

      // Closes the switch only when it was opened above, so the snippets stay balanced.
      if (includesProps) {
        switch (TargetLanguage) {
          case TargetLanguage.CSharp:
            // In C# a default section must not fall through its end. A throw ends the section by
            // itself, but the base call does not, so "break;" is added only in the subclass case.
            if (Class.EffectiveSuperClass != null)
              setMemberByIndex.Statements.Add(new CodeSnippetStatement(CodegenUtils.Indent(4) + "break;"));
            setMemberByIndex.Statements.Add(new CodeSnippetStatement(CodegenUtils.Indent(3) + "}"));
            break;
          case TargetLanguage.VisualBasic:
            setMemberByIndex.Statements.Add(new CodeSnippetStatement(CodegenUtils.Indent(3) + "End Select"));
            break;
          case TargetLanguage.Oxygene:
            setMemberByIndex.Statements.Add(new CodeSnippetStatement(CodegenUtils.Indent(1) + "end;" + Environment.NewLine));
            break;
        }
      }

      CodegenUtils.GenerateGeneratedCodeAttribute(setMemberByIndex.CustomAttributes);
      return setMemberByIndex;
    }

    private IEnumerable GetMembers() {
      List<Feature> lf = new List<Feature>();
      lf.AddRange(class_.Feature);
      // Sorting with FeatureComparer makes the output order depend on the comparer, not on the
      // order of features in the model.
      lf.Sort(new FeatureComparer());

      foreach (Feature feature in lf) {
        // The exception message names the owning class and the attribute, for example "attribute
        // Person.Age has no type".
        if (feature is Attribute) {
          if (((Attribute)feature).AttributeType == "")
            throw new InvalidOperationException(String.Format("Unable to generate code, attribute {0}.{1} has no type", feature.Owner.Name, feature.Name));
          yield return new AttributePropertyGenerator((Attribute)feature, TargetLanguage, imports, _fxCopCompliant);
        } else if (feature is Method) {
          Method m = feature as Method;
          // Methods that are not marked IsAutoGenerated produce no generator at all.
          if (m.IsAutoGenerated) {
            yield return new MethodGenerator((Method) feature, TargetLanguage, imports, allClasses);
            // A trigger method yields a second MethodGenerator for the same method, built with the
            // extra true argument. This happens when the IsTrigger tagged value is set or when any
            // Trigger entries exist.
            if (m.GetTaggedValueBool(EcoTaggedValues.IsTrigger.Tag) || m.Trigger.Count > 0)
              yield return new MethodGenerator((Method) feature, TargetLanguage, imports, allClasses, true);
          }
        }
      }

      // The class's own ends are walked, but their OtherEnd is collected; the far end is the role
      // this class navigates to, so it is what becomes a property here.
      List<AssociationEnd> otherEnds = new List<AssociationEnd>();
      foreach (AssociationEnd ae in class_.AssociationEnd)
        otherEnds.Add(ae.OtherEnd);
      otherEnds.Sort(new AssocEndComparer());

      foreach (AssociationEnd ae in otherEnds) {

        // Non-navigable far ends produce nothing.
        if (ae.IsNavigable) {
          yield return new AssociationEndPropertyGenerator(ae, TargetLanguage, imports, _fxCopCompliant);
          // When the association has an association class, the far end also gets an
          // OuterLinkGenerator for the link object.
          if (ae.Association.Class != null)
            yield return new OuterLinkGenerator(ae, TargetLanguage, imports, _fxCopCompliant);
        }
      }

      // Only a class that is itself an association class has Association set; it gets one
      // InnerLinkGenerator per end, index 1 first and then index 0.
      if (class_.Association != null) {
        yield return new InnerLinkGenerator(class_.Association.AssociationEnd[1], TargetLanguage, imports, _fxCopCompliant);
        yield return new InnerLinkGenerator(class_.Association.AssociationEnd[0], TargetLanguage, imports, _fxCopCompliant);
      }
    }

    /// <summary>
    /// Yields the same attribute, association-end and link generators as GetMembers, in the same
    /// order, but skips methods and does not check for untyped attributes. It is enumerated several
    /// times per class, and each pass creates new generator objects. The loopback index constants
    /// are assigned in this yield order.
    /// </summary>
    private IEnumerable GetProperties() {
      List<Feature> lf = new List<Feature>();
      lf.AddRange(class_.Feature);
      lf.Sort(new FeatureComparer());

      foreach (Feature feature in lf) {
        if (feature is Attribute) {
          yield return new AttributePropertyGenerator((Attribute)feature, TargetLanguage, imports, _fxCopCompliant);
        }
      }
      // The association-end logic matches GetMembers line for line, so both methods must be
      // changed together to keep member lists and index lists aligned.
      List<AssociationEnd> otherEnds = new List<AssociationEnd>();
      foreach (AssociationEnd ae in class_.AssociationEnd) otherEnds.Add(ae.OtherEnd);
      otherEnds.Sort(new AssocEndComparer());
      foreach (AssociationEnd ae in otherEnds) {
        if (ae.IsNavigable) {
          yield return new AssociationEndPropertyGenerator(ae, TargetLanguage, imports, _fxCopCompliant);
          if (ae.Association.Class != null)
            yield return new OuterLinkGenerator(ae, TargetLanguage, imports, _fxCopCompliant);
        }
      }

      if (class_.Association != null) {
        yield return new InnerLinkGenerator(class_.Association.AssociationEnd[1], TargetLanguage, imports, _fxCopCompliant);
        yield return new InnerLinkGenerator(class_.Association.AssociationEnd[0], TargetLanguage, imports, _fxCopCompliant);
      }

    }

    /// <summary>
    /// Emits get_MemberByIndex(int index) returning object. It follows the same structure as
    /// GenerateSetMemberByIndex, except that the subclass fallback is "return
    /// base.get_MemberByIndex(index);". Because both return and throw end a C# switch section, no
    /// "break;" is needed before the closing brace.
    /// </summary>
    private CodeMemberMethod GenerateGetMemberByIndex() {
      bool includesProps = false;
      foreach (PropertyGenerator member in GetProperties()) {
        if (member.IncludeInGetMemberByIndex) {
          includesProps = true;
          break;
        }
      }

      CodeMemberMethod getMemberByIndex = new CodeMemberMethod();
      getMemberByIndex.Name = "get_MemberByIndex";
      getMemberByIndex.Attributes = MemberAttributes.Public;

      // As in the setter, a VB subclass overrides a member that already carries the Implements
      // clause, so the clause is added only for roots or other languages.
      if (Class.EffectiveSuperClass == null || TargetLanguage != TargetLanguage.VisualBasic)
        getMemberByIndex.ImplementationTypes.Add(new CodeTypeReference(typeof(ILoopBack)));

      if (Class.EffectiveSuperClass != null)
        getMemberByIndex.Attributes |= MemberAttributes.Override;

      getMemberByIndex.Parameters.Add(new CodeParameterDeclarationExpression(typeof(int), "index"));
      getMemberByIndex.ReturnType = new CodeTypeReference(typeof(object));


      // The switch is emitted only when some property has IncludeInGetMemberByIndex set; with
      // none, the method body is just the base call or the throw.
      if (includesProps) {
        switch (TargetLanguage) {
          case TargetLanguage.CSharp:
            getMemberByIndex.Statements.Add(new CodeSnippetStatement(CodegenUtils.Indent(3) + "switch(index) {"));
            break;
          case TargetLanguage.VisualBasic:
            getMemberByIndex.Statements.Add(new CodeSnippetStatement(CodegenUtils.Indent(3) + "Select Case index"));
            break;
          case TargetLanguage.Oxygene:
            getMemberByIndex.Statements.Add(new CodeSnippetStatement(CodegenUtils.Indent(1) + "case &index of" + Environment.NewLine));
            break;
        }
        foreach (PropertyGenerator member in GetProperties()) {
          if (member.IncludeInGetMemberByIndex)
            member.GenerateGetMemberByIndexSwitchClause(getMemberByIndex.Statements);
        }
        switch (TargetLanguage) {
          case TargetLanguage.CSharp:
            getMemberByIndex.Statements.Add(new CodeSnippetStatement(CodegenUtils.Indent(3) + "default:"));
            break;
          case TargetLanguage.VisualBasic:
            getMemberByIndex.Statements.Add(new CodeSnippetStatement(CodegenUtils.Indent(3) + "Case Else"));
            break;
          case TargetLanguage.Oxygene:
            getMemberByIndex.Statements.Add(new CodeSnippetStatement(CodegenUtils.Indent(1) + "else" + Environment.NewLine));
            break;
         }
      }

      // A subclass returns the base result for indices outside its own range; a root class throws
      // IndexOutOfRangeException.
      if (Class.EffectiveSuperClass != null) {
        getMemberByIndex.Statements.Add(new CodeMethodReturnStatement(
                                          new CodeMethodInvokeExpression(
                                            new CodeBaseReferenceExpression(), "get_MemberByIndex",
                                            new CodeArgumentReferenceExpression("index"))));
      } else {
        if (_fxCopCompliant) {
          CodegenUtils.AddSuppression(getMemberByIndex, "Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes");
        }
        getMemberByIndex.Statements.Add(
          new CodeThrowExceptionStatement(
            new CodeObjectCreateExpression(typeof(IndexOutOfRangeException))));
      }
      // Closes the construct opened above; the Oxygene closer carries a trailing "// case"
      // comment.
      if (includesProps) {
        switch (TargetLanguage) {
          case TargetLanguage.CSharp:
            getMemberByIndex.Statements.Add(new CodeSnippetStatement(CodegenUtils.Indent(3) + "}"));
            break;
          case TargetLanguage.VisualBasic:
            getMemberByIndex.Statements.Add(new CodeSnippetStatement(CodegenUtils.Indent(3) + "End Select"));
            break;
          case TargetLanguage.Oxygene:
            getMemberByIndex.Statements.Add(new CodeSnippetStatement(CodegenUtils.Indent(1) + "end; // case" + Environment.NewLine));
            break;
        }
      }
      CodegenUtils.GenerateGeneratedCodeAttribute(getMemberByIndex.CustomAttributes);
      return getMemberByIndex;
    }

    /// <summary>
    /// Makes INotifyPropertyChanged.PropertyChanged forward subscriptions to the content member's
    /// PropertyChanged event, so handlers are stored on the content object and not on the generated
    /// class. It is called only for root classes.
    /// </summary>
    private void AddNotifyPropertyChangedSnippets(CodeTypeDeclaration classType) {
      AddRegionDirective(classType, RegionMode.start, "INotifyPropertyChanged implementation");

      // Each language needs its own syntax for a custom event with add and remove accessors, so
      // every one is written as raw snippets or hand-built members.
      switch (TargetLanguage) {
        case TargetLanguage.CSharp:
          if (_fxCopCompliant)
            classType.Members.Add(new CodeSnippetTypeMember(CodegenUtils.Indent(2) + "[SuppressMessage(\"Microsoft.Design\", \"CA1033:InterfaceMethodsShouldBeCallableByChildTypes\")]"));
          // An explicit interface event in C# must define both add and remove accessors, and these
          // two lines forward each of them.
          classType.Members.Add(new CodeSnippetTypeMember(CodegenUtils.Indent(2) + "event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged {"));
          classType.Members.Add(new CodeSnippetTypeMember(CodegenUtils.Indent(3) + "add { " + CodegenUtils.GetNameOfecoContent(_fxCopCompliant) + ".PropertyChanged += value; }"));
          classType.Members.Add(new CodeSnippetTypeMember(CodegenUtils.Indent(3) + "remove { " + CodegenUtils.GetNameOfecoContent(_fxCopCompliant) + ".PropertyChanged -= value; }"));
          classType.Members.Add(new CodeSnippetTypeMember(CodegenUtils.Indent(2) + "}"));
          break;
        // VB custom events must also declare RaiseEvent; its body is left empty apart from a
        // comment, so raising the event from inside this class does nothing.
        case TargetLanguage.VisualBasic:
          classType.Members.Add(new CodeSnippetTypeMember(CodegenUtils.Indent(2) + "Private Custom Event PropertyChanged As PropertyChangedEventHandler Implements INotifyPropertyChanged.PropertyChanged"));
          classType.Members.Add(new CodeSnippetTypeMember(CodegenUtils.Indent(3) + "AddHandler(ByVal value As PropertyChangedEventHandler)"));
          classType.Members.Add(new CodeSnippetTypeMember(CodegenUtils.Indent(4) + "AddHandler " + CodegenUtils.GetNameOfecoContent(_fxCopCompliant) + ".PropertyChanged, value"));
          classType.Members.Add(new CodeSnippetTypeMember(CodegenUtils.Indent(3) + "End AddHandler"));
          classType.Members.Add(new CodeSnippetTypeMember(CodegenUtils.Indent(3) + "RemoveHandler(ByVal value As PropertyChangedEventHandler)"));
          classType.Members.Add(new CodeSnippetTypeMember(CodegenUtils.Indent(4) + "RemoveHandler " + CodegenUtils.GetNameOfecoContent(_fxCopCompliant) + ".PropertyChanged, value"));
          classType.Members.Add(new CodeSnippetTypeMember(CodegenUtils.Indent(3) + "End RemoveHandler"));
          // The signature must match PropertyChangedEventHandler (sender, e) for the custom event
          // to compile.
          classType.Members.Add(new CodeSnippetTypeMember(CodegenUtils.Indent(3) + "RaiseEvent(ByVal sender As Object, ByVal e As PropertyChangedEventArgs)"));
          classType.Members.Add(new CodeSnippetTypeMember(CodegenUtils.Indent(4) + "' Ingore local attempts to raise event"));
          classType.Members.Add(new CodeSnippetTypeMember(CodegenUtils.Indent(3) + "End RaiseEvent"));
          classType.Members.Add(new CodeSnippetTypeMember(CodegenUtils.Indent(2) + "End Event"));
          break;
        // Oxygene declares the event with named add and remove methods, so the declaration and the
        // two methods are emitted separately.
        case TargetLanguage.Oxygene:
          CodeSnippetTypeMember propChangedEvent = new CodeSnippetTypeMember("");
          // The snippet text itself is empty; the interface declaration is carried only in
          // UserData under the "OxygeneInterface" key.
          propChangedEvent.UserData["OxygeneInterface"] = CodegenUtils.Indent(0) + "event PropertyChanged: PropertyChangedEventHandler add AddPropertyChanged remove RemovePropertyChanged; implements INotifyPropertyChanged.PropertyChanged;";
          classType.Members.Add(propChangedEvent);
          // The method names must match the "add AddPropertyChanged remove RemovePropertyChanged"
          // clause in the declaration above.
          CodeMemberMethod addProp = new CodeMemberMethod();
          addProp.Name = "AddPropertyChanged";
          addProp.Parameters.Add(new CodeParameterDeclarationExpression("PropertyChangedEventHandler", "handler"));
          addProp.Statements.Add(new CodeAttachEventStatement(
                                   new CodeEventReferenceExpression(
                                     new CodeFieldReferenceExpression(
                                       new CodeThisReferenceExpression(), 
                                       CodegenUtils.GetNameOfecoContent(_fxCopCompliant)), 
                                     "PropertyChanged"),
                                   new CodeVariableReferenceExpression("handler")));
          CodeMemberMethod removeProp = new CodeMemberMethod();
          removeProp.Name = "RemovePropertyChanged";
          removeProp.Parameters.Add(new CodeParameterDeclarationExpression("PropertyChangedEventHandler", "handler"));
          removeProp.Statements.Add(new CodeRemoveEventStatement(
                                   new CodeEventReferenceExpression(
                                     new CodeFieldReferenceExpression(
                                       new CodeThisReferenceExpression(), 
                                       CodegenUtils.GetNameOfecoContent(_fxCopCompliant)), 
                                     "PropertyChanged"),
                                   new CodeVariableReferenceExpression("handler")));
          classType.Members.Add(addProp);
          classType.Members.Add(removeProp);
          break;
      }
      AddRegionDirective(classType, RegionMode.end, "INotifyPropertyChanged implementation");

    }

    private bool OxygeneVersionAtleast(int v1, int v2, int v3) {
      // The key is opened read-only and only when GenerateClassEco targets Oxygene, because the
      // call there is short-circuited for other languages.
      Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\RemObjects\Oxygene");
      if (key == null)
        return false;
      object ver = key.GetValue("Version");
      if (ver == null)
        return false;
      // The value is converted to a string first, so any registry value type that prints as dotted
      // numbers works.
      string[] parts = ver.ToString().Split('.');
      if (parts.Length < 3)
        return false;
      // The first part that differs decides the result; a part that is not numeric makes int.Parse
      // throw a FormatException.
      int num = int.Parse(parts[0]).CompareTo(v1);
      if (num < 0)
        return false;
      if (num > 0)
        return true;
      num = int.Parse(parts[1]).CompareTo(v2);
      if (num < 0)
        return false;
      if (num > 0)
        return true;
      // The last part only has to be greater than or equal, so an exact match such as "3.0.18"
      // returns true.
      num = int.Parse(parts[2]).CompareTo(v3);
      if (num < 0)
        return false;
      return true;
    }

    /// <summary>
    /// Shared body of both AsIObject methods: "return this.&lt;content&gt;.AsIObject();", which
    /// delegates to the content member.
    /// </summary>
    private CodeStatement GenerateAsIObjectBody() {
      return new CodeMethodReturnStatement(
        new CodeMethodInvokeExpression(
          new CodePropertyReferenceExpression(
            new CodeThisReferenceExpression(), 
            CodegenUtils.GetNameOfecoContent(_fxCopCompliant)), 
          "AsIObject"));
    }

    /// <summary>
    /// Emits the public AsIObject returning IObjectInstance. GenerateClassEco adds it only to root
    /// classes, so subclasses inherit it.
    /// </summary>
    private CodeMemberMethod GenerateAsIObject()
    {
      CodeMemberMethod asIObject = new CodeMemberMethod();
      asIObject.Name = "AsIObject";
      asIObject.Attributes = MemberAttributes.Public;
      asIObject.ReturnType = new CodeTypeReference(typeof(IObjectInstance));
        if (TargetLanguage == TargetLanguage.VisualBasic)
        {
            // we have to manually tell the compiler that this implements an interface.
            // it uses the name when matching
            asIObject.ImplementationTypes.Add(new CodeTypeReference(typeof(IEcoObject)));
        }
        asIObject.Statements.Add(GenerateAsIObjectBody());
        CodegenUtils.GenerateGeneratedCodeAttribute(asIObject.CustomAttributes);
      return asIObject;
    }

    /// <summary>
    /// Emits an explicit ILoopBack2.SetContent(IContent content). It throws
    /// InvalidOperationException when the content member is already non-null, so the content can be
    /// set only once, while the field is still null.
    /// </summary>
    private CodeMemberMethod GenerateSetContent() {
      CodeMemberMethod setContent = new CodeMemberMethod();
      setContent.Name = "SetContent";
      if (_fxCopCompliant) {
        CodegenUtils.AddSuppression(setContent, "Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes");
      }

      // Setting PrivateImplementationType makes this an explicit interface implementation,
      // callable only through ILoopBack2.
      setContent.PrivateImplementationType = new CodeTypeReference(typeof(ILoopBack2));
      setContent.Parameters.Add(new CodeParameterDeclarationExpression(typeof(IContent), "content"));
      // The generated check is "if (this.<content> != null) throw new
      // InvalidOperationException();", which runs before the assignment.
      setContent.Statements.Add(new CodeConditionStatement(
                                  new CodeBinaryOperatorExpression(
                                    new CodeFieldReferenceExpression(new CodeThisReferenceExpression(),
                                                                     CodegenUtils.GetNameOfecoContent(_fxCopCompliant)),
                                    CodeBinaryOperatorType.IdentityInequality,
                                    new CodePrimitiveExpression(null)),
                                  new CodeThrowExceptionStatement(new CodeObjectCreateExpression(typeof(InvalidOperationException)))));

      setContent.Statements.Add(new CodeAssignStatement(
                                  new CodeFieldReferenceExpression(new CodeThisReferenceExpression(), CodegenUtils.GetNameOfecoContent(_fxCopCompliant)),
                                  new CodeVariableReferenceExpression("content")));

      CodegenUtils.GenerateGeneratedCodeAttribute(setContent.CustomAttributes);
      return setContent;
    }


    /// <summary>
    /// Emits an explicit ILoopBack3.GetContent() that returns the content field as it is, including
    /// null.
    /// </summary>
    private CodeMemberMethod GenerateGetContent() {
      CodeMemberMethod getContent = new CodeMemberMethod();
      getContent.Name = "GetContent";
      if (_fxCopCompliant) {
        CodegenUtils.AddSuppression(getContent, "Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes");
      }

      getContent.PrivateImplementationType = new CodeTypeReference(typeof(ILoopBack3));
      getContent.ReturnType = new CodeTypeReference(typeof(IContent));
      getContent.Statements.Add(new CodeMethodReturnStatement(
                                  new CodeFieldReferenceExpression(new CodeThisReferenceExpression(), CodegenUtils.GetNameOfecoContent(_fxCopCompliant))));


      CodegenUtils.GenerateGeneratedCodeAttribute(getContent.CustomAttributes);

      return getContent;
    }

    /// <summary>
    /// Declares the protected IContent field that every constructor and loopback method above reads
    /// or writes; it is emitted only in root classes and inherited by subclasses.
    /// </summary>
    private CodeMemberField GenerateEcoContent() {
      CodeMemberField field = new CodeMemberField(typeof(IContent), CodegenUtils.GetNameOfecoContent(_fxCopCompliant));
      field.Attributes = MemberAttributes.Family;
      if (_fxCopCompliant) {
        CodegenUtils.AddSuppression(field, "Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields");
      }
      return field;
    }

    /// <summary>
    /// Emits the explicit IObjectProvider.AsIObject returning IObject, with the same body as the
    /// public AsIObject, so both interfaces return content.AsIObject().
    /// </summary>
    private CodeMemberMethod GenerateIObjectProviderAsIObject() {
      CodeMemberMethod asIObject = new CodeMemberMethod();
      asIObject.Name = "AsIObject";
      asIObject.PrivateImplementationType = new CodeTypeReference(typeof(IObjectProvider));
      asIObject.ReturnType = new CodeTypeReference(typeof(IObject));
      asIObject.Attributes = MemberAttributes.Private;
      asIObject.Statements.Add(GenerateAsIObjectBody());
      CodegenUtils.GenerateGeneratedCodeAttribute(asIObject.CustomAttributes);
      return asIObject;
    }

    /// <summary>
    /// Emits a protected Initialize(serviceProvider) that runs only while the content member is
    /// null: it asks the provider for IInternalObjectContentFactory, calls CreateContent(this), and
    /// then calls LoopbackValid on the content member. The generated code assigns nothing between
    /// those two calls, so the content member has to be set during CreateContent; SetContent is the
    /// generated member that writes it.
    /// </summary>
    private CodeMemberMethod GenerateInitialize() {
      CodeMemberMethod initialize = new CodeMemberMethod();
      initialize.Name = "Initialize";
      initialize.Attributes = MemberAttributes.Family;
      initialize.Parameters.Add(new CodeParameterDeclarationExpression(typeof(IEcoServiceProvider), "serviceProvider"));

      // With the content already set, Initialize does nothing.
      CodeConditionStatement condition = new CodeConditionStatement();
      condition.Condition = new CodeBinaryOperatorExpression(new CodePropertyReferenceExpression(new CodeThisReferenceExpression(), CodegenUtils.GetNameOfecoContent(_fxCopCompliant)), CodeBinaryOperatorType.IdentityEquality, new CodePrimitiveExpression(null));
      condition.TrueStatements.Add(
        new CodeVariableDeclarationStatement(typeof(IInternalObjectContentFactory),
          "factory", 
          new CodeMethodInvokeExpression(
            new CodeMethodReferenceExpression(new CodeArgumentReferenceExpression("serviceProvider"), "GetEcoService", new CodeTypeReference(typeof(IInternalObjectContentFactory))))));
      // The result of CreateContent is discarded; only the state of this object matters
      // afterwards.
      condition.TrueStatements.Add(
        new CodeMethodInvokeExpression(
          new CodeVariableReferenceExpression("factory"),
          "CreateContent", new CodeThisReferenceExpression()));

      // This call dereferences the content member, so it depends on CreateContent having filled
      // it.
      condition.TrueStatements.Add(
        new CodeMethodInvokeExpression(
          new CodePropertyReferenceExpression(new CodeThisReferenceExpression(), CodegenUtils.GetNameOfecoContent(_fxCopCompliant)),
          "LoopbackValid"));

      initialize.Statements.Add(condition);

      CodegenUtils.GenerateGeneratedCodeAttribute(initialize.CustomAttributes);
      return initialize;
    }

    /// <summary>
    /// Emits the protected Deinitialize method that the public constructor's catch clause calls.
    /// Its name follows GetNameOfDeInitializeMethod.
    /// </summary>
    private CodeMemberMethod GenerateDeinitialize() {
      CodeMemberMethod deinit = new CodeMemberMethod();
      deinit.Name = GetNameOfDeInitializeMethod();
      deinit.Attributes = MemberAttributes.Family;
      deinit.Parameters.Add(new CodeParameterDeclarationExpression(typeof(IEcoServiceProvider), "serviceProvider"));
      // Uses the same content == null test as Initialize. Inside that branch it fetches the
      // factory, calls CreateContentFailed with the content member and this, and then sets the
      // content member to null.
      CodeConditionStatement condition = new CodeConditionStatement();
      condition.Condition = new CodeBinaryOperatorExpression(new CodePropertyReferenceExpression(new CodeThisReferenceExpression(), CodegenUtils.GetNameOfecoContent(_fxCopCompliant)), CodeBinaryOperatorType.IdentityEquality, new CodePrimitiveExpression(null));
      CodeVariableReferenceExpression this_eco2 = new CodeVariableReferenceExpression("factory");
      condition.TrueStatements.Add(
        new CodeVariableDeclarationStatement(typeof(IInternalObjectContentFactory),
        this_eco2.VariableName,
          new CodeMethodInvokeExpression(
            new CodeMethodReferenceExpression(new CodeArgumentReferenceExpression("serviceProvider"), "GetEcoService", new CodeTypeReference(typeof(IInternalObjectContentFactory))))));
      condition.TrueStatements.Add(
        new CodeMethodInvokeExpression(this_eco2,
          "CreateContentFailed", 
          new CodePropertyReferenceExpression(new CodeThisReferenceExpression(), CodegenUtils.GetNameOfecoContent(_fxCopCompliant)),
          new CodeThisReferenceExpression()));
      // Clearing the member last means CreateContentFailed receives whatever the member held
      // before this assignment.
      condition.TrueStatements.Add(
        new CodeAssignStatement(new CodePropertyReferenceExpression(new CodeThisReferenceExpression(), CodegenUtils.GetNameOfecoContent(_fxCopCompliant)), new CodePrimitiveExpression(null)));
      deinit.Statements.Add(condition);

      CodegenUtils.GenerateGeneratedCodeAttribute(deinit.CustomAttributes);
      // With the flag set the name is "DeInitialize", and the suppression covers the casing rule
      // for its "De" part.
      if (_fxCopCompliant)
        CodegenUtils.AddSuppression(deinit, "Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", "MessageId", "De");

      return deinit;
    }
    
    /// <summary>
    /// Builds a public int constant with the given initializer. Both the loopback index struct and
    /// the per-property indices below use it.
    /// </summary>
    private static CodeMemberField GenerateLoobackIndexConst(string name, CodeExpression value) {
        CodeMemberField field = new CodeMemberField(typeof(int), name);
        field.Attributes = MemberAttributes.Const | MemberAttributes.Public | MemberAttributes.FamilyAndAssembly;
        field.InitExpression = value;
        return field;
    }

    /// <summary>
    /// Computes a property's index from the previous constant. The first property gets the value of
    /// the FirstMember constant, and each later one gets "previousName + 1", so values stay
    /// consecutive even though each is written as an expression rather than a literal.
    /// </summary>
    private CodeMemberField GenerateLoobackIndexConst(string name, PropertyGenerator prevProp) {
      CodeExpression prevMember;
      if (prevProp == null)
        prevMember = new CodeVariableReferenceExpression(CodegenUtils.GetNameOfFirstMember(_fxCopCompliant));
      else
        prevMember = new CodeBinaryOperatorExpression(new CodeVariableReferenceExpression(prevProp.PropertyName), CodeBinaryOperatorType.Add, new CodePrimitiveExpression(1));
      return GenerateLoobackIndexConst(name, prevMember);
    }

    /// <summary>
    /// Emits the nested index type (a class in VB, a struct otherwise). Example for a root with
    /// properties Name and Age: FirstMember = 0, Name = FirstMember (0), Age = Name + 1 (1),
    /// MemberCount = Age + 1 (2). A subclass adding Size gets FirstMember =
    /// Base.LoopbackIndex.MemberCount (2), Size = 2 and MemberCount = 3, so indices keep rising
    /// across the hierarchy, and unmatched indices in set_ and get_MemberByIndex can be forwarded
    /// to the base class.
    /// </summary>
    private CodeTypeDeclaration GenerateLoopbackIndices() {
      CodeTypeDeclaration loopbackIndexType;
      loopbackIndexType = new CodeTypeDeclaration(CodegenUtils.GetNameOfLoopbackIndexClass(_fxCopCompliant));
      // VB gets a class, and the other targets get a struct.
      if (TargetLanguage == TargetLanguage.VisualBasic)
        loopbackIndexType.IsClass = true;
      else {
        loopbackIndexType.IsClass = false;
        loopbackIndexType.IsStruct = true;
        }
      // The superclass has a nested type of the same name, so the subclass version is marked New
      // to hide it.
      if (Class.EffectiveSuperClass != null)
        loopbackIndexType.Attributes = MemberAttributes.New;// shadowed

      // A root starts at 0. A subclass starts at its superclass's member count, referenced through
      // the superclass's fully qualified nested type.
      CodeExpression firstMemberssExpr;
      if (Class.EffectiveSuperClass == null) {
        firstMemberssExpr = new CodePrimitiveExpression(0);
      }
      else {
              firstMemberssExpr = new CodePropertyReferenceExpression(new CodeTypeReferenceExpression(GetFQN(Class.EffectiveSuperClass) + "." + CodegenUtils.GetNameOfLoopbackIndexClass(_fxCopCompliant)), CodegenUtils.GetNameOfmemberCount(_fxCopCompliant));
      }

      // FirstMember is added before the properties, because the first property's initializer
      // refers to it.
      loopbackIndexType.Members.Add(GenerateLoobackIndexConst(CodegenUtils.GetNameOfFirstMember(_fxCopCompliant), firstMemberssExpr));
      int count = 0;
      PropertyGenerator prevProp = null;
      // Walks GetProperties in the same order as the switch clauses are produced, carrying the
      // previous property so each constant can refer to the one before it.
      foreach (PropertyGenerator property in GetProperties()) {
          loopbackIndexType.Members.Add(GenerateLoobackIndexConst(property.PropertyName, prevProp));
          prevProp = property;
          count++;
      }
      // MemberCount equals the last property's index plus 1; with no properties, prevProp is null
      // and MemberCount equals FirstMember, so a subclass with no properties passes its base count
      // through unchanged.
      loopbackIndexType.Members.Add(GenerateLoobackIndexConst(CodegenUtils.GetNameOfmemberCount(_fxCopCompliant),prevProp));
      
      // Both suppressions are emitted only when the package asks for FxCop compliance.
      if (_fxCopCompliant)
      {
	      CodegenUtils.AddSuppression(loopbackIndexType, "Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible");

	      // This message occur when using interface
	      CodegenUtils.AddSuppression(loopbackIndexType, "Microsoft.Performance", "CA1815:OverrideEqualsAndOperatorEqualsOnValueTypes");
      }

      return loopbackIndexType;
    }

    /// <summary>
    /// Returns the live list and not a copy, so callers who change it also change what this
    /// generator and its member generators see.
    /// </summary>
    public List<string> Imports {get { return imports; }}

    /// <summary>
    /// Emits only the namespace, the imports and an empty partial declaration of the class under
    /// its runtime name, with no members or attributes.
    /// </summary>
    public CodeCompileUnit GenerateClass() {
      CodeCompileUnit unit = new CodeCompileUnit();

      CodeNamespace nmsp = new CodeNamespace(Class.Package_.EffectiveNameSpace);
      unit.Namespaces.Add(nmsp);

      // The class's own package namespace is skipped, since the generated code already sits inside
      // it.
      foreach (var import in Imports)
        if (import != nmsp.Name)
          nmsp.Imports.Add(new CodeNamespaceImport(import));

      CodeTypeDeclaration my_class = new CodeTypeDeclaration(Class.RuntimeName);
      nmsp.Types.Add(my_class);

      my_class.IsPartial = true;
      return unit;
    }

    /// <summary>
    /// Builds the full framework half of the partial class. The order is: class attributes,
    /// constructors and lifecycle partial methods, loopback accessors, state-name constants,
    /// loopback indices, root-only interface plumbing, one member per generator from GetMembers,
    /// and finally the partial method hooks for each property. forceRegen supplies the checksum
    /// stored on the class.
    /// </summary>
    public CodeCompileUnit GenerateClassEco(CodeGenGoverningInfo forceRegen) {
      CodeCompileUnit unit = new CodeCompileUnit();

      CodeNamespace nmsp = new CodeNamespace(Class.Package_.EffectiveNameSpace);
      unit.Namespaces.Add(nmsp);

      foreach (var import in Imports)
        if (import != nmsp.Name)
          nmsp.Imports.Add(new CodeNamespaceImport(import));

      CodeTypeDeclaration my_class = new CodeTypeDeclaration(Class.RuntimeName);
      nmsp.Types.Add(my_class);

      my_class.IsPartial = true;

      // The flag is OR-ed in, so the other TypeAttributes already on the declaration are kept.
      if (Class.IsAbstract)
        my_class.TypeAttributes |= TypeAttributes.Abstract;

      my_class.CustomAttributes.Add(CodegenUtils.GenerateUmlElementAttribute(Class));

      // Adds one StateMachine attribute per machine, carrying the machine's name and the string
      // built by StateMachineToTransport.
      foreach (StateMachine sm in Class.StateMachine) {
        string transportString = StateMachineToTransport.CreateTransportString(sm);
        CodeAttributeDeclaration smattr = new CodeAttributeDeclaration("StateMachine");
        smattr.Arguments.Add(new CodeAttributeArgument(new CodePrimitiveExpression(sm.Name)));
        smattr.Arguments.Add(new CodeAttributeArgument(new CodePrimitiveExpression(transportString)));
        my_class.CustomAttributes.Add(smattr);
      }
      // An association class is tagged with typeof of its association type, whose name is
      // qualified relative to this class's package.
      if (Class.Association != null)
        my_class.CustomAttributes.Add(CodegenUtils.GenerateUmlAttribute("association", 
          new CodeTypeOfExpression(GetFQN(Class.Association.Package_, Class.Package_) + "." + Class.Association.RuntimeName)));

      CodegenUtils.GenerateDocComment(Class, my_class.Comments);

      // Each constraint becomes one string of the form
      // Name=Body@ErrorLevel@Description@IsDeleteConstraint@id@Target. A constraint named
      // Positive, with body "self.age > 0", an empty description, not a delete constraint and no
      // target, gives "Positive=self.age > 0@<level>@@False@<id>@", where the last segment is
      // empty because ConstrainedTarget is null.
      foreach (Constraint constraint in Class.Constraint) {
        string constrainedToPart = "";
        if (constraint.ConstrainedTarget != null)
          constrainedToPart = constraint.ConstrainedTarget.RuntimeName;
        my_class.CustomAttributes.Add(CodegenUtils.GenerateUmlAttribute("constraint",
          new CodePrimitiveExpression(constraint.Name + "=" + constraint.Body.Body + "@" + constraint.ErrorLevel.ToString() + "@" + constraint.Description + "@" + constraint.IsDeleteConstraint.ToString() + "@" + constraint.id + "@" + constrainedToPart)));
      }

      // Tagged values from the model are turned into class attributes by CodegenUtils.
      CodegenUtils.GenerateTaggedValues(Class, my_class.CustomAttributes);

      CodeAttributeDeclaration preserveAttribute = new CodeAttributeDeclaration(
                                                           new CodeTypeReference(typeof(Eco.UmlCodeAttributes.PreserveAttribute)));
      my_class.CustomAttributes.Add(preserveAttribute);

        CodeAttributeDeclaration checksumAttribute = new CodeAttributeDeclaration(
            new CodeTypeReference(typeof(Eco.UmlCodeAttributes.ChecksumAttribute)));
        // The checksum is computed for this class by the CodeGenGoverningInfo that the caller
        // passes in.
        checksumAttribute.Arguments.Add(new CodeAttributeArgument(new CodePrimitiveExpression(forceRegen.GetChecksum(Class))));
        my_class.CustomAttributes.Add(checksumAttribute);


        // The three constructors and the three lifecycle partial methods share one region.
        AddRegionDirective(my_class, RegionMode.start, "Constructors");

      my_class.Members.Add(GeneratePublicConstructor());
      my_class.Members.Add(GenerateInternalConstructor());
      my_class.Members.Add(GenerateOfflineConstructor());

      my_class.Members.Add(GeneratePartialMethodDeclaration("ObjectCreated", "This method is called when the object has been created the first time (not when loaded from a db)"));
      my_class.Members.Add(GeneratePartialMethodDeclaration("ObjectFetched", "This method is called when the object has been loaded from a db (not when it is created the first time)"));
      string declarationParams = GenerateParameterSignature(true, "System.Boolean", "canDelete");
      my_class.Members.Add(GeneratePartialMethodDeclaration("PreDelete", new string[] { declarationParams }, "This method is called before the object is deleted. You can perform custom clean up or prevent the deletion by returning false or throw an exception (preferably EcoObjectDeleteException)"));
      AddRegionDirective(my_class, RegionMode.end, "Constructors");

      AddRegionDirective(my_class, RegionMode.start, "ILoopback implementation");
      my_class.Members.Add(GenerateSetMemberByIndex());
      my_class.Members.Add(GenerateGetMemberByIndex());

      // Only the root declares the explicit interface members; subclasses inherit them.
      if (Class.EffectiveSuperClass == null) {
        my_class.Members.Add(GenerateIObjectProviderAsIObject());
        my_class.Members.Add(GenerateSetContent());
        my_class.Members.Add(GenerateGetContent());
      }


      AddRegionDirective(my_class, RegionMode.end, "ILoopback implementation");

      // The constants class and its region are emitted only when this class declares state
      // machines of its own.
      if (class_.StateMachine.Count > 0) {
        AddRegionDirective(my_class, RegionMode.start, "Statemachine constants");
        GenerateStateMachineConstants(my_class, class_.StateMachine);
        AddRegionDirective(my_class, RegionMode.end, "Statemachine constants");
      }

      // The index type is emitted for every class, because subclasses reference their superclass's
      // MemberCount.
      AddRegionDirective(my_class, RegionMode.start, "LoopbackIndex declarations");
      my_class.Members.Add(GenerateLoopbackIndices());
      AddRegionDirective(my_class, RegionMode.end, "LoopbackIndex declarations");
      if (Class.EffectiveSuperClass == null) {
        AddRegionDirective(my_class, RegionMode.start, "IObjectProvider implementation");
        my_class.Members.Add(GenerateAsIObject());
        AddRegionDirective(my_class, RegionMode.end, "IObjectProvider implementation");
      }

      // A subclass gets only its superclass as a base type. A root gets ILoopBack3,
      // INotifyPropertyChanged in most cases, and the content field together with Initialize and
      // Deinitialize.
      if (Class.EffectiveSuperClass != null) {
        my_class.BaseTypes.Add(GetFQN(Class.EffectiveSuperClass));
      } else {
        my_class.BaseTypes.Add(new CodeTypeReference(typeof(ILoopBack3)));
        // INotifyPropertyChanged is skipped only when the target is Oxygene and the registry
        // version is below 3.0.18 or cannot be read. For other targets, the registry is never
        // touched.
        if (!(TargetLanguage == TargetLanguage.Oxygene && !OxygeneVersionAtleast(3, 0, 18))) {
          my_class.BaseTypes.Add(new CodeTypeReference(typeof(INotifyPropertyChanged)));
          AddNotifyPropertyChangedSnippets(my_class);
        }

        AddRegionDirective(my_class, RegionMode.start, "ECO framework implementations");
        my_class.Members.Add(GenerateEcoContent());
        my_class.Members.Add(GenerateInitialize());
        my_class.Members.Add(GenerateDeinitialize());
        AddRegionDirective(my_class, RegionMode.end, "ECO framework implementations");

      }

      // Any exception from GenerateMember is wrapped in a new Exception whose message starts with
      // the element name, and the original is kept as the inner exception.
      foreach (MemberGenerator member in GetMembers()) {
        try {
          my_class.Members.Add(member.GenerateMember());
        }
        catch (Exception x) {
          throw new Exception("Problem generating " + member.Element.Name + " " +  x.Message, x);
        }
      }

      // A second pass over fresh property generators adds the partial method declarations that
      // each property's generated accessors expect.
      foreach (PropertyGenerator pg in GetProperties()) {

        // A derived property with no OCL expression gets a declaration for code-supplied
        // derivation, plus a second proxy declaration wrapped in #if SILVERLIGHT and #endif
        // snippet members.
        if (pg.IsDerived && !pg.HasDerivationOCL) {
          my_class.Members.Add(pg.GenerateDeriveDeclaration());
          my_class.Members.Add(new CodeSnippetTypeMember("#if SILVERLIGHT"));
          my_class.Members.Add(pg.GenerateDeriveDeclaration_SLProxy());
          my_class.Members.Add(new CodeSnippetTypeMember("#endif"));
        }

        // Reverse-derived properties get their own declaration, independent of whether they have
        // user code.
        if (pg.IsReverseDerived)
          my_class.Members.Add(pg.GenerateReverseDerivingDeclaration());

        // The partial methods for getter hooks are always added, and those for setter hooks are
        // added only when the property is not reverse-derived.
        if (pg.HasUserCode) {
          AddRegionDirective(my_class, RegionMode.start, pg.Element.Name + " partial methods");
          my_class.Members.Add(pg.GeneratePreGetterDeclaration());
          my_class.Members.Add(pg.GeneratePostGetterDeclaration());
          if (!pg.IsReverseDerived) {
            my_class.Members.Add(pg.GeneratePreSetterDeclaration());
            my_class.Members.Add(pg.GeneratePostSetterDeclaration());
          }
          AddRegionDirective(my_class, RegionMode.end, pg.Element.Name + " partial methods");
        }
      }

      // This applies only to an Oxygene class whose generated name is exactly "Chrome".
      if (TargetLanguage == TargetLanguage.Oxygene && my_class.Name == "Chrome") {
            AddChromeDebugCode(my_class);
      }

      return unit;
    }

        /// <summary>
        /// Adds a nested class of IStateName constants covering every state in every region of the
        /// given machines, including nested regions, through GenerateRegionConstants.
        /// </summary>
        private void GenerateStateMachineConstants(CodeTypeDeclaration classType, IEcoList<StateMachine> statemachines) {
            CodeTypeDeclaration innerIndexType = new CodeTypeDeclaration(CodegenUtils.GetNameOfStateMachineConsts(_fxCopCompliant));
            innerIndexType.Comments.Add(new CodeCommentStatement("Constants to be used with IObjectStateMachine.IsInState(IStateName stateName)"));
            classType.Members.Add(innerIndexType);
            innerIndexType.IsClass = true;
            // An ancestor with a state machine declares a nested class of the same name, so this
            // one is marked New to hide it.
            if(AnySuperClassHasStateMachine(Class))
                innerIndexType.Attributes = MemberAttributes.New; // shadowed

            // All machines write into the same nested class, so states with the same path in two
            // machines map to the same field name.
            foreach (StateMachine sm in statemachines) {
                foreach (Region region in sm.Region) {
                    GenerateRegionConstants(innerIndexType, region, "");
                }
            }
        }

        /// <summary>
        /// Walks up the EffectiveSuperClass chain and returns true at the first ancestor with at
        /// least one state machine; the class passed in is not checked itself. The parameter named
        /// Class hides the Class property inside this method.
        /// </summary>
        private bool AnySuperClassHasStateMachine(Class Class) {
            if (Class.EffectiveSuperClass != null) {
                if (Class.EffectiveSuperClass.StateMachine.Count > 0)
                    return true;
                else
                    return AnySuperClassHasStateMachine(Class.EffectiveSuperClass);
            } else
                return false;
        }

        /// <summary>
        /// Emits one constant per State in the region and recurses into each state's own regions
        /// with the dotted path as prefix. Vertices that are not State are skipped. For a state
        /// "Open" containing "Waiting Payment", the fields are Open = new StateName("Open") and
        /// Open_Waiting_Payment = new StateName("Open.Waiting Payment").
        /// </summary>
        private void GenerateRegionConstants(CodeTypeDeclaration statemachinenameclass, Region r, string prefix) {
            foreach (Vertex v in r.Vertex) {
                State s = v as State;
                if(s!=null){
                    string myFQName = s.Name;
                    if (prefix != "")
                        myFQName = prefix + "." + myFQName;
                    // Spaces and dots are both replaced with underscores to make a valid
                    // identifier, while the constructor argument keeps the original dotted path.
                    CodeMemberField statename = new CodeMemberField(typeof(IStateName), myFQName.Replace(" ", "_").Replace(".", "_"));
                    statename.Attributes = MemberAttributes.Public | MemberAttributes.Final | MemberAttributes.Static;
                    // Each field is public static and is initialized once with a new StateName
                    // carrying the full dotted path.
                    statename.InitExpression = new CodeObjectCreateExpression(typeof(StateName), new CodePrimitiveExpression(myFQName));
                    statemachinenameclass.Members.Add(statename);
                    // Nested regions receive this state's path as their prefix, so names grow one
                    // level per nesting depth.
                    foreach (Region innerRegion in s.Region) {
                        GenerateRegionConstants(statemachinenameclass, innerRegion, myFQName);
                    }
                }
            }
           
        }



        /// <summary>
        /// Adds fixed members to the class: a public int constant equal to 1, a method whose body
        /// is two comment snippets, and a method holding a try statement with an empty try block
        /// and a single catch clause that has no exception type.
        /// </summary>
        private void AddChromeDebugCode(CodeTypeDeclaration classType){
            CodeMemberField field = new CodeMemberField(typeof(int), "CHROMEDEBUG_MyConst");
            field.Attributes = MemberAttributes.Const | MemberAttributes.Public | MemberAttributes.FamilyAndAssembly;
            field.InitExpression = new CodePrimitiveExpression(1);
            classType.Members.Add(field);
            CodeMemberMethod snippetMethod = new CodeMemberMethod();
            snippetMethod.Name = "CHROMEDEBUG_CodeSnippets";
            snippetMethod.Attributes = MemberAttributes.Public;
            snippetMethod.Statements.Add(new CodeSnippetStatement("  // myComment1"));
            snippetMethod.Statements.Add(new CodeSnippetStatement("  // myComment2"));
            classType.Members.Add(snippetMethod);

            CodeMemberMethod catchMethod = new CodeMemberMethod();
            catchMethod.Name = "CHROMEDEBUG_unnamedcatch";
            catchMethod.Attributes = MemberAttributes.Public;
            classType.Members.Add(catchMethod);
            CodeTryCatchFinallyStatement statement = new CodeTryCatchFinallyStatement();
            CodeCatchClause catchClause = new CodeCatchClause();
            statement.CatchClauses.Add(catchClause);
            catchMethod.Statements.Add(statement);
        }
    }
}
