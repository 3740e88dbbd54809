/*
 * Declares plain event-argument classes with public fields for opening a document from data,
 * filling a stream from a URL, handing a file to the user for download, and returning a created
 * HTTP client for a session key.
 */
using System;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.UmlRt;
using System.IO;

namespace Eco.Services
{
  public class OpenDocumentArgs : EventArgs
  {
    public Byte[] OpenDocumentData;
    public String ViewModelName;
    public IObject Root;
    public String Reportname;
    public String ReportDirectoryName;
    public bool Failed;
    public string InfoOnFailed;
  }

	public class DownloadTemplateFromUrlArgs:EventArgs
	{
		public String UrlToDownload;

		public Stream StreamToFill;

	}

  public class OnInitiateUserDownloadOfDataArgs:EventArgs
  {
    public String Filename;
    public Byte[] Filedata;

  }

  public class ContextFullHttpClientServiceArgs :EventArgs
  {
    public string SessionKey;
		public object CreatedHttpClientReturned;
	}
}
