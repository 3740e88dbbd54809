/*
 * Exposes view-model-guided cloning and transformation as an IDeepCloneService, together with JSON
 * export and import routed through JsonHierarchyImportExport. Every Clone and Transform overload
 * resolves an EcoSpace, builds a VMClass for the root object from the named view model, and ends
 * in a private worker. For Clone, the worker creates a new object of the source's UML class. For
 * Transform, it fills a given destination object. Both copy members via TransformMembers, driven
 * by the view model's structure and its external variables.
 */
using Eco.Handles;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.Subscription;
using Eco.UmlRt;

namespace Eco.ViewModel.Runtime
{
    public partial class ViewModelAidedObjectDeepClone
    {
        /// <summary>
        /// A thin adapter that forwards each interface call to the static helpers or to
        /// JsonHierarchyImportExport, using the provider it was built with.
        /// </summary>
        public class EALImplementorDeepClone : IDeepCloneService
        {
            private IEcoServiceProvider _sp;
            internal EALImplementorDeepClone(IEcoServiceProvider sp)
            {
                _sp = sp;
            }

            /// <summary>
            /// Returns null when Clone produces nothing, which happens when the view model's root
            /// element is not an object with a non-null AsObject.
            /// </summary>
            public IObject DeepClone(IObject rootobject, string viewModelName)
            {
                IEcoObject ret = ViewModelAidedObjectDeepClone.Clone(_sp, rootobject, viewModelName);
                if (ret != null)
                    return ret.AsIObject();
                return null;
            }

            public bool Transform(IObject rootobject, string viewModelName, IObject destinationObject)
            {
                return ViewModelAidedObjectDeepClone.Transform(_sp, rootobject, viewModelName, destinationObject);
            }

            /// <summary>
            /// Looks up the EcoSpace on every call, then hands skipempties through to the JSON
            /// export unchanged.
            /// </summary>
            public string AsTaJson(IObject obj, string viewModelName, bool skipempties)
            {
                EcoSpace es = EcoServiceHelper.GetEcoService<IEcoSpaceService>(_sp).GetEcoSpace() as EcoSpace;
                return JsonHierarchyImportExport.JsonHierarchyStringFromViewModelAndRootObject(viewModelName, obj, es, skipempties);
            }

            public string ApplyTaJson(IObject obj, string viewModelName, string thejson)
            {
                return JsonHierarchyImportExport.ApplyOneObjectRecurse(thejson, obj, viewModelName, false);
            }

            /// <summary>
            /// Differs from ApplyTaJson only in passing true as the last argument to
            /// ApplyOneObjectRecurse.
            /// </summary>
            public string MergeTaJson(IObject obj, string viewModelName, string thejson)
            {
                return JsonHierarchyImportExport.ApplyOneObjectRecurse(thejson, obj, viewModelName, true);
            }

            public string JsonGetProp(string json, string propertyname)
            {
                return JsonHierarchyImportExport.JsonGetProp(json, propertyname); 
            }
        }
        /// <summary>
        /// Must be called on a provider before callers can obtain IDeepCloneService from it.
        /// </summary>
        public static void InstallAsEALMethod(IEcoServiceProvider sp)
        {
            sp.RegisterEcoService<IDeepCloneService>(new EALImplementorDeepClone(sp));
        }

        /// <summary>
        /// Clones the view model's current root object, using the root view-model class's runtime
        /// name as the view-model name.
        /// </summary>
        public static IEcoObject Clone(IEcoServiceProvider sp, ViewModel vm)
        {
            return Clone(sp.GetEcoService<IEcoSpaceService>().GetEcoSpace() as EcoSpace, vm.RootObject, vm.RootViewModelClass.RuntimeName);
        }
        public static IEcoObject Clone(EcoSpace es, ViewModel vm)
        {
            return Clone(es, vm.RootObject, vm.RootViewModelClass.RuntimeName);
        }

        public static IEcoObject Clone(IEcoServiceProvider sp, IEcoObject objectToClone, string vmName)
        {
            return Clone(sp.GetEcoService<IEcoSpaceService>().GetEcoSpace() as EcoSpace, objectToClone, vmName);
        }
        public static IEcoObject Clone(EcoSpace es, IEcoObject objectToClone, string vmName)
        {
			// Builds the view-model tree for objectToClone, and the private worker copies members
			// from it.
			VMClass vmclass = ViewModelHelper.CreateFromViewModel(vmName, es, objectToClone, false);
			return Clone(es, vmclass);
        }

        private static IEcoObject Clone(IEcoServiceProvider sp, VMClass vmclass)
        {
            IEcoObject newObject = null;
            // The guard means a root element that is not a live object yields null, and no new
            // object is created.
            if (vmclass.Element is IObject && (vmclass.Element as IObject).AsObject != null)
            {
                IClass iClass = (vmclass.Element as IObject).UmlClass;
                IExternalVariableList extVar = vmclass.VMClassDescriptor.ViewModelClass.ViewModel.GetIExternalVariableList();
                // The new object takes the source's UML class and is created before
                // TransformMembers fills it.
                newObject = EcoServiceHelper.GetObjectFactoryService(sp).CreateNewObject(iClass);

                TransformMembers(sp, vmclass, newObject, iClass, extVar);
            }
            return newObject;
        }

        public static bool Transform(IEcoServiceProvider sp, ViewModel vm, IEcoObject destinationObject)
        {
            return Transform(sp.GetEcoService<IEcoSpaceService>().GetEcoSpace() as EcoSpace, vm.RootObject, vm.RootViewModelClass.RuntimeName, destinationObject);
        }
        public static bool Transform(EcoSpace es, ViewModel vm, IEcoObject destinationObject)
        {
            return Transform(es, vm.RootObject, vm.RootViewModelClass.RuntimeName, destinationObject);
        }

        public static bool Transform(IEcoServiceProvider sp, IEcoObject rootobject, string vmName, IEcoObject destinationObject)
        {
            return Transform(sp.GetEcoService<IEcoSpaceService>().GetEcoSpace() as EcoSpace, rootobject, vmName, destinationObject);
        }
        public static bool Transform(EcoSpace es , IEcoObject rootobject, string vmName, IEcoObject destinationObject)
        {
			VMClass vmclass = ViewModelHelper.CreateFromViewModel(vmName, es, rootobject, false);
			return Transform(es, vmclass, destinationObject);
        }

        /// <summary>
        /// Unlike Clone, this uses the destination's own UML class. It returns TransformMembers'
        /// result, or false when the root element is not a live object.
        /// </summary>
        private static bool Transform(IEcoServiceProvider sp , VMClass vmclass, IEcoObject destinationObject)
        {
            bool ret = false;
            if (vmclass.Element is IObject && (vmclass.Element as IObject).AsObject != null)
            {
                IClass iClass = destinationObject.AsIObject().UmlClass;
                IExternalVariableList extVar = vmclass.VMClassDescriptor.ViewModelClass.ViewModel.GetIExternalVariableList();
                ret = TransformMembers(sp, vmclass, destinationObject, iClass, extVar);
            }
            return ret;
        }
	}
}
