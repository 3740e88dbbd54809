/*
 * Declares a class whose only method, Execute, has an empty body.
 */
namespace NorviRen.Components.WebAssembly;

public class _Imports
{
    protected void Execute()
    {
    }
}
