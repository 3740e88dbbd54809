using System;
using System.Linq;
using System.Runtime;

namespace Eco.Services
{
	public class EcoRuntimeInformation:IDisposable
	{
		public static int MBsNeededBeforeRunningOutOfMemory
		{
			// Asks for one quarter of the current managed heap, in MB. For example, a 400 MB heap
			// gives 100. A heap under 4 MB gives 0.
			get { return Math.Max(0, (int)(GC.GetTotalMemory(false) / 1024 / 1024 / 4)); }
		}
		public static bool RunningOutOfMemory
		{
			// MemoryFailPoint throws when the requested amount cannot be reserved. Any exception
			// at all is reported here as running out of memory.
			get {
				try
				{
					using (System.Runtime.MemoryFailPoint mfp = new System.Runtime.MemoryFailPoint(MBsNeededBeforeRunningOutOfMemory))
					{
						return false;
					}
				}
				catch
				{
					return true;
				}
			}
		}

		

		bool disposedValue = false; // To detect redundant calls

		/// <summary>
		/// There is nothing to release. The flag only makes repeated calls do nothing.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!disposedValue)
			{
				if (disposing)
				{
				}

				disposedValue = true;
			}
		}



		// This code added to correctly implement the disposable pattern.
		public void Dispose()
		{
			// Do not change this code. Put cleanup code in Dispose(bool disposing) above.
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
