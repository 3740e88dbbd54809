using System;
using System.Runtime.InteropServices;
using System.Text;

namespace WECPOFLogic
{
  /// <summary>
  /// Gives the buttons of the next message box other texts (an action's own verbs for yes and
  /// no): Register_OnceOnly hooks the thread's window creation, and when the message box
  /// dialog is activated its buttons get the texts and the hook goes again.
  /// </summary>
  public static class MessageBoxManager
  {
    private const int WH_CBT = 5;
    private const int HCBT_ACTIVATE = 5;
    private const int IDOK = 1, IDCANCEL = 2, IDYES = 6, IDNO = 7;
    private delegate IntPtr HookProc(int nCode, IntPtr wParam, IntPtr lParam);

    [DllImport("user32.dll")] private static extern IntPtr SetWindowsHookEx(int idHook, HookProc lpfn, IntPtr hInstance, int threadId);
    [DllImport("user32.dll")] private static extern bool UnhookWindowsHookEx(IntPtr idHook);
    [DllImport("user32.dll")] private static extern IntPtr CallNextHookEx(IntPtr idHook, int nCode, IntPtr wParam, IntPtr lParam);
    [DllImport("user32.dll")] private static extern IntPtr GetDlgItem(IntPtr hDlg, int nIDDlgItem);
    [DllImport("user32.dll", CharSet = CharSet.Unicode)] private static extern bool SetWindowText(IntPtr hWnd, string lpString);
    [DllImport("user32.dll", CharSet = CharSet.Unicode)] private static extern int GetClassName(IntPtr hWnd, StringBuilder lpClassName, int nMaxCount);
    [DllImport("kernel32.dll")] private static extern int GetCurrentThreadId();

    private static readonly HookProc s_Proc = Hook;
    [ThreadStatic] private static IntPtr s_Hook;

    static MessageBoxManager()
    {
      OK = "OK";
      Cancel = "Cancel";
      Yes = "Yes";
      No = "No";
    }

    public static string OK { get; set; }
    public static string Cancel { get; set; }
    public static string Yes { get; set; }
    public static string No { get; set; }

    /// <summary>The next message box shown on this thread gets the texts.</summary>
    public static void Register_OnceOnly()
    {
      if (s_Hook == IntPtr.Zero)
        s_Hook = SetWindowsHookEx(WH_CBT, s_Proc, IntPtr.Zero, GetCurrentThreadId());
    }

    private static IntPtr Hook(int nCode, IntPtr wParam, IntPtr lParam)
    {
      IntPtr hook = s_Hook;
      if (nCode == HCBT_ACTIVATE)
      {
        StringBuilder className = new StringBuilder(10);
        GetClassName(wParam, className, className.Capacity);
        if (className.ToString() == "#32770")
        {
          SetWindowText(GetDlgItem(wParam, IDOK), OK);
          SetWindowText(GetDlgItem(wParam, IDCANCEL), Cancel);
          SetWindowText(GetDlgItem(wParam, IDYES), Yes);
          SetWindowText(GetDlgItem(wParam, IDNO), No);
          UnhookWindowsHookEx(hook);
          s_Hook = IntPtr.Zero;
        }
      }
      return CallNextHookEx(hook, nCode, wParam, lParam);
    }
  }
}
