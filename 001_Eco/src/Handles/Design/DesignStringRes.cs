/*
 * Supplies the fixed English texts used by the design-time tooling. Each text without placeholders
 * is a static read-only property that returns a string literal. Each text with placeholders is a
 * static method that hands its object arguments to string.Format and returns a newly built string.
 * The model validation messages carry their numeric code as the first word of the text, so a
 * caller can only get the code by reading the string.
 */
using System;
namespace Eco.Handles.Design
{
	/// <summary>
	/// Holds only static members, so no instance ever carries state.
	/// </summary>
	public sealed class DesignStringRes
	{
		/// <summary>
		/// string.Format calls the argument's ToString. For example, sInvalidName("1abc") returns
		/// "Invalid name: 1abc"; a null argument leaves the text after the colon and space empty.
		/// </summary>
		public static string sInvalidName(object param0)
		{
			return string.Format("Invalid name: {0}", param0);
		}
		/// <summary>
		/// A property rather than a field, but each access still yields the same interned literal.
		/// </summary>
		public static string sCircularReference
		{
			get { return "Circular reference"; }
		}
		/// <summary>
		/// The captions are returned without an ampersand, so unlike sEcoToolSelectPackagesHint
		/// they carry no access-key marker.
		/// </summary>
		public static string CaptionCancel 
		{
			get { return "Cancel"; }
		}
		public static string CaptionOK 
		{
			get { return "OK"; }
		}
		/// <summary>
		/// The parentheses are part of the returned text, so callers need not add their own.
		/// </summary>
		public static string sNone 
		{
			get { return "(none)"; }
		}
		public static string sInternalError_MissingInterface 
		{
			get { return "Internal error, Component does not implement IHasEditableExpression!"; }
		}
		/// <summary>
		/// Identical to sInternalError_MissingInterface except for the interface it names.
		/// </summary>
		public static string sInternalError_MissingSecondInterface
		{
			get { return "Internal error, Component does not implement IHasSecondEditableExpression!"; }
		}
		public static string sHandleNotFound
		{
			get { return "Unable to find a handle. Is the component connected to a handle?"; }
		}
		public static string sHandleHasNoClassifier
		{
			get { return "Cannot extract type information from connected handle. Is the handle properly configured?"; }
		}
		public static string sNotAllComponentsHaveTheSameContext
		{
			get { return "Selected components have different context. Unable to show editor."; }
		}
		/// <summary>
		/// There is no singular form: sModelContainsnClasses(3) gives "Model contains 3 classes",
		/// and an argument of 1 gives "Model contains 1 classes".
		/// </summary>
		public static string sModelContainsnClasses(object param0)
		{
			return string.Format("Model contains {0} classes", param0);
		}
		public static string sUnableToCreateModel
		{
			get { return "Unable to create the model";}
		}
		public static string sCannotFindDll
		{
			get { return "Internal Error. Unable to find an ECO Space, this is probably a DLL mismatch issue!"; }
		}
		/// <summary>
		/// The argument goes directly after "button" with a single space, for example "There is no
		/// image for tool button Save".
		/// </summary>
		public static string sToolButtonMissing(object param0)
		{
			return string.Format("There is no image for tool button {0}",param0);
		}
		public static string sEcoSpaceNotFound
		{
			get { return "EcoSpace not set. Cannot invoke tool!"; }
		}
		public static string sToolNotFound
		{
			get { return "EcoSpaceTool not found. Requested operation cannot be performed."; }
		}
		public static string sAutoCompileFailed
		{
			get { return "Compile failed. Operation aborted"; }
		}
		public static string sAutoCompileRecommended
		{
			get { return "Recompilation recommended!"; }
		}
		public static string sBinariesWrong
		{
			// The embedded "\n" sequences split this into four lines. The "Tools | Options | ECO
			// General Options" pipes are literal menu-path text, not separators.
			get { return "The current code is not compiled. \nModel information may be out of date and produce unexpected results. \nDo you want to recompile now? \n(You can set autocompile via Tools | Options | ECO General Options)"; }
		}		
		/// <summary>
		/// Ends with a line feed followed by a carriage return, in that order. This is the same
		/// pair HintHelper appends after each hint, so a header and its hints break lines the same
		/// way.
		/// </summary>
		public static string sUsageTasksHeader(object param0)
		{
			return string.Format("Usage tasks for {0}:\n\r", param0);
		}
		public static string EcoSpaceDesignerMessage
		{
			// The "\n\n" leaves one blank line between the first sentence and the instructions
			// that follow.
			get { return "Always compile your Eco Project after creation!\n\nTo add components to your EcoSpace, drag them from the Tool Palette and use the Object Inspector to set their properties. Typical components to add to an EcoSpace are PersistenceMappers and database connections.\nRemember to connect the EcoSpace to the persistence mapper."; }
		}
		public static string PersistenceMapperProviderDesignerMessage
		{
			get { return "To add components to your PersistenceMapperProvider, drag them from the Tool Palette and use the Object Inspector to set their properties. Typical components to add to a PersistenceMapperProvider include persistence mapper and database connections.\nRemember to connect the PersistenceMapperProvider to the EcoSpace type."; }
		}
		public static string sToolImplementationMissing
		{
			get { return "Tool implementation missing"; }
		}
		/// <summary>
		/// In Windows Forms labels and menus the ampersand marks the next letter as the access key,
		/// so this displays as "Select Packages" with the P underlined.
		/// </summary>
		public static string sEcoToolSelectPackagesHint
		{
			get { return "Select &Packages"; }
		}
		/// <summary>
		/// The package argument is placed after the quoted attribute name, for example
		/// "...'ownedElements' for package Core".
		/// </summary>
		public static string sInvalidOwnedElementsAttribute(object param0)
		{
			return string.Format("Invalid UmlMetaAttribute 'ownedElements' for package {0}", param0);
		}
		/// <summary>
		/// One of three package-search texts: a start line, a line per file built from the argument
		/// (such as "Looking in lib.dll..."), and a completion line.
		/// </summary>
		public static string sLookingForPackagesInDll(object param0)
		{
			return string.Format("Looking in {0}...", param0);
		}
		public static string sLookingForPackagesStart
		{
			get { return "Searching for available packages..."; }
		}
		public static string sLookingForPackagesDone
		{
			get { return "Searching for packages complete."; }
		}
		public static string sCannotWriteChangesToDOM
		{
			get { return "Unable to write changes to the source file. Please switch to codeview and back to designer first"; }
		}
		public static string sCannotFindStaticTypeSystem
		{
			get { return "Could not find StaticTypeSystem. Please compile the application."; }
		}
		public static string sConnectedToWrongType
		{
			get { return "Maybe not a RootHandle... This only deals with RootHandles"; }
		}
		/// <summary>
		/// These captions, down to sDataTypes, are plain nouns with no placeholders or trailing
		/// punctuation.
		/// </summary>
		public static string sTypesInTheSystem
		{
			get { return "Types in the system"; }
		}
		public static string sClasses
		{
			get { return "Classes"; }
		}
		public static string sLists
		{
			get { return "Lists"; }
		}
		public static string sClassLists
		{
			get { return "Class lists"; }
		}
		public static string sAttributeLists
		{
			get { return "Attribute lists"; }
		}
		public static string sAttributes
		{
			get { return "Attributes"; }
		}
		public static string sDataTypeLists
		{
			get { return "Data type lists"; }
		}
		public static string sDataTypes
		{
			get { return "Data types"; }
		}
		/// <summary>
		/// EcoSpaceInspector passes this to HintHelper.AddHintString, which yields "[X] Set
		/// persistenceMapper to make system persistent" once a mapper is set and "[  ] ..." before
		/// that.
		/// </summary>
		public static string sHelpMakePersistent
		{
			get { return "Set persistenceMapper to make system persistent"; }
		}
		public static string sHelpSelectPackages
		{
			get { return "Use the 'Select packages' tool to specify packages for your application"; }
		}
		public static string sHelpEcoSpaceType
		{
			get { return "Specify the type of the EcoSpace"; }
		}
		public static string sElementHandleDesignerTransactionName
		{
			get { return "Updating handle"; }
		}
		public static string sCreateDefaultColumnsVerb
		{
			get { return "Create Default Columns"; }
		}
		/// <summary>
		/// The trailing three periods are part of the caption.
		/// </summary>
		public static string EditExpression
		{
			get { return "Edit Expression..."; }
		}
		public static string sClassesInPackage
		{
			get { return "Classes in package:"; }
		}
		public static string sEllipsis
		{
			// Three separate period characters, not a single ellipsis character.
			get { return "..."; }
		}
		public static  string sSelectPackage
		{
			get { return "Please select a package first"; }
		}
		public static string sEndOfList
		{
			// The angle brackets are part of the literal.
			get { return "<<end>>"; }
		}
		public static string sUnableToFindModel(object param0)
		{
			// For example, sUnableToFindModel("MySpace") returns "Unable to find a model for the
			// ECO Space (MySpace). Please compile the application first!".
			return string.Format("Unable to find a model for the ECO Space ({0}). Please compile the application first!", param0);
		}
		public static string sEcoSpaceDeclarationNotFound
		{
			// The square brackets and quotes around EcoSpace are literal characters in the
			// returned text.
			get { return "Unable to find a declaration for an ECO Space in this file, perhaps the attribute '[EcoSpace]' has been accidentally removed"; }
		}
		public static string sSpecifyXmlFile
		{
			get { return "Specify file to use for data storage"; }
		}
		public static string sSpecifyXmlMappingFile
		{
			get { return "Specify file containing O/R mapping information"; }
		}
		public static string sXmlFileFilter
		{
			// Follows the FileDialog.Filter syntax of description|pattern pairs: here two entries,
			// XML files and all files. Any edit must keep an even number of segments, or setting
			// Filter throws ArgumentException.
			get { return "XML-files (*.xml)|*.xml|All files (*.*)|*.*"; }
		}
		public static string sManipulatorNotFound(object param0, object param1, object param2)
		{
			// sManipulatorNotFound("A","B","Prop") gives "Manipulator (A/B) not found for property
			// Prop". The first two arguments are joined by a slash inside the parentheses.
			return string.Format("Manipulator ({0}/{1}) not found for property {2}",param0,param1,param2);

		}
		public static string sErrorManipulatorNotFound(object param0, object param1, object param2, object param3)
		{
			// Same layout as sManipulatorNotFound, with the fourth argument appended after a colon
			// and space.
			return string.Format("Error locating manipulator ({0}/{1}) for property {2}: {3}",param0,param1,param2,param3);
		}
		public static string ComponentCreated(object param0)
		{
			return string.Format("Created instance of {0}",param0);
		}
		/// <summary>
		/// Paired with ComponentCreated: a one-word verb followed by the argument, for example
		/// "Reused button1".
		/// </summary>
		public static string ComponentReused(object param0)
		{
			return string.Format("Reused {0}",param0);
		}
		public static string PropertyNotFoundForType(object param0)
		{
			// PropertyParams.SetValueQuietly logs this one, with the owning component's type name,
			// when the owning component is known; otherwise it logs PropertyNotFound below.
			return string.Format("Specified property not available for setting. Something may be wrong with the configuration for {0}.", param0);
		}
		public static string PropertyNotFound
		{
			get { return "Specified property not available for setting. Something may be wrong with the configuration file."; }
		}
		public static string GlobalContext
		{
			// The context words and caption methods come in pairs (Global, Form, Selection). Each
			// caption method repeats its word as literal text rather than reading the matching
			// property, so a rename must change both.
			get { return "Global";}
		}
		public static string GlobalCaption(object param0)
		{
			// For example, GlobalCaption("Main") returns "Global: Main".
			return string.Format("Global: {0}",param0);
		}
		public static string FormContext
		{
			get { return "Form";}
		}
		public static string FormCaption(object param0)
		{
			return string.Format("Form: {0}",param0);
		}
		public static string SelectionContext
		{
			get { return "Selection";}
		}
		public static string SelectionCaption(object param0)
		{
			return string.Format("Selection: {0}",param0);
		}
		public static string sSetsMustHaveNames
		{
			get { return "Sets must have names"; }
		}
		public static string PropertyChanged(object param0, object param1, object param2)
		{
			// PropertyParams.SetValue passes the component name, the property's display name and a
			// value from ValueAsString, which quotes strings. So setting Text to OK on button1
			// logs "Set button1.Text to "OK"".
			return string.Format("Set {0}.{1} to {2}", param0, param1, param2);
		}
		public static string DataBound(object param0, object param1, object param2, object param3)
		{
			// DataBound("grid","DataSource","Items","handle1") gives "grid.DataSource databound to
			// Items of handle1".
			return string.Format("{0}.{1} databound to {2} of {3}", param0, param1, param2, param3);
		}
		public static string ColumnAdded(object param0, object param1, object param2)
		{
			// ColumnAdded("col1","grid","Columns") gives "Added col1 to grid.Columns".
			return string.Format("Added {0} to {1}.{2}",param0,param1,param2);
		}
		public static string FormValidationStarting(object param0)
		{
			return string.Format("Validating {0}...",param0);
		}
		public static string FormValidationOK
		{
			get { return "Validation complete - no rules broken."; }
		}
		public static string FormValidationWithError
		{
			get { return "Validation complete - Rules were broken."; }
		}
		public static string FormValidationError(object param0, object param1, object param2)
		{
			// The escaped quotes wrap only the second argument: ("Name","abc","required") gives
			// "Property Name ("abc") - required".
			return string.Format("Property {0} (\"{1}\") - {2}",param0,param1,param2);
		}
		public static string NoStaticEvaluationService(object param0, object param1)
		{
			// The " | " here is literal text between the two arguments and the fixed sentence.
			return string.Format("{0} - {1} | Unable to extract static language service from component.", param0, param1);
		}
		public static string NoStaticEvaluationServiceProbableCause
		{
			get { return "Probably related to some problem with the uplink component."; }
		}
		public static string NoBindingContext
		{
			get { return "BindingContext not specified."; }
		}
		public static string NoActionSpecified
		{
			get { return "Action not specified."; }
		}
		public static string ActionButNoExpression
		{
			get { return "Action is set to ExecuteAction but no ActionExpression is defined."; }
		}
		public static string UnableToOpenFile(object param0)
		{
			return string.Format("Unable to open {0}",param0);
		}
		public static string ValidateForms
		{
			get { return "Validate forms"; }
		}
		public static string NoRootHandleSet
		{
			get { return "RootHandle is not specified."; }
		}
		public static string EcoSpaceTypeNameCouldNotBeResolved(object param0)
		{
			// The escaped quotes surround the unresolved name, for example "EcoSpaceTypeName
			// ("X.Y") could not be resolved to a type-reference".
			return string.Format("EcoSpaceTypeName (\"{0}\") could not be resolved to a type-reference",param0);
		}
		public static string EcoSpaceTypeNameMissing
		{
			get { return "RootHandle has no EcoSpaceTypeName"; }
		}
		public static string ValidationMessage(object param0, object param1, object param2)
		{
			// The first two arguments are joined with no separator: ("A","B","C") gives "AB [C]".
			// Any spacing must come from the arguments themselves.
			return string.Format("{0}{1} [{2}]", param0, param1, param2);
		}
		public static string ValidationError
		{
			// Returns the same text as MsgError, but the two are separate members, so changing one
			// leaves the other unchanged.
			get { return "Error"; }
		}
		public static string ValidationWarning
		{
			get { return "Warning"; }
		}
		public static string ValidationHint
		{
			get { return "Hint"; }
		}
		public static string LogValidatingModel
		{
			get { return "Validating the model"; }
		}
		public static string UMVClassNameEmpty
		{
			// Each UMV text starts with its code and a space, for example "101 Class must have a
			// name". The codes rise through the file but skip values.
			get { return "101 Class must have a name"; }
		}
		public static string UMVExpressionNameEmpty(object param0)
		{
			// UMVExpressionNameEmpty("Price") gives "103 "Price" must have an expression name".
			return string.Format("103 \"{0}\" must have an expression name",param0);
		}
		public static string UMVExpressionNameOCLReserved(object param0, object param1)
		{
			return string.Format("104 Expression name \"{0}\" in \"{1}\" is a reserved word in OCL",param0,param1);
		}
		public static string UMVSQLTableNameEmpty(object param0)
		{
			return string.Format("107 \"{0}\" must have a table name",param0);
		}
		public static string UMVSQLColumnNameEmpty(object param0)
		{
			return string.Format("108 \"{0}\" must have a column name",param0);
		}
		public static string UMVTableNameInvalid(object param0, object param1)
		{
			return string.Format("109 Invalid table name \"{0}\" in \"{1}\"",param0,param1);
		}
		public static string UMVColumnNameInvalid(object param0, object param1)
		{
			return string.Format("112 Invalid column name \"{0}\" in \"{1}\"",param0,param1);
		}
		public static string UMVAttributeUnknownMapper(object param0, object param1)
		{
			return string.Format("116 Attribute \"{0}\" has unknown persistence mapper ({1})",param0,param1);
		}
		public static string UMVAssociationEndIsMultiWithOtherEndComposite(object param0)
		{
			return string.Format("117 Association end \"{0}\" is multi, but other end is composite",param0);
		}
		public static string UMVSingleAssociationEndsEmbeddedInBothEnds(object param0)
		{
			// The possessive s follows the closing quote: ("Owns") gives "124 Association "Owns"s
			// both ends are embedded and single-single ends.".
			return string.Format("124 Association \"{0}\"s both ends are embedded and single-single ends.",param0);
		}
		public static string UMVAssociationEndNeedsType(object param0)
		{
			return string.Format("126 Association end \"{0}\" is not associated with any class", param0);
		}
		public static string UMVDerivedAssociationCanNotHaveClass(object param0)
		{
			return string.Format("127 Derived association \"{0}\" can not have an association class",param0);
		}
		public static string UMVAssociationM2MNeedsClass(object param0)
		{
			return string.Format("128 Many-to-many association \"{0}\" must have association class",param0);
		}
		public static string UMVAssociationRolesNeedClass(object param0, object param1)
		{
			return string.Format("129 Non-embedded roles \"{0}\" and \"{1}\" need association class",param0,param1);
		}
		public static string UMVAssociationClassCannotBePart(object param0)
		{
			return string.Format("130 Association class for \"{0}\" cannot be one of the classes in the association",param0);
		}
		public static string UMVPersistenceSubClass(object param0)
		{
			return string.Format("131 Persistent class \"{0}\" has non-persistent superclass",param0);
		}
		public static string UMVParentMappedClass(object param0)
		{
			return string.Format("132 Parent mapped class \"{0}\" must have superclass",param0);
		}
		public static string UMVChildrenMappedClass(object param0)
		{
			return string.Format("133 Children mapped class \"{0}\" must be abstract",param0);
		}
		public static string UMVRecursiveMapping(object param0, object param1)
		{
			return string.Format("134 Recursive mapping between \"{0}\" and \"{1}\"",param0,param1);
		}
		public static string UMVParentMappedWithNotNullAttribute(object param0)
		{
			return string.Format("135 Parent mapped class \"{0}\" with NotNull attributes",param0);
		}
		public static string UMVAssociationDerivedAndPersistent(object param0)
		{
			return string.Format("137 Association \"{0}\" is both derived and persistent",param0);
		}
		public static string UMVAssociationWithTwoAggregatedEnds(object param0)
		{
			return string.Format("138 Association \"{0}\" has two ends that are aggregated",param0);
		}
		public static string UMVDuplicateAssociationEndName(object param0, object param1)
		{
			// Unlike most UMV texts, neither argument is quoted here: ("A1","role") gives "139
			// Association ends in Association A1 are both named role".
			return string.Format("139 Association ends in Association {0} are both named {1}",param0,param1);
		}
		public static string UMVVersionedClassWithNonVersionedSuperClass(object param0)
		{
			return string.Format("140 Class \"{0}\" is versioned, but its superclass is not",param0);
		}
		public static string UMVAssociationEndIllegalQualifier(object param0, object param1)
		{
			return string.Format("142 Qualifier {0} in association end {1} does not have matching attribute in class of other end", param0, param1);
		}
		public static string UMVAssociationEndQualifiedAndMulti(object param0)
		{
			return string.Format("143 Association end {0} is qualified and of multiple cardinality. Not supported", param0);
		}
		/// <summary>
		/// One of the few UMV texts with no placeholder; like UMVNoClassesInModel and
		/// UMVUMLModelNotAssigned, it is returned verbatim.
		/// </summary>
		public static string UMVRootClassMissing
		{
			get { return "144 Root Class is missing"; }
		}
		public static string UMVLinkClassWithSuperClassAsEnd(object param0, object param1)
		{
			return string.Format("145 LinkClass ({0}) must not inherit from any of the ends ({1})", param0, param1);
		}
		public static string UMVAssociationAndClassNotEquallyPersistent(object param0)
		{
			return string.Format("146 Association ({0}) and its association class are not equally persistent", param0);
		}
		public static string UMVInvalidMappingModeTimeStampColumn(object param0)
		{
			return string.Format("147 Class \"{0}\" has locking mode \"TimeStamp\", but persistence mapper does not specify \"UseTimeStampColumn\"", param0);
		}
		public static string UMVNoClassesInModel
		{
			get { return "149 Model contains no classes."; }
		}
		public static string UMVUMLModelNotAssigned
		{
			get { return "150 Model information is not assigned";}
		}
		public static string UMVLinkClassMustBeConcrete( object param0)
		{
			return string.Format("151 Link class {0} cannot be abstract", param0);
		}
		public static string UMVMultipleSuperClasses( object param0)
		{
			return string.Format("152 {0} has multiple super classes", param0);
		}
		public static string UMVOtherEndNotSet( object param0)
		{
			return string.Format("153 The other end of {0} is not set [Internal model error]", param0);
		}
		public static string ExpressionForNonDerivedAssoc(object param0,object param1)
		{
			// The derivation-expression texts use codes 200 to 209 and, like the UMV texts, put
			// the code first. ("Order","Total") gives "200 Derivation expression specified for
			// non-derived association (Order.Total)".
			return string.Format("200 Derivation expression specified for non-derived association ({0}.{1})",param0,param1);
		}
		public static string ExpressionForNonDerivedAttrib(object param0,object param1)
		{
			return string.Format("201 Derivation expression specified for non-derived attribute ({0}.{1})",param0,param1);
		}
		public static string ExpressionRespecifiedForNonDerivedAttrib
		{
			get { return "202 Derivation expression respecified for non-derived attribute"; }
		}
		public static string ExpressionRespecifiedForCodeDerivedAttrib
		{
			get { return "203 Derivation expression respecified for code-derived attribute"; }
		}
		public static string ExpressionRespecifiedForNonDerivedAssoc
		{
			get { return "204 Derivation expression respecified for non-derived association"; }
		}
		public static string ExpressionRespecifiedForCodeDerivedAssoc
		{
			get { return "205 Derivation expression respecified for code-derived association end"; }
		}
		public static string ElementNameNotAnElement(object param0)
		{
			return string.Format("206 No suitable element named \"{0}\" found for derivation expression",param0);
		}
		public static string UnsupportedContextType(object param0)
		{
			return string.Format("207 Unsupported context type ({0}) for OCL expression",param0);
		}
		public static string ElementNameHasWrongCase(object param0, object param1)
		{
			// ElementNameHasWrongCase("name","Name") gives "208 Name "name" in derivation
			// expression is wrong case, change to "Name"".
			return string.Format("208 Name \"{0}\" in derivation expression is wrong case, change to \"{1}\"",param0,param1);
		}
		public static string ErrorHeader(object param0)
		{
			return string.Format("209 Invalid {0}",param0);
		}
		public static string ViolationMessage(object param0, object param1, object param2)
		{
			// ViolationMessage("Order","too low","self.x > 0") gives "Order: too low. Expression:
			// "self.x > 0"". The description variant inserts its third argument after " - ".
			return string.Format("{0}: {1}. Expression: \"{2}\"",param0,param1,param2);
		}
		public static string ViolationMessageWithDesc(object param0, object param1, object param2, object param3)
		{
			return string.Format("{0}: {1} - {2}. Expression: \"{3}\"",param0,param1,param2,param3);
		}
		public static string MsgInternalError
		{
			get { return "Internal error"; }
		}
		public static string MsgError
		{
			get { return "Error"; }
		}
		public static string MsgException
		{
			get { return "Exception"; }
		}
		public static string TypeMismatch(object param0, object param1)
		{
			// TypeMismatch("Integer","String") gives "Type mismatch: Expected Integer got String".
			return string.Format("Type mismatch: Expected {0} got {1}", param0, param1);
		}
		public static string OpenEcoDatatypesXmlCaption
		{
			get { return "Open EcoDatatypes.xml"; }
		}
		public static string ModelValidation
		{
			get { return "Model validation"; }
		}
		public static string FormValidation
		{
			get { return "Form validation"; }
		}
		public static string PMapperNameMissing
		{
			// All SqlDatabaseConfig texts begin with the bracketed "[SqlDatabaseConfig]" prefix.
			// The PersistenceMapper and KeyMapper variants differ only in the collection they
			// name.
			get { return "[SqlDatabaseConfig] There is an entry in the PersistenceMappers collection that does not have a name"; }
		}
		public static string KeyMapperNameMissing
		{
			get { return "[SqlDatabaseConfig] There is an entry in the KeyMappers collection that does not have a name"; }
		}
		public static string PMapperTypeNameCouldNotBeResolved(object param0, object param1)
		{
			// PMapperTypeNameCouldNotBeResolved("Main","X.Y") gives "[SqlDatabaseConfig] The
			// MapperTypeName for PersistenceMapper Main could not be resolved to a type: X.Y".
			return string.Format("[SqlDatabaseConfig] The MapperTypeName for PersistenceMapper {0} could not be resolved to a type: {1}",param0,param1);
		}
		public static string KeyMapperTypeNameCouldNotBeResolved(object param0, object param1)
		{
			return string.Format("[SqlDatabaseConfig] The MapperTypeName for KeyMapper {0} could not be resolved to a type: {1}",param0,param1);
		}
		public static string PMapperTypeNameNameMissing(object param0)
		{
			return string.Format("[SqlDatabaseConfig] The MapperTypeName for PersistenceMapper {0} is empty",param0);
		}
		public static string KeyMapperTypeNameNameMissing(object param0)
		{
			return string.Format("[SqlDatabaseConfig] The MapperTypeName for KeyMapper {0} is empty", param0);
		}
		public static string UnknownTypeOfValue(object param0)
		{
			return string.Format("Unknown type of value: {0}", param0);
		}
		public static string MenuCaption_Settings
		{
			get{ return "Settings...";}
		}
		public static string RefreshContextAgentXML
		{
			get { return "Refresh ContextAgent XML"; }
		}
		public static string UnableToLoadRegistryValue(object param0, object param1, object param2)
		{
			// Each "\\" in the literal is one backslash, so ("A","B","C") gives "Unable to load
			// value from registry: A\B\C".
			return string.Format("Unable to load value from registry: {0}\\{1}\\{2}",param0,param1,param2);
		}
		public static string EnterLicenseKey
		{
			get { return "Enter license key..." ; }
		}
		public static string AboutEco(object param0)
		{
			// The argument is appended directly after "ECO" with no space; a null argument gives
			// "About ECO...".
			return string.Format("About ECO{0}...", param0);
		}
			public static string sIncompatibleVersions(object componentType, object referenced, object loaded)
		{
			// With arguments ("A","B","C") this returns "A was built against version B of the
			// runtime; the designer runs version C.".
			return string.Format("{0} was built against version {1} of the runtime; the designer runs version {2}.", componentType, referenced, loaded);
		}
}
}
