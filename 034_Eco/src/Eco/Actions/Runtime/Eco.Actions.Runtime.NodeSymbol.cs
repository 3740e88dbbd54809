/*
 * Names a symbol and keeps its XAML definition as an unparsed string.
 */
namespace Eco.Actions.Runtime
{
    public class SymbolRuntime
    {
        public string Identity { get; internal set; }
        public string XamlDefinition { get; internal set; }
        public string Name { get; internal set; }
    }
}
