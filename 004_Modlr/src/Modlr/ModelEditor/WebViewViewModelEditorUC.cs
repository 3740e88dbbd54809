// Plain stand-in for the web-view variant of the view-model editor (whose source is not here; a web
// view renders the view model there): it holds the tree of the view model under edit, which the
// level action panels register with; it renders nothing.
using System.Windows.Controls;

namespace Modlr.ModelEditor
{
	public class WebViewViewModelEditorUC : UserControl
	{
		public readonly SpansTree treeViewUC = new SpansTree();

		public WebViewViewModelEditorUC()
		{
			Content = treeViewUC;
		}
	}
}
