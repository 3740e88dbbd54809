/*
 * Wraps the designer's CodeDom provider, taken from the service provider, behind IDomProvider.
 * GetCodeDom parses the code into a compile unit and keeps it in m_ActiveDom, and WriteCodeDom
 * gives that same unit back to the generator. GetCodeDom must therefore run before each
 * WriteCodeDom.
 */
using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using Microsoft.VisualStudio.Designer.Interfaces;
using Microsoft.VisualStudio.Shell.Interop;

namespace Eco.Ide.VisualStudio
{
    public class CodeDomProviderImpl : IDomProvider
    {
        private readonly CodeDomProvider m_CodeDomProvier;
        private CodeCompileUnit m_ActiveDom;

        internal CodeDomProviderImpl(IServiceProvider sp)
        {
            IVSMDCodeDomProvider s  = sp.GetService(typeof(SVSMDCodeDomProvider)) as IVSMDCodeDomProvider;
            m_CodeDomProvier = s.CodeDomProvider as CodeDomProvider;
        }

        CodeCompileUnit IDomProvider.GetCodeDom()
        {
            m_ActiveDom = m_CodeDomProvier.Parse(null);

            return m_ActiveDom;
        }

        void IDomProvider.WriteCodeDom()
        {
            CodeCompileUnit ccu = m_ActiveDom;
            // The field is cleared before generating, so each parsed unit is written at most once
            // and a later write needs a fresh GetCodeDom.
            m_ActiveDom = null;
            m_CodeDomProvier.GenerateCodeFromCompileUnit(ccu, null, new CodeGeneratorOptions());
        }
    }
}
