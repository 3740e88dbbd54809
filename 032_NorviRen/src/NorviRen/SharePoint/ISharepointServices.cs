/*
 * Declares operations on SharePoint documents addressed by document id: turning ids into URLs and
 * back, reading current versions and history, building URLs to open a version, document or folder,
 * searching, previewing, and splitting a URL into host, site, path and file name. Every operation
 * takes a SharepointServicesAuth first.
 */
using System.Collections.Generic;
using System.Net.Http;

namespace NorviRen.SharePoint
{
    public interface ISharepointServices
    {
        string DocIdToUrl(SharepointServicesAuth auth, string anysiteurl, string docid, bool allowEditUrl);
        string UrlToDocId(SharepointServicesAuth auth, string url);
        string GetCurrentVersion(SharepointServicesAuth auth, string anysiteurl, string docid);
        string GetUrlToOpenVersion(SharepointServicesAuth auth, string anysiteurl, string docid, string versionlabel);
        string GetUrlToOpenDocument(SharepointServicesAuth auth, string anysiteurl, string docid);
        string GetUrlToFolderFromDocId(SharepointServicesAuth auth, string anysiteurl, string docid);
        void SeparateUrlIntoParts(SharepointServicesAuth auth, string completeurl, out string host, out string site, out string path, out string filename);
        Dictionary<string, string> GetDetailedHistoryFromDocId(SharepointServicesAuth auth, string anysiteurl, string docid);
        /// <summary>
        /// Returns one document id and reports the total hit count separately through numberofhits.
        /// </summary>
        string QueryToDocId(SharepointServicesAuth auth, string anysiteurl, string querystring, out int numberofhits);
        string DocPreview(SharepointServicesAuth auth, string anysiteurl, string docid);
    }
}
