/*
 * Extends ReaderWriterLockSlim and adds to two static totals the milliseconds spent waiting to
 * enter read and write locks. The methods hide rather than override the base ones, so timing
 * happens only for calls made through a ReaderWriterLockReporting reference.
 */
using System.Diagnostics;

namespace Eco.Support
{
    public class ReaderWriterLockReporting : System.Threading.ReaderWriterLockSlim
    {
        public static long WaitedForEnteringReadLocks;
        public static long WaitedForEnteringWriteLocks;

        public void EnterReadLock()
        {
            var sw = new Stopwatch();
            sw.Start();
            base.EnterReadLock();
            sw.Stop();
            WaitedForEnteringReadLocks += sw.ElapsedMilliseconds;
        }

        public void ExitReadLock()
        {
            base.ExitReadLock();
        }

        public void EnterWriteLock()
        {
            EnterWriteLock("EnterWriteLock without parameter.");
        }


        /// <summary>
        /// The tag appears only in the excessive-wait debug message. The method returns only once
        /// the write lock is held.
        /// </summary>
        public void EnterWriteLock(string tag = "")
        {
            var sw = new Stopwatch();
            sw.Start();

            if(!TryEnterWriteLock(2000)) // Wait up to two seconds before logging the excessive wait.
            {
                Debug.WriteLine("Excessive wait for " + tag);
                base.EnterWriteLock(); // Wait forever, but only after trying and logging once.
            }

            sw.Stop();
            WaitedForEnteringWriteLocks += sw.ElapsedMilliseconds;
        }

        public void ExitWriteLock()
        {
            base.ExitWriteLock();
        }

    }
}
