/*
 * Stands in for the server as an HttpMessageHandler: an HttpClient built on it gets every answer
 * from SendAsync. Tests fill the public fields and dictionaries first: the menu text, view
 * descriptions by view name, VMIds by VMClassId, and the modal object id. Push queues commands per
 * VMId, and the static Attribute, Collection, Action and AppInfo helpers build those commands.
 * Each request's path, query and body go into a log behind a lock, which Requests and Posted read.
 * FailNextRequestTo makes one request to a path throw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;

namespace NorviRen.Components.Tests;

/// <summary>
/// Test fake of the Turnkey server: answers the endpoints StreamingAppClient and ViewMetaService
/// call, with view descriptions and per-view command streams the test sets up, and records what
/// the client posts.
/// </summary>
public class FakeTurnkeyServer : HttpMessageHandler
{
    public string MainMenu = "<menu/>";
    /// <summary>
    /// Keyed by the view query value. A view with no entry makes SendAsync throw
    /// KeyNotFoundException.
    /// </summary>
    public readonly Dictionary<string, string> ViewMeta = new();
    // VMClassId asked for in api/Open -> the VMId given back
    public readonly Dictionary<string, string> VMIds = new();
    /// <summary>
    /// Maps each VMId to its commands in push order. Every access locks this dictionary itself.
    /// </summary>
    public readonly Dictionary<string, List<JsonObject>> Streams = new();
    readonly List<(string Path, string Body)> requests = new();
    // a copy: the client's poll loop adds requests while a test reads them
    public List<(string Path, string Body)> Requests { get { lock (requests) return requests.ToList(); } }
    /// <summary>
    /// When a VMClassId starting with MAINMENU; is opened, this value is returned after the ok¤
    /// prefix.
    /// </summary>
    public string MainMenuActionTarget = "";
    public string ModalObjectId = "7";
    // the next request to this path fails as a network error would
    public string FailNextRequestTo;

    public List<string> Posted(string endpoint)
    {
        // Returns the bodies of logged requests whose path and query start with /api/ plus the
        // endpoint, in the order they arrived.
        lock (requests)
            return requests.Where(r => r.Path.StartsWith("/api/" + endpoint)).Select(r => r.Body).ToList();
    }

    /// <summary>
    /// Appends a command to a view's stream with the next message number.
    /// </summary>
    public void Push(string vmId, JsonObject command)
    {
        lock (Streams)
        {
            if (!Streams.TryGetValue(vmId, out var list))
                Streams[vmId] = list = new List<JsonObject>();
            // The first command in a stream gets MNo 1 and the third gets 3. ServerStream compares
            // these numbers with the client's cursor.
            command["MNo"] = list.Count + 1;
            list.Add(command);
        }
    }

    protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
    {
        // The match uses only the path; the query string plays no part in matching endpoints or
        // FailNextRequestTo.
        var path = request.RequestUri!.AbsolutePath;
        var query = System.Web.HttpUtility.ParseQueryString(request.RequestUri.Query);
        var body = request.Content == null ? "" : await request.Content.ReadAsStringAsync(cancellationToken);
        // The request is logged before the failure check, so a request made to fail still shows in
        // Requests.
        lock (requests)
            requests.Add((path + request.RequestUri.Query, body));
        if (path == FailNextRequestTo)
        {
            // The field is cleared first, so only one request fails and the client's next attempt
            // succeeds.
            FailNextRequestTo = null;
            throw new HttpRequestException("network down");
        }
        string answer = "";
        if (path == "/Turnkey/GlobalActionsMeta2")
            answer = MainMenu;
        else if (path == "/Turnkey/ViewMetaBlazorClient")
            answer = ViewMeta[query["view"]!];
        else if (path == "/api/Open")
        {
            var id = query["VMClassId"]!;
            answer = id.StartsWith("MAINMENU;") ? "ok¤" + MainMenuActionTarget : VMIds[id];
        }
        else if (path == "/api/OpenModal")
            answer = ModalObjectId;
        else if (path == "/api/ServerStream")
        {
            // The cursor is the highest MNo the client already has. With four commands pushed and
            // a cursor of 2, commands 3 and 4 come back. Each is deep-cloned because a JsonNode
            // can have only one parent.
            int cursor = int.Parse(query["cursor"]!);
            var result = new JsonArray();
            lock (Streams)
                if (Streams.TryGetValue(query["VMId"]!, out var list))
                    foreach (var c in list.Where(c => (int)c["MNo"]! > cursor))
                        result.Add(c.DeepClone());
            answer = result.ToJsonString();
        }
        // Any other path gets 200 with an empty body.
        return new HttpResponseMessage(HttpStatusCode.OK) { Content = new StringContent(answer) };
    }

    /// <summary>
    /// Builds an update command that sets one attribute of a view model class, carrying its data
    /// type and value.
    /// </summary>
    public static JsonObject Attribute(string vmClassId, string attribute, string dataType, string value) => new()
    {
        ["CType"] = "ServerUpdateCommand_UpdateAttribute", ["VMClassId"] = vmClassId, ["Attribute"] = attribute,
        ["DataType"] = dataType, ["Value"] = value
    };

    /// <summary>
    /// Builds a collection update that puts the given values from index 0 onward and has no old
    /// values.
    /// </summary>
    public static JsonObject Collection(string vmClassId, string attribute, params string[] newValues) => new()
    {
        ["CType"] = "ServerUpdateCommand_UpdateCollection", ["VMClassId"] = vmClassId, ["Attribute"] = attribute,
        ["NewValuesStartIndex"] = 0, ["OldValuesStartIndex"] = 0, ["UpdateType"] = "",
        ["NewValues"] = new JsonArray(newValues.Select(v => (JsonNode)JsonValue.Create(v)!).ToArray()), ["OldValues"] = new JsonArray()
    };

    /// <summary>
    /// Builds an enabled action whose SortKey is the action name. View and isModal describe actions
    /// that open another view.
    /// </summary>
    public static JsonObject Action(string vmClassName, string action, string presentation, string position, string view = null, bool isModal = false) => new()
    {
        ["CType"] = "ServerUpdateCommand_Action", ["Action"] = action, ["Enable"] = true, ["Presentation"] = presentation,
        ["PresentationOfTarget"] = "", ["VMClassName"] = vmClassName, ["SortKey"] = action, ["IsModal"] = isModal,
        ["IsPopUp"] = false, ["View"] = view, ["AreYouSureQuestion"] = null, ["AreYouSureExecuteVerb"] = null,
        ["AreYouSureCancelVerb"] = null, ["Class"] = "", ["Icon"] = "", ["GroupHeader"] = "", ["SubMenuGroup"] = "",
        ["SubMenuGroupSortKey"] = "", ["HintWhenDisabled"] = "", ["ActionRenderPosition"] = position
    };

    /// <summary>
    /// Builds an app info command. Only IsDirty varies, and every other field is fixed.
    /// </summary>
    public static JsonObject AppInfo(bool isDirty = false) => new()
    {
        ["CType"] = "ServerUpdateCommand_AppInfo", ["IsDirty"] = isDirty, ["ServerQueueLength"] = 0,
        ["MessagesReceivedFromClient"] = 0, ["SuggestCallbackInSecs"] = 1, ["NumVmsInApp"] = 1, ["InstanceId"] = 1,
        ["ServersHighestMNo"] = 0, ["ServerStatus"] = "", ["RootObjectStatus"] = "", ["WindowHeader"] = "People",
        ["AsyncQueueCount"] = 0, ["MarkersForActionsRunning"] = 0, ["ServerInfoText"] = "", ["Debugmode"] = false,
        ["Error"] = false, ["LostContext"] = false, ["ServerAliveAt"] = "2024-01-01T00:00:00",
        ["GlobalActionEorVName"] = new JsonArray(), ["GlobalActionEorVEnable"] = new JsonArray(), ["GlobalActionEorVVisible"] = new JsonArray()
    };
}
