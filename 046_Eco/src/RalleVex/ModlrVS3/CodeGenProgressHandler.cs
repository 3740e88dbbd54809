/*
 * Shows a wait cursor and drives the Visual Studio status bar progress meter through a known
 * number of steps. Create it with the step total, call Tick once per step and set Label to change
 * the text, then dispose it to restore the default cursor and hide the meter. The constructor does
 * not draw the bar, so it first appears at the first Tick or Label change. Tick, the Label setter
 * and Dispose must run on the UI thread.
 */
using EnvDTE;
using Microsoft.VisualStudio.Shell;

namespace RalleVex.ModlrVS3
{
    public class CodeGenProgressHandler : System.IDisposable
    {
        StatusBar sb;
        int total;
        int progress;
        string label;

        public CodeGenProgressHandler(StatusBar sb, int total, string label)
        {
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            this.sb = sb;
            this.total = total;
            this.progress = 0;
            this.label = label;
        }

        public string Label
        {
            get
            {
                return this.label;
            }
            set
            {
                ThreadHelper.ThrowIfNotOnUIThread("SetLabel");
                this.label = value;
                sb.Progress(true, this.label, progress, total);
            }
        }

        public void Tick()
        {
            ThreadHelper.ThrowIfNotOnUIThread("Tick");
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            progress++;
            sb.Progress(true, this.label, progress, total);
        }

        /// <summary>
        /// Dispose is implemented explicitly, so it runs only through a using block or an
        /// IDisposable cast. Passing false to Progress removes the meter from the status bar.
        /// </summary>
        void System.IDisposable.Dispose()
        {
            ThreadHelper.ThrowIfNotOnUIThread("Dispose");
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            sb.Progress(false, "", 0, 0);
        }
    }


}
