/*
 * Fetches view metadata XML from the server and caches it per view name as ViewMeta objects.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace NorviRen.Turnkey.ClientCSharp;

public class ViewMetaService {
    readonly HttpClient _http;
    readonly Dictionary<string, ViewMeta> _viewMetas = new Dictionary<string, ViewMeta>();

    public ViewMetaService(HttpClient http) {
        _http = http;
    }

    public async Task<XDocument> GlobalActionsMeta() {
        // Not cached: each call requests the XML again, and a parse failure throws to the caller.
        var xmlUri = _http.BaseAddress?.ToString() + "Turnkey/GlobalActionsMeta2";
        Console.WriteLine("GlobalActionsMeta ask "+xmlUri);
        var response = await _http.GetStringAsync(xmlUri);
        XDocument xmlDoc = XDocument.Parse(response);
        return xmlDoc;
    }

    public void ClearAllForReload() {
        lock (_viewMetas)
            _viewMetas.Clear();
    }

    /// <summary>
    /// Checks the cache, then fetches outside the lock. A null document still yields a ViewMeta but
    /// is not cached, so the next call retries. When two calls fetch the same view, the first to
    /// add it wins and the other returns its own uncached instance.
    /// </summary>
    public async Task<ViewMeta> GetViewMetaForNamedView(string name) {
        lock (_viewMetas) {
            if (_viewMetas.TryGetValue(name, out var viewmeta))
                return viewmeta;
        }
        var doc = await GetViewMetaBlazorClientFromServer(name);
        var viewMeta = new ViewMeta(name, doc);
        if (doc != null) {
            lock (_viewMetas) {
                if (!_viewMetas.ContainsKey(name)) {
                    _viewMetas.Add(viewMeta.Name, viewMeta);
                }
            }
        }
        return viewMeta;
    }

    async Task<XDocument> GetViewMetaBlazorClientFromServer(string name) {
        lock (_viewMetas) {
            if (_viewMetas.TryGetValue(name, out var viewmeta))
                return viewmeta.Doc;
        }
        var xmlUri = _http.BaseAddress?.ToString() + "Turnkey/ViewMetaBlazorClient?view=";
        var response = await _http.GetStringAsync(xmlUri + name);
        // An unparseable response gives null instead of throwing; request errors from
        // GetStringAsync are not caught.
        try {
            XDocument xmlDoc = XDocument.Parse(response);
            return xmlDoc;
        }
        catch {
            return null;
        }
    }
}
