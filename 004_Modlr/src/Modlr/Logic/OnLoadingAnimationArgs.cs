using System;

namespace Modlr.Logic
{
	/// <summary>
	/// Raised by ModlrLogic.LoadingAnimation: Start is true when a long operation begins, false
	/// when it ends.
	/// </summary>
	public class OnLoadingAnimationArgs : EventArgs
	{
		public bool Start;

		public OnLoadingAnimationArgs(bool start)
		{
			Start = start;
		}
	}
}
