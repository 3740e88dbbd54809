/*
 * Builds, once, a table that maps each element kind to a frozen collection of default tagged
 * values, and answers lookups against it. The static field initializer runs CreateDefaults, which
 * calls Add once per kind. Add turns a flat list of tag and value strings into a collection,
 * freezes it and files it under the kind. GetDefaultForUmlClassName then only reads the table, so
 * every caller asking for the same kind gets the same collection instance.
 */
using System;
using System.Collections.Generic;

namespace Eco.UmlRt.Impl
{
    /// <summary>
    /// The tagged values a model element has when the model does not set them, per kind of element
    /// (the names returned by GetUmlClassName: Model, Package, Class, Attribute, AssociationEnd,
    /// Association, Method). Readers that take no default, such as the persistence and storage
    /// tags, rely on these. "&lt;Name&gt;" stands for the element's name and "&lt;Default&gt;" for
    /// the built-in choice.
    /// </summary>
    public static class DefaultTaggedValues
    {
        /// <summary>
        /// Filled once by the static initializer; no member here adds to it after that.
        /// </summary>
        private static readonly Dictionary<string, TaggedValueCollectionImpl> m_Defaults = CreateDefaults();

        /// <summary>
        /// The defaults for a kind of element, or null for a kind without defaults. The returned
        /// collection is shared and read-only.
        /// </summary>
        public static ITaggedValueCollection GetDefaultForUmlClassName(string umlClassName)
        {
            TaggedValueCollectionImpl result;
            // The null check comes first because Dictionary.TryGetValue throws
            // ArgumentNullException for a null key, so null gives null just as an unknown kind
            // does. The lookup ignores case, so "class" finds the "Class" entry.
            if (umlClassName != null && m_Defaults.TryGetValue(umlClassName, out result))
                return result;
            return null;
        }

        private static Dictionary<string, TaggedValueCollectionImpl> CreateDefaults()
        {
            // OrdinalIgnoreCase makes kind names match regardless of case. It also means that two
            // Add calls whose names differ only in case would collide, and Dictionary.Add would
            // throw.
            Dictionary<string, TaggedValueCollectionImpl> result = new Dictionary<string, TaggedValueCollectionImpl>(StringComparer.OrdinalIgnoreCase);
            // These are read once here so that every kind below uses the same true, false and
            // persistent texts.
            string trueString = UmlTaggedValues.TrueString;
            string falseString = UmlTaggedValues.FalseString;
            string persistent = UmlTaggedValues.PersistenceTV.Persistent;

            Add(result, "Model",
                EcoTaggedValues.GenerateDefaultRegions.Tag, falseString,
                EcoTaggedValues.GenerateMultiplicityConstraints.Tag, falseString,
                EcoTaggedValues.InitializeNullableStringsToNull.Tag, falseString,
                EcoTaggedValues.RegionDefinitions.Tag, "");

            Add(result, "Package",
                EcoTaggedValues.FormerNames.Tag, "");

            Add(result, "Class",
                UmlTaggedValues.Persistence.Tag, persistent,
                EcoTaggedValues.TableName.Tag, EcoTaggedValues.Name,
                EcoTaggedValues.TableMapping.Tag, EcoTaggedValues.TableMappingTV.Own,
                EcoTaggedValues.DatabaseName.Tag, "",
                EcoTaggedValues.FormerNames.Tag, "",
                EcoTaggedValues.DefaultStringRepresentation.Tag, "",
                EcoTaggedValues.DerivationExpressions.Tag, "",
                EcoTaggedValues.Versioned.Tag, falseString,
                EcoTaggedValues.VersionedStopTimeOnAllTables.Tag, falseString,
                EcoTaggedValues.GenerateDefaultRegion.Tag, falseString,
                EcoTaggedValues.OptimisticLocking.Tag, EcoTaggedValues.OptimisticLockingTV.Default,
                EcoTaggedValues.IsSingleton.Tag, falseString);

            // The Length default is the integer DefaultLength formatted with the invariant
            // culture, so the stored text does not depend on the thread's current culture.
            Add(result, "Attribute",
                UmlTaggedValues.Persistence.Tag, persistent,
                UmlTaggedValues.Derived.Tag, falseString,
                EcoTaggedValues.ColumnName.Tag, EcoTaggedValues.Name,
                EcoTaggedValues.PMapperName.Tag, EcoTaggedValues.Default_Value,
                EcoTaggedValues.Length.Tag, EcoTaggedValues.LengthTV.DefaultLength.ToString(System.Globalization.CultureInfo.InvariantCulture),
                EcoTaggedValues.AllowNULL.Tag, falseString,
                EcoTaggedValues.DelayedFetch.Tag, falseString,
                EcoTaggedValues.SaveAction.Tag, EcoTaggedValues.SaveActionTV.None,
                EcoTaggedValues.DerivedSettable.Tag, falseString,
                EcoTaggedValues.DerivationOCL.Tag, "",
                EcoTaggedValues.DefaultDBValue.Tag, "",
                EcoTaggedValues.IsStateAttribute.Tag, falseString,
                EcoTaggedValues.HasUserCode.Tag, falseString,
                EcoTaggedValues.FormerNames.Tag, "");

            // Unlike classes, attributes and associations, association ends get no Persistence
            // entry here.
            Add(result, "AssociationEnd",
                EcoTaggedValues.ColumnName.Tag, EcoTaggedValues.Name,
                EcoTaggedValues.Embed.Tag, trueString,
                EcoTaggedValues.Ordered.Tag, falseString,
                EcoTaggedValues.DelayedFetch.Tag, falseString,
                EcoTaggedValues.DeleteAction.Tag, EcoTaggedValues.DeleteActionTV.Default,
                EcoTaggedValues.DefaultRegionMode.Tag, EcoTaggedValues.DefaultRegionModeTV.Default,
                EcoTaggedValues.LinkFetchStrategy.Tag, EcoTaggedValues.LinkFetchStrategyTV.Default,
                EcoTaggedValues.IsConstrained.Tag, falseString,
                EcoTaggedValues.SaveAction.Tag, EcoTaggedValues.SaveActionTV.None,
                EcoTaggedValues.DerivationOCL.Tag, "",
                EcoTaggedValues.HasUserCode.Tag, falseString,
                EcoTaggedValues.FormerNames.Tag, "");

            Add(result, "Association",
                UmlTaggedValues.Persistence.Tag, persistent,
                UmlTaggedValues.Derived.Tag, falseString,
                EcoTaggedValues.DerivedSettable.Tag, falseString,
                EcoTaggedValues.FormerNames.Tag, "");

            Add(result, "Method",
                EcoTaggedValues.IsTrigger.Tag, falseString,
                EcoTaggedValues.Body.Tag, "");

            return result;
        }

        /// <param name="tagsAndValues">Pairs of tag and value.</param>
        private static void Add(Dictionary<string, TaggedValueCollectionImpl> defaults, string umlClassName, params string[] tagsAndValues)
        {
            TaggedValueCollectionImpl collection = new TaggedValueCollectionImpl();
            // Walks the array two at a time: element i is a tag and element i + 1 is its value.
            // The i + 1 < Length test drops an unpaired last element instead of reading past the
            // end, and an empty array leaves the collection empty.
            for (int i = 0; i + 1 < tagsAndValues.Length; i += 2)
                collection.SetValue(tagsAndValues[i], tagsAndValues[i + 1]);
            // The collection is frozen before it goes into the table, because the same instance is
            // handed to every caller of GetDefaultForUmlClassName.
            collection.Freeze();
            // Dictionary.Add throws ArgumentException on a repeated kind name, so each kind must
            // be added exactly once.
            defaults.Add(umlClassName, collection);
        }
    }
}
