/*
 * File name editor for XML persistence: the dialog accepts names of files that do not exist yet,
 * so a new file can be chosen, and it defaults to the xml extension.
 */
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Eco.Handles;

namespace Eco.Persistence.Xml.Design
{
	public class NewXmlFileNameEditor : FileNameEditor
	{
	protected override void InitializeDialog(OpenFileDialog openFileDialog)
		{
		if (openFileDialog == null)
			throw new System.ArgumentNullException("openFileDialog");

		openFileDialog.CheckFileExists = false;
		openFileDialog.Title = HandlesStringRes.sSpecifyXmlFile;
		openFileDialog.DefaultExt = "xml";
		openFileDialog.Filter = HandlesStringRes.sXmlFileFilter;
		}
	}
}
