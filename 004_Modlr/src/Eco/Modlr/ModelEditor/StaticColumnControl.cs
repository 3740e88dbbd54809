/*
 * Shows a report column's static content as a read-only flow document inside a gray border, with a
 * resize grip pinned to the lower-right corner. Both children sit on a canvas built once in the
 * constructor. Each measure pass moves the grip and resizes the viewer to fit. Setting ContentData
 * reloads the document from the DataContext's StaticContent, not from the property's own value.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using global::Modlr.Logic;
using System.Windows.Controls.Primitives;
namespace Eco.Modlr.ModelEditor
{
    public class StaticColumnControl : Border
    {
        private Canvas _canvas;
        private ResizeGrip _resize;
        private FlowDocumentScrollViewer _flowDocumentScrollViewer;

        public StaticColumnControl()
        {
            BorderThickness = new Thickness(1);
            BorderBrush = new SolidColorBrush(Colors.Gray);
            _canvas = new Canvas();
            this.Child = _canvas;
            _resize = new ResizeGrip();
            _resize.Width = 17;
            _resize.Height = 17;
            _flowDocumentScrollViewer = new FlowDocumentScrollViewer();
            _flowDocumentScrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Hidden;
            _flowDocumentScrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Hidden;
            // Hit testing is off, so mouse input passes through the viewer instead of selecting or
            // scrolling its text.
            _flowDocumentScrollViewer.IsHitTestVisible = false;
            _flowDocumentScrollViewer.Document = new FlowDocument();
            _flowDocumentScrollViewer.Margin = new Thickness(0);
            _flowDocumentScrollViewer.Document.PagePadding = new Thickness(0);
            // The grip is added before the viewer, so this Z-index keeps the grip drawn on top.
            Canvas.SetZIndex(_resize, 100);
            _canvas.Children.Add(_resize);
            _canvas.Children.Add(_flowDocumentScrollViewer);
        }

        public string ContentData
        {
            get { return (string)GetValue(ContentDataProperty); }
            set { SetValue(ContentDataProperty, value); }
        }
        public static readonly DependencyProperty ContentDataProperty =
            DependencyProperty.Register(nameof(ContentData), typeof(string), typeof(StaticColumnControl), new UIPropertyMetadata(new PropertyChangedCallback(propChanged)));

        public static void propChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var me = d as StaticColumnControl;
            // Content loads only for a ReportColumn DataContext with non-empty StaticContent;
            // otherwise the document is left unchanged.
            if ((me.DataContext is TelmeVan.ReportColumn))
            {
                var fd = me._flowDocumentScrollViewer.Document;
                if ((me.DataContext as TelmeVan.ReportColumn).StaticContent != "")
                    ModlrLogic.SetFlowDocumentContentFromString(ref fd, (me.DataContext as TelmeVan.ReportColumn).StaticContent);
            }
        }

        protected override Size MeasureOverride(Size constraint)
        {
            // Puts the 17-pixel grip flush with the bottom-right corner, so a 200×100 constraint
            // places it at (183, 83).
            Canvas.SetTop(_resize, constraint.Height - _resize.Height);
            Canvas.SetLeft(_resize, constraint.Width - _resize.Width);

            // Leaves 3 pixels for the border with a floor of 20, so 200×100 gives a 197×97 viewer.
            _flowDocumentScrollViewer.Width = Math.Max(constraint.Width - 3, 20);
            _flowDocumentScrollViewer.Height = Math.Max(constraint.Height - 3, 20);
            return base.MeasureOverride(constraint);
        }

        protected override Size ArrangeOverride(Size arrangeSize)
        {
            return base.ArrangeOverride(arrangeSize);
        }
    }
}
