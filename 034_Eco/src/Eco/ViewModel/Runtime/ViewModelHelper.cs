/*
 * Creates runtime VMClass trees for named view models and copies posted offline values back into
 * live ones. Creation either calls the static Create method of a code-generated VMClass subtype
 * registered by name in a static dictionary, or lets VMClassFromViewModelRTCreator walk a
 * ViewModelRTCreator to build descriptors. In the second case,
 * ActOnVMClassFromViewModelRTCreator_WithOptionalVMClassSupplied then adds status and variable
 * attributes and instantiates the root. The many CreateFromViewModel overloads only fill in
 * defaults and funnel into one worker. ApplyValues walks an offline tree and its online twin in
 * parallel, deferring current and selected variable settings until every other value has been
 * written.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Eco.ObjectRepresentation;
using System.Collections;
using System.Reflection;
using Eco.Services;
using Eco.UmlRt;
using Eco.Handles;
namespace Eco.ViewModel.Runtime
{
    public class ViewModelHelper
    {
        public const string c_NonEditComboDisplaySuffix = "_NonEditComboDisplay";
        /// <summary>
        /// Keyed by Type.Name, the simple name without namespace, so two types with the same simple
        /// name cannot both be registered; the dictionary is static and shared by all callers.
        /// </summary>
        static Dictionary<string, Type> _CodeGenViewModelTypes = new Dictionary<string, Type>();
        public static void InstallCodeGenViewModelType(Type type)
        {
            // A repeated name is ignored and the first registered type is kept.
            if (!_CodeGenViewModelTypes.ContainsKey(type.Name))
                _CodeGenViewModelTypes.Add(type.Name, type);
        }

        public static bool IsCodeGenViewModelInstalled(string name)
        {
            return _CodeGenViewModelTypes.ContainsKey(name);
        }

        /// <summary>
        /// For a registered name, calls that type's public static Create with the EcoSpace and the
        /// domain object behind ieo (or null), returning null if the result is not a VMClass;
        /// otherwise it falls back to descriptor building or throws.
        /// </summary>
        public static VMClass CreateCodeGenViewModelFromName(string name, EcoSpace es, IEcoObject ieo, bool fallbackToVMClassIfCodeNotFound)
        {
            if (_CodeGenViewModelTypes.ContainsKey(name))
            {
                object root = null;
                if (ieo != null && ieo.AsIObject() != null)
                    root = ieo.AsIObject().AsObject;

                return _CodeGenViewModelTypes[name].GetMethod("Create").Invoke(null, new object[] { es, root }) as VMClass;
            }
            else {
                if (fallbackToVMClassIfCodeNotFound)
                {
                    // The fallback uses display-queue-driven auto-populate.
                    return CreateFromViewModel(name, es, ieo, true);
                }
                else
                    throw new Exception("No such Name installed");
            }
        }
        public static VMClass CreateCodeGenViewModelFromNameOffline(string name, bool fallbackToVMClassIfCodeNotFound)
        {
            // The null check comes first because Dictionary.ContainsKey throws on a null key.
            if(name!=null && (_CodeGenViewModelTypes.ContainsKey(name)))
            {
                // Offline code-generated models are built with their public parameterless
                // constructor instead of Create, so no EcoSpace is involved.
                return Activator.CreateInstance(_CodeGenViewModelTypes[name]) as VMClass;
            }
            else
            {
                if (fallbackToVMClassIfCodeNotFound)
                {
                    // This fallback runs without extended UI functions.
                    return CreateFromViewModelOffline(name,false);
                }
                else
                    throw new Exception("No such Name installed");
            }
        }

        public static VMClass CreateFromViewModelOffline(string name, bool useExtendedUIFunctions)
        {
            // The EcoSpace type is looked up from the view model name because no EcoSpace instance
            // is used offline; the instance is built with no EcoSpace, no service provider and a
            // null root, then marked offline.
            Type type = ViewModelDefinitionsInApplication.EcoSpaceTypeThatHasViewModelWithName(name);
            ViewModelRTCreator vmc_c = ViewModelDefinitionsInApplication.ViewModelFromName(name, type);
            if (vmc_c == null)
                throw new Exception("No such viewmodel(2) " + name);
            VMClass ret = CreateFromViewModel(type, null, vmc_c,null,null, useExtendedUIFunctions);
            ret.MarkAsOffline();
            return ret;
        }

        /// <summary>
        /// Creates a fully functioning offline instance of the named viewmodel
        /// </summary>
        /// <param name="typedvmclasstoinit">The typed viewmodelinstance that is the root</param>
        /// <param name="creator">method to map desriptor to class type for typed offline VM</param>
        public static void InitTypedOfflineVMClass(VMClass typedvmclasstoinit, GetVMClassTypeDelegate creator)
        {
            Type type = null;
            // At design time all model lookup is skipped and the instance is only marked offline.
            if (LicenseManager.UsageMode != LicenseUsageMode.Designtime)
            {
                // The typed class's own type name serves as the view model name.
                type = ViewModelDefinitionsInApplication.EcoSpaceTypeThatHasViewModelWithName(typedvmclasstoinit.GetType().Name);
                ViewModelRTCreator vmc_c = ViewModelDefinitionsInApplication.ViewModelFromName(typedvmclasstoinit.GetType().Name, type);
                if (vmc_c == null)
                    throw new Exception("No such viewmodel(3) " + typedvmclasstoinit.GetType().Name);
                VMClassFromViewModelRTCreator x = new VMClassFromViewModelRTCreator(creator);

                vmc_c.Iterate(x, null, "", type, null, null, null, false);
                // The root descriptor is injected into the existing instance, and that same
                // instance is passed on, so no new root is created.
                typedvmclasstoinit.InjectDescriptor(x.RootVMClassDescriptor);

                ActOnVMClassFromViewModelRTCreator_WithOptionalVMClassSupplied(typedvmclasstoinit, x, null, false);
            }
            typedvmclasstoinit.MarkAsOffline();
        }

        public static void InstallAllCodeGenViewModelsInAssemblyToEnableCreateByName(Assembly a)
        {
            foreach (Type t in a.GetExportedTypes())
            {
                // Only exported types whose direct base type is VMClass qualify; a subclass of a
                // subclass is not registered.
                if (t.BaseType == typeof(VMClass))
                {
                    // Types without a public Create method are skipped, because that is the method
                    // CreateCodeGenViewModelFromName invokes.
                    if (t.GetMethod("Create") != null)
                        InstallCodeGenViewModelType(t);
                }
            }
        }

        /// <summary>
        /// Tries each object through the code-generated registry first, falling back to descriptor
        /// building; yields one VMClass per object, in input order.
        /// </summary>
        public static List<VMClass> CreateListFromViewModel(string viewmodelName,EcoSpace es, IList<IEcoObject> objects)
        {
            List<VMClass> ret = new List<VMClass>();
            foreach (var root in objects)
            {
                ret.Add(CreateCodeGenViewModelFromName(viewmodelName, es, root, true));
            }

            return ret;
        }
        /// <summary>
        /// Unlike the overload above, this always builds from descriptors and turns
        /// display-queue-driven auto-populate off.
        /// </summary>
        public static List<VMClass> CreateListFromViewModel(string viewmodelName, EcoSpace es, IObjectList objects)
        {
            List<VMClass> ret = new List<VMClass>();
            foreach (IObjectInstance root in objects)
            {
                ret.Add(CreateFromViewModel(viewmodelName, es, root, false));
            }

            return ret;
        }

        public static VMClass CreateFromViewModel(string viewmodelName, EcoSpace es, IEcoObject root, bool useDisplayQueueDrivenAutoPopulate = true)
        {
            // Defaults to no creator and no extended UI functions.
            return CreateFromViewModel(viewmodelName, es, root, null, useDisplayQueueDrivenAutoPopulate,false);
        }

        public static VMClass CreateFromViewModelWithExtendedUIFunctions(string viewmodelName, EcoSpace es, IEcoObject root, bool useDisplayQueueDrivenAutoPopulate)
        {
            return CreateFromViewModel(viewmodelName,es , root, null, useDisplayQueueDrivenAutoPopulate, true);
        }

        public static VMClass CreateFromViewModel(string viewmodelName, EcoSpace es, IEcoObject root, bool useDisplayQueueDrivenAutoPopulate, bool useExtendedUIFunctions)
        {
            return CreateFromViewModel(viewmodelName, es, root, null, useDisplayQueueDrivenAutoPopulate, useExtendedUIFunctions);
        }

        public static VMClass CreateFromViewModel(string viewmodelName, EcoSpace es, IEcoObject root, GetVMClassTypeDelegate creator)
        {
            return CreateFromViewModel(viewmodelName, es, root, creator,true,false);
        }

        /// <summary>
        /// Creates a fully functioning instance of the named viewmodel
        /// </summary>
        /// <param name="es">the ecospace</param>
        /// <param name="root">root element of type or null for an explicit null element</param>
        /// <param name="viewmodelName">name of viewmodel</param>
        /// <param name="useDisplayQueueDrivenAutoPopulate">is viewmodel lazy populated per gui tick or always</param>
        /// <returns></returns>
        public static VMClass CreateFromViewModel(string viewmodelName, EcoSpace es, IEcoObject root, GetVMClassTypeDelegate creator, bool useDisplayQueueDrivenAutoPopulate, bool useExtendedUIFunctions)
        {
            // An unknown name does not throw at once. The RedirectView view model is built
            // instead, with ErrorCode set to "404" and RawURL set to the requested name. It throws
            // only when RedirectView is missing too.
            ViewModelRTCreator vmc_c = ViewModelDefinitionsInApplication.ViewModelFromName(viewmodelName, es);
          
            if(vmc_c ==null)
            {
                vmc_c = ViewModelDefinitionsInApplication.ViewModelFromName("RedirectView", es);
                if (vmc_c == null)
                    throw new Exception("No such viewmodel(4) " + viewmodelName);
                VMClass redirectvmc = CreateFromViewModel(es, root, vmc_c, creator, useDisplayQueueDrivenAutoPopulate, useExtendedUIFunctions);
                redirectvmc.ViewModelClass.ViewModel.SetOclVariableValueFromName("ErrorCode", "404");
                redirectvmc.ViewModelClass.ViewModel.SetOclVariableValueFromName("RawURL", viewmodelName);
                return redirectvmc;
            }
            return CreateFromViewModel(es, root, vmc_c, creator, useDisplayQueueDrivenAutoPopulate, useExtendedUIFunctions);
       }

        public static VMClass CreateFromViewModel(Type esType, IEcoObject root, ViewModelRTCreator vmc_c, GetVMClassTypeDelegate creator,
            IEcoServiceProvider spToUse, bool useExtendedUIFunctions)
        {
            return CreateFromViewModel(esType, root, vmc_c, creator, true, spToUse,useExtendedUIFunctions);
        }
        /// <summary>
        /// Creates a fully functioning instance of the named viewmodel
        /// </summary>
        /// <param name="esType">the Type of the EcoSpace</param>
        /// <param name="root">root element of type or null for an explicit null element</param>
        /// <param name="viewModel">viewmodel RT-creator</param>
        /// <param name="useDisplayQueueDrivenAutoPopulate">is viewmodel lazy populated per gui tick or always</param>
        /// <param name="spToUse">spToUse may be an MTUL-list or an EcoSpace</param>
        /// <param name="useExtendedUIFunctions">
        /// specifies if extended UI functions must be used
        /// Extended UI functions (vExecute, vCommit etc) may throw ViewModelException    
        /// </param>
        /// <returns></returns>
        public static VMClass CreateFromViewModel(Type esType, IEcoObject root, ViewModelRTCreator vmc_c, GetVMClassTypeDelegate creator,
            bool useDisplayQueueDrivenAutoPopulate, IEcoServiceProvider spToUse, bool useExtendedUIFunctions)
        {
            return CreateFromViewModel(esType, null, root, vmc_c, creator, useDisplayQueueDrivenAutoPopulate, spToUse, useExtendedUIFunctions);
        }

        /// <summary>
        /// The EcoSpace serves both as the EcoSpace and as the service provider, and its runtime
        /// type is used as the EcoSpace type.
        /// </summary>
        public static VMClass CreateFromViewModel(EcoSpace es, IEcoObject root, ViewModelRTCreator vmc_c, GetVMClassTypeDelegate creator,
            bool useDisplayQueueDrivenAutoPopulate,  bool useExtendedUIFunctions)
        {
            return CreateFromViewModel(es.GetType(), es, root, vmc_c, creator,useDisplayQueueDrivenAutoPopulate, es,useExtendedUIFunctions);
        }

        public static VMClass CreateFromViewModel(Type esType, EcoSpace es, IEcoObject root, ViewModelRTCreator vmc_c, GetVMClassTypeDelegate creator, 
            bool useDisplayQueueDrivenAutoPopulate, IEcoServiceProvider spToUse , bool useExtendedUIFunctions)
        {
            // Passes no external UI creator and no init action.
            return CreateFromViewModel(esType,es,root, vmc_c, creator, null, null, useDisplayQueueDrivenAutoPopulate, spToUse,useExtendedUIFunctions);
        }

        public static VMClass CreateFromViewModel(Type esType,EcoSpace es, IEcoObject root, ViewModelRTCreator vmc_c, GetVMClassTypeDelegate creator,
            IViewUICreator externalViewUICreator, Action<ViewModel> initViewModelAction, bool useDisplayQueueDrivenAutoPopulate, IEcoServiceProvider spToUse, bool useExtendedUIFunctions)
        {
            // Iterate fills x with the view model and its class descriptors, which the next call
            // turns into a live root.
            VMClassFromViewModelRTCreator x = new VMClassFromViewModelRTCreator(creator);
            vmc_c.Iterate(x, externalViewUICreator, "", esType, es, initViewModelAction,spToUse,useExtendedUIFunctions);

            return ActOnVMClassFromViewModelRTCreator(x, root, useDisplayQueueDrivenAutoPopulate);

        }

        static VMClass ActOnVMClassFromViewModelRTCreator(VMClassFromViewModelRTCreator x, IEcoObject root, bool useDisplayQueueDrivenAutoPopulate)
        {
            return ActOnVMClassFromViewModelRTCreator_WithOptionalVMClassSupplied(null, x, root, useDisplayQueueDrivenAutoPopulate);
        }

        static VMClass ActOnVMClassFromViewModelRTCreator_WithOptionalVMClassSupplied(VMClass optionalVMClass, VMClassFromViewModelRTCreator x, IEcoObject root, bool useDisplayQueueDrivenAutoPopulate)
        {
            // If iteration produced no view model there is nothing to build, and null is returned.
            if (x.ViewModel == null)
                return null;

            var ts = x.ViewModel.EcoServiceProvider.GetEcoService<ITypeSystemService>();
            //copy statuses into statusdescriptor

            
            foreach (ViewModelClass vmc in x.ViewModel.AllViewModelClasses.Values)
            {
                if (vmc.IsAdmin)
                    continue;
                foreach (ViewModelColumn column in vmc.Columns.ToArray())
                {
                    if (column.DetailAssociation != null && column.DetailAssociation.IsAdmin)
                    {
                        continue;
                    }
                    // Action columns get only visible and style entries, while other columns also
                    // get read-only and enabled. All are read-only booleans except style, which is
                    // a string. A repeated status name makes Dictionary.Add throw.
                    if (!column.IsAction)
                    {
                        x.StatusVMClassDescriptor.AddAttribute(column.NameOfReadOnlyColumnInRootHandle(),
                            x.ViewModel.GetEffectiveReadOnlyExpression(column), true, ts.TypeSystem.GetClassifierByType(typeof(bool)), false);
                        x.StatusVMClassDescriptor.AddAttribute(column.NameOfEnabledColumnInRootHandle(),
                            column.ExpressionForEnable, true, ts.TypeSystem.GetClassifierByType(typeof(bool)), false);
                    }
                    x.StatusVMClassDescriptor.AddAttribute(column.NameOfVisibleColumnInRootHandle(),
                            x.ViewModel.GetEffectiveVisibleExpression(column), true, ts.TypeSystem.GetClassifierByType(typeof(bool)), false);
                    x.StatusVMClassDescriptor.AddAttribute(column.NameOfStyleColumnInRootHandle(),
                                x.ViewModel.GetEffectiveStyleExpression(column), true, ts.TypeSystem.GetClassifierByType(typeof(string)), false);

                }
            }

            // Adds two view-model-wide entries: overall read-only from the effective expression,
            // and the modal OK enable, whose expression is the constant "true".
            x.StatusVMClassDescriptor.AddAttribute("CompleteVM_ReadOnly",
                x.ViewModel.ExpressionForReadOnlyEffective, true, ts.TypeSystem.GetClassifierByType(typeof(bool)), false);

            x.StatusVMClassDescriptor.AddAttribute(x.ViewModel.NameOfModalOkEnableColumn,
                            "true", true, ts.TypeSystem.GetClassifierByType(typeof(bool)), false);

            // A grid's current row is posted as VM_Variables.vCurrent_X_AsExternalId and sets the variable vCurrent_X.
            foreach (ViewModelClass vmc in x.ViewModel.AllViewModelClasses.Values)
            {
                // Only grid classes whose current variable resolves to a non-null entry in the
                // variable list get a writable variable attribute plus its _AsExternalId twin. The
                // twin uses isObjectRef true, so its expression is the variable name plus
                // ".externalid".
                IExternalVariable current = vmc.DisplayAsGrid ? x.GetIExternalVariableList()[vmc.NameOfCurrentVariable_Ocl()] : null;
                if (current != null)
                {
                    x.VariablesVMClassDescriptor.AddAttribute(vmc.NameOfCurrentVariable_Runtime(), current.Name, false, current.StaticUmlType, true);
                    x.VariablesVMClassDescriptor.AddAttribute_AsExternalId(vmc.NameOfCurrentVariable_Runtime(), current.Name, ts.TypeSystem.GetClassifierByType(typeof(string)), true, true);
                }
            }

            // A null root becomes a typed null reference of the root class, so the instance still
            // gets content of the right type.
            if (root == null)
            {
                root = x.ViewModel.EcoServiceProvider.GetEcoService<IVariableFactoryService>().CreateTypedNullReference(x.ViewModel.RootViewModelClass.IClass as IClass);
            }

            // A supplied instance (the typed offline path) is used as is; otherwise a root
            // instance is created from the root descriptor.
            VMClass ret = optionalVMClass;
            if (ret == null)
                ret = x.RootVMClassDescriptor.CreateInstance(x.ViewModel.EcoServiceProvider, root.AsIObject(), x.GetIExternalVariableList(),
                    useDisplayQueueDrivenAutoPopulate);
            
            // Links the root descriptor to the root view model class when that has not been done
            // yet.
            if (ret.VMClassDescriptor.ViewModelClass == null && x.ViewModel != null)
                ret.VMClassDescriptor.ViewModelClass = x.ViewModel.RootViewModelClass;

            // Event hookup comes last, after the descriptor and view model class are in place.
            ret.EnsureViewModelCallBackEventsHookedup();
            return ret;
        }

        public static void ApplyValues(VMClass offline, VMClass online)
        {
            ApplyValues(offline, online, null);
        }

        public static void ApplyValues(VMClass offline, VMClass online, Func<VMClass, VMAbstractMember, IElement> offlineVMClassToOnlineIElement)
        {
            // Only for a root online instance: an AccessDenied root returns without applying
            // anything, otherwise grid current and selected variables absent from the posted
            // offline values are cleared first.
            if (online.OwnedBy == null)
            {
                if (online != null && online.ViewModelClass != null && online.ViewModelClass.RuntimeName == "AccessDenied")
                    return;
                EnsureMissingCurrentAndSelectedVariablesAreClearedForGrids(offline, online);
            }
            
            // Collects the selection work queued by HandleApplyForVariableBeforeValueUpdates; it
            // runs only after the whole tree is updated, so selections see the final values.
            List<Action> listofVariableSettingsActionsToDoAfter = new List<Action>();

            ApplyValuesInternal(offline, online, offlineVMClassToOnlineIElement, listofVariableSettingsActionsToDoAfter);

            foreach (var action in listofVariableSettingsActionsToDoAfter)
                action();
        }


        private static void ApplyValuesInternal(VMClass offline, VMClass online, Func<VMClass, VMAbstractMember, IElement> offlineVMClassToOnlineIElement,
                                                        List<Action> listofVariableSettingsActionsToDoAfter)
        {

            // Walks the offline members by key and looks each one up under the same key in the
            // online instance.
            foreach (KeyValuePair<string, VMAbstractMember> prop in offline.AsDictionary)
            {
                // Native values are copied only when the offline side holds a value and the online
                // attribute is mutable; object values are skipped because associations are applied
                // through the parent.
                if (prop.Value is VMNativeTypeAttribute && prop.Value.HasOfflineValue)
                {
                    if ((online.AsDictionary[prop.Key] as VMNativeTypeAttribute).Mutable)
                    {
                        object valueToSet = (prop.Value as VMNativeTypeAttribute).Value;
                        if (valueToSet is IEcoObject)
                        {
                            //No association values are handled here - they are handled by updating the parent's value to the new offline child element
                        }
                        else
                        {
                            // Keys of the form vCurrent_X_AsExternalId that carry a string go to
                            // the current-variable handler instead of a plain assignment.
                            if (prop.Key.StartsWith("vCurrent_") && prop.Key.EndsWith("_AsExternalId") && valueToSet is string)
                            {
                                HandleApplyForVariableBeforeValueUpdates(offline, online, prop, valueToSet, listofVariableSettingsActionsToDoAfter);
                            }
                            else
                                (online.AsDictionary[prop.Key] as VMNativeTypeAttribute).Value = valueToSet;
                        }
                    }
                }

                // Single associations recurse when both sides hold a value; a null on either side
                // leaves the online value alone.
                if (prop.Value is VMSingleAssociation && prop.Value.IsOffline && (prop.Value as VMSingleAssociation).Value != null &&
                    (online.AsDictionary[prop.Key] as VMSingleAssociation).Value != null)
                {
                    //do recursive nested update
                    ApplyValuesInternal((prop.Value as VMSingleAssociation).Value, (online.AsDictionary[prop.Key] as VMSingleAssociation).Value, offlineVMClassToOnlineIElement, listofVariableSettingsActionsToDoAfter);
                }

                // Without a mapping delegate, only FormFields, FormFiles and single-row many
                // associations are applied.
                if (offlineVMClassToOnlineIElement == null)
                {
                    if (prop.Value is VMManyAssociation && prop.Value.HasOfflineValue)
                    {
                        string rtname = (prop.Value as VMManyAssociation).Descriptorofitems.Name;
                        if (prop.Key == "FormFields" || prop.Key == "FormFiles") //Special case for form fields and form files
                        {
                            // Each offline form row gets a fresh online row when the list supports
                            // AddNew, otherwise the online row at the same index. E.g. 3 offline
                            // rows against a fixed list of 2 apply rows 0 and 1 and skip row 2,
                            // while count still advances.
                            IObjectList olist = (online.AsDictionary[prop.Key] as VMManyAssociation).Element as IObjectList;
                            int count = 0;
                            foreach (VMClass child in (prop.Value as VMManyAssociation))
                            {
                                IObject iob = null;
                                if (olist.SupportsAddNew)
                                    iob = olist.AddNew() as IObject;
                                else
                                    if (olist.Count > count)
                                        iob = olist[count];
                                if(iob != null)
                                {
                                    VMClass vmcl = (online.AsDictionary[prop.Key] as VMManyAssociation).LookUpCorrespondingVMClass(iob);
                                    if (vmcl != null)
                                    {
                                        //do recursive nested update
                                        ApplyValuesInternal(child, vmcl, null, listofVariableSettingsActionsToDoAfter);
                                    }
                                }
                                count++;
                            }
                        }
                        else if ((prop.Value as VMManyAssociation).Count == 1)
                        {
                            // A single offline row is applied to the online VMClass that is
                            // current for the class named by the row descriptor; with zero or
                            // several rows nothing is applied here.
                            VMClass vmcl = online.GetvCurrentVMClassFromViewModelClass(online.ViewModelClass.ViewModel.AllViewModelClasses[rtname]);
                            if (vmcl != null)
                                ApplyValuesInternal((prop.Value as VMManyAssociation)[0], vmcl, offlineVMClassToOnlineIElement,listofVariableSettingsActionsToDoAfter);
                        }
                    }
                }
                else
                {
                    if (offlineVMClassToOnlineIElement != null)
                    {
                        // With a delegate, the online list of a mutable many association is
                        // rebuilt from the mapped offline rows, and the rows are then updated
                        // pairwise by index.
                        if (prop.Value is VMManyAssociation && prop.Value.HasOfflineValue)
                        {
                            if ((online.AsDictionary[prop.Key] as VMManyAssociation).Element.Mutable)
                            {
                                List<IElement> iels = new List<IElement>();
                                foreach (VMClass child in (prop.Value as VMManyAssociation))
                                {
                                    //call delegate here
                                    IElement iooutelement = offlineVMClassToOnlineIElement(child, prop.Value); //pass VMMMany just in case it's needed to perform offline side maintainance on!
                                    iels.Add(iooutelement);
                                }

                                IObjectList iolist = (online.AsDictionary[prop.Key] as VMManyAssociation).Element as IObjectList;
                                IElementCollection ielemcoll = (online.AsDictionary[prop.Key] as VMManyAssociation).Element as IElementCollection;
                                // An IObjectList takes only mapped results that are IObject and
                                // drops the rest; an IElementCollection takes every mapped
                                // element; any other element type is left unchanged.
                                if (iolist != null)
                                {
                                    iolist.Clear();
                                    foreach (IElement ioel in iels)
                                    {
                                        if (ioel is IObject)
                                            iolist.Add(ioel as IObject);
                                    }
                                }
                                else if (ielemcoll != null)
                                {
                                    ielemcoll.Clear();
                                    foreach (IElement ioel in iels)
                                    {
                                        ielemcoll.Add(ioel);
                                    }
                                }

                                // Pairs offline row i with online row i only while the online side
                                // has more than i rows.
                                int count = 0;
                                foreach (VMClass child in (prop.Value as VMManyAssociation))
                                {
                                    // Nested values are applied to the online item at the same
                                    // index when one exists.
                                    if ((online.AsDictionary[prop.Key] as VMManyAssociation).Count > count) //Oops. offline added element
                                    {
                                        //do recursive nested update
                                        ApplyValuesInternal(child, (online.AsDictionary[prop.Key] as VMManyAssociation)[count], offlineVMClassToOnlineIElement, listofVariableSettingsActionsToDoAfter);
                                    }
                                    count++;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes a value from the offline root's Baggage now and queues the selection handler for
        /// later. The class name is cut from the key: "vCurrent_Orders_AsExternalId" splits to
        /// "Orders_AsExternalId", then to "Orders".
        /// </summary>
        private static void HandleApplyForVariableBeforeValueUpdates(VMClass offline, VMClass online, KeyValuePair<string, VMAbstractMember> prop, object value, List<Action> listofVariableSettingsActionsToDoAfter)
        {
            //Special case for current variables in viewmodels
            string rtname = prop.Key.Split(new[] { "vCurrent_" }, StringSplitOptions.None)[1].Split(new[] { "_AsExternalId" }, StringSplitOptions.None)[0];

            ViewModelClass vmc = online.ViewModelClass.ViewModel.AllViewModelClasses[rtname];
            // Baggage is read from the top of the offline owner chain, whichever nested member the
            // key was found on.
            VMClass currentOfflineVMClass = offline;

            //Walk up to bottom of owner chain                            
            while (currentOfflineVMClass.OwnedBy != null)
            {
                currentOfflineVMClass = currentOfflineVMClass.OwnedBy;
            }

            // When the baggage holds the current variable, the online attribute takes the baggage
            // value for now; the posted value still reaches the queued handler.
            if (currentOfflineVMClass.Baggage.ContainsKey(vmc.NameOfCurrentVariable_Runtime()))
            {
                string valFromOfflineCurrentVariableBaggage = currentOfflineVMClass.Baggage[vmc.NameOfCurrentVariable_Runtime()];
                (online.AsDictionary[prop.Key] as VMNativeTypeAttribute).Value = valFromOfflineCurrentVariableBaggage;
            }

            // The lambda captures online, prop, value and vmc, so it acts on the posted value when
            // ApplyValues runs the queue.
            listofVariableSettingsActionsToDoAfter.Add(() => { HandleApplyForVariableAfterValueUpdates(online, prop, value, vmc); });            
        }

        /// <summary>
        /// Splits a posted id list. Composite ids contain commas, so they are split on ")," and the
        /// ")" is restored: "A!Composite(1,2),B!Composite(3)" gives "A!Composite(1,2)" and
        /// "B!Composite(3)". Otherwise a plain comma split turns "1,2" into "1" and "2".
        /// </summary>
        public static List<string> GetListOfKeysFromCommaStringCompositeSafe(string commastring)
        {
            List<string> keysToSelect = new List<string>();

            string[] valuestoShuffle;
            string trimmingsuffix = "";
            if (commastring.Contains("!Composite")) //Assume URL encoded data, so use safe delimiter
            {
                valuestoShuffle = commastring.Split(new[] { ")," }, StringSplitOptions.None);
                trimmingsuffix = ")";
                // The trailing ")" of the last piece is stripped first, so the suffix added below
                // is not doubled.
                if (commastring.EndsWith(")"))
                    valuestoShuffle[valuestoShuffle.Length - 1] = valuestoShuffle[valuestoShuffle.Length - 1].Substring(0, valuestoShuffle[valuestoShuffle.Length - 1].Length - 1);
            }
            else
                valuestoShuffle = commastring.Split(new[] { ',' });

            // String.Split returns at least one element, so an empty input yields one empty key.
            foreach (string extId in valuestoShuffle)
            {
                keysToSelect.Add(extId + trimmingsuffix);
            }
            return keysToSelect;
        }

        private static void HandleApplyForVariableAfterValueUpdates(VMClass online, KeyValuePair<string, VMAbstractMember> prop, object value, ViewModelClass vmc)
        {
            List<string> keysToSelect = GetListOfKeysFromCommaStringCompositeSafe(value as string);

            // When the selected variable holds an IObjectList, it is emptied before the new ids
            // are added.
            IObjectList olist = online.ViewModelClass.ViewModel.GetOclVariableValueFromName(vmc.NameOfSelectedVariable_Ocl()) as IObjectList;
            if (olist != null)
                olist.Clear();

            // The current attribute takes the first id; every id resolved by the external id
            // service is added to the selected list, and ids that resolve to null are skipped.
            if (keysToSelect.Count() > 0) //Support multiselect viewmodels, and current variable binding being either iob or iol
            {
                (online.AsDictionary[prop.Key] as VMNativeTypeAttribute).Value = keysToSelect[0];
                if (olist != null)
                {
                    foreach (string extId in keysToSelect)
                    {
                        IObjectInstance ioi = online.Sp.GetExternalIdService().ObjectForId(extId);
                        if (ioi != null)
                            olist.Add(ioi);

                    }
                }
            }
            else
            {
                online.ViewModelClass.ViewModel.SetOclVariableValueFromName(vmc.NameOfCurrentVariable_Ocl(), null);
            }
        }



        /// <summary>
        /// Special case called here to ensure that missing keys in 
        /// any of the technical currentvariables in VMClass is cleared
        /// before cascading updates to the rest
        /// </summary>
        /// <param name="offline"></param>
        /// <param name="online"></param>
        private static void EnsureMissingCurrentAndSelectedVariablesAreClearedForGrids(VMClass offline, VMClass online)
        {
            List<string> listOfKeys = new List<string>();
            VMAbstractMember point;
            // Collects the member names posted under the offline variables association, found by
            // the variables class runtime name; a missing or null association leaves the list
            // empty, so every grid is cleared.
            offline.AsDictionary.TryGetValue(online.ViewModelClass.ViewModel.VariablesViewModelClass.RuntimeName, out point);
            if (point is VMSingleAssociation && (point as VMSingleAssociation).Value != null)
            {
                foreach (string key in (point as VMSingleAssociation).Value.AsDictionary.Keys)
                {
                    listOfKeys.Add(key);
                }
            }
            foreach (ViewModelClass vmc in online.ViewModelClass.ViewModel.AllViewModelClasses.Values)
            {
                // A grid whose current-variable name plus "_AsExternalId" was not posted gets both
                // its current and selected variables set to null, so a missing post means no
                // selection.
                if (vmc.DisplayAsGrid)
                {
                    string var = vmc.NameOfCurrentVariable_Ocl();
                    if (listOfKeys.IndexOf(var + "_AsExternalId") == -1)
                    {
                         online.ViewModelClass.ViewModel.SetOclVariableValueFromName(var, null);
                        online.ViewModelClass.ViewModel.SetOclVariableValueFromName(vmc.NameOfSelectedVariable_Ocl(), null);
                    }
                }
            }
        }
    }
}
