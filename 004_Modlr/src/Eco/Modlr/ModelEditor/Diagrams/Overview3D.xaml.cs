/*
 * Code-behind for a WPF control whose XAML supplies a 3D viewport and three visual slots.
 * Invalidate places the classes, diagrams and view-models views into three bordered containers
 * shown in those slots. It widens the diagram and view lists when they hold many items. On load,
 * two blue screen-space lines are added to the viewport. CleanForFree detaches the hosted views
 * from their borders.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using System.Windows.Shapes;
using _3DTools;

namespace Eco.Modlr.ModelEditor.Diagrams {
	/// <summary>
	/// Interaction logic for Overview3D.xaml
	/// </summary>
	public partial class Overview3D : UserControl {
		/// <summary>
		/// The three borders are created together on the first Invalidate and are null until then,
		/// which is why CleanForFree tests only _b1.
		/// </summary>
		private Border _b1;
		private Border _b2;
		private Border _b3;

		public Overview3D() {
			InitializeComponent();
			Loaded += new RoutedEventHandler(Overview3D_Loaded);
		}

		void Overview3D_Loaded(object sender, RoutedEventArgs e) {
			TheViewport.Children.Add(GetScreenSpaceLines3D(new Point3D(0, 0, 0), new Point3D(1, 1, 1)));
			TheViewport.Children.Add(GetScreenSpaceLines3D(new Point3D(2, 2, 2), new Point3D(-1, -1, -1)));
		}

		private ScreenSpaceLines3D GetScreenSpaceLines3D(Point3D point3D1, Point3D point3D2) {
			ScreenSpaceLines3D l = new ScreenSpaceLines3D();
			l.Thickness = 5;
			l.Color = Colors.Blue;
			l.Points.Add(point3D1);
			l.Points.Add(point3D2);
			return l;
		}

		private void Button_Click(object sender, RoutedEventArgs e) {

		}

		private void Button_MouseMove(object sender, MouseEventArgs e) {
		}

		private void Rectangle_MouseDown(object sender, MouseButtonEventArgs e) {
			// A click on a Canvas replaces its content with one 5 by 5 red square at the click
			// point and turns the background yellow; any other sender is ignored.
			Point p = e.GetPosition(sender as IInputElement);
			if (sender is Canvas) {
				Rectangle r = new Rectangle
				{
					Width = 5,
					Height = 5,
					Fill = new SolidColorBrush(Colors.Red)
				};
				Canvas.SetTop(r, p.Y);
				Canvas.SetLeft(r, p.X);
				(sender as Canvas).Children.Clear();
				(sender as Canvas).Children.Add(r);
				(sender as Canvas).Background = new SolidColorBrush(Colors.Yellow);
			}
		}

		internal void CleanForFree() {
			if (_b1 != null) {
				_b1.Child = null;
				_b2.Child = null;
				_b3.Child = null;
			}
		}

		internal void Invalidate(UIElement classesView, FrameworkElement diagramsView, int diagCount, FrameworkElement viewModelsView, int viewsCount, UIElement no4) {
			if (_b1 == null) {
				_b1 = GetBorder();
				_b2 = GetBorder();
				_b3 = GetBorder();
				Visual1.Visual = _b1;
				Visual2.Visual = _b2;
				Visual3.Visual = _b3;
			}
			_b3.Child = classesView;
			if (diagramsView != null) {
				int diagy = diagCount;
				// Example: 10 diagrams give Floor(Sqrt(10)) = 3, so the width becomes 660; with 4
				// or fewer, the existing width is kept.
				if (diagy > 4) { // Wide mode
					diagramsView.Width = Math.Floor(Math.Sqrt(diagy)) * 220;
				}
			}
			if (viewModelsView != null) {
				int viewy = viewsCount;
				// Same width rule as for diagrams.
				if (viewy > 4) { // Wide mode
					viewModelsView.Width = Math.Floor(Math.Sqrt(viewy)) * 220;
				}
			}
			_b2.Child = diagramsView;
			_b1.Child = viewModelsView;
		}

		private Border GetBorder() {
			Border b = new Border();
			b.BorderThickness = new Thickness(1);
			b.BorderBrush = new SolidColorBrush(Colors.Black);
			b.Background = new SolidColorBrush(Colors.White);
			return b;
		}
	}
}
