/*
 * Declares checks of whether a project or an assembly is Delphi.
 */
using System.Reflection;

namespace Eco.Ide
{
    public interface IDelphiSupportService
    {
        bool ProjectIsDelphi(IIdeProject project);
        bool AssemblyIsDelphi(Assembly asm);
    }
}
