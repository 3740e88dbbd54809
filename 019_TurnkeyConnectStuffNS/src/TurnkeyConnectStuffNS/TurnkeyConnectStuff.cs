/*
 * Keeps one lazily created local ECO space, with a context-full HTTP client service registered in
 * it, and a static HttpClient shared by all callers. GetTurnkeyLocalModelEcoSpace creates the
 * space on first use. The registered service hands out whatever client
 * InstallHttpClientToUseInCommunicationWithPortal last stored, or null if none was installed.
 * WriteCookies puts a serialized cookie jar on the singleton object, and SaveTurnkeyLocales writes
 * pending changes to the database.
 */
namespace TurnkeyConnectStuffNS
{
    using System;
    using System.Linq;
    using Eco.Services;
    using System.Net.Http;
    using System.IO;

    public class TurnkeyConnectStuff
    {
        private static TurnkeyLocalModel.TurnkeyLocalModelEcoSpace _turnkeylocales;
        private static HttpClient _HttpClientToUseInCommunicationWithPortal;

        public static void EnsureContextFullHttpClientServiceInstalled() {
            System.Object h = null;
            // A new space is built, replacing the field, when none exists yet or when the existing
            // one returns no registered service.
            if (_turnkeylocales != null)
                h = _turnkeylocales.GetEcoService<IContextFullHttpClientService>();

            if (h == null) {
                _turnkeylocales = new TurnkeyLocalModel.TurnkeyLocalModelEcoSpace();
                _turnkeylocales.RegisterEcoService<IContextFullHttpClientService>(new TheIContextFullHttpClientService(_turnkeylocales));
                _turnkeylocales.Active = true;
                _turnkeylocales.AllowDeactivateDirty = true;
            }
        }

        public static TurnkeyLocalModel.TurnkeyLocalModelEcoSpace GetTurnkeyLocalModelEcoSpace()
        {
            EnsureContextFullHttpClientServiceInstalled();
            return _turnkeylocales;
        }

        /// <summary>
        /// Before the space exists this does nothing, so cookies stored by WriteCookies persist
        /// only if this runs afterwards.
        /// </summary>
        public static void SaveTurnkeyLocales() {
            if (_turnkeylocales != null)
                _turnkeylocales.UpdateDatabase();
        }
        public static void InstallHttpClientToUseInCommunicationWithPortal(HttpClient client)
        {
            TurnkeyConnectStuff._HttpClientToUseInCommunicationWithPortal = client;
        }
        public static HttpClient GetHttpClient()
        {
            return TurnkeyConnectStuff._HttpClientToUseInCommunicationWithPortal;
        }
        public static void WriteCookies(System.Net.CookieContainer cookieJar)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                try
                {
                    System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf
                    = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                    bf.Serialize(ms, cookieJar);
                    // Any failure here is caught below, including a null result from the singleton
                    // lookup, and leaves SavedCookie unchanged.
                    TurnkeyLocalModel.TurnkeyLocalSingleton ltls
                    = TurnkeyConnectStuff.GetTurnkeyLocalModelEcoSpace().Ocl.Evaluate("TurnkeyLocalSingleton.oclSingleton").GetValue<TurnkeyLocalModel.TurnkeyLocalSingleton>();
                    ltls.SavedCookie = Convert.ToBase64String(ms.ToArray());
                }
                catch (Exception exc)
                {
                    // Only the exception type is printed; the caller gets no signal that saving
                    // failed.
                    Console.Out.WriteLine("Problem writing cookies to disk: " + exc.GetType().ToString());
                }
            }
        }
    }

    public class TheIContextFullHttpClientService : IContextFullHttpClientService
    {
        Eco.ObjectRepresentation.IEcoServiceProvider _sp;
        public TheIContextFullHttpClientService(Eco.ObjectRepresentation.IEcoServiceProvider sp)
        {
            this._sp = sp;
        }
        #region IContextFullHttpClientService Members

        /// <summary>
        /// Closing does nothing, because the client belongs to TurnkeyConnectStuff and is shared by
        /// every request.
        /// </summary>
        public void CloseHttpClient(string sessionKey, object untypedHttpClient) {
        }

        /// <summary>
        /// The url, user and pwd are ignored; every request gets the same shared client and the
        /// same fixed session key.
        /// </summary>
        public void RequestHttpClient(string url, string user, string pwd, out object untypedHttpClient, out string sessionKey) {
            HttpClient client2 = TurnkeyConnectStuff.GetHttpClient();
            untypedHttpClient = client2;
            sessionKey = "portalturnkey";
        }
        #endregion
    }
}
