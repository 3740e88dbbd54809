/*
 * Keeps the CodeModel2 given at construction in a read-only field.
 */
using EnvDTE80;

namespace RalleVex.ModlrVS3
{
    public class CodeModelHandler
    {
        private readonly CodeModel2 m_CodeModel;

        public CodeModelHandler(CodeModel2 codeModel)
        {
            m_CodeModel = codeModel;
        }
    }
}
