/*
 * Lays out its children along a main axis (width for Row and RowReverse, height otherwise) in the
 * manner of CSS flexbox. Measure gives each flow child unlimited main-axis room, breaks the
 * ordered children into lines and asks for the longest line by the sum of the lines' largest cross
 * sizes. Arrange breaks lines again on the final size, hands free main-axis space to children with
 * Grow in up to ten rounds, then places them by JustifyContent, AlignSelf or AlignItems, and
 * AlignContent. Floating children skip the flow and are measured and arranged over the whole
 * panel. The enum settings are parsed from attached text properties on every read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace FlexPanelLayout
{
  /// <summary>
  /// The panel half of Flexpanel: children are laid out along Direction, in Order, wrapped into
  /// lines when Wrap says so; free space on a line goes to the children with Grow (up to their
  /// MaxWidth/MaxHeight), what is left is placed by JustifyContent; on the cross axis each child
  /// follows its AlignSelf, or the panel's AlignItems, and the lines follow AlignContent. A child
  /// with FloatInParent is out of the flow and covers the whole panel; a child with IgnoreContent
  /// asks for no room of its own on the main axis beyond its minimum.
  /// </summary>
  public partial class Flexpanel : Panel, IInvalidatableMeasure
  {
    #region AlignSelf, FloatInParent, IgnoreContent (attached on the children)
    /// <summary>
    /// NotSet, the default, makes the child follow the panel's AlignItems when arranged. A change
    /// only re-arranges the parent, because alignment alters no measured size.
    /// </summary>
    public static readonly DependencyProperty AlignSelfProperty = DependencyProperty.RegisterAttached(
      "AlignSelf", typeof(FlexAlignItems), typeof(Flexpanel),
      new FrameworkPropertyMetadata(FlexAlignItems.NotSet, FrameworkPropertyMetadataOptions.AffectsParentArrange, FlexBoxPropertyChanged));

    public static FlexAlignItems GetAlignSelf(DependencyObject d)
    {
      return (FlexAlignItems)d.GetValue(AlignSelfProperty);
    }

    public static void SetAlignSelf(DependencyObject d, FlexAlignItems value)
    {
      d.SetValue(AlignSelfProperty, value);
    }

    /// <summary>
    /// Affects the parent's measure because a floating child leaves FlowChildren and can only widen
    /// the panel's desired size to its own.
    /// </summary>
    public static readonly DependencyProperty FloatInParentProperty = DependencyProperty.RegisterAttached(
      "FloatInParent", typeof(bool), typeof(Flexpanel),
      new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsParentMeasure, FlexBoxPropertyChanged));

    public static bool GetFloatInParent(DependencyObject d)
    {
      return (bool)d.GetValue(FloatInParentProperty);
    }

    public static void SetFloatInParent(DependencyObject d, bool value)
    {
      d.SetValue(FloatInParentProperty, value);
    }

    /// <summary>
    /// When true, MainBasis uses the child's MinWidth or MinHeight instead of its desired size, so
    /// its content no longer lengthens the line or moves the wrap point.
    /// </summary>
    public static readonly DependencyProperty IgnoreContentProperty = DependencyProperty.RegisterAttached(
      "IgnoreContent", typeof(bool), typeof(Flexpanel),
      new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsParentMeasure, FlexBoxPropertyChanged));

    public static bool GetIgnoreContent(DependencyObject d)
    {
      return (bool)d.GetValue(IgnoreContentProperty);
    }

    public static void SetIgnoreContent(DependencyObject d, bool value)
    {
      d.SetValue(IgnoreContentProperty, value);
    }
    #endregion

    #region the panel's own settings, kept in the attached text properties
    /// <summary>
    /// Parsed from the attached text on every access; empty or unknown text gives Row, so a bare
    /// panel lays out along its width.
    /// </summary>
    public FlexDirection Direction
    {
      get { return ParseOr(GetDirection(this), FlexDirection.Row); }
      set { SetDirection(this, value.ToString()); }
    }

    /// <summary>
    /// Defaults to NoWrap, which keeps all flow children on one line whatever their total length.
    /// </summary>
    public FlexWrap Wrap
    {
      get { return ParseOr(GetWrap(this), FlexWrap.NoWrap); }
      set { SetWrap(this, value.ToString()); }
    }

    /// <summary>
    /// Defaults to Start: a child sits at the start of its line's cross extent, at its desired
    /// cross size capped by the line.
    /// </summary>
    public FlexAlignItems AlignItems
    {
      get { return ParseOr(GetAlignItems(this), FlexAlignItems.Start); }
      set { SetAlignItems(this, value.ToString()); }
    }

    /// <summary>
    /// Defaults to Start: lines stack from cross position 0 with no gaps.
    /// </summary>
    public FlexAlignContent AlignContent
    {
      get { return ParseOr(GetAlignContent(this), FlexAlignContent.Start); }
      set { SetAlignContent(this, value.ToString()); }
    }

    /// <summary>The share (0-100) of the room offered along Direction that the panel asks for at least.</summary>
    public int SizePercent { get; set; }
    /// <summary>
    /// Defaults to Start: leftover main space falls after the last child.
    /// </summary>
    public FlexJustifyContent JustifyContent
    {
      get { return ParseOr(GetJustifyContent(this), FlexJustifyContent.Start); }
      set { SetJustifyContent(this, value.ToString()); }
    }

    /// <summary>The texts are free; "FlexStart"/"FlexEnd" are read as Start/End, anything unknown as the default.</summary>
    private static T ParseOr<T>(string text, T defaultValue) where T : struct
    {
      if (string.IsNullOrEmpty(text))
        return defaultValue;
      // Strips a leading "Flex" regardless of case, so "FlexEnd" or "flexend" parses as End.
      if (text.StartsWith("Flex", StringComparison.OrdinalIgnoreCase))
        text = text.Substring(4);
      return Enum.TryParse(text, true, out T res) ? res : defaultValue;
    }
    #endregion

    /// <summary>
    /// Invalidates this panel's measure and arrange, then the measure of its visual parent, so a
    /// parent sized from this panel's desired size lays out again.
    /// </summary>
    public void InvalidateMeasureOuter()
    {
      InvalidateMeasure();
      InvalidateArrange();
      var parent = VisualParentPanel();
      if (parent != null)
        parent.InvalidateMeasure();
    }

    /// <summary>
    /// Null when there is no visual parent or it is not a UIElement.
    /// </summary>
    private UIElement VisualParentPanel()
    {
      return System.Windows.Media.VisualTreeHelper.GetParent(this) as UIElement;
    }

    private bool IsRow
    {
      get { var d = Direction; return d == FlexDirection.Row || d == FlexDirection.RowReverse; }
    }

    private List<FrameworkElement> FlowChildren()
    {
      // Collapsed and floating children are left out. The rest are sorted by their Order value,
      // with ties kept in child order through the original index.
      var list = InternalChildren.OfType<FrameworkElement>()
        .Where(c => c.Visibility != Visibility.Collapsed && !GetFloatInParent(c))
        .Select((c, i) => new { c, i })
        .OrderBy(x => GetOrder(x.c)).ThenBy(x => x.i)
        .Select(x => x.c).ToList();
      // Reversing after the sort makes RowReverse with orders 1, 2, 3 place 3, 2, 1 from position
      // 0.
      if (Direction == FlexDirection.RowReverse || Direction == FlexDirection.ColumnReverse)
        list.Reverse();
      return list;
    }

    /// <summary>
    /// Map a size onto the axes: for Row or RowReverse, main is width and cross is height;
    /// otherwise the two swap.
    /// </summary>
    private double Main(Size s) { return IsRow ? s.Width : s.Height; }
    private double Cross(Size s) { return IsRow ? s.Height : s.Width; }
    private double MainMin(FrameworkElement c) { return IsRow ? c.MinWidth : c.MinHeight; }
    private double MainMax(FrameworkElement c) { return IsRow ? c.MaxWidth : c.MaxHeight; }

    private double MainBasis(FrameworkElement c)
    {
      double m = GetIgnoreContent(c) ? MainMin(c) : Main(c.DesiredSize);
      // A NaN or infinite basis counts as 0, keeping the line sums and free-space arithmetic
      // finite.
      return double.IsNaN(m) || double.IsInfinity(m) ? 0 : m;
    }

    /// <summary>Breaks the children into lines no longer than the main size (one line without Wrap).</summary>
    private List<List<FrameworkElement>> Lines(List<FrameworkElement> children, double mainSize)
    {
      var lines = new List<List<FrameworkElement>>();
      var current = new List<FrameworkElement>();
      double used = 0;
      foreach (var c in children)
      {
        double m = MainBasis(c) + (IsRow ? c.Margin.Left + c.Margin.Right : c.Margin.Top + c.Margin.Bottom);
        // A new line starts only when wrapping, when the current line is non-empty, and when this
        // child would overflow. A child longer than mainSize therefore still gets a line. Example:
        // mainSize 100 and children of 40, 40, 40 give lines [40, 40] and [40].
        if (Wrap != FlexWrap.NoWrap && current.Count > 0 && used + m > mainSize)
        {
          lines.Add(current);
          current = new List<FrameworkElement>();
          used = 0;
        }
        current.Add(c);
        used += m;
      }
      if (current.Count > 0)
        lines.Add(current);
      // WrapReverse reverses the line order, so the last line is arranged first at cross position
      // 0.
      if (Wrap == FlexWrap.WrapReverse)
        lines.Reverse();
      return lines;
    }

    protected override Size MeasureOverride(Size availableSize)
    {
      double availCross = Cross(availableSize);
      // Flow children get infinite main-axis room, so their DesiredSize reports the natural length
      // that serves as basis in Lines and Arrange. Floating children get the panel's whole
      // available size.
      Size childAvail = IsRow ? new Size(double.PositiveInfinity, availCross) : new Size(availCross, double.PositiveInfinity);
      foreach (UIElement c in InternalChildren)
        c.Measure(c is FrameworkElement && GetFloatInParent(c) ? availableSize : childAvail);

      double mainMax = 0, crossSum = 0;
      // With an infinite main size no child overflows, so Lines gives a single line.
      foreach (var line in Lines(FlowChildren(), Main(availableSize)))
      {
        double mainSum = 0, crossMax = 0;
        foreach (var c in line)
        {
          mainSum += MainBasis(c) + (IsRow ? c.Margin.Left + c.Margin.Right : c.Margin.Top + c.Margin.Bottom);
          crossMax = Math.Max(crossMax, Cross(c.DesiredSize));
        }
        // The desired main size is the longest line, margins included; the desired cross size adds
        // up each line's largest cross DesiredSize.
        mainMax = Math.Max(mainMax, mainSum);
        crossSum += crossMax;
      }
      foreach (FrameworkElement c in InternalChildren.OfType<FrameworkElement>().Where(c => GetFloatInParent(c)))
      {
        // Floating children can only enlarge the result, taking the maximum on each axis.
        mainMax = Math.Max(mainMax, Main(c.DesiredSize));
        crossSum = Math.Max(crossSum, Cross(c.DesiredSize));
      }
      if (!double.IsInfinity(Main(availableSize)))
        mainMax = Math.Min(Math.Max(mainMax, Main(availableSize) * SizePercent / 100), Main(availableSize));
      return IsRow ? new Size(mainMax, crossSum) : new Size(crossSum, mainMax);
    }

    protected override Size ArrangeOverride(Size finalSize)
    {
      double mainSize = Main(finalSize), crossSize = Cross(finalSize);
      // Lines runs again on the final main size, so the wrapping follows finalSize rather than the
      // measure's available size.
      var lines = Lines(FlowChildren(), mainSize);

      var lineCross = lines.Select(l => l.Count == 0 ? 0 : l.Max(c => Cross(c.DesiredSize))).ToList();
      // A single unwrapped line spans the full cross size, so children align within the panel
      // rather than within the tallest child.
      if (lines.Count == 1 && Wrap == FlexWrap.NoWrap)
        lineCross[0] = crossSize;
      // Clamped at 0, so lines taller than the panel get no negative start.
      double crossFree = Math.Max(0, crossSize - lineCross.Sum());
      double crossPos = 0, crossGap = 0;
      switch (AlignContent)
      {
        case FlexAlignContent.End: crossPos = crossFree; break;
        case FlexAlignContent.Center: crossPos = crossFree / 2; break;
        case FlexAlignContent.SpaceBetween: crossGap = lines.Count > 1 ? crossFree / (lines.Count - 1) : 0; break;
        case FlexAlignContent.SpaceAround: crossGap = crossFree / Math.Max(1, lines.Count); crossPos = crossGap / 2; break;
        case FlexAlignContent.Stretch:
          for (int i = 0; i < lineCross.Count; i++)
            lineCross[i] += crossFree / lineCross.Count;
          break;
      }

      for (int li = 0; li < lines.Count; li++)
      {
        var line = lines[li];
        // Each child starts at its basis; _current tracks its main length while growing, bounded
        // by the max and min getters passed in.
        var sizes = line.Select(c => new ExtendedChild(c, MainBasis(c), 0, IsRow ? WidthProperty : HeightProperty, MainMax, MainMin)).ToList();
        double margins = line.Sum(c => IsRow ? c.Margin.Left + c.Margin.Right : c.Margin.Top + c.Margin.Bottom);
        // Free space is the main size minus the line's margins and the children's current lengths;
        // it is negative when the line overflows.
        double free = mainSize - margins - sizes.Sum(s => Math.Max(0, s._current));
        // the space left goes to the growing children, in proportion to Grow, up to their maximum
        for (int round = 0; round < 10 && free > 0.5; round++)
        {
          // Only children with Grow above 0 that are still below their max take part, so space a
          // capped child cannot take is re-shared next round. Example: free 90 with Grow 1 and 2
          // offers 30 and 60. If the second is capped at 20, the next round offers the remaining
          // 40 to the first.
          var growing = sizes.Where(s => GetGrow(s._c) > 0 && s._current < s._max).ToList();
          int totalGrow = growing.Sum(s => GetGrow(s._c));
          if (totalGrow == 0)
            break;
          double given = 0;
          foreach (var s in growing)
            given += s.AddSpace(free * GetGrow(s._c) / totalGrow);
          // A round where nothing is taken ends the loop; otherwise it runs at most ten rounds or
          // until half a pixel or less is left.
          if (given <= 0)
            break;
          free -= given;
        }
        // Overflowing lines keep start positions at 0 instead of shifting backwards.
        free = Math.Max(0, free);

        double pos = 0, gap = 0;
        // Example: free 60 and three children. End starts at 60, Center at 30, SpaceBetween puts
        // gaps of 30, and SpaceAround uses gaps of 20 starting at 10. Lines never holds an empty
        // line, so the division is safe.
        switch (JustifyContent)
        {
          case FlexJustifyContent.End: pos = free; break;
          case FlexJustifyContent.Center: pos = free / 2; break;
          case FlexJustifyContent.SpaceBetween: gap = line.Count > 1 ? free / (line.Count - 1) : 0; break;
          case FlexJustifyContent.SpaceAround: gap = free / line.Count; pos = gap / 2; break;
        }

        for (int i = 0; i < line.Count; i++)
        {
          var c = line[i];
          double m = Math.Max(0, sizes[i]._current);
          double before = IsRow ? c.Margin.Left : c.Margin.Top;
          double after = IsRow ? c.Margin.Right : c.Margin.Bottom;
          // The child's cross size is capped at its line's cross size.
          double childCross = Math.Min(Cross(c.DesiredSize), lineCross[li]);
          double offset = 0;
          var align = GetAlignSelf(c);
          // A child's NotSet falls back to the panel's AlignItems.
          if (align == FlexAlignItems.NotSet)
            align = AlignItems;
          switch (align)
          {
            case FlexAlignItems.NotSet:
            // Stretch, and a NotSet that AlignItems also gives, fill the line's cross size.
            case FlexAlignItems.Stretch: childCross = lineCross[li]; break;
            case FlexAlignItems.End: offset = lineCross[li] - childCross; break;
            case FlexAlignItems.Center: offset = (lineCross[li] - childCross) / 2; break;
          }
          // the child's margin is inside the rect: arrange gives it the margin box
          double mainStart = pos;
          double mainLen = m + before + after;
          Rect r = IsRow ? new Rect(mainStart, crossPos + offset, mainLen, Math.Max(0, childCross))
                         : new Rect(crossPos + offset, mainStart, Math.Max(0, childCross), mainLen);
          c.Arrange(r);
          // The next child starts after this margin box plus the JustifyContent gap.
          pos += mainLen + gap;
        }
        // The next line starts after this line's cross size plus the AlignContent gap.
        crossPos += lineCross[li] + crossGap;
      }

      foreach (FrameworkElement c in InternalChildren.OfType<FrameworkElement>().Where(c => GetFloatInParent(c)))
        c.Arrange(new Rect(finalSize));
      return finalSize;
    }
  }
}
