/*
 * Supplies the texts of the web layer in two kinds. The const fields hold resource keys, each
 * equal to its own name, which are resolved through InternalGetString against this type's
 * resources. The properties and methods instead return fixed English text directly, with no
 * lookup. The methods with parameters place each argument into a composite format string through
 * String.Format, so a null argument becomes an empty string in the result.
 */
using System;
using Eco.Globalization;

namespace Eco.Web
{
	/// <summary>
	/// The texts of the web controls, pages and their designers. The category and event keys are
	/// constants, as the Localizable* attributes take them; the other members return their text,
	/// members with parameters format them into it.
	/// </summary>
	public sealed class WebStringRes : StringResources
	{
		/// <summary>
		/// The key is passed through unchanged; callers hand in one of the const keys below, such
		/// as sCategoryData, whose value is its own name.
		/// </summary>
		internal static string InternalGetString(string key)
		{
			// typeof(WebStringRes) scopes the key lookup to this module's resources.
			return StringResources.GetString(typeof(WebStringRes), key);
		}

		// Designer categories and event descriptions (resource keys)
		public const string sCategoryBehaviour = "sCategoryBehaviour";
		/// <summary>
		/// Keep each value identical to its resource key: the value, not the field name, is what
		/// reaches the lookup.
		/// </summary>
		public const string sCategoryConnections = "sCategoryConnections";
		public const string sCategoryData = "sCategoryData";
		public const string sCategoryOCL = "sCategoryOCL";
		public const string sCategoryPresentation = "sCategoryPresentation";
		/// <summary>
		/// The -ing and -ed events come in pairs (Deleting/Deleted, Updating/Updated,
		/// Inserting/Inserted), and each half is a separate key with its own text.
		/// </summary>
		public const string sEventSelecting = "sEventSelecting";
		public const string sEventSelected = "sEventSelected";
		public const string sEventDeleting = "sEventDeleting";
		public const string sEventDeleted = "sEventDeleted";
		public const string sEventValidatingRow = "sEventValidatingRow";
		public const string sEventUpdating = "sEventUpdating";
		public const string sEventUpdated = "sEventUpdated";
		public const string sEventInserting = "sEventInserting";
		public const string sEventInserted = "sEventInserted";
		/// <summary>
		/// sPropertyParameters is a key like those above, not a text; sParameters below is the
		/// text.
		/// </summary>
		public const string sPropertyParameters = "sPropertyParameters";

		// Page and control texts
		public static string sAddExisting { get { return "Add existing"; } }
		/// <summary>
		/// Each getter returns its literal on every call, so editing a literal here changes that
		/// text wherever the member is read.
		/// </summary>
		public static string sAddNew { get { return "Add new"; } }
		public static string sAllClassesTitle { get { return "All classes"; } }
		public static string sCreate { get { return "Create"; } }
		public static string sDelete { get { return "Delete"; } }
		/// <summary>
		/// sDeleteButtonText and sDelete return the same text but are separate members, so either
		/// can change without the other.
		/// </summary>
		public static string sDeleteButtonText { get { return "Delete"; } }
		public static string sDetail { get { return "Detail"; } }
		public static string sFilterButtonText { get { return "Filter"; } }
		public static string sFilterHeader { get { return "Filter"; } }
		public static string sKeyAttributesHeader { get { return "Mandatory attributes"; } }
		public static string sLink { get { return "Link"; } }
		public static string sMethodsHeader { get { return "Operations"; } }
		/// <summary>
		/// A null value is shown as the literal word null, not as an empty string.
		/// </summary>
		public static string sNullValue { get { return "null"; } }
		public static string sOperationCallFailed { get { return "The operation call failed"; } }
		public static string sParameters { get { return "Parameters"; } }
		public static string sPropertiesHeader { get { return "Attributes"; } }
		public static string sResultsHeader { get { return "Results"; } }
		public static string sRolesHeader { get { return "Roles"; } }
		public static string sShow { get { return "Show"; } }
		public static string sStateMachinesHeader { get { return "State machines"; } }
		public static string sSubmitButtonText { get { return "Submit"; } }
		public static string sUnlink { get { return "Unlink"; } }
		/// <summary>
		/// Example: sAllObjectsOfClassTitle("Person") returns "All objects of Person"; braces
		/// inside className are inserted as they are, since only the format string is parsed.
		/// </summary>
		public static string sAllObjectsOfClassTitle(string className) { return String.Format("All objects of {0}", className); }
		public static string sCreateNewOfClass(string className) { return String.Format("Create new {0}", className); }
		public static string sSelectedObjectAsString(string objAsString) { return String.Format("Selected object: {0}", objAsString); }

		// Errors
		public static string sCantChangeTypeEcospaceActive { get { return "The EcoSpace type cannot be changed while the EcoSpace is active."; } }
		public static string sEcoSpaceAlreadyInPool { get { return "The EcoSpace is already in the pool."; } }
		public static string sNoSession { get { return "There is no session state."; } }
		public static string sSessionStateContainsDifferentEcoSpace { get { return "The session state holds an EcoSpace of another type."; } }
		public static string sSessionStateContainsValueOfWrongType { get { return "The session state holds a value that is no EcoSpace under the EcoSpace key."; } }
		public static string sControlNonVisual(string controlType) { return String.Format("{0} is a non-visual control.", controlType); }
		public static string sNoFocusSupport(string controlType) { return String.Format("{0} does not support focus.", controlType); }
		/// <summary>
		/// methodName is inserted verbatim, so callers pass the name of the method to use instead.
		/// </summary>
		public static string sNoSession_Redirect(string methodName) { return String.Format("There is no session state: use {0} instead.", methodName); }
		public static string sNoThemingSupport(string controlType) { return String.Format("{0} does not support themes.", controlType); }
		public static string sNotIdOfEcoSpaceManager(string id) { return String.Format("'{0}' is not the ID of an EcoSpaceManager.", id); }
		/// <summary>
		/// The Type is formatted through its ToString, so passing "x" and typeof(int) gives "Unable
		/// to convert 'x' to System.Int32."
		/// </summary>
		public static string sUnableToConvert(string value, Type type) { return String.Format("Unable to convert '{0}' to {1}.", value, type); }

		// Design-time validation
		public static string EcoSpaceManagerIDMissing { get { return "EcoSpaceManagerID is not set."; } }
		/// <summary>
		/// The two design-time texts with parameters quote the unresolved ID or type name in single
		/// quotes.
		/// </summary>
		public static string EcoSpaceTypeNameMissing { get { return "EcoSpaceTypeName is not set."; } }
		public static string EcoSpaceManagerIDCouldNotBeResolved(string id) { return String.Format("The EcoSpaceManager '{0}' could not be found.", id); }
		public static string EcoSpaceTypeNameCouldNotBeResolved(string typeName) { return String.Format("The EcoSpace type '{0}' could not be found.", typeName); }
	}
}
