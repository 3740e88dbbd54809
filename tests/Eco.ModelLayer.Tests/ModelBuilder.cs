using System;
using System.Linq;
using Eco.ModelLayer;
using EcoSpaceGenericx;
using Modlr.Logic.NoUI;
using ModlrExtendedModelLayer;

namespace Eco.ModelLayer.Tests
{
    /// <summary>Builds the small test model through the model layer, as the editor does.</summary>
    internal static class ModelBuilder
    {
        static ModelBuilder()
        {
            UISeparator.InstallImplementation(new UISeparatorImp());
        }

        public static EcoModelLayerSpace_WithDiagrams NewSpace()
        {
            var es = new EcoModelLayerSpace_WithDiagrams(new TypeDictionary());
            es.Active = true;
            return es;
        }

        public static Package BuildModel(EcoModelLayerSpace_WithDiagrams es)
        {
            var p = new Package(es) { Name = "Library" };
            var person = new Class(es) { Name = "Person" };
            p.OwnedElement.Add(person);
            var book = new Class(es) { Name = "Book" };
            p.OwnedElement.Add(book);
            var name = new Attribute(es) { Name = "Name" };
            name.AttributeTypeNullable = "String";
            person.Feature.Add(name);
            var title = new Attribute(es) { Name = "Title" };
            title.AttributeTypeNullable = "String";
            book.Feature.Add(title);
            return p;
        }
    }
}
