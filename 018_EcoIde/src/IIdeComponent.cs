/*
 * Exposes a designer component tree: indexed children, type name, name, and property values looked
 * up by name.
 */
namespace Eco.Ide
{
    public interface IIdeComponent
    {
        int ComponentCount { get; }

        IIdeComponent GetComponent(int index);

        string Typename { get; }

        object GetPropValueByName(string name);

        string Name { get; }
    }
}
