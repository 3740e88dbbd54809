/*
 * Binds a posted MVC form to an offline, code-generated view model. BindModel creates the view
 * model named in a form field, then passes every form key to UpdateWithoutSpecificTypeByCodeGen.
 * That method reads each key as a dot-separated member path and follows it through single and many
 * associations, creating missing objects on the way. It then converts the string value to the
 * attribute's type, or takes the uploaded file posted under that key for byte-array attributes.
 * Conversion failures become model-state errors instead of exceptions. GetBindingName builds the
 * dotted field names that this parsing expects.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using Eco.Handles;
using Eco.ObjectRepresentation;
using Eco.ViewModel.Runtime;

namespace Eco.MVC {
    public class VMClassBinder : IModelBinder {
        /// <summary>
        /// Form field whose value names the view model class that BindModel instantiates.
        /// </summary>
        public const string ViewModelNameFormAttribute = "ThisViewModelName";

        public  object BindModel(ControllerContext controllerContext, ModelBindingContext bindingContext) {
            var request = controllerContext.HttpContext.Request;

            // Unvalidated reads skip ASP.NET request validation, so values containing markup do
            // not throw here.
            var viewModelName = request.Unvalidated[ViewModelNameFormAttribute];
            var _ThisViewModel = Eco.ViewModel.Runtime.ViewModelHelper.CreateCodeGenViewModelFromNameOffline(viewModelName, true);
            _ThisViewModel.ThisAsExternalId = request.Unvalidated["ThisAsExternalId"];
            // Every posted key is applied in form order.
            foreach (var key in request.Form.AllKeys) {
                UpdateWithoutSpecificTypeByCodeGen(key, request.Unvalidated[key], _ThisViewModel, bindingContext,
                    request);
                // A key equal to any view model class's current-variable name is also kept raw in
                // Baggage, in addition to normal path binding.
                foreach (var vco in _ThisViewModel.ViewModelClass.ViewModel.AllViewModelClasses.Values) {
                    if (key == vco.NameOfCurrentVariable_Runtime()) {
                        _ThisViewModel.Baggage.Add(key, request.Unvalidated[key]);
                    }

                }
            }


            return _ThisViewModel;
        }

        private void UpdateWithoutSpecificTypeByCodeGen(string key, string value, VMClass model, ModelBindingContext bindingContext, HttpRequestBase request) {
			
            // Example: "Customer.Name" gives the steps Customer and then Name. A step that is not
            // a member of the current object is skipped, and later steps are looked up on that
            // same object.
            var pathParts = key.Split('.');
            VMClass vmc = model;
            Dictionary<string, VMAbstractMember> aDict = vmc.AsDictionary;

            foreach (String step in pathParts) {
                VMAbstractMember tmp;
                if (vmc.TryGetValue(step, out tmp)) {

                    // For a single association, descend into its value, creating and assigning a
                    // new instance owned by tmp.Owner when it is empty, so nested fields always
                    // have a target.
                    if (tmp is VMSingleAssociation) {
                        VMClass tmpm = (tmp as VMSingleAssociation).Value;
                        if (tmpm == null) {
                            tmpm = (tmp as VMSingleAssociation).DescriptorOfItem.CreateInstance(tmp.Owner);
                            (tmp as VMSingleAssociation).Value = tmpm;
                        }
                        vmc = tmpm;
                    } else if (tmp is VMManyAssociation) {
                        //just use first, due to this model breaks down to single object if no CurrentIndex is set
                        if ((tmp as VMManyAssociation).Count == 0) {
                            // An empty list gets one new item so the path can continue; otherwise,
                            // later steps bind into item 0.
                            VMClass tmpm = (tmp as VMManyAssociation).Descriptorofitems.CreateInstance(tmp.Owner);
                            (tmp as VMManyAssociation).Add(tmpm);
                            vmc = tmpm;

                        } else
                            vmc = (tmp as VMManyAssociation)[0];
                    } else if (tmp is VMNativeTypeAttribute) {
                        // NeverShown attributes take the raw string with no type conversion.
                        if (tmp.Owner.VMClassDescriptor[tmp.Name].VMMemberKind == VMMemberKind.NeverShown) {
                            (tmp as VMNativeTypeAttribute).Value =
                                value; //NeverShown Attributes are the attributes that are needed to  bind to the right object on form submit
                            // Continue moves to the next path step; the next two branches also
                            // skip immutable attributes and those whose column belongs to a grid
                            // display class.
                            continue;
                        } else if ((tmp as VMNativeTypeAttribute).Mutable == false) {
                            //do not save attributes tht are fabricated in viewmodels, nor readonly attributes
                            continue;
                        } else if ((tmp as VMNativeTypeAttribute).ViewModelColumn.OwningDisplayClass.DisplayAsGrid)
                            continue;

                        try {
                            // classifier is null when the attribute has no classifier;
                            // typeNullably is non-null only for a Nullable<T> type.
                            var classifier = (tmp as VMNativeTypeAttribute).ClassifierOnAttribute?.ObjectType;

                            Type typeNullably = null;
                            if (classifier != null)
                                typeNullably = Nullable.GetUnderlyingType(
                                    classifier); // typeof(decimal) in case of nullable decimal

                            // Byte-array attributes ignore the form value and take the file posted
                            // under the same key.
                            if (classifier == typeof(byte[]) || typeNullably == typeof(byte[])) {
                                HttpPostedFileBase file = request.Files[key];
                                HandlePossibleFileUpload(vmc, (tmp as VMNativeTypeAttribute), file);
                            } else if (typeNullably == null && classifier != null) {
                                (tmp as VMNativeTypeAttribute).Value =
                                    SafeConvertFromStr(value, classifier); //not nullable property
                            } else {
                                // For nullable types, an empty string clears the value instead of
                                // failing conversion.
                                if (string.IsNullOrEmpty(value)) {
                                    (tmp as VMNativeTypeAttribute).Value = null; //set nullable property to null

                                } else {
                                    (tmp as VMNativeTypeAttribute).Value = SafeConvertFromStr(value, classifier);
                                }
                                
                            }
						}
						catch (System.Exception ex)
						{
                            // A failed conversion, such as "abc" for an int, is recorded against
                            // this key, so the controller sees an invalid ModelState, and the
                            // attribute keeps its previous value.
                            bindingContext.ModelState.AddModelError(key, "Value is invalid. " + ex.Message);
						}
                    }
                }
            }
		}

        //Manage file
        private void HandlePossibleFileUpload(VMClass context, VMNativeTypeAttribute theBlobTypedMNativeTypeAttribute, HttpPostedFileBase theFile) {
            var theStream = theFile?.InputStream;
            var theFileContentLength = theFile?.ContentLength;
            // A missing file or zero length leaves the attribute untouched, so a form submitted
            // without a new upload keeps the current bytes.
            if (theFile != null && theFileContentLength > 0) {
                byte[] inputFileBytes;
                using (var reader = new System.IO.BinaryReader(theStream)) {
                    // Reads ContentLength bytes; disposing the reader also closes the upload
                    // stream.
                    inputFileBytes = reader.ReadBytes(theFileContentLength.Value);
                }

                theBlobTypedMNativeTypeAttribute.Value = inputFileBytes;
                VMAbstractMember result;
                // A sibling member named after the attribute plus "_FileName", such as
                // Photo_FileName, receives the uploaded file's name.
                if (context
                    .TryGetValue(theBlobTypedMNativeTypeAttribute.Name + "_FileName", out result)) {
                    if (result is VMNativeTypeAttribute) (result as VMNativeTypeAttribute).Value = theFile.FileName;
                }
            }
        }

        private object SafeConvertFromStr(string value, Type orgtype) {
            //boolean string parses: from html css boolean to VM boolean
            ManageBooleanValue(ref value, orgtype);
			// Uses the type's TypeConverter with the invariant culture, so "1.5" parses as a
			// decimal whatever the server culture is.
			System.ComponentModel.TypeConverter tc = System.ComponentModel.TypeDescriptor.GetConverter(orgtype);
			object rv = tc.ConvertFromString(null, System.Globalization.CultureInfo.InvariantCulture, (string)value);


			return rv;
        }

        private void ManageBooleanValue(ref string value, Type type) {
            if (type == typeof(bool) || type == typeof(bool?)) {
                // Any value containing "true" becomes true, such as "true,false" posted by a
                // checked checkbox together with its hidden field; anything else, including "",
                // becomes false.
                if (value.Contains("true"))
                    value = "true";
                else
                    value = "false";
            }
        }


        /// <summary>
        /// Builds the dotted form name that UpdateWithoutSpecificTypeByCodeGen later splits, by
        /// prefixing owning root column names until the root view model class is reached.
        /// </summary>
        public static string GetBindingName(ViewModelColumn vcol, bool bindToExternalId = false) {
            //Used for example in html form, field id.

            ViewModelClass rootViewModel = vcol.ViewModel.RootViewModelClass;
            string result = vcol.RuntimeName;

            while (vcol != null && vcol.OwningDisplayClass != rootViewModel &&
                   vcol.OwningDisplayClass.RootColumn != null) {
                string str = "";
                // Grid classes insert ".vCurr" after their root column, as in Orders.vCurr.Amount.
                if (vcol.OwningDisplayClass.DisplayAsGrid) str = ".vCurr";

                result = vcol.OwningDisplayClass.RootColumn.RuntimeName + str + "." + result;
                vcol = vcol.OwningDisplayClass.RootColumn;
            }

            // The suffix goes on the whole path, as in Customer.Address_AsExternalId.
            if (bindToExternalId) result += "_AsExternalId";
            return result;
        }
    }
}
