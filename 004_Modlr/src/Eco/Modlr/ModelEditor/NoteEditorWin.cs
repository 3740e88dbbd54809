using System.Linq;
using System.Windows.Forms;
using Eco.ModelLayer;
using Modlr.Logic;
using TelmeVan;

namespace Eco.Modlr.ModelEditor
{
	/// <summary>
	/// The documentation window: the text of the model element shown, kept in the element's
	/// ModelDocumentation (made when the first text is written). One window is open at a time; it
	/// follows the element selected while it is open.
	/// </summary>
	public class NoteEditorWin : Form
	{
		private static NoteEditorWin _openWin;
		private static ModelElement _lastElement;
		private readonly TextBox _text = new TextBox();
		private ModelElement _element;
		private bool _loading;

		private NoteEditorWin()
		{
			Text = "Documentation";
			_text.Multiline = true;
			_text.ScrollBars = ScrollBars.Vertical;
			_text.Dock = DockStyle.Fill;
			_text.TextChanged += (s, a) => SaveText();
			Controls.Add(_text);
			FormClosed += (s, a) => { _openWin = null; };
		}

		public static void NotifyEditorWinIfOpen(object data)
		{
			if (data is ModelElement)
				_lastElement = (ModelElement)data;
			if (_openWin != null && data is ModelElement)
				_openWin.ShowFor((ModelElement)data);
		}

		public static void CloseModelDocumentation()
		{
			if (_openWin != null)
				_openWin.Close();
		}

		/// <summary>Shows the element's documentation; opens the window unless onlyIfOpen.</summary>
		public static void UpdateForModelDocumentation_Untyped(object element, bool onlyIfOpen)
		{
			if (_openWin == null)
			{
				if (onlyIfOpen)
					return;
				_openWin = new NoteEditorWin();
				_openWin.Show();
			}
			_openWin.ShowFor(element as ModelElement);
		}

		/// <summary>
		/// The documentation editor a diagram's documentation thumb opens: a text box over the
		/// documentation of the element selected last, saved as it is typed.
		/// </summary>
		public static System.Windows.UIElement GetEditorForModDocDiagramThumb()
		{
			ModelElement element = _lastElement;
			ModelDocumentation doc = element == null ? null : FindDocumentation(element);
			var box = new System.Windows.Controls.TextBox { AcceptsReturn = true, TextWrapping = System.Windows.TextWrapping.Wrap, IsEnabled = element != null };
			box.Text = doc == null ? "" : doc.Content;
			box.TextChanged += (s, a) =>
			{
				ModelDocumentation d = FindDocumentation(element) ?? new ModelDocumentation(GA.Singleton.GetCurrentEcoSpace()) { ModelElement = element };
				d.Content = box.Text;
			};
			return box;
		}

		private static ModelDocumentation FindDocumentation(ModelElement element)
		{
			return GA.Singleton.GetCurrentEcoSpace().AllInstances<ModelDocumentation>().FirstOrDefault(d => d.ModelElement == element);
		}

		private void ShowFor(ModelElement element)
		{
			_element = element;
			ModelDocumentation doc = element == null ? null : FindDocumentation(element);
			_loading = true;
			_text.Text = doc == null ? "" : doc.Content;
			_loading = false;
			Text = "Documentation" + (element == null ? "" : " - " + element.Name);
		}

		private void SaveText()
		{
			if (_loading || _element == null)
				return;
			ModelDocumentation doc = FindDocumentation(_element);
			if (doc == null)
				doc = new ModelDocumentation(GA.Singleton.GetCurrentEcoSpace()) { ModelElement = _element };
			doc.Content = _text.Text;
		}
	}
}
