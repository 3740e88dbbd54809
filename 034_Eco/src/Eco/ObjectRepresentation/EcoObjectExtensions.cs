using System;
using System.Collections.Generic;
using System.Linq;
using Eco.Services;
using Eco.Support;
using Eco.UmlRt;

namespace Eco.ObjectRepresentation
{
    public static class EcoObjectExtensions
    {
        /// <summary>
        /// A null reference, a wrapper with no IObject or a null instance counts as null.
        /// </summary>
        public static bool IsNull(this IEcoObject ecoObject)
        {
            if (ecoObject == null) return true;
            var io = ecoObject.AsIObject();
            return io == null || io.IsNullInstance;
        }

        public static T GetValue<T>(this IEcoObject obj)
        {
            // Null reference, missing IObject and a value of another type all give default(T)
            // instead of throwing.
            if (obj == null) return default(T); // If this is null we return default(<type>)

            // Object is genuinely null. If "obj" exists, but "obj.AsIObject()" does
            // not exist, then we have a null IObject.
            if (obj.AsIObject() == null) return default(T);

            // To avoid casting errors, we need to check the underlying type first
            if (obj.AsIObject().AsObject is T)
                return obj.AsIObject().GetValue<T>();

            return default(T);
        }

        /// <summary>
        /// Used to get ServiceProvider/EcoSpace from IEcoObject,
        /// Returns a dynamic service provider in the case of an asm: transient object
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static IEcoServiceProvider ServiceProvider(this IEcoObject obj)
        {
            // Throws NullReferenceException on a null obj, unlike ExternalId below.
            return obj.AsIObject().ServiceProvider;
        }

        /// <summary>
        /// Wraps the object in a sequence; a null object gives an empty sequence.
        /// </summary>
        /// <param name="ecoObject"></param>
        /// <returns></returns>
        public static IEnumerable<IEcoObject> ToEnumerable(this IEcoObject ecoObject)
        {
            if (ecoObject == null) return new IEcoObject[0];
            return new IEcoObject[] { ecoObject };
        }

        /// <summary>
        /// Return an ocl string that the received object can be found with.
        /// Limitations: Does not check for uniqueness. Uses either FirstAttributeWithId, EcoId OR Natural ExternalId. No other alternatives
        /// Will never create any ExternalId attributes.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static string ExternalId(this IEcoObject obj)
        {
            // Null gives an empty string, not an id.
            if (obj == null) return "";
            return EcoServiceHelper.GetExternalIdService(obj.AsIObject().ServiceProvider).IdForObject(obj);
        }

        /// <summary>
        /// Same as ExternalId, but prefixes with class name unless class name at start already
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static string ExternalIdWithClassName(this IEcoObject obj)
        {
            if (obj == null) return "";
            var s = EcoServiceHelper.GetExternalIdService(obj.AsIObject().ServiceProvider).IdForObject(obj);

            // Only ids with exactly one '!' are rewritten, e.g. "Base!42" for a Person becomes
            // "Person!42"; ids with none or several are returned unchanged.
            var ss = s.Split('!');
            if (ss.Length == 2)
                return obj.AsIObject().UmlClass.Name + "!" + ss[1];
            else
                return s;
        }
    }
}
