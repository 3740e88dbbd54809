/*
 * Renames the features and opposite association ends of every class in a package tree so that,
 * within one class, no name equals the class name and no two share a name. FixUpPackage walks
 * nested packages recursively and hands each class to FixupClass. FixupClass checks attributes and
 * opposite association ends against one shared name dictionary, so an attribute and an association
 * end can also clash. Renamed elements keep their old name as a column-name tagged value, so the
 * database mapping stays the same.
 */
using System.Collections.Generic;
using Eco.ModelLayer;
using Eco.UmlRt;

// ReSharper disable once CheckNamespace
namespace Eco.Modlr.DbReverse
{
    public class NameUniquer
    {
        /// <summary>
        /// Nothing happens when the name does not change. The previous name is saved under tv only
        /// when tv is given, the element has no such tag yet and the old name is non-empty, so an
        /// existing column name is never overwritten.
        /// </summary>
        void SetName(ModelElement el, string tv, string newName)
        {
            var rn = el.Name;
            if (rn != newName)
            {
                if (tv != null)
                    if (!el.HasTV(tv))
                        if (!string.IsNullOrEmpty(rn))
                            el.SetTaggedValue(tv, rn);
                el.Name = newName;
            }
        }

        public void FixUpPackage(Package package)
        {
            foreach (var el in package.OwnedElement)
            {
                if (el is Package)
                    FixUpPackage(el as Package);
                else if (el is Class)
                    FixupClass(el as Class);
            }
        }
        void FixupClass(Class cls)
        {
            var names = new Dictionary<string, string>();
            foreach (Feature f in cls.Feature)
            {
                // A feature named like its class gets "_attr" first, and the uniqueness check then
                // runs on that new name.
                if (f.Name == cls.Name)
                    SetName(f, EcoTaggedValues.ColumnName.Tag, f.Name + "_attr");
                SetUnique(f, names, EcoTaggedValues.ColumnName.Tag);
            }

            foreach (AssociationEnd ae in cls.AssociationEnd)
            {
                if (ae.OtherEnd.RuntimeName == cls.Name)
                    SetName(ae.OtherEnd, EcoTaggedValues.ColumnName.Tag, ae.OtherEnd.RuntimeName + "_rel");
                SetUnique(ae.OtherEnd, names, EcoTaggedValues.ColumnName.Tag);
            }
        }
        void SetUnique(ModelElement me, Dictionary<string, string> names, string tv)
        {
            if (names.ContainsKey(me.RuntimeName))
            {
                // Suffixes start at 2: if "Code" is already taken, the element becomes "Code2", or
                // "Code3" if "Code2" is taken too.
                int i = 2;
                var newName = me.RuntimeName + i;
                while (names.ContainsKey(newName))
                {
                    i++;
                    newName = me.RuntimeName + i;
                }

                names[newName] = newName;
                SetName(me, tv, newName);
            }
            else
            {
                names[me.RuntimeName] = me.RuntimeName;
            }
        }
    }
}
