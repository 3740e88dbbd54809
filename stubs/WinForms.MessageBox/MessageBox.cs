// Stand-in for System.Windows.Forms.MessageBox (Windows desktop only, not served for net10.0 on Linux): with no
// desktop to show a box on, the caption and text are written to standard error.
using System;

namespace System.Windows.Forms
{
  public static class MessageBox
  {
    public static void Show(string text)
    {
      Console.Error.WriteLine(text);
    }

    public static void Show(string text, string caption)
    {
      Console.Error.WriteLine(caption + ": " + text);
    }
  }
}
