using Eco.ModelLayer;
using Eco.ModelLayer.CodeGen;
using EnvDTE80;
using System;
using System.Collections.Generic;

namespace RalleVex.ModlrVS3
{
    public class AbstractRenameHandler
    {
        private TargetLanguage targetLanguage;

        /// <summary>Gets if a CodeModel rename can be relied on or if a independent fallback solution should be used.</summary>
        public bool CodeModelHandlesRename => targetLanguage != TargetLanguage.VisualBasic;
        
        /// <summary>
        /// Elements whose rename fell back to setting Name directly. IgnoreNameDiff returns true
        /// for exactly these, and entries are never removed for the life of this handler.
        /// </summary>
        HashSet<ModelElement> failedRename = new HashSet<ModelElement>();

        public AbstractRenameHandler(TargetLanguage targetLanguage)
        {
            this.targetLanguage = targetLanguage;
        }

        public TargetLanguage TargetLanguage => this.targetLanguage;

        public bool IgnoreNameDiff(ModelElement me)
        {
            return failedRename.Contains(me);
        }

        protected void DoRename(CodeElement2 codeElement, ModelElement me, string elementType, string newName)
        {
            // Captured before renaming so the error message still shows the name the element had.
            string oldName = codeElement.Name;

            try
            {
                //Doing rename, see https://stackoverflow.com/questions/21645035/changing-data-type-name-using-extensibility-in-visual-studio
                codeElement.RenameSymbol(newName);
            }
            catch (Exception ex)
            {
                // Only VB reaches the fallback. For other languages a failed rename surfaces as an
                // exception carrying the inner message.
                if (CodeModelHandlesRename)
                {
                    throw new InvalidOperationException(string.Format("Failed to rename {0} from \"{1}\" to \"{2}\": ", elementType, oldName, newName)
                                    + Environment.NewLine + ex.Message);
                }
                else
                {
                    //Can fail for vb.net and will just set the name here and then handle the output when performing codegen instead.
                    codeElement.Name = newName;
                    failedRename.Add(me);
                }
            }
        }

    }
}
