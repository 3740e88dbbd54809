/*
 * Holds the fixed English texts used by the model layer and the metadata and runtime base types
 * for a modeled object layer. ModelLayerStringRes returns constant strings, and fills placeholders
 * with string.Format where a message takes arguments. Each abstract package class only carries UML
 * attributes: the element types it owns, its default superclass, and one empty nested class per
 * association, each identified by an Id. MdrSuper keeps no field values of its own; every member
 * read, object conversion and property-change subscription goes through the IContent held in
 * eco_Content. That content must be in place before any member is used: a constructor supplies it,
 * or SetContent or the content factory called from Initialize does.
 */
using System;

using System.CodeDom;
using System.CodeDom.Compiler;

using System.IO;

using System.Linq;

using System.ComponentModel;
using System.Runtime.CompilerServices;

using Eco.UmlCodeAttributes;
using Eco.ObjectRepresentation;
using Eco.ObjectImplementation;
#pragma warning disable 1591

namespace Eco.ModelLayer
{
  /// <summary>
  /// Static text source for messages, captions and property-grid descriptions and categories.
  /// Argument-free members are properties that return a literal. Members taking objects are methods
  /// that format a new string on every call.
  /// </summary>
  public sealed class ModelLayerStringRes
  {
    public static String sUserCodeHere
    {
      get
      {
        return "User code here";
      }
    }
    
    
    /// <summary>
    /// param0 is placed through composite formatting, so any object works and a null argument
    /// leaves the placeholder empty. For example, param0 = 42 gives "// File created 42".
    /// </summary>
    public static String sFileCreatedCs(Object param0)
    {
      return string.Format("// File created {0}", param0);
    }
    
    
    /// <summary>
    /// Produces exactly the same text as sFileCreatedCs for the same argument.
    /// </summary>
    public static String sFileCreatedPas(Object param0)
    {
      return string.Format("// File created {0}", param0);
    }
    
    
    public static String sNoMainProjectGroup
    {
      get
      {
        return "No MainProjectGroup";
      }
    }
    
    
    public static String sNoActiveProject
    {
      get
      {
        return "No Active Project";
      }
    }
    
    
    public static String sMustBeExactlyOneRegion
    {
      get
      {
        return "Must have exactly one Region";
      }
    }
    
    
    /// <summary>
    /// The id is wrapped in the parenthesised suffix. For example, param0 = 7 gives "Transition has
    /// no source (transition id: 7)".
    /// </summary>
    public static String TransitionHasNoSource(Object param0)
    {
      return string.Format("Transition has no source (transition id: {0})", param0);
    }
    
    
    /// <summary>
    /// Same layout as TransitionHasNoSource, with "target" in place of "source", so the two
    /// messages differ only in that word.
    /// </summary>
    public static String TransitionHasNoTarget(Object param0)
    {
      return string.Format("Transition has no target (transition id: {0})", param0);
    }
    
    
    /// <summary>
    /// param0 is usually a package name. A null argument yields the sentence ending in "package "
    /// followed by nothing.
    /// </summary>
    public static String sUnableToFindProjectFileForPackage(Object param0)
    {
      return string.Format("Unable to find an project file for package {0}", param0);
    }
    
    
    public static String sNoEditPosition
    {
      get
      {
        return "No edit position!";
      }
    }
    
    
    public static String sNoEditBufferForModule
    {
      get
      {
        return "No edit buffer for module!";
      }
    }
    
    
    public static String sNoEditView
    {
      get
      {
        return "No edit view!";
      }
    }
    
    
    public static String sNoSourceEditor
    {
      get
      {
        return "No source editor!";
      }
    }
    
    
    public static String sNoEditor
    {
      get
      {
        return "No editor!";
      }
    }
    
    
    public static String sModelError
    {
      get
      {
        return "Model error";
      }
    }
    
    
    public static String sValidationStart
    {
      get
      {
        return "Validating model...";
      }
    }
    
    
    public static String sValidationEnd
    {
      get
      {
        return "Done validating model.";
      }
    }
    
    
    /// <summary>
    /// The \n escape puts the error detail on its own line, preceded by a single space. For
    /// example, param0 = "boom" gives the first sentence, a line break, then " boom".
    /// </summary>
    public static String sUnableToGenerateCode(Object param0)
    {
      return string.Format("There was an error when trying to generate code: \n {0}", param0);
    }
    
    
    public static String sReferredPackages
    {
      get
      {
        return "Referred ECO Packages...";
      }
    }
    
    
    public static String EcoCodeUpdated
    {
      get
      {
        return "ECO code updated.";
      }
    }
    
    
    public static String EcoCodeRegenerated
    {
      get
      {
        return "ECO code regenerated.";
      }
    }
    
    
    public static String FixModelErrorsAndRegenerate
    {
      get
      {
        // Long user-facing explanation shown when validation errors stop code from being updated.
        return "Due to validation errors the code was not updated with the latest changes. Fix the model errors and manually request code generation/update.";
      }
    }
    
    
    public static String Updatecode
    {
      get
      {
        return "Update code";
      }
    }
    
    
    public static String Regeneratecode
    {
      get
      {
        return "Regenerate code";
      }
    }
    
    
    public static String FailedToOpenPackage(Object param0)
    {
      return string.Format("Failed to open package {0}", param0);
    }
    
    
    public static String FailedToOpenPackages_CodegenDisabled
    {
      get
      {
        return "There was a problem loading your packages, codegeneration disabled, please reopen your project.";
      }
    }
    
    
    /// <summary>
    /// The \' escape produces an ordinary apostrophe, so the result reads "Can't add a new type
    /// with canonical name X, please update the existing entry instead".
    /// </summary>
    public static String sCannotAddCanonicalName(Object param0)
    {
      return string.Format("Can\'t add a new type with canonical name {0}, please update the existing entry instead", param0);
    }
    
    
    public static String sFileNameIsEmpty
    {
      get
      {
        return "Filename is empty";
      }
    }
    
    
    public static String sTypeWithNoNameInConfig
    {
      get
      {
        return "Type with no name in type configuration xml";
      }
    }
    
    
    public static String sModelLayerEcoSpacenotactive
    {
      get
      {
        return "ModelLayer EcoSpace not active";
      }
    }
    
    
    public static String sAttempToModifyReferredPackage
    {
      get
      {
        return "Attempted to modify referred ECO package.";
      }
    }
    
    public static String sCannotChangeNavigabilityFromReferredPackage
    {
      get
      {
        return "Cannot change navigability of association from referred ECO package.";
      }
    }
    
    public static String sRemoveDefaultNames
    {
      get
      {
        return "Remove default assocend names";
      }
    }
    
    
    public static String sRemoveNamesIdenticalToClass
    {
      get
      {
        return "Remove assocend names identical to classname";
      }
    }
    
    
    public static String sRestoreDefaultNames
    {
      get
      {
        return "Restore Default Names";
      }
    }
    
    
    public static String sReapplyAttributeTypes
    {
      get
      {
        return "Reapply attribute types";
      }
    }
    
    
    public static String sUnhandledModelElementType
    {
      get
      {
        return "Internal error: Unhandled model element type";
      }
    }
    
    
    /// <summary>
    /// The same argument fills both placeholders, giving the description|pattern pair layout that
    /// .NET file dialog Filter strings use. For example, param0 = "*.a" gives "ECO package files
    /// (*.a)|*.a".
    /// </summary>
    public static String sEcoPkgFilter(Object param0)
    {
      return string.Format("ECO package files ({0})|{0}", param0);
    }
    
    
    /// <summary>
    /// param0 is the current step and param1 the total step count. For example, 2 and 5 give "Wrap
    /// Wizard (2 of 5)".
    /// </summary>
    public static String sWrapDbWizardHeader(Object param0, Object param1)
    {
      return string.Format("Wrap Wizard ({0} of {1})", param0, param1);
    }
    
    
    /// <summary>
    /// From here on, properties come in pairs: sProperty... gives the description text and
    /// sCategory... gives the grid category for the same element property. Several pairs share
    /// identical strings.
    /// </summary>
    public static String sPropertyPropertyName
    {
      get
      {
        return "Use this field to edit the element name";
      }
    }
    
    
    public static String sCategoryPropertyName
    {
      get
      {
        return "General";
      }
    }
    
    
    public static String sPropertyPropertyAccessibility
    {
      get
      {
        return "Access modifier";
      }
    }
    
    
    public static String sCategoryPropertyAccessibility
    {
      get
      {
        return "General";
      }
    }
    
    
    public static String sPropertyPropertyType
    {
      get
      {
        return "Enter the field type";
      }
    }
    
    
    public static String sCategoryPropertyType
    {
      get
      {
        return "General";
      }
    }
    
    
    public static String sPropertyPropertyDefaultValue
    {
      get
      {
        return "Type in the initial value of the selected field";
      }
    }
    
    
    public static String sCategoryPropertyDefaultValue
    {
      get
      {
        return "General";
      }
    }
    
    
    /// <summary>
    /// LazyLoad is the only pair placed in the "Behavior" category.
    /// </summary>
    public static String sPropertyPropertyLazyLoad
    {
      get
      {
        return "Controls if attribute is automatically fetched with controlling instance";
      }
    }
    
    
    public static String sCategoryPropertyLazyLoad
    {
      get
      {
        return "Behavior";
      }
    }
    
    
    /// <summary>
    /// Column is the only pair placed in the "Persistence" category. The pairs for name-like fields
    /// all use "General".
    /// </summary>
    public static String sPropertyPropertyColumn
    {
      get
      {
        return "Column name used for element";
      }
    }
    
    
    public static String sCategoryPropertyColumn
    {
      get
      {
        return "Persistence";
      }
    }
    
    
    public static String sPropertyClassName
    {
      get
      {
        return "Use this field to edit the element name";
      }
    }
    
    
    public static String sCategoryClassName
    {
      get
      {
        return "General";
      }
    }
    
    
    public static String sPropertyDomainName
    {
      get
      {
        return "Use this field to edit the element name";
      }
    }
    
    
    public static String sCategoryDomainName
    {
      get
      {
        return "General";
      }
    }
    
    public static String sPropertySourceName
    {
      get
      {
        return "Use this field to edit the element name";
      }
    }
    
    
    public static String sCategorySourceName
    {
      get
      {
        return "General";
      }
    }
    
    
    public static String sPropertyTableName
    {
      get
      {
        return "Use this field to edit the element name";
      }
    }
    
    
    public static String sCategoryTableName
    {
      get
      {
        return "General";
      }
    }
    
    
    public static String sPropertyColumnName
    {
      get
      {
        return "Use this field to edit the element name";
      }
    }
    
    
    public static String sCategoryColumnName
    {
      get
      {
        return "General";
      }
    }
    
    
    /// <summary>
    /// Message used when converting a design-time model into a runtime model fails.
    /// </summary>
    public static String FailedToConvertModel
    {
      get
      {
        return "Failed to convert designtime model to a runtime model";
      }
    }
    
    
    /// <summary>
    /// Label text that ends in a colon, so the caller's value can follow it.
    /// </summary>
    public static String ExceptionType
    {
      get
      {
        return "ExceptionType:";
      }
    }
    
    
    /// <summary>
    /// Menu caption ending in an ellipsis.
    /// </summary>
    public static String mnuCaption_PlaygroundForm
    {
      get
      {
        return "Eco ModelLayer Playground...";
      }
    }
  }
  
  // Abstract holder of UML package metadata. Each UmlMetaAttribute names one element type owned by
  // this package, and the tagged values name MdrSuper as the package's default superclass and give
  // "Core" as its modeled name. The class declares no members beyond its constructor and the
  // nested association classes.
  [UmlElementAttribute("Package", Id="53de5792-155a-445c-b668-c074ce7f3df8")]
  [UmlTaggedValueAttribute("Eco.DefaultSuperClass", "MdrSuper")]
  [UmlTaggedValueAttribute("Eco.ModeledName", "Core")]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
  [UmlMetaAttributeAttribute("ownedElement", typeof(Attribute))]
  [UmlMetaAttributeAttribute("ownedElement", typeof(AssociationEnd))]
  [UmlMetaAttributeAttribute("ownedElement", typeof(Datatype))]
  [UmlMetaAttributeAttribute("ownedElement", typeof(Class))]
  [UmlMetaAttributeAttribute("ownedElement", typeof(BehavioralFeature))]
  [UmlMetaAttributeAttribute("ownedElement", typeof(StructuralFeature))]
  [UmlMetaAttributeAttribute("ownedElement", typeof(Feature))]
  [UmlMetaAttributeAttribute("ownedElement", typeof(Constructor))]
  [UmlMetaAttributeAttribute("ownedElement", typeof(EnumValue))]
  [UmlMetaAttributeAttribute("ownedElement", typeof(Classifier))]
  [UmlMetaAttributeAttribute("ownedElement", typeof(MdrSuper))]
  [UmlMetaAttributeAttribute("ownedElement", typeof(Parameter))]
  [UmlMetaAttributeAttribute("ownedElement", typeof(ModelElement))]
  [UmlMetaAttributeAttribute("ownedElement", typeof(Method))]
  [UmlMetaAttributeAttribute("ownedElement", typeof(Enumeration))]
  [UmlMetaAttributeAttribute("ownedElement", typeof(Association))]
  [UmlMetaAttributeAttribute("ownedElement", typeof(Constraint))]
  [UmlMetaAttributeAttribute("ownedElement", typeof(Interface))]
  [UmlTaggedValueAttribute("Eco.DefaultSuperClass", "MdrSuper")]
  public abstract class CorePackage
  {
    
    // Protected and empty. Because the class is abstract, only a subclass can create an instance,
    // and doing so runs no setup.
    protected CorePackage()
    {
    }
    
    // Each nested class in this package is an empty marker. Its only meaning is the association Id
    // in its UmlElementAttribute, so renaming one keeps the same association, while changing the
    // Id refers to a different one.
    [UmlElementAttribute("Association", Id="0242fbcc-e38a-4fb1-98c5-c2c75b4ee377")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    public class A_3
    {
      
      public A_3()
      {
      }
    }
    
    [UmlElementAttribute("Association", Id="0d21364c-067e-47af-8ae4-643e7051c66c")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    public class ClassImplementedByInterfaceImplements
    {
      
      public ClassImplementedByInterfaceImplements()
      {
      }
    }
    
    [UmlElementAttribute("Association", Id="1d6acd3b-0cde-453a-814f-f14ff5574935")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    public class A_8
    {
      
      public A_8()
      {
      }
    }
    
    // Classes that also carry the tagged value derived = True mark associations whose ends are
    // computed rather than stored.
    [UmlElementAttribute("Association", Id="1f23fb5d-cd9a-499c-937c-4249ca6e864f")]
    [UmlTaggedValueAttribute("derived", "True")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    public class ModelElementAllInheritedFeaturesClassClassAllInheritedFeatures
    {
      
      public ModelElementAllInheritedFeaturesClassClassAllInheritedFeatures()
      {
      }
    }
    
    [UmlElementAttribute("Association", Id="25d98b38-8677-46eb-8a23-058d7136f033")]
    [UmlTaggedValueAttribute("derived", "True")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    public class ClassClassEffectiveSuperClassClassEffectiveSuperClass
    {
      
      public ClassClassEffectiveSuperClassClassEffectiveSuperClass()
      {
      }
    }
    
    [UmlElementAttribute("Association", Id="2d8f3e33-80f3-42a7-85d1-d640195af29e")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    public class A_7
    {
      
      public A_7()
      {
      }
    }
    
    [UmlElementAttribute("Association", Id="3809a5c0-658b-4f52-9f8c-a4c5ee1577c7")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    public class A_5
    {
      
      public A_5()
      {
      }
    }
    
    // Derived association marker linking model elements to their owning package.
    [UmlElementAttribute("Association", Id="4bbef55a-673e-4ac2-91a2-85a54b85e653")]
    [UmlTaggedValueAttribute("derived", "True")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    public class PackageOwningPackageModelElementModelElementOwningPackage
    {
      
      public PackageOwningPackageModelElementModelElementOwningPackage()
      {
      }
    }
    
    [UmlElementAttribute("Association", Id="5d84f123-14f4-45e5-aefc-fe52ea0dd3a8")]
    [UmlTaggedValueAttribute("derived", "True")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    public class TaggedValueFilteredTVsModelElementModelElement2
    {
      
      public TaggedValueFilteredTVsModelElementModelElement2()
      {
      }
    }
    
    // Non-derived association marker between constraints and transitions.
    [UmlElementAttribute("Association", Id="68b18dac-5f22-44ae-a35c-7c54309e30f0")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    public class ConstraintConstraintsTransitionTransitions
    {
      
      public ConstraintConstraintsTransitionTransitions()
      {
      }
    }
    
    [UmlElementAttribute("Association", Id="83d048f4-7eb0-4657-a0fb-9eb6d5f3932f")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    public class A_4
    {
      
      public A_4()
      {
      }
    }
    
    [UmlElementAttribute("Association", Id="84962e35-8010-45cb-933d-87376f694a6b")]
    [UmlTaggedValueAttribute("derived", "True")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    public class ModelElementAllFeaturesClassClassAllFeatures
    {
      
      public ModelElementAllFeaturesClassClassAllFeatures()
      {
      }
    }
    
    // Non-derived association marker between enumeration values and their enumeration.
    [UmlElementAttribute("Association", Id="8f1779ea-851d-4800-81f5-c317662c468e")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    public class EnumValueEnumValuesEnumerationEnumeration
    {
      
      public EnumValueEnumValuesEnumerationEnumeration()
      {
      }
    }
    
    [UmlElementAttribute("Association", Id="926e8b71-8aef-4b8f-ab3e-e8d72ce141f9")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    public class A_2
    {
      
      public A_2()
      {
      }
    }
    
    [UmlElementAttribute("Association", Id="a944ad7a-e2ad-4965-b915-e5e20bc547a7")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    public class A_1
    {
      
      public A_1()
      {
      }
    }
    
    [UmlElementAttribute("Association", Id="c1f83d57-1db3-4af8-9185-e298784997b0")]
    [UmlTaggedValueAttribute("derived", "True")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    public class ClassAllSuperClassesAndSelfClassRootClass
    {
      
      public ClassAllSuperClassesAndSelfClassRootClass()
      {
      }
    }
    
    [UmlElementAttribute("Association", Id="c7ddda03-187d-44cb-b58a-ca24c60880dc")]
    [UmlTaggedValueAttribute("derived", "True")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    public class Association_1
    {
      
      public Association_1()
      {
      }
    }
    
    // Association marker for generalization. Like the others, it has no members.
    [UmlElementAttribute("Association", Id="d2757eab-f3f9-4c09-92f6-9253320b1928")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    public class Generalization
    {
      
      public Generalization()
      {
      }
    }
    
    [UmlElementAttribute("Association", Id="e3fc467c-e505-4769-9197-3e27799bf4d6")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    public class A_6
    {
      
      public A_6()
      {
      }
    }
    
    // Association marker whose name refers to return parameters.
    [UmlElementAttribute("Association", Id="f085ccaa-68ee-481d-9fbc-7f9dc7180910")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    public class ReturnParameterOf
    {
      
      public ReturnParameterOf()
      {
      }
    }
    
    // Association marker whose name refers to attributes and the constraints on them. It is the
    // last one in this package.
    [UmlElementAttribute("Association", Id="feee0422-a87e-4923-9e7d-60e543a42511")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    public class AttributeConstrainedTargetConstraintConstrainedBy
    {
      
      public AttributeConstrainedTargetConstraintConstrainedBy()
      {
      }
    }
  }
  
  /// <summary>
  /// Abstract base for modeled objects named as default superclass by the package classes. It
  /// implements the loopback interfaces so that a content object can be attached to it. Member
  /// values, the IObject view and change events all come from that content, and the class only adds
  /// the search-column derivation hook.
  /// </summary>
  [UmlElementAttribute(Id="91be614e-910e-461f-ba07-ec235468d3db")]
  [UmlTaggedValueAttribute("Eco.DefaultColor", "-939458816")]
  [PreserveAttribute]
  public abstract class MdrSuper : ILoopBack3, ILoopBack2, ILoopBack, IObjectProvider, IEcoObject, INotifyPropertyChanged
  {
    
    /// <summary>
    /// The single store behind every member. The explicit SetContent accepts it only while it is
    /// null. AsIObject, the property getters and the event accessors dereference it without
    /// checking, so it must be set before any of them is used.
    /// </summary>
    protected IContent eco_Content;
    
    [UmlElementAttribute(Id="863dac17-6b4f-4957-b818-7df21c47e4ce")]
    public MdrSuper LookUpID(String id)
    {
      return null;
    }
    
    /// <summary>
    /// Subclasses override this to return the text for search column col, which the derive methods
    /// pass as 1 or 2. The base version returns a fixed sentence ending in the runtime type name.
    /// For example, a subclass Foo that does not override it yields "...for this type Foo".
    /// </summary>
    public virtual String GetSearchRepCol(int col)
    {
      return "you forgot to implement GetSearchRepCol for this type " + GetType().Name;
    }
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    protected MdrSuper(IEcoServiceProvider serviceProvider)
    {
      // Initialize acts only while eco_Content is still null, and then obtains content from the
      // service provider's content factory.
      Initialize(serviceProvider);
      try
      {
      }
      catch (Exception)
      {
        Deinitialize(serviceProvider);
        throw;
      }
    }
    
    /// <summary>
    /// Attaches externally created content directly, then calls AssertLoopbackUnassigned on it. A
    /// null content would throw at that call.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    protected MdrSuper(IContent content)
    {
      this.eco_Content = content;
      content.AssertLoopbackUnassigned();
    }
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    public MdrSuper()
    {
      // Gives the object its own EcoOfflineValues content, so this constructor needs no service
      // provider. Once this runs, the explicit SetContent throws, because content is already
      // present.
      this.eco_Content = new EcoOfflineValues();
    }
    
    /// <summary>
    /// The base type has no indexed members, so every index, including 0, throws
    /// IndexOutOfRangeException. Subclasses override this to handle their own indices.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    public virtual void set_MemberByIndex(int index, Object value)
    {
      throw new IndexOutOfRangeException();
    }
    
    /// <summary>
    /// The read counterpart of set_MemberByIndex, with the same rule: every index throws in the
    /// base type.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    public virtual Object get_MemberByIndex(int index)
    {
      throw new IndexOutOfRangeException();
    }
    
    /// <summary>
    /// Explicit IObjectProvider implementation. Like the public AsIObject, it forwards to the
    /// content, but it returns the IObject type.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    IObject IObjectProvider.AsIObject()
    {
      return this.eco_Content.AsIObject();
    }
    
    /// <summary>
    /// One-shot assignment: it succeeds only while no content is stored. For example, after the
    /// parameterless constructor, or a second call, it throws InvalidOperationException.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    void ILoopBack2.SetContent(IContent content)
    {
      if ((this.eco_Content != null))
      {
        throw new InvalidOperationException();
      }
      this.eco_Content = content;
    }
    
    /// <summary>
    /// Returns the stored content as is, which is null until a constructor, SetContent or the
    /// factory assigns it.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    IContent ILoopBack3.GetContent()
    {
      return this.eco_Content;
    }
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    public virtual IObjectInstance AsIObject()
    {
      return this.eco_Content.AsIObject();
    }
    
    /// <summary>
    /// Index constants into the content's member table. SearchRepCol1 = 0 and SearchRepCol2 = 1
    /// match the Index values on the two properties' UmlElementAttribute, and Eco_MemberCount = 2
    /// equals the number of member indices declared here.
    /// </summary>
    public struct Eco_LoopbackIndices
    {
      
      /// <summary>
      /// Index in loopback table for first member
      /// </summary>
      public const int Eco_FirstMember = 0;
      
      /// <summary>
      /// Index in loopback table for MdrSuper.SearchRepCol1
      /// </summary>
      public const int SearchRepCol1 = 0;
      
      /// <summary>
      /// Index in loopback table for MdrSuper.SearchRepCol2
      /// </summary>
      public const int SearchRepCol2 = 1;
      
      /// <summary>
      /// Number of persistent members
      /// </summary>
      public const int Eco_MemberCount = 2;
    }
    
    #region Access to properties and role members
    
    /// <summary>
    /// Read-only, transient, derived string that may be null. The content supplies it by index 0,
    /// and its derivation comes from SearchRepCol1Derive.
    /// </summary>
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.AllowNULL", "True")]
    [UmlElementAttribute(Id="10f5f8bd-4a19-4296-a842-3d9d401683cd", Index=0)]/* Property index */
    [UmlTaggedValueAttribute("persistence", "transient")]
    [UmlTaggedValueAttribute("derived", "True")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    public System.String SearchRepCol1
    {
      [Eco.UmlCodeAttributes.UmlElementAttribute(Id="9fc1aa1d-c708-4a75-b6e0-c6d28d9a8c6e")]
      [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.EssentialFeature", "True")]
      [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("derived", "True")]
      get
      {
        // Asks the content for member 0 together with the expected type. The result is cast
        // directly, so a non-string value would throw InvalidCastException, while null passes
        // through.
        return (System.String)this.eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.SearchRepCol1, typeof(System.String));
      }
    }
    
    /// <summary>
    /// The same pattern as SearchRepCol1, but at index 1 and fed by SearchRepCol2Derive.
    /// </summary>
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.AllowNULL", "True")]
    [UmlElementAttribute(Id="e82de595-0412-4912-b090-f1a2551d75ba", Index=1)]/* Property index */
    [UmlTaggedValueAttribute("persistence", "transient")]
    [UmlTaggedValueAttribute("derived", "True")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    public System.String SearchRepCol2
    {
      [Eco.UmlCodeAttributes.UmlElementAttribute(Id="f07da7f0-8d7b-4b9a-9869-a11e54e6c6fb")]
      [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("derived", "True")]
      get
      {
        return (System.String)this.eco_Content.get_MemberByIndex_OfflineAware(Eco_LoopbackIndices.SearchRepCol2, typeof(System.String));
      }
    }
    
    /// <summary>
    /// Fills res through the ref parameter with GetSearchRepCol(1), so the subclass override
    /// decides the value of SearchRepCol1.
    /// </summary>
    private void SearchRepCol1Derive(ref System.String res)
    {
      res = GetSearchRepCol( 1);
    }
    
    /// <summary>
    /// Fills res with GetSearchRepCol(2), which backs SearchRepCol2.
    /// </summary>
    private void SearchRepCol2Derive(ref System.String res)
    {
      res = GetSearchRepCol( 2);
    }
    
    #endregion Access to properties and role members
    #region Life cycle
    
    /// <summary>
    /// Does nothing if content is already present. Otherwise it gets the
    /// IInternalObjectContentFactory from the provider and calls CreateContent(this). The following
    /// LoopbackValid call dereferences eco_Content, so CreateContent must have stored content on
    /// this object by then, or a NullReferenceException follows.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    protected virtual void Initialize(IEcoServiceProvider serviceProvider)
    {
      if ((this.eco_Content == null))
      {
        IInternalObjectContentFactory factory = serviceProvider.GetEcoService<IInternalObjectContentFactory>();
        factory.CreateContent(this);
        this.eco_Content.LoopbackValid();
      }
    }
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    protected virtual void Deinitialize(IEcoServiceProvider serviceProvider)
    {
      /* Set this to null to make sure that our loopback slot is disconnected from the content. */
      if ((this.eco_Content == null))
      {
        IInternalObjectContentFactory factory = serviceProvider.GetEcoService<IInternalObjectContentFactory>();
        factory.CreateContentFailed(eco_Content, this);
        this.eco_Content = null;
      }
    }
    
    /// <summary>
    /// Handlers are added to and removed from the content object, not stored here, so the content
    /// raises the events. The cast throws InvalidCastException if the content does not implement
    /// INotifyPropertyChanged.
    /// </summary>
    event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
    {
      add
      {
        ((INotifyPropertyChanged)(this.eco_Content)).PropertyChanged += value;
      }
      remove
      {
        ((INotifyPropertyChanged)(this.eco_Content)).PropertyChanged -= value;
      }
    }
    #endregion Life cycle
  }
  
  /// <summary>
  /// Same metadata pattern as CorePackage, with TaggedValue as the only owned element type and a
  /// single association marker.
  /// </summary>
  [UmlElementAttribute("Package", Id="775cff1d-89ca-4df9-b4ac-c6cf5cfc1a10")]
  [UmlTaggedValueAttribute("Eco.DefaultSuperClass", "MdrSuper")]
  [UmlTaggedValueAttribute("Eco.ModeledName", "ExtensionMechanisms")]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
  [UmlMetaAttributeAttribute("ownedElement", typeof(TaggedValue))]
  [UmlTaggedValueAttribute("Eco.DefaultSuperClass", "MdrSuper")]
  public abstract class ExtensionMechanismsPackage
  {
    
    protected ExtensionMechanismsPackage()
    {
    }
    
    /// <summary>
    /// Association marker linking tagged values to model elements.
    /// </summary>
    [UmlElementAttribute("Association", Id="67763e08-fca9-4fa8-928d-0fe1ebfa6849")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    public class TaggedValueTaggedValueModelElementModelElement
    {
      
      public TaggedValueTaggedValueModelElementModelElement()
      {
      }
    }
  }
  
  /// <summary>
  /// Same metadata pattern, with Package as the only owned element type and two association
  /// markers.
  /// </summary>
  [UmlElementAttribute("Package", Id="d066fe22-d462-4561-ab36-5c85484eb29c")]
  [UmlTaggedValueAttribute("Eco.DefaultSuperClass", "MdrSuper")]
  [UmlTaggedValueAttribute("Eco.ModeledName", "ModelManagement")]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
  [UmlMetaAttributeAttribute("ownedElement", typeof(Package))]
  [UmlTaggedValueAttribute("Eco.DefaultSuperClass", "MdrSuper")]
  public abstract class ModelManagementPackage
  {
    
    protected ModelManagementPackage()
    {
    }
    
    /// <summary>
    /// Association marker whose name refers to a package's default superclass for classes.
    /// </summary>
    [UmlElementAttribute("Association", Id="0e5bd94c-71e9-4d38-951a-cdc004d17b3b")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    public class PackageDefaultSuperClassForClassDefaultSuperClass
    {
      
      public PackageDefaultSuperClassForClassDefaultSuperClass()
      {
      }
    }
    
    /// <summary>
    /// Association marker identified only by its Id.
    /// </summary>
    [UmlElementAttribute("Association", Id="2c1fc0d9-4ef6-4436-96bb-7a2321bd62df")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.1.0.0")]
    public class ME_Pa
    {
      
      public ME_Pa()
      {
      }
    }
  }
}
#pragma warning restore 1591
