using System;

namespace Eco.Handles.Design
{
	/// <summary>
	/// Message texts of the design-time tools (here: the model validators). Each text is a static
	/// member; the ones with arguments fill them in with string.Format.
	/// </summary>
	public sealed class DesignStringRes
	{
		public static string ElementNameHasWrongCase(object featureName, object actualName)
		{
			return string.Format("The expression is given for \"{0}\", but the element is named \"{1}\" (names are case sensitive).", featureName, actualName);
		}

		public static string ElementNameNotAnElement(object featureName)
		{
			return string.Format("\"{0}\" is not the name of an attribute or association end of the class; its expression is not used.", featureName);
		}

		public static string ErrorHeader(object scopeName)
		{
			return string.Format("Error in {0}", scopeName);
		}

		public static string ExpressionForNonDerivedAssoc(object className, object endName)
		{
			return string.Format("{0}.{1} has a derivation expression but is not derived; the expression is not used.", className, endName);
		}

		public static string ExpressionForNonDerivedAttrib(object className, object attributeName)
		{
			return string.Format("{0}.{1} has a derivation expression but is not derived; the expression is not used.", className, attributeName);
		}

		public static string ExpressionRespecifiedForCodeDerivedAssoc
		{
			get { return "The association end is derived in code; the expression given for it on its class is not used."; }
		}

		public static string ExpressionRespecifiedForCodeDerivedAttrib
		{
			get { return "The attribute is derived in code; the expression given for it on its class is not used."; }
		}

		public static string ExpressionRespecifiedForNonDerivedAssoc
		{
			get { return "The association end is not derived; the expression given for it on its class is not used."; }
		}

		public static string ExpressionRespecifiedForNonDerivedAttrib
		{
			get { return "The attribute is not derived; the expression given for it on its class is not used."; }
		}

		public static string UMVAssociationEndIsMultiWithOtherEndComposite(object endName)
		{
			return string.Format("Association end {0} is multi-valued while its other end is a composite: a part can have only one owner.", endName);
		}

		public static string UMVAssociationEndNeedsType(object endName)
		{
			return string.Format("Association end {0} has no type.", endName);
		}

		public static string UMVAssociationM2MNeedsClass(object associationName)
		{
			return string.Format("Association {0} is many-to-many and persistent: it needs an association class (or a link class is made).", associationName);
		}

		public static string UMVAssociationRolesNeedClass(object end0Name, object end1Name)
		{
			return string.Format("Association ends {0} and {1} both need a participating class.", end0Name, end1Name);
		}

		public static string UMVAssociationWithTwoAggregatedEnds(object associationName)
		{
			return string.Format("Association {0} has aggregation on both ends; only one end can be an aggregate.", associationName);
		}

		public static string UMVAttributeUnknownMapper(object attributeName, object mapperName)
		{
			return string.Format("Attribute {0} asks for persistence mapper \"{1}\", which the database configuration does not have.", attributeName, mapperName);
		}

		public static string UMVChildrenMappedClass(object className)
		{
			return string.Format("Class {0} is mapped to its children (MapChildren) but is not abstract.", className);
		}

		public static string UMVDerivedAssociationCanNotHaveClass(object associationName)
		{
			return string.Format("Association {0} is derived and can not have an association class.", associationName);
		}

		public static string UMVDuplicateAssociationEndName(object associationName, object endName)
		{
			return string.Format("Association {0}: both ends are named {1}.", associationName, endName);
		}

		public static string UMVExpressionNameEmpty(object elementName)
		{
			return string.Format("{0}: an expression has no name.", elementName);
		}

		public static string UMVExpressionNameOCLReserved(object name, object elementName)
		{
			return string.Format("{1}: the expression name \"{0}\" is a reserved word of OCL.", name, elementName);
		}

		public static string UMVInvalidMappingModeTimeStampColumn(object className)
		{
			return string.Format("Class {0} uses timestamp optimistic locking, but the database configuration has no timestamp column.", className);
		}

		public static string UMVLinkClassMustBeConcrete(object associationName)
		{
			return string.Format("The association class of {0} must not be abstract.", associationName);
		}

		public static string UMVLinkClassWithSuperClassAsEnd(object className, object superClassName)
		{
			return string.Format("Association class {0} takes part in its own association through {1}.", className, superClassName);
		}

		public static string UMVMultipleSuperClasses(object className)
		{
			return string.Format("Class {0} has more than one superclass.", className);
		}

		public static string UMVNoClassesInModel
		{
			get { return "The model has no classes."; }
		}

		public static string UMVOtherEndNotSet(object endName)
		{
			return string.Format("Association end {0} has no other end.", endName);
		}

		public static string UMVParentMappedWithNotNullAttribute(object className)
		{
			return string.Format("Class {0} is mapped to its parent (MapParent) and has members that do not allow null: other classes in the same table can not leave them empty.", className);
		}

		public static string UMVPersistenceSubClass(object className)
		{
			return string.Format("Class {0} is persistent, but its superclass is transient.", className);
		}

		public static string UMVRecursiveMapping(object className, object superClassName)
		{
			return string.Format("Class {0} is mapped to its parent {1}, which is mapped to its children.", className, superClassName);
		}

		public static string UMVSQLColumnNameEmpty(object elementName)
		{
			return string.Format("{0}: the column name is empty.", elementName);
		}

		public static string UMVSQLTableNameEmpty(object elementName)
		{
			return string.Format("{0}: the table name is empty.", elementName);
		}

		public static string UMVSingleAssociationEndsEmbeddedInBothEnds(object associationName)
		{
			return string.Format("Association {0} is single on both ends and embedded in both ends; embed it in one end only.", associationName);
		}

		public static string UMVVersionedClassWithNonVersionedSuperClass(object className)
		{
			return string.Format("Class {0} is versioned, but its superclass is not.", className);
		}

		public static string UnsupportedContextType(object typeName)
		{
			return string.Format("expressions can not have {0} as context", typeName);
		}

		public static string TypeMismatch(object expectedType, object actualType)
		{
			return string.Format("The expression should give {0} but gives {1}", expectedType, actualType);
		}

		public static string MsgException
		{
			get { return "The expression could not be checked"; }
		}

		public static string ViolationMessage(object errorHeader, object message, object expression)
		{
			return string.Format("{0}: {1}\r\nExpression: {2}", errorHeader, message, expression);
		}

		public static string ViolationMessageWithDesc(object errorHeader, object message, object description, object expression)
		{
			return string.Format("{0}: {1} ({2})\r\nExpression: {3}", errorHeader, message, description, expression);
		}

		// texts of the designers, editors, context agent and form validator

		public static string sNone { get { return "(none)"; } }
		public static string sEllipsis { get { return "..."; } }
		public static string sEndOfList { get { return "(end of list)"; } }
		public static string sClasses { get { return "Classes"; } }
		public static string sLists { get { return "Lists"; } }
		public static string sClassLists { get { return "Class lists"; } }
		public static string sDataTypes { get { return "Data types"; } }
		public static string sDataTypeLists { get { return "Data type lists"; } }
		public static string sTypesInTheSystem { get { return "Types in the system"; } }
		public static string sClassesInPackage { get { return "Classes in package"; } }
		public static string sSelectPackage { get { return "Select a package to see its classes."; } }
		public static string sCannotFindStaticTypeSystem { get { return "Cannot find the type system of the EcoSpace type."; } }
		public static string sHelpEcoSpaceType { get { return "Set EcoSpaceType (the type of your EcoSpace) so that the model is known at design time."; } }
		public static string sHelpMakePersistent { get { return "Add a persistence mapper to store the objects of the EcoSpace."; } }
		public static string sCreateDefaultColumnsVerb { get { return "Create default columns"; } }
		public static string sElementHandleDesignerTransactionName { get { return "Create default columns"; } }
		public static string sBinariesWrong { get { return "The compiled model is older than the source; the designers may show an outdated model."; } }
		public static string sAutoCompileRecommended { get { return "Compile the project to bring the design-time model up to date."; } }
		public static string sAutoCompileFailed { get { return "The automatic compile of the project failed."; } }
		public static string sToolImplementationMissing { get { return "The tool has no implementation."; } }
		public static string sSetsMustHaveNames { get { return "Every set of context components must have a name."; } }
		public static string sXmlFileFilter { get { return "XML files (*.xml)|*.xml|All files (*.*)|*.*"; } }
		public static string sSpecifyXmlMappingFile { get { return "Specify the XML mapping file"; } }
		public static string sUsageTasksHeader(object componentType) { return string.Format("Next steps for {0}:", componentType); }
		public static string sManipulatorNotFound(object assembly, object className, object name) { return string.Format("Manipulator {1} ({0}) for {2} not found.", assembly, className, name); }
		public static string sErrorManipulatorNotFound(object assembly, object className, object name, object message) { return string.Format("Manipulator {1} ({0}) for {2} could not be loaded: {3}", assembly, className, name, message); }
		public static string AboutEco(object version) { return string.Format("About ECO {0}", version); }
		public static string OpenEcoDatatypesXmlCaption { get { return "Open EcoDataTypes.xml"; } }
		public static string RefreshContextAgentXML { get { return "Refresh context agent XML"; } }
		public static string ComponentCreated(object componentType) { return string.Format("Component created: {0}", componentType); }
		public static string ComponentReused(object component) { return string.Format("Component reused: {0}", component); }
		public static string PropertyChanged(object component, object property, object value) { return string.Format("{0}.{1} set to {2}", component, property, value); }
		public static string ColumnAdded(object column, object component, object property) { return string.Format("Column {0} added to {1}.{2}", column, component, property); }
		public static string PropertyNotFound { get { return "Property not found."; } }
		public static string PropertyNotFoundForType(object type) { return string.Format("Property not found for type {0}.", type); }
		public static string FormValidation { get { return "Form validation"; } }
		public static string ModelValidation { get { return "Model validation"; } }
		public static string ValidationError { get { return "Errors"; } }
		public static string ValidationWarning { get { return "Warnings"; } }
		public static string ValidationHint { get { return "Hints"; } }
		public static string NoRootHandleSet { get { return "RootHandle is not set."; } }
		public static string EcoSpaceTypeNameMissing { get { return "EcoSpaceType is not set."; } }
		public static string EcoSpaceTypeNameCouldNotBeResolved(object typeName) { return string.Format("EcoSpaceType \"{0}\" could not be resolved.", typeName); }
		public static string NoBindingContext { get { return "BindingContext is not set."; } }
		public static string NoActionSpecified { get { return "No list action is specified."; } }
		public static string sIncompatibleVersions(object componentType, object referenced, object loaded) { return string.Format("{0} was built against version {1} of the runtime; the designer runs version {2}.", componentType, referenced, loaded); }
		public static string ActionButNoExpression { get { return "The list action is Action but no action expression is given."; } }
	}
}
