/*
 * Binds a posted form to a view-model instance. The view model is named by a ThisViewModelName
 * value or, failing that, by the bound type when it derives from VMClass, and is then created
 * offline. Each form key is read as a dotted path: associations along the path are walked, with
 * missing children created, and the final attribute receives a converted value, a file upload or a
 * model-state error. GetBindingName builds dotted names of the same shape from a column.
 */
using Eco.UmlRt;
using Eco.ViewModel.Runtime;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;

namespace Eco.MVC;

public class VMClassBinder : IModelBinder
{
    /// <summary>
    /// Name of the posted value that names the view model to create; it takes precedence over the
    /// bound model type.
    /// </summary>
    public const string ViewModelNameFormAttribute = "ThisViewModelName";

    public Task BindModelAsync(ModelBindingContext bindingContext)
    {
        var request = bindingContext.HttpContext.Request;
        var valueprovider = bindingContext.ValueProvider;
        var viewModelName = valueprovider.GetValue(VMClassBinder.ViewModelNameFormAttribute).FirstValue;
        if (viewModelName == null)
        {
            if (bindingContext.ModelType != null && bindingContext.ModelType.IsSubclassOf(typeof(VMClass)))
            {
                viewModelName = bindingContext.ModelType.Name;
            }
        }

        var model = ViewModelHelper.CreateCodeGenViewModelFromNameOffline(viewModelName, true);

        // ThisAsExternalId is copied from the posted values onto the new model.
        model.ThisAsExternalId = valueprovider.GetValue("ThisAsExternalId").FirstValue;

        if (request != null)
        {
            // Every form key is applied to the model. A key equal to a view-model class's
            // current-variable name is also kept in the model's Baggage with its raw value.
            foreach (var key in request.Form.Keys)
            {
                // Casting the form value to string joins repeated values with commas, which is how
                // a checkbox posting both "true" and "false" arrives as "true,false".
                UpdateWithoutSpecificTypeByCodeGen(key, (string)request.Form[key], model, bindingContext, request);

                foreach (ViewModelClass viewModelClassPar in model.ViewModelClass.ViewModel.AllViewModelClasses.Values)
                {
                    if (key == viewModelClassPar.NameOfCurrentVariable_Runtime())
                    {
                        model.Baggage.Add(key, (string)request.Form[key]);
                    }
                }
            }
        }

        // Binding always reports success; conversion problems appear only as ModelState errors.
        var result = ModelBindingResult.Success(model);

        bindingContext.Result = result;
        return Task.CompletedTask;
    }

    /// <summary>
    /// Walks the dotted key one segment at a time from the root model. A single association leads
    /// into its value, which is created when null. A many association leads into its first item,
    /// created when the list is empty, so only index 0 is bound. A segment that is not found leaves
    /// currentMember unchanged. Example: "Order.Lines.Qty" goes into Order, then the first Lines
    /// item, then sets Qty.
    /// </summary>
    private void UpdateWithoutSpecificTypeByCodeGen(string key, string value, VMClass model, ModelBindingContext bindingContext, HttpRequest request)
    {
        var compost = key.Split('.');
        VMClass currentMember = model; //Eco.ViewModel.Runtime.VMClass
        Dictionary<string, VMAbstractMember> dic = currentMember.AsDictionary;

        foreach (var namepart in compost)
        {
            VMAbstractMember vmam;

            bool succesIsTrue = currentMember.TryGetValue(namepart, out vmam);
            if (succesIsTrue)
            {
                if (vmam is Eco.ViewModel.Runtime.VMSingleAssociation)
                {
                    var theChildVM = (vmam as VMSingleAssociation).Value;
                    if (theChildVM == null)
                    {
                        theChildVM = (vmam as VMSingleAssociation).DescriptorOfItem.CreateInstance(vmam.Owner, null); //new child of this type
                        (vmam as VMSingleAssociation).Value = theChildVM;
                    }


                    currentMember = theChildVM;
                }
                else if (vmam is VMManyAssociation)
                {
                    if ((vmam as VMManyAssociation).Count == 0)
                    {
                        var theChildVM = (vmam as VMManyAssociation).Descriptorofitems.CreateInstance(vmam.Owner, null);
                        ((System.Collections.IList)(vmam as VMManyAssociation)).Add(theChildVM); //the Descriptorofitems
                        currentMember = theChildVM;
                    }
                    else
                    {
                        currentMember = (vmam as VMManyAssociation)[0];
                    }
                }
                else if (vmam is VMNativeTypeAttribute)
                {
                    // Buttons take the raw posted string without conversion, before the mutability
                    // check.
                    if (vmam.Owner.VMClassDescriptor[vmam.Name].VMMemberKind == VMMemberKind.Button)
                    {
                        (vmam as VMNativeTypeAttribute).Value = value;
                        continue;
                    }
                    if (!(vmam as VMNativeTypeAttribute).Mutable)
                    {
                        continue;//read only
                    }
                    
                    // Attributes of classes shown as grids are not bound from the form.
                    if ((vmam as VMNativeTypeAttribute).ViewModelColumn?.OwningDisplayClass.DisplayAsGrid == true) // VM_Variables' members have no column
                    {
                        continue;
                    }
                    try
                    {
                        // typ2 holds the underlying type when the attribute type is nullable, and
                        // null otherwise; that choice picks the conversion branch below.
                        var typ1 = (vmam as VMNativeTypeAttribute).ClassifierOnAttribute?.ObjectType;
                        System.Type? typ2 = null;
                        if (typ1!=null) typ2= Nullable.GetUnderlyingType(typ1);
                    // Binary attributes are filled from the file uploaded under the same key, not
                    // from the text value.
                    if (typ1==typeof(byte[]) || typ2 == typeof(byte[]))
                        {
                                // First find the file
                                var theFile = bindingContext.HttpContext.Request.Form.Files[key];
                                HandlePossibleFileUpload(currentMember, vmam as VMNativeTypeAttribute, theFile);
                            continue;
                        }

                        // Non-nullable types always convert the posted text, so even an empty
                        // string goes to the type converter.
                        if (typ2 == null && typ1 != null)
                        {
                        (vmam as VMNativeTypeAttribute).Value = SafeConvertFromStr(value, typ1);
                        }
                        else
                        {
                            //Nullable types go here!
                            //emty string will be set to null
                            if (string.IsNullOrEmpty(value))
                            {
                                (vmam as VMNativeTypeAttribute).Value = null;
                            }
                            else
                            {
                                (vmam as VMNativeTypeAttribute).Value = SafeConvertFromStr(value, typ1);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // A failed conversion is recorded against the key, and binding goes on
                        // with the remaining segments and keys.
                        bindingContext.ModelState.AddModelError(key, "Value is invalid. " + e.Message);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Stores the uploaded bytes in the blob attribute. For a blob "Photo", when the same class has
    /// an attribute "Photo_FileName", it also writes the client file name there. A missing or empty
    /// file leaves both attributes unchanged.
    /// </summary>
    private void HandlePossibleFileUpload(VMClass context, VMNativeTypeAttribute theBlobTypedMNativeTypeAttribute, Microsoft.AspNetCore.Http.IFormFile? theFile)
    {
        if (theFile != null && theFile.Length > 0)
        {
            using (var reader = new BinaryReader(theFile.OpenReadStream()))
            {
                byte[] file = reader.ReadBytes((int)theFile.Length);
                theBlobTypedMNativeTypeAttribute.Value = file;

                // Now find the possible FileName attribute
                var nameOfNameAttribute = theBlobTypedMNativeTypeAttribute.Name + "_FileName";
                if (context.TryGetValue(nameOfNameAttribute, out VMAbstractMember nameAttribute))
                {
                    if (nameAttribute is VMNativeTypeAttribute)
                    {
                        (nameAttribute as VMNativeTypeAttribute).Value = theFile.FileName;
                    }
                }
            }
        }

    }

    /// <summary>
    /// Converts with the type's TypeDescriptor converter under the invariant culture, so a value
    /// posted as "1.5" parses the same whatever the server culture.
    /// </summary>
    private object? SafeConvertFromStr(string value, System.Type orgtype)
    {
        ManageBooleanValue(ref value, orgtype);
        var converter = System.ComponentModel.TypeDescriptor.GetConverter(orgtype);
        object result = converter.ConvertFromString(null, CultureInfo.InvariantCulture, value);
        return result;
    }

    /// <summary>
    /// Any value containing "true" becomes "true", and anything else becomes "false". Example:
    /// "true,false" from a checked checkbox gives "true", and "false" stays "false".
    /// </summary>
    private void ManageBooleanValue(ref string value, System.Type type)
    {
        if (type == typeof(Boolean) || type == typeof(Nullable<Boolean>))  // boolean values sent and receaved as "true,false" for some reazon.
        {
            if (value.Contains("true"))
                value = "true";
            else
                value = "false";
        }
    }

    /// <summary>
    /// Builds the dotted form name for a column. It prefixes the root-column names of the owning
    /// classes until it reaches the root view-model class or a class with no root column, and a
    /// grid owner adds ".vCurr" after its root column. Example: column "Name" in a grid class under
    /// root column "Persons" gives "Persons.vCurr.Name", or "Persons.vCurr.Name_AsExternalId" when
    /// bindToExternalId is set.
    /// </summary>
    public static string GetBindingName(ViewModelColumn vcol, bool bindToExternalId = false)
    {
        var rootvm = vcol.ViewModel.RootViewModelClass;
        var name = vcol.RuntimeName;
        while (vcol != null)
        {
            if (vcol.OwningDisplayClass == rootvm || vcol.OwningDisplayClass.RootColumn == null)
            {
                break;
            }
            var addedname = "";
            if (vcol.OwningDisplayClass.DisplayAsGrid)
            {
                addedname = ".vCurr";
            }
            name = vcol.OwningDisplayClass.RootColumn.RuntimeName + addedname + "." + name;
            vcol = vcol.OwningDisplayClass.RootColumn;
        }//while

        if (bindToExternalId)
            name = name + "_AsExternalId";

        return name;
    }
}
