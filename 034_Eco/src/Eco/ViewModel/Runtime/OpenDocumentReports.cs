/*
 * Builds report output from a view model. The view model's data is first rendered as XML, and a
 * template is found in one of three places: injected bytes, a file downloaded from TemplateUrl, or
 * a base64 TemplateBlob column. The data is then merged either into an HTML/XML template, giving
 * text, or into an OpenDocument zip copied to a temp file, giving bytes. ImageInfo carries decoded
 * image bytes and resolves their size lazily through a static hook. The service also raises events
 * so a host can display a finished document, start a user download or supply template bytes, and
 * it falls back to WebClient when no template handler is attached.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Linq;
using System.Text;
using System.IO;
using System.Web;
using System.Net;
using System.IO.Compression;
using System.Xml.XPath;
using Eco.ObjectRepresentation;
using Eco.UmlRt;
using System.Linq;
using System.Net.Http;
using Eco.Services;
using Eco.Subscription;

namespace Eco.ViewModel.Runtime
{
    public class ImageInfo
    {
        /// <summary>
        /// Raised by GetWidthAndHeight only while Width is still -1. The handler gets the ImageInfo
        /// as sender, and whatever it writes to Width and Height is what the caller receives.
        /// </summary>
        public static EventHandler<EventArgs> HookToGetImageWidthAndHeightFromBase64;

        public ImageInfo(string imageData)
        {
            // Convert.FromBase64String throws on null input or on text that is not valid base64,
            // so a bad image string fails here at construction.
            ImageData = Convert.FromBase64String(imageData);
            // The value -1 marks the size as not yet measured, and GetWidthAndHeight tests for it.
            // Height is also set to -1 but is never checked.
            Width = -1;
            Height = -1;
        }
        public double Width { get; set; }
        public double Height { get; set; }
        public byte[] ImageData { get; set; }
        /// <summary>
        /// Reads the size, raising the static hook first when Width is still -1. If no hook is
        /// attached, or the hook leaves the values alone, the caller gets -1 and -1.
        /// </summary>
        internal void GetWidthAndHeight(out double w, out double h)
        {

            if (Width == -1)
            {
                if (HookToGetImageWidthAndHeightFromBase64 != null)
                    HookToGetImageWidthAndHeightFromBase64(this, EventArgs.Empty);
            }
            w = this.Width;
            h = this.Height;
        }

        /// <summary>
        /// The constructor never sets Dpi, so it stays 0 until someone assigns it.
        /// </summary>
        public double Dpi { get; set; }
    }


    public class EALImplementorOpenDocumentService:IOpenDocumentService
    {
        /// <summary>
        /// Every EcoSpace lookup in this class resolves through this provider, including the OCL,
        /// subscription and template services.
        /// </summary>
        private IEcoServiceProvider _sp;
        internal EALImplementorOpenDocumentService(IEcoServiceProvider sp)
        {
            _sp = sp;
        }

        public IEcoServiceProvider Sp { get { return _sp; } }

        public event EventHandler<OpenDocumentArgs> OnOpenDocument;

        /// <summary>
        /// Only packages the values into OpenDocumentArgs for OnOpenDocument subscribers. With no
        /// subscriber the call does nothing.
        /// </summary>
        public void ExecuteOnOpenDocument(IObject vmroot, string viewModelName, byte[] openDocumentData, string reportname, string reportDirectoryName, bool failed, string infoonfail)
        {
            if (OnOpenDocument != null)
            {
                OnOpenDocument(this, new OpenDocumentArgs()
                {
                    OpenDocumentData = openDocumentData,
                    Root = vmroot,
                    ViewModelName = viewModelName,
                    Reportname = reportname,
                    ReportDirectoryName = reportDirectoryName,
                    Failed = failed,
                    InfoOnFailed = infoonfail
                });
            }
        }

        public event EventHandler<OnInitiateUserDownloadOfDataArgs> OnInitiateUserDownloadOfData;

        /// <summary>
        /// Hands the bytes to OnInitiateUserDownloadOfData subscribers. With no subscriber the call
        /// does nothing.
        /// </summary>
        public void InitiateUserDownloadOfData(string filename, byte[] bytes)
        {
            if (OnInitiateUserDownloadOfData != null)
            {
                OnInitiateUserDownloadOfData(this, new OnInitiateUserDownloadOfDataArgs()
                {
                    Filename = filename,
                    Filedata = bytes
                });
            }
        }

        /// <summary>
        /// When non-null, GetBlobTemplate uses these bytes in place of TemplateUrl. A TemplateBlob
        /// column in the data still replaces them.
        /// </summary>
        public byte[] InjectedExternalTemplate { get; set; }
        /// <summary>
        /// Supplies the file name when the data has no ReportFileName element. In the zip branch,
        /// its extension also replaces the report name's extension.
        /// </summary>
        public string InjectedNameIfMissing { get; set; }

        /// <summary>
        /// Returns false for an unknown view model, or when the view model requires a root object
        /// and vmroot has none. Otherwise it evaluates the access expression as a bool, subscribing
        /// the active subscriber to it. An empty expression grants access.
        /// </summary>
        public bool CanAccess(IObject vmroot, string viewModelName)
        {
            Handles.EcoSpace es = _sp.GetEcoService<IEcoSpaceService>() as Handles.EcoSpace;
            var vmdef = ViewModelDefinitionsInApplication.ViewModelFromName(viewModelName, es);
            if (vmdef == null)
                return false;
            string expr = vmdef.GetExpressionForAccess();
            if (vmdef.GetViewModelRequiresRootObject() && vmroot.AsObject == null)
                return false;
            if (!string.IsNullOrEmpty(expr))
            {
                ISubscriber sub = EcoServiceHelper.GetEcoService<IAutoSubscriptionService>(es).ActiveSubscriber;
                return EcoServiceHelper.GetEcoService<IOclService>(es).EvaluateAndSubscribe(vmroot, expr, sub, sub).GetValue<bool>();
            }
            return true;
        }
        /// <summary>
        /// The data XML drives everything here: it gives the file name, the directory, the template
        /// and the HTML choice. HTML templates are rendered through AsHtmlText, and OpenDocument
        /// zips are merged on disk. Any failure is rethrown with an "AsByteArray:" prefix.
        /// </summary>
        public byte[] AsByteArray(Eco.ObjectRepresentation.IObject vmroot, string viewModelName, out string reportFileName, out string reportDirectoryName)
        {
            try
            {
                Dictionary<string, string> labels;
                XDocument vmWithDataXDoc = GetDataAsXDoc(vmroot, viewModelName, out labels);

                reportFileName = "";
                if (vmWithDataXDoc.Root.Element(("ReportFileName")) != null)
                    reportFileName = vmWithDataXDoc.Root.Element("ReportFileName").Value;
                else
                {
                    reportFileName = InjectedNameIfMissing;
                    if (string.IsNullOrEmpty(InjectedNameIfMissing))
                        throw new Exception("Could not find column ReportFileName in viewmodel " + viewModelName + ", and no InjectedNameIfMissing");
                }

                var reportDirectoryNameElement = vmWithDataXDoc.Root.Element(("ReportDirectoryName"));
                reportDirectoryName = "";
                if(reportDirectoryNameElement != null &&reportDirectoryNameElement.Value!= null)
                    reportDirectoryName =reportDirectoryNameElement.Value;

                bool istemplatehtml = false;

                string suggestedextension;
                MemoryStream templateBlobStream = GetBlobTemplate(vmWithDataXDoc, out suggestedextension);

                // suggestedextension is only set when the template came from TemplateUrl, so
                // injected or blob templates count as HTML only through a TemplateIsHtml column.
                // That column overrides the guess, and bool.Parse throws on any value other than
                // true or false.
                istemplatehtml = suggestedextension == ".html" || suggestedextension == ".htm" || suggestedextension == ".xml";
                if (vmWithDataXDoc.Root.Element(("TemplateIsHtml")) != null)
                {
                    istemplatehtml = bool.Parse(vmWithDataXDoc.Root.Element("TemplateIsHtml").Value);
                }

                // Appends the template's extension when the name lacks it. For example, name
                // "Invoice" with template "a.ODT" becomes "Invoice.odt". "Invoice.ODT" is left
                // alone because the comparison lowercases it first.
                if (suggestedextension != null && Path.GetExtension(reportFileName).ToLower() != suggestedextension)
                {
                    reportFileName = reportFileName + suggestedextension;
                }

                Handles.EcoSpace es = _sp.GetEcoService<IEcoSpaceService>() as Handles.EcoSpace;
                var skipreplace = false;
                var taggedValueCollection = ViewModelDefinitionsInApplication.ViewModelFromName
                    (viewModelName, es).GetRootTaggedValues().TaggedValues;

                // The tag's default is istemplatehtml, so HTML reports skip the return and tab
                // replacement unless the tag says otherwise.
                if (taggedValueCollection.ValueForTagBoolean("SkipReplaceOfReturnAndTab", istemplatehtml))
                    skipreplace = true;

                byte[] dest=null;
                // A TemplateHtml column forces the text path even when the extension and the
                // TemplateIsHtml column do not mark the template as HTML.
                if (istemplatehtml || vmWithDataXDoc.Root.Element(("TemplateHtml")) != null)
                {
                    MemoryStream ms = new MemoryStream();
                    try
                    {
                        // AsHtmlText rebuilds the data XML and finds the template on its own. The
                        // stream opened above is only closed here, in the finally block.
                        string html = AsHtmlText(vmroot, viewModelName);

                        // Encoding.UTF8 makes StreamWriter write a byte-order mark, so the
                        // returned bytes begin with it. Disposing the writer also closes ms, but
                        // ToArray still works on a closed MemoryStream.
                        using (StreamWriter rdr = new StreamWriter(ms, System.Text.Encoding.UTF8))
                        {
                            rdr.Write(html);
                            rdr.Flush();
                            ms.Flush();
                            ms.Position = 0;
                        }
                        dest = ms.ToArray();
                        return dest;
                    }
                    finally
                    {
                        if (templateBlobStream != null)
                            templateBlobStream.Close();
                        ms.Close();
                    }
                }
                else
                {
                    if (templateBlobStream == null)
                        throw new Exception("AsByteArray: Must have TemplateUrl or TemplateBlob column in ViewModel. This must point to, or contain, a valid open document document.\r\n");
                    if (templateBlobStream.Length == 0)
                        throw new Exception("AsByteArray: The template stream was empty.\r\n");


                    // GetTempFileName creates an empty file at tempBaseFile, and the merge works
                    // on a second path ending in ".zip". The finally block deletes both files.
                    string tempBaseFile = Path.GetTempFileName();
                    string outputTempFile = tempBaseFile + ".zip";
                    try
                    {
                    // Rewinds because DownloadTemplateFromUrl leaves the stream positioned at its
                    // end. Without this, WriteTo would still copy everything, but any later reads
                    // would see nothing.
                    templateBlobStream.Position = 0;
                    FileStream filestream = new FileStream(outputTempFile, FileMode.Create);
                    templateBlobStream.WriteTo(filestream);
                    templateBlobStream.Close();
                    filestream.Close();

                    // For example, "Q1.odt" with InjectedNameIfMissing "x.ods" becomes "Q1.ods".
                    // The merge choice below then follows the new extension.
                    if (!string.IsNullOrEmpty(InjectedNameIfMissing))
                    { reportFileName = Path.GetFileNameWithoutExtension(reportFileName) + Path.GetExtension(InjectedNameIfMissing); }

                    var docment_postfix = Path.GetExtension(reportFileName).ToLower();

                    // Only .odt, .ods and .odp names get the data merged in. Any other extension
                    // returns the template bytes unchanged.
                    if (docment_postfix == ".odt" || docment_postfix == ".ods" || docment_postfix == ".odp")
                    {
                        ViewModelOpenDocumentReports odr = new ViewModelOpenDocumentReports();

                        // The merge rewrites the zip at outputTempFile in place. It receives the
                        // data XML as one unindented string, the metadata labels and the replace
                        // flag.
                        odr.MergeIntoTempZip(outputTempFile, vmWithDataXDoc.ToString(SaveOptions.DisableFormatting), labels, skipreplace);

                        odr.CleanForFree();
                    }
                    // Reads the file back before the finally block deletes it.
                    return System.IO.File.ReadAllBytes(outputTempFile);
                    }
                    finally
                    {
                        System.IO.File.Delete(outputTempFile);
                        System.IO.File.Delete(tempBaseFile);
                    }
                }
            }
            catch (Exception e)
            {
                // Errors from AsHtmlText arrive already wrapped, so their message carries both
                // prefixes. The original exception is kept as InnerException.
                throw new Exception("AsByteArray: Error producing Open document report " + e.Message, e);
            }
        }

        /// <summary>
        /// Picks the template source in order: injected bytes, then TemplateUrl. A TemplateBlob
        /// column then overrides either of them. Returns null when none of the three is present.
        /// </summary>
        private MemoryStream GetBlobTemplate(XDocument vmWithDataXDoc,out string suggestedextension)
        {
            MemoryStream templateBlobStream = null;
            suggestedextension = null;
            if (InjectedExternalTemplate != null)
            {
                templateBlobStream = new MemoryStream(InjectedExternalTemplate);
            }
            else if (vmWithDataXDoc.Root.Element(("TemplateUrl")) != null)
            {
                string templatePath = vmWithDataXDoc.Root.Element("TemplateUrl").Value;
                // The download goes through whichever IOpenDocumentService is registered in the
                // provider, which need not be this instance.
                IOpenDocumentService odr = _sp.GetEcoService<IOpenDocumentService>();
                if (odr == null)
                    throw new Exception("Must install IOpenDocumentService in EcoSpace to have the LoadTemplateFromWeb in this operator: AsByteArray  ");
                templateBlobStream = new MemoryStream();
                odr.DownloadTemplateFromUrl(templatePath, templateBlobStream);
                // The extension comes from the URL text, lowercased. For example, ".../Report.ODS"
                // gives ".ods".
                suggestedextension =Path.GetExtension(templatePath).ToLower();
            }
            // This is a separate if rather than an else if, so a blob always wins. If a URL was
            // also present, suggestedextension keeps the URL's extension.
            if (vmWithDataXDoc.Root.Element(("TemplateBlob")) != null)
            {
                templateBlobStream = new MemoryStream(Convert.FromBase64String(vmWithDataXDoc.Root.Element("TemplateBlob").Value));
            }
            return templateBlobStream;
        }

        private XDocument GetDataAsXDoc(Eco.ObjectRepresentation.IObject vmroot,string viewModelName,out Dictionary<string,string> metalabels)
        {
            Handles.EcoSpace es = _sp.GetEcoService<IEcoSpaceService>() as Handles.EcoSpace;

            // metalabels is filled by the XML builder and passed on to the merge as labels.
            XDocument vmWithDataXDoc = ViewModelXMLUtils.GetDataAsXml(es, vmroot, null, viewModelName, out metalabels);
            if (vmWithDataXDoc.Root == null)
                throw new Exception("AsByteArray: Missing root in XML created from viewmodel.");
            return vmWithDataXDoc;
        }

        /// <summary>
        /// Merges external data into the given template in place, so the caller's XDocument is
        /// changed. The result is that template serialized with formatting.
        /// </summary>
        public string ExpandAsHtmlTextExternalData(XDocument template, XDocument expanderdata, Dictionary<string, string> metalabels)
        {
            ViewModelOpenDocumentReports odr = new ViewModelOpenDocumentReports();
            odr.DoAllTheMerging(template, expanderdata, metalabels, true,true);
            odr.CleanForFree();
            return template.ToString(SaveOptions.None);
        }

        /// <summary>
        /// Prefers a TemplateHtml column over any template stream. It merges the data into the
        /// template and writes the result as tab-indented markup with no XML declaration. Errors
        /// are rethrown with an "AsHtmlText:" prefix.
        /// </summary>
        public string AsHtmlText(IObject vmroot, string viewModelName)
        {
            try
            {
                Dictionary<string, string> labels;
                XDocument vmWithDataXDoc = GetDataAsXDoc(vmroot, viewModelName, out labels);

                string suggestedextension;
                Stream templateBlobStream = GetBlobTemplate(vmWithDataXDoc, out suggestedextension);


                XDocument template;

                if (vmWithDataXDoc.Root.Element(("TemplateHtml")) != null)
                {
                    string rawtemplate = vmWithDataXDoc.Root.Element("TemplateHtml").Value;
                    // Wraps fragments so they parse under one root. For example,
                    // "<p>a</p><p>b</p>" becomes "<html><p>a</p><p>b</p></html>". Only the exact
                    // tags <html>, <root> and <body> are recognised, so "<html lang=...>" is still
                    // wrapped.
                    if(!rawtemplate.Contains("<html>") && !rawtemplate.Contains("<root>") && !rawtemplate.Contains("<body>"))
                        rawtemplate = "<html>" + rawtemplate + "</html>";
                    template = ViewModelOpenDocumentReports.StringToXDocument(rawtemplate);
                }
                else if (templateBlobStream != null)
                {
                    template = ViewModelOpenDocumentReports.StreamToXDocument(templateBlobStream);
                }
                else
                {
                    throw new Exception("Could not find Template using either TemplateUrl or TemplateHtml, check existence, check case ");
                }

                ViewModelOpenDocumentReports odr = new ViewModelOpenDocumentReports();
                // DoAllTheMerging changes template itself, and that changed document is what gets
                // written out below.
                odr.DoAllTheMerging(template, vmWithDataXDoc, labels, true, true);
                odr.CleanForFree();

                XmlWriterSettings xws = new XmlWriterSettings();
                xws.Indent = true;
                xws.IndentChars = "\t";
                xws.OmitXmlDeclaration = true;
                // The 5000 is only an initial capacity. The builder grows as needed.
                StringBuilder str = new StringBuilder(5000);
                using (XmlWriter xw = XmlWriter.Create(str, xws))
                {
                    template.WriteTo(xw);
                    xw.Flush();
                }
                return str.ToString();
            }
            catch (Exception e)
            {
                throw new Exception("AsHtmlText: Error producing HTML/XML report " + e.Message,e);
            }
        }

        private HttpClient _sharedHttpClient;
        /// <summary>
        /// Creates one HttpClient on first call and returns that same client on later calls for
        /// this service instance. The return type is object.
        /// </summary>
        public object GetSharedHttpClient()
        {
            if (_sharedHttpClient == null)
                _sharedHttpClient = new System.Net.Http.HttpClient();
            return _sharedHttpClient;
        }



        public event EventHandler<DownloadTemplateFromUrlArgs> OnDownloadTemplateFromUrl;
        /// <summary>
        /// With a handler attached, the handler must fill destStream, and empty output throws. That
        /// check reads Length, so the stream must support seeking. Without a handler, the whole
        /// file is fetched with WebClient and written at the stream's current position, leaving the
        /// position at the end.
        /// </summary>
        public void DownloadTemplateFromUrl(string filename, System.IO.Stream destStream)
        {
            if (OnDownloadTemplateFromUrl != null)
            {
                OnDownloadTemplateFromUrl(this, new DownloadTemplateFromUrlArgs()
                {
                    UrlToDownload = filename,
                    StreamToFill = destStream
                });
                if (destStream.Length == 0)
                {
                    throw new Exception("Unable to download report template " + filename + " check that you can access it from this server");
                }
            }
            else
            {
                try
                {
                    using (WebClient cl = new WebClient())
                    {
                        // Uses the static credentials when set, and the process's default
                        // credentials otherwise.
                        if (ViewModelOpenDocumentReports.CredentialsToInsteadOfDefault != null)
                            cl.Credentials = ViewModelOpenDocumentReports.CredentialsToInsteadOfDefault;
                        else
                            cl.UseDefaultCredentials = true;
                        byte[] data = cl.DownloadData(filename);
                        destStream.Write(data, 0, data.Length);
                    }
                }
                catch (WebException w)
                {
                    // HTTP failures map to messages: 404 becomes "not found", 401 becomes "no
                    // access", and any other status code is included in the message text.
                    if (w.Response is HttpWebResponse)
                    {
                        if ((w.Response as HttpWebResponse).StatusCode == HttpStatusCode.NotFound)
                        {
                            throw new Exception("File not found - has it moved?\r\n" + filename, w);
                        }
                        else if ((w.Response as HttpWebResponse).StatusCode == HttpStatusCode.Unauthorized)
                        {
                            throw new Exception("No access to file?\r\n" + filename, w);
                        }
                        throw new Exception((w.Response as HttpWebResponse).StatusCode + " ERROR accessing file:\r\n" + filename, w);
                    }
                    // Failures without an HTTP response, such as name resolution or connection
                    // errors, keep WebException's own message.
                    throw new Exception(w.Message + " ERROR accessing file:\r\n" + filename, w);
                }
            }
        }
    }
}
