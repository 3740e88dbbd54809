/*
 * Wraps Microsoft Graph calls for an Eco object model in which a SysGraphAPI object records the
 * status of the last call and owns the result rows, users and groups the calls create. Most
 * request methods first read the stored OpenIdConnect token of the linked SysUser and put it on
 * the HttpClient as a Bearer header. They then send the request and parse the body with
 * System.Text.Json. When the body has an error object, they pass that element to the
 * InfoToDecernIfWeNeedNewAccessToken argument and write its code to StatusFromLastOp. Successful
 * responses become new model objects; folder navigation deletes the existing rows first, while
 * listing, search and lookup only add. UpdateSysToken is the write side of token storage: it keeps
 * one token object per provider, optionally encrypts with SysTokenCryptSecret and saves the change
 * to the database.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http.Headers;
using System.Text;
using Encoding = System.Text.Encoding;
using System.Text.Json;
using System.Threading.Tasks;
using System.Net.Http;
using Newtonsoft.Json;
using Eco.Services;
using Eco.ObjectRepresentation;
using Eco.Support;
using Eco.UmlRt;

namespace NorviRen.Net.Http
{
    /// <summary>
    /// Holds no state apart from SysTokenCryptSecret: all members are static except
    /// UpdateOutlookCalender, and every result is stored in the model objects passed in.
    /// </summary>
    public class GraphAPISupport
    {
        /// <summary>
        /// Key for the stored tokens. When null or empty, UpdateSysToken stores tokens as given and
        /// GetSysToken returns them as stored. GetSysToken decrypts with whatever value is current,
        /// so the value in use when tokens are read must match the one in use when they were
        /// written.
        /// </summary>
        public static string SysTokenCryptSecret { get; set; }

        /// <summary>
        /// Reads the token object for one provider from the SysTokens list of a user object. The
        /// outputs start as empty strings and DateTime.MinValue, and stay so when the class has no
        /// SysTokens feature, the property is not an object list, or no entry has a matching
        /// Provider.
        /// </summary>
        public static void GetSysToken(Eco.ObjectRepresentation.IObject sysuserio, string provider, out string accesstoken, out string refreshtoken, out DateTime validuntil)
        {
            accesstoken = "";
            refreshtoken = "";
            validuntil = DateTime.MinValue;
            // Checks the model feature first, so user classes without token storage are skipped
            // and return the defaults.
            if (sysuserio.UmlClass.Features.GetItemByName("SysTokens") != null)
            {
                var sysTokens = sysuserio.Properties["SysTokens"] as IObjectList;
                if (sysTokens != null)
                {
                    Eco.ObjectRepresentation.IObject foundalreadyprovider = null;
                    foreach (var sysTokenIo in sysTokens)
                    {
                        // The first entry whose Provider matches is used. UpdateSysToken deletes
                        // later duplicates, so after an update there is one entry per provider.
                        if (sysTokenIo.Properties["Provider"].GetValue<string>() == provider)
                        {
                            foundalreadyprovider = sysTokenIo;
                            break;
                        }
                    }
                    if (foundalreadyprovider != null)
                    {
                        accesstoken = foundalreadyprovider.Properties["Access_Token"].GetValue<string>();
                        refreshtoken = foundalreadyprovider.Properties["Refresh_Token"].GetValue<string>();
                        validuntil = foundalreadyprovider.Properties["ValidUntil"].GetValue<DateTime>();
                        // Both tokens are decrypted only when a secret is set; ValidUntil is
                        // stored and returned unencrypted in either case.
                        if (!string.IsNullOrEmpty(SysTokenCryptSecret))
                        {
                            accesstoken = NorviRenEncrypt.DecryptString(SysTokenCryptSecret, accesstoken);
                            refreshtoken = NorviRenEncrypt.DecryptString(SysTokenCryptSecret, refreshtoken);
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Stores new tokens for a provider on the user object and writes the change to the
        /// database within the same call. The whole update runs inside the delegate passed to
        /// PerformTaskAsyncWaitUntilFinished on the user's async support service.
        /// </summary>
        public static void UpdateSysToken(Eco.ObjectRepresentation.IObject sysuserio, string provider, string accesstoken, string refreshtoken)
        {
            var service = EcoServiceHelper.GetAsyncSupportService(sysuserio);

            service.PerformTaskAsyncWaitUntilFinished(() =>
            {
                if (sysuserio.UmlClass.Features.GetItemByName("SysTokens") != null)
                {
                    var sysTokens = sysuserio.Properties["SysTokens"] as IObjectList;
                    if (sysTokens != null)
                    {
                        Eco.ObjectRepresentation.IObject foundalreadyprovider = null;
                        // Loops over a copy because Delete changes the list during the loop. The
                        // first matching entry is kept and every later entry with the same
                        // Provider is deleted, so at most one remains for this provider.
                        foreach (var sysTokenIo in sysTokens.ToArray())
                        {
                            if (sysTokenIo.Properties["Provider"].GetValue<string>() == provider)
                            {
                                if (foundalreadyprovider == null)
                                    foundalreadyprovider = sysTokenIo;
                                else
                                {
                                    sysTokenIo.Delete(); //delete whenever more then one
                                }
                            }
                        }
                        if (foundalreadyprovider == null)
                        {
                            // When the provider has no entry yet, a new one is appended; the null
                            // check below only guards against AddNew giving something that is not
                            // an IObject.
                            foundalreadyprovider = sysTokens.AddNew() as IObject;
                        }
                        if (foundalreadyprovider != null)
                        {
                            // Provider is written even on an existing entry, where it already
                            // holds the same value.
                            foundalreadyprovider.Properties["Provider"].SetValue<string>(provider);

                            //CRYPT STUFF
                            var crypted_accesstoken = accesstoken;
                            var crypted_refreshtoken = refreshtoken;
                            // Reads the stored refresh token, still in its encrypted form when a
                            // secret is in use, before it is overwritten.
                            var crypted_OldRefreshToken = foundalreadyprovider.Properties["Refresh_Token"].GetValue<string>();
                            if (!string.IsNullOrEmpty(SysTokenCryptSecret))
                            {
                                crypted_accesstoken = NorviRenEncrypt.EncryptString(SysTokenCryptSecret, accesstoken);
                                crypted_refreshtoken = NorviRenEncrypt.EncryptString(SysTokenCryptSecret, refreshtoken);
                                // If the stored refresh token decrypts to the same text as the new
                                // one, the old cipher text is kept, so an unchanged refresh token
                                // leaves the stored value as it was. A decrypt failure is
                                // swallowed and the freshly encrypted value is used.
                                if (!string.IsNullOrEmpty(crypted_OldRefreshToken))
                                {
                                    try
                                    {
                                        var decryptedreftoken = NorviRenEncrypt.DecryptString(SysTokenCryptSecret, crypted_OldRefreshToken);
                                        if (decryptedreftoken == refreshtoken)
                                        {
                                            crypted_refreshtoken = crypted_OldRefreshToken;
                                        }
                                    }
                                    catch
                                    { }
                                }
                            }
                            //END CRYPT STUFF
                            var maxminutes = DateTime.Now.AddMinutes(EcoServiceHelper.GetActionLanguageService(sysuserio).Evaluate(foundalreadyprovider, "self.GetValidMinutes").GetValue<int>());

                            foundalreadyprovider.Properties["Access_Token"].SetValue<string>(crypted_accesstoken);
                            foundalreadyprovider.Properties["Refresh_Token"].SetValue<string>(crypted_refreshtoken);
                            // ValidUntil becomes local time now plus the minutes returned by the
                            // action-language expression self.GetValidMinutes on the token object;
                            // with 60 minutes at 10:15 the stored value is 11:15.
                            foundalreadyprovider.Properties["ValidUntil"].SetValue<DateTime>(maxminutes);



                            // The database write is skipped when the state service does not report
                            // the token object as dirty.
                            if (EcoServiceHelper.GetEcoService<IStateService>(foundalreadyprovider.ServiceProvider).IsDirty(foundalreadyprovider))
                            {
                                var undosrv = EcoServiceHelper.GetEcoService<IUndoService>(foundalreadyprovider.ServiceProvider);
                                // Commits every open undo transaction and counts them, so
                                // UpdateDatabase runs with none open. The finally block then
                                // starts the same number again and restores the caller's nesting
                                // depth even if saving throws. With two nested transactions open,
                                // count reaches 2, both are committed and two new ones are
                                // started. The caller's earlier changes are committed by this step
                                // and are no longer part of the restarted transactions.
                                var count = 0;
                                while (undosrv.IsInTransaction)
                                {
                                    count++;
                                    undosrv.CommitTransaction();
                                }
                                try
                                {
                                    // Only the token object is passed to UpdateDatabase.
                                    EcoServiceHelper.GetPersistenceService(foundalreadyprovider.ServiceProvider).UpdateDatabase(foundalreadyprovider);
                                }
                                finally
                                {
                                    while (count > 0)
                                    {
                                        count--;
                                        undosrv.StartTransaction();
                                    }
                                }
                            }

                        }
                    }
                }
            });

        }

        /// <summary>
        /// Puts the OpenIdConnect access token of the SysUser linked to sysGraphApi on the client
        /// as the Bearer Authorization default header. The header then applies to every later
        /// request on that client. The token is used as stored; its ValidUntil is not checked here.
        /// </summary>
        public static void SetAccessTokenOnClient(System.Net.Http.HttpClient client, Eco.ObjectRepresentation.IObject sysGraphApi)
        {
            GetSysToken(sysGraphApi.Properties["SysUser"] as IObject, "OpenIdConnect", out string accesstoken, out string refreshtoken, out DateTime validuntil);
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", accesstoken);
        }

        /// <summary>
        /// Returns the decrypted OpenIdConnect tokens of the linked SysUser without touching any
        /// client; the expiry is read and dropped.
        /// </summary>
        public static void GetDecodedAccessAndRefreshTokenOnClient(Eco.ObjectRepresentation.IObject sysGraphApi, out string accesstoken, out string refreshtoken)
        {
            GetSysToken(sysGraphApi.Properties["SysUser"] as IObject, "OpenIdConnect", out accesstoken, out refreshtoken, out DateTime validuntil);
        }

        public static async Task<int> GetUsersFromGroup(
          HttpClient client,
          Eco.ObjectRepresentation.IObject sysGraphApi,
          string groupid, InfoToDecernIfWeNeedNewAccessToken infoToDecernIfWeNeedNewAccessToken)
        {
            return await GetUsersFromGroupInternal(client, sysGraphApi, groupid, false, "", infoToDecernIfWeNeedNewAccessToken);
        }

        /// <summary>
        /// Fetches one page of the member listing. The first call builds the group URL; later calls
        /// receive the complete nextLink URL in its place, so groupid is only passed along.
        /// </summary>
        private static async Task<int> GetUsersFromGroupInternal(
          HttpClient client,
          Eco.ObjectRepresentation.IObject sysGraphApi,
          string groupid,
          bool isNextPage,
          string nextpageurl, InfoToDecernIfWeNeedNewAccessToken infoToDecernIfWeNeedNewAccessToken)
        {
            // The header is set again for every page, so each page uses the token stored at that
            // moment.
            SetAccessTokenOnClient(client, sysGraphApi);
            string result = "ok";
            string query = $"https://graph.microsoft.com/v1.0/groups/{groupid}/members";
            if (isNextPage)
                query = nextpageurl;
            var request = new HttpRequestMessage(HttpMethod.Get, query);
            var response = await client.SendAsync(request);
            string content = await response.Content.ReadAsStringAsync();
            var yourObject = System.Text.Json.JsonDocument.Parse(content);
            JsonElement error;
            // Failure is detected from the body, not the HTTP status: a root with an error
            // property counts as failed, and its code becomes StatusFromLastOp. JsonDocument.Parse
            // throws on a body that is not JSON, and GetProperty("code") throws if the error
            // object has no code.
            if (yourObject.RootElement.TryGetProperty("error", out error))
            {
                infoToDecernIfWeNeedNewAccessToken.JsonElementFromError = error;
                sysGraphApi.Properties["StatusFromLastOp"].SetValue<string>(error.GetProperty("code").GetString());
                return -1;
            }
            JsonElement nextlink;
            bool hasnextlink = yourObject.RootElement.TryGetProperty("@odata.nextLink", out nextlink);

            // GetProperty throws KeyNotFoundException when a body without an error also lacks the
            // value array.
            var hitslist = yourObject.RootElement.GetProperty("value");
            foreach (var hit in hitslist.EnumerateArray())
            {
                // Objects are created before the count is checked, and earlier results on
                // sysGraphApi are not removed, so repeated calls add users alongside the old ones.
                CreateSysGraphAPIResultUser(sysGraphApi, hit);
            }
            if (hitslist.GetArrayLength() > 0)
            {
                sysGraphApi.Properties["StatusFromLastOp"].SetValue<string>("ok");
                int resfromnextpage = 0;
                // Recursion happens only after a non-empty page. Counts add up across pages: pages
                // of 100, 100 and 37 entries return 237. StatusFromLastOp ends with whatever the
                // last page fetched wrote.
                if (hasnextlink && !string.IsNullOrEmpty(nextlink.GetString()))
                {
                    resfromnextpage = await GetUsersFromGroupInternal(
                      client, sysGraphApi, groupid, true, nextlink.GetString(), infoToDecernIfWeNeedNewAccessToken);
                }
                return hitslist.GetArrayLength() + resfromnextpage;
            }
            sysGraphApi.Properties["StatusFromLastOp"].SetValue<string>("Not found");
            return 0;
        }

        /// <summary>
        /// Lists the directory objects a user is a member of and adds a SysGraphAPIGroup per entry,
        /// with the same paging and return values as GetUsersFromGroup. userprincipal is inserted
        /// into the path as given, without escaping.
        /// </summary>
        public static async Task<int> GetGroups(
          HttpClient client,
          Eco.ObjectRepresentation.IObject sysGraphApi,
          string userprincipal, InfoToDecernIfWeNeedNewAccessToken infoToDecernIfWeNeedNewAccessToken)
        {
            return await GetGroupsInternal(client, sysGraphApi, userprincipal, false, "", infoToDecernIfWeNeedNewAccessToken);
        }

        private static async Task<int> GetGroupsInternal(
          HttpClient client,
          Eco.ObjectRepresentation.IObject sysGraphApi,
          string userprincipal,
          bool isNextPage,
          string nextpageurl, InfoToDecernIfWeNeedNewAccessToken infoToDecernIfWeNeedNewAccessToken)
        {
            SetAccessTokenOnClient(client, sysGraphApi);
            string result = "ok";
            string query = $"https://graph.microsoft.com/v1.0/users/{userprincipal}/memberOf";
            if (isNextPage)
                query = nextpageurl;
            var request = new HttpRequestMessage(HttpMethod.Get, query);
            var response = await client.SendAsync(request);
            string content = await response.Content.ReadAsStringAsync();
            var yourObject = System.Text.Json.JsonDocument.Parse(content);
            JsonElement error;
            if (yourObject.RootElement.TryGetProperty("error", out error))
            {
                infoToDecernIfWeNeedNewAccessToken.JsonElementFromError = error;
                sysGraphApi.Properties["StatusFromLastOp"].SetValue<string>(error.GetProperty("code").GetString());
                return -1;
            }
            JsonElement nextlink;
            bool hasnextlink = yourObject.RootElement.TryGetProperty("@odata.nextLink", out nextlink);

            var hitslist = yourObject.RootElement.GetProperty("value");
            foreach (var hit in hitslist.EnumerateArray())
            {
                // Every memberOf entry is mapped as a group whatever its type; GetPropAndAssign
                // skips fields that the entry lacks.
                CreateSysGraphAPIGroup(sysGraphApi, hit);
            }
            if (hitslist.GetArrayLength() > 0)
            {
                sysGraphApi.Properties["StatusFromLastOp"].SetValue<string>("ok");
                int resfromnextpage = 0;
                if (hasnextlink && !string.IsNullOrEmpty(nextlink.GetString()))
                {
                    resfromnextpage = await GetGroupsInternal(
                      client, sysGraphApi, userprincipal, true, nextlink.GetString(), infoToDecernIfWeNeedNewAccessToken);
                }
                return hitslist.GetArrayLength() + resfromnextpage;
            }
            sysGraphApi.Properties["StatusFromLastOp"].SetValue<string>("Not found");
            return 0;
        }

        /// <summary>
        /// Lists users and adds a SysGraphAPIResultUser per user, with paging and return values as
        /// in GetUsersFromGroup. A null or empty startingWith lists all users; otherwise only users
        /// whose userPrincipalName starts with it are listed.
        /// </summary>
        public static async Task<int> GetUsers(HttpClient client, 
                                               Eco.ObjectRepresentation.IObject sysGraphApi, 
                                               string startingWith,
                                               InfoToDecernIfWeNeedNewAccessToken infoToDecernIfWeNeedNewAccessToken)
        {
            return await GetUsersInternal(client, sysGraphApi, startingWith, false, "", infoToDecernIfWeNeedNewAccessToken);
        }

        private static async Task<int> GetUsersInternal(
          HttpClient client,
          Eco.ObjectRepresentation.IObject sysGraphApi,
          string startingWith,
          bool isNextPage,
          string nextpageurl, InfoToDecernIfWeNeedNewAccessToken infoToDecernIfWeNeedNewAccessToken)
        {
            SetAccessTokenOnClient(client, sysGraphApi);
            string result = "ok";
            string query = "https://graph.microsoft.com/v1.0/users";
            // Single quotes are doubled as OData string literals require, and then the whole
            // expression is percent-encoded. For startingWith "o'n" the expression is
            // startswith(userPrincipalName, 'o''n') before encoding. On later pages the nextLink
            // replaces the whole URL.
            if (!string.IsNullOrEmpty(startingWith))
                query = query + "?$filter=" + Uri.EscapeDataString($"startswith(userPrincipalName, '{startingWith.Replace("'", "''")}')");
            if (isNextPage)
                query = nextpageurl;
            var request = new HttpRequestMessage(HttpMethod.Get, query);
            var response = await client.SendAsync(request);
            string content = await response.Content.ReadAsStringAsync();
            var yourObject = JsonDocument.Parse(content);
            JsonElement error = new JsonElement();
            if (yourObject.RootElement.TryGetProperty("error", out error))
            {
                infoToDecernIfWeNeedNewAccessToken.JsonElementFromError = error;
                sysGraphApi.Properties["StatusFromLastOp"].SetValue<string>(error.GetProperty("code").GetString());
                return -1;
            }
            JsonElement nextlink;
            bool hasnextlink = yourObject.RootElement.TryGetProperty("@odata.nextLink", out nextlink);
            var hitslist = yourObject.RootElement.GetProperty("value");
            foreach (var hit in hitslist.EnumerateArray())
            {
                CreateSysGraphAPIResultUser(sysGraphApi, hit);
            }
            if (hitslist.GetArrayLength() > 0)
            {
                sysGraphApi.Properties["StatusFromLastOp"].SetValue<string>("ok");
                int resfromnextpage = 0;
                if (hasnextlink && !string.IsNullOrEmpty(nextlink.GetString()))
                {
                    resfromnextpage = await GetUsersInternal(
                      client, sysGraphApi, startingWith, true, nextlink.GetString(), infoToDecernIfWeNeedNewAccessToken);
                }
                return hitslist.GetArrayLength() + resfromnextpage;
            }
            sysGraphApi.Properties["StatusFromLastOp"].SetValue<string>("Not found");
            return 0;
        }

        /// <summary>
        /// Runs a search over driveItem entities and adds a SysGraphAPIResultRow per hit in the
        /// first hits container. Returns the hit count. It returns -1 both for a service error and
        /// for a container without a hits property; StatusFromLastOp tells them apart with the
        /// error code or "Not found".
        /// </summary>
        public static async Task<int> Search(
          HttpClient client,
          Eco.ObjectRepresentation.IObject sysGraphApi,
          string searchstring,
          bool swallowerrors, InfoToDecernIfWeNeedNewAccessToken infoToDecernIfWeNeedNewAccessToken)
        {
            SetAccessTokenOnClient(client, sysGraphApi);

            string searchquery = searchstring;
            var result = "ok";
            // Serializes to
            // {"requests":[{"entityTypes":["driveItem"],"query":{"queryString":...}}]}, with
            // searchstring passed unchanged as the query text.
            var searchRequest = new
            {
                requests = new[]
                {
                    new
                    {
                        entityTypes = new[] { "driveItem" },
                        query = new { queryString = searchquery }
                    }
                }
            };
            string query = JsonConvert.SerializeObject(searchRequest);
            var request = new HttpRequestMessage(HttpMethod.Post, "https://graph.microsoft.com/v1.0/search/query");
            request.Content = new StringContent(query, Encoding.UTF8, "application/json");//CONTENT-TYPE header
            var response = await client.SendAsync(request);

            string content = await response.Content.ReadAsStringAsync();
            var yourObject = System.Text.Json.JsonDocument.Parse(content);
            JsonElement root = yourObject.RootElement;
            JsonElement error;
            if (root.TryGetProperty("error", out error))
            {
                infoToDecernIfWeNeedNewAccessToken.JsonElementFromError = error;
                root = error.GetProperty("code");
                var errcode = root.GetString();
                sysGraphApi.Properties["StatusFromLastOp"].SetValue<string>(errcode);
                return -1;
            }

            // Only value[0].hitsContainers[0] is read; indexing throws if either array is empty,
            // and no paging fields are sent or read, so only the hits in this response are used.
            root = yourObject.RootElement;
            root = root.GetProperty("value");
            root = root[0];
            root = root.GetProperty("hitsContainers");
            JsonElement hitscontainer = root[0];
            JsonElement hitsJsonElement;
            // The fields read below, except parentReference.id, are read with GetProperty, which
            // throws KeyNotFoundException if a hit lacks any of them. These are webUrl, id,
            // parentReference.driveId, name, fileSystemInfo.lastModifiedDateTime,
            // lastModifiedBy.user.displayName, size, rank and @odata.type.
            if (hitscontainer.TryGetProperty("hits", out hitsJsonElement))
            {
                var list = hitscontainer.GetProperty("hits");
                foreach (var item in list.EnumerateArray())
                {
                    root = item.GetProperty("resource");
                    root = root.GetProperty("webUrl");
                    var weburl = root.GetString();

                    var resource = item.GetProperty("resource");
                    root = resource.GetProperty("id");
                    var id = root.GetString();

                    root = resource.GetProperty("parentReference");
                    root = root.GetProperty("driveId");
                    var driveid = root.GetString();

                    string parentid = "";
                    root = resource.GetProperty("parentReference");
                    JsonElement parentidElement;
                    if (root.TryGetProperty("id", out parentidElement))
                        parentid = parentidElement.GetString();

                    root = resource.GetProperty("name");
                    var name = root.GetString();

                    root = resource.GetProperty("fileSystemInfo");
                    root = root.GetProperty("lastModifiedDateTime");
                    var changetime = root.GetDateTime();

                    root = resource.GetProperty("lastModifiedBy");
                    root = root.GetProperty("user");
                    root = root.GetProperty("displayName");
                    var changer = root.GetString();

                    root = resource.GetProperty("size");
                    var size = root.GetInt64();

                    root = item.GetProperty("rank");
                    var rank = root.GetInt32();

                    root = resource.GetProperty("@odata.type");
                    var dtype = root.GetString();

                    // A default JsonElement has ValueKind Undefined, so search rows get no field
                    // child rows; they also get a null document id and version, and IsFolder
                    // false.
                    JsonElement fieldsJsonElement = new JsonElement();

                    Eco.ObjectRepresentation.IObject rowtooperateon =
                      CreateSearchRowAndAdd(sysGraphApi, weburl, id, driveid, name, rank, dtype, null, null, false, parentid, fieldsJsonElement);
                }
                sysGraphApi.Properties["StatusFromLastOp"].SetValue<string>("ok");
                return list.GetArrayLength();
            }
            sysGraphApi.Properties["StatusFromLastOp"].SetValue<string>("Not found");
            return -1;//special meaning for "No results"
        }

        /// <summary>
        /// Creates a SysGraphAPIGroup through the object factory, links it to sysGraphApi through
        /// its SysGraphAPI property and copies the listed Graph group fields into properties with
        /// the same names.
        /// </summary>
        private static Eco.ObjectRepresentation.IObject CreateSysGraphAPIGroup(
          Eco.ObjectRepresentation.IObject sysGraphApi,
          JsonElement jsonelem)
        {
            IObjectInstance fromjson = EcoServiceHelper.GetObjectFactoryService(sysGraphApi).CreateNewObject("SysGraphAPIGroup");
            fromjson.Properties["SysGraphAPI"].Assign(sysGraphApi);
            GetPropAndAssign(fromjson, jsonelem, "id");
            GetPropAndAssign(fromjson, jsonelem, "deletedDateTime");
            GetPropAndAssign(fromjson, jsonelem, "createdDateTime");
            GetPropAndAssign(fromjson, jsonelem, "description");
            GetPropAndAssign(fromjson, jsonelem, "displayName");
            GetPropAndAssign(fromjson, jsonelem, "expirationDateTime");
            GetPropAndAssign(fromjson, jsonelem, "mailEnabled");
            GetPropAndAssign(fromjson, jsonelem, "mailNickname");
            GetPropAndAssign(fromjson, jsonelem, "onPremisesDomainName");
            GetPropAndAssign(fromjson, jsonelem, "onPremisesLastSyncDateTime");
            GetPropAndAssign(fromjson, jsonelem, "renewedDateTime");
            GetPropAndAssign(fromjson, jsonelem, "securityEnabled");
            return fromjson;
        }

        /// <summary>
        /// Works like CreateSysGraphAPIGroup for a SysGraphAPIResultUser, copying the user profile
        /// fields and the Graph id into properties with the same names.
        /// </summary>
        private static Eco.ObjectRepresentation.IObject CreateSysGraphAPIResultUser(
          Eco.ObjectRepresentation.IObject sysGraphApi,
          JsonElement jsonelem)
        {
            IObjectInstance fromjson = EcoServiceHelper.GetObjectFactoryService(sysGraphApi).CreateNewObject("SysGraphAPIResultUser");
            fromjson.Properties["SysGraphAPI"].Assign(sysGraphApi);
            GetPropAndAssign(fromjson, jsonelem, "displayName");
            GetPropAndAssign(fromjson, jsonelem, "givenName");
            GetPropAndAssign(fromjson, jsonelem, "jobTitle");
            GetPropAndAssign(fromjson, jsonelem, "mail");
            GetPropAndAssign(fromjson, jsonelem, "mobilePhone");
            GetPropAndAssign(fromjson, jsonelem, "officeLocation");
            GetPropAndAssign(fromjson, jsonelem, "surname");
            GetPropAndAssign(fromjson, jsonelem, "userPrincipalName");
            GetPropAndAssign(fromjson, jsonelem, "id");
            return fromjson;
        }

        /// <summary>
        /// Copies one JSON field into the model property of the same name. Nothing is written when
        /// the lookup gives null, the JSON lacks the key, or the value is JSON null, so the
        /// property keeps its earlier value. The conversion follows the property type with Nullable
        /// stripped. String, bool and DateTime are handled and any other type is skipped. For
        /// "mailEnabled": true on a bool? property the value becomes true; for "deletedDateTime":
        /// null nothing is written. GetBoolean and GetDateTime throw when the JSON value does not
        /// fit.
        /// </summary>
        private static void GetPropAndAssign(
          IObjectInstance row,
          JsonElement jsonelem,
          string v)
        {
            var theprop = row.Properties[v];
            JsonElement valueelem;
            if (theprop != null &&
                jsonelem.TryGetProperty(v, out valueelem) &&
                valueelem.ValueKind != System.Text.Json.JsonValueKind.Null)
            {
                if (TypeSupport.StripNullable(theprop.UmlType.ObjectType) == typeof(string))
                    theprop.AsObject = valueelem.GetString();
                else if (TypeSupport.StripNullable(theprop.UmlType.ObjectType) == typeof(bool))
                    theprop.AsObject = valueelem.GetBoolean();
                else if (TypeSupport.StripNullable(theprop.UmlType.ObjectType) == typeof(DateTime))
                    theprop.AsObject = valueelem.GetDateTime();
            }
        }

        private static Eco.ObjectRepresentation.IObject CreateSearchRowAndAdd(
          Eco.ObjectRepresentation.IObject sysGraphApi, string weburl, string id, string driveid, string name,
          int rank, string dtype, string sharepointdocid, string versionnumber, bool isFolder, string parentid, JsonElement fieldsJsonElement)
        {
            var newrow = EcoServiceHelper.GetObjectFactoryService(sysGraphApi).CreateNewObject("SysGraphAPIResultRow");
            newrow.Properties["SysGraphAPI"].Assign(sysGraphApi);
            newrow.Properties["Rank"].AsObject = rank;
            newrow.Properties["WebUrl"].AsObject = weburl;
            newrow.Properties["Name"].AsObject = name;
            newrow.Properties["ItemId"].AsObject = id;
            newrow.Properties["DriveId"].AsObject = driveid;
            newrow.Properties["Type"].AsObject = dtype;
            newrow.Properties["SharepointDocId"].AsObject = sharepointdocid;
            newrow.Properties["VersionNumber"].AsObject = versionnumber;
            newrow.Properties["IsFolder"].AsObject = isFolder;
            newrow.Properties["ParentItemId"].AsObject = parentid;
            var prop = newrow.UmlClass.AllStructuralFeatures.GetItemByName("SysGraphAPIResultRowFields");
            // Field rows are added only when the model has a SysGraphAPIResultRowFields member
            // whose value is an object list provider and fieldsJsonElement is a JSON object. Each
            // field becomes a child with Name and Value. Value is JsonElement.ToString, which
            // gives a string's plain text and raw JSON for anything else, so
            // {"Title":"Report","Size":12} yields (Title, Report) and (Size, 12).
            if (prop != null && newrow.Properties[prop].AsObject is IObjectListProvider)
            {
                var row = newrow.Properties[prop].AsObject as IObjectListProvider;

                if (fieldsJsonElement.ValueKind == JsonValueKind.Object)
                {
                    foreach (var item in fieldsJsonElement.EnumerateObject())
                    {
                        Eco.ObjectRepresentation.IObject rowtooperateon = row.AsIObjectList.AddNew() as IObject;
                        rowtooperateon.Properties["Name"].AsObject = item.Name;
                        rowtooperateon.Properties["Value"].AsObject = item.Value.ToString();
                    }
                }
            }

            return newrow;
        }

        /// <summary>
        /// Sends a GET and parses the body as JSON whatever the HTTP status, so callers find
        /// failures by looking for an error property. A network failure or a body that is not JSON
        /// surfaces as an exception from this method.
        /// </summary>
        async static Task<JsonDocument> RunTheQuery(HttpClient client, string queryUrl)
        {
            HttpResponseMessage response;
            try
            {
                var request = new HttpRequestMessage(HttpMethod.Get, queryUrl);
                response = await client.SendAsync(request);
                string content = await response.Content.ReadAsStringAsync();
                var json = JsonDocument.Parse(content);
                return json;
            }
            catch(Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Resolves a sharing or item URL to its drive item through the shares endpoint and adds
        /// one row for it, with its list item fields as child rows. Returns the row, or null with
        /// the error code in StatusFromLastOp.
        /// </summary>
        public static async Task<Eco.ObjectRepresentation.IObject> LookUpFromUrl(HttpClient httpClient, Eco.ObjectRepresentation.IObject sysGraphApi, string url, InfoToDecernIfWeNeedNewAccessToken infoToDecernIfWeNeedNewAccessToken)
        {
            SetAccessTokenOnClient(httpClient, sysGraphApi);
            string result = "";
            // Builds the share id that the shares endpoint expects. The URL's UTF-8 bytes are
            // base64-encoded, trailing '=' are removed, '/' becomes '_' and '+' becomes '-', and
            // the result is prefixed with "u!". A base64 text of "ab+c/d==" gives "u!ab-c_d".
            var base64Value = Convert.ToBase64String(Encoding.UTF8.GetBytes(url));
            var encodedUrl = "u!" + base64Value.TrimEnd(new char[] { '=' }).Replace('/', '_').Replace('+', '-');
            // Expanding listItem and its fields in the same response is required, because
            // ExtractItemDataAndAddRow reads them with GetProperty.
            var queryUrl = "https://graph.microsoft.com/v1.0/shares/" + encodedUrl + "/driveItem?$expand=listItem($expand=fields)";
            JsonDocument json = await RunTheQuery(httpClient, queryUrl);
            JsonElement error;
            if (json.RootElement.TryGetProperty("error", out error))
            {
                infoToDecernIfWeNeedNewAccessToken.JsonElementFromError = error;
                result = error.GetProperty("code").GetString();
                sysGraphApi.Properties["StatusFromLastOp"].SetValue<string>(result);
                return null;
            }
            var row = ExtractItemDataAndAddRow(sysGraphApi, json.RootElement);
            sysGraphApi.Properties["StatusFromLastOp"].SetValue<string>("ok");
            return row;

        }

        /// <summary>
        /// Turns one driveItem JSON object with an expanded listItem and fields into a row. webUrl
        /// comes from the item, or else from its listItem. driveId, id and listItem.fields are
        /// required and throw KeyNotFoundException if missing, while parentReference.id is
        /// optional.
        /// </summary>
        private static IObject ExtractItemDataAndAddRow(Eco.ObjectRepresentation.IObject sysGraphApi, JsonElement json)
        {
            JsonElement root;
            var weburl = "";
            if (json.TryGetProperty("webUrl", out root))
                weburl = root.GetString();
            else
            {
                root = json.GetProperty("listItem");
                if (root.TryGetProperty("webUrl", out root))
                    weburl = root.GetString();
            }

            root = json.GetProperty("parentReference");
            root = root.GetProperty("driveId");
            var driveid = root.GetString();

            root = json.GetProperty("id");
            var id = root.GetString();

            string parentid = "";
            root = json.GetProperty("parentReference");
            if (root.TryGetProperty("id", out JsonElement parentidElement))
                parentid = parentidElement.GetString();

            string parentpath = "";
            root = json.GetProperty("parentReference");
            if (root.TryGetProperty("path", out JsonElement parentpathElement))
                parentpath = parentpathElement.GetString();

            string sharepointdocid = "";
            string listitemid = "";
            string name = "";
            string version = "";
            // Folders are recognised only by the presence of a folder property; its content is not
            // read.
            bool isFolder = json.TryGetProperty("folder", out JsonElement folderElem);
            root = json.GetProperty("listItem");
            var fieldHolder = root.GetProperty("fields");
            root = json.GetProperty("listItem");
            root = root.GetProperty("fields");
            // Scans the fields for a few names. _dlc_DocIdUrl.Description gives the document id,
            // LinkFilename gives the name and _UIVersionString gives the version. A missing field
            // leaves its value empty, so an item without LinkFilename gets an empty Name.
            foreach (var fld in root.EnumerateObject())
            {
                if (fld.Name == "_dlc_DocIdUrl")
                {
                    root = fld.Value;
                    root = root.GetProperty("Description");
                    sharepointdocid = root.GetString();
                }
                else if (fld.Name == "id")
                {
                    root = fld.Value;
                    listitemid = root.GetString();
                }
                else if (fld.Name == "LinkFilename")
                {
                    root = fld.Value;
                    name = root.GetString();
                }
                else if (fld.Name == "_UIVersionString")
                {
                    root = fld.Value;
                    version = root.GetString();
                }
            }


            // The whole fields object is passed on, so every field, including those read above,
            // also becomes a child row.
            Eco.ObjectRepresentation.IObject rowtooperateon = CreateSearchRowAndAdd(sysGraphApi, weburl, id, driveid, name, -1, "", sharepointdocid, version, isFolder, parentid, fieldHolder);

            return rowtooperateon;
        }


        /// <summary>
        /// Fetches one item by drive and item id and adds a row for it. When a version is given and
        /// differs from the current one, the row's WebUrl is replaced by a URL for that version's
        /// content. Returns null with the error code in StatusFromLastOp on a service error.
        /// </summary>
        public static async Task<Eco.ObjectRepresentation.IObject> LookUpFromDriveIdAndIdAndVersion(HttpClient httpClient, Eco.ObjectRepresentation.IObject sysGraphApi, string driveid, string itemid, string version, InfoToDecernIfWeNeedNewAccessToken infoToDecernIfWeNeedNewAccessToken)
        {
            SetAccessTokenOnClient(httpClient, sysGraphApi);
            var queryUrl = "https://graph.microsoft.com/v1.0/drives/" + driveid + "/Items/" + itemid + "?$expand=listItem($expand=fields)";
            JsonDocument json = await RunTheQuery(httpClient, queryUrl);
            JsonElement root = json.RootElement;
            JsonElement error;
            if (root.TryGetProperty("error", out error))
            {
                infoToDecernIfWeNeedNewAccessToken.JsonElementFromError = error;
                root = error.GetProperty("code");
                string result = root.GetString();
                sysGraphApi.Properties["StatusFromLastOp"].SetValue<string>(result);
                return null;
            }
            var weburl = "";
            root = json.RootElement;
            JsonElement weburlElement;
            if (root.TryGetProperty("webUrl", out weburlElement))
                weburl = weburlElement.GetString();
            else
            {
                root = json.RootElement;
                root = root.GetProperty("listItem");
                if (root.TryGetProperty("webUrl", out weburlElement))
                    weburl = weburlElement.GetString();
            }

            string parentid = "";
            root = json.RootElement;
            root = root.GetProperty("parentReference");
            JsonElement parentidElement;
            if (root.TryGetProperty("id", out parentidElement))
                parentid = parentidElement.GetString();

            root = json.RootElement;
            JsonElement dummy;
            bool isFolder = root.TryGetProperty("folder", out dummy);
            // The defaults "??" and "???" stay in the row when the response lacks the name,
            // version or document id; folders never read the fields, so their version and document
            // id keep these values.
            var name = "??";
            root = json.RootElement;
            JsonElement nameElement;
            if (root.TryGetProperty("name", out nameElement))
                name = nameElement.GetString();

            var latestversionnumberwefetched = "??";
            var sharepointdocid = "???";
            JsonElement fieldsJsonElement = new JsonElement();
            // Only files read listItem.fields. For folders the fields element stays default and no
            // child rows are made. A file response without listItem or fields throws
            // KeyNotFoundException.
            if (!isFolder)
            {
                root = json.RootElement;
                root = root.GetProperty("listItem");
                fieldsJsonElement = root.GetProperty("fields");
                root = json.RootElement;
                root = root.GetProperty("listItem");
                root = root.GetProperty("fields");
                foreach (var prop in root.EnumerateObject())
                {
                    if (prop.Name == "_dlc_DocIdUrl")
                    {
                        root = prop.Value;
                        root = root.GetProperty("Description");
                        sharepointdocid = root.GetString();
                    }
                    else if (prop.Name == "LinkFilename")
                    {
                        root = prop.Value;
                        name = root.GetString();
                    }
                    else if (prop.Name == "_UIVersionString")
                    {
                        root = prop.Value;
                        latestversionnumberwefetched = root.GetString();
                    }
                }
            }

            if (!string.IsNullOrEmpty(version))
            {
                double versionasnumber;
                // A numeric version becomes a whole major version of at least 1: "2.4" gives "2.0"
                // and "0.3" gives "1.0". Math.Round's default rounding to even turns "2.5" into
                // "2.0" and "3.5" into "4.0". Text that does not parse is compared and used
                // unchanged.
                if (double.TryParse(version, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out versionasnumber))
                {
                    if (versionasnumber < 1)
                        versionasnumber = 1;
                    version = Math.Round(versionasnumber).ToString(System.Globalization.CultureInfo.InvariantCulture) + ".0";
                }
                // For a folder the current version is "??", so any non-empty requested version
                // counts as different.
                if (version != latestversionnumberwefetched)
                {
                    var nameparts = weburl.ToLower().Split('/');
                    var nameoftennant = "";
                    foreach (var part in nameparts)
                    {
                        if (part.EndsWith(".sharepoint.com"))
                        {
                            nameoftennant = part.Replace(".sharepoint.com", "");
                            break;
                        }
                    }

                    weburl = "https://graph.microsoft.com/v1.0/drives/" + driveid + "/Items/" + itemid + "/versions/" + version + "/content";
                    if (nameoftennant != "")
                    {
                        weburl = "https://" + nameoftennant + ".sharepoint.com/_api/v2.0/drives/" + driveid +
                            "/Items/" + itemid + "/versions/" + version + "/content";
                    }

                }
            }

            // VersionNumber holds the current version read from the service, not the requested
            // one; only WebUrl reflects the request.
            Eco.ObjectRepresentation.IObject rowtooperateon = CreateSearchRowAndAdd(sysGraphApi, weburl, itemid, driveid, name, -1, "", sharepointdocid, latestversionnumberwefetched, isFolder, parentid, fieldsJsonElement);

            sysGraphApi.Properties["StatusFromLastOp"].SetValue<string>("ok");
            return rowtooperateon;
        }

        /// <summary>
        /// Builds the content download URL of an item for Graph and for the SharePoint v2.0 API on
        /// a tenant host; no request is sent.
        /// </summary>
        public static void GetContentDownloadPathsFromDriveidAndItemId(
          string driveid, string itemid, string tennantidIfKnown,out string urlToContentViaGraph, out string urlToContentViaSharepoint)
        {
            urlToContentViaGraph = "https://graph.microsoft.com/v1.0/drives/" + driveid +
                "/Items/" + itemid + "/content";

            if (string.IsNullOrEmpty(tennantidIfKnown))
                tennantidIfKnown = "<tennantid>";
            urlToContentViaSharepoint = "https://" + tennantidIfKnown + ".sharepoint.com/_api/v2.0/drives/" + driveid +
                "/Items/" + itemid + "/content";
        }

        /// <summary>
        /// Downloads the item's current content through the Graph URL. GetByteArrayAsync throws
        /// HttpRequestException on a non-success status, and StatusFromLastOp is not changed here.
        /// </summary>
        public static async Task<byte[]> GetContentFromDriveIdAndIdAndVersion(HttpClient httpClient, Eco.ObjectRepresentation.IObject sysGraphApi, string driveid, string itemid, string version)
        {
            GetContentDownloadPathsFromDriveidAndItemId(driveid, itemid, "", out string urlToContentViaGraph, out string urlToContentViaSharepoint);
            SetAccessTokenOnClient(httpClient, sysGraphApi);
            byte[] res = await httpClient.GetByteArrayAsync(urlToContentViaGraph);
            return res;
        }

        /// <summary>
        /// Asks Graph for the URL of the large size of the first thumbnail set (index 0), which the
        /// response holds in its value property. On a service error it returns the relative path
        /// ./content/icons/placeholder.png, so callers get an image path either way.
        /// </summary>
        public static async Task<string> DriveDriveItemToThumbnailUrl(HttpClient httpClient, Eco.ObjectRepresentation.IObject sysGraphApi, string driveid, string itemid, InfoToDecernIfWeNeedNewAccessToken infoToDecernIfWeNeedNewAccessToken)
        {
            SetAccessTokenOnClient(httpClient, sysGraphApi);
            var queryUrl = "https://graph.microsoft.com/v1.0/drives/" + driveid + "/Items/" + itemid + "/thumbnails/0/large/url";
            JsonDocument json = await RunTheQuery(httpClient, queryUrl);
            JsonElement root = json.RootElement;
            JsonElement error;
            if (root.TryGetProperty("error", out error))
            {
                infoToDecernIfWeNeedNewAccessToken.JsonElementFromError = error;
                root = error.GetProperty("code");
                string result = root.GetString();
                sysGraphApi.Properties["StatusFromLastOp"].SetValue<string>(result);
                return "./content/icons/placeholder.png";
            }
            root = json.RootElement;
            root = root.GetProperty("value");
            var weburl = root.GetString();

            sysGraphApi.Properties["StatusFromLastOp"].SetValue<string>("ok");
            return weburl;
        }

        /// <summary>
        /// Downloads the bytes of the same thumbnail. Any exception, including a non-success
        /// status, is caught: StatusFromLastOp gets the exception message and an empty array is
        /// returned, so a length of 0 marks failure. No error element is passed on here.
        /// </summary>
        public static async Task<byte[]> DriveDriveItemToThumbnailData(HttpClient httpClient, Eco.ObjectRepresentation.IObject sysGraphApi, string driveid, string itemid)
        {
            SetAccessTokenOnClient(httpClient, sysGraphApi);
            var weburl = "https://graph.microsoft.com/v1.0/drives/" + driveid + "/Items/" + itemid + "/thumbnails/0/large/content";
            byte[] res = new byte[0];
            try
            {
                res = await httpClient.GetByteArrayAsync(weburl);

                sysGraphApi.Properties["StatusFromLastOp"].SetValue<string>("ok");
            }
            catch (Exception ex)
            {
                sysGraphApi.Properties["StatusFromLastOp"].SetValue<string>(ex.Message);
            }
            return res;
        }
            

        /// <summary>
        /// Creates an event in the calendar of the user named by calendarid, or updates the event
        /// eventid there. Returns the event id on success or the error code on a service error.
        /// StatusFromLastOp is written only in the error case, so the returned text alone does not
        /// show which case occurred.
        /// </summary>
        public async Task<string> UpdateOutlookCalender(
          HttpClient httpClient,
          Eco.ObjectRepresentation.IObject sysGraphApi,
          string eventid,
          string headerOfEvent,
          string textforevent,
          string useremail,
          DateTime start,
          DateTime stop,
          string link,
          string location,
          string calendarid, InfoToDecernIfWeNeedNewAccessToken infoToDecernIfWeNeedNewAccessToken)
        {
            SetAccessTokenOnClient(httpClient, sysGraphApi);
            // Only the dates of start and stop are used: the event runs from 12:00 on the start
            // date to 13:00 on the stop date, marked as UTC, whatever time parts the arguments
            // carry.
            string timestring = start.ToString("yyyy-MM-ddT12:00:00");
            string timestring2 = stop.ToString("yyyy-MM-ddT13:00:00");

            // The event is shown as free. Its HTML body is textforevent, a space and link, and
            // useremail is the single required attendee, used as both address and display name.
            var eventBody = new Newtonsoft.Json.Linq.JObject
            {
                ["subject"] = headerOfEvent,
                ["body"] = new Newtonsoft.Json.Linq.JObject
                {
                    ["contentType"] = "HTML",
                    ["content"] = textforevent + " " + link
                },
                ["showAs"] = "free",
                ["start"] = new Newtonsoft.Json.Linq.JObject
                {
                    ["dateTime"] = timestring,
                    ["timeZone"] = "UTC"
                },
                ["end"] = new Newtonsoft.Json.Linq.JObject
                {
                    ["dateTime"] = timestring2,
                    ["timeZone"] = "UTC"
                },
                ["location"] = new Newtonsoft.Json.Linq.JObject
                {
                    ["displayName"] = location
                },
                ["attendees"] = new Newtonsoft.Json.Linq.JArray(
                    new Newtonsoft.Json.Linq.JObject
                    {
                        ["emailAddress"] = new Newtonsoft.Json.Linq.JObject
                        {
                            ["address"] = useremail,
                            ["name"] = useremail
                        },
                        ["type"] = "required"
                    })
            };
            if (string.IsNullOrEmpty(eventid))
                eventBody["transactionId"] = System.Guid.NewGuid().ToString();//NOT ALLOWED WHEN PATCHING

            // The body is serialized once, before the method is chosen, so the 404 retry below
            // sends the same text; when eventid was given, that text carries no transactionId.
            string query = JsonConvert.SerializeObject(eventBody);
            var request = new HttpRequestMessage(HttpMethod.Post, "https://graph.microsoft.com/v1.0/users/" + calendarid + "/calendar/events");
            // A non-empty eventid replaces the POST with a PATCH of that event.
            if (!string.IsNullOrEmpty(eventid))
            {
                request = new HttpRequestMessage(new HttpMethod("PATCH"), "https://graph.microsoft.com/v1.0/users/" + calendarid + "/calendar/events/" + eventid);//IDEMPOTENT PATCH (IF NOT )
            }
            request.Content = new StringContent(query, Encoding.UTF8, "application/json");//CONTENT-TYPE header
            HttpResponseMessage response = await httpClient.SendAsync(request);
            if (!response.IsSuccessStatusCode && response.StatusCode == System.Net.HttpStatusCode.NotFound)
            {
                // if we get 404 here on patch we need to do a non patch(IE POST AND NOT INCLUDE TRANSACTIONID IN JSON)
                eventid = null;
                request = new HttpRequestMessage(HttpMethod.Post, "https://graph.microsoft.com/v1.0/users/" + calendarid + "/calendar/events");
                request.Content = new StringContent(query, Encoding.UTF8, "application/json");//CONTENT-TYPE header
                response = await httpClient.SendAsync(request);
            }
            string content = await response.Content.ReadAsStringAsync();
            var yourObject = JsonDocument.Parse(content);
            JsonElement root = yourObject.RootElement;
            JsonElement error;
            if (root.TryGetProperty("error", out error))
            {
                infoToDecernIfWeNeedNewAccessToken.JsonElementFromError = error;
                root = error.GetProperty("code");
                string result = root.GetString();
                sysGraphApi.Properties["StatusFromLastOp"].SetValue<string>(result);
                return result;
            }

            using (MemoryStream stream = new MemoryStream())
            {
                System.Text.Json.Utf8JsonWriter writer = new System.Text.Json.Utf8JsonWriter(
                    stream, new JsonWriterOptions { Indented = true }
                );
                yourObject.WriteTo(writer);
                writer.Flush();
                string jsonasstring = Encoding.UTF8.GetString(stream.ToArray());
            }
            // The returned id can be passed back as eventid to patch the same event later.
            root = yourObject.RootElement;
            root = root.GetProperty("id");
            string theid = root.GetString();
            root = yourObject.RootElement;
            root = root.GetProperty("changeKey");
            string thechangekey = root.GetString();

            return theid;
        }

        /// <summary>
        /// Lists the sharing permissions of the item behind a result row and returns them as
        /// indented JSON, or an empty string on a service error. The owning SysGraphAPI object,
        /// reached through the row's SysGraphAPI link, supplies the token. Error codes go to the
        /// row's own StatusFromLastOp, and "ok" goes to the owning object.
        /// </summary>
        public static async Task<string> GetPermissionsAsJson(HttpClient httpClient, Eco.ObjectRepresentation.IObject SysGraphAPIResultRow, InfoToDecernIfWeNeedNewAccessToken infoToDecernIfWeNeedNewAccessToken)
        {
            var sysGraphApi = (IObjectInstance)SysGraphAPIResultRow.Properties["SysGraphAPI"].AsIObject();
            SetAccessTokenOnClient(httpClient, sysGraphApi);
            var driveid = SysGraphAPIResultRow.Properties["DriveId"].GetValue<string>();
            var itemid = SysGraphAPIResultRow.Properties["ItemId"].GetValue<string>();
            var queryUrl = "https://graph.microsoft.com/v1.0/drives/" + driveid + "/Items/" + itemid + "/permissions";
            JsonDocument json = await RunTheQuery(httpClient, queryUrl);
            JsonElement root = json.RootElement;
            JsonElement error;
            if (root.TryGetProperty("error", out error))
            {
                infoToDecernIfWeNeedNewAccessToken.JsonElementFromError = error;
                root = error.GetProperty("code");
                string result = root.GetString();
                SysGraphAPIResultRow.Properties["StatusFromLastOp"].SetValue<string>(result);
                return "";
            }

            // Writing the document through Utf8JsonWriter with Indented set returns a
            // pretty-printed copy of the response body.
            using (MemoryStream stream = new MemoryStream())
            {
                System.Text.Json.Utf8JsonWriter writer = new System.Text.Json.Utf8JsonWriter(
                    stream, new JsonWriterOptions { Indented = true }
                );
                json.WriteTo(writer);
                writer.Flush();
                string jsonasstring = Encoding.UTF8.GetString(stream.ToArray());
                sysGraphApi.Properties["StatusFromLastOp"].SetValue<string>("ok");
                return jsonasstring;
            }
        }

        /// <summary>
        /// Shares the row's item with one email address through the invite endpoint. Sign-in is
        /// required, the invitation mail is sent, and the role is write or read depending on
        /// writeaccess. Returns an empty string on success or the error code, with status targets
        /// split as in GetPermissionsAsJson.
        /// </summary>
        public static async Task<string> SendInvite(HttpClient httpClient, Eco.ObjectRepresentation.IObject SysGraphAPIResultRow, string emailtouser, string messagetouser,
            bool writeaccess, InfoToDecernIfWeNeedNewAccessToken infoToDecernIfWeNeedNewAccessToken)
        {
            var sysGraphApi = (IObjectInstance)SysGraphAPIResultRow.Properties["SysGraphAPI"].AsIObject();
            SetAccessTokenOnClient(httpClient, sysGraphApi);
            var driveid = SysGraphAPIResultRow.Properties["DriveId"].GetValue<string>();
            var itemid = SysGraphAPIResultRow.Properties["ItemId"].GetValue<string>();
            var queryUrl = "https://graph.microsoft.com/v1.0/drives/" + driveid + "/Items/" + itemid + "/invite";

            var invite = new
            {
                recipients = new[] { new { email = emailtouser } },
                message = messagetouser,
                requireSignIn = true,
                sendInvitation = true,
                roles = new[] { ((writeaccess) ? "write" : "read") }
            };
            string query = JsonConvert.SerializeObject(invite);
            var request = new HttpRequestMessage(HttpMethod.Post, queryUrl);
            request.Content = new StringContent(query, Encoding.UTF8, "application/json");//CONTENT-TYPE header
            HttpResponseMessage response = await httpClient.SendAsync(request);
            string content = await response.Content.ReadAsStringAsync();
            var yourObject = JsonDocument.Parse(content);
            JsonElement root = yourObject.RootElement;
            JsonElement error;
            if (root.TryGetProperty("error", out error))
            {
                infoToDecernIfWeNeedNewAccessToken.JsonElementFromError = error;
                root = error.GetProperty("code");
                string result = root.GetString();
                SysGraphAPIResultRow.Properties["StatusFromLastOp"].SetValue<string>(result);
                return result;
            }

            sysGraphApi.Properties["StatusFromLastOp"].SetValue<string>("ok");
            return "";
        }
        /// <summary>
        /// Sets one list item field of the row's item by sending a PATCH of {name: value} to its
        /// listItem/fields. The value is always sent as a JSON string. Returns an empty string on
        /// success or the error code.
        /// </summary>
        public static async Task<string> PatchField(HttpClient httpClient, Eco.ObjectRepresentation.IObject SysGraphAPIResultRow, string name, string value, InfoToDecernIfWeNeedNewAccessToken infoToDecernIfWeNeedNewAccessToken)
        {
            var sysGraphApi = (IObjectInstance)SysGraphAPIResultRow.Properties["SysGraphAPI"].AsIObject();
            SetAccessTokenOnClient(httpClient, sysGraphApi);
            var driveid = SysGraphAPIResultRow.Properties["DriveId"].GetValue<string>();
            var itemid = SysGraphAPIResultRow.Properties["ItemId"].GetValue<string>();
            var queryUrl = "https://graph.microsoft.com/v1.0/drives/" + driveid + "/Items/" + itemid + "/listItem/fields";

            var fieldBody = new Newtonsoft.Json.Linq.JObject
            {
                [name] = value
            };
            string query = JsonConvert.SerializeObject(fieldBody);
            var request = new HttpRequestMessage( new HttpMethod("PATCH"), queryUrl);
            request.Content = new StringContent(query, Encoding.UTF8, "application/json");//CONTENT-TYPE header

            HttpResponseMessage response = await httpClient.SendAsync(request);
            // On a non-success status the body is checked for an error object first; if it has
            // none, the code goes on to the general check below, which reads the body again.
            if (!response.IsSuccessStatusCode)
            {
                string errcontent = await response.Content.ReadAsStringAsync();
                var erryourObject = JsonDocument.Parse(errcontent);
                JsonElement errroot = erryourObject.RootElement;
                JsonElement error;
                if (errroot.TryGetProperty("error", out error))
                {
                    infoToDecernIfWeNeedNewAccessToken.JsonElementFromError = error;
                    errroot = error.GetProperty("code");
                    string result = errroot.GetString();
                    SysGraphAPIResultRow.Properties["StatusFromLastOp"].SetValue<string>(result);
                    return result;
                }
            }
            string content = await response.Content.ReadAsStringAsync();
            var yourObject = JsonDocument.Parse(content);
            JsonElement root = yourObject.RootElement;
            JsonElement error2;
            if (root.TryGetProperty("error", out error2))
            {
                infoToDecernIfWeNeedNewAccessToken.JsonElementFromError = error2;
                root = error2.GetProperty("code");
                string result = root.GetString();
                SysGraphAPIResultRow.Properties["StatusFromLastOp"].SetValue<string>(result);
                return result;
            }

            sysGraphApi.Properties["StatusFromLastOp"].SetValue<string>("ok");
            return "";
        }

        /// <summary>
        /// Moves the row list to the parent folder of the row's item. Returns -1 on a service
        /// error, 0 when the item has no parentReference, and 1 after listing the parent's
        /// children.
        /// </summary>
        public static async Task<int> NavigateUpToParentFolder(HttpClient httpClient, Eco.ObjectRepresentation.IObject SysGraphAPIResultRow, InfoToDecernIfWeNeedNewAccessToken infoToDecernIfWeNeedNewAccessToken)
        {
            var sysGraphApi = (IObjectInstance)SysGraphAPIResultRow.Properties["SysGraphAPI"].AsIObject();
            SetAccessTokenOnClient(httpClient, sysGraphApi);
            var driveid = SysGraphAPIResultRow.Properties["DriveId"].GetValue<string>();
            var itemid = SysGraphAPIResultRow.Properties["ItemId"].GetValue<string>();

            var queryUrl = "https://graph.microsoft.com/v1.0/drives/" + driveid + "/Items/" + itemid + "?$expand=listItem($expand=fields)";
            JsonDocument json = await RunTheQuery(httpClient, queryUrl);
            JsonElement root = json.RootElement;
            JsonElement error;
            if (root.TryGetProperty("error", out error))
            {
                infoToDecernIfWeNeedNewAccessToken.JsonElementFromError = error;
                root = error.GetProperty("code");
                string result = root.GetString();
                SysGraphAPIResultRow.Properties["StatusFromLastOp"].SetValue<string>(result);
                return -1;
            }

            if (json.RootElement.TryGetProperty("parentReference", out root))
            {
                // The parent id is required and throws KeyNotFoundException if missing. When the
                // parent path is "/drive/root:", the alias "root" replaces the id, giving
                // .../Items/root/children.
                driveid = root.GetProperty("driveId").GetString();
                var parentid = root.GetProperty("id").GetString();
                if (root.TryGetProperty("path", out JsonElement pathElement))
                {
                    if (pathElement.GetString() == "/drive/root:")
                    {
                        parentid="root";
                    }
                }
                // The rows are replaced before the method returns 1. Errors that the service
                // reports appear in StatusFromLastOp.
                await ClearCurrentAndFillWith(httpClient, sysGraphApi, driveid, parentid, infoToDecernIfWeNeedNewAccessToken);
                return 1;
            }
            return 0;
        }


        /// <summary>
        /// Replaces all rows of sysGraphApi with the children of one folder. Rows are deleted
        /// before the request, over a copied array because deleting changes the list, so on a
        /// service error the list stays empty. A null id gives an empty path segment. On success
        /// StatusFromLastOp is not changed here.
        /// </summary>
        private static async Task ClearCurrentAndFillWith(HttpClient httpClient, Eco.ObjectRepresentation.IObject sysGraphApi, string parentdrive, object id, InfoToDecernIfWeNeedNewAccessToken infoToDecernIfWeNeedNewAccessToken)
        {
            foreach (var kid in (sysGraphApi.Properties["SysGraphAPIResultRows"] as IObjectList).ToArray())
            {
                kid.Delete();
            }
            string queryUrl = "https://graph.microsoft.com/v1.0/drives/" + parentdrive + "/Items/" + id?.ToString() + "/children?$expand=listItem($expand=fields)";

            JsonDocument json = await RunTheQuery(httpClient, queryUrl);
            JsonElement root = json.RootElement;
            JsonElement error;
            if (root.TryGetProperty("error", out error))
            {
                infoToDecernIfWeNeedNewAccessToken.JsonElementFromError = error;
                root = error.GetProperty("code");
                string result = root.GetString();
                sysGraphApi.Properties["StatusFromLastOp"].SetValue<string>(result);
                return;
            }
            root = json.RootElement;
            root = root.GetProperty("value");
            foreach (var jsoninarray in root.EnumerateArray())
            {
                // Each child needs an expanded listItem with fields, because
                // ExtractItemDataAndAddRow reads them with GetProperty.
                var row = ExtractItemDataAndAddRow(sysGraphApi, jsoninarray);
            }
        }

        /// <summary>
        /// Opens a folder row by listing its children in place of the current rows. A row not
        /// marked as a folder is checked against the service first. It returns 1 when the folder was
        /// listed, 0 for a plain file, and -1 on a service error.
        /// </summary>
        public static async Task<int> NavigateDownInFolder(HttpClient httpClient, Eco.ObjectRepresentation.IObject SysGraphAPIResultRow, InfoToDecernIfWeNeedNewAccessToken infoToDecernIfWeNeedNewAccessToken)
        {
            var sysGraphApi = (IObjectInstance)SysGraphAPIResultRow.Properties["SysGraphAPI"].AsIObject();
            SetAccessTokenOnClient(httpClient, sysGraphApi);
            var driveid = SysGraphAPIResultRow.Properties["DriveId"].GetValue<string>();
            var itemid = SysGraphAPIResultRow.Properties["ItemId"].GetValue<string>();
            // A row already marked as a folder is listed at once, without the metadata request
            // below.
            if (SysGraphAPIResultRow.Properties["IsFolder"].GetValue<bool>())
            {
                await ClearCurrentAndFillWith(httpClient, sysGraphApi, driveid, itemid, infoToDecernIfWeNeedNewAccessToken);
                return 1;
            }

            var queryUrl = "https://graph.microsoft.com/v1.0/drives/" + driveid + "/Items/" + itemid + "?$expand=listItem($expand=fields)";
            JsonDocument json = await RunTheQuery(httpClient, queryUrl);
            JsonElement root = json.RootElement;
            if (root.TryGetProperty("error", out JsonElement error))
            {
                infoToDecernIfWeNeedNewAccessToken.JsonElementFromError = error;
                root = error.GetProperty("code");
                string result = root.GetString();
                sysGraphApi.Properties["StatusFromLastOp"].SetValue<string>(result);
                return -1;
            }
            root = json.RootElement;
            JsonElement folder;
            // A row not marked as a folder may still be one, such as a row from Search, where
            // IsFolder is always false; the folder property of the fresh metadata decides.
            if (root.TryGetProperty("folder", out folder))
            {
                await ClearCurrentAndFillWith(httpClient, sysGraphApi, driveid, itemid, infoToDecernIfWeNeedNewAccessToken);
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// Sends a GET to any caller-supplied URL with the stored bearer token and returns the
        /// response as indented JSON, or an empty string when the body has an error object. No
        /// model objects are created, and StatusFromLastOp is written only on error.
        /// </summary>
        public static async Task<string> AdHocGetQuery(HttpClient httpClient, Eco.ObjectRepresentation.IObject sysGraphApi, string url, InfoToDecernIfWeNeedNewAccessToken infoToDecernIfWeNeedNewAccessToken)
        {
            SetAccessTokenOnClient(httpClient, sysGraphApi);
            JsonDocument json = await RunTheQuery(httpClient, url);
            JsonElement error;
            if (json.RootElement.TryGetProperty("error", out error))
            {
                infoToDecernIfWeNeedNewAccessToken.JsonElementFromError = error;
                string result = error.GetProperty("code").GetString();
                sysGraphApi.Properties["StatusFromLastOp"].SetValue<string>(result);
                return "";
            }
            using (MemoryStream stream = new MemoryStream())
            {
                System.Text.Json.Utf8JsonWriter writer = new System.Text.Json.Utf8JsonWriter(
                    stream, new JsonWriterOptions { Indented = true }
                );
                json.WriteTo(writer);
                writer.Flush();
                string jsonasstring = Encoding.UTF8.GetString(stream.ToArray());
                return jsonasstring;
            }

        }

        /// <summary>
        /// Finds the folder that contains an item and leaves a single row for it. The item is
        /// looked up first to learn its ParentItemId. Then every row, including the one just added,
        /// is deleted, and the parent lookup adds the parent's row. Both lookups are waited on
        /// through .Result. Returns null when the first lookup fails, and the second lookup's
        /// result otherwise.
        /// </summary>
        public static async Task<IObject> LookUpLocationFromDriveIdAndId(HttpClient httpClient, Eco.ObjectRepresentation.IObject sysGraphApi, string driveid, string itemid, InfoToDecernIfWeNeedNewAccessToken infoToDecernIfWeNeedNewAccessToken)
        {
            var row = LookUpFromDriveIdAndIdAndVersion(httpClient, sysGraphApi, driveid, itemid, "", infoToDecernIfWeNeedNewAccessToken).Result;
            if (row != null)
            {
                var theparentid = row.Properties["ParentItemId"].GetValue<string>();
                foreach (var kid in (sysGraphApi.Properties["SysGraphAPIResultRows"] as IObjectList).ToArray())
                {
                    kid.Delete();
                }
                var rowB = LookUpFromDriveIdAndIdAndVersion(httpClient, sysGraphApi, driveid, theparentid, "", infoToDecernIfWeNeedNewAccessToken).Result;
                return rowB;
            }
            return null;
        }

        /// <summary>
        /// Uploads blob as a file named under the folder itemid through one PUT to the path-based
        /// content URL. It then adds a row marked as a file, with itemid as parent and an empty
        /// WebUrl. Path.GetFileName keeps only the last part for the URL, so "a/b/report.pdf" is
        /// stored as report.pdf, while the row's Name keeps filename as passed.
        /// </summary>
        public static async Task<Eco.ObjectRepresentation.IObject> UploadToFolderWithDriveIdAndId(HttpClient httpClient, Eco.ObjectRepresentation.IObject sysGraphApi, string driveid, string itemid, string filename, byte[] blob)
        {
            SetAccessTokenOnClient(httpClient, sysGraphApi);
            var fileContent = new ByteArrayContent(blob);
            fileContent.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");

            string uploadUrl = $"https://graph.microsoft.com/v1.0/drives/{driveid}/items/{itemid}:/{Path.GetFileName(filename)}:/content";
            HttpResponseMessage response = await httpClient.PutAsync(uploadUrl, fileContent);
            if (response.IsSuccessStatusCode)
            {
                string jsonResponse = await response.Content.ReadAsStringAsync();
                Newtonsoft.Json.Linq.JObject jsonObject = Newtonsoft.Json.Linq.JObject.Parse(jsonResponse);
                string newFileItemId = jsonObject["id"].ToString();
                sysGraphApi.Properties["StatusFromLastOp"].SetValue<string>("ok");
                System.Console.WriteLine("File uploaded successfully!");

                JsonElement fieldsJsonElement = new JsonElement();

                Eco.ObjectRepresentation.IObject rowtooperateon =
                  CreateSearchRowAndAdd(sysGraphApi,"", newFileItemId, driveid, filename, -1, "", "", "", false, itemid, fieldsJsonElement);
                return rowtooperateon;
            }
            else
            {
                // On failure StatusFromLastOp receives the raw response body rather than an error
                // code, null is returned and no error element is passed on.
                System.Console.WriteLine($"Failed to upload file. Status code: {response.StatusCode}");

                string errorContent = await response.Content.ReadAsStringAsync();
                System.Console.WriteLine("Error: " + errorContent);
                sysGraphApi.Properties["StatusFromLastOp"].SetValue<string>(errorContent);
            }
            return null;
        }

        /// <summary>
        /// Replaces the content of an existing item with blob by a PUT to its content URL. It adds
        /// a row from the returned id with an empty name and WebUrl; failure handling matches the
        /// upload.
        /// </summary>
        public static async Task<Eco.ObjectRepresentation.IObject> UpdateContentDriveIdAndId(HttpClient httpClient, Eco.ObjectRepresentation.IObject sysGraphApi, string driveid, string itemid, byte[] blob)
        {
            SetAccessTokenOnClient(httpClient, sysGraphApi);
            var fileContent = new ByteArrayContent(blob);
            fileContent.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");

            string uploadUrl = "https://graph.microsoft.com/v1.0/drives/" + driveid + "/items/" + itemid + "/content";
            var request = new HttpRequestMessage(new HttpMethod("PUT"), uploadUrl);
            request.Content = fileContent;
            var response = await httpClient.SendAsync(request);
            if (response.IsSuccessStatusCode)
            {
                string jsonResponse = await response.Content.ReadAsStringAsync();
                Newtonsoft.Json.Linq.JObject jsonObject = Newtonsoft.Json.Linq.JObject.Parse(jsonResponse);
                string newFileItemId = jsonObject["id"].ToString();
                sysGraphApi.Properties["StatusFromLastOp"].SetValue<string>("ok");
                System.Console.WriteLine("File updated successfully!");

                JsonElement fieldsJsonElement = new JsonElement();

                Eco.ObjectRepresentation.IObject rowtooperateon =
                  CreateSearchRowAndAdd(sysGraphApi, "", newFileItemId, driveid, "", -1, "", "", "", false, itemid, fieldsJsonElement);
                return rowtooperateon;
            }
            else
            {
                System.Console.WriteLine($"Failed to patch file. Status code: {response.StatusCode}");

                string errorContent = await response.Content.ReadAsStringAsync();
                System.Console.WriteLine("Error: " + errorContent);
                sysGraphApi.Properties["StatusFromLastOp"].SetValue<string>(errorContent);
            }
            return null;
        }

        /// <summary>
        /// Creates a child folder named foldername in the folder itemid and adds a row for it,
        /// marked as a folder with itemid as parent. Returns that row, or null with the raw
        /// response body in StatusFromLastOp.
        /// </summary>
        public static async Task<Eco.ObjectRepresentation.IObject> CreateFolderInFolderWithDriveIdAndId(HttpClient httpClient, Eco.ObjectRepresentation.IObject sysGraphApi, string driveid, string itemid, string foldername)
        {
            SetAccessTokenOnClient(httpClient, sysGraphApi);
            // Folder's metadata
            // The row made below carries the requested name, so a name that is taken fails the
            // request rather than being renamed by Graph.
            var folderMetadata = new System.Collections.Generic.Dictionary<string, object>
            {
                ["name"] = foldername,
                ["folder"] = new { },
                ["@microsoft.graph.conflictBehavior"] = "fail"
            };

            var content = new StringContent(JsonConvert.SerializeObject(folderMetadata), Encoding.UTF8, "application/json");

            // Make POST request
            string createFolderUrl = $"https://graph.microsoft.com/v1.0/drives/{driveid}/items/{itemid}/children";

            // The body is {"name":...,"folder":{},"@microsoft.graph.conflictBehavior":"fail"}; the
            // empty folder object is what makes the new item a folder.
            var response = await httpClient.PostAsync(createFolderUrl, content);
            if (response.IsSuccessStatusCode)
            {
                // Parse JSON response
                string jsonResponse = await response.Content.ReadAsStringAsync();
                // Only the id is taken from the response; the row's name and parent come from the
                // arguments.
                Newtonsoft.Json.Linq.JObject jsonObject = Newtonsoft.Json.Linq.JObject.Parse(jsonResponse);
                string newFolderItemId = jsonObject["id"].ToString();

                System.Console.WriteLine("Folder created successfully!");
                System.Console.WriteLine("Created folder itemId: " + newFolderItemId);


                JsonElement fieldsJsonElement = new JsonElement();

                Eco.ObjectRepresentation.IObject rowtooperateon =
                  CreateSearchRowAndAdd(sysGraphApi, "", newFolderItemId, driveid, foldername, -1, "", "", "", true, itemid, fieldsJsonElement);

                sysGraphApi.Properties["StatusFromLastOp"].SetValue<string>("ok");
                return rowtooperateon;
            }
            else
            {
                System.Console.WriteLine($"Failed to create folder. Status code: {response.StatusCode}");
                string errorContent = await response.Content.ReadAsStringAsync();
                System.Console.WriteLine("Error: " + errorContent);
                sysGraphApi.Properties["StatusFromLastOp"].SetValue<string>(errorContent);
            }
            return null;
        }
    }
}
