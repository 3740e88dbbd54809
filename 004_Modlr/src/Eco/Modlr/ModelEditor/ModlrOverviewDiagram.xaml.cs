/*
 * Shows a rounded, white-bordered thumbnail that is filled with a diagram's picture. When the
 * DataContext changes, a Border is added and a background-priority timer is started. On the
 * timer's tick, the diagram is read from the DataContext element, and the nearest
 * ModlrDiagramOverview ancestor is found. That ancestor supplies a VisualBrush that fills the
 * border. The _b field carries the Border from the first step to the second, and errors in either
 * step go to ExceptionDialog.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Eco.ObjectRepresentation;
using System.Windows.Media;
using System.Windows.Threading;
using System.Windows.Interop;
using System.Windows.Data;

namespace Eco.Modlr.ModelEditor
{
    public class ModlrOverviewDiagram : Grid
    {
        public ModlrOverviewDiagram()
        {
            DataContextChanged += new DependencyPropertyChangedEventHandler(ModlrOverviewDiagram_DataContextChanged);
        }

        private DispatcherTimer _timer;

        private Border _b;

        private void ModlrOverviewDiagram_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                _b = new Border();
                _b.BorderThickness = new Thickness(1);
                _b.BorderBrush = new SolidColorBrush(Colors.Gray);
                _b.CornerRadius = new System.Windows.CornerRadius(15);
                _b.Background = new SolidColorBrush(Colors.White);
                _b.Width = 190;
                _b.Height = 120;
                Children.Add(_b);
                // Background priority defers the tick until after pending higher-priority work,
                // such as layout and input.
                _timer = new DispatcherTimer(DispatcherPriority.Background);
                _timer.Tick += new EventHandler(_timer_Tick);
                _timer.IsEnabled = true;
            }
            catch (Exception x)
            {
                ExceptionDialog.Show(x);
            }
        }

        /// <summary>
        /// Disabling the sender first makes each timer tick only once.
        /// </summary>
        private void _timer_Tick(object sender, EventArgs e)
        {
            ((DispatcherTimer)sender).IsEnabled = false;
            try
            {
                if (DataContext is IElementProvider)
                {
                    TelmeVan.AbstractDiagram ad = (DataContext as IElementProvider).Element.GetValue<TelmeVan.AbstractDiagram>();
                    if (ad != null)
                    {
                        DependencyObject d = System.Windows.Media.VisualTreeHelper.GetParent(this);
                        // Walks up the visual tree until it reaches a ModlrDiagramOverview or the
                        // root; d ends as null when no such ancestor exists.
                        while (d != null && !(d is ModlrDiagramOverview))
                        {
                            d = System.Windows.Media.VisualTreeHelper.GetParent(d);
                        }
                        if (d is ModlrDiagramOverview)
                        {
                            using (HwndSource _HwndSource = new HwndSource(new HwndSourceParameters()))
                            {
                                // The Border becomes the root visual only when it has no visual
                                // parent; otherwise RootVisual is null.
                                _HwndSource.RootVisual = (System.Windows.Media.VisualTreeHelper.GetParent(_b) == null) ? _b : null;
                                // Invoking an empty action at SystemIdle blocks until the
                                // dispatcher has run all queued work of higher priority.
                                _b.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.SystemIdle, new Action(() =>
                                {
                                }));

                                VisualBrush vb = (d as ModlrDiagramOverview)._modlrWPFDisplay.GetVisualBrushForDiagram(ad);
                                Binding bind = new Binding();
                                bind.Source = vb;
                                Grid g = new Grid { Background = vb, Margin = new Thickness(7) };
                                // A Binding with a Source and no Path yields the source itself, so
                                // Background stays bound to the same brush set just above.
                                g.SetBinding(Grid.BackgroundProperty, bind);
                                _b.Child = g;
                            }
                        }
                    }
                }
            }
            catch (Exception x)
            {
                ExceptionDialog.Show(x);
            }
        }
    }
}
