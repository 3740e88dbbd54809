/*
 * Event argument types for the view-model ASP.NET binding. One has public flags named for
 * validation, apply, save and data-bind steps; the other carries a grid view, its selected object
 * and a view-model class.
 */
using System;
using System.Web.UI.WebControls;
using Eco.ViewModel.Runtime;
using ViewModelForAspNet;

namespace ViewModelForAspNet
{
	public class OnBeforeInternalDataBindArgs : EventArgs
	{
		public bool PerformValidation;
		public bool PerformApply;
		public bool PerformSaveToDatabase;
		public bool PerformDataBind;
	}

	public class OnGridViewSelectionArgs : EventArgs
    {
		public GridView GridView;
		public object Selected;
		public ViewModelClass ViewModelClass;
    }
}
