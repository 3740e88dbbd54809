/*
 * Tracks one layout child's size along the panel's main axis, with min and max read through the
 * delegates passed in. AddSpace hands it extra space in steps, and CanUseMoreSpace reports whether
 * it can still grow: it must be below max, have a positive Grow and be visible.
 */
using System;
using System.Windows;

namespace FlexPanelLayout
{
  class ExtendedChild
  {
    public FrameworkElement _c;
    public double _min;
    public double _max;
    public double _current = -1;

    public ExtendedChild(FrameworkElement e, double des, double totalBasis, DependencyProperty primaryaxsis, Func<FrameworkElement, double> primaryaxsismax, Func<FrameworkElement, double> primaryaxsisMin)
    {
      _c = e;
      _current = des;
      _max = primaryaxsismax(_c);
      _min = primaryaxsisMin(_c);
      // A minimum of zero or infinity falls back to the desired size.
      if (_min == 0 || double.IsInfinity(_min))
        _min = des;
      if (double.IsNaN(_max))
      {
        _max = primaryaxsismax(_c);
        if (double.IsNaN(_max))
          _max = des;
        _min = primaryaxsisMin(_c);
        if (double.IsNaN(_min))
          _min = des;
      }
    }

    /// <summary>
    /// Returns how much of available this child took and advances _current. For example, with
    /// current 50, max 80 and available 40, maxInc is 30, so current becomes 80 and 30 is returned.
    /// </summary>
    public double AddSpace(double available)
    {
      if (double.IsInfinity(_min))
        _min = 0;

      if (double.IsInfinity(_max))
      {
        _max = available;
        if(_current!=-1)
          _max = available + _current;
      }

      if (_min == _max || _current==-1)
      {
        var inc = _current == -1 ? _min : _min - _current;
        _current = _min;
        return inc;
      }
      var maxInc = _max - _current;
      if (available > maxInc)
      {
        _current = _max;
        return maxInc;
      }

      _current = _current + available;
      return available;
    }

    public bool CanUseMoreSpace()
    {
      return _current<_max && Flexpanel.GetGrow(_c)>0 && _c.IsVisible;
    }
  }

}
