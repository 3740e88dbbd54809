/*
 * A WPF find bar that, once installed on a host element, opens on Ctrl+F and draws a yellow
 * outline around each TextBlock, TextBox and menu item in the host's visual tree whose text
 * contains the typed string, ignoring case. Each change to SearchBox removes all existing
 * outlines, then walks the tree again and records each new adorner in a list so the next search or
 * hide can remove it. Ctrl+Shift+F raises a static event instead when it has subscribers.
 * SetFilter runs the same search from code. InstallInWindow sets the search root, so searches find
 * nothing before it is called.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace GenericFindInWindow {
	public partial class GenericFindInWindowControl : UserControl {
		private UIElement _win = null;
		private bool _noUIMode = false;
		private List<MyAdorner> _listOfAdorners = new List<MyAdorner>();

		public GenericFindInWindowControl() {
			InitializeComponent();
		}

		public void InstallInWindow(UIElement owner) {
			_win = owner;
			// Unsubscribing first means a repeated install on the same owner leaves one handler,
			// not two.
			_win.KeyDown -= _win_KeyDown;

			_win.KeyDown += _win_KeyDown;
			this.Visibility = Visibility.Collapsed;
			// A high z-index keeps the bar drawn above its siblings when they share a Panel.
			Panel.SetZIndex(this, 10000);
		}

		public bool IsKeyDownToShow(KeyEventArgs e, out bool isShiftAlsoDown) {
			isShiftAlsoDown = false;
			// In no-UI mode the shortcut is never recognised, so the keyboard cannot open the bar.
			if (_noUIMode) return false;
			if (e.Key == Key.F) {
				if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl)) {
					isShiftAlsoDown = Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift);
					return true;
				}
			}
			return false;
		}

		void _win_KeyDown(object sender, KeyEventArgs e) {
			bool shiftDown = false;
			if (IsKeyDownToShow(e, out shiftDown)) {
				ShowThis(shiftDown);
			}
		}

		static public event EventHandler<EventArgs> ShiftCtrlFindBringUpSearchDialog;

		public void ShowThis(bool isShiftAlsoDown) {
			// With no subscriber, Ctrl+Shift+F falls through and opens the bar like Ctrl+F.
			if (isShiftAlsoDown && ShiftCtrlFindBringUpSearchDialog != null) {
				ShiftCtrlFindBringUpSearchDialog(this, EventArgs.Empty);
				return;
			}
			this.Visibility = Visibility.Visible;
			SearchBox.Focus();
		}

		private void SearchBox_TextChanged(object sender, TextChangedEventArgs e) {
			MainFindLoop(SearchBox.Text, _win);
		}

		private void SearchBox_KeyDown(object sender, KeyEventArgs e) {
			if (e.Key == Key.Escape) {
				HideThis();
			}
		}

		public void HideThis() {
			this.Visibility = Visibility.Collapsed;
			SearchBox.Text = "";
			CleanAwayOldMarkings();
		}

		private void MainFindLoop(string searchstr, UIElement mainWindow) {
			CleanAwayOldMarkings();
			if (!string.IsNullOrEmpty(searchstr)) {
				// CheckAdorn lowercases each target text too, so the comparison ignores case.
				string match = searchstr.ToLower();
				InnerFindLoop(match, mainWindow);
			}
		}

		private void InnerFindLoop(string match, DependencyObject dp) {

			if (dp == null) return;

			for (int i = 0; i < VisualTreeHelper.GetChildrenCount(dp); i++) {
				DependencyObject child = VisualTreeHelper.GetChild(dp, i);
				// The child's descendants are searched before the child is tested, so nested
				// matches are outlined as well.
				InnerFindLoop(match, child);

				if (child is TextBlock) {
					CheckAdorn(match, (child as TextBlock).Text, child as UIElement);
				}
				else if (child is TextBox) {
					CheckAdorn(match, (child as TextBox).Text, child as UIElement);
				}
				else if (child is MenuItem) {
					// A menu item's submenu items are reached through its Items collection, not
					// its visual children.
					InnerMenuLoop(match, child as MenuItem);
				}
			}
		}

		private void InnerMenuLoop(string match, MenuItem menuItem) {

			string headertext = "";

			if (menuItem.Header is string) headertext = menuItem.Header as string;
			else if (menuItem.Header is TextBlock) headertext = (menuItem.Header as TextBlock).Text;

			// An empty or non-text header ends the walk here, so that item's submenu items are not
			// searched.
			if (headertext == "") return;

			CheckAdorn(match, headertext, menuItem);

			foreach (object item in menuItem.Items) {
				if (item is MenuItem) {
					InnerMenuLoop(match, item as MenuItem);
				}
			}

		}

		private void CheckAdorn(string match, string targettext, UIElement uIElement) {
			if (targettext.ToLower().Contains(match)) {
				// SearchBox always contains the search text, so it is skipped to avoid outlining
				// the bar itself.
				if (uIElement != SearchBox) Adorn(uIElement);
			}
		}

		private void CleanAwayOldMarkings() {
			foreach (MyAdorner a in _listOfAdorners) {
				DependencyObject parent = VisualTreeHelper.GetParent(a);
				// Only adorners still attached to a layer are removed; the list is cleared either
				// way.
				if (parent is AdornerLayer) {
					(parent as AdornerLayer).Remove(a);
				}
			}
			_listOfAdorners.Clear();
		}

		private void Adorn(UIElement elem) {
			AdornerLayer al = AdornerLayer.GetAdornerLayer(elem);
			// An element with no adorner layer above it is left unmarked.
			if (al != null) {
				MyAdorner a = new MyAdorner(elem);
				al.Add(a);
				_listOfAdorners.Add(a);
			}
		}

		private void HideButton_Click(object sender, RoutedEventArgs e) {
			HideThis();
		}

		public void SetFilter(string v) {
			if (!string.IsNullOrEmpty(v)) {
				if (!_noUIMode) this.Visibility = Visibility.Visible;
				// Clearing first forces a text change even when v equals the current text, so the
				// search runs again.
				SearchBox.Text = "";
				SearchBox.Text = v;
			}
			else {
				// An empty filter clears the search and hides the bar whether or not no-UI mode is
				// on.
				SearchBox.Text = "";
				CleanAwayOldMarkings();
				this.Visibility = Visibility.Collapsed;
				CleanAwayOldMarkings();
			}
		}

		public void SetNoUIMode() {
			_noUIMode = true;
			this.Visibility = Visibility.Collapsed; 
		}


		public class MyAdorner : Adorner {

			public MyAdorner(System.Windows.UIElement targetElement) : base(targetElement) {
			}

			protected override void OnRender(DrawingContext drawingContext) {
				var brush = new SolidColorBrush(Colors.Yellow);
				// The outline is a 3-pixel rectangle sized to the element's DesiredSize, starting
				// at its top-left corner.
				Rect rectangle = new Rect(AdornedElement.DesiredSize);
				drawingContext.DrawRectangle(null, new Pen(brush, 3), rectangle);
			}

		}

	}

}
