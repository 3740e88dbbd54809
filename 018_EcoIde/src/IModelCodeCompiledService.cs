/*
 * Declares a query of whether a project's model code was recently compiled.
 */
namespace Eco.Ide
{
    public interface IModelCodeCompiledService
    {
        bool IsRecentlyCompiled(IIdeProject project);
    }
}
