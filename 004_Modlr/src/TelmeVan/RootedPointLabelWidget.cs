/*
 * Shows the text next to one end of a diagram line: either an association end's name and
 * multiplicity, or a transition's trigger, guard and effect. The widget lays out two text blocks
 * and two symbol panels in a one-row grid, sizes itself to the grid's measured size, and places
 * itself with a TranslateTransform. The position is stored on the rooted point as a distance and
 * an angle relative to its side. UpdateContentAndPosition must run before MoveDiff or
 * GetLocalTopLeft, because those read the TranslateTransform it creates; the constructor calls it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Eco.ModelLayer;
using Eco.UmlRt;
using Eco.UmlRt.Impl;
using static Eco.UmlRt.UmlTaggedValues;
using Modlr.Logic;
using TelmeVan;

namespace TelmeVan
{
    public class RootedPointLabelWidget : Canvas
    {
        /// <summary>
        /// Alpha out of 255 for the black text of dimmed default names, so 125 draws them at about
        /// half opacity.
        /// </summary>
        public static byte kAlphaKeyForDimmed = 125;

        private RootedPoint _rootedPoint = null;
        private ViaPointWidget _viaPointWidget = null;
        private ModlrDiagramRender _modlrDiagramRender = null;
        private TextBlock _tb1 = null;
        private TextBlock _tb2 = null;
        private StackPanel _panel1 = null;
        private StackPanel _panel2 = null;
        private Grid _grid = null;

        public RootedPointLabelWidget(RootedPoint rp, ViaPointWidget vpw, ModlrDiagramRender modlrDiagramRender)
        {
            _rootedPoint = rp;
            _viaPointWidget = vpw;
            _modlrDiagramRender = modlrDiagramRender;
            _tb1 = new TextBlock();
            _tb1.Focusable = true;
            _tb2 = new TextBlock();
            _tb2.Focusable = true;
            TextBlock space = new TextBlock();
            space.Text = " ";
            _grid = new Grid();
            // Five columns, left to right: symbol panel 1, _tb1, a one-space gap, _tb2, symbol
            // panel 2.
            _grid.ColumnDefinitions.Add(new ColumnDefinition());
            _grid.ColumnDefinitions.Add(new ColumnDefinition());
            _grid.ColumnDefinitions.Add(new ColumnDefinition());
            _grid.ColumnDefinitions.Add(new ColumnDefinition());
            _grid.ColumnDefinitions.Add(new ColumnDefinition());
            _grid.RowDefinitions.Add(new RowDefinition());
            this.Children.Add(_grid);
            _panel1 = new StackPanel() { Orientation = System.Windows.Controls.Orientation.Horizontal };
            _panel2 = new StackPanel() { Orientation = System.Windows.Controls.Orientation.Horizontal };
            _grid.Children.Add(_tb1);
            _grid.Children.Add(_tb2);
            _grid.Children.Add(_panel1);
            _grid.Children.Add(space);
            _grid.Children.Add(_panel2);
            Grid.SetColumn(_panel1, 0);
            Grid.SetColumn(_tb1, 1);
            Grid.SetColumn(space, 2);
            Grid.SetColumn(_tb2, 3);
            Grid.SetColumn(_panel2, 4);
            UpdateContentAndPosition();
        }

        private bool IsAssociationEndSingleMultiplicty(AssociationEnd ae)
        {
            return MultiplicityImpl.GetMultiplicity(ae.Multiplicity).IsSingle;
        }

        /// <summary>
        /// Rebuilds texts, colours, visibility and DataContext tags from the model, then
        /// re-measures and re-places the widget.
        /// </summary>
        public void UpdateContentAndPosition()
        {
            // DataContext is cleared first because it is only reset for association ends and only
            // for the side branch taken, so no tag from an earlier call is left behind.
            _tb1.DataContext = null;
            _tb2.DataContext = null;
            ToolTip toolTipText = null;
            if (_rootedPoint is AssociationEndConnection)
            {
                var ae = (_rootedPoint as AssociationEndConnection).AssociationEnd;
                if (ae == null)
                    return;
                // A name counts as dimmed when it is empty or equal to its default; the diagram
                // setting below decides whether it is shown normally, faded, or blanked.
                bool dimmed = ae.IsDefaultNameAndNameTheSameOrIsNameEmpty();
                var labelText = ae.EffectiveName;
                toolTipText = _modlrDiagramRender.GetWPFToolTip(ae);
                bool hideMultiplicities = ae.Association != null && !ae.IsNavigable;
                if (dimmed)
                    switch (_modlrDiagramRender.Diagram.ShowAssociationNames)
                    {
                        case ShowAssociationNamesEnum.AlwaysEvenDefaults:
                            dimmed = false;
                            break;
                        case ShowAssociationNamesEnum.DimDefaults:
                            break;
                        case ShowAssociationNamesEnum.NotDefaults:
                            if (dimmed)
                            {
                                dimmed = false;
                                // Under NotDefaults a default name is replaced by a single space,
                                // so it is not shown.
                                labelText = " ";
                            }
                            break;
                    }
                string extra = "";
                // The "(e)" marker is added only when both ends are single, the association is not
                // derived, and the end carries the Embed tagged value.
                if (IsAssociationEndSingleMultiplicty(ae) &&
                    IsAssociationEndSingleMultiplicty(ae.OtherEnd) && !ae.Association.IsDerived)
                    if (ae.GetTaggedValueBool(EcoTaggedValues.Embed.Tag))
                        extra = "(e)";
                _tb1.Foreground = System.Windows.Media.Brushes.Black;
                _tb2.Foreground = System.Windows.Media.Brushes.Black;
                if (hideMultiplicities)
                {
                    _tb1.Visibility = Visibility.Hidden;
                    _tb2.Visibility = Visibility.Hidden;
                }
                else
                {
                    _tb1.Visibility = Visibility.Visible;
                    _tb2.Visibility = Visibility.Visible;
                }

                // The side decides the order: on the left the name comes first and the extension
                // symbols go to the far-right panel, while other sides put the multiplicity first
                // and the symbols at the far left.
                switch ((RootedPointSideEnum)_rootedPoint.SideToUse)
                {
                    case RootedPointSideEnum.sideLeft:
                        _tb1.Text = labelText;
                        _tb2.Text = ae.Multiplicity + extra;
                        _tb1.DataContext = new AssociationEndNameLabel(this);
                        _tb2.DataContext = new CardinalityLabel(this);
                        _tb1.ToolTip = toolTipText;
                        if (dimmed)
                            _tb1.Foreground = new System.Windows.Media.SolidColorBrush(
                                System.Windows.Media.Color.FromArgb
                                    (kAlphaKeyForDimmed, 0, 0, 0));
                        _panel1.Children.Clear();
                        _panel2.Children.Clear();
                        _modlrDiagramRender.DrawExtensionSymbols(ae, _panel2, 8);
                        break;
                    case RootedPointSideEnum.sideUp:
                    case RootedPointSideEnum.sideRight:
                    case RootedPointSideEnum.sideBottom:
                        _tb1.Text = ae.Multiplicity + extra;
                        _tb2.Text = labelText;
                        _tb2.ToolTip = toolTipText;
                        _tb2.DataContext = new AssociationEndNameLabel(this);
                        _tb1.DataContext = new CardinalityLabel(this);
                        if (dimmed)
                            _tb2.Foreground = new System.Windows.Media.SolidColorBrush(
                                System.Windows.Media.Color.FromArgb
                                    (kAlphaKeyForDimmed, 0, 0, 0));
                        _panel1.Children.Clear();
                        _panel2.Children.Clear();
                        _modlrDiagramRender.DrawExtensionSymbols(ae, _panel1, 8);
                        break;
                }
            }
            else if (_rootedPoint is TransitionTarget)
            {
                TransitionTarget tt = _rootedPoint as TransitionTarget;
                if (tt.Transition == null)
                    return;
                var labelText = new System.Text.StringBuilder();
                if (tt.Transition.Trigger is MethodTrigger &&
                    (tt.Transition.Trigger as MethodTrigger).Method != null)
                    labelText.AppendLine((tt.Transition.Trigger as MethodTrigger).Method.Name);
                if (!String.IsNullOrEmpty(tt.Transition.Guard.Body))
                    labelText.AppendLine("[ " + tt.Transition.Guard.Body + " ]");
                if (tt.Transition.Effect != null)
                    labelText.Append("/" + tt.Transition.Effect.Body);
                _tb1.Text = labelText.ToString();
                _tb2.Text = "";
                _tb1.DataContext = new TransitionLabel(this);
            }
            // Measuring with an unbounded size gives the grid's natural size, which becomes the
            // canvas size and is later used to pick the corner in
            // TransposePointToNearestCornerOfText.
            _grid.Measure(new Size(int.MaxValue, int.MaxValue));
            this.Width = _grid.DesiredSize.Width;
            this.Height = _grid.DesiredSize.Height;
            Point p = GetPos();
            p = TransposePointToNearestCornerOfText(p);
            RenderTransform = new System.Windows.Media.TranslateTransform(p.X, p.Y);
        }

        /// <summary>
        /// Turns the label's anchor point into the top-left of the text. For up and right the
        /// anchor becomes the bottom-left corner, for bottom it stays the top-left, and for left it
        /// becomes the bottom-right, so the text sits on the far side from the line.
        /// </summary>
        internal Point TransposePointToNearestCornerOfText(Point p)
        {
            switch ((RootedPointSideEnum)_rootedPoint.SideToUse)
            {
                case RootedPointSideEnum.sideUp:
                case RootedPointSideEnum.sideRight:
                    p.Y = p.Y - _grid.DesiredSize.Height;
                    break;
                case RootedPointSideEnum.sideBottom:
                    break;
                case RootedPointSideEnum.sideLeft:
                    p.X = p.X - _grid.DesiredSize.Width;
                    p.Y = p.Y - _grid.DesiredSize.Height;
                    break;
            }

            return p;
        }

        /// <summary>
        /// Maps a TextBlock back to its widget by going from the text block to its Grid and then to
        /// the widget; anything else gives null.
        /// </summary>
        internal static RootedPointLabelWidget FromObject(object p)
        {
            if (p is TextBlock && (p as TextBlock).Parent is Grid && ((p as TextBlock).Parent as Grid).Parent is RootedPointLabelWidget)
                return ((p as TextBlock).Parent as Grid).Parent as RootedPointLabelWidget;
            else
                return null;
        }

        /// <summary>
        /// Adds a drag offset to the stored position and moves the widget at once. The model is
        /// only written when apply is true, so during a drag the stored distance and angle stay
        /// unchanged until the move is applied.
        /// </summary>
        internal void MoveDiff(double xdiff, double ydiff, bool apply)
        {
            var tt = RenderTransform as System.Windows.Media.TranslateTransform;
            Point p = GetPos();
            p.X += xdiff;
            p.Y += ydiff;
            Point pp = TransposePointToNearestCornerOfText(p);
            tt.X = pp.X;
            tt.Y = pp.Y;
            if (apply)
            {
                //save new pos
                SetPos(p);
            }
        }
        /// <summary>
        /// Converts the stored distance and angle into an offset from the root. Up uses the angle
        /// as stored, right adds π/2, bottom adds π, and left mirrors it as π/2 − angle. Example:
        /// left with angle 0 and distance 10 gives angle π/2, which is about (0, 10).
        /// </summary>
        private Point GetPos()
        {
            Point p = new Point();
            double angle = _rootedPoint.LabelAngle;
            switch ((RootedPointSideEnum)_rootedPoint.SideToUse)
            {
                case RootedPointSideEnum.sideUp:
                    break;
                case RootedPointSideEnum.sideRight:
                    angle += Math.PI / 2.0;
                    break;
                case RootedPointSideEnum.sideBottom:
                    angle += Math.PI;
                    break;
                case RootedPointSideEnum.sideLeft:
                    angle = Math.PI / 2.0 - angle;
                    break;
            }
            p.X = _rootedPoint.LabelDistance * Math.Cos(angle);
            p.Y = _rootedPoint.LabelDistance * Math.Sin(angle);
            return p;
        }

        /// <summary>
        /// Inverse of GetPos. It takes the distance from the offset, finds the angle with Atan, and
        /// adds π when X is negative to get the right quadrant. It then undoes the side adjustment.
        /// Example: (−3, 4) gives distance 5 and angle π − 0.927 ≈ 2.214.
        /// </summary>
        private void SetPos(Point newpos)
        {
            _rootedPoint.LabelDistance = Math.Sqrt(Math.Pow(newpos.X, 2) + Math.Pow(newpos.Y, 2));
            double a;
            if (newpos.X != 0)
            {
                a = Math.Atan(newpos.Y / newpos.X);
                if (newpos.X < 0)
                    a = Math.PI + a;
            }
            else
            {
                // With X zero, Atan cannot be used; the offset points straight along Y, so the
                // angle is ±π/2.
                if (newpos.Y > 0)
                    a = Math.PI / 2;
                else
                    a = -Math.PI / 2;
            }
            if (_rootedPoint.LabelDistance != 0)
            {

                _rootedPoint.LabelAngle = a;
            }
            else
            {
                // At zero distance the angle has no meaning, so it is reset to 0.
                _rootedPoint.LabelAngle = 0;
            }

            switch ((RootedPointSideEnum)_rootedPoint.SideToUse)
            {
                case RootedPointSideEnum.sideUp:
                    break;
                case RootedPointSideEnum.sideRight:
                    _rootedPoint.LabelAngle -= Math.PI / 2.0;
                    break;
                case RootedPointSideEnum.sideBottom:
                    _rootedPoint.LabelAngle -= Math.PI;
                    break;
                case RootedPointSideEnum.sideLeft:
                    // These two steps give π/2 − a, which undoes the left-side mirroring in
                    // GetPos.
                    _rootedPoint.LabelAngle += Math.PI / 2.0;
                    _rootedPoint.LabelAngle = Math.PI - _rootedPoint.LabelAngle;
                    break;
            }
        }

        /// <summary>
        /// These accessors and setters cast to AssociationEndConnection, so they only work for
        /// association-end labels.
        /// </summary>
        internal string GetCardinality()
        {
            return (_rootedPoint as AssociationEndConnection).AssociationEnd.Multiplicity;
        }

        internal string GetAssociationEndName()
        {
            return (_rootedPoint as AssociationEndConnection).AssociationEnd.EffectiveName;
        }

        /// <summary>
        /// Raw input is passed through ModlrLogic.InputStringToValidCardinality before it is
        /// stored.
        /// </summary>
        internal void SetCardinality(string p)
        {
            (_rootedPoint as AssociationEndConnection).AssociationEnd.Multiplicity = ModlrLogic.InputStringToValidCardinality(p);
        }

        /// <summary>
        /// When the end has no explicit name, typing back the shown default does not store it, so
        /// the default stays implicit; any other text, or any edit of an existing name, is stored.
        /// </summary>
        internal void SetAssociationEndName(string p)
        {
            var ae = (_rootedPoint as AssociationEndConnection).AssociationEnd;
            if (ae.Name == null || ae.Name == "")
            {
                if (p != ae.EffectiveName)
                    ae.Name = p;
            }
            else
                ae.Name = p;
        }

        /// <summary>
        /// Reads the current top-left from the transform set by UpdateContentAndPosition or
        /// MoveDiff.
        /// </summary>
        internal Point GetLocalTopLeft()
        {
            var tt = RenderTransform as System.Windows.Media.TranslateTransform;
            return new Point(tt.X, tt.Y);
        }

        /// <summary>
        /// Passes the focus state on to the line's via-point widget, if there is one.
        /// </summary>
        internal void FocusLine(bool focused)
        {
            if (_rootedPoint != null)
            {
                if (_viaPointWidget != null)
                    _viaPointWidget.FocusLine(focused);
            }
        }
        /// <summary>
        /// Shows focus by making both texts bold.
        /// </summary>
        internal void FocusTexts(bool focused)
        {
            if (_tb1 != null && _tb2 != null)
            {
                if (focused)
                {
                    _tb1.FontWeight = FontWeights.Bold;
                    _tb2.FontWeight = FontWeights.Bold;
                }
                else
                {
                    _tb1.FontWeight = FontWeights.Normal;
                    _tb2.FontWeight = FontWeights.Normal;
                }
            }
        }
    }
}
