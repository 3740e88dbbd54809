using System;

namespace Modlr.Logic
{
	public partial class CloudForm
	{
		/// <summary>A model downloaded from the cloud, to be opened in place of the current one.</summary>
		public class OnOpenModelArgs : EventArgs
		{
			public string Filename { get; set; }
			/// <summary>The view-model based auto forms of the model are cleaned away after loading.</summary>
			public bool CleanAwayAutoForms { get; set; }
		}
	}
}
