/*
 * Opens an HTTP client for a URL and credentials and returns it untyped, with a session key that
 * is passed back when closing it.
 */
using System.Net.Http;

namespace Eco.Services
{
    public interface IContextFullHttpClientService
    {
        void RequestHttpClient(string url, string user, string pwd,out object untypedHttpClient,out string sessionKey);
        void CloseHttpClient(string sessionKey, object untypedHttpClient);
    }
}
