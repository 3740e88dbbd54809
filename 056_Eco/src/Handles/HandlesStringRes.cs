/*
 * Every member is static and builds its string anew on each call, so the class keeps no state and
 * callers can use any member in any order. Parameterless members return a literal, and members
 * with parameters fill it in with string.Format, which calls ToString on each argument.
 */
using System;

namespace Eco.Handles
{
	/// <summary>
	/// Holds the user-visible texts of the handles and the object space: designer categories and
	/// property descriptions, licence captions and error messages. Members without parameters return
	/// fixed text; members with parameters format their arguments into the message.
	/// </summary>
	public sealed class HandlesStringRes
	{
		/// <summary>
		/// The constructor sets nothing up, because every text is reached through a static member
		/// and an instance is never needed for it.
		/// </summary>
		public HandlesStringRes()
		{
		}

		// Designer categories
		public static string sCategoryBehaviour { get { return "Behaviour"; } }
		/// <summary>
		/// These category texts are plain literals with no lookup behind them, so editing one
		/// changes only the heading a designer shows.
		/// </summary>
		public static string sCategoryBinding { get { return "Binding"; } }
		public static string sCategoryConnections { get { return "Connections"; } }
		public static string sCategoryDerivation { get { return "Derivation"; } }
		public static string sCategoryNesting { get { return "Nesting"; } }
		public static string sCategoryOCL { get { return "OCL"; } }
		public static string sCategoryPersistence { get { return "Persistence"; } }
		public static string sCategoryTypes { get { return "Types"; } }

		// Property descriptions
		public static string PropertyAllowDeactivateDirty { get { return "Allows the EcoSpace to be deactivated while it holds modified objects."; } }
		public static string PropertyEnforceStringLength { get { return "Rejects string values longer than the length of their attribute."; } }
		public static string sPropertyAddDefaultProperties { get { return "Determines whether to add the default properties of the type."; } }
		public static string sPropertyAddRootVariables { get { return "Determines whether the variables of the root handle are available in this handle."; } }
		public static string sPropertyAsExternalId { get { return "Presents the value as an external id."; } }
		public static string sPropertyColumnName { get { return "The name of the column."; } }
		public static string sPropertyColumns { get { return "The columns of the nesting."; } }
		public static string sPropertyDefaultLinkFetchStrategy { get { return "The default strategy for fetching links."; } }
		public static string sPropertyDerivationExpression { get { return "The OCL expression that derives the value of the column."; } }
		public static string sPropertyEcoSpaceTypeName { get { return "The type of EcoSpace the handle gets its type information from."; } }
		public static string sPropertyElementHandle { get { return "The handle whose element is the value of the variable."; } }
		public static string sPropertyExpression { get { return "The expression that gives the value of the handle."; } }
		public static string sPropertyIsReadOnly { get { return "Determines whether the column is read-only."; } }
		/// <summary>
		/// The description tells users that -1 means all results, so if the meaning of that value
		/// changes this text must change with it.
		/// </summary>
		public static string sPropertyMaxAnswers { get { return "Maximum number of results (-1 for all)."; } }
		public static string sPropertyNested { get { return "Determines whether the column is shown as a nested list."; } }
		public static string sPropertyNesting { get { return "The name of the nesting used to show the column."; } }
		public static string sPropertyNullElementRepresentation { get { return "The text shown when the element is null."; } }
		public static string sPropertyOclVariableCollection { get { return "The variables available to expressions."; } }
		/// <summary>
		/// This description says the offset applies only when MaxAnswers is set, so it should be
		/// kept in step with the MaxAnswers text above.
		/// </summary>
		public static string sPropertyOffset { get { return "Number of leading results to skip when MaxAnswers is set."; } }
		public static string sPropertyOptimisticLocking { get { return "Determines whether optimistic locking is used."; } }
		public static string sPropertyPersistenceMapper { get { return "The persistence mapper that stores the objects."; } }
		public static string sPropertyRootHandle { get { return "The handle the expression is evaluated on."; } }
		public static string sPropertyStaticValueTypeName { get { return "The static type of the value of the handle."; } }
		public static string sPropertyTypeName { get { return "The type of the value of the column."; } }
		public static string sPropertyUpdateWholeObjects { get { return "Determines whether whole objects are written on update."; } }
		public static string sPropertyUseSubscription { get { return "Determines whether the value is re-evaluated when the objects it depends on change."; } }
		public static string sPropertyVariableName { get { return "The name of the variable."; } }

		// Handle messages
		public static string HandleNotEnabled { get { return "The handle is not enabled"; } }
		/// <summary>
		/// string.Format turns a null argument into empty text, so UnknownTypeName(null) gives
		/// "Unknown type name: " with nothing after the colon.
		/// </summary>
		public static string UnknownTypeName(object param0) { return string.Format("Unknown type name: {0}", param0); }
		public static string sCircularReference { get { return "Circular reference"; } }
		public static string sEcoSpaceNotSet { get { return "EcoSpace not set"; } }
		public static string sElementBelongsToAnotherEcoSpace { get { return "The element belongs to another EcoSpace"; } }
		/// <summary>
		/// The argument opens the message, so passing a type name such as "MySpace" gives "MySpace
		/// has no public static method GetTypeSystemService".
		/// </summary>
		public static string sGetTypeSystemServiceMissing(object param0) { return string.Format("{0} has no public static method GetTypeSystemService", param0); }
		/// <summary>
		/// The argument is joined directly to ".GetTypeSystemService", so it should be a type name
		/// with no trailing dot.
		/// </summary>
		public static string sNotATypeSystemProvider(object param0) { return string.Format("{0}.GetTypeSystemService does not return an ITypeSystemService", param0); }
		public static string sHandleHasNoEcoSpace { get { return "The handle has no EcoSpace"; } }
		public static string sHandleHasNoEcoSpaceTypeName { get { return "The handle has no EcoSpaceTypeName"; } }
		public static string sHandleHasNoStaticValueTypeName { get { return "The handle has no StaticValueTypeName"; } }
		/// <summary>
		/// The unresolved name is placed after the colon unchanged, so an empty argument leaves the
		/// message ending in ": ".
		/// </summary>
		public static string sUnableToResolveEcoSpaceTypeName(object param0) { return string.Format("Unable to resolve EcoSpace type name: {0}", param0); }
		public static string sInvalidName(object param0) { return string.Format("Invalid name: {0}", param0); }
		public static string sNameNotUnique(object param0) { return string.Format("Name is not unique: {0}", param0); }
		public static string sNotConnected { get { return "Not connected"; } }
		/// <summary>
		/// The handle and service names are written into these literals, so renaming those types
		/// does not update the messages.
		/// </summary>
		public static string sOclPSHandleNotConnected { get { return "The OclPSHandle has no root handle"; } }
		public static string sOclPSHandleUnableToFindService { get { return "The OclPSHandle is unable to find an IOclPsService"; } }
		public static string sOwnerNotSet { get { return "Owner not set"; } }
		public static string sRootContextNotSet { get { return "Root context not set"; } }
		public static string sTypeOfValueUnknown { get { return "The type of the value is unknown"; } }
		public static string sVariableRoot { get { return "Variable"; } }

		// EcoSpace messages
		public static string CantChangePMapperOnActiveSystem { get { return "Can't change the persistence mapper of an active EcoSpace"; } }
		public static string sDeactivatingWithDirtyObjects { get { return "Deactivating an EcoSpace with modified objects"; } }
		public static string sDeserializingActive { get { return "Can't deserialize into an active EcoSpace"; } }
		public static string DeserializationEndOfStream { get { return "Deserialization: unexpected end of stream"; } }
		public static string DeserializationNoEcoSpace { get { return "Deserialization: no EcoSpace"; } }
		public static string DeserializationStreamEmpty { get { return "Deserialization: the stream is empty"; } }
		public static string DeserializationError(object param0) { return string.Format("Deserialization error: {0}", param0); }
		/// <summary>
		/// The first argument fills the slot for the model checksum and the second the one for the
		/// current model checksum; if a caller swaps them, the message reads the wrong way round
		/// and nothing reports it.
		/// </summary>
		public static string DeserializationIncompatibleModels(object param0, object param1) { return string.Format("Deserialization: the model checksum {0} differs from the current model checksum {1}", param0, param1); }
		/// <summary>
		/// The two arguments are placed in order, so (2, 3) gives "Deserialization: version 2 is
		/// incompatible with version 3".
		/// </summary>
		public static string DeserializationIncompatibleVersions(object param0, object param1) { return string.Format("Deserialization: version {0} is incompatible with version {1}", param0, param1); }
		/// <summary>
		/// The first argument starts the message and the second follows "in", so ("Save",
		/// "provider") gives "Save: file name not set in provider".
		/// </summary>
		public static string FilenameNotSet(object param0, object param1) { return string.Format("{0}: file name not set in {1}", param0, param1); }
		public static string sHelpSetFilename { get { return "Set the file name"; } }
		public static string sSpecifyXmlFile { get { return "Specify XML file"; } }
		/// <summary>
		/// The filter is made of caption and pattern pairs separated by "|", so the number of parts
		/// must stay even; there are two pairs here, and the XML pair comes first, which a file
		/// dialog selects by default.
		/// </summary>
		public static string sXmlFileFilter { get { return "XML files (*.xml)|*.xml|All files (*.*)|*.*"; } }

		// Licence captions
		public static string ClassLimitReached(object param0) { return string.Format("The model has more than {0} classes, the limit of this licence", param0); }
		public static string sExpiredShort { get { return "Expired"; } }
		/// <summary>
		/// As in ClassLimitReached, the argument is the number of classes allowed, so 5 gives "Free
		/// version, up to 5 classes".
		/// </summary>
		public static string sFreeVersion(object param0) { return string.Format("Free version, up to {0} classes", param0); }
		public static string sLicensedForDifferentIDE { get { return "Licensed for a different IDE"; } }
		public static string sSingleUserLicense { get { return "Single user licence"; } }
		public static string sSiteLicense { get { return "Site licence"; } }
		/// <summary>
		/// The argument is inserted before "days left", so 14 gives "Trial licence, 14 days left".
		/// </summary>
		public static string sTrialLicense(object param0) { return string.Format("Trial licence, {0} days left", param0); }
		public static string s4pack { get { return "4 pack licence"; } }
		public static string s8pack { get { return "8 pack licence"; } }
	}
}
