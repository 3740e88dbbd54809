/*
 * Turns what the caller names (a model class, a CLR type, a class name or a pair of objects) into
 * a model class and leaves the actual creation to the frontside policy. Link objects take two
 * lookups: FindAssociation picks the first binary association that has an association class and
 * whose end types fit the two objects' classes in either order, then FindEnd picks the
 * single-valued ends of that class to set. Deletion goes object by object through each instance's
 * own Delete.
 */
using System;
using System.Collections.Generic;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.UmlRt;

namespace Eco.Framework.Impl.Frontside
{
    /// <summary>
    /// Creates and deletes the objects of an EcoSpace, through its frontside policy.
    /// </summary>
    public sealed class ObjectFactoryService : IObjectFactoryService
    {
        private readonly DefaultFrontsidePolicy m_Policy;

        internal ObjectFactoryService(DefaultFrontsidePolicy policy)
        {
            m_Policy = policy;
        }

        public IObjectInstance CreateNewObject(IClass c)
        {
            return m_Policy.CreateNewObject(c);
        }

        public IObjectInstance CreateNewObject(Type t)
        {
            if (t == null)
                throw new ArgumentNullException("t");
            // A type that maps to no model class throws ArgumentException instead of reaching the
            // policy.
            IClass c = m_Policy.TypeSystem.GetClassByType(t);
            if (c == null)
                throw new ArgumentException(t.FullName + " is not a class of the model", "t");
            return m_Policy.CreateNewObject(c);
        }

        public IObjectInstance CreateNewObject(string className)
        {
            // A classifier that is found but is not a class is rejected just like a missing name.
            IClass c = m_Policy.TypeSystem.GetClassifierByName(className) as IClass;
            if (c == null)
                throw new ArgumentException(className + " is not a class of the model", "className");
            return m_Policy.CreateNewObject(c);
        }

        public IObjectInstance CreateNewLinkObject(IEcoObject end1, IEcoObject end2)
        {
            return CreateNewLinkObject(end1, end2, FindAssociation(end1, end2, null));
        }

        public object CreateNewLinkObject(IEcoObject end1, IEcoObject end2, Type assocClass)
        {
            IClass c = assocClass == null ? null : m_Policy.TypeSystem.GetClassByType(assocClass);
            // Returns the generated instance, or the content object when the class has no code,
            // rather than the IObjectInstance.
            IObjectInstance result = CreateNewLinkObject(end1, end2, FindAssociation(end1, end2, c));
            return result.AsObject;
        }

        /// <summary>
        /// Makes an object of the association class and links it to the two objects, through the
        /// single ends of the association class that point to their classes.
        /// </summary>
        public IObjectInstance CreateNewLinkObject(IEcoObject end1, IEcoObject end2, IAssociation assoc)
        {
            if (end1 == null)
                throw new ArgumentNullException("end1");
            if (end2 == null)
                throw new ArgumentNullException("end2");
            if (assoc == null || assoc.AssociationClass == null)
                throw new ArgumentException("The association has no association class", "assoc");
            IObjectInstance o1 = end1.AsIObject();
            IObjectInstance o2 = end2.AsIObject();
            IObjectInstance link = m_Policy.CreateNewObject(assoc.AssociationClass);
            IStructuralFeature f1 = FindEnd(assoc.AssociationClass, o1.UmlClass, null);
            // The second search skips the end taken by the first. So when both ends point to one
            // class, such as a Person–Person association, the two objects go to different ends,
            // with the first fitting end taking end1.
            IStructuralFeature f2 = FindEnd(assoc.AssociationClass, o2.UmlClass, f1);
            if (f1 == null || f2 == null)
                throw new InvalidOperationException(assoc.AssociationClass.Name + " has no ends to " + o1.UmlClass.Name + " and " + o2.UmlClass.Name);
            link.Properties[f1].AsObject = o1;
            link.Properties[f2].AsObject = o2;
            return link;
        }

        private static IStructuralFeature FindEnd(IClass linkClass, IClass target, IStructuralFeature not)
        {
            foreach (IStructuralFeature f in linkClass.AllStructuralFeatures)
            {
                IAssociationEnd end = f as IAssociationEnd;
                // Only non-derived, single-valued association ends whose type the target class
                // conforms to are candidates.
                if (end != null && f != not && !f.IsDerived && end.Multiplicity.IsSingle && target.ConformsTo(end.Type_))
                    return f;
            }
            return null;
        }

        private IAssociation FindAssociation(IEcoObject end1, IEcoObject end2, IClass assocClass)
        {
            if (end1 == null)
                throw new ArgumentNullException("end1");
            if (end2 == null)
                throw new ArgumentNullException("end2");
            IClass c1 = end1.AsIObject().UmlClass;
            IClass c2 = end2.AsIObject().UmlClass;
            foreach (IAssociation a in m_Policy.TypeSystem.AllAssociations)
            {
                // Only associations with exactly two ends and an association class are considered,
                // and when assocClass is given, only those whose association class is that one.
                if (a.AssociationClass == null || a.Count != 2)
                    continue;
                if (assocClass != null && a.AssociationClass != assocClass)
                    continue;
                // Either order of the two objects fits; the first match in AllAssociations wins.
                if ((c1.ConformsTo(a[0].Type_) && c2.ConformsTo(a[1].Type_)) || (c1.ConformsTo(a[1].Type_) && c2.ConformsTo(a[0].Type_)))
                    return a;
            }
            throw new ArgumentException("No association with an association class links " + c1.Name + " and " + c2.Name);
        }

        public void DeleteObjects(IEnumerable<IEcoObject> list)
        {
            if (list == null)
                throw new ArgumentNullException("list");
            // Enumerates a copy of the list, so the source may change while objects are deleted;
            // null entries and objects already deleted are skipped.
            foreach (IEcoObject obj in new List<IEcoObject>(list))
            {
                IObjectInstance instance = obj == null ? null : obj.AsIObject();
                if (instance != null && !instance.Deleted)
                    instance.Delete();
            }
        }
    }
}
