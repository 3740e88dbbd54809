/*
 * Declares getting a CodeDOM compile unit and writing the CodeDOM.
 */
using System.CodeDom;

namespace Eco.Ide
{
    public interface IDomProvider
    {
        CodeCompileUnit GetCodeDom();

        void WriteCodeDom();
    }
}
