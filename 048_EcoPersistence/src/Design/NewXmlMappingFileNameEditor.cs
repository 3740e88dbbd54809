/*
 * File name editor whose dialog accepts only an existing file. It sets the resource title and
 * filter and uses xml as the default extension; passing a null dialog throws
 * ArgumentNullException.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Eco.Handles.Design;

namespace Eco.Persistence.Design
{
    public class NewXmlMappingFileNameEditor : FileNameEditor
    {
        protected override void InitializeDialog(OpenFileDialog openFileDialog)
        {
            if (openFileDialog == null)
                throw new ArgumentNullException("openFileDialog");
            openFileDialog.CheckFileExists = true;
            openFileDialog.Title = DesignStringRes.sSpecifyXmlMappingFile;
            openFileDialog.DefaultExt = "xml";
            openFileDialog.Filter = DesignStringRes.sXmlFileFilter;
        }
    }
}
