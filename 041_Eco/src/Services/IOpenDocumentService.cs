/*
 * Produces documents from a view-model root. AsByteArray returns the bytes and gives out the
 * report name and directory name, while AsHtmlText returns HTML. ExecuteOnOpenDocument takes the
 * generated data with failure details and sits beside the OnOpenDocument event. Template downloads
 * and user downloads each pair a method with an event. Injected template bytes and a fallback name
 * can be set on the service.
 */
using System;
using Eco.ObjectRepresentation;
using System.IO;

namespace Eco.Services {
    public interface IOpenDocumentService {

        byte[] InjectedExternalTemplate { get; set; }
        string InjectedNameIfMissing { get; set; }
        byte[] AsByteArray(IObject vmroot, string viewModelName,out string reportname, out string reportDirectoryName);
        string AsHtmlText(IObject vmroot, string viewModelName);
        event EventHandler<OpenDocumentArgs> OnOpenDocument;
      
        void ExecuteOnOpenDocument(IObject vmroot, string viewModelName, byte[] openDocumentData, string reportname, string reportDirectoryName,bool failed,string infoonfail);
        bool CanAccess(IObject vmroot, string viewModelName);

        void DownloadTemplateFromUrl(string templateurl, Stream templateStream);

        event EventHandler<DownloadTemplateFromUrlArgs> OnDownloadTemplateFromUrl;

        object GetSharedHttpClient();

        void InitiateUserDownloadOfData(string filename, byte[] bytes);
        event EventHandler<OnInitiateUserDownloadOfDataArgs> OnInitiateUserDownloadOfData;
    }
}
