/*
 * A thumb that the user drags sideways within its parent and clicks to show or hide a
 * documentation editor panel. Mouse-down captures the mouse and records the pointer position and
 * starting left margin. Mouse-move shifts the margin, and mouse-up releases capture and toggles
 * the panel unless a drag or a non-left press happened.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace TelmeVan
{
    /// <summary>
    /// Interaction logic for DocumentationThumb.xaml
    /// </summary>
    public partial class DocumentationThumb
    {
        public DocumentationThumb()
        {
            InitializeComponent();
            DocPlaceholder.Height = 0;
        }


        Point _downPoint;
        double _startX;

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // A height of zero means collapsed, and each opening fetches the editor again.
            if (DocPlaceholder.Height == 0)
            {
                DocPlaceholder.Child = Eco.Modlr.ModelEditor.NoteEditorWin.GetEditorForModDocDiagramThumb();
                DocPlaceholder.Height = 300;
            }
            else
                DocPlaceholder.Height = 0;
        }

        public void Minimize()
        {
            DocPlaceholder.Height = 0;
        }

        bool _supressClick = false;
        private void Button_MouseDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = false;
            // Any press without the left button leaves the next mouse-up unable to toggle.
            _supressClick = e.LeftButton != MouseButtonState.Pressed;

            if (e.LeftButton == MouseButtonState.Pressed)
            {
                (e.OriginalSource as FrameworkElement).CaptureMouse();
                _downPoint = e.MouseDevice.GetPosition(Parent as IInputElement);
                _startX = Margin.Left;
                e.Handled = true;
            }
        }

        private void Button_MouseMove(object sender, MouseEventArgs e)
        {
            e.Handled = false;
            if ((e.OriginalSource as FrameworkElement).IsMouseCaptured && e.LeftButton == MouseButtonState.Pressed)
            {
                var newpoint = e.MouseDevice.GetPosition(Parent as IInputElement);
                // The new left margin is clamped between 0 and parent width minus 120: with a
                // width of 500, a start of 400 and a drag of +200, it becomes min(380, 600) = 380.
                Margin = new Thickness(Math.Min((Parent as FrameworkElement).ActualWidth - 120, Math.Max(0, _startX + (newpoint.X - _downPoint.X))), Margin.Top, Margin.Right, Margin.Bottom);
                e.Handled = true;
                // Any drag step means the mouse-up counts as a drag, not a click.
                _supressClick = true;
            }
        }

        private void Button_MouseUp(object sender, MouseButtonEventArgs e)
        {
            (e.OriginalSource as FrameworkElement).ReleaseMouseCapture();
            e.Handled = true;
            // The null arguments pass harmlessly, since Button_Click never reads them.
            if (!_supressClick)
                Button_Click(null, null);
        }
    }
}
