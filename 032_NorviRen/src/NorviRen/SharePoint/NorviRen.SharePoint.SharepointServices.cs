/*
 * Resolves SharePoint document IDs to file URLs, and reads file properties, version URLs and
 * version history through a site's REST and search endpoints. SharepointServicesAuth holds the
 * cookies or credentials and lazily builds one HttpClient that does not follow redirects. Every
 * request method in SharepointServicesImpl gets that same client from it. Several operations start
 * with DocIdToUrl, which asks the DocIdRedir page for a redirect and falls back to a search query.
 * They then split the URL with SeparateUrlIntoParts into host, site, folder path and file name,
 * and use those parts to build _api/Web/GetFileByServerRelativePath requests. Responses are parsed
 * as Atom/OData XML, and lookups that find nothing return an empty string.
 */
using Eco.ObjectRepresentation;
using Eco.Support;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.Json;
using System.Xml.Linq;

namespace NorviRen.SharePoint
{
    /// <summary>
    /// Carries the authentication state for SharePoint calls; the getters are internal, so callers
    /// outside the assembly can set these values but not read them.
    /// </summary>
    public class SharepointServicesAuth
    {
        public string AuthHeadervalue { internal get; set; }
        /// <summary>
        /// When not null, HttpClientNoRedirect uses this cookie jar and ignores Credentials.
        /// </summary>
        public CookieContainer CookieContainer { internal get; set; }
        /// <summary>
        /// Applied to the handler only when CookieContainer is null.
        /// </summary>
        public ICredentials Credentials { internal get; set; }
        /// <summary>
        /// Created on the first HttpClientNoRedirect call and returned by every later call, so
        /// changing CookieContainer or Credentials afterwards has no effect on it.
        /// </summary>
        HttpClient _HttpClientNoRedirect;

        /// <summary>
        /// Builds the handler from the cookie container or, failing that, from the credentials,
        /// turns automatic redirects off and caches the client. The url argument matters only on
        /// the first call, where a malformed value makes the Uri constructor throw.
        /// </summary>
        public HttpClient HttpClientNoRedirect(string url)
        {
            if (_HttpClientNoRedirect == null)
            {
                var uri = new Uri(url);
                var x = CookieContainer;

                HttpClientHandler h = null;
                if (x != null)
                    h = new HttpClientHandler()
                    {
                        UseCookies = true,
                        CookieContainer = x
                    };
                else
                {
                    h = new HttpClientHandler();
                    if (Credentials != null)
                        h.Credentials = Credentials;
                }
                // Redirects stay off so DocIdToUrl can see the 302 status and read the Location
                // header itself, instead of receiving the target page.
                h.AllowAutoRedirect = false;
                _HttpClientNoRedirect = new HttpClient(h);
            }
            return _HttpClientNoRedirect;
        }
    }

    /// <summary>
    /// For Extension support on an IEcoServiceProvider
    /// </summary>
    public class SharepointServicesImpl : ISharepointServices
    {
        public static void InstallAsService(IEcoServiceProvider sp)
        {
            // Each call registers a new instance; the class holds no state of its own, and all
            // authentication comes from the SharepointServicesAuth passed to each method.
            sp.RegisterEcoService<ISharepointServices>(new SharepointServicesImpl());
        }

        public SharepointServicesImpl()
        {
        }

        /// <summary>
        /// DocId is the id in a SharePoint docid reference - and this method takes the sharepoint owning site and the docid and returns the url at the sharepoint site 
        /// </summary>
        /// <param name="anysiteurl"></param>
        /// <param name="docid"></param>
        /// <returns></returns>
        public string DocIdToUrl(SharepointServicesAuth auth, string anysiteurl, string docid, bool allowEditUrl)
        {
            var url = GetDocRedirUrl(anysiteurl, docid);
            var client = auth.HttpClientNoRedirect(anysiteurl);
            var rez = client.GetAsync(url).Result;
            if (rez.StatusCode == HttpStatusCode.Found)
            {
                var res = rez.Headers.Location.ToString();
                // The redirect landed on the search results page, so the document address is taken
                // from the first hit of a dlcdocid search instead.
                if (res.Contains("15/OSSSearchResults.aspx?"))
                {
                    int numberofhits;
                    var thequery = "'dlcdocid:" + docid + "'";
                    var url2 = SearchGetPathToFirst(auth, anysiteurl, thequery, out numberofhits);
                    return url2;
                }
                else
                {
                    if (!allowEditUrl)
                    { //transform URL to view version
                        // A Location without a query string, or without a sourcedoc key, is
                        // returned unchanged below.
                        var u = new Uri(res);
                        if (!string.IsNullOrEmpty(u.Query))
                        {
                            // Uri.Query keeps its leading '?', so the first pair's key reads
                            // '?sourcedoc'; the EndsWith test below matches it either way.
                            var qsl = u.Query.Split(new char[] { '&' });
                            foreach (var qs in qsl)
                            {
                                var qsp = qs.Split(new char[] { '=' });
                                if (qsp.Count() == 2)
                                {
                                    if (qsp[0].ToLower().EndsWith("sourcedoc"))
                                    {
                                        var res3 = u.Scheme + "://" + u.Authority + qsp[1];
                                        return res3;
                                    }
                                }
                            }
                        }
                    }
                    return res;
                }
            }
            else if (rez.StatusCode == HttpStatusCode.OK)
            {
                var xx = rez.Content.ReadAsStringAsync().Result;
                // %22 is the URL-encoded double quote, so the ID is sent to search as a quoted
                // phrase.
                var theq = "'dlcdocid:%22" + docid + "%22'&Properties='EnforceDefaultQueryLanguage:true'&culture=2052";
                int numberofhits;
                var url3 = SearchGetPathToFirst(auth, anysiteurl, theq, out numberofhits);
                return url3;
            }
            else
                return "";
        }

        /// <summary>
        /// Runs a search for querytext, retrying once with a wildcard when nothing is found. It
        /// returns the document ID of the first hit's file via UrlToDocId, or an empty string when
        /// neither search yields a path.
        /// </summary>
        public string QueryToDocId(SharepointServicesAuth auth, string anysiteurl, string querytext, out int numberofhits)
        {
            numberofhits = 0;
            var client = auth.HttpClientNoRedirect(anysiteurl);
            var theq = "'" + querytext + "'";
            var url = SearchGetPathToFirst(auth, anysiteurl, theq, out numberofhits);
            if ((numberofhits == 0) && (theq.Length > 4))
            {
                // The last character of the text is replaced by a wildcard: querytext report is
                // first sent as 'report' and then as 'repor*'. The length test requires at least
                // three characters between the quotes.
                theq = theq.Substring(0, theq.Length - 2) + "*'";
                url = SearchGetPathToFirst(auth, anysiteurl, theq, out numberofhits);
            }
            if (!string.IsNullOrEmpty(url))
            {
                return UrlToDocId(auth, url);
            }
            else return "";
        }

        /// <summary>
        /// Resolves the docid to its view URL and builds the getpreview.ashx address for it under
        /// the file's site; the preview URL is only built, not fetched.
        /// </summary>
        public string DocPreview(SharepointServicesAuth auth, string anysiteurl, string docid)
        {
            string host, site, path, filename;
            var url = DocIdToUrl(auth, anysiteurl, docid, false);
            SeparateUrlIntoParts(auth, url, out host, out site, out path, out filename);
            var client = auth.HttpClientNoRedirect(anysiteurl);
            var urlpreview = host + site + "_layouts/15/getpreview.ashx?path=" + path + filename;
            return urlpreview;
        }

        /// <summary>
        /// Calls the search REST endpoint with theq inserted verbatim into the query string and
        /// reports the number of result rows through numberofhits. It returns the Path cell of the
        /// first row, or an empty string when any level of the result tree is missing.
        /// </summary>
        string SearchGetPathToFirst(SharepointServicesAuth auth, string anysiteurl, string theq, out int numberofhits)
        {
            numberofhits = 0;
            var client = auth.HttpClientNoRedirect(anysiteurl);
            var rescontent = client.GetStringAsync(anysiteurl + "/_api/search/query?querytext=" + theq + "&enablestemming=false").Result;
            if (!string.IsNullOrEmpty(rescontent))
            {
                var doc = XDocument.Parse(rescontent);
                // Every element of the search response is looked up in this OData data services
                // namespace.
                var atom = "http://schemas.microsoft.com/ado/2007/08/dataservices";
                var qprc = doc.Root.Element(XName.Get("PrimaryQueryResult", atom));
                if (qprc != null)
                {
                    var rr = qprc.Element(XName.Get("RelevantResults", atom));
                    if (rr != null)
                    {
                        var t = rr.Element(XName.Get("Table", atom));
                        if (t != null)
                        {
                            var rows = t.Element(XName.Get("Rows", atom));
                            if (rows != null)
                            {
                                // Counted before the first row is examined, so numberofhits is set
                                // even when that row has no Path cell.
                                numberofhits = rows.Nodes().Count();
                                var rel = rows.Element(XName.Get("element", atom));
                                if (rel != null)
                                {
                                    var cells = rel.Element(XName.Get("Cells", atom));
                                    if (cells != null)
                                    {
                                        var elements = cells.Elements(XName.Get("element", atom));
                                        foreach (var e in elements)
                                        {
                                            var key = e.Element(XName.Get("Key", atom));
                                            // Only the first row is inspected; its cells are
                                            // key/value pairs, and the first one whose Key is Path
                                            // supplies the URL.
                                            if (key != null && key.Value == "Path")
                                            {
                                                var val = e.Element(XName.Get("Value", atom));
                                                if (val != null)
                                                {
                                                    var url = val.Value;
                                                    return url; // done!
                                                }
                                            }
                                        }

                                    }
                                }
                            }
                        }
                    }
                }
            }

            return "";
        }

        static string GetDocRedirUrl(string anysiteurl, string docid)
        {
            var surl = anysiteurl + "/_layouts/15/DocIdRedir.aspx?ID=" + docid;
            surl = surl.Replace("//_layouts/", "/_layouts/");
            return surl;
        }

        /// <summary>
        /// Reads the document ID column of the list item behind url.
        /// </summary>
        public string UrlToDocId(SharepointServicesAuth auth, string url)
        {
            return UrlToProperty(auth, url, "OData__dlc_DocId");
        }

        /// <summary>
        /// Returns the named field of the list item that holds the file at url, read from the Atom
        /// entry of ListItemAllFields. A DocIdRedir URL is answered from its own query string
        /// without any request. An absent field or an empty response gives an empty string.
        /// </summary>
        private string UrlToProperty(SharepointServicesAuth auth, string url, string property)
        {
            string host, site, path, filename;
            SeparateUrlIntoParts(auth, url, out host, out site, out path, out filename);
            //propertyfrom ListItemAllFields
            if (filename.ToLower().Contains("docidredir.aspx"))
            { // read id
                var u = new Uri(url);

                // Splitting the query at '=' takes the text after the first '=': ?ID=ABC-12-3
                // gives ABC-12-3. A query without '=' falls through to the REST lookup below.
                var items = u.Query.Split(new char[] { '=' });
                if (items.Count() > 1)
                    return items[1];
            }

            var client = auth.HttpClientNoRedirect(url);
            // path already starts at the server root and includes the site, so path plus filename
            // is the server-relative file path that GetFileByServerRelativePath expects; site only
            // places the _api endpoint on the right site.
            var _url = host + site + "_api/Web/GetFileByServerRelativePath(decodedurl='" + path + filename + "')/ListItemAllFields";
            var content = client.GetStringAsync(_url).Result;
            if (!string.IsNullOrEmpty(content))
            {

                var doc = XDocument.Parse(content);
                XNamespace atom = "http://www.w3.org/2005/Atom";
                // The fields sit two levels under the Atom content element, inside its properties
                // child. The first child whose local name equals property wins, whatever its
                // namespace.
                var contents = doc.Root.Element(atom + "content");
                if (contents != null)
                {
                    foreach (var content2 in contents.Elements())
                    {
                        foreach (var content3 in content2.Elements())
                        {
                            if (content3.Name.LocalName == property)
                            {
                                return content3.Value;
                            }
                        }
                    }
                }
                return "";
            }
            else
                return "";
        }

        /// <summary>
        /// The file's current version label, read from the OData__UIVersionString field of the
        /// document's list item.
        /// </summary>
        public string GetCurrentVersion(SharepointServicesAuth auth, string anysiteurl, string docid)
        {
            var url = DocIdToUrl(auth, anysiteurl, docid, false);
            return UrlToProperty(auth, url, "OData__UIVersionString");
        }

        /// <summary>
        /// Lists the file's versions through the Versions endpoint and returns host and site
        /// followed by the Url of the entry whose VersionLabel equals versionlabel. An empty string
        /// means no entry matched.
        /// </summary>
        public string GetUrlToOpenVersion(SharepointServicesAuth auth, string anysiteurl, string docid, string versionlabel)
        {
            var url = DocIdToUrl(auth, anysiteurl, docid, false);
            string host, site, path, filename;
            SeparateUrlIntoParts(auth, url, out host, out site, out path, out filename);
            var client = auth.HttpClientNoRedirect(anysiteurl);
            string url3 = $"{host}{site}_api/Web/GetFileByServerRelativePath(decodedurl='{path}{filename}')/Versions";
            var content = client.GetStringAsync(url3).Result;

            if (!string.IsNullOrEmpty(content))
            {
                var doc = XDocument.Parse(content);
                XNamespace atom = "http://www.w3.org/2005/Atom";
                XNamespace m = "http://schemas.microsoft.com/ado/2007/08/dataservices/metadata";
                var ens = doc.Root.Elements(atom + "entry");
                if (ens != null)
                {
                    foreach (var en in ens)
                    {
                        var enc = en.Element(atom + "content");
                        if (enc != null)
                        {
                            string fileurl = "";
                            string versionlabel1 = "";
                            // VersionLabel and Url are both collected from the entry's metadata
                            // properties before comparing, so their order inside that element does
                            // not matter.
                            var p = enc.Element(m + "properties");
                            if (p != null)
                            {
                                foreach (var content3 in p.Elements())
                                {
                                    if (content3.Name.LocalName == "VersionLabel")
                                    {
                                        versionlabel1 = content3.Value;
                                    }
                                    else if (content3.Name.LocalName == "Url")
                                    {
                                        fileurl = content3.Value;
                                    }
                                }
                                if (versionlabel1 == versionlabel)
                                {
                                    // The label comparison is exact and case-sensitive, and the
                                    // first matching entry is returned.
                                    return ($"{host}{site}{fileurl}");
                                }
                            }
                        }
                    }
                }
            }
            return "";
        }

        public string GetUrlToOpenDocument(SharepointServicesAuth auth, string anysiteurl, string docid)
        {
            // Only builds the DocIdRedir address; no request is made, so the ID is not checked
            // here.
            return GetDocRedirUrl(anysiteurl, docid);
        }

        public string GetUrlToFolderFromDocId(SharepointServicesAuth auth, string anysiteurl, string docid)
        {
            try
            {
                string url = DocIdToUrl(auth, anysiteurl, docid, false);
                string host, site, path, filename;
                SeparateUrlIntoParts(auth, url, out host, out site, out path, out filename);
                var folderpath = path.TrimEnd(new char[] { '/' });
                var res = host + folderpath;
                return res;
            }
            catch (Exception e)
            {
                // Any failure, including HTTP and parsing errors, is rethrown as one exception
                // naming the docid. Only the original message text is carried over, not the
                // original exception object.
                throw new Exception("Unable to open document reference with docid:" + docid + " This can be any number of reasons; Logged In? Access?\r\n" + e.Message);
            }
        }

        /// <summary>
        /// Splits an absolute URL into scheme plus host, site prefix, folder path and file name. An
        /// empty URL leaves all four empty, and a non-absolute one makes the Uri constructor throw.
        /// </summary>
        public void SeparateUrlIntoParts(SharepointServicesAuth auth, string completeurl, out string host, out string site, out string path, out string filename)
        {
            site = "";
            path = "";
            filename = "";
            host = "";
            if (string.IsNullOrEmpty(completeurl))
                return;
            var u = new Uri(completeurl);
            host = u.Scheme + "://" + u.Host;
            // The site is taken as the first two path segments after the root, for example
            // "/sites/team/", or as the root "/" when only a library and file follow it; URLs
            // with fewer segments leave site, path and filename empty.
            if (u.Segments.Length > 2)
            {
                site = u.Segments.Length > 3 ? u.Segments[0] + u.Segments[1] + u.Segments[2] : u.Segments[0];
                filename = u.Segments[u.Segments.Length - 1];
                path = u.AbsolutePath.Replace(filename, "");
            }
        }

        /// <summary>
        /// Gets who changed and when
        /// </summary>
        /// <param name="anysiteurl"></param>
        /// <param name="docid"></param>
        /// <returns></returns>
        public Dictionary<string, string> GetDetailedHistoryFromDocId(SharepointServicesAuth auth, string anysiteurl, string docid)
        {
            // Builds one tab-separated line per version label: the label, the time, the editor's
            // e-mail and the check-in comment. The data comes from REST reads of the file, its
            // versions, its list item and the list item's versions, plus one user lookup per
            // distinct editor. whos, comments and times are all keyed by version label, and later
            // sources overwrite earlier values for the same label.
            var whos = new Dictionary<string, string>();
            var comments = new Dictionary<string, string>();
            var times = new Dictionary<string, string>();

            var url = DocIdToUrl(auth, anysiteurl, docid, false);
            string host, site, path, filename;
            SeparateUrlIntoParts(auth, url, out host, out site, out path, out filename);
            var client = auth.HttpClientNoRedirect(anysiteurl);

            string url1 = $"{host}{site}_api/Web/GetFileByServerRelativePath(decodedurl='{path}{filename}')";
            // All three reads happen before any check; an error status on any of them throws out
            // of the method through .Result.
            var content = client.GetStringAsync(url1).Result;
            string url3 = $"{host}{site}_api/Web/GetFileByServerRelativePath(decodedurl='{path}{filename}')/versions";
            string url2 = $"{host}{site}_api/Web/GetFileByServerRelativePath(decodedurl='{path}{filename}')/ListItemAllFields";
            var contentversions = client.GetStringAsync(url3).Result;
            var metadatafile = client.GetStringAsync(url2).Result;

            if (!string.IsNullOrEmpty(content))
            {
                string checkincomment = "";
                string currentversionlabel = "";
                string modifiedtime = "";

                // The file entry supplies the current version's label, check-in comment and
                // last-modified time. Without a label nothing else is read, and the result stays
                // empty.
                var doc = XDocument.Parse(content);
                XNamespace atom = "http://www.w3.org/2005/Atom";
                XNamespace d = "http://schemas.microsoft.com/ado/2007/08/dataservices";

                var contents = doc.Root.Element(atom + "content");
                if (contents != null)
                {
                    foreach (var content2 in contents.Elements())
                    {
                        foreach (var content3 in content2.Elements())
                        {
                            if (content3.Name.LocalName == "CheckInComment")
                                checkincomment = content3.Value;
                            if (content3.Name.LocalName == "UIVersionLabel")
                                currentversionlabel = content3.Value;
                            if (content3.Name.LocalName == "TimeLastModified")
                                modifiedtime = content3.Value;
                        }
                    }
                }
                if (!string.IsNullOrEmpty(currentversionlabel))
                {
                    comments[currentversionlabel] = checkincomment;
                    times[currentversionlabel] = modifiedtime;
                    string editorid = "";


                    if (!string.IsNullOrEmpty(metadatafile))
                    {
                        var docmetadata = XDocument.Parse(metadatafile);
                        var docmetadatacontent = docmetadata.Root.Element(atom + "content");
                        // The list item's Atom links include one titled Versions. Its relative
                        // href, appended to the site's _api address, gives the list item versions
                        // feed that carries Author and Editor lookup IDs.
                        foreach (var link in docmetadata.Root.Elements(atom + "link"))
                        {
                            var att = link.Attribute("title");
                            if (att != null && att.Value == "Versions")
                            {

                                editorid = host + site + "_api/" + link.Attribute("href").Value;
                                break;
                            }
                        }
                        if (!string.IsNullOrEmpty(editorid))
                        {
                            var checkincommitteraceces = client.GetStringAsync(editorid).Result;
                            if (!string.IsNullOrEmpty(checkincommitteraceces))
                            {
                                var docversions = XDocument.Parse(checkincommitteraceces);
                                foreach (var entry in docversions.Root.Elements(atom + "entry"))
                                {
                                    foreach (var item in entry.Elements(atom + "content").Elements())
                                    {
                                        var versionlabel = "";
                                        modifiedtime = "";
                                        var user = "";
                                        var author = "";
                                        foreach (var content2 in item.Elements())
                                        {
                                            if (content2.Name.LocalName == "Created")
                                                modifiedtime = content2.Value;
                                            else if (content2.Name.LocalName == "VersionLabel")
                                                versionlabel = content2.Value;
                                            else if (content2.Name.LocalName == "Author")
                                            {
                                                var authorlookup = content2.Element(d + "LookupId");
                                                if (authorlookup != null)
                                                    author = authorlookup.Value;
                                            }
                                            else if (content2.Name.LocalName == "Editor")
                                            {
                                                var editorlookup = content2.Element(d + "LookupId");
                                                if (editorlookup != null)
                                                    user = editorlookup.Value;
                                            }
                                        }
                                        // Editor wins over Author when both are present. Times
                                        // from this feed use the Created value and may be
                                        // overwritten again by the file versions feed below.
                                        if (versionlabel != null)
                                        {
                                            times[versionlabel] = modifiedtime;
                                            whos[versionlabel] = author;
                                            if (!string.IsNullOrEmpty(user))
                                                whos[versionlabel] = user;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // The file versions feed supplies check-in comments and Created times for
                    // earlier versions. Entries without a VersionLabel are skipped, and matching
                    // labels overwrite what the list item versions feed stored in times.
                    if(!string.IsNullOrEmpty(contentversions))
                    {
                        var docversions = XDocument.Parse(contentversions);
                        foreach (var entry in docversions.Root.Elements(atom + "entry"))
                        {
                            foreach (var item in entry.Element(atom + "content").Elements())
                            {
                                checkincomment = "";
                                string versionlabel = "";
                                modifiedtime = "";
                                foreach (var content2 in item.Elements())
                                {
                                    if (content2.Name.LocalName == "CheckInComment")
                                        checkincomment = content2.Value;
                                    else if (content2.Name.LocalName == "VersionLabel")
                                        versionlabel = content2.Value;
                                    else if (content2.Name.LocalName == "Created")
                                        modifiedtime = content2.Value;
                                }
                                if (versionlabel != "")
                                {
                                    comments[versionlabel] = checkincomment;
                                    times[versionlabel] = modifiedtime;
                                }
                            }
                        }
                    }
                }
                
            }
            {
                // Collects each distinct user lookup ID once, so each user is requested a single
                // time; the value is then replaced by the user's e-mail.
                var hackdict = new Dictionary<string, string>();
                foreach (var val in whos.Values)
                    hackdict[val] = "";
                // Loops over a copy of the keys because the body writes into hackdict.
                foreach (var user in hackdict.Keys.ToArray())
                {
                    string url4 = $"{host}{site}_api/Web/GetUserById({user})";
                    try
                    {

                        var usercontent = client.GetStringAsync(url4).Result;
                        if (!string.IsNullOrEmpty(usercontent))
                        {
                            var xuc = XDocument.Parse(usercontent);
                            XNamespace atom = "http://www.w3.org/2005/Atom";
                            XNamespace m = "http://schemas.microsoft.com/ado/2007/08/dataservices/metadata";
                            var contents = xuc.Root.Element(atom + "content");
                            if (contents != null)
                            {
                                var c2 = contents.Element(m + "properties");
                                foreach (var content2 in c2.Elements())
                                {
                                    if (content2.Name.LocalName == "Email")
                                        hackdict[user] = content2.Value;
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // A failed lookup stores a message in place of the e-mail instead of
                        // failing the whole history.
                        hackdict[user] = "Unable to lookup user " + user;
                    }
                }
                var res = new Dictionary<string, string>();
                foreach (var versionlabel in times.Keys)
                {
                    var utc = "";
                    if (whos.ContainsKey(versionlabel) && hackdict.ContainsKey(whos[versionlabel]))
                        utc = hackdict[whos[versionlabel]];
                    var comment = "";
                    if (comments.ContainsKey(versionlabel))
                        comment = comments[versionlabel];
                    // Only labels present in times appear in the result; for example, key 2.0 maps
                    // to 2.0, its time, the e-mail and the comment joined by tabs, and missing
                    // values become empty fields.
                    res[versionlabel] = versionlabel + "\t" + times[versionlabel] + "\t" + utc + "\t" + comment;
                }
                return res;
            }
        }
    }
}
