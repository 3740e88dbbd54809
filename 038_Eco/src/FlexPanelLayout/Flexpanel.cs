using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using Path = System.Windows.Shapes.Path;

namespace FlexPanelLayout
{
  /**************************************************************************** 
  * FLEXPANEL
  * --------------
  * A FlexPanel is the layout Panel, that mimics a subset of functionality in 
  * the Flexbox Layout model in CSS3
  * It relies on FlexItem markup in the children to specify behaviour, and can
  * be added as an attached dependency property to an arbitrary panel (tested with Grid and Canvas)
  * 
  * Example use:
  * <code>
  * <Canvas local:Flexpanel.Direction="Column">
      <TextBlock local:Flexpanel.Order="1" Width="100" Height="100" Background="Red" Text="1"></TextBlock>
      <TextBlock local:Flexpanel.Order="2" Width="100" Height="100" Background="Green" Text="2"></TextBlock>
      <TextBlock local:Flexpanel.Order="3" Width="100" Height="100" Background="Blue" Text="3" ></TextBlock>
      <TextBlock local:Flexpanel.Order="4" Width="100" Height="100" Background="Gold" Text="4"></TextBlock>
    </Canvas>
  </code>
 **************************************************************************** 
 * FLEXITEM Attached Dependency Properties
 * ----------------------------------------
 * Grow: Indicates a growth factor preference. Actual growth will depend on available space.
 * Shrink: Indicates a shrinkage factor preference. Actual shrinkage will depend on available space.
 * Order: Indicates a order for visual children layout from 1 - N, where all items with equal order is layed out in children order
 * 
 * ***************************************************************************
 * FLEXPANEL DEPENDENCY PROPERTIES
 * ------------------------------
 * Direction: Row , Column, RowReverse,ColumnReverse - are the ways that children is layed out along one of the axsis
 * 
 * JustifyContent: None, FlexStart, Center, FlexEnd
 * 
 ****************************************************************************/

  public partial class Flexpanel
  {

    #region Wrap Registration
    //-----------------------------------------------------------------
    // Wrapping no wrapping, or with wrapping. if so how stacking order
    //-----------------------------------------------------------------
    public static readonly DependencyProperty WrapProperty = DependencyProperty.RegisterAttached(
      "Wrap", typeof(string), typeof(Flexpanel), new PropertyMetadata("NoWrap", FlexBoxPropertyChanged));


    /// <summary>
    /// Wrap is stored as free text, so values are not checked when set. The default is "NoWrap". A
    /// change to this or any other Flexpanel property runs FlexBoxPropertyChanged.
    /// </summary>
    public static string GetWrap(DependencyObject d)
    {
      return (string)d.GetValue(WrapProperty);
    }

    public static void SetWrap(DependencyObject d, string value)
    {
      d.SetValue(WrapProperty, value);
    }
    #endregion

    #region AlignContent Registration
    //------------------------------------------------------------------
    // Alignment settings
    //------------------------------------------------------------------
    public static readonly DependencyProperty AlignContentProperty = DependencyProperty.RegisterAttached(
      "AlignContent", typeof(string), typeof(Flexpanel), new PropertyMetadata("FlexStart", FlexBoxPropertyChanged));


    /// <summary>
    /// AlignContent defaults to "FlexStart" and, like every string property here, accepts any text,
    /// so a misspelled value is stored without error.
    /// </summary>
    public static string GetAlignContent(DependencyObject d)
    {
      return (string)d.GetValue(AlignContentProperty);
    }

    public static void SetAlignContent(DependencyObject d, string value)
    {
      d.SetValue(AlignContentProperty, value);
    }
    #endregion

    #region AlignItems Registration
    //------------------------------------------------------------------
    // Alignment settings
    //------------------------------------------------------------------
    public static readonly DependencyProperty AlignItemsProperty = DependencyProperty.RegisterAttached(
      "AlignItems", typeof(string), typeof(Flexpanel), new PropertyMetadata("FlexStart", FlexBoxPropertyChanged));


    /// <summary>
    /// AlignItems defaults to "FlexStart". It shares the change callback, so setting it triggers
    /// the same re-measure as the other properties.
    /// </summary>
    public static string GetAlignItems(DependencyObject d)
    {
      return (string)d.GetValue(AlignItemsProperty);
    }

    public static void SetAlignItems(DependencyObject d, string value)
    {
      d.SetValue(AlignItemsProperty, value);
    }
    #endregion

    #region JustifyContent Registration
    //------------------------------------------------------------------
    // Justify Content on the Axsis
    //------------------------------------------------------------------
    public static readonly DependencyProperty JustifyContentProperty = DependencyProperty.RegisterAttached(
      "JustifyContent", typeof(string), typeof(Flexpanel), new PropertyMetadata("FlexStart", FlexBoxPropertyChanged));


    /// <summary>
    /// JustifyContent defaults to "FlexStart". The header lists None, FlexStart, Center and
    /// FlexEnd, but nothing here restricts the string to those.
    /// </summary>
    public static string GetJustifyContent(DependencyObject d)
    {
      return (string)d.GetValue(JustifyContentProperty);
    }

    public static void SetJustifyContent(DependencyObject d, string value)
    {
      d.SetValue(JustifyContentProperty, value);
    }
    #endregion


    #region Direction Registration
    //-----------------------------------------------------------------
    // Direction: Row, RowReverse, Column, ColumnReverse
    //-----------------------------------------------------------------

    public static readonly DependencyProperty DirectionProperty = DependencyProperty.RegisterAttached(
      "Direction", typeof(string), typeof(Flexpanel), new PropertyMetadata("Row", FlexBoxPropertyChanged));


    /// <summary>
    /// Direction defaults to "Row". It is read back as a plain string, so the value's casing stays
    /// as written in XAML.
    /// </summary>
    public static string GetDirection(DependencyObject d)
    {
      return (string)d.GetValue(DirectionProperty);
    }

    public static void SetDirection(DependencyObject d, string value)
    {
      d.SetValue(DirectionProperty, value);
    }

    #endregion


    /// <summary>
    /// This is the shared change callback for every attached property in this class. Only targets
    /// that implement IInvalidatableMeasure react. On any other element, such as a plain Canvas or
    /// Grid, the new value is just stored and no re-measure is requested here.
    /// </summary>
    private static void FlexBoxPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var ipc = d as IInvalidatableMeasure;
      if (ipc == null)
        return;
      // The request goes through the interface rather than the element's own InvalidateMeasure, so
      // the implementer decides what gets re-measured.
      ipc.InvalidateMeasureOuter();
    }

    #region Order = General, Grow = Horisonal Rubber , Shrink = Vertical Rubber

    /// <summary>
    /// Property to indicate that the current FlexBox Element is rubberized and should occupy the available space
    /// </summary>
    public static readonly DependencyProperty GrowProperty = DependencyProperty.RegisterAttached(
     "Grow", typeof(int), typeof(Flexpanel), new PropertyMetadata(0, FlexBoxPropertyChanged));


    /// <summary>
    /// Grow defaults to 0, meaning no growth preference. Values are not clamped, so a negative
    /// factor is stored as given.
    /// </summary>
    public static int GetGrow(DependencyObject d)
    {
      return (int)d.GetValue(GrowProperty);
    }

    public static void SetGrow(DependencyObject d, int value)
    {
      d.SetValue(GrowProperty, value);
    }

    /// <summary>
    /// Property to indicate that the current Element is rubberized and should occupy the available space
    /// </summary>
    public static readonly DependencyProperty ShrinkProperty = DependencyProperty.RegisterAttached(
      "Shrink", typeof(int), typeof(Flexpanel), new PropertyMetadata(0, FlexBoxPropertyChanged));


    /// <summary>
    /// Gets the shrink stretchability of the flexitem. Zero means no shrnkage, and positiv int greater than zero indicates a proportional stretch
    /// </summary>
    /// <param name="d"></param>
    /// <returns></returns>
    public static int GetShrink(DependencyObject d)
    {
      return (int)d.GetValue(ShrinkProperty);
    }


    /// <summary>
    /// Sets the shrink stretchability of the flexitem. Zero means no shrnkage, and positiv int greater than zero indicates a proportional stretch
    /// </summary>
    /// <param name="d"></param>
    /// <param name="value"></param>
    public static void SetShrink(DependencyObject d, int value)
    {
      d.SetValue(ShrinkProperty, value);
    }


    /// <summary>
    /// Order defaults to 0, which lies outside the 1..N range the header describes. Every item
    /// without an explicit Order therefore shares the value 0.
    /// </summary>
    public static readonly DependencyProperty OrderProperty = DependencyProperty.RegisterAttached(
     "Order", typeof(int), typeof(Flexpanel), new PropertyMetadata(0, FlexBoxPropertyChanged));


    public static int GetOrder(DependencyObject d)
    {
      return (int)d.GetValue(OrderProperty);
    }

    public static void SetOrder(DependencyObject d, int value)
    {
      d.SetValue(OrderProperty, value);
    }

    #endregion
  }

}
