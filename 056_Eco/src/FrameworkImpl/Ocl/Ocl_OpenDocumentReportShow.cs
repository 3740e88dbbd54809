using System;
using System.Collections.Generic;
using System.Globalization;
using Eco.ObjectRepresentation;
using Eco.Ocl.Impl;
using Eco.Ocl.Support;
using Eco.Services;
using Eco.Subscription;
using Eco.UmlRt;

namespace Eco.FrameworkImpl.Ocl
{
	/// <summary>
	/// x.OpenDocumentReportShow(viewModel): renders the open document report of the view model on x and
	/// hands it to the host (the OnOpenDocument event of the open document service); true when the
	/// report was made.
	/// </summary>
	public class Ocl_OpenDocumentReportShow : OclOperationBase
	{
		protected override void Init()
		{
			InternalInit("OpenDocumentReportShow", new IOclType[] { Support.ObjectType, Support.StringType }, Support.BooleanType);
			NameOfParameters = new string[] { "", "viewModelName" };
		}

		public override void Evaluate(IOclOperationParameters oclParameters)
		{
			IOpenDocumentService documents = OclValueHelper.Service<IOpenDocumentService>(Support, oclParameters);
			IObject obj = OclValueHelper.SourceObject(oclParameters.Values[0], oclParameters, Name);
			string viewModelName = OclValueHelper.Value(oclParameters.Values[1]) as string;
			string reportName;
			string reportDirectoryName;
			byte[] data = null;
			bool failed = false;
			string info = null;
			try
			{
				data = documents.AsByteArray(obj, viewModelName, out reportName, out reportDirectoryName);
			}
			catch (Exception e)
			{
				failed = true;
				info = e.Message;
				reportName = viewModelName;
				reportDirectoryName = null;
			}
			documents.ExecuteOnOpenDocument(obj, viewModelName, data, reportName, reportDirectoryName, failed, info);
			Support.MakeNewBoolean(oclParameters.Result, !failed);
		}
	}
}
