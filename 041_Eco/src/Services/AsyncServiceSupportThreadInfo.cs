/*
 * Keeps a flag and a counter per thread behind static properties; because the fields are
 * [ThreadStatic], each thread reads and writes only its own copies.
 */
using System;
using System.Reflection.Emit;
using System.Dynamic;

namespace Eco.Services
{
	public static class AsyncServiceSupportThreadInfo
	{
		/// <summary>
		/// The = true initializer runs once, on the thread that first uses the class; every other
		/// thread starts with false until it sets the property.
		/// </summary>
		[ThreadStatic]
		static bool _InAsyncThreadOrTheMainThreadInNonAsyncAppSoYouCanNeverGiveUp = true;

		public static bool InAsyncThreadOrTheMainThreadInNonAsyncAppSoYouCanNeverGiveUp
		{
			get { return _InAsyncThreadOrTheMainThreadInNonAsyncAppSoYouCanNeverGiveUp; }
			set {if(_InAsyncThreadOrTheMainThreadInNonAsyncAppSoYouCanNeverGiveUp!=value)_InAsyncThreadOrTheMainThreadInNonAsyncAppSoYouCanNeverGiveUp = value;  }
		}

		[ThreadStatic]
		static int _LocksLostForThisThread;

		public static int LocksLostForThisThread { get => _LocksLostForThisThread; set => _LocksLostForThisThread = value; }
	}
}
