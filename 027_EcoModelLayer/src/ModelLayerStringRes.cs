/*
 * Supplies fixed English texts for messages, captions and property-grid descriptions as static
 * members of one sealed class, with no state and no required call order. Texts without a value are
 * read-only properties whose getters return a literal, so every read yields the same text. Texts
 * that embed a value are static methods that pass their object arguments to string.Format, which
 * writes each argument's ToString result and writes a null argument as an empty string. Nothing is
 * cached, so each method call builds a new string.
 */
namespace Eco.ModelLayer {
    public sealed class ModelLayerStringRes {
        
        public static string sUserCodeHere {
            get {
                return "User code here";
            }
        }
        
        /// <summary>
        /// The argument is formatted with the current culture because no format provider is passed;
        /// a DateTime argument, for example, appears in that culture's date and time pattern after
        /// the fixed prefix.
        /// </summary>
        public static string sFileCreatedCs(object param0) {
            return string.Format("// File created {0}", param0);
        }
        
        /// <summary>
        /// Returns exactly the same text as sFileCreatedCs for the same argument, double-slash
        /// prefix included.
        /// </summary>
        public static string sFileCreatedPas(object param0) {
            return string.Format("// File created {0}", param0);
        }
        
        public static string sNoMainProjectGroup {
            get {
                return "No MainProjectGroup";
            }
        }
        
        public static string sNoActiveProject {
            get {
                return "No Active Project";
            }
        }
        
        public static string sMustBeExactlyOneRegion {
            get {
                return "Must have exactly one Region";
            }
        }
        
        /// <summary>
        /// An id of 42 gives "Transition has no source (transition id: 42)"; a null id leaves the
        /// parentheses ending in "id: )".
        /// </summary>
        public static string TransitionHasNoSource(object param0) {
            return string.Format("Transition has no source (transition id: {0})", param0);
        }
        
        /// <summary>
        /// Mirrors TransitionHasNoSource with target in place of source; an id of 7 gives
        /// "Transition has no target (transition id: 7)".
        /// </summary>
        public static string TransitionHasNoTarget(object param0) {
            return string.Format("Transition has no target (transition id: {0})", param0);
        }
        
        public static string sUnableToFindProjectFileForPackage(object param0) {
            return string.Format("Unable to find an project file for package {0}", param0);
        }
        
        public static string sNoEditPosition {
            get {
                return "No edit position!";
            }
        }
        
        public static string sNoEditBufferForModule {
            get {
                return "No edit buffer for module!";
            }
        }
        
        public static string sNoEditView {
            get {
                return "No edit view!";
            }
        }
        
        public static string sNoSourceEditor {
            get {
                return "No source editor!";
            }
        }
        
        public static string sNoEditor {
            get {
                return "No editor!";
            }
        }
        
        public static string sModelError {
            get {
                return "Model error";
            }
        }
        
        public static string sValidationStart {
            get {
                return "Validating model...";
            }
        }
        
        public static string sValidationEnd {
            get {
                return "Done validating model.";
            }
        }
        
        /// <summary>
        /// The format puts a newline and then one space before the argument, so the argument's text
        /// starts on its own line after a single leading space.
        /// </summary>
        public static string sUnableToGenerateCode(object param0) {
            return string.Format("There was an error when trying to generate code: \n {0}", param0);
        }
        
        public static string sReferredPackages {
            get {
                return "Referred ECO Packages...";
            }
        }
        
        public static string EcoCodeUpdated {
            get {
                return "ECO code updated.";
            }
        }
        
        public static string EcoCodeRegenerated {
            get {
                return "ECO code regenerated.";
            }
        }
        
        /// <summary>
        /// Kept as one unbroken sentence pair with no line breaks, so wrapping is left to whatever
        /// displays it.
        /// </summary>
        public static string FixModelErrorsAndRegenerate {
            get {
                return "Due to validation errors the code was not updated with the latest changes. Fix the model errors and manually request code generation/update.";
            }
        }
        
        public static string Updatecode {
            get {
                return "Update code";
            }
        }
        
        public static string Regeneratecode {
            get {
                return "Regenerate code";
            }
        }
        
        public static string FailedToOpenPackage(object param0) {
            return string.Format("Failed to open package {0}", param0);
        }
        
        public static string FailedToOpenPackages_CodegenDisabled {
            get {
                return "There was a problem loading your packages, codegeneration disabled, please reopen your project.";
            }
        }
        
        /// <summary>
        /// The escaped quote is a plain apostrophe, so the text reads "Can't add"; the canonical
        /// name is inserted once, in the middle of the sentence.
        /// </summary>
        public static string sCannotAddCanonicalName(object param0) {
            return string.Format("Can\'t add a new type with canonical name {0}, please update the existing entry instead", param0);
        }
        
        public static string sFileNameIsEmpty {
            get {
                return "Filename is empty";
            }
        }
        
        public static string sTypeWithNoNameInConfig {
            get {
                return "Type with no name in type configuration xml";
            }
        }
        
        public static string sModelLayerEcoSpacenotactive {
            get {
                return "ModelLayer EcoSpace not active";
            }
        }
        
        public static string sAttempToModifyReferredPackage {
            get {
                return "Attempted to modify referred ECO package.";
            }
        }
        
        public static string sCannotChangeNavigabilityFromReferredPackage {
            get {
                return "Cannot change navigability of association from referred ECO package.";
            }
        }
        
        public static string sRemoveDefaultNames {
            get {
                return "Remove default assocend names";
            }
        }
        
        public static string sRemoveNamesIdenticalToClass {
            get {
                return "Remove assocend names identical to classname";
            }
        }
        
        public static string sRestoreDefaultNames {
            get {
                return "Restore Default Names";
            }
        }
        
        public static string sReapplyAttributeTypes {
            get {
                return "Reapply attribute types";
            }
        }
        
        public static string sUnhandledModelElementType {
            get {
                return "Internal error: Unhandled model element type";
            }
        }
        
        /// <summary>
        /// The argument is inserted twice, once inside the parentheses and once after the vertical
        /// bar, giving the description|pattern pair used by Windows file dialog filters; "*.x"
        /// yields "ECO package files (*.x)|*.x". The argument therefore should not itself contain a
        /// bar, or the filter gains extra fields.
        /// </summary>
        public static string sEcoPkgFilter(object param0) {
            return string.Format("ECO package files ({0})|{0}", param0);
        }
        
        /// <summary>
        /// The first argument is the current step and the second the total, so (2, 5) gives "Wrap
        /// Wizard (2 of 5)"; swapping them would read "(5 of 2)".
        /// </summary>
        public static string sWrapDbWizardHeader(object param0, object param1) {
            return string.Format("Wrap Wizard ({0} of {1})", param0, param1);
        }
        
        /// <summary>
        /// Each sProperty member below has an sCategory partner with the same suffix; the first
        /// returns a description and the second a group name, here "General".
        /// </summary>
        public static string sPropertyPropertyName {
            get {
                return "Use this field to edit the element name";
            }
        }
        
        public static string sCategoryPropertyName {
            get {
                return "General";
            }
        }
        
        public static string sPropertyPropertyAccessibility {
            get {
                return "Access modifier";
            }
        }
        
        public static string sCategoryPropertyAccessibility {
            get {
                return "General";
            }
        }
        
        public static string sPropertyPropertyType {
            get {
                return "Enter the field type";
            }
        }
        
        public static string sCategoryPropertyType {
            get {
                return "General";
            }
        }
        
        public static string sPropertyPropertyDefaultValue {
            get {
                return "Type in the initial value of the selected field";
            }
        }
        
        public static string sCategoryPropertyDefaultValue {
            get {
                return "General";
            }
        }
        
        /// <summary>
        /// Its partner sCategoryPropertyLazyLoad returns "Behavior", unlike the name,
        /// accessibility, type and default value entries, whose categories all return "General".
        /// </summary>
        public static string sPropertyPropertyLazyLoad {
            get {
                return "Controls if attribute is automatically fetched with controlling instance";
            }
        }
        
        public static string sCategoryPropertyLazyLoad {
            get {
                return "Behavior";
            }
        }
        
        /// <summary>
        /// Its partner sCategoryPropertyColumn returns "Persistence", the only category in this set
        /// with that group.
        /// </summary>
        public static string sPropertyPropertyColumn {
            get {
                return "Column name used for element";
            }
        }
        
        public static string sCategoryPropertyColumn {
            get {
                return "Persistence";
            }
        }
        
        /// <summary>
        /// The Class, Domain, Source, Table and Column name entries each return the same sentence
        /// as sPropertyPropertyName, with "General" as category, but each is a separate literal, so
        /// rewording one leaves the others as they are.
        /// </summary>
        public static string sPropertyClassName {
            get {
                return "Use this field to edit the element name";
            }
        }
        
        public static string sCategoryClassName {
            get {
                return "General";
            }
        }
        
        public static string sPropertyDomainName {
            get {
                return "Use this field to edit the element name";
            }
        }
        
        public static string sCategoryDomainName {
            get {
                return "General";
            }
        }
        
        public static string sPropertySourceName {
            get {
                return "Use this field to edit the element name";
            }
        }
        
        public static string sCategorySourceName {
            get {
                return "General";
            }
        }
        
        public static string sPropertyTableName {
            get {
                return "Use this field to edit the element name";
            }
        }
        
        public static string sCategoryTableName {
            get {
                return "General";
            }
        }
        
        public static string sPropertyColumnName {
            get {
                return "Use this field to edit the element name";
            }
        }
        
        public static string sCategoryColumnName {
            get {
                return "General";
            }
        }
        
        public static string FailedToConvertModel {
            get {
                return "Failed to convert designtime model to a runtime model";
            }
        }
        
        /// <summary>
        /// Ends with a colon and no trailing space, so text appended directly after it sits right
        /// against the colon.
        /// </summary>
        public static string ExceptionType {
            get {
                return "ExceptionType:";
            }
        }
        
        public static string mnuCaption_PlaygroundForm {
            get {
                return "Eco ModelLayer Playground...";
            }
        }
    }
}
